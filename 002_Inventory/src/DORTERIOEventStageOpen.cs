/*
 * Defines three requests for stage promotions, one each for the Cony, Jessica and Leonard
 * endpoints. Each sends an empty base request, and all three share ResEventStageOpen. The callback
 * therefore receives a list of SaleProduct entries whichever stage is asked for.
 */
using UnityEngine;
using System.Collections.Generic;
using DaldaRo;

public class ResEventStageOpen : ResBase
{
  public List<SaleProduct> productList;
}

public class DORTERIOEventConyOpen : DORTERIOBase
{
  const string apiUrl = "/api/event/conyStagePromotionInfo";
  
  /// <summary>
  /// ステージプロモーション
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventStageOpen>.CompleteHandler callback)
  {
    HttpCommand<ResEventStageOpen>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}

/// <summary>
/// Matches DORTERIOEventConyOpen except for the endpoint. Because the reply type is shared, the
/// reply itself does not show which stage it came from.
/// </summary>
public class DORTERIOEventJessicaOpen : DORTERIOBase
{
  const string apiUrl = "/api/event/jessicaStagePromotionInfo";
  
  /// <summary>
  /// ステージプロモーション
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventStageOpen>.CompleteHandler callback)
  {
    HttpCommand<ResEventStageOpen>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}

public class DORTERIOEventLeonardOpen : DORTERIOBase
{
  const string apiUrl = "/api/event/leonardStagePromotionInfo";
  
  /// <summary>
  /// ステージプロモーション
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventStageOpen>.CompleteHandler callback)
  {
    HttpCommand<ResEventStageOpen>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
