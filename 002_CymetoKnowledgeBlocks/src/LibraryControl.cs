/*
 * Shows a data library as a tree of draggable column filters, next to panels of draggable join and
 * result block prototypes. Setting Library fills the tree from the library's tables and subscribes
 * to its table and column events, so later additions, deletions and analysis-flag changes update
 * the tree in place. The tree has three levels: one node per provider, tagged with its DAL; below
 * it one node per table, tagged with the DBTable; below that one node per analysed column, tagged
 * with a FilterControl for that column. Pressing on a column node or a prototype label starts a
 * copy drag of the tagged block. Old subscriptions are removed when the library is replaced or the
 * control is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Cymeto.Windows.Controls;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// The filter container fills the control, and the join and result containers dock below it.
    /// </summary>
    public class LibraryControl : UserControl
    {
        #region Variable definition
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hosts the library tree. It is fixed open because AllowExpandCollapse is false.
        /// </summary>
        private ExpandCollapseContainer _filter;
        /// <summary>
        /// Holds one label per result block type. Each label's Tag is the prototype block to drag.
        /// </summary>
        private ExpandCollapseContainer _result;
        /// <summary>
        /// Holds the And and Or join labels. Each label's Tag is a JoinControl prototype.
        /// </summary>
        private ExpandCollapseContainer _join;
        private DBLibrary _library;

        /// <summary>
        /// Built in code by InitializeTree, not by the designer, and placed inside _filter's panel.
        /// </summary>
        private ControlTreeView _libraryTree;
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from the library and each of its tables so that their events no longer
            // reach this disposed control.
            if (disposing && _library != null)
            {
                DBTableAddedTriggerActive = false;
                for (int i = 0; i < _library.Tables.Count; i++)
                {
                    RemoveTableHandlers(_library.Tables[i]);
                }
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._filter = new Cymeto.KnowledgeBlocks.ExpandCollapseContainer();
            this._join = new Cymeto.KnowledgeBlocks.ExpandCollapseContainer();
            this._result = new Cymeto.KnowledgeBlocks.ExpandCollapseContainer();
            this.SuspendLayout();
            // 
            // _filter
            // 
            this._filter.AllowExpandCollapse = false;
            this._filter.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this._filter.BackColor = System.Drawing.SystemColors.Control;
            this._filter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._filter.LabelText = "Filter blocks";
            this._filter.Location = new System.Drawing.Point(0, 0);
            this._filter.Margin = new System.Windows.Forms.Padding(0);
            this._filter.Name = "_filter";
            this._filter.PanelHeight = 333;
            this._filter.Size = new System.Drawing.Size(219, 349);
            this._filter.TabIndex = 0;
            // 
            // _join
            // 
            this._join.AllowExpandCollapse = true;
            this._join.BackColor = System.Drawing.SystemColors.Control;
            this._join.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._join.LabelText = "Logical blocks";
            this._join.Location = new System.Drawing.Point(0, 349);
            this._join.Margin = new System.Windows.Forms.Padding(0);
            this._join.Name = "_join";
            this._join.PanelHeight = 39;
            this._join.Size = new System.Drawing.Size(219, 55);
            this._join.TabIndex = 2;
            // 
            // _result
            // 
            this._result.AllowExpandCollapse = true;
            this._result.BackColor = System.Drawing.SystemColors.Control;
            this._result.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._result.LabelText = "Result blocks";
            this._result.Location = new System.Drawing.Point(0, 404);
            this._result.Margin = new System.Windows.Forms.Padding(0);
            this._result.Name = "_result";
            this._result.PanelHeight = 53;
            this._result.Size = new System.Drawing.Size(219, 69);
            this._result.TabIndex = 1;
            // 
            // LibraryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._filter);
            this.Controls.Add(this._join);
            this.Controls.Add(this._result);
            this.Name = "LibraryControl";
            this.Size = new System.Drawing.Size(219, 473);
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties

        public DBLibrary Library
        {
            get { return _library; }
            set
            {
                // Detaches the old library before switching: its events are unsubscribed and its
                // nodes are cleared, so only the new library's tables appear.
                if (_library != null)
                {
                    DBTableAddedTriggerActive = false;
                    for (int i = 0; i < _library.Tables.Count; i++)
                    {
                        RemoveTableHandlers(_library.Tables[i]);
                    }
                    _libraryTree.Nodes.Clear();
                }
                _library = value;
                if (_library != null)
                {
                    for (int i = 0; i < _library.Tables.Count; i++)
                    {
                        // Tables are added before the library events are subscribed, so this loop
                        // is the only thing adding the existing tables.
                        AddTable(_library.Tables[i]);
                    }
                    DBTableAddedTriggerActive = true;
                }
            }
        }

        public ControlTreeView LibraryTree
        {
            get { return _libraryTree; }
            set { _libraryTree = value; }
        }
        public bool DBTableAddedTriggerActive
        {
            // Requires a non-null _library. Removing uses a new delegate, which still detaches the
            // earlier one because delegates compare equal by target and method.
            set
            {
                if (value)
                {
                    _library.DBTableAdded += new EventHandler(DBTableAddedToLibrary);
                    _library.DBTableDeleted += new EventHandler(DBTableDeletedFromLibrary);
                }
                else
                {
                    _library.DBTableAdded -= new EventHandler(DBTableAddedToLibrary);
                    _library.DBTableDeleted -= new EventHandler(DBTableDeletedFromLibrary);
                }
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because the Init methods add children to the panels
        /// of the containers it creates.
        /// </summary>
        public LibraryControl()
        {
            //required to initialize the Windows. Form Designer components
            InitializeComponent();

            //initialize control components
            InitializeTree();
            InitJoinPanel();
            InitResultsPanel();
        }
        #endregion

        #region EventHandlers
        private void DBTableAddedToLibrary(object sender, EventArgs e)
        {
            // The deleted or added DBTable arrives as the sender, not in the event args.
            DBTable newTable = (DBTable)sender;
            AddTable(newTable);
        }

        private void DBTableDeletedFromLibrary(object sender, EventArgs e)
        {
            DBTable deletedTable = (DBTable)sender;
            RemoveTableHandlers(deletedTable);
            ControlTreeNode dbNode = GetDBNode(deletedTable.Provider);
            if (dbNode != null)
            {
                // Iterates backwards so that RemoveAt does not shift the nodes still to be
                // checked.
                for (int i = dbNode.Nodes.Count - 1; i >= 0; i--)
                {
                    if (dbNode.Nodes[i].Tag == deletedTable)
                        dbNode.Nodes.RemoveAt(i);
                }
                // A provider node left without tables is removed, so the tree shows only providers
                // that have tables.
                if (dbNode.Nodes.Count == 0)
                    dbNode.Remove();
            }
        }

        /// <summary>
        /// Linear search of the top-level nodes by reference equality of the Tag with the provider.
        /// Returns null when the provider has no node yet.
        /// </summary>
        private ControlTreeNode GetDBNode(DAL provider)
        {
            ControlTreeNode node = null;
            for (int i = 0; i < _libraryTree.Nodes.Count; i++)
            {
                if (_libraryTree.Nodes[i].Tag == provider)
                {
                    node = _libraryTree.Nodes[i];
                    break;
                }
            }
            return node;
        }

        /// <summary>
        /// Expects the table's provider node to exist, because dbNode is used without a null check.
        /// Returns null if no child is tagged with this table.
        /// </summary>
        private ControlTreeNode GetTableNode(DBTable tab)
        {
            ControlTreeNode dbNode = GetDBNode(tab.Provider);
            for (int i = 0; i < dbNode.Nodes.Count; i++)
            {
                if (dbNode.Nodes[i].Tag == tab)
                {
                    return dbNode.Nodes[i];
                }
            }
            return null;
        }

        private ControlTreeNode GetColumnNode(DBColumn col)
        {
            ControlTreeNode tabNode = GetTableNode(col.Table);
            for (int i = 0; i < tabNode.Nodes.Count; i++)
            {
                // Column nodes are found through their FilterControl tag, not through the
                // DBColumnControl shown in the node.
                DBColumn column = ((FilterControl)tabNode.Nodes[i].Tag).Filter.Column;
                if (column == col)
                {
                    return tabNode.Nodes[i];
                }
            }
            return null;
        }

        private void InitJoinPanel()
        {
            Label andDesc = new Label();
            andDesc.Text = "And join";
            andDesc.AutoSize = true;
            // The prototype's position is irrelevant here, so it uses the origin. The same
            // instance is handed to every drag started from this label.
            JoinControl andBlock = new JoinControl(new System.Drawing.PointF(0, 0), JoinTypeEnum.And);
            andDesc.Tag = andBlock;
            _join.Panel.Controls.Add(andDesc);
            andDesc.MouseDown += new MouseEventHandler(label_MouseDown);
            andDesc.MouseMove += new MouseEventHandler(label_MouseMove);
            andDesc.MouseLeave += new EventHandler(label_MouseLeave);

            Label orDesc = new Label();
            orDesc.Text = "Or join";
            orDesc.AutoSize = true;
            JoinControl orBlock = new JoinControl(new System.Drawing.PointF(0, 0), JoinTypeEnum.Or);
            orDesc.Tag = orBlock;
            _join.Panel.Controls.Add(orDesc);
            orDesc.MouseDown += new MouseEventHandler(label_MouseDown);
            orDesc.MouseMove += new MouseEventHandler(label_MouseMove);
            orDesc.MouseLeave += new EventHandler(label_MouseLeave);
        }

        private void InitResultsPanel()
        {
            Label aggregateSummaryDesc = new Label();
            aggregateSummaryDesc.Text = "Aggregate summary";
            aggregateSummaryDesc.AutoSize = true;
            AggregateSummaryControl aggregateSummaryBlock = new AggregateSummaryControl(new System.Drawing.PointF(0, 0));
            aggregateSummaryDesc.Tag = aggregateSummaryBlock;
            _result.Panel.Controls.Add(aggregateSummaryDesc);
            aggregateSummaryDesc.MouseDown += new MouseEventHandler(label_MouseDown);
            aggregateSummaryDesc.MouseMove += new MouseEventHandler(label_MouseMove);
            aggregateSummaryDesc.MouseLeave += new EventHandler(label_MouseLeave);

            Label aggregateDetailDesc = new Label();
            aggregateDetailDesc.Text = "Aggregate detail";
            aggregateDetailDesc.AutoSize = true;
            AggregateDetailControl aggregateDetailBlock = new AggregateDetailControl(new System.Drawing.PointF(0, 0));
            aggregateDetailDesc.Tag = aggregateDetailBlock;
            _result.Panel.Controls.Add(aggregateDetailDesc);
            aggregateDetailDesc.MouseDown += new MouseEventHandler(label_MouseDown);
            aggregateDetailDesc.MouseMove += new MouseEventHandler(label_MouseMove);
            aggregateDetailDesc.MouseLeave += new EventHandler(label_MouseLeave);

            Label parallelSetDesc = new Label();
            parallelSetDesc.Text = "Parallel sets analysis";
            parallelSetDesc.AutoSize = true;
            ParallelSetControl parallelSetBlock = new ParallelSetControl(new System.Drawing.PointF(0, 0));
            parallelSetDesc.Tag = parallelSetBlock;
            _result.Panel.Controls.Add(parallelSetDesc);
            parallelSetDesc.MouseDown += new MouseEventHandler(label_MouseDown);
            parallelSetDesc.MouseMove += new MouseEventHandler(label_MouseMove);
            parallelSetDesc.MouseLeave += new EventHandler(label_MouseLeave);
        }

        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            // The hand cursor is set on the whole control, and label_MouseLeave restores it.
            this.Cursor = Cursors.Hand;
        }

        private void label_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Default;
        }

        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            // Starts a copy drag with the label's prototype block as the data.
            this.DoDragDrop(((Label)sender).Tag, DragDropEffects.Copy);
        }

        private void InitializeTree()
        {
            _libraryTree = new ControlTreeView();
            _libraryTree.Margin = new Padding(0);
            // The Resize handler keeps the tree the size of the filter panel. The panel's
            // AutoScroll is turned off, so any scrolling is left to the tree.
            _libraryTree.Size = _filter.Panel.Size;
            _libraryTree.ShowLines = false;
            _libraryTree.DistanceBetweenNodes = 0;
            _filter.Panel.Controls.Add(_libraryTree);
            _filter.Panel.AutoScroll = false;
            _filter.Panel.Resize += new EventHandler(FilterPanel_Resize);
            _libraryTree.Location = new System.Drawing.Point(0, 0);
            _libraryTree.Size = _filter.Panel.Size;
            _libraryTree.Nodes.Clear();

            _libraryTree.NodeMouseDown += new MouseEventHandler(_libraryTree_NodeMouseDown);

        }

        private void FilterPanel_Resize(object sender, EventArgs e)
        {
            _libraryTree.Size = _filter.Panel.Size;
        }

        private void AddTable(DBTable table)
        {
            // Reuses an existing provider node, so tables from the same DAL group under one node.
            ControlTreeNode dbNode = GetDBNode(table.Provider);
            if (dbNode == null)
            {
                dbNode = new ControlTreeNode(table.Provider.DALName);
                _libraryTree.Nodes.Add(dbNode);
                dbNode.Tag = table.Provider;
            }

            ControlTreeNode tableNode = new ControlTreeNode(table.TableCaption.ToString());
            tableNode.Tag = table;
            dbNode.Nodes.Add(tableNode);
            AddColumns(tableNode, table);
            // Subscribing here is balanced by RemoveTableHandlers, which runs on deletion, on
            // library replacement and on disposal.
            table.ColumnUseInAnalysisChanged += new EventHandler(ColumnUseInAnalysisChanged);
            table.ColumnAdded += new EventHandler(table_ColumnAdded);
            table.ColumnDeleted += new EventHandler(table_ColumnDeleted);
        }

        private void RemoveTableHandlers(DBTable table)
        {
            table.ColumnUseInAnalysisChanged -= new EventHandler(ColumnUseInAnalysisChanged);
            table.ColumnAdded -= new EventHandler(table_ColumnAdded);
            table.ColumnDeleted -= new EventHandler(table_ColumnDeleted);
        }

        private void table_ColumnDeleted(object sender, EventArgs e)
        {
            ControlTreeNode columnNode = GetColumnNode((DBColumn)sender);
            if (columnNode != null)
                columnNode.Remove();
        }

        private void table_ColumnAdded(object sender, EventArgs e)
        {
            // Both ColumnAdded and ColumnUseInAnalysisChanged go through AddColumn, which adds or
            // removes the node depending on the column's UseInAnalysis.
            this.AddColumn((DBColumn)sender);
        }

        private void ColumnUseInAnalysisChanged(object sender, EventArgs e)
        {
            DBColumn sendColumn = (DBColumn)sender;
            AddColumn(sendColumn);
        }

        private void AddColumn(DBColumn column)
        {
            DBTable sendTable = column.Table;
            ControlTreeNode tableNode = GetTableNode(sendTable);
            if (tableNode != null)
            {
                if (column.UseInAnalysis == true)
                {
                    // The insert position counts the analysed columns that come before this one in
                    // the table. For example, with columns A(analysed), B(not), C(analysed), D,
                    // adding D gives index 2, after A and C.
                    int index = 0;
                    for (int i = 0; i < sendTable.Columns.Count; i++)
                    {
                        if (sendTable.Columns[i] == column)
                            break;
                        else if (sendTable.Columns[i].UseInAnalysis == true)
                            index++;
                    }

                    // Skips insertion if a node for this column already exists, so repeated events
                    // do not create duplicates.
                    bool found = false;
                    for (int i = 0; i < tableNode.Nodes.Count; i++)
                    {
                        if (((FilterControl)tableNode.Nodes[i].Tag).Filter.Column == column)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {

                        DBColumnControl newDBCol = new DBColumnControl();
                        newDBCol.Column  = column;
                        ControlTreeNode newNode = new ControlTreeNode(newDBCol);
                        FilterControl newFilter = new FilterControl(new PointF(0, 0));
                        newFilter.Filter.Column = column;
                        newNode.Tag = newFilter;
                        tableNode.Nodes.Insert(index, newNode);
                    }
                }
                else if (column.UseInAnalysis == false)
                {
                    // Removes the node whose filter targets this column. A column not in the tree
                    // leaves the tree unchanged.
                    for (int i = 0; i < tableNode.Nodes.Count; i++)
                    {
                        if (((FilterControl)tableNode.Nodes[i].Tag).Filter.Column == column)
                        {
                            tableNode.Nodes[i].Remove();
                        }
                    }
                }
            }
        }

        private void AddColumns(ControlTreeNode parentNode, DBTable table)
        {
            for (int i = 0; i < table.Columns.Count; i++)
            {
                // Only columns flagged UseInAnalysis get nodes, in table column order, which
                // matches the index computed in AddColumn.
                if (table.Columns[i].UseInAnalysis)
                {
                    DBColumnControl newDBCol = new DBColumnControl();
                    newDBCol.Column = table.Columns[i];
                    ControlTreeNode newNode = new ControlTreeNode(newDBCol);
                    FilterControl newFilter = new FilterControl(new PointF(0, 0));
                    newFilter.Filter.Column = table.Columns[i];
                    newNode.Tag = newFilter;
                    parentNode.Nodes.Add(newNode);
                }
            }
        }

        private void _libraryTree_NodeMouseDown(object sender, MouseEventArgs e)
        {
            ControlTreeNode treeNode = (ControlTreeNode)sender;
            // Only column nodes carry a FilterControl tag. Provider and table nodes carry a DAL or
            // DBTable, so pressing them starts no drag.
            if (treeNode.Tag.GetType() == typeof(FilterControl))
            {
                this.DoDragDrop(treeNode.Tag,DragDropEffects.Copy);
            }
        }
        #endregion
    }
}
