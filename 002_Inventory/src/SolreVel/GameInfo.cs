using System.Collections.Generic;

namespace SolreVel
{
	/// <summary>
	/// Open state and jackpot letters of one game, from the game info list.
	/// </summary>
	public class GameInfo
	{
		public int gameId;
		public bool openYn;
		public List<JackpotLetter> letters;
	}
}
