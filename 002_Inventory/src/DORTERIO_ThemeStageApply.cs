/*
 * Applies a theme to a stage by sending the stage's game id and a themeId. The reply has no fields
 * of its own beyond ResBase.
 */
using UnityEngine;

public class ReqThemeStageApply : ReqBase
{
	public int gameId;
	public int themeId;
}

public class ResThemeStageApply : ResBase
{	
}

public class DORTERIOThemeStageApply : DORTERIOBase
{
	private const string apiUrl = "/api/theme/stage/apply";
	
	public static void Request(SolreVel.GameID stageId, int themeId, HttpCommand<ResThemeStageApply>.CompleteHandler callback)
	{
		// The SolreVel.GameID enum is cast to its integer value, because the request field gameId
		// is a plain int.
		var param = new ReqThemeStageApply { gameId = (int)stageId, themeId = themeId};
		HttpCommand<ResThemeStageApply>.MakeCommand(param, apiUrl, callback);
	}
}
