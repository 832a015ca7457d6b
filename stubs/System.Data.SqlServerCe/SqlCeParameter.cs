// Stand-in for SQL Server Compact's ADO.NET provider (System.Data.SqlServerCe), which is Windows-only:
// it hands the work to SQLite through Mono.Data.Sqlite.
namespace System.Data.SqlServerCe
{
	public class SqlCeParameter
	{
		public SqlCeParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}

		public string ParameterName { get; set; }
		public object Value { get; set; }
	}
}
