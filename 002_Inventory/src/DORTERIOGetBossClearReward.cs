/*
 * Fetches the treasure reward list for a Sally boss stage. It sends the stage ID as bossStageId,
 * and the reply is a list of ItemData.
 */
using System.Collections.Generic;
using DaldaRo;

public class ReqBossClearRewardInfo : ReqBase
{
  public int bossStageId;
}

public class ResBossClearRewardInfo : ResBase
{
  public List<ItemData> rewardInfo;
}

public class DORTERIOGetBossClearReward : DORTERIOBase
{
  protected const string apiUrl = "/api/sallyStage/getBossClearReward";

  /// <summary>
  /// サリーステージお宝取得
  /// </summary>
  /// <param name="stageId">ボスステージID</param>
  public static void Request(int stageId, HttpCommand<ResBossClearRewardInfo>.CompleteHandler callback)
  {
    // The stageId parameter is sent under the field name bossStageId.
    var req = new ReqBossClearRewardInfo
    {
      bossStageId = stageId,
    };

    HttpCommand<ResBossClearRewardInfo>.MakeCommand(req, apiUrl, callback);
  }
}
