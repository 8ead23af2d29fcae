/*
 * Fetches a reserved item: Request copies the itemKey, itemId and amount into the request and
 * posts it to the reserved-item endpoint. The callback receives the returned ItemData.
 */
using UnityEngine;

public class ReqGetReservedItem: ReqBase
{
	public int amount;
	public long itemKey;
	public int itemId;
}

public class ResGetReservedItem: ResBase
{
	public ItemData item;
}


public class DORTERIOGetReservedItem: DORTERIOBase
{
	private const string apiUrl = "/api/item/getReservedItem";

	public static void Request(long itemKey, int itemId, int amount, HttpCommand<ResGetReservedItem>.CompleteHandler callback) 
	{
		var req = new ReqGetReservedItem();
		req.amount = amount;
		req.itemKey = itemKey;
		req.itemId = itemId;
		HttpCommand<ResGetReservedItem>.MakeCommand(req, apiUrl, callback);
	}
}
