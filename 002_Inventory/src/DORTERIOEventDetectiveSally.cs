/// <summary>
/// シャーロックサリー取得API
/// </summary>
public class DORTERIOEventDetectiveSally : DORTERIOBase
{
	/// <summary>
	/// Server path for the detective sally event info.
	/// </summary>
	private const string apiUrl = "/api/event/detectiveSallyEventInfo";

	/// <summary>イベント情報取得API</summary>
	public static void Request(HttpCommand<ResEventDetectiveSally>.CompleteHandler callback)
	{
		// Plain ReqBase with no extra fields; the reply type matches that of
		// DORTERIODetectiveSallyGetItem.
		var req = new ReqBase();
		HttpCommand<ResEventDetectiveSally>.MakeCommand(req, apiUrl, callback);
	}
}
