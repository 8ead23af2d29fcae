/*
 * Buys a list of products with game money; the reply's itemList reaches the caller through the
 * completion callback given to Request, which puts the list into the packet as passed.
 */
using System.Collections.Generic;

public class ReqPurchaseByGameMoney : ReqBase
{
	public List<Product> productList;
}

public class ResPurchaseByGameMoney : ResBase
{
	public List<ItemData> itemList;
}

public class DORTERIOPurchaseByGameMoney : DORTERIOBase
{
	private const string apiUrl = "/api/item/purchaseByGameMoney";

	public static void Request(List<Product> productList, HttpCommand<ResPurchaseByGameMoney>.CompleteHandler callback)
	{
		ReqPurchaseByGameMoney packet = new ReqPurchaseByGameMoney
		{
			productList = productList
		};
		HttpCommand<ResPurchaseByGameMoney>.MakeCommand(packet, DORTERIOPurchaseByGameMoney.apiUrl, callback);
	}
}
