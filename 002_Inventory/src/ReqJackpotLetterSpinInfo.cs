using System.Collections.Generic;
using UnityEngine;

public class ReqJackpotLetterSpinInfo: ReqBase
{
	public long key;
	public int gameId;
}

public class ResJackpotLetterSpinInfo : ResBase
{
	public List<JackpotLetter> letters;	// 잭팟 알파벳. 여러개 들어왔을 경우 기존 0번째에 있던 데이터만 사용하고 나머지는 하나씩 urgeCount를 늘려주자.
}

// 자신이 보유한 알파벳 정보와 보상 알파벳을 조회하는 API.
public class DORTERIOJackpotLetterSpinInfo : DORTERIOBase
{
    private const string apiUrl = "/api/slotmachine/jackpotLetterSpinInfo";
	
	/// <summary>
	/// gameId is sent as its int value.
	/// </summary>
	public static void Request(long key, SolreVel.GameID gameId, HttpCommand<ResJackpotLetterSpinInfo>.CompleteHandler callback) 
	{
		var req = new ReqJackpotLetterSpinInfo();
		req.key = key;
		req.gameId = (int)gameId;
		
		HttpCommand<ResJackpotLetterSpinInfo>.MakeCommand(req, apiUrl, callback);
	}
}
