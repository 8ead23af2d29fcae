/*
 * Runs a chip gacha for a game, free or not; the reply returns an item id, an amount and an item
 * list.
 */
using System.Collections.Generic;

public class ReqSpecialGacha : ReqBase
{
	public string productId;

	public int gameId;

	public bool freeChipGacha;
}

public class ResSpecialGacha : ResBase
{
	public int itemId;

	public int amount;

	public List<ItemData> itemList;
}

public class DORTERIOSpecialGachaRun : DORTERIOBase
{
	private const string apiUrl = "/api/chipGacha/runChipGacha";

	public static void Request(SolreVel.GameID gameId, bool free, HttpCommand<ResSpecialGacha>.CompleteHandler callback)
	{
		ReqSpecialGacha packet = new ReqSpecialGacha
		{
			productId = DORTERIOSpecialGachaRun.ProductId.CHIP_GACHA_GAME_MONEY.ToString(),
			gameId = (int)gameId,
			freeChipGacha = free
		};
		HttpCommand<ResSpecialGacha>.MakeCommand(packet, DORTERIOSpecialGachaRun.apiUrl, callback);
	}

	public enum ProductId
	{
		CHIP_GACHA_GAME_MONEY
	}
}
