/*
 * Asks the server to reset the part progress of one gacha prize. The prize is named by machine ID,
 * reward history ID and reward ID, and the reply is the updated part status list.
 */
using DaldaRo;
using System.Collections.Generic;

public class ReqGachaResetRewardPartList : ReqBase
{
  public int machineId;
  public long gachaRewardHistoryId;
  public GachaRewardId rewardId;
}

public class ResGachaResetRewardPartList : ResBase
{
  public List<GachaRewardpartStatus> gachaRewardPartStatus;
}

public class DORTERIOGachaResetRewardPartList : DORTERIOBase
{
  const string apiUrl = "/api/gacha/resetRewardPartList";
  
  /// <summary>
  /// ガチャ景品パーツ情報のリセット
  /// </summary>
  /// <param name="machineId"></param>
  /// <param name="gachaRewardHistoryId"></param>
  /// <param name="callback"></param>
  public static void Request(int machineId, long gachaRewardHistoryId, GachaRewardId rewardId, HttpCommand<ResGachaResetRewardPartList>.CompleteHandler callback)
  {
    // All three identifiers go in a single request. The reply holds the same GachaRewardpartStatus
    // entries that DORTERIOGachaGetRewardPartList returns.
    var req = new ReqGachaResetRewardPartList()
    {
      machineId = machineId,
      gachaRewardHistoryId = gachaRewardHistoryId,
      rewardId = rewardId,
    };

    HttpCommand<ResGachaResetRewardPartList>.MakeCommand
      (
       req,
       apiUrl, 
       callback
      );
  }
}
