using System.Collections.Generic;

//-----------------------------------------------------------------------------

/// <summary>
/// ジャックポット取得リクエストパラメータ
/// </summary>
public class ReqGetJackpot : ReqBase
{
    public int			letterId;	// 更新・取得するジャックポット文字ID
	public long			key;		// プラチナビィまたはdevice識別子辞書のキー.
	public bool			guestLogin;
}

// 王冠判定用です.
// ※スペシャルと兼用の場合はスペシャルにリストを追加した方が分かりやすい.
public class DORTERIOJackpotLetterDic
{
	public Dictionary<string, long>		letterMap;// { A: 123L, B: 567L, C: 789L }のような辞書.
	public bool							jackpotComplete;// ジャックポット王冠を取得。（スペシャル取得判定と兼用）

	/// <summary>
	/// レター情報を deepCopy
	/// </summary>
	public void DeepCopy( DORTERIOJackpotLetterDic rhs )
	{
		// Replaces the contents in place, so references to this letterMap stay valid. Both maps
		// must be non-null.
		letterMap.Clear();
		foreach ( var kv in rhs.letterMap )
		{
			letterMap.Add( kv.Key, kv.Value );
		}
		jackpotComplete = rhs.jackpotComplete;
	}
}

// 当選した方のみに使用.
public class DORTERIOJackpotWinnger
{
	public long			memberNo;				// 当選者.
	public long			jackpotAmount;			// WINNER用. ジャックポット情報との整合性が取れているか.
	public int			itemId;					// もらえるもの.
	public int			amount;					// のアイテム個数.
	public long			itemKey;				// （のアイテム）のユニークID
}

//-----------------------------------------------------------------------------

/// <summary>
/// ジャックポット取得レスポンスパラメーター.
/// </summary>
public class ResGetJackpot : ResBase
{
	public long						jackpotAmount;			// ジャックポット情報.
	public DORTERIOJackpotLetterDic		jackpotLetter;			// ジャックポット情報.
	public DORTERIOJackpotWinnger		winner;					// 当選情報.
	public List<ItemData>			sallyGiftDropList;		// [新規]サリーギフトガチャ報酬.
}

//-----------------------------------------------------------------------------

public class DORTERIOGetJackpot : DORTERIOBase
{
	private const string apiUrl = "/api/jackpot/get";

	/// <summary>
	/// リクエスト引数に func/bonus/sally/100　.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public static void Request( HttpCommand<ResGetJackpot>.CompleteHandler callback )
	{
		// Key and letter id zero are the default get-only query.
		Request( 0, 0, callback );
	}

	/// <summary>
	/// リクエストパラメータ判定.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="letterId">Letter identifier.</param>
	/// <param name="callback">Callback.</param>
	public static void Request(long key, int letterId, HttpCommand<ResGetJackpot>.CompleteHandler callback)
	{
		// Without a session token the call returns silently and the callback is never invoked.
		if( string.IsNullOrEmpty( UserDataManager.sessionToken ) )
		{
			// @@@ 500エラーを常時出していたのでログインが完了していない状態のときは弾いておく
			return;
		}

        ReqGetJackpot requrestParam = new ReqGetJackpot();
		requrestParam.key = key;
		requrestParam.letterId = letterId;
		// The guest flag goes with each request so the server can tell guest and logged-in players
		// apart.
		requrestParam.guestLogin = AppEnvironment.Instance.IsGuestMode();

		HttpCommand<ResGetJackpot>.MakeCommand( requrestParam, apiUrl, callback );
	}
}
