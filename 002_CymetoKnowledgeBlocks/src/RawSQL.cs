/*
 * Gathers the parts of a query (aggregate selections, tables, relations, filters, and grouping and
 * distinct flags) and hands itself to the provider of the first table for execution. The provider
 * reads these properties back to build and run the SQL, so FromTables must be filled, with a
 * provider set on its first table, before either execute method is called.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// This is the Library class which retains all the data that was given by the user in an intermediate form before sending it to the data server
    /// </summary>
    public class RawSQL
    {
        private DBAggregateRowCollection _selectAggregates;
        private DBTableCollection _fromTables;
        private DBRelationCollection _fromRelations;
        private DBWhere _whereFilters;
        private bool _groupBy = false;
        private bool _selectDistinct = false;


        public DBAggregateRowCollection SelectAggregates
        {
            get { return _selectAggregates; }
            set { _selectAggregates = value; }
        }
        public DBTableCollection FromTables
        {
            get { return _fromTables; }
            set { _fromTables = value; }
        }
        public DBRelationCollection FromRelations
        {
            get { return _fromRelations; }
            set { _fromRelations = value; }
        }
        public DBWhere WhereFilters 
        {
            get { return _whereFilters; }
            set { _whereFilters = value; } 
        }
        public bool GroupBy 
        {
            get { return _groupBy; }
            set { _groupBy = value; }
        }
        public bool SelectDistinct 
        {
            get { return _selectDistinct; }
            set { _selectDistinct = value; }
        }
        

        public RawSQL()
        {
        }


        // Execute a summary query
        public void ExecuteSummarySQL(MessageForm mf)
        {

            try
            {

                // With null FromTables nothing runs. This method returns nothing, so any output
                // reaches the caller through the provider and the MessageForm it receives.
                if (_fromTables != null)
                    _fromTables[0].Provider.ExecuteSummarySQL(this, mf);

            } catch (Exception es)
            {
                // Exceptions from the provider are rethrown to the caller.
                throw es;
            }
        }

        // Execute a detailed query
        public DbDataReader ExecuteDetailSQL(MessageForm mf)
        {
            // Returns the provider's reader, or null when FromTables is null.
            if (_fromTables != null)
                return _fromTables[0].Provider.ExecuteDetailSQL(this, mf);

            return null;
        }
    }
}
