/*
 * ItemData is a plain item record with id, amount, key, level and slot details; EncryptItemData
 * copies an item's id, key and amount and keeps the amount in an EncryptInt.
 */
using UnityEngine;

public class ItemData
{
    public int itemId;
	public int amount;

    /// <summary>
    /// -1 marks an item without a key; both constructors leave it at -1.
    /// </summary>
    public long itemKey = -1;

    public int level;//アイテムレベル（代表して一つだけレベル判定）

    public bool wearItem;//アイテム装備したか（代表して一つだけ装備判定）

    public int slotId;//倉庫枠ID

    public ItemData(int itemId, int amount)
    {
        this.itemId = itemId;
        this.amount = amount;
    }

    public ItemData()
    {
        itemId = 0;
        amount = 0;
    }

	public void SetAmount(int value)
	{
		amount = value;
	}

	public void AddAmount(int value)
	{
		// No bounds check; in C#'s default unchecked context, int addition wraps on overflow.
		amount += value;
	}

	public int GetAmount()
	{
		return amount;
	}

    public ItemData Clone()
    {
        return new ItemData() { itemKey = itemKey, itemId = itemId, amount = amount, level = level, wearItem = wearItem,slotId = slotId };
    }
}

public class EncryptItemData
{
	private int itemId;
	private long itemKey = -1;
	private EncryptInt itemAmount = new EncryptInt();

	public EncryptItemData(ItemData date)
	{
		// Copies only the key, id and amount; level, wearItem and slotId are not carried over.
		itemKey = date.itemKey;
		itemId = date.itemId;
		itemAmount.Value = date.amount;
	}

	public EncryptItemData(int id, int amount)
	{
		itemKey = -1;
		itemId = id;
		Amount = amount;
	}

    public long ItemKey
    {
        get
        {
            return itemKey;
        }
    }

	public int ItemId
	{
		get
		{
			return itemId;
		}
	}

	public int Amount
	{
		get
		{
			return itemAmount.Value;
		}
		set
		{
			itemAmount.Value = value;
		}
	}
}
