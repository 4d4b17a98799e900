/*
 * Lets the user gather database connections and browse their tables in a three-level tree: a
 * connection node hosting a ConnectionControl, under it one node per table type string, and under
 * that one DBTableControl node per table. Each toolbar button opens a reusable connection dialog
 * and, on OK, adds the connection with tables read from the database. Assigning Dals instead
 * rebuilds the tree from the tables each connection already holds. Connection controls ask for an
 * edit or a table refresh, table controls ask to be added to the shared Library, and a deleted
 * connection leaves the tree through the collection's DALDeleted event. Every node carries its
 * object in Tag, and all lookups compare those tags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cymeto.Windows.Controls;
using Cymeto.KnowledgeBlocks.Properties;

namespace Cymeto.KnowledgeBlocks
{
    public class DataSourcePicker : UserControl
    {
        private IContainer components;
        private ControlTreeView dataSourceTree;
        private ToolStrip toolStrip1;
        private ToolStripButton addAccessDataSource;
        private ToolStripButton addSQLDatabase;
        private ToolTip toolTip;
        /// <summary>
        /// Receives tables the user adds. It may be null, in which case add requests are ignored.
        /// </summary>
        private DBLibrary _library;
        /// <summary>
        /// Not null after construction or after the Dals setter. It is the list used to reject
        /// duplicate connections.
        /// </summary>
        private DALCollection _dals;
        /// <summary>
        /// One dialog per connection kind, created on first use and reused both for adding and for
        /// editing.
        /// </summary>
        private DS_SQL _addSQL;
        private DS_OLEDB _addAccess;
        private DS_OLEDBEXCEL _addExcel;
        private ToolStripButton addExcel;
        private DS_OLEDBTXT _addTxt;
        private ToolStripButton addTxt;
        private DS_ODBC _addODBC;
        private ToolStripButton addODBC;

        #region Initializations

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                if (_addSQL != null) _addSQL.Dispose();
                if (_addAccess != null) _addAccess.Dispose();
                if (_addExcel != null) _addExcel.Dispose();
                if (_addTxt != null) _addTxt.Dispose();
                if (_addODBC != null) _addODBC.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataSourceTree = new Cymeto.Windows.Controls.ControlTreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addAccessDataSource = new System.Windows.Forms.ToolStripButton();
            this.addSQLDatabase = new System.Windows.Forms.ToolStripButton();
            this.addExcel = new System.Windows.Forms.ToolStripButton();
            this.addTxt = new System.Windows.Forms.ToolStripButton();
            this.addODBC = new System.Windows.Forms.ToolStripButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataSourceTree
            // 
            this.dataSourceTree.AutoScroll = true;
            this.dataSourceTree.BackColor = System.Drawing.Color.White;
            this.dataSourceTree.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.dataSourceTree.DistanceBetweenNodes = 2;
            this.dataSourceTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSourceTree.Indent = 20;
            this.dataSourceTree.LineColor = System.Drawing.Color.Black;
            this.dataSourceTree.LineDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.dataSourceTree.Location = new System.Drawing.Point(0, 27);
            this.dataSourceTree.Margin = new System.Windows.Forms.Padding(0);
            this.dataSourceTree.Name = "dataSourceTree";
            this.dataSourceTree.NodeBorderColor = System.Drawing.Color.LightSkyBlue;
            this.dataSourceTree.NodeLayoutFlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.dataSourceTree.NodeSelectBorderWidth = new System.Windows.Forms.Padding(1);
            this.dataSourceTree.Padding = new System.Windows.Forms.Padding(3);
            this.dataSourceTree.SelectedBackColor = System.Drawing.Color.Orange;
            this.dataSourceTree.SelectedNode = null;
            this.dataSourceTree.ShowLines = true;
            this.dataSourceTree.ShowNodeBorder = true;
            this.dataSourceTree.ShowRootLines = true;
            this.dataSourceTree.Size = new System.Drawing.Size(403, 351);
            this.dataSourceTree.TabIndex = 1;
            this.dataSourceTree.TreeLayout = Cymeto.Windows.Controls.ControlTreeView.TreeLayoutEnumeration.Vertical;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addAccessDataSource,
            this.addSQLDatabase,
            this.addExcel,
            this.addTxt,
            this.addODBC});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(403, 27);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // addAccessDataSource
            // 
            this.addAccessDataSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addAccessDataSource.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.MSAccess;
            this.addAccessDataSource.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.addAccessDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addAccessDataSource.Name = "addAccessDataSource";
            this.addAccessDataSource.Size = new System.Drawing.Size(23, 24);
            this.addAccessDataSource.Text = "Add MS Access Database";
            this.addAccessDataSource.Click += new System.EventHandler(this.addAccessDataSource_Click);
            // 
            // addSQLDatabase
            // 
            this.addSQLDatabase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addSQLDatabase.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.MSSQLServer;
            this.addSQLDatabase.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.addSQLDatabase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSQLDatabase.Name = "addSQLDatabase";
            this.addSQLDatabase.Size = new System.Drawing.Size(31, 24);
            this.addSQLDatabase.Text = "Add MS SQL Database";
            this.addSQLDatabase.Click += new System.EventHandler(this.addSQLDatabase_Click);
            // 
            // addExcel
            // 
            this.addExcel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addExcel.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.MSExcel;
            this.addExcel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.addExcel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addExcel.Name = "addExcel";
            this.addExcel.Size = new System.Drawing.Size(23, 24);
            this.addExcel.Text = "Add MS Excel File";
            this.addExcel.Click += new System.EventHandler(this.addExcel_Click);
            // 
            // addTxt
            // 
            this.addTxt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addTxt.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Text1;
            this.addTxt.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.addTxt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addTxt.Name = "addTxt";
            this.addTxt.Size = new System.Drawing.Size(23, 24);
            this.addTxt.Text = "Add text files";
            this.addTxt.ToolTipText = "Add text files";
            this.addTxt.Click += new System.EventHandler(this.addTxt_Click);
            // 
            // addODBC
            // 
            this.addODBC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addODBC.Enabled = false;
            this.addODBC.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.dsn;
            this.addODBC.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addODBC.Name = "addODBC";
            this.addODBC.Size = new System.Drawing.Size(23, 24);
            this.addODBC.Text = "Add ODBC Database";
            this.addODBC.Visible = false;
            this.addODBC.Click += new System.EventHandler(this.addODBC_Click);
            // 
            // DataSourcePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataSourceTree);
            this.Controls.Add(this.toolStrip1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DataSourcePicker";
            this.Size = new System.Drawing.Size(403, 378);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public DBLibrary Library
        {
            get { return _library; }
            set { _library = value; }
        }
        public DALCollection Dals
        {
            get { return _dals; }
            set
            {
                // Unsubscribes from the old collection before replacing it, so deletions there no
                // longer touch this tree.
                if (_dals != null)
                    _dals.DALDeleted -= DALDeleted;
                _dals = value;
                if (value == null)
                    _dals = new DALCollection();
                _dals.DALDeleted += DALDeleted;
                // Rebuilds from each connection's cached Tables without querying the databases.
                AddDalsToTree();
            }
        }

        #region Constructors

        public DataSourcePicker()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            _addSQL = new DS_SQL();
            _addAccess = new DS_OLEDB();
            _dals = new DALCollection();
            // Mirrors the subscription the Dals setter keeps, so the initial empty collection also
            // reports deletions.
            _dals.DALDeleted += DALDeleted;

        }

        #endregion

        private void DALDeleted(object sender, EventArgs e)
        {
            DAL dal = (DAL)sender;
            // Walks backwards so RemoveAt cannot shift an unvisited node into the current index.
            // Every root node tagged with the deleted connection is removed.
            for (int i = dataSourceTree.Nodes.Count - 1; i >= 0; i--)
            {
                if ((DAL)dataSourceTree.Nodes[i].Tag == dal)
                    dataSourceTree.Nodes.RemoveAt(i);
            }
        }

        #region Populating the tree
        /// <summary>
        /// The DAL goes on both the hosted control's Tag and the node's Tag. The control gets a
        /// back reference to its node so an edit can re-tag both.
        /// </summary>
        private ControlTreeNode AddDataSourceNode(DAL dal)
        {
            ConnectionControl dbControl = new ConnectionControl();
            dbControl.EditConnectionRequest += editDalClick;
            dbControl.UpdateTablesRequest += connUpdateTablesRequest;
            dbControl.ConnectionName = dal.DALName;
            dbControl.Tag = dal;

            ControlTreeNode newNode = new ControlTreeNode(dbControl);
            dbControl.ParentTreeNode = newNode;
            newNode.Tag = dal;
            dataSourceTree.Nodes.Add(newNode);

            return newNode;
        }
        private void AddDataSourceToTree(DAL dal)
        {
            // Contains decides duplicates, so adding a connection already in _dals does nothing.
            if (!DataSourceExistsInCollection(dal))
            {
                ControlTreeNode newNode = AddDataSourceNode(dal);
                // Tables are read live from the database here, and the connection joins _dals only
                // after that call returns.
                try
                {
                    AddTablesToTree(newNode, true);
                }
                catch
                {
                    dataSourceTree.Nodes.RemoveAt(dataSourceTree.Nodes.Count - 1);
                    throw;
                }
                _dals.Add(dal);
            }
        }
        private void AddDalsToTree()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Clears all nodes first, so a tree built from a previous collection is discarded.
            dataSourceTree.Nodes.Clear();
            if (_dals != null)
            {
                for (int i = 0; i < _dals.Count; i++)
                {
                    ControlTreeNode newNode = AddDataSourceNode(_dals[i]);
                    AddTablesToTree(newNode, false);
                }
            }
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Fills a connection node with type and table nodes. Each table control's add request is
        /// routed to AddTableToLibraryClicked.
        /// </summary>
        private void AddTablesToTree(ControlTreeNode dataSourceNode, bool getTablesFromDB)
        {

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DBTableCollection tables;
                // True reads the tables from the database through GetTables. False uses the list
                // the connection already holds.
                if (getTablesFromDB)
                    tables = ((DAL)dataSourceNode.Tag).GetTables(false);
                else
                    tables = ((DAL)dataSourceNode.Tag).Tables;
                for (int i = 0; i < tables.Count; i++)
                {
                    DBTableControl tableControl = new DBTableControl();
                    tableControl.AddToLibraryClicked += AddTableToLibraryClicked;
                    tableControl.Table = tables[i];
                    ControlTreeNode tableNode = new ControlTreeNode(tableControl);
                    tableNode.Tag = tables[i];


                    //Add node to data source tree
                    ControlTreeNode typeNode;
                    bool found = false;
                    // Tables are grouped under type nodes whose Tag is the TableType string, in
                    // first-seen order. For TABLE A, VIEW B, TABLE C this gives TABLE with A and
                    // C, then VIEW with B.
                    for (int j = 0; j < dataSourceNode.Nodes.Count; j++)
                    {
                        if ((string)dataSourceNode.Nodes[j].Tag == tables[i].TableType)
                        {
                            typeNode = dataSourceNode.Nodes[j];
                            typeNode.Nodes.Add(tableNode);
                            found = true; break;
                        }
                    }
                    if (!found)
                    {
                        typeNode = new ControlTreeNode(tables[i].TableType);
                        typeNode.Tag = tables[i].TableType;
                        dataSourceNode.Nodes.Add(typeNode);
                        typeNode.Nodes.Add(tableNode);
                    }

                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Restores the normal cursor before passing the exception on to the caller.
                Cursor.Current = Cursors.Default;
                throw ex;
            }
        }
        private void AddTableToLibraryClicked(object sender, EventArgs e)
        {
            if (Library != null)
            {
                // The sender is the DBTableControl whose button was pressed, and its Table goes
                // into the library.
                DBTableControl tableControl = (DBTableControl)sender;
                Library.AddTable(tableControl.Table);
            }
        }
        #endregion

        private bool DataSourceExistsInCollection(DAL dataAccessLayer)
        {
            if (_dals.Contains(dataAccessLayer))
                return true;
            else return false;
        }

        #region Add/Edit Data Sources Button

        private void addAccessDataSource_Click(object sender, EventArgs e)
        {
            if (_addAccess == null)
                _addAccess = new DS_OLEDB();
            // Clearing the dialog's DAL makes it start blank instead of showing the last
            // connection. On OK the dialog's DAL holds the new connection.
            _addAccess.DAL = null;
            DialogResult dr = _addAccess.ShowDialog();
            if (dr == DialogResult.OK)
            {
                AddDataSourceToTree(_addAccess.DAL);
            }
        }

        private void addSQLDatabase_Click(object sender, EventArgs e)
        {
            if (_addSQL == null)
                _addSQL = new DS_SQL();
            _addSQL.DAL = null;
            DialogResult dr = _addSQL.ShowDialog();
            if (dr == DialogResult.OK)
            {
                AddDataSourceToTree(_addSQL.DAL);
            }
        }
        private void addExcel_Click(object sender, EventArgs e)
        {
            if (_addExcel == null)
                _addExcel = new DS_OLEDBEXCEL();
            _addExcel.DAL = null;
            DialogResult dr = _addExcel.ShowDialog();
            if (dr == DialogResult.OK)
            {
                AddDataSourceToTree(_addExcel.DAL);
            }
        }

        private void addTxt_Click(object sender, EventArgs e)
        {
            if (_addTxt == null)
                _addTxt = new DS_OLEDBTXT();
            _addTxt.DAL = null;
            DialogResult dr = _addTxt.ShowDialog();
            if (dr == DialogResult.OK)
            {
                AddDataSourceToTree(_addTxt.DAL);
            }
        }
        private void addODBC_Click(object sender, EventArgs e)
        {
            if (_addODBC == null)
                _addODBC = new DS_ODBC();
            _addODBC.DAL = null;
            DialogResult dr = _addODBC.ShowDialog();
            if (dr == DialogResult.OK)
            {
                AddDataSourceToTree(_addODBC.DAL);
            }
        }
        private void editDalClick(object sender, EventArgs e)
        {
            ConnectionControl dalControl = (ConnectionControl)sender;
            DAL dal = (DAL)dalControl.Tag;
            // The sender's Tag holds the connection to edit. Dispatch is on the exact runtime
            // type, so an instance of a subclass of these types opens no dialog.
            if (dal.GetType() == typeof(DALOleDBACCESS))
            {
                if (_addAccess == null)
                    _addAccess = new DS_OLEDB();
                // The dialog is loaded with the existing connection. On OK the control, its tree
                // node and the shown name are re-pointed to the dialog's DAL, and the collection
                // is marked unsaved.
                _addAccess.DAL = (DALOleDBACCESS)dal;
                DialogResult dr = _addAccess.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    dalControl.Tag = _addAccess.DAL;
                    dalControl.ParentTreeNode.Tag = _addAccess.DAL;
                    dalControl.ConnectionName = _addAccess.DAL.DALName;
                    _dals.ChangesSaved = false;
                }
            }
            else if (dal.GetType() == typeof(DALOleDBEXCEL))
            {
                if (_addExcel == null)
                    _addExcel = new DS_OLEDBEXCEL();
                _addExcel.DAL = (DALOleDBEXCEL)dal;
                DialogResult dr = _addExcel.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    dalControl.Tag = _addExcel.DAL;
                    dalControl.ParentTreeNode.Tag = _addExcel.DAL;
                    dalControl.ConnectionName = _addExcel.DAL.DALName;
                    _dals.ChangesSaved = false;
                }
            }
            else if (dal.GetType() == typeof(DALOleDBTXT))
            {
                if (_addTxt == null)
                    _addTxt = new DS_OLEDBTXT();
                _addTxt.DAL = (DALOleDBTXT)dal;
                DialogResult dr = _addTxt.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    dalControl.Tag = _addTxt.DAL;
                    dalControl.ParentTreeNode.Tag = _addTxt.DAL;
                    dalControl.ConnectionName = _addTxt.DAL.DALName;
                    _dals.ChangesSaved = false;
                }
            }
            else if (dal.GetType() == typeof(DALMSSqlDB))
            {
                if (_addSQL == null)
                    _addSQL = new DS_SQL();
                _addSQL.DAL = (DALMSSqlDB)dal;
                DialogResult dr = _addSQL.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    dalControl.Tag = _addSQL.DAL;
                    dalControl.ParentTreeNode.Tag = _addSQL.DAL;
                    dalControl.ConnectionName = _addSQL.DAL.DALName;
                    _dals.ChangesSaved = false;
                }
            }
            else if (dal.GetType() == typeof(DALODBC))
            {
                if (_addODBC == null)
                    _addODBC = new DS_ODBC();
                _addODBC.DAL = (DALODBC)dal;
                DialogResult dr = _addODBC.ShowDialog();
                if (dr == DialogResult.OK)
                {
                    dalControl.Tag = _addODBC.DAL;
                    dalControl.ParentTreeNode.Tag = _addODBC.DAL;
                    dalControl.ConnectionName = _addODBC.DAL.DALName;
                    _dals.ChangesSaved = false;
                }
            }
        }
        private void connUpdateTablesRequest(object sender, EventArgs e)
        {
            ConnectionControl dalControl = (ConnectionControl)sender;
            DAL dal = (DAL)dalControl.Tag;
            // Finds the root node by its tagged connection. When none matches, nothing is
            // refreshed.
            ControlTreeNode dataSourceNode = GetDataSourceNode(dal);
            if (dataSourceNode != null)
                UpdateConnectionObjects(dataSourceNode);

        }
        private ControlTreeNode GetDataSourceNode(DAL dal)
        {
            for (int i = 0; i < dataSourceTree.Nodes.Count; i++)
            {
                if ((DAL)dataSourceTree.Nodes[i].Tag == dal)
                {
                    return dataSourceTree.Nodes[i];
                }
            }
            return null;
        }
        private void UpdateConnectionObjects(ControlTreeNode dataSourceNode)
        {
            Cursor.Current = Cursors.WaitCursor;

            #region update the tree
            //Get all the tables
            DBTableCollection tables = ((DAL)dataSourceNode.Tag).UpdateTables(false);

            //Remove Old tables - For each one not found in the new tables collection
            for (int i = 0; i < dataSourceNode.Nodes.Count; i++)
            {
                // First pass: a table node is dropped when its schema and name no longer appear in
                // the new list. j then steps back so the node shifted into j is not skipped.
                for (int j = 0; j < dataSourceNode.Nodes[i].Nodes.Count; j++)
                {
                    DBTable oldTable = (DBTable)dataSourceNode.Nodes[i].Nodes[j].Tag;
                    if (tables.IndexOf(oldTable.TableSchema, oldTable.TableName) < 0)
                    {
                        dataSourceNode.Nodes[i].Nodes.RemoveAt(j);
                        // Removes every library entry with the same schema, name and provider. The
                        // lookup repeats until it returns -1, so duplicates go too.
                        int index = _library.Tables.IndexOf(oldTable.TableSchema, oldTable.TableName, oldTable.Provider);
                        while (index > -1)
                        {
                            _library.Tables.RemoveAt(index);
                            index = _library.Tables.IndexOf(oldTable.TableSchema, oldTable.TableName, oldTable.Provider);
                        }
                        j--;
                    }
                }
                //if node contains no descendents
                if (dataSourceNode.Nodes[i].Nodes.Count == 0)
                {
                    // Type nodes left empty are removed, with i stepped back for the same reason
                    // as j.
                    dataSourceNode.Nodes.RemoveAt(i); i--;
                }
            }
            //Add tables and update others
            for (int i = 0; i < tables.Count; i++)
            {
                // Second pass: a node is built for every current table but is added only when no
                // existing node under its type holds a similar table.
                DBTableControl newTableControl = new DBTableControl();
                newTableControl.AddToLibraryClicked += AddTableToLibraryClicked;
                newTableControl.Table = tables[i];
                ControlTreeNode newTableNode = new ControlTreeNode(newTableControl);
                newTableNode.Tag = tables[i];

                //Find the table type node (TABLE, VIEW, ...etc)
                ControlTreeNode typeNode;
                bool found = false;
                for (int j = 0; j < dataSourceNode.Nodes.Count; j++)
                {
                    if ((string)dataSourceNode.Nodes[j].Tag == tables[i].TableType)
                    {
                        typeNode = dataSourceNode.Nodes[j];
                        //See if the table exists in the current nodes, to find out whether to add it or to update it summery
                        bool exists = false;
                        for (int k = 0; k < typeNode.Nodes.Count; k++)
                        {
                            DBTable currentTable = (DBTable)typeNode.Nodes[k].Tag;
                            // A match here is decided by IsSimilar, while the first pass matched
                            // on schema and name. A match only refreshes the row and column
                            // figures of the node's first control, cast to DBTableControl.
                            if (currentTable.IsSimilar(tables[i]))
                            {
                                exists = true;
                                ((DBTableControl)typeNode.Nodes[k].Controls[0]).UpdateRowsColsValues();
                                break;
                            }
                        }
                        if (!exists)
                            typeNode.Nodes.Add(newTableNode);
                        found = true; break;
                    }
                }
                if (!found)
                {
                    // A type not yet in the tree gets a new type node, placed after the existing
                    // ones.
                    typeNode = new ControlTreeNode(tables[i].TableType);
                    typeNode.Tag = tables[i].TableType;
                    dataSourceNode.Nodes.Add(typeNode);
                    typeNode.Nodes.Add(newTableNode);
                }


            }
            #endregion
            Cursor.Current = Cursors.Default;

        }

        #endregion
    }
}
