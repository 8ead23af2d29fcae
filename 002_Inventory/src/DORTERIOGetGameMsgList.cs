/*
 * Holds the message-box payload types and sends a parameterless request to
 * "/api/message/getGameMsgList". The response has three lists: coupons, gacha reward messages and
 * social reward messages. GameMessageListService stores these lists through its Set methods and
 * turns each entry into a MessageData.
 */
using System;
using System.Collections.Generic;

public class GachaRewardMsg
{
	public int						itemId;					// 報酬ID
	public int						amount;					// 数量
	public String					endDateString;			// 差出期限
	public int						machineId;				
	public GachaRewardId			rewardId;				// 報酬レアにあわせて定義した報酬の個数ID　
	public bool						rewardYn;
	/// <summary>
	/// GameMessageListService copies this into MessageData.messageId for the gacha reward entry.
	/// </summary>
	public long						gachaRewardHistoryId;
	/// <summary>
	/// Selects the message kind in GameMessageListService: true gives ONLY_CLIENT_GACHA_DIGITAL and
	/// false gives ONLY_CLIENT_GACHA_SPOT.
	/// </summary>
	public bool						itemYn;
	public int						reqCnt;
	public String					regDateString;
}

public class SocialRewardMsg
{
	public RewardInfo				rewardItemInfo;
	public long						rewardMsgId;
	public SocialRewardType			rewardMsgType;
	/// <summary>
	/// GameMessageListService.IsSocialRewardMessage only counts entries whose flag is false.
	/// </summary>
	public bool						received;
}

public class ResGetGameMsgList : ResBase
{
	public List<UserCoupon>			userCouponList;
	public List<GachaRewardMsg>		userGachaRewardMsg;
	public List<SocialRewardMsg>	userSocialRewardMsg;
}


public class DORTERIOGetGameMsgList : DORTERIOBase
{
	protected const string	apiUrl = "/api/message/getGameMsgList";

	public static void Request( HttpCommand<ResGetGameMsgList>.CompleteHandler callback )
	{
		// The request carries no fields of its own, so a bare ReqBase is sent.
		var reqGetGameMsgList	= new ReqBase();
		HttpCommand<ResGetGameMsgList>.MakeCommand( reqGetGameMsgList, apiUrl, callback );
    }
}
