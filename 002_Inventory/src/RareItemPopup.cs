/*
 * Drives the rare-item purchase popup. OpenManual picks the sale or normal button layout, fills
 * price, text and sprites for the item type, stores the selection and wires the buy and cancel
 * buttons by method name. Buy maps the type to a server item class, checks rubies, sends the
 * purchase and applies the item in the running stage. It then either deducts rubies locally or
 * refetches the item list when the server's ruby count differs. Running short of rubies leads to a
 * popup that offers the ruby shop or the stage's rare-item button.
 */
using UnityEngine;
using System;

public class RareItemPopup : MonoBehaviour {
	public const string strCoinShower100		= "COIN_SHOWER_100";			// 코인 샤워x100
	public const string strWallLongPushCoinShower= "WALL_LONG_PUSH_COIN_SHOWER_50";		// 벽의느낌x50
	public const string strShakeCoinShower		= "SHAKE_COIN_SHOWER_40";		// 짤랑짤랑x40
	public const string strLetterShower7		= "LETTER_SHOWER_7";			// 레터 샤워x7	
    
	private GameObject goBuyButton;
	private GameObject goCancelButton;
	private GPBaseRareItemManager.RareItemType	selectedItemType;
	private long	selectedItemKey;
	private bool	selectedFreeRuby;

	public void OpenManual(GPBaseRareItemManager.RareItemType rareItemType, long itemKey = -1, bool freeRuby = false)
	{
		// -1 marks that no sale price was found; the event layout is used only when a sale price
		// exists and the item is not paid with free ruby.
		int bonusRuby = -1;
		bool isSaleTarget = GlobalService.Instance.SaleBonusMgr.IsRareItemSale(rareItemType, GlobalService.Instance.CurrentGameId);
		if(isSaleTarget) {
			bonusRuby = GlobalService.Instance.SaleBonusMgr.GetRareItemSaleRubyPrice(rareItemType);
		}
		
		
		GameObject rootNode;
        GameObject normalNode = GameUtility.FindRecursively(transform, "Normal Buttons");
        GameObject eventNode   = GameUtility.FindRecursively(transform, "Event Buttons");
        
        if (isSaleTarget && !freeRuby && bonusRuby != -1) {
            normalNode.SetActive(false);
            eventNode.SetActive(true);
            
            rootNode = eventNode;
            // The sale label shows the value returned for the sale, prefixed with %.
            GameUtility.FindRecursively<UILabel>(eventNode.transform, "Label (AmountSale)").text = "%" + bonusRuby.ToString();   
        } else {
            normalNode.SetActive(true);
            eventNode.SetActive(false);
            
            rootNode = normalNode;
            var freeRubyImage = GameUtility.FindRecursively(normalNode.transform, "FreeRuby");
            freeRubyImage.SetActive(freeRuby);
        }
        
        goBuyButton = GameUtility.FindRecursively(rootNode.transform, "Button (Buy)");
        goCancelButton = GameUtility.FindRecursively(rootNode.transform, "Button (Cancel)");

		// Set price of buy button
		int price = freeRuby? 0: DataMap.GetInstance().GetIntData("RareItemInfo", "Price", (int)rareItemType);
		// Free-ruby items show 0; otherwise the price comes from the RareItemInfo row whose index
		// is the enum's integer value, and the same number fills the explain text's {0}.
		UILabel goldLabel = GameUtility.FindRecursively<UILabel>(goBuyButton.transform, "Label (Amount)");
		goldLabel.text = price.ToString();

		UISysFontLabel3 explainLabel = GameUtility.FindRecursively<UISysFontLabel3>(transform, "Label(Explain)");
		explainLabel.Text = string.Format(MessageStr.GetRareItemText(rareItemType), price);

		UISprite buySprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (Rare)");
		// Both sprite names are built from the enum name, for example rare_illust_Shake for Shake.
		string spriteName = string.Format("rare_illust_{0}", rareItemType);			// Image name
		string itemId = rareItemType.ToString();	// Not localized
		buySprite.spriteName = spriteName;
		buySprite.MakePixelPerfect();

		// Activates the child whose name equals the enum name, such as Shake.
		GameUtility.FindRecursively(transform, itemId).gameObject.SetActive(true);

		// Kept for OnClickBuy, which the button calls with no arguments.
		selectedItemType = rareItemType;
		selectedItemKey = itemKey;
		selectedFreeRuby = freeRuby;

		// Background Image 설정
		UISprite subTitleSprite = GameUtility.FindRecursively<UISprite>(transform, "Sprite (SubTitleBottom)");
		subTitleSprite.spriteName = string.Format("rare_title_sub_{0}", rareItemType);			// Image name
		subTitleSprite.MakePixelPerfect();


		// 버튼의 델리게이트 셋팅.
		UIButtonMessage buyButtonMessage = goBuyButton.GetComponent<UIButtonMessage>();
		// UIButtonMessage calls methods by name, so renaming OnClickBuy or OnClickClose breaks
		// these buttons.
		buyButtonMessage.target = gameObject;
		buyButtonMessage.functionName = "OnClickBuy";

		UIButtonMessage closeButtonMessage = goCancelButton.GetComponent<UIButtonMessage>();
		closeButtonMessage.target = gameObject;
		closeButtonMessage.functionName = "OnClickClose";
	}

	private void OnClickBuy()
	{
		Buy(selectedItemType, selectedItemKey, selectedFreeRuby);
	}

	private void OnClickClose()
	{
		if(goBuyButton != null) {
			UIButtonMessage buyButtonMessage = goBuyButton.GetComponent<UIButtonMessage>();
			// Clearing the buy button's method name stops another tap on it from starting a
			// purchase while the popup is closing.
			buyButtonMessage.functionName = string.Empty;
		}


		Close();
	}

	private void Close() {
		LazyPopupManager.Instance.Close(SolreVel.PopupName.RareItem);
	}
	
    void ItemUse(GPBaseRareItemManager.RareItemType rareItemType)
    {
        if(NormalStageController.ChildInstance.gamePlay_RareItemManager == null)
        {
            Debug.LogWarning( "RareItemManagerScript Error");
            return;
        }
   
        // Records the item use in the game state log before applying it.
        GlobalService.Instance.GameStateLog.AddUseItem("RareItem : " + rareItemType.ToString());

        switch(rareItemType)
        {
            case GPBaseRareItemManager.RareItemType.Shake:
                NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.Shake);
            break;
            case GPBaseRareItemManager.RareItemType.Shower:
                NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.Shower);
            break;
            case GPBaseRareItemManager.RareItemType.ThreeSet:
                NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.ThreeSet);
            break;
            case GPBaseRareItemManager.RareItemType.LetterShower:
                NormalStageController.ChildInstance.gamePlay_RareItemManager.UseItem(GPBaseRareItemManager.RareItemType.LetterShower);
            break;
            default:
            string strErr = string.Format("RareItemBuyManager ItemUse()/rareitemType : {0}", rareItemType);
            Debug.LogWarning(strErr);
            ErrorReporter.Instance.SendReport(strErr, StackTraceUtility.ExtractStackTrace(), LogType.Exception);
            break;
        }
    }

	private void Buy(GPBaseRareItemManager.RareItemType rareItemType, long itemKey, bool freeRuby) {
		string itemClass;
		// Each known type maps to a server item class; any other type is reported and no request
		// is sent.
		switch(rareItemType) {
		case GPBaseRareItemManager.RareItemType.Shake:
			itemClass = strShakeCoinShower;
			break;
		case GPBaseRareItemManager.RareItemType.Shower:
			itemClass = strCoinShower100;
			break;
		case GPBaseRareItemManager.RareItemType.ThreeSet:
			itemClass = strWallLongPushCoinShower;
			break;
		case GPBaseRareItemManager.RareItemType.LetterShower:
			itemClass = strLetterShower7;
			break;
		default:
			string strErr = string.Format("RareItemBuyManager Buy()/rareitemType : {0} /itemKey : {1} /freeRuby : {2}", rareItemType, itemKey, freeRuby.ToString());
			Debug.LogWarning(strErr);
			ErrorReporter.Instance.SendReport(strErr, StackTraceUtility.ExtractStackTrace(), LogType.Exception);
			return;
		}

		// The price is the sale price while the item is on sale, otherwise the table price.
		int raraItemPrice = GetItemPrice(rareItemType);
		// Paid purchases always send key -1 and are first checked against the local ruby total;
		// free-ruby purchases keep their key and skip the check.
		if(freeRuby == false) {
			itemKey = -1;
			if (GlobalService.Instance.Goods.GetAllRuby() < raraItemPrice) {
				SetMoveToRubyPopup(rareItemType);
				return;
			}
		}

		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOPurchaseRareItemByRuby.Request( itemClass, itemKey, res => {
            SceneManager.Instance.SetSallyLoading(false);
			// The server can still report too few rubies, which leads to the same shop popup.
			if(res.dozerResult.IsInsufficientRuby()) {
				SetMoveToRubyPopup(rareItemType);
				return;
			}

			if(res.dozerResult.IsError()) {
                // On any other error, dismissing the network error popup plays a click sound and
                // closes this popup.
                PopUpManager.ShowNetworkErrorPopup(()=>{
					SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
					Close();
				}, ServerStatus.Domain.NetworkProcessFailError);

				return;
			}

			// 샤워의 경우 보상량을 여기에서 검사.
			ItemUse(rareItemType);
			if(res.letterShower != null) {
				GPBaseMain.Instance.gamePlay_CoinShower.AddJackpotShowerList(res.letterShower);
			}

			// Checks the local balance against the server's. With 100 rubies and a price of 30, a
			// server amount of 70 means 30 is deducted locally. Any other amount, such as 65,
			// refetches the whole item list instead.
			if (GlobalService.Instance.Goods.GetAllRuby()-raraItemPrice == res.rubyAmount) {
				//해당 아이템의 재화 갱신
				GlobalService.Instance.Goods.SubtractRuby( raraItemPrice);

				// 아이템 재화 리셋 => 재구매시 루비표시 갱신
				GlobalBtnManager.Instance.ResetNum();
				
				SceneManager.Instance.SetSallyLoading(false);
				Close();
			} else {
				RequestGetItemList();
			}
		});
	}

	/// <summary>
	/// Resynchronizes goods from the server, resets the shortcut counts and closes; on error it
	/// only clears the loading indicator and leaves the popup open.
	/// </summary>
	void RequestGetItemList()
	{
		SceneManager.Instance.SetSallyLoading(true);
		DORTERIOGetItemList.Request (res => {
			SceneManager.Instance.SetSallyLoading(false);
			if(res.dozerResult.IsError ()) { return;}
			UserDataManager.LoadDataWithCMD( res);
			
			// 아이템 재화 리셋 => 재구매시 루비표시 갱신
			GlobalBtnManager.Instance.ResetNum();
			Close();
		});
	}

	void SetMoveToRubyPopup(GPBaseRareItemManager.RareItemType rareItemType) {
		string strPopup = MessageStr.GetLocalizationText (MessageStr.LocalizationId.RubyNeedMore);
		// The OK button first targets the ruby shop; inside a stage it is then given the handler
		// of the matching rare-item stage button, and outside a stage GPBaseMain is null and only
		// the shop handler is set.
		GameObject go = PopUpManager.SetPopUpOn (strPopup);
		PopUp_Text_OK popup_text = go.GetComponent<PopUp_Text_OK> ();
		popup_text.SetBtnSpriteGoMode();
		popup_text.SetEventFunctoion (MoveToRubyShop);

		if(GPBaseMain.Instance == null) { return; }
		NormalButtonMessageHandler stageBtnMsgHandler = GPBaseMain.Instance.gamePlay_GamePopUp as NormalButtonMessageHandler;
		switch(rareItemType) {
		case GPBaseRareItemManager.RareItemType.Shake:
			popup_text.SetEventFunctoion(()=>{
				stageBtnMsgHandler.ClickBtnRareShake();
			});
			break;
		case GPBaseRareItemManager.RareItemType.Shower:
			popup_text.SetEventFunctoion(()=>{
				stageBtnMsgHandler.ClickBtnRareShower();
			});
			break;
		case GPBaseRareItemManager.RareItemType.ThreeSet:
			popup_text.SetEventFunctoion(()=>{
				stageBtnMsgHandler.ClickBtnRareThreeSet();
			});
			break;
        case GPBaseRareItemManager.RareItemType.LetterShower:
            popup_text.SetEventFunctoion(()=>{
                stageBtnMsgHandler.ClickBtnRareLetterShower();
            });
			break;
		default:
			string strErr = string.Format("RareItemBuyManager SetMoveToRubyPopup()/rareitemType : {0}", rareItemType);
			Debug.LogWarning(strErr);
			ErrorReporter.Instance.SendReport(strErr, StackTraceUtility.ExtractStackTrace(), LogType.Exception);
			break;
		}
	}
	
	void MoveToRubyShop() {
		GlobalBtnManager.Instance.MoveToRubyShop();
	}

	int GetItemPrice(GPBaseRareItemManager.RareItemType rareItemType)
	{
		bool isSaleTarget = GlobalService.Instance.SaleBonusMgr.IsRareItemSale(rareItemType, GlobalService.Instance.CurrentGameId);

		// Same sale check as OpenManual, but here the sale ruby price itself is used as the price.
		return (isSaleTarget == true ) ? 
			GlobalService.Instance.SaleBonusMgr.GetRareItemSaleRubyPrice(rareItemType)  
			: DataMap.GetInstance().GetIntData("RareItemInfo", "Price", (int)rareItemType);
	}
}
