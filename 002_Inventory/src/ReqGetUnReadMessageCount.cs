/*
 * Gets the unread message count: Request posts an empty request to the message endpoint, and the
 * callback reads unReadCount from the reply.
 */
using UnityEngine;

public class ReqGetUnReadMessageCount: ReqBase
{
}

public class ResGetUnReadMessageCount : ResBase
{
	public int unReadCount;
}

public class DORTERIOGetUnReadMessageCount: DORTERIOBase
{
	private const string apiUrl = "/api/message/getUnReadCount";
	
	public static void Request(HttpCommand<ResGetUnReadMessageCount>.CompleteHandler callback) 
	{
		var req = new ReqGetUnReadMessageCount();
		HttpCommand<ResGetUnReadMessageCount>.MakeCommand(req, apiUrl, callback);
	}
}
