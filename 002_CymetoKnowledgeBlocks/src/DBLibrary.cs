/*
 * Holds the tables of a data source library and keeps alias copies of a table in step with their
 * base table. A base table is one whose TableName equals its TableAlias. Adding or removing a
 * table through the table collection hooks or unhooks the library's column handlers. When a column
 * is added to or deleted from a base table, the change is copied to every similar table. The
 * library also searches its active relations for a set that joins a given group of tables, for
 * building SQL FROM clauses.
 */
using System;
using System.Runtime.Serialization;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	public class DBLibrary
	{
		private DBTableCollection _tables=new DBTableCollection();

		public DBTableCollection Tables
		{
			get{return _tables;}
			set{_tables=value;}
		}

		/// <summary>
		/// These events are not serialized. After deserializing, the per-table column handlers are
		/// re-attached by ResubscribeAfterDeserializing.
		/// </summary>
		[field:NonSerialized]
		public event EventHandler DBTableAdded;
		[field:NonSerialized]
		public event EventHandler DBTableDeleted;

		public DBLibrary()
		{
			_tables.DBTableAdded+=new EventHandler(TableAdded);
			_tables.DBTableDeleted+=new EventHandler(TableDeleted);
		}

		[OnDeserialized()] 
		private void ResubscribeAfterDeserializing(StreamingContext context)
		{
			for(int i=0;i<_tables.Count;i++)
			{
				// The Active checks keep a handler from being attached twice to a table that still
				// holds one.
				if(!_tables[i].ColumnAddedActive())
					_tables[i].ColumnAdded+=new EventHandler(ColumnAdded);
				if(!_tables[i].ColumnDeletedActive())
					_tables[i].ColumnDeleted+=new EventHandler(ColumnDeleted);
			}
		}

		/// <summary>
		/// Detaches the column handlers from the removed table, which arrives as sender, before the
		/// deletion is passed on to listeners of the library.
		/// </summary>
		private void TableDeleted(object sender,EventArgs e)
		{
			DBTable tbl=(DBTable)sender;
			tbl.ColumnAdded-=new EventHandler(ColumnAdded);
			tbl.ColumnDeleted-=new EventHandler(ColumnDeleted);
			if(DBTableDeleted!=null)
				DBTableDeleted(sender,null);
		}
		private void DeleteTableCopies(DBTable table)
		{
			for(int i=0;i<Tables.Count;i++)
			{
				if(Tables[i].IsSimilar(table))
				{
					Tables.RemoveAt(i);
					// Steps back after RemoveAt so that the item shifted into slot i is also
					// checked.
					i--;
				}
			}
		}
		/// <summary>
		/// Removes only the first similar column in each similar table.
		/// </summary>
		private void DeleteColumnInTableCopies(DBColumn column)
		{
			for(int i=0;i<Tables.Count;i++)
			{
				if(Tables[i].IsSimilar(column.Table))
				{
					for(int j=0;j<Tables[i].Columns.Count;j++)
					{
						if(Tables[i].Columns[j].IsSimilar(column))
						{
							Tables[i].Columns.RemoveAt(j);
							break;
						}
					}
				}
			}
		}
		private void AddColumnInTableCopies(DBColumn column)
		{
			for(int i=0;i<Tables.Count;i++)
			{
				if(Tables[i].IsSimilar(column.Table))
				{
					// Only alias copies receive the column. ColumnPosition is 1-based, so position
					// 3 is inserted at index 2. The insert throws if a copy holds fewer columns
					// than that index.
					if(Tables[i].TableName!=Tables[i].TableAlias)
					{
						DBColumn col=column.GetCopy();
						Tables[i].Columns.Insert(col.ColumnPosition-1,col);
					}
				}
			}
		}
		private void TableAdded(object sender,EventArgs e)
		{
			DBTable tbl=(DBTable)sender;
			tbl.ColumnAdded+=new EventHandler(ColumnAdded);
			tbl.ColumnDeleted+=new EventHandler(ColumnDeleted);
			if(DBTableAdded!=null )
				DBTableAdded(sender,null);
		}

		private void ColumnDeleted(object sender, EventArgs e)
		{
			DBColumn col=(DBColumn)sender;
			//a column of the base table was deleted, delete it in all copies
			if(col.Table.TableName==col.Table.TableAlias)
				DeleteColumnInTableCopies(col);
		}

		private void ColumnAdded(object sender, EventArgs e)
		{
			DBColumn col=(DBColumn)sender;
			//a column was added to the base table, add it to all copies
			if(col.Table.TableName==col.Table.TableAlias)
				AddColumnInTableCopies(col);
		}

		/// <summary>
		/// A table with the same schema, name, type and provider as one already in the library is
		/// not added itself. Instead a relation-free copy with a new alias is added, e.g. a second
		/// "Orders" becomes "Orders_1".
		/// </summary>
		public void AddTable(DBTable table)
		{
			//check if table is already in this the library. Add a copy if it is.
			if(this.IndexOfTable(table)==-1)
			{
				table.Library=this;
				_tables.Add(table);
			}
			else
			{
				DBTable NewTable=table.GetCopyWithoutRelationsAndLibrary();
				NewTable.TableAlias=this.GetNextTableAlias(NewTable);
				NewTable.TableCaption=NewTable.TableAlias;
				NewTable.Library=this;
				_tables.Add(NewTable);
			}
		}
		public int IndexOfTable(DBTable table)
		{
			for(int i=0;i<_tables.Count;i++)
			{
				if(_tables[i].TableSchema==table.TableSchema && _tables[i].TableName == table.TableName && _tables[i].TableType == table.TableType && _tables[i].Provider==table.Provider)
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Tries the bare table name, then name_1, name_2 and so on, and returns the first alias
		/// not used by a table of the same schema, name, type and provider.
		/// </summary>
		public string GetNextTableAlias(DBTable table)
		{
			bool available=false;
			string tableAlias=table.TableName;
			int counter=0;
			while(!available)
			{
				available=true;
				for(int i=0;i<_tables.Count;i++)
				{
					if(_tables[i].TableSchema==table.TableSchema && _tables[i].TableName== table.TableName && _tables[i].TableType == table.TableType && _tables[i].Provider==table.Provider && _tables[i].TableAlias==tableAlias)
						available=false;
				}
				if (!available)
				{
					counter++;
					tableAlias=table.TableName + "_" +  counter.ToString() ;
				}
			}
			return tableAlias;
		}
		
		public DBRelationCollection BestRoute( DBTableCollection tables)
		{
			
			//returns best relation between tables 
			//the best relation is the shortest and with inner join

			DBRouteCollection routes=new DBRouteCollection();
			// Fewer than two tables gives no search and a null result, as does finding no route.
			if(tables!=null && tables.Count>1)
			{
				routes=FindRelationRoute(tables);
			}
			
			if(routes==null || routes.Count == 0)
				return null;
			if(routes.Count==1)
				return routes[0];

			//most preffered routes
			DBRouteCollection prefRoutes = routes.BestRoute;
			
			DBRelationCollection relations=new DBRelationCollection();
			for(int i=0;i<prefRoutes.Count;i++)
			{
				for(int j=0;j<prefRoutes[i].Count;j++)
				{
					if(!relations.Contains(prefRoutes[i][j]))
						relations.Add(prefRoutes[i][j]);
				}
			}
			return relations;
		}
		/// <summary>
		/// Works from tables[0], so the first table must have a Library set and every table is
		/// assumed to share its provider.
		/// </summary>
		public DBRouteCollection FindRelationRoute( DBTableCollection tables)
		{

			//Returns a collection of relation collections for all
			//possible relations that link the tables


			DBRouteCollection allRoutes=new DBRouteCollection();
			
			if(tables.Count > 0)
			{
				//get all relations in the library
				DBRelationCollection possibleRelations=new DBRelationCollection();
				// Collects the active relations of every library table with the same provider,
				// skipping relations whose other end has no library and relations already
				// collected.
				for(int i=0;i<tables[0].Library.Tables.Count;i++)
				{
					if(tables[0].Library.Tables[i].Provider==tables[0].Provider)
					{
						for(int ji=0;ji<tables[0].Library.Tables[i].ParentRelations.Count;ji++)
						{
							if(tables[0].Library.Tables[i].ParentRelations[ji].IsActive && tables[0].Library.Tables[i].ParentRelations[ji].ParentTable.Library!=null && possibleRelations.IndexOf(tables[0].Library.Tables[i].ParentRelations[ji])==-1)
								possibleRelations.Add(tables[0].Library.Tables[i].ParentRelations[ji]);
						}
						for(int ji=0;ji<tables[0].Library.Tables[i].ChildRelations.Count;ji++)
						{
							//SHOULD BE ACTIVE
							if(tables[0].Library.Tables[i].ChildRelations[ji].IsActive && tables[0].Library.Tables[i].ChildRelations[ji].ChildTable.Library!=null && possibleRelations.IndexOf(tables[0].Library.Tables[i].ChildRelations[ji])==-1)
								possibleRelations.Add(tables[0].Library.Tables[i].ChildRelations[ji]);
						}
					}
				}
				// For each size from 1 to the relation count, the relation index sets from
				// CombinationGenerator are tried. The work grows with the number of subsets of the
				// relations, and each test generates SQL.
				for(int i=0;i<possibleRelations.Count;i++)
				{
					CombinationGenerator cg=new CombinationGenerator(possibleRelations.Count,i+1);
					DBRelationCollection iRelations=new DBRelationCollection();
					//add cominations of i relations
					int[] comb=cg.GetCombination;
					for(int j=0;j<comb.Length;j++)
					{
						iRelations.Add(possibleRelations[comb[j]]);
						// Validity is tested after each relation is appended, so every valid
						// prefix of a set is recorded as a route. The same relation set can
						// therefore be stored more than once.
						if(RelationCollectionIsValid(tables,iRelations))
							allRoutes.Add(iRelations.CopyOfCollection());
					}
					while(cg.HasMore)
					{
						comb=cg.GetNextCombination;
						iRelations=new DBRelationCollection();
						for(int j=0;j<comb.Length;j++)
						{
							iRelations.Add(possibleRelations[comb[j]]);
							if(RelationCollectionIsValid(tables,iRelations))
								allRoutes.Add(iRelations.CopyOfCollection());
						}
					}
				}
				return allRoutes;
			}
			else
				return null;
		}

		/// <summary>
		/// A set is valid when every requested table is the parent or child, by reference, of at
		/// least one relation in it, and when the provider builds a FROM clause without an "ERROR:"
		/// marker.
		/// </summary>
		private bool RelationCollectionIsValid(DBTableCollection tables,DBRelationCollection rel)
		{
			for(int i=0;i<tables.Count;i++)
			{
				bool contains=false;
				for(int j=0; j<rel.Count;j++)
				{
						if(rel[j].ParentTable==tables[i] || rel[j].ChildTable==tables[i])
						{
							contains=true;
							break;
						}
				}
				if(!contains) return false;
			}
			
			string statement=tables[0].Provider.GenerateFromSQL(rel);
			if(statement.Contains("ERROR:")) return false;
			return true;
		}
	}
}
