/*
 * Requests the reward for a dormant-user event of the given UserEventType. The reply holds a list
 * of SocialRewardInfo entries, and any one of them can be copied field by field into an existing
 * instance.
 */
using System.Collections.Generic;
using DaldaRo;

public class ReqDormantReward : ReqBase
{
  public UserEventType eventType;
}

public class ResDormantReward : ResBase
{
  public List<SocialRewardInfo> rewardItem;
}

public class SocialRewardInfo
{
  public int amount;
  public int rewardId;
  public SocialRewardType rewardType;
  public bool useYn;

  /// <summary>
  /// Overwrites all four fields of this instance with those of rhs, so rhs must not be null.
  /// </summary>
  public void DeepCopy(SocialRewardInfo rhs)
  {
    this.amount = rhs.amount;
    this.rewardId = rhs.rewardId;
    this.rewardType = rhs.rewardType;
    this.useYn = rhs.useYn;
  }
}

public class DORTERIOEventDormantReward : DORTERIOBase
{
  const string apiUrl = "/api/event/dormantEventReward";
  
  /// <summary>
  /// 休止中イベント（招待休止キャンペーン）
  /// </summary>
  /// <param name="eventType"></param>
  /// <param name="callback"></param>
  public static void Request(UserEventType eventType, HttpCommand<ResDormantReward>.CompleteHandler callback)
  {
    ReqDormantReward req = new ReqDormantReward()
    {
      eventType = eventType,
    };
    HttpCommand<ResDormantReward>.MakeCommand(req, apiUrl, callback);
  }
}
