/*
 * Spins a slot machine for a game and slot type; the reply carries a key, the result type, items,
 * a prize id and item key, two spin prices, the jackpot winner and amount, and sally gift drops.
 */
using System.Collections.Generic;

public class ReqSlotMachineRun : ReqBase
{
	public SlotMachineType slotType;

	public int gameId;
}

public class ResSlotMachineRun : ResBase
{
	/// <summary>
	/// A long, the same type as the key sent by the slot machine reward and secondary run requests.
	/// </summary>
	public long key;

	public SlotMachineType slotType;

	public SlotMachineResultType resultType;

	public List<ItemData> itemList;

	public int prizeId;

	public long itemKey;

	public int spinRubyPrice;

	public int orgSpinRubyPrice;

	public DORTERIOJackpotWinnger jackpotWinner;

	public long jackpotAmount;

	public List<ItemData> sallyGiftDropList;
}

public class DORTERIOSlotMachineRun : DORTERIOBase
{
	private const string apiUrl = "/api/slotmachine/v2/run";

	/// <summary>
	/// The enum game id is cast to int, so the numeric values of SolreVel.GameID are sent as is.
	/// </summary>
	public static void Request(SolreVel.GameID gameId, SlotMachineType slotType, HttpCommand<ResSlotMachineRun>.CompleteHandler callback)
	{
		ReqSlotMachineRun packet = new ReqSlotMachineRun
		{
			gameId = (int)gameId,
			slotType = slotType
		};
		HttpCommand<ResSlotMachineRun>.MakeCommand(packet, DORTERIOSlotMachineRun.apiUrl, callback);
	}
}
