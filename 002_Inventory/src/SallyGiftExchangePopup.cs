/*
 * Runs the gift exchange board, where the player spends a fixed number of collected gifts to open
 * one of up to six boxes and the server decides the reward. OpenManual wires the transition
 * callbacks and the child exception popup, then Init fills labels and lays out boxes from the
 * service's stored server response. A box tap passes the static is_Requesting guard and the lock
 * panel and sends the choice request; SelectState_Enter then reveals the item and opens a result
 * dialog. Won items other than FreeRuby are flown to a target point after the popup closes, and
 * the popup reports finished when the last flight ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SallyGiftExchangePopup : MonoBehaviour
{
	private SallyGiftExchangeExceptionPopup exceptionPopup;

	/// <summary>
	/// Static so the exception popup can clear it; while it is true, box taps are ignored.
	/// </summary>
	public static bool is_Requesting = false;
	/// <summary>
	/// Number of box slots in the prefab, Item01 to Item06; longer reward lists are cut to this
	/// length.
	/// </summary>
	private int lengthOfRewardUI = 6;
	/// <summary>
	/// Distinct item kinds won during this opening, without FreeRuby; one entry is removed per
	/// finished fly effect.
	/// </summary>
	private List<SolreVel.EItemNum> rewardList = new List<SolreVel.EItemNum>(); 
	
	public string GetGiftName ()
	{
		// Finds the data row whose ItemID equals the current drop item, then reads that row's name
		// localization id.
		int row = DataMap.GetInstance ().GetRowId ("SallyGiftExchange", "ItemID", GlobalService.Instance.SallyGiftExchange.DropItemId);
		int localId = DataMap.GetInstance ().GetIntData ("SallyGiftExchange", "NameLocalizationID", row);
		return MessageStr.GetLocalizationText (localId);
	}
	
	public void OpenManual()
	{
		// Syncs the local gift count from the goods store so Init shows the current amount.
		GlobalService.Instance.SallyGiftExchange.SyncObtainGiftAmount();
		
		PopupTransition popTransition = GetComponent<PopupTransition>();
		popTransition.OnOpenFinished = OnOpenFinished;
		popTransition.OnCloseFinished = OnCloseFinishedPopup;

		exceptionPopup = GameUtility.FindRecursively<SallyGiftExchangeExceptionPopup>(transform, "MoveSet/ExceptionPopup");
		// The exception popup's dialogs call back into this popup for the gift name and for
		// Reshake.
		exceptionPopup.parentPopup = this;
		
		Init ();
	}
	
	private void Init()
	{
		Debug.Log ("Init");
		
		is_Requesting = false;

		LabelLocalization label = GameUtility.FindRecursively<LabelLocalization>(transform, "MoveSet/Label (Exchange)");
		label.SetTextParameter(GetGiftName(), GlobalService.Instance.SallyGiftExchange.PayAmount);
		
		int row = DataMap.GetInstance().GetRowId("SallyGiftExchange", "ItemID", GlobalService.Instance.SallyGiftExchange.DropItemId);
		// Fills the three lucky item labels, Item01 to Item03, from the columns LuckyAmount01 to
		// LuckyAmount03 of the same row.
		for(int index = 1; index < 4; index ++)
		{
			UILabel bonusAmount = GameUtility.FindRecursively<UILabel>(transform, string.Format("MoveSet/LuckyItem/Item{0:00}/Label (Amount)", index));
			string field = string.Format("LuckyAmount{0:00}", index);
			int amount = DataMap.GetInstance().GetIntData("SallyGiftExchange", field, row);
			bonusAmount.text = string.Format("x{0}", amount);
		}
		
		UISprite sprite_gift = GameUtility.FindRecursively<UISprite>(transform, "MoveSet/RewardBoard/Sprite (Gift)");
		// The enum value is formatted by its name, so a Heart drop item uses the sprite
		// gift_exchange_Heart.
		GameUtility.SetSpriteProperty(sprite_gift, string.Format("gift_exchange_{0}", GlobalService.Instance.SallyGiftExchange.GetDropItemType()), true);

		// Both reward refreshes read the list from GetRewardList, which is the service's own list
		// when a response is stored.
		RefreshGiftAmount();
		RefreashRewards();
		RefrashButtonState();
	}
	
	private void RefreshGiftAmount ()
	{
		UILabel amount_gift = GameUtility.FindRecursively<UILabel>(transform, "MoveSet/RewardBoard/Label (Amount)");
		amount_gift.text = GlobalService.Instance.SallyGiftExchange.GetObtainAmount().ToString();
	}

	private void RefreashRewards ()
	{
		GameObject rewards = GameUtility.FindRecursively(transform, "MoveSet/Rewards");
		
		List<UserRewardBoxInfo> cloneRewards = GlobalService.Instance.SallyGiftExchange.GetRewardList();
		int rewardCount = Mathf.Min(cloneRewards.Count, lengthOfRewardUI);
		//메달 중복 처리
		int indexOfReward = 0;
		int loopCount = 0;
		// Moves each entry that has a choiceNum into the slot it names. Example with choiceNum
		// values 2, -1, 0: slot 0 swaps with slot 2, giving 0, -1, 2, and then every slot holds a
		// matching or -1 entry. If two entries name the same slot the swaps never settle, so the
		// loop stops after rewardCount * 2 + 1 steps.
		while (indexOfReward < rewardCount)
		{
			if(loopCount > rewardCount * 2)
			{
				break;
			}
			int choiceNum = cloneRewards[indexOfReward].choiceNum;
			if(choiceNum != -1 && choiceNum != indexOfReward)
			{
				cloneRewards.Swap(indexOfReward, choiceNum);
			}
			else
			{
				indexOfReward++;
			}
			loopCount++;
		}
		
		for(int index = 0; index < rewardCount; index ++)
		{
			GameObject rewardItem = GameUtility.FindRecursively(rewards.transform, string.Format("Item{0:00}", index + 1));
			SetRewardItem(rewardItem, cloneRewards[index]);
			// On a newly created board every box is drawn closed, whatever its choiceYn says.
			if(GlobalService.Instance.SallyGiftExchange.IsNewest() == false)
			{
				SetOpenItemState(rewardItem, cloneRewards[index].choiceYn);
			}
			else
			{
				SetOpenItemState(rewardItem, false);
			}
		}
	}
	
	private void SetRewardItem(GameObject itmeObj, UserRewardBoxInfo boxInfo)
	{
		UISprite sprite_item = GameUtility.FindRecursively<UISprite> (itmeObj.transform, "Reward/Sprite (Item)");
		GameUtility.SetSpriteProperty (sprite_item, GameUtility.GetGoodsSpriteName((SolreVel.EItemNum)boxInfo.itemId), true);
		sprite_item.transform.SetLocalScaleXY (1.3f);
		
		UILabel amount_item = GameUtility.FindRecursively<UILabel>(itmeObj.transform, string.Format("Reward/Label (Amount)"));
		amount_item.text = string.Format("x{0}", boxInfo.amount);
		
		GameUtility.FindRecursively(itmeObj.transform, "Sprite (Complete)").SetActive(false);
	}
	
	private void SetOpenItemState(GameObject itmeObj, bool isOpen)
	{
		GameUtility.FindRecursively(itmeObj.transform, "Sprite (Box)").SetActive(!isOpen);
		GameUtility.FindRecursively(itmeObj.transform, "Reward").SetActive(isOpen);
		GameUtility.FindRecursively(itmeObj.transform, "Sprite (Complete)").SetActive(isOpen);
	}
	
	void OnOpenFinished()
	{
		// A new board plays the shake animation and leaves the lock panel as it is; otherwise the
		// boxes unlock at once.
		if(GlobalService.Instance.SallyGiftExchange.IsNewest())
		{
			StartRewardShake();
		}
		else
		{
			UnlockButtons();
		}
	}
	
	void StartRewardShake()
	{
		GameObject rewards = GameUtility.FindRecursively(transform, "MoveSet/Rewards");
		rewards.animation.Play();
	}

	private void OnCloseFinishedPopup()
	{
		// Starts one fly effect per queued item kind; each finished flight calls
		// OnFinishedFlyReward.
		foreach(int rewardId in rewardList)
		{
			GameObject flyObject = GPBaseMain.Instance.gamePlay_CoinQueue.GetEffect( SolreVel.EffectType.E_Fly_Goods, SolreVel.EffectParent.Parent2D );
			GameObject fastTarget = GameUtility.FindFast("SallyGiftExchange2D", "FastFind");
			if( fastTarget != null )
			{
				flyObject.transform.position = GameUtility.FindRecursively( fastTarget, "TargetPoint" ).transform.position;
			}
			flyObject.GetComponent<FlyGoods>().StartFly( (SolreVel.EItemNum)rewardId, OnFinishedFlyReward );
		}
	}
	
	private void OnFinishedFlyReward ()
	{
		// Removes one entry per finished flight. When the last one lands, the popup is reported
		// finished and coin and chip values are synced.
		if(rewardList.Count > 0)
		{
			rewardList.RemoveAt(0);
		}
		if(rewardList.Count == 0)
		{
			LazyPopupManager.Instance.Finish (SolreVel.PopupName.SallyGiftExchangePopup);
			GPBaseMain.Instance.SyncCoinAndChip();
		}
	}
	
	private void OnClickOk ()
	{
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		// The close effect is requested only when flown rewards are waiting.
		bool needCloseEffect = rewardList.Count > 0;
				
		LazyPopupManager.Instance.Close (SolreVel.PopupName.SallyGiftExchangePopup, needCloseEffect);
		NormalStageController.ChildInstance.SetSallyGiftEffect();
	}
	
	private void OnClickRewardBox (GameObject owner)
	{
		if (is_Requesting)
		{
			Debug.Log ("Multi Touch");
			return;
		}
		// The guard is not cleared on success here; it stays set until the player
		// dismisses a dialog in the exception popup. A failed request clears it below.
		is_Requesting = true;
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal, 1f);
		
		int index = owner.GetComponent<UserObject> ().IntegerValue;
		
		if (GlobalService.Instance.SallyGiftExchange.IsAvalableRewardGet())
		{			
			LockButtons ();
			
			owner.SetActive (false);
			
			DORTERIOSallyGiftExchange_ChoiceGiftReward.Request (
				GlobalService.Instance.SallyGiftExchange.GetHistoryId(),
				index,
				delegate(ResSallyGiftExchange_GetGiftInfo res) {
				UnlockButtons();
				
				if (res.dozerResult.IsError()) {
					owner.SetActive(true);
					is_Requesting = false;
					PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
					return;
				}

				GlobalService.Instance.Goods.SetItemList(res.itemList);
				GlobalService.Instance.SallyGiftExchange.SetGiftInfoResponse(res);
				// Lowers the local count by PayAmount, floored at zero, instead of reading the
				// goods store again.
				GlobalService.Instance.SallyGiftExchange.DecreaseTempObtainGift();
				
				RefreshGiftAmount();
				
				if(res.choiceBoxInfo != null)
				{
					PushReward(res.choiceBoxInfo.itemId);
					
					GameObject itemObj = owner.transform.parent.gameObject;
					SetRewardItem(itemObj, res.choiceBoxInfo);
					StartCoroutine(SelectState_Enter (itemObj));
				}
			});
		} 
		else
		{
			// The guard stays set until the player presses OK on this dialog.
			exceptionPopup.Open_NotEnough();
		}
	}
	
	private void PushReward(int itemId)
	{
		SolreVel.EItemNum itemNum = (SolreVel.EItemNum)itemId;
		// FreeRuby is never queued for a fly effect, and an item kind won twice is queued once.
		if (itemNum == SolreVel.EItemNum.FreeRuby) return;
		
		if(!rewardList.Contains(itemNum))
		{
			rewardList.Add(itemNum);
		}
	}
	
	private IEnumerator SelectState_Enter (GameObject itemObj)
	{
		LockButtons ();
		
		yield return new WaitForEndOfFrame();
		GameUtility.FindRecursively(itemObj, "Sprite (Box)").SetActive(false);
		GameUtility.FindRecursively(itemObj, "Reward").SetActive(true);
		
		GameObject effectObj = GameUtility.FindRecursively (transform, "MoveSet/Rewards/Effect (Shine)");
		Vector3 effectPos = itemObj.transform.localPosition;
		effectPos.z = 10;
		effectObj.transform.localPosition = effectPos;
		
		if (effectObj)
		{
			effectObj.SetActive (true);
			yield return new WaitForSeconds (1f);
			effectObj.SetActive (false);
		}
		
		UnlockButtons ();
		
		GameUtility.FindRecursively(itemObj, "Sprite (Complete)").SetActive(true);

		UserRewardBoxInfo choiceRewardInfo = GlobalService.Instance.SallyGiftExchange.GetChoiceRewardInfo();
		// Reward ids at or below SS_WALL_10 open the SS dialog with medal sprites; all others open
		// the plain reward dialog.
		if(choiceRewardInfo.rewardId <= SallyGiftRewardId.SS_WALL_10)
		{
			exceptionPopup.Open_SSReward (choiceRewardInfo);
		}
		else
		{
			exceptionPopup.Open_Reward (choiceRewardInfo);
		}
	}
	
	private void LockButtons ()
	{
		GameObject lockPanel = GameUtility.FindRecursively (transform, "MoveSet/Rewards/LockPanel");
		lockPanel.SetActive (true);
	}
	
	private void UnlockButtons ()
	{
		GameObject lockPanel = GameUtility.FindRecursively (transform, "MoveSet/Rewards/LockPanel");
		lockPanel.SetActive (false);
	}
	
	private void RefrashButtonState()
	{
		GameObject rewards = GameUtility.FindRecursively (transform, "MoveSet/Rewards");
		List<UserRewardBoxInfo> cloneRewards = GlobalService.Instance.SallyGiftExchange.GetRewardList();
		int rewardCount = Mathf.Min(cloneRewards.Count, lengthOfRewardUI);
		
		for(int index = 0; index < rewardCount; index ++)
		{
			GameObject bonusSing = GameUtility.FindRecursively (rewards.transform, string.Format ("Item{0:00}/Button", index + 1));
			bonusSing.SetActive (!cloneRewards[index].choiceYn);
		}
	}
	
	public void Reshake()
	{
		// The loading overlay is cleared before the error check, so it is gone in both outcomes.
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOSallyGiftExchange_GetGiftInfo.Request(
			delegate(ResSallyGiftExchange_GetGiftInfo getGiftInfoRes) {
			SceneManager.Instance.SetSallyLoading(false);
			
			if (getGiftInfoRes.dozerResult.IsError()) {
				PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
				return;
			}
			
			GlobalService.Instance.SallyGiftExchange.SetGiftInfoResponse(getGiftInfoRes);

			RefreashRewards();
			StartRewardShake();
		});
	}
}
