/// <summary>
/// Holds the single member ObtainCoin, which has the value 0.
/// </summary>
public enum GachaTicketHowToGet
{
	ObtainCoin
}
