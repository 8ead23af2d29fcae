/// <summary>
/// Declares no members, so its default value, 0, has no name when it is printed.
/// </summary>
public enum SallyBattleRewardProType
{
}
