// Stands in for Mono.Data.Sqlite's SqliteCommand, handing on to Microsoft.Data.Sqlite.
using System;

namespace Mono.Data.Sqlite
{
	/// <summary>
	/// Only CommandText, ExecuteReader and Dispose here; Mono's also offers ExecuteNonQuery.
	/// </summary>
	public class SqliteCommand : IDisposable
	{
		readonly Microsoft.Data.Sqlite.SqliteCommand command;

		internal SqliteCommand(Microsoft.Data.Sqlite.SqliteCommand command)
		{
			this.command = command;
		}

		public string CommandText
		{
			get { return command.CommandText; }
			set { command.CommandText = value; }
		}

		public SqliteDataReader ExecuteReader()
		{
			return new SqliteDataReader(command.ExecuteReader());
		}

		public void Dispose()
		{
			command.Dispose();
		}
	}
}
