/*
 * Runs the server round trips behind one message row's accept and open actions. Each Request
 * method turns on the loading overlay, sends one request built from the message's ids, and turns
 * the overlay off in the reply callback. An error reply ends the flow without reporting success. A
 * good reply may add goods, and then a localized result text goes to the row's
 * MessageListItem_Controller. Private helpers build that text from the message type, item ids and
 * table data, while the Open methods show popups and send nothing.
 */
using System;
using UnityEngine;


public class MessageListItem_Model : MonoBehaviour
{
	/// <summary>
	/// Looked up in Start on the same GameObject, and every reply callback reports through it, so
	/// this object must also carry a MessageListItem_Controller.
	/// </summary>
	private MessageListItem_Controller controller;


	private static Action cachedCallback;
	void Start()
	{
		this.controller = base.GetComponent<MessageListItem_Controller>();
	
	}

	/// <summary>
	/// No goods change here; the localized text receives a line break as its {0} argument, so the
	/// break lands wherever the text puts that placeholder.
	/// </summary>
	public void RequestAcceptRequestSocialItem(MessageData messageData)
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOAcceptRequestSocialItem.Request(messageData.messageId, messageData.senderId, GlobalService.Instance.Player.MemberNo, delegate(ResAcceptRequestSocialItem res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				return;
			}
			this.controller.AcceptSuccess(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.AcceptFriendRequest), "\n"));
		});
	}

	public void RequestReceiveRequestAcceptedSocialItem(MessageData messageData)
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOReceiveRequestAcceptedSocialItem.Request(10003, messageData.messageId, messageData.senderId, GlobalService.Instance.Player.MemberNo, delegate(ResReceiveRequestAcceptedSocialItem res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				return;
			}
			// The amount comes from row 3 of the GameInfo table's Value column, not from the
			// reply. The same number is added to coins and shown, so a table value of 100 adds 100
			// and formats 100 into the text.
			int num = DataMap.GetInstance().GetIntData("GameInfo", "Value", 3);
			GlobalService.Instance.Goods.AddCoinAmount(num);
			this.controller.AcceptSuccess(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveCoin), num));
		});
	}

	/// <summary>
	/// Same result handling as RequestReceiveRequestAcceptedSocialItem, sent through a different
	/// request type that takes its first argument as a long.
	/// </summary>
	public void RequestReceiveSocialItem(MessageData messageData)
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOReceiveSocialItem.Request(10003L, messageData.messageId, messageData.senderId, GlobalService.Instance.Player.MemberNo, delegate(ResReceiveSocialItem res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				return;
			}
			int num = DataMap.GetInstance().GetIntData("GameInfo", "Value", 3);
			GlobalService.Instance.Goods.AddCoinAmount(num);
			this.controller.AcceptSuccess(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveCoin), num));
		});
	}

	public void RequestReceiveItemAdminMessage(MessageData messageData)
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOReceiveItemAdminMessage.Request(messageData.messageId, messageData.senderId, messageData.messageType, delegate(ResReceiveItemAdminMessage res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				return;
			}
			// Three checks in order (reply, item list, first item) guard the res.itemList[0] read
			// in ResponseReceiveItemAdminMessage. A failing check drops the reply silently, with
			// the overlay already hidden.
			if (GameUtility.IsNull(new object[]
			{
				res
			}))
			{
				return;
			}
			if (GameUtility.IsNull(new object[]
			{
				res.itemList
			}))
			{
				return;
			}
			if (GameUtility.IsNull(new object[]
			{
				res.itemList[0]
			}))
			{
				return;
			}
			this.ResponseReceiveItemAdminMessage(messageData, res);
		});
	}

	private void ResponseReceiveItemAdminMessage(MessageData messageData, ResReceiveItemAdminMessage res)
	{
		// The shown amount comes from the first item only, while every listed item is added to
		// goods. For items with amounts 5 and 3, both are added but the text shows 5.
		ItemData itemData = res.itemList[0];
		int amount = itemData.GetAmount();
		foreach (ItemData itemData2 in res.itemList)
		{
			GlobalService.Instance.Goods.AddItem(itemData2);
		}
		string acceptMessage = string.Empty;
		// A message type not listed leaves acceptMessage empty, and AcceptSuccess still receives
		// that empty string. Several reward types share the ruby text.
		switch (messageData.GetMessageType())
		{
		case MessageData.MessageType.ADMIN_FREE_COIN_SEND:
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeCoin), amount);
			break;
		case MessageData.MessageType.ADMIN_FREE_CHIP_SEND:
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeChip), amount);
			break;
		case MessageData.MessageType.ADMIN_RUBY_SEND:
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), amount);
			break;
		case MessageData.MessageType.ADMIN_DORMANT_ACCOUNT_LOGIN_REWARD:
		case MessageData.MessageType.ADMIN_INVITE_CREATE_USER_REWARD:
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), amount);
			break;
		case MessageData.MessageType.SOCIAL_DORMANCY_CARE2:
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), amount);
			break;
		case MessageData.MessageType.DAILY_MISSION_REWARD_RUBY:
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), amount);
			break;
		case MessageData.MessageType.ADMIN_FREE_ITEM_LONG_PUSH_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_WALL30_SEND:
		case MessageData.MessageType.ADMIN_GACHA_TICKET_B:
		case MessageData.MessageType.ADMIN_FREE_ITEM_CHOICE_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_BASKET30_SEND:
		case MessageData.MessageType.ADMIN_FREE_ITEM_MAGNET_BIG_BASKET:
		case MessageData.MessageType.ADMIN_FREE_ITEM_FEVER_GAUGE:
		case MessageData.MessageType.ADMIN_FREE_ITEM_WALL_PUSH:
		case MessageData.MessageType.ADMIN_FREE_ITEM_MAGNET_CHOICE:
		case MessageData.MessageType.ADMIN_FREE_SALLY_MACHINE_GUN:
		case MessageData.MessageType.ADMIN_FREE_SALLY_SAFETY_COMBO:
		case MessageData.MessageType.ADMIN_FREE_SALLY_THUNDER_SHAKE:
		case MessageData.MessageType.ADMIN_FREE_ITEM_CANCEL_SKILL:
		case MessageData.MessageType.ADMIN_FREE_ITEM_LAZER_GUN:
			// Item rewards show the first item's name from the ItemPrice table; an id with no
			// match shows "?".
			acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardItem), this.GetItemName(itemData.itemId), amount);
			break;
		}
		this.controller.AcceptSuccess(acceptMessage);
	}

	public void RequestReceiveGachaRewardItem(MessageData messageData)
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		// userObject must hold a GachaRewardMsg. The as cast yields null for any other type, and
		// msg is dereferenced in the request call.
		GachaRewardMsg msg = messageData.userObject as GachaRewardMsg;
		DORTERIOReceiveGachaRewardItem.Request(msg.machineId, msg.gachaRewardHistoryId, delegate(ResReceiveGachaRewardItem res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				return;
			}
			// The row is marked done before the result popup opens. The reward items reach goods,
			// and the button counters refresh, only when the popup's onFinish runs.
			this.controller.BtnDone();
			GotchaDigitalMessgePopup gotchaDigitalMessgePopup = LazyPopupManager.Instance.Open<GotchaDigitalMessgePopup>(SolreVel.PopupName.GotchaDigitalItemGetPopup, null);
			gotchaDigitalMessgePopup.onFinish = delegate
			{
				if (res.rewardItemList != null)
				{
					GlobalService.Instance.Goods.AddItemList(res.rewardItemList);
					GlobalBtnManager.Instance.ResetNum();
				}
			};
			// The popup shows only the first reward item's id and amount, with text looked up from
			// the machine and reward ids.
			gotchaDigitalMessgePopup.SetItemInfo(res.rewardItemList[0].itemId, res.rewardItemList[0].amount, this.GetGachaRewardText(msg));
		});
	}

	public void RequestReceiveRewardItem(MessageData messageData)
	{
		SocialRewardMsg rewardMsg = messageData.userObject as SocialRewardMsg;

		SceneManager.Instance.SetSallyLoading(true, false);

		DORTERIOReceiveRewardItem.RequestSocialReward(rewardMsg, delegate (ResReceiveRewardItem res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);

			// Only this request shows the network error popup on failure; the other requests
			// return without feedback.
			if (res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
				return;
			}
			ResponseReceiveRewardItem(messageData, res);
		});
	}

	private void ResponseReceiveRewardItem(MessageData messageData, ResReceiveRewardItem res)
	{
		SocialRewardMsg socialRewardMsg = messageData.userObject as SocialRewardMsg;

		// The reply's itemInfo goes to SetItemList rather than AddItem. The message object is then
		// flagged received.
		GlobalService.Instance.Goods.SetItemList(res.itemInfo);
		GlobalBtnManager.Instance.ResetNum();

		socialRewardMsg.received = true;

		string acceptMessage = string.Empty;

		switch (messageData.GetMessageType())
		{
			case MessageData.MessageType.INVITE:
				// INVITE needs at least two reward items, since indexes 0 and 1 supply the two
				// amounts. With three or more, the third item's name and amount are added, and
				// later items are not shown. For example, amounts 100 and 200 plus a third item
				// with amount 3 format as 100, 200, its name, 3.
				if (socialRewardMsg.rewardItemInfo.rewardItems.Count > 2)
				{
					string second = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ReceivedCoinChipEtc);
					string text = MessageStr.GetGoodsName((SolreVel.EItemNum)socialRewardMsg.rewardItemInfo.rewardItems[2].itemId, false);
					acceptMessage = string.Format(second, socialRewardMsg.rewardItemInfo.rewardItems[0].amount, socialRewardMsg.rewardItemInfo.rewardItems[1].amount, text, socialRewardMsg.rewardItemInfo.rewardItems[2].amount);
				}
				else
				{
					acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.ReceivedCoinChip), socialRewardMsg.rewardItemInfo.rewardItems[0].amount, socialRewardMsg.rewardItemInfo.rewardItems[1].amount);
				}
				break;
			case MessageData.MessageType.COMEBACKE_REWARD:
			case MessageData.MessageType.WAKEUP_ONE_REWARD:
			case MessageData.MessageType.WAKEUP_TWO_REWARD:
			case MessageData.MessageType.INVITE_QUEST:
				acceptMessage = this.GetReceivedItemRewardText(socialRewardMsg.rewardItemInfo.rewardItems[0].itemId, socialRewardMsg.rewardItemInfo.rewardItems[0].amount);
				break;
			case MessageData.MessageType.CHAIN_COMBO_FEVER_REWARD:
				acceptMessage = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), socialRewardMsg.rewardItemInfo.rewardItems[0].amount);
				break;
			case MessageData.MessageType.SALLY_BATTLE_EVENT_REWARD:
				acceptMessage = MessageStr.GetLocalizationText(MessageStr.LocalizationId.WinSallyRewardMessage2);
				break;
			case MessageData.MessageType.ANNIVERSARY_REWARD:
				acceptMessage = MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.MULTI_ATTACK, false);
				break;
            // The three contest cases return early. They call AcceptSuccessAfterTimeLine with a
            // share description and timeline type, so the shared AcceptSuccess call at the end is
            // skipped.
            case MessageData.MessageType.BROWN_CONTEST_REWARD_GOLD:
                {
                    this.controller.AcceptSuccessAfterTimeLine(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.MessageReceiveReward, false), OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.BrownContestGold), OCSendTimeLineShare.TimeLineType.BrownContestGold);
                    return;
                }
            case MessageData.MessageType.BROWN_CONTEST_REWARD_SILVER:
                {
                    this.controller.AcceptSuccessAfterTimeLine(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.MessageReceiveReward, false), OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.BrownContestSilver), OCSendTimeLineShare.TimeLineType.BrownContestSilver);
                    return;
                }
            case MessageData.MessageType.BROWN_CONTEST_REWARD_BRONZE:
                {
                    this.controller.AcceptSuccessAfterTimeLine(MessageStr.GetLocalizationText((int)MessageStr.LocalizationId.MessageReceiveReward, false), OCSendTimeLineShare.GetLocalizeDesc(OCSendTimeLineShare.TimeLineType.BrownContestBronze), OCSendTimeLineShare.TimeLineType.BrownContestBronze);
                    return;
                }
			default:
				acceptMessage = this.GetDefaultResultText((SolreVel.EItemNum)socialRewardMsg.rewardItemInfo.rewardItems[0].itemId, socialRewardMsg.rewardItemInfo.rewardItems[0].amount);
				break;
		}
		this.controller.AcceptSuccess(acceptMessage);
	}

	/// <summary>
	/// Only ids 10000, 10002 and 10003 produce text, each choosing its own template; any other id
	/// returns an empty string. For example, itemId 10002 with amount 50 gives the chip template
	/// formatted with 50.
	/// </summary>
	private string GetReceivedItemRewardText(int itemId, int amount)
	{
		string result = string.Empty;
		switch (itemId)
		{
			case 10000:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), amount);
				break;
			case 10002:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeChip), amount);
				break;
			case 10003:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeCoin), amount);
				break;
		}
		return result;
	}

	private string GetItemName(int itemId)
	{
		// Row ids are the loop index plus one, so this scans rows 1 through GetItemCount and
		// compares each PaidItemId. The first match returns that row's ItemName. With 3 rows and a
		// match on row 2, the loop stops at i = 1; no match returns "?".
		for (int i = 0; i < DataMap.GetInstance().GetItemCount(); i++)
		{
			int num = DataMap.GetInstance().GetIntData("ItemPrice", "PaidItemId", i + 1);
			if (num == itemId)
			{
				return DataMap.GetInstance().GetStrData("ItemPrice", "ItemName", i + 1);
			}
		}
		return "?";
	}

	public string GetGachaRewardText(GachaRewardMsg gachaMsg)
	{
		// Finds the GachaTextItem row whose ItemKey equals the key built from the machine and
		// reward ids, then reads its text using the Jp language name.
		string itemKey = GotchaPrizeInfo.MakeItemKey(gachaMsg.machineId, gachaMsg.rewardId);
		int iDByCondition = DataMap.GetInstance().GetIDByCondition("GachaTextItem", "ItemKey", itemKey);
		return MessageStr.GetSqLiteText("GachaTextItem", string.Empty, iDByCondition, OCLocalization.Language.Jp.ToString());
	}

	public void OpenGachaRewardPopup(MessageData messageData)
	{
		GachaRewardMsg gachaMsg = messageData.userObject as GachaRewardMsg;
		// Both lookups read cached GotchaManager data. Find returns null when nothing matches, and
		// the dictionary indexer requires machineId to be a key. The popup's callback closes that
		// same popup.
		GachaMachineInfo machineInfo = GotchaManager.Instance.GotchaMachineInfoList.Find((GachaMachineInfo obj) => obj.machineId == gachaMsg.machineId);
		GachaRewardpartStatus machineReward = GotchaManager.Instance.GachaRewardpartsDictionary[gachaMsg.machineId].Find((GachaRewardpartStatus obj) => obj.rewardId == gachaMsg.rewardId);
		GotchaCapsulePopup popup = LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaCapsuleCollect, null).GetComponent<GotchaCapsulePopup>();
		popup.StartPopupMessage(machineInfo, machineReward, gachaMsg.gachaRewardHistoryId, delegate
		{
			popup.ClosePopupFromMessage();
		});
	}

	public void OpenNoBillingCouponPopup(MessageData messageData)
	{
		UserCoupon userCoupon = messageData.userObject as UserCoupon;

		// The Type1 popup is the default and stays for coupon types outside the switch. Types 3, 4
		// and 5 share one popup.
		var type = SolreVel.PopupName.NoBillingCouponType1Popup;

		switch ((CouponType)userCoupon.itemId)
		{
			case CouponType.Type1:
				type = SolreVel.PopupName.NoBillingCouponType1Popup;
				break;
			case CouponType.Type2:
				type = SolreVel.PopupName.NoBillingCouponType2Popup;
				break;
			case CouponType.Type3:
			case CouponType.Type4:
			case CouponType.Type5:
				type = SolreVel.PopupName.NoBillingCouponType3Popup;
				break;
		}

		NoBillingCouponPopup popup = LazyPopupManager.Instance.Open<NoBillingCouponPopup>(type, null);
		// When the coupon popup completes, the Message popup reloads through RequestMessage, so it
		// has to be open at that moment.
		popup.OpenManual(messageData.userObject as UserCoupon, delegate
		{
			MessagePopup messagePopup = LazyPopupManager.Instance.GetOpenedPopup(SolreVel.PopupName.Message).GetComponent<MessagePopup>();
			messagePopup.RequestMessage();
		});
	}

	/// <summary>
	/// Coin, GameMoney and FreeRuby each get their own template. Any other item shows its ItemPrice
	/// name, or "?", with the amount.
	/// </summary>
	private string GetDefaultResultText(SolreVel.EItemNum itemId, int itemAmount)
	{
		string result = string.Empty;
		switch (itemId)
		{
			case SolreVel.EItemNum.Coin:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeCoin), itemAmount);
				break;
			case SolreVel.EItemNum.GameMoney:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeChip), itemAmount);
				break;
			case SolreVel.EItemNum.FreeRuby:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardFreeRuby), itemAmount);
				break;
			default:
				result = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.RecieveAdminRewardItem), this.GetItemName((int)itemId), itemAmount);
				break;
		}
		return result;
	}
}
