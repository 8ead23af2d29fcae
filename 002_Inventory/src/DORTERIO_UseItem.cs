/*
 * Uses an item by sending its itemId to the item use path. The reply returns the affected items as
 * a List<ItemData> in itemList.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReqUseItem  : ReqBase			{ public int itemId; }
public class ResUseItem  : ResBase			{ public List<ItemData> itemList; }

public class DORTERIOUseItem   : DORTERIOBase{
	private const string apiUrl = "/api/item/useItemV2";

	public static void Request(int itemId, HttpCommand<ResUseItem>.CompleteHandler callback)
	{
		// Only the item id is sent; no count or key goes with the request.
		var param = new ReqUseItem { itemId = itemId };
		HttpCommand<ResUseItem>.MakeCommand(param, apiUrl, callback);
	}
}
