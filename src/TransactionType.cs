/*
 * Lists Credit and Debit, the two types shared by orders and transactions.
 */
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace TransACTION
{
	public enum TransactionType : byte
	{
		Credit,
		Debit
	}
}
