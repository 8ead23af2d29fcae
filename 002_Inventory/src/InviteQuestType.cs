/// <summary>
/// Quests A to E are the InviteQuestReward rows 1 to 5; the rows in between are reached by
/// stepping the value.
/// </summary>
public enum InviteQuestType
{
	QUEST_NONE = 0,
	INVITE_QUEST_A = 1,
	INVITE_QUEST_C = 3,
	INVITE_QUEST_E = 5
}
