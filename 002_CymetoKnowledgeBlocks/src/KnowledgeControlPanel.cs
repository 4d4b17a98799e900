/*
 * Hosts knowledge blocks on a scrollable canvas and turns mouse, drag-and-drop and keyboard input
 * into edits of them. A mouse press hit-tests the blocks and sets at most one manipulation flag,
 * with a sub-part where needed. Each move then applies that flag to every selected block, and the
 * release finishes a pending connection and clears the flags. SetCursor runs after each of these
 * handlers and picks a cursor from the same flags. Copy and paste go through the system clipboard,
 * rewiring links between copied blocks and resolving columns against Library when pasting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cymeto.KnowledgeBlocks
{
    public class KnowledgeControlPanel : CymetoPanel
    {
        private IContainer components;
        
        private DBLibrary _library;
        public DBLibrary Library
        {
            get { return _library; }
            set { _library = value; }
        }

        private KnowledgeBlockCursors _kBCursors = new KnowledgeBlockCursors();
        internal KnowledgeBlockCursors KBCursors { get { return _kBCursors; } }

        /// <summary>
        /// True while any press-started operation is in progress, i.e. until OnMouseUp clears the
        /// flags.
        /// </summary>
        public override bool IsManipulatingCymetoControl
        {
            get
            {
                return _isMovingBlock || _isMovingText || _isResizingBlock || _isDraggingPoint || _isDisconnecting || _isResizingText;
            }
        }

        public KnowledgeControlPanel()
        {
            // WinForms raises DragEnter and DragDrop only when AllowDrop is set, so palette drops
            // depend on this.
            AllowDrop = true;
            
            DragEnter += new DragEventHandler(KnowledgeControlPanel_DragEnter);
            DragDrop += new DragEventHandler(KnowledgeControlPanel_DragDrop);
            KeyDown += new KeyEventHandler(KnowledgeControlPanel_KeyDown);
        }

        private void AddBlock(KnowledgeControl block)
        {
            CymetoControls.Add(block);
        }

        /// <summary>
        /// Priority order: a hover inside the multi-selection bounds first, then the active
        /// operation, then a hit test of the block under the mouse. The first matching case returns
        /// so later cases cannot override it.
        /// </summary>
        private void SetCursor()
        {
            if (ScrollingOrSettingViewOrSelecting) { return; }

            if (SelectedCymetoControls.Count > 1 && SelectedCymetoControlsBounds.Contains(MouseLocation))
            {
                Cursor.Current = KBCursors.MoveBlock;
                return;
            }

            if (_isMovingBlock)
            {
                Cursor.Current = KBCursors.MoveBlock;
                return;
            }
            else if (_isMovingText)
            {
                Cursor.Current = KBCursors.MoveBlockText;
                return;
            }
            else if (IsSelecting)
            {
                Cursor.Current = Cursors.Cross;
                return;
            }
            else if (_isResizingBlock)
            {
                Cursor.Current = KBCursors.ResizeBlock;
                return;
            }
            else if (_isResizingText)
            {
                switch (_textResizePart)
                {
                    case TextBodyPartsEnum.none:
                        Cursor.Current = Cursors.Default;
                        break;
                    case TextBodyPartsEnum.North:
                        Cursor.Current = KBCursors.ResizeBlockTextNS;
                        break;
                    case TextBodyPartsEnum.South:
                        Cursor.Current = KBCursors.ResizeBlockTextNS;
                        break;
                    case TextBodyPartsEnum.East:
                        Cursor.Current = KBCursors.ResizeBlockTextEW;
                        break;
                    case TextBodyPartsEnum.West:
                        Cursor.Current = KBCursors.ResizeBlockTextEW;
                        break;
                    case TextBodyPartsEnum.NorthEast:
                        Cursor.Current = KBCursors.ResizeBlockTextNESW;
                        break;
                    case TextBodyPartsEnum.NorthWest:
                        Cursor.Current = KBCursors.ResizeBlockTextNWSE;
                        break;
                    case TextBodyPartsEnum.SouthEast:
                        Cursor.Current = KBCursors.ResizeBlockTextNWSE;
                        break;
                    case TextBodyPartsEnum.SouthWest:
                        Cursor.Current = KBCursors.ResizeBlockTextNESW;
                        break;
                    default:
                        break;
                }
                return;
            }
            else if (_isDraggingPoint)
            {
                switch (_dragPart)
                {
                    case BodyPartsEnum.none:
                        Cursor.Current = Cursors.Default;
                        break;
                    case BodyPartsEnum.BodyStart:
                        Cursor.Current = KBCursors.MoveBlockStart;
                        break;
                    case BodyPartsEnum.BodyCenter:
                        Cursor.Current = KBCursors.MoveBlockCenter;
                        break;
                    case BodyPartsEnum.BodyEnd:
                        // Scans the same way and with the same tests as DragDropBodyEnd, so the
                        // connect cursor appears exactly when releasing here would connect. A
                        // visible block that refuses the link does not stop the search; the loop
                        // moves on to lower indices.
                        PointF cMousePosition = MouseLocation;
                        KnowledgeControl cBlock = (KnowledgeControl)SelectedCymetoControls[0];
                        int i;
                        for (i = CymetoControls.Count - 1; i >= 0; i--)
                        {
                            KnowledgeControl cTestBlock = (KnowledgeControl)CymetoControls[i];
                            if (cTestBlock.BlockVisible(cMousePosition) && cTestBlock.CanBeNextBlock(cBlock))
                            {
                                Cursor.Current = KBCursors.ConnectBlock;
                                break;
                            }
                        }
                        // The loop ran out without a break, meaning no block under the mouse
                        // accepts this block.
                        if (i == -1)
                        {
                            Cursor.Current = KBCursors.MoveBlockEnd;
                        }
                        break;
                    case BodyPartsEnum.TextRotatePoint:
                        Cursor.Current = KBCursors.RotateBlockText;
                        break;
                    default:
                        Cursor.Current = Cursors.Default;
                        break;
                }
                return;
            }
            else if (_isDisconnecting)
            {
                Cursor.Current = Cursors.No;
                return;
            }

            PointF cSetCursorPoint = MouseLocation;
            // No operation is active, so the cursor only previews what a press would do. A
            // selected block decides for itself by point; an unselected one offers only text move
            // or body move.
            KnowledgeControl cCurrentBlock = (KnowledgeControl)IsBlockClicked(cSetCursorPoint, true);
            if (cCurrentBlock == null)
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            if (SelectedCymetoControls.Contains(cCurrentBlock))
            {
                Cursor.Current = cCurrentBlock.GetCurrentCursor(cSetCursorPoint);
            }
            else if (cCurrentBlock._textRegion.IsVisible(cSetCursorPoint))
            {
                Cursor.Current = KBCursors.MoveBlockText;
            }
            else if (cCurrentBlock._bodyPath.IsVisible(cSetCursorPoint))
            {
                Cursor.Current = KBCursors.MoveBlock;
            }
        }

        private bool _isMovingBlock;
        private bool _isMovingText;
        private bool _isResizingBlock;
        private bool _isDraggingPoint;
        private bool _isDisconnecting;
        private bool _isResizingText;
        /// <summary>
        /// Valid only while _isResizingText is true; OnMouseUp resets it to none.
        /// </summary>
        private TextBodyPartsEnum _textResizePart;
        /// <summary>
        /// Valid only while _isDraggingPoint is true; OnMouseUp resets it to none.
        /// </summary>
        private BodyPartsEnum _dragPart;
        private ContextMenu _contextMenu;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            KnowledgeControl cCurrentBlock;
            // Captured before base.OnMouseDown runs, so the comparison below is against the
            // selection as it stood before this click.
            if (SelectedCymetoControls.Count == 1)
            {
                cCurrentBlock = (KnowledgeControl)SelectedCymetoControls[0];
            }
            else
            {
                cCurrentBlock = null;
            }

            base.OnMouseDown(e);
            Focus();

            if (ScrollingOrSettingViewOrSelecting) { SetCursor(); return; }

            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                PointF cMouseDownPoint = MouseLocation;
                KnowledgeControl cClickedBlock = (KnowledgeControl)IsBlockClicked(cMouseDownPoint, true);

                // A press inside the bounds of a multi-selection moves the whole group, whichever
                // block lies under the mouse.
                if (SelectedCymetoControlsBounds.Contains(cMouseDownPoint) && SelectedCymetoControls.Count > 1)
                {
                    _isMovingBlock = true;
                }
                else
                {
                    if (cClickedBlock != null)
                    {
                        // Handles are only active on a block that was already the sole selection.
                        // The first region in this chain that contains the point wins: resize,
                        // drag points, text rotation, text edges, text, body.
                        if (SelectedCymetoControls.Count == 1 && cClickedBlock == cCurrentBlock)
                        {
                            if (cClickedBlock._resizePath1.IsVisible(cMouseDownPoint))
                            {
                                _isResizingBlock = true;
                            }
                            else if (cClickedBlock._resizePath2.IsVisible(cMouseDownPoint))
                            {
                                _isResizingBlock = true;
                            }
                            else if (cClickedBlock._dragBodyStart.IsVisible(cMouseDownPoint))
                            {
                                _dragPart = BodyPartsEnum.BodyStart;
                                _isDraggingPoint = true;
                            }
                            else if (cClickedBlock._dragBodyCenter.IsVisible(cMouseDownPoint))
                            {
                                _dragPart = BodyPartsEnum.BodyCenter;
                                _isDraggingPoint = true;
                            }
                            else if (cClickedBlock._dragBodyEnd.IsVisible(cMouseDownPoint))
                            {
                                _dragPart = BodyPartsEnum.BodyEnd;
                                _isDraggingPoint = true;
                            }
                            else if (cClickedBlock._textRotatePointPath.IsVisible(cMouseDownPoint))
                            {
                                _dragPart = BodyPartsEnum.TextRotatePoint;
                                _isDraggingPoint = true;
                            }
                            else if (cClickedBlock._textResizeNorth.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.North;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeSouth.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.South;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeEast.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.East;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeWest.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.West;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeNorthEast.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.NorthEast;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeNorthWest.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.NorthWest;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeSouthEast.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.SouthEast;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textResizeSouthWest.IsVisible(cMouseDownPoint))
                            {
                                _textResizePart = TextBodyPartsEnum.SouthWest;
                                _isResizingText = true;
                            }
                            else if (cClickedBlock._textRegion.IsVisible(cMouseDownPoint))
                            {
                                // While a sub-element of the block has focus, pressing on its text
                                // starts no text move, leaving the press to that sub-element.
                                if (!cClickedBlock.SubElementHasFocus)
                                {
                                    _isMovingText = true;
                                }
                            }
                            else if (cClickedBlock._bodyPath.IsVisible(cMouseDownPoint))
                            {
                                _isMovingBlock = true;
                            }
                        }
                        else if (SelectedCymetoControls.Count == 1)
                        {
                            // A different block was just clicked, so only whole-text or whole-body
                            // moves can start; handles need a second press once it is selected.
                            if (cCurrentBlock == null || cClickedBlock != cCurrentBlock)
                            {
                                if (cClickedBlock._textRegion.IsVisible(cMouseDownPoint))
                                {
                                    if (!cClickedBlock.SubElementHasFocus)
                                    {
                                        _isMovingText = true;
                                    }
                                }
                                else if (cClickedBlock._bodyPath.IsVisible(cMouseDownPoint))
                                {
                                    _isMovingBlock = true;
                                }
                            }
                        }
                    }
                }
                Invalidate();
            }

            SetCursor();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            PointF cMouseLocation;
            PointF cMouseLocationOld;
            // With Snap on, the snapped positions are used, so moves and drops land on the same
            // snapped coordinates.
            if (Snap)
            {
                cMouseLocation = MouseSnapLocation;
                cMouseLocationOld = MouseSnapLocationOld;
            }
            else
            {
                cMouseLocation = MouseLocation;
                cMouseLocationOld = MouseLocationOld;
            }

            if (ScrollingOrSettingViewOrSelecting) { SetCursor(); return; }

            bool cRepaint = false;
            if (SelectedCymetoControls.Count > 0)
            {
                for (int i = 0; i < SelectedCymetoControls.Count; i++)
                {
                    KnowledgeControl cCurrentBlock = (KnowledgeControl)SelectedCymetoControls[i];
                    if (_isDraggingPoint)
                    {
                        // The delta is used only by the text rotate point, which moves relative to
                        // its old position. Start, center and end jump to the absolute mouse
                        // position.
                        float dx = cMouseLocation.X - cMouseLocationOld.X;
                        float dy = cMouseLocation.Y - cMouseLocationOld.Y;
                        switch (_dragPart)
                        {
                            case BodyPartsEnum.BodyStart:
                                cCurrentBlock._bodyStart.X = cMouseLocation.X;
                                cCurrentBlock._bodyStart.Y = cMouseLocation.Y;
                                break;
                            case BodyPartsEnum.BodyCenter:
                                cCurrentBlock._bodyCenter.X = cMouseLocation.X;
                                cCurrentBlock._bodyCenter.Y = cMouseLocation.Y;
                                break;
                            case BodyPartsEnum.BodyEnd:
                                cCurrentBlock._bodyEnd.X = cMouseLocation.X;
                                cCurrentBlock._bodyEnd.Y = cMouseLocation.Y;
                                break;
                            case BodyPartsEnum.TextRotatePoint:
                                cCurrentBlock._textRotatePoint.X += dx;
                                cCurrentBlock._textRotatePoint.Y += dy;
                                break;
                            case BodyPartsEnum.none:
                                break;
                        }
                        // When the dragged point is the one the text is anchored to, the text is
                        // shifted by the same mouse step so it follows.
                        if (_dragPart == cCurrentBlock.TextAnchor)
                        {
                            cCurrentBlock.MoveTextTo(cMouseLocationOld, cMouseLocation);
                        }
                        // Clearing IsPathValid makes the block rebuild its geometry from the
                        // changed points on the next paint.
                        cCurrentBlock.IsPathValid = false;
                        cRepaint = true;
                    }
                    else if (_isMovingBlock)
                    {
                        cCurrentBlock.MoveBlockTo(cMouseLocationOld, cMouseLocation);
                        cRepaint = true;
                    }
                    else if (_isMovingText)
                    {
                        cCurrentBlock.MoveTextTo(cMouseLocationOld, cMouseLocation); 
                        cRepaint = true;
                    }
                    else if (_isResizingBlock)
                    {
                        cCurrentBlock.ChangeWidth(cMouseLocation);
                        cRepaint = true;
                    }
                    else if (_isResizingText)
                    {
                        cCurrentBlock.ResizeTextRectangle(cMouseLocationOld, cMouseLocation, _textResizePart);
                        cRepaint = true;
                    }
                    else if (cCurrentBlock.SubElementHasFocus)
                    {
                        // Exact type test, so only AggregateDetailControl itself, not a subclass,
                        // forwards the move to its grid's column move or resize.
                        if (cCurrentBlock.GetType() == typeof(AggregateDetailControl))
                        {
                            ((AggregateDetailControl)cCurrentBlock).Grid.MoveOrResizeColumn();
                        }
                    }
                }
                // Recomputed after every move so the multi-selection hit tests in OnMouseDown and
                // SetCursor use the current bounds.
                SetSelectedBlocksBounds();
            }
            if (cRepaint)
            {
                Invalidate();
            }

            SetCursor();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (ScrollingOrSettingViewOrSelecting) { SetCursor(); return; }

            if (SelectedCymetoControls.Count > 0)
            {
                PointF cClickedPoint = MouseLocation;
                // Dropping a dragged end point connects the block to whatever accepts it under the
                // mouse. This is skipped when OnMouseClick has just disconnected it; WinForms
                // raises MouseClick before MouseUp.
                if (_isDraggingPoint && _dragPart == BodyPartsEnum.BodyEnd && !_isDisconnecting && SelectedCymetoControls.Count == 1)
                {
                    DragDropBodyEnd((KnowledgeControl)SelectedCymetoControls[0], cClickedPoint);
                }
                // Every operation flag and sub-part is cleared here, so the next press starts from
                // no operation.
                _isDisconnecting = false;
                _isDraggingPoint = false;
                _dragPart = BodyPartsEnum.none;
                _isMovingBlock = false;
                _isMovingText = false;
                _isResizingBlock = false;
                _isResizingText = false;
                _textResizePart = TextBodyPartsEnum.none;

                for (int i = 0; i < SelectedCymetoControls.Count; i++)
                {
                    if (((KnowledgeControl)SelectedCymetoControls[i]).SubElementHasFocus)
                    {
                        ((KnowledgeControl)SelectedCymetoControls[i]).SubElementHasFocus = false;
                    }
                }
            }
            // Refresh repaints right away rather than queuing like Invalidate, so the end state
            // shows at once.
            Refresh();
            SetCursor();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (ScrollingOrSettingViewOrSelecting) { SetCursor(); return; }

            PointF cClickedPoint = MouseLocation;
            KnowledgeControl cCurrentBlock = (KnowledgeControl)IsBlockClicked(cClickedPoint, true);
            // The menu only opens for a right-click on a block that is already selected.
            if (e.Button == MouseButtons.Right && cCurrentBlock != null && SelectedCymetoControls.Contains(cCurrentBlock))
            {
                // Created on first use and then reused. Once the user has moved it, it keeps its
                // place instead of jumping to the cursor.
                if (_contextMenu == null)
                {
                    _contextMenu = new ContextMenu(this);
                    _contextMenu.StartPosition = FormStartPosition.Manual;
                }
                if (!_contextMenu.Moved)
                {
                    _contextMenu.Location = MousePosition;
                }
                _contextMenu.Show();
            }
            if (SelectedCymetoControls.Count > 0)
            {
                // Clicking the end point of a connected block cuts its outgoing link.
                // _isDisconnecting then stops the mouse-up that follows from reconnecting it.
                if (_isDraggingPoint && _dragPart == BodyPartsEnum.BodyEnd)
                {
                    for (int i = 0; i < SelectedCymetoControls.Count; i++)
                    {
                        if (((KnowledgeControl)SelectedCymetoControls[i])._nextBlocks.Count > 0)
                        {
                            _isDisconnecting = true;
                            ((KnowledgeControl)SelectedCymetoControls[i]).NextBlock = null;
                        }
                    }
                }
            }
            Invalidate();
            SetCursor();
        }

        private void KnowledgeControlPanel_DragEnter(object sender, DragEventArgs e)
        {
            // While a view region is being set, drops are refused and the panel does not take
            // focus.
            if (IsSettingViewRegion)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            Focus();

            // Only the five block types that DragDrop can build are accepted; anything else shows
            // the no-drop effect.
            if (e.Data.GetDataPresent(typeof(FilterControl)) ||
                e.Data.GetDataPresent(typeof(JoinControl)) ||
                e.Data.GetDataPresent(typeof(AggregateSummaryControl)) ||
                e.Data.GetDataPresent(typeof(AggregateDetailControl)) ||
                e.Data.GetDataPresent(typeof(ParallelSetControl)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void KnowledgeControlPanel_DragDrop(object sender, DragEventArgs e)
        {
            if (IsSettingViewRegion) { return; }

            PointF cMouseLocation;
            if (Snap)
            {
                cMouseLocation = MouseSnapLocation;
            }
            else
            {
                cMouseLocation = MouseLocation;
            }

            // Each branch builds a new block at the drop point instead of adding the dragged
            // object. A filter copies only its column, a join only its And/Or type, and the other
            // types copy nothing.
            if (e.Data.GetDataPresent(typeof(FilterControl)))
            {
                FilterControl cFilterControl = (FilterControl)e.Data.GetData(typeof(FilterControl));
                FilterControl cCopy = new FilterControl(cMouseLocation);
                cCopy.Filter.Column = cFilterControl.Filter.Column;
                AddBlock(cCopy);
                Invalidate();
            }
            else if (e.Data.GetDataPresent(typeof(JoinControl)))
            {
                JoinControl cJoinControl = (JoinControl)e.Data.GetData(typeof(JoinControl));
                JoinControl cCopy;
                if (cJoinControl._joinType == JoinTypeEnum.And)
                {
                    cCopy = new JoinControl(cMouseLocation, JoinTypeEnum.And);
                }
                else
                {
                    cCopy = new JoinControl(cMouseLocation, JoinTypeEnum.Or);
                }
                AddBlock(cCopy);
                // The join's font is enlarged by 2 points and made bold after it is added to the
                // canvas.
                cCopy.Font = new Font(cCopy.Font.FontFamily, cCopy.Font.Size + 2, FontStyle.Bold);
                Invalidate();
            }
            else if (e.Data.GetDataPresent(typeof(AggregateSummaryControl)))
            {
                AggregateSummaryControl cAggregateSummaryControl = (AggregateSummaryControl)e.Data.GetData(typeof(AggregateSummaryControl));
                AggregateSummaryControl cCopy = new AggregateSummaryControl(cMouseLocation);
                AddBlock(cCopy);
                Invalidate();
            }
            else if (e.Data.GetDataPresent(typeof(AggregateDetailControl)))
            {
                AggregateDetailControl cAggregateDetailControl = (AggregateDetailControl)e.Data.GetData(typeof(AggregateDetailControl));
                AggregateDetailControl cCopy = new AggregateDetailControl(cMouseLocation);
                AddBlock(cCopy);
                Invalidate();
            }
            else if (e.Data.GetDataPresent(typeof(ParallelSetControl)))
            {
                ParallelSetControl cParallelSetControl = (ParallelSetControl)e.Data.GetData(typeof(ParallelSetControl));
                ParallelSetControl cCopy = new ParallelSetControl(cMouseLocation);
                AddBlock(cCopy);
                Invalidate();
            }
        }

        /// <summary>
        /// Searches from the highest index down. The first visible block that accepts block as its
        /// predecessor becomes its next block. Blocks that are visible but refuse are skipped. If
        /// none accepts, the block's links are left unchanged.
        /// </summary>
        internal void DragDropBodyEnd(KnowledgeControl block, PointF mousePosition)
        {
            for (int i = CymetoControls.Count - 1; i >= 0; i--)
            {
                if (CymetoControls[i].BlockVisible(mousePosition))
                {
                    if (((KnowledgeControl)CymetoControls[i]).CanBeNextBlock(block))
                    {
                        block.NextBlock = (KnowledgeControl)CymetoControls[i];
                        break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    
        private void KnowledgeControlPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.C && e.Control)
            {
                CopySelectedBlocksToClipboard();
            }
            else if (e.KeyCode == Keys.V && e.Control)
            {
                PasteFromClipboard();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedBlocks();
            }
        }

        public event EventHandler BlocksCopiedToClipboard;

        /// <summary>
        /// Copy() is applied to each selected block, and then the copies' link lists are rewired.
        /// cCopies[i] corresponds to SelectedCymetoControls[i] by position. Links to unselected
        /// blocks are dropped, and links to selected blocks are pointed at the matching copy. For
        /// example, with A and B selected, A→B and B→C: A's copy links to B's copy, and B's copy
        /// loses its link to C.
        /// </summary>
        internal void CopySelectedBlocksToClipboard()
        {
            if (SelectedCymetoControls != null && SelectedCymetoControls.Count > 0)
            {
                CymetoControlCollection cCopies = new CymetoControlCollection();

                for (int i = 0; i < SelectedCymetoControls.Count; i++)
                {
                    cCopies.Add(((KnowledgeControl)SelectedCymetoControls[i]).Copy());
                }

                for (int i = 0; i < SelectedCymetoControls.Count; i++)
                {
                    KnowledgeControl cKnowledgeControl = (KnowledgeControl)SelectedCymetoControls[i];
                    if (cKnowledgeControl._previousBlocks != null)
                    {
                        // Walks backwards so RemoveAt cannot shift entries not yet visited. It
                        // relies on each copy's lists having the same order as the original's.
                        for (int j = cKnowledgeControl._previousBlocks.Count - 1; j >= 0; j--)
                        {
                            int cIndex = SelectedCymetoControls.IndexOf(cKnowledgeControl._previousBlocks[j]);
                            if (cIndex < 0)
                            {
                                ((KnowledgeControl)cCopies[i])._previousBlocks.RemoveAt(j);
                            }
                            else
                            {
                                ((KnowledgeControl)cCopies[i])._previousBlocks[j] = cCopies[cIndex];
                            }
                        }
                        ((KnowledgeControl)cCopies[i]).NumberOfLanes = ((KnowledgeControl)cCopies[i]).PreviousBlocks.Count;
                    }
                    if (cKnowledgeControl._nextBlocks != null)
                    {
                        for (int j = cKnowledgeControl._nextBlocks.Count - 1; j >= 0; j--)
                        {
                            int cIndex = SelectedCymetoControls.IndexOf(cKnowledgeControl._nextBlocks[j]);
                            if (cIndex < 0)
                            {
                                ((KnowledgeControl)cCopies[i])._nextBlocks.RemoveAt(j);
                            }
                            else
                            {
                                ((KnowledgeControl)cCopies[i])._nextBlocks[j] = cCopies[cIndex];
                            }
                        }
                    }
                    ((KnowledgeControl)cCopies[i]).IsPathValid = false;
                }
                // The second argument asks the clipboard to keep the data after the application
                // exits.
                Clipboard.SetDataObject(new DataObject(cCopies), true);
                if (BlocksCopiedToClipboard != null) { BlocksCopiedToClipboard(this, null); }
            }
        }

        internal void PasteFromClipboard()
        {
            // Pasting is ignored while scrolling or setting the view; unlike the mouse handlers, a
            // running selection does not block it.
            if (ScrollingOrSettingView) { return; }

            IDataObject cDataObject = Clipboard.GetDataObject();
            if (cDataObject.GetDataPresent(typeof(CymetoControlCollection)))
            {
                RepaintWait = true;
                CymetoControlCollection cCopies = (CymetoControlCollection)cDataObject.GetData(typeof(CymetoControlCollection));
                // Every pasted block is shifted by the offset that moves the first copy's body
                // start to the centre of the visible area, so their layout relative to each other
                // is kept. The centre in canvas units is -Translate + size / 2 / ScaleFactor. For
                // example, Width 800, ScaleFactor 2 and TranslateX -100 give 100 + 200 = 300.
                PointF cOldLocation = ((KnowledgeControl)cCopies[0])._bodyStart;
                PointF cNewLocation = new PointF(
                    -TranslateX + Width / 2 / ScaleFactor,
                    -TranslateY + Height / 2 / ScaleFactor);

                for (int i = 0; i < cCopies.Count; i++)
                {
                    KnowledgeControl cCurrentBlock = (KnowledgeControl)cCopies[i];
                    // Blocks that came back from the clipboard have their non-serialized objects
                    // rebuilt before use.
                    cCurrentBlock.InitializeNonSerializedObjects();
                    // Column references in a pasted block are swapped for the matching columns of
                    // this panel's Library, or null if there is none. The owner back-references
                    // are set again. Type tests are exact, so subclasses are not covered.
                    if (cCurrentBlock.GetType() == typeof(FilterControl))
                    {
                        ((FilterControl)cCurrentBlock).Filter.Column = FindColumnInLibrary(((FilterControl)cCurrentBlock).Filter.Column);
                        ((FilterControl)cCurrentBlock).Filter.Column2 = FindColumnInLibrary(((FilterControl)cCurrentBlock).Filter.Column2);
                    }
                    else if (cCurrentBlock.GetType() == typeof(AggregateSummaryControl))
                    {
                        AggregateSummaryControl cAggregateSummaryControl = (AggregateSummaryControl)cCurrentBlock;
                        cAggregateSummaryControl.Aggregate.ParentKnowledgeControl = cAggregateSummaryControl;
                        for (int j = 0; j < cAggregateSummaryControl.Aggregate.Aggregates.Count; j++)
                        {
                            cAggregateSummaryControl.Aggregate.Aggregates[j].Column = FindColumnInLibrary(cAggregateSummaryControl.Aggregate.Aggregates[j].Column);
                        }
                        cAggregateSummaryControl.IsPathValid = false;
                    }
                    else if (cCurrentBlock.GetType() == typeof(AggregateDetailControl))
                    {
                        AggregateDetailControl cAggregateDetailControl = (AggregateDetailControl)cCurrentBlock;
                        cAggregateDetailControl.Grid.ParentKnowledgeControl = cAggregateDetailControl;
                        for (int j = 0; j < cAggregateDetailControl.Grid.Columns.Count; j++)
                        {
                            cAggregateDetailControl.Grid.Columns[j].Column = FindColumnInLibrary(cAggregateDetailControl.Grid.Columns[j].Column);
                        }
                        cAggregateDetailControl.IsPathValid = false;
                    }
                    else if (cCurrentBlock.GetType() == typeof(ParallelSetControl))
                    {
                        ParallelSetControl cParallelSetControl = (ParallelSetControl)cCurrentBlock;
                        cParallelSetControl.ParallelSet.ParentKnowledgeControl = cParallelSetControl;
                        for (int j = 0; j < cParallelSetControl.ParallelSet.ParallelDimensions.Count; j++)
                        {
                            cParallelSetControl.ParallelSet.ParallelDimensions[j].Column = FindColumnInLibrary(cParallelSetControl.ParallelSet.ParallelDimensions[j].Column);
                        }
                        cParallelSetControl.IsPathValid = false;
                    }
                    cCurrentBlock.IsPathValid = false;
                    AddBlock(cCurrentBlock);
                    cCurrentBlock.MoveBlockTo(cOldLocation, cNewLocation);
                }
                // The pasted blocks become the new selection. RepaintWait is cleared only after
                // all blocks are added and moved.
                SetSelectedBlocks(cCopies);
                RepaintWait = false;
                Invalidate();
            }
        }

        internal void DeleteSelectedBlocks()
        {
            RepaintWait = true;

            // Each block is disconnected before it is removed from CymetoControls.
            // SelectedCymetoControls is cleared only after the loop, so the indices stay stable
            // while it runs.
            for (int i = 0; i < SelectedCymetoControls.Count; i++)
            {
                ((KnowledgeControl)SelectedCymetoControls[i]).DisconnectBlock();
                CymetoControls.Remove(SelectedCymetoControls[i]);
            }
            SelectedCymetoControls.Clear();
            RepaintWait = false;
            Invalidate();
        }

        /// <summary>
        /// Resolves a column in three steps, each of which can fail and return null: the DAL in
        /// Doc.Dals similar to the column's table provider, then the similar table in Library,
        /// which must use that same DAL object, then the similar column in that table. Null input
        /// returns null.
        /// </summary>
        internal DBColumn FindColumnInLibrary(DBColumn copyOfColumn)
        {
            if (copyOfColumn == null)
            {
                return null;
            }
            DAL copyOfColumnDAL = Doc.Dals.GetSimilar(copyOfColumn.Table.Provider);
            if (copyOfColumnDAL != null)
            {
                DBTable libraryTable = Library.Tables.GetSimilar(copyOfColumn.Table);
                if (libraryTable != null)
                {
                    if (libraryTable.Provider == copyOfColumnDAL)
                    {
                        DBColumn libraryColumn = libraryTable.Columns.GetSimilar(copyOfColumn);
                        if (libraryColumn != null)
                        {
                            return libraryColumn;
                        }
                    }
                }
            }
            return null;
        }
    }
}
