public class ComebackUserMap
{
	/// <summary>
	/// Dormancy status of the player; NONE means there is no comeback reward to give.
	/// </summary>
	public static class Status
	{
		public const long NONE = 0;
	}
}
