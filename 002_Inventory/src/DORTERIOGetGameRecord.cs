/*
 * Sends an empty request to "/api/record/getGameRecord" and returns, through the callback, a list
 * of per-game entries with gameId, level and exp. ResGetInitialData also uses GameRecordList as
 * its element type.
 */
using System.Collections.Generic;

public class GameRecordList
{
	public int	gameId;
	public int	level;
	public int	exp;
}

//-----------------------------------------------------------------------------

public class ReqGetGameRecord : ReqBase
{
}

public class ResGetGameRecord : ResBase
{
	public List<GameRecordList> gameRecordList;
}

public class DORTERIOGetGameRecord : DORTERIOBase
{
	private const string apiUrl = "/api/record/getGameRecord";

	public static void Request(HttpCommand<ResGetGameRecord>.CompleteHandler callback)
	{
		ReqGetGameRecord requrestParam = new ReqGetGameRecord();
		HttpCommand<ResGetGameRecord>.MakeCommand(requrestParam, apiUrl, callback);
	}
}
