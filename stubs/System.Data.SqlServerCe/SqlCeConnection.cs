// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only:
// it hands the work to SQLite through Mono.Data.Sqlite.
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeConnection
	{
		internal readonly SqliteConnection Inner;

		public SqlCeConnection(string connectionString)
		{
			Inner = new SqliteConnection(connectionString);
		}

		public void Open()
		{
			SqlCeException.Wrap(() => { Inner.Open(); return true; });
		}

		public void Close()
		{
			Inner.Close();
		}
	}
}
