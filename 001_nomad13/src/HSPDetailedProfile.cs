/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPDetailedProfile
{
	/// <summary>
	/// Cast from the int that the Java side sends for a gender.
	/// </summary>
	public enum HSPGender
	{
	}

	private int detailedProfileNum;

	public HSPDetailedProfile(int detailedProfileNum)
	{
		this.detailedProfileNum = detailedProfileNum;
	}
}
