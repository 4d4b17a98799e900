using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// Base data access layer for OleDb data sources.
    /// </summary>
    [Serializable()]
    public class DALOleDB : DAL
    {
        #region Constructors
        public DALOleDB()
        {
        }
        #endregion

        #region DbConnection Default Members

        [NonSerialized]
        internal OleDbConnection _conn;
        internal string _provider;
        internal string _dataSource;
        
        /// <summary>
        /// Gets a valid connection to the database compatible with the
        /// selected data access layer.
        /// </summary>
        public override System.Data.Common.DbConnection Connection
        {
            get { return _conn; }
        }

        /// <summary>
        /// Gets the connection string compatible with the selected data access layer.
        /// </summary>
        public override String ConnectionString
        {
            get { return _conn.ConnectionString; }
        }

        /// <summary>
        /// Gets or sets the Database physical location.
        /// </summary>
        public override string DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _connectionValid = false;
            }
        }

        /// <summary>
        /// Gets or sets the Database OleDb Provider.
        /// </summary>
        public string Provider
        {
            get { return _provider; }
            set
            {
                _provider = value;
                _connectionValid = false;
            }
        }

        /// <summary>
        /// Gets the short DAL name.
        /// </summary>
        public override string DALName
        {
            get { return _dataSource.Substring(_dataSource.LastIndexOf("\\") + 1); }
        }

        /// <summary>
        /// Initializes the database connection to a specific OleDb using the provided
        /// connection parameters. It does not open the connection.
        /// </summary>
        internal override void InitConnection()
        {
            //this method is overridden by DALOLEDB Access, Excel and Text
        }

        /// <summary>
        /// Opens a connection to the database.
        /// </summary>
        /// <param name="promptPassword">If true, the user is prompted for a valid password.</param>
        /// <returns>True if the connection was successfully established, false if not.</returns>
        public override bool OpenConnection(bool promptPassword)
        {
            //this method is overridden by DALOLEDB Access, Excel and Text
            return false;
        }

        /// <summary>
        /// Closes the connection to the database.
        /// </summary>
        public override void CloseConnection()
        {
            try
            {
                _conn.Close();
            }
            catch (Exception)
            {
                _conn.Dispose();
            }
        }

        /// <summary>
        /// Determines if the provided DBProject is similar (connect to the same Database).
        /// </summary>
        /// <param name="dal">The second DAL. Must be of the same type.</param>
        /// <returns>True if they're similar (e.g. connect to the same database). False otherwise.</returns>
        public override bool IsSimilar(DAL dal)
        {
            //this method is overridden by DALOLEDB Access, Excel and Text
            return false;
        }
        #endregion

        #region DAL Members

        /// <summary>
        /// Returns a table collection containing information from the database about
        /// direct connections between tables registered in the access file.
        /// </summary>
        /// <param name="includeSystemTables">If true, Tables with TABLE_TYPE "ACCESS TABLE" or "SYSTEM TABLE"
        /// will be returned as well.</param>
        /// <returns>The new DataBase Table Collection. NULL if an error occurs.</returns>
        public override DBTableCollection GetTables(bool includeSystemTables)
        {
            try
            {
                OpenConnection(true);

                DataTable dt = _conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables_Info, new object[] { null });

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (includeSystemTables || (!includeSystemTables && dt.Rows[i]["TABLE_TYPE"].ToString() != "ACCESS TABLE" && dt.Rows[i]["TABLE_TYPE"].ToString() != "SYSTEM TABLE"))
                    {
                        DBTable t = new DBTable(this, dt.Rows[i]["TABLE_SCHEMA"].ToString(), dt.Rows[i]["TABLE_NAME"].ToString(), dt.Rows[i]["TABLE_NAME"].ToString(), dt.Rows[i]["TABLE_TYPE"].ToString(), 0, Convert.ToInt32(dt.Rows[i]["CARDINALITY"]));
                        AddUpdateColumns(t, false);

                        if (t.Columns.Count > 0)
                        {
                            _tables.Add(t);
                        }
                    }
                }

                AddForeignKeys(_tables, false);

                return _tables;
            }
            catch (Exception)
            {
                CloseConnection();
                return null;
            }
        }

        public override DBTableCollection UpdateTables(bool includeSystemTables)
        {
            try
            {
                OpenConnection(true);

                DataTable dt = _conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables_Info, new object[] { null });

                #region Delete Tables
                for (int i = 0; i < _tables.Count; i++)
                {
                    bool found = false;

                    for (int j = 0; j < dt.Rows.Count; j++)
                    {
                        if (dt.Rows[j]["TABLE_SCHEMA"].ToString() == _tables[i].TableSchema &&
                            dt.Rows[j]["TABLE_NAME"].ToString() == _tables[i].TableName)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        while (_tables[i].ParentRelations.Count > 0)
                        {
                            _tables[i].ParentRelations.RemoveAt(0);
                        }

                        while (_tables[i].ChildRelations.Count > 0)
                        {
                            _tables[i].ChildRelations.RemoveAt(0);
                        }

                        _tables.RemoveAt(i);
                        i = i - 1;
                    }
                }
                #endregion

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (includeSystemTables || (!includeSystemTables && dt.Rows[i]["TABLE_TYPE"].ToString() != "ACCESS TABLE" && dt.Rows[i]["TABLE_TYPE"].ToString() != "SYSTEM TABLE"))
                    {
                        int tableIndex = _tables.IndexOf(dt.Rows[i]["TABLE_SCHEMA"].ToString(), dt.Rows[i]["TABLE_NAME"].ToString());

                        #region Insert Tables
                        if (tableIndex < 0)
                        {
                            DBTable newTable = new DBTable(this, dt.Rows[i]["TABLE_SCHEMA"].ToString(), dt.Rows[i]["TABLE_NAME"].ToString(), dt.Rows[i]["TABLE_NAME"].ToString(), dt.Rows[i]["TABLE_TYPE"].ToString(), 0, Convert.ToInt32(dt.Rows[i]["CARDINALITY"]));
                            AddUpdateColumns(newTable, false);

                            if (newTable.Columns.Count > 0)
                            {
                                _tables.Add(newTable);
                            }
                        }
                        #endregion
                        #region Update Tables
                        else
                        {
                            AddUpdateColumns(_tables[tableIndex], true);
                            DeleteForeignKeys(_tables[tableIndex]);
                        }
                        #endregion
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

        /// <summary>
        /// Adds new columns to DBTable and Updates existing columns with the data from the database.
        /// </summary>
        /// <param name="table">The table to be 'filled'.</param>
        /// <param name="updateMode">True if column update, False if column addition.</param>
        internal override void AddUpdateColumns(DBTable table, bool updateMode)
        {
            try
            {
                OpenConnection(false);

                DataTable dtColumnSchema = _conn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns,
                    new object[] { null, null, table.TableName });
                DataTable dtIndexes = _conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes,
                    new object[] { null, null, null, null, table.TableName });

                DataSet ds = new DataSet();
                ds.Tables.Add(dtColumnSchema);
                ds.Tables.Add(dtIndexes);
                dtColumnSchema.ChildRelations.Add("IDX", dtColumnSchema.Columns["COLUMN_NAME"],
                    dtIndexes.Columns["COLUMN_NAME"]);

                table.NumberOfColumns = dtColumnSchema.Rows.Count;

                DataView dvSchema = dtColumnSchema.DefaultView;
                dvSchema.Sort = "[ORDINAL_POSITION] ASC";

                foreach (DataRowView drvSchema in dvSchema)
                {
                    bool isPrimaryKey, isUnique, isIndexed;

                    isPrimaryKey = false;
                    isUnique = false;
                    isIndexed = false;

                    DataRow[] drChildIndexes = drvSchema.Row.GetChildRows("IDX");
                    if (drChildIndexes.Length > 0)
                    {
                        for (int i = 0; i < drChildIndexes.Length; i++)
                        {
                            if (Convert.ToBoolean(drChildIndexes[i].ItemArray[6])) { isPrimaryKey = true; }
                            if (Convert.ToBoolean(drChildIndexes[i].ItemArray[7])) { isUnique = true; }
                        }
                        isIndexed = true;
                    }

                    short ordinalPosition = 0;
                    Int32 characterMaximumLength = 0;
                    short numericPrecision = 0;
                    short numericScale = 0;
                    short dateTimePrecision = 0;

                    if (drvSchema["ORDINAL_POSITION"].GetType() != typeof(DBNull)) { ordinalPosition = Convert.ToInt16(drvSchema["ORDINAL_POSITION"]); }
                    if (drvSchema["CHARACTER_MAXIMUM_LENGTH"].GetType() != typeof(DBNull)) { characterMaximumLength = Convert.ToInt32(drvSchema["CHARACTER_MAXIMUM_LENGTH"]); }
                    if (drvSchema["NUMERIC_PRECISION"].GetType() != typeof(DBNull)) { numericPrecision = Convert.ToInt16(drvSchema["NUMERIC_PRECISION"]); }
                    if (drvSchema["NUMERIC_SCALE"].GetType() != typeof(DBNull)) { numericScale = Convert.ToInt16(drvSchema["NUMERIC_SCALE"]); }
                    if (drvSchema["DATETIME_PRECISION"].GetType() != typeof(DBNull)) { dateTimePrecision = Convert.ToInt16(drvSchema["DATETIME_PRECISION"]); }

                    DBColumn c = new DBColumn(drvSchema["COLUMN_NAME"].ToString(), drvSchema["COLUMN_NAME"].ToString(), ordinalPosition,
                        Convert.ToInt16(drvSchema["DATA_TYPE"]), ((OleDbType)drvSchema["DATA_TYPE"]).ToString(), (bool)drvSchema["IS_NULLABLE"],
                        characterMaximumLength, numericPrecision, numericScale, dateTimePrecision, isUnique, isPrimaryKey, isIndexed,
                        MapToValueType((OleDbType)drvSchema["DATA_TYPE"]));

                    if (!updateMode)
                    {
                        table.Columns.Add(c);
                    }
                    else
                    {
                        #region Delete Columns

                        for (int i = 0; i < table.Columns.Count; i++)
                        {
                            bool found = false;

                            foreach (DataRowView drv in dvSchema)
                            {
                                ValueTypeEnum colType = MapToValueType((OleDbType)drv["DATA_TYPE"]);

                                if (drv["COLUMN_NAME"].ToString() == table.Columns[i].ColumnName &&
                                    colType == table.Columns[i].ColumnType)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                            {
                                table.Columns.RemoveAt(i);
                                i = i - 1;
                            }
                        }
                        #endregion

                        #region Insert Update Columns

                        int colIndex = table.Columns.IndexOf(c.ColumnName, c.ColumnType);

                        if (colIndex < 0)
                        {
                            table.Columns.Insert(c.ColumnPosition - 1, c);
                        }
                        else
                        {
                            table.Columns[colIndex].UpdateColumn(c);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds new Relations based on schema Foreign Keys (ignore similar existing relations).
        /// </summary>
        /// <param name="tableCollection">A table collection with all table relations from the Schema.</param>
        /// <param name="updateMode">True if column update, False if column addition.</param>
        internal override void AddForeignKeys(DBTableCollection tableCollection, bool updateMode)
        {
            try
            {
                OpenConnection(false);

                DataTable foreignKeys = _conn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys,
                    new object[] { null });

                DataRow[] drForeignKeys = foreignKeys.Select("", "FK_NAME, ORDINAL");

                for (int i = 0; i < drForeignKeys.Length; )
                {
                    if (Convert.ToInt16(drForeignKeys[i]["ORDINAL"]) == 1)
                    {
                        int childTableIndex = tableCollection.IndexOf(drForeignKeys[i]["FK_TABLE_SCHEMA"].ToString(), drForeignKeys[i]["FK_TABLE_NAME"].ToString());
                        int parentTableIndex = tableCollection.IndexOf(drForeignKeys[i]["PK_TABLE_SCHEMA"].ToString(), drForeignKeys[i]["PK_TABLE_NAME"].ToString());

                        if (childTableIndex > -1 && parentTableIndex > -1)
                        {
                            DBRelation newRelation = new DBRelation();
                            newRelation.IsKnowledgeBlocksRelation = false;
                            newRelation.RelationName = drForeignKeys[i]["FK_NAME"].ToString();
                            newRelation.TableRelationType = GetDefaultRelationType(newRelation.RelationName);

                            newRelation.ParentColumns.Add(tableCollection[parentTableIndex].Columns.GetColumn(drForeignKeys[i]["PK_COLUMN_NAME"].ToString()));
                            newRelation.ChildColumns.Add(tableCollection[childTableIndex].Columns.GetColumn(drForeignKeys[i]["FK_COLUMN_NAME"].ToString()));

                            for (i = i + 1; i < drForeignKeys.Length && Convert.ToInt16(drForeignKeys[i]["ORDINAL"]) != 1; i++) //reads composite attribute keys
                            {
                                newRelation.ParentColumns.Add(tableCollection[parentTableIndex].Columns.GetColumn(drForeignKeys[i]["PK_COLUMN_NAME"].ToString()));
                                newRelation.ChildColumns.Add(tableCollection[childTableIndex].Columns.GetColumn(drForeignKeys[i]["FK_COLUMN_NAME"].ToString()));
                            }

                            //if doesn't contain foreign key, insert new entry
                            if (!tableCollection[parentTableIndex].ChildRelations.ContainsSimilar(newRelation))
                            {
                                tableCollection[parentTableIndex].ChildRelations.Add(newRelation);
                                tableCollection[childTableIndex].ParentRelations.Add(newRelation);
                            }
                        }
                        else
                        {
                            i = i + 1;
                        }
                    }
                    else
                    {
                        i = i + 1;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Map Database objectType to a simplified ValueType
        /// </summary>
        /// <param name="dbType">The database type given by the system</param>
        /// <returns>The suitable ValueType, as defined by the enum ValueTypeEnum</returns>
        internal override ValueTypeEnum MapToValueType(object dbType)
        {
            OleDbType t;
            ValueTypeEnum v;

            try
            {
                t = (OleDbType)dbType;

                switch (t)
                {
                    case OleDbType.BSTR:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.BigInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.Binary:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.Boolean:
                        v = ValueTypeEnum.Boolean;
                        break;
                    case OleDbType.Char:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.Currency:
                        v = ValueTypeEnum.Decimal;
                        break;
                    case OleDbType.DBDate:
                        v = ValueTypeEnum.Date;
                        break;
                    case OleDbType.DBTime:
                        v = ValueTypeEnum.Date;
                        break;
                    case OleDbType.DBTimeStamp:
                        v = ValueTypeEnum.Date;
                        break;
                    case OleDbType.Date:
                        v = ValueTypeEnum.Date;
                        break;
                    case OleDbType.Decimal:
                        v = ValueTypeEnum.Decimal;
                        break;
                    case OleDbType.Double:
                        v = ValueTypeEnum.Decimal;
                        break;
                    case OleDbType.Empty:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.Error:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.Filetime:
                        v = ValueTypeEnum.Date;
                        break;
                    case OleDbType.Guid:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.IDispatch:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.IUnknown:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.Integer:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.LongVarBinary:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.LongVarChar:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.LongVarWChar:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.Numeric:
                        v = ValueTypeEnum.Decimal;
                        break;
                    case OleDbType.PropVariant:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.Single:
                        v = ValueTypeEnum.Decimal;
                        break;
                    case OleDbType.SmallInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.TinyInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.UnsignedBigInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.UnsignedInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.UnsignedSmallInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.UnsignedTinyInt:
                        v = ValueTypeEnum.Integer;
                        break;
                    case OleDbType.VarBinary:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.VarChar:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.VarNumeric:
                        v = ValueTypeEnum.Decimal;
                        break;
                    case OleDbType.VarWChar:
                        v = ValueTypeEnum.Text;
                        break;
                    case OleDbType.Variant:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                    case OleDbType.WChar:
                        v = ValueTypeEnum.Text;
                        break;
                    default:
                        v = ValueTypeEnum.CannotDisplay;
                        break;
                }
            }
            catch (Exception)
            {
                v = ValueTypeEnum.CannotDisplay;
            }

            return v;
        }

        /// <summary>
        /// Returns the system DbDataAdapter (OLEDB) to access the database.
        /// </summary>
        /// <param name="sql">The sql query to be set to the DbDataAdapter object.</param>
        /// <returns>A database system data adapter, compatible with the selected data access layer.</returns>
        internal override System.Data.Common.DbDataAdapter GetDataAdapter(string sql)
        {
            OleDbDataAdapter da = new OleDbDataAdapter(sql, _conn);
            return da;
        }

        /// <summary>
        /// Returns the system DbCommand (OLEDB) to access the database.
        /// </summary>
        /// <param name="sql">The sql query to be set to the DbCommand object.</param>
        /// <returns>A database system command, compatible with the selected data access layer.</returns>
        internal override System.Data.Common.DbCommand GetDBCommand(string sql)
        {
            OleDbCommand comm = new OleDbCommand(sql, _conn);
            return comm;
        }

        /// <summary>
        /// Creates a parameter of the system DbParameter (OLEDB).
        /// </summary>
        /// <param name="parameterName">The name of the parameter on the query</param>
        /// <param name="parameterValue">The value of the parameter</param>
        /// <returns>A database system parameter, compatible with the selected data access layer.</returns>
        internal override System.Data.Common.DbParameter GetDBParameter(string parameterName, object parameterValue)
        {
            OleDbParameter param = new OleDbParameter(parameterName, parameterValue);
            return param;
        }

        /// <summary>
        /// Given an aggregationItem and its data format, identify the string with the corresponding
        /// database sintax for grouping by formated date.
        /// </summary>
        /// <param name="aggregateItem">The data access layer aggregation item.</param>
        /// <returns>A string with the database code.</returns>
        internal override string GetGroupByDateFormat(DBAggregateItem aggregateItem)
        {
            string columnName = aggregateItem.Column.ColumnNameSQL;
            string separator = "'" + aggregateItem.Column.DateTimeFormatInfo.DateSeparator + "'";

            switch (aggregateItem.AggregateFunction)
            {
                case AggregationTypeEnum.Group:
                    return "Format(" + columnName + ", '" + aggregateItem.Column.DateTimeFormatString + "') ";
                case AggregationTypeEnum.GroupYear:
                    return "Format(" + columnName + ", 'yyyy') ";
                case AggregationTypeEnum.GroupYearQuarter:
                    return "Format(" + columnName + ", 'yyyy \"Q\"q') ";
                case AggregationTypeEnum.GroupYearMonth:
                    return "Format(" + columnName + ", 'yyyy" + aggregateItem.Column.DateTimeFormatInfo.DateSeparator + "MM') ";
                case AggregationTypeEnum.GroupYearWeek:
                    return "CStr(DatePart('yyyy'," + columnName + "))+"+separator+"+Right('0'+CStr(DatePart('ww'," + columnName + ")),2) ";
                case AggregationTypeEnum.GroupYearDay:
                    return "CStr(DatePart('yyyy'," + columnName + "))+" + separator + "+Right('00'+CStr(DatePart('y'," + columnName + ")),3) ";
                default:
                    return "";
            }
        }
        #endregion
    }
}
