// Stands in for Mono.Data.Sqlite's SqliteConnection, handing on to Microsoft.Data.Sqlite.
using System;

namespace Mono.Data.Sqlite
{
	public class SqliteConnection : IDisposable
	{
		const string FilePrefix = "URI=file:";

		readonly Microsoft.Data.Sqlite.SqliteConnection connection;

		// The scripts name the file as "URI=file:<path>". Mono pools no connections, so the file is let
		// go on Close and may be written over before the next Open.
		public SqliteConnection(string connectionString)
		{
			var builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
			{
				DataSource = connectionString.Substring(FilePrefix.Length),
				Pooling = false,
			};
			connection = new Microsoft.Data.Sqlite.SqliteConnection(builder.ToString());
		}

		public void Open()
		{
			connection.Open();
		}

		public void Close()
		{
			connection.Close();
		}

		public SqliteCommand CreateCommand()
		{
			return new SqliteCommand(connection.CreateCommand());
		}

		public void Dispose()
		{
			connection.Dispose();
		}
	}
}
