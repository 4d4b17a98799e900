/*
 * A borderless form that edits one relation between two tables of a library: its name, join type,
 * parent and child table, matched column pairs and active flag. Setting Library fills both table
 * lists, and setting Relation copies the relation into a working copy that every control edits,
 * leaving the original untouched. Library has to be set before Relation, because the table
 * selections are found by looking the tables up in the combo box items. Apply validates the form,
 * links the working copy into both tables' relation lists and hides the form, so the same instance
 * can be reused for the next relation.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class RelationEditor : Form
    {
        #region variables

        /// <summary>
        /// Working copy that all edits go to; SetEditedRelation replaces it each time Relation is
        /// set.
        /// </summary>
        private DBRelation _editedRelation = new DBRelation();

        /// <summary>
        /// Relation handed in by the caller; null means a new relation is being created.
        /// </summary>
        private DBRelation _relation;
        /// <summary>
        /// True while SetEditedRelation fills the controls, so the table SelectedIndexChanged
        /// handlers ignore those programmatic changes instead of clearing the column pairs.
        /// </summary>
        private bool _populating;
        private DBLibrary _library;
        /// <summary>
        /// True between MouseDown and MouseUp on the move button; the offset is the press point
        /// relative to that button.
        /// </summary>
        private bool _movingForm;
        private Point _mouseLocationOffset;
        private Color _borderColor = Color.Orange;
        private Color _selectedButtonBackColor = Color.Orange;
        /// <summary>
        /// Chosen in SetEditedRelation; Apply uses it to decide between adding the copy and
        /// replacing the original.
        /// </summary>
        private bool _newRelation;
        #endregion

        #region properties
        /// <summary>
        /// Setting this re-syncs every control from a fresh copy. The getter returns the original
        /// until Apply on an existing relation points it at the edited copy.
        /// </summary>
        public DBRelation Relation
        {
            get { return _relation; }
            set
            {
                _relation = value;
                SetEditedRelation();
            }
        }

        /// <summary>
        /// Setting this refills both table combo boxes, which also drops their selections.
        /// </summary>
        public DBLibrary Library
        {
            get { return _library; }
            set { _library = value; PopulateForm(); }
        }

        #endregion

        #region methods

        public RelationEditor()
        {
            InitializeComponent();
            // New working copies are marked as knowledge-blocks relations, which keeps the name,
            // table and column controls enabled.
            _editedRelation.IsKnowledgeBlocksRelation = true;

            ((Bitmap)addCols.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
            ((Bitmap)delCols.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
            ((Bitmap)_0_Close.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
            ((Bitmap)_0_Move.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
        }

        /// <summary>
        /// Both lists get every library table, unfiltered; narrowing to one provider happens later
        /// in the selection handlers.
        /// </summary>
        private void PopulateForm()
        {
            parentTable.Items.Clear();
            childTable.Items.Clear();

            for (int i = 0; i < _library.Tables.Count; i++)
            {
                parentTable.Items.Add(_library.Tables[i]);
                childTable.Items.Add(_library.Tables[i]);
            }
        }

        /// <summary>
        /// Returns every library table except the given one whose Provider matches it, or null for
        /// a null table. For example, with A and B on provider p1 and C on p2, passing A returns
        /// [B].
        /// </summary>
        private DBTableCollection getCanBeRelationTables(DBTable table)
        {
            if (table == null) return null;

            // get a tables list from the same provider as the selected one
            DBTableCollection ret = new DBTableCollection();

            for (int i = 0; i < _library.Tables.Count; i++)
            {
                if (_library.Tables[i] != table
                    && _library.Tables[i].Provider == table.Provider)
                    ret.Add(_library.Tables[i]);
            }

            return ret;
        }

        /// <summary>
        /// Loads the controls from Relation into the working copy, either as an empty relation or
        /// as a copy of the existing one.
        /// </summary>
        private void SetEditedRelation()
        {
            //sync gui
            _populating = true;

            if (_relation == null)
            {
                _newRelation = true;
                _editedRelation = new DBRelation();
                _editedRelation.IsKnowledgeBlocksRelation = true;
                relName.Text = "";
                SetJoinTypeBackColor();
                parentTable.SelectedIndex = -1;
                childTable.SelectedIndex = -1;
                cols.Items.Clear();
                cbRelActive.Checked = true;
            }
            else
            {
                _newRelation = false;
                _editedRelation = _relation.Copy();
                relName.Text = _editedRelation.RelationName;

                SetJoinTypeBackColor();

                // IndexOf yields -1 when the table is not in the list, which leaves the combo box
                // with no selection.
                parentTable.SelectedIndex = parentTable.Items.IndexOf(_editedRelation.ParentTable);
                childTable.SelectedIndex = childTable.Items.IndexOf(_editedRelation.ChildTable);

                cols.Items.Clear();

                // Display rows are built by index, so ParentColumns and ChildColumns have to stay
                // the same length and aligned: row i reads "parent i = child i".
                for (int i = 0; i < _editedRelation.ParentColumns.Count; i++)
                {
                    cols.Items.Add(_editedRelation.ParentColumns[i].ColumnCaption + " = "
                        + _editedRelation.ChildColumns[i].ColumnCaption);
                }

                if (_editedRelation.IsActive) cbRelActive.Checked = true;
                else cbRelActive.Checked = false;
            }

            // For relations not marked as knowledge-blocks relations, the name, tables and columns
            // are read-only here, while the join-type buttons and the active checkbox stay usable.
            if (_editedRelation.IsKnowledgeBlocksRelation)
            {
                relName.Enabled = true;
                parentTable.Enabled = true;
                childTable.Enabled = true;
                addCols.Enabled = true;

                delCols.Enabled = true;
            }
            else
            {
                relName.Enabled = false;
                parentTable.Enabled = false;
                childTable.Enabled = false;
                addCols.Enabled = false;
                delCols.Enabled = false;
            }



            _populating = false;
        }

        /// <summary>
        /// Highlights the button that matches the working copy's join type; any other value leaves
        /// all three white.
        /// </summary>
        private void SetJoinTypeBackColor()
        {
            switch (_editedRelation.TableRelationType)
            {
                case TableRelationTypeEnum.Left:
                    bLeft.BackColor = _selectedButtonBackColor;
                    bEqual.BackColor = Color.White;
                    bRight.BackColor = Color.White;
                    break;
                case TableRelationTypeEnum.Right:
                    bLeft.BackColor = Color.White;
                    bEqual.BackColor = Color.White;
                    bRight.BackColor = _selectedButtonBackColor;
                    break;
                case TableRelationTypeEnum.Equal:
                    bLeft.BackColor = Color.White;
                    bEqual.BackColor = _selectedButtonBackColor;
                    bRight.BackColor = Color.White;
                    break;
                default:
                    bLeft.BackColor = Color.White;
                    bEqual.BackColor = Color.White;
                    bRight.BackColor = Color.White;
                    break;
            }
        }


        #endregion

        #region events

        /// <summary>
        /// Only works once both tables are chosen. Rebuilds the menu with one item per parent
        /// column, with the column in Tag and an icon by column type, and shows it just below the
        /// mouse.
        /// </summary>
        private void addCols_Click(object sender, EventArgs e)
        {
            if (parentTable.SelectedItem != null
                && childTable.SelectedItem != null)
            {
                addColsMenu.Items.Clear();
                DBTable table = (DBTable)parentTable.SelectedItem;

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    ToolStripMenuItem tsmi =
                        new ToolStripMenuItem(table.Columns[i].ColumnCaption);

                    Image img;
                    switch (table.Columns[i].ColumnType)
                    {
                        case ValueTypeEnum.Text:
                            img = Properties.Resources.Text;
                            break;
                        case ValueTypeEnum.Date:
                            img = Properties.Resources.Date;
                            break;
                        case ValueTypeEnum.Integer:
                            img = Properties.Resources.Integer;
                            break;
                        case ValueTypeEnum.Decimal:
                            img = Properties.Resources.Decimal;
                            break;
                        case ValueTypeEnum.Boolean:
                            img = Properties.Resources.Boolean;
                            break;
                        case ValueTypeEnum.CannotDisplay:
                            img = Properties.Resources.CannotDisplay;
                            break;
                        // Unlisted column types get the same icon as CannotDisplay.
                        default:
                            img = Properties.Resources.CannotDisplay;
                            break;
                    }
                    Bitmap temp = (Bitmap)img;
                    // White is made transparent on the resource bitmap before it is used as the
                    // icon.
                    temp.MakeTransparent(Color.White);
                    tsmi.Image = img;

                    tsmi.Tag = table.Columns[i];

                    addColsMenu.Items.Add(tsmi);
                }

                addColsMenu.Show(MousePosition.X, MousePosition.Y + addCols.Height);
            }
        }

        /// <summary>
        /// Clicking a parent-column item fills its submenu with the child table's columns. It has
        /// no OwnerItem, and the submenu is only filled while it is still empty, so a second click
        /// reuses the submenu that was already built.
        /// </summary>
        private void addColsMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

            ToolStripMenuItem tsmi = (ToolStripMenuItem)e.ClickedItem;
            if (tsmi.OwnerItem == null && tsmi.DropDownItems.Count == 0)
            {
                //top level item without children. we must load combinations
                DBTable table = (DBTable)childTable.SelectedItem;

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    ToolStripMenuItem submenu =
                        new ToolStripMenuItem(table.Columns[i].ColumnCaption);

                    Image img;
                    switch (table.Columns[i].ColumnType)
                    {
                        case ValueTypeEnum.Text:
                            img = Properties.Resources.Text;
                            break;
                        case ValueTypeEnum.Date:
                            img = Properties.Resources.Date;
                            break;
                        case ValueTypeEnum.Integer:
                            img = Properties.Resources.Integer;
                            break;
                        case ValueTypeEnum.Decimal:
                            img = Properties.Resources.Decimal;
                            break;
                        case ValueTypeEnum.Boolean:
                            img = Properties.Resources.Boolean;
                            break;
                        case ValueTypeEnum.CannotDisplay:
                            img = Properties.Resources.CannotDisplay;
                            break;
                        default:
                            img = Properties.Resources.CannotDisplay;
                            break;
                    }
                    Bitmap temp = (Bitmap)img;
                    temp.MakeTransparent(Color.White);
                    submenu.Image = img;


                    submenu.Tag = table.Columns[i];
                    // Each child-column entry is wired to ColumnCombinationSelected, which reads
                    // the parent column back from this entry's owner item.
                    submenu.Click += new EventHandler(ColumnCombinationSelected);

                    tsmi.DropDownItems.Add(submenu);
                }

                tsmi.ShowDropDown();
            }
        }

        /// <summary>
        /// Pairs the clicked child column with the parent column stored on the owning menu item,
        /// then appends both at the same index so the lists stay aligned with the display rows.
        /// </summary>
        private void ColumnCombinationSelected(object sender, EventArgs e)
        {
            ToolStripMenuItem subtsmi = (ToolStripMenuItem)sender;
            DBColumn parentColumn = (DBColumn)subtsmi.OwnerItem.Tag;
            DBColumn childColumn = (DBColumn)subtsmi.Tag;

            cols.Items.Add(parentColumn.ColumnCaption + " = " + childColumn.ColumnCaption);

            _editedRelation.ParentColumns.Add(parentColumn);
            _editedRelation.ChildColumns.Add(childColumn);
        }

        /// <summary>
        /// When the user picks a different parent table, the child list is narrowed to tables from
        /// the same provider unless the current child already qualifies. Any existing column pairs
        /// are dropped because they refer to the old tables. For example, picking A(p1) while the
        /// child is C(p2) replaces the child list with [B] and clears the child selection.
        /// </summary>
        private void parentTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // childtable synchronize
            if (!_populating)
            {
                DBTable table = (DBTable)parentTable.SelectedItem;

                if (table != _editedRelation.ParentTable)
                {
                    if (table != null)
                    {
                        // get a tables list from the same provider as the selected one
                        DBTableCollection tables = getCanBeRelationTables(table);

                        if (childTable.SelectedItem == null
                            || !tables.Contains((DBTable)childTable.SelectedItem))
                        {

                            // Clearing the selection raises the child handler with a null table,
                            // which clears the column pairs as well.
                            childTable.SelectedIndex = -1;
                            childTable.Items.Clear();

                            for (int i = 0; i < tables.Count; i++)
                            {
                                childTable.Items.Add(tables[i]);
                            }
                        }
                    }

                    _editedRelation.ParentColumns.Clear();
                    _editedRelation.ChildColumns.Clear();
                    cols.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Mirror of the parent handler: a new child table narrows the parent list to tables from
        /// the same provider and clears the column pairs.
        /// </summary>
        private void childTable_SelectedIndexChanged(object sender, EventArgs e)
        {
            // parenttable synchronize
            if (!_populating)
            {
                DBTable table = (DBTable)childTable.SelectedItem;

                if (table != _editedRelation.ChildTable)
                {
                    if (table != null)
                    {
                        // get a tables list from the same provider as the selected one
                        DBTableCollection tables = getCanBeRelationTables(table);

                        if (parentTable.SelectedItem == null
                            || !tables.Contains((DBTable)parentTable.SelectedItem))
                        {

                            parentTable.SelectedIndex = -1;
                            parentTable.Items.Clear();

                            for (int i = 0; i < tables.Count; i++)
                            {
                                parentTable.Items.Add(tables[i]);
                            }
                        }
                    }

                    _editedRelation.ParentColumns.Clear();
                    _editedRelation.ChildColumns.Clear();
                    cols.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Gathers every missing item into one message so the user sees all problems at once.
        /// Nothing is changed until all four checks pass.
        /// </summary>
        private void apply_Click(object sender, EventArgs e)
        {
            bool ok = true;
            string msg = "";

            // Only emptiness is checked, so a name made of spaces is accepted.
            if (relName.Text.Length == 0)
            {
                msg += "Relation name missing\n";
                ok = false;
            }
            if (parentTable.SelectedIndex == -1)
            {
                msg += "Parent table missing\n";
                ok = false;
            }
            if (childTable.SelectedIndex == -1)
            {
                msg += "Child table missing\n";
                ok = false;
            }

            if (cols.Items.Count == 0)
            {
                msg += "Relation columns missing\n";
                ok = false;
            }

            if (ok)
            {
                // A new relation is registered as a child relation of its parent table and as a
                // parent relation of its child table.
                if (_newRelation)
                {
                    _editedRelation.RelationName = relName.Text;
                    _editedRelation.ParentTable.ChildRelations.Add(_editedRelation);
                    _editedRelation.ChildTable.ParentRelations.Add(_editedRelation);                    
                }
                else
                {
                    //remove relations
                    int parIdx = _relation.ParentTable.ChildRelations.IndexOf(_relation);
                    int chIdx = _relation.ChildTable.ParentRelations.IndexOf(_relation);

                    if (parIdx > -1) _relation.ParentTable.ChildRelations.RemoveAt(parIdx);
                    if (chIdx > -1) _relation.ChildTable.ParentRelations.RemoveAt(chIdx);


                    _editedRelation.RelationName = relName.Text;
                    _relation = _editedRelation;
                    _relation.ParentTable.ChildRelations.Add(_relation);
                    _relation.ChildTable.ParentRelations.Add(_relation);
                }
                // The form is hidden rather than closed, so it can be reused with a new Relation.
                Hide();
            }
            else
            {
                MessageBox.Show(msg, "Relation definition incomplete!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hiding discards nothing explicitly; the working copy is simply replaced the next time
        /// Relation is set.
        /// </summary>
        private void _0_Close_Click(object sender, EventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// Remembers where inside the move button the press happened so the form keeps that grab
        /// point under the cursor.
        /// </summary>
        private void _0_Move_MouseDown(object sender, MouseEventArgs e)
        {
            _movingForm = true;
            _mouseLocationOffset = e.Location;
        }

        /// <summary>
        /// While dragging, the form origin becomes the cursor's screen point minus the grab offset.
        /// For example, if the press was at (5,5) and the button now reports (8,6), the form moves
        /// by (3,1). When not dragging, the button just follows the mouse along the top edge.
        /// </summary>
        private void _0_Move_MouseMove(object sender, MouseEventArgs e)
        {
            if (_movingForm)
            {
                Point temp = PointToScreen(e.Location);
                temp = new Point(temp.X - _mouseLocationOffset.X, temp.Y - _mouseLocationOffset.Y);
                Location = temp;
            }
            else
            {
                Set_0_Move_Location();
            }
        }

        /// <summary>
        /// Ends the drag started in MouseDown.
        /// </summary>
        private void _0_Move_MouseUp(object sender, MouseEventArgs e)
        {
            _movingForm = false;
        }

        /// <summary>
        /// Centres the move button on the mouse horizontally, clamped between the close button's
        /// right edge and the form's right edge. With Width 376, a button width of 11 and
        /// Close.Right 12, a mouse x of 5 gives max(0,12)=12, and a mouse x of 380 gives
        /// min(375,365)=365.
        /// </summary>
        private void Set_0_Move_Location()
        {
            Point temp = this.PointToClient(MousePosition);
            _0_Move.Location = new Point(
                Math.Min(
                    Math.Max(
                        temp.X - _0_Move.Width / 2,
                        _0_Close.Right)
                    , Width - _0_Move.Width)
                , _0_Move.Top);
        }

        private void RelationEditor_MouseMove(object sender, MouseEventArgs e)
        {
            // Only the top strip, as tall as the move button, makes the button track the mouse.
            if (e.Y >= 0 && e.Y <= _0_Move.Height) Set_0_Move_Location();
        }

        /// <summary>
        /// Draws a one-pixel border around the borderless form. The rectangle is Width-1 by
        /// Height-1 because DrawRectangle covers one pixel more than the given size.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Pen borderPen = new Pen(_borderColor);
            e.Graphics.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
            borderPen.Dispose();
        }

        /// <summary>
        /// Each join button writes its type to the working copy and refreshes the highlight.
        /// </summary>
        private void bLeft_Click(object sender, EventArgs e)
        {
            _editedRelation.TableRelationType = TableRelationTypeEnum.Left;
            SetJoinTypeBackColor();
        }

        private void bEqual_Click(object sender, EventArgs e)
        {
            _editedRelation.TableRelationType = TableRelationTypeEnum.Equal;
            SetJoinTypeBackColor();
        }

        private void bRight_Click(object sender, EventArgs e)
        {
            _editedRelation.TableRelationType = TableRelationTypeEnum.Right;
            SetJoinTypeBackColor();
        }

        /// <summary>
        /// This also fires when SetEditedRelation sets the box, copying that value into the working
        /// copy.
        /// </summary>
        private void cbRelActive_CheckedChanged(object sender, EventArgs e)
        {
            _editedRelation.IsActive = cbRelActive.Checked;
        }

        /// <summary>
        /// Removes the same index from both column lists and the display rows. The display row is
        /// removed last so SelectedIndex is still valid for the first two calls.
        /// </summary>
        private void delCols_Click(object sender, EventArgs e)
        {
            if (cols.SelectedIndex > -1)
            {
                _editedRelation.ParentColumns.RemoveAt(cols.SelectedIndex);
                _editedRelation.ChildColumns.RemoveAt(cols.SelectedIndex);
                cols.Items.RemoveAt(cols.SelectedIndex);
            }
        }

        #endregion
    }
}
