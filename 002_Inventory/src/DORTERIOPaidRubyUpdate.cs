/// <summary>
/// Builds a paid ruby update packet from a product number, an amount and an optional item key and
/// id, and posts it with the callback through HttpCommand.MakeCommand.
/// </summary>
public class DORTERIOPaidRubyUpdate : DORTERIOBase
{
	protected const string apiUrl = "/paidRubyUpdate";

	public static void Request(string productNo, int amount, HttpCommand<ResPaidRubyUpdate>.CompleteHandler callback)
	{
		// Sends -1 as both itemKey and itemId when the caller gives neither.
		DORTERIOPaidRubyUpdate.Request(productNo, -1L, -1, amount, callback);
	}

	public static void Request(string productNo, long itemKey, int itemId, int amount, HttpCommand<ResPaidRubyUpdate>.CompleteHandler callback)
	{
		ReqPaidRubyUpdate packet = new ReqPaidRubyUpdate
		{
			productNo = productNo,
			amount = amount,
			itemKey = itemKey,
			itemId = itemId
		};
		HttpCommand<ResPaidRubyUpdate>.MakeCommand(packet, DORTERIOPaidRubyUpdate.apiUrl, callback);
	}
}
