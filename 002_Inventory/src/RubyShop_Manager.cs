/*
 * Builds the ruby purchase list once, on Awake. For each price row in the data map it clones the
 * goListItem template into the panel's Grid and fills in the sprite, price, ruby count and bonus
 * percent. Rows with an active ruby bonus event get extra decoration, and the values are handed to
 * the clone's RubyBuyManager. SetUILink, SetUIInfo and EventProcess share the current clone, its
 * labels, rubyNum, price and productText through fields, so they must run in that order for each
 * row. Each pass overwrites the previous row's references.
 */
using UnityEngine;
using System;

public class RubyShop_Manager : MonoBehaviour {
	public GameObject			goListItem;
	private GameObject 			goUIPanel;
	private GameObject 			goUIGrid;
	private GameObject			goCopiedListItem;
	private GameObject			goShopCoinSet;
	private GameObject			goBonusSet;
	private UILabel				labelPrice;
	private UILabel				labelRubyNum;
	private UILabel				labelBonusRubyNum;
	private UILabel				labelBonusValue;
	private UILabel				labelPercentage;
	private UILabel				labelBonusAmount;
	private UISprite			spriteRubyAmount;
	private UISprite			spriteSaleEvent;
	private UIButtonMessage		buttonBuy;
	private UISysFontLabel3     syslabelBonus;

	private float				price;
	private int					rubyNum;
	private int					benefit;
	private string 				priceStr;
	private string				productText;
	/// <summary>
	/// Child names of balloon objects inside a list item. EventProcess uses only index 1.
	/// </summary>
	private string[]			eventObjectName = new string[] {"BalloonSale", "BalloonBonus"};
	
	void Awake()
	{
		goUIPanel = GameUtility.FindRecursively(gameObject, "Panel (RubyShop)");
		goUIGrid = GameUtility.FindRecursively(goUIPanel.transform, "Grid");

        OnLocalization();
	}

    void OnLocalization()
    {
        // ルビーの購入種類
		int rubyPriceFieldCount = DontDestroy_Set.GetDataMap().GetRubyPriceFieldCount();

        // This is changed on the template before any clone is made, so every cloned row inherits
        // the bonus text and its localized sizes.
        syslabelBonus = GameUtility.FindRecursively<UISysFontLabel3>(goListItem.transform, "labelBonus");
        syslabelBonus.gameObject.SetActive(true);
        syslabelBonus.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.BonusText);
        OCLocalization.SetLocal(ref syslabelBonus, 27, 22);

        for (int i = 0; i < rubyPriceFieldCount; ++i)
        {
            // Data rows are 1-based while i is 0-based. The first row, i = 0, reads data row 1,
            // but the bonus lookups in EventProcess still use i.
            int dataIndex = i + 1;
            SetUILink(rubyPriceFieldCount, dataIndex, i);
            SetUIInfo(rubyPriceFieldCount, dataIndex, i);
            EventProcess(i);

            goCopiedListItem.GetComponent<RubyBuyManager>().SetItem(i, rubyNum, price, productText, null);
			goCopiedListItem.SetActive(true);
        }

		// The clones are added without layout, and this asks the grid to arrange them.
		goUIGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    void SetUILink(int rubyPriceFieldCount, int dataIndex, int i)
    {
        goCopiedListItem = NGUITools.AddChild(goUIGrid, goListItem);
        goShopCoinSet = GameUtility.FindRecursively(goCopiedListItem.transform, "U_shopRuby");
        labelRubyNum = GameUtility.FindRecursively<UILabel>(goShopCoinSet.transform, "label_RubyNum");
        labelBonusRubyNum = GameUtility.FindRecursively<UILabel>(goShopCoinSet.transform, "label_BonusRubyNum");
        spriteRubyAmount = GameUtility.FindRecursively<UISprite>(goShopCoinSet.transform, "ruby_ico_00");
        buttonBuy = GameUtility.FindRecursively<UIButtonMessage>(goCopiedListItem.transform, "U_btn_buy");
        labelPrice = GameUtility.FindRecursively<UILabel>(buttonBuy.transform, "labelMoney");
        buttonBuy.functionName = "BuyRuby";
    }

    /// <summary>
    /// Reads row dataIndex of the RubyPrice table into the shared fields and writes the labels of
    /// the clone cached by SetUILink. For dataIndex 3 the sprite is "shop_ruby_03", and a benefit
    /// of 10 shows as "10%".
    /// </summary>
    void SetUIInfo(int rubyPriceFieldCount, int dataIndex, int i)
    {
        // ルビースプライトの設定
        spriteRubyAmount.spriteName = string.Format("shop_ruby_{0:00}", dataIndex);
        spriteRubyAmount.MakePixelPerfect();
        AdjustSpriteRubySize(rubyPriceFieldCount, i);

        // 価格用のデータを取得
		switch( AppEnvironment.Instance.PlayerPref.Language )
		{
		case OCLocalization.Language.Jp:
	        // Japanese prices are stored as whole units and shown after a one-character prefix,
	        // with digit grouping and no decimals.
	        price = DontDestroy_Set.GetDataMap().GetIntData("RubyPrice", GameUtility.SuffixPlaform("JPY"), dataIndex.ToString());
			char ch = Convert.ToChar( 165 );
			priceStr = string.Format("{0}{1:N0}", ch, (int)price);
			break;
		case OCLocalization.Language.Eng:
		default:
	        // Other languages read the USD column as cents, so 499 becomes 4.99f, and {0:C}
	        // formats it with the current culture's currency format.
	        price = DontDestroy_Set.GetDataMap().GetIntData("RubyPrice", GameUtility.SuffixPlaform("USD"), dataIndex.ToString()) * 0.01f;
			priceStr = string.Format("{0:C}", price);	
			break;
		}
		
		labelPrice.text = priceStr;
        
        rubyNum = DontDestroy_Set.GetDataMap().GetIntData("RubyPrice", "Ruby", dataIndex);
        benefit = DontDestroy_Set.GetDataMap().GetIntData("RubyPrice", "Benefit", dataIndex);
        productText = string.Empty;
        productText = DontDestroy_Set.GetDataMap().GetStrData("RubyPrice", GameUtility.SuffixPlaform("ProductId"), dataIndex);

        // 表示用のテキストを設定
        labelRubyNum.text = rubyNum.ToString();
        labelBonusRubyNum.text = benefit.ToString() + "%";
    }

    /// <summary>
    /// Applied after MakePixelPerfect, so it scales the sprite's native size. With 5 rows, rows 0
    /// to 3 are scaled to 95% and the last row to 97%.
    /// </summary>
    void AdjustSpriteRubySize(int rubyPriceFieldCount, int i)
    {
        if (i < rubyPriceFieldCount - 1)
        {
            spriteRubyAmount.transform.localScale = new Vector3(spriteRubyAmount.transform.localScale.x * 0.95f, spriteRubyAmount.transform.localScale.y * 0.95f, 1.0f);
        }
        else
        {
            spriteRubyAmount.transform.localScale = new Vector3(spriteRubyAmount.transform.localScale.x * 0.97f, spriteRubyAmount.transform.localScale.y * 0.97f, 1.0f);
        }
    }

    /// <summary>
    /// Only rows that the sale bonus manager flags by their 0-based index get the BalloonBonus
    /// object shown.
    /// </summary>
    void EventProcess(int i)
    {
        GameObject eventObject = null;

        if (GlobalService.Instance.SaleBonusMgr.IsRubyBonus(i))
        {
            eventObject = GameUtility.FindRecursively(goCopiedListItem.transform, eventObjectName[1]);
            eventObject.SetActive(true);
            SetBonusEvent(i, eventObject);
        }
    }

    /// <summary>
    /// Recolours the base ruby count and then fills one of two layouts. A ruby reward shows the
    /// total, so 100 rubies plus a reward of 20 shows 120, together with the percentage from the
    /// bonus manager. Chip, coin, wall and long-push rewards show a sprite named after the type,
    /// such as bonusType_Coin, and the raw amount. Any other type leaves only the recoloured label
    /// and the balloon.
    /// </summary>
    void SetBonusEvent(int index, GameObject eventObject)
    {
        labelRubyNum.color = new Color(204 / 255.0f, 174 / 255.0f, 114 / 255.0f);
        RubyEventReward reward = GlobalService.Instance.SaleBonusMgr.GetRubyEventReward(index);
        int bonusAmount = reward.amount;
        ShopEventManager.ShopBonusType bonusType = (ShopEventManager.ShopBonusType)reward.itemId;

        switch (bonusType)
        {
            case ShopEventManager.ShopBonusType.Ruby:
                goBonusSet = GameUtility.FindRecursively(eventObject.transform, "SameType");
                goBonusSet.SetActive(true);
                labelBonusValue = GameUtility.FindRecursively<UILabel>(goBonusSet.transform, "Label (BonusAmount)");
                labelBonusValue.text = (rubyNum + bonusAmount).ToString();
                labelPercentage = GameUtility.FindRecursively<UILabel>(goBonusSet.transform, "Label (BonusPercentage)");
                labelPercentage.text = string.Format("+{0}%", GlobalService.Instance.SaleBonusMgr.GetRubyBonusPercentage(index));
                break;
            case ShopEventManager.ShopBonusType.Chip:
            case ShopEventManager.ShopBonusType.Coin:
			case ShopEventManager.ShopBonusType.Wall:
			case ShopEventManager.ShopBonusType.LongPush:
                goBonusSet = GameUtility.FindRecursively(eventObject.transform, "DifferType");
                spriteSaleEvent = GameUtility.FindRecursively<UISprite>(goBonusSet.transform, "Sprite (BonusType)");
                spriteSaleEvent.spriteName = "bonusType_" + bonusType.ToString();
                labelBonusValue = GameUtility.FindRecursively<UILabel>(goBonusSet.transform, "Label (BonusAmount)");
                labelBonusValue.text = bonusAmount.ToString();
                spriteSaleEvent.MakePixelPerfect();
                goBonusSet.SetActive(true);
                break;
            default:
                break;
        }
    }
}
