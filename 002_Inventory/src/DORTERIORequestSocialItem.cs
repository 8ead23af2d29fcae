/// <summary>
/// Asks another member for a social item: Request packs the item id, sender and receiver and posts
/// them, and the reply has no fields beyond ResBase.
/// </summary>
public class ReqRequestScialItem : ReqBase
{
	public int itemId;

	public long sender;

	public long receiver;
}

public class ResRequestScialItem : ResBase
{
}

public class DORTERIORequestScialItem : DORTERIOBase
{
	private const string apiUrl = "/api/item/requestSocialItem";

	public static void Request(int itemId, long sender, long receiver, HttpCommand<ResRequestScialItem>.CompleteHandler callback)
	{
		ReqRequestScialItem packet = new ReqRequestScialItem
		{
			itemId = itemId,
			sender = sender,
			receiver = receiver
		};
		HttpCommand<ResRequestScialItem>.MakeCommand(packet, DORTERIORequestScialItem.apiUrl, callback);
	}
}
