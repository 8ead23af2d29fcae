/*
 * Sells a stamp product by sending its productId and amount to the stamp sell path. The reply type
 * ResStampSell adds one resultItem to the common response fields.
 */
using UnityEngine;

public class ReqStampSell : ReqBase
{
	public string productId;
	public int amount;
}

public class ResStampSell : ResBase
{
	public ItemData resultItem;
}
public class DORTERIOStampSell : DORTERIOBase
{
	private const string apiUrl = "/api/stamp/stampSell";

	public static void Request(string productId, int amount, HttpCommand<ResStampSell>.CompleteHandler callback)
	{
		// Both values are passed through as given; nothing here checks for an empty productId or a
		// zero or negative amount.
		var param = new ReqStampSell { productId = productId, amount = amount };
		HttpCommand<ResStampSell>.MakeCommand(param, apiUrl, callback);
	}

}
