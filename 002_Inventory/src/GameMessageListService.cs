/*
 * Keeps the four message sources that make up the in-game message box and merges them into one
 * MessageData list for display. Callers fill the sources through the Set methods.
 * GetAppendMessageList wraps coupons and social rewards in MessageData, sorts them by message
 * type, then inserts gacha rewards as one block. ReadOneMessage uses MessageData.userObject, set
 * during that merge, to find and remove the source entry, while HSP messages only lower a counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMessageListService
{
	public enum GameMessageType
	{
		HspMsg = 0,
		Coupon,
		GachaRewardMsg,
		SocialRewardMsg,
	}

	private List<MessageData>		hspMessageList;
	private List<UserCoupon>		userCouponList;
	private List<GachaRewardMsg>	userGachaRewardMsg;
	private List<SocialRewardMsg>	userSocialRewardMsg;
	/// <summary>
	/// Tracked apart from hspMessageList.Count because HSP messages are never removed, and
	/// SetUnreadMessageCount can set it directly.
	/// </summary>
	private int						unreadHspMessageCount;

	public GameMessageListService()
	{
		hspMessageList		= new List<MessageData>();
		userCouponList		= new List<UserCoupon>();
		userGachaRewardMsg	= new List<GachaRewardMsg>();
		userSocialRewardMsg	= new List<SocialRewardMsg>();
	}

	public int TotalMsgCount
	{
		get
		{
			// Counts every stored coupon, including expired ones that GetAppendCouponList leaves
			// out of the merged list.
			return unreadHspMessageCount + userCouponList.Count + userGachaRewardMsg.Count + userSocialRewardMsg.Count;
		}
	}

	public void Clear()
	{
		hspMessageList.Clear();
		userCouponList.Clear();
		userGachaRewardMsg.Clear();
		userSocialRewardMsg.Clear();

		unreadHspMessageCount = 0;
	}

	public void ReadOneHspMessage()
	{
		// デクリメント専用機能。メールで使っていない。since:2014/10/07.
		unreadHspMessageCount = Mathf.Clamp( unreadHspMessageCount - 1, 0, 100 );
	}

	public void ReadOneMessage( MessageData msg )
	{
		// HSP messages stay in the list and only decrement the unread counter. Every other kind is
		// removed from its source list.
		if( hspMessageList.Contains(msg) )
		{
			unreadHspMessageCount = Mathf.Clamp( unreadHspMessageCount - 1, 0, 100 );
		}
		else
		if( msg.userObject != null )
		{
			// Each "as" cast yields null for a non-matching type, so only the list whose type
			// matches can contain the value. At most one entry is removed, from the first list
			// that contains it.
			UserCoupon			userCoupon			= msg.userObject as UserCoupon;
			GachaRewardMsg		gachaRewardMsg		= msg.userObject as GachaRewardMsg;
			SocialRewardMsg		socialRewardMsg		= msg.userObject as SocialRewardMsg;

			if( userCouponList.Contains(userCoupon))
			{
				userCouponList.Remove(userCoupon);
			}
			else
			if( userGachaRewardMsg.Contains(gachaRewardMsg))
			{
				userGachaRewardMsg.Remove(gachaRewardMsg);
			}
			else
			if( userSocialRewardMsg.Contains(socialRewardMsg))
			{
				userSocialRewardMsg.Remove(socialRewardMsg);
			}
		}
	}

	public void SetHspMessageList( List<MessageData> list )
	{
		hspMessageList.Clear();
		// The list argument must not be null. The unread count is reset to the full list size and
		// replaces any value given earlier to SetUnreadMessageCount.
		hspMessageList.AddRange(list);
		unreadHspMessageCount = hspMessageList.Count;
	}

	public void SetUnreadMessageCount( int count )
	{
		// A later SetHspMessageList call overwrites this value.
		unreadHspMessageCount = count;
	}

	public void SetValidCouponList( List<UserCoupon> couponList )
	{
		userCouponList.Clear();
		userCouponList.AddRange(couponList);
	}

	public void SetGachaRewardMsgList( List<GachaRewardMsg> gachaRewardMsgList )
	{
		userGachaRewardMsg.Clear();
		userGachaRewardMsg.AddRange(gachaRewardMsgList);
	}

	public void SetSocialRewardmsgList( List<SocialRewardMsg> socialRewardMsgList )
	{
		userSocialRewardMsg.Clear();
		userSocialRewardMsg.AddRange(socialRewardMsgList);
	}

	public void GetAppendMessageList( ref List<MessageData> list )
	{
		// The order matters: the sort runs before the gacha rewards are added, so their block is
		// placed by FindLastIndex instead of by the sort. Any entries already in the caller's list
		// are sorted too.
		GetAppendHspMessageList( ref list );
		GetAppendCouponList( ref list );
		GetAppendSocialRewardMessageList( ref list );
		SortMessage( ref list );
		GetAppendGachaRewardMessageList( ref list );
	}

	public void GetAppendHspMessageList( ref List<MessageData> list )
	{
		list.AddRange(hspMessageList);
	}

	private void GetAppendCouponList( ref List<MessageData> list )
	{
		foreach( var coupon in userCouponList )
		{
			// Expired coupons are left out of the merged list but stay stored.
			if( coupon.IsExpire() )
			{
				continue;
			}

			var message		= new MessageData();
			message.SetMessageType( MessageData.MessageType.COUPON );
			message.messageId	= coupon.couponId;
			message.name		= MessageStr.GetLocalizationText( MessageStr.LocalizationId.CouponName );
			message.userObject	= coupon;

			list.Add( message );
		}
	}

	private void GetAppendGachaRewardMessageList( ref List<MessageData> list )
	{
		// Collected first so all gacha rewards go in as one block, keeping the order of
		// userGachaRewardMsg.
		var appended	= new List<MessageData>();
		foreach( var message in userGachaRewardMsg )
		{
			var message2			= new MessageData();

			message2.SetMessageType( (message.itemYn == true) ? MessageData.MessageType.ONLY_CLIENT_GACHA_DIGITAL : MessageData.MessageType.ONLY_CLIENT_GACHA_SPOT );
			// The localization id follows itemYn, 263 for true and 262 for false, and the text is
			// always taken in Japanese.
			int		id				= (message.itemYn == true) ? 263 : 262;
			message2.name			= MessageStr.GetLocalizationText( id, OCLocalization.Language.Jp );
			message2.messageId		= message.gachaRewardHistoryId;
			message2.userObject		= message;

			appended.Add( message2 );
		}
		if( appended.Count > 0 )
		{
			// Inserts after the last message whose type ranks below ONLY_CLIENT_GACHA_SPOT. If there
			// is none, index is -1 and the rewards go to the front.
			int		index			= list.FindLastIndex( (MessageData item) => item.GetMessageType() < MessageData.MessageType.ONLY_CLIENT_GACHA_SPOT);
			// For example, if that message sits at index 4, the block starts at index 5 and later
			// entries shift right.
			list.InsertRange( index + 1, appended );
		}
	}

	private void GetAppendSocialRewardMessageList( ref List<MessageData> list )
	{
		foreach( var message in userSocialRewardMsg )
		{
			var		message2					= new MessageData();
			// A reward type not listed here gets no SetMessageType call and keeps the initial type
			// of MessageData.
			switch( message.rewardMsgType )
			{
				case SocialRewardType.INVITE:		message2.SetMessageType( MessageData.MessageType.INVITE );		break;
				case SocialRewardType.INVITE_QUEST:		message2.SetMessageType( MessageData.MessageType.INVITE_QUEST );		break;
				case SocialRewardType.COMEBACK:		message2.SetMessageType( MessageData.MessageType.COMEBACKE_REWARD );		break;
				case SocialRewardType.WAKEUP_ONE:
					// The display name is the friend named by wakeupMemberNo.
					// CHAIN_COMBO_FEVER_REWARD uses the same field.
					message2.name						= UserDataManager.GetFriendName( message.rewardItemInfo.wakeupMemberNo );
					message2.SetMessageType( MessageData.MessageType.WAKEUP_ONE_REWARD );		break;
				case SocialRewardType.WAKEUP_TWO:
					message2.name						= UserDataManager.GetFriendName( message.rewardItemInfo.wakeupMemberNo );
					message2.SetMessageType( MessageData.MessageType.WAKEUP_TWO_REWARD );		break;

				case SocialRewardType.CHAIN_COMBO_FEVER_REWARD:
					message2.name						= UserDataManager.GetFriendName( message.rewardItemInfo.wakeupMemberNo );
					message2.SetMessageType( MessageData.MessageType.CHAIN_COMBO_FEVER_REWARD );		break;
				case SocialRewardType.SALLY_BATTLE_EVENT_REWARD:
					message2.SetMessageType( MessageData.MessageType.SALLY_BATTLE_EVENT_REWARD );		break;
				case SocialRewardType.DAILY_MISSION_BONUS_REWARD:
					message2.SetMessageType( MessageData.MessageType.DAILY_MISSION_BONUS_REWARD );		break;
				case SocialRewardType.ANNIVERSARY_REWARD:
					message2.SetMessageType( MessageData.MessageType.ANNIVERSARY_REWARD );		break;
				case SocialRewardType.DETECTIVE_SALLY_REWARD:
					message2.SetMessageType( MessageData.MessageType.DETECTIVESALLY_REWARD );		break;
				case SocialRewardType.STORY_ALBUM_ITEM_REWARD:
					message2.SetMessageType( MessageData.MessageType.STORY_ALBUM_ITEM_REWARD );		break;
				case SocialRewardType.SALLY_GIFT_EXCHANGE_REWARD:
					// Takes the amount of the first reward item, so rewardItems must hold at least
					// one entry. SALLY_BOSS_CLEAR_REWARD and CHIP_GACHA_RUBY_REWARD do the same.
					message2.amount						= message.rewardItemInfo.rewardItems[0].amount;
					message2.SetMessageType( MessageData.MessageType.SALLY_GIFT_EXCHANGE_REWARD );		break;

				case SocialRewardType.BROWN_CONTEST_REWARD_GOLD:
					message2.SetMessageType( MessageData.MessageType.BROWN_CONTEST_REWARD_GOLD ); break;
				case SocialRewardType.BROWN_CONTEST_REWARD_SILVER:
					message2.SetMessageType( MessageData.MessageType.BROWN_CONTEST_REWARD_SILVER ); break;
				case SocialRewardType.BROWN_CONTEST_REWARD_BRONZE:
					message2.SetMessageType( MessageData.MessageType.BROWN_CONTEST_REWARD_BRONZE ); break;
				case SocialRewardType.SALLY_BOSS_CLEAR_REWARD:
					message2.SetMessageType( MessageData.MessageType.SALLY_BOSS_CLEAR_REWARD );
					message2.amount						= message.rewardItemInfo.rewardItems[0].amount;
					break;
				case SocialRewardType.CHIP_GACHA_RUBY_REWARD:
					message2.SetMessageType( MessageData.MessageType.CHIP_GACHA_RUBY_REWARD );
					message2.amount = message.rewardItemInfo.rewardItems[0].amount;
				break;
			}
			// Links back to the source entry so ReadOneMessage can find and remove it.
			message2.userObject					= message;

			list.Add(message2);
		}
	}

	private void SortMessage( ref List<MessageData> list )
	{
		// Orders by message type in ascending order. List.Sort is not stable, so messages of the
		// same type may change their relative order.
		list.Sort
		(
			( MessageData x, MessageData y ) => 
			{
				if( x.GetMessageType() < y.GetMessageType() )
				{
					return -1;
				}
				if( x.GetMessageType() > y.GetMessageType() )
				{
					return 1;
				}
				return 0;
			}
		);

	}

	// 真偽があるメッセージだけ対象にしているので、フレ申請、フレ依頼は対象外（常に真）
	// バッジ用
	public bool IsSocialRewardMessage( SocialRewardType type )
	{
		// Returns true as soon as one unreceived entry of the given type is found, and false for
		// an empty list.
		foreach( var message in userSocialRewardMsg )
		{
			if( message.rewardMsgType == type && message.received == false )
			{
				return true;
			}
		}
		return false;
	} // IsSocialRewardMessage
}
