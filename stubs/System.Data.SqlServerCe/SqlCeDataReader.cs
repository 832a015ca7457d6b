// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only:
// it hands the work to SQLite through Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeDataReader
	{
		private readonly SqliteDataReader inner;

		internal SqlCeDataReader(SqliteDataReader inner)
		{
			this.inner = inner;
		}

		public object this[string name]
		{
			get { return inner[name]; }
		}

		public bool Read()
		{
			return SqlCeException.Wrap(() => inner.Read());
		}

		public void Close()
		{
			inner.Close();
		}
	}
}
