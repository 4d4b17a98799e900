/*
 * Draws one database table as a box with a bold caption header, a collapsible Relations section
 * and a collapsible Columns section, plus left and right resize handles while it is selected. The
 * Relations section lists, for each attached relation, the columns that relation uses. Each row in
 * the Columns section has a toggle dot, green or red according to whether the column is used in
 * analysis. Layout is lazy: changes to width, location, font, columns, the relation list or an
 * expand state set _recalc, and the next Paint runs RecalcTableControl before drawing. That pass
 * stacks rows downward from Location.Y, writes each RelationControl's ParentRectangle or
 * ChildRectangle, fills _columnsRectangles, sets Height and repositions the resize handles. The
 * hit-test helpers read whatever rectangles the last layout left behind.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cymeto.KnowledgeBlocks.Properties;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class TableControl : CymetoControl
    {
        /// <summary>
        /// Only replace this through Table, which rewires the column events and resizes
        /// _columnsRectangles.
        /// </summary>
        private DBTable _table;

        /// <summary>
        /// Dirty flag for layout. It is cleared only at the end of RecalcTableControl, which does
        /// nothing while Parent is null.
        /// </summary>
        private bool _recalc;

        /// <summary>
        /// Vertical means Top plus Bottom and Horizontal means Left plus Right. With the
        /// constructor's values: header Vertical 6, relation Horizontal 20 and Vertical 2, column
        /// Horizontal 6 and Vertical 1.
        /// </summary>
        private Padding _headerInnerPadding;
        private Padding _textInnerPadding;
        private Padding _relationOuterPadding;
        private Padding _columnOuterPadding;

        public DBTable Table
        {
            get { return _table; }
            // The old table's handlers are removed first so its column events stop reaching this
            // control. The rectangle list is then refilled with one empty entry per column of the
            // new table, because layout writes to it by index.
            set
            {
                if (_table != null)
                {
                    _columnsRectangles.Clear();
                    _table.ColumnAdded -= ColumnAddedDeleted;
                    _table.ColumnDeleted -= ColumnAddedDeleted;
                }

                _table = value;

                if (_table != null)
                {
                    for (int i = 0; i < _table.Columns.Count; i++)
                        _columnsRectangles.Add(new RectangleF());

                    _table.ColumnAdded += ColumnAddedDeleted;
                    _table.ColumnDeleted += ColumnAddedDeleted;
                }

                if (Parent != null) 
                    Parent.ChangesSaved = false;
            }
        }

        /// <summary>
        /// Rebuilds the rectangle list so its count again equals Columns.Count, then requests a
        /// relayout, since the rows below the change shift.
        /// </summary>
        private void ColumnAddedDeleted(object sender, EventArgs e)
        {
            _columnsRectangles.Clear();
            for (int i = 0; i < _table.Columns.Count; i++)
                _columnsRectangles.Add(new RectangleF());

            _recalc = true;
            if (Parent != null) Parent.ChangesSaved = false;


        }

        /// <summary>
        /// Start colour of the horizontal background gradient; the constructor copies it into
        /// BackColor.
        /// </summary>
        private Color _backColor = Color.LightSkyBlue;

        private RectangleF _headerRectangle = new RectangleF();

        public RectangleF TableHeader
        {
            get { return _headerRectangle; }
        }

        private bool _relationsExpanded = true;

        /// <summary>
        /// Header row of the Relations section, which holds the expand or collapse icon. While the
        /// section is collapsed, relation lines attach to this row.
        /// </summary>
        private RectangleF _relationsExpColRectangle = new RectangleF();

        public RectangleF RelationsExpColRectangle
        {
            get { return _relationsExpColRectangle; }
        }

        /// <summary>
        /// Requests a relayout and also moves the handles immediately, using the current Height.
        /// </summary>
        public override float Width
        {
            get { return base.Width; }
            set
            {
                base.Width = value;
                _recalc = true;
                RecalcResizeers();
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }

        /// <summary>
        /// Only requests a relayout; the handles move when the next Paint lays the table out.
        /// </summary>
        public override Point Location
        {
            get { return base.Location; }
            set
            {
                base.Location = value;
                _recalc = true;
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }

        /// <summary>
        /// Holds the RelationControls in which this table is the parent or the child. Layout and
        /// painting cast every entry to RelationControl, so any other type throws
        /// InvalidCastException. The constructor subscribes to changes on the collection assigned
        /// here, so a collection assigned later through the setter does not trigger relayouts.
        /// </summary>
        private CymetoControlCollection _relationControls = new CymetoControlCollection();

        public CymetoControlCollection RelationControls
        {
            get { return _relationControls; }
            set
            {
                _relationControls = value;
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }

        private bool _columnsExpanded = true;

        private RectangleF _columnsExpColRectangle = new RectangleF();

        public RectangleF ColumnsExpColRectangle
        {
            get { return _columnsExpColRectangle; }
        }

        /// <summary>
        /// One rectangle per column, in the same order as Table.Columns. Set by layout and read for
        /// painting and toggle hit tests.
        /// </summary>
        private RectangleFCollection _columnsRectangles = new RectangleFCollection();


        private RectangleF _resizeRight = new RectangleF();

        public RectangleF ResizeRight
        {
            get { return _resizeRight; }
        }

        private RectangleF _resizeLeft = new RectangleF();

        public RectangleF ResizeLeft
        {
            get { return _resizeLeft; }
        }

        /// <summary>
        /// Handle size in screen pixels. It is divided by ScaleFactor so the handles keep the same
        /// on-screen size at any zoom.
        /// </summary>
        private float _resizeSize = 8;

        private float _visibilityToggleDiameter = 8;
        private float _visibilityToggleRightPadding = 4;


        /// <summary>
        /// MinWidth is set before Width so the initial width of 100 is checked against it. Parent
        /// is still null here, so the Width setter's handle update does nothing yet.
        /// </summary>
        public TableControl()
            : base()
        {
            MinWidth = 50;
            Width = 100;
            Height = 50;
            _recalc = true;

            _headerInnerPadding.All = 3;
            _textInnerPadding.All = 1;

            _relationOuterPadding.Left = 10;
            _relationOuterPadding.Right = 10;
            _relationOuterPadding.Top = 0;
            _relationOuterPadding.Bottom = 2;

            _columnOuterPadding.Left = 5;
            _columnOuterPadding.Right = 1;
            _columnOuterPadding.Top = 0;
            _columnOuterPadding.Bottom = 1;

            this.BackColor = _backColor;
            this.FontChanged += this.TableControlFontChanged;

            // Any add or remove of a relation changes the section heights, so it requests a
            // relayout.
            this.RelationControls.CollectionChanged += new System.EventHandler(this.RelationControls_CollectionChanged);
        }

        void RelationControls_CollectionChanged(object sender, EventArgs e)
        {
            _recalc = true;
        }


        //*** Calculations ***//

        #region Calculations

        public override bool BlockVisible(PointF mousePosition)
        {
            // The handles stick out half their width beyond Bounds, so they are tested separately
            // and only while the table is selected.
            if ((Bounds.Contains(mousePosition) == true) ||
                (IsSelected == true && (_resizeLeft.Contains(mousePosition) == true ||
                _resizeRight.Contains(mousePosition) == true)))
                return true;
            return false;
        }

        /// <summary>
        /// Tests the square that bounds each row's toggle dot, at the row's left edge and centred
        /// vertically. Example: a row at Y=100 with height 16 gives a square from Y=104 to 112. It
        /// returns the column at the same index, or null when the section is collapsed or nothing
        /// is hit.
        /// </summary>
        public DBColumn OverColumnVisibilityToggle(PointF mousePosition)
        {
            if (_columnsExpanded)
            {
                for (int i = 0; i < _columnsRectangles.Count; i++)
                {
                    RectangleF visibilityToggleRectangle = new RectangleF(
                        _columnsRectangles[i].X,
                        _columnsRectangles[i].Y + (_columnsRectangles[i].Height - _visibilityToggleDiameter) / 2,
                        _visibilityToggleDiameter,
                        _visibilityToggleDiameter);

                    if (visibilityToggleRectangle.Contains(mousePosition))
                        return Table.Columns[i];
                }
                return null;
            }
            return null;
        }

        private void TableControlFontChanged(object sender, EventArgs e)
        {
            _recalc = true;
        }

        /// <summary>
        /// A zoom or scroll of the view changes ScaleFactor, so the handles are resized.
        /// </summary>
        protected override void OnParentViewRegionChanged(object sender, EventArgs e)
        {
            RecalcResizeers();
        }

        /// <summary>
        /// Worked example with Location.Y=0: caption height 15 gives a header of 21. A row height
        /// of 16 puts the Relations header at 21–37. A parent relation with 2 columns gets a box of
        /// height 30 and moves the cursor to 69. The Columns header takes 69–85, three columns at
        /// 17 each reach 136, and Height becomes 136.
        /// </summary>
        private void RecalcTableControl(Graphics g)
        {
            if (Parent != null)
            {
                // Running Y cursor in absolute coordinates; each section is placed at it and then
                // advances it.
                float hiddenPortionHight = Location.Y;

                Font boldFont = new Font(Font, FontStyle.Bold);
                SizeF headerSizeF = g.MeasureString(_table.TableCaption, boldFont);
                boldFont.Dispose();

                _headerRectangle.Location = Location;
                _headerRectangle.Width = Width;
                _headerRectangle.Height = headerSizeF.Height + _headerInnerPadding.Vertical;

                hiddenPortionHight += _headerRectangle.Height;


                SizeF sampleSizeF;
                // "Iy" covers both ascender and descender height. The minimum of 16 keeps rows
                // tall enough for the 16-pixel icons.
                sampleSizeF = g.MeasureString("Iy", Font);
                float columnRectangleHeight = Math.Max(16, sampleSizeF.Height + _textInnerPadding.Vertical);

                _relationsExpColRectangle = new RectangleF(Location.X, hiddenPortionHight, Width, columnRectangleHeight);

                hiddenPortionHight = hiddenPortionHight + columnRectangleHeight;

                for (int i = 0; i < RelationControls.Count; i++)
                {
                    RelationControl relationControl = (RelationControl)RelationControls[i];
                    // The checks use else-if, so a relation whose parent and child are both this
                    // table only gets its ParentRectangle here.
                    if (this == relationControl.ParentTable)
                    {
                        if (_relationsExpanded)
                        {
                            // The box is the column count times 16, minus the vertical padding,
                            // and the cursor then advances by the height plus that padding. Each
                            // relation therefore takes exactly 16 per column; 2 columns take 32.
                            relationControl.ParentRectangle = new RectangleF(Location.X + _relationOuterPadding.Left,
                                hiddenPortionHight + _relationOuterPadding.Top,
                                Width - _relationOuterPadding.Horizontal,
                                relationControl.Relation.ParentColumns.Count * 16 - _relationOuterPadding.Vertical);
                            hiddenPortionHight = hiddenPortionHight + relationControl.ParentRectangle.Height + _relationOuterPadding.Vertical;
                        }
                        else
                        {
                            // While collapsed, the line anchors on the section header row and the
                            // cursor does not move.
                            relationControl.ParentRectangle = _relationsExpColRectangle;
                        }
                    }
                    else if (this == relationControl.ChildTable)
                    {
                        if (_relationsExpanded)
                        {
                            relationControl.ChildRectangle = new RectangleF(Location.X + _relationOuterPadding.Left,
                                hiddenPortionHight + _relationOuterPadding.Top,
                                Width - _relationOuterPadding.Horizontal,
                                relationControl.Relation.ChildColumns.Count * 16 - _relationOuterPadding.Vertical);
                            hiddenPortionHight = hiddenPortionHight + relationControl.ChildRectangle.Height + _relationOuterPadding.Vertical;
                        }
                        else
                        {
                            relationControl.ChildRectangle = _relationsExpColRectangle;
                        }
                    }
                }

                _columnsExpColRectangle = new RectangleF(this.Location.X, hiddenPortionHight, Width, columnRectangleHeight);

                hiddenPortionHight = hiddenPortionHight + columnRectangleHeight;

                // While collapsed, the column rectangles keep their earlier values.
                // OverColumnVisibilityToggle and PaintColumns check _columnsExpanded before using
                // them.
                if (_columnsExpanded)
                {
                    for (int i = 0; i < _table.Columns.Count; i++)
                    {
                        this._columnsRectangles[i] = new RectangleF(
                            this.Location.X + _columnOuterPadding.Left,
                            hiddenPortionHight + _columnOuterPadding.Top,
                            Width - _columnOuterPadding.Horizontal,
                            columnRectangleHeight);

                        hiddenPortionHight = hiddenPortionHight + this._columnsRectangles[i].Height + _columnOuterPadding.Vertical;
                    }

                }

                // Height is derived from the laid-out content, so the table grows and shrinks with
                // its sections.
                Height = hiddenPortionHight - this.Location.Y;


                // Runs after Height is set so the handles sit at the new vertical middle.
                RecalcResizeers();
                _recalc = false;
            }
        }

        /// <summary>
        /// Square handles centred on the left and right edges at mid-height. Example: a ScaleFactor
        /// of 2 gives a size of 4; with X=100, Width=100, Y=0 and Height=136, the left handle
        /// starts at (98,66) and the right one at (198,66).
        /// </summary>
        private void RecalcResizeers()
        {
            if (Parent != null)
            {
                float resize = _resizeSize / Parent.ScaleFactor;

                _resizeLeft.X = Location.X - resize / 2;
                _resizeLeft.Y = Location.Y + Height / 2 - resize / 2;
                _resizeLeft.Width = resize;
                _resizeLeft.Height = resize;

                _resizeRight.X = Location.X + Width - resize / 2;
                _resizeRight.Y = Location.Y + Height / 2 - resize / 2;
                _resizeRight.Width = resize;
                _resizeRight.Height = resize;
            }
        }

        #endregion


        //*** Paint ***//

        #region Paint

        private PathGradientBrush GetPathGradientBrush(Color color, RectangleF path)
        {
            // Builds a shaded fill: white at a point a quarter of the way into the rectangle,
            // fading to the given colour at its edge. The caller must dispose the returned brush.
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddRectangle(path);

            PathGradientBrush pServerGradient = new PathGradientBrush(graphicsPath);
            graphicsPath.Dispose();
            pServerGradient.CenterColor = Color.White;
            pServerGradient.CenterPoint = new PointF(
                    path.X + path.Width / 4,
                    path.Y + path.Height / 4);

            pServerGradient.SurroundColors = new Color[] { color };
            return pServerGradient;
        }

        /// <summary>
        /// Same shading for an arbitrary path. The caller keeps ownership of the path and must
        /// dispose both the path and the brush.
        /// </summary>
        private PathGradientBrush GetPathGradientBrush(Color color, GraphicsPath path)
        {
            PathGradientBrush pServerGradient = new PathGradientBrush(path);
            pServerGradient.CenterColor = Color.White;
            pServerGradient.CenterPoint = new PointF(path.GetBounds().X + path.GetBounds().Width / 4,
                path.GetBounds().Y + path.GetBounds().Height / 4);

            pServerGradient.SurroundColors = new Color[] { color };
            return pServerGradient;
        }
    

        /// <summary>
        /// Layout runs first so every rectangle used below is current. Drawing order is background,
        /// header, the Relations header and rows, the Columns header and rows, and the border last
        /// so it stays on top.
        /// </summary>
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            if (_recalc)
                RecalcTableControl(g);

            // Draw gradient background.
            LinearGradientBrush b = new LinearGradientBrush(Bounds, BackColor, Color.White,
                LinearGradientMode.Horizontal);
            g.FillRectangle(b, Bounds);
            b.Dispose();

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            SolidBrush solidBrush = new SolidBrush(ForeColor);

            Point l = Location;
            RectangleF headerInnerRectangle = new RectangleF((l.X + this._headerInnerPadding.Left), (Location.Y + this._headerInnerPadding.Top), _headerRectangle.Width - this._headerInnerPadding.Horizontal, _headerRectangle.Height - this._headerInnerPadding.Vertical);

            using (Font boldFont = new Font(Font, FontStyle.Bold))
                g.DrawString(_table.TableCaption, boldFont, solidBrush, headerInnerRectangle, stringFormat);

            // White pixels in the icon bitmaps are made transparent so the gradient shows through.
            Image expandImage = KnowledgeBlocks.Properties.Resources.Expand;
            ((Bitmap)expandImage).MakeTransparent(Color.White);

            Image collapseImage = KnowledgeBlocks.Properties.Resources.Collapse;
            ((Bitmap)collapseImage).MakeTransparent(Color.White);

            if (_relationsExpanded)
                g.DrawImage(collapseImage, _relationsExpColRectangle.Location);
            else
                g.DrawImage(expandImage, _relationsExpColRectangle.Location);

            // The text starts 16 pixels to the right to clear the expand or collapse icon.
            RectangleF relationsInnerRectangle = new RectangleF(_relationsExpColRectangle.X + 16 + _textInnerPadding.Left,
                _relationsExpColRectangle.Y + _textInnerPadding.Top, 
                _relationsExpColRectangle.Width - 16 - _textInnerPadding.Horizontal, 
                _relationsExpColRectangle.Height - _textInnerPadding.Vertical);
            g.DrawString("Relations", Font, solidBrush, relationsInnerRectangle, stringFormat);
            
            PaintRelations(g);

            if (_columnsExpanded)
                g.DrawImage(collapseImage, _columnsExpColRectangle.Location);
            else
                g.DrawImage(expandImage, _columnsExpColRectangle.Location);
            expandImage.Dispose();
            collapseImage.Dispose();

            RectangleF columnsInnerRectangle = new RectangleF(
                _columnsExpColRectangle.X + 16 + _textInnerPadding.Left,
                _columnsExpColRectangle.Y + _textInnerPadding.Top,
                _columnsExpColRectangle.Width - 16 - _textInnerPadding.Horizontal,
                _columnsExpColRectangle.Height - _textInnerPadding.Vertical);
            g.DrawString("Columns", Font, solidBrush, columnsInnerRectangle, stringFormat);
            solidBrush.Dispose();
            stringFormat.Dispose();

            PaintColumns(g);

            Pen pen = new Pen(BorderColor);
            pen.Width = BorderWidth;
            g.DrawRectangle(pen, Bounds.X, Bounds.Y, Width, Height);
            pen.Dispose();
        }

        /// <summary>
        /// Reads Parent.ScaleFactor directly, so this control needs a Parent. A pen width of 1 /
        /// ScaleFactor keeps the handle outline one screen pixel wide.
        /// </summary>
        public override void PaintSelectionPaths(Graphics g, int numberOfControlsSelected)
        {
            if (numberOfControlsSelected == 1)
                base.PaintSelectionPaths(g, numberOfControlsSelected);


            PathGradientBrush pServerGradient;
            Pen pen = new Pen(Color.Black);
            pen.Width = 1 / Parent.ScaleFactor;

            pServerGradient = GetPathGradientBrush(Color.LightSkyBlue, _resizeLeft);
            g.FillRectangle(pServerGradient, _resizeLeft);
            pServerGradient.Dispose();

            pServerGradient = GetPathGradientBrush(Color.LightSkyBlue, _resizeRight);
            g.FillRectangle(pServerGradient, _resizeRight);

            g.DrawRectangle(pen, _resizeLeft.X, _resizeLeft.Y, _resizeLeft.Width, _resizeLeft.Height);
            g.DrawRectangle(pen, _resizeRight.X, _resizeRight.Y, _resizeRight.Width, _resizeRight.Height);

            pServerGradient.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// One format and one brush are shared by every row. Each row gets a visibility toggle.
        /// </summary>
        public void PaintColumns(Graphics g)
        {
            if (_columnsExpanded)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;

                SolidBrush solidBrush = new SolidBrush(ForeColor);

                for (int i = 0; i < _table.Columns.Count; i++)
                {
                    PaintColumn(g, stringFormat, solidBrush, i, true);
                }

                solidBrush.Dispose();
                stringFormat.Dispose();
            }
        }

        /// <summary>
        /// The starting brush and pen are disposed on the first pass and recreated for each
        /// relation, so colours follow each relation's active state. Rows are drawn at 16-pixel
        /// steps inside the box that layout sized as count times 16.
        /// </summary>
        private void PaintRelations(Graphics g)
        {
            if (_relationsExpanded)
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Near;
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;

                SolidBrush solidBrush = new SolidBrush(ForeColor);
                Pen pen = new Pen(Color.Red);

                for (int i = 0; i < _relationControls.Count; i++)
                {
                    RelationControl relationControl = (RelationControl)_relationControls[i];
                    solidBrush.Dispose();
                    pen.Dispose();
                    if (relationControl.Relation.IsActive == true)
                    {
                        solidBrush = new SolidBrush(ForeColor);
                        pen = new Pen(Color.Red);
                    }
                    else
                    {
                        solidBrush = new SolidBrush(Color.Gray);
                        pen = new Pen(Color.Gray);
                    }

                    if (this == relationControl.ParentTable)
                    {
                        for (int j = 0; j < relationControl.Relation.ParentColumns.Count; j++)
                        {
                            RectangleF columnRectangleF = new RectangleF(
                                relationControl.ParentRectangle.X,
                                relationControl.ParentRectangle.Y + j * 16,
                                relationControl.ParentRectangle.Width,
                                16);
                            PaintColumn(g, stringFormat, solidBrush, relationControl.Relation.ParentColumns[j], columnRectangleF, false);

                        }
                        g.DrawRectangle(pen, relationControl.ParentRectangle.X, relationControl.ParentRectangle.Y, relationControl.ParentRectangle.Width, relationControl.ParentRectangle.Height);
                    }

                    if (this == relationControl.ChildTable)
                    {
                        for (int j = 0; j < relationControl.Relation.ParentColumns.Count; j++)
                        {
                            RectangleF columnRectangleF = new RectangleF(
                                relationControl.ChildRectangle.X,
                                relationControl.ChildRectangle.Y + j * 16,
                                relationControl.ChildRectangle.Width,
                                16);

                            PaintColumn(g, stringFormat, solidBrush, relationControl.Relation.ChildColumns[j], columnRectangleF, false);
                        }
                        g.DrawRectangle(pen, relationControl.ChildRectangle.X, relationControl.ChildRectangle.Y, relationControl.ChildRectangle.Width, relationControl.ChildRectangle.Height);
                    }
                }
                solidBrush.Dispose();
                pen.Dispose();
                stringFormat.Dispose();
            }
        }

        /// <summary>
        /// Draws the column at the given index, using the rectangle that layout stored for that
        /// index.
        /// </summary>
        internal void PaintColumn(Graphics g, StringFormat sf, SolidBrush b, int i, bool withVisibilityToggle)
        {
            PaintColumn(g, sf, b, _table.Columns[i], this._columnsRectangles[i], withVisibilityToggle);
        }

        /// <summary>
        /// layoutRectangle is a struct copy, so shifting it for the toggle does not change the
        /// caller's rectangle. A column type with no case of its own shows the CannotDisplay icon.
        /// </summary>
        internal void PaintColumn(Graphics g, StringFormat sf, SolidBrush b, DBColumn column, RectangleF layoutRectangle, bool withVisibilityToggle)
        {
            if (withVisibilityToggle)
            {
                GraphicsPath visibilityGp = new GraphicsPath();
                Pen visibilityPen = new Pen(Color.Green);
                visibilityGp.AddEllipse(
                    layoutRectangle.X,
                    layoutRectangle.Y + (layoutRectangle.Height - _visibilityToggleDiameter) / 2,
                    _visibilityToggleDiameter,
                    _visibilityToggleDiameter);

                PathGradientBrush visibilityBrush;
                // Green means the column is used in analysis and red means it is not; the same
                // colour is used for the fill and the outline.
                if (column.UseInAnalysis == true)
                {
                    visibilityBrush = GetPathGradientBrush(Color.Green, visibilityGp);
                    visibilityPen.Color = Color.Green;
                }
                else
                {
                    visibilityBrush = GetPathGradientBrush(Color.Red, visibilityGp);
                    visibilityPen.Color = Color.Red;
                }

                g.FillPath(visibilityBrush, visibilityGp);
                g.DrawPath(visibilityPen, visibilityGp);
                visibilityBrush.Dispose(); visibilityPen.Dispose(); visibilityGp.Dispose();

                // Moves the icon and text right by the diameter plus the gap, which is 8 + 4 = 12.
                layoutRectangle.X += (_visibilityToggleDiameter + _visibilityToggleRightPadding);
                layoutRectangle.Width -= (_visibilityToggleDiameter + _visibilityToggleRightPadding);
            }

            Image image;
            switch (column.ColumnType)
            {
                case ValueTypeEnum.Text :
                    image = KnowledgeBlocks.Properties.Resources.Text;
                    break;
                case ValueTypeEnum.Date :
                    image = KnowledgeBlocks.Properties.Resources.Date;
                    break;
                case ValueTypeEnum.Integer :
                    image = KnowledgeBlocks.Properties.Resources.Integer;
                    break;
                case ValueTypeEnum.Decimal :
                    image = KnowledgeBlocks.Properties.Resources.Decimal;
                    break;
                case ValueTypeEnum.Boolean :
                    image = KnowledgeBlocks.Properties.Resources.Boolean;
                    break;
                case ValueTypeEnum.CannotDisplay :
                    image = KnowledgeBlocks.Properties.Resources.CannotDisplay;
                    break;
                default :
                    image = KnowledgeBlocks.Properties.Resources.CannotDisplay;
                    break;
            }

            ((Bitmap)image).MakeTransparent(Color.White);
            g.DrawImage(image, layoutRectangle.X, layoutRectangle.Y);
            image.Dispose();
            // The caption starts after the 16-pixel type icon.
            RectangleF innerRectangle = new RectangleF(layoutRectangle.X + 16,
                layoutRectangle.Y,
                layoutRectangle.Width - 16,
                layoutRectangle.Height);

            g.DrawString(column.ColumnCaption, this.Font, b, innerRectangle, sf);
        }

        #endregion

        
        #region Events Reactions

        /// <summary>
        /// The flip takes effect on screen at the next Paint, which lays the table out again.
        /// </summary>
        public void ExpandCollapseRelations()
        {
            _relationsExpanded = !_relationsExpanded;
            _recalc = true;
        }

        public void ExpandCollapseColumns()
        {
            _columnsExpanded = !_columnsExpanded;
            _recalc = true;
        }

        /// <summary>
        /// Only marks the document as unsaved and does not request a relayout, since the toggle
        /// colour is read from the column at paint time.
        /// </summary>
        public void ChangeColumnVisibility(DBColumn column)
        {
            column.UseInAnalysis = !column.UseInAnalysis;
            if (Parent != null) Parent.ChangesSaved = false;
        }

        #endregion
    }

}
