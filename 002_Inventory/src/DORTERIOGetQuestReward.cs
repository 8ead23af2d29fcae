/*
 * Claims a quest reward: Request puts the questId into a ReqGetQuestReward and sends it to the
 * receive-reward endpoint, and the callback receives the returned QuestReward.
 */
using UnityEngine;

public class ReqGetQuestReward: ReqBase
{
	public int questId;
}

public class ResGetQuestReward: ResBase
{
	public QuestReward	questReward;
}

public class DORTERIOGetQuestReward: DORTERIOBase
{
	private const string apiUrl = "/api/quest/receiveReward";
	
	public static void Request(int questId, HttpCommand<ResGetQuestReward>.CompleteHandler callback) 
	{
		var req = new ReqGetQuestReward();
		req.questId = questId;
		HttpCommand<ResGetQuestReward>.MakeCommand(req, apiUrl, callback);
	}
}
