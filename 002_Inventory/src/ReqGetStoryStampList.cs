/*
 * Lists the story stamps a user holds for one story: Request sets storyId and posts to the story
 * stamp list endpoint, and the reply is a list of storyId and stampId pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserStoryStamp
{
	public int storyId;
	public int stampId;
}

public class ReqGetStoryStampList: ReqBase
{
	public int storyId;
}

public class ResGetStoryStampList : ResBase
{
	public List<UserStoryStamp> userStoryStampList;
}

public class DORTERIOGetStoryStampList: DORTERIOBase
{
	private const string apiUrl = "/api/storyStamp/getStoryStampList";
	
	public static void Request(int storyId, HttpCommand<ResGetStoryStampList>.CompleteHandler callback) 
	{
		var req = new ReqGetStoryStampList();
		req.storyId = storyId;
		HttpCommand<ResGetStoryStampList>.MakeCommand(req, apiUrl, callback);
	}
}
