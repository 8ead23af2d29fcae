// Stand-in for UnityStarFish's DeviceClipboard: the device clipboard, here text kept in memory.
namespace UnityStarFish
{
	public static class DeviceClipboard
	{
		public static string Text { get; set; }
	}
}
