/*
 * Loads, saves and deletes scheduled payment orders in the Orders table through the shared
 * Constants.Connection, and turns an order into a transaction when it runs. Save looks the order
 * up by Guid to pick INSERT or UPDATE. Run saves a new Transaction copied from the order, moves
 * NextRun on a month and saves the order. Each database call opens the connection and closes it in
 * finally, and SQL errors appear in a message box.
 */
using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace TransACTION
{
	public enum OrderType : byte
	{
		StandingOrder,
		DirectDebit
	}

	public class Order
	{
		#region Constructor

		/// <summary>
		/// AccountGuid starts as Guid.Empty and must be set before Run, which copies it into the
		/// transaction.
		/// </summary>
		public Order()
		{
			this.Guid = Guid.NewGuid();
			this.AccountGuid = Guid.Empty;
			this.Type = TransactionType.Credit;
			this.Service = String.Empty;
			this.Value = 0.0M;
			this.OType = OrderType.DirectDebit;
			this.NextRun = DateTime.Now;
			this.LastRun = DateTime.Now;
			this.Days = 0;
			this.EndDate = DateTime.Now;
			this.Status = true;
		}

		#endregion

		#region Properties

		public Guid Guid{get; set;}
		public Guid AccountGuid{get; set;}
		public TransactionType Type{get; set;}
		public string Service{get; set;}
		public decimal Value{get; set;}
		public OrderType OType{get; set;}
		public DateTime NextRun{get; set;}
		public DateTime LastRun{get; set;}
		public int Days{get; set;}
		public DateTime EndDate{get; set;}
		public bool Status{get; set;}

		#endregion

		#region Class Methods

		/// <summary>
		/// A SqlCeException is shown and then rethrown. With several matching rows the last one
		/// read wins.
		/// </summary>
		public static Order LoadOrderByGuid(Guid guid)
		{
			// Defaults survive when no row matches, including a fresh Guid, which Save reads as
			// "not yet stored".
			Order order = new Order();

			SqlCeCommand command = new SqlCeCommand("SELECT * FROM Orders WHERE Guid=@Guid",
			                                        Constants.Connection);
			
			SqlCeDataReader reader = null;

			try
			{
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Guid", guid));
				command.CommandType = System.Data.CommandType.Text;
				command.Connection.Open();
				reader = command.ExecuteReader();
				
				while (reader.Read())
				{
					order.Guid = new Guid(reader["Guid"].ToString());
					order.AccountGuid = new Guid(reader["AccountGuid"].ToString());
					order.Days = (int)reader["Days"];
					order.EndDate = (DateTime)reader["EndDate"];
					order.LastRun = (DateTime)reader["LastRun"];
					order.NextRun = (DateTime)reader["NextRun"];
					order.OType = (OrderType)Enum.Parse(typeof(OrderType), reader["OType"].ToString());
					order.Service = (string)reader["Service"];
					// Status is read as a byte: 1 gives true, and every other value, including 0,
					// gives false.
					order.Status = (byte)reader["Status"] == 1;
					// Type reuses the TransactionType enum, so Run can copy it straight into the
					// transaction.
					order.Type = (TransactionType)Enum.Parse(typeof(TransactionType), reader["Type"].ToString());
					order.Value = (decimal)reader["Value"];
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
			return order;
		}

		public void Save()
		{
			SqlCeCommand command = new SqlCeCommand("", Constants.Connection);

			try
			{
				// No row matches when the order that comes back has another Guid.
				if (LoadOrderByGuid(this.Guid).Guid != this.Guid)
				{
					// No column names are listed, so the values must follow the table's column
					// order: Guid, AccountGuid, Type, Service, Value, OType, NextRun, LastRun,
					// Days, EndDate, Status.
					command.CommandText = "INSERT INTO Orders VALUES" +
										  " (@Guid, @AccountGuid, @Type, @Service, @Value, @OType, @NextRun, @LastRun, @Days, @EndDate, @Status)";
				}
				else
				{
					command.CommandText = "UPDATE Orders SET" +
										  " AccountGuid=@AccountGuid, Type=@Type, Service=@Service, Value=@Value, OType=@OType," +
										  " NextRun=@NextRun, LastRun=@LastRun, Days=@Days, EndDate=@EndDate, Status=@Status" +
										  " WHERE Guid=@Guid";
				}

				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Guid", this.Guid));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("AccountGuid", this.AccountGuid));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Type", this.Type));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Service", this.Service));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Value", this.Value));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("OType", this.OType));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("NextRun", this.NextRun));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("LastRun", this.LastRun));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Days", this.Days));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("EndDate", this.EndDate));
				command.Parameters.Add(new System.Data.SqlServerCe.SqlCeParameter("Status", this.Status));
				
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
		/// Removes only this order's row; unlike Account.Delete, it removes no transactions.
		/// </summary>
		public void Delete()
		{
			SqlCeCommand command = new SqlCeCommand("DELETE FROM Orders WHERE Guid=@Guid",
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

		/// <summary>
		/// Records one payment: a transaction with this order's account, service, type and value is
		/// saved. It is dated at the moment of running, not at NextRun. The order is then advanced
		/// and saved again.
		/// </summary>
		public void Run()
		{
			Transaction trans = new Transaction();
			trans.AccountGuid = this.AccountGuid;
			trans.Date = DateTime.Now;
			trans.Service = this.Service;
			trans.Type = this.Type;
			trans.Value = this.Value;
			trans.Save();
			
			// AddMonths keeps the day where the month has it and otherwise uses the month's last
			// day: 31 January gives 28 or 29 February, and later runs then stay on that day.
			this.NextRun = this.NextRun.AddMonths(1);
			this.Save();
		}

		#endregion
	}
}
