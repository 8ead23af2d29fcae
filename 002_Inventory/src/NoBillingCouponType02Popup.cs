/*
 * Coupon popup that splits the row's ruby total across two labels and shows one coin amount.
 * Prices are formatted as in the base class. Buying goes through DoBuy with the normal or premium
 * row, and closing closes the popup under its own popup name.
 */
using UnityEngine;

public class NoBillingCouponType02Popup : NoBillingCouponPopup
{
	protected override void SetCouponDescription( GameObject parent, int rowId )
	{
		UILabel rubyAmount1 = GameUtility.FindRecursively<UILabel>( parent, "Label (Ruby01Amount)", false );
		UILabel rubyAmount2 = GameUtility.FindRecursively<UILabel>( parent, "Label (Ruby02Amount)", false );
		UILabel item01 = GameUtility.FindRecursively<UILabel>( parent, "Label (CoinAmount)", false );
		UILabel price = GameUtility.FindRecursively<UILabel>( parent, "Label (Price)", false );
		UILabel salePrice = GameUtility.FindRecursively<UILabel>( parent, "Label (SalePrice)", false );

		int rubyAmount = DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "Ruby", rowId );

		// Integer division gives each label half, so a total of 15 shows x7 on both.
		rubyAmount1.text = string.Format( "x{0}", rubyAmount / 2 );
		rubyAmount2.text = string.Format( "x{0}", rubyAmount / 2 );
		item01.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount01", rowId ) );
		price.text = ConvertSymbolPrice( GetPrice( rowId ) );
		salePrice.text = ConvertSymbolPrice( GetSalePrice( rowId ) );
	}

	protected override void OnClosePopup()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Cancel);

		LazyPopupManager.Instance.Close( SolreVel.PopupName.NoBillingCouponType2Popup );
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
