/*
 * Builds the coin shop list when the object wakes. For each coin price entry it creates or reuses
 * a row under the panel's grid, fills it from the CoinPrice table, and hands the row's product,
 * price, coin count, price type and sale price to that row's GameMoneyBuyManager. It then marks
 * the row with a bonus or sale balloon through SaleBonusMgr. A bonus can show a total coin count
 * or a bonus type icon, and a sale shows the sale price. The per-row widget and value fields are
 * shared by these steps and rewritten for every row, so each row is filled and event-processed
 * before the next one begins.
 */
using UnityEngine;

public class CoinShopManager : MonoBehaviour
{
    /// <summary>
    /// Prefix joined with the row index to name rows, e.g. index 3 gives "ListItem_3".
    /// CreateListItem finds existing rows by this name.
    /// </summary>
    const string listItemName = "ListItem_";
    public GameObject goListItem = null;
    GameObject panelObj = null;

    /// <summary>
    /// Child object names looked up per row: EventProcess uses index 1 for a bonus and index 0 for
    /// a sale.
    /// </summary>
    string[] eventObjectName = { "BalloonSale", "BalloonBonus" };
    /// <summary>
    /// Per-row widget references and values. SetUIInfo overwrites them for each row, and
    /// EventProcess and SetBonusEvent read them for the row just filled, so they only describe the
    /// current row.
    /// </summary>
    GameObject goShopCoinSet;
    GameObject goChipBg;
    GameObject goRubyBg;
    GameObject goBonusSet;

    UILabel labelPrice;
    UILabel labelCoin;
    UILabel labelBonusNum;
    UILabel labelBonusAmount;
    UILabel labelBonusValue;
    UILabel labelPercentage;
    UISprite spriteCoinAmount;
    UISprite spriteSaleEvent;
    int coinNum;
    float price;
    /// <summary>
    /// Set for each row in SetUIInfo: the row's sale price, or 0 when it is not on sale.
    /// </summary>
    float salePrice;
    string priceStr;
    string priceType;
    UIButtonMessage buttonBuy;
    string productId;
    UISysFontLabel3 syslabelBonus;

    void Awake()
    {
        panelObj = GameUtility.FindRecursively(gameObject, "Panel (CoinShop)", false);

        // Edits the template before any cloning, so rows cloned from it afterward carry the
        // localized bonus label. Rows that CreateListItem reuses are not touched here.
        UISysFontLabel3 bonus = GameUtility.FindRecursively<UISysFontLabel3>(goListItem.transform, "labelBonus", false);
        bonus.gameObject.SetActive(true);
        bonus.Text = MessageStr.GetLocalizationText(MessageStr.LocalizationId.BonusText);
		OCLocalization.SetLocal(ref bonus, 27, 22);
        
        int coinPriceFieldCount = DontDestroy_Set.GetDataMap().GetCoinPirceFieldCount();
        // EventProcess must follow SetUIInfo for the same row, because it reads labelPrice and
        // coinNum, which SetUIInfo has just set.
        for (int i = 0; i < coinPriceFieldCount; ++i)
        {
            GameObject listItemObj = CreateListItem(i);
            SetUIInfo(listItemObj, i);
  
            EventProcess(listItemObj, i);
        }

        GameObject objGrid = GameUtility.FindRecursively(panelObj.transform, "Grid", false);
        // Flags the grid to lay out its children on its next update, once all rows exist.
        objGrid.GetComponent<UIGrid>().repositionNow = true;
    }

    GameObject CreateListItem(int index)
    {
        string objName = listItemName + index;
        GameObject parentObj = GameUtility.FindRecursively(panelObj.transform, "Grid", false);
        GameObject listItemObj = null;
        // Reuses an existing child with the same name, so running this again does not add
        // duplicate rows.
        Transform itemTr = parentObj.transform.FindChild(objName);
        if (itemTr != null)
        {
            listItemObj = itemTr.gameObject;
        }
        else
        {
            listItemObj = NGUITools.AddChild(parentObj, goListItem);
            listItemObj.name = objName;
        }
        listItemObj.SetActive(true);
        return listItemObj;
    }

    void SetUIInfo(GameObject listItemObj, int index)
    {
        // Table keys are 1-based: row 0 reads key "1". The SaleBonusMgr and SetItem calls below
        // subtract 1 to return to the 0-based index.
        ++index;
        goShopCoinSet = GameUtility.FindRecursively(listItemObj.transform, "U_shop_coin", false);
        spriteCoinAmount = GameUtility.FindRecursively<UISprite>(goShopCoinSet.transform, "icon_coin_00", false);
        labelCoin = GameUtility.FindRecursively<UILabel>(goShopCoinSet.transform, "label_CoinNum", false);
        labelBonusNum = GameUtility.FindRecursively<UILabel>(goShopCoinSet.transform, "label_bCoinNum", false);
        buttonBuy = GameUtility.FindRecursively<UIButtonMessage>(listItemObj.transform, "U_btn_buy", false);
        labelPrice = GameUtility.FindRecursively<UILabel>(buttonBuy.transform, "labelPrice", false);
        goChipBg = GameUtility.FindRecursively(buttonBuy.transform, "BgChip", false);
        goRubyBg = GameUtility.FindRecursively(buttonBuy.transform, "BgRuby", false);
        
        buttonBuy.functionName = "BuyCoin";
        spriteCoinAmount.spriteName = DataMap.GetInstance().GetStrData("CoinPrice", "SpriteName", index.ToString());
        spriteCoinAmount.MakePixelPerfect();
        price = DontDestroy_Set.GetDataMap().GetIntData("CoinPrice", "Price", index.ToString());
        coinNum = DontDestroy_Set.GetDataMap().GetIntData("CoinPrice", "Coin", index.ToString());
        productId = DontDestroy_Set.GetDataMap().GetStrData("CoinPrice", "productId", index.ToString());

        priceType = DataMap.GetInstance().GetStrData("CoinPrice", "PriceType", index.ToString());
        switch (priceType)
        {
            case "Chip":
            // Any price type other than "Ruby", including unknown values, shows the chip
            // background.
            default:
                {
                    goChipBg.SetActive(true);
                    goRubyBg.SetActive(false);
                }
                break;

            case "Ruby":
                {
                    goChipBg.SetActive(false);
                    goRubyBg.SetActive(true);
                }
                break;
        }

        // Benefit is an integer shown with a percent sign, e.g. 20 becomes "20%".
        labelBonusNum.text = DontDestroy_Set.GetDataMap().GetIntData("CoinPrice", "Benefit", index.ToString()) + "%";
        labelCoin.text = coinNum.ToString();
        labelPrice.text = string.Format("{0}", price);

        GameUtility.FontSizeTrans(ref labelCoin, coinNum, 4, 0.8f);

        salePrice = GlobalService.Instance.SaleBonusMgr.GetCoinSalePrice(index - 1);
        // The buy handler receives both the regular price and the sale price, whichever one the
        // label ends up showing.
        listItemObj.GetComponent<GameMoneyBuyManager>().SetItem(index - 1, productId, price, coinNum, priceType, salePrice);
    }

    void EventProcess(GameObject listItemObj, int i)
    {
        GameObject eventObject = null;
        // A bonus takes precedence. When a row qualifies for both, only the bonus balloon appears
        // and the price label keeps the regular price.
        if (GlobalService.Instance.SaleBonusMgr.IsCoinBonus(i))
        {
            eventObject = GameUtility.FindRecursively(listItemObj.transform, eventObjectName[1], false);
            eventObject.SetActive(true);

            SetBonusEvent(i, eventObject);
        }
        else if (GlobalService.Instance.SaleBonusMgr.IsCoinSale(i))
        {
            eventObject = GameUtility.FindRecursively(listItemObj.transform, eventObjectName[0], false);
            eventObject.SetActive(true);
            // Replaces the regular price that SetUIInfo wrote, which is why labelPrice must still
            // refer to this row.
            labelPrice.text = GlobalService.Instance.SaleBonusMgr.GetCoinSalePrice(i).ToString();
        }
    }

    void SetBonusEvent(int index, GameObject eventObject)
    {  
        CoinEventReward eventReward = GlobalService.Instance.SaleBonusMgr.GetCoinEventReward(index);
        int bonusAmount = eventReward.amount;
        // The reward's item id is read as a bonus type. Ids matching no listed case show nothing
        // beyond the balloon already activated.
        ShopEventManager.ShopBonusType bonusType = (ShopEventManager.ShopBonusType)(eventReward.itemId);

        switch (bonusType)
        {
            case ShopEventManager.ShopBonusType.Coin:
                {
                    goBonusSet = GameUtility.FindRecursively(eventObject.transform, "SameType", false);
                    goBonusSet.SetActive(true);
                    labelBonusValue = GameUtility.FindRecursively<UILabel>(goBonusSet.transform, "Label (BonusAmount)", false);
                    // Shows the total after the bonus, e.g. 100 coins with a bonus amount of 20
                    // displays "120".
                    labelBonusValue.text = (coinNum + bonusAmount).ToString();
                    labelPercentage = GameUtility.FindRecursively<UILabel>(goBonusSet.transform, "Label (BonusPercentage)", false);
                    labelPercentage.text = string.Format("+{0}%", GlobalService.Instance.SaleBonusMgr.GetCoinBonusPercentage(index));
                }
                break;

            case ShopEventManager.ShopBonusType.Ruby:
            case ShopEventManager.ShopBonusType.Chip:
            case ShopEventManager.ShopBonusType.Wall:
            case ShopEventManager.ShopBonusType.LongPush:
                {  
                    goBonusSet = GameUtility.FindRecursively(eventObject.transform, "DifferType", false);
                    goBonusSet.SetActive(true);
                    spriteSaleEvent = GameUtility.FindRecursively<UISprite>(goBonusSet.transform, "Sprite (BonusType)", false);
                    // The sprite name follows the enum name, e.g. Ruby gives "bonusType_Ruby".
                    // Only the bonus amount is shown, not a total.
                    spriteSaleEvent.spriteName = "bonusType_" + bonusType.ToString();
                    spriteSaleEvent.MakePixelPerfect();
                    labelBonusValue = GameUtility.FindRecursively<UILabel>(goBonusSet.transform, "Label (BonusAmount)", false);
                    labelBonusValue.text = bonusAmount.ToString();
                }
                break;
			default:
				break;
        }
    }
}
