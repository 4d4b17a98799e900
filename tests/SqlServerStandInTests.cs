/*
 * Runs a SQL Server-compatible server process under Mono for each test and drives the program's
 * SQL Server DAL against it. The server gets a fixed local port and a fresh data folder. The
 * constructor starts the process, waits for its first output line, then creates and fills the Shop
 * database; Dispose kills the process, clears SqlClient's pools and deletes the folder. xUnit
 * builds a new instance for each test, so every test starts from the same seed data: two customers
 * and four orders spread over 2020 and 2021.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Cymeto.KnowledgeBlocks;
using Xunit;

namespace Cymeto.Tests
{
	/// <summary>
	/// The program's SQL Server connection (DALMSSqlDB) against the SQL Server stand-in of
	/// stubs/SqlServerStandIn, started here on its own port with a fresh data folder.
	/// </summary>
	public class SqlServerStandInTests : IDisposable
	{
		/// <summary>
		/// A new GUID per instance gives each test a data folder of its own.
		/// </summary>
		private readonly string _data = Path.Combine(Path.GetTempPath(), "sqlstandin-" + Guid.NewGuid().ToString("N"));
		private readonly Process _server;

		public SqlServerStandInTests()
		{
			string exe = Path.Combine(Path.GetDirectoryName(typeof(SqlServerStandInTests).Assembly.Location), "SqlServerStandIn.exe");
			// The quotes keep a path that contains spaces as one argument; standard output is
			// redirected so the constructor can read it.
			_server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" Port=14339 Instance=MSSQLSERVER User=sa Password=pw DataFolder=" + _data)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true
			});
			// Blocks until the server writes its first line, before any connection is tried.
			_server.StandardOutput.ReadLine();
			try
			{
				// The catalog is left empty because Shop doesn't exist yet.
				Run("", "CREATE DATABASE Shop");
				// Seed data: Ann has orders of 10.5 and 20 in 2020, and Bob has 30.25 and 40 in
				// 2021; Orders.CustomerID references Customers.
				Run("Shop", "CREATE TABLE Customers (CustomerID int PRIMARY KEY, Name nvarchar(50));" +
					"CREATE TABLE Orders (OrderID int PRIMARY KEY, CustomerID int REFERENCES Customers(CustomerID), OrderDate datetime, Amount decimal(10,2));" +
					"INSERT INTO Customers VALUES (1, 'Ann'); INSERT INTO Customers VALUES (2, 'Bob');" +
					"INSERT INTO Orders VALUES (1, 1, '2020-03-15 00:00:00', 10.5); INSERT INTO Orders VALUES (2, 1, '2020-07-01 00:00:00', 20);" +
					"INSERT INTO Orders VALUES (3, 2, '2021-01-02 00:00:00', 30.25); INSERT INTO Orders VALUES (4, 2, '2021-12-31 13:45:10', 40)");
			}
			catch
			{
				// A server left running would hold the test runner's output open.
				Dispose();
				// The setup error is rethrown, so xUnit reports the test as failed.
				throw;
			}
		}

		public void Dispose()
		{
			// The process is killed only if it is still running, and WaitForExit makes sure it has
			// ended before its folder is deleted.
			if (!_server.HasExited)
			{
				_server.Kill();
				_server.WaitForExit();
			}
			// Without this, pooled connections to the killed server could be handed to the next
			// test, whose new server listens on the same port.
			SqlConnection.ClearAllPools();
			if (Directory.Exists(_data))
			{
				Directory.Delete(_data, true);
			}
		}

		private static void Run(string database, string sql)
		{
			using (SqlConnection conn = new SqlConnection("Data Source=127.0.0.1,14339;Initial Catalog=" + database + ";User ID=sa;Password=pw"))
			{
				conn.Open();
				// The text may hold several statements separated by semicolons; it runs as one
				// batch and its row count is ignored.
				new SqlCommand(sql, conn).ExecuteNonQuery();
			}
		}

		private static DALMSSqlDB Dal(string password)
		{
			// Only the password varies, so a test can either log in or be refused.
			return new DALMSSqlDB(SQLConnectionTypeEnum.SQLServer, "127.0.0.1,14339", "Shop", false, "sa", password, false);
		}

		private static DBTable Table(DBTableCollection tables, string name)
		{
			// Tables are listed under the schema main, which the lookup needs along with the name.
			return tables[tables.IndexOf("main", name)];
		}

		[Fact]
		public void GetTablesReadsColumnsPrimaryKeysAndForeignKeys()
		{
			DBTableCollection tables = Dal("pw").GetTables(false);
			DBTable customers = Table(tables, "Customers"), orders = Table(tables, "Orders");

			// Only the two created tables are read.
			Assert.Equal(2, tables.Count);
			Assert.Equal(new[] { "OrderID", "CustomerID", "OrderDate", "Amount" }, orders.Columns.Cast<DBColumn>().Select(c => c.ColumnName));
			Assert.True(orders.Columns.GetColumn("OrderID").ColumnPrimary);
			Assert.False(orders.Columns.GetColumn("CustomerID").ColumnPrimary);
			Assert.Equal(ValueTypeEnum.Date, orders.Columns.GetColumn("OrderDate").ColumnType);
			Assert.Equal(ValueTypeEnum.Decimal, orders.Columns.GetColumn("Amount").ColumnType);
			// The one foreign key from Orders to Customers becomes a single relation object that
			// both tables share.
			DBRelation relation = Assert.Single(orders.ParentRelations.Cast<DBRelation>());
			Assert.Same(relation, customers.ChildRelations[0]);
			Assert.Same(customers.Columns.GetColumn("CustomerID"), relation.ParentColumns[0]);
			Assert.Same(orders.Columns.GetColumn("CustomerID"), relation.ChildColumns[0]);
		}

		[Fact]
		public void RefreshKeepsEachForeignKeyOnceAndAddsANewOne()
		{
			DALMSSqlDB dal = Dal("pw");
			// The tables are read once, then Payments is created directly through SQL, not through
			// the DAL.
			dal.GetTables(false);
			Run("Shop", "CREATE TABLE Payments (PaymentID int PRIMARY KEY, OrderID int REFERENCES Orders(OrderID))");
			// Two refreshes in a row must keep the existing foreign key only once and add the new
			// one from Payments to Orders.
			dal.UpdateTables(false);
			DBTableCollection tables = dal.UpdateTables(false);

			Assert.Single(Table(tables, "Customers").ChildRelations.Cast<DBRelation>());
			Assert.Single(Table(tables, "Orders").ParentRelations.Cast<DBRelation>());
			Assert.Same(Table(tables, "Payments"), Assert.Single(Table(tables, "Orders").ChildRelations.Cast<DBRelation>()).ChildTable);
		}

		[Fact]
		public void AggregateSummaryOverTwoTablesGroupedByYear()
		{
			DBTableCollection tables = Dal("pw").GetTables(false);
			DBTable customers = Table(tables, "Customers"), orders = Table(tables, "Orders");
			DBAggregateRowCollection items = new DBAggregateRowCollection();
			Func<DBColumn, AggregationTypeEnum, DBAggregateSummaryItem> add = (column, function) =>
			{
				DBAggregateSummaryItem item = new DBAggregateSummaryItem { Column = column, AggregateFunction = function };
				items.Add(item);
				return item;
			};
			DBAggregateSummaryItem year = add(orders.Columns.GetColumn("OrderDate"), AggregationTypeEnum.GroupYear);
			DBAggregateSummaryItem sum = add(orders.Columns.GetColumn("Amount"), AggregationTypeEnum.Sum);
			// Counts names over the joined rows; in 2021 Bob has two orders, so the count is 2.
			DBAggregateSummaryItem count = add(customers.Columns.GetColumn("Name"), AggregationTypeEnum.Count);
			// Sample deviation of 30.25 and 40: the mean is 35.125, each value is 4.875 away, the
			// squares sum to 47.53125, over n-1 = 1, so the root is 6.894, which equals 9.75/√2.
			DBAggregateSummaryItem stDev = add(orders.Columns.GetColumn("Amount"), AggregationTypeEnum.StandardDeviation);
			// Sorting the years ascending puts 2021 in the last row.
			year.SortOrder = SortEnum.Ascending;
			DBTableCollection from = new DBTableCollection();
			from.Add(customers);
			from.Add(orders);

			// The summary keeps the last row: the latest year, 2021 (orders of 30.25 and 40).
			new RawSQL { GroupBy = true, SelectAggregates = items, FromTables = from, FromRelations = orders.ParentRelations }.ExecuteSummarySQL(new MessageForm(""));

			Assert.Equal("2021", year.Result);
			// 30.25 + 40 = 70.25.
			Assert.Equal(70.25, Convert.ToDouble(sum.Result), 6);
			Assert.Equal("2", count.Result);
			Assert.Equal(9.75 / Math.Sqrt(2), Convert.ToDouble(stDev.Result), 6);
		}

		/// <summary>Name = Ann OR Amount &gt; 35 into a new result block, on the connection's tables in the library.</summary>
		static KnowledgeControl OrJoinInto(KnowledgeBlocksDocument doc, string resultBlock)
		{
			KnowledgeControl result = KnowledgeBlocksClassesTests.Block(doc, null, resultBlock, 300, 500);
			KnowledgeControl or = KnowledgeBlocksClassesTests.Block(doc, result, "JoinControl", 300, 300, JoinTypeEnum.Or);
			// Name = Ann matches both of Ann's orders, and Amount > 35 adds Bob's order of 40;
			// Bob's 30.25 matches neither.
			KnowledgeBlocksClassesTests.Filter(doc, or, 200, Table(doc.Library.Tables, "Customers").Columns.GetColumn("Name"), OperationTypeEnum.Equal, "Ann");
			KnowledgeBlocksClassesTests.Filter(doc, or, 400, Table(doc.Library.Tables, "Orders").Columns.GetColumn("Amount"), OperationTypeEnum.Greater, 35);
			return result;
		}

		[Fact]
		public void OrJoinedFiltersFeedADetailGridAndParallelSets()
		{
			using (MainForm form = new MainForm())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				foreach (DBTable table in Dal("pw").GetTables(false))
				{
					doc.Library.AddTable(table);
				}
				DBColumn name = Table(doc.Library.Tables, "Customers").Columns.GetColumn("Name");
				DBColumn amount = Table(doc.Library.Tables, "Orders").Columns.GetColumn("Amount");
				KnowledgeControl detail = OrJoinInto(doc, "AggregateDetailControl");
				Grid grid = (Grid)KnowledgeBlocksClassesTests.Get(detail, "Grid");
				grid.Columns.Add(new GridColumn(grid) { Column = name });
				grid.Columns.Add(new GridColumn(grid) { Column = amount });
				KnowledgeControl parallel = OrJoinInto(doc, "ParallelSetControl");
				ParallelSet set = (ParallelSet)KnowledgeBlocksClassesTests.Get(parallel, "ParallelSet");
				set.ParallelDimensions.Add(new ParallelDimension(set) { Column = name });
				set.MainAggregate = new DBAggregateItem { Column = amount, AggregateFunction = AggregationTypeEnum.Sum };

				KnowledgeBlocksClassesTests.Call(detail, "UpdateResults");
				KnowledgeBlocksClassesTests.Call(parallel, "UpdateResults");

				// One grid row per matching order, sorted as text so the comparison doesn't depend
				// on row order.
				Assert.Equal(new[] { "Ann 10.5", "Ann 20", "Bob 40" }, grid.Rows.Cast<Row>().Select(r => r[0].Result + " " + Convert.ToDouble(r[1].Result)).OrderBy(r => r));
				ParallelCells cells = set.ParallelDimensions[0].ParallelCells;
				// Cells group by name and sum the amounts: Ann 10.5 + 20 = 30.5, Bob 40.
				Assert.Equal(new[] { "Ann 30.5", "Bob 40" }, cells.Cast<ParallelCell>().Select(c => c.Result + " " + c.ResultSize).OrderBy(c => c));
				// The SQL window shows each statement with its parameter values.
				string sql = doc.MessageForm.MessageBox.Text;
				Assert.Contains("WHERE (([main].[Customers].[Name]  = @P1  )  OR ([main].[Orders].[Amount]  > @P2   )  )Group By [main].[Customers].[Name]", sql);
				// Each parameter is listed on its own line with its SQL type and value.
				Assert.Contains("@P1 (nvarchar) = Ann\r\n    @P2 (decimal) = 35", sql);
			}
		}

		[Fact]
		public void WrongPasswordIsRefusedAsLoginFailure()
		{
			// The exception's Number is compared, not its message text.
			Assert.Equal(18456, Assert.Throws<SqlException>(() => Dal("wrong").TestConnection()).Number);
		}
	}
}
