/// <summary>
/// Reward ids of a gacha machine as the server numbers them, starting at 1.
/// </summary>
public enum GachaRewardId
{
}
