/// <summary>
/// Stamp id given when a chance card yields a stamp.
/// </summary>
public class UserStamp
{
	public int stampId;
}
