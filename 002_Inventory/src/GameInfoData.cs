/// <summary>
/// Row ids of the GameInfo table.
/// </summary>
public enum GameInfoData
{
	SpecialCoin_BigShort_Signal = 17,
	SpecialCoin_BigLong_Signal = 18
}
