/// <summary>
/// Values are the DailyMissionReward row ids, so they start at 1.
/// </summary>
public enum LineCharacterType
{
	BROWN = 1,
	MOON,
	JAMES,
	EDWARD,
	LEONARD,
	JESSICA,
	CONY
}
