/*
 * One row of the invite list. SetUserData shows the Invite or Done button according to sendable,
 * fills the reward amounts from game data or the active sale bonus, sets the name, and starts
 * waiting for the thumbnail. OnClickInvite checks the total limit, then the daily limit, and asks
 * for confirmation; RequestInvite then sends the request. On success it marks the row done,
 * applies the rewards and invite status, and calls the owner's callback.
 */
using System.Collections;
using UnityEngine;

public class InviteFriendListItem : MonoBehaviour
{
	private UITexture userTexture;
	private FriendData friendData;
	
	private System.Action onInviteFinish;

	public void SetUserData(FriendData data, int index, System.Action inviteFinishAction)
	{
		// The callback is kept for RequestInvite, which calls it only after a successful invite.
		onInviteFinish = inviteFinishAction;
		
		friendData = data;
		
		GameUtility.FindRecursively(this.gameObject, "Button (Invite)", false).SetActive(friendData.sendable);
		GameUtility.FindRecursively(this.gameObject, "Button (Done)", false).SetActive(friendData.sendable == false);


		// The default amounts come from the GameInfo data table and are replaced below when a
		// bonus is active.
		int friendCoin = DataMap.GetInstance().GetIntData("GameInfo", "Value", 12);
		int friendChip = DataMap.GetInstance().GetIntData("GameInfo", "Value", 12);
		// The addition bonus is checked first: it overrides the coin and chip amounts and may show
		// an extra item. The plain invite bonus only overrides the amounts.
		if (GlobalService.Instance.SaleBonusMgr.IsInviteAdditionBonus() == true)
		{
			friendCoin = GlobalService.Instance.SaleBonusMgr.GetInviteBonusCoinAmount();
			friendChip = GlobalService.Instance.SaleBonusMgr.GetInviteBonusChipAmount();
			
			int additionType = 0;
			int additionAmount = 0;
			// GetInviteBonusAdditionItem fills the type and amount through ref, and the extra item
			// panel is shown only when it returns true.
			if (GlobalService.Instance.SaleBonusMgr.GetInviteBonusAdditionItem(ref additionType, ref additionAmount) == true)
			{
				GameObject additionPanel = GameUtility.FindRecursively(this.transform, "Reward/Addition", false);
				additionPanel.SetActive(true);
				
				UILabel amountLabel = GameUtility.FindRecursively<UILabel>(additionPanel.transform, "Label (Amount)", false);
				amountLabel.text = additionAmount.ToString();

				UISprite spriteIcon = GameUtility.FindRecursively<UISprite>(additionPanel.transform, "Sprite (Icon)", false);
				GameUtility.SetSpriteProperty(spriteIcon, GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)additionType));
			}
		}
		else if (GlobalService.Instance.SaleBonusMgr.IsInviteBonus() == true)
		{
			friendCoin = GlobalService.Instance.SaleBonusMgr.GetInviteBonusCoinAmount();
			friendChip = GlobalService.Instance.SaleBonusMgr.GetInviteBonusChipAmount();
		}
		
		// coin
		UILabel coinLableObject = GameUtility.FindRecursively<UILabel>(this.gameObject, "Reward/Coin/Label (Amount)", false);
		coinLableObject.text = friendCoin.ToString();
		
		// chip
		UILabel chipLableObject = GameUtility.FindRecursively<UILabel>(this.gameObject, "Reward/Chip/Label (Amount)", false);
		chipLableObject.text = friendChip.ToString();
		
		UISysFontLabel3 friendName = GameUtility.FindRecursively<UISysFontLabel3>(this.gameObject, "Label (Id)", false);
		// The name is set through GetResizeText with the large length limit.
		MessageStr.GetResizeText(friendName, friendData.name, MessageStr.maxTextLengthLarge);
		
		// 노티베리가 비활성화일때는 겹치지 않도록 처리
		if (GlobalService.Instance.FunctionStatus.IsDisableInviteFriend() == true)
		{
			Vector3 namePos = friendName.gameObject.transform.localPosition;
			namePos.y = 0;
			friendName.gameObject.transform.localPosition = namePos;
			GameUtility.FindRecursively(this.gameObject, "Reward", false).SetActive(false);
		}
		
		// Every call starts another thumbnail coroutine for the current friend.
		StartCoroutine(LoadTextureCoroutine());
	}

	private IEnumerator LoadTextureCoroutine()
	{
		// The coroutine checks once per frame, with no timeout, and keeps waiting while the object
		// stays active.
		while (ImageURLManager.Instance.IsLoaded(friendData.mid) == false)
		{
			yield return null;
		}

		userTexture = GameUtility.FindRecursively<UITexture>(gameObject, "Thumbnail/Texture (User)", false);
		userTexture.gameObject.SetActive(true);
		userTexture.material = ImageURLManager.Instance.GetUserMaterial(friendData.mid);
	}
	
	private void OnClickInvite()
	{
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		// 총 초대 가능 인원 초과
		if (GlobalService.Instance.InviteFriend.IsInvalidForTotalInvite() == true)
		{
			ShowPopupInvalidTotalInvite();
			return;
		}
		
		// 오늘 남은 횟수 초과
		if (GlobalService.Instance.InviteFriend.IsInvalidForDailyInvite() == true)
		{
			ShowPopupInvalidDailyInvite();
			return;
		}
		
		string message = MessageStr.GetLocalizationText(MessageStr.LocalizationId.InviteFriendAndLineMessage);
		// The count shown is the number this invite would be. For example, 2 invites used today
		// with a limit of 5 shows 3 and 5.
		string message2 = string.Format(
								MessageStr.GetLocalizationText(MessageStr.LocalizationId.InviteFriendAndLineMessageExtend), 
								GlobalService.Instance.InviteFriend.StatusInfo.curDailyInviteCnt + 1, 
								GlobalService.Instance.InviteFriend.StatusInfo.limitDailyInviteCnt);
		message = string.Format("{0}\n{1}", message, message2);
		
		GameObject popup = PopUpManager.SetPopUpOn(message, null);
		// The request is sent only when the user confirms the popup.
		popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(() =>
		{
			RequestInvite(friendData.mid);
		});
	}

	private void RequestInvite(string mid)
	{
		// The loading indicator is turned off first in the callback, so it clears on errors as
		// well.
		SceneManager.Instance.SetSallyLoading(true); 
		
		DORTERIOInviteFriend.Request(mid, res =>
		{
			SceneManager.Instance.SetSallyLoading(false); 
			if (res.dozerResult.IsError())
			{
				// Server limit errors show the same popups as the local checks; any other error
				// returns with no message.
				if (res.dozerResult.IsEqual(ServerStatus.Code.LimitOverDailyInvitingCount) == true)
				{
					ShowPopupInvalidDailyInvite();
				}
				else if (res.dozerResult.IsEqual(ServerStatus.Code.LimitOverTotalInvitingCount) == true)
				{
					ShowPopupInvalidTotalInvite();
				}
				return;
			}
			
			// On success the row is marked done and the rewards, quest list, invited count and
			// status are stored before the owner's callback runs, so that callback sees the
			// updated limits.
			SetDoneButton();
			GlobalService.Instance.Goods.AddItemList(res.rewardList);
			GlobalService.Instance.InviteFriend.SetInviteQuestList(res.userInviteQuestList);
			
			GlobalService.Instance.InviteFriend.SetInvitedCount(res.curInvitedFriendCnt);
			GlobalService.Instance.InviteFriend.SetStatus(res.statusInfo);
			
			if (onInviteFinish != null)
			{
				onInviteFinish();
			}
		});
	}

	private void SetDoneButton()
	{
		// Clearing sendable keeps the stored friend data in step with the Done button.
		friendData.sendable = false;
		GameUtility.FindRecursively(this.transform, "Button (Done)", false).SetActive(true);
		GameUtility.FindRecursively(this.gameObject, "Button (Invite)", false).SetActive(false);
	}

	private void ShowPopupInvalidDailyInvite()
	{
		string message = string.Format(
							MessageStr.GetLocalizationText(MessageStr.LocalizationId.LimitOverDailyInvitingCount), 
							GlobalService.Instance.InviteFriend.StatusInfo.limitDailyInviteCnt);
		
		PopUpManager.SetPopUpOn (message, null);
	}
	
	private void ShowPopupInvalidTotalInvite()
	{
		string message = string.Format(
							MessageStr.GetLocalizationText(MessageStr.LocalizationId.LimitOverTotalInvitingCount), 
							GlobalService.Instance.InviteFriend.StatusInfo.limitTotalInviteCnt);
		
		PopUpManager.SetPopUpOn (message, null);
	}
}
