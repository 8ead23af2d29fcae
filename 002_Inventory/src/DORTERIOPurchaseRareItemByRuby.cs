/*
 * Buys a rare item with rubies, identified by product id and item key; the reply returns
 * rubyAmount and two letter lists.
 */
using System.Collections.Generic;

public class ReqPurchaseRareItemByRuby : ReqBase
{
	public string productId;

	public long itemKey;

	public int gameId;
}

public class ResPurchaseRareItemByRuby : ResBase
{
	public int rubyAmount;

	public List<JackpotLetter> letterShower;

	public List<BrownStageJackpotLetterInfo> brownLetterList;
}

public class DORTERIOPurchaseRareItemByRuby : DORTERIOBase
{
	protected const string apiUrl = "/api/rareItem/buy";

	public static void Request(string productId, long itemKey, HttpCommand<ResPurchaseRareItemByRuby>.CompleteHandler callback)
	{
		ReqPurchaseRareItemByRuby packet = new ReqPurchaseRareItemByRuby
		{
			productId = productId,
			itemKey = itemKey,
			gameId = (int)GlobalService.Instance.CurrentGameId
		};
		HttpCommand<ResPurchaseRareItemByRuby>.MakeCommand(packet, DORTERIOPurchaseRareItemByRuby.apiUrl, callback);
	}
}
