/*
 * Wraps a ParallelSet as a knowledge block that can be drawn, styled and queried. Every text or
 * style setter marks the set's graph invalid before passing the value to the base class, so the
 * set rebuilds its layout with the new settings. DrawBlock draws the block's outer and lane curves
 * from the base class's point lists. DrawText draws a rotated backing box and paints the parallel
 * set inside the same rotation. UpdateResults builds a grouped query from the set's dimensions and
 * main aggregate, runs it through the parent panel, and feeds the reader back into the set before
 * repainting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.Common;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// KnowledgeControl containing a ParallelSet
    /// </summary>
    [Serializable]
    internal class ParallelSetControl : KnowledgeControl
    {
        /// <summary>
        /// Created in the constructor before any style setter runs, because those setters
        /// dereference it.
        /// </summary>
        private ParallelSet _parallelSet;

        #region Properties

        public override bool InheritBackColor
        {
            get { return _inheritBackColor; }
            set
            {
                // Changing background inheritance invalidates the path, which also invalidates the
                // set's graph. It then marks the parent panel unsaved and repaints it.
                _inheritBackColor = value;
                IsPathValid = false;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }

        #region ParallelSetControl settings

        /// <summary>
        /// Gets or sets the ParallelSet
        /// </summary>
        internal ParallelSet ParallelSet
        {
            get { return _parallelSet; }
            set
            {
                _parallelSet = value;
                // A repaint is requested only when a Font is available. The parent is marked
                // unsaved either way.
                if (Font != null && Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
                if (Parent != null)
                    Parent.ChangesSaved = false;
            }
        }

        internal override int NumberOfLanes
        {
            get { return _numberOfLanes; }
            set
            {
                // Clamps to at least one lane. For example, 0 or -3 becomes 1, and 4 stays 4.
                if (value > 1)
                    _numberOfLanes = value;
                else
                    _numberOfLanes = 1;
                if (Parent != null)
                    Parent.ChangesSaved = false;
            }
        }

        internal override bool IsPathValid
        {
            get { return base.IsPathValid; }
            set
            {
                // Only invalidation passes to the set. Setting true leaves GraphValid as it was,
                // so the set keeps it until it rebuilds.
                if (value == false && _parallelSet != null)
                    _parallelSet.GraphValid = value;
                base.IsPathValid = value;
            }
        }

        public override bool SubElementHasFocus
        {
            get
            {
                // Focus belongs to the parallel set when one exists, and otherwise falls back to
                // the base block's focus.
                if (_parallelSet != null)
                    return _parallelSet.HasFocus;
                else
                    return base.SubElementHasFocus;
            }
            set
            {
                _parallelSet.HasFocus = value;
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                // The set's graph is invalidated before the base stores the font, so the next
                // paint lays the set out with the new font. The other text setters below follow
                // the same pattern.
                this.ParallelSet.GraphValid = false;
                base.Font = value;
            }
        }
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.ForeColor = value;
            }
        }
        public override StringAlignment TextAlignment
        {
            get
            {
                return base.TextAlignment;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextAlignment = value;
            }
        }
        public override Padding TextBackPadding
        {
            get
            {
                return base.TextBackPadding;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextBackPadding = value;
            }
        }
        public override int TextBackPaddingBottom
        {
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextBackPaddingBottom = value;
            }
        }
        public override int TextBackPaddingLeft
        {
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextBackPaddingLeft = value;
            }
        }
        public override int TextBackPaddingRight
        {
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextBackPaddingRight = value;
            }
        }
        public override int TextBackPaddingTop
        {
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextBackPaddingTop = value;
            }
        }
        public override float TextHeight
        {
            get
            {
                return base.TextHeight;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextHeight = value;
            }
        }
        public override StringAlignment TextLineAlignment
        {
            get
            {
                return base.TextLineAlignment;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextLineAlignment = value;
            }
        }
        public override CheckState TextPaddingEqual
        {
            get
            {
                return base.TextPaddingEqual;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextPaddingEqual = value;
            }
        }
        public override float TextWidth
        {
            get
            {
                return base.TextWidth;
            }
            set
            {
                this.ParallelSet.GraphValid = false;
                base.TextWidth = value;
            }
        }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of ParallelSetControl
        /// </summary>
        /// <param name="bodyStart">The start point of the body of the ParallelSetControl</param>
        internal ParallelSetControl(PointF bodyStart)
        {
            //initialize ParallelSet
            _parallelSet = new ParallelSet();
            // Links the set back to this control before the defaults below trigger setters that
            // touch the set.
            _parallelSet.ParentKnowledgeControl = this;

            //initialize geometry
            _halfWidth = 40;
            _bodyStart = bodyStart;
            // The body runs downward from bodyStart. From the origin, the centre is at (0,50), the
            // end at (0,80), the text start at (40,0) and the rotate point at (70,0), giving a
            // horizontal text rotation of 0 degrees.
            _bodyCenter = new PointF(_bodyStart.X, _bodyStart.Y + 50);
            _bodyEnd = new PointF(_bodyCenter.X, _bodyCenter.Y + 30);
            _textStartPoint = (PointF)new Point((int)_bodyStart.X + 40, (int)_bodyStart.Y);
            _textRotatePoint = (PointF)new Point((int)_bodyStart.X + 70, (int)_bodyStart.Y);

            //initialize collections
            _nextBlocks = new CymetoControlCollection();
            _previousBlocks = new CymetoControlCollection();

            //initialize defaults
            IsPathValid = false;
            _inheritBackColor = true;
            // Assigned to the fields directly rather than through the overriding setters, so no
            // graph invalidation happens for these two.
            _textWidth = 400f;
            _textHeight = 400f;
            TextAlignment = StringAlignment.Near;
            TextLineAlignment = StringAlignment.Near;
            TextBackColor = System.Drawing.Color.GhostWhite;
            TextBackPadding = new Padding(5);
            TextBorderColor = Color.Black;
            TextBorderWidth = 2;
        }
        #endregion

        #region Drawing

        /// <summary>
        /// Draws the arrow body on a given graphics object
        /// </summary>
        /// <param name="g">The graphics object to draw on</param>
        internal override void DrawBlock(Graphics g)
        {
            Pen bPen = null;
            try
            {
                base.DrawBlock(g);
                // The outer curves use the border pen. Each inner curve j uses lane pen j-1, so N
                // start points give N-2 lane curves.
                PenCollection lanes = GetBlockLanesPens(1);
                bPen = new Pen(BorderColor);
                bPen.LineJoin = LineJoin.Round;
                bPen.Width = BorderWidth;
                bPen.EndCap = LineCap.Round;
                bPen.StartCap = LineCap.Round;

                // When no second centre points exist, each curve runs through end, centre and
                // start. Otherwise a second centre point is inserted between end and centre.
                if (_center2Points.Count == 0)
                {
                    //DrawCurve takes 3 points. Allocate an array to hold them cause all we need is 3 points
                    //at any given time.
                    PointF[] threePoints = new PointF[3];

                    //first outer curve
                    threePoints[0] = _endPoints[0];
                    threePoints[1] = _centerPoints[0];
                    threePoints[2] = _startPoints[0];
                    g.DrawCurve(bPen, threePoints, _curveTension);
                    //second outer curve
                    threePoints[0] = _endPoints[_endPoints.Count - 1];
                    threePoints[1] = _centerPoints[_centerPoints.Count - 1];
                    threePoints[2] = _startPoints[_startPoints.Count - 1];
                    g.DrawCurve(bPen, threePoints, _curveTension);

                    //inner curves
                    for (int j = 1; j < _startPoints.Count - 1; j++)
                    {
                        threePoints[0] = _endPoints[j];
                        threePoints[1] = _centerPoints[j];
                        threePoints[2] = _startPoints[j];
                        g.DrawCurve(lanes[j - 1], threePoints, _curveTension);
                    }
                }
                else
                {
                    //DrawCurve takes 4 points. Allocate an array to hold them cause all we need is 4 points
                    //at any given time.
                    PointF[] fourPoints = new PointF[4];

                    //first outer curve
                    fourPoints[0] = _endPoints[0];
                    fourPoints[1] = _center2Points[0];
                    fourPoints[2] = _centerPoints[0];
                    fourPoints[3] = _startPoints[0];
                    g.DrawCurve(bPen, fourPoints, _curveTension);
                    //second outer curve
                    fourPoints[0] = _endPoints[_endPoints.Count - 1];
                    fourPoints[1] = _center2Points[_center2Points.Count - 1];
                    fourPoints[2] = _centerPoints[_centerPoints.Count - 1];
                    fourPoints[3] = _startPoints[_startPoints.Count - 1];
                    g.DrawCurve(bPen, fourPoints, _curveTension);

                    //inner curves
                    for (int j = 1; j < _startPoints.Count - 1; j++)
                    {
                        fourPoints[0] = _endPoints[j];
                        fourPoints[1] = _center2Points[j];
                        fourPoints[2] = _centerPoints[j];
                        fourPoints[3] = _startPoints[j];
                        g.DrawCurve(lanes[j - 1], fourPoints, _curveTension);
                    }
                }
                lanes.Clear();
            }
            catch (Exception)
            {
                // A failure while drawing is swallowed and the path is marked invalid. The finally
                // block still disposes the border pen.
                IsPathValid = false;
            }
            finally
            {
                if (bPen != null)
                    bPen.Dispose();
            }
        }

        /// <summary>
        /// Draws the body's text on a given Graphics object
        /// </summary>
        /// <param name="g">The graphics object to use</param>
        internal override void DrawText(Graphics g)
        {
            //calculate the angle of rotation
            float xDistance = _textRotatePoint.X - _textStartPoint.X;
            // The angle is atan(dy/dx) in degrees. A vertical direction (dx = 0) gives 90 for
            // downward and -90 for upward. A negative dx adds 180, so dx = -30 and dy = 0 gives 0
            // + 180 = 180.
            float yDistance = _textRotatePoint.Y - _textStartPoint.Y;
            if (xDistance == 0)
            {
                if (yDistance > 0)
                    _textRotation = 90;
                else
                    _textRotation = -90;
            }
            else
                _textRotation = (float)RadToDegrees(Math.Atan(yDistance / xDistance));
            if (xDistance < 0)
                _textRotation += 180;

            //initialize the rectangle of the text
            RectangleF textRectangle = new RectangleF(_textStartPoint.X + _textBackPadding.Left,
                                                      _textStartPoint.Y + _textBackPadding.Top,
                                                      _textWidth - _textBackPadding.Horizontal,
                                                      _textHeight - _textBackPadding.Vertical);

            //initialize the region of the text
            _textRegion.Reset();
            //draw the text rectangle
            RectangleF parallelSetRect = _parallelSet.GetParallelSetBoundsWithTextPadding(g);
            // The backing box starts at the smaller of the two origins and takes the larger of
            // each size. For example, a text width of 400 and a set width of 250 give 400.
            RectangleF pSetTextRect = new RectangleF();
            pSetTextRect.X = Math.Min(_textStartPoint.X, parallelSetRect.X);
            pSetTextRect.Y = Math.Min(_textStartPoint.Y, parallelSetRect.Y);
            pSetTextRect.Width = Math.Max(_textWidth, parallelSetRect.Width);
            pSetTextRect.Height = Math.Max(_textHeight, parallelSetRect.Height);
            _textRegion.AddRectangle(pSetTextRect);

            //rotate the text rectangle
            Matrix textRotation = new Matrix();
            // The box is rotated about the text start point, and SetTextResizePath is given the
            // same matrix so that its resize path lines up with the box.
            textRotation.RotateAt(_textRotation, _textStartPoint);
            _textRegion.Transform(textRotation);
            //resets the text rectangle region
            SetTextResizePath(textRotation);

            //do the drawing
            SolidBrush bsb = new SolidBrush(_textBackColor);
            Pen bpen = new Pen(_textBorderColor);
            bpen.Width = _textBorderWidth;
            bpen.LineJoin = LineJoin.Round;
            g.FillPath(bsb, _textRegion);
            g.DrawPath(bpen, _textRegion);

            //draw the text itself
            Matrix prevTransform = g.Transform;
            Matrix textTransform = g.Transform;
            // The set is painted under the same rotation as the box, and the graphics transform is
            // restored afterwards so that later drawing is not rotated.
            textTransform.RotateAt(_textRotation, _textStartPoint);
            g.Transform = textTransform;
            _parallelSet.Paint(g);
            g.Transform = prevTransform;

            //dispose objects
            bsb.Dispose();
            bpen.Dispose();
            textRotation.Dispose();
            prevTransform.Dispose();
            textTransform.Dispose();
        }
        
        #endregion

        public void UpdateResults()
        {
            // GroupBy with the dimensions selected first and the main aggregate last yields one
            // row per combination of dimension values, carrying that combination's aggregate.
            RawSQL sql = new RawSQL();
            sql.GroupBy = true;
            sql.SelectDistinct = false;
            sql.SelectAggregates = new DBAggregateRowCollection();
            for (int i = 0; i < _parallelSet.ParallelDimensions.Count; i++)
            {
                sql.SelectAggregates.Add(_parallelSet.ParallelDimensions[i]);
            }
            sql.SelectAggregates.Add(_parallelSet.MainAggregate);
            sql.FromTables = GetTables();
            if (sql.FromTables.Count > 0 && Parent != null)
                sql.FromRelations = ((KnowledgeControlPanel)Parent).Library.BestRoute(sql.FromTables);
            sql.WhereFilters = GetWhere();
            DbDataReader dataReader = sql.ExecuteDetailSQL(((KnowledgeControlPanel)Parent).Doc.MessageForm);
            // The set fills its cells from the reader, and the parent is then repainted to show
            // them.
            _parallelSet.PopulateCells(dataReader);
            Parent.Invalidate();
        }

        internal override DBTableCollection GetTables()
        {
            DBTableCollection res = new DBTableCollection();
            // Starts from the base block's tables and adds each dimension's table once. For
            // example, dimensions on Orders, Orders and Customers add Orders and Customers one
            // time each.
            res = base.GetTables();
            for (int i = 0; i < _parallelSet.ParallelDimensions.Count; i++)
            {
                if (!res.Contains(_parallelSet.ParallelDimensions[i].Column.Table))
                    res.Add(_parallelSet.ParallelDimensions[i].Column.Table);
            }
            // The main aggregate's table is added only when the aggregate has a column.
            if (_parallelSet.MainAggregate.Column != null && !res.Contains(_parallelSet.MainAggregate.Column.Table))
                res.Add(_parallelSet.MainAggregate.Column.Table);
            return res;
        }

        internal override KnowledgeControl Copy()
        {
            ParallelSetControl newControl = new ParallelSetControl(new PointF(0, 0));
            // The new control receives this control's parallel set in place of the fresh one its
            // constructor made. CopyKnowledgeBlock then copies the common block settings onto it.
            newControl._parallelSet = _parallelSet;
            newControl = (ParallelSetControl)CopyKnowledgeBlock(newControl);
            return newControl;
        }
        internal override DBTable Get1Table(CymetoControlCollection currentPath)
        {
            // Prefers the main aggregate's table unless the aggregate counts result rows. It then
            // falls back to the first dimension's table, and last to the base lookup.
            if (_parallelSet.MainAggregate != null && _parallelSet.MainAggregate.AggregateFunction != AggregationTypeEnum.CountResultRows)
                return _parallelSet.MainAggregate.Column.Table;
            else if (_parallelSet.ParallelDimensions.Count > 0)
                return _parallelSet.ParallelDimensions[0].Column.Table;
            else
                return base.Get1Table(currentPath);
        }

        public override Cursor GetCurrentCursor(PointF mousePoint)
        {
            // && binds tighter than ||, so the hand cursor shows when the set can move, or when a
            // dimension is being moved while the set has focus.
            if (ParallelSet.CanMove || (ParallelSet.MovingParallelDimensionIndex > -1) && ParallelSet.HasFocus)
                return Cursors.Hand;
            else
                return base.GetCurrentCursor(mousePoint);
        }
    }
}
