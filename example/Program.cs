/*
 * Saves an account, books two transactions and one standing order against it, prints what each
 * loader returns, then deletes the account and prints what is still found for it. The transactions
 * and the order are tied to the account only through AccountGuid, which is copied from
 * account.Guid after the account is saved.
 */
using System;
using TransACTION;

// One pass through the library: an account, its transactions, a standing order run once,
// then the account closed with all that it holds.
class Program
{
	static void Main()
	{
		Account account = new Account();
		account.AccountName = "Household";
		account.Save();

		Transaction salary = new Transaction();
		salary.AccountGuid = account.Guid;
		salary.Type = TransactionType.Credit;
		salary.Value = 2500.00M;
		salary.Service = "Salary";
		salary.Save();

		Transaction groceries = new Transaction();
		groceries.AccountGuid = account.Guid;
		// No Type is set here, so groceries keeps Transaction's default type.
		groceries.Value = 84.30M;
		groceries.Service = "Groceries";
		groceries.Save();

		Order rent = new Order();
		rent.AccountGuid = account.Guid;
		rent.Type = TransactionType.Debit;
		rent.OType = OrderType.StandingOrder;
		rent.Service = "Rent";
		rent.Value = 900.00M;
		rent.Save();
		// As the run test shows, Run books a transaction with the order's service, type and value,
		// and moves NextRun on one month. The listing below should therefore show three
		// transactions.
		rent.Run();

		foreach (Account stored in Accounts.LoadAllAccounts())
		{
			Console.WriteLine("Account {0} ({1})", stored.AccountName, stored.Type);
		}
		foreach (Transaction transaction in Transactions.LoadAllTransactionsByAccount(account))
		{
			// {1,-6} left-aligns the type in six characters, and {2,8:0.00} right-aligns the value
			// in eight characters with two decimals, so 84.30M prints as "   84.30".
			Console.WriteLine("  {0:d} {1,-6} {2,8:0.00} {3}", transaction.Date, transaction.Type, transaction.Value, transaction.Service);
		}
		foreach (Order order in Orders.LoadAllOrdersByAccount(account))
		{
			Console.WriteLine("  {0} {1} {2:0.00}, next run {3:d}", order.OType, order.Service, order.Value, order.NextRun);
		}

		// The delete test shows that this also removes the account's transactions and orders. The
		// loaders still run afterwards because they match on account.Guid alone, so both counts
		// should print as 0.
		account.Delete();
		Console.WriteLine("Closed: {0} transactions, {1} orders left",
		                  Transactions.LoadAllTransactionsByAccount(account).Count,
		                  Orders.LoadAllOrdersByAccount(account).Count);
	}
}
