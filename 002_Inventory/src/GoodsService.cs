/*
 * Keeps the player's currency and item counts in memory as a list of EncryptItemData entries keyed
 * by item id. Coins, chips and the two ruby kinds have fixed ids, and gotcha tickets use their own
 * id as the key. Every typed helper ends in SetItemAmount or GetItemAmount, which search the list
 * linearly. SetItemList replaces everything from a server list, AddItemList merges into it, and
 * unknown ids read as 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodsService
{
    private const int FreeRubyId = 10000;
    private const int PaidRubyId = 10001;
    private const int ChipId = 10002;
    private const int CoinId = 10003;

    private List<EncryptItemData> goodsList = new List<EncryptItemData>();

    public GoodsService()
    {
    }

    public void Clear()
    {        
        goodsList.Clear();
    }
    
    /// <summary>
    /// Reads the total, adds the amount and writes it back; a negative amount lowers the total, and
    /// nothing keeps the result at or above 0.
    /// </summary>
    public void AddCoinAmount(int amount)
    {
        int now = GetCoinAmount();
        SetCoinAmount(now + amount);
    }
    public void SetCoinAmount(int amount)
    {
        SetItemAmount(CoinId, amount);
    }
    /// <returns> if has not, returns 0 </returns>
    public int GetCoinAmount()
    {
        return GetItemAmount(CoinId);
    }

    #region chip
    /// <summary>
    /// Returns the amount read back after the write, so callers get the new total.
    /// </summary>
    public int AddChipAmount(int amount)
    {
        int now = GetChipAmount();
        SetChipAmount(now + amount);

        return GetChipAmount();
    }
    /// <returns> if has not, returns 0 </returns>
    public int GetChipAmount()
    {
        return GetItemAmount(ChipId);
    }
    public void SetChipAmount(int amount)
    {
        SetItemAmount(ChipId, amount);
    }
    #endregion
    #region gotcha ticket

    public int AddGotchaTicketAmount(int ticketID, int amount)
    {
        SetGotchaTicketAmount(ticketID, GetGotchaTicketAmount(ticketID) + amount);
        return GetGotchaTicketAmount(ticketID);
    }

    public int GetGotchaTicketAmount(int ticketID)
    {
        return GetItemAmount(ticketID);
    }

    public void SetGotchaTicketAmount(int ticketID, int amount)
    {
        SetItemAmount(ticketID, amount);
    }

    #endregion

    #region ruby
    /// <summary>
    /// Applies only the free and paid ruby entries from the list and ignores other items; a ruby
    /// kind missing from the list keeps its old amount.
    /// </summary>
    public void SetRuby(List<ItemData> itemList)
    {
        if(GameUtility.IsNull(itemList)) return;
        
        foreach (var item in itemList) {
            if(item.itemId.Equals(FreeRubyId) || item.itemId.Equals(PaidRubyId))
                SetItemAmount(item);
        }
    }
    public void SetFreeRuby(int amount)
    {
        SetItemAmount(FreeRubyId, amount);
    }
    public void SetPaidRuby(int amount)
    {
        SetItemAmount(PaidRubyId, amount);
    }
    public int GetAllRuby() {

        return GetItemAmount(FreeRubyId) + GetItemAmount(PaidRubyId);
    }
    public void AddPaidRuby(int amount)
    {
        int now = GetItemAmount(PaidRubyId);        
        SetPaidRuby(now + amount);
    }
    public void AddFreeRuby(int amount)
    {
        int now = GetItemAmount(FreeRubyId);        
        SetFreeRuby(now + amount);
    }

    /// <summary>
    /// The amount is taken from whichever kind is larger, with ties going to free, floored at 0.
    /// The other kind is left unchanged. For example, paid 5 and free 3 minus 4 gives paid 1 and
    /// free 3.
    /// </summary>
    public void SubtractRuby(int amount)
    {
        // Both amounts are read through GlobalService.Instance.Goods, while the writes below go to
        // this object.
        int paidRuby = GlobalService.Instance.Goods.GetItemAmount(PaidRubyId);
        int freeRuby = GlobalService.Instance.Goods.GetItemAmount(FreeRubyId);

        if (paidRuby > freeRuby)
        {
            SetPaidRuby(Mathf.Max(paidRuby - amount, 0));
        }
        else
        {
            SetFreeRuby(Mathf.Max(freeRuby - amount, 0));
        }
    }
    #endregion

    public void SetItemAmount(ItemData refItem)
    {
        if (GameUtility.IsNull(refItem))
        {
            return;
        }

        SetItemAmount(refItem.itemId, refItem.GetAmount());
    }

    /// <summary>
    /// Updates the first entry with this id or appends a new one, so this path never creates a
    /// second entry for an id.
    /// </summary>
    public void SetItemAmount(int itemId, int amount)
    {
        if (goodsList == null)
        {
            return;
        }
        foreach (var item in goodsList)
        {

            if (item.ItemId == itemId)
            {
                item.Amount = amount;
                return;
            }
        }
        goodsList.Add(new EncryptItemData(itemId, amount));
    }

    /// <summary>
    /// Adds onto an existing entry's amount instead of replacing it; a new id gets an entry built
    /// from the ItemData itself.
    /// </summary>
    public void AddItem(ItemData item)
    {
        if (item == null)
        {
            return;
        }

        foreach (var i in goodsList)
        {
            if (i.ItemId == item.itemId)
            {
                i.Amount += item.GetAmount();
                return;
            }
        }
        goodsList.Add(new EncryptItemData(item));
    }

    /// <summary>
    /// Subtracts only from an entry whose amount covers the request; otherwise nothing changes and
    /// no error is reported. Example: holding 3 and subtracting 5 leaves 3.
    /// </summary>
    public void SubTractItem(ItemData item)
    {
        if (item == null)
        {
            return;
        }

        foreach (var i in goodsList)
        {
            if (i.ItemId == item.itemId && i.Amount >= item.GetAmount())
            {
                i.Amount -= item.GetAmount();
                break;
            }
        }
    }

    /// <summary>
    /// An id of 0 from the table returns an amount of 0 without searching the list.
    /// </summary>
    public int GetItemAmountByPosIndex(SolreVel.ItemType itemType)
    {
        int itemId = GetItemIdByPosIndex(itemType);
        if (itemId == 0)
            return 0;

        return GetItemAmount(itemId);
    }

    public int GetItemIdByPosIndex(SolreVel.ItemType itemType)
    {
        // Reads the PaidItemId column of the ItemFunction table in the data map, indexed by the
        // item type's integer value.
        return DontDestroy_Set.GetDataMap().GetIntData("ItemFunction", "PaidItemId", (int)itemType);
    }

    public int GetItemAmount(int itemId)
    {
        if (goodsList != null)
        {
            foreach (var i in goodsList)
            {
                if (i.ItemId == itemId)
                {
                    return i.Amount;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Adds the amount of the entry with id 10025 to the coin total once. Example: coin at 50 and
    /// that entry at 20 leave coin at 70 and the entry unchanged.
    /// </summary>
    private void SyncPaidAndFreeCoin()
    {
        foreach (var i in goodsList)
        {
            if (i.ItemId == 10025)
            {
                AddCoinAmount(i.Amount);
                break;
            }
        }
    }

    public void SetItemList(List<ItemData> itemList)
    {
        if (itemList == null)
        {
            return;
        }
        goodsList.Clear();
        foreach (var item in itemList)
        {
            goodsList.Add(new EncryptItemData(item));
        }
        // Runs only after a full replacement; AddItemList does not call it.
        SyncPaidAndFreeCoin();
    }
    
    public void AddItemList(List<ItemData> itemList)
    {
        if (itemList == null)
        {
            return;
        }
        foreach (var item in itemList)
        {
            AddItem(item);
        }
    }
}
