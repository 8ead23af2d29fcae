/*
 * Message record whose type arrives as the string messageType and is turned into the MessageType
 * enum on demand. GetMessageType parses that string once and caches the result in messageEnumType,
 * using EMPTY to mean not yet parsed. SetMessageType writes both forms, so they agree.
 */
using UnityEngine;

public class MessageData {

    public long messageId;
    public string messageType;

    /// <summary>
    /// EMPTY means not yet parsed, so a messageType of "EMPTY" is parsed again on every call.
    /// </summary>
    private MessageType messageEnumType = MessageType.EMPTY;

    public long senderId;
    public string imageUrl;
    public string name;
	public object userObject;
    public int amount;

    public bool received;

    public MessageData()
    {
    }

    /// <summary>
    /// Values follow declaration order, so inserting a member shifts the numbers of the members
    /// after it; parsing by name is unaffected.
    /// </summary>
    public enum MessageType
    {
        ANNIVERSARY_REWARD,
        COUPON,
        ADMIN_DORMANT_ACCOUNT_LOGIN_REWARD, //放置復帰ボーナス
        DORMANT_ACCOUNTS_LOGIN, //フレンド放置復帰ボーナス
        ONLY_CLIENT_GACHA_SPOT,
        ONLY_CLIENT_GACHA_DIGITAL,
        COMEBACKE_REWARD,
        WAKEUP_ONE_REWARD,
        WAKEUP_TWO_REWARD,
        SALLY_BATTLE_EVENT_REWARD,
        DETECTIVESALLY_REWARD,
        STORY_ALBUM_ITEM_REWARD,
        DAILY_MISSION_REWARD_RUBY,
        DAILY_MISSION_BONUS_REWARD,
        WEELYPOINT_REWARD,
        INVITE,
        INVITE_QUEST,
        SOCIAL_ITEM_REQUEST_ACCEPT,
        SOCIAL_ITEM_SEND,
        SOCIAL_ITEM_REQUEST,
        SOCIAL_DORMANCY_CARE2,
        JACKPOT_SHARE,
        ADMIN_FREE_COIN_SEND,
        ADMIN_FREE_CHIP_SEND,
        ADMIN_FREE_ITEM_LONG_PUSH_SEND,                 //とびだせ50枚
        ADMIN_FREE_ITEM_WALL30_SEND,                    //たたきつけ30枚
        ADMIN_RUBY_SEND,                                //ルビー付与
        CHAIN_COMBO_FEVER_REWARD,                       //chainComboFeverEvent報酬
        ADMIN_GACHA_TICKET_B,
        ADMIN_FREE_ITEM_CHOICE_SEND,                    //セレクト50枚
        ADMIN_FREE_ITEM_BASKET30_SEND,                  //カゴ30匹              
        ADMIN_INVITE_CREATE_USER_REWARD,        //BSの招待メール
        ADMIN_FREE_ITEM_MAGNET_BIG_BASKET,
        ADMIN_FREE_ITEM_FEVER_GAUGE,
        ADMIN_FREE_ITEM_WALL_PUSH,
        ADMIN_FREE_ITEM_MAGNET_CHOICE,
        ADMIN_FREE_SALLY_MACHINE_GUN,
        ADMIN_FREE_SALLY_SAFETY_COMBO,
        ADMIN_FREE_SALLY_THUNDER_SHAKE,
        ADMIN_FREE_ITEM_CANCEL_SKILL,
        ADMIN_FREE_ITEM_LAZER_GUN,
        SALLY_GIFT_EXCHANGE_REWARD,
        BROWN_CONTEST_REWARD_GOLD,
         BROWN_CONTEST_REWARD_SILVER,
         BROWN_CONTEST_REWARD_BRONZE,
         SALLY_BOSS_CLEAR_REWARD,
		 CHIP_GACHA_RUBY_REWARD,
		EMPTY,
		UNKNOW,
	}

	public void SetMessageType(MessageType type)
	{
		messageEnumType = type;
		messageType = type.ToString();
	}

	public MessageType GetMessageType()
	{
		// After the first non-EMPTY result the string is not read again, so changing messageType
		// alone has no effect.
		if (messageEnumType == MessageType.EMPTY) {
			try {
				// Any failure, such as null or an unknown name, logs and gives UNKNOW; a numeric
				// string parses to that number with no member check.
				messageEnumType = (MessageType)System.Enum.Parse (typeof(MessageType), messageType);
			} catch {
				OcDebug.LogVerbose ("Not Find : " + messageType);
				messageEnumType = MessageType.UNKNOW;
			}
		}
		return messageEnumType;
	}
}
