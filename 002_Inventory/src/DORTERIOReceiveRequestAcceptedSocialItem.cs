/*
 * Claims a social item tied to an accepted request by posting the item id, message number and both
 * member numbers; the updated item list comes back through the callback.
 */
using System.Collections.Generic;

public class ReqReceiveRequestAcceptedSocialItem : ReqBase
{
	/// <summary>
	/// An int here, whereas the plain social item receive request carries itemId as a long.
	/// </summary>
	public int itemId;

	public long msgNo;

	public long sender;

	public long receiver;
}

public class ResReceiveRequestAcceptedSocialItem : ResBase
{
	public List<ItemData> itemList;
}

public class DORTERIOReceiveRequestAcceptedSocialItem : DORTERIOBase
{
	private const string apiUrl = "/api/item/receiveRequestAcceptedSocialItem";

	/// <summary>
	/// sender and receiver are sent exactly as given. Nothing here fills in the local player,
	/// unlike DORTERIOReceiveItemMessage.
	/// </summary>
	public static void Request(int itemId, long msgNo, long sender, long receiver, HttpCommand<ResReceiveRequestAcceptedSocialItem>.CompleteHandler callback)
	{
		ReqReceiveRequestAcceptedSocialItem packet = new ReqReceiveRequestAcceptedSocialItem
		{
			itemId = itemId,
			msgNo = msgNo,
			sender = sender,
			receiver = receiver
		};
		HttpCommand<ResReceiveRequestAcceptedSocialItem>.MakeCommand(packet, DORTERIOReceiveRequestAcceptedSocialItem.apiUrl, callback);
	}
}
