/*
 * Fetches the stamp discount information as a list of SaleProduct entries. It sends an empty base
 * request and passes the parsed reply to the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DaldaRo;

public class ResEventStampSale : ResBase
{
  public List<SaleProduct> productList;
}

public class DORTERIOEventStampSale : DORTERIOBase
{
  const string apiUrl = "/api/event/stampSaleInfo";
  
  /// <summary>
  /// スタンプ値引き情報
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventStampSale>.CompleteHandler callback)
  {
    HttpCommand<ResEventStampSale>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
