/*
 * Runs the message list popup. Start fetches data through two chained server calls.
 * RequestGetGameMsgList stores coupons, gacha rewards and social rewards, then
 * RequestGetMessageList stores the server messages and calls InfoLoad, which reads the rows to
 * show from GetAppendMessageList. A failure in either call shows a network error and closes the
 * popup. Each row's MessageListItem_Controller is bound to one message and to this popup.
 * Accept-all goes through a confirm dialog, a batch request and a second dialog whose OK reloads
 * through RequestMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MessagePopup : MonoBehaviour
{
	private List<MessageData> messageList;

	private void Awake()
	{
		this.messageList = new List<MessageData>();

		UISysFontLabel3 uISysFontLabel2 = GameUtility.FindRecursively<UISysFontLabel3>(base.gameObject, "Label (BottomMessage)", false);
		uISysFontLabel2.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.Limit100Message);
		uISysFontLabel2.transform.localScale = new Vector3(18f, 18f, 1f);
		uISysFontLabel2.FontSize = 18;

		UISysFontLabel3 uISysFontLabel3 = GameUtility.FindRecursively<UISysFontLabel3>(base.gameObject, "Label (NoMessage)", false);
		uISysFontLabel3.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.NoMessage);

		UIButtonMessage uIButtonMessage = GameUtility.FindRecursively<UIButtonMessage>(base.gameObject, "Button (AcceptAll)", false);
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.functionName = "OnClickAcceptAll";
	}

	private void Start()
	{
		this.RequestMessage();
	}

	private void OnClickClose()
	{
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1f);
        LazyPopupManager.Instance.Close(SolreVel.PopupName.Message, false);
	}

	private void InfoLoad()
	{
		// Widgets reset to the non-empty layout before the count check, so a reload whose list
		// became empty switches correctly.
		this.messageList.Clear();
		GlobalService.Instance.GameMessage.GetAppendMessageList(ref this.messageList);
		GameObject gameObject = GameUtility.FindRecursively(base.gameObject, "NoMessage", false);
		gameObject.SetActive(false);
		GameObject gameObject2 = GameUtility.FindRecursively(base.gameObject, "Label (BottomMessage)", false);
		gameObject2.SetActive(true);
		GameObject gameObject3 = GameUtility.FindRecursively(base.gameObject, "Button (AcceptAll)", false);
		gameObject3.SetActive(true);

		OCSpeedDraggablePanel pd = GameUtility.FindRecursively<OCSpeedDraggablePanel>(base.gameObject, "List (Message)", false);

		// Empty list: show the NoMessage object and the bottom label, and hide accept-all and the
		// list panel.
		if (this.messageList.Count <= 0)
		{
			gameObject.SetActive(true);
			gameObject2.SetActive(true);
			gameObject3.SetActive(false);

			pd.gameObject.SetActive(false);
			return;
		}

		pd.gameObject.SetActive(true);
		// OnUpdateItem uses the panel's index directly into messageList, so ItemCount must equal
		// its count.
		pd.ItemCount		= this.messageList.Count;
		pd.ExtraItemCount	= 5;
		pd.onUpdateItem = this.OnUpdateItem;
		pd.RefreshItem();
		pd.ResetPosition();
	}

	private void OnUpdateItem(GameObject item, int index)
	{
		// A null entry leaves that row without a new binding.
		if (GameUtility.IsNull(new object[]
		{
			this.messageList[index]
		}))
		{
			return;
		}
		MessageListItem_Controller component = item.GetComponent<MessageListItem_Controller>();
		component.SetUserData(this.messageList[index], this);
	}

	public void RequestMessage()
	{
		this.RequestGetGameMsgList();
	}

	private void RequestGetMessageList()
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOGetMessageList.Request(delegate(ResGetMessageList res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup();
				LazyPopupManager.Instance.Close(SolreVel.PopupName.Message, false);
				return;
			}
			GlobalService.Instance.GameMessage.SetHspMessageList(res.messageList);
			ImageURLManager.Instance.StartASync(res.messageList, null);
			InfoLoad();
		});
	}

	private void RequestGetGameMsgList()
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOGetGameMsgList.Request(delegate(ResGetGameMsgList res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			if (res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup();
				LazyPopupManager.Instance.Close(SolreVel.PopupName.Message, false);
				return;
			}
			// These lists are stored before RequestGetMessageList runs, because InfoLoad builds
			// the rows from stored data after that call.
			GlobalService.Instance.GameMessage.SetValidCouponList(res.userCouponList);
			GlobalService.Instance.GameMessage.SetGachaRewardMsgList(res.userGachaRewardMsg);
			GlobalService.Instance.GameMessage.SetSocialRewardmsgList(res.userSocialRewardMsg);
			this.RequestGetMessageList();
		});
	}

	private void OnClickAcceptAll()
	{
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
        SystemPopup.Instance.Reset();
		SystemPopup.Instance.SetContentText(MessageStr.GetLocalizationText(MessageStr.LocalizationId.MessageAcceptAllStep1));
		SystemPopup.Instance.SetOkEvent(new Action(this.RequestAcceptAll));
		SystemPopup.Instance.SetCloseEvent(null);
		SystemPopup.Instance.Show();
	}

	private void OnClickAcceptAllOk()
	{
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
        SystemPopup.Instance.Reset();
		SystemPopup.Instance.SetContentText(MessageStr.GetLocalizationText(MessageStr.LocalizationId.MessageAcceptAllStep2));
		SystemPopup.Instance.SetOkEvent(new Action(this.RequestMessage));
		// Close is disabled, so OK, which reloads the list, is the only way out.
		SystemPopup.Instance.SetDisableClose();
		SystemPopup.Instance.Show();
	}

	private void RequestAcceptAll()
	{
		SceneManager.Instance.SetSallyLoading(true, false);
		DORTERIOGetReservedBatchItemMessage.Request(delegate(ResItemMessageBatch res)
		{
			SceneManager.Instance.SetSallyLoading(false, false);
			ServerStatus.Code[] array = new ServerStatus.Code[]
			{
				ServerStatus.Code.MessageEmpty,
				ServerStatus.Code.MessageBatchItemEmpty
			};
			// MessageEmpty and MessageBatchItemEmpty count as success, so an inbox with nothing to
			// accept still reaches the second dialog.
			if (res.dozerResult.IsErrorExceptSkipCodes(array))
			{
				PopUpManager.ShowNetworkErrorPopup();
				return;
			}
			GlobalService.Instance.Goods.SetItemList(res.itemList);
			GlobalBtnManager.Instance.ResetNum();
			this.OnClickAcceptAllOk();
		});
	}
}
