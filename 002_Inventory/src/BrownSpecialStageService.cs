/*
 * Keeps server-sent special stage state in one lazily created instance: the letter list, jackpot
 * amount and counts, and contest entries. SetResponseGameStart fills it at game start.
 * SetResponseJackpotLetter overwrites the letter and jackpot fields after a letter result, and
 * ClearJackpotLetter resets that round result. The contest queries read only contestInfoList.
 */
using UnityEngine;
using System.Collections.Generic;

public class BrownSpecialStageService 
{
	private static BrownSpecialStageService instance;
	public int jackpotAmount ; 
	public int jackpotCointTotalCount;
	public int jackpotTotalCount;
	public List<int> letterList = new List<int>();
	public List<BrownContestDetailInfo> contestInfoList = new List<BrownContestDetailInfo>();
	public bool completeJackpot;
	public int rewardJackpotAmount ; 
	
	public BrownSpecialStageService()
	{
	}
	
	public static BrownSpecialStageService Instance 
	{
		get 
		{
			if( instance == null )
				instance = new BrownSpecialStageService();
			return instance;
		}
	}
	
	/// <summary>
	/// Both lists are replaced rather than appended to, and a null list in the response leaves the
	/// matching list empty. completeJackpot and rewardJackpotAmount keep their previous values.
	/// </summary>
	public void SetResponseGameStart( ResGameStart res )
	{
		letterList.Clear();
		if(null != res.brownStageLetterList)
			letterList.AddRange( res.brownStageLetterList );
		jackpotAmount = res.brownJackpotAmount;
		jackpotCointTotalCount = res.brownJackpotCoinTotalCnt;
		jackpotTotalCount = res.brownJackpotTotalCnt;
		contestInfoList.Clear();
		if(null != res.contestInfoList)
			contestInfoList.AddRange( res.contestInfoList );
	}
	
	public void SetResponseJackpotLetter( ResGetJackpotLetterByBrownSpecial res )
	{
		letterList.Clear();
		letterList.AddRange( res.letters );
		jackpotAmount = res.jackpotAmount;
		jackpotCointTotalCount = res.jackpotCoinTotalCnt;
		jackpotTotalCount = res.jackpotTotalCnt;
		completeJackpot = res.completeJackpot;
		rewardJackpotAmount = res.rewardJackpotAmount;
	}
	
	/// <summary>
	/// jackpotAmount and both counts are left untouched, so only the round result is reset.
	/// </summary>
	public void ClearJackpotLetter()
	{	
		letterList.Clear();
		completeJackpot = false;
		rewardJackpotAmount =0;
	}

	public BrownContestDetailInfo GetContest( BrownContestType contestType)
	{
		return contestInfoList.Find( item=> item.contestType == contestType );
	}

	/// <summary>
	/// True whenever a KING_JACKPOT_COIN contest is listed, whatever its dates; IsContestDay adds
	/// the date-window check on top.
	/// </summary>
	public bool IsContestEvent()
	{
		BrownContestDetailInfo contest = GetContest(BrownContestType.KING_JACKPOT_COIN);
		if( contest == null )
			return false;
		return true;
	}

	public bool IsContestDay()
	{
		BrownContestDetailInfo contest = GetContest(BrownContestType.KING_JACKPOT_COIN);
		if(null != contest)
			if( GlobalService.Instance.SaleBonusMgr.CheckEventTime(contest.startDate, contest.endDate) )
				return true;
		return false;
	}
}
