/*
 * Claims a chain combo fever reward: Request copies the reward id and item key into the packet, in
 * the reverse of its parameter order, and the reply returns the user's item list through the
 * callback.
 */
using System.Collections.Generic;

public class ReqReceiveChainFeverReward : ReqBase
{
	public ChainComboFeverRewardId rewardId;

	public long itemKey;
}

public class ResReceiveChainFeverReward : ResBase
{
	public List<ItemData> userItemList;
}

public class DORTERIOReceiveChainFeverReward : DORTERIOBase
{
	private const string apiUrl = "/api/shortgoal/receiveChainComboFeverReward";

	public static void Request(long itemKey, ChainComboFeverRewardId rewardId, HttpCommand<ResReceiveChainFeverReward>.CompleteHandler callback)
	{
		ReqReceiveChainFeverReward packet = new ReqReceiveChainFeverReward
		{
			rewardId = rewardId,
			itemKey = itemKey
		};
		HttpCommand<ResReceiveChainFeverReward>.MakeCommand(packet, DORTERIOReceiveChainFeverReward.apiUrl, callback);
	}
}
