using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPGame
{
	public interface HSPLoadGamesCB
	{
		void OnGamesLoad(List<HSPGame> games, HSPResult result);
	}

	private int gameNum;

	public HSPGame(int gameNum)
	{
		this.gameNum = gameNum;
	}
}
