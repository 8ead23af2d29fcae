/*
 * Fetches which app functions are switched on or off. Each entry pairs a device type and a
 * function type from FunctionStatusService with an on/off flag and a registration date kept as a
 * string.
 */
using System.Collections.Generic;
using DaldaRo;

public class FunctionOnOffInfo
{
  public FunctionStatusService.DeviceType devieType;
  public string regDate;
  public bool onOffYn;
  public FunctionStatusService.OnOffFunctionType functionType;
}

public class ResFunctionStatus : ResBase
{
  public List<FunctionOnOffInfo> functionStatus;
}

public class DORTERIOFunctionStatus : DORTERIOBase
{
  const string apiUrl = "/api/function/statuslist";
  
  /// <summary>
  ///  機能の使用状態
  /// </summary>
  /// <param name="callback"></param>
  public static void Request(HttpCommand<ResFunctionStatus>.CompleteHandler callback)
  {
    HttpCommand<ResFunctionStatus>.MakeCommand(new ReqBase(), apiUrl, callback);
  }
}
