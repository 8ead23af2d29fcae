/*
 * Fetches the completed mission stages for the day identified by a history ID. The reply lists
 * each stage's reward history, the bonus event history and the mission count.
 */
using System.Collections.Generic;
using DaldaRo;

public class ReqGetDailyMissionComplete : ReqBase
{
  public long historyId;
}

public class ResGetDailyMissionComplete : ResBase
{
  public List<LineDailyMissionRewardHistory> missionRewardInfo;
    public List<LineDailyMissionBonusEventHistory> missionBonusHistory;
    public int missionCnt;
}

/// <summary>
/// One reward stage, with its item, its amounts, its history ID, the rewarYn flag and its own bonus
/// history. missionRewardId is a string here, the same type DORTERIOGetDailyMissionReward takes for
/// the stage.
/// </summary>
public class LineDailyMissionRewardHistory
{
  public LineDailyMissionRewardId rewardId;
    public bool rewarYn;
  public int itemId;
  public int amount;
  public int perAmount;
  public long historyId;
  public string missionRewardId;
  public LineDailyMissionBonusEventHistory missionBonusHistory;
  public int missionCnt;
}

public class DORTERIOGetDailyMissionComplete : DORTERIOBase
{
  const string apiUrl = "/api/mission/dailyMissionComplete";
  
  /// <summary>
  /// 指定日の完了段階のミッションの取得
  /// </summary>
  /// <param name="historyId">履歴ID</param>
  public static void Request(long historyId, HttpCommand<ResGetDailyMissionComplete>.CompleteHandler callback)
  {
    var req = new ReqGetDailyMissionComplete()
    {
      historyId = historyId,
    };

    HttpCommand<ResGetDailyMissionComplete>.MakeCommand(req, apiUrl, callback);
  }
}
