/*
 * Claims a tutorial quest reward by turning a reward type into a quest id.
 */
using System.Collections.Generic;

public class ReqQuestTypeTutorialReward : ReqBase
{
	public int questId;
}

public class ResQuestTypeTutorialReward : ResBase
{
	public List<ItemData> itemList;
}

public class DORTERIOQuestTypeTutorialReward : DORTERIOBase
{
	private const string apiUrl = "/api/quest/tutorialReward";

	public static void Request(SolreVel.QuestTypeTutorialRewardId rewardType, HttpCommand<ResQuestTypeTutorialReward>.CompleteHandler callback)
	{
		ReqQuestTypeTutorialReward packet = new ReqQuestTypeTutorialReward
		{
			questId = 100 + (int)rewardType
		};
		HttpCommand<ResQuestTypeTutorialReward>.MakeCommand(packet, DORTERIOQuestTypeTutorialReward.apiUrl, callback);
	}
}
