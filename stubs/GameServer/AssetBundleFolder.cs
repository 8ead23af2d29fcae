// Stands in for the game's asset-bundle server: files of the shipped asset-bundle folder, and each
// bundle as a zip of its folder, served by the game-server stand-in.
using System.IO;
using System.IO.Compression;
using Microsoft.Data.Sqlite;

namespace GameServer
{
	static class AssetBundleFolder
	{
		const string BundleSuffix = "(Android).unity3d";
		const string SqlExtension = ".sql";

		// The bytes at path under the folder, or null where there are none.
		public static byte[] Read(string folder, string path)
		{
			if (path.EndsWith(BundleSuffix))
			{
				return PackBundle(Path.Combine(folder, path.Substring(0, path.Length - BundleSuffix.Length)));
			}
			string file = Path.Combine(folder, path);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		// A bundle is a zip of its folder (empty where the folder is missing); a .sql file in it becomes
		// a SQLite database entry of the same name without the extension.
		static byte[] PackBundle(string bundleFolder)
		{
			var stream = new MemoryStream();
			using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
			{
				if (Directory.Exists(bundleFolder))
				{
					foreach (string file in Directory.GetFiles(bundleFolder, "*", SearchOption.AllDirectories))
					{
						string name = Path.GetRelativePath(bundleFolder, file);
						byte[] bytes;
						if (name.EndsWith(SqlExtension))
						{
							name = name.Substring(0, name.Length - SqlExtension.Length);
							bytes = BuildDatabase(File.ReadAllText(file));
						}
						else
						{
							bytes = File.ReadAllBytes(file);
						}
						using (Stream entry = zip.CreateEntry(name).Open())
						{
							entry.Write(bytes, 0, bytes.Length);
						}
					}
				}
			}
			return stream.ToArray();
		}

		static byte[] BuildDatabase(string sql)
		{
			string file = Path.GetTempFileName();
			try
			{
				var builder = new SqliteConnectionStringBuilder { DataSource = file, Pooling = false };
				using (var connection = new SqliteConnection(builder.ToString()))
				{
					connection.Open();
					using (SqliteCommand command = connection.CreateCommand())
					{
						command.CommandText = sql;
						command.ExecuteNonQuery();
					}
				}
				return File.ReadAllBytes(file);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
