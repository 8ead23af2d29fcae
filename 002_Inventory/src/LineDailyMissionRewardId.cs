public enum LineDailyMissionRewardId
{
}
