/*
 * Claims a story stamp by item key: Request stores itemKey in the request's key field, and the
 * reply lists the user's story stamps as storyId and stampId pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReqGetStoryStamp: ReqBase
{
	public long key;
}

public class ResGetStoryStamp : ResBase
{
	public List<UserStoryStamp> userStoryStampList;
}

public class DORTERIOGetStoryStamp: DORTERIOBase
{
	protected const string apiUrl = "/api/storyStamp/getStoryStamp";
	
	public static void Request(long itemKey, HttpCommand<ResGetStoryStamp>.CompleteHandler callback) 
	{
		var req = new ReqGetStoryStamp();
		req.key = itemKey;
		HttpCommand<ResGetStoryStamp>.MakeCommand(req, apiUrl, callback);
	}
}
