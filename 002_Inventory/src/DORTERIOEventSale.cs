/*
 * Fetches the special gacha's discount information as a list of SaleProduct entries. It sends an
 * empty base request to the chip gacha sale endpoint.
 */
using UnityEngine;
using System.Collections.Generic;
using DaldaRo;

public class ResEventSale : ResBase
{
  public List<SaleProduct> productList;
}

public class DORTERIOEventSpecialGachaSale : DORTERIOBase
{
  const string apiUrl = "/api/event/chipGachaSaleInfo";
  
  /// <summary>
  /// スペシャルガチャの値引き情報
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventSale>.CompleteHandler callback)
  {
    HttpCommand<ResEventSale>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
