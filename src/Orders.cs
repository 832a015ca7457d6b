using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace TransACTION   
{
    /// <summary>
    /// A list of one account's standing orders, with a bulk delete.
    /// </summary>
    public class Orders : List<Order>
    {
        public Orders()
        {
        }

        public static Orders LoadAllOrdersByAccount(Account account)
        {
            Orders returnList = new Orders();
            // Orders come back in no guaranteed sequence, because there is no ORDER BY.
            SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM Orders WHERE AccountGuid=@AccountGuid", Constants.Connection);
            SqlCeDataReader reader = null;

            try
            {
                cmd.Parameters.Add(new SqlCeParameter("AccountGuid", account.Guid));
                // Set commandtype to Text meaning the query itself is given in the Command
                cmd.CommandType = System.Data.CommandType.Text;
                // DBconnection is normal opening, needs to be opened after creation, before ExecuteReader
                cmd.Connection.Open();
                // ExecuteReader needs a connection open to read the query results
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Order currentOrder = new Order();
                    currentOrder.AccountGuid = new Guid(reader["AccountGuid"].ToString());
                    // Direct casts require the columns to be non-null. A DBNull, for example an
                    // unset EndDate, throws InvalidCastException, which is not caught.
                    currentOrder.Days = (int)reader["Days"];
                    currentOrder.EndDate = (DateTime)reader["EndDate"];
                    currentOrder.Guid = new Guid(reader["Guid"].ToString());
                    currentOrder.LastRun = (DateTime)reader["LastRun"];
                    currentOrder.NextRun = (DateTime)reader["NextRun"];
                    currentOrder.OType = (OrderType)Enum.Parse(typeof(OrderType), reader["OType"].ToString());
                    currentOrder.Service = (string)reader["Service"];
                    // Status is stored as a byte; only 1 reads as true, any other value as false.
                    currentOrder.Status = (byte)reader["Status"] == 1;
                    currentOrder.Type = (TransactionType)Enum.Parse(typeof(TransactionType), reader["Type"].ToString());
                    currentOrder.Value = (decimal)reader["Value"];
                    returnList.Add(currentOrder);
                }
            }
            catch (SqlCeException sqlEx)
            {
                MessageBox.Show(sqlEx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            finally
            {
                // DBreader needs to be closed explicitly
                if (reader != null) reader.Close();
                // DBconnection needs to be closed explicitly
                cmd.Connection.Close();
            }
            // On a database error, the orders read so far are still returned.
            return returnList;
        }

        // delete all orders in list from database
        public void Delete()
        {
            // Each order opens and closes the connection on its own, so an error partway through
            // leaves earlier deletions in place.
            foreach (Order order in this)
            {
                order.Delete();
            }
        }
    }
}
