/*
 * Claims the reward of one completed mission stage, named by mission history ID and stage ID, and
 * returns the player's updated item list.
 */
using DaldaRo;
using System.Collections.Generic;

/// <summary>
/// historyId is a long and missionRewardId is a string, matching the fields of the same names in
/// LineDailyMissionRewardHistory.
/// </summary>
public class ReqGetDailyMissionReward : ReqBase
{
  public long historyId;
  public string missionRewardId;
}

public class ResGetDailyMissionReward : ResBase
{
  public List<ItemData> userItemList;
}

public class DORTERIOGetDailyMissionReward : DORTERIOBase
{
  const string apiUrl = "/api/mission/receiveDailyMissionReward";
  
  /// <summary>
  /// 完了した報酬の受け取り
  /// </summary>
  /// <param name="historyId">ミッション履歴ID</param>
  /// <param name="missionRewardId">完了条件の段階</param>
  public static void Request(long historyId, string missionRewardId, HttpCommand<ResGetDailyMissionReward>.CompleteHandler callback)
  {
    var req = new ReqGetDailyMissionReward()
    {
      historyId = historyId,
      missionRewardId = missionRewardId,
    };

    HttpCommand<ResGetDailyMissionReward>.MakeCommand(req, apiUrl, callback);
  }
}
