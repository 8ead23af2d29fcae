/// <summary>
/// CHIP_GACHA and TICKET_GACHA are 0 and 1 because GotchaButtonInfo indexes its two button sets
/// by the value.
/// </summary>
public enum GachaType
{
	CHIP_GACHA,
	TICKET_GACHA,
	GachaNormal
}
