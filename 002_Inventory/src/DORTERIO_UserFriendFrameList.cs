/*
 * Fetches another member's frame list by member number. It reuses ResUserFrameList, so the reply
 * has the same shape as the user's own frame list.
 */
using UnityEngine;

public class ReqFriendFrameList : ReqBase
{
	public long friendMemberNo;
}

public class DORTERIOFriendFrameList : DORTERIOBase
{
	private const string apiUrl = "/api/frame/getFriendFrameList";

	public static void Request(long memberNo, HttpCommand<ResUserFrameList>.CompleteHandler callback)
	{
		var param = new ReqFriendFrameList { friendMemberNo = memberNo };
		HttpCommand<ResUserFrameList>.MakeCommand(param, apiUrl, callback);
	}
}
