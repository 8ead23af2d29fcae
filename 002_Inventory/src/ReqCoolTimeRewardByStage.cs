/*
 * Requests the cool-time reward for a theme's stage: Request casts the GameID enum to int for
 * gameId and sets themeID. The response brings set info, items, the server time and the granted
 * reward item.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ReqCoolTimeRewardByStage: ReqBase
{
	public int gameId;
	public int themeID;
}

public class ResCoolTimeRewardByStage: ResBase
{
	public List<CollectionSetInfo> setInfoList;
	public List<ItemData> itemList;

	public DateTime serverTime;
	public ItemData rewardItem;
}

public class DORTERIOCoolTimeRewardByStage: DORTERIOBase
{
	private const string apiUrl = "/api/theme/stage/coolTimeRewardByStageV2";

	public static void Request(SolreVel.GameID gameId, int themeId, HttpCommand<ResCoolTimeRewardByStage>.CompleteHandler callback)
	{
		var req = new ReqCoolTimeRewardByStage();
		req.gameId = (int)gameId;
		req.themeID = themeId;

		HttpCommand<ResCoolTimeRewardByStage>.MakeCommand(req, apiUrl, callback);
	}
}
