using System;
using System.Collections.Generic;
using SolreVel;

/// <summary>
/// ジャックポット取得リクエストパラメータ
/// </summary>
public class ReqGetJackpotLetterbyBrownSpecial : ReqBase
{
    public int			letterId;	// 更新・取得するジャックポット文字ID
    public long			key;		// プラチナビィまたはdevice識別子辞書のキー.
}

//-----------------------------------------------------------------------------

/// <summary>
/// ジャックポット取得レスポンスパラメーター.
/// </summary>
public class ResGetJackpotLetterByBrownSpecial : ResBase
{
    public List<Int32>              letters;					// UsedLetters  ジャックポット情報.
    public Int32                    jackpotAmount;				// UsedLetters の合計金額.
    public Boolean                  completeJackpot;			// 終了フラグ. True:終了 False:以下に,従い再リクエストする.
    public Int32                    rewardJackpotAmount;		// 報酬　の　ゼニー
    public Int32                    jackpotTotalCnt;			// スペシャルを達成するために最低限必要な総数
    public Int32                    jackpotCoinTotalCnt;		// 宝箱のポイントで貯めた分を含む総数
    public JackpotAlphabetType      getLetterId;				// この試行で得た文字のId
}

//-----------------------------------------------------------------------------
public class DORTERIOGetJackpotLetterByBrownSpecial : DORTERIOBase
{
	private const string apiUrl = "/api/jackpot/getBrownStage";
	
	/// <summary>
	/// Unlike DORTERIOGetJackpot, this sends even without a session token.
	/// </summary>
	public static void Request(long key, int letterId, HttpCommand<ResGetJackpotLetterByBrownSpecial>.CompleteHandler callback)
	{
        ReqGetJackpotLetterbyBrownSpecial requrestParam = new ReqGetJackpotLetterbyBrownSpecial();
        requrestParam.key = key;
        requrestParam.letterId = letterId;

        HttpCommand<ResGetJackpotLetterByBrownSpecial>.MakeCommand( requrestParam, apiUrl, callback );
	}
}
