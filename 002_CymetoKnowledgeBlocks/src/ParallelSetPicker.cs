/*
 * Lets the user edit a parallel set, meaning its title, its main aggregate and its dimension rows,
 * and writes every edit straight back into the ParallelSet object. Assigning SelectedParallelSet
 * rebuilds the two pop-up menus from the tables related to the first selected control, then loads
 * the set into the text boxes and the grid. Menu clicks, grid edits and button toggles change the
 * set and raise SelectedParallelSetChanged. The _populatingControls flag silences that event, and
 * skips removal of dimensions, while the controls are being filled. The gear button asks the host
 * to rerun the query through QueryUpdateRequested.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class ParallelSetPicker : UserControl
    {
        /// <summary>
        /// Read when the menus are rebuilt, so it must be assigned before SelectedParallelSet or
        /// the menus stay empty.
        /// </summary>
        public CymetoControlCollection SelectedCymetoControls
        {
            get { return _selectedCymetoControls; }
            set { _selectedCymetoControls = value; }
        }

        public ParallelSet SelectedParallelSet
        {
            get { return _selectedParallelSet; }
            // The menus are built before the controls are filled, and PopulateParallelSet reads
            // Title, MainAggregate and ParallelDimensions, so the value must not be null and needs
            // a MainAggregate.
            set 
            { 
                _selectedParallelSet = value;
                PopulateAllowedDimensions();
                PopulateAllowedMainAggregates();
                PopulateParallelSet();
            }
        }

        public DBLibrary Library
        {
            get { return _library; }
            set { _library = value; }
        }

        public event EventHandler SelectedParallelSetChanged;

        public event EventHandler QueryUpdateRequested;

        public ParallelSetPicker()
        {
            InitializeComponent();
            
            // The Sort combo items are added before any row is created, so each row's cell can
            // show the SortEnum values.
            InitSortOrderColumn();

            // Typing the combo columns lets ChangeValue cast cell values straight back to SortEnum
            // and AggregationTypeEnum.
            this.dimensionsGrid.Columns["Sort"].ValueType = typeof(SortEnum);
            this.dimensionsGrid.Columns["GroupBy"].ValueType = typeof(AggregationTypeEnum);

            Bitmap bm = (Bitmap)bUpdateResults.Image;
            // Pixels of the colour 255,0,255 in the icon become transparent. The bitmap from the
            // resource is changed in place and assigned back.
            bm.MakeTransparent(Color.FromArgb(255, 0, 255));
            bUpdateResults.Image = bm;           

            bm = (Bitmap)bAddDimension.Image;
            bm.MakeTransparent(Color.FromArgb(255, 0, 255));
            bAddDimension.Image = bm;           
        }

        /// <summary>
        /// Three fixed choices shared by every row, unlike the GroupBy items, which are set per
        /// cell in AddGridRow.
        /// </summary>
        private void InitSortOrderColumn()
        {
            DataGridViewComboBoxColumn cols = (DataGridViewComboBoxColumn)dimensionsGrid.Columns["Sort"];
       
            cols.Items.Clear();                      
           
            cols.Items.Add(SortEnum.none);
            cols.Items.Add(SortEnum.Ascending);
            cols.Items.Add(SortEnum.Descending);
        }

        private void PopulateAllowedDimensions()
        {
            contextMenuAddDimension.Items.Clear();

            if (SelectedCymetoControls == null)
                return;
            if (SelectedCymetoControls.Count == 0)
                return;
            // The exact-type test passes only a ParallelSetControl itself, not a subclass, and
            // only the first selected control is consulted.
            if (SelectedCymetoControls[0].GetType() != typeof(ParallelSetControl))
                return;
            DBTableCollection tables = ((ParallelSetControl)SelectedCymetoControls[0]).GetRelatedTables();
            if (tables.Count == 0)
                return;

            System.Windows.Forms.ToolStripMenuItem TMI;          

            // Builds two levels: a table item with no click handler, then one child per column
            // flagged UseInAnalysis. For example, a table with three columns of which two are
            // flagged yields a table item with two clickable children.
            for (int i = 0; i < tables.Count; i++)
            {
                TMI = new ToolStripMenuItem();
                TMI.Text = tables[i].TableCaption;
                TMI.Tag = tables[i];
                contextMenuAddDimension.Items.Add(TMI);
                for (int j = 0; j < tables[i].Columns.Count; j++)
                {
                    if (tables[i].Columns[j].UseInAnalysis == true)
                    {
                        ToolStripMenuItem MI = new ToolStripMenuItem();
                        MI.Text = tables[i].Columns[j].ColumnCaption;
                        MI.Tag = tables[i].Columns[j];
                        MI.Click += new EventHandler(DimensionMenuItemClick);
                        TMI.DropDownItems.Add(MI);
                    }
                }
            }
        }

        private void PopulateAllowedMainAggregates()
        {
            contextMenuMainAggregate.Items.Clear();

            if (SelectedCymetoControls == null)
                return;
            if (SelectedCymetoControls.Count == 0)
                return;
            if (SelectedCymetoControls[0].GetType() != typeof(ParallelSetControl))
                return;
            DBTableCollection tables = ((ParallelSetControl)SelectedCymetoControls[0]).GetRelatedTables();
            if (tables.Count == 0)
                return;

            // Row counting depends on the table count. With a single table there is one clickable
            // "Number of rows" item (CountResultRows). With more tables that item becomes a parent
            // with one CountTableRows child per table. Either way the tag is the table's first
            // column, so each table needs at least one column.
            if (tables.Count == 1)
            {
                System.Windows.Forms.ToolStripMenuItem TMI2 = new ToolStripMenuItem();
                TMI2.Text = "Number of rows";
                TMI2.Tag = tables[0].Columns[0];
                TMI2.Click += new EventHandler(AddMainAggregateMenuRowCountClick);
                contextMenuMainAggregate.Items.Add(TMI2);
            }
            else
            {
                System.Windows.Forms.ToolStripMenuItem TMI2;
                TMI2 = new ToolStripMenuItem();
                TMI2.Text = "Number of rows";
                contextMenuMainAggregate.Items.Add(TMI2);
                for (int i = 0; i < tables.Count; i++)
                {
                    System.Windows.Forms.ToolStripMenuItem TMI3;
                    TMI3 = new ToolStripMenuItem();
                    TMI3.Text = tables[i].TableCaption;
                    TMI3.Tag = tables[i].Columns[0];
                    TMI3.Click += new EventHandler(AddMainAggregateMenuTableRowCountClick);
                    TMI2.DropDownItems.Add(TMI3);
                }                
            }

            System.Windows.Forms.ToolStripMenuItem TMI;
            AggregationTypeEnum[] allowedAggregations;

            // Builds three levels: table, then a column of a Decimal, Integer, Boolean or Date
            // type, then one clickable item per aggregation that column allows. A column whose
            // allowed list is empty still appears but offers nothing to click.
            for (int i = 0; i < tables.Count; i++)
            {
                TMI = new ToolStripMenuItem();                
                TMI.Text = tables[i].TableCaption;
                TMI.Tag = tables[i];                
                contextMenuMainAggregate.Items.Add(TMI);
                for (int j = 0; j < tables[i].Columns.Count; j++)
                {
                    if (tables[i].Columns[j].ColumnType == ValueTypeEnum.Decimal || 
                        tables[i].Columns[j].ColumnType == ValueTypeEnum.Integer ||
                        tables[i].Columns[j].ColumnType == ValueTypeEnum.Boolean || 
                        tables[i].Columns[j].ColumnType == ValueTypeEnum.Date || 
                        tables[i].Columns[j].ColumnType == ValueTypeEnum.Date)
                    {
                        ToolStripMenuItem MI = new ToolStripMenuItem();
                        MI.Text = tables[i].Columns[j].ColumnCaption;
                        MI.Tag = tables[i].Columns[j];
                        TMI.DropDownItems.Add(MI);

                        allowedAggregations = tables[i].Columns[j].AllowedParallelSetsMainAggregations;                                  
                        for (int k = 0; k < allowedAggregations.Length; k++)
                        {
                            ToolStripMenuItem agSub = new ToolStripMenuItem();
                            agSub.Text = allowedAggregations[k].ToString();
                            agSub.Tag = allowedAggregations[k];                            
                            agSub.Click += new EventHandler(AddMainAggregateMenuItemClick);
                            MI.DropDownItems.Add(agSub);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The sender is a third-level item: its Tag holds the aggregation and its OwnerItem is the
        /// column item whose Tag holds the DBColumn.
        /// </summary>
        private void AddMainAggregateMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem TMI = (ToolStripMenuItem)sender;
            DBAggregateItem aggregate = new DBAggregateItem();
            aggregate.AggregateFunction = (AggregationTypeEnum)TMI.Tag;
            aggregate.Column = (DBColumn)TMI.OwnerItem.Tag;            
            SelectedParallelSet.MainAggregate = aggregate;
            PopulateAllowedDimensions();
            FireSelectedParallelSetChanged();
            // Setting tbMainCaption.Text here raises tbMainCaption_TextChanged when the caption
            // differs, which writes the caption back and raises the change event again.
            UpdateMainAggregateButtonText();
        }

        private void AddMainAggregateMenuRowCountClick(object sender, EventArgs e)
        {
            DBAggregateItem aggregate = new DBAggregateItem();
            aggregate.AggregateFunction = AggregationTypeEnum.CountResultRows;
            // The tag is the first column of the only table, set in PopulateAllowedMainAggregates.
            aggregate.Column = (DBColumn)((ToolStripMenuItem)sender).Tag;
            SelectedParallelSet.MainAggregate = aggregate;
            PopulateAllowedDimensions();
            FireSelectedParallelSetChanged();
            UpdateMainAggregateButtonText();
        }

        private void AddMainAggregateMenuTableRowCountClick(object sender, EventArgs e)
        {
            DBAggregateItem aggregate = new DBAggregateItem();
            aggregate.AggregateFunction = AggregationTypeEnum.CountTableRows;
            // The tag is the first column of the chosen table, which identifies that table for
            // CountTableRows.
            aggregate.Column = (DBColumn)((ToolStripMenuItem)sender).Tag;
            SelectedParallelSet.MainAggregate = aggregate;
            PopulateAllowedDimensions();
            FireSelectedParallelSetChanged();
            UpdateMainAggregateButtonText();
        }

        private void DimensionMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem TMI = (ToolStripMenuItem)sender;
            // The dimension is added to the list before its grid row is appended, so row index and
            // list index stay equal. ChangeValue and dimensionsGrid_RowsRemoved both rely on that
            // match.
            ParallelDimension parallelDimension = new ParallelDimension(SelectedParallelSet);
            parallelDimension.Column = (DBColumn)TMI.Tag;           
            SelectedParallelSet.ParallelDimensions.Add(parallelDimension);
            AddGridRow(parallelDimension);
            PopulateAllowedDimensions();
            // Both menus are rebuilt after the set changes, so they stay current with it.
            PopulateAllowedMainAggregates();
            FireSelectedParallelSetChanged();
        }

        private void AddGridRow(ParallelDimension parallelDimension)
        {
            System.Windows.Forms.DataGridViewRow dimensionRow = new System.Windows.Forms.DataGridViewRow();
            dimensionRow.CreateCells(dimensionsGrid);
            // The cell shows table caption and column caption joined by a dot, for example
            // "Orders.Date". The cell Tag keeps the DBColumn itself.
            dimensionRow.Cells[0].Value = parallelDimension.Column.Table.TableCaption + "." + parallelDimension.Column.ColumnCaption;
            dimensionRow.Cells[0].Tag = parallelDimension.Column;
            dimensionRow.Cells[1].Value = parallelDimension.SortOrder;

            DataGridViewComboBoxCell dcol = (DataGridViewComboBoxCell)dimensionRow.Cells[2];
            dcol.Items.Clear();
            // Only Date columns get GroupBy choices and a value. For other columns the cell keeps
            // an empty item list and no value.
            if (parallelDimension.Column.ColumnType == ValueTypeEnum.Date)
            {
                AggregationTypeEnum[] aggregations = parallelDimension.Column.AllowedParallelDimensionAggregations;
                for (int ii = 0; ii < aggregations.Length; ii++)
                {
                    dcol.Items.Add(aggregations[ii]);
                }
                dimensionRow.Cells[2].Value = parallelDimension.AggregateFunction;
            }

            this.dimensionsGrid.Rows.Add(dimensionRow);
        }
        
        private void PopulateParallelSet()
        {
            // While the flag is set, the TextChanged handlers still copy the values they were
            // given back into the set, but no change event fires. Rows.Clear also leaves
            // ParallelDimensions untouched, because dimensionsGrid_RowsRemoved returns early.
            _populatingControls = true;

            UpdateMainAggregateButtonText();
            tbTitle.Text = SelectedParallelSet.Title; 
            dimensionsGrid.Rows.Clear();
            for (int i = 0; i < SelectedParallelSet.ParallelDimensions.Count; i++)
            {
                AddGridRow(SelectedParallelSet.ParallelDimensions[i]);
            }

            // Buttons colors
            SetButtonBackColor();

            _populatingControls = false;
        }

        private void UpdateMainAggregateButtonText()
        {
            // The caption is copied before the function checks, so it is shown even when the
            // button falls back to "...".
            tbMainCaption.Text = SelectedParallelSet.MainAggregate.AggregateCaption; 
            if (SelectedParallelSet.MainAggregate.AggregateFunction == AggregationTypeEnum.CountResultRows)
            {
                bAddMainAggregate.Text = "Count rows";
                return;
            }
            if (SelectedParallelSet.MainAggregate.AggregateFunction == AggregationTypeEnum.CountTableRows)
            {
                // For example, CountTableRows on table "Orders" gives "Count (Orders)", and Sum on
                // Orders.Amount gives "Sum (Orders.Amount)" in the branch below.
                bAddMainAggregate.Text = "Count (" + SelectedParallelSet.MainAggregate.Column.Table.TableCaption + ")";
                return;
            }
            if (SelectedParallelSet.MainAggregate.AggregateFunction == AggregationTypeEnum.Count)
            {
                bAddMainAggregate.Text = "Count (" + SelectedParallelSet.MainAggregate.Column.Table.TableCaption + "." + SelectedParallelSet.MainAggregate.Column.ColumnCaption + ")";
                return;
            }
            if (SelectedParallelSet.MainAggregate.AggregateFunction == AggregationTypeEnum.Sum)
            {
                bAddMainAggregate.Text = "Sum (" + SelectedParallelSet.MainAggregate.Column.Table.TableCaption + "." + SelectedParallelSet.MainAggregate.Column.ColumnCaption + ")";
                return;
            }
            // Any function not matched above, or none, leaves the placeholder text.
            bAddMainAggregate.Text = "...";
        }

        private void SetButtonBackColor()
        {
            // Orange marks a toggle that is on and white one that is off, so the buttons act as
            // pressed/unpressed switches.
            if (_selectedParallelSet.ShowResults == true)
            {
                bShowResults.BackColor = _pressedButtonBackColor;
            }
            else
            {
                bShowResults.BackColor = _unPressedButtonBackColor;
            }
            if (_selectedParallelSet.ShowPercent == true)
            {
                bShowPercent.BackColor = _pressedButtonBackColor;
            }
            else
            {
                bShowPercent.BackColor = _unPressedButtonBackColor;
            }
        }

        private void bAddDimension_MouseDown(object sender, MouseEventArgs e)
        {
            // The menu opens on mouse-down, just under the button's lower edge.
            contextMenuAddDimension.Show(bAddDimension, 0, bAddDimension.Height);
        }

        private void dimensionsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the column header row, which has no dimension behind it.
            if (e.RowIndex <= -1)
                return;
            ChangeValue(e.RowIndex, e.ColumnIndex);
        }

        private void ChangeValue(int rowIndex, int columnIndex)
        {
            // Cells are matched by column Name, and the grid row index is used directly as the
            // index into ParallelDimensions.
            string columnName = dimensionsGrid.Columns[columnIndex].Name;
            switch (columnName)
            {
                case ("Sort"):
                    SelectedParallelSet.ParallelDimensions[rowIndex].SortOrder = (SortEnum)dimensionsGrid.Rows[rowIndex].Cells["Sort"].Value;
                    FireSelectedParallelSetChanged();
                    return;
                case ("Caption"):
                    SelectedParallelSet.ParallelDimensions[rowIndex].AggregateCaption = dimensionsGrid.Rows[rowIndex].Cells["Caption"].Value.ToString();
                    FireSelectedParallelSetChanged();
                    return;
                case ("GroupBy"):
                    SelectedParallelSet.ParallelDimensions[rowIndex].AggregateFunction = (AggregationTypeEnum)dimensionsGrid.Rows[rowIndex].Cells["GroupBy"].Value;
                    FireSelectedParallelSetChanged();
                    return;
            }
        }

        private void FireSelectedParallelSetChanged()
        {
          // Nothing is raised while controls are being filled or disposed. Listeners receive null
          // instead of EventArgs.
          if (SelectedParallelSetChanged != null && !_populatingControls)
              SelectedParallelSetChanged(this, null);
        }

        private void dimensionsGrid_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_populatingControls == true)
                return;
            // Only the dimension at e.RowIndex is removed from the set, relying on row order
            // matching list order.
            SelectedParallelSet.ParallelDimensions.RemoveAt(e.RowIndex);
            FireSelectedParallelSetChanged();
        }

        private void bUpdateResults_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is reset on both paths. An exception from a QueryUpdateRequested
                // handler is caught here and shown in a message box.
                Cursor.Current = Cursors.WaitCursor;
                if (QueryUpdateRequested != null)
                    QueryUpdateRequested(this, null);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception x)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(x.Message, "Error!!"); 
            } 
        }

        private void bShowResults_Click(object sender, EventArgs e)
        {
            // The flag is flipped, the button recoloured, and then the change is reported.
            _selectedParallelSet.ShowResults = !_selectedParallelSet.ShowResults;       
            SetButtonBackColor(); 
            FireSelectedParallelSetChanged(); 
        }

        private void bShowPercent_Click(object sender, EventArgs e)
        {
            _selectedParallelSet.ShowPercent = !_selectedParallelSet.ShowPercent;
            SetButtonBackColor();
            FireSelectedParallelSetChanged();           
        }

        private void button1_MouseDown(object sender, MouseEventArgs e)
        {
            // The main-aggregate menu opens just under its button.
            contextMenuMainAggregate.Show(bAddMainAggregate, 0, bAddMainAggregate.Height);
        }

        private void tbMainCaption_TextChanged(object sender, EventArgs e)
        {
            // This also runs when UpdateMainAggregateButtonText sets the text, copying the same
            // caption back.
            _selectedParallelSet.MainAggregate.AggregateCaption = tbMainCaption.Text;
            FireSelectedParallelSetChanged();
        }

        private void tbTitle_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke in the multiline title box is written to the set and reported.
            SelectedParallelSet.Title = tbTitle.Text;
            FireSelectedParallelSetChanged();
        }
    }
}
