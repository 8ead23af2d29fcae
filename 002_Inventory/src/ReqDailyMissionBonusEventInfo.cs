/// <summary>
/// デイリーミッションボーナスイベント情報電文クラス
/// </summary>
public class ReqDailyMissionBonusEventInfo : ReqBase
{
}
