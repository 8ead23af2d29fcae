/*
 * Claims rewards of several kinds through one endpoint. Every helper funnels into Request, which
 * fills one packet with a reward type, a reward id, a list of item id and key pairs, a choice item
 * id and an invite quest type. The helpers fill the fields their kind leaves out with fixed values
 * such as 0 and QUEST_NONE. Social reward messages are first mapped to a RecvRewardType.
 */
using System.Collections.Generic;

public class ReqReceiveRewardItem : ReqBase
{
	public long rewardId;

	public RecvRewardType rewardType;

	/// <summary>
	/// Holds RewardItemInfo pairs of item id and key, not a single key.
	/// </summary>
	public List<RewardItemInfo> rewardItemKey;

	public int choiceItemId;

	public InviteQuestType inviteQuestType;
}

/// <summary>
/// Pairs an item id with a reward item key; each helper builds these before calling Request.
/// </summary>
public class RewardItemInfo
{
	public int itemId;

	public long rewardItemKey;

	public RewardItemInfo(int itemId, long rewardItemKey)
	{
		this.itemId = itemId;
		this.rewardItemKey = rewardItemKey;
	}
}

public class ResReceiveRewardItem : ResBase
{
	public List<ItemData> itemInfo;

	public List<UserInviteQuest> inviteQuestList;

	public int curInvitedFriendCnt;
}

public class DORTERIOReceiveRewardItem : DORTERIOBase
{
	private const string apiUrl = "/api/item/receiveRewardItem";

	/// <summary>
	/// Sends one item with the given quest type; rewardId and choiceItemId go out as 0.
	/// </summary>
	public static void RequestQuestComplete(InviteQuestType questType, int itemId, long itemKey, HttpCommand<ResReceiveRewardItem>.CompleteHandler callback)
	{
		List<RewardItemInfo> list = new List<RewardItemInfo>();
		list.Add(new RewardItemInfo(itemId, itemKey));
		DORTERIOReceiveRewardItem.Request(RecvRewardType.INVITE_QUEST_COMPLETE, 0L, list, 0, questType, callback);
	}

	public static void RequestSocialReward(SocialRewardMsg msg, HttpCommand<ResReceiveRewardItem>.CompleteHandler callback)
	{
		// Maps the message type first; an unmapped type comes back as NONE_TYPE and the request is
		// still sent.
		RecvRewardType recvRewardType = DORTERIOReceiveRewardItem.ConvertSocialRewardMsgToRecvRewardType(msg.rewardMsgType);
		List<RewardItemInfo> rewardItems = new List<RewardItemInfo>();
		// Turns every reward item in the message into an id and key pair; an empty list is sent
		// empty, and a null rewardItemInfo or rewardItems throws before anything is sent.
		foreach (ItemData itemdata in msg.rewardItemInfo.rewardItems)
		{
			rewardItems.Add(new RewardItemInfo(itemdata.itemId, itemdata.itemKey));
		}
		// Unlike the other helpers, this one passes an id from the message as rewardId instead of
		// 0.
		DORTERIOReceiveRewardItem.Request(recvRewardType, msg.rewardMsgId, rewardItems, 0, InviteQuestType.QUEST_NONE, callback);
	}

	public static void RequestWeeklyReward(int itemId, long itemKey, HttpCommand<ResReceiveRewardItem>.CompleteHandler callback)
	{
		List<RewardItemInfo> list = new List<RewardItemInfo>();
		list.Add(new RewardItemInfo(itemId, itemKey));
		DORTERIOReceiveRewardItem.Request(RecvRewardType.WEELYPOINT_REWARD, 0L, list, 0, InviteQuestType.QUEST_NONE, callback);
	}

	public static void RequestComebackChoiceReward(int choiceItemId, long itemKey, HttpCommand<ResReceiveRewardItem>.CompleteHandler callback)
	{
		List<RewardItemInfo> list = new List<RewardItemInfo>();
		// The item id is fixed at 10003 whatever the choice; the chosen item travels separately as
		// choiceItemId.
		list.Add(new RewardItemInfo(10003, itemKey));
		DORTERIOReceiveRewardItem.Request(RecvRewardType.CHOICE_COMEBACK_REWARD, 0L, list, choiceItemId, InviteQuestType.QUEST_NONE, callback);
	}

	/// <summary>
	/// Checks and defaults nothing, so callers set every value, the reward type included.
	/// </summary>
	public static void Request(RecvRewardType recvRewardType, long rewardId, List<RewardItemInfo> rewardItems, int choiceItemId, InviteQuestType questType, HttpCommand<ResReceiveRewardItem>.CompleteHandler callback)
	{
		ReqReceiveRewardItem packet = new ReqReceiveRewardItem
		{
			rewardId = rewardId,
			rewardType = recvRewardType,
			rewardItemKey = rewardItems,
			choiceItemId = choiceItemId,
			inviteQuestType = questType
		};
		HttpCommand<ResReceiveRewardItem>.MakeCommand(packet, DORTERIOReceiveRewardItem.apiUrl, callback);
	}

	/// <summary>
	/// Maps one case at a time. Most names match directly, while INVITE, INVITE_QUEST, COMEBACK,
	/// WAKEUP_ONE, WAKEUP_TWO and CHAIN_COMBO_FEVER_REWARD map to differently named values.
	/// </summary>
	private static RecvRewardType ConvertSocialRewardMsgToRecvRewardType(SocialRewardType type)
	{
		RecvRewardType result = RecvRewardType.NONE_TYPE;
		switch (type)
		{
		case SocialRewardType.INVITE:
			result = RecvRewardType.INVITE_REWARD;
			break;
		case SocialRewardType.INVITE_QUEST:
			result = RecvRewardType.INVITE_QUEST_REWARD;
			break;
		case SocialRewardType.COMEBACK:
			result = RecvRewardType.COMEBACKE_REWARD;
			break;
		case SocialRewardType.WAKEUP_ONE:
			result = RecvRewardType.WAKEUP_ONE_REWARD;
			break;
		case SocialRewardType.WAKEUP_TWO:
			result = RecvRewardType.WAKEUP_TWO_REWARD;
			break;
		case SocialRewardType.CHAIN_COMBO_FEVER_REWARD:
			result = RecvRewardType.CHAIN_COMBO_FEVER_EVENT_REWARD;
			break;
		case SocialRewardType.SALLY_BATTLE_EVENT_REWARD:
			result = RecvRewardType.SALLY_BATTLE_EVENT_REWARD;
			break;
		case SocialRewardType.DAILY_MISSION_BONUS_REWARD:
			result = RecvRewardType.DAILY_MISSION_BONUS_REWARD;
			break;
		case SocialRewardType.ANNIVERSARY_REWARD:
			result = RecvRewardType.ANNIVERSARY_REWARD;
			break;
		case SocialRewardType.DETECTIVE_SALLY_REWARD:
			result = RecvRewardType.DETECTIVE_SALLY_REWARD;
			break;
		case SocialRewardType.STORY_ALBUM_ITEM_REWARD:
			result = RecvRewardType.STORY_ALBUM_ITEM_REWARD;
			break;
		case SocialRewardType.SALLY_GIFT_EXCHANGE_REWARD:
			result = RecvRewardType.SALLY_GIFT_EXCHANGE_REWARD;
			break;
		case SocialRewardType.BROWN_CONTEST_REWARD_GOLD:
			result = RecvRewardType.BROWN_CONTEST_REWARD_GOLD;
			break;
		case SocialRewardType.BROWN_CONTEST_REWARD_SILVER:
			result = RecvRewardType.BROWN_CONTEST_REWARD_SILVER;
			break;
		case SocialRewardType.BROWN_CONTEST_REWARD_BRONZE:
			result = RecvRewardType.BROWN_CONTEST_REWARD_BRONZE;
			break;
		case SocialRewardType.SALLY_BOSS_CLEAR_REWARD:
			result = RecvRewardType.SALLY_BOSS_CLEAR_REWARD;
			break;
		case SocialRewardType.CHIP_GACHA_RUBY_REWARD:
			result = RecvRewardType.CHIP_GACHA_RUBY_REWARD;
			break;
		default:
			// Only logs a warning and returns NONE_TYPE.
			OcDebug.LogWarning("Unknow RewardType");
			break;
		}
		return result;
	}
}
