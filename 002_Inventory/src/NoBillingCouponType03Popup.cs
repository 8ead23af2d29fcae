/*
 * Coupon popup paid with owned rubies rather than a store purchase. OpenManual also sets each
 * panel's item picture from its row number, e.g. row 5 gives "nonbilling_bonus_img_item_05".
 * Prices are read without the base class's division by 100 and are shown as plain numbers. A buy
 * click compares the sale price with all owned rubies and either opens the need-more-rubies popup
 * or calls BuyComplete directly, skipping RubyBuyManager.
 */
using UnityEngine;

public class NoBillingCouponType03Popup : NoBillingCouponPopup
{
	public override void OpenManual( UserCoupon coupon, System.Action closeAfterBuy )
	{
		// The base call must come first, since it stores the coupon that GetNormalRowId and
		// GetPremiumRowId read.
		base.OpenManual( coupon, closeAfterBuy );
		
		UISprite normal = GameUtility.FindRecursively<UISprite>( transform, "MoveSet/Panel/Normal Coupon/Sprite (Items)", false );
		UISprite premium = GameUtility.FindRecursively<UISprite>( transform, "MoveSet/Panel/Premium Coupon/Sprite (Items)", false );
		
		GameUtility.SetSpriteProperty( normal, string.Format( "nonbilling_bonus_img_item_{0:00}", GetNormalRowId() ) );
		GameUtility.SetSpriteProperty( premium, string.Format( "nonbilling_bonus_img_item_{0:00}", GetPremiumRowId() ) );
	}

	protected override void SetCouponDescription( GameObject parent, int rowId )
	{
		UILabel item01 = GameUtility.FindRecursively<UILabel>( parent, "Label (Item01Amount)", false );
		UILabel item02 = GameUtility.FindRecursively<UILabel>( parent, "Label (Item02Amount)", false );
		UILabel item03 = GameUtility.FindRecursively<UILabel>( parent, "Label (Item03Amount)", false );
		UILabel price = GameUtility.FindRecursively<UILabel>( parent, "Label (Price)", false );
		UILabel salePrice = GameUtility.FindRecursively<UILabel>( parent, "Label (SalePrice)", false );

		item01.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount01", rowId ) );
		item02.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount02", rowId ) );
		item03.text = string.Format( "x{0}", DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", "ItemAmount03", rowId ) );
		// Plain ToString, with no currency symbol.
		price.text = GetPrice( rowId ).ToString();
		salePrice.text = GetSalePrice( rowId ).ToString();
	}

	protected override void OnClosePopup()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Cancel);

		LazyPopupManager.Instance.Close( SolreVel.PopupName.NoBillingCouponType3Popup );
	}

	protected override void OnClickNormalBuy()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal);

		// The price is truncated to int; a price equal to the owned total still passes.
		int price = (int)GetSalePrice( GetNormalRowId() );

		// ルビーが足りない場合はお知らせポップアップへ
		if( price > GlobalService.Instance.Goods.GetAllRuby() )
		{
			GlobalBtnManager.Instance.PopupRubyNeedMore(true);
			return;
		}

		BuyComplete( GetNormalRowId() );
	}

	protected override void OnClickPremiumBuy()
	{
		// SE
		SoundDefine.Play (SoundDefine.SoundId.UI_BT_Normal);

		int price = (int)GetSalePrice( GetPremiumRowId() );

		// ルビーが足りない場合はお知らせポップアップへ
		if( price > GlobalService.Instance.Goods.GetAllRuby() )
		{
			GlobalBtnManager.Instance.PopupRubyNeedMore(true);
			return;
		}

		BuyComplete( GetPremiumRowId() );
	}

	/// <summary>
	/// Both columns are returned as stored for this coupon type, with no division by 100.
	/// </summary>
	protected override float GetPrice( int rowId ) 
	{
		if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
		{
			return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "Price_Jp" ), rowId );
		}
		
		return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "Price_Eng" ), rowId );
	}
	protected override float GetSalePrice( int rowId ) 
	{
		if( AppEnvironment.Instance.PlayerPref.Language == OCLocalization.Language.Jp )
		{
			return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "SalePrice_Jp" ), rowId );
		}
		
		return DontDestroy_Set.GetDataMap().GetIntData( "NoBillingCoupon", GameUtility.SuffixPlaform( "SalePrice_Eng" ), rowId );
	}
}
