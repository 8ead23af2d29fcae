/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPCoinHistory
{
	private int coinHistoryNum;

	public HSPCoinHistory(int coinHistoryNum)
	{
		this.coinHistoryNum = coinHistoryNum;
	}
}
