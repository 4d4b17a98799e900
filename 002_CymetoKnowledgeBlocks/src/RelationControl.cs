/*
 * Draws a relation between two table controls as a line joining the facing edges of two
 * rectangles, with a dot at the Left or Right end and the relation name as a label at the
 * midpoint. This class does not compute those two rectangles: TableControl's layout pass writes
 * ParentRectangle and ChildRectangle, and Paint and PaintSelectionPaths read them. Both paint
 * methods also recompute the label rectangle, and BlockVisible hit-tests against it, so a hit only
 * lands on the label as it was last drawn. The setters mark the owning surface as having unsaved
 * changes.
 */
using System;
using System.Drawing;

namespace Cymeto.KnowledgeBlocks
{
    [Serializable]
    public class RelationControl : CymetoControl
    {
        /// <summary>
        /// Must be assigned before either paint method runs, because both read its name and
        /// activity state directly.
        /// </summary>
        private DBRelation _relation;

        public DBRelation Relation
        {
            get { return _relation; }
            set
            {
                _relation = value;
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }

        /// <summary>
        /// Bounds of the name label centred on the midpoint, rebuilt on every paint. Until the
        /// first paint it has zero size, so Contains never matches and BlockVisible reports no hit.
        /// </summary>
        private RectangleF _changeRelationType;

        public RectangleF ChangeRelationType
        {
            get { return _changeRelationType; }
            set
            {
                _changeRelationType = value;
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }


        /// <summary>
        /// The two tables are fixed by the constructor and have no setters.
        /// </summary>
        private TableControl _parentTable;

        public TableControl ParentTable
        {
            get { return _parentTable; }
        }

        private TableControl _childTable;

        public TableControl ChildTable
        {
            get { return _childTable; }
        }

        /// <summary>
        /// Area inside the parent table where this relation's parent columns are listed, or that
        /// table's Relations header row when its relations section is collapsed.
        /// </summary>
        private RectangleF _parentRectangle = new RectangleF();

        public RectangleF ParentRectangle
        {
            get { return _parentRectangle; }
            set
            {
                _parentRectangle = value;
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }

        /// <summary>
        /// Same as ParentRectangle, but inside the child table and listing the child columns.
        /// </summary>
        private RectangleF _childRectangle = new RectangleF();

        public RectangleF ChildRectangle
        {
            get { return _childRectangle; }
            set
            {
                _childRectangle = value;
                if (Parent != null) Parent.ChangesSaved = false;
            }
        }

        public RelationControl(TableControl parentTable, TableControl childTable)
            : base()
        {
            _parentTable = parentTable;
            _childTable = childTable;
        }

        /// <summary>
        /// Only the name label counts as a hit; the connecting line and the dots do not.
        /// </summary>
        public override bool BlockVisible(PointF mousePosition)
        {
            if (_changeRelationType.Contains(mousePosition) == true)
                return true;
            return false;
        }

        public override void Paint(Graphics g)
        {
            base.Paint(g);
            Pen pen;
            // Active relations are drawn in red and inactive ones in light gray, for both the line
            // and the dot.
            if (_relation.IsActive == true)
                pen = new Pen(Color.Red);
            else
                pen = new Pen(Color.LightGray);
            pen.Width = 2;

            // Centres of both rectangles; they decide which edges face each other and where the
            // label sits.
            PointF childPoint = _childRectangle.Location;
            PointF childTablePoint = new PointF(childPoint.X + _childRectangle.Width / 2,
                _childRectangle.Location.Y + _childRectangle.Height / 2);

            PointF parentPoint = _parentRectangle.Location;
            PointF parentTablePoint = new PointF(parentPoint.X + _parentRectangle.Width / 2, 
                _parentRectangle.Location.Y + _parentRectangle.Height / 2);

            PointF firstPoint, secondPoint;
            // Picks the edges that face each other. Example: parent X=100, W=80 gives centre 140,
            // and child X=300, W=60 gives centre 330. The child centre is not to the left, so the
            // line runs from the parent's right edge at 180 to the child's left edge at 300.
            if (childTablePoint.X < parentTablePoint.X)
            {
                firstPoint = new PointF(parentTablePoint.X - _parentRectangle.Width / 2, parentTablePoint.Y);
                secondPoint = new PointF(childTablePoint.X + _childRectangle.Width / 2, childTablePoint.Y);
            }
            else
            {
                firstPoint = new PointF(parentTablePoint.X + _parentRectangle.Width / 2, parentTablePoint.Y);
                secondPoint = new PointF(childTablePoint.X - _childRectangle.Width / 2, childTablePoint.Y);
            }

            g.DrawLine(pen, firstPoint, secondPoint);
            pen.Dispose();

            SolidBrush solidBrush;
            if (_relation.IsActive == true)
                solidBrush = new SolidBrush(Color.Red);
            else
                solidBrush = new SolidBrush(Color.LightGray);

            // Left puts a 10-pixel dot at the parent end (firstPoint), Right puts one at the child
            // end (secondPoint), and Equal draws no dot.
            switch (_relation.TableRelationType)
            {
                case TableRelationTypeEnum.Left:
                    g.FillEllipse(solidBrush, firstPoint.X - 5, firstPoint.Y - 5, 10, 10);
                    break;

                case TableRelationTypeEnum.Right:
                    g.FillEllipse(solidBrush, secondPoint.X - 5, secondPoint.Y - 5, 10, 10);
                    break;

                case TableRelationTypeEnum.Equal:
                    break;
            }
            solidBrush.Dispose();



            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            
            if (_relation.IsActive == true)
                solidBrush = new SolidBrush(this.ForeColor);
            else
                solidBrush = new SolidBrush(Color.Gray);

            // Midpoint between the two centres. Example: (140,50) and (330,90) give (235,70).
            PointF middlePoint = new PointF(childTablePoint.X + (parentTablePoint.X - childTablePoint.X) / 2,
                childTablePoint.Y + (parentTablePoint.Y - childTablePoint.Y) / 2);
            string text = _relation.RelationName;
            SizeF textSize = g.MeasureString(text, Font, middlePoint, stringFormat);
            
            // Subtracting half the measured size centres the label box on the midpoint; the box is
            // kept for BlockVisible.
            _changeRelationType = new RectangleF(middlePoint.X - textSize.Width / 2,
                middlePoint.Y - textSize.Height / 2, textSize.Width, textSize.Height);
            // An alpha of 125 gives a half-transparent backdrop, so the line behind the text stays
            // faintly visible.
            SolidBrush background = new SolidBrush(Color.FromArgb(125, Color.GhostWhite));
            g.FillRectangle(background, _changeRelationType.X, _changeRelationType.Y, _changeRelationType.Width, _changeRelationType.Height);
            background.Dispose();
            g.DrawString(text, this.Font, solidBrush, middlePoint, stringFormat);
            stringFormat.Dispose();
            solidBrush.Dispose();            
        }

        /// <summary>
        /// The base selection paths are drawn only when this is the sole selected control. The
        /// label is always outlined, using the same midpoint and measurement as Paint so the
        /// outline matches the drawn text.
        /// </summary>
        public override void PaintSelectionPaths(Graphics g, int numberOfControlsSelected)
        {
            if (numberOfControlsSelected == 1)
                base.PaintSelectionPaths(g, numberOfControlsSelected);

            PointF childPoint = _childRectangle.Location;
            PointF childTablePoint = new PointF(childPoint.X + _childRectangle.Width / 2,
                _childRectangle.Location.Y + _childRectangle.Height / 2);

            PointF parentPoint = _parentRectangle.Location;
            PointF parentTablePoint = new PointF(parentPoint.X + _parentRectangle.Width / 2,
                _parentRectangle.Location.Y + _parentRectangle.Height / 2);

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;

            PointF middlePoint = new PointF(childTablePoint.X + (parentTablePoint.X - childTablePoint.X) / 2,
                childTablePoint.Y + (parentTablePoint.Y - childTablePoint.Y) / 2);
            string text = _relation.RelationName;
            SizeF textSize = g.MeasureString(text, Font, middlePoint, stringFormat);

            _changeRelationType = new RectangleF(middlePoint.X - textSize.Width / 2, middlePoint.Y - textSize.Height / 2, textSize.Width, textSize.Height);

            Pen arrowPen = new Pen(SelectedBorderColor);
            g.DrawRectangle(arrowPen, _changeRelationType.X, _changeRelationType.Y, _changeRelationType.Width, _changeRelationType.Height);
            arrowPen.Dispose();
            stringFormat.Dispose();
        }

    }
}
