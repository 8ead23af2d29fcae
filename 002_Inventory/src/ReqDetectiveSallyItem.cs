/// <summary>
/// シャーロック討伐要求電文クラス
/// </summary>
public class ReqDetectiveSallyItem : ReqBase
{
    /// <summary>
    /// The item and its key to report to the server.
    /// </summary>
    public int itemId;
	public long itemKey;
}
