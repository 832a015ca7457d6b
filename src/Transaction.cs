using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace TransACTION
{
    public class Transaction
    {
        public Transaction()
        {
            AccountGuid = Guid.Empty;
            Date = DateTime.Now;
            Guid = Guid.NewGuid();
            Note = string.Empty;
            Service = string.Empty;
            Type = TransactionType.Debit;
            Value = 0M;
        }

        public Guid Guid { get; set; }
        public Guid AccountGuid { get; set; }
        public TransactionType Type { get; set; }
        public decimal Value { get; set; }
        public DateTime Date { get; set; }
        public string Note { get; set; }
        public string Service { get; set; }

        //Load Transaction by Guid
        #region Load Transaction

        public static Transaction LoadTransactionByGuid(System.Guid guid)
        {
            // The query filters on the primary Guid. If several rows matched, the loop would keep
            // the last one.
            SqlCeCommand cmd       = new SqlCeCommand("SELECT * FROM Transactions WHERE Guid=@Guid", Constants.Connection);
            SqlCeDataReader reader = null;
            // When no row is found, this default object is returned with a fresh Guid and an empty
            // AccountGuid.
            Transaction returnTransaction = new Transaction();


            try
            {
                cmd.Parameters.Add(new SqlCeParameter("Guid", guid));
                // Set commandtype to Text meaning the query itself is given in the Command
                cmd.CommandType = System.Data.CommandType.Text;
                // DBconnection is normal opening, needs to be opened after creation, before ExecuteReader
                cmd.Connection.Open();
                // ExecuteReader needs a connection open to read the query results
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // AccountGuid and Guid are read through ToString so that both uniqueidentifier
                    // and string columns parse into a Guid.
                    returnTransaction.AccountGuid = new Guid(reader["AccountGuid"].ToString());
                    returnTransaction.Date = (DateTime)reader["Date"];
                    returnTransaction.Guid = new Guid(reader["Guid"].ToString());
                    returnTransaction.Note = (string)reader["Note"];
                    returnTransaction.Service = (string)reader["Service"];
                    // The Type column holds the enum name or number as text. An unknown value
                    // throws ArgumentException, which is not caught here.
                    returnTransaction.Type = (TransactionType)Enum.Parse(typeof(TransactionType), reader["Type"].ToString());
                    returnTransaction.Value = (decimal)reader["Value"];
                }
            }
            catch (SqlCeException sqlEx)
            {
                
                // Database errors are shown to the user and rethrown, so callers such as Save can
                // tell a failure from a missing row.
                MessageBox.Show(sqlEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;

            }
            finally
            {
                // DBreader needs to be closed explicitly
                if (reader != null) reader.Close();
                // DBconnection needs to be closed explicitly
                cmd.Connection.Close();
            }

            return returnTransaction;
        }

        #endregion        

        //Save changes to the transaction
        #region Save

        public void Save()
        {
            // The command text is chosen later inside the try block, after the existence check.
            SqlCeCommand cmd = new SqlCeCommand("", Constants.Connection);

            try
            {
                // LoadTransactionByGuid returns a default Transaction with a fresh Guid when no
                // row matches, so another Guid means the transaction is not yet stored.
                if (LoadTransactionByGuid(Guid).Guid != Guid)
                {
                    // Values are given by column position, so the parameter order must match the
                    // column order of the Transactions table.
                    cmd.CommandText = "INSERT INTO Transactions VALUES (@Guid, @AccountGuid, @Type, @Value, @Date, @Note, @Service)";
                }
                else
                {
                    cmd.CommandText = "UPDATE Transactions SET AccountGuid=@AccountGuid, Type=@Type, Value=@Value, Date=@Date, Note=@Note, Service=@Service WHERE Guid=@Guid";
                }                
                cmd.Parameters.Add(new SqlCeParameter("Guid", Guid));
                cmd.Parameters.Add(new SqlCeParameter("AccountGuid", AccountGuid));
                // The enum is passed as is, so its stored form depends on how SqlCeParameter maps
                // the enum value.
                cmd.Parameters.Add(new SqlCeParameter("Type", Type));
                cmd.Parameters.Add(new SqlCeParameter("Value", Value));
                cmd.Parameters.Add(new SqlCeParameter("Date", Date));
                cmd.Parameters.Add(new SqlCeParameter("Note", Note));
                cmd.Parameters.Add(new SqlCeParameter("Service", Service));
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlCeException sqlEx)
            {
                MessageBox.Show(sqlEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // LoadTransactionByGuid already opened and closed the same shared connection, so
                // it is closed here before Open is called again.
                cmd.Connection.Close();
            }
        }
        #endregion

        //Delete transaction
        #region Delete

        public void Delete()
        {
            // Deleting a Guid that has no row affects nothing and raises no error.
            SqlCeCommand cmd = new SqlCeCommand("DELETE FROM Transactions WHERE Guid=@Guid", Constants.Connection);

            try
            {
                cmd.Parameters.Add(new SqlCeParameter("Guid", Guid));
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlCeException sqlEx)
            {
                MessageBox.Show(sqlEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                cmd.Connection.Close();
            }
        }
        #endregion
    }
}
