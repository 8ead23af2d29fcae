/*
 * Requests a stamp by id and key, wrapping the callback so that a stamp validation failure is
 * reported before the response is passed on.
 */
using UnityEngine;

/// <summary>
/// Get stamp.
/// </summary>
public class ReqGetStamp: ReqBase
{
	public int stampId;
	public long key;
}

public class ResGetStamp : ResBase
{
	public PrizeData stamp;
}

/// <summary>
/// Get stamp.
/// </summary>
public class DORTERIOGetStamp: DORTERIOBase
{
	private const string apiUrl = "/api/stamp/getStamp";
	
	public static void Request(int stampId, long key, HttpCommand<ResGetStamp>.CompleteHandler callback)
	{
		var req = new ReqGetStamp();
		req.stampId = stampId;
		req.key     = key;
		HttpCommand<ResGetStamp>.MakeCommand(req, apiUrl, (res)=>
		{
			// A SlotMachineStampValidateFail result is sent to ErrorReporter as a warning with the
			// current stack trace; the response still reaches the callback afterwards.
			if(res.dozerResult.IsEqual(ServerStatus.Code.SlotMachineStampValidateFail))
			{
				ErrorReporter.Instance.SendReport("Stamp Validate Fail(-60014)", StackTraceUtility.ExtractStackTrace(), LogType.Warning);
			}

			if(callback != null)
			{
				callback(res);
			}
		});
	}
}
