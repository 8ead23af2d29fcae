/*
 * Wanted item id, time window, repeat flag and goal count for the detective sally event;
 * ResEventDetectiveSally.Clone copies it through Clone.
 */
using System;

/// <summary>
/// シャーロックサリー欲しい記号情報クラス
/// </summary>
public class DetectiveSallyEventInfo
{
    /// <summary>欲しい記号のアイテムID</summary>
    public int itemId;

    /// <summary>欲しい記号の開始日時</summary>
    public DateTime startDate;  

    /// <summary>欲しい記号の終了日時</summary>
    public DateTime endDate;    

    /// <summary>繰り返しのフラグ</summary>
    public bool repeatYn;   

    /// <summary>欲しい記号のゴール数</summary>
    public int goalAmount;

    /// <summary>
    /// Every field is a value type, so the copy shares no state with the source.
    /// </summary>
    public DetectiveSallyEventInfo Clone()
    {
        return new DetectiveSallyEventInfo()
        {
            itemId = itemId,
            startDate = startDate,
            endDate = endDate,
            repeatYn = repeatYn,
            goalAmount = goalAmount
        };
    }
}
