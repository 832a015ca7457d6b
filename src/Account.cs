/*
 * Loads, stores and deletes account records in the Accounts table through the shared
 * Constants.Connection, and keeps loaded accounts in a list matched by Guid. Every database method
 * opens that connection, runs one parameterized command and closes it in finally, so one call's
 * Open comes after the previous call's Close. Save first looks the account up by Guid to choose
 * INSERT or UPDATE, and Delete clears the account's transactions and orders before its own row.
 * SQL errors are shown in a message box.
 */
using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Collections.Generic;

namespace TransACTION
{
	public enum AccountType : byte
	{
		Current,
		Savings,
		CreditCard
	}

	/// <summary>
	/// Contains and Find compare by Guid, not by reference, so a separately loaded copy of a stored
	/// account still matches.
	/// </summary>
	public class Accounts : List<Account>
	{
		#region Constructor

		public Accounts(){}

		#endregion

		#region Class Methods

		/// <summary>
		/// On a SqlCeException the message is shown and the accounts read before the failure are
		/// returned, possibly none.
		/// </summary>
		public static Accounts LoadAllAccounts()
		{
			Accounts accounts = new Accounts();

			SqlCeCommand command = new SqlCeCommand("SELECT * FROM Accounts",
			                                        Constants.Connection);
			
			SqlCeDataReader reader = null;

			try
			{
				command.CommandType = System.Data.CommandType.Text;
				command.Connection.Open();
				reader = command.ExecuteReader();
				
				while (reader.Read())
				{
					Account account = new Account();
					
					account.AccountName = (string)reader["AccountName"];
					account.Created = (DateTime)reader["Created"];
					// The value passes through its string form to the Guid constructor; text not
					// in Guid format raises FormatException, which the SqlCeException handler does
					// not catch.
					account.Guid = new Guid(reader["Guid"].ToString());
					account.LastTransaction = (DateTime)reader["LastTransaction"];
					account.Password = (string)reader["Password"];
					// Enum.Parse takes a name or a number, so "Savings" and "1" both give Savings
					// and "2" gives CreditCard.
					account.Type = (AccountType)Enum.Parse(typeof(AccountType), reader["Type"].ToString());
					
					accounts.Add(account);
				}
			}
			catch (SqlCeException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				command.Connection.Close();
			}
			return accounts;
		}

		/// <summary>
		/// Each account's Save opens and closes the connection itself, and a SqlCeException in one
		/// account is shown without stopping the rest.
		/// </summary>
		public void SaveAll()
		{
			foreach (Account account in this)
			{
				account.Save();
			}
		}

		public bool Contains(Account account)
		{
			foreach (Account acc in this)
			{
				if (acc.Guid == account.Guid)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the zero-based position of the first Guid match, or -1; a match on the third
		/// item gives 2.
		/// </summary>
		public int Find(Account account)
		{
			int index = 0;
			foreach (Account acc in this)
			{
				if (acc.Guid == account.Guid)
				{
					return index;
				}
				index++;
			}
			return -1;
		}

		#endregion
	}

	public class Account
	{
		#region Constructor

		/// <summary>
		/// A new account has a fresh Guid that matches no stored row, so its first Save inserts it.
		/// </summary>
		public Account()
		{
			this.AccountName = String.Empty;
			this.Created = DateTime.Now;
			this.Guid = Guid.NewGuid();
			this.LastTransaction = DateTime.Now;
			this.Password = String.Empty;
			this.Type = AccountType.Current;
		}

		#endregion

		#region Properties

		public Guid Guid{get; set;}
		public string AccountName{get; set;}
		public DateTime Created{get; set;}
		public DateTime LastTransaction{get; set;}
		public string Password{get; set;}
		public AccountType Type{get; set;}

		#endregion

		#region Class Methods

		/// <summary>
		/// Unlike LoadAllAccounts, a SqlCeException is shown and then rethrown. With several
		/// matching rows the last one read wins.
		/// </summary>
		public static Account LoadAccountByGuid(Guid guid)
		{
			SqlCeCommand command = new SqlCeCommand("SELECT * FROM Accounts WHERE Guid=@Guid",
			                                        Constants.Connection);
			
			SqlCeDataReader reader = null;
			// When no row matches, the defaults come back unchanged: empty name, fresh Guid,
			// current time. Save treats the fresh Guid as "not yet stored".
			Account account = new Account();

			try
			{
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Guid", guid));
				command.CommandType = System.Data.CommandType.Text;
				command.Connection.Open();
				reader = command.ExecuteReader();
				
				while (reader.Read())
				{
					account.AccountName = (string)reader["AccountName"];
					account.Created = (DateTime)reader["Created"];
					account.Guid = new Guid(reader["Guid"].ToString());
					account.LastTransaction = (DateTime)reader["LastTransaction"];
					account.Password = (string)reader["Password"];
					account.Type = (AccountType)Enum.Parse(typeof(AccountType), reader["Type"].ToString());
				}
			}
			catch (SqlCeException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				throw;
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				command.Connection.Close();
			}
			return account;
		}

		/// <summary>
		/// The lookup closes the shared connection in its own finally block, which lets this method
		/// open it again below.
		/// </summary>
		public void Save()
		{
			SqlCeCommand command = new SqlCeCommand("", Constants.Connection);

			try
			{
				// No row matches when the account that comes back has another Guid.
				if (LoadAccountByGuid(this.Guid).Guid != this.Guid)
				{
					// No column names are listed, so the values must follow the table's column
					// order.
					command.CommandText = "INSERT INTO Accounts VALUES" +
										  " (@Guid, @AccountName, @Created, @LastTransaction, @Password, @Type)";
				}
				else
				{
					command.CommandText = "UPDATE Accounts SET" +
										  " AccountName=@AccountName, Created=@Created, LastTransaction=@LastTransaction," +
										  " Password=@Password, Type=@Type" +
										  " WHERE Guid=@Guid";
				}

				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Guid", this.Guid));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("AccountName", this.AccountName));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Created", this.Created));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("LastTransaction", this.LastTransaction));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Password", this.Password));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Type", this.Type));

				command.CommandType = System.Data.CommandType.Text;
				command.Connection.Open();
				command.ExecuteNonQuery();
			}
			catch (SqlCeException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				command.Connection.Close();
			}
		}

		/// <summary>
		/// The account's transactions and orders are deleted first through their own collections,
		/// then the account row.
		/// </summary>
		public void Delete()
		{
			Transactions.LoadAllTransactionsByAccount(this).Delete();
			Orders.LoadAllOrdersByAccount(this).Delete();
			
			SqlCeCommand command = new SqlCeCommand("DELETE FROM Accounts WHERE Guid=@Guid",
			                                        Constants.Connection);

			try
			{
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Guid", this.Guid));

				command.CommandType = System.Data.CommandType.Text;
				command.Connection.Open();
				command.ExecuteNonQuery();
			}
			catch (SqlCeException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				command.Connection.Close();
			}
		}

		#endregion
	}
}
