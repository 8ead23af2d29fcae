/*
 * Drives one coin-pack button in the shop. SetItem fills it with the product id, price, sale
 * price, coin count and currency name. BuyCoin checks the balance in that currency and shows a
 * shortfall popup, or opens a confirmation whose OK runs the ruby or chip purchase. A successful
 * purchase loads the returned data, redraws the header counts through GlobalBtnManager, syncs
 * coins and chips in game mode, and shows a success message.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボタン個別の処理クラス.
/// </summary>
public class GameMoneyBuyManager : BlockButtonController{

	/// <summary>
	/// インデックス.
	/// </summary>
	private int index;

	/// <summary>
	/// 値段.
	/// </summary>
	private float price;
	/// <summary>
	/// 売出し価格.
	/// </summary>
	private float salePrice;

	/// <summary>
	/// このスクリプトの対象となるProductId.
	/// </summary>
	private string productId;
	/// <summary>
	/// コイン数.
	/// </summary>
	private int coinNum;

	/// <summary>
	/// 相場の名称.
	/// </summary>
	private string priceType;

	// Use this for initialization
	void Awake () {
		// Only a button with an "eng_request" child gets its sprite's atlas set for the current
		// language; other buttons are left alone.
		GameObject localizationTag = GameUtility.FindRecursively(transform, "eng_request");
		if(null != localizationTag){

			UISprite localizationSprite = localizationTag.GetComponent<UISprite>();
			SpriteLocalizationManager.Instance.SetLocalizationAtlas(localizationSprite);
		}
	}
	
	/// < summary>
	/// このスクリプトの時価を設定する.
	/// </ summary>
	public void SetItem(int index, string productId ,float rubyPrice ,int coinNum, string priceType, float salePrice = 0) { 

		this.index = index;
		price = rubyPrice;
		this.productId = productId; 
		this.coinNum = coinNum; 
		this.priceType = priceType;
		this.salePrice = salePrice;
	}

	/// <summary>
	/// セール中ならセール価格、それ以外は通常価格を返す.
	/// </summary>
	/// <returns>The price.</returns>
	private float GetPrice(){
		
		float salePrice = 0f;

		// The sale flag is looked up by slot index, so SetItem must run first; with no sale the
		// regular price is used even if a sale price was passed.
		if (GlobalService.Instance.SaleBonusMgr.IsCoinSale(index)) {
			salePrice = this.salePrice;
		} else {
			salePrice = price;
		}

		return salePrice;
	}
	
	/// <summary>
	/// インベト処理 コインを購入する
	/// </summary>
	public void BuyCoin() {
		if(!BlockCheck())return;
		float salePrice = GetPrice();
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);

		// Only "Ruby" is compared with the ruby total; "Coin", "Chip" and any other name fall
		// through to the chip balance. On a ruby shortfall the popup button becomes a
		// go-to-ruby-shop button.
		switch(priceType){
		case "Ruby":
			
			if(salePrice > GlobalService.Instance.Goods.GetAllRuby()){

				string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);
				GameObject popup   = PopUpManager.SetPopUpOn(localizationText, null);
				popup.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode ();
				popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion (MoveToRubyShop);
				return;
			}
			break;

		case "Coin":
		case "Chip":
		default:

			if(salePrice > GlobalService.Instance.Goods.GetChipAmount()){
				string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ChipNeedMore);
				PopUpManager.SetPopUpOn(localizationText, null);
					return;
			}
			break;
		}
		BuyPopUpOn();		
	}

	/// <summary>
	/// コイン等を買うときのポップアップ.
	/// </summary>
	private void BuyPopUpOn(){

		string str = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CoinBuy);
		// The stored regular price is cast to int, so 120.5 shows as "Ruby 120"; the localized
		// text receives the coin count, this string and a line break.
		string s = string.Format ("{0} {1}", priceType, (int)price);
		GameObject popup = PopUpManager.SetPopUpOn(string.Format (str, coinNum, s, "\n"), null); 


		// Only "Chip" buys with game money; every other currency, including "Coin", goes through
		// the ruby purchase.
		switch (priceType) {
		case "Chip":
			popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(PurchaseCoinByGameMoney);
				break;
			default:
				popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(PurchaseCoinByRuby);
				break;
		}
		popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(LoadingOn);
		popup.GetComponent<PopUp_Text_OK>().AdjustCoinEvent(index);
	}

	public void LoadingOn() {
		SceneManager.Instance.SetSallyLoading(true, false);
	}
	
	/// <summary>
	/// インベントアイテムを購入(ルビーで購入)
	/// </summary>
	private void PurchaseCoinByRuby(){

		// Rubies are checked again at confirm time against the current sale state. This go button
		// routes through ClickBtnRubyShop, which also plays the click sound.
		if(GlobalService.Instance.Goods.GetAllRuby() < (GetPrice())){

			string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyNeedMore);
			GameObject popup = PopUpManager.SetPopUpOn(localizationText, null);
			popup.GetComponent<PopUp_Text_OK>().SetBtnSpriteGoMode ();
			popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion (ClickBtnRubyShop);
			return;

		}

		RequestPurchaseByRuby();
	}
	
	private void RequestPurchaseByRuby(){

		DORTERIOPurchaseByRuby.Request(productId, 1, res => {
			// On a failed ruby charge only the loading overlay is cleared; no data is loaded and
			// no popup is shown.
			if (res.dozerResult.ProcessConsumeRubyFail()) {
			    SceneManager.Instance.SetSallyLoading(false, false);
				return;
			}

			// The response must be loaded into user data before ResetNum reads the balances for
			// the header counts.
			UserDataManager.LoadDataWithCMD(res);
			GlobalBtnManager.Instance.ResetNum();
			SyncCoinAndGameMoney();

			string localizationText2 = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CoinBuySuccess);
			PopUpManager.SetPopUpOn(localizationText2, null);
			SceneManager.Instance.SetSallyLoading(false, false);
		});
	}
	
	public void ClickBtnRubyShop() {
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
		GlobalBtnManager.Instance.MoveToRubyShop();
	}
	
	/// <summary>
	/// インベントアイテムを購入(ゲーム内通貨で購入)
	/// </summary>
	public void PurchaseCoinByGameMoney(){

		RequestPurchaseItem();


	}
	
	public void RequestPurchaseItem() {

		List<Product> list = new List<Product>();
		Product product = new Product();
		product.productId = productId;
		product.amount = 1;
		list.Add(product);

		DORTERIOPurchaseByGameMoney.Request(list, _res => {
			// Any error returns early, and only an insufficient-funds error produces the chip
			// popup, which also reloads the item list.
			if (_res.dozerResult.IsError()) {

				if (_res.dozerResult.IsInsufficientGameMoney()) {
					GlobalBtnManager.Instance.PopupChipNeedMore();
				}
				return;
			}

			UserDataManager.LoadDataWithCMD(_res);
			GlobalBtnManager.Instance.ResetNum();
			SyncCoinAndGameMoney();

			string localizationText2 = MessageStr.GetLocalizationText(MessageStr.LocalizationId.CoinBuySuccess);
			PopUpManager.SetPopUpOn(localizationText2, null);
			SceneManager.Instance.SetSallyLoading(false, false);
		});
	}
	
	public void MoveToRubyShop() {
		GlobalBtnManager.Instance.MoveToRubyShop();
	}

	/// <summary>
	/// Coins and chips are pushed to the game base only in game mode; elsewhere this does nothing.
	/// </summary>
	private void SyncCoinAndGameMoney() {
		bool gameMode = AppEnvironment.Instance.IsGameMode();
		if (gameMode) {
			GPBaseMain.Instance.SyncCoinAndChip();
		}
	}
}
