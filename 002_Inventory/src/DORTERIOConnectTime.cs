/// <summary>
/// ログイン履歴更新API
/// </summary>
public class DORTERIOConnectTime : DORTERIOBase
{
	/// <summary>
	/// Server path for updating the connect time, passed to MakeCommand.
	/// </summary>
	private const string apiUrl = "/api/connecttime/update";

	public static void Request(HttpCommand<ResGetConnectTime>.CompleteHandler callback)
	{
		// No fields beyond those the ReqBase constructor fills.
		var req = new ReqGetConnectTime();
		HttpCommand<ResGetConnectTime>.MakeCommand(req, apiUrl, callback);
	}
}
