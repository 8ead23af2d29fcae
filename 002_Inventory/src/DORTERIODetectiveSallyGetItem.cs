/// <summary>
/// シャーロックサリー討伐API
/// </summary>
public class DORTERIODetectiveSallyGetItem : DORTERIOBase
{
	/// <summary>
	/// Server path for the item get call, passed to MakeCommand.
	/// </summary>
	private const string apiUrl = "/api/detectivesally/getItem";

	/// <summary>アイテム取得API</summary>
	public static void Request(int itemId, long itemKey, HttpCommand<ResEventDetectiveSally>.CompleteHandler callback)
	{
		// Item id plus its key; the reply uses ResEventDetectiveSally, the same type as the event
		// info call.
		var req = new ReqDetectiveSallyItem()
		{
            itemId = itemId,
			itemKey = itemKey,
		};
		HttpCommand<ResEventDetectiveSally>.MakeCommand(req, apiUrl, callback);
	}
}
