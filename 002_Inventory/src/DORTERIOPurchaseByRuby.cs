/*
 * Buys a product by number and amount with rubies; Request copies both values into the packet
 * unchanged, and the reply with rubyCnt and an itemList goes to the callback.
 */
using System.Collections.Generic;

public class ReqPurchaseByRuby : ReqBase
{
	public string productNo;

	public int amount;
}

public class ResPurchaseByRuby : ResBase
{
	public int rubyCnt;

	public List<ItemData> itemList;
}

public class DORTERIOPurchaseByRuby : DORTERIOBase
{
	private const string apiUrl = "/purchaseByRuby";

	public static void Request(string productNo, int amount, HttpCommand<ResPurchaseByRuby>.CompleteHandler callback)
	{
		ReqPurchaseByRuby packet = new ReqPurchaseByRuby
		{
			productNo = productNo,
			amount = amount
		};
		HttpCommand<ResPurchaseByRuby>.MakeCommand(packet, DORTERIOPurchaseByRuby.apiUrl, callback);
	}
}
