/*
 * Sends a request to claim a detective Sally reward identified by its history ID, and passes the
 * server's reply to the callback as a ResEventDetectiveSally.
 */
using DaldaRo;

public class DORTERIODetectiveSallyGetReward : DORTERIOBase
{
  const string apiUrl = "/api/detectivesally/getReward";

  /// <summary>
  /// 探偵サリー報酬の受け取り
  /// </summary>
  /// <param name="historyId"></param>
  /// <param name="callback"></param>
  public static void Request(long historyId, HttpCommand<ResEventDetectiveSally>.CompleteHandler callback)
  {
    var req = new ReqDetectiveSallyReward()
    {
      historyId = historyId,
    };

    HttpCommand<ResEventDetectiveSally>.MakeCommand(req, apiUrl, callback);
  }
}
