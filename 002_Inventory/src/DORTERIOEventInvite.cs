/*
 * Fetches the invite promotion's reward items as a list of ItemData. It sends an empty base
 * request and hands the parsed reply to the callback.
 */
using System.Collections.Generic;
using DaldaRo;

public class ResEventInvite : ResBase
{
  public List<ItemData> rewardItemList;
}

public class DORTERIOEventInvite : DORTERIOBase
{
  const string apiUrl = "/api/event/inviteeFriendPromotionInfo";
  
  /// <summary>
  /// 招待イベント
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventInvite>.CompleteHandler callback)
  {
    HttpCommand<ResEventInvite>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
