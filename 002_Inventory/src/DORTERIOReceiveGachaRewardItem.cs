/*
 * Claims one gacha reward by sending the machine id and the reward history id to
 * "/api/gacha/receiveGachaRewardItem". The granted items come back as an ItemData list.
 */
using System.Collections.Generic;

public class ReqReceiveGachaRewardItem : ReqBase
{
	public int		machineId;				// マシンID
	public long		gachaRewardHistoryId;	// ガチャ報酬ID
}

public class ResReceiveGachaRewardItem : ResBase
{
	public List<ItemData>	rewardItemList;		// リストになっている
}

public class DORTERIOReceiveGachaRewardItem : DORTERIOBase
{
	protected const string	apiUrl = "/api/gacha/receiveGachaRewardItem";

	public static void Request( int machineId, long gachaRewardHistoryId, HttpCommand<ResReceiveGachaRewardItem>.CompleteHandler callback )
	{
		var reqReceiveGachaRewardItem			= new ReqReceiveGachaRewardItem();
		reqReceiveGachaRewardItem.machineId = machineId;
		// GachaRewardMsg carries machineId and gachaRewardHistoryId fields under the same names.
		reqReceiveGachaRewardItem.gachaRewardHistoryId = gachaRewardHistoryId;

		HttpCommand<ResReceiveGachaRewardItem>.MakeCommand( reqReceiveGachaRewardItem, apiUrl, callback );
	}
}
