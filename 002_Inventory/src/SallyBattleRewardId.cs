/// <summary>
/// Has no named members, so any value it holds is a cast int, zero by default.
/// </summary>
public enum SallyBattleRewardId
{
}
