/// <summary>
/// An object of the Java side, addressed by the number it arrives as in a reply.
/// </summary>
public class HSPFacebookProfile
{
	private int facebookProfileNum;

	public HSPFacebookProfile(int facebookProfileNum)
	{
		this.facebookProfileNum = facebookProfileNum;
	}
}
