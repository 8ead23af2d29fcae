/*
 * Claims one Sally stage treasure by item ID and item key. The request wraps it in a one-element
 * RewardItemInfo list, and the reply returns an item list.
 */
using System.Collections.Generic;
using DaldaRo;

public class ReqBossRewardObtain : ReqBase
{
  public List<RewardItemInfo> obtainRewardItem;
}

public class ResBossRewardObtain : ResBase
{
  public List<ItemData> itemList;
}

public class DORTERIOObtSallyBossReward : DORTERIOBase
{
  protected const string apiUrl = "/api/sallyStage/obtSallyBossReward";

  /// <summary>
  /// サリーステージお宝獲得
  /// </summary>
  /// <param name="itemId">アイテムID</param>
  /// <param name="itemKey">アイテムキー</param>
  /// <param name="callback">コールバック</param>
  public static void Request(
    int itemId, long itemKey, HttpCommand<ResBossRewardObtain>.CompleteHandler callback)
  {
    // Each call sends exactly one item, although the request's list could hold several.
    var req = new ReqBossRewardObtain();
    req.obtainRewardItem = new List<RewardItemInfo>();
    req.obtainRewardItem.Add(new RewardItemInfo(itemId, itemKey));

    HttpCommand<ResBossRewardObtain>.MakeCommand(req, apiUrl, callback);
  }
}
