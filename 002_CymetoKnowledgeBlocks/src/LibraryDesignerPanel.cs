/*
 * Keeps a canvas of TableControl and RelationControl objects in step with a DBLibrary and lets the
 * user move, resize and toggle them. Subscriptions to the library's table events and to each
 * table's relation collections add or remove controls. Removals keep CymetoControls, each table's
 * RelationControls and the selection consistent with one another. OnMouseDown sets one of three
 * manipulation flags. OnMouseMove applies that flag to the selected controls, and OnMouseUp clears
 * it. Clicks on a table toggle its relations, columns or a column's visibility. A double-click on
 * a relation raises RelationDoubleClicked, and SetCursor shows which of these actions is under the
 * pointer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class LibraryDesignerPanel : CymetoPanel
    {
        private DBLibrary _library;
        /// <summary>
        /// The three flags are mutually exclusive for a single press; IsManipulatingCymetoControl
        /// reports whether any is set.
        /// </summary>
        private bool _tableControlResizeRight = false;
        private bool _tableControlResizeLeft = false;
        private bool _tableControlMoving = false;

        /// <summary>
        /// Unsubscribes from the old library while _library still refers to it, because
        /// DBTableAddedTriggerActive acts on _library. It then subscribes to the new one and
        /// creates controls for its tables.
        /// </summary>
        public DBLibrary Library
        {
            get { return _library; }
            set 
            {
                if (_library != null)
                {
                    DBTableAddedTriggerActive = false;
                }
                _library = value;
                if (value != null)
                {
                    DBTableAddedTriggerActive = true;
                    UpdateTables();
                }
            }
        }

        /// <summary>
        /// Write-only switch for the library's table added and deleted events. It requires _library
        /// to be non-null. Unsubscribing with a new delegate works because delegates compare equal
        /// by target and method.
        /// </summary>
        public bool DBTableAddedTriggerActive
        {
            set
            {
                if (value == true)
                {
                    _library.DBTableAdded += new EventHandler(LibraryDBTableAdded);
                
                    _library.DBTableDeleted += new EventHandler(DBTableDeletedFromLibrary);
                }
                else
                {
                    _library.DBTableAdded -= new EventHandler(LibraryDBTableAdded);

                    _library.DBTableDeleted -= new EventHandler(DBTableDeletedFromLibrary);
                }
            }
        }
        KnowledgeBlockCursors _kBCursors = new KnowledgeBlockCursors();
        [NonSerialized]
        private EventHandler EhRelationDoubleClicked;

        // for LibraryDesigner
        public event EventHandler RelationDoubleClicked
        {
            add
            {
                EhRelationDoubleClicked += value;
            }
            remove
            {
                EhRelationDoubleClicked -= value;
            }
        }

        /// <summary>
        /// True from a mouse press that started a move or resize until the matching mouse up.
        /// </summary>
        public override bool IsManipulatingCymetoControl
        {
            get
            {
                if (_tableControlMoving == true ||
                    _tableControlResizeLeft == true ||
                    _tableControlResizeRight == true)
                    return true;
                else
                    return false;
            }
        }

        public LibraryDesignerPanel()
        {

        }

        /// <summary>
        /// UpdateTables only adds controls for tables that have none yet, so rerunning it on each
        /// addition creates no duplicates.
        /// </summary>
        void LibraryDBTableAdded(object sender, EventArgs e)
        {
            UpdateTables();
        }

        /// <summary>
        /// The sender is the deleted DBTable. Each of its relation controls is taken out of the
        /// selection, both end tables' lists and the canvas. The table control is removed last.
        /// </summary>
        void DBTableDeletedFromLibrary(object sender, EventArgs e)
        {
            TableControl tableControl = TableExists((DBTable)sender);
            if (tableControl != null)
            {
                // Each relation in this list has this table as parent or child, so each pass
                // removes index 0 from this list and the loop ends.
                while (tableControl.RelationControls.Count > 0)
                {
                    RelationControl relationControl = (RelationControl)tableControl.RelationControls[0];
                    if (SelectedCymetoControls.Contains(relationControl))
                    {
                        SelectedCymetoControls.Remove(relationControl);
                    }
                    relationControl.ParentTable.RelationControls.Remove(relationControl);
                    relationControl.ChildTable.RelationControls.Remove(relationControl);
                    CymetoControls.Remove(relationControl);
                }
                if (SelectedCymetoControls.Contains(tableControl))
                {
                    SelectedCymetoControls.Remove(tableControl);
                }
                CymetoControls.Remove(tableControl);
            }
        }

        /// <summary>
        /// Lays new table controls out in a row at Y = 10. X is i * 110 plus the running sum of
        /// widths of controls added so far. Example: a 100-wide table at i = 0 sits at X = 10, and
        /// the next new one at i = 1 sits at 110 + 110 = 220.
        /// </summary>
        void UpdateTables()
        {
            int locationX = 10;
            int locationY = 10;

            for (int i = 0; i < _library.Tables.Count; i++)
            {
                if (TableExists(_library.Tables[i]) == null)
                {
                    TableControl newTableControl = new TableControl();
                    newTableControl.Table = _library.Tables[i];
                    newTableControl.Location = new Point(i * 110 + locationX, locationY);

                    CymetoControls.Add(newTableControl);
                    locationX += (int)newTableControl.Width;
                    // Relations whose other table has no control yet are skipped here. They are
                    // created when that table's control is added and its own relations are
                    // scanned.
                    UpdateRelations(_library.Tables[i]);

                    // Relation events are hooked only when a table first gets a control, so each
                    // table's collections are subscribed once by this panel.
                    this._library.Tables[i].ParentRelations.DBRelationAdded += new EventHandler(DBRelationAdded);
                    this._library.Tables[i].ChildRelations.DBRelationAdded += new EventHandler(DBRelationAdded);
                    this._library.Tables[i].ParentRelations.DBRelationDeleted +=new EventHandler(DBRelationDeleted);
                    this._library.Tables[i].ChildRelations.DBRelationDeleted += new EventHandler(DBRelationDeleted);
                }
            }
        }

        /// <summary>
        /// The sender is the DBRelation. This handler listens on both the parent's and the child's
        /// collections. The control is removed only once the relation is gone from both, i.e. on
        /// the later of the two events.
        /// </summary>
        void DBRelationDeleted(object sender, EventArgs e)
        {
            DBRelation tmpDBRelation = (DBRelation)sender;
            RelationControl tmpRC = null;

            if (!tmpDBRelation.ParentTable.ChildRelations.Contains(tmpDBRelation) && !tmpDBRelation.ChildTable.ParentRelations.Contains(tmpDBRelation))
            {
                for (int i = 0; i < CymetoControls.Count; i++)
                {
                    if (CymetoControls[i].GetType() == typeof(RelationControl))
                    {
                        if (((RelationControl)CymetoControls[i]).Relation == tmpDBRelation)
                        {
                            tmpRC = (RelationControl)CymetoControls[i];
                            // Removing at i and breaking right away keeps the loop index valid.
                            CymetoControls.RemoveAt(i);
                            break;
                        }
                    }
                }

                // Unlinks the control from whichever table controls list it, so no table keeps a
                // reference to a control no longer on the canvas.
                for (int i = 0; i < CymetoControls.Count; i++)
                {
                    if (CymetoControls[i].GetType() == typeof(TableControl))
                    {
                        while(((TableControl)CymetoControls[i]).RelationControls.Contains(tmpRC))
                        {
                            ((TableControl)CymetoControls[i]).RelationControls.Remove(tmpRC);
                        }
                    }
                }

                if (SelectedCymetoControls.Contains(tmpRC))
                {
                    SelectedCymetoControls.Remove(tmpRC);
                }

                Invalidate();
            }


        }

        /// <summary>
        /// Rescanning the parent table covers both of its relation lists. RelationExists skips
        /// relations that already have controls, so only the new one gets one.
        /// </summary>
        void DBRelationAdded(object sender, EventArgs e)
        {
            DBRelation tmpDBRelation = (DBRelation)sender;
            UpdateRelations(tmpDBRelation.ParentTable);
        }

        /// <summary>
        /// Creates a RelationControl for each relation in both of the table's lists that has none
        /// yet and whose two tables both have controls. Each new control goes onto the canvas and
        /// into both end tables' RelationControls, the three lists the deletion handlers later
        /// clean up together.
        /// </summary>
        void UpdateRelations(DBTable table)
        {
            for (int i = 0; i < table.ChildRelations.Count; i++)
            {
                if (RelationExists(table.ChildRelations[i]) == false)
                {
                    TableControl parentTable = GetRelationParentTableControl(table.ChildRelations[i].ParentTable);
                    // The same table-to-control lookup finds the child's control.
                    TableControl childTable = GetRelationParentTableControl(table.ChildRelations[i].ChildTable);
                    if (parentTable != null && childTable != null)
                    {
                        RelationControl newRelation = new RelationControl(parentTable, childTable);
                        newRelation.Relation = table.ChildRelations[i];
                        CymetoControls.Add(newRelation);
                        parentTable.RelationControls.Add(newRelation);
                        childTable.RelationControls.Add(newRelation);
                    }
                }
            }

            for (int i = 0; i < table.ParentRelations.Count; i++)
            {
                if (RelationExists(table.ParentRelations[i]) == false)
                {
                    TableControl parentTable = GetRelationParentTableControl(table.ParentRelations[i].ParentTable);
                    TableControl childTable = GetRelationParentTableControl(table.ParentRelations[i].ChildTable);
                    if (parentTable != null && childTable != null)
                    {
                        RelationControl newRelation = new RelationControl(parentTable, childTable);
                        newRelation.Relation = table.ParentRelations[i];
                        CymetoControls.Add(newRelation);
                        parentTable.RelationControls.Add(newRelation);
                        childTable.RelationControls.Add(newRelation);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan for the control showing this table; returns the first match or null. The
        /// exact type comparison means subclasses of TableControl never match.
        /// </summary>
        internal TableControl TableExists(DBTable table)
        {
            for (int i = 0; i < CymetoControls.Count; i++)
            {
                if (CymetoControls[i].GetType() == typeof(TableControl))
                {
                    if (((TableControl)CymetoControls[i]).Table == table)
                    {
                        return (TableControl)CymetoControls[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan with an exact RelationControl type match, by reference to the DBRelation.
        /// </summary>
        internal bool RelationExists(DBRelation relation)
        {
            for (int i = 0; i < CymetoControls.Count; i++)
            {
                if (CymetoControls[i].GetType() == typeof(RelationControl))
                {
                    if (((RelationControl)CymetoControls[i]).Relation == relation)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        TableControl GetRelationParentTableControl(DBTable parentTable)
        {
            for (int i = 0; i < CymetoControls.Count; i++)
            {
                if (CymetoControls[i].GetType() == typeof(TableControl))
                {
                    if (((TableControl)CymetoControls[i]).Table == parentTable)
                    {
                        return (TableControl)CymetoControls[i];
                    }
                }
            }
            return null;
        }

        TableControl GetRelationChildTableControl(DBTable childTable)
        {
            for (int i = 0; i < CymetoControls.Count; i++)
            {
                if (CymetoControls[i].GetType() == typeof(TableControl))
                {
                    if (((TableControl)CymetoControls[i]).Table == childTable)
                    {
                        return (TableControl)CymetoControls[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Decides which manipulation, if any, this left press starts; presses used for scrolling,
        /// setting the view or selecting start none.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            CymetoControl tc;
            // Records the single selected table before base handling runs. The resize and header
            // branch then applies only to a table that was already selected when the press began.
            if (SelectedCymetoControls.Count == 1 && SelectedCymetoControls[0].GetType() == typeof(TableControl))
                tc = SelectedCymetoControls[0];
            else
                tc = null;

            base.OnMouseDown(e);
            if (!ScrollingOrSettingViewOrSelecting && e.Button == MouseButtons.Left)
            {
                PointF mouseLocation = MouseLocation;

                CymetoControl selectedBlock = IsBlockClicked(mouseLocation, /*zoomed control's location is expressed in regular view*/ true);
                // Pressing inside the bounds of a multi-selection moves the whole group.
                if (SelectedCymetoControlsBounds.Contains(mouseLocation) && SelectedCymetoControls.Count > 1)
                {
                    _tableControlMoving = true;
                }
                else if (selectedBlock != null && selectedBlock.IsSelected &&
                    SelectedCymetoControls.Count == 1 && selectedBlock.GetType() == typeof(TableControl) && selectedBlock == tc)
                {
                    TableControl selectedBlockTableControl = (TableControl)selectedBlock;
                    if (selectedBlockTableControl.ResizeRight.Contains(mouseLocation))
                    {
                        _tableControlResizeRight = true;
                    }
                    else if (selectedBlockTableControl.ResizeLeft.Contains(mouseLocation))
                    {
                        _tableControlResizeLeft = true;
                    }
                    else
                    {
                        if (selectedBlockTableControl.TableHeader.Contains(mouseLocation))
                        {
                            _tableControlMoving = true;
                        }
                    }
                }
                else if (selectedBlock != null && selectedBlock.IsSelected &&
                    SelectedCymetoControls.Count == 1 && selectedBlock.GetType() == typeof(TableControl))
                {
                    _tableControlMoving = true;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            PointF mouseLocation;
            PointF mouseLocationOld;
            // With Snap on, the snapped positions are used, so moves and resizes follow the snap
            // grid.
            if (Snap)
            {
                mouseLocation = MouseSnapLocation;
                mouseLocationOld = MouseSnapLocationOld;
            }
            else
            {
                mouseLocation = MouseLocation;
                mouseLocationOld = MouseLocationOld;
            }

            if (!ScrollingOrSettingViewOrSelecting)
            {
                // Left resize keeps the right edge fixed: width = X + width - mouse X. Example: X
                // 100, width 150, mouse at 80 gives width 170 and X 80. A width of zero or less is
                // ignored, so the edge cannot cross over.
                if (_tableControlResizeLeft)
                {
                    float tmpWidth = SelectedCymetoControls[0].Location.X + SelectedCymetoControls[0].Width - mouseLocation.X;
                    if (tmpWidth > 0)
                    {
                        SelectedCymetoControls[0].Width = tmpWidth;
                        SelectedCymetoControls[0].Location = new Point((int)mouseLocation.X, SelectedCymetoControls[0].Location.Y);
                        Invalidate();
                    }
                }
                else if (_tableControlResizeRight)
                {
                    // Right resize sets width from the left edge to the pointer; non-positive
                    // widths are ignored.
                    float tmpWidth = mouseLocation.X - SelectedCymetoControls[0].Location.X;
                    if (tmpWidth > 0)
                    {
                        SelectedCymetoControls[0].Width = tmpWidth;
                        Invalidate();
                    }

                }
                else if (_tableControlMoving)
                {
                    // Moves by the pointer delta since the previous event. Each step is truncated
                    // to whole units before being added to every selected control.
                    float locationX = mouseLocation.X - mouseLocationOld.X;
                    float locationY = mouseLocation.Y - mouseLocationOld.Y;

                    for (int i = 0; i < SelectedCymetoControls.Count; i++)
                    {
                        SelectedCymetoControls[i].Location = new Point(SelectedCymetoControls[i].Location.X + (int) locationX,
                        SelectedCymetoControls[i].Location.Y + (int) locationY);
                    }
                    // Recomputes the selection bounds after moving, since later presses and
                    // SetCursor test against them.
                    SetSelectedBlocksBounds();
                    Invalidate();
                }
            }
            // Runs on every move, including during a drag, so the cursor follows the zone under
            // the pointer.
            SetCursor();
        }

        /// <summary>
        /// Any release ends a move or resize; the flags are cleared only after base handling.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _tableControlResizeRight = false;
            _tableControlResizeLeft = false;
            _tableControlMoving = false;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Double-clicks on a relation raise RelationDoubleClicked; other double-clicks get
            // only the base handling.
            if (!ScrollingOrSettingViewOrSelecting && e.Button == MouseButtons.Left)
            {
                PointF mouseLocation = MouseLocation;
                CymetoControl selectedBlock = IsBlockClicked(mouseLocation, /*zoomed control's location is expressed in regular view*/ true);

                if (selectedBlock != null && selectedBlock.GetType() == typeof(RelationControl))
                {
                    if (EhRelationDoubleClicked != null)
                    {
                        RelationControl selectedRelationControl = (RelationControl)selectedBlock;
                        EhRelationDoubleClicked(selectedRelationControl, null);
                    }
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Windows Forms raises MouseClick before MouseUp. A press that started a move or
            // resize therefore still has its flag set here, and the toggles below are skipped.
            if (!ScrollingOrSettingViewOrSelecting && e.Button == MouseButtons.Left && !_tableControlMoving 
                && !_tableControlResizeLeft && !_tableControlResizeRight)
            {
                PointF mouseLocation = MouseLocation;
                CymetoControl selectedBlock = IsBlockClicked(mouseLocation, /*zoomed control's location is expressed in regular view*/ true);
                if (selectedBlock != null && selectedBlock.GetType() == typeof(TableControl))
                {
                    TableControl selectedTableControl = (TableControl)selectedBlock;
                    // The relations and columns toggles are exclusive of each other. The column
                    // visibility toggle is tested separately, so it can also apply to the same
                    // click.
                    if (selectedTableControl.RelationsExpColRectangle.Contains(mouseLocation))
                    {
                        selectedTableControl.ExpandCollapseRelations();
                        Invalidate();
                    }
                    else if (selectedTableControl.ColumnsExpColRectangle.Contains(mouseLocation))
                    {
                        selectedTableControl.ExpandCollapseColumns();
                        Invalidate();
                    }

                    DBColumn overColumn = selectedTableControl.OverColumnVisibilityToggle(mouseLocation);
                    if (overColumn != null)
                    {
                        selectedTableControl.ChangeColumnVisibility(overColumn);
                        Invalidate();
                    }
                }
            }
            // Base handling runs after the toggles, so it sees the table's updated state.
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Sets the cursor to match what a press would do at the pointer. It leaves the cursor
        /// unchanged where no case applies.
        /// </summary>
        protected void SetCursor()
        {
            if (!ScrollingOrSettingViewOrSelecting)
            {
                PointF mouseLocation = MouseLocation;
                CymetoControl selectedBlock = IsBlockClicked(mouseLocation, /*zoomed control's location is expressed in regular view*/ true);
            
                if (SelectedCymetoControlsBounds.Contains(mouseLocation) && SelectedCymetoControls.Count > 1)
                {
                    Cursor.Current = Cursors.SizeAll;
                }
                else
                {
                    // Header and expand/collapse cursors apply to any table under the pointer. The
                    // resize and column toggle cursors below apply only to the single selected
                    // table and override them, as in OnMouseDown.
                    if (selectedBlock != null && selectedBlock.GetType() == typeof(TableControl))
                    {
                        TableControl tc = (TableControl)selectedBlock;
                        if (tc.TableHeader.Contains(mouseLocation))
                        {
                            Cursor.Current = Cursors.SizeAll;
                        }
                        else if (tc.RelationsExpColRectangle.Contains(mouseLocation))
                        {
                            Cursor.Current = Cursors.Hand;
                        }
                        else if (tc.ColumnsExpColRectangle.Contains(mouseLocation))
                        {
                            Cursor.Current = Cursors.Hand;
                        }
                        if (selectedBlock.IsSelected && SelectedCymetoControls.Count == 1)
                        {
                            if (tc.ResizeRight.Contains(mouseLocation))
                            {
                                Cursor.Current = Cursors.SizeWE;
                            }
                            else if (tc.ResizeLeft.Contains(mouseLocation))
                            {
                                Cursor.Current = Cursors.SizeWE;
                            }
                            else if (tc.OverColumnVisibilityToggle(mouseLocation) != null) 
                            {
                                Cursor.Current=Cursors.Hand;
                            }
                        }
                    }
                }
            }            
        }
    }
}
