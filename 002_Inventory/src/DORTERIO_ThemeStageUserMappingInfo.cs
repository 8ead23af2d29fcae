/*
 * Fetches which theme the user has applied to each stage. The request has no fields. Each
 * StageThemeInfo in the reply pairs a gameId with a themeId and the applyDate on which that
 * mapping was set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqThemeStageUserMappingInfo : ReqBase
{	
}

public class ResThemeStageUserMappingInfo : ResBase
{
	public List<StageThemeInfo> userMappingInfoList;

	/// <summary>
	/// One entry for each mapped stage. The ids are plain ints rather than enums.
	/// </summary>
	public class StageThemeInfo
	{
		public int gameId;
		public int themeId;
		public System.DateTime applyDate;
	}
}

public class DORTERIOThemeStageUserMappingInfo : DORTERIOBase
{
	private const string apiUrl = "/api/theme/stage/userMappingInfo";

	public static void Request(HttpCommand<ResThemeStageUserMappingInfo>.CompleteHandler callback)
	{
		HttpCommand<ResThemeStageUserMappingInfo>.MakeCommand(new ReqThemeStageUserMappingInfo(), apiUrl, callback);
	}
}
