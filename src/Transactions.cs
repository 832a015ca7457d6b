/*
 * Loads every transaction row whose AccountGuid matches an account and builds a Transaction from
 * each row, column by column. The load opens the shared connection, reads all rows, then closes
 * the reader and the connection in finally, so the next caller can open the connection again.
 * Delete hands each listed transaction to its own Delete in turn.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace TransACTION
{
    /// <summary>
    /// A list of one account's transactions, with a bulk delete.
    /// </summary>
    public class Transactions : List<Transaction>
    {
        public Transactions()
        {
        }

        /// <summary>
        /// Only account.Guid is used. An account with no rows, or one already deleted, gives an
        /// empty list. A SQL error shows a message box and returns whatever rows were read before
        /// it.
        /// </summary>
        public static Transactions LoadAllTransactionsByAccount(Account account)
        {
            Transactions returnList = new Transactions();
            SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM Transactions WHERE AccountGuid=@AccountGuid", Constants.Connection);
            SqlCeDataReader reader = null;

            try
            {
                // A null account throws here with a NullReferenceException. The catch does not
                // handle it, and finally then closes a connection that was never opened.
                cmd.Parameters.Add(new SqlCeParameter("AccountGuid", account.Guid));
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection.Open();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // The columns are read here, as in Transaction.LoadTransactionByGuid, because
                    // calling it would open the shared connection while it is open.
                    Transaction currentTransaction = new Transaction();
                    // Parsing the text form works whether the provider returns a Guid or a string.
                    currentTransaction.AccountGuid = new Guid(reader["AccountGuid"].ToString());
                    currentTransaction.Date = (DateTime)reader["Date"];
                    currentTransaction.Guid = new Guid(reader["Guid"].ToString());
                    // The Note and Service columns must hold text. A NULL column comes back as
                    // DBNull, and the cast would throw.
                    currentTransaction.Note = (string)reader["Note"];
                    currentTransaction.Service = (string)reader["Service"];
                    // Type is stored as tinyint, so ToString gives digits such as "1". Enum.Parse
                    // maps those digits to the member with that numeric value.
                    currentTransaction.Type = (TransactionType)Enum.Parse(typeof(TransactionType), reader["Type"].ToString());
                    currentTransaction.Value = (decimal)reader["Value"];
                    returnList.Add(currentTransaction);
                }
            }
            catch (SqlCeException sqlEx)
            {
                MessageBox.Show(sqlEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (reader != null) reader.Close();
                cmd.Connection.Close();
            }
            return returnList;
        }

        // delete all transactions in list from database
        public void Delete()
        {
            // Only the database rows go. The list keeps its items.
            foreach (Transaction transaction in this)
            {
                transaction.Delete();
            }
        }
    }
}
