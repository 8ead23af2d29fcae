/*
 * Base popup for no-billing coupons. OpenManual stores the coupon and the after-buy callback,
 * fills the normal and premium panels through the overridable SetCouponDescription, and shows the
 * time left. Each coupon type owns two table rows: normal is 2t+1 and premium is 2t+2. For
 * example, type 3 uses rows 7 and 8. DoBuy runs the purchase through RubyBuyManager, and its
 * completion calls BuyComplete, which redeems the coupon on the server.
 */
using UnityEngine;

public class NoBillingCouponPopup : MonoBehaviour
{
	private UserCoupon useCoupon;
	private System.Action onCloseAfterBuy;

	public virtual void OpenManual( UserCoupon coupon, System.Action closeAfterBuy )
	{
		useCoupon = coupon;
		onCloseAfterBuy = closeAfterBuy;

		SetCouponDescription( GameUtility.FindRecursively( gameObject, "Normal Coupon", false ), GetNormalRowId() );
		SetCouponDescription( GameUtility.FindRecursively( gameObject, "Premium Coupon", false ), GetPremiumRowId() );

		// Only whole days and hours are shown, e.g. 2 days 5 h 30 min shows 2 and 5.
		System.TimeSpan leftTime = useCoupon.endDate - AppEnvironment.Instance.GetNowTime();
		
		UISysFontLabel3 label = GameUtility.FindRecursively<UISysFontLabel3>( transform, "Label (LeftTime)", false );
		label.Text = string.Format( MessageStr.GetLocalizationText( MessageStr.LocalizationId.CouponLeftTime ),
		                           leftTime.Days, leftTime.Hours );
	}

	protected virtual void SetCouponDescription( GameObject parent, int rowId ) { }

	protected int GetNormalRowId() { return useCoupon.GetTypeId() * 2 + 1; }
	protected int GetPremiumRowId() { return useCoupon.GetTypeId() * 2 + 2; }

	/// <summary>
	/// The Japanese column is returned as stored, while the other column is divided by 100, e.g.
	/// 499 gives 4.99.
	/// </summary>
	protected virtual float GetPrice( int rowId ) 
	{ 
		if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
		{
			return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "Price_Jp" ), rowId );
		}
		
		// 通常価格は最小単位で格納しているので割る必要がある
		return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "Price_Eng" ), rowId ) * 0.01f;
	 
	}
	protected virtual float GetSalePrice( int rowId ) 
	{
		if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
		{
			return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "SalePrice_Jp" ), rowId );
		}
		
		// 特別価格は最小単位で格納しているので割る必要がある
		return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "SalePrice_Eng" ), rowId ) * 0.01f;
	}
	/// <summary>
	/// Japanese prices get the character with code 165 and are formatted with group separators and
	/// no decimals. Other prices use the current culture's currency format.
	/// </summary>
	protected virtual string ConvertSymbolPrice( float price )
	{
		string priceText = string.Empty;

		if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
		{
			char s = System.Convert.ToChar ( 165 );
			priceText = string.Format( "{0}{1:N0}", s, price );
		}
		else
		{
			priceText = string.Format( "{0:C}", price );
		}

		return priceText;
	}

	protected virtual void OnClosePopup(){}
	protected virtual void OnClickNormalBuy(){}
	protected virtual void OnClickPremiumBuy(){}

	/// <summary>
	/// Requires a RubyBuyManager on the same GameObject; SetItem must precede BuyRuby so that the
	/// completion callback is registered.
	/// </summary>
	protected void DoBuy( int rowId )
	{
		int floorRuby = DontDestroy_Set.GetDataMap ().GetIntData ( "NoBillingCoupon", "Ruby", rowId );
		float floorSalePrice = GetSalePrice( rowId );

		RubyBuyManager rubyBuyManager = gameObject.GetComponent<RubyBuyManager> ();
		rubyBuyManager.SetItem (rowId, floorRuby, floorSalePrice, GetProductId( rowId ), () => {
			BuyComplete( rowId );
		});
		rubyBuyManager.BuyRuby();
	}

	protected void BuyComplete( int rowId )
	{
		// Premium rows are even, so row parity recovers the coupon kind, e.g. 8 is premium and 7
		// is normal.
		bool isPremium = (rowId % 2) == 0;

		// クーポン使用
		SceneManager.Instance.SetSallyLoading (true, false);
		DORTERIOUseCoupon.Request( useCoupon.couponId, isPremium, GetProductId( rowId ), res => {
			SceneManager.Instance.SetSallyLoading (false, false);
			// ルビーデータ更新.
			if( res.dozerResult.ProcessConsumeRubyFail() ) return;
			if( res.dozerResult.IsError() ){ PopUpManager.ShowNetworkErrorPopup(); return; }
			GlobalService.Instance.Goods.SetFreeRuby( res.freeRubyCnt );
			GlobalService.Instance.Goods.SetPaidRuby( res.paidRubyCnt );
			GlobalBtnManager.Instance.ResetNum();
			
			GlobalService.Instance.GameMessage.SetValidCouponList( res.userCouponList );
			
			GameUtility.CallSafeDelegate( onCloseAfterBuy );
			OnClosePopup();
		});
	}

	protected string GetProductId( int rowId )
	{
		return DontDestroy_Set.GetDataMap().GetStrData( "NoBillingCoupon", GameUtility.SuffixPlaform( "ProductId" ), rowId );
	}
}
