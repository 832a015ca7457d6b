// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only:
// it hands the work to SQLite through Mono.Data.Sqlite.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeException : DbException
	{
		public SqlCeException(string message, Exception innerException) : base(message, innerException)
		{
		}

		// Runs one call into SQLite and hands its errors on as SqlCeException.
		internal static T Wrap<T>(Func<T> call)
		{
			try
			{
				return call();
			}
			catch (SqliteException ex)
			{
				throw new SqlCeException(ex.Message, ex);
			}
		}
	}
}
