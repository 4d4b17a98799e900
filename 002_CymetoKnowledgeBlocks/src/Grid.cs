/*
 * Lays out, draws and handles mouse interaction for a titled result table that is rendered inside
 * a parent KnowledgeControl's padded text area. GetTitleAndGridBounds must run before Paint or any
 * hit-test, because it computes the title rectangle, the grid origin and _gridBounds that the
 * others read. Mouse events from the parent are rotated back into unrotated grid coordinates. A
 * left press on the header row starts a column resize near a right edge or a column move
 * elsewhere, mouse moves then apply it, and mouse up commits a move through GridColumns.MoveTo.
 * Setters for user-visible settings push "unsaved" up to the parent's Parent through ChangesSaved.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class Grid
    {
        // grid title and format attributes
        private StringAlignment _titleFormatAlignment = StringAlignment.Center;
        private StringAlignment _titleFormatLineAlignment = StringAlignment.Center;

        // title and format methods
        private string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                ChangesSaved = false;
            }
        }

        // grid rows and columns
        private Rows _rows = new Rows();
        private GridColumns _columns = new GridColumns();

        // grid cell attributes
        private float _rowHeight = 16;
        /// <summary>
        /// Header captions are drawn on one line and cut with an ellipsis; Paint separately flags
        /// the cut captions so the full caption can appear as a tooltip.
        /// </summary>
        private StringAlignment _columnHeaderFormatAlignment = StringAlignment.Center;
        private StringAlignment _columnHeaderFormatLineAlignment = StringAlignment.Center;
        private StringTrimming _columnHeaderFormatTrimming = StringTrimming.EllipsisCharacter;
        private StringFormatFlags _columnHeaderFormatFormatFlags = StringFormatFlags.NoWrap;

        // cell access methods
        public KnowledgeControl ParentKnowledgeControl
        {
            get
            {
                return _parentKnowledgeControl;
            }
            set
            {
                if (_parentKnowledgeControl != null)
                {
                    _parentKnowledgeControl.MouseMove -= this.ParentKnowledgeControl_MouseMove;
                    _parentKnowledgeControl.MouseDown -= this.ParentKnowledgeControl_MouseDown;
                    _parentKnowledgeControl.MouseUp -= this.ParentKnowledgeControl_MouseUp;
                }
                _parentKnowledgeControl = value;
                if (value != null)
                {
                    _parentKnowledgeControl.MouseMove += this.ParentKnowledgeControl_MouseMove;
                    _parentKnowledgeControl.MouseDown += this.ParentKnowledgeControl_MouseDown;
                    _parentKnowledgeControl.MouseUp += this.ParentKnowledgeControl_MouseUp;
                }

            }
        }
        /// <summary>
        /// True while a resize or move started by a press on the header row is in progress. Set in
        /// SetResizeMoveColumn on mouse down and cleared on mouse up.
        /// </summary>
        public bool HasFocus
        {
            get
            {
                return _hasFocus;
            }
            set
            {
                _hasFocus = value;
            }
        }

        public Rows Rows
        {
            get
            {
                return _rows;
            }
            set
            {
                _rows = value;
            }
        }

        public GridColumns Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }

        /// <summary>
        /// The unsaved flag is raised only on a real change, which matters because
        /// GetTitleAndGridBounds assigns this on every layout pass.
        /// </summary>
        public float RowHeight
        {
            get
            {
                return _rowHeight;
            }
            set
            {
                if (_rowHeight != value)
                {
                    ChangesSaved = false;
                }
                _rowHeight = value;
            }
        }

        /// <summary>
        /// The available area is the parent's text area minus its padding; Height and Location
        /// below apply the same inset.
        /// </summary>
        public float Width
        {
            get
            {
                return _parentKnowledgeControl.TextWidth - _parentKnowledgeControl.TextBackPadding.Horizontal;
            }
        }

        public float Height
        {
            get
            {
                return _parentKnowledgeControl.TextHeight - _parentKnowledgeControl.TextBackPadding.Vertical;

            }
        }

        public StringAlignment Alignment
        {
            get
            {
                return _parentKnowledgeControl.TextAlignment;
            }
        }

        public StringAlignment LineAlignment
        {
            get
            {
                return _parentKnowledgeControl.TextLineAlignment;
            }
        }

        /// <summary>
        /// The top-left corner of the padded area: the parent's TextLocation moved right by the
        /// left padding and down by the top padding.
        /// </summary>
        public PointF Location
        {
            get
            {
                PointF loc = _parentKnowledgeControl.TextLocation;
                return new PointF(loc.X + _parentKnowledgeControl.TextBackPadding.Left,
                    _parentKnowledgeControl.TextLocation.Y + _parentKnowledgeControl.TextBackPadding.Top);
            }
        }

        public Font Font
        {
            get
            {
                return _parentKnowledgeControl.Font;
            }
        }

        public Color ForeColor
        {
            get
            {
                return _parentKnowledgeControl.ForeColor;
            }
        }




        /// <summary>
        /// Write-only. The value goes to the owning control's Parent when both exist, and is
        /// silently dropped otherwise.
        /// </summary>
        private bool ChangesSaved
        {
            set
            {
                if (_parentKnowledgeControl != null)
                {
                    if (_parentKnowledgeControl.Parent != null)
                    {
                        _parentKnowledgeControl.Parent.ChangesSaved = value;
                    }
                }
            }
        }

        // grouping functions
        private bool _groupBy;
        /// <summary>
        /// Switches header captions to AggregateCaption and makes Cell.Text format by aggregate
        /// type.
        /// </summary>
        public bool GroupBy
        {
            get
            {
                return _groupBy;
            }
            set
            {
                _groupBy = value;
                ChangesSaved = false;
            }
        }
        private bool _selectDistinct;
        public bool SelectDistinct
        {
            get
            {
                return _selectDistinct;
            }
            set
            {
                _selectDistinct = value;
                ChangesSaved = false;
            }
        }

        // result display max rows
        private int _displayMaxRows = 10;
        public int DisplayMaxRows
        {
            get
            {
                return _displayMaxRows;
            }
            set
            {
                _displayMaxRows = value;
                ChangesSaved = false;
            }
        }

        #region Mouse Manipulation

        /// <summary>
        /// A value of -1 means nothing is hovered. Row 0 is the header, and rows 1 to Rows.Count
        /// map to Rows[row - 1].
        /// </summary>
        private int _mouseOverCol = -1;
        private int _mouseOverRow = -1;
        public int MouseOverCol
        {
            get
            {
                return _mouseOverCol;
            }
            set
            {
                _mouseOverCol = value;
            }
        }

        public int MouseOverRow
        {
            get
            {
                return _mouseOverRow;
            }
            set
            {
                _mouseOverRow = value;
            }
        }

        /// <summary>
        /// These hold the column index being moved or resized, or -1 for none. The half-width is
        /// the number of pixels on each side of a column's right edge that count as its resize
        /// handle.
        /// </summary>
        private int _moveColumn = -1;
        private int _resizeColumn = -1;
        private int _resizeColumnRangeHalfWidth = 5;

        public int MoveColumn
        {
            get
            {
                return _moveColumn;
            }
        }
        public int ResizeColumn
        {
            get
            {
                return _resizeColumn;
            }
        }

        /// <summary>
        /// A gap index from 0 to Columns.Count, where gap i lies just before column i and gap Count
        /// is after the last column.
        /// </summary>
        private int _moveColumnNewPosition = -1;

        public int MoveColNewPosition
        {
            get
            {
                return _moveColumnNewPosition;
            }
        }

        /// <summary>
        /// _canMove and _canResize are hover hints only. _oldMouse is the last mouse position, and
        /// resizing measures its width change from it.
        /// </summary>
        private bool _canMove = false;
        private bool _canResize = false;
        private PointF _oldMouse = new PointF(0, 0);

        public bool CanMove
        {
            get
            {
                return _canMove;
            }
        }
        public bool CanResize
        {
            get
            {
                return _canResize;
            }
        }

        private bool _hasFocus = false;

        #endregion

        public Grid()
        {

        }

        /// <summary>
        /// Reads the layout fields from the latest GetTitleAndGridBounds call. It draws the title,
        /// the header row, the data rows and, during a move, the drop indicator. It also records
        /// the caption and cell truncation flags that tooltips depend on, so tooltips reflect the
        /// last paint.
        /// </summary>
        public void Paint(Graphics g)
        {
            int column;
            int row;

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            SolidBrush b;

            // draw title
            b = new SolidBrush(ForeColor);
            StringFormat sf = new StringFormat();
            sf.Alignment = this._titleFormatAlignment;
            sf.LineAlignment = this._titleFormatLineAlignment;

            g.DrawString(_title, Font, b, _titleBounds, sf);

            b.Dispose();
            sf.Dispose();


            // draw column header row
            float startX = _gridStartX;
            float startY = _gridStartY;
            b = new SolidBrush(ForeColor);
            Pen gridPen = new Pen(Color.Black);
            StringFormat headerFormat = new StringFormat();
            headerFormat.Alignment = _columnHeaderFormatAlignment;
            headerFormat.LineAlignment = _columnHeaderFormatLineAlignment;
            headerFormat.Trimming = _columnHeaderFormatTrimming;
            headerFormat.FormatFlags = _columnHeaderFormatFormatFlags;

            RectangleF cellBounds;
            string caption;
            for (column = 0; column < this.Columns.Count; column++)
            {
                // Zero-width columns are not drawn, but startX still advances by their width of 0,
                // so the following columns line up.
                if (this.Columns[column].Width > 0)
                {
                    cellBounds = new RectangleF(startX, startY, this.Columns[column].Width, this.RowHeight);
                    if (this.GroupBy)
                    {
                        caption = this.Columns[column].AggregateCaption;
                    }
                    else
                    {
                        caption = this.Columns[column].Column.ColumnCaption;
                    }
                    // A caption counts as truncated when its full single-line width exceeds the
                    // cell width.
                    if (g.MeasureString(caption, Font).Width > cellBounds.Width)
                    {
                        this.Columns[column].GridColumnCaptionTruncated = true;
                    }
                    else
                    {
                        this.Columns[column].GridColumnCaptionTruncated = false;
                    }
                    g.DrawRectangle(gridPen, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);


                    if (this.GroupBy)
                    {
                        g.DrawString(caption, this.Font, b, cellBounds, headerFormat);
                    }
                    else
                    {
                        g.DrawString(caption, this.Font, b, cellBounds, headerFormat);
                    }


                }
                startX += this.Columns[column].Width;
            }
            b.Dispose();
            gridPen.Dispose();
            headerFormat.Dispose();

            // Draw the actual grid result readonly cells (some may be preview if result not valid).
            startX = _gridStartX;
            // Data rows start one row height below the header.
            startY += this.RowHeight;
            b = new SolidBrush(ForeColor);
            gridPen = new Pen(Color.Black);

            if (this.Columns.Count > 0)
            {
                // The whole body is skipped unless the first column holds a valid result, leaving
                // only the header drawn. Later columns may still be invalid and then show a
                // "<<tag>>" placeholder in each row.
                if (this.Columns[0].ResultValid)
                {
                    for (row = 0; row < this.Rows.Count; row++)
                    {
                        for (column = 0; column < this.Columns.Count; column++)
                        {
                            if (this.Columns[column].Width > 0)
                            {
                                cellBounds = new RectangleF(startX, startY, this.Columns[column].Width, this.RowHeight);
                                g.DrawRectangle(gridPen, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);

                                SizeF cellTextSize;
                                string cellText = "";
                                if (this.Columns[column].ResultValid)
                                {
                                    cellText = this.Rows[row][column].Text;
                                }
                                else
                                {
                                    cellText = "<<" + this.Columns[column].AggregateTag + ">>";
                                }
                                cellTextSize = g.MeasureString(cellText, Font);
                                // The truncation flag is written only for valid columns; the
                                // tooltip code checks ResultValid before reading it.
                                if (this.Columns[column].ResultValid)
                                {
                                    if (cellTextSize.Width > this.Columns[column].Width)
                                    {
                                        Rows[row][column].CellResultTruncated = true;
                                    }
                                    else
                                    {
                                        Rows[row][column].CellResultTruncated = false;
                                    }
                                    g.DrawString(this.Rows[row][column].Text, this.Font, b, cellBounds, this.Columns[column].ColumnCellFormat);
                                }
                                else
                                {
                                    g.DrawString("<<" + this.Columns[column].AggregateTag + ">>", this.Font, b, cellBounds, this.Columns[column].ColumnCellFormat);
                                    // draw preview row
                                }
                            }
                            startX += this.Columns[column].Width;
                        }
                        startY += this.RowHeight;
                        startX = _gridStartX;
                    }
                }
            }
            b.Dispose();
            gridPen.Dispose();

            // The drop indicator is drawn only while this grid owns a move and exactly one control
            // is selected.
            if (this.HasFocus && _parentKnowledgeControl.Parent.SelectedCymetoControls.Count == 1)
            {
                if (this._moveColumn > -1 && this._moveColumnNewPosition > -1)
                {
                    DrawMoveColumnNewPosition(g);
                }
            }
        }

        /// <summary>
        /// Gaps _moveColumn and _moveColumn + 1 lie on either side of the dragged column, and
        /// dropping there leaves the order unchanged, so no bar is drawn for them. Otherwise the
        /// widths before the gap are summed: with widths 50, 60 and 70 from X = 10, gap 2 gives x =
        /// 120 and a 5-pixel orange bar from 117.5 to 122.5 over the header row.
        /// </summary>
        private void DrawMoveColumnNewPosition(System.Drawing.Graphics g)
        {
            if (_moveColumnNewPosition < _moveColumn || _moveColumnNewPosition > _moveColumn + 1)
            {
                float x = _gridBounds.X;
                for (int i = 0; i < _moveColumnNewPosition; i++)
                {
                    x += _columns[i].Width;
                }
                RectangleF indicator = new RectangleF(x - 2.5f, _gridStartY, 5, RowHeight);
                SolidBrush b2 = new SolidBrush(Color.Orange);
                g.FillRectangle(b2, indicator.X, indicator.Y, indicator.Width, indicator.Height);
                b2.Dispose();
            }
        }

        private RectangleF _gridBounds;
        private RectangleF _titleBounds;



        private float _gridStartX;
        private float _gridStartY;

        private float _gridWidth;
        private float _gridHeight;

        /// <summary>
        /// Sets RowHeight from the font and takes the grid width as the sum of the column widths.
        /// The grid height covers the header plus every row in Rows. The title is placed directly
        /// above the grid, and the title-plus-grid block is aligned inside the padded area
        /// according to the parent's alignments. Stores the results for Paint and the mouse code,
        /// and returns the combined bounds.
        /// </summary>
        public RectangleF GetTitleAndGridBounds(System.Drawing.Graphics g)
        {
            RowHeight = g.MeasureString("A", Font).Height;

            _gridWidth = 0;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                this._gridWidth += this.Columns[i].Width;
            }

            SizeF textsize;

            // The title wraps within whichever is wider, the grid or the available area.
            textsize = g.MeasureString(_title, Font, (int)Math.Max((double)_gridWidth, (double)Width));
            _gridHeight = RowHeight * (Rows.Count + 1);

            // Title and grid are aligned independently on the horizontal axis. For Center with
            // Location.X 10, Width 200, grid width 100 and title width 80, the grid starts at 60
            // and the title at 70.
            switch (Alignment)
            {
                case StringAlignment.Center:	//c
                    _titleBounds.X = Location.X + Width / 2 - textsize.Width / 2;
                    _gridStartX = Location.X + Width / 2 - this._gridWidth / 2;
                    break;
                case StringAlignment.Far:		//r
                    _titleBounds.X = Location.X + Width - textsize.Width;
                    _gridStartX = Location.X + Width - this._gridWidth;
                    break;
                case StringAlignment.Near:		//l
                    _titleBounds.X = Location.X;
                    _gridStartX = Location.X;
                    break;
                default:
                    _gridStartX = Location.X;
                    break;

            }

            // Vertically the title and grid move as one block. For Far the block's bottom meets
            // the area's bottom; for Center the block's middle meets the area's middle.
            switch (LineAlignment)
            {
                case StringAlignment.Center:	//m
                    _titleBounds.Y = Location.Y + Height / 2 - textsize.Height / 2 - this._gridHeight / 2;
                    _gridStartY = _titleBounds.Y + textsize.Height;
                    break;
                case StringAlignment.Far:		//b
                    _titleBounds.Y = Location.Y + Height - textsize.Height - _gridHeight;
                    _gridStartY = _titleBounds.Y + textsize.Height;
                    break;
                case StringAlignment.Near:		//t
                    _titleBounds.Y = Location.Y;
                    _gridStartY = Location.Y + textsize.Height;
                    break;
                default:
                    _titleBounds.Y = Location.Y;
                    _gridStartY = Location.Y + textsize.Height;
                    break;
            }

            _titleBounds.Width = textsize.Width;
            _titleBounds.Height = textsize.Height;

            // Hit-testing and the drop indicator use _gridBounds, which keeps its old value until
            // this method runs again.
            _gridBounds = new RectangleF(_gridStartX, _gridStartY, _gridWidth, _gridHeight);

            // X is the smaller of the two left edges, Y is the title's top, the width is the
            // larger of the two widths, and the height is the sum of the two heights.
            RectangleF bounds = new RectangleF(Math.Min(_titleBounds.X, _gridBounds.X), _titleBounds.Y,
                Math.Max(_titleBounds.Width, _gridBounds.Width), _titleBounds.Height + _gridBounds.Height);
            return bounds;
        }

        /// <summary>
        /// Marks the column at index and every column to its right as invalid, so Paint shows
        /// placeholders for them. An index at or past Count changes no column but still raises the
        /// unsaved flag.
        /// </summary>
        public void InvalidateFromColumns(int index)
        {
            for (int i = index; i < this.Columns.Count; i++)
            {
                this.Columns[i].ResultValid = false;
            }
            ChangesSaved = false;
        }


        /// <summary>
        /// Ignored while the parent is scrolling, setting its view or selecting. Otherwise it
        /// updates hover state and then continues any resize or move in progress.
        /// </summary>
        private void ParentKnowledgeControl_MouseMove(object sender, MouseEventArgs e)
        {

            if (!_parentKnowledgeControl.Parent.ScrollingOrSettingViewOrSelecting)
            {

                PointF loc;

                loc = this.GetMouseLocation();

                // moving column
                if (this._gridBounds.Contains(loc))
                {
                    // Inside the grid, the hovered cell drives the tooltip. Without focus only the
                    // move and resize hints are refreshed, because a false mouseDown never starts
                    // an operation.
                    OverCell(loc);

                    if (!_hasFocus)
                    {
                        SetResizeMoveColumn(loc, false);
                    }

                }
                else
                {
                    // Leaving the grid clears the hover and tooltip. Operation state is cleared
                    // only when no operation owns focus, so a drag keeps working outside the grid.
                    SetMouseOverCell(-1, -1);
                    if (!_hasFocus)
                    {
                        _moveColumn = -1;
                        _resizeColumn = -1;
                        _canMove = false;
                        _canResize = false;
                    }
                }
                if (_parentKnowledgeControl.Parent.SelectedCymetoControls.Count == 1)
                {
                    MoveOrResizeColumn();
                }
            }
        }

        /// <summary>
        /// Acts only while a press on the header row has given focus and exactly one control is
        /// selected. It applies a resize, or else tracks the drop gap of a move.
        /// </summary>
        public void MoveOrResizeColumn()
        {
            PointF loc;

            loc = this.GetMouseLocation();

            if (this._hasFocus && _parentKnowledgeControl.Parent.SelectedCymetoControls.Count == 1)
            {
                if (this._resizeColumn != -1 && _resizeColumn < this._columns.Count)
                {
                    // The width changes by the horizontal mouse movement since the last event,
                    // clamped at 0. For example, width 50 with the mouse going from x 100 to 112
                    // gives 62. _oldMouse is updated on every pass, so each delta is incremental.
                    float delta = loc.X - _oldMouse.X;
                    float newWidth = Math.Max(0, _columns[this._resizeColumn].Width + delta);
                    if (newWidth != this._columns[this._resizeColumn].Width)
                    {
                        _columns[this._resizeColumn].Width = newWidth;
                        ChangesSaved = false;
                        _parentKnowledgeControl.Parent.Refresh();
                    }
                    _oldMouse = loc;
                }
                else
                {
                    if (_moveColumn != -1)
                    {
                        // A point left of a column's midpoint selects the gap before it, and a
                        // point in its right half selects the gap after it. With widths 50 and 50
                        // from x 0, a mouse at 70 falls in the left half of column 1 and gives gap
                        // 1. Past the last column the gap is left unchanged.
                        float x = _gridBounds.X;
                        int oldMoveColumnNewPosition = _moveColumnNewPosition;
                        for (int i = 0; i < _columns.Count; i++)
                        {
                            if (loc.X < x + _columns[i].Width / 2)
                            {
                                _moveColumnNewPosition = i;
                                if (_moveColumnNewPosition != oldMoveColumnNewPosition)
                                {
                                    _parentKnowledgeControl.Parent.Refresh();
                                }
                                break;
                            }
                            else if (loc.X < x + _columns[i].Width)
                            {
                                _moveColumnNewPosition = i + 1;
                                if (_moveColumnNewPosition != oldMoveColumnNewPosition)
                                {
                                    _parentKnowledgeControl.Parent.Refresh();
                                }
                                break;
                            }
                            x += _columns[i].Width;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commits a move only when the drop gap would change the order. MoveTo reorders the
        /// columns but not the cells in each Row, and the invalidation starts at the lower of the
        /// two indices so the shifted columns show placeholders. Move, resize and focus state are
        /// cleared in every case, even when the event is otherwise ignored.
        /// </summary>
        private void ParentKnowledgeControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_parentKnowledgeControl.Parent.ScrollingOrSettingViewOrSelecting)
            {
                if (_parentKnowledgeControl.Parent.SelectedCymetoControls.Count == 1)
                {
                    if (_moveColumn != -1 && _moveColumnNewPosition != -1)
                    {
                        // check that it has actually changed.
                        if (_moveColumnNewPosition < _moveColumn || _moveColumnNewPosition > _moveColumn + 1)
                        {
                            _columns.MoveTo(_moveColumn, _moveColumnNewPosition);
                            InvalidateFromColumns(Math.Min(_moveColumn, _moveColumnNewPosition));
                            _parentKnowledgeControl.Parent.Refresh();
                        }
                    }
                }
            }
            _moveColumn = -1;
            _resizeColumn = -1;
            _hasFocus = false;
        }

        private KnowledgeControl _parentKnowledgeControl;
        /// <summary>
        /// Only the left button can start a resize or move, and only when the press lands on the
        /// header row.
        /// </summary>
        private void ParentKnowledgeControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!_parentKnowledgeControl.Parent.ScrollingOrSettingViewOrSelecting)
            {
                if (e.Button == MouseButtons.Left)
                {
                    PointF loc = this.GetMouseLocation();
                    SetResizeMoveColumn(loc, true);
                }
            }
        }

        /// <summary>
        /// The mouse position comes from the parent's Parent. It is rotated by the negative of the
        /// text rotation around the text start point, which maps it into the grid's unrotated
        /// coordinates so rotated grids hit-test against _gridBounds correctly.
        /// </summary>
        private PointF GetMouseLocation()
        {
            PointF[] loc = new PointF[1];
            loc[0] = this._parentKnowledgeControl.Parent.MouseLocation;

            Matrix rotate = new Matrix();
            rotate.RotateAt(-_parentKnowledgeControl._textRotation, _parentKnowledgeControl._textStartPoint);
            rotate.TransformPoints(loc);
            rotate.Dispose();
            return loc[0];

        }


        /// <summary>
        /// Finds the column under the point and whether the point is on a resize handle. On the
        /// header row it sets the hints and, when mouseDown is true, starts the operation and takes
        /// focus. Any other row clears all move, resize and focus state.
        /// </summary>
        private void SetResizeMoveColumn(PointF location, bool mouseDown)
        {
            float x = _gridBounds.X;
            float y = _gridBounds.Y;

            int col1 = -1;
            int col = -1;

            double row = -1;

            float leftX;
            float rightX;

            // process column
            for (int i = 0; i < Columns.Count; i++)
            {
                // The handle runs from 5 pixels left of the column's right edge to 5 pixels right
                // of it, but never left of the column's own left edge. With widths 50 and 50 from
                // 0, a point at 52 sets col1 = 0 and col = 1, and the resize wins. Later matches
                // overwrite earlier ones.
                leftX = Math.Max(x, x + Columns[i].Width - _resizeColumnRangeHalfWidth);
                rightX = x + Columns[i].Width + _resizeColumnRangeHalfWidth;

                if (location.X >= leftX && location.X <= rightX)
                {
                    col1 = i;
                    _oldMouse = location;
                }
                else if (location.X >= x && location.X <= x + Columns[i].Width)
                {
                    col = i;
                    _oldMouse = location;
                }
                x += Columns[i].Width;
            }

            // The row is measured from the grid top, with 0 for the header. Floor makes points
            // above the grid negative.
            row = Math.Floor((location.Y - y) / RowHeight);

            // only want to be able to do operations with the mouse over the first grid row.
            if (row == 0)
            {
                // column resize...
                if (col1 > -1)
                {
                    if (mouseDown)
                    {
                        _resizeColumn = col1;
                        _hasFocus = true; // keep focus if resizing is invoked whilst on this row
                    }
                    _canResize = true;
                    _moveColumn = -1;
                    _canMove = false;
                }
                else if (col > -1)
                {
                    if (mouseDown)
                    {
                        _moveColumn = col;
                        _moveColumnNewPosition = _moveColumn;
                        _hasFocus = true; // keep focus if moving is invoked whilst on this row
                    }
                    _canMove = true;
                    _canResize = false;
                    _resizeColumn = -1;
                }
                else
                {
                    // The point is on the header row but over no column: the hints and focus are
                    // cleared, while _moveColumn and _resizeColumn are left as they were.
                    _canMove = false;
                    _canResize = false;
                    _hasFocus = false;
                }
            }
            else
            {
                _moveColumn = -1;
                _canMove = false;

                _canResize = false;
                _resizeColumn = -1;
                _hasFocus = false;
            }



        }

        /// <summary>
        /// Scans the columns from the left and stops at the first match, so a shared boundary
        /// belongs to the left column. When no column matches, row stays -1. A computed row that is
        /// negative or beyond Rows.Count also becomes -1, which clears the hover.
        /// </summary>
        private void OverCell(PointF location)
        {
            float x = _gridStartX;

            int col = -1;

            double row = -1;

            for (int i = 0; i < Columns.Count; i++)
            {
                if (location.X >= x && location.X <= x + Columns[i].Width)
                {
                    col = i;
                    break;
                }
                x += Columns[i].Width;
            }

            if (col > -1)
            {
                row = Math.Truncate((location.Y - _gridStartY) / RowHeight);
                if (row < 0 || row > Rows.Count)
                {
                    row = -1;
                }
            }

            this.SetMouseOverCell(col, (int)row);
        }


        /// <summary>
        /// A -1 for either coordinate clears both and the tooltip. Otherwise the tooltip is
        /// recomputed only when the hovered cell actually changes, so repeated moves within one
        /// cell leave it alone.
        /// </summary>
        public void SetMouseOverCell(int col, int row)
        {
            if (col == -1 || row == -1)
            {
                _mouseOverCol = -1;
                _mouseOverRow = -1;
                _parentKnowledgeControl.ToolTipText = "";
            }
            else
            {
                if (_mouseOverCol != col || _mouseOverRow != row)
                {
                    _mouseOverCol = col;
                    _mouseOverRow = row;

                    // On the header row the tooltip shows the full caption, but only if Paint
                    // flagged it as truncated; the caption source follows GroupBy.
                    if (row == 0)
                    {
                        if (col < Columns.Count)
                        {
                            if (this.Columns[col].GridColumnCaptionTruncated)
                            {
                                if (_groupBy)
                                {
                                    _parentKnowledgeControl.ToolTipText = this.Columns[col].AggregateCaption;
                                }
                                else
                                {
                                    _parentKnowledgeControl.ToolTipText = Columns[col].Column.ColumnCaption;
                                }
                            }
                            else
                            {
                                _parentKnowledgeControl.ToolTipText = "";
                            }
                        }
                        else
                        {
                            _parentKnowledgeControl.ToolTipText = "";
                        }
                    }
                    else if (row > 0 && row <= Rows.Count)
                    {
                        if (col < Columns.Count)
                        {
                            if (this.Columns[col].ResultValid && this.Rows[row - 1][col].CellResultTruncated)
                            {
                                if (this.Columns[col].ResultValid)
                                {
                                    _parentKnowledgeControl.ToolTipText = this.Rows[row - 1][col].Text;
                                }
                                else
                                {
                                    _parentKnowledgeControl.ToolTipText = "<<" + this.Columns[col].AggregateTag + ">>";
                                }
                            }
                            else
                            {
                                _parentKnowledgeControl.ToolTipText = "";
                            }
                        }
                        else
                        {
                            _parentKnowledgeControl.ToolTipText = "";
                        }
                    }
                    else
                    {
                        _parentKnowledgeControl.ToolTipText = "";
                    }

                }
            }

        }

    }
}
