/// <summary>
/// シャーロックサリー謎解き電文クラス
/// </summary>
public class ResEventDetectiveSally : ResBase
{
    /// <summary>欲しい記号の情報</summary>
   public DetectiveSallyEventInfo eventInfo;

    /// <summary>ユーザーが現在所持している欲しい記号のアイテム数</summary>
    public int curItemAmount;

    /// <summary>ユーザーのイベントに対する報酬情報</summary>
    public UserDetectiveSallyRewardInfo userRewardInfo;

	/// <summary>
	/// Looks up eventInfo.itemId in the ItemID column of the SallyWantedInfo table and localizes
	/// that row's CommentID, falling back to "Unknow".
	/// </summary>
	public string GetWantedItemName()
	{
		string ret = "Unknow";

		int row = DataMap.GetInstance().GetRowId("SallyWantedInfo", "ItemID", eventInfo.itemId);
		// Only a row id above 0 counts as found, so 0 or a negative id keeps the fallback.
		if( 0 < row )
		{
			int comment  = DataMap.GetInstance().GetIntData("SallyWantedInfo", "CommentID", row);
			ret = MessageStr.GetLocalizationText( comment, false);
		}
		return ret;
	}

	public string GetRewardItemName()
	{
		// Casts rewardItemId to SolreVel.EItemNum for the goods name lookup.
		return MessageStr.GetGoodsName( (SolreVel.EItemNum)userRewardInfo.rewardItemId, false );
	}

	/// <summary>繰り返しのフラグ</summary>
	public bool Repeat { get{ return eventInfo.repeatYn; } }

    /// <summary>欲しい記号のゴール数</summary>
    public int goalItemAmount { get{ return eventInfo.goalAmount; } }

    //アイテム数がゴールに達したかどうか
    public bool IsComplete() { return (curItemAmount >= eventInfo.goalAmount); }

    // 報酬を取得できるか
    public bool IsAvalableRewardGet() { return IsComplete() && !userRewardInfo.rewardYn; }

    /// <summary>
    /// Deep copy through the nested Clone methods, which needs both nested objects to be non-null;
    /// the inherited result is not copied.
    /// </summary>
    public ResEventDetectiveSally Clone()
    {
        return new ResEventDetectiveSally()
        {
            curItemAmount = curItemAmount,
            eventInfo = eventInfo.Clone(),
            userRewardInfo = userRewardInfo.Clone()
        };
    }
}
