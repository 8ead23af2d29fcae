/*
 * Accepts an item attached to a message: Request sends the message number, sender and message
 * type, and the reply returns the item list plus the received item id and amount.
 */
using System.Collections.Generic;

public class ReqReceiveItemMessage : ReqBase
{
	public long msgNo;

	public long senderId;

	public long receiverId;

	public string msgType;
}

public class ResReceiveItemMessage : ResBase
{
	public List<ItemData> itemList;

	public int itemId;

	public int amount;
}

public class DORTERIOReceiveItemMessage : DORTERIOBase
{
	private const string apiUrl = "/api/item/receiveItemMessage";

	public static void Request(long msgNo, long sender, string msgType, HttpCommand<ResReceiveItemMessage>.CompleteHandler callback)
	{
		ReqReceiveItemMessage packet = new ReqReceiveItemMessage
		{
			msgNo = msgNo,
			senderId = sender,
			receiverId = GlobalService.Instance.Player.MemberNo,
			msgType = msgType
		};
		HttpCommand<ResReceiveItemMessage>.MakeCommand(packet, DORTERIOReceiveItemMessage.apiUrl, callback);
	}
}
