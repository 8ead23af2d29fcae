public class ShopEventManager
{
	/// <summary>
	/// Values are the item ids of the bonus rewards, which are read straight as this type.
	/// </summary>
	public enum ShopBonusType
	{
		Ruby = (int)SolreVel.EItemNum.FreeRuby,
		Chip = (int)SolreVel.EItemNum.GameMoney,
		Coin = (int)SolreVel.EItemNum.Coin,
		Wall = (int)SolreVel.EItemNum.Wall30,
		LongPush = (int)SolreVel.EItemNum.LongPush1
	}

	public enum ShopSaleType
	{
		Ruby,
		Chip
	}
}
