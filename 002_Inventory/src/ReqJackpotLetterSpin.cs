using System.Collections.Generic;
using UnityEngine;

public class ReqJackpotLetterSpin: ReqBase
{
	public long key;
	public int gameId;
}

public class ResJackpotLetterSpin : ResBase
{
	public List<JackpotLetter> letters;	// 잭팟 알파벳. 여러개 들어왔을 경우 기존 0번째에 있던 데이터만 사용하고 나머지는 하나씩 urgeCount를 늘려주자.
}

public class DORTERIOJackpotLetterSpin : DORTERIOBase
{
    protected const string apiUrl = "/api/slotmachine/jackpotLetterSpin";
	
	/// <summary>
	/// key and gameId identify the spin that is being redeemed.
	/// </summary>
	public static void Request(long key, int gameId, HttpCommand<ResJackpotLetterSpin>.CompleteHandler callback) 
	{
		var req = new ReqJackpotLetterSpin();
		req.key = key;
		req.gameId = gameId;
		HttpCommand<ResJackpotLetterSpin>.MakeCommand(req, apiUrl, callback);
	}
}
