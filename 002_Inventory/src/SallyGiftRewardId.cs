/// <summary>
/// The SS prizes are the lowest ids, so SallyGiftExchangePopup tells them apart with one
/// comparison.
/// </summary>
public enum SallyGiftRewardId
{
	SS_RUBY_100,
	SS_RUBY_50,
	SS_WALL_10
}
