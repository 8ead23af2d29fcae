/// <summary>
/// Two contest kinds, numbered from zero: KING_JACKPOT 0, KING_JACKPOT_COIN 1.
/// </summary>
public enum BrownContestType
{
	KING_JACKPOT,
	KING_JACKPOT_COIN
}
