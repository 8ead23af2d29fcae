/// <summary>
/// ユーザーのイベント情報クラス
/// </summary>
public class UserDetectiveSallyRewardInfo
{
    /// <summary>ユーザーが欲しい記号の収集を完了したかどうか</summary>
    public bool completeYn;	

    /// <summary>報酬アイテムID</summary>
    public int rewardItemId;    

    /// <summary>報酬アイテム数</summary>
    public int rewardAmount;

    /// <summary>ユーザーが欲しい記号の報酬をすでに受け取ったかどうか</summary>
    public bool rewardYn;	

    /// <summary>履歴ID</summary>
    public long historyId;	

    /// <summary>
    /// Field-by-field copy of all five value-type fields, so the copy shares no state;
    /// ResEventDetectiveSally.Clone relies on it for its reward info.
    /// </summary>
    public UserDetectiveSallyRewardInfo Clone()
    {
        return new UserDetectiveSallyRewardInfo()
        {
            completeYn = completeYn,
            rewardItemId = rewardItemId,
            rewardAmount = rewardAmount,
            rewardYn = rewardYn,
            historyId = historyId
        };
    }
}
