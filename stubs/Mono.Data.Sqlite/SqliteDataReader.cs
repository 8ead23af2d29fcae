// Stands in for Mono.Data.Sqlite's SqliteDataReader, handing on to Microsoft.Data.Sqlite.
using System;

namespace Mono.Data.Sqlite
{
	public class SqliteDataReader
	{
		readonly Microsoft.Data.Sqlite.SqliteDataReader reader;

		internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
		{
			this.reader = reader;
		}

		public int FieldCount
		{
			get { return reader.FieldCount; }
		}

		public bool Read()
		{
			return reader.Read();
		}

		public string GetName(int ordinal)
		{
			return reader.GetName(ordinal);
		}

		// Mono gives the type of the column as declared, read by SQLite's affinity rules (INTEGER as
		// Int64, NUMERIC as Decimal), and the stored value's type only where no type is declared.
		public Type GetFieldType(int ordinal)
		{
			string declaredType = reader.GetDataTypeName(ordinal).ToUpperInvariant();
			if (declaredType.Contains("INT"))
				return typeof(long);
			if (declaredType.Contains("CHAR") || declaredType.Contains("CLOB") || declaredType.Contains("TEXT"))
				return typeof(string);
			if (declaredType.Contains("BLOB"))
				return typeof(byte[]);
			if (declaredType.Contains("REAL") || declaredType.Contains("FLOA") || declaredType.Contains("DOUB"))
				return typeof(double);
			return typeof(decimal);
		}

		public string GetString(int ordinal)
		{
			return reader.GetString(ordinal);
		}

		public object GetValue(int ordinal)
		{
			return reader.GetValue(ordinal);
		}

		public void Close()
		{
			reader.Close();
		}
	}
}
