/*
 * Runs the Account, Transaction and Order classes and their list types against the real database
 * file, through helpers that create and save records. Nothing is cleaned up between tests, so each
 * test checks only rows tied to its own new account Guid and never counts totals across the file.
 */
using System;
using System.Linq;
using TransACTION;
using Xunit;

// Every class shares Constants.Connection, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransACTION.Tests
{
	public class DataLayerTests
	{
		/// <summary>
		/// Each helper saves once and returns the object, so a test can change it and save again to
		/// reach the update path.
		/// </summary>
		private static Account SavedAccount(string name)
		{
			Account account = new Account();
			account.AccountName = name;
			account.Save();
			return account;
		}

		private static Transaction SavedTransaction(Account account, string service)
		{
			Transaction transaction = new Transaction();
			transaction.AccountGuid = account.Guid;
			transaction.Service = service;
			transaction.Save();
			return transaction;
		}

		private static Order SavedOrder(Account account, bool status)
		{
			Order order = new Order();
			order.AccountGuid = account.Guid;
			order.Status = status;
			order.Save();
			return order;
		}

		[Fact]
		public void AccountIsInsertedThenUpdatedAndListed()
		{
			Account account = SavedAccount("Current");
			account.AccountName = "Household";
			account.Type = AccountType.Savings;
			// This second save of the same account must update its row. The Single check below
			// fails if it inserted a new one.
			new Accounts { account }.SaveAll();

			Account loaded = Account.LoadAccountByGuid(account.Guid);
			Assert.Equal("Household", loaded.AccountName);
			Assert.Equal(AccountType.Savings, loaded.Type);
			Accounts all = Accounts.LoadAllAccounts();
			Assert.Single(all, a => a.Guid == account.Guid);
			Assert.True(all.Contains(account));
			// Find returns an index into the loaded list, and that entry is read back here. The
			// next test shows Find returning -1 when nothing matches.
			Assert.Equal("Household", all[all.Find(account)].AccountName);
		}

		[Fact]
		public void UnknownAccountGivesDefaultsAndIsNotFound()
		{
			Guid unknown = Guid.NewGuid();
			// An unknown Guid still gives an Account object rather than null, with its name left
			// at String.Empty.
			Assert.Equal(String.Empty, Account.LoadAccountByGuid(unknown).AccountName);
			Assert.Equal(-1, Accounts.LoadAllAccounts().Find(new Account()));
		}

		[Fact]
		public void AccountWithEmptyNameSavedTwiceStaysOneRow()
		{
			// An empty name must still allow a later save to update the row, not add one.
			Account account = SavedAccount(String.Empty);
			account.Save();
			Assert.Single(Accounts.LoadAllAccounts(), a => a.Guid == account.Guid);
		}

		[Fact]
		public void DeletingAnAccountRemovesItsTransactionsAndOrders()
		{
			Account account = SavedAccount("Closing");
			SavedTransaction(account, "Salary");
			SavedOrder(account, true);

			account.Delete();

			// These loaders work on a deleted account because they query by its Guid alone.
			Assert.Empty(Transactions.LoadAllTransactionsByAccount(account));
			Assert.Empty(Orders.LoadAllOrdersByAccount(account));
			Assert.False(Accounts.LoadAllAccounts().Contains(account));
		}

		[Fact]
		public void TransactionsAreSavedListedByAccountAndDeleted()
		{
			Account account = SavedAccount("Transactions");
			Transaction salary = SavedTransaction(account, "Salary");
			salary.Value = 2500.50M;
			salary.Type = TransactionType.Credit;
			salary.Save();
			Transaction rent = SavedTransaction(account, "Rent");
			// This transaction belongs to a different account, so it must not appear in the
			// listing below.
			SavedTransaction(SavedAccount("Other"), "Other");

			Transaction loaded = Transaction.LoadTransactionByGuid(salary.Guid);
			Assert.Equal(2500.50M, loaded.Value);
			Assert.Equal(TransactionType.Credit, loaded.Type);
			Transactions listed = Transactions.LoadAllTransactionsByAccount(account);
			// SELECT has no ORDER BY, so row order isn't fixed. The services are sorted before
			// they are compared.
			Assert.Equal(new[] { "Rent", "Salary" }, listed.Select(t => t.Service).OrderBy(s => s));

			rent.Delete();
			Assert.Single(Transactions.LoadAllTransactionsByAccount(account));
			// Deleting the freshly loaded list removes every row still stored for the account.
			Transactions.LoadAllTransactionsByAccount(account).Delete();
			Assert.Empty(Transactions.LoadAllTransactionsByAccount(account));
		}

		[Fact]
		public void OrdersAreSavedListedByAccountAndDeleted()
		{
			Account account = SavedAccount("Orders");
			Order rent = SavedOrder(account, true);
			rent.Service = "Rent";
			rent.Days = 30;
			rent.Save();
			Order gym = SavedOrder(account, true);
			SavedOrder(SavedAccount("Other"), true);

			Order loaded = Order.LoadOrderByGuid(rent.Guid);
			Assert.Equal("Rent", loaded.Service);
			Assert.Equal(30, loaded.Days);
			Assert.Equal(2, Orders.LoadAllOrdersByAccount(account).Count);

			gym.Delete();
			Assert.Single(Orders.LoadAllOrdersByAccount(account));
			Orders.LoadAllOrdersByAccount(account).Delete();
			Assert.Empty(Orders.LoadAllOrdersByAccount(account));
		}

		[Fact]
		public void StoppedOrderIsListedAsStopped()
		{
			Account account = SavedAccount("Stopped");
			SavedOrder(account, false);
			// Single throws unless exactly one order is listed, so this also checks that no extra
			// order was saved.
			Assert.False(Orders.LoadAllOrdersByAccount(account).Single().Status);
		}

		[Fact]
		public void RunningAnOrderBooksATransactionAndMovesNextRunOneMonth()
		{
			Account account = SavedAccount("Run");
			Order order = new Order();
			order.AccountGuid = account.Guid;
			order.Type = TransactionType.Debit;
			order.Service = "Rent";
			order.Value = 900M;
			order.NextRun = new DateTime(2026, 3, 15);
			order.Save();

			order.Run();

			Transaction booked = Transactions.LoadAllTransactionsByAccount(account).Single();
			Assert.Equal("Rent", booked.Service);
			Assert.Equal(TransactionType.Debit, booked.Type);
			Assert.Equal(900M, booked.Value);
			// NextRun moves from the fifteenth of one month to the fifteenth of the next, which is
			// a calendar month rather than a fixed number of days.
			Assert.Equal(new DateTime(2026, 4, 15), Order.LoadOrderByGuid(order.Guid).NextRun);
			// Run updates the existing order row and does not insert a second one.
			Assert.Single(Orders.LoadAllOrdersByAccount(account));
		}
	}
}
