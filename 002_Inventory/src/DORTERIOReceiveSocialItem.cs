/*
 * Claims a social item by posting the item id, message number, sender and receiver, all copied
 * from the arguments; the resulting item list is returned through the callback.
 */
using System.Collections.Generic;

public class ReqReceiveSocialItem : ReqBase
{
	/// <summary>
	/// A long here, while the accepted-request variant sends itemId as an int.
	/// </summary>
	public long itemId;

	public long msgNo;

	public long sender;

	public long receiver;
}

public class ResReceiveSocialItem : ResBase
{
	public List<ItemData> itemList;
}

public class DORTERIOReceiveSocialItem : DORTERIOBase
{
	private const string apiUrl = "/api/item/receiveSocialItem";

	public static void Request(long itemId, long msgNo, long sender, long receiver, HttpCommand<ResReceiveSocialItem>.CompleteHandler callback)
	{
		ReqReceiveSocialItem packet = new ReqReceiveSocialItem
		{
			itemId = itemId,
			msgNo = msgNo,
			sender = sender,
			receiver = receiver
		};
		HttpCommand<ResReceiveSocialItem>.MakeCommand(packet, DORTERIOReceiveSocialItem.apiUrl, callback);
	}
}
