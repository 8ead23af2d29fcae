/*
 * Handles a shop item's buy button: it shows how many of the item the player owns, checks that one
 * unit is affordable, and opens a popup whose ItemAccountManager lets the player pick a quantity.
 * buyItemAmount mirrors that popup's count through the plus, minus and sync callbacks, and the
 * popup's OK handler BuyItem sends a ruby or game-money purchase request for it. A successful
 * response reloads user data, refreshes currency displays and asks the shop's item lists to reset
 * their counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemBuyManager : BlockButtonController
{
    public enum PriceType
    {
        Ruby,
        Coin,
        Chip,
        Max
    }

    private string itemProductId;

    private SolreVel.ItemType itemType;

    private int itemPrice;

    private string priceType;

    private int itemId;

    /// <summary>
    /// -1 is forwarded to the popup as the original price until SetItemOriginPrice is called.
    /// </summary>
    private int originPrice = -1;

    private int buyItemAmount = 1;

    private SolreVel.GameID selectedGameId = SolreVel.GameID.Null;

    /// <summary>
    /// Also refreshes the owned-amount badge, so itemId must be stored before ResetItemCount reads
    /// it.
    /// </summary>
    public void SetItem(SolreVel.ItemType itemType, string productId, int price, string priceType, int itemId, SolreVel.GameID gameId = SolreVel.GameID.Null)
    {
        this.itemType = itemType;
        itemProductId = productId;
        itemPrice = price;
        this.priceType = priceType;
        this.itemId = itemId;
        buyItemAmount = 1;
        selectedGameId = gameId;
        ResetItemCount();
    }

    public void SetItemOriginPrice(int price)
    {
        originPrice = price;
    }

    /// <summary>
    /// Does nothing when no object named ItemShop exists.
    /// </summary>
    private void ResetAllItemCount()
    {
        GameObject gameObject = GameObject.Find("ItemShop");
        if (null != gameObject)
        {
            gameObject.GetComponent<ItemListManager>().ResetAllItemCount();
            gameObject.GetComponent<SpecialItemSheetController>().ResetAllItemCount();
        }
    }

    /// <summary>
    /// The badge background widens 10 units per extra digit: Log10 floored gives digits minus one,
    /// so 250 owned gives 2 and a width of 56, while 0 owned skips Log10 and keeps 36.
    /// </summary>
    public void ResetItemCount()
    {
        int itemAmount = GlobalService.Instance.Goods.GetItemAmount(itemId);
        int num = 0;
        if (itemAmount != 0)
        {
            num = (int)Mathf.Log10(itemAmount);
        }
        UILabel uILabel = GameUtility.FindRecursively<UILabel>(base.transform.parent, "Label (Amount)", false);
        if ((bool)uILabel)
        {
            uILabel.text = itemAmount.ToString();
        }
        UISprite uISprite = GameUtility.FindRecursively<UISprite>(base.transform.parent, "Sprite (AmountBackground)", false);
        if ((bool)uISprite)
        {
            uISprite.transform.localScale = new Vector3(36 + 10 * num, 37f, 1f);
        }
    }

    /// <summary>
    /// Only the price of a single unit is checked here; larger quantities are checked by the popup
    /// while stepping and again in BuyItem.
    /// </summary>
    private void OnClick()
    {
        SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
        if (!BlockCheck(null))
        {
            return;
        }
        switch (priceType)
        {
            case "Ruby":
                if (itemPrice > GlobalService.Instance.Goods.GetAllRuby())
                {
                    GlobalBtnManager.Instance.PopupRubyNeedMore(true);
                    return;
                }
                break;
            default:
                if (itemPrice > GlobalService.Instance.Goods.GetChipAmount())
                {
                    GlobalBtnManager.Instance.PopupChipNeedMore();
                    return;
                }
                break;
        }
        UISprite icon = GameUtility.FindRecursively<UISprite>(base.transform.parent, "Sprite (Icon)", false);
        string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ItemBuy);
        GameObject gameObject = PopUpManager.SetIconPopUpOn(localizationText, icon, itemPrice, priceType);
        buyItemAmount = 1;
        if (gameObject != null)
        {
            gameObject.GetComponent<PopUp_Text_OK>().SetEventFunctoion(BuyItem);
            // Setup order matters: prices, item type, game id and account type are stored before
            // SetUILink and AdjustEventMode consult CheckSale, and SetItemBuyMode precedes the
            // label refreshes.
            ItemAccountManager itemBuyCountManager = gameObject.GetComponent<ItemAccountManager>();
            itemBuyCountManager.SetGameId(selectedGameId);
            itemBuyCountManager.SetAccountType(ItemAccountManager.AccountType.Item);
            itemBuyCountManager.SetOriginPrice(originPrice, false);
            itemBuyCountManager.SetPrice(itemPrice, priceType, false);
            itemBuyCountManager.SetItemType(itemType);
            itemBuyCountManager.SetUILink();
            itemBuyCountManager.SetItemBuyMode();
            itemBuyCountManager.SetPrice(itemPrice, priceType, true);
            itemBuyCountManager.SetOriginPrice(originPrice, true);
            // Plus and minus apply the same 1..99 wrap to buyItemAmount that the popup applies to
            // its own count, keeping them equal; sync copies the popup's count after it was reset
            // or clamped.
            itemBuyCountManager.SetMinusEventFunctoion(delegate
            {
                ItemAccountManager.AddItemCount(ref buyItemAmount, -1);
            });
            itemBuyCountManager.SetPlusEventFunctoion(delegate
            {
                ItemAccountManager.AddItemCount(ref buyItemAmount, 1);
            });
            itemBuyCountManager.SetSyncEventFunction(delegate
            {
                buyItemAmount = itemBuyCountManager.GetBuyItemCount();
            });
            itemBuyCountManager.AdjustEventMode();
        }
    }

    private void BuyItem()
    {
        // Also rejects a count of 0, which CheckBuyPossibleAmount returns when the balance is
        // below one price.
        if (buyItemAmount <= 0)
        {
            return;
        }
        int num = 0;
        // Total = price * amount, e.g. 60 * 4 = 240, checked again against the current balance
        // before any request.
        num = itemPrice * buyItemAmount;
        switch (priceType)
        {
            case "Ruby":
                if (num > GlobalService.Instance.Goods.GetAllRuby())
                {
                    GlobalBtnManager.Instance.PopupRubyNeedMore(true);
                    return;
                }
                OcDebug.LogInfomation(string.Format("Buy {0} {1}s in Ruby", buyItemAmount, itemProductId));
                RequestPurchaseByRuby();
                break;
            default:
                if (num <= GlobalService.Instance.Goods.GetChipAmount())
                {
                    OcDebug.LogInfomation(string.Format("Buy {0} {1}s in Chip(or Coin)", buyItemAmount, itemProductId));
                    RequestPurchaseItemByChip();
                }
                break;
        }
        // The response callbacks below clear this loading state.
        SceneManager.Instance.SetSallyLoading(true, false);
    }

    /// <summary>
    /// On a failed ruby consumption only the loading state is cleared; otherwise user data is
    /// reloaded from the response, currency numbers refreshed, coins and chips synced in game mode,
    /// a success popup shown and the shop counts reset.
    /// </summary>
    private void RequestPurchaseByRuby()
    {
        DORTERIOPurchaseByRuby.Request(itemProductId, buyItemAmount, delegate (ResPurchaseByRuby res)
        {
            if (res.dozerResult.ProcessConsumeRubyFail())
            {
                SceneManager.Instance.SetSallyLoading(false, false);
            }
            else
            {
                UserDataManager.LoadDataWithCMD(res);
                GlobalBtnManager.Instance.ResetNum();
                if (AppEnvironment.Instance.IsGameMode())
                {
                    GPBaseMain.Instance.SyncCoinAndChip();
                }
                string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ItemBuySuccess);
                PopUpManager.SetPopUpOn(localizationText, null);
                ResetAllItemCount();
                SceneManager.Instance.SetSallyLoading(false, false);
            }
        });
    }

    /// <summary>
    /// Sends a one-product list with the chosen amount. Loading is cleared before the result is
    /// inspected; an insufficient balance shows the chip popup, any other error a network error
    /// popup.
    /// </summary>
    private void RequestPurchaseItemByChip()
    {
        List<Product> list = new List<Product>();
        Product item = new Product
        {
            productId = itemProductId,
            amount = buyItemAmount
        };
        list.Add(item);
        DORTERIOPurchaseByGameMoney.Request(list, delegate (ResPurchaseByGameMoney res)
        {
            SceneManager.Instance.SetSallyLoading(false, false);
            if (res.dozerResult.IsError())
            {
                if (res.dozerResult.IsInsufficientGameMoney())
                {
                    GlobalBtnManager.Instance.PopupChipNeedMore();
                }
                else
                {
                    PopUpManager.ShowNetworkErrorPopup((PopUp_Text_OK.EventFunction)null, ServerStatus.Domain.NetworkProcessFailError);
                }
            }
            else
            {
                UserDataManager.LoadDataWithCMD(res);
                GlobalBtnManager.Instance.ResetNum();
                if (AppEnvironment.Instance.IsGameMode())
                {
                    GPBaseMain.Instance.SyncCoinAndChip();
                }
                string localizationText = MessageStr.GetLocalizationText(MessageStr.LocalizationId.ItemBuySuccess);
                PopUpManager.SetPopUpOn(localizationText, null);
                ResetAllItemCount();
            }
        });
    }
}
