/*
 * Reports the invitation of a friend, given by friendMid, to the invite endpoint. The reply brings
 * rewards, quests, the current invited-friend count, per-user invite quests and the invite status.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqInviteFriend : ReqBase
{
   public string friendMid;
}

public class ResInviteFriend : ResBase
{
	public List<ItemData> rewardList;
	public List<Quest> questList;
	public int curInvitedFriendCnt;
	public List<UserInviteQuest> userInviteQuestList;
	public UserInviteStatusInfo statusInfo;
}
public class DORTERIOInviteFriend : DORTERIOBase
{
    private const string apiUrl = "/v2/inviteFriend";
	
    public static void Request(string friendMid, HttpCommand<ResInviteFriend>.CompleteHandler callback)
    {
		var req = new ReqInviteFriend();
		req.friendMid = friendMid;
        HttpCommand<ResInviteFriend>.MakeCommand(req, apiUrl, callback);
    }
}
