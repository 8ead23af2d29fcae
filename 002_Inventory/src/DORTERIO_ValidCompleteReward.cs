/*
 * Sends a gacha machineId, a reward id and a reward history id to the validate complete reward
 * path. The reply adds no fields to ResBase, so callers read only the common result.
 */
using UnityEngine;


public class ReqValicateCompleteReward				: ReqBase{ public int machineId; public GachaRewardId rewardId; public long gachaRewardHistoryId; }
public class ResValicateCompleteReward				: ResBase{ }

public class DORTERIOValicateCompleteReward : DORTERIOBase
{
	private	const string	apiUrl = "/api/gacha/validateCompleteReward";


	public static void Request(int machineId, GachaRewardId rewardId, long gachaRewardHistoryId, HttpCommand<ResValicateCompleteReward>.CompleteHandler callback)
	{
		// gachaRewardHistoryId is a long, and it is passed through unchanged together with the
		// GachaRewardId enum.
		var param = new ReqValicateCompleteReward { machineId = machineId, rewardId = rewardId, gachaRewardHistoryId = gachaRewardHistoryId };
		HttpCommand<ResValicateCompleteReward>.MakeCommand(param, apiUrl, callback);
	}

}
