/*
 * Covers a monster hunting event. One call loads the current event history and its reward table. A
 * second call claims the reward for a given history id. The history tracks progress as an amount
 * against a goalAmount, between a start date and an end date. Each reward entry has an id, an
 * item, an amount and a probability with its type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/* -------------------------------------------------	
	이벤트 부분 최초 진입 리스트 불러옴.
---------------------------------------------------- */
public class ReqWinSallyEventInfo : ReqBase
{ 
}
/// <summary>
/// The reply to the event info call. rewardInfoList arrives in the server's order until
/// SortRewardListByRewardID is called.
/// </summary>
public class ResWinSallyEventInfo : ResBase
{ 
	public SallyBattleEventInfoHistory history;
	public List<SallyBattleEventRewardInfo> rewardInfoList;
	public BattleOppType oppType;

    // 보상 ID 순으로 정렬
    public void SortRewardListByRewardID()
	{
		// A null list is left alone, so calling this before rewardInfoList is filled does nothing.
		// An empty list sorts without effect.
		if (this.rewardInfoList != null) {
			rewardInfoList.Sort(delegate(SallyBattleEventRewardInfo item1, SallyBattleEventRewardInfo item2)
            {
                // The rewardId values are compared as enums, which means by their underlying
                // numbers, so the list ends up in ascending id order. List.Sort is not stable, so
                // entries with equal ids may swap places.
                return item1.rewardId.CompareTo(item2.rewardId);
            });
		}
	}
}

/* -------------------------------------------------	
이벤트 정보
---------------------------------------------------- */
public class SallyBattleEventInfoHistory
{
	/// <summary>
	/// historyId is the value that DORTERIOWinSallyEventReward.Request takes as its argument.
	/// </summary>
	public long historyId;
	public int itemId;
	public int amount;						//잡은 몬스터 횟수
	public int goalAmount;					//도달해야 하는 몬스터 횟수
	public DateTime startDate;			//시작 시간		
	public DateTime endDate;				//끝나는 시간
	public DateTime regDate;
	/// <summary>
	/// Flags whether the reward for this history has been received.
	/// </summary>
	public bool rewardYn;
}

/* -------------------------------------------------	
이벤트 보상 정보
---------------------------------------------------- */
public class SallyBattleEventRewardInfo
{
	public SallyBattleRewardId rewardId;
	public int itemId;
	public int amount;
	/// <summary>
	/// rewardProb is read together with rewardProbType. This type shows no rule that links the two.
	/// </summary>
	public int rewardProb;
	public bool useYn;
	public SallyBattleRewardProType rewardProbType;
}

public class DORTERIOWinSallyEventInfo : DORTERIOBase
{
	private const string apiUrl = "/api/event/sallyBattleEventInfo";

	public static void Request(HttpCommand<ResWinSallyEventInfo>.CompleteHandler callback)
    {
        // A plain ReqBase is sent here instead of ReqWinSallyEventInfo. Because that class
        // declares no fields, the body carries the same data.
        HttpCommand<ResWinSallyEventInfo>.MakeCommand(new ReqBase(), apiUrl, callback);
    }
}

/* -------------------------------------------------	
	이벤트 완료 후 보상을 가지고 있는 프로토콜 
---------------------------------------------------- */
public class ReqWinSallyEventReward : ReqBase
{ 
	public long historyId;
}
public class ResWinSallyEventReward : ResBase
{ 
	public List<SallyBattleEventRewardInfo> rewardInfoList;
}

/* -------------------------------------------------	
	보상 후 히스토리 초기화 시키는 프로토콜 
---------------------------------------------------- */
public class DORTERIOWinSallyEventReward : DORTERIOBase
{
	private const string apiUrl = "/api/sallyBattleEvent/getSallyBattleEventReward";
	/// <summary>
	/// Pass the historyId from ResWinSallyEventInfo.history. The reply lists the rewards that were
	/// granted.
	/// </summary>
	public static void Request(long historyId, HttpCommand<ResWinSallyEventReward>.CompleteHandler callback)
	{
		var param = new ReqWinSallyEventReward { historyId = historyId };
		HttpCommand<ResWinSallyEventReward>.MakeCommand(param, apiUrl, callback);
	}
}
