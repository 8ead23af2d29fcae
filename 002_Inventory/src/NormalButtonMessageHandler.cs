/*
 * Handles the gameplay screen's buttons: the collection button's markers and belt animation, the
 * theme button, the rare-item buttons and the popups for gacha, story album, anniversary, gift
 * exchange and theme. Awake caches the collection button and loads the two rare-item rate tables;
 * later handlers depend on both. Many handlers return early while the game is paused. Handlers
 * that talk to a server turn on the loading display first and turn it off in the callback before
 * they read the result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Inventory;

public class NormalButtonMessageHandler : GPBaseGamePopup {
	/// <summary>
	/// ClickBtnCollection locks the pause under this name and unlocks it in its callback; both
	/// calls must use the same string.
	/// </summary>
	private const string pauseLockName = "GamePopup";
	private GameObject _collectionBtnObj;
	/// <summary>
	/// SetRareItemType reads these as ascending thresholds. The first entry that is not below the
	/// drawn number picks the type.
	/// </summary>
	private int[] mSelectRate;
	private int[] mSelectRateUsingItem;

	/// <summary>
	/// Every collection handler uses _collectionBtnObj, so this must run before any of them.
	/// </summary>
	void Awake() {
		_collectionBtnObj = GameUtility.FindFast("Button (Collection)");
		SetAccRate();
	}

	void SetAccRate() {
		GameUtility.SetAccRate(ref mSelectRate, "RareItemInfo", "FirstRate");
		GameUtility.SetAccRate(ref mSelectRateUsingItem, "RareItemInfo", "SecondRate");
	}

	// Collection
	public void PlayAnimationGetCollectionStamp(int prizeId) {
		// New 출력.
		bool alreadyPrize = GlobalService.Instance.Collection.IsAlreadyPrizeId(prizeId);
		// The New marker is shown only for a prize that is not already owned.
		if (alreadyPrize == false) {
			_collectionBtnObj.transform.FindChild("NewCollectionSet").gameObject.SetActive(true);
		}

		// 방울 탭을 애니메이션 재생.
		iTween.PunchScale(
			_collectionBtnObj,
			iTween.Hash(
				"x", 1.1,
				"y", 1.1,
				"islocal", true,
				"time", 0.5f
			)
		);
	}

	public void StopAnimationGetCollectionStamp() {
		iTween.Stop(_collectionBtnObj);

		GameObject newCollectionSet = GameUtility.FindRecursively(_collectionBtnObj.transform, "NewCollectionSet");
		newCollectionSet.SetActive(false);
	}

	public void PlayAnimationOpenNextCollectionSet() {
		GameObject belt = GameUtility.FindRecursively(_collectionBtnObj.transform, "Belt");
		// If every card for the current machine is collected, the belt is hidden. Otherwise it
		// shows cardNum and starts the blinking loop.
		if (GlobalService.Instance.Collection.MachineDic[GlobalService.Instance.CurrentGameId].IsAllCollected()) {
			belt.SetActive(false);
		} else {
			belt.SetActive(true);
			UISprite belSprite = GameUtility.FindRecursively<UISprite>(belt.transform, "Sprite (Index)");
			GameUtility.SetSpriteProperty(belSprite, string.Format("collection_set_text_{0}",
				GlobalService.Instance.Collection.MachineDic[GlobalService.Instance.CurrentGameId].cardNum));

			// The coroutine is started by name so StopAnimationOpenNextCollectionSet can stop it
			// with StopCoroutine by the same string.
			StartCoroutine("CollectionNextOpenAnimCoroutine");
		}

		// 방울 탭을 애니메이션 재생.
		iTween.PunchScale(
			_collectionBtnObj,
			iTween.Hash(
				"x", 1.1,
				"y", 1.1,
				"islocal", true,
				"time", 0.5f
			)
		);
	}

	/// <summary>
	/// true shows the set and index sprites and hides the open caption; false does the reverse.
	/// </summary>
	void SetCollectionBelSprite(bool isCaption) {
		GameObject belt = GameUtility.FindRecursively(_collectionBtnObj.transform, "Belt");
		GameObject spriteCaption = GameUtility.FindRecursively(belt.transform, "Sprite (Open)");
		GameObject spriteSet = GameUtility.FindRecursively(belt.transform, "Sprite (Set)");
		GameObject spriteIndex = GameUtility.FindRecursively(belt.transform, "Sprite (Index)");
		spriteCaption.SetActive(!isCaption);

		spriteSet.SetActive(isCaption);
		spriteIndex.SetActive(isCaption);
	}

	public void StopAnimationOpenNextCollectionSet() {
		StopCoroutine("CollectionNextOpenAnimCoroutine");
		SetCollectionBelSprite(true);
	}

	/// <summary>
	/// Loops forever: 1 s with the caption, then 1 s with the set/index. Only StopCoroutine ends
	/// it, and the stop handler then leaves set/index visible.
	/// </summary>
	IEnumerator CollectionNextOpenAnimCoroutine() {
		while (true) {
			SetCollectionBelSprite(false);
			yield return new WaitForSeconds(1);
			SetCollectionBelSprite(true);
			yield return new WaitForSeconds(1);
		}
	}
    
	public void RefreshCollectionButton() {
		// Returns when the current game is not in the collection, before MachineDic is indexed.
		if (GlobalService.Instance.Collection.IsContainMachine(GlobalService.Instance.CurrentGameId) == false) {
			return;
		}

		GameObject belt = GameUtility.FindRecursively(_collectionBtnObj.transform, "Belt");
		if (GlobalService.Instance.Collection.MachineDic[GlobalService.Instance.CurrentGameId].IsAllCollected()) {
			belt.SetActive(false);
		} else {
			belt.SetActive(true);
			UISprite belSprite = GameUtility.FindRecursively<UISprite>(belt.transform, "Sprite (Index)");
			GameUtility.SetSpriteProperty(belSprite, string.Format("collection_set_text_{0}",
				(GlobalService.Instance.Collection.MachineDic[GlobalService.Instance.CurrentGameId].GetCurrentCardIndex() + 1)));
			SetCollectionBelSprite(true);
		}

		GameObject eventBalloon = GameUtility.FindRecursively(_collectionBtnObj.transform, "EventBalloon");
		// The balloon shows only while a stamp sale event runs for the current game.
		eventBalloon.SetActive(GlobalService.Instance.SaleBonusMgr.IsStampSaleEvent(GlobalService.Instance.CurrentGameId));
	}
	// Collection End

	public void PlayAnimationGetCostume() {
		GameObject buttonTheme = GameUtility.FindFast("Button (Theme)");
		GameUtility.FindRecursively(buttonTheme.transform, "NewCollectionSet").SetActive(true);

		// 방울 탭을 애니메이션 재생.
		iTween.PunchScale(
			buttonTheme,
			iTween.Hash(
				"x", 1.1,
				"y", 1.1,
				"islocal", true,
				"time", 0.5f
			)
		);
	}

	public void StopAnimationGetCostume() {
		GameObject newCollectionSet = GameUtility.FindRecursively(GameUtility.FindFast("Button (Theme)").transform, "NewCollectionSet");
		newCollectionSet.SetActive(false);
	}

	public void ClickBtnCollection() {
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
			return;
		}

		// Both animations stop even if the popup is already open or BlockCheck fails.
		StopAnimationGetCollectionStamp();
		StopAnimationOpenNextCollectionSet();

		if (LazyPopupManager.Instance.IsOpened(SolreVel.PopupName.Collection)) {
			return;
		}
		if (BlockCheck() == false) {
			return;
		}

		// Loading is shown and pause is locked until the save returns. The callback undoes them in
		// reverse, unblocks buttons, syncs coin and chip, and only then opens the popup.
		SceneManager.Instance.SetSallyLoading(true);
		GPBaseGamePause.LockPause(pauseLockName);

		GameSave.Instance.SaveAndGetItemList((itemList) => {
			BlockButtonController.UnBlock();
			GPBaseGamePause.UnlockPause(pauseLockName);
			SceneManager.Instance.SetSallyLoading(false);
			GlobalBtnManager.Instance.ResetNum();
			GPBaseMain.Instance.SyncCoinAndChip();

			GameObject newPopup = LazyPopupManager.Instance.Open(SolreVel.PopupName.Collection);
			newPopup.GetComponent<CollectionMainController>().OpenManual(GlobalService.Instance.CurrentGameId);
		});
	}

	private void ClickBtnRareItem(GPBaseRareItemManager.RareItemType rareItemType, ReqGetReservedItemKey.ItemReservationType reservedItemType) {
		// The button is turned off before either path, including the server request.
		NormalStageController.ChildInstance.gamePlay_RareItemManager.RareItemBtnOff();

		// A reservation ticket not yet used locally must first be fetched from the server.
		// Otherwise the popup opens at once with key -1.
		bool isUsedReservedItem = AppEnvironment.Instance.PlayerPref.IsUsedReservedItem(reservedItemType);
		//예약권을 사용하지 않았으면 예외처리
		if (isUsedReservedItem == false) {
			RequestRareItemReservedItemKey(rareItemType, reservedItemType);
			return;
		}

		GameObject newPopup = LazyPopupManager.Instance.Open(SolreVel.PopupName.RareItem);
		if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_RARE_ITEM)) {
			newPopup.GetComponent<RareItemPopup>().OpenManual(rareItemType, -1, true);
		} else {
			newPopup.GetComponent<RareItemPopup>().OpenManual(rareItemType, -1, false);
		}
	}

	/// <summary>
	/// On a server error this returns without opening the popup. On success the ticket is marked
	/// used locally, so the next click skips the request. When no free time applies, the popup gets
	/// res.itemKey and the negated rewardYn.
	/// </summary>
	private void RequestRareItemReservedItemKey(GPBaseRareItemManager.RareItemType rareItemType, ReqGetReservedItemKey.ItemReservationType reservedItemType) {
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOGetReservedItemKey.Request(reservedItemType, (res) => {
			SceneManager.Instance.SetSallyLoading(false);
			if (res.dozerResult.IsError()) {
				return;
			}
			AppEnvironment.Instance.PlayerPref.UseReservedItem(reservedItemType);
			GameObject newPopup = LazyPopupManager.Instance.Open(SolreVel.PopupName.RareItem);
			if (GlobalService.Instance.SaleBonusMgr.IsFreeTimeForItem(FreeItemId.FREE_RARE_ITEM)) {
				newPopup.GetComponent<RareItemPopup>().OpenManual(rareItemType, -1, true);
			} else {
				newPopup.GetComponent<RareItemPopup>().OpenManual(rareItemType, res.itemKey, !res.rewardYn);
			}
		}
		);
	}

	private void ClickBtnRare() {
		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
			return;
		}

		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

		GPBaseRareItemManager.RareItemType rareItemType = GPBaseRareItemManager.RareItemType.None;
		SetRareItemType(ref rareItemType);
		AdjustBtnType(rareItemType);
	}

	private void SetRareItemType(ref GPBaseRareItemManager.RareItemType rareItemType) {
		// The inline note reads the upper bound as 100 + 1, which matches the 1..100 scale of the
		// rate tables.
		int randomInt = (int)DzWell512Random.Next(1, 101/* 100 + 1*/);

		int[] selectRate = mSelectRate;
		// During normal item time the second rate table replaces the first.
		if (NormalStageController.ChildInstance.gamePlay_RareItemManager.IsNormalItemTime()) {
			selectRate = mSelectRateUsingItem;
		}

		// Example: with thresholds {40, 70, 90, 100}, a draw of 55 passes 70 at i = 1, which gives
		// enum value 2. If no threshold is reached, the type stays None and AdjustBtnType logs a
		// warning.
		for (int i = 0; i < selectRate.Length; i++) {
			if (randomInt <= selectRate[i]) {
				rareItemType = (GPBaseRareItemManager.RareItemType)(i + 1);
				break;
			}
		}
	}

	/// <summary>
	/// Pairs each rare type with its reservation ticket type, the same pairs the four direct
	/// ClickBtnRare methods use.
	/// </summary>
	private void AdjustBtnType(GPBaseRareItemManager.RareItemType rareItemType) {
		switch (rareItemType) {
			case GPBaseRareItemManager.RareItemType.Shake:
				ClickBtnRareItem(rareItemType, ReqGetReservedItemKey.ItemReservationType.SHAKE_COIN_SHOWER_40);
				break;
			case GPBaseRareItemManager.RareItemType.Shower:
				ClickBtnRareItem(rareItemType, ReqGetReservedItemKey.ItemReservationType.COIN_SHOWER_100);
				break;
			case GPBaseRareItemManager.RareItemType.ThreeSet:
				ClickBtnRareItem(rareItemType, ReqGetReservedItemKey.ItemReservationType.WALL_LONG_PUSH_COIN_SHOWER_50);
				break;
			case GPBaseRareItemManager.RareItemType.LetterShower:
				ClickBtnRareItem(rareItemType, ReqGetReservedItemKey.ItemReservationType.LETTER_SHOWER_7);
				break;
				
			default:
				OcDebug.LogWarning("Undefined rareItemType");
				break;
		}
	}

	/// <summary>
	/// The direct buttons skip the random pick, the pause check and the sound in ClickBtnRare.
	/// </summary>
	public void ClickBtnRareShower() {
		ClickBtnRareItem(GPBaseRareItemManager.RareItemType.Shower, ReqGetReservedItemKey.ItemReservationType.COIN_SHOWER_100);
	}
	
	public void ClickBtnRareLetterShower() {
		ClickBtnRareItem(GPBaseRareItemManager.RareItemType.LetterShower, ReqGetReservedItemKey.ItemReservationType.LETTER_SHOWER_7);
	}
	
	public void ClickBtnRareShake() {
		ClickBtnRareItem(GPBaseRareItemManager.RareItemType.Shake, ReqGetReservedItemKey.ItemReservationType.SHAKE_COIN_SHOWER_40);
	}

	public void ClickBtnRareThreeSet() {
		ClickBtnRareItem(GPBaseRareItemManager.RareItemType.ThreeSet, ReqGetReservedItemKey.ItemReservationType.WALL_LONG_PUSH_COIN_SHOWER_50);
	}


	// 가챠 팝업 오픈
	public void OnClickGotoGocha() {
		LazyPopupManager.Instance.Open(SolreVel.PopupName.GotchaInHookingPopup);
	}

	public void OnClickGotoStoryAlbum() {
		// The story album is recorded as already shown and saved before the warning popup opens.
		AppEnvironment.Instance.AlreadyShowPopupFlag.AddToEtc(SolreVel.PopupName.StoryAlbum.ToString());
		AppEnvironment.Instance.AlreadyShowPopupFlag.Save();
            
		LazyPopupManager.Instance.Open(SolreVel.PopupName.StoryAlbumGotoWarningPopup);
	}

	public void OnClickOpenAnniversaryPopup() {
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOEventDetectiveSally.Request((res) => {
			SceneManager.Instance.SetSallyLoading(false);
			// An error disconnects with a network error and opens no popup. On success the
			// response is stored before the popup reads it.
			if (res.dozerResult.IsError()) {
				// 에러메세지
				AppEnvironment.Instance.Disconnected(true, ServerStatus.Domain.NetworkError);
				return;
			}

			GlobalService.Instance.DetectiveSally.SetResponse(res);
			DetectiveSallyPopup popup = LazyPopupManager.Instance.Open<DetectiveSallyPopup>(SolreVel.PopupName.DetectiveSallyPopup);
			popup.OpenManual(1);
		});
	}

	private void OnClickSallyGiftExchnage() {
		SceneManager.Instance.SetSallyLoading(true);
		// Two calls in sequence: the save must finish and coin and chip must sync before the gift
		// info is requested. Each call turns loading on and off around itself.
		GameSave.Instance.SaveAndGetItemList((itemList) => {
			SceneManager.Instance.SetSallyLoading(false);
			GPBaseMain.Instance.SyncCoinAndChip();

			SceneManager.Instance.SetSallyLoading(true);
			DORTERIOSallyGiftExchange_GetGiftInfo.Request(getGiftInfoRes => {
				SceneManager.Instance.SetSallyLoading(false);
				if (getGiftInfoRes.dozerResult.IsError()) {
					PopUpManager.ShowNetworkErrorPopup(null, ServerStatus.Domain.NetworkProcessFailError);
					return;
				}

				GlobalService.Instance.SallyGiftExchange.SetGiftInfoResponse(getGiftInfoRes);
				var popup = LazyPopupManager.Instance.Open<SallyGiftExchangePopup>(SolreVel.PopupName.SallyGiftExchangePopup);
				popup.OpenManual();
			});
		});
	}

	public void OnClickTheme() {
		// The New marker is cleared before the pause check, so a click while paused still clears
		// it.
		StopAnimationGetCostume();

		if (GPBaseMain.Instance.gamePlay_GamePause.isGamePaused) {
			return;
		}
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

		GameObject newPopup = LazyPopupManager.Instance.Open(SolreVel.PopupName.SelectTheme);
		newPopup.GetComponent<ThemeSelectPopup>().OpenManual(GlobalService.Instance.CurrentGameId, delegate(bool changed) {
			// The theme is changed only when the popup reports a change.
			if (changed) {
				GPBaseMain.Instance.ChangeTheme();
			}
		});
	}
}
