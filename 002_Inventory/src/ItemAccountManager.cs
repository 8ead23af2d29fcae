/*
 * Drives the quantity stepper of a buy or sell popup. Plus and minus presses move a count around 1
 * to 99 with wraparound, then limit it by the balance in Buy mode or by a sell limit in Sell mode.
 * After each step the owner's plus, minus or sync callback fires so the owner can mirror the
 * count, and the count and total price labels are redrawn. Sale display depends on CheckSale,
 * which reads the price type, item type, game id and account type, so those must be set before
 * SetUILink and AdjustEventMode choose which labels to bind.
 */
using System.Collections;
using UnityEngine;

public class ItemAccountManager : MonoBehaviour
{
    public delegate void EventFunction();

    private enum ItemAccountMode
    {
        Buy,
        Sell
    }

    public enum AccountType
    {
        Item,
        Stamp
    }

    private string priceType = string.Empty;

    private const int itemMax = 99;

    private const int itemMin = 1;

    private ItemAccountMode itemAccountMode;

    /// <summary>
    /// Defaults to Stamp, for which CheckSale always reports no sale; callers set Item to allow
    /// sale display.
    /// </summary>
    private AccountType accountType = AccountType.Stamp;

    private int itemPrice;

    private int itemCount = 1;

    /// <summary>
    /// Starts at -1, the same value SetLabel takes as its default original total.
    /// </summary>
    private int originPrice = -1;

    /// <summary>
    /// Only Sell mode reads this, keeping the count strictly below it; Buy mode checks the balance
    /// instead.
    /// </summary>
    private int itemAccountLimit = 1;

    private SolreVel.ItemType itemType;

    private UILabel itemNumLabel;

    private UILabel itemPriceLabel;

    private UILabel itemPriceOriginLabel;

    private UISprite itemSprite;

    private UISprite spritePriceCancleBar;

    private GameObject buttonNormal;

    private GameObject buttonEvent;

    private SolreVel.GameID selectedGameId = SolreVel.GameID.Null;

    public string PriceType
    {
        get
        {
            return priceType;
        }
        set
        {
            priceType = value;
        }
    }

    public int ItemPrice
    {
        get
        {
            return itemPrice;
        }
        set
        {
            itemPrice = value;
        }
    }

    /// <summary>
    /// These are invoked without null checks, so a handler must be registered through the matching
    /// Set method before a press reaches them.
    /// </summary>
    private event EventFunction buttonPlusEvent;

    private event EventFunction buttonMinusEvent;

    private event EventFunction buttonSyncEvent;

    /// <summary>
    /// Buy mode ignores itemAccountLimit; PlusBuy and MinusBuy bound the count by what the player
    /// can afford.
    /// </summary>
    public void SetItemBuyMode()
    {
        itemAccountMode = ItemAccountMode.Buy;
        itemAccountLimit = 0;
        SetLabelSprite("coll_bt_text_buy");
    }

    public void SetAccountType(AccountType accountType)
    {
        this.accountType = accountType;
    }

    public void SetItemType(SolreVel.ItemType itemType)
    {
        this.itemType = itemType;
    }

    public void SetGameId(SolreVel.GameID gameId)
    {
        selectedGameId = gameId;
    }

    /// <summary>
    /// A sale is only looked up for the "Ruby" and "Chip" price types; any other type, and every
    /// Stamp account, yields false.
    /// </summary>
    private bool CheckSale()
    {
        bool result = false;
        if ("Ruby" == priceType)
        {
            result = GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, PayType.RUBY, selectedGameId);
        }
        else if ("Chip" == priceType)
        {
            result = GlobalService.Instance.SaleBonusMgr.IsItemSale(itemType, PayType.GAME_MONEY, selectedGameId);
        }
        if (accountType == AccountType.Stamp)
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// On sale, BuyBtn is hidden and the event variant shown, and the count, price, original price,
    /// icon and strike bar references are rebound to that variant so later SetLabel calls write
    /// there. Ruby uses the small variant, anything else the big one. Either way the labels are
    /// refreshed with the current count.
    /// </summary>
    public void AdjustEventMode()
    {
        bool flag = CheckSale();
        if (flag)
        {
            buttonNormal = GameUtility.FindRecursively(base.transform, "BuyBtn", false);
            if (IsSmallButtonUse())
            {
                buttonEvent = GameUtility.FindRecursively(base.transform, "BuyBtn_Event_Small", false);
            }
            else
            {
                buttonEvent = GameUtility.FindRecursively(base.transform, "BuyBtn_Event_Big", false);
            }
            itemNumLabel = GameUtility.FindRecursively<UILabel>(base.transform, "Num", false);
            itemPriceOriginLabel = GameUtility.FindRecursively<UILabel>(buttonEvent, "label_Money_NotSale", false);
            itemPriceLabel = GameUtility.FindRecursively<UILabel>(buttonEvent, "label_Money_Sale", false);
            itemSprite = GameUtility.FindRecursively<UISprite>(buttonEvent, "item_ico", false);
            spritePriceCancleBar = GameUtility.FindRecursively<UISprite>(buttonEvent, "Sprite (item_buy_popup_bar)", false);
            buttonNormal.SetActive(false);
            buttonEvent.SetActive(true);
        }
        int num = itemPrice * itemCount;
        int num2 = originPrice * itemCount;
        SetLabel(itemCount, num, num2);
    }

    private bool IsSmallButtonUse()
    {
        if ("Ruby" == priceType)
        {
            return true;
        }
        if ("Chip" == priceType)
        {
            return false;
        }
        return false;
    }

    private void SetLabelSprite(string str)
    {
        Transform transform = base.transform.FindChild("MoveSet/BuyBtn/eng_request");
        if (!(transform == null))
        {
            UISprite component = transform.GetComponent<UISprite>();
            component.spriteName = str;
            component.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Counts then run from 1 to sellItemMaxAmount - 1, as PlusSell and MinusSell keep itemCount
    /// strictly below the limit.
    /// </summary>
    public void SetStampSellMode(int sellItemMaxAmount)
    {
        itemAccountMode = ItemAccountMode.Sell;
        itemAccountLimit = sellItemMaxAmount;
        SetLabelSprite("coll_bt_text_sell");
    }

    public int GetBuyItemCount()
    {
        return itemCount;
    }

    /// <summary>
    /// Adds and wraps once into 1..99: 99 + 1 gives 100, which becomes 1, and 1 - 1 gives 0, which
    /// becomes 99. Only one wrap is applied. ItemBuyManager uses it too, so its mirrored amount
    /// wraps identically.
    /// </summary>
    public static void AddItemCount(ref int targetItem, int addValue)
    {
        int num = targetItem + addValue;
        if (num > itemMax)
        {
            num -= itemMax;
        }
        else if (num < itemMin)
        {
            num += itemMax;
        }
        targetItem = num;
    }

    /// <summary>
    /// Each call adds another handler through Delegate.Combine, so registering the same callback
    /// twice runs it twice.
    /// </summary>
    public void SetSyncEventFunction(EventFunction ef)
    {
        this.buttonSyncEvent = (EventFunction)System.Delegate.Combine(this.buttonSyncEvent, new EventFunction(ef.Invoke));
    }

    public void SetPlusEventFunctoion(EventFunction ef)
    {
        this.buttonPlusEvent = (EventFunction)System.Delegate.Combine(this.buttonPlusEvent, new EventFunction(ef.Invoke));
    }

    public void SetMinusEventFunctoion(EventFunction ef)
    {
        this.buttonMinusEvent = (EventFunction)System.Delegate.Combine(this.buttonMinusEvent, new EventFunction(ef.Invoke));
    }

    public void ClickPlusBtn()
    {
        if ((bool)SingletonMonoBehaviour<AudioController>.Instance)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
        }
        switch (itemAccountMode)
        {
            case ItemAccountMode.Buy:
                PlusBuy();
                break;
            default:
                PlusSell();
                break;
        }
    }

    /// <summary>
    /// Example with a limit of 5: from 4, plus gives 5, which is not below the limit, so the count
    /// restarts at 1 and the sync callback reports it instead of the plus callback.
    /// </summary>
    private void PlusSell()
    {
        AddItemCount(ref itemCount, 1);
        if (itemAccountLimit > itemCount)
        {
            this.buttonPlusEvent();
        }
        else
        {
            itemCount = 1;
            this.buttonSyncEvent();
        }
        int num = itemPrice * itemCount;
        int num2 = originPrice * itemCount;
        SetLabel(itemCount, num, num2);
    }

    /// <summary>
    /// If the new total cannot be paid, the count drops back to 1 and sync fires. Example: price
    /// 60, balance 250, count 4: plus gives 5, 300 exceeds 250, so the count becomes 1. Totals are
    /// recomputed after the possible reset.
    /// </summary>
    private void PlusBuy()
    {
        AddItemCount(ref itemCount, 1);
        int num = itemPrice * itemCount;
        int num2 = originPrice * itemCount;
        if (CheckBuy(num))
        {
            this.buttonPlusEvent();
        }
        else
        {
            itemCount = 1;
            this.buttonSyncEvent();
        }
        num = itemPrice * itemCount;
        num2 = originPrice * itemCount;
        SetLabel(itemCount, num, num2);
    }

    public void ClickMinusBtn()
    {
        if ((bool)SingletonMonoBehaviour<AudioController>.Instance)
        {
            SoundDefine.Play(SoundDefine.SoundId.UI_BT_Normal, 1f);
        }
        switch (itemAccountMode)
        {
            case ItemAccountMode.Buy:
                MinusBuy();
                break;
            default:
                MinusSell();
                break;
        }
    }

    /// <summary>
    /// Minus from 1 wraps to 99; if that total is unaffordable the count becomes the largest
    /// affordable amount. Example: price 60, balance 250: 99 * 60 fails, so the count becomes 250 /
    /// 60 = 4 and sync reports it. A balance below one price gives 0.
    /// </summary>
    private void MinusBuy()
    {
        AddItemCount(ref itemCount, -1);
        int num = itemPrice * itemCount;
        int num2 = originPrice * itemCount;
        if (CheckBuy(num))
        {
            this.buttonMinusEvent();
        }
        else
        {
            itemCount = CheckBuyPossibleAmount(itemPrice);
            this.buttonSyncEvent();
        }
        num = itemPrice * itemCount;
        num2 = originPrice * itemCount;
        SetLabel(itemCount, num, num2);
    }

    /// <summary>
    /// From 1 the wrap gives 99, which is not below any limit of 99 or less, so the count goes to
    /// limit - 1, e.g. 4 for a limit of 5.
    /// </summary>
    private void MinusSell()
    {
        AddItemCount(ref itemCount, -1);
        if (itemAccountLimit > itemCount && itemCount > 0)
        {
            this.buttonMinusEvent();
        }
        else
        {
            itemCount = itemAccountLimit - 1;
            this.buttonSyncEvent();
        }
        int num = itemPrice * itemCount;
        int num2 = originPrice * itemCount;
        SetLabel(itemCount, num, num2);
    }

    /// <summary>
    /// Integer division floors the result, e.g. 250 chips at a price of 60 gives 4. Any price type
    /// other than "Ruby" is paid from chips; itemPrice is the divisor, so it must be nonzero.
    /// </summary>
    private int CheckBuyPossibleAmount(int itemPrice)
    {
        int result = 0;
        int num;
        switch (priceType)
        {
            case "Ruby":
                num = GlobalService.Instance.Goods.GetAllRuby();
                break;
            default:
                num = GlobalService.Instance.Goods.GetChipAmount();
                break;
        }
        result = num / itemPrice;
        return result;
    }

    private bool CheckBuy(int totalPrice)
    {
        bool result = true;
        switch (priceType)
        {
            case "Ruby":
                if (totalPrice > GlobalService.Instance.Goods.GetAllRuby())
                {
                    result = false;
                }
                break;
            default:
                if (totalPrice > GlobalService.Instance.Goods.GetChipAmount())
                {
                    result = false;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Stopping first keeps a repeated press from running two repeat loops at once.
    /// </summary>
    public void OnPressPlusBtn()
    {
        StopCoroutine("OnPressPlusBtnCoroutine");
        StartCoroutine("OnPressPlusBtnCoroutine");
    }

    public void OnReleasePlusBtn()
    {
        StopCoroutine("OnPressPlusBtnCoroutine");
    }

    /// <summary>
    /// Steps once immediately, then again every 0.15 seconds for as long as input stays pressed;
    /// OnReleasePlusBtn ends it early.
    /// </summary>
    private IEnumerator OnPressPlusBtnCoroutine()
    {
        do
        {
            ClickPlusBtn();
            yield return new WaitForSeconds(0.15f);
        }
        while (GameUtility.IsPressedOnInput());
    }

    public void OnPressMinusBtn()
    {
        StopCoroutine("OnPressMinusBtnCoroutine");
        StartCoroutine("OnPressMinusBtnCoroutine");
    }

    public void OnReleaseMinusBtn()
    {
        StopCoroutine("OnPressMinusBtnCoroutine");
    }

    private IEnumerator OnPressMinusBtnCoroutine()
    {
        do
        {
            ClickMinusBtn();
            yield return new WaitForSeconds(0.15f);
        }
        while (GameUtility.IsPressedOnInput());
    }

    public void SetPrice(int price, string type, bool setLabel = true)
    {
        itemPrice = price;
        priceType = type;
        if (setLabel)
        {
            SetLabel(1, price, -1);
        }
    }

    public void SetOriginPrice(int originPrice, bool setLabel = true)
    {
        this.originPrice = originPrice;
        if (setLabel)
        {
            SetLabel(1, itemPrice, originPrice);
        }
    }

    /// <summary>
    /// Labels are only written once itemNumLabel is bound by SetUILink or AdjustEventMode. On sale
    /// the original total is written; otherwise the currency icon is shifted according to
    /// totalPrice. A missing original label or icon returns early, which also skips the strike bar
    /// sizing at the end.
    /// </summary>
    private void SetLabel(int num, int totalPrice, int totalOriginPrice = -1)
    {
        if (itemNumLabel != null)
        {
            itemNumLabel.text = num.ToString();
            itemPriceLabel.text = totalPrice.ToString();
            itemPriceLabel.shrinkToFit = false;
            itemPriceLabel.transform.localScale = new Vector3(32f, 32f, 1f);
            itemPriceLabel.lineWidth = 300;
            bool flag = CheckSale();
            if (flag)
            {
                if (null == itemPriceOriginLabel)
                {
                    return;
                }
                itemPriceOriginLabel.text = totalOriginPrice.ToString();
                itemPriceOriginLabel.shrinkToFit = false;
                itemPriceOriginLabel.transform.localScale = new Vector3(32f, 32f, 1f);
                itemPriceOriginLabel.lineWidth = 300;
            }
            else
            {
                if (itemSprite == null)
                {
                    return;
                }
                ObjectRepositionManager.SetPositionXForLogNumLabel(itemSprite.gameObject, -30f, -7f, totalPrice);
            }
        }
        GameUtility.AdjustCancleBarSize(spritePriceCancleBar, totalOriginPrice, 28, 16);
    }

    /// <summary>
    /// The plain BuyBtn labels are bound only when no sale applies, because AdjustEventMode binds
    /// the event variant otherwise. Resets the count to 1 and shows 1 as the total until a later
    /// SetPrice call redraws it.
    /// </summary>
    public void SetUILink()
    {
        itemCount = 1;
        bool flag = CheckSale();
        if (!flag)
        {
            Transform transform = base.transform.FindChild("MoveSet/U_Num/Num");
            if (null != transform)
            {
                itemNumLabel = transform.GetComponent<UILabel>();
            }
            transform = base.transform.FindChild("MoveSet/BuyBtn/label_Money");
            if (null != transform)
            {
                itemPriceLabel = transform.GetComponent<UILabel>();
            }
            transform = base.transform.FindChild("MoveSet/BuyBtn/item_ico");
            if (null != transform)
            {
                itemSprite = transform.GetComponent<UISprite>();
            }
        }
        SetLabel(1, 1, -1);
    }
}
