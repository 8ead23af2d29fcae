/*
 * Asks for the themes available to one stage. The SolreVel.GameID is sent as an int, and the reply
 * lists ThemeManager.StageTheme entries in themeList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqThemeStageList : ReqBase
{
	public int gameId;
}

public class ResThemeStageList : ResBase
{	
	public List<ThemeManager.StageTheme> themeList;
}

public class DORTERIOThemeStageList : DORTERIOBase
{
	private const string apiUrl = "/api/theme/stage/list";
	
	public static void Request(SolreVel.GameID stageId, HttpCommand<ResThemeStageList>.CompleteHandler callback)
	{
		// The enum is cast to int here so that the request carries the numeric game id.
		var param = new ReqThemeStageList { gameId = (int)stageId };
		HttpCommand<ResThemeStageList>.MakeCommand(param, apiUrl, callback);
	}
}
