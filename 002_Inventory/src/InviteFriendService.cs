/*
 * Caches the invite-friend data received from the server: the friend candidate list, invite limits
 * and counters, and invite quests. The setters replace or copy whole collections, and the query
 * methods compare the cached counters or scan the quests.
 */
using System.Collections.Generic;

public class InviteFriendService
{
    private List<FriendData> friends;
    private UserInviteStatusInfo statusInfo;
    private int invitedCount;
    private List<UserInviteQuest> inviteQuests;

    public InviteFriendService()
    {
        friends = new List<FriendData>();
        statusInfo = new UserInviteStatusInfo();
        inviteQuests = new List<UserInviteQuest>();
    }

    public List<FriendData> Friends
    {
        get { return friends; }
    }

    public UserInviteStatusInfo StatusInfo
    {
        get { return statusInfo; }
    }

    public int InvitedCount
    {
        get { return invitedCount; }
    }

    public List<UserInviteQuest> InviteQuests
    {
        get { return inviteQuests; }
    }

    public void SetResponse(ResGetFriendList4Inviting res)
    {
        // A null response or friend list leaves both friends and status untouched.
        if (GameUtility.IsNull(res) || GameUtility.IsNull(res.friendList))
            return;

        friends.Clear();
        friends.AddRange(res.friendList);

        SetStatus(res.statusInfo);

        // Removes only the first entry whose id matches the player's own MemberNo.
        for (int i = 0; i < friends.Count; i++)
        {
            if (friends[i].id.Equals(GlobalService.Instance.Player.MemberNo))
            {
                friends.RemoveAt(i);
                break;
            }
        }
    }

    public void SetStatus(UserInviteStatusInfo info)
    {
        if (info == null)
            return;

        // statusInfo itself is not replaced, so references obtained earlier through StatusInfo
        // keep pointing at the same object.
        statusInfo.DeepCopy(info);
    }

    public void SetInvitedCount(int count)
    {
        invitedCount = count;
    }

    public void SetInviteQuestList(List<UserInviteQuest> list)
    {
        if (list == null)
            return;

        inviteQuests.Clear();
        inviteQuests.AddRange(list);
    }

    public void Clear()
    {
        // invitedCount is not reset here.
        Friends.Clear();
        statusInfo.Clear();
        inviteQuests.Clear();
    }

    public bool IsInvalidForDailyInvite()
    {
        // True once the current count reaches the limit: a limit of 5 with 5 sent returns true,
        // and a limit of 0 returns true for any count of 0 or more.
        return statusInfo.limitDailyInviteCnt <= statusInfo.curDailyInviteCnt;
    }

    public bool IsInvalidForTotalInvite()
    {
        return statusInfo.limitTotalInviteCnt <= statusInfo.curTotalInviteCnt;
    }

    public bool GetInviteQuestComplete()
    {
        foreach (UserInviteQuest userInviteQuest in InviteQuests)
        {
            if (userInviteQuest.inviteQuestId == InviteQuestType.INVITE_QUEST_C)
            {
                return userInviteQuest.completeYn;
            }
        }
        return false;
    }
}
