/*
 * Data shapes for a ruby purchase: product, amount and item go out; items and the ruby count come
 * back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 루비 구매.
/// </summary>
public class ReqPaidRubyUpdate: ReqBase
{
    public string productNo;
    public int amount;
	public long itemKey;
	public int itemId;
}

public class ResPaidRubyUpdate : ResBase
{
	public List<ItemData> itemList;
	public int rubyCnt;
}
