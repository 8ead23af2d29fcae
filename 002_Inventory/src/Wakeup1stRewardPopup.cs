/*
 * Shows the reward for waking a dormant friend and sends the wake-up message when the player
 * accepts. Awake fills the texts from two rows of the ReinstateReward table, replaced by the sale
 * bonus event's rewards while that event is on. OpenManual then supplies the friend and a
 * completion callback, both of which OnClickAccept needs.
 */
using UnityEngine;

public class Wakeup1stRewardPopup : MonoBehaviour
{
	private FriendDataBase friendData;
	private System.Action onFinish;
	
	// Use this for initialization
	void Awake ()
	{
		// Row 1 holds the first reward, shown in the main text and on the accept button.
		int rewardID = DataMap.GetInstance().GetIntData("ReinstateReward", "RewardID", 1);
		int rewardValue = DataMap.GetInstance().GetIntData("ReinstateReward", "RewardValue", 1);
		if(GlobalService.Instance.SaleBonusMgr.IsWakeUpRewardEvent())
		{
			rewardID = GlobalService.Instance.SaleBonusMgr.WakeUp1stReward.rewardId;
			rewardValue = GlobalService.Instance.SaleBonusMgr.WakeUp1stReward.amount;
		}

		string itemName = MessageStr.GetGoodsName((SolreVel.EItemNum)rewardID);
		
		UISysFontLabel3 descLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (Description)");
		descLabel.Text = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.Wakeup1stRewardBodyDesc), itemName, rewardValue);
		
		UISprite rewardSprite = GameUtility.FindRecursively<UISprite>(transform, "Button (Accept)/Sprite (Item)");
		GameUtility.SetSpriteProperty(rewardSprite, GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)rewardID), true);
		
		// Row 2 holds the second reward, named in the additional text together with a further
		// fixed line.
		rewardID = DataMap.GetInstance().GetIntData("ReinstateReward", "RewardID", 2);
		rewardValue = DataMap.GetInstance().GetIntData("ReinstateReward", "RewardValue", 2);
		if(GlobalService.Instance.SaleBonusMgr.IsWakeUpRewardEvent())
		{
			rewardID = GlobalService.Instance.SaleBonusMgr.WakeUp2ndReward.rewardId;
			rewardValue = GlobalService.Instance.SaleBonusMgr.WakeUp2ndReward.amount;
		}

		itemName = MessageStr.GetGoodsName((SolreVel.EItemNum)rewardID);
		
		UISysFontLabel3 additionDescLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label (AdditionDescription)");
		string additionDescString = string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.Wakeup1stRewardAdditionDesc), itemName, rewardValue);
		additionDescString = string.Format("{0}\n{1}", additionDescString, MessageStr.GetLocalizationText(MessageStr.LocalizationId.Wakeup2stRewardAdditionDesc));
		additionDescLabel.Text = additionDescString;
	}

	public void OpenManual(FriendDataBase friendData, System.Action finishAction)
	{
		this.friendData = friendData;
		onFinish = finishAction;
	}
	
	private void OnClickClose()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel, 1f);
		
		LazyPopupManager.Instance.Close(SolreVel.PopupName.Wakeup1stRewardPopup);
	}

	private void OnClickAccept()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);

		SceneManager.Instance.SetSallyLoading(true);
		// Uses the friend stored by OpenManual, so that call must come before the button is
		// pressed.
		DORTERIOSendWakeUpMsg.Request(SocialMsgType.SEND_DOMANCY_WAKE_UP, friendData.memberNo, (res) => {
			SceneManager.Instance.SetSallyLoading(false);

			if(res.dozerResult.IsError())
			{
				PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
				// On error the popup closes without copying friend data or calling the callback.
				OnClickClose();
				return;
			}

			// Copies the server's friend info into the caller's object before the callback runs.
			friendData.DeepCopy(res.friendInfo);

			if(onFinish != null)
			{
				onFinish();
			}

			OnClickClose();
		});
	}
}
