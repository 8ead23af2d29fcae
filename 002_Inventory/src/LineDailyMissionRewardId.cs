/// <summary>
/// The server names a daily mission's reward; CoinShower looks the name up in the RewardEnumID column
/// of the DailyMissionReward table.
/// </summary>
public enum LineDailyMissionRewardId
{
	COIN,
	RUBY,
	CHIP_BOX,
	GOLD_BAR,
	ITEM_BIG_BASKET,
	ITEM_WALL,
	CHIP
}
