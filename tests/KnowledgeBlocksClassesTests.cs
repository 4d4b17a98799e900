/*
 * Drives library routing, filter SQL, aggregate rows, copy and paste, saving and reopening, and
 * data source handling through the program's own types, mostly by reflection on non-public
 * members. Table gives every table an Id first column, so Relate joins tables on column 0. Block
 * adds a block to the document and can link it to a next block; Filter and Diagram build on it.
 * Where runs a summary block's where collection through one shared DAL, which yields both the SQL
 * text and the bound parameters.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;
using Xunit;

namespace Cymeto.Tests
{
	/// <summary>
	/// The route, where and aggregate-row collections, through the library and the blocks that use them.
	/// </summary>
	public class KnowledgeBlocksClassesTests
	{
		/// <summary>
		/// Binding flags that find both public and non-public instance members, for every
		/// reflective lookup here.
		/// </summary>
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		/// <summary>
		/// Shared by all tests: each library table is built on it, Where uses it to write SQL and
		/// bind parameters, and one test adds it to a document's data sources.
		/// </summary>
		static readonly DAL Dal = new DALMSSqlDB(SQLConnectionTypeEnum.SQLServer, "host", "db", true, "", "", false);

		static object New(string type, params object[] args)
		{
			// Resolves the type by name in the library's assembly and passes Any so non-public
			// constructors are found; args must match one constructor's parameters in order.
			return Activator.CreateInstance(typeof(DBLibrary).Assembly.GetType("Cymeto.KnowledgeBlocks." + type), Any, null, args, null);
		}

		internal static object Call(object o, string method, params object[] args)
		{
			// Looks the method up by name alone, so an overloaded name would be ambiguous; Invoke
			// wraps anything the method throws in a TargetInvocationException, which
			// AConnectionWhoseTablesCannotBeReadLeavesNoNodeBehind expects.
			return o.GetType().GetMethod(method, Any).Invoke(o, args);
		}

		internal static object Get(object o, string property)
		{
			return o.GetType().GetProperty(property, Any).GetValue(o);
		}

		static DBColumn Column(DBTable table, string name, ValueTypeEnum type)
		{
			DBColumn column = (DBColumn)New("DBColumn");
			column.ColumnName = name;
			column.ColumnType = type;
			table.Columns.Add(column);
			return column;
		}

		/// <summary>A library table with an integer Id, as a data source lists it.</summary>
		static DBTable Table(DBLibrary library, string name)
		{
			DBTable table = new DBTable(Dal, "", name, name, "TABLE", 0, 0);
			// Id is always column 0, which Relate and the tests that index Columns[0] depend on.
			Column(table, "Id", ValueTypeEnum.Integer);
			library.AddTable(table);
			return table;
		}

		/// <summary>A relation as the relation editor stores it.</summary>
		static void Relate(DBTable parent, DBTable child, TableRelationTypeEnum type)
		{
			// The name is the parent's table name followed by the child's, for example A and B
			// give AB, which is what Route reports.
			DBRelation relation = new DBRelation { RelationName = parent.TableName + child.TableName, TableRelationType = type };
			relation.ParentColumns.Add(parent.Columns[0]);
			relation.ChildColumns.Add(child.Columns[0]);
			// The same relation object goes into both tables: into the parent's child relations
			// and into the child's parent relations.
			parent.ChildRelations.Add(relation);
			child.ParentRelations.Add(relation);
		}

		static string Route(DBLibrary library, params DBTable[] tables)
		{
			DBTableCollection from = new DBTableCollection();
			foreach (DBTable table in tables)
				from.Add(table);
			// Names are sorted, so the result doesn't depend on the order in which BestRoute
			// returns relations.
			return string.Join(",", library.BestRoute(from).Cast<DBRelation>().Select(r => r.RelationName).OrderBy(n => n));
		}

		[Fact]
		public void BestRouteIsTheShortestThenTheOneWithFewestOuterJoins()
		{
			DBLibrary library = new DBLibrary();
			DBTable a = Table(library, "A"), b = Table(library, "B"), c = Table(library, "C");
			Relate(a, b, TableRelationTypeEnum.Equal);
			Relate(a, c, TableRelationTypeEnum.Equal);
			Relate(c, b, TableRelationTypeEnum.Equal);
			DBTable d = Table(library, "D"), e = Table(library, "E"), f = Table(library, "F"), g = Table(library, "G");
			Relate(d, g, TableRelationTypeEnum.Left);
			Relate(g, e, TableRelationTypeEnum.Equal);
			Relate(d, f, TableRelationTypeEnum.Equal);
			Relate(f, e, TableRelationTypeEnum.Equal);

			// A to B has a direct relation AB and a two-step path through C; the shorter path
			// wins.
			Assert.Equal("AB", Route(library, a, b));
			// D to E has two two-step paths, D-G-E starting with a Left relation and D-F-E with
			// only Equal ones; the path with no outer join wins, giving DF,FE.
			Assert.Equal("DF,FE", Route(library, d, e));
		}

		internal static KnowledgeControl Block(KnowledgeBlocksDocument doc, KnowledgeControl next, string type, float x, float y, params object[] args)
		{
			// The block's position is always the first constructor argument, followed by any
			// extras such as the join type.
			KnowledgeControl block = (KnowledgeControl)New(type, new object[] { new PointF(x, y) }.Concat(args).ToArray());
			doc.KnowledgeControls.Add(block);
			if (next != null)
				typeof(KnowledgeControl).GetProperty("NextBlock", Any).SetValue(block, next);
			return block;
		}

		internal static void Filter(KnowledgeBlocksDocument doc, KnowledgeControl next, float x, DBColumn column, OperationTypeEnum op, object value)
		{
			// Every filter block sits at y 100; only x varies between them.
			DBFilter filter = (DBFilter)Get(Block(doc, next, "FilterControl", x, 100), "Filter");
			filter.Column = column;
			filter.OP = op;
			filter.CompareValue = value;
		}

		/// <summary>
		/// The diagram (Name contains Ann OR Amount > 100) AND Id is not null, into an aggregate summary,
		/// on Customers and Orders.
		/// </summary>
		static KnowledgeControl Diagram(KnowledgeBlocksDocument doc)
		{
			// Both tables get Id as column 0, so Relate joins them on Id; Name and Amount then
			// become column 1 of their tables.
			DBTable customers = Table(doc.Library, "Customers"), orders = Table(doc.Library, "Orders");
			Relate(customers, orders, TableRelationTypeEnum.Equal);
			DBColumn name = Column(customers, "Name", ValueTypeEnum.Text);
			Column(orders, "Amount", ValueTypeEnum.Decimal);
			KnowledgeControl summary = Block(doc, null, "AggregateSummaryControl", 300, 700);
			KnowledgeControl and = Block(doc, summary, "JoinControl", 300, 500, JoinTypeEnum.And);
			KnowledgeControl or = Block(doc, and, "JoinControl", 200, 300, JoinTypeEnum.Or);
			Filter(doc, or, 100, name, OperationTypeEnum.Contains, "Ann");
			Filter(doc, or, 300, orders.Columns[1], OperationTypeEnum.Greater, 100);
			// This filter feeds the And join directly, so the And join has two terms: the Or pair
			// and the not-null check.
			Filter(doc, and, 500, customers.Columns[0], OperationTypeEnum.IsNotNull, null);
			return summary;
		}

		/// <summary>The summary block's WHERE as DAL.GetWhere writes it, and the parameters the DAL binds.</summary>
		static string Where(KnowledgeControl summary)
		{
			object where = Call(summary, "GetWhere");
			// An empty ArrayList is passed as GetWhere's second argument.
			string sql = (string)Call(Dal, "GetWhere", where, new ArrayList());
			SqlCommand command = new SqlCommand();
			Call(Dal, "AddParameters", command, where);
			// Produces 'sql|@P1=v1;@P2=v2', so a single string comparison checks both the SQL and
			// the parameter values.
			return sql + "|" + string.Join(";", command.Parameters.Cast<SqlParameter>().Select(p => p.ParameterName + "=" + p.Value));
		}

		static DBAggregateRowCollection Rows(KnowledgeControl summary)
		{
			return ((DBAggregateSummary)Get(summary, "Aggregate")).Aggregates;
		}

		[Fact]
		public void NestedAndOrWheresBecomeParenthesisedSqlWithNumberedParameters()
		{
			using (MainForm form = new MainForm())
			{
				// Contains turns Ann into the Like pattern %Ann%, parameters are numbered in
				// filter order as @P1 then @P2, and IS NOT Null takes no parameter.
				Assert.Equal("((([Customers].[Name]  Like @P1   )  OR ([Orders].[Amount]  > @P2   )  ) AND ([Customers].[Id]  IS NOT Null )  )|@P1=%Ann%;@P2=100",
					Where(Diagram(ProgramStartTests.Document(form))));
			}
		}

		/// <summary>Clicks an aggregate of a column in the picker's add menu, as the user does.</summary>
		static void AddAggregate(AggregatePicker picker, string table, string column, AggregationTypeEnum function)
		{
			// The add menu nests table items, then column items, then one item per function whose
			// Tag holds its AggregationTypeEnum value.
			ContextMenuStrip menu = (ContextMenuStrip)typeof(AggregatePicker).GetField("addAggregate", Any).GetValue(picker);
			ToolStripMenuItem tableItem = menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == table);
			ToolStripMenuItem columnItem = tableItem.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text == column);
			columnItem.DropDownItems.OfType<ToolStripMenuItem>().First(i => (AggregationTypeEnum)i.Tag == function).PerformClick();
		}

		[Fact]
		public void AnAggregatePickedTwiceIsOneRow()
		{
			using (MainForm form = new MainForm())
			using (AggregatePicker picker = new AggregatePicker())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				KnowledgeControl summary = Diagram(doc);
				doc.KnowledgePanel.SetSelectedBlocks(new CymetoControlCollection { summary });
				// The picker is given both the selected blocks and the summary's aggregate before
				// any menu item is clicked.
				picker.SelectedCymetoControls = doc.KnowledgePanel.SelectedCymetoControls;
				picker.SelectedAggregate = (DBAggregateSummary)Get(summary, "Aggregate");
				AddAggregate(picker, "Orders", "Amount", AggregationTypeEnum.Sum);
				// Picking the same Sum a second time must not add a second row; Count on the same
				// column does add one.
				AddAggregate(picker, "Orders", "Amount", AggregationTypeEnum.Sum);
				AddAggregate(picker, "Orders", "Amount", AggregationTypeEnum.Count);

				// The expected tags are the function, table and column joined by underscores.
				Assert.Equal(new[] { "Sum_Orders_Amount", "Count_Orders_Amount" }, Rows(summary).Cast<DBAggregateItem>().Select(i => i.AggregateTag));
			}
		}

		[Fact]
		public void ATextTypedInTheFilterPickerReachesEverySelectedFilter()
		{
			using (MainForm form = new MainForm())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				Diagram(doc);
				Func<object, string, object> field = (o, name) => o.GetType().GetField(name, Any).GetValue(o);
				// The context menu form has its own filter picker besides the main form's
				// properties control; the loop below types into each of them.
				Form menu = new Cymeto.KnowledgeBlocks.ContextMenu(doc.KnowledgePanel);
				form.Show();
				menu.Show();
				CymetoControlCollection filters = new CymetoControlCollection();
				// Selects all three filter blocks of the diagram, found by type name.
				filters.AddRange(doc.KnowledgeControls.Cast<CymetoControl>().Where(c => c.GetType().Name == "FilterControl").ToArray());
				doc.KnowledgePanel.SetSelectedBlocks(filters);

				foreach (object owner in new[] { field(form, "knowledgeBlockPropertiesControl1"), menu })
				{
					string text = "Typed in " + owner.GetType().Name;
					((TextBox)field(field(owner, "_3_FilterPicker"), "tbText")).Text = text;
					Assert.All(filters.Cast<object>(), f => Assert.Equal(text, ((DBFilter)Get(f, "Filter")).TextWithTags));
				}
				menu.Dispose();
			}
		}

		[Fact]
		public void CopiedBlocksArePastedWithTheirSettings()
		{
			using (MainForm form = new MainForm())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				doc.Dals.Add(Dal);
				KnowledgeControl summary = Diagram(doc);
				// Tables[1] is Orders and its column 1 is Amount, in the order Diagram added them.
				DBColumn amount = doc.Library.Tables[1].Columns[1];
				Rows(summary).Add(new DBAggregateSummaryItem { Column = amount, AggregateFunction = AggregationTypeEnum.Sum });
				CymetoControlCollection all = new CymetoControlCollection();
				all.AddRange(doc.KnowledgeControls.Cast<CymetoControl>().ToArray());
				doc.KnowledgePanel.SetSelectedBlocks(all);
				Func<string, ToolStripItem> button = name => (ToolStripItem)typeof(MainForm).GetField(name, Any).GetValue(form);

				button("copyButton").PerformClick();
				// Copying must enable Paste before Paste is clicked.
				Assert.True(button("pasteButton").Enabled);
				button("pasteButton").PerformClick();

				// The diagram's six blocks plus six pasted copies.
				Assert.Equal(12, doc.KnowledgeControls.Count);
				KnowledgeControl pasted = (KnowledgeControl)doc.KnowledgePanel.SelectedCymetoControls[0];
				// The summary was the first block Diagram added, so its copy is the first pasted
				// block, at index 6, and is selected first.
				Assert.Same(doc.KnowledgeControls[6], pasted);
				// The copy has its own aggregate object, yet it writes the same WHERE and its row
				// still points at the library's Amount column.
				Assert.NotSame(Get(summary, "Aggregate"), Get(pasted, "Aggregate"));
				Assert.Equal(Where(summary), Where(pasted));
				Assert.Same(amount, Rows(pasted)[0].Column);
				Assert.Equal(AggregationTypeEnum.Sum, Rows(pasted)[0].AggregateFunction);
			}
		}

		[Fact]
		public void ReopenedDocumentHasTheSameWheresAndAggregateRows()
		{
			string file = Path.Combine(Path.GetTempPath(), "collections-test.kbd");
			string where;
			using (MainForm form = new MainForm())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				KnowledgeControl summary = Diagram(doc);
				DBColumn amount = doc.Library.Tables[1].Columns[1];
				// A Result of DBNull is saved and read back; a Version there stops the file from
				// opening, as ADocumentHoldingAnObjectThatNoDocumentHoldsIsNotOpened shows.
				Rows(summary).Add(new DBAggregateSummaryItem { Column = amount, AggregateFunction = AggregationTypeEnum.Sum, Result = DBNull.Value });
				summary.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
				where = Where(summary);
				doc.SaveKnowledgeControlDocument(file);
			}
			// Given a path, MainForm opens that document.
			using (MainForm form = new MainForm(file))
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				KnowledgeControl summary = doc.KnowledgeControls.Cast<KnowledgeControl>().Single(c => c.GetType().Name == "AggregateSummaryControl");
				Assert.Equal(where, Where(summary));
				Assert.Equal("Sum_Orders_Amount", Rows(summary)[0].AggregateTag);
				Assert.Equal(FontStyle.Bold, summary.Font.Style);
				// A row added to the reopened block still marks the document changed.
				Rows(summary).Add(new DBAggregateSummaryItem { Column = doc.Library.Tables[1].Columns[1], AggregateFunction = AggregationTypeEnum.Count });
				Assert.False(doc.ChangesSaved);
			}
			File.Delete(file);
		}

		[Fact]
		public void ADocumentHoldingAnObjectThatNoDocumentHoldsIsNotOpened()
		{
			string file = Path.Combine(Path.GetTempPath(), "foreign-object-test.kbd");
			using (MainForm form = new MainForm())
			{
				KnowledgeBlocksDocument doc = ProgramStartTests.Document(form);
				KnowledgeControl summary = Diagram(doc);
				// The row's Result is a Version object; the file is still written, but opening it
				// must fail.
				Rows(summary).Add(new DBAggregateSummaryItem { Column = doc.Library.Tables[1].Columns[1], Result = new Version(1, 2) });
				doc.SaveKnowledgeControlDocument(file);

				// The file is reopened into the same document right after it is saved.
				Assert.Throws<System.Runtime.Serialization.SerializationException>(() => doc.OpenKnowledgeControlDocument(file));
			}
			File.Delete(file);
		}

		[Fact]
		public void RelationsOverOtherColumnCountsAreNotSimilar()
		{
			DBLibrary library = new DBLibrary();
			DBTable parent = Table(library, "P"), child = Table(library, "C");
			Column(parent, "Id2", ValueTypeEnum.Integer);
			Column(child, "Id2", ValueTypeEnum.Integer);
			DBRelation single = new DBRelation(), composite = new DBRelation();
			single.ParentColumns.Add(parent.Columns[0]);
			single.ChildColumns.Add(child.Columns[0]);
			// The composite relation joins Id and Id2 on both sides, while the single one joins
			// only Id.
			composite.ParentColumns.AddRange(new[] { parent.Columns[0], parent.Columns[1] });
			composite.ChildColumns.AddRange(new[] { child.Columns[0], child.Columns[1] });
			DBRelationCollection relations = new DBRelationCollection();
			relations.Add(single);
			// Each collection holds one relation and is asked about the other, so the check is
			// made in both directions.
			Assert.False(relations.ContainsSimilar(composite));
			relations.RemoveAt(0);
			relations.Add(composite);
			Assert.False(relations.ContainsSimilar(single));
		}

		[Fact]
		public void AGridColumnDroppedBetweenTwoOthersLandsThere()
		{
			GridColumns columns = new GridColumns();
			GridColumn a = new GridColumn(null), b = new GridColumn(null), c = new GridColumn(null), d = new GridColumn(null);
			columns.Add(a); columns.Add(b); columns.Add(c); columns.Add(d);
			// The target is a gap counted before the column leaves: moving from 0 to gap 2 turns
			// a,b,c,d into b,a,c,d.
			columns.MoveTo(0, 2);
			Assert.Equal(new[] { b, a, c, d }, columns.Cast<GridColumn>());
			// Gap 4 is after the last column, so b moves to the end.
			columns.MoveTo(0, 4);
			Assert.Equal(new[] { a, c, d, b }, columns.Cast<GridColumn>());
		}

		[Fact]
		public void AConnectionWhoseTablesCannotBeReadLeavesNoNodeBehind()
		{
			DataSourcePicker picker = new DataSourcePicker();
			picker.Dals = new DALCollection();
			// An ODBC connection to a user DSN name that doesn't exist, so reading its tables
			// fails.
			DAL unreachable = new DALODBC("NoSuchDsn", ODBCDsnTypeEnum.User, "", "", false);
			Assert.Throws<TargetInvocationException>(() => Call(picker, "AddDataSourceToTree", unreachable));
			// After the failure, the tree holds no partly added node and the picker's Dals stays
			// empty.
			Assert.Empty(((Cymeto.Windows.Controls.ControlTreeView)typeof(DataSourcePicker).GetField("dataSourceTree", Any).GetValue(picker)).Nodes.Cast<object>());
			Assert.Equal(0, picker.Dals.Count);
		}

		[Fact]
		public void AFileDsnConnectionIsMadeFromThatFile()
		{
			string file = Path.Combine(Path.GetTempPath(), "Shop.dsn");
			DALODBC dal = new DALODBC(file, ODBCDsnTypeEnum.File, "", "", false);
			// The .dsn file is never created here; only the connection string that InitConnection
			// builds is checked.
			Call(dal, "InitConnection");
			// Both sides are compared in upper case, so the case of the keyword and of the path
			// doesn't matter.
			Assert.Equal(("FILEDSN=" + file).ToUpperInvariant(), dal.ConnectionString.ToUpperInvariant());
		}
	}
}
