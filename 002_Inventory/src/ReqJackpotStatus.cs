/*
 * Queries the jackpot status and returns the jackpot amount and letter data. The request also
 * tells the server whether the app is in guest mode.
 */
using UnityEngine;

public class ReqJackpotStatus: ReqBase
{
	public int letterId;
	public long key;
	public bool guestLogin;
}

public class ResJackpotStatus : ResBase
{
	public long jackpotAmount;
	public DORTERIOJackpotLetterDic jackpotLetter;
}

/// <summary>
/// 잭팟 상황 요청
/// </summary>
public class DORTERIOJackpotStatus: DORTERIOBase
{
	private const string apiUrl = "/api/jackpot/status";
	
	public static void Request(HttpCommand<ResJackpotStatus>.CompleteHandler callback) 
	{
		// Shorthand that sends key 0 and letterId 0.
		Request(0, 0, callback);
	}

	public static void Request(long key, int letterId, HttpCommand<ResJackpotStatus>.CompleteHandler callback) 
	{
		// With no session token nothing is sent and the callback is never called.
		if(string.IsNullOrEmpty(UserDataManager.sessionToken) == true)
		{
			return;
		}

		var req = new ReqJackpotStatus();
		req.key = key;
		req.letterId = letterId;
		req.guestLogin = AppEnvironment.Instance.IsGuestMode();
		HttpCommand<ResJackpotStatus>.MakeCommand(req, apiUrl, callback);
	}
}
