/// <summary>
/// The three card types come first, because GPBaseChanceDirection fills its reward slots by
/// casting the slot index.
/// </summary>
public enum ChanceCardType
{
	STAMP,
	JACKPOT,
	ITEM
}
