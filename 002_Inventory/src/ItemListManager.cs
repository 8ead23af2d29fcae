/*
 * Builds the item shop list on wake from a fixed set of four item types. For each type it clones
 * the grid's template row and reads prices, texts and product ids from the ItemPrice table. A row
 * gets the James reward description when that collection is complete and the item has a reward;
 * otherwise it gets the normal description. SetButtonInfo then configures an upper and a lower buy
 * button. EventProcess and SetSaleEvent swap in sale prices, reaching the buttons through two
 * fields set in the same loop pass. Start scrolls by the page stored in GlobalBtnManager, and
 * ResetAllItemCount reaches each row's buttons by name.
 */
using UnityEngine;
using System.Collections.Generic;
using Inventory;

public class ItemListManager : MonoBehaviour
{
    GameObject gridObj = null;
    GameObject goBuyButtonRuby = null;
    GameObject goBuyButtonChip = null;

    /// <summary>
    /// Item types in display order. Index i becomes row name Item{i:00}, and ResetAllItemCount
    /// walks this same list.
    /// </summary>
    List<SolreVel.ItemType> itemList ;

    void Awake()
    {
        // create itemList
        itemList = new List<SolreVel.ItemType>();
        itemList.Add(SolreVel.ItemType.Wall);
        itemList.Add(SolreVel.ItemType.LongPush);
        itemList.Add(SolreVel.ItemType.Choice);
        itemList.Add(SolreVel.ItemType.BigBasket);   
        // end create itemList

   
        GameObject panelObj = GameUtility.FindRecursively(gameObject, "Panel (ItemShop)", false);
        gridObj = GameUtility.FindRecursively(panelObj.transform, "Grid", false);
        // Template row; each clone is added to the same grid.
        GameObject listItemObj = GameUtility.FindRecursively(gridObj.transform, "ListItem", false);
        
        for (int i = 0; i < itemList.Count; i ++)
        {
            GameObject itemObj = NGUITools.AddChild(gridObj, listItemObj);
            itemObj.SetActive(true);
            // e.g. i = 3 gives "Item03". ResetAllItemCount finds rows by this exact format.
            itemObj.name = string.Format("Item{0:00}", i);
            
            // Finds the ItemPrice row whose Item column equals the enum name, e.g. "Wall". Every
            // later lookup for this item uses this row id.
            int rowId = DataMap.GetInstance().GetRowId("ItemPrice", "Item", itemList[i].ToString()); 
            string itemName = itemList[i].ToString();
            
            // ジェームス解除報酬
            string jamesReward = DontDestroy_Set.GetDataMap().GetStrData("ItemPrice", "JamesReward", rowId);
            GameObject normalDesc = GameUtility.FindRecursively(itemObj.transform, "Desc (Normal)", false);
            GameObject itemDesc = GameUtility.FindRecursively(itemObj.transform, "Desc (James)", false);
            
            bool isCompleteJame = GlobalService.Instance.Collection.IsCompleteCollection(SolreVel.GameID.James, 0);
            // The James description is used only when the collection is complete and the reward
            // column holds anything other than "n/a".
            if (isCompleteJame && false == jamesReward.Equals("n/a"))
            {   
                normalDesc.SetActive(false);
                itemDesc.SetActive(true);
                
                GameUtility.FindRecursively(itemObj.transform, "Sprite (JamesReward)", false).SetActive(true);

                // The reward holds two comma-separated localization ids, the first for the title
                // and the second for the body, e.g. "12,13" reads texts 12 and 13. A value with no
                // comma or a non-numeric part throws here.
                string[]    locales = jamesReward.Split(',');

                UISysFontLabel3 title = GameUtility.FindRecursively<UISysFontLabel3>(itemDesc.transform, "Label (Title)", false);
                title.Text   = string.Format(MessageStr.GetLocalizationText(System.Convert.ToInt32(locales[0]),false));
                UISysFontLabel3 body  = GameUtility.FindRecursively<UISysFontLabel3>(itemDesc.transform, "Label (Desc)", false);
                // The body's {0} placeholder is filled with the item's cool time.
                body.Text   = string.Format(MessageStr.GetLocalizationText(System.Convert.ToInt32(locales[1]),false), Inventory.SlotBaseItem.GetCoolTime(itemList[i]));
            }
            else
            {
                normalDesc.SetActive(true);
                itemDesc.SetActive(false);
                
                int localizeId = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "DescLocalizeId", rowId); 
                UISysFontLabel3 desc = GameUtility.FindRecursively<UISysFontLabel3>(normalDesc.transform, "Label (Desc)", false);
                // Formats with an empty string, so any {0} in the normal text comes out empty.
                desc.Text = string.Format(MessageStr.GetLocalizationText(localizeId, false), string.Empty);
            }
            
            UISprite icon = GameUtility.FindRecursively<UISprite>(itemObj.transform, "Sprite (Icon)", false);
            GameUtility.SetSpriteProperty(icon, itemName, true);

            // 上段ボタン
            string priceType = DataMap.GetInstance().GetStrData("ItemPrice", "PriceType", rowId);
            // The button name comes from the price type, e.g. "Ruby" finds ButtonBuyRuby. This
            // field keeps the upper button for SetSaleEvent whatever its type.
            goBuyButtonRuby = GameUtility.FindRecursively(itemObj.transform, string.Format("ButtonBuy{0}", priceType), false);
            SetButtonInfo(goBuyButtonRuby, priceType, rowId, itemList[i]);

            // 下段ボタン
            priceType = DataMap.GetInstance().GetStrData("ItemPrice", "PriceType2", rowId);
            // The lower button is found the same way from PriceType2 and kept in goBuyButtonChip.
            goBuyButtonChip = GameUtility.FindRecursively(itemObj.transform, string.Format("ButtonBuy{0}", priceType), false);
            SetButtonInfo(goBuyButtonChip, priceType, rowId, itemList[i]);

            // Runs after both buttons are set, so sale prices overwrite the regular ones.
            // SetSaleEvent relies on the two button fields still referring to this row.
            EventProcess(itemObj, rowId, itemList[i]);
        }
        // Lays out the grid once, after every row is added.
        gridObj.GetComponent<UIGrid>().Reposition();
    }

    void Start()
    {
        // A page value of 2 repositions the list with 337 and every other value with 0. The page
        // is then set back to 1, so later openings use 0 unless it is changed again.
        if (GlobalBtnManager.Instance.itemShopPage == 2)
        {
            GameUtility.RepositionList(gridObj, 337);
        }
        else
        {
            GameUtility.RepositionList(gridObj, 0);
        }

        GlobalBtnManager.Instance.itemShopPage = 1;
    }

    public void ResetAllItemCount()
    {
        for (int i = 0; i < itemList.Count; i ++)
        {
            // FindChild searches only direct children, so each row and its two buttons must exist
            // under exactly these names at this depth.
            Transform itemTransform = gridObj.transform.FindChild(string.Format("Item{0:00}", i));
                                    
            itemTransform.FindChild("ButtonBuyRuby").GetComponent<ItemBuyManager>().ResetItemCount();
            itemTransform.FindChild("ButtonBuyChip").GetComponent<ItemBuyManager>().ResetItemCount();
        }
    }

    public void SetButtonInfo(GameObject buyButton, string priceType, int rowId, SolreVel.ItemType itemType)
    {
        SpriteLocalizationManager localMgr = SpriteLocalizationManager.Instance;

        UISprite sprite0 = GameUtility.FindRecursively<UISprite>(buyButton.transform, "eng_request", false);
        UISprite sprite1 = GameUtility.FindRecursively<UISprite>(buyButton.transform, "spritePrice", false);
        UILabel label = GameUtility.FindRecursively<UILabel>(buyButton.transform, "labelMoney", false);
        
        localMgr.SetLocalizationAtlas(sprite0);
        // e.g. "Ruby" gives the sprite "bt_ruby_icon".
        string spriteName = string.Format("bt_{0}_icon", priceType.ToLower());
        sprite1.spriteName = spriteName;
        sprite1.MakePixelPerfect();
        int price = 0;
        string productId = string.Empty;
        // Ruby reads Price and ProductId, and Chip reads Price2 and ProductId2. Any other type is
        // logged, and the button is still set up with price 0 and an empty product id.
        switch (priceType)
        {
            case "Ruby":
                {
                    price = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "Price", rowId);
                    productId = DontDestroy_Set.GetDataMap().GetStrData("ItemPrice", "ProductId", rowId);
                    label.text = price.ToString();
                }
                break;
            
            case "Chip":
                {
                    price = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "Price2", rowId);
                    productId = DontDestroy_Set.GetDataMap().GetStrData("ItemPrice", "ProductId2", rowId);
                    label.text = price.ToString();
                }
                break;

            default:
                OcDebug.LogError("Undefined priceType: " + priceType);
                break;
        }

        int paidItemId = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "PaidItemId", rowId);
        buyButton.GetComponent<ItemBuyManager>().SetItem(itemType, productId, price, priceType, paidItemId, SolreVel.GameID.NormalMax);
    }

    void EventProcess(GameObject itemObj, int rowId, SolreVel.ItemType itemType)
    {
        // 値引き
        if (GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, SolreVel.GameID.NormalMax))
        {
            GameObject eventObject = GameUtility.FindRecursively(itemObj.transform, "BalloonSale", false);
            eventObject.SetActive(true);

            // GAME_MONEY corresponds to the chip sale. Both pay types can be on sale at once, and
            // each updates its own button.
            if (GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, PayType.GAME_MONEY, SolreVel.GameID.NormalMax))
            {
                SetSaleEvent(rowId, itemType, eventObject, ShopEventManager.ShopSaleType.Chip);
            }

            if (GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, PayType.RUBY, SolreVel.GameID.NormalMax))
            {
                SetSaleEvent(rowId, itemType, eventObject, ShopEventManager.ShopSaleType.Ruby);
            }
        }
    }

    void SetSaleEvent(int rowId, SolreVel.ItemType itemType, GameObject eventObject, ShopEventManager.ShopSaleType shopSaleType)
    {           
        int paidItemId = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "PaidItemId", rowId);
        switch (shopSaleType)
        {
            case ShopEventManager.ShopSaleType.Ruby:
                // The regular Price is kept as the origin price, while the sale price goes to the
                // label and to SetItem, replacing what SetButtonInfo registered.
                int price = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "Price", rowId);
                int salePrice = GlobalService.Instance.SaleBonusMgr.GetItemSaleRubyPrice(itemType);
                UILabel labelSale = GameUtility.FindRecursively<UILabel>(goBuyButtonRuby.transform, "labelMoney", false);
                labelSale.text = salePrice.ToString();
                string priceType = DataMap.GetInstance().GetStrData("ItemPrice", "PriceType", rowId);
                string productId = DontDestroy_Set.GetDataMap().GetStrData("ItemPrice", "ProductId", rowId);
                goBuyButtonRuby.GetComponent<ItemBuyManager>().SetItem(itemType, productId, salePrice, priceType, paidItemId, SolreVel.GameID.NormalMax);
                goBuyButtonRuby.GetComponent<ItemBuyManager>().SetItemOriginPrice(price);
                break;

            case ShopEventManager.ShopSaleType.Chip:
                // All switch sections share one declaration scope in C#, hence the separate names
                // for the chip-side locals.
                int chipPrice = DontDestroy_Set.GetDataMap().GetIntData("ItemPrice", "Price2", rowId);
                int chipSalePrice = GlobalService.Instance.SaleBonusMgr.GetItemSaleChipPrice(itemType);
                UILabel chipLabelSale = GameUtility.FindRecursively<UILabel>(goBuyButtonChip.transform, "labelMoney", false);
                chipLabelSale.text = chipSalePrice.ToString();
                string priceType2 = DataMap.GetInstance().GetStrData("ItemPrice", "PriceType2", rowId);
                string productId2 = DontDestroy_Set.GetDataMap().GetStrData("ItemPrice", "ProductId2", rowId);
                goBuyButtonChip.GetComponent<ItemBuyManager>().SetItem(itemType, productId2, chipSalePrice, priceType2, paidItemId, SolreVel.GameID.NormalMax);
                goBuyButtonChip.GetComponent<ItemBuyManager>().SetItemOriginPrice(chipPrice);
                break;
        }
    }
}
