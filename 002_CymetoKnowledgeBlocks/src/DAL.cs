using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using Cymeto.KnowledgeBlocks;
using System.Runtime.Serialization;

namespace Cymeto.KnowledgeBlocks
{
	[SerializableAttribute()]
	public abstract class DAL
	{
	
		// DBTables
		internal string _preObjectSymbol;
		internal string _postObjectSymbol;
		
		// UserID and Password
		internal string _userID;
		internal string _password;
		internal bool _savePassword;
		[NonSerialized]
		internal string _passwordNotSaved;
		
		// Connection Valid
		internal bool _connectionValid;

		// DBTables
		internal DBTableCollection _tables;

		#region Properties

		/// <summary>
		/// SQL Server Connection
		/// </summary>
		public abstract System.Data.Common.DbConnection Connection
		{
			get;
		}
		
		/// <summary>
		/// Connection string.
		/// </summary>
		public abstract string ConnectionString
		{
			get;
		}
		
		/// <summary>
		/// DataSource
		/// </summary>
		public abstract string DataSource
		{
			get;
			set;
		}

		/// <summary>
		/// DAL Name
		/// </summary>
		public abstract string DALName
		{
			get;
		}
		
		/// <summary>
		/// Pre-Object Symbol
		/// used when sending query to SQL Server
		/// </summary>
		public string PreObjectSymbol
		{
			get{return _preObjectSymbol;}
		}


		/// <summary>
		/// Post-Object Symbol
		/// used when sending query to SQL Server
		/// </summary>
		public string PostObjectSymbol
		{
			get{return _postObjectSymbol;}
		}
		
		/// <summary>
		/// User ID for Connection
		/// </summary>
		public string UserID
		{
			get{return _userID;}
			set
			{
				_userID = value;
				_connectionValid = false;
			}
		}
		
		/// <summary>
		/// User Password for Connection
		/// </summary>
		public string Password
		{
			get{return _password;}
			set
			{
				_passwordNotSaved = value;
				if(_savePassword){_password = _passwordNotSaved;}
				_connectionValid = false;
			}
		}
		
		/// <summary>
		/// Save password 
		/// False : is not serialized => forces user to enter password each time
		/// True : is serialized with other values of the DAL object
		/// </summary>
		public bool SavePassword 
		{
			get{return _savePassword;}
			set
			{
				_savePassword = value;
				if(_savePassword){_password = _passwordNotSaved;}else{_password="";}
				_connectionValid = false;
			}
		}
		
		/// <summary>
		/// Database Tables
		/// </summary>
		public DBTableCollection Tables
		{
			get{return _tables;}
		}
		
		#endregion
		
		#region Constructors
		
		public DAL()
		{
			_tables = new DBTableCollection();

		}
		
		
		#endregion
		
		#region Methods
		/// <summary>
		/// If password is saved, it must be restored to the non-serialized property
		/// </summary>
		/// <param name="context"></param>
		[System.Runtime.Serialization.OnDeserialized()]
		public void SetPassword(StreamingContext context)
		{
			if(_savePassword){
				_passwordNotSaved = _password;
			}
		}

		/// <summary>
		/// Tests the connection to the DataSource using specified ConnectionString
		/// </summary>
		/// <returns>True : Successfull</returns>
		public virtual bool TestConnection()
		{
			try
			{
				return OpenConnection(false);
			}
			catch(Exception err)
			{
				throw err;
			}
		
		}

		/// <summary>
		/// Initialize the DBConnetion object
		/// </summary>
		internal abstract void InitConnection();

		/// <summary>
		/// Opens Connection to SQL DataSource
		/// </summary>
		/// <param name="promptPassword">Prompt user for password if it is not available.</param>
		/// <returns>Connection Status</returns>
		public abstract bool OpenConnection(bool promptPassword);
		
		/// <summary>
		/// Closes Connection to SQL DataSource
		/// </summary>
		public abstract void CloseConnection();
		
		/// <summary>
		/// Checks if DAL is similar to another DAL
		/// </summary>
		/// <param name="dal">DAL to compare to</param>
		/// <returns>Similar True/False</returns>
		public abstract bool IsSimilar(DAL dal);
		
		/// <summary>
		/// Gets DataBase Tables from DataSource
		/// </summary>
		/// <param name="includeSystemTables">Include system tables ?</param>
		/// <returns>DataTable with DataSource database tables</returns>
		public abstract DBTableCollection GetTables(bool includeSystemTables);
		
		/// <summary>
		/// Updates Database Tables loaded in Connection.
		/// </summary>
		/// <param name="includeSystemTables">Include system tables?</param>
		/// <returns>DatabaseTables</returns>
		public abstract DBTableCollection UpdateTables(bool includeSystemTables);
		
		/// <summary>
		/// Adds Table's Columns to DatabaseTables collection
		/// </summary>
		/// <param name="table">Table where Columns are uploaded to.</param>
		/// <param name="updateMode">If true:  Displayname, Value Type settings are not overwritten.  DisplayName and Value Type are overwritten.</param>
		internal abstract void AddUpdateColumns(DBTable table, bool updateMode);
		
		/// <summary>
		/// Adds Table's Parent and Child ForeignKeys to DatabaseTables collection
		/// </summary>
		/// <param name="tableCollectio">Table collection containing tables to link ForeginKeys to.</param>
		/// <param name="updateMode">If true:  Displayname, Value Type, Is KB Enabled, KB Auto Aggregate, KB Auto Where are not overwritten.  All KB Properties are overwritten.</param>
		internal abstract void AddForeignKeys(DBTableCollection tableCollection, bool updateMode);
		
		/// <summary>
		/// Maps a database type to a value type.
		/// </summary>
		/// <param name="dbType">Database type</param>
		/// <returns>Value Type</returns>
		internal abstract ValueTypeEnum MapToValueType(object dbType);
		
		/// <summary>
		/// Gets a data adapter for the SQL statement.
		/// </summary>
		/// <param name="sql">SQL statement</param>
		/// <returns>Data adapter</returns>
		internal abstract System.Data.Common.DbDataAdapter GetDataAdapter(string sql);
		
		/// <summary>
		/// Gets a database command for the SQL statement.
		/// </summary>
		/// <param name="sql">SQL statement</param>
		/// <returns>Database command</returns>
		internal abstract System.Data.Common.DbCommand GetDBCommand(string sql);
		
		/// <summary>
		/// Gets a database parameter.
		/// </summary>
		/// <param name="parameterName">Parameter name</param>
		/// <param name="parameterValue">Parameter value</param>
		/// <returns>Database parameter</returns>
		internal abstract System.Data.Common.DbParameter GetDBParameter(string parameterName, object parameterValue);
		
		/// <summary>
		/// Gets the SQL expression used to group a date column.
		/// </summary>
		/// <param name="aggregateItem">Aggregate item</param>
		/// <returns>SQL expression</returns>
		internal abstract string GetGroupByDateFormat(DBAggregateItem aggregateItem);
		
		/// <summary>
		/// Remove ForeignKeys linking to/from a table
		/// </summary>
		/// <param name="tables">Tables to remove ForeignKeys to/from</param>
		internal virtual void DeleteForeignKeys(DBTable table)
		{
			// Check for parent relation
			for(int i=0;i<table.ParentRelations.Count;i++)
			{
				bool inCollection = true;
				for(int j=0;j<table.ParentRelations[i].ChildColumns.Count;j++)
				{
					if(table.Columns.IndexOf(table.ParentRelations[i].ChildColumns[j].ColumnName,table.ParentRelations[i].ChildColumns[j].ColumnType) < 0)
					{
						inCollection = false;
						break;
					}
				}
				
				// If not part of table collection
				if(inCollection == false)
				{
					table.ParentRelations.RemoveAt(i);
					i--;
				}
			}
				
			// Check for child relations
			for(int i=0;i<table.ChildRelations.Count;i++)
			{
				bool inCollection = true;
				for(int j=0;j<table.ChildRelations[i].ParentColumns.Count;j++)
				{
					if(table.Columns.IndexOf(table.ChildRelations[i].ParentColumns[j].ColumnName,table.ChildRelations[i].ParentColumns[j].ColumnType) < 0)
					{
						inCollection = false;
						break;
					}
				}
			
				// If not part of table collection
				if(inCollection == false)
				{
					table.ChildRelations.RemoveAt(i);
					i--;
				}
			}
				
		}
		
		/// <summary>
		/// Get ADO.NET data reader to retrieve summary aggregate values.
		/// </summary>
		public virtual void ExecuteSummarySQL(RawSQL rawSQL, MessageForm mf)
		{
			#region Variables
			// Get SQl Command
			string sql = GenerateSQL(rawSQL);
			string paramValues = "";
			#endregion
			
			if(sql.StartsWith("ERROR:") == false)
			{
				// Open Connection
				OpenConnection(false);
				
				// Generate DbCommand & Add Parameters
				System.Data.Common.DbCommand dbCommand = this.GetDBCommand(sql);
				paramValues = this.AddParameters(dbCommand, rawSQL.WhereFilters);

				// Send SQL to Messages Form
				mf.MessageBox.Text += "==============================================================================================\r\n";
				mf.MessageBox.Text += "------------Summary Block\r\n";
				mf.MessageBox.Text += sql + "\r\n\r\n" + paramValues + "\r\n";
				mf.MessageBox.Text += "==============================================================================================\r\n\r\n\r\n";
				
				// Execute SQL
				System.Data.Common.DbDataReader dr = dbCommand.ExecuteReader();
				while(dr.Read())
				{
					// Set aggregate values
					for(int col=0;col<rawSQL.SelectAggregates.Count;col++)
					{
						((DBAggregateSummaryItem)rawSQL.SelectAggregates[col]).Result = dr[rawSQL.SelectAggregates[col].AggregateTag + "_" + col];
					}
				}
				dr.Close();
			}
			else
			{
				// Show error messagebox with SQL Generation error
				System.Windows.Forms.MessageBox.Show(sql,"Error!",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
			}
	
		}


		/// <summary>
		/// Get ADO.NET data reader to retrieve detail records.
		/// </summary>
		public virtual System.Data.Common.DbDataReader ExecuteDetailSQL(RawSQL rawSQL, MessageForm mf)
		{
			#region Variables
			// Get SQl Command
			string sql = GenerateSQL(rawSQL);
			string paramValues = "";
			#endregion
			
			if(sql.Contains("ERROR:")==false)
			{
				// Open Connection
				OpenConnection(false);
				
				// Generate DbCommand & Add Parameters
				System.Data.Common.DbCommand dbCommand = this.GetDBCommand(sql);
				paramValues = this.AddParameters(dbCommand, rawSQL.WhereFilters);

				// Send SQL to Messages Form
				mf.MessageBox.Text += "==============================================================================================\r\n";
				mf.MessageBox.Text += "------------Detail Block\r\n";
				mf.MessageBox.Text += sql + "\r\n\r\n" + paramValues + "\r\n";
				mf.MessageBox.Text += "==============================================================================================\r\n\r\n\r\n";

				// Execute SQL
				System.Data.Common.DbDataReader dr = dbCommand.ExecuteReader();

				return dr;
			}
			else
			{
				// Show error messagebox with SQL Generation error
				System.Windows.Forms.MessageBox.Show(sql,"Error!",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
			}
			return null;
		}

		/// <summary>
		/// Uses SQL to find all distinct values in a column
		/// </summary>
		/// <param name="column">Column used to find distinct values.</param>
		/// <returns>Result Data table</returns>
		public virtual System.Data.DataTable GetColumnDistinctValues(DBColumn column)
		{
			DataTable dataTable;

			try
			{
				dataTable = new DataTable();
				
				// Open Connection
				OpenConnection(false);
				
				// Generate SQL
				string sql = "Select Distinct " + column.ColumnNameSQL + " From " + column.Table.TableNameSQL;
				
				// SQL Adapter
				System.Data.Common.DbDataAdapter dataAdapter = this.GetDataAdapter(sql);
				
				// Get Datasource
				dataAdapter.Fill(dataTable);

				return dataTable;
			}
			catch(Exception)
			{
			}
			return null;
		}
		
		#endregion
		
		#region SQL Generation Methods
		
		/// <summary>
		/// Generates SQL based on RawSQL object.
		/// </summary>
		/// <param name="rawSQL">RawSQL Object.</param>
		/// <returns>SQL</returns>
		internal virtual string GenerateSQL(RawSQL rawSQL)
		{
			#region Variables
			// Result SQL string
			string resultSql = "";
			
			// General Loop Integers
			int i;

			// For Group Statement building
			string groupbySql;
			bool groupbyItemChanged;
			
			// For Order By Statement building
			string orderbySQL;
			bool orderbyItemChanged;
			#endregion
			
				
			#region SELECT statement generation

			// Check that there are any selected items
			if(rawSQL.SelectAggregates != null)
			{
				// Build 'Select' 
				resultSql += "SELECT ";
				
				// Distinct
				if(rawSQL.SelectDistinct){resultSql += "DISTINCT ";}
				
				// Loop through each selected item
				for(i=0;i<rawSQL.SelectAggregates.Count;i++)
				{
					// Add grouping values
					if(rawSQL.GroupBy == true)
					{
						// Build Aggregate Type
						switch(rawSQL.SelectAggregates[i].AggregateFunction)
						{
							case (AggregationTypeEnum.Minimum):
								resultSql += "Min(";
								break;

							case (AggregationTypeEnum.Maximum):
								resultSql += "Max(";
								break;

							case (AggregationTypeEnum.Sum):
								resultSql += "Sum(";
								break;

							case (AggregationTypeEnum.Average):
								resultSql += "Avg(";
								break;

							case (AggregationTypeEnum.StandardDeviation):
								resultSql += "StDev(";
								break;

							case (AggregationTypeEnum.Variance):
								resultSql += "Var(";
								break;

							case (AggregationTypeEnum.Count):
								resultSql += "Count(";
								break;

							case (AggregationTypeEnum.CountResultRows):
								resultSql += "Count(";
								break;

							case (AggregationTypeEnum.CountTableRows):
								resultSql += "Count(";
								break;

						}

						
						// Check if SQL is done
						if(rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.CountResultRows || rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.CountTableRows)
						{
							resultSql = resultSql + "1) AS [" + rawSQL.SelectAggregates[i].AggregateTag + "_" + i + "]";
						}
						// Group By Column
						else if( rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.Group && rawSQL.SelectAggregates[i].Column.ColumnType != ValueTypeEnum.Date)
						{
							resultSql = resultSql + rawSQL.SelectAggregates[i].Column.ColumnNameSQL;
						}
						// Group By For Date Columns
						else if(	rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.Group ||
									rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYear ||
									rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearQuarter ||
									rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearMonth ||
									rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearWeek ||
									rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearDay)
						{
							resultSql = resultSql + GetGroupByDateFormat(rawSQL.SelectAggregates[i])
								+ "AS [" + rawSQL.SelectAggregates[i].AggregateTag + "_" + i + "]";
						}
						// Check if normal aggregation
						else 
						{
							resultSql = resultSql + rawSQL.SelectAggregates[i].Column.ColumnNameSQL
								+ ") AS [" + rawSQL.SelectAggregates[i].AggregateTag + "_" + i + "]";
						}
						
						
					}
					else
					{
						resultSql = resultSql + rawSQL.SelectAggregates[i].Column.ColumnNameSQL;
					}
					if(i != rawSQL.SelectAggregates.Count-1)
					{
						resultSql += ", ";
					}
					else
					{
						resultSql += " ";
					}
				}
				#endregion

				#region FROM statement generation
				// Check that there are any tables selected
				if(rawSQL.FromTables != null)
				{
					// Build 'FROM' - get next SQL statement to append.
					resultSql += "FROM ";

					// If there is only 1 relation, then it is simple
					if(rawSQL.FromTables.Count == 1)
					{
						resultSql += rawSQL.FromTables[0].TableNameSQL;
					}
					// If there are more than 1 relatioins, there must be join statements
					else
					{
						resultSql += GenerateFromSQL(rawSQL.FromRelations);
					}
					#endregion
					
					#region WHERE statement generation
					// Build 'WHERE' statement
					// Check that there are tables selected
					if(rawSQL.WhereFilters != null)
					{
						resultSql += "WHERE ";
						resultSql += GetWhere(rawSQL.WhereFilters,new ArrayList());
						
					}
					#endregion
					
					
					#region GROUP BY statement generation
					// Group By
					if(rawSQL.GroupBy == true)
					{
						groupbySql = "Group By ";
						groupbyItemChanged = false;
						// Loop through selected columns
						for(i=0;i<rawSQL.SelectAggregates.Count;i++)
						{
							// Standard grouping
							if( rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.Group &&
								rawSQL.SelectAggregates[i].Column.ColumnType != ValueTypeEnum.Date)
							{
								if(groupbyItemChanged){groupbySql = groupbySql + ", ";}
								groupbySql = groupbySql + rawSQL.SelectAggregates[i].Column.ColumnNameSQL;
								groupbyItemChanged = true;
							}
							// Date Groupings
							else if(	rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.Group ||
								 		rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYear ||
										rawSQL.SelectAggregates[i].AggregateFunction ==	AggregationTypeEnum.GroupYearQuarter ||
										rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearMonth ||
										rawSQL.SelectAggregates[i].AggregateFunction ==	AggregationTypeEnum.GroupYearWeek ||
										rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearDay)

							{
								if(groupbyItemChanged){groupbySql = groupbySql + ", ";}
								groupbySql = groupbySql + GetGroupByDateFormat(rawSQL.SelectAggregates[i]);
								groupbyItemChanged = true;
							}

						}
						// Add 'Group By' only if there were columns to group by.
						if(groupbyItemChanged )
						{
							resultSql = resultSql + groupbySql + " ";
						}
					}
					#endregion
					
					#region ORDER BY statement generation
					// Order By
					if(rawSQL.GroupBy == true)
					{
						orderbySQL = "Order By ";
						orderbyItemChanged = false;
						// Loop through selected columns
						for(i=0;i<rawSQL.SelectAggregates.Count;i++)
						{
							if(rawSQL.SelectAggregates[i].SortOrder != SortEnum.none)
							{
								if(orderbyItemChanged){orderbySQL = orderbySQL + ", ";}
								// Normal Aggregate Functions
								switch(rawSQL.SelectAggregates[i].AggregateFunction)
								{
									case (AggregationTypeEnum.Minimum):
										orderbySQL = orderbySQL + "Min(";
										break;
										
									case (AggregationTypeEnum.Maximum):
										orderbySQL = orderbySQL + "Max(";
										break;
										
									case (AggregationTypeEnum.Sum):
										orderbySQL = orderbySQL + "Sum(";
										break;
										
									case (AggregationTypeEnum.Average):
										orderbySQL = orderbySQL + "Avg(";
										break;
										
									case (AggregationTypeEnum.StandardDeviation):
										orderbySQL = orderbySQL + "StDev(";
										break;
										
									case (AggregationTypeEnum.Variance):
										orderbySQL = orderbySQL + "Var(";
										break;
										
									case (AggregationTypeEnum.Count):
										orderbySQL = orderbySQL + "Count(";
										break;
										
									case (AggregationTypeEnum.Group):
										// Add a left paraentases if not a date
										if(rawSQL.SelectAggregates[i].Column.ColumnType != ValueTypeEnum.Date)
										{
											orderbySQL = orderbySQL + "(";
										}
										break;
								}
								
								
								// Group By Columns
								if( (rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.Group && rawSQL.SelectAggregates[i].Column.ColumnType == ValueTypeEnum.Date) ||
									(	rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYear ||
										rawSQL.SelectAggregates[i].AggregateFunction ==	AggregationTypeEnum.GroupYearQuarter ||
										rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearMonth ||
										rawSQL.SelectAggregates[i].AggregateFunction ==	AggregationTypeEnum.GroupYearWeek ||
										rawSQL.SelectAggregates[i].AggregateFunction == AggregationTypeEnum.GroupYearDay))
								{
									
									orderbySQL += GetGroupByDateFormat(rawSQL.SelectAggregates[i]);
								}
								// Check if normal aggregation
								else 
								{
									orderbySQL = orderbySQL + rawSQL.SelectAggregates[i].Column.ColumnNameSQL + ")";
								}
								
								if(rawSQL.SelectAggregates[i].SortOrder == SortEnum.Descending)
								{
									orderbySQL = orderbySQL + " DESC ";
								}
								orderbyItemChanged = true;
							}
						}
						// Add 'Order By' only if there were columns to sort by.
						if(orderbyItemChanged == true)
						{
							resultSql = resultSql + orderbySQL + " ";
						}
					}
					// If not grouping, add 'Order By' sort-by columns
					else
					{
						orderbySQL = "Order By ";
						orderbyItemChanged = false;
						// Loop through selected columns
						for(i=0;i<rawSQL.SelectAggregates.Count;i++)
						{
							if(rawSQL.SelectAggregates[i].SortOrder != SortEnum.none)
							{
								if(rawSQL.SelectAggregates[i].SortOrder == SortEnum.Ascending)
								{
									if(orderbyItemChanged){orderbySQL = orderbySQL + ", ";}
									orderbySQL = orderbySQL + rawSQL.SelectAggregates[i].Column.ColumnNameSQL;
									orderbyItemChanged = true;
								}
								else if(rawSQL.SelectAggregates[i].SortOrder == SortEnum.Descending)
								{
									if(orderbyItemChanged){orderbySQL = orderbySQL + ", ";}
									orderbySQL = orderbySQL + rawSQL.SelectAggregates[i].Column.ColumnNameSQL + " DESC";
									orderbyItemChanged = true;
								
								}
							}
						}
						// Add 'Order By' only if there were columns to sort by.
						if(orderbyItemChanged == true)
						{
							resultSql = resultSql + orderbySQL + " ";
						}

					}
					#endregion
					
					return resultSql;
				}
				else
				{
					return "ERROR: No Tables";
				}
			}
			else
			{
				return "ERROR: No aggregates";
			}
		}
		
		
		/// <summary>
		/// Generates SQL FROM statement based on table relations
		/// </summary>
		/// <param name="fromRelations">Relations used to generate FROM statement.</param>
		/// <returns></returns>
		internal virtual string GenerateFromSQL(DBRelationCollection fromRelations)
		{
			#region Variables
			// Result SQL string
			string resultSql = "";

			// For building From Statement
			DBRelationCollection completedRelations;	// Adds completed relations
			DBRelationCollection nextRelations;	// Relations of the next join
			DBTable outsideTableOutput;
			int completedRelationsCount;
			#endregion
			
			// if there are no relations
			if(fromRelations == null || fromRelations.Count == 0)
			{
				return "ERROR: No Relations";
			}			

			#region Build FROM Statement for Relations
			
			
			// Find relations with common ParentTable
			completedRelations = new DBRelationCollection();
			nextRelations = new DBRelationCollection();
			
			// Step 1:  Find 1 or more tables with same parent table and relation type.
			// Only generate SQL in this step if there are no completed relations
			if(completedRelations.Count == 0)
			{
				// Get first relation
				nextRelations.Add(fromRelations[0]);

				// Loop remaining relations finding a relation that has a common parent table
				for(int i=1;i<fromRelations.Count;i++)
				{
					// if the relation is compatiable with being in the same statement
					if(GenerateSQLRelationsHaveEqualTables(nextRelations[0], fromRelations[i]))
					{
						// Add it to collection
						nextRelations.Add(fromRelations[i]);
					}
				}
				
				// Step 2:  Generate SQL
				resultSql = resultSql + nextRelations[0].ParentTable.TableNameSQL;
				resultSql = resultSql + GenerateSQLJoinType(nextRelations[0]);
				resultSql = resultSql + nextRelations[0].ChildTable.TableNameSQL;
				resultSql = resultSql + "ON ";
				resultSql = resultSql + GenerateSQLRelationsON(nextRelations);

				// Step 3:  Add the nextRalations to CompletedRelations
				GenerateSQLAddNextToCompleted(nextRelations,completedRelations);				
			}

			// Step 4:  Build FROM statement for all subsequent relations
			completedRelationsCount = -1;
			while(completedRelations.Count < fromRelations.Count && completedRelationsCount != completedRelations.Count)
			{
				
				// update counter
				completedRelationsCount = completedRelations.Count;
				
				#region Loop 1:  Find 1 or more relation with a parent table of the completed outside table.
				// Step 4-1: Loop all remaining FromRelations and add those with a common outside table to the nextRelations collection
				DBTable outsideTable = null;
				for(int i=0;i<fromRelations.Count;i++)
				{
					// Check if the relation is not yet completed
					if(completedRelations.Contains(fromRelations[i]) == false)
					{
						// Get the ParentTable of the relation
						outsideTable = GenerateSQLGetOutsideTable(completedRelations, fromRelations[i]);
		
						// if a 'common' outside table is found, then add the relation to current set of relations
						// which is being generated as a 'Join' statement.
						if(outsideTable != null)
						{
							nextRelations.Add(fromRelations[i]);
							break;
						}
					}
				}
				#endregion
					
				#region Loop 2:  Add additional relations to the nextRelations collection
				// Step 4-2:  Loop 1 found more more relations to build a join statement with.
				// However, the way a join statement is generated:
				// Step 4-3, will not do anything if there are no relations with both outside table as Parent table.
				// At this point, I've only found 1 relation to the new table (as parent table)
				// So I need to loop the FromRelations to identify all relations that have an equal relation type
				// to the first level I found.
				if(nextRelations.Count > 0)
				{
					// Loop all remaining FromRelations and add those with an equal table relation to
					// the same collection.  This will get me all relations with the same column name.
					// If there are no equal tables, I want to return the highest up (parent) table
					// of a non equal relation.
					for(int i=0;i<fromRelations.Count;i++)
					{
						if(	completedRelations.Contains(fromRelations[i]) == false &&
							nextRelations.Contains(fromRelations[i])==false)
						{
							if(GenerateSQLRelationsHaveEqualTables(fromRelations[i],nextRelations[0]))
							{
								nextRelations.Add(fromRelations[i]);
							}
						}
					}
				}
				#endregion
				
				#region Loop 3:  Get all relations with the SAME outside table as Loop 1's outside table.
				// Important to realize that in step 4-3, only relations with a common outside table and
				// common join direction are used to generate the SQL
				if(outsideTable != null)
				{
					// Step 4-2:  Loop all remaining FromRelations and add those with a common outside table to the nextRelations collection
					for(int i=0;i<fromRelations.Count;i++)
					{
						// Check if the relation is not yet completed and not already added to next collection
						if(		completedRelations.Contains(fromRelations[i]) == false &&
								nextRelations.Contains(fromRelations[i]) == false)
						{
							// Get the ParentTable of the relation
							outsideTableOutput = GenerateSQLGetOutsideTable(completedRelations, fromRelations[i]);
							
							// if a 'common' outside table is found, then add the relation to current set of relations
							// which is being generated as a 'Join' statement.
							if(outsideTableOutput != null && (object)outsideTableOutput == (object)outsideTable)
							{
								nextRelations.Add(fromRelations[i]);
							}
						
						}
					}					
				}
				#endregion
				
				#region Step 3:  Join the current layer
				// if a relation is found to add to SQL bulder query, then add it
				if(nextRelations.Count > 0 && outsideTable != null)
				{
					// Step 4-3:  Build a 'Join' statement
					// if the outside table is the parent table of the relation
					// Otherwise, nest the previous statement into a child from statement
					if((object)nextRelations[0].ParentTable == (object)outsideTable)
					{
						// Build a 'Join' SQL that will select the ParentTable from previous builder query.
						string joinTables = nextRelations[0].ParentTable.TableNameSQL;
						joinTables += GenerateSQLJoinType(nextRelations[0]);
						resultSql = joinTables + "(" + resultSql + ") ";
					}
					else
					{
						// Build a Join that will select a child table of previous builder query.
						resultSql = "(" + resultSql + ") ";
						resultSql  = resultSql + GenerateSQLJoinType(nextRelations[0]);
						resultSql = resultSql + nextRelations[0].ChildTable.TableNameSQL;
					}
					
					// Get 'ON' Statement
					resultSql = resultSql + "ON ";
					
					// Add Relations to the resultSQL
					resultSql = resultSql + GenerateSQLRelationsON(nextRelations);
					
					// Add the nextRalations to CompleatedRelations
					GenerateSQLAddNextToCompleted(nextRelations, completedRelations);
				}
				#endregion					

			}

			// Step 5:  Report relations that could not be joined into the FROM statement
			if(completedRelations.Count < fromRelations.Count)
			{
				resultSql += "ERROR: Could not perform all joins";
			}
			#endregion
			
			return resultSql;
		}
		
		/// <summary>
		/// This sets up the database parameters for WHERE filters.<br>
		/// PRECONDITION: Must be called AFTER creating a DBCommands object from a SQL statement for a Query Block.</br>
		/// The sequence of parameters in the DBCommand are set to reflect those @P statements in the SQL.
		/// </summary>
		/// <param name="DbCommand">Database Command object that has already been created from a SQL statement.</param>
		/// <param name="whereFilter">Where filter to loop and add all parameters for and their corresponding order of the bound parameter @Px</param>
		/// <returns>String of parameter names & values.</returns>
		internal virtual string AddParameters(object DbCommand, DBWhere whereFilter)
		{
			try
			{

				// Variables
				string resultParameters = "";
				System.Data.Common.DbCommand databaseCommand;

				
				// Only things that are parameterized
				if(whereFilter != null)
				{
					// Reference DBCommand Object
					databaseCommand = (System.Data.Common.DbCommand)DbCommand;
					
					// Add Parameter if this is a filter
					if(whereFilter.IsFilter == true
						&& whereFilter.Filter.OP != OperationTypeEnum.IsNull
						&& whereFilter.Filter.OP != OperationTypeEnum.IsNotNull
						&& whereFilter.Filter.CompareType == FilterCompareTypeEnum.Value)
					{
						// Build Comparison Value
						object cmpValue;
						switch(whereFilter.Filter.OP)
						{
							case OperationTypeEnum.Contains:
								cmpValue = "%" + whereFilter.Filter.CompareValue + "%";

								break;
							case OperationTypeEnum.StartsWith:
								cmpValue = whereFilter.Filter.CompareValue + "%";
								break;
							case OperationTypeEnum.EndsWith:
								cmpValue = "%" + whereFilter.Filter.CompareValue;
								break;
							default:
								cmpValue = whereFilter.Filter.CompareValue;
								break;
						}
						
						// Add Parameter
						System.Data.Common.DbParameter dbParameter = GetDBParameter(whereFilter.Filter.ParameterName,cmpValue);
						databaseCommand.Parameters.Add(dbParameter);

						
						// Add to string of parameters/values
						resultParameters +=	"    " + whereFilter.Filter.ParameterName +
											" (" + whereFilter.Filter.Column.ColumnDBType + ")" +
											" = " + cmpValue  +
											"\r\n";
					}

					// AddParameter if this is a SubWhere.
					if(whereFilter.SubWhere != null)
					{
						for(int i=0;i<whereFilter.SubWhere.Count;i++)
						{
							resultParameters += AddParameters(DbCommand, whereFilter.SubWhere[i]);
						}
					}
				}
				
				// Return Results.
				return resultParameters;
			}
			catch(Exception)
			{
				return "";
			}
		}
		
		/// <summary>
		/// Gets default relation type ie, left join, right join, equal join.
		/// </summary>
		/// <param name="relationName">Relation name</param>
		/// <returns>TablePath Type</returns>
		internal virtual TableRelationTypeEnum GetDefaultRelationType(string relationName)
		{
			return TableRelationTypeEnum.Equal;
		}


		/// <summary>
		/// Gets WHERE SQL
		/// Outputs :
		///		1)  Result SQL String
		///		
		///		2)  List of parameters: ie, SqlParameter[], OleDBParameter...
		/// </summary>
		/// <param name="where">Where rule</param>
		internal virtual string GetWhere(DBWhere where,System.Collections.ArrayList usedParameterNames)
		{
			#region Variables
			
			string sql;
			int sqlParamCounter;
			string cmpValue;
			
			#endregion

			try
			{
				sql = "";
				
				// If Filter
				if(where.IsFilter == true)
				{
					// Add Column
					sql = sql + "(";
					sql = sql + where.Filter.Column.ColumnNameSQL;
					
					// Generate Parameter Name
					sqlParamCounter = usedParameterNames.Count + 1;
					where.Filter.ParameterName = "@P" + sqlParamCounter;
					usedParameterNames.Add(where.Filter.ParameterName);
					
					
					// Check if value comparison or column comparison
					cmpValue = where.Filter.ParameterName+ " ";
					if(where.Filter.CompareType ==FilterCompareTypeEnum.Column && where.Filter.Column2 != null)
					{
						cmpValue = where.Filter.Column2.ColumnNameSQL;
					}
					
					// Operation
					switch(where.Filter.OP)
					{
						case OperationTypeEnum.Equal: 
							sql = sql + " = " + cmpValue + " ) ";
							break;

						case OperationTypeEnum.NotEqual: 
							sql = sql + " <> " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.Greater: 
							sql = sql + " > " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.GreaterEqual: 
							sql = sql + " >= " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.Less: 
							sql = sql + " < " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.LessEqual: 
							sql = sql + " <= " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.Contains: 
							sql = sql + " Like " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.StartsWith: 
							sql = sql + " Like " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.EndsWith: 
							sql = sql + " Like " + cmpValue + "  ) ";
							break;

						case OperationTypeEnum.IsNull:
							sql = sql + " IS Null ) ";
							break;

						case OperationTypeEnum.IsNotNull:
							sql = sql + " IS NOT Null ) ";
							break;
						
						default:
							break;
					}
					return sql;
				}
				else
				{
					if(where.SubWhere != null)
					{
						sql = sql + "(";
						for(int i=0;i<where.SubWhere.Count;i++)
						{
							sql = sql + GetWhere(where.SubWhere[i],usedParameterNames);
							if(i != where.SubWhere.Count-1)
							{
								switch(where.JoinType)
								{
									case JoinTypeEnum.And:
										sql = sql + " AND ";
										break;
									case JoinTypeEnum.Or:
										sql = sql + " OR ";
										break;
								}
							}
							else
							{
								sql = sql + " ";
							}
						}
						sql = sql + ")";
						return sql;
					}
					return "";
				}
			}
			catch(Exception)
			{
				return "";
			}
		}
		
		#region FROM statement SQL Helpers
		
		/// <summary>
		/// If two relations have the same Parent and Child Tables.
		/// </summary>
		/// <param name="parentRelation">One table relation</param>
		/// <param name="childRelation">Another table relation</param>
		/// <returns>True if tables are identical and in the same direction (ie, Table1->Table2 same as Table1->Table2)</returns>
		internal virtual bool GenerateSQLRelationsHaveEqualTables(DBRelation rel1, DBRelation rel2)
		{
			// Check for Normal 'Left Join' Table to Table Relation
			if(		(object)rel1.ParentTable == (object)rel2.ParentTable &&
					(object)rel1.ChildTable == (object)rel2.ChildTable &&
					rel1.TableRelationType == rel2.TableRelationType)
			{
				return true;
			}
			// Check for Right Joins - which must be reversed in direction (ie, Table1-Table2 same as Table2-Table1)
			else if(	(object)rel1.ParentTable == (object)rel2.ChildTable &&
						(object)rel1.ChildTable == (object)rel2.ParentTable)
			{
				// If Relations are Left, Right or Equal Vice-Versa, return true
				// Otherwise, returns false
				if(	(rel1.TableRelationType == TableRelationTypeEnum.Left && rel2.TableRelationType == TableRelationTypeEnum.Right) ||
					(rel1.TableRelationType == TableRelationTypeEnum.Right && rel2.TableRelationType == TableRelationTypeEnum.Left) ||
					(rel1.TableRelationType == TableRelationTypeEnum.Equal && rel2.TableRelationType == TableRelationTypeEnum.Equal))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Generates the JOIN SQL type (Left,Right,Equals) between two tables specified in the argument TableRelation.
		/// </summary>
		/// <param name="relation">Relation to two tables to generate SQL Join type between.</param>
		/// <returns>SQL statement for Join type between 2 tables</returns>
		internal virtual string GenerateSQLJoinType(DBRelation relation)
		{
			switch(relation.TableRelationType)
			{
				case (TableRelationTypeEnum.Left):
					return "LEFT JOIN ";
				case (TableRelationTypeEnum.Right):
					return "RIGHT JOIN ";
				case (TableRelationTypeEnum.Equal):
					return "INNER JOIN ";
				default:
					return "ERROR: Join unknown";
			}
		}
		
		/// <summary>
		/// Genrates the 'ON' statement for a group of relations that are to be joined.
		/// </summary>
		/// <param name="relations">Relations to join together in the 'ON' statement.</param>
		/// <returns>A "ON ..." statement that forces the tables to be joined in the from sql statement.</returns>
		internal virtual string GenerateSQLRelationsON(DBRelationCollection relations)
		{
			string resultSql = "";
			
			// SQL 
			string startParan = "";
			string endParan = "";
			if(relations.Count > 1 || (relations.Count == 1 && relations[0].ParentColumns.Count > 1))
			{
				startParan = "(";
				endParan = ") ";
			}
			for(int i=0;i<relations.Count;i++)
			{
				// Loop through each relation column
				for(int rel=0;rel<relations[i].ParentColumns.Count;rel++)
				{
					if(rel > 0)
					{
						resultSql += "AND ";
					}
					resultSql = resultSql +
						startParan +
						relations[i].ParentColumns[rel].ColumnNameSQL + " = " +
						relations[i].ChildColumns[rel].ColumnNameSQL +
						endParan;
				}
				if(i != relations.Count-1)
				{
					resultSql += "AND ";
				}
			}
			return resultSql;
		}
		
		/// <summary>
		/// Called after a SQL Relation statement is generated.
		/// This method adds the relations to the completed relation collection.
		/// Also, the next relation collection array is cleared so that once SQL is generated
		/// for the group of relations of the same 'join'.
		/// </summary>
		/// <param name="next">Next TableRelation Collection</param>
		/// <param name="completed">Completed TableRelation List</param>
		internal virtual void GenerateSQLAddNextToCompleted(DBRelationCollection next, DBRelationCollection completed)
		{
			// Add Next TableRelations to Completed Relations Collection
			for(int i=0;i<next.Count;i++)
			{
				// Add to Completed Collection
				completed.Add(next[i]);			
			}
			// Clear Next Relation Collection
			next.Clear();
		}

		/// <summary>
		/// Used to find an 'external' table (one not already present in the completed FROM statments in the SQL builder query)
		/// if any.
		/// 
		/// If this argument relation is joinable to a member of the completed relations, return
		/// the argument's relation's outside table.
		/// If the argument relation is supposed to be joinable to one of the completed relations
		/// but the argument relation has the same parent/child columns bound in the same table-join direction.
		/// This would cause a SQL compiler error: ie, 
		///   "The column was mentioned twice in the INSERT, UPDATE or MERGE statment.
		/// So, we return null and later on in the main loop, this relation is added to the list of next relations.
		/// In this way, member relations would be added to same SQL statement.  Eventhough it means the relation
		/// was supposed to be joined to a tables in a different FROM statement, because because of the circular
		/// relation pattern, SQL compiler produces an error of a circular relation.
		/// For example, if Table3 and Table1 are joined, it would mean joining Table3.Column2 with Table1.Column2.
		/// but since Table2 and Table1 joined on Table2.Column1 = Table1.Column1, and Table3 & Table2 joined on
		/// Table2.Column1 = Table3.Column1 => this would produce a compiler error.  So, in solving this, the relations
		/// are just added to the same 'join' with other same table relations.  Required after this method in a 
		/// subsequent method call, GenerateSQLRelationsON to generate the ON statement from the list of relations.
		/// </summary>
		/// <param name="completed">Completed TableRelations</param>
		/// <param name="relation">TableRelation being queried to find outside table, based on completed table relations.</param>
		/// <returns></returns>
		internal virtual DBTable GenerateSQLGetOutsideTable(DBRelationCollection completed, DBRelation relation)
		{ 
			
			// Variables
			string parentTableFlag = "";
			string childTableFlag = "" ;
			
			// Loop through Completed Relations to identify all tables
			// Check each completed relation to see if the queried filter (reltation)
			// is joinable.
			for(int i=0;i<completed.Count;i++)
			{
				// Check Parent Relation Similarity to this completed relation's tables.
				// If there similar, then queried relation is joinable to completed relations.
				if((object)completed[i].ParentTable == (object)relation.ParentTable || (object)completed[i].ChildTable == (object)relation.ParentTable)
				{
					parentTableFlag = "IN";
				}

				// Check if Child Relation Similarity to Completed Relation's tables.
				// If there is similar, then queried reltation is joinable to completed relations.
				if((object)completed[i].ParentTable == (object)relation.ChildTable || (object)completed[i].ChildTable == (object)relation.ChildTable)
				{
					childTableFlag = "IN";
				}
				
			}

			// The following if statements identify the 'external' table in the other relation which
			// is not present in the completed table relations.

			if(parentTableFlag == "" && childTableFlag == "")
			{
				// Can't join the filter to the table relations that are queried.
				return null;
			}
			else if(parentTableFlag == "" && childTableFlag != "")
			{
				// If child table is in the completed relations (and not parent), the we
				// return the id of the 'new' unjoined table which was not already in the 
				// completed relation collection.
				return relation.ParentTable;
			}
			else if(parentTableFlag != "" && childTableFlag == "")
			{
				// If parent table is in the completed relations (and not child), the we
				// return the id of the 'new' unjoined table which was not already in the 
				// completed relation collection.
				return relation.ChildTable;
			}
			else
			{
				// dropping through means that both the child and parent columns are already present 
				// in the list of current from tables.
				return null;
			}
			
		}
		
		#endregion

		#endregion
	}
}
