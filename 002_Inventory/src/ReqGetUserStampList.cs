/*
 * Fetches a target user's stamp list: Request puts targetNo into targetId, and the reply carries
 * both the stamps and the collection set info. CollectionSetReward describes one theme's reward
 * and how often it can be given again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Get user stamp list.
/// </summary>
public class ReqGetUserStampList: ReqBase
{
	public long targetId;
}

public class CollectionSetReward
{
	public int gameId; // game id
	public int themeId;		// 테마id
	public int rewardItem;	// 보상 아이템
	public int rewardAmount;// 보상개수
	public int interval;	// 재보상주기
}

public class ResGetUserStampList : ResBase
{
	public List<DORTERIOStamp> stampList;
	public List<CollectionSetInfo> collectionSetList;
}

public class DORTERIOGetUserStampList: DORTERIOBase
{
	private const string apiUrl = "/api/stamp/getUserStampList";
	
	public static void Request(long targetNo, HttpCommand<ResGetUserStampList>.CompleteHandler callback) 
	{
		var req = new ReqGetUserStampList();
		req.targetId = targetNo;
		HttpCommand<ResGetUserStampList>.MakeCommand(req, apiUrl, callback);
	}
}
