/*
 * Fetches the current daily mission and the weekly point reward in one reply. The request adds
 * nothing to the base request.
 */
using DaldaRo;

public class ReqDailyMissionInfo : ReqBase
{
}

public class ResDailyMissionInfo : ResBase
{
  public LineDailyMissionHistory dailyMissionInfo;
  public WeeklyPointRewardHistoryInfo weeklyPointRewardInfo;
}

/// <summary>
/// The start and end dates are kept as strings and are not parsed here. DORTERIOGameSave sends the
/// instance held by the daily mission service back to the server as missionHistory.
/// </summary>
public class LineDailyMissionHistory 
{
  public int daySeq;
  public int point;
  public int goalPoint;
  public string startDateString;
  public string endDateString;
  public LineCharacterType characterType;
  public LineDailyMissionRewardId rewardId;
  public bool rewardYn;
  public int missionId;
  public int perAmount;
  public int amount;
  public long historyId;
}

public class WeeklyPointRewardHistoryInfo
{
  public int itemId;
  public int amount;
  public string endDate;
  public int point;
  public string startDate;
  public long  weeklyRewardHistoryId;
  public string regDateString;
}

public class DORTERIOGetDailyMissionInfo : DORTERIOBase
{
  const string apiUrl = "/api/mission/dailyMission";
  
  /// <summary>
  /// デイリーミッション、ウィークリーポイントの取得
  /// </summary>
  public static void Request(HttpCommand<ResDailyMissionInfo>.CompleteHandler callback)
  {
    HttpCommand<ResDailyMissionInfo>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
