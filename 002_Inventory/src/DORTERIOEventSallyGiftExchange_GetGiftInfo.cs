/*
 * Describes the Sally gift reward state returned by the server and fetches it. The state covers
 * the boxes on offer, the chosen box, whether a choice is complete, a new-creation flag and the
 * items awarded.
 */
using System.Collections.Generic;
using DaldaRo;

public class UserRewardBoxInfo
{
  public int itemId;
  public int amount;
  public SallyGiftRewardId rewardId;
  public bool choiceYn;
  public int choiceNum;
}

public class ResSallyGiftExchange_GetGiftInfo : ResBase
{
  public bool newCreateRewardInfoYn;

  //報酬履歴ID
  public long historyId;

  public bool choiceCompleteYn;

  public List<UserRewardBoxInfo> rewardBoxInfo;

  /// <summary>
  /// DORTERIOSallyGiftExchange_ChoiceGiftReward also replies with this type, so both calls fill
  /// these same fields.
  /// </summary>
  public UserRewardBoxInfo choiceBoxInfo;

  //報酬
  public List<ItemData> itemList;

  public ResSallyGiftExchange_GetGiftInfo() : base() {}
}

public class DORTERIOSallyGiftExchange_GetGiftInfo : DORTERIOBase
{
  const string apiUrl = "/api/sallygift/getGiftInfo";
  
  /// <summary>
  /// サリーギフト報酬情報取得
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResSallyGiftExchange_GetGiftInfo>.CompleteHandler callback)
  {
    var requestCommand = new ReqBase();

    HttpCommand<ResSallyGiftExchange_GetGiftInfo>.MakeCommand(requestCommand, apiUrl, callback);
  }
}
