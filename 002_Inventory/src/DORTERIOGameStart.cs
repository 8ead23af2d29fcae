/*
 * Starts a play of the given game and returns its initial state. That state includes a save key,
 * level, experience, item lists, tutorial history, contest information, jackpot letter and coin
 * counts, and the Sally status counters.
 */
using DaldaRo;
using System.Collections.Generic;

public class ReqGameStart : ReqBase
{
    public int gameId;
}

public class ResGameStart : ResBase
{
  public int saveKey;

  public int level;
  public int exp;

  //見つかっているアイテム
  public List<ItemData> onFieldItemList;
  //持っている数
  public List<ItemData> haveItemList;

  //チュートリアル履歴
  public List<TutorialHistory> tutorialHistory;

  //コンテスト情報
  public List<BrownContestDetailInfo> contestInfoList;

  //ジャックポットレター
  public List<int> brownStageLetterList;

  //コイン取得数
  public int brownJackpotAmount;

  //ブラウンホームジャックポットレターたまる数
  public int brownJackpotTotalCnt;

  //ブラウンホーム金貨たまる数
  public int brownJackpotCoinTotalCnt;

  //サリーステータス
  public int sallyDifficulty; //現在の残り体力
  public int sallyMobCnt; //倒した数
  public int bossLifeCnt;
}

/// <summary>
/// One completed tutorial quest, with its registration date kept as a string.
/// </summary>
public class TutorialHistory
{
  public int questId;
  public string regdate;
}

public class DORTERIOGameStart : DORTERIOBase
{
  protected const string apiUrl = "/api/ongame/start";

  /// <summary>
  /// プレイ開始
  /// </summary>
  public static void Request(
    SolreVel.GameID gameId, HttpCommand<ResGameStart>.CompleteHandler callback)
  {
    // The SolreVel.GameID enum is sent as its integer value.
    ReqGameStart req = new ReqGameStart()
    {
      gameId = (int)gameId,
    };

    HttpCommand<ResGameStart>.MakeCommand(req, apiUrl, callback);
  }
}
