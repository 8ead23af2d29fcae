/*
 * Sells one ruby pack. SetItem stores the pack's index, amount, price, product id and a finish
 * callback. BuyRuby asks the user to confirm and shows a formatted price. PurchaseRuby then starts
 * a store payment with this object as the callback or, off mobile devices, calls the finish
 * callback directly. After a successful payment the server is told of the purchase, and unless it
 * returns an error the item list is reloaded when the server's ruby count matches the expected
 * total, and the finish callback runs.
 */
using UnityEngine;

public class RubyBuyManager : BlockButtonController ,  HSPPayment.HSPPurchaseCB {
	
	private int index = 0;
	private float rubyPrice = 0;
	private int rubyAmount = 0;
	
	private string reqProductId;
    private long reqItemKey;
    private int reqItemId;
    private int reqItemAmount;

	public delegate void FinishDelegate();
	private FinishDelegate finished;
	
	public void SetItem(int index, int amount, float price, string productId, FinishDelegate finish) {
		this.index = index;
		rubyAmount = amount;
		rubyPrice = price;
		reqProductId = productId;
		finished = finish;
	}

    //루비 구매
	public void BuyRuby() {
		
		// 블럭 체크
		if (!BlockCheck(null)) {
			return;
		}
		
		SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        
		string strMessage = MessageStr.GetLocalizationText(MessageStr.LocalizationId.RubyBuy);
		string strPrice = string.Format("{0}", rubyPrice);        
        
		// Japanese puts the yenSign character before the price with N0 (thousands grouping, no
		// decimals); other languages use the current culture's C currency format.
		if(AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp) {
            char yenSign = System.Convert.ToChar(0xa5);			
			strPrice = string.Format("{0}{1:N0}", yenSign, rubyPrice);
		}
		else {	
			strPrice = string.Format("{0:C}", rubyPrice);			
		}
		
		string amount = rubyAmount.ToString();
        
		// The localized message takes {0} as the amount, {1} as the price and {2} as a line break;
		// PurchaseRuby runs only when the popup's OK event fires.
		GameObject popup = PopUpManager.SetPopUpOn(string.Format (strMessage, amount, strPrice, "\n"), null);

		popup.GetComponent<PopUp_Text_OK>().SetEventFunctoion(PurchaseRuby);
		popup.GetComponent<PopUp_Text_OK>().AdjustRubyEvent(index);
	}
	
	// 실제 진행하는 기능
	private void PurchaseRuby() {
		
		// The button block is released as soon as the user confirms, before the payment starts.
		BlockButtonController.UnBlock();
		
		if(GameUtility.IsMobileDevice()) {
			
			LD_HSPController.Instance.SetPurchase(true);
			HSPPayment.Purchase(reqProductId, this);
		}
		else {
			
			if(finished != null) {
				finished();
			}
		}
	}
	
	/** HSPPayment 결제 콜백 */
	public void OnPurchase(HSPResult result)
	{
		OcDebug.LogDebug("PurchaseCB.OnPurchase()");
		OcDebug.LogInfomation("Detail " + result.GetDetail());
		
		// The purchase flag is cleared for every result; only a success goes on to the server
		// update, and the result is disposed in every case.
		LD_HSPController.Instance.SetPurchase( false );
		
        if(result.IsSuccess()){
			SceneManager.Instance.SetSallyLoading(true, false);
            RequestPaidByRubyUpdate();
		}
		
        result.Dispose();
    }

    private void RequestPaidByRubyUpdate() {
		
		DORTERIOPaidRubyUpdate.Request(reqProductId, 1, (ResPaidRubyUpdate res) => {
			
			SceneManager.Instance.SetSallyLoading(false, false);
			
			if(res.dozerResult.IsError()) {
				return ;
			}
			
			// Compares the server count with the local total plus this pack, e.g. 100 held + 50
			// bought = 150: a reply of 150 reloads the item list and any other value skips the
			// reload, but finished still runs after any reply that is not an error.
			int totalRuby = GlobalService.Instance.Goods.GetAllRuby() + rubyAmount;
			if(totalRuby == res.rubyCnt) {

				RequestGetItemList();
			}
			
			if(finished != null) {
				finished();
			}

            AppEnvironment.Instance.PlayerPref.UseReservedItem(ReqGetReservedItemKey.ItemReservationType.FIRST_RUBY_DISCOUNT);
		});		
	}

    static HttpCommand<ResGetItemList>.CompleteHandler rc = null;

    void RequestGetItemList()
    {
        SceneManager.Instance.SetSallyLoading(true, false);

		DORTERIOGetItemList.Request((ResGetItemList res) => {
			
			SceneManager.Instance.SetSallyLoading(false, false);
			
			if(res.dozerResult.IsError()) {
				return ;
			}
			
			UserDataManager.LoadDataWithCMD(res);
			GlobalBtnManager.Instance.ResetNum();
		});		
    }

}
