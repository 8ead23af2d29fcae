/*
 * Sends an empty request to "/api/login/newInitialData". The response bundles items, quests,
 * stamps, game records, stories, the unread message count, the invited-friend count and invite
 * quest progress, so one call covers all of them.
 */
using System.Collections.Generic;

public class ReqGetInitialData : ReqBase
{
}

public class ResGetInitialData : ResBase
{
	public List<ItemData>		itemList;
	public List<Quest>			questList;
	public List<DORTERIOStamp>		stampList;
	public int					unReadMessageCount;
	/// <summary>
	/// Same element type that ResGetGameRecord returns.
	/// </summary>
	public List<GameRecordList>	gameRecordList;
	public List<Story>			storyInfo;
	public int                  curInvitedFriendCnt;
	public List<UserInviteQuest>		    inviteQuestList;
}

public class UserInviteQuest
{
	public int			itemId;
	public bool			completeYn;
	public InviteQuestType	inviteQuestId;
	public long			rewardItemKey;
	public bool			rewardYn;
}

//-----------------------------------------------------------------------------

public class DORTERIOGetInitialData : DORTERIOBase
{
	private const string apiUrl = "/api/login/newInitialData";
	
	public static void Request(HttpCommand<ResGetInitialData>.CompleteHandler callback)
	{
		HttpCommand<ResGetInitialData>.MakeCommand(new ReqGetInitialData(), apiUrl, callback);
	}
}
