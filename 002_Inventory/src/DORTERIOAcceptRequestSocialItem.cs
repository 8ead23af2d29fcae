/// <summary>
/// リインターリクエスト受け取りAPIクラス
/// </summary>
public class DORTERIOAcceptRequestSocialItem : DORTERIOBase
{
	/// <summary>
	/// Server path for this call, passed to MakeCommand.
	/// </summary>
	private const string apiUrl = "/api/item/acceptRequestSocialItem";

	public static void Request ( long msgNo, long sender, long receiver, HttpCommand<ResAcceptRequestSocialItem>.CompleteHandler callback )
	{
		// Packs the message number, sender and receiver; the ReqBase constructor fills in the
		// session, device and member fields.
		var req = new ReqAcceptRequestSocialItem()
		{
			msgNo = msgNo,
			sender = sender,
			receiver = receiver
		};

		HttpCommand<ResAcceptRequestSocialItem>.MakeCommand(req, apiUrl, callback);
	}
}
