/*
 * Defines a diagram block that combines the where clauses of its incoming blocks under a join
 * type. GetWhere asks each previous block for its where and wraps them in one DBWhere, so
 * conditions nest down the chain. Left joins draw with a dashed join pen and other types with a
 * solid one. Changing the color, width or type marks the document unsaved and repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	class JoinControl : KnowledgeControl
	{
		internal JoinTypeEnum _joinType;
		internal override int NumberOfLanes
		{
			get
			{
				return _numberOfLanes;
			}
			set
			{
				// A join always has at least two lanes; for example, setting 1 stores 2.
				if (value > 2) {
					_numberOfLanes = value;
				} else {
					_numberOfLanes = 2;
				}
				if (this.Parent != null) {
					this.Parent.ChangesSaved = false;
				}
			}
		}

		internal Color _joinLineColor = Color.Red;
		internal float _joinLineWidth = 2;
		internal override Pen JoinPen
		{
			get
			{
				Pen pen;
				pen = new Pen(_joinLineColor);

				// Each call returns a new pen. Left joins get 6-unit dashes with 6-unit gaps, and
				// every other join type is solid.
				if ((_joinType == JoinTypeEnum.LeftJoin)) {
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
					pen.DashPattern = new float[] { 6, 6 };
				} else {
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
				}
				return pen;
			}
		}

		public override Color JoinLineColor
		{
			get
			{
				return _joinLineColor;
			}
			set
			{
				_joinLineColor = value;
				if (this.Parent != null) {
					this.Parent.ChangesSaved = false;
					this.Parent.Invalidate();
				}
			}
		}

		public JoinTypeEnum JoinType
		{
			get
			{
				return _joinType;
			}
			set
			{
				_joinType = value;
				if (this.Parent != null) {
					this.Parent.ChangesSaved = false;
					this.Parent.Invalidate();
				}
			}
		}

		public override float JoinLineWidth
		{
			get
			{
				return _joinLineWidth;
			}
			set
			{
				_joinLineWidth = value;
				if (this.Parent != null) {
					this.Parent.ChangesSaved = false;
					this.Parent.Invalidate();
				}
			}
		}


		public override bool InheritBackColor
		{
			get
			{
				return _inheritBackColor;
			}
			set
			{
				_inheritBackColor = value;
				this.IsPathValid = false;
				this.Parent.Invalidate();
			}
		}

		internal JoinControl(PointF bodyStart, JoinTypeEnum joinType)
		{
			_halfWidth = 20;
			// The lane count is set before Parent exists, so the setter only clamps the value.
			this.NumberOfLanes = 2;
			_joinType = joinType;
			this.Text = joinType.ToString();

			_bodyStart = bodyStart;
			_bodyCenter = new PointF(_bodyStart.X, _bodyStart.Y + 50);
			_bodyEnd = new PointF(_bodyCenter.X, _bodyCenter.Y + 30);

			_textStartPoint = new Point((int)_bodyStart.X, (int)_bodyStart.Y + 10);
			_textRotatePoint = new Point((int)_bodyStart.X + 30, (int)_bodyStart.Y + 10);

			_nextBlocks = new CymetoControlCollection();
			_previousBlocks = new CymetoControlCollection();

			this.IsPathValid = false;
			_inheritBackColor = true;
			this.TextBackColor = Color.FromArgb(127, Color.AliceBlue);
			// The text box is as wide as the body: 2 × 20 = 40.
			this.TextWidth = _halfWidth * 2;
		}

		internal override void DrawBlock(Graphics g)
		{
			Pen p = null;
			PenCollection pens = null;
			try {
				base.DrawBlock(g);

				p = new Pen(this.BorderColor);
				p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
				p.EndCap = System.Drawing.Drawing2D.LineCap.Round;
				p.StartCap = System.Drawing.Drawing2D.LineCap.Round;
				p.Width = this.BorderWidth;

				// The lane pens are requested with the join line width, while the outer curves use
				// the border pen.
				pens = GetBlockLanesPens(_joinLineWidth);


				// Curves have three points without second centers and four with them. Inner lane i
				// uses pens[i-1].
				if (_center2Points.Count == 0) {
					PointF[] pnts = new PointF[3];
					pnts[0] = _endPoints[0];
					pnts[1] = _centerPoints[0];
					pnts[2] = _startPoints[0];
					g.DrawCurve(p, pnts, _curveTension);

					pnts[0] = _endPoints[_endPoints.Count - 1];
					pnts[1] = _centerPoints[_centerPoints.Count - 1];
					pnts[2] = _startPoints[_startPoints.Count - 1];
					g.DrawCurve(p, pnts, _curveTension);

					for (int i = 1; i <= _startPoints.Count - 2; i++) {
						pnts[0] = _endPoints[i];
						pnts[1] = _centerPoints[i];
						pnts[2] = _startPoints[i];
						g.DrawCurve(pens[i - 1], pnts, _curveTension);
					}
				} else {
					PointF[] pnts = new PointF[4];
					pnts[0] = _endPoints[0];
					pnts[1] = _center2Points[0];
					pnts[2] = _centerPoints[0];
					pnts[3] = _startPoints[0];
					g.DrawCurve(p, pnts, _curveTension);

					pnts[0] = _endPoints[_endPoints.Count - 1];
					pnts[1] = _center2Points[_center2Points.Count - 1];
					pnts[2] = _centerPoints[_centerPoints.Count - 1];
					pnts[3] = _startPoints[_startPoints.Count - 1];
					g.DrawCurve(p, pnts, _curveTension);

					for (int i = 1; i <= _startPoints.Count - 2; i++) {
						pnts[0] = _endPoints[i];
						pnts[1] = _center2Points[i];
						pnts[2] = _centerPoints[i];
						pnts[3] = _startPoints[i];
						g.DrawCurve(pens[i - 1], pnts, _curveTension);
					}
				}

			} catch (Exception ex) {
				// A drawing error marks the path invalid.
				this.IsPathValid = false;
			} finally {
				if (pens != null) pens.Clear();
				if (p != null) p.Dispose();
			}
		}

		internal override DBWhere GetWhere()
		{
			DBWhereCollection wheres;
			wheres = new DBWhereCollection();

			int i;
			// Collects each previous block's where clause in order. For example, two filters
			// feeding a left join give DBWhere(LeftJoin, [filter1, filter2]).
			if (base.PreviousBlocks != null) {
				for (i = 0; i <= PreviousBlocks.Count - 1; i++) {
					wheres.Add(((KnowledgeControl)PreviousBlocks[i]).GetWhere());
				}
			}
			DBWhere where;
			where = new DBWhere(_joinType, wheres);
			return where;
		}

		internal override KnowledgeControl Copy()
		{
			JoinControl copy;
			// The join type goes through the constructor. Line color and width are copied before
			// CopyKnowledgeBlock handles the shared state.
			copy = new JoinControl(new PointF(0F,0F), _joinType);
			copy._joinLineColor = _joinLineColor;
			copy._joinLineWidth = _joinLineWidth;
			copy = (JoinControl)CopyKnowledgeBlock(copy);
			return copy;
		}

	}
}
