/// <summary>
/// One reward of a promotion or of a character daily mission.
/// </summary>
public class RewardItem
{
	public int itemId;
	public int amount;
	public bool useYn;
}
