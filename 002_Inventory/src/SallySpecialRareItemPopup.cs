/*
 * Shows the purchase popup for one rare item and carries out the purchase. OpenManual records the
 * type, a reservation key and a finish callback, marks the item free for any key other than -1,
 * and picks sale or normal buttons with their prices. Buying checks the ruby balance for paid
 * items, sends the purchase with the key, then saves the game to refresh the held item list and
 * coins; BuyFinish then runs the callback, which applies the item, and closes the popup.
 */
using System;
using UnityEngine;

public class SallySpecialRareItemPopup : MonoBehaviour
{
    private SallySpecialRareItemController.RareItemType rareItemType;
    private long itemKey;
    private Action onFinish;
    private int itemPrice;
    private bool isFreeItem;

    public void OpenManual(SallySpecialRareItemController.RareItemType itemType, Action onFinish, long itemKey = -1)
    {
        this.rareItemType = itemType;
        this.itemKey = itemKey;
        this.onFinish = onFinish;
        // -1 is the only paid marker; the controller passes -1 for regular offers and for rewardYn
        // responses.
        this.isFreeItem = itemKey != -1;

        GameObject normalButtons = GameUtility.FindRecursively(gameObject, "Normal Buttons");
        GameObject eventButtons = GameUtility.FindRecursively(gameObject, "Event Buttons");

        // The product id is looked up with the item type's integer value; RequestBuy repeats the
        // same lookup.
        string productID = DataMap.GetInstance().GetStrData("SallySpecialRareItemInfo", "ProductID", (int)rareItemType);
        bool isRareItemSaleOn = GlobalService.Instance.SaleBonusMgr.IsRareItemSale(GlobalService.Instance.CurrentGameId);
        
        if (isRareItemSaleOn)
        {
            // itemPrice is only assigned here while a sale runs; otherwise the else branch below
            // sets it.
            itemPrice = GlobalService.Instance.SaleBonusMgr.GetRareItemSalePrice(productID);
        }

        //이벤트 세일 받는 형태
        if(isFreeItem == false && isRareItemSaleOn == true && itemPrice != -1)
        {
            // Sale layout applies only to paid items whose sale price is not -1: the amount label
            // shows the table price, the sale label the sale price, and itemPrice, which
            // RequestBuy checks, is the sale price; prices of 100 and 70 show 100 and A 70 and
            // check 70 rubies.
            normalButtons.SetActive(false);
            eventButtons.SetActive(true);
            UILabel priceLabel = GameUtility.FindRecursively<UILabel>(eventButtons, "Button (Buy)/Label (Amount)");
            priceLabel.text = GetItemPrice(itemType).ToString();

            UILabel saleLabel = GameUtility.FindRecursively<UILabel>(eventButtons, "Button (Buy)/EventSet/Label (AmountSale)");
            saleLabel.text = string.Format("A {0}", itemPrice);
        }
        else
        {
            normalButtons.SetActive(true);
            eventButtons.SetActive(false);
            // Free items show 0 and the free icon; paid items use the table price, also when a
            // sale has no price for this product.
            itemPrice = isFreeItem ? 0 : GetItemPrice(itemType);
            UILabel priceLabel = GameUtility.FindRecursively<UILabel>(normalButtons, "Button (Buy)/Label (Amount)");
            priceLabel.text = itemPrice.ToString();
            GameObject freeIcon = GameUtility.FindRecursively(normalButtons, "Button (Buy)/Sprite (FreeIcon)");
            freeIcon.SetActive(isFreeItem);
        }

        UISprite titleSprite = GameUtility.FindRecursively<UISprite>(gameObject, "Sprite (Title)");
        UISprite itemSprite = GameUtility.FindRecursively<UISprite>(gameObject, "Reward/Sprite (Item)");
        // Both sprite name helpers build the same string, so the title and item sprites get the
        // same name.
        GameUtility.SetSpriteProperty(titleSprite, GetItemSpriteName(itemType));
        GameUtility.SetSpriteProperty(itemSprite, GetTitleSpriteName(itemType));

        // The description text id is looked up with the item type's integer value.
        int stringId = DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "DescLocalizeID", (int)itemType);
        UISysFontLabel3 contentLabel = GameUtility.FindRecursively<UISysFontLabel3>(gameObject, "Label (Contents)");
        contentLabel.Text = MessageStr.GetLocalizationText(stringId);
    }

    private void OnClickClose()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
        // Closing does not call onFinish; only a finished purchase applies the item.
        LazyPopupManager.Instance.Close(SolreVel.PopupName.RareItem);
    }

    private void OnClickBuy()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        RequestBuy();
    }

    private void RequestBuy()
    {
        if (isFreeItem == false)
        {
            // Only paid items are checked here; free items go straight to the request, and the
            // server can still reject with insufficient game money below.
            if (itemPrice > GlobalService.Instance.Goods.GetAllRuby())
            {
                GlobalBtnManager.Instance.PopupRubyNeedMore(true);
                return;
            }
        }

        string productId = DataMap.GetInstance().GetStrData("SallySpecialRareItemInfo", "ProductID", (int)rareItemType);
        // 구매.

        SceneManager.Instance.SetSallyLoading(true);
        // The reservation key is sent as it is, -1 for paid purchases.
        DORTERIOPurchaseRareItemByRuby.Request(productId, itemKey, (res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError())
            {
                if (res.dozerResult.IsInsufficientGameMoney())
                {
                    // Insufficient money opens the chip top-up popup and any other error shows the
                    // network error popup; in both cases the item is not applied.
                    GlobalBtnManager.Instance.PopupChipNeedMore();
                }
                else
                {
                    PopUpManager.ShowNetworkErrorPopup(() => { SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal); }, ServerStatus.Domain.NetworkProcessFailError);
                }
                return;
            }

            RequestItemList();
        });
    }

    private void RequestItemList()
    {
        SceneManager.Instance.SetSallyLoading(true);

        GameSave.Instance.Save((state, res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);

            if (res.dozerResult.IsError())
            {
                // A save error skips the item list and coin sync but still finishes, so the item
                // already bought is applied.
                BuyFinish();
                return;
            }

            GlobalService.Instance.Goods.SetItemList(res.haveItemList);
            GPBaseMain.Instance.SyncCoinAndChip();

            BuyFinish();
        });
    }

    private void BuyFinish()
    {
        if (onFinish != null)
        {
            // Runs the callback before closing; the controller passes UseItem for the offered
            // type.
            onFinish();
        }

        OnClickClose();
    }

    public static string GetItemSpriteName(SallySpecialRareItemController.RareItemType itemType)
    {
        // Lowercased enum name, so ThunderShake gives Special_rare_popup_thundershake.
        string itemName = itemType.ToString().ToLower();
        return string.Format("Special_rare_popup_{0}", itemName);
    }

    public static string GetTitleSpriteName(SallySpecialRareItemController.RareItemType itemType)
    {
        string itemName = itemType.ToString().ToLower();
        return string.Format("Special_rare_popup_{0}", itemName);
    }

    public static int GetItemPrice(SallySpecialRareItemController.RareItemType itemType)
    {
        // Looked up with the type's integer value, for example 2 for WallPower.
        return DataMap.GetInstance().GetIntData("SallySpecialRareItemInfo", "Price", (int)itemType);
    }
}
