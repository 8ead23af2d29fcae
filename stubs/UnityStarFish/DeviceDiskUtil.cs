// Stand-in for UnityStarFish's DeviceDiskUtil: the free space, in megabytes, of the disk that holds
// the app's data folder on this machine.
using System.IO;
using UnityEngine;

namespace UnityStarFish
{
	public static class DeviceDiskUtil
	{
		public static int GetFreeDiskspace()
		{
			string path = Path.GetFullPath(Application.persistentDataPath);
			DriveInfo disk = null;
			foreach (DriveInfo drive in DriveInfo.GetDrives())
			{
				if (drive.IsReady && path.StartsWith(drive.Name) && (disk == null || drive.Name.Length > disk.Name.Length))
				{
					disk = drive;
				}
			}
			return (int)(disk.AvailableFreeSpace / (1024 * 1024));
		}
	}
}
