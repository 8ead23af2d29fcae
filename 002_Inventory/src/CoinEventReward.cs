/// <summary>
/// One coin promotion reward with item, amount and product id; ToString prints all three.
/// </summary>
public class CoinEventReward
{
	public int itemId;
	public int amount;
	public string productId;

	public override string ToString()
	{
		return string.Format("[itemId:{0} amount:{1} productId:{2}]", itemId, amount, productId);
	}
}
