/*
 * Drives the reward panel for one stamp on a collection card. OpenReward stores the card, the
 * stamp id and the derived prize id, then RefreshInfo rebuilds the panel from them. SetUILink
 * re-finds and hides every widget, and RefreshInfo then turns on one buy or sell control, chosen
 * by whether the stamp is owned, has extras, is on sale or is chip-buyable. Buying and selling
 * each go from a confirmation popup to a server request; on success the local card counts and
 * goods are updated and RefreshInfo runs again. destPrizeId, destStampId and mSelectedStampCard
 * are shared by every handler, so OpenReward must run before any button handler.
 */
using UnityEngine;

public class CollectionRewardController : BlockButtonController
{
	/// <summary>
	/// -1 means no prize selected; CloseButton puts it back to this value.
	/// </summary>
	int destPrizeId = -1;
	int destStampId = -1;
	/// <summary>
	/// Set by OpenReward and dereferenced by RefreshInfo and every handler, so it must be assigned
	/// before any of them runs.
	/// </summary>
	CollectionStampCard mSelectedStampCard = null;

	GameObject goRewardPanel;
	GameObject goCommonBoard;

	GameObject goBuyButton;
	GameObject goBuyDim;
	GameObject goSaleBuyButton;

	GameObject goSellButton;
	GameObject goSellDim;

	GameObject goEffect;

	UISprite spriteReward;
	UISprite spriteExtra;
	UISprite spriteGrade;
	UISprite spriteBuyIcon;
	UISprite spriteSellIcon;

	UILabel labelExtraCount;
	UILabel labelSellPrice;
	UILabel labelBuyPrice;

	UISysFontLabel3 sysLabelTitleShadow;
	UISysFontLabel3 sysLabelStory;
	UISysFontLabel3 sysLabelTitle;

	UIAtlas atlasMain;
	UIAtlas atlasMainDisable;

	ItemAccountManager itemBuyCountManager;
	/// <summary>
	/// Quantity for the sell popup: reset to 1 each time the popup opens, then changed by the plus,
	/// minus and sync callbacks.
	/// </summary>
	int buyItemAmount = 1;

	/// <summary>
	/// Caches the panel roots and both collection atlases once; SetIconOn later swaps between the
	/// normal and disabled atlas.
	/// </summary>
	void Awake()
	{
		goRewardPanel = GameUtility.FindRecursively(transform, "Panel (Reward)");
		goCommonBoard = GameUtility.FindRecursively(goRewardPanel, "CommonBoard");

		atlasMain = AssetBundlePatchManager.Instance.Load<UIAtlas>("Popup04", "M_Atlas_Collection_Forground");
		atlasMainDisable = AssetBundlePatchManager.Instance.Load<UIAtlas>("Popup04", "M_Atlas_Collection_Forground_disable");
	}

	public void CloseButton()
	{
		destPrizeId = -1;
	}

	public void OpenReward(CollectionStampCard stampCard, int stampId)
	{
		mSelectedStampCard = stampCard;
		destStampId = stampId;
		// ConvertStampIdToPrizeId returns -1 for a stamp id outside
		// 1..CollectionInfo.MaxStampCount, and that value then flows into every table lookup in
		// RefreshInfo.
		destPrizeId = mSelectedStampCard.ConvertStampIdToPrizeId(stampId);

		UISprite sprite = GameUtility.FindRecursively(goCommonBoard.transform, "Sprite (Head)").GetComponent<UISprite>();
		// Header sprite name comes from the lowercased machine id text.
		sprite.spriteName = string.Format("collection_{0}_tit", mSelectedStampCard.MachineId.ToString().ToLower());
		sprite.MakePixelPerfect();

		RefreshInfo();
	}

	/// <summary>
	/// Each of the three acquisition routes (capsule, chance, chip buy) has an icon and a text
	/// sprite. An available route gets the normal atlas and full alpha; an unavailable one gets the
	/// disabled atlas and alpha 0.3.
	/// </summary>
	void SetIconOn(CollectionInfo.StampGetPossibilityInfo possibilityInfo)
	{
		UISprite sprite = null;

		sprite = GameUtility.FindRecursively<UISprite>(goRewardPanel.transform, "Sprite (CapsuleIcon)");
		sprite.atlas = possibilityInfo.CapsuleGet ? atlasMain : atlasMainDisable;
		sprite = GameUtility.FindRecursively<UISprite>(goRewardPanel.transform, "Sprite (CapsuleText)");
		sprite.alpha = possibilityInfo.CapsuleGet ? 1.0f : 0.3f;

		sprite = GameUtility.FindRecursively<UISprite>(goRewardPanel.transform, "Sprite (ChanceIcon)");
		sprite.atlas = possibilityInfo.ChanceGet ? atlasMain : atlasMainDisable;
		sprite = GameUtility.FindRecursively<UISprite>(goRewardPanel.transform, "Sprite (ChanceText)");
		sprite.alpha = possibilityInfo.ChanceGet ? 1.0f : 0.3f;

		sprite = GameUtility.FindRecursively<UISprite>(goRewardPanel.transform, "Sprite (ChipIcon)");
		sprite.atlas = possibilityInfo.ChipBuy ? atlasMain : atlasMainDisable;
		sprite = GameUtility.FindRecursively<UISprite>(goRewardPanel.transform, "Sprite (ChipText)");
		sprite.alpha = possibilityInfo.ChipBuy ? 1.0f : 0.3f;
	}

	/// <summary>
	/// Runs on open and after each successful buy or sell, so it starts with SetUILink to hide
	/// everything; without that, a button enabled by an earlier refresh would stay visible.
	/// </summary>
	void RefreshInfo()
	{
		SetUILink();

		CollectionInfo.StampGetPossibilityInfo possibilityInfo = new CollectionInfo.StampGetPossibilityInfo();

		CollectionInfo.GetStampPossibility(destPrizeId, ref possibilityInfo);

		SetIconOn(possibilityInfo);

		// Row in the CapsuleRate table whose Special_Stamp_ID equals the prize id; its Grade
		// column picks the grade sprite, so a grade string g gives sprite coll_grade_g.
		int rowId = DataMap.GetInstance().GetRowId("CapsuleRate", "Special_Stamp_ID", destPrizeId);
		// May already be discounted; see GetStampBuyPrice.
		int stampBuyPrice = GetStampBuyPrice();
		int stampSellPrice = CollectionInfo.GetStampSellPrice(destPrizeId);
		string stampTitle = MessageStr.GetStampTitle(destPrizeId);
		string stampStory = MessageStr.GetStampStory(destPrizeId);
		string strGrade = DataMap.GetInstance().GetStrData("CapsuleRate", "Grade", rowId);


		sysLabelTitle.Text = stampTitle;
		sysLabelTitleShadow.Text = stampTitle;
		// The story text uses {0} as a line-break slot, filled here with a newline.
		sysLabelStory.Text = string.Format(stampStory, "\n");

		// Japanese gets a smaller font and a 410-pixel wrap width; other languages keep the
		// label's existing max width. The scale is set to match the font size in both branches.
		if (AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp)
		{
			sysLabelStory.FontSize = 22;
			sysLabelStory.transform.localScale = new Vector3(22.0f, 22.0f, 1.0f);
			sysLabelStory.MaxWidthPixels = 410;
		}
		else
		{
			sysLabelStory.FontSize = 25;
			sysLabelStory.transform.localScale = new Vector3(25.0f, 25.0f, 1.0f);
		}

		spriteGrade.spriteName = string.Format("coll_grade_{0}", strGrade);
		spriteGrade.MakePixelPerfect();

		// Owned stamp: show the shine effect and the colored atlas. The active sell button appears
		// only when more than one copy is held; with a single copy the dim sell button shows
		// instead.
		if (mSelectedStampCard.IsStamped(destStampId))
		{
			goEffect.SetActive(true);
			spriteReward.atlas = mSelectedStampCard.Atlas;
			if (mSelectedStampCard.IsStampExtra(destStampId))
			{
				spriteExtra.gameObject.SetActive(true);
				labelExtraCount.gameObject.SetActive(true);
				goSellButton.SetActive(true);
				labelExtraCount.text = mSelectedStampCard.GetStampExtraCount(destStampId).ToString();
				// Adjusts the chip icon's x position from the sell price value, so the icon lines
				// up with the price label.
				ObjectRepositionManager.SetPositionXForLogNumLabel(spriteSellIcon.gameObject, -23, -8, stampSellPrice);
			}
			else
			{
				goSellDim.SetActive(true);
			}
		}
		else
		{
			// Unowned stamp: drawn from the card's disabled atlas. The tint is written to the
			// atlas's own material, so it applies to every sprite drawn from that atlas.
			spriteReward.atlas = mSelectedStampCard.DisableAtlas;
			spriteReward.atlas.spriteMaterial.SetColor("_Color" , new Color(0,0,0,0.34901962f));
			spriteReward.atlas.spriteMaterial.SetColor("_CellColor" , new Color(0.3372549f,0.20392157f,0.02745098f,1));

			// Index of the machine's current card; normal chip buying requires it to be at or
			// beyond this card's index.
			int currCardIndex = GlobalService.Instance.Collection.MachineDic[mSelectedStampCard.MachineId].GetCurrentCardIndex();

			// A sale takes priority over ChipBuy: when both the machine's stamp sale event and
			// this prize's sale are active, the sale button shows the base table price beside the
			// discounted price.
			if(GlobalService.Instance.SaleBonusMgr.IsStampSaleEvent(mSelectedStampCard.MachineId) && GlobalService.Instance.SaleBonusMgr.IsStampSale(mSelectedStampCard.ConvertStampIdToPrizeId(destStampId)))
			{
				goSaleBuyButton.SetActive(true);
				UILabel original = GameUtility.FindRecursively<UILabel>(goSaleBuyButton.transform, "Label (DefaultPrice)");
				original.text = CollectionInfo.GetStampBuyPrice(destPrizeId).ToString();
				UILabel labelSalePrice = GameUtility.FindRecursively<UILabel>(goSaleBuyButton.transform, "Label (SalePrice)");
				labelSalePrice.text = stampBuyPrice.ToString();
			}
			else if (possibilityInfo.ChipBuy && currCardIndex >= mSelectedStampCard.CardIndex)
			{
				goBuyButton.SetActive(true);
			}
			else
			{
				goBuyDim.SetActive(true);
			}

			// Runs in every unowned case, even when the buy button itself stays hidden.
			ObjectRepositionManager.SetPositionXForLogNumLabel(spriteBuyIcon.gameObject, -23, -8, stampBuyPrice);
		}

		// Both price labels are written in every branch, including when their buttons are hidden.
		labelSellPrice.text = stampSellPrice.ToString();
		labelBuyPrice.text = stampBuyPrice.ToString();

		spriteReward.spriteName = mSelectedStampCard.GetStampSpriteName(destStampId);
		spriteReward.MakePixelPerfect();
		// The 1.25 scale is set after MakePixelPerfect, so the enlargement applies on top of the
		// native sprite size.
		spriteReward.transform.SetLocalScaleXY(1.25f);
	}

	/// <summary>
	/// Finds each widget by name under the reward panel, then hides all buy and sell buttons, the
	/// effect and the extra-count widgets so RefreshInfo can enable only what applies. The chip
	/// icon and price lookups search under the buy and sell buttons, so those buttons must be found
	/// first.
	/// </summary>
	void SetUILink()
	{
		goBuyButton = GameUtility.FindRecursively(goRewardPanel, "Button (Buy)");
		goBuyDim = GameUtility.FindRecursively(goRewardPanel, "Button (Buy Dim)");
		goSellButton = GameUtility.FindRecursively(goRewardPanel, "Button (Sell)");
		goSellDim = GameUtility.FindRecursively(goRewardPanel, "Button (Sell Dim)");
		goSaleBuyButton = GameUtility.FindRecursively(goRewardPanel.transform, "Button (Buy Sale)");

		goEffect = GameUtility.FindRecursively(goRewardPanel, "O_BGShine_Slot");

		spriteReward = GameUtility.FindRecursively<UISprite>(goRewardPanel, "Sprite (Image)");
		spriteExtra = GameUtility.FindRecursively<UISprite>(goRewardPanel, "Sprite (ExtraCount)");
		spriteGrade = GameUtility.FindRecursively<UISprite>(goRewardPanel, "Sprite (Grade)");

		spriteBuyIcon = GameUtility.FindRecursively<UISprite>(goBuyButton, "Sprite (Chip Icon)");
		spriteSellIcon = GameUtility.FindRecursively<UISprite>(goSellButton, "Sprite (Chip Icon)");

		labelExtraCount = GameUtility.FindRecursively<UILabel>(goRewardPanel, "Label (ExtraCount)");
		labelBuyPrice = GameUtility.FindRecursively<UILabel>(goBuyButton, "Label (Price)");
		labelSellPrice = GameUtility.FindRecursively<UILabel>(goSellButton, "Label (Price)");

		sysLabelTitleShadow = GameUtility.FindRecursively<UISysFontLabel3>(goRewardPanel, "Label (Title)Shadow");
		sysLabelTitle = GameUtility.FindRecursively<UISysFontLabel3>(goRewardPanel, "Label (Title)");
		sysLabelStory = GameUtility.FindRecursively<UISysFontLabel3>(goRewardPanel, "Label (RewardDesc)");

		goBuyButton.SetActive(false);
		goBuyDim.SetActive(false);
		goSellButton.SetActive(false);
		goSellDim.SetActive(false);
		goSaleBuyButton.SetActive(false);
		goEffect.SetActive(false);

		spriteExtra.gameObject.SetActive(false);
		labelExtraCount.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the sell popup only for an owned stamp with extra copies. The stamp image is shrunk to
	/// 0.6 for use as the popup icon, and the popup's exit callback restores its original scale.
	/// </summary>
	public void OnOpenSellStamp()
	{
        if (IsBlock)
        {
            return;
        }

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);


		if (mSelectedStampCard.IsStamped(destStampId) && mSelectedStampCard.IsStampExtra(destStampId))
		{
			int stampSellPrice = CollectionInfo.GetStampSellPrice(destPrizeId);
			string iconKey = "Chip";

			// Path is relative to this component and must match the prefab hierarchy.
			Transform iconParent = transform.FindChild("MoveSet/Panel (Reward)/Sprite (Image)");

			UISprite icon = iconParent.GetComponent<UISprite>();
			Vector3 originLocalScale = icon.transform.localScale;

			icon.transform.localScale = icon.transform.localScale * 0.6f;

			string strMessage = MessageStr.GetLocalizationText(MessageStr.LocalizationId.StampAccountSold);
			GameObject popup = PopUpManager.SetIconPopUpOn(strMessage, icon, stampSellPrice, iconKey);

			// Every sell popup starts at a quantity of 1.
			buyItemAmount = 1;

			if(popup != null)
			{
				// buyItemAmount is read when OK is pressed, so the quantity includes any changes
				// made through the counter.
				popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(() =>
				{
					RequestStampSell(GetStampProductId(destPrizeId), buyItemAmount);
					SoundDefine.Play(SoundDefine.SoundId.UI_BT_Sell);
				});
				popup.GetComponent<PopUp_Text_OK>().SetExitEventFunctoion(() =>
				{
					icon.transform.localScale = originLocalScale;
				});

				// The popup's counter is wired to this controller's plus, minus and sync handlers,
				// which all write buyItemAmount; SetStampSellMode receives the stamp's full owned
				// count.
				itemBuyCountManager = popup.GetComponent<ItemAccountManager>();
				itemBuyCountManager.SetUILink();
				itemBuyCountManager.SetAccountType(ItemAccountManager.AccountType.Stamp);
				itemBuyCountManager.SetStampSellMode(mSelectedStampCard.GetStampExtraCount(destStampId));
				itemBuyCountManager.SetMinusEventFunctoion(ItemAmountMinusBtn);
				itemBuyCountManager.SetPlusEventFunctoion(ItemAmountPlusBtn);
				itemBuyCountManager.SetSyncEventFunction(SyncBuyItemCount);
				itemBuyCountManager.AdjustEventMode();
			}
		}
	}

	public void SyncBuyItemCount()
	{
		// Copies the counter's own value back into buyItemAmount.
		buyItemAmount = itemBuyCountManager.GetBuyItemCount();
	}

	public void ItemAmountPlusBtn()
	{
		// Changes buyItemAmount by reference; the minus handler below passes -1.
		ItemAccountManager.AddItemCount(ref buyItemAmount, 1);
	}

	public void ItemAmountMinusBtn()
	{
		ItemAccountManager.AddItemCount(ref buyItemAmount, -1);
	}

	string GetStampProductId(int prizeId)
	{
        // Server product id for both buying and selling; prize 1305 gives STAMP_1305_GAMEMONEY.
        return string.Format("STAMP_{0}_GAMEMONEY", prizeId);
	}

	/// <summary>
	/// Compares the chip balance with the price, which may be discounted. When chips are short it
	/// shows an info popup with no follow-up; otherwise it shows a confirmation whose OK calls
	/// RequestBuyStampByGameMoney.
	/// </summary>
	public void OnOpenBuyStamp()
	{	    
        if (IsBlock)
        {
            return;
        }

        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);


        int stampPrice = GetStampBuyPrice();

		if (stampPrice > GlobalService.Instance.Goods.GetChipAmount())
		{
			SystemPopup.Instance.Reset();
			SystemPopup.Instance.SetContentText(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore), destStampId, stampPrice));
			SystemPopup.Instance.SetOkEvent(null);
			SystemPopup.Instance.SetCloseEvent(null);
			SystemPopup.Instance.Show();

			return;
		}

		SystemPopup.Instance.Reset();
		SystemPopup.Instance.SetContentText(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.StampBuy), destStampId, stampPrice, "\n"));
        SystemPopup.Instance.SetOkEvent(RequestBuyStampByGameMoney);
        SystemPopup.Instance.SetCloseEvent(null);
        SystemPopup.Instance.Show();
	}

    /// <summary>
    /// Returns at once while blocked. Otherwise it shows loading and calls BlockCheck, and both are
    /// undone first thing in the response callback.
    /// </summary>
    void RequestBuyStampByGameMoney()
	{
        if (IsBlock)
        {
            return;
        }

        SceneManager.Instance.SetSallyLoading(true);
        BlockCheck();

        // This request always buys a quantity of 1.
        DORTERIOPurchaseStampByGameMoney.Request(
            GetStampProductId(destPrizeId), 
            1, 
            (ResPurchaseStampByGameMoney res) =>
			{
				SceneManager.Instance.SetSallyLoading(false);
				UnBlock();

				// Insufficient chips gets its own message; any other error returns without a popup
				// and leaves local state unchanged.
				if (res.dozerResult.IsInsufficientGameMoney())
				{
					SystemPopup.Instance.Reset();
					SystemPopup.Instance.SetContentText(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore)));
					SystemPopup.Instance.SetOkEvent(null);
					SystemPopup.Instance.SetCloseEvent(null);
					SystemPopup.Instance.Show();
					return;
				}
				else if (res.dozerResult.IsError())
				{
					return;
				}
				else
				{
					// On success the local stamp count and chip balance are brought in line before
					// the panel is rebuilt. The price is recomputed at response time through
					// GetStampBuyPrice.
					mSelectedStampCard.AddPrize(destPrizeId);
					GlobalService.Instance.Goods.SubTractItem(new ItemData(10002, GetStampBuyPrice()));
					GlobalBtnManager.Instance.ResetNum();
					RefreshInfo();

					SystemPopup.Instance.Reset();
					SystemPopup.Instance.SetContentText(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.StampFilled)));
					SystemPopup.Instance.SetOkEvent(PopupOkEvent);
					// Close is disabled, so the player leaves through OK, which runs PopupOkEvent.
					SystemPopup.Instance.SetDisableClose();
					SystemPopup.Instance.Show();

					SyncCoinAndGameMoney();
				}
			}
        );
	}

	/// <summary>
	/// Derives the machine and card index from the prize id, and opens the completion popup only
	/// when IsFirstCompleteCollection reports a first completion for that card.
	/// </summary>
	void PopupOkEvent()
	{
		SolreVel.GameID machineId = CollectionInfo.ConvertPrizeIdToGameId(destPrizeId);
		int cardIndex = CollectionInfo.ConvertPrizeIdToCardIndex(destPrizeId);

		if (!GlobalService.Instance.Collection.IsFirstCompleteCollection(machineId, cardIndex))
		{
			return;
		}

		CollectionCompletePopup popup = LazyPopupManager.Instance.Open<CollectionCompletePopup>(SolreVel.PopupName.CollectionComplete, null);
		popup.OpenManual(machineId, cardIndex);
	}

	/// <summary>
	/// Pushes the coin and chip sync to GPBaseMain, but only in game mode.
	/// </summary>
	void SyncCoinAndGameMoney()
	{
		if (AppEnvironment.Instance.IsGameMode())
		{
			GPBaseMain.Instance.SyncCoinAndChip();
		}
	}

	/// <summary>
	/// Same loading and blocking pattern as the buy request; amount is the quantity chosen in the
	/// sell popup.
	/// </summary>
	void RequestStampSell(string productId, int amount)
	{
        if (IsBlock)
        {
            return;
        }

        SceneManager.Instance.SetSallyLoading(true);
        BlockCheck();

        DORTERIOStampSell.Request(
            productId,
            amount,
            (ResStampSell res) =>
			{
				SceneManager.Instance.SetSallyLoading(false);
				UnBlock();

				if (res.dozerResult.IsInsufficientGameMoney())
				{
					SystemPopup.Instance.Reset();
					SystemPopup.Instance.SetContentText(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore)));
					SystemPopup.Instance.SetOkEvent(null);
					SystemPopup.Instance.SetCloseEvent(null);
					SystemPopup.Instance.Show();
					return;
				}
				else if (res.dozerResult.IsError())
				{
					return;
				}
				else
				{
					// RemovePrize returns -1 only for an out-of-range stamp id, because counts are
					// clamped at 0; that case is reported as a warning and processing continues.
					int removePrizeResult = mSelectedStampCard.RemovePrize(destPrizeId, amount);

					if (removePrizeResult <= -1)
					{
						ErrorReporter.Instance.SendReport("removePrizeResult less than -1", StackTraceUtility.ExtractStackTrace(), LogType.Warning);
					}

					// With no result item, a warning with the product id and result code is
					// reported and the method returns before crediting goods or refreshing the
					// panel.
					if (null == res.resultItem)
					{
						string report = string.Format("cmd.res.resultItem is null\n stampProductID: {0}, amount: {1}\n isResult: {2}, resultType: {3}",
														GetStampProductId(destPrizeId),
														buyItemAmount,
														res.dozerResult.IsError(),
														res.dozerResult.Code
														);

						ErrorReporter.Instance.SendReport(report, StackTraceUtility.ExtractStackTrace(), LogType.Warning);
						return;
					}

					// Adds the returned item to goods, then refreshes the global counters and this
					// panel.
					GlobalService.Instance.Goods.AddItem(res.resultItem);
					GlobalBtnManager.Instance.ResetNum();
					RefreshInfo();

					SystemPopup.Instance.Reset();
					SystemPopup.Instance.SetContentText(string.Format(MessageStr.GetLocalizationText(MessageStr.LocalizationId.StampSoldSuccess)));
					SystemPopup.Instance.SetOkEvent(null);
					SystemPopup.Instance.SetCloseEvent(null);
					SystemPopup.Instance.Show();

					SyncCoinAndGameMoney();
				}
			}
        );
    }

	/// <summary>
	/// Starts from the table price and, during the machine's stamp sale event, lets
	/// IsStampSaleAndPrice overwrite it by reference; outside the event the base price is returned
	/// unchanged.
	/// </summary>
	int GetStampBuyPrice()
	{
		int price = CollectionInfo.GetStampBuyPrice(destPrizeId);

		if (GlobalService.Instance.SaleBonusMgr.IsStampSaleEvent(mSelectedStampCard.MachineId))
		{
			GlobalService.Instance.SaleBonusMgr.IsStampSaleAndPrice(mSelectedStampCard.ConvertStampIdToPrizeId(destStampId), ref price);
		}

		return price;
	}
}
