/// <summary>
/// シャーロックサリー 報酬取得要求電文クラス
/// </summary>
public class ReqDetectiveSallyReward : ReqBase
{
    /// <summary>
    /// The history entry whose reward is claimed; defaults to zero.
    /// </summary>
    public long historyId = 0;
}
