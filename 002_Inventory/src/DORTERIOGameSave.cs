/*
 * Packs a play's results into a save request and sends it. Request reads the play data from a
 * SaveGameProtocol and adds global state: the daily mission history, the guest-mode flag and
 * whether the first cool time is active. The reply holds the server's totals after adding,
 * including level, experience, field and owned items, and any jackpot letters drawn. Both the
 * request and the reply carry the Sally difficulty, mob count and boss life counters.
 */
using System;
using System.Collections.Generic;
using DaldaRo;

public class DropItem
{
  public long itemKey;
  public int itemId;

  public DropItem(long key, int id)
  {
    itemKey = key;
    itemId = id;
  }
}

public class GachaTicketItem
{
  public string ticketKey;

  public GachaTicketItem(string ticketKey)
  {
    this.ticketKey = ticketKey;
  }
}

public class ReqGameSave : ReqBase
{
    public int saveKey;
    public int gameId;
    public int exp;
    public int maxCombo;
    public List<ItemData> putdownItemList;
    public List<ItemData> obtainItemList;
    public List<ItemData> cooltimeItemList;
    public List<DropItem> dropItem;
    public List<DropItem> dropJackpotLetter;
    public List<ItemData> userPutdownItemList;
    public List<GachaTicketItem> dropTicketItemList;
    public List<GachaTicketItem> obtainTicketItemList;
    public LineDailyMissionHistory missionHistory;
    public bool guestLogin;
    public List<ItemData> sallyGiftDropList;
    // coolTimeが発生したかどうか。
    public bool coolTimeStatus;
  public int sallyDifficulty; //現在の残り体力
  public int sallyMobCnt; //倒した数
  public int bossLifeCnt;
}

public class ResGameSave : ResBase
{
  public int saveKey;

  //サーバ側の加算後のデータ
  public int level; 
  public int exp;

  //見つかっているアイテム
  public List<ItemData> onFieldItemList;

  //持っている数
  public List<ItemData> haveItemList;

  //抽選されるジャックポットレターがあった場合
  public JackpotLetter jackpotLetter;
  //抽選されるジャックポットレターが複数あった場合
  public List<JackpotLetter> jackpotLetterList;

  //ブラウン戦ジャックポットレターバッファ
  public List<JackpotLetter> jackpotLetterShowerBuff;

  public int sallyDifficulty; //現在の残り体力
  public int sallyMobCnt; //倒した数
  public int bossLifeCnt;
}

public class DORTERIOGameSave : DORTERIOBase
{
  const string apiUrl = "/api/ongame/save";

  private static int obtainCount;
  private static int coolTimeCount;
  private static int pubdownCount;

  /// <summary>
  /// プレイ状態の保存
  /// </summary>
  /// <param name="protocol"></param>
  /// <param name="callback"></param>
  public static void Request(SaveGameProtocol protocol, HttpCommand<ResGameSave>.CompleteHandler callback)
  {
    // Each guard here returns without sending anything and without calling the callback, so a
    // caller waiting on the callback gets nothing in these cases.
    if (GameUtility.IsNull(protocol))
    {
      return;
    }

    // A session token equal to this literal is reported as a warning, together with the connection
    // state and a stack trace, and the save is not sent.
    if (string.Equals(UserDataManager.sessionToken, "linedozer"))
    {
      string msg = string.Format("warning gamesave! but sessiontoken validate fail! Connected:{0}", AppEnvironment.Instance.Connected);

      ErrorReporter.Instance.SendReport(msg, UnityEngine.StackTraceUtility.ExtractStackTrace(), UnityEngine.LogType.Warning);
      return;
    }

    if (string.IsNullOrEmpty(UserDataManager.sessionToken))
    {
      return;
    }

    // The lists are assigned by reference, so the request and the protocol share the same list
    // objects. bossLifeCnt is filled from the protocol's bossLeftCnt.
    var req = new ReqGameSave() {
        saveKey = protocol.SaveKey,
        gameId = (int)protocol.SaveGameId,
        exp = protocol.Exp,
        maxCombo = protocol.MaxCombo,
        putdownItemList = protocol.PutdownItemList,
        userPutdownItemList = protocol.UserPutdownItemList,
        obtainItemList = protocol.ObtainItemList,
        cooltimeItemList = protocol.CooltimeItemList,
        dropItem = protocol.DropItemList,
        dropJackpotLetter = protocol.DropJackpotLetterList,
        dropTicketItemList = protocol.DropTicketItemList,
        obtainTicketItemList = protocol.ObtainTicketItemList,
        missionHistory = GlobalService.Instance.DailyMission.DailyMissionInfo,
        sallyGiftDropList = protocol.DropSallyGiftList,
        guestLogin = AppEnvironment.Instance.IsGuestMode(),
        coolTimeStatus = IncreaseCoinManager.Instance.IsFirstCoolTimeActive(),
        sallyDifficulty = protocol.sallyDifficulty, 
        sallyMobCnt = protocol.sallyMobCnt,
        bossLifeCnt = protocol.bossLeftCnt,
    };

    HttpCommand<ResGameSave>.MakeCommand(req, apiUrl, callback);
  }
}
