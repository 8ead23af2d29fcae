/*
 * Fetches the Sally gift exchange terms: one drop item ID and the amount to pay. The request has
 * no fields beyond the base request.
 */
using DaldaRo;

public class ResSallyGiftExchangeInfo : ResBase
{
  public int dropItemId;
  public int payAmount;
}

public class DORTERIOEventSallyGiftExchange : DORTERIOBase
{
  const string apiUrl = "/api/event/sallyGiftExchangeInfo";

  /// <summary>
  /// サリーギフト交換情報
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResSallyGiftExchangeInfo>.CompleteHandler callback)
  {
    HttpCommand<ResSallyGiftExchangeInfo>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
