/*
 * Fetches the free-time events, each pairing a FreeItemId with a start and an end DateTime. The
 * request carries only the base request fields, and the parsed reply goes to the callback.
 */
using System;
using System.Collections.Generic;
using DaldaRo;

public class ResEventFreeTime : ResBase
{
  public List<FreeTimeEventInfo> freeTimeEventInfos;
}

public class FreeTimeEventInfo
{
  public FreeItemId freeItemId;
  public DateTime startDateTime;
  public DateTime endDateTime;
}

public class DORTERIOEventFreeTime : DORTERIOBase
{
  const string apiUrl = "/api/event/freeTimeEventInfo";

  /// <summary>
  /// フリータイムイベント情報の取得
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResEventFreeTime>.CompleteHandler callback)
  {
    HttpCommand<ResEventFreeTime>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
