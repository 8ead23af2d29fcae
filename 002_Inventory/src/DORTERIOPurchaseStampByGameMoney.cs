/*
 * Buys stamps with game money. The list overload sends the given product list to the stamp
 * endpoint, and the single-product overload wraps one productId and amount in a new list and
 * forwards to it. The reply has no fields beyond ResBase.
 */
using System.Collections.Generic;

public class ReqPurchaseStampByGameMoney : ReqBase
{
	/// <summary>
	/// Uses its own nested Product type, which holds productId and amount. It is not the shared
	/// Product type used by DORTERIOPurchaseByGameMoney.
	/// </summary>
	public List<ReqPurchaseStampByGameMoney.Product> productList;

	public class Product
	{
		public string productId;

		public int amount;

		public Product(string productId, int amount)
		{
			this.productId = productId;
			this.amount = amount;
		}
	}
}

public class ResPurchaseStampByGameMoney : ResBase
{
}

public class DORTERIOPurchaseStampByGameMoney : DORTERIOBase
{
	private const string apiUrl = "/api/stamp/buy";

	public static void Request(List<ReqPurchaseStampByGameMoney.Product> singleProductList, HttpCommand<ResPurchaseStampByGameMoney>.CompleteHandler callback)
	{
		ReqPurchaseStampByGameMoney packet = new ReqPurchaseStampByGameMoney
		{
			productList = singleProductList
		};
		HttpCommand<ResPurchaseStampByGameMoney>.MakeCommand(packet, DORTERIOPurchaseStampByGameMoney.apiUrl, callback);
	}

	public static void Request(string productId, int amount, HttpCommand<ResPurchaseStampByGameMoney>.CompleteHandler callback)
	{
		// A new one-element list, so the packet sends a list whether one stamp or several are
		// bought.
		List<ReqPurchaseStampByGameMoney.Product> list = new List<ReqPurchaseStampByGameMoney.Product>();
		list.Add(new ReqPurchaseStampByGameMoney.Product(productId, amount));
		DORTERIOPurchaseStampByGameMoney.Request(list, callback);
	}
}
