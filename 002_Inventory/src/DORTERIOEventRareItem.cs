/*
 * Fetches the rare-item promotion's products as SaleProduct entries. It sends a ReqEventRareItem,
 * which adds no fields to the base request, and passes the reply to the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DaldaRo;

public class ReqEventRareItem : ReqBase
{
}

public class ResEventRareItem : ResBase
{
  public List<SaleProduct> productList;
}

public class DORTERIOEventRareItem : DORTERIOBase
{
  const string apiUrl = "/api/event/rareItemPromotionInfo";
  
  /// <summary>
  /// レアアイテムプロモーション
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventRareItem>.CompleteHandler callback)
  {
    var requestCommand = new ReqEventRareItem();

    HttpCommand<ResEventRareItem>.MakeCommand(requestCommand, apiUrl, callback);
  }
}
