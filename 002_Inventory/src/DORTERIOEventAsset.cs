/// <summary>
/// 開催中イベントAPI
/// </summary>
public class DORTERIOEventAsset : DORTERIOBase
{
	/// <summary>
	/// Server path listing current events.
	/// </summary>
	private const string apiUrl = "/api/event/list";

	public static void Request(HttpCommand<ResEventAsset>.CompleteHandler callback)
	{
		// Empty beyond ReqBase; each reply EventInfo keeps its enum fields unset until
		// GetEnumChecked runs.
		var req = new ReqEventAsset();

		HttpCommand<ResEventAsset>.MakeCommand(req, apiUrl, callback);
	}
}
