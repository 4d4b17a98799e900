/*
 * Implements the data-access layer for ODBC sources. It builds an OdbcConnection from either a DSN
 * name or a file DSN path, opens it on demand, and reads the source's schema into the library's
 * DBTable and DBColumn objects. GetTables builds a table list from the "Tables" schema, and
 * UpdateTables reconciles an existing list against it. Both call AddUpdateColumns for each table,
 * which joins the "Columns" and "Indexes" schemas. Changing DataSource or DsnType clears
 * _connectionValid, so the next OpenConnection rebuilds the connection. The last members produce
 * ODBC adapters, commands, parameters and date-grouping SQL for queries built elsewhere.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Data.Odbc;
using System.Data.Common;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// This is the Class for connecting to sql sources
    /// </summary>
    [Serializable]
    public class DALODBC : DAL
    {
        /// <summary>
        /// Because it is NonSerialized, this is null after deserialization; OpenConnection treats a
        /// null connection like an invalid one and calls InitConnection.
        /// </summary>
        [NonSerialized]
        private OdbcConnection _conn;

        /// <summary>
        /// Holds either a DSN name or a file DSN path, depending on _dsnType; the same string is
        /// returned as DALName and is what IsSimilar compares.
        /// </summary>
        private string _dataSource;
        /// <summary>
        /// Decides which connection-string keyword InitConnection puts _dataSource under.
        /// </summary>
        private ODBCDsnTypeEnum _dsnType;

        public override String DALName { get { return _dataSource;}}

        
        public ODBCDsnTypeEnum DsnType
        {
            get { return _dsnType; }
            // Clearing _connectionValid makes the next OpenConnection rebuild the connection
            // string with the new keyword.
            set { _dsnType = value; _connectionValid = false; }
        }
        public override DbConnection Connection { get { return _conn; } }
        /// <summary>
        /// Reads the live connection, so InitConnection must have run at least once, since _conn
        /// starts out null.
        /// </summary>
        public override String ConnectionString { get { return _conn.ConnectionString; } }
        public override String DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; _connectionValid = false; }
        }
        public DALODBC(String dataSource, ODBCDsnTypeEnum dsnType, String userID, String password, bool savePassword)
        {
            // Square brackets are the quoting symbols that DBTable.TableNameSQL and TableAliasSQL
            // wrap around schema, table and alias names for this provider.
            _preObjectSymbol = "[";
            _postObjectSymbol = "]";
            _dataSource = dataSource;
            _dsnType = dsnType;
            _userID = userID;
            _passwordNotSaved = password;          // never save the password
            SavePassword = savePassword;
            // No connection is created here; it is built lazily on the first OpenConnection.
            _connectionValid = false;
        }
        /// <summary>
        /// Disposes any earlier connection and creates a new one whose connection string holds only
        /// the data-source keyword, with no user ID or password. On failure _connectionValid stays
        /// false and the exception is rethrown.
        /// </summary>
        internal override void InitConnection()
        {
            try
            {
                if (_conn != null)
                    _conn.Dispose();
                _conn = new OdbcConnection();
                OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder();
                // With a file DSN the path goes under FILEDSN; any other type uses the Dsn
                // keyword, so a source named Sales gives the string Dsn=Sales.
                if (_dsnType == ODBCDsnTypeEnum.File)
                    builder["FILEDSN"] = _dataSource;
                else
                    builder.Dsn = _dataSource;
                _conn.ConnectionString = builder.ConnectionString;
                // The flag is set only after the connection string is assigned, so a throw above
                // leaves OpenConnection rebuilding on its next call.
                _connectionValid = true;
            }
            catch (Exception ex)
            {
                _connectionValid = false;
                throw ex;
            }
        }

        // Open Connection
        public override bool OpenConnection(bool promptPassword)
        {
            try
            {
                // Rebuilds only when there is no connection yet or a property change invalidated
                // it. An already open connection is left as is, so repeated calls just return
                // true.
                if (_conn == null ||  !_connectionValid)
                    InitConnection();
                if (_conn.State == System.Data.ConnectionState.Closed)
                    _conn.Open();
                return true;

            }
            catch (OdbcException es)
            {
                // Only ODBC errors close the connection before being passed on; other exception
                // types propagate without closing.
                CloseConnection();
                throw es;
            }
        }



        // Close Connection
        public override void CloseConnection()
        {
            try
            {
                // Requires _conn to exist; if Close throws, the connection is disposed instead.
                _conn.Close();
            }
            catch
            {
                _conn.Dispose();
            }
        }

        // check if this DAL is similar to the Central Data Source
        public override bool IsSimilar(DAL dal)
        {
            // Only an object of exactly this type can match, and two ODBC layers match when their
            // DataSource strings are equal, whatever their DsnType or user.
            if (dal.GetType() == typeof(DALODBC))
            {
                DALODBC dolODBC = (DALODBC)dal;
                if (dolODBC.DataSource == DataSource)
                    return true;
                else
                    return false;
            }
            return false;
        }


        // Get tables from the database
        public override DBTableCollection GetTables(bool includeSystemTables)
        {
            try
            {
                // The connection must be open for GetSchema; each row of the Tables collection
                // supplies TABLE_SCHEM, TABLE_NAME and TABLE_TYPE.
                OpenConnection(true);
                DataTable tables = _conn.GetSchema("Tables");
                for (int i = 0; i < tables.Rows.Count; i++)
                {
                    // Unless system tables are requested, rows typed ACCESS TABLE or SYSTEM TABLE
                    // are skipped; every other type, views included, is kept.
                    if (includeSystemTables ||
                        (tables.Rows[i]["TABLE_TYPE"].ToString() != "ACCESS TABLE" && tables.Rows[i]["TABLE_TYPE"].ToString() != "SYSTEM TABLE"))
                    {
                        // The table name doubles as the alias, and row and column counts start at
                        // 0; AddUpdateColumns then fills Columns and NumberOfColumns.
                        DBTable table = new DBTable(this, tables.Rows[i]["TABLE_SCHEM"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString(), tables.Rows[i]["TABLE_TYPE"].ToString(), 0, 0);
                        AddUpdateColumns(table, false);
                        // AddUpdateColumns catches its own errors, so a table whose column read
                        // failed ends up with no columns and is left out here.
                        if (table.Columns.Count > 0)    // dont add without Columns
                            _tables.Add(table);
                    }
                }
                // AddForeignKeys has an empty body in this class, so no relations are created.
                AddForeignKeys(_tables, false);
                
                return _tables;
            }
            catch (Exception)
            {
                // Any failure closes the connection and returns null to the caller.
                CloseConnection();
                return null;
            }
        }


        // Get Updated tables from the database
        public override DBTableCollection UpdateTables(bool includeSystemTables)
        {
            try
            {
                OpenConnection(true);
                DataTable tables = _conn.GetSchema("Tables");

                // clear old tables which are not there anymore
                for (int j = 0; j < _tables.Count; j++)
                {
                    // A stored table survives only when some schema row matches both its schema
                    // and its name.
                    bool foundIt = false;
                    for (int i = 0; i < tables.Rows.Count; i++)
                    {
                        if (tables.Rows[i]["TABLE_SCHEM"].ToString() == _tables[j].TableSchema && tables.Rows[i]["TABLE_NAME"].ToString() == _tables[j].TableName)
                        {
                            foundIt = true;
                            break;
                        }
                    }
                    if (!foundIt)                       // if not found in source schema, remove from library
                    {
                        // Both relation lists of the vanished table are emptied, one entry at a
                        // time, before the table itself is removed.
                        while (_tables[j].ParentRelations.Count > 0)
                            _tables[j].ParentRelations.RemoveAt(0);
                        while (_tables[j].ChildRelations.Count > 0)
                            _tables[j].ChildRelations.RemoveAt(0);
                        _tables.RemoveAt(j);
                        // Stepping j back revisits the slot the removal shifted into. For example,
                        // removing index 2 of 5 moves the old index 3 to 2, and the next pass
                        // checks index 2 again.
                        j--;
                    }

                }

                for (int i = 0; i < tables.Rows.Count; i++)
                {
                    // This uses the same system-table filter as GetTables.
                    if ( includeSystemTables || 
                        (!includeSystemTables && tables.Rows[i]["TABLE_TYPE"].ToString() != "ACCESS TABLE" && tables.Rows[i]["TABLE_TYPE"].ToString() != "SYSTEM TABLE"))
                    {
                        // The lookup uses schema plus name, the same key as the removal pass
                        // above.
                        int id = _tables.IndexOf(tables.Rows[i]["TABLE_SCHEM"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString());     // if not found then this is new
                        if (id < 0)
                        {
                           DBTable table = new DBTable(this, tables.Rows[i]["TABLE_SCHEM"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString(), tables.Rows[i]["TABLE_NAME"].ToString(), tables.Rows[i]["TABLE_TYPE"].ToString(), 0, 0);
                            AddUpdateColumns(table, false);
                            if (table.Columns.Count > 0)        // dont add without Columns
                                _tables.Add(table);
                        }
                        else                                    // if found then update the existing table
                        {
                            // Existing tables keep their object identity and have their columns
                            // merged in update mode. DeleteForeignKeys and AddForeignKeys have
                            // empty bodies here, so relations are left untouched.
                            AddUpdateColumns(_tables[id], true);
                            DeleteForeignKeys(_tables[id]);
                        }
                    }
                }
                AddForeignKeys(_tables, true);

                return _tables;
            }
            catch (Exception)
            {
                CloseConnection();
                return null;
            }
        }

        // add update columns for a specific table
        internal override void AddUpdateColumns(DBTable table, bool updateMode )
        {
            try
            {
                // Opens the connection without prompting. The restriction arrays are ordered
                // catalog, schema, table, and only the table name is set, so catalog and schema
                // are not filtered.
                OpenConnection(false);
                DataTable columns = _conn.GetSchema("Columns", new string[3] { null, null, table.TableName });
                DataTable indexes = _conn.GetSchema("Indexes", new string[3] { null, null, table.TableName });
                DataSet dds = new DataSet();
                dds.Tables.Add(columns);
                dds.Tables.Add(indexes);
                // Relating the two schema tables on COLUMN_NAME inside one DataSet lets each
                // column row fetch its index rows through GetChildRows("IDX").
                columns.ChildRelations.Add("IDX", columns.Columns["COLUMN_NAME"], indexes.Columns["COLUMN_NAME"]);
                DataView inView;
                table.NumberOfColumns = columns.Rows.Count;
                inView = columns.DefaultView;
                // Sorting by ORDINAL_POSITION makes columns arrive in table order, which the
                // update-mode Insert at ColumnPosition - 1 relies on.
                inView.Sort = "[ORDINAL_POSITION] ASC";
                
                foreach (DataRowView rowView in inView)
                {
                    bool isUnique = false;
                    bool isPrimaryKey = false;
                    bool isAutoNumber = false;
                    foreach (DataRow idxRow in rowView.Row.GetChildRows("IDX"))
                    {
                        // A column is flagged unique when any index containing it has NON_UNIQUE
                        // equal to 0, so being part of a composite unique index is enough. A null
                        // NON_UNIQUE is ignored.
                        if (idxRow["NON_UNIQUE"] != DBNull.Value && Convert.ToInt32(idxRow["NON_UNIQUE"]) == 0)
                            isUnique = true;
                    }

                    // Each numeric attribute stays 0 when the schema reports DBNull for it.
                    short columnPosition = 0;
                    Int32 columnSize = 0;
                    Int16 radix = 0;
                    Int16 decimalDigits = 0;
                    Int16 dateTimePrecision = 0;

                    bool isRequired = false;

                    if (rowView["ORDINAL_POSITION"].GetType() != typeof(System.DBNull))
                        columnPosition = Convert.ToInt16(rowView["ORDINAL_POSITION"]);
                    if (rowView["COLUMN_SIZE"].GetType() != typeof(System.DBNull))
                        columnSize = Convert.ToInt32(rowView["COLUMN_SIZE"]);
                    if (rowView["NUM_PREC_RADIX"].GetType() != typeof(System.DBNull))
                        radix = Convert.ToInt16(rowView["NUM_PREC_RADIX"]);
                    if (rowView["DECIMAL_DIGITS"].GetType() != typeof(System.DBNull))
                        decimalDigits = Convert.ToInt16(rowView["DECIMAL_DIGITS"]);
                    if (rowView["SQL_DATETIME_SUB"].GetType() != typeof(System.DBNull))
                        dateTimePrecision = Convert.ToInt16(rowView["SQL_DATETIME_SUB"]);

                    // Only the exact text NO makes the column required; YES or an empty value
                    // leaves it optional.
                    if (rowView["IS_NULLABLE"].ToString() == "NO")
                        isRequired = true;
                    
                    // The column name is passed twice. DATA_TYPE is unboxed straight to Int16, and
                    // the value type comes from SQL_DATA_TYPE through MapToValueType.
                    DBColumn dColumn = new DBColumn(   rowView["COLUMN_NAME"].ToString(), 
                                                        rowView["COLUMN_NAME"].ToString(), 
                                                        columnPosition,
                                                        (Int16)rowView["DATA_TYPE"],
                                                        rowView["TYPE_NAME"].ToString(),
                                                        isRequired, 
                                                        columnSize, 
                                                        radix,
                                                        decimalDigits,
                                                        dateTimePrecision,
                                                        isPrimaryKey, 
                                                        isUnique, 
                                                        isAutoNumber,
                                                        MapToValueType(rowView["SQL_DATA_TYPE"]));
                    if (!updateMode)
                        table.Columns.Add(dColumn);
                    else        // if updating do these
                    {
                        // update database column
                        for (int j = 0; j < table.Columns.Count; j++)       // remove if no longer in DB
                        {
                            // A stored column is kept only if some schema row has the same name
                            // and the same mapped value type, so a changed type drops the column
                            // and re-adds it. This scan repeats for every schema column, but only
                            // the first pass can remove anything.
                            bool foundIt = false;
                            foreach (DataRowView rowView2 in inView)
                            {
                                ValueTypeEnum vt = MapToValueType(rowView2["SQL_DATA_TYPE"]);
                                if (rowView2["COLUMN_NAME"].ToString() == table.Columns[j].ColumnName && vt == table.Columns[j].ColumnType)
                                {
                                    foundIt = true;
                                     break;
                                }
                            }
                            if (!foundIt)       // if not found remove
                            {
                                table.Columns.RemoveAt(j);
                                // Stepping j back revisits the slot the removal shifted into, as
                                // in UpdateTables.
                                j--;
                            }
                        }
                        // Lookup uses name and value type. For example, a new column at
                        // ORDINAL_POSITION 3 is inserted at index 2, after the columns at
                        // positions 1 and 2 were handled earlier in sorted order.
                        int id = table.Columns.IndexOf(dColumn.ColumnName, dColumn.ColumnType);
                        if (id < 0)     // if not found insert at its position
                            table.Columns.Insert(dColumn.ColumnPosition - 1, dColumn);
                        else
                        {
                            table.Columns[id].UpdateColumn(dColumn);        // if exsits update
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Errors are shown in a message box rather than thrown, so GetTables and
                // UpdateTables carry on with whatever columns were read.
                MessageBox.Show(x.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Add foreign keys (not supported in ODBC)
        internal override void AddForeignKeys(DBTableCollection tableCollection, bool updateMode)
        {
           
        }


        // Delete foreign keys (not supported in ODBC)
        internal override void DeleteForeignKeys(DBTable table)
        {
            
        }
        /// <summary>
        /// Unboxes the value directly as Int16 and folds ODBC SQL type codes into the library's
        /// display types; any code not listed becomes CannotDisplay.
        /// </summary>
        internal override ValueTypeEnum MapToValueType(object dbType)
        {
            Int16 sqlType = (Int16)dbType;
            switch (sqlType)
            {
                case 1:         // SQL_CHAR
                    return ValueTypeEnum.Text;
                case -1:        // SQL_LONGVARCHAR
                    return ValueTypeEnum.Text;
                case 2:         // SQL_NUMERIC
                    return ValueTypeEnum.Decimal;
                case -2:        // SQL_BINARY
                    return ValueTypeEnum.CannotDisplay;
                case 3:         // SQL_DECIMAL
                    return ValueTypeEnum.Decimal;
                case -3:        // SQL_VARBINARY
                    return ValueTypeEnum.CannotDisplay;
                case 4:         // SQL_INTEGER
                    return ValueTypeEnum.Integer;
                case -4:        // SQL_LONGVARBINARY
                    return ValueTypeEnum.CannotDisplay;
                case 5:         // SQL_SMALLINT
                    return ValueTypeEnum.Integer;
                case -5:        // SQL_BIGINT
                    return ValueTypeEnum.Integer;
                case 6:         // SQL_FLOAT
                    return ValueTypeEnum.Decimal;
                case -6:        // SQL_TINYINT
                    return ValueTypeEnum.Integer;
                case 7:         // SQL_REAL
                    return ValueTypeEnum.Decimal;
                case -7:        // SQL_BIT
                    return ValueTypeEnum.Boolean;
                case 8:         // SQL_DOUBLE
                    return ValueTypeEnum.Decimal;
                case -8:        // SQL_WCHAR
                    return ValueTypeEnum.Text;
                case 9:         // SQL_DATETIME
                    return ValueTypeEnum.Date;
                case -9:        // SQL_WVARCHAR
                    return ValueTypeEnum.Text;
                case 10:
                    return ValueTypeEnum.CannotDisplay;
                case -10:       // SQL_WLONGVARCHAR
                    return ValueTypeEnum.Text;
                case 11:
                    return ValueTypeEnum.CannotDisplay;
                case -11:       // SQL_GUID
                    return ValueTypeEnum.Text;
                case 12:        // SQL_VARCHAR
                    return ValueTypeEnum.Text;
                case 91:        // SQL_TYPE_DATE
                    return ValueTypeEnum.Date;
                case 92:        // SQL_TYPE_TIME
                    return ValueTypeEnum.Date;
                case 93:        // SQL_TYPE_TIMESTAMP
                    return ValueTypeEnum.Date;
                default:
                    return ValueTypeEnum.CannotDisplay;
            }
        }

        
        internal override DbDataAdapter GetDataAdapter(String sql)
        {
            // The adapter is bound to the current _conn, so adapters and commands created before
            // InitConnection runs again keep the old, disposed connection object.
            OdbcDataAdapter adapter = new OdbcDataAdapter(sql, _conn);
            return adapter;
        }
        internal override DbCommand GetDBCommand(String sql)
        {
            OdbcCommand command = new OdbcCommand(sql, _conn);
            return command;
        }
        internal override DbParameter GetDBParameter(String parameterName, object parameterValue)
        {
            // ODBC binds parameters by their order in the command text, using ? placeholders, so
            // the name only labels the parameter object.
            System.Data.Odbc.OdbcParameter parameter = new System.Data.Odbc.OdbcParameter(parameterName, parameterValue);
            return parameter;
        }
        /// <summary>
        /// Builds a SQL expression that turns a date column into a text grouping key, joining parts
        /// with + and the column's date separator. For Group, day 5 and month 3 become
        /// RIGHT('0'+'5',2) = 05 and 03, giving 05/03/year when the separator is /.
        /// </summary>
        internal override String GetGroupByDateFormat(DBAggregateItem aggregateItem)
        {
            String fieldname = aggregateItem.Column.ColumnNameSQL;
            // The separator is wrapped in single quotes so it enters the SQL as a string literal.
            String separator = "'" + aggregateItem.Column.DateTimeFormatInfo.DateSeparator + "'";
            switch (aggregateItem.AggregateFunction)
            {
                case AggregationTypeEnum.Group:
                    return "RIGHT('0' + RTRIM(DAY(" + fieldname + ")), 2) + " + separator + " + RIGHT('0' + RTRIM(MONTH(" + fieldname + ")), 2) + " + separator + " + RTRIM(YEAR(" + fieldname + ")) ";
                case AggregationTypeEnum.GroupYear:
                    return "RTRIM(YEAR(" + fieldname + ")) ";
                case AggregationTypeEnum.GroupYearQuarter:
                    // The { fn ... } forms are ODBC scalar-function escapes that the driver
                    // translates; the result is the year followed by text such as ' Q2'.
                    return "RTRIM(YEAR(" + fieldname + ")) + ' Q' + RTRIM({ fn QUARTER(" + fieldname + ") }) ";
                case AggregationTypeEnum.GroupYearMonth:
                    return "RTRIM(YEAR(" + fieldname + ")) + " + separator + " + RIGHT('0' + RTRIM(MONTH(" + fieldname + ")), 2) ";
                case AggregationTypeEnum.GroupYearWeek:
                    return "RTRIM(YEAR(" + fieldname + ")) + " + separator + " + RIGHT('0' + RTRIM({ fn WEEK(" + fieldname + ") }), 2) ";
                case AggregationTypeEnum.GroupYearDay:
                    // Day of year is padded to three digits: day 45 becomes '00'+'45' = 0045,
                    // whose rightmost three characters are 045.
                    return "RTRIM(YEAR(" + fieldname + ")) + " + separator + " + RIGHT('00' + RTRIM({ fn DAYOFYEAR(" + fieldname + ") }), 3) ";
            }
            // Any other aggregate function yields an empty string.
            return "";
        }

    }
}
