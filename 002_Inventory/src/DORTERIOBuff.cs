/*
 * Describes the timed buffs the server sends and fetches their list. Each Buff can report whether
 * the app's current time lies outside its start and end dates.
 */
using System;
using System.Collections.Generic;
using DaldaRo;

public class Buff
{
  public enum BuffType
  {
    NONE = 0,
    BUFF_LETTER_SHOWER = 1,
    BUFF_EXP_BOOST2X,
    BUFF_COIN_BOOST2X,
  }

  // カテゴリ
  public int category;
  // 開始時刻
  public string startDate;
  // 終了時刻
  public string endDate;
  // バフID
  public BuffType buffId;
  // 開始ステージレベル
  public int startLevel;
  // 終了ステージレベル
  public int endLevel;
  // ステージID
  public int stage;
  // 本グループID
  public int book;
  // 例外ID
  public string exceptId;
  // グレードID
  public int grade;
  // レベルアップエフェクト
  public int levelUpEffect;

  /// <summary>
  /// 効果時刻外かどうか
  /// </summary>
  public bool IsExpire()
  {
    // DateTime.Parse throws a FormatException if either date string is malformed, so both fields
    // must be filled before this is called.
    DateTime start = DateTime.Parse(startDate);
    DateTime end = DateTime.Parse(endDate);
    DateTime now = AppEnvironment.Instance.GetNowTime();

    // A buff that has not yet begun also counts as expired. With start 10:00 and end 12:00, a time
    // of 10:00 or 12:00 gives true and 11:00 gives false.
    if ((now - start).TotalSeconds <= 0)
    {
      return true;
    }
    
    if ((end - now).TotalSeconds <= 0)
    {
      return true;
    }

    return false;
  }
}

public class ResGetBuffList : ResBase
{
  public List<Buff> buffInfo;
}

public class DORTERIOGetBuffList : DORTERIOBase 
{
  const string apiUrl = "/api/buff/getBuffList";

  /// <summary>
  /// 効果一覧取得
  /// </summary>
  public static void Request(HttpCommand<ResGetBuffList>.CompleteHandler callback)
  {
    HttpCommand<ResGetBuffList>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
