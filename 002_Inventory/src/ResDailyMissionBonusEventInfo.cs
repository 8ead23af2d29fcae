using System.Collections.Generic;

/// <summary>
/// デイリーミッションボーナスイベント情報電文クラス.
/// </summary>
public class ResDailyMissionBonusEventInfo : ResBase
{
	/// <summary>
	/// History entries for the event; missionCnt is the mission count.
	/// </summary>
	public List<LineDailyMissionBonusEventHistory> missionBonusHistory; //イベント情報.
	public int missionCnt; //ミッション回数.
}
