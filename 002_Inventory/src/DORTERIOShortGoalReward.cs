/*
 * Claims the reward for a short goal identified by game id and order number. The game id enum is
 * cast to int for the packet, and the reply can carry the item and its key, a prize, chain combo
 * fever items and letters, and sally gift drops.
 */
using System.Collections.Generic;

public class ReqShortGoalReward : ReqBase
{
	public int gameId;

	public int orderNo;
}

public class ResShortGoalReward : ResBase
{
	public long itemKey;

	public ItemData item;

	public PrizeData prize;

	public List<ItemData> chainComboFeverReward;

	public List<JackpotLetter> chainComboRewardLetter;

	public List<ItemData> sallyGiftDropList;
}

public class DORTERIOShortGoalReward : DORTERIOBase
{
	private const string apiUrl = "/api/shortgoal/reward";

	public static void Request(SolreVel.GameID gameId, int orderNo, HttpCommand<ResShortGoalReward>.CompleteHandler callback)
	{
		ReqShortGoalReward packet = new ReqShortGoalReward
		{
			gameId = (int)gameId,
			orderNo = orderNo
		};
		HttpCommand<ResShortGoalReward>.MakeCommand(packet, DORTERIOShortGoalReward.apiUrl, callback);
	}
}
