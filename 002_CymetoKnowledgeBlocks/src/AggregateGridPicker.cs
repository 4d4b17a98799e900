/*
 * Edits the column list, sort orders, aggregate functions, title and row limit of one Grid, and
 * keeps a DataGridView and several menus in step with that Grid. Assigning SelectedGrid rebuilds
 * the add-column menu and refills the grid from the model. Every user edit writes into
 * SelectedGrid first, then raises SelectedGridChanged. Row i of columnGrid stands for
 * SelectedGrid.Columns[i], and every handler relies on that pairing. The _populatingControls flag
 * mutes model writes and change events while the control itself rewrites its widgets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class AggregateGridPicker : UserControl
    {
        private System.ComponentModel.IContainer components;
        private DataGridView columnGrid;
        private Grid _selectedGrid;
        private DBLibrary _library;
        /// <summary>
        /// True while the control refills its own widgets or is being disposed; handlers check it
        /// so that programmatic changes are not treated as user edits.
        /// </summary>
        private bool _populatingControls = false;
        private CymetoControlCollection _selectedCymetoControls;
        private DataGridViewTextBoxColumn DBColumn;
        private DataGridViewComboBoxColumn Sort;
        private DataGridViewComboBoxColumn GroupBy;
        private DataGridViewTextBoxColumn Caption;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button bUpdateResults;
        private Button bAddColumn;
        private ContextMenuStrip contextMenuAddColumn;
        private Button bGroupBy;
        private ContextMenuStrip contextMenuShowMax;
        private ToolStripMenuItem display10;
        private ToolStripMenuItem display100;
        private ToolStripMenuItem display1000;
        private ToolStripMenuItem displayAll;
        private ToolStripTextBox displayUserDefined;
        private Button bDisplayRows;
        private Button bSelectDistinct;
        private Label label1;
        private TextBox tbTitle;
        private Panel panel1;

        public CymetoControlCollection SelectedCymetoControls
        {
            get { return _selectedCymetoControls; }
            set { _selectedCymetoControls = value; }
        }

        /// <summary>
        /// The setter needs a non-null Grid, because PopulateGrid reads its members at once.
        /// </summary>
        public Grid SelectedGrid
        {
            get { return _selectedGrid; }
            set
            {
                _selectedGrid = value;
                // SelectedCymetoControls must already be set here, since the add-column menu is
                // built from its first entry.
                PopulateAllowedColumns();
                PopulateGrid();
            }
        }

        public DBLibrary Library
        {
            get { return _library; }
            set { _library = value; }
        }

        public event EventHandler SelectedGridChanged;
        public event EventHandler QueryUpdateRequested;

        /// <summary>
        /// Orange marks a toggle button (GroupBy, Distinct) whose option is on; white marks it off.
        /// </summary>
        Color _pressedButtonBackColor = Color.Orange;
        Color _unPressedButtonBackColor = Color.White;

        /// <summary>
        /// InitSortOrderColumn must run after InitializeComponent, because it looks up the "Sort"
        /// column that InitializeComponent creates.
        /// </summary>
        public AggregateGridPicker()
        {
            InitializeComponent();
            InitSortOrderColumn();
            // Setting the ValueType lets the combo cells hold enum values directly, so ChangeValue
            // can cast Cell.Value straight back to SortEnum or AggregationTypeEnum.
            columnGrid.Columns["Sort"].ValueType = typeof(SortEnum);
            columnGrid.Columns["GroupBy"].ValueType = typeof(AggregationTypeEnum);

            // Each toolbar image is cast to Bitmap so that its magenta (255,0,255) pixels can be
            // made transparent before it is assigned back.
            Bitmap refreshImage = (Bitmap)bUpdateResults.Image;
            refreshImage.MakeTransparent(Color.FromArgb(255, 0, 255));
            bUpdateResults.Image = refreshImage;

            refreshImage = (Bitmap)bAddColumn.Image;
            refreshImage.MakeTransparent(Color.FromArgb(255, 0, 255));
            bAddColumn.Image = refreshImage;

            refreshImage = (Bitmap)bGroupBy.Image;
            refreshImage.MakeTransparent(Color.FromArgb(255, 0, 255));
            bGroupBy.Image = refreshImage;
        }

        /// <summary>
        /// The items are SortEnum values rather than strings, so they match the column's ValueType
        /// and the values written by AddGridRow.
        /// </summary>
        private void InitSortOrderColumn()
        {
            DataGridViewComboBoxColumn sortColumn = (DataGridViewComboBoxColumn)columnGrid.Columns["Sort"];
            sortColumn.Items.Clear();
            sortColumn.Items.Add(SortEnum.none);
            sortColumn.Items.Add(SortEnum.Ascending);
            sortColumn.Items.Add(SortEnum.Descending);
        }

        /// <summary>
        /// The flag is raised first, so the RowsRemoved events fired by Rows.Clear do not delete
        /// the same columns from the model. Events fired by these steps also do not reach
        /// SelectedGridChanged.
        /// </summary>
        private void PopulateGrid()
        {
            _populatingControls = true;
            tbTitle.Text = SelectedGrid.Title;
            PopulateDisplayMaxRows();
            columnGrid.Rows.Clear();
            SetGroupByBackColor();
            SetSelectDistinctBackColor();
            SetColumnGridColumns();

            // Rows are appended in model order, which sets up the row-to-column index pairing that
            // ChangeValue and columnGrid_RowsRemoved rely on.
            for (int i = 0; i < SelectedGrid.Columns.Count; i++)
            {
                AddGridRow(SelectedGrid.Columns[i]);
            }
            _populatingControls = false;
        }

        /// <summary>
        /// A value of -1 means no limit. For example, 100 gives "Show max. 100 rows.".
        /// </summary>
        private void PopulateDisplayMaxRows()
        {
            if (SelectedGrid.DisplayMaxRows == -1)
            {
                bDisplayRows.Text = "Show all rows.";
            }
            else
            {
                bDisplayRows.Text = "Show max. " + SelectedGrid.DisplayMaxRows.ToString() + " rows.";
            }
        }

        /// <summary>
        /// The cell indexes 0 to 3 follow the order of the AddRange call in InitializeComponent:
        /// DBColumn, Sort, GroupBy, Caption. Reordering columns on screen changes their
        /// DisplayIndex but not these indexes.
        /// </summary>
        private void AddGridRow(GridColumn gridColumn)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(columnGrid);
            row.Cells[0].Value = gridColumn.Column.Table.TableCaption + "." + gridColumn.Column.ColumnCaption;
            // The Tag keeps the DBColumn object next to its "Table.Column" caption text.
            row.Cells[0].Tag = gridColumn.Column;
            row.Cells[1].Value = gridColumn.SortOrder;
            DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[2];
            // Each row gets its own list of functions, taken from its column's
            // AllowedGroupByAggregations. The function assigned below has to be in that list for
            // the combo cell to show it.
            cell.Items.Clear();
            foreach (var item in gridColumn.Column.AllowedGroupByAggregations)
            {
                cell.Items.Add(item);
            }
            row.Cells[2].Value = gridColumn.AggregateFunction;
            row.Cells[3].Value = gridColumn.AggregateCaption;
            columnGrid.Rows.Add(row);
        }

        private void PopulateAllowedColumns()
        {
            PopulateAllowedColumnsWithOutGroupBy();
        }

        private void PopulateAllowedColumnsWithOutGroupBy()
        {
            contextMenuAddColumn.Items.Clear();
            // The menu is filled only when the first selected control is exactly an
            // AggregateDetailControl; GetType equality excludes subclasses. In every other case
            // the menu stays empty.
            if (SelectedCymetoControls != null && SelectedCymetoControls.Count > 0 && SelectedCymetoControls[0].GetType() == typeof(AggregateDetailControl))
            {
                DBTableCollection relatedTables = ((AggregateDetailControl)SelectedCymetoControls[0]).GetRelatedTables();
                if (relatedTables.Count > 0)
                {
                    for (int i = 0; i < relatedTables.Count; i++)
                    {
                        // Table entries have no click handler and act only as submenus. A table
                        // with no analysable columns still appears, but with an empty submenu.
                        ToolStripMenuItem menuItem = new ToolStripMenuItem();
                        menuItem.Text = relatedTables[i].TableCaption;
                        menuItem.Tag = relatedTables[i];
                        contextMenuAddColumn.Items.Add(menuItem);
                        for (int j = 0; j < relatedTables[i].Columns.Count; j++)
                        {
                            if (relatedTables[i].Columns[j].UseInAnalysis)
                            {
                                ToolStripMenuItem itemItem = new ToolStripMenuItem();
                                itemItem.Text = relatedTables[i].Columns[j].ColumnCaption;
                                itemItem.Tag = relatedTables[i].Columns[j];
                                itemItem.Click += new EventHandler(ColumnMenuItemClickWithOutGroupBy);
                                menuItem.DropDownItems.Add(itemItem);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The model is updated before the row is added, so the new row's index matches the new
        /// GridColumn's index.
        /// </summary>
        private void ColumnMenuItemClickWithOutGroupBy(Object sender, EventArgs e)
        {
            ToolStripMenuItem itemClicked = (ToolStripMenuItem)sender;
            GridColumn gridColumn = new GridColumn(SelectedGrid);
            gridColumn.Column = (DBColumn)itemClicked.Tag;
            SelectedGrid.Columns.Add(gridColumn);
            AddGridRow(gridColumn);
            PopulateAllowedColumns();
            FireSelectedGridChanged();
        }

        private void columnGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for header cells, which have no model column to update.
            if (e.RowIndex > -1)
            {
                ChangeValue(e.RowIndex, e.ColumnIndex);
            }
        }

        private void ChangeValue(int rowIndex, int columnIndex)
        {
            switch (columnGrid.Columns[columnIndex].Name)
            {
                case "Sort":
                    // A sort change calls InvalidateFromColumns(0), a function change calls it
                    // with the edited row's index, and a caption change does not call it.
                    SelectedGrid.Columns[rowIndex].SortOrder = (SortEnum)columnGrid.Rows[rowIndex].Cells["Sort"].Value;
                    SelectedGrid.InvalidateFromColumns(0);
                    FireSelectedGridChanged();
                    break;
                case "GroupBy":
                    SelectedGrid.Columns[rowIndex].AggregateFunction = (AggregationTypeEnum)columnGrid.Rows[rowIndex].Cells["GroupBy"].Value;
                    SelectedGrid.InvalidateFromColumns(rowIndex);
                    FireSelectedGridChanged();
                    break;
                case "Caption":
                    SelectedGrid.Columns[rowIndex].AggregateCaption = columnGrid.Rows[rowIndex].Cells["Caption"].Value.ToString();
                    FireSelectedGridChanged();
                    break;
                default:
                    break;
            }
        }

        private void bGroupBy_Click(object sender, EventArgs e)
        {
            // Toggling GroupBy also shows or hides the Function and Title columns through
            // SetColumnGridColumns.
            SelectedGrid.GroupBy = !SelectedGrid.GroupBy;
            SelectedGrid.InvalidateFromColumns(0);
            SetGroupByBackColor();
            SetColumnGridColumns();
            FireSelectedGridChanged();
        }

        private void SetGroupByBackColor()
        {
            if (SelectedGrid.GroupBy)
            {
                bGroupBy.BackColor = _pressedButtonBackColor;
            }
            else
            {
                bGroupBy.BackColor = _unPressedButtonBackColor;
            }
        }

        private void SetSelectDistinctBackColor()
        {
            if (SelectedGrid.SelectDistinct)
            {
                bSelectDistinct.BackColor = _pressedButtonBackColor;
            }
            else
            {
                bSelectDistinct.BackColor = _unPressedButtonBackColor;
            }
        }

        /// <summary>
        /// Both branches rebuild the add-column menu, so a GroupBy toggle always refreshes the
        /// menu.
        /// </summary>
        private void SetColumnGridColumns()
        {
            if (SelectedGrid.GroupBy)
            {
                columnGrid.Columns["GroupBy"].Visible = true;
                columnGrid.Columns["Caption"].Visible = true;
                PopulateAllowedColumns();
            }
            else
            {
                columnGrid.Columns["GroupBy"].Visible = false;
                columnGrid.Columns["Caption"].Visible = false;
                PopulateAllowedColumns();
            }
        }

        private void AddColumnMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem itemClicked = (ToolStripMenuItem)sender;
            GridColumn gridColumn = new GridColumn(SelectedGrid);
            gridColumn.Column = (DBColumn)itemClicked.OwnerItem.Tag;
            SelectedGrid.Columns.Add(gridColumn);
            PopulateAllowedColumns();
        }

        private void bUpdateResults_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from a QueryUpdateRequested handler ends up here. The cursor is
                // reset on both paths, and the error message is shown to the user.
                Cursor.Current = Cursors.WaitCursor;
                if (QueryUpdateRequested != null) QueryUpdateRequested(this, null);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error!");
            }
        }

        private void columnGrid_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Model columns are removed only for user deletions. Clears during refill and during
            // Dispose are skipped through the flag. MultiSelect is off, and the handler uses only
            // e.RowIndex, so each event removes one model column.
            if (!_populatingControls)
            {
                SelectedGrid.Columns.RemoveAt(e.RowIndex);
                SelectedGrid.InvalidateFromColumns(e.RowIndex);
                FireSelectedGridChanged();
            }
        }

        private void FireSelectedGridChanged()
        {
            // Events raised during a refill are dropped, so listeners see only user edits.
            if (SelectedGridChanged != null && !_populatingControls) SelectedGridChanged(this, null);
        }

        private void displayRowsClick(object sender, EventArgs e)
        {
            ToolStripMenuItem itemSelected = (ToolStripMenuItem)sender;
            // The limit is chosen by the menu item's Name. An unknown name leaves DisplayMaxRows
            // unchanged, but the steps after the switch still run.
            switch (itemSelected.Name)
            {
                case "display10":
                    SelectedGrid.DisplayMaxRows = 10;
                    break;
                case "display100":
                    SelectedGrid.DisplayMaxRows = 100;
                    break;
                case "display1000":
                    SelectedGrid.DisplayMaxRows = 1000;
                    break;
                case "displayAll":
                    SelectedGrid.DisplayMaxRows = -1;
                    break;
                default:
                    break;
            }
            SelectedGrid.InvalidateFromColumns(0);
            PopulateDisplayMaxRows();
            FireSelectedGridChanged();
        }

        /// <summary>
        /// This handler is wired to MouseLeave, so the typed value is applied each time the pointer
        /// leaves the box, even when it has not changed. For example, "250" sets DisplayMaxRows to
        /// 250 and the button reads "Show max. 250 rows.".
        /// </summary>
        private void displayUserDefinedEntered(object sender, EventArgs e)
        {
            ToolStripTextBox textBoxChanged = (ToolStripTextBox)sender;
            try
            {
                int max = Convert.ToInt32(textBoxChanged.Text);
                SelectedGrid.DisplayMaxRows = max;
                SelectedGrid.InvalidateFromColumns(0);
                PopulateDisplayMaxRows();
                FireSelectedGridChanged();
            }
            catch (Exception) { textBoxChanged.Text = ""; };
        }

        private void bAddColumn_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu opens at the button's lower-left corner, on mouse down rather than on
            // click.
            contextMenuAddColumn.Show(bAddColumn, 0, bAddColumn.Height);
        }

        private void bDisplayColumns_MouseDown(object sender, MouseEventArgs e)
        {
            contextMenuShowMax.Show(bDisplayRows, 0, bDisplayRows.Height);
        }

        private void bSelectDistinct_Click(object sender, EventArgs e)
        {
            SelectedGrid.SelectDistinct = !SelectedGrid.SelectDistinct;
            SelectedGrid.InvalidateFromColumns(0);
            SetSelectDistinctBackColor();
            FireSelectedGridChanged();
        }

        private void tbTitle_TextChanged(object sender, EventArgs e)
        {
            if (!_populatingControls)
            {
                // The comparison stops a change event when the text already equals the model
                // title.
                if (tbTitle.Text != SelectedGrid.Title)
                {
                    SelectedGrid.Title = tbTitle.Text;
                    FireSelectedGridChanged();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container also owns both context menus, which were created with it in
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Mono's DataGridView removes its rows when it is disposed: that is no user's edit.
            _populatingControls = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the columns in the AddRange call fixes the cell indexes used by AddGridRow.
        /// The handlers wired here include MouseLeave, not a key or validation event, for the
        /// custom row-limit box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.columnGrid = new System.Windows.Forms.DataGridView();
            this.DBColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sort = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.GroupBy = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Caption = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bUpdateResults = new System.Windows.Forms.Button();
            this.bAddColumn = new System.Windows.Forms.Button();
            this.bGroupBy = new System.Windows.Forms.Button();
            this.bSelectDistinct = new System.Windows.Forms.Button();
            this.bDisplayRows = new System.Windows.Forms.Button();
            this.contextMenuAddColumn = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextMenuShowMax = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.display10 = new System.Windows.Forms.ToolStripMenuItem();
            this.display100 = new System.Windows.Forms.ToolStripMenuItem();
            this.display1000 = new System.Windows.Forms.ToolStripMenuItem();
            this.displayAll = new System.Windows.Forms.ToolStripMenuItem();
            this.displayUserDefined = new System.Windows.Forms.ToolStripTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.columnGrid)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.contextMenuShowMax.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnGrid
            // 
            this.columnGrid.AllowUserToAddRows = false;
            this.columnGrid.AllowUserToOrderColumns = true;
            this.columnGrid.BackgroundColor = System.Drawing.Color.White;
            this.columnGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.columnGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DBColumn,
            this.Sort,
            this.GroupBy,
            this.Caption});
            this.columnGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.columnGrid.Location = new System.Drawing.Point(0, 72);
            this.columnGrid.MultiSelect = false;
            this.columnGrid.Name = "columnGrid";
            this.columnGrid.Size = new System.Drawing.Size(364, 280);
            this.columnGrid.TabIndex = 1;
            this.columnGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.columnGrid_CellValueChanged);
            this.columnGrid.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.columnGrid_RowsRemoved);
            // 
            // DBColumn
            // 
            this.DBColumn.HeaderText = "Column";
            this.DBColumn.Name = "DBColumn";
            this.DBColumn.ReadOnly = true;
            this.DBColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Sort
            // 
            this.Sort.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.Sort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Sort.HeaderText = "Sort";
            this.Sort.Name = "Sort";
            this.Sort.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Sort.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // GroupBy
            // 
            this.GroupBy.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.GroupBy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.GroupBy.HeaderText = "Function";
            this.GroupBy.MaxDropDownItems = 15;
            this.GroupBy.Name = "GroupBy";
            // 
            // Caption
            // 
            this.Caption.HeaderText = "Title";
            this.Caption.Name = "Caption";
            this.Caption.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.bUpdateResults);
            this.flowLayoutPanel1.Controls.Add(this.bAddColumn);
            this.flowLayoutPanel1.Controls.Add(this.bGroupBy);
            this.flowLayoutPanel1.Controls.Add(this.bSelectDistinct);
            this.flowLayoutPanel1.Controls.Add(this.bDisplayRows);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(364, 23);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // bUpdateResults
            // 
            this.bUpdateResults.FlatAppearance.BorderSize = 0;
            this.bUpdateResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bUpdateResults.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.gear_2;
            this.bUpdateResults.Location = new System.Drawing.Point(0, 0);
            this.bUpdateResults.Margin = new System.Windows.Forms.Padding(0);
            this.bUpdateResults.Name = "bUpdateResults";
            this.bUpdateResults.Size = new System.Drawing.Size(23, 23);
            this.bUpdateResults.TabIndex = 0;
            this.bUpdateResults.UseVisualStyleBackColor = true;
            this.bUpdateResults.Click += new System.EventHandler(this.bUpdateResults_Click);
            // 
            // bAddColumn
            // 
            this.bAddColumn.FlatAppearance.BorderSize = 0;
            this.bAddColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bAddColumn.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.AddTable;
            this.bAddColumn.Location = new System.Drawing.Point(23, 0);
            this.bAddColumn.Margin = new System.Windows.Forms.Padding(0);
            this.bAddColumn.Name = "bAddColumn";
            this.bAddColumn.Size = new System.Drawing.Size(23, 23);
            this.bAddColumn.TabIndex = 1;
            this.bAddColumn.UseVisualStyleBackColor = true;
            this.bAddColumn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bAddColumn_MouseDown);
            // 
            // bGroupBy
            // 
            this.bGroupBy.FlatAppearance.BorderSize = 0;
            this.bGroupBy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bGroupBy.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.GroupBy;
            this.bGroupBy.Location = new System.Drawing.Point(46, 0);
            this.bGroupBy.Margin = new System.Windows.Forms.Padding(0);
            this.bGroupBy.Name = "bGroupBy";
            this.bGroupBy.Size = new System.Drawing.Size(23, 23);
            this.bGroupBy.TabIndex = 2;
            this.bGroupBy.UseVisualStyleBackColor = true;
            this.bGroupBy.Click += new System.EventHandler(this.bGroupBy_Click);
            // 
            // bSelectDistinct
            // 
            this.bSelectDistinct.FlatAppearance.BorderSize = 0;
            this.bSelectDistinct.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bSelectDistinct.Location = new System.Drawing.Point(69, 0);
            this.bSelectDistinct.Margin = new System.Windows.Forms.Padding(0);
            this.bSelectDistinct.Name = "bSelectDistinct";
            this.bSelectDistinct.Size = new System.Drawing.Size(52, 23);
            this.bSelectDistinct.TabIndex = 4;
            this.bSelectDistinct.Text = "Distinct";
            this.bSelectDistinct.UseVisualStyleBackColor = true;
            this.bSelectDistinct.Click += new System.EventHandler(this.bSelectDistinct_Click);
            // 
            // bDisplayRows
            // 
            this.bDisplayRows.AutoSize = true;
            this.bDisplayRows.FlatAppearance.BorderSize = 0;
            this.bDisplayRows.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bDisplayRows.Location = new System.Drawing.Point(121, 0);
            this.bDisplayRows.Margin = new System.Windows.Forms.Padding(0);
            this.bDisplayRows.Name = "bDisplayRows";
            this.bDisplayRows.Size = new System.Drawing.Size(82, 23);
            this.bDisplayRows.TabIndex = 3;
            this.bDisplayRows.Text = "Show x Rows";
            this.bDisplayRows.UseVisualStyleBackColor = true;
            this.bDisplayRows.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bDisplayColumns_MouseDown);
            // 
            // contextMenuAddColumn
            // 
            this.contextMenuAddColumn.Name = "contextMenuAddColumn";
            this.contextMenuAddColumn.Size = new System.Drawing.Size(61, 4);
            // 
            // contextMenuShowMax
            // 
            this.contextMenuShowMax.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.display10,
            this.display100,
            this.display1000,
            this.displayAll,
            this.displayUserDefined});
            this.contextMenuShowMax.Name = "contextMenuShowMax";
            this.contextMenuShowMax.Size = new System.Drawing.Size(166, 115);
            // 
            // display10
            // 
            this.display10.Name = "display10";
            this.display10.Size = new System.Drawing.Size(165, 22);
            this.display10.Text = "max. 10 Rows";
            this.display10.Click += new System.EventHandler(this.displayRowsClick);
            // 
            // display100
            // 
            this.display100.Name = "display100";
            this.display100.Size = new System.Drawing.Size(165, 22);
            this.display100.Text = "max. 100 Rows";
            this.display100.Click += new System.EventHandler(this.displayRowsClick);
            // 
            // display1000
            // 
            this.display1000.Name = "display1000";
            this.display1000.Size = new System.Drawing.Size(165, 22);
            this.display1000.Text = "max. 1000 Rows";
            this.display1000.Click += new System.EventHandler(this.displayRowsClick);
            // 
            // displayAll
            // 
            this.displayAll.Name = "displayAll";
            this.displayAll.Size = new System.Drawing.Size(165, 22);
            this.displayAll.Text = "All";
            this.displayAll.Click += new System.EventHandler(this.displayRowsClick);
            // 
            // displayUserDefined
            // 
            this.displayUserDefined.Name = "displayUserDefined";
            this.displayUserDefined.Size = new System.Drawing.Size(100, 21);
            this.displayUserDefined.MouseLeave += new System.EventHandler(this.displayUserDefinedEntered);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Title:";
            // 
            // tbTitle
            // 
            this.tbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTitle.Location = new System.Drawing.Point(39, 0);
            this.tbTitle.Multiline = true;
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbTitle.Size = new System.Drawing.Size(325, 49);
            this.tbTitle.TabIndex = 4;
            this.tbTitle.TextChanged += new System.EventHandler(this.tbTitle_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbTitle);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(364, 49);
            this.panel1.TabIndex = 6;
            // 
            // AggregateGridPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.columnGrid);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "AggregateGridPicker";
            this.Size = new System.Drawing.Size(364, 352);
            ((System.ComponentModel.ISupportInitialize)(this.columnGrid)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.contextMenuShowMax.ResumeLayout(false);
            this.contextMenuShowMax.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
