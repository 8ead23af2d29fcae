using System.Collections.Generic;

/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPGameLog
{
	public interface HSPLoadGameLogsCB
	{
		void OnGameLogsLoad(List<HSPGameLog> gameLogs, HSPResult result);
	}

	private int gameLogNum;

	public HSPGameLog(int gameLogNum)
	{
		this.gameLogNum = gameLogNum;
	}
}
