/*
 * Fetches the gacha machine list from "/api/gacha/machineList" and gives each GachaMachineInfo
 * helpers that decide whether it can be played. IsGotchaAvalable combines the event-period check
 * (delegated to SaleBonusMgr), the expiry flag, the gacha type and the remaining reward count from
 * CheckRemainReward. SetExtraInfo reads display text and the grade from the "GachaInfo" data table
 * by machineId, so machineId must already be filled.
 */
using System;
using System.Collections.Generic;

public class ReqGetGotchaMachineList : ReqBase
{
}

public class ResGetGotchaMachineList : ResBase
{
	public List<GachaMachineInfo> 		infoList;
	public int							putdownCoinRemainCount;
}

public class GachaMachineInfo
{
	public List<GachaRewardInfo> rewardList;
	public System.DateTime		endDate;
	public System.DateTime		startDate;
	public List<GachaPayInfo>	payInfoList;

    public int               machineId;
    public bool              runLimitedYn;
    public bool              rewardLimitedYn;
    public int               runCount;
    public String            color;
    public GachaGrade        gachaGrade;
    public String            gachaTitleText;
    public String            gachaGradeText;
	public GachaType		 gachaType;
	public int				 freeTicketItemId;		// フリーチケットID  	
	public int				 freeTicketRunCount;	// 無料ガシャ当該ガシャを回せる回数	
	public int				 curRunCount;			// 現在の回数
	public int				 curAccumRunCount;		// 現在の累積数	
	public bool              machineSaleYn;			// 機種セールありなしフラグ
	public List<SaleProduct> machineSaleInfo;		// 機種セール情報	*マシンセールがない時は機種セールフラグをfalseとしてnullを返す

	public bool				 expireGachaRun;		// ガシャ終了フラグ

	// 無料チケットが満タンの場合はtrue
	public bool IsFullFreePoint()
	{
		// Needs an exact match. For example, a count of 5 with a cap of 5 gives true, but 6
		// against 5 gives false.
		if( freeTicketRunCount == curAccumRunCount )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// イベント期間である事をチェック
	/// </summary>
	/// <returns><c>true</c>, if event time was checked, <c>false</c> otherwise.</returns>
	public bool IsEventTime()
	{
		return GlobalService.Instance.SaleBonusMgr.CheckEventTime( startDate, endDate );
	}

	/// <summary>
	/// 残りの報酬数計算
	/// </summary>
	/// <returns>The remain reward.</returns>
	public int CheckRemainReward()
	{
		// Sums totalAmount and currentAmount only over rewards whose totalAmount is positive, then
		// returns the difference. For example, totals 10 and 5 with current amounts 3 and 5 give
		// 15 - 8 = 7, and a reward with totalAmount 0 is ignored. rewardList must be set before
		// this is called.
		int	cnt = 0;
		int	ccnt = 0;
		foreach( var reward in rewardList )
		{
			if( reward.totalAmount > 0 )
			{
				cnt += reward.totalAmount;
				ccnt += reward.currentAmount;
			}
		}
		return cnt - ccnt;
	}

	/// <summary>
	/// ガチャ実行が可能かどうか
	/// しきい値を超えていれば実行はできない
	/// </summary>
	public bool IsGotchaAvalable()
	{
		bool	ret = false;
		// Both the event period and a false expireGachaRun are required. Once both pass,
		// TICKET_GACHA is playable without checking rewards, and every other type needs a positive
		// remainder from CheckRemainReward.
		if( IsEventTime() && expireGachaRun == false )
		{
			if( gachaType == GachaType.TICKET_GACHA )
			{
				ret = true;
			}
			else
			if( CheckRemainReward() <= 0 )
			{
				ret = false;
			}
			else
			{
				ret = true;
			}
		}
		else
		{
			ret = false;
		}
		return ret;
	}

	public void SortRewardListByRewardID()
	{
		if( rewardList != null )
		{
			// Sorts by rewardId in ascending order. List.Sort is not stable, so entries with equal
			// ids may swap places.
			rewardList.Sort
			(
				( item1, item2 ) =>
				{
					if( item1.rewardId > item2.rewardId )
					{
						return 1;
					}
					else if( item1.rewardId == item2.rewardId )
					{
						return 0;
					}
					else
					{
						return -1;
					} 
				}
			);
		}
	}

	public void SetExtraInfo()
	{
		// The table values are localization ids. Passing false is a flag of GetLocalizationText
		// whose meaning is not shown here.
		gachaTitleText = MessageStr.GetLocalizationText( DataMap.GetInstance().GetIntData( "GachaInfo", "GachaTextTitle", machineId ), false );
		gachaGradeText = MessageStr.GetLocalizationText( DataMap.GetInstance().GetIntData( "GachaInfo", "GachaTextGrade", machineId ), false );

		string strGachaGrade	= DataMap.GetInstance().GetStrData( "GachaInfo", "GachaGrade", machineId );
		// Enum.Parse throws if the table string is null or is not a GachaGrade name.
		gachaGrade				= (GachaGrade)Enum.Parse(typeof(GachaGrade), strGachaGrade);
	}

	public void print()
	{
		// Logs only the identity and run counters, for debugging.
		string		str = string.Format( "machineId: {0} , runCount: {1}, freeTicketRunCount: {2}, curRunCount: {3}", machineId, runCount, freeTicketRunCount, curRunCount );
		OcDebug.LogInfomation( str );
	}
}

//-----------------------------------------

public class GachaRewardInfo
{
	public List<GachaRewardPartInfo> partList;
	public int machineId;
	public GachaRewardId rewardId;
	public int currentAmount;
	public int totalAmount;
	public string rewardDesc;
	public bool endYn;
}

public class GachaPayInfo
{
	public string productId;
	public int price;
	public int machineId;
	public int payItemId;
}

public class GachaRewardPartInfo
{
	public int machineId;
	public GachaRewardId rewardId;
	public int rewardPartId;
}

public class DORTERIOGetGotchaMachineList : DORTERIOBase
{
	private const string apiUrl = "/api/gacha/machineList";
	
	public static void Request(HttpCommand<ResGetGotchaMachineList>.CompleteHandler callback)
	{
		ReqGetGotchaMachineList requrestParam = new ReqGetGotchaMachineList();
		HttpCommand<ResGetGotchaMachineList>.MakeCommand(requrestParam, apiUrl, callback);
	}
}
