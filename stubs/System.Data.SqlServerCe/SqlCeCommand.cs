// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only:
// it hands the work to SQLite through Mono.Data.Sqlite.
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	public class SqlCeCommand
	{
		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			CommandText = commandText;
			Connection = connection;
			CommandType = CommandType.Text;
			Parameters = new List<SqlCeParameter>();
		}

		public string CommandText { get; set; }
		public CommandType CommandType { get; set; }
		public SqlCeConnection Connection { get; set; }
		public List<SqlCeParameter> Parameters { get; private set; }

		public SqlCeDataReader ExecuteReader()
		{
			return SqlCeException.Wrap(() => new SqlCeDataReader(ToSqlite().ExecuteReader()));
		}

		public int ExecuteNonQuery()
		{
			return SqlCeException.Wrap(() => ToSqlite().ExecuteNonQuery());
		}

		private SqliteCommand ToSqlite()
		{
			SqliteCommand command = new SqliteCommand(CommandText, Connection.Inner);
			foreach (SqlCeParameter parameter in Parameters)
			{
				// Names given without '@' bind to '@name' in the SQL.
				string name = parameter.ParameterName.StartsWith("@") ? parameter.ParameterName : "@" + parameter.ParameterName;
				command.Parameters.AddWithValue(name, parameter.Value);
			}
			return command;
		}
	}
}
