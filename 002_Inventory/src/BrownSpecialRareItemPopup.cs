/*
 * Rare item purchase popup. OpenManual records the item, its server key and the finish callback,
 * then picks normal or sale buttons and sets prices, sprites and the localized text from the
 * BrownSpecialRareItemInfo table. Buying checks rubies locally for paid items, then sends the
 * purchase and queues any returned jackpot letters into the stage's rare item controller. It then
 * saves to refresh the item list and coins, calls the callback and closes. Server purchase errors
 * leave the popup open and skip the callback.
 */
using System;
using SolreVel;
using UnityEngine;

public class BrownSpecialRareItemPopup : MonoBehaviour
{
    private BrownSpecialRareItemController.RareItemType rareItemType = BrownSpecialRareItemController.RareItemType.Null;
    /// <summary>
    /// -1 means a paid purchase; any other value is a reserved key that makes the item free.
    /// </summary>
    private long itemKey;

    /// <summary>
    /// Invoked once the purchase and the save finish. The controller passes a call to its UseItem
    /// here.
    /// </summary>
    private Action onFinish = null;

    /// <summary>
    /// The price checked against rubies: the sale price when the sale buttons show, otherwise the
    /// table price.
    /// </summary>
    private int itemPrice;
    private bool isFreeItem;

    #region Functions

    public void OpenManual(BrownSpecialRareItemController.RareItemType itemType, Action onFinish, long itemKey = -1)
    {
        this.rareItemType = itemType;
        this.itemKey = itemKey;
        this.onFinish = onFinish;
        this.isFreeItem = itemKey != -1 ? true : false;

        var normalButtons = GameUtility.FindRecursively(this.gameObject, "Normal Buttons", false);
        var eventButtons = GameUtility.FindRecursively(this.gameObject, "Event Buttons", false);

        var productId = DataMap.GetInstance().GetStrData("BrownSpecialRareItemInfo", "ProductID", (int)this.rareItemType);
        // 이벤트 세일 여부
        var isSale = GlobalService.Instance.SaleBonusMgr.IsRareItemSale(GlobalService.Instance.CurrentGameId);
        // The sale price is read only during a sale. A -1 from it falls through to the normal
        // buttons.
        if (isSale == true)
            this.itemPrice = GlobalService.Instance.SaleBonusMgr.GetRareItemSalePrice(productId);
        
        // Sale buttons need a paid item, an active sale and a sale price other than -1. For
        // example, table price 100 and sale price 80 show "100" and "A80", and 80 is what the ruby
        // check uses.
        if (this.isFreeItem == false && isSale == true && this.itemPrice != -1)
        {
            normalButtons.SetActive(false);
            eventButtons.SetActive(true);

            var buyContinuePrice = GameUtility.FindRecursively<UILabel>(eventButtons, "Button (Buy)/Label (Amount)", false);
            buyContinuePrice.text = BrownSpecialRareItemPopup.GetItemPrice(itemType).ToString();

            var itemSalePrice = GameUtility.FindRecursively<UILabel>(eventButtons, "Button (Buy)/EventSet/Label (AmountSale)", false);
            itemSalePrice.text = string.Format("A{0}", this.itemPrice);
        }
        else
        {
            normalButtons.SetActive(true);
            eventButtons.SetActive(false);

            this.itemPrice = BrownSpecialRareItemPopup.GetItemPrice(itemType);
            var buyButtonLabel = GameUtility.FindRecursively<UILabel>(normalButtons, "Button (Buy)/Label (Amount)", false);
            // Free items show 0 while itemPrice still holds the table price. RequestBuy skips the
            // ruby check for them.
            buyButtonLabel.text = string.Format("{0}", this.isFreeItem == true ? 0 : this.itemPrice);


            var freeIconSprite = GameUtility.FindRecursively(normalButtons, "Button (Buy)/Sprite (FreeIcon)", false);
            freeIconSprite.SetActive(this.isFreeItem);
        }

        var titleSprite = GameUtility.FindRecursively<UISprite>(this.gameObject, "Sprite (Title)", false);
        var contentSprite = GameUtility.FindRecursively<UISprite>(this.gameObject, "Reward/Sprite (Item)", false);

        // Both helpers build the same "Special_rare_popup_<type>" name.
        GameUtility.SetSpriteProperty(titleSprite, BrownSpecialRareItemPopup.GetItemSpriteName(itemType));
        GameUtility.SetSpriteProperty(contentSprite, BrownSpecialRareItemPopup.GetTitleSpriteName(itemType));

        // The description id comes from the item type's table row.
        var titleStrId = DataMap.GetInstance().GetIntData("BrownSpecialRareItemInfo", "DescLocalizeID", (int)itemType);
        var descLabel = GameUtility.FindRecursively<UISysFontLabel3>(this.gameObject, "Label (Contents)", false);
        descLabel.Text = MessageStr.GetLocalizationText(titleStrId);
    }

    #endregion

    #region Events
    private void OnClickClose()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Cancel);
        // BuyFinish also closes through here, so a finished buy plays the cancel sound too.
        LazyPopupManager.Instance.Close(PopupName.RareItem, false);
    }

    private void OnClickBuy()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
        RequestBuy();
    }
    #endregion

    #region RequestFunctions

    private void RequestBuy()
    {
        // 프리 아이템을 먹은거면 이 공식을 타야한다.

        // 루비가 돈이랑 다름.
        if (this.isFreeItem == false && this.itemPrice > GlobalService.Instance.Goods.GetAllRuby())
        {
            // Stops before any request when rubies are short. A server-side shortage is handled
            // below.
            GlobalBtnManager.Instance.PopupRubyNeedMore();
            return;
        }

        var productId = DataMap.GetInstance().GetStrData("BrownSpecialRareItemInfo", "ProductID", (int)this.rareItemType);

        SceneManager.Instance.SetSallyLoading(true);
        // The reserved key, or -1 for a paid item, is sent along with the product id.
        DORTERIOPurchaseRareItemByRuby.Request(productId, this.itemKey, (res) =>
        {
            SceneManager.Instance.SetSallyLoading(false);
            if (res.dozerResult.IsError())
            {
                // A ruby shortage from the server gets the same popup as the local check, and
                // other errors get the network popup. In both cases the popup stays open and
                // onFinish is not called.
                if (res.dozerResult.IsInsufficientRuby())
                {
                    GlobalBtnManager.Instance.PopupRubyNeedMore();
                    return;
                }

                PopUpManager.ShowNetworkErrorPopup(delegate ()
                {
                    SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal);
                },
                    ServerStatus.Domain.NetworkProcessFailError
                );

                return;
            }

            if (res.brownLetterList != null)
            {
                // Queued before the save, so JackpotShowerCoroutine, started later through
                // onFinish, finds the letters.
                BrownSpecialStageController.Instance.rareItemController.AddJackpotShowerList(res.brownLetterList);
            }

            this.RequestItemList();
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
                // A failed save still finishes the buy, so the item is applied without refreshing
                // the item list.
                this.BuyFinish();
                return;
            }

            GlobalService.Instance.Goods.SetItemList(res.haveItemList);

            // Syncs the play field's coin and chip counts with the refreshed goods.
            GPBaseMain.Instance.SyncCoinAndChip();

            this.BuyFinish();
        });
    }

    private void BuyFinish()
    {
        // The callback runs before the popup closes.
        if (this.onFinish != null)
            this.onFinish();

        this.OnClickClose();
    }
    #endregion


    #region GetFunctions

    public static string GetItemSpriteName(BrownSpecialRareItemController.RareItemType itemType)
    {
        // For example, Slot100 gives "Special_rare_popup_slot100".
        var itemString = itemType.ToString().ToLower();
        return string.Format("Special_rare_popup_{0}", itemString);
    }

    public static string GetTitleSpriteName(BrownSpecialRareItemController.RareItemType itemType)
    {
        var itemString = itemType.ToString().ToLower();
        return string.Format("Special_rare_popup_{0}", itemString);
    }

    public static int GetItemPrice(BrownSpecialRareItemController.RareItemType itemType)
    {
        // The price row is keyed by the item type's numeric value.
        return DataMap.GetInstance().GetIntData("BrownSpecialRareItemInfo", "Price", (int)itemType);
    }
    #endregion
}
