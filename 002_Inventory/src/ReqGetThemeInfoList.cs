/*
 * Fetches all theme info: Request sends an empty ReqGetThemeInfoList, and the callback receives
 * the theme list together with the stamp list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReqGetThemeInfoList: ReqBase
{
}

public class ResGetThemeInfoList : ResBase
{
	public List<DORTERIOTheme> 	themeList;
	public List<DORTERIOStamp> stampList;
}

public class DORTERIOGetThemeInfoList: DORTERIOBase
{
	private const string apiUrl = "/api/theme/getThemeInfoList";
	
	public static void Request(HttpCommand<ResGetThemeInfoList>.CompleteHandler callback) 
	{
		var req = new ReqGetThemeInfoList();
		HttpCommand<ResGetThemeInfoList>.MakeCommand(req, apiUrl, callback);
	}
}
