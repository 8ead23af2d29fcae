/*
 * Opens a stage as a purchase: Request sends a product id to the stage open endpoint, and the
 * reply holds the opened item plus an item list. GetStageProductForGameId supplies that product id
 * for a game id.
 */
using System.Collections.Generic;

public class ReqPurchaseOpenGameItem : ReqBase
{
	public string productId;
}

public class ResPurchaseOpenGameItem : ResBase
{
	public ItemData openItem;

	public List<ItemData> itemList;
}

public class DORTERIOPurchaseOpenGameItem : DORTERIOBase
{
	private const string apiUrl = "/api/stage/open";

	public static void Request(string productId, HttpCommand<ResPurchaseOpenGameItem>.CompleteHandler callback)
	{
		ReqPurchaseOpenGameItem packet = new ReqPurchaseOpenGameItem
		{
			productId = productId
		};
		HttpCommand<ResPurchaseOpenGameItem>.MakeCommand(packet, DORTERIOPurchaseOpenGameItem.apiUrl, callback);
	}

	public static string GetStageProductForGameId(SolreVel.GameID gameId)
	{
		// Starts empty, so Brown and any game id without a case both return string.Empty rather
		// than a product id.
		string result = string.Empty;
		switch (gameId)
		{
		case SolreVel.GameID.Moon:
			result = "MOON_STAGE_OPEN";
			break;
		case SolreVel.GameID.Cony:
			result = "CONY_STAGE_OPEN";
			break;
		case SolreVel.GameID.James:
			result = "JAMES_STAGE_OPEN";
			break;
		case SolreVel.GameID.Jessica:
			result = "JESSICA_STAGE_OPEN";
			break;
		case SolreVel.GameID.Leonard:
			result = "LEONARD_STAGE_OPEN";
			break;
		case SolreVel.GameID.Brown:
			result = string.Empty;
			break;
		}
		return result;
	}
}
