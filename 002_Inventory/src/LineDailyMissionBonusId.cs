/// <summary>
/// The type of RewardInfo's missionBonusId, the mission bonus that a social reward message comes
/// from.
/// </summary>
public enum LineDailyMissionBonusId
{
}
