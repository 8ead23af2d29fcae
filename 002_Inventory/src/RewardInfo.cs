/// <summary>
/// Reward items of a social reward message, with the wakeup member and the mission bonus it comes
/// from.
/// </summary>
public class RewardInfo : MissionBonusRewardInfo
{
	public long wakeupMemberNo;
	public LineDailyMissionBonusId missionBonusId;
}
