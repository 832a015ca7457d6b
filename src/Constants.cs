/*
 * Holds the one connection to TransACTION.sdf that every data class opens and closes around each
 * command. On first use of the class, it creates the file and the Accounts, Orders and
 * Transactions tables if the file is missing. Errors during creation are shown in a message box
 * and not rethrown.
 */
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;

namespace TransACTION
{
	public static class Constants
	{
		#region Fields

		private const string DatabaseFile = "TransACTION.sdf";
		/// <summary>
		/// The path is relative, so the file is found or created in the current working directory.
		/// File.Exists in the static constructor resolves it the same way.
		/// </summary>
		private const string ConnectionString = "Data Source=" + DatabaseFile;

		/// <summary>
		/// The one connection that every class opens and closes.
		/// </summary>
		public static readonly SqlCeConnection Connection = new SqlCeConnection(ConnectionString);

		#endregion

		#region Constructor

		/// <summary>
		/// Runs once, on first access to Constants. Connection has already been built by its field
		/// initializer, but it is not yet open.
		/// </summary>
		static Constants()
		{
			if (!File.Exists(DatabaseFile))
			{
				CreateDatabase();
			}
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// Makes the database file and its tables. Column order matches each INSERT's VALUES list.
		/// </summary>
		private static void CreateDatabase()
		{
			string[] tables =
			{
				"CREATE TABLE Accounts (Guid uniqueidentifier, AccountName nvarchar(100), Created datetime," +
				" LastTransaction datetime, Password nvarchar(100), Type tinyint)",
				"CREATE TABLE Orders (Guid uniqueidentifier, AccountGuid uniqueidentifier, Type tinyint," +
				" Service nvarchar(255), Value money, OType tinyint, NextRun datetime, LastRun datetime, Days int," +
				" EndDate datetime, Status tinyint)",
				"CREATE TABLE Transactions (Guid uniqueidentifier, AccountGuid uniqueidentifier, Type tinyint," +
				" Value money, Date datetime, Note nvarchar(255), Service nvarchar(255))"
			};

			try
			{
				// SqlCeEngine.CreateDatabase throws SqlCeException if the file already exists. The
				// File.Exists check in the constructor avoids that case.
				new SqlCeEngine(ConnectionString).CreateDatabase();
				Connection.Open();
				foreach (string table in tables)
				{
					// Tables are created in array order. If one fails, the catch skips the rest of
					// the loop.
					new SqlCeCommand(table, Connection).ExecuteNonQuery();
				}
			}
			catch (SqlCeException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Connection.Close();
			}
		}

		#endregion
	}
}
