/*
 * Fetches the item promotion's products as SaleProduct entries. The same SaleProduct type is also
 * used by the rare-item, gacha sale, stage and stamp sale replies.
 */
using UnityEngine;
using System.Collections.Generic;
using DaldaRo;

public class SaleProduct
{
  public int itemId;
  public int amount;
  public string productId;
  public PayType payType;
  public int price;
  public UserEventType eventType;

  /// <summary>
  /// Joins all six fields as name:value pairs inside brackets. A null productId prints as empty
  /// text, because string concatenation treats null as empty.
  /// </summary>
  public override string ToString()
  {
    return "[itemId:" + this.itemId +
      " amount:" + this.amount +
      " productId:" + this.productId +
      " payType:" + this.payType +
      " price:" + this.price +
      " eventType:" + this.eventType + "]";
  }
}

public class ReqEventItem : ReqBase
{
}

public class ResEventItem : ResBase
{
  public List<SaleProduct> productList;
}

public class DORTERIOEventItem : DORTERIOBase
{
  const string apiUrl = "/api/event/itemPromotionInfo";
  
  /// <summary>
  /// アイテムプロモーション
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventItem>.CompleteHandler callback)
  {
    var requestCommand = new ReqEventItem();

    HttpCommand<ResEventItem>.MakeCommand(requestCommand, apiUrl, callback);
  }
}
