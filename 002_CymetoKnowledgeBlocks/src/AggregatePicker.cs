/*
 * Lets the user edit an aggregate summary's text, in which each aggregate appears as a <<tag>>
 * placeholder, and insert new aggregates from a context menu. The SelectedAggregate setter fills
 * the text box and builds the menu from the first control in SelectedCymetoControls, so that
 * collection should be set before the aggregate. A menu click adds a DBAggregateSummaryItem,
 * pastes its tag at the caret and raises SelectedAggregateChanged. Typing copies the text back and
 * drops aggregates whose tags no longer appear. The gear button raises QueryUpdateRequested for
 * listeners to act on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class AggregatePicker : UserControl
    {
        /// <summary>
        /// The summary being edited; menu handlers and text edits change its Aggregates and Text
        /// directly.
        /// </summary>
        private DBAggregateSummary _selectedAggregate;
        private DBLibrary _library;
        /// <summary>
        /// True while the setter fills the text box, so tbText_TextChanged ignores that
        /// programmatic change instead of writing it back and pruning aggregates.
        /// </summary>
        private bool _populatingControls = false;
        /// <summary>
        /// Read only by PopulateAllowedColumns, which uses just the first element and only when its
        /// type is exactly AggregateSummaryControl (GetType equality, so subclasses don't match).
        /// </summary>
        private CymetoControlCollection _selectedCymetoControls;

        /// <summary>
        /// Raised with null EventArgs after user text edits and after each aggregate inserted from
        /// the menu.
        /// </summary>
        public event EventHandler SelectedAggregateChanged;
        /// <summary>
        /// Raised by the gear button; any exception thrown by its handlers is caught there and
        /// shown in a message box.
        /// </summary>
        public event EventHandler QueryUpdateRequested;

        public CymetoControlCollection SelectedCymetoControls
        {
            get { return _selectedCymetoControls; }
            set { _selectedCymetoControls = value; }
        }

        public DBAggregateSummary SelectedAggregate
        {
            // The menu is built before the text is filled, both with the guard set;
            // PopulateAllowedColumns also refreshes the count label.
            set
            {
                _populatingControls = true;
                _selectedAggregate = value;
                PopulateAllowedColumns();
                PopulateTextBox();
                _populatingControls = false;
            }
            get { return _selectedAggregate; }
        }

        public DBLibrary Library { get { return _library; } set { _library = value; } }

        public AggregatePicker()
        {
            InitializeComponent();

            // Make background of image buttons transparent
            Bitmap bmp = (Bitmap)bAddAggregate.Image;
            // Pixels of exactly this color become transparent, and the bitmap is assigned back so
            // the button shows the changed image.
            bmp.MakeTransparent(Color.FromArgb(255, 0, 255));
            bAddAggregate.Image = (Image)bmp;

            bmp = (Bitmap)bUpdateResult.Image;
            bmp.MakeTransparent(Color.FromArgb(255, 0, 255));
            bUpdateResult.Image = (Image)bmp;
        }

        /// <summary>
        /// With no aggregate selected the previous text stays in the box.
        /// </summary>
        private void PopulateTextBox()
        {
            if (_selectedAggregate != null)
            {
                tbText.Text = _selectedAggregate.TextWithTags;
            }
        }

        /// <summary>
        /// Rebuilds the add-aggregate menu from scratch and refreshes the count label. Only the
        /// label is updated when no AggregateSummaryControl is selected or it has no related
        /// tables.
        /// </summary>
        private void PopulateAllowedColumns()
        {
            addAggregate.Items.Clear();
            if (SelectedCymetoControls != null && SelectedCymetoControls.Count > 0 &&
                SelectedCymetoControls[0].GetType() == typeof(AggregateSummaryControl))
            {
                DBTableCollection tables = ((AggregateSummaryControl)SelectedCymetoControls[0]).GetRelatedTables();
                if (tables.Count > 0)
                {
                    DBTable currTable = ((AggregateSummaryControl)SelectedCymetoControls[0]).Get1Table();
                    int aggregatesCount = ((AggregateSummaryControl)SelectedCymetoControls[0]).Aggregate.Aggregates.Count;
                    // The condition reduces to: the control already has aggregates, or Get1Table
                    // returns a table. Example: two related tables, no aggregates and a null
                    // Get1Table fail it and go to the else branch, which offers a row count per
                    // table; otherwise one flat CountResultRows item is offered.
                    if ((tables.Count == 1 && currTable != null) ||
                        (aggregatesCount > 0 || (aggregatesCount == 0 && currTable != null)))
                    {
                        ToolStripMenuItem rowCountItem = new ToolStripMenuItem();
                        rowCountItem.Text = "Number of rows";
                        // The first column of the first table serves as the item's column, so the
                        // table needs at least one column.
                        rowCountItem.Tag = tables[0].Columns[0];
                        rowCountItem.Click += new EventHandler(AddAggregateMenuRowCountClick);
                        addAggregate.Items.Add(rowCountItem);
                    }
                    else
                    {
                        // This parent has no Click handler; only its per-table children add
                        // aggregates.
                        ToolStripMenuItem tablesCountItem = new ToolStripMenuItem();
                        tablesCountItem.Text = "Number of rows";
                        addAggregate.Items.Add(tablesCountItem);

                        for (int i = 0; i < tables.Count; i++)
                        {
                            ToolStripMenuItem tableCountItem = new ToolStripMenuItem();
                            tableCountItem.Text = tables[i].TableCaption;
                            // The handler turns this first column into a CountTableRows item.
                            tableCountItem.Tag = tables[i].Columns[0];
                            tableCountItem.Click += new EventHandler(AddAggregateMenuTableRowCountClick);
                            tablesCountItem.DropDownItems.Add(tableCountItem);
                        }
                    }

                    // One submenu per table, listing columns marked UseInAnalysis, each with one
                    // leaf per allowed aggregation.
                    for (int i = 0; i < tables.Count; i++)
                    {
                        ToolStripMenuItem tableMenuItem = new ToolStripMenuItem();
                        tableMenuItem.Text = tables[i].TableCaption;
                        tableMenuItem.Tag = tables[i];
                        addAggregate.Items.Add(tableMenuItem);

                        for (int j = 0; j < tables[i].Columns.Count; j++)
                        {
                            if (tables[i].Columns[j].UseInAnalysis == true)
                            {
                                ToolStripMenuItem columnMenuItem = new ToolStripMenuItem();
                                columnMenuItem.Text = tables[i].Columns[j].ColumnCaption;
                                columnMenuItem.Tag = tables[i].Columns[j];
                                tableMenuItem.DropDownItems.Add(columnMenuItem);

                                AggregationTypeEnum[] allowedAggs = tables[i].Columns[j].AllowedAggregations;
                                for (int k = 0; k < allowedAggs.Length; k++)
                                {
                                    ToolStripMenuItem colAggMenuItem = new ToolStripMenuItem();
                                    colAggMenuItem.Text = allowedAggs[k].ToString();
                                    // The leaf's Tag is the aggregation and its OwnerItem's Tag is
                                    // the column; AddAggregateMenuItemClick reads both, so this
                                    // nesting must be kept.
                                    colAggMenuItem.Tag = allowedAggs[k];
                                    colAggMenuItem.Click += new EventHandler(AddAggregateMenuItemClick);
                                    columnMenuItem.DropDownItems.Add(colAggMenuItem);
                                }
                            }
                        }
                    }
                }
            }

            // Shows --- with no selection, otherwise the number of aggregates.
            if (_selectedAggregate == null)
            {
                countAggs.Text = "---";
            }
            else
            {
                countAggs.Text = _selectedAggregate.Aggregates.Count.ToString();
            }

        }

        /// <summary>
        /// Adds the chosen column aggregation unless an equal item exists, then pastes its tag at
        /// the caret. A duplicate is not added again but its tag is still pasted. Needs a selected
        /// aggregate.
        /// </summary>
        private void AddAggregateMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem) sender;
            DBAggregateSummaryItem newItem = new DBAggregateSummaryItem();
            newItem.AggregateFunction = (AggregationTypeEnum)menuItem.Tag;
            newItem.Column = (DBColumn)menuItem.OwnerItem.Tag;
            if (!_selectedAggregate.Aggregates.ContainsSame(newItem))
            {
                _selectedAggregate.Aggregates.Add(newItem);
                // Rebuilds the menu so the count label includes the new item.
                PopulateAllowedColumns();
            }

            string paste = "<<" + newItem.AggregateTag + ">>";
            // Paste changes the text and so raises TextChanged, running tbText_TextChanged; the
            // item is already in Aggregates, so its tag survives that pruning.
            tbText.Paste(paste);
            // Copies the final text and notifies again after the paste.
            _selectedAggregate.Text = tbText.Text;
            if (this.SelectedAggregateChanged != null)
            {
                this.SelectedAggregateChanged.Invoke(this, null);
            }
        }

        /// <summary>
        /// Same flow as AddAggregateMenuItemClick, but the function is fixed to CountResultRows and
        /// the column comes from the clicked item's own Tag.
        /// </summary>
        private void AddAggregateMenuRowCountClick(object sender, EventArgs e)
        {
            DBAggregateSummaryItem newItem = new DBAggregateSummaryItem();
            newItem.AggregateFunction = AggregationTypeEnum.CountResultRows;
            newItem.Column = (DBColumn)((ToolStripMenuItem)sender).Tag;
            if (!_selectedAggregate.Aggregates.ContainsSame(newItem))
            {
                _selectedAggregate.Aggregates.Add(newItem);
                PopulateAllowedColumns();
            }

            string paste = "<<" + newItem.AggregateTag + ">>";
            tbText.Paste(paste);
            _selectedAggregate.Text = tbText.Text;
            if (this.SelectedAggregateChanged != null)
            {
                this.SelectedAggregateChanged.Invoke(this, null);
            }
        }

        /// <summary>
        /// Same flow with CountTableRows, for the per-table items under the row-count parent.
        /// </summary>
        private void AddAggregateMenuTableRowCountClick(object sender, EventArgs e)
        {
            DBAggregateSummaryItem newItem = new DBAggregateSummaryItem();
            newItem.AggregateFunction = AggregationTypeEnum.CountTableRows;
            newItem.Column = (DBColumn)((ToolStripMenuItem)sender).Tag;
            if (!_selectedAggregate.Aggregates.ContainsSame(newItem))
            {
                _selectedAggregate.Aggregates.Add(newItem);
                PopulateAllowedColumns();
            }

            string paste = "<<" + newItem.AggregateTag + ">>";
            tbText.Paste(paste);
            _selectedAggregate.Text = tbText.Text;
            if (this.SelectedAggregateChanged != null)
            {
                this.SelectedAggregateChanged.Invoke(this, null);
            }
        }

        /// <summary>
        /// Removes each aggregate whose &lt;&lt;tag&gt;&gt; is no longer in the text box. Example:
        /// text "Sum: &lt;&lt;A&gt;&gt;" with aggregates tagged A and B keeps A and removes B.
        /// </summary>
        private void DeleteNonExistingAggregates()
        {
            bool aggregateRemoved = false;
            // Walks backwards so RemoveAt doesn't shift items not yet checked.
            for (int i = _selectedAggregate.Aggregates.Count-1; i >= 0; i--)
            {
                string aggregateTag = "<<" + _selectedAggregate.Aggregates[i].AggregateTag + ">>";
                if (!tbText.Text.Contains(aggregateTag))
                {
                    _selectedAggregate.Aggregates.RemoveAt(i);
                    aggregateRemoved = true;
                }
            }

            // Menu and label are rebuilt only when something was removed.
            if (aggregateRemoved)
            {
                PopulateAllowedColumns();
            }
        }

        /// <summary>
        /// Skips programmatic fills and the no-selection case. Listeners are notified before
        /// pruning, so they may still see aggregates whose tags were just deleted.
        /// </summary>
        private void tbText_TextChanged(object sender, EventArgs e)
        {
            if (_populatingControls || _selectedAggregate == null)
            {
                return;
            }

            _selectedAggregate.Text = tbText.Text;

            if (this.SelectedAggregateChanged != null)
            {
                this.SelectedAggregateChanged.Invoke(this, null);
            }

            DeleteNonExistingAggregates();
        }

        private void bUpdateResults_Click(object sender, EventArgs e)
        {
            try
            {
                // Wait cursor while handlers run; it is reset on both the normal and the error
                // path.
                Cursor.Current = Cursors.WaitCursor;
                if (this.QueryUpdateRequested != null)
                {
                    this.QueryUpdateRequested.Invoke(this, null);
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception err)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(err.Message, "Error!");
            }
        }

        /// <summary>
        /// Opens on any mouse button press, just below the button's bottom edge.
        /// </summary>
        private void bAddAggregate_MouseDown(object sender, MouseEventArgs e)
        {
            addAggregate.Show(bAddAggregate, 0, bAddAggregate.Height);
        }
    }
}
