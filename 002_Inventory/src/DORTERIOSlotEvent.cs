/// <summary>
/// Claims a slot event reward: Request copies the key, game id, item id and amount into the packet
/// unchanged, and the reply returns one reward item.
/// </summary>
public class ReqSlotEvent : ReqBase
{
	public long key;

	public int gameId;

	public int amount;

	public int itemId;
}

public class ResSlotEvent : ResBase
{
	public ItemData rewardItem;
}

public class DORTERIOSlotEvent : DORTERIOBase
{
	private const string apiUrl = "/api/reward/slotEvent";

	public static void Request(long key, int gameId, int itemId, int amount, HttpCommand<ResSlotEvent>.CompleteHandler callback)
	{
		ReqSlotEvent packet = new ReqSlotEvent
		{
			key = key,
			gameId = gameId,
			amount = amount,
			itemId = itemId
		};
		HttpCommand<ResSlotEvent>.MakeCommand(packet, DORTERIOSlotEvent.apiUrl, callback);
	}
}
