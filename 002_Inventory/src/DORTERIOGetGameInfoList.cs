/*
 * Asks the server for the game info list by passing an empty ReqGetGameInfoList and the caller's
 * completion handler to HttpCommand.MakeCommand, with "/api/gameinfo/list" as the path; the
 * response type exposes the result as gameInfoList.
 */
using SolreVel;
using System.Collections.Generic;

public class ReqGetGameInfoList : ReqBase
{
}

public class ResGetGameInfoList : ResBase
{
	public List<GameInfo> gameInfoList;	// LDP側で確定していないメンバです
}

//-----------------------------------------------------------------------------

public class DORTERIOGetGameInfoList : DORTERIOBase
{
	private const string apiUrl = "/api/gameinfo/list";

	public static void Request(HttpCommand<ResGetGameInfoList>.CompleteHandler callback)
	{
		ReqGetGameInfoList requrestParam = new ReqGetGameInfoList();
		HttpCommand<ResGetGameInfoList>.MakeCommand(requrestParam, apiUrl, callback);
	}
}
