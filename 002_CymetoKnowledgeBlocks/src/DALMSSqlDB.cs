/*
 * Connects to Microsoft SQL Server, either as a named server and database or as an attached
 * database file, and reads its schema into the program's table, column and relation model. The
 * connection string is built lazily: the setters and the constructor clear the inherited
 * _connectionValid flag, and OpenConnection rebuilds the SqlConnection through InitConnection
 * whenever the flag is false or no connection exists. GetTables and UpdateTables call
 * AddUpdateColumns for each table before AddForeignKeys, so relations are resolved only after
 * every table and column is in the shared _tables collection. The remaining members supply SQL
 * Server specific adapters, commands, parameters, type mapping and date grouping expressions.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class DALMSSqlDB : DAL
    {
        /// <summary>
        /// Decides both how InitConnection builds the connection string and how DALName, IsSimilar
        /// and InitialCatalog are read; InitialCatalog holds a database name for SQLServer and a
        /// file path for SQLFile.
        /// </summary>
        private SQLConnectionTypeEnum _connectionType;
        /// <summary>
        /// Not serialized, so after deserialization this is null and the next OpenConnection
        /// rebuilds it from the serialized settings below.
        /// </summary>
        [NonSerialized()]
        private SqlConnection _conn = null;
        private string _dataSource;
        private string _initialCatalog;
        private bool _integratedSecurity;

        public override string DALName
        {
            // Builds a display name from the settings rather than from the live connection, so it
            // works before any connection is opened.
            get
            {
                string returnValue = "";
                switch (this._connectionType)
                {
                    case SQLConnectionTypeEnum.SQLServer:
                        // For example, data source SRV and catalog Sales give SRV\Sales.
                        returnValue = this._dataSource + "\\" + this._initialCatalog;
                        break;
                    case SQLConnectionTypeEnum.SQLFile:
                        // Keeps only the part after the last backslash, so folder\shop.mdf gives
                        // shop.mdf; with no backslash LastIndexOf returns -1 and the whole string
                        // is kept.
                        returnValue = this._initialCatalog.Substring(this._initialCatalog.LastIndexOf("\\") + 1);
                        break;
                    default:
                        returnValue = "<error!>";
                        break;
                }
                return returnValue;
            }
        }
        public SQLConnectionTypeEnum ConnectionType
        {
            get { return this._connectionType; }
            // Clearing the flag makes the next OpenConnection rebuild the connection string with
            // the new value instead of reusing the old connection.
            set { this._connectionType = value; this._connectionValid = false; }
        }
        public override DbConnection Connection
        {
            get { return this._conn; }
        }
        public override string ConnectionString
        {
            // Reflects the string InitConnection last assigned to the connection.
            get { return this._conn.ConnectionString; }
        }
        public override string DataSource
        {
            get { return this._dataSource; }
            set { this._dataSource = value; this._connectionValid = false; }
        }
        public string InitialCatalog
        {
            get { return this._initialCatalog; }
            set { this._initialCatalog = value; this._connectionValid = false; }
        }
        public bool IntegratedSecurity
        {
            get { return this._integratedSecurity; }
            set { this._integratedSecurity = value; this._connectionValid = false; }
        }

        public DALMSSqlDB(SQLConnectionTypeEnum connectionType, string dataSource, string initialCatalog, bool integratedSecurity, string userID, string password, bool savePassword)
        {
            // Bracket delimiters are stored in the inherited fields used to quote object names in
            // SQL Server syntax.
            this._preObjectSymbol = "[";
            this._postObjectSymbol = "]";
            this._connectionType = connectionType;
            this._dataSource = dataSource;
            this._initialCatalog = initialCatalog;
            this._integratedSecurity = integratedSecurity;
            this._userID = userID;
            // The password is only held in memory here; whether it is persisted depends on the
            // inherited SavePassword setting.
            this._passwordNotSaved = password;
            this.SavePassword = savePassword;
            // Starting invalid forces InitConnection on the first OpenConnection.
            this._connectionValid = false;
        }

        /// <summary>
        /// Replaces any existing connection object with a new one and assigns a freshly built
        /// connection string; it does not open it.
        /// </summary>
        internal override void InitConnection()
        {
            try
            {
                // A new SqlConnection is created on every call, so the previous one is no longer
                // referenced here.
                this._conn = new SqlConnection();
                SqlConnectionStringBuilder connString = new SqlConnectionStringBuilder();
                switch (this._connectionType)
                {
                    // Server mode names the database directly and clears any attached file so the
                    // two settings cannot conflict.
                    case SQLConnectionTypeEnum.SQLServer:
                        connString.DataSource = this._dataSource;
                        connString.InitialCatalog = this._initialCatalog;
                        connString.AttachDBFilename = "";
                        break;
                    // File mode attaches the file stored in InitialCatalog under a user instance
                    // and leaves the catalog name empty; any other connection type sets neither
                    // branch.
                    case SQLConnectionTypeEnum.SQLFile:
                        connString.DataSource = this._dataSource;
                        connString.AttachDBFilename = this._initialCatalog;
                        connString.InitialCatalog = "";
                        connString.UserInstance = true;
                        break;
                }
                // With integrated security the user name and password are blanked so that only
                // Windows credentials are sent.
                if (this._integratedSecurity)
                {
                    connString.IntegratedSecurity = this._integratedSecurity;
                    connString.UserID = "";
                    connString.Password = "";
                }
                else
                {
                    connString.IntegratedSecurity = this._integratedSecurity;
                    connString.UserID = this._userID;
                    connString.Password = this._passwordNotSaved;
                }
                this._conn.ConnectionString = connString.ConnectionString;
                // Marked valid only after the string is assigned successfully; on any exception
                // the flag stays false and the error is rethrown.
                this._connectionValid = true;
            }
            catch (Exception e)
            {
                this._connectionValid = false;
                throw e;
            }
        }

        /// <summary>
        /// Returns true once the connection is open, false only when the user cancels the
        /// credentials dialog, and throws for any other SQL error after closing the connection.
        /// </summary>
        public override bool OpenConnection(bool promptPassword)
        {
            try
            {
                // Rebuilds when the connection was never created, was lost through serialization,
                // or a setting changed since the last build.
                if (this._conn == null || !this._connectionValid)
                {
                    this.InitConnection();
                }
                // Opening only a Closed connection makes repeated calls cheap, since GetTables and
                // AddUpdateColumns call this method again for every table.
                if (this._conn.State == System.Data.ConnectionState.Closed)
                {
                    this._conn.Open();
                }
                return true;
            }
            catch(SqlException e)
            {
                // Only SqlException number 18456 leads to the DS_Login dialog, and only when the
                // caller passes promptPassword; all other numbers fall through to close and
                // rethrow.
                if (e.Number == 18456)
                {
                    if (promptPassword)
                    {
                        DS_Login login = new DS_Login();
                        // The dialog receives this object so it can work on its settings directly.
                        login.Dal = this;
                        DialogResult result = login.ShowDialog();
                        login.Dispose();
                        if (result == DialogResult.OK)
                
                        {
                            // Retrying through the same method lets the dialog appear again on
                            // another 18456 error, until the connection opens or the user cancels.
                            return this.OpenConnection(true);
                        }
                        else
                        {
                            // On cancel the connection is left as is and the failure is reported
                            // by the return value rather than an exception.
                            return false;
                        }
                    }                    
                }
                this.CloseConnection();
                throw e;
           }
        }

        /// <summary>
        /// Close is tried first; if it throws, the connection is disposed instead so it is released
        /// either way.
        /// </summary>
        public override void CloseConnection()
        {
            try
            {
                this._conn.Close();
            }
            catch
            {
                this._conn.Dispose();
            }
        }

        /// <summary>
        /// Two objects are similar when both are of this exact type, point at the same data source
        /// and catalog or file, and either both use integrated security or carry the same user ID.
        /// </summary>
        public override bool IsSimilar(DAL dal)
        {
            if (dal.GetType() == typeof(DALMSSqlDB))
            {
                DALMSSqlDB recvDal = (DALMSSqlDB)dal;
                // Only this object's connection type is checked; an unknown type is never similar
                // to anything.
                switch (this._connectionType)
                {
                    case SQLConnectionTypeEnum.SQLServer:
                        if (this.DataSource != recvDal.DataSource || this.InitialCatalog != recvDal.InitialCatalog)
                        {
                            return false;
                        }
                        break;
                    case SQLConnectionTypeEnum.SQLFile:
                        if (this.DataSource != recvDal.DataSource || this.InitialCatalog != recvDal.InitialCatalog)
                        {
                            return false;
                        }
                        break;
                    default:
                        return false;
                }
                // If just one side uses integrated security, the result falls back to comparing
                // user IDs.
                if (this.IntegratedSecurity && recvDal.IntegratedSecurity)
                {
                    return true;
                }
                else
                {
                    if (this.UserID == recvDal.UserID)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Appends every table of the database that has at least one column to the inherited
        /// _tables collection, then adds foreign key relations; on any exception it closes the
        /// connection and returns null.
        /// </summary>
        public override DBTableCollection GetTables(bool includeSystemTables)
        {
            try
            {
                // Passing true lets the credentials dialog appear if opening fails with 18456.
                this.OpenConnection(true);
                DataTable tables = _conn.GetSchema(SqlClientMetaDataCollectionNames.Tables);
                for (int i = 0; i < tables.Rows.Count; i++)
                {
                    // The table name is passed twice and the trailing numbers start at zero;
                    // columns are then filled by AddUpdateColumns in insert mode.
                    DBTable table = new DBTable(this, tables.Rows[i]["TABLE_SCHEMA"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString(), tables.Rows[i]["TABLE_TYPE"].ToString(), 0, 0);
                    this.AddUpdateColumns(table, false);
                    // Tables whose column read fails or returns nothing are left out, because
                    // AddUpdateColumns reports errors itself and does not rethrow.
                    if (table.Columns.Count > 0)
                    {
                        this._tables.Add(table);
                    }
                }
                // Relations are added only after the loop so both ends of every foreign key are
                // already in the collection.
                this.AddForeignKeys(this._tables, false);
                return this._tables;
            }
            catch (Exception)
            {
                this.CloseConnection();
                return null;
            }
        }

        /// <summary>
        /// Brings the existing _tables collection in line with the database in three passes: drop
        /// vanished tables, add or refresh the rest, then rebuild foreign keys.
        /// </summary>
        public override DBTableCollection UpdateTables(bool includeSystemTables)
        {
            try
            {
                this.OpenConnection(true);
                DataTable systemTables = _conn.GetSchema(SqlClientMetaDataCollectionNames.Tables);

                // Remove tables that are no longer exist
                for (int i = 0; i < this._tables.Count; i++)
                {
                    bool isFound = false;
                    for (int j = 0; j < systemTables.Rows.Count; j++)
                    {
                        if (systemTables.Rows[j]["TABLE_SCHEMA"].ToString() == this._tables[i].TableSchema && systemTables.Rows[j]["TABLE_NAME"].ToString() == this._tables[i].TableName)
                        {
                            isFound = true;
                            break;
                        }
                    }
                    if (!isFound)
                    {
                        // Relations of a vanished table are emptied before removal so it no longer
                        // holds references to other tables' relation objects.
                        while (this._tables[i].ParentRelations.Count > 0)
                        {
                            this._tables[i].ParentRelations.RemoveAt(0);
                        }
                        while (this._tables[i].ChildRelations.Count > 0)
                        {
                            this._tables[i].ChildRelations.RemoveAt(0);
                        }
                        this._tables.RemoveAt(i);
                        // Stepping back one index keeps the next table from being skipped after
                        // RemoveAt shifts the list.
                        i--;
                    }
                }

                // Update/Add tables
                for (int i = 0; i < systemTables.Rows.Count; i++)
                {
                    // Without includeSystemTables, rows whose TABLE_TYPE is ACCESS TABLE or SYSTEM
                    // TABLE are neither added nor refreshed.
                    if (includeSystemTables || (!includeSystemTables && systemTables.Rows[i]["TABLE_TYPE"].ToString() != "ACCESS TABLE" && systemTables.Rows[i]["TABLE_TYPE"].ToString() != "SYSTEM TABLE"))
                    {
                        int tableIndex = this._tables.IndexOf(systemTables.Rows[i]["TABLE_SCHEMA"].ToString(), systemTables.Rows[i]["TABLE_NAME"].ToString());
                        if (tableIndex < 0)
                        {
                            DBTable table = new DBTable(this, systemTables.Rows[i]["TABLE_SCHEMA"].ToString(), systemTables.Rows[i]["TABLE_NAME"].ToString(), systemTables.Rows[i]["TABLE_NAME"].ToString(), systemTables.Rows[i]["TABLE_TYPE"].ToString(), 0, 0);
                            this.AddUpdateColumns(table, false);
                            if (table.Columns.Count > 0)
                            {
                                this._tables.Add(table);
                            }
                        }
                        else
                        {
                            // Existing tables get their columns refreshed in update mode and their
                            // foreign keys removed, so AddForeignKeys below can rebuild them from
                            // current metadata.
                            this.AddUpdateColumns(this._tables[tableIndex], true);
                            this.DeleteForeignKeys(this._tables[tableIndex]);
                        }
                    }
                }
                this.AddForeignKeys(this._tables, true);

                return this._tables;
            }
            catch (Exception)
            {
                this.CloseConnection();
                return null;
            }
        }

        /// <summary>
        /// Reads one table's columns and index columns from the schema collections and either
        /// appends DBColumn objects (insert mode) or reconciles them with the existing list (update
        /// mode); errors are shown in a message box and not rethrown.
        /// </summary>
        internal override void AddUpdateColumns(DBTable table, bool updateMode)
        {
            try
            {
                // Passing false means a failed open here never shows the credentials dialog.
                this.OpenConnection(false);
                // The restriction array is catalog, schema and table, with null catalog meaning
                // any catalog.
                DataTable cols = _conn.GetSchema(SqlClientMetaDataCollectionNames.Columns, new string[] { null, table.TableSchema, table.TableName });
                DataTable idxCols = _conn.GetSchema(SqlClientMetaDataCollectionNames.IndexColumns, new string[] { null, table.TableSchema, table.TableName });
                // Constraints are read for the whole database and later matched by constraint name
                // only.
                SqlDataAdapter constraints = new SqlDataAdapter("SELECT CONSTRAINT_CATALOG, CONSTRAINT_SCHEMA, CONSTRAINT_NAME, TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, CONSTRAINT_TYPE, IS_DEFERRABLE, INITIALLY_DEFERRED FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS", _conn);
                DataTable constraintTable = new DataTable();
                constraints.Fill(constraintTable);

                // Both schema tables must belong to one DataSet before a DataRelation can join
                // them.
                DataSet ds = new DataSet();
                ds.Tables.Add(cols);
                ds.Tables.Add(idxCols);

                // Links each column row to its index column rows by column name, so GetChildRows
                // below finds every index entry for that column.
                cols.ChildRelations.Add("IDX", cols.Columns["COLUMN_NAME"], idxCols.Columns["COLUMN_NAME"]);

                table.NumberOfColumns = cols.Rows.Count;

                DataView view = cols.DefaultView;
                // Sorting by ordinal position processes columns in table order, which the insert
                // position in update mode relies on.
                view.Sort = "[ORDINAL_POSITION] ASC";
                foreach (DataRowView row in view)
                {
                    bool isPrimaryKey = false;
                    bool isUnique = false;
                    bool isIndexed = false;

                    // A column with at least one index row counts as indexed; only the first index
                    // row decides whether it is a primary key or unique.
                    DataRow[] idx = row.Row.GetChildRows("IDX");
                    if (idx.Length > 0)
                    {
                        // Position 2 of the index row is used as a constraint name; single quotes
                        // are doubled because DataTable.Select filter strings use quoted literals.
                        DataRow[] constraintRows = constraintTable.Select("CONSTRAINT_NAME = '" + idx[0].ItemArray[2].ToString().Replace("'", "''") + "'");
                        if (constraintRows.Length > 0)
                        {
                            // Position 6 of the constraint row is CONSTRAINT_TYPE, per the column
                            // order of the query above.
                            if (constraintRows[0].ItemArray[6].ToString() == "PRIMARY KEY")
                            {
                                isPrimaryKey = true;
                                isUnique = true;
                            }
                            else if (constraintRows[0].ItemArray[6].ToString() == "UNIQUE")
                            {
                                isUnique = true;
                            }
                        }

                        isIndexed = true;
                    }

                    // Every metric defaults to zero and nullability to false when the schema value
                    // is DBNull.
                    short columnPosition = 0;
                    int columnLength = 0;
                    short columnPrecision = 0;
                    short columnScale = 0;
                    short columnDateTimePrecision = 0;
                    bool isNullable = false;

                    if (row["ORDINAL_POSITION"].GetType() != typeof(System.DBNull))
                    {
                        columnPosition = Convert.ToInt16(row["ORDINAL_POSITION"]);
                    }
                    if (row["CHARACTER_MAXIMUM_LENGTH"].GetType() != typeof(System.DBNull))
                    {
                        columnLength = Convert.ToInt32(row["CHARACTER_MAXIMUM_LENGTH"]);
                    }
                    if (row["NUMERIC_PRECISION"].GetType() != typeof(System.DBNull))
                    {
                        columnPrecision = Convert.ToInt16(row["NUMERIC_PRECISION"]);
                    }
                    if (row["NUMERIC_SCALE"].GetType() != typeof(System.DBNull))
                    {
                        columnScale = Convert.ToInt16(row["NUMERIC_SCALE"]);
                    }
                    if (row["DATETIME_PRECISION"].GetType() != typeof(System.DBNull))
                    {
                        columnDateTimePrecision = Convert.ToInt16(row["DATETIME_PRECISION"]);
                    }
                    if (row["IS_NULLABLE"].ToString() == "YES")
                    {
                        isNullable = true;
                    }

                    // The column name serves as both names, the second position argument is -1,
                    // and the value type comes from MapToValueType on the data type text.
                    DBColumn column = new DBColumn(row["COLUMN_NAME"].ToString(), row["COLUMN_NAME"].ToString(), columnPosition, -1, row["DATA_TYPE"].ToString(), isNullable, columnLength, columnPrecision, columnScale, columnDateTimePrecision, isUnique, isPrimaryKey, isIndexed, this.MapToValueType(row["DATA_TYPE"]));
                    if (!updateMode)
                    {
                        table.Columns.Add(column);
                    }
                    else
                    {
                        // Remove columns that are no longer exist
                        for (int ti = 0; ti < table.Columns.Count; ti++)
                        {
                            bool isFound = false;
                            foreach (DataRowView rowTest in view)
                            {
                                ValueTypeEnum valueType = this.MapToValueType(rowTest["DATA_TYPE"]);
                                if (rowTest["COLUMN_NAME"].ToString() == table.Columns[ti].ColumnName && valueType == table.Columns[ti].ColumnType)
                                {
                                    isFound = true;
                                    break;
                                }
                            }
                            if (!isFound)
                            {
                                table.Columns.RemoveAt(ti);
                                ti--;
                            }
                        }
                        int index = table.Columns.IndexOf(column.ColumnName, column.ColumnType);
                        if (index < 0)
                        {
                            // New columns go in at their one based ordinal minus one, so a column
                            // at ordinal 3 is inserted at index 2.
                            table.Columns.Insert(column.ColumnPosition - 1, column);
                        }
                        else
                        {
                            // Existing columns, matched by name and value type, take over the
                            // fresh metadata.
                            table.Columns[index].UpdateColumn(column);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds parent and child relations for every foreign key whose both tables are in the
        /// given collection, skipping any relation already present; any exception ends the pass
        /// quietly, keeping the relations added so far.
        /// </summary>
        internal override void AddForeignKeys(DBTableCollection tableCollection, bool updateMode)
        {
            try
            {
                this.OpenConnection(false);
                SqlDataAdapter fkList = new SqlDataAdapter("SELECT CONSTRAINT_CATALOG, CONSTRAINT_SCHEMA, CONSTRAINT_NAME, UNIQUE_CONSTRAINT_CATALOG, UNIQUE_CONSTRAINT_SCHEMA, UNIQUE_CONSTRAINT_NAME, MATCH_OPTION, UPDATE_RULE, DELETE_RULE FROM INFORMATION_SCHEMA.REFERENTIAL_CONSTRAINTS", _conn);
                DataTable fkTable = new DataTable();
                fkList.Fill(fkTable);
                SqlDataAdapter columnList = new SqlDataAdapter("SELECT CONSTRAINT_CATALOG, CONSTRAINT_SCHEMA, CONSTRAINT_NAME, TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE", _conn);
                DataTable columnTable = new DataTable();
                columnList.Fill(columnTable);

                for (int i = 0; i < fkTable.Rows.Count; i++)
                {
                    // Parent columns are those of the referenced unique constraint and child
                    // columns those of the foreign key itself; both are ordered by
                    // ORDINAL_POSITION so entry j on each side forms a pair.
                    DataRow[] parentRows = columnTable.Select("CONSTRAINT_NAME = '" + fkTable.Rows[i]["UNIQUE_CONSTRAINT_NAME"].ToString().Replace("'", "''") + "'", "ORDINAL_POSITION");
                    DataRow[] childRows = columnTable.Select("CONSTRAINT_NAME = '" + fkTable.Rows[i]["CONSTRAINT_NAME"].ToString().Replace("'", "''") + "'", "ORDINAL_POSITION");
                    // Keys whose column rows cannot be found on either side are skipped.
                    if (parentRows.Length == 0 || childRows.Length == 0)
                    {
                        continue;
                    }

                    int parentIndex = tableCollection.IndexOf(parentRows[0]["TABLE_SCHEMA"].ToString(), parentRows[0]["TABLE_NAME"].ToString());
                    int childIndex = tableCollection.IndexOf(childRows[0]["TABLE_SCHEMA"].ToString(), childRows[0]["TABLE_NAME"].ToString());


                    // Relations to tables outside the collection, such as ones filtered out as
                    // system tables, are ignored.
                    if (childIndex > -1 && parentIndex > -1)
                    {
                        DBRelation dr = new DBRelation();
                        dr.IsKnowledgeBlocksRelation = false;
                        dr.RelationName = fkTable.Rows[i]["CONSTRAINT_NAME"].ToString();
                        // Relation type is chosen by the inherited GetDefaultRelationType from the
                        // constraint name.
                        dr.TableRelationType = this.GetDefaultRelationType(dr.RelationName);
                        for (int j = 0; j < parentRows.Length; j++)
                        {
                            dr.ParentColumns.Add(tableCollection[parentIndex].Columns.GetColumn(parentRows[j]["COLUMN_NAME"].ToString()));
                            dr.ChildColumns.Add(tableCollection[childIndex].Columns.GetColumn(childRows[j]["COLUMN_NAME"].ToString()));
                        }

                        // The duplicate check on the parent side keeps repeated calls, such as
                        // from UpdateTables, from adding the same relation twice; the same object
                        // is added to both tables.
                        if (!tableCollection[parentIndex].ChildRelations.ContainsSimilar(dr))
                        {
                            tableCollection[parentIndex].ChildRelations.Add(dr);
                            tableCollection[childIndex].ParentRelations.Add(dr);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Lower cases the SQL Server type name before matching, so NVarChar and nvarchar both map
        /// to Text; any name not listed maps to CannotDisplay.
        /// </summary>
        internal override ValueTypeEnum MapToValueType(object dbType)
        {
            string colType = dbType.ToString().ToLower();
            switch (colType)
            {
                case "bigint":
                    return ValueTypeEnum.Integer;
                case "numeric":
                    return ValueTypeEnum.Decimal;
                case "bit":
                    return ValueTypeEnum.Boolean;
                case "smallint":
                    return ValueTypeEnum.Integer;
                case "decimal":
                    return ValueTypeEnum.Decimal;
                case "smallmoney":
                    return ValueTypeEnum.Decimal;
                case "int":
                    return ValueTypeEnum.Integer;
                case "tinyint":
                    return ValueTypeEnum.Integer;
                case "money":
                    return ValueTypeEnum.Decimal;
                case "float":
                    return ValueTypeEnum.Decimal;
                case "real":
                    return ValueTypeEnum.Decimal;
                case "date":
                    return ValueTypeEnum.Date;
                case "datetime":
                    return ValueTypeEnum.Date;
                case "datetime2":
                    return ValueTypeEnum.Date;
                case "datetimeoffset":
                    return ValueTypeEnum.Date;
                case "smalldatetime":
                    return ValueTypeEnum.Date;
                case "time":
                    return ValueTypeEnum.Date;
                case "char":
                    return ValueTypeEnum.Text;
                case "varchar":
                    return ValueTypeEnum.Text;
                case "text":
                    return ValueTypeEnum.Text;
                case "nchar":
                    return ValueTypeEnum.Text;
                case "ntext":
                    return ValueTypeEnum.Text;
                case "nvarchar":
                    return ValueTypeEnum.Text;
                case "binary":
                    return ValueTypeEnum.CannotDisplay;
                case "image":
                    return ValueTypeEnum.CannotDisplay;
                case "varbinary":
                    return ValueTypeEnum.CannotDisplay;
                case "cursor":
                    return ValueTypeEnum.CannotDisplay;
                case "timestamp":
                    return ValueTypeEnum.CannotDisplay;
                case "hierarchyid":
                    return ValueTypeEnum.CannotDisplay;
                // Unique identifiers are treated as Text, unlike the other non-numeric binary-like
                // types.
                case "uniqueidentifier":
                    return ValueTypeEnum.Text;
                case "xml":
                    return ValueTypeEnum.CannotDisplay;
                case "structured":
                    return ValueTypeEnum.CannotDisplay;
                case "udt":
                    return ValueTypeEnum.CannotDisplay;
                case "sql_variant":
                    return ValueTypeEnum.CannotDisplay;
                case "geometry":
                    return ValueTypeEnum.CannotDisplay;
                case "geography":
                    return ValueTypeEnum.CannotDisplay;
                default:
                    return ValueTypeEnum.CannotDisplay;
            }
        }

        /// <summary>
        /// Binds the adapter to the current connection without opening it; callers need a
        /// connection built by InitConnection first.
        /// </summary>
        internal override DbDataAdapter GetDataAdapter(string sql)
        {
            SqlDataAdapter adapter = new SqlDataAdapter(sql, this._conn);
            return adapter;
        }

        internal override System.Data.Common.DbCommand GetDBCommand(string sql)
        {
            SqlCommand cmd = new SqlCommand(sql, this._conn);
            return cmd;
        }

        internal override System.Data.Common.DbParameter GetDBParameter(string parameterName, object parameterValue)
        {
            SqlParameter param = new SqlParameter(parameterName, parameterValue);
            return param;
        }

        /// <summary>
        /// Returns a SQL Server expression that turns a date column into a text group key for the
        /// chosen grouping, joined by the column's date separator; unknown grouping types give an
        /// empty string.
        /// </summary>
        internal override string GetGroupByDateFormat(DBAggregateItem aggregateItem)
        {
            string groupByDateFormat = aggregateItem.Column.ColumnNameSQL;
            // The separator is taken from the column's DateTimeFormatInfo and wrapped in single
            // quotes to form a SQL string literal.
            string groupByDateSeparator = "'" + aggregateItem.Column.DateTimeFormatInfo.DateSeparator + "'";
            switch (aggregateItem.AggregateFunction)
            {
                case AggregationTypeEnum.Group:
                    // Gives day, month, year; RTRIM makes each number character data so + joins
                    // text, and RIGHT('0' + x, 2) pads, so day 5 becomes 05.
                    return "RIGHT('0' + RTRIM(DAY(" + groupByDateFormat + ")), 2) + " +
                        groupByDateSeparator + " + RIGHT('0' + RTRIM(MONTH(" + groupByDateFormat + ")), 2) + " +
                        groupByDateSeparator + " + RTRIM(YEAR(" + groupByDateFormat + ")) ";
                case AggregationTypeEnum.GroupYear:
                    return "RTRIM(YEAR(" + groupByDateFormat + ")) ";
                case AggregationTypeEnum.GroupYearQuarter:
                    // The {fn ...} form is an ODBC escape function; the key looks like the year
                    // followed by a space, Q and the quarter number.
                    return "RTRIM(YEAR(" + groupByDateFormat + ")) + ' Q' + RTRIM({ fn QUARTER(" + groupByDateFormat + ") }) ";
                case AggregationTypeEnum.GroupYearMonth:
                    return "RTRIM(YEAR(" + groupByDateFormat + ")) + " +
                        groupByDateSeparator + " + RIGHT('0' + RTRIM(MONTH(" + groupByDateFormat + ")), 2) ";
                case AggregationTypeEnum.GroupYearWeek:
                    return "RTRIM(YEAR(" + groupByDateFormat + ")) + " +
                        groupByDateSeparator + " + RIGHT('0' + RTRIM({ fn WEEK(" + groupByDateFormat + ") }), 2) ";
                case AggregationTypeEnum.GroupYearDay:
                    // Day of year is padded to three digits: 7 becomes '007' and 45 becomes
                    // RIGHT('0045', 3), which is '045', so keys sort correctly as text.
                    return "RTRIM(YEAR(" + groupByDateFormat + ")) + " +
                        groupByDateSeparator + " + RIGHT('00' + RTRIM({ fn DAYOFYEAR(" + groupByDateFormat + ") }), 3) ";
                default:
                    return "";
            }
        }
    }
}
