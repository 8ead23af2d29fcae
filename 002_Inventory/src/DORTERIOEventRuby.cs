/*
 * Fetches the ruby promotion's rewards, each made of an item ID, an amount and a product ID. The
 * request type adds nothing to the base request.
 */
using UnityEngine;
using System.Collections.Generic;
using DaldaRo;

public class RubyEventReward
{
  public int itemId;
  public int amount;
  public string productId;

  /// <summary>
  /// Joins the three fields as name:value pairs inside brackets, for example [itemId:3 amount:10
  /// productId:x].
  /// </summary>
  public override string ToString()
  {
    return "[itemId:" + this.itemId +
      " amount:" + this.amount +
      " productId:" + this.productId + "]";
  }
}

public class ReqEventRuby : ReqBase
{
}

public class ResEventRuby : ResBase
{
  public List<RubyEventReward> rubyPromotionInfo;
}

public class DORTERIOEventRuby : DORTERIOBase
{
  const string apiUrl = "/api/event/rubyPromotionInfo";
  
  /// <summary>
  /// ルビープロモーション
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventRuby>.CompleteHandler callback)
  {
    var requestCommand = new ReqEventRuby();

    HttpCommand<ResEventRuby>.MakeCommand(requestCommand, apiUrl, callback);
  }
}
