using System.Collections.Generic;

public class ReqSendSocialItem : ReqBase
{
	public int itemId;

	public long sender;

	public long receiver;

	public int socialType;
}

public class ResSendSocialItem : ResBase
{
	public List<ItemData> itemList;
}

public class DORTERIOSendSocialItem : DORTERIOBase
{
	private const string apiUrl = "/api/item/sendSocialItem";

	/// <summary>
	/// The enum is cast to int for the packet, so the numeric values of SolreVel.EItemNum are what
	/// the server receives.
	/// </summary>
	public static void Request(SolreVel.EItemNum itemId, long sender, long receiver, int socialType, HttpCommand<ResSendSocialItem>.CompleteHandler callback)
	{
		ReqSendSocialItem packet = new ReqSendSocialItem
		{
			itemId = (int)itemId,
			sender = sender,
			receiver = receiver,
			socialType = socialType
		};
		HttpCommand<ResSendSocialItem>.MakeCommand(packet, DORTERIOSendSocialItem.apiUrl, callback);
	}
}
