/*
 * Coupon popup showing a ruby amount and three item amounts per panel as "xN", with list and sale
 * prices formatted through ConvertSymbolPrice. Both buy buttons play a sound and hand their row to
 * DoBuy, so a purchase goes through RubyBuyManager before the coupon is redeemed. Closing plays
 * the cancel sound and closes the popup under its own popup name.
 */
using UnityEngine;

public class NoBillingCouponType01Popup : NoBillingCouponPopup
{
	protected override void SetCouponDescription( GameObject parent, int rowId )
	{
		UILabel rubyAmount = GameUtility.FindRecursively<UILabel>( parent, "Label (RubyAmount)", false );
		UILabel item01 = GameUtility.FindRecursively<UILabel>( parent, "Label (Item01Amount)", false );
		UILabel item02 = GameUtility.FindRecursively<UILabel>( parent, "Label (Item02Amount)", false );
		UILabel item03 = GameUtility.FindRecursively<UILabel>( parent, "Label (Item03Amount)", false );
		UILabel price = GameUtility.FindRecursively<UILabel>( parent, "Label (Price)", false );
		UILabel salePrice = GameUtility.FindRecursively<UILabel>( parent, "Label (SalePrice)", false );

		// Every amount comes from the panel's own row, so normal and premium panels can differ.
		rubyAmount.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "Ruby", rowId ) );
		item01.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount01", rowId ) );
		item02.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount02", rowId ) );
		item03.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount03", rowId ) );
		price.text = ConvertSymbolPrice( GetPrice( rowId ) );
		salePrice.text = ConvertSymbolPrice( GetSalePrice( rowId ) );
	}

	protected override void OnClosePopup()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Cancel);

		LazyPopupManager.Instance.Close( SolreVel.PopupName.NoBillingCouponType1Popup );
	}

	protected override void OnClickNormalBuy()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal);

		DoBuy( GetNormalRowId() );
	}

	protected override void OnClickPremiumBuy()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal);

		DoBuy( GetPremiumRowId() );
	}
}
