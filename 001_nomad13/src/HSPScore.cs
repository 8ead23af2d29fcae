/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPScore
{
	private int scoreNum;

	public HSPScore(int scoreNum)
	{
		this.scoreNum = scoreNum;
	}
}
