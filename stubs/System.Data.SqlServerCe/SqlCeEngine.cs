// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only:
// it hands the work to SQLite through Mono.Data.Sqlite.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeEngine
	{
		private readonly string connectionString;

		public SqlCeEngine(string connectionString)
		{
			this.connectionString = connectionString;
		}

		// Makes the empty database file that the connection string names.
		public void CreateDatabase()
		{
			string file = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
			if (File.Exists(file))
			{
				throw new SqlCeException("The database file already exists: " + file, null);
			}
			SqliteConnection.CreateFile(file);
		}
	}
}
