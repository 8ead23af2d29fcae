/// <summary>
/// One quest reward: the id of the item that is given and how many of it.
/// </summary>
public class QuestReward
{
	public int itemId;
	public int amount;
}
