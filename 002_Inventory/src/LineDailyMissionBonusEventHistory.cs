using System;

/// <summary>
/// One daily mission bonus event entry, with its period and reward state.
/// </summary>
public class LineDailyMissionBonusEventHistory
{
	public long historyId; //履歴ID.
	public LineDailyMissionBonusId missionBonusId; //失敗回数ID.
	public int missionCnt; //失敗回数.
	public MissionBonusRewardInfo rewardItemInfo; //報酬アイテム情報.
	public DateTime startDate; //イベント開始日.
	public DateTime endDate; //イベント終了日.
	public bool rewardYn; //報酬受取り完了.
}
