/*
 * Sends an empty request to "/api/message/getList" and returns the MessageData list through the
 * callback.
 */
using System.Collections.Generic;

public class ReqGetMessageList : ReqBase
{
}

public class ResGetMessageList : ResBase
{
	public List<MessageData>	messageList;
}

public class DORTERIOGetMessageList : DORTERIOBase
{
	private const string apiUrl = "/api/message/getList";

	public static void Request(HttpCommand<ResGetMessageList>.CompleteHandler callback)
	{
		ReqGetMessageList requrestParam = new ReqGetMessageList();
		HttpCommand<ResGetMessageList>.MakeCommand(requrestParam, apiUrl, callback);
	}
}
