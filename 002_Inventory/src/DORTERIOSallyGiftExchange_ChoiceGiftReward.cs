/*
 * Sends the box number chosen for a Sally gift reward history. The server replies with the same
 * gift state type that DORTERIOSallyGiftExchange_GetGiftInfo fetches.
 */
using DaldaRo;

public class ReqSallyGiftExchange_ChoiceGiftReward : ReqBase
{
  public long historyId; //報酬履歴ID
  public int choiceNum; //ボックス番号
}

public class DORTERIOSallyGiftExchange_ChoiceGiftReward : DORTERIOBase
{
  const string apiUrl = "/api/sallygift/choiceGiftReward";
  
  /// <summary>
  /// サリーギフト報酬選択
  /// </summary>
  public static void Request(long historyId, int choiceNum, HttpCommand<ResSallyGiftExchange_GetGiftInfo>.CompleteHandler callback)
  {
    var req = new ReqSallyGiftExchange_ChoiceGiftReward()
    {
      historyId = historyId,
      choiceNum = choiceNum,
    };

    HttpCommand<ResSallyGiftExchange_GetGiftInfo>.MakeCommand(req, apiUrl, callback);
  }
}
