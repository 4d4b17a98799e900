/*
 * Represents one data-source table in the library: schema, name, caption, alias, counts, columns,
 * and parent and child relations, plus the provider (DAL) whose quoting symbols format its name in
 * SQL. The column collection's add and delete events are handled here; they attach the column to
 * this table and subscribe to its UseInAnalysisChanged, then re-raise ColumnAdded, ColumnDeleted
 * and ColumnUseInAnalysisChanged. Event handlers are not serialized, so column subscriptions are
 * restored after deserialization. GetRelatedTables walks active relations recursively to collect
 * reachable tables under join-direction rules.
 */
using System;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// This is the Library class which retains the Data Model columns of a certain Data Provider Table, in addition to some 
    /// other properties such as relations between other tables, list of tables, list of columns, etc.
    /// </summary>
    [Serializable]
    public class DBTable
    {

        /// <summary>
        /// Handlers are excluded from serialization, so listeners must subscribe again to a
        /// deserialized table.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler ColumnUseInAnalysisChanged;
        [field: NonSerialized]
        public event EventHandler ColumnAdded;
        [field: NonSerialized]
        public event EventHandler ColumnDeleted;

        private String _tableSchema;
        private String _tableName;
        private String _tableType;

        private String _tableCaption;
        private String _tableAlias;

        private int _numberOfRows;
        private int _numberOfColumns;
        private DBColumnCollection _columns;
        private DBRelationCollection _childRelations;
        private DBRelationCollection _parentRelations;
        private DAL _provider;
        private DBLibrary _library;

        // table object general information
        public String TableSchema { get { return _tableSchema; } set { _tableSchema = value; } }
        public String TableName { get { return _tableName; } set { _tableName = value; } }
        /// <summary>
        /// The setter prefixes the current schema, so TableSchema must be set first. Setting Orders
        /// with schema sales stores sales.Orders, and the getter returns that combined text.
        /// </summary>
        public String TableCaption { get { return _tableCaption; } set 
            {
                if (_tableSchema != null && _tableSchema.Length > 0)
                    _tableCaption = _tableSchema + "." + value;
                else
                    _tableCaption = value;
            }
        }
        public String TableAlias { get { return _tableAlias; } set { _tableAlias = value; } }
        public String TableType { get { return _tableType; } set { _tableType = value; } }
        public int NumberOfRows { get { return _numberOfRows; } set { _numberOfRows = value; } }
        public int NumberOfColumns { get { return _numberOfColumns; } set { _numberOfColumns = value; } }

        // Access to columns and relations contained in this table
        public DBColumnCollection Columns { get { return _columns; } set {_columns = value; } }
        public DBRelationCollection ChildRelations { get { return _childRelations; } set { _childRelations = value; } }
        public DBRelationCollection ParentRelations { get { return _parentRelations; } set { _parentRelations = value; } }

        // Access to columns indirect parent data objects
        public DAL Provider { get { return _provider; } set { _provider = value; } }
        public DBLibrary Library { get { return _library; } set { _library = value; } }

        // SQL to format the table name used in preparing SQL statements
        public String TableNameSQL 
        { 
            // Requires Provider to be set. With the ODBC brackets, schema sales, name Orders and
            // alias O, this gives [sales].[Orders] AS [O] plus a trailing space; when the alias
            // equals the name, the AS part is dropped.
            get {
                String preObjectSymbol = Provider.PreObjectSymbol;
                String postObjectSymbol = Provider.PostObjectSymbol;

                String tableNameText;
                if (this._tableSchema != null && this._tableSchema.Length > 0)
                    tableNameText = preObjectSymbol + this._tableSchema + postObjectSymbol + "." + preObjectSymbol + this._tableName + postObjectSymbol;
                else
                    tableNameText = preObjectSymbol + this._tableName + postObjectSymbol;
                if (this._tableName != this._tableAlias)
                    tableNameText = tableNameText + " AS " + preObjectSymbol + this.TableAlias + postObjectSymbol;
                
                return tableNameText + " ";
            }
        }
        // SQL to format the table alias to be used within the SQL statment
        public String TableAliasSQL
        {
            get { 
                String preObjectSymbol = Provider.PreObjectSymbol;
                String postObjectSymbol = Provider.PostObjectSymbol;
                // The trailing space lets callers append the next SQL token directly.
                return preObjectSymbol + this._tableAlias + postObjectSymbol + " "; }
        } 

        #region construct
        public DBTable()
        {
            InitDBTable();
        }

        // Create a Database Table with table name and columns.
        public DBTable(DAL provider, String tableShema, String tableName, String tableAlias, String tableType, int numberCols, int numberRows)
        {
            // InitDBTable runs first so the collections and their event hooks exist before the
            // fields are filled; the caption is built the same way as in the TableCaption setter.
            InitDBTable();
            _tableSchema = tableShema;
            _tableName = tableName;
            _tableAlias = tableAlias;
            _tableType = tableType;
            if (tableShema != null && tableShema.Length > 0)
                _tableCaption = tableShema + "." + tableName;
            else
                _tableCaption = tableName;
            _numberOfRows = numberRows;
            _numberOfColumns = numberCols;
            _provider = provider;
        }

        /// <summary>
        /// Rewires each column's UseInAnalysisChanged to this table, since event handlers were not
        /// part of the serialized data.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void ResubscribeAfterDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            for (int i = 0; i < this.Columns.Count; i++)
            {
                this.Columns[i].UseInAnalysisChanged += new EventHandler(UseAsFilterChanged);
            }
        }
        /// <summary>
        /// Lets callers check whether anyone listens for ColumnAdded before doing work for it.
        /// </summary>
        internal bool ColumnAddedActive()
        {
            if (ColumnAdded == null)
                return false;
            return true;
        }
        internal bool ColumnDeletedActive()
        {
            if (ColumnDeleted == null)
                return false;
            return true;
        }

        /// <summary>
        /// Shared by both constructors; hooking the collection's events makes this table claim any
        /// column added to it.
        /// </summary>
        private void InitDBTable()
        {
            _columns = new DBColumnCollection();
            _childRelations = new DBRelationCollection();
            _parentRelations = new DBRelationCollection();
            _columns.DBColumnAdded += new EventHandler(DBColumnAdded);
            _columns.DBColumnDeleted += new EventHandler(DBColumnDeleted);
        }
        /// <summary>
        /// Removing with a new delegate works because delegates for the same target and method
        /// compare equal, so the deleted column stops forwarding its changes here.
        /// </summary>
        private void DBColumnDeleted(object sender, EventArgs e)
        {
            ((DBColumn)sender).UseInAnalysisChanged -= new EventHandler(UseAsFilterChanged);
            // The deleted column is passed as sender, and EventArgs is null.
            if (ColumnDeleted != null)
                ColumnDeleted(sender, null);
        }

        /// <summary>
        /// Sets the column's Table back-reference, which DBRelation.ParentTable and ChildTable rely
        /// on.
        /// </summary>
        internal void DBColumnAdded(Object sender, EventArgs e)
        {
            ((DBColumn)sender).Table = this;
            ((DBColumn)sender).UseInAnalysisChanged += new EventHandler(UseAsFilterChanged);
            if (ColumnAdded != null)
                ColumnAdded(sender, null);
        }

        /// <summary>
        /// Forwards the column's sender and arguments unchanged to table-level listeners.
        /// </summary>
        private void UseAsFilterChanged(Object sender, EventArgs e)
        {
            if (ColumnUseInAnalysisChanged != null)
                ColumnUseInAnalysisChanged(sender, e);
        }

        #endregion

        public override string ToString()
        {
            return this.TableCaption;
        }

        // get the Related Tables for a given table
        public DBTableCollection GetRelatedTables()
        {
            // Starts in Right mode, the broadest, in which every active relation is followed.
            return GetRelatedTables(null, TableRelationTypeEnum.Right);
        }

        /// <summary>
        /// Depth-first walk. A table is added once and then its active relations are followed; the
        /// Contains check stops cycles, and a table without a Library is neither added nor
        /// expanded. highestRelation is the type of relation used to reach this table. After Left,
        /// only Left children and Right parents are followed; after Equal, Equal or Left children
        /// and Equal or Right parents. For example, if A reaches B through a Left relation, an
        /// Equal child relation from B to C is not followed.
        /// </summary>
        private DBTableCollection GetRelatedTables(DBTableCollection currentCollection, TableRelationTypeEnum highestRelation)
        {
            if (currentCollection == null)
                currentCollection = new DBTableCollection();

            if (!currentCollection.Contains(this) &&  this.Library != null) 
            {
                currentCollection.Add(this);
                for (int i = 0; i < this.ChildRelations.Count; i++)
                {
                    if (this.ChildRelations[i].IsActive)
                    {
                        switch (highestRelation)
                        {
                            case TableRelationTypeEnum.Left:
                                if (this.ChildRelations[i].TableRelationType == TableRelationTypeEnum.Left)
                                    currentCollection = this.ChildRelations[i].ChildTable.GetRelatedTables(currentCollection, this.ChildRelations[i].TableRelationType);
                                break;
                            case TableRelationTypeEnum.Right:
                                currentCollection = this.ChildRelations[i].ChildTable.GetRelatedTables(currentCollection, this.ChildRelations[i].TableRelationType);
                                break;
                            case TableRelationTypeEnum.Equal:
                                if (this.ChildRelations[i].TableRelationType == TableRelationTypeEnum.Equal || this.ChildRelations[i].TableRelationType == TableRelationTypeEnum.Left)
                                    currentCollection = this.ChildRelations[i].ChildTable.GetRelatedTables(currentCollection, this.ChildRelations[i].TableRelationType);
                                break;
                            default:
                                break;
                        }
                    }
                }
                for (int i = 0; i < this.ParentRelations.Count; i++)
                {
                    if (this.ParentRelations[i].IsActive)
                    {
                        switch (highestRelation)
                        {
                            case TableRelationTypeEnum.Left:
                                if (this.ParentRelations[i].TableRelationType == TableRelationTypeEnum.Right)
                                    currentCollection = this.ParentRelations[i].ParentTable.GetRelatedTables(currentCollection, this.ParentRelations[i].TableRelationType);
                                break;
                            case TableRelationTypeEnum.Right:
                                currentCollection = this.ParentRelations[i].ParentTable.GetRelatedTables(currentCollection, this.ParentRelations[i].TableRelationType);
                                break;
                            case TableRelationTypeEnum.Equal:
                                if (this.ParentRelations[i].TableRelationType == TableRelationTypeEnum.Equal || this.ParentRelations[i].TableRelationType == TableRelationTypeEnum.Right)
                                    currentCollection = this.ParentRelations[i].ParentTable.GetRelatedTables(currentCollection, this.ParentRelations[i].TableRelationType);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            return currentCollection;
        }
        /// <summary>
        /// Copies the scalar fields and each column through GetCopy. The new table starts with
        /// empty relation lists and no Library, and shares the same provider object.
        /// </summary>
        public DBTable GetCopyWithoutRelationsAndLibrary()
        {
            DBTable newTable = new DBTable();
            newTable._tableSchema = this._tableSchema;
            newTable._tableName = this._tableName;
            newTable._tableType = this._tableType;
            newTable._tableCaption = this._tableCaption;
            newTable._tableAlias = this._tableAlias;
            newTable._numberOfRows = this._numberOfRows;
            newTable._numberOfColumns = this._numberOfColumns;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                newTable._columns.Add(this.Columns[i].GetCopy());
            }
            newTable._provider = this._provider;
            return newTable;
        }

        public bool IsSimilar(DBTable copyOfTable)
        {
            // Compares schema, name, type and provider only; caption, alias, columns and relations
            // are ignored.
            if (this._tableSchema == copyOfTable.TableSchema && this._tableName == copyOfTable.TableName && this._tableType == copyOfTable.TableType && this._provider == copyOfTable.Provider)
                return true;
            else
                return false;
        }
    }
}
