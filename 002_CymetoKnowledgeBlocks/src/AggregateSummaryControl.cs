/*
 * Defines a diagram block that computes summary aggregates over the data reaching it.
 * UpdateResults builds a grouped query from the aggregate definition's list, using GetTables for
 * tables, the parent panel's library for join routes and GetWhere for filters. It then runs the
 * query as summary SQL and repaints. The displayed Text comes from the aggregate definition rather
 * than from the base text. Lane drawing follows the same curve scheme as the other lane blocks.
 */
using System;
using System.Drawing;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	class AggregateSummaryControl : KnowledgeControl
	{
		/// <summary>
		/// Holds the aggregate list and provides Text and TextWithTags. Its back reference is set
		/// to this block.
		/// </summary>
		private DBAggregateSummary _aggregate;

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
				if (this.Parent != null) {
					this.Parent.Invalidate();
				}
			}
		}

		public override string Text
		{
			get
			{
				// The getter reads the aggregate's text while the setter writes the base text, so
				// setting Text does not change what is shown.
				return _aggregate.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		public string TextWithTags
		{
			get
			{
				return _aggregate.TextWithTags;
			}
		}

		internal DBAggregateSummary Aggregate
		{
			get
			{
				return _aggregate;
			}
			set
			{
				_aggregate = value;
				// The repaint waits until Font and Parent exist, but any assignment made while
				// there is a parent marks the document unsaved.
				if (this.Font != null && this.Parent != null) {
					this.Parent.Invalidate();
				}
				if (this.Parent != null) {
					this.Parent.ChangesSaved = false;
				}
			}
		}

		internal override int NumberOfLanes
		{
			get
			{
				return _numberOfLanes;
			}
			set
			{
				// Values below 2 are clamped to one lane.
				if (value > 1) {
					_numberOfLanes = value;
				} else {
					_numberOfLanes = 1;
				}
				if (this.Parent != null) {
					this.Parent.ChangesSaved = false;
				}
			}
		}

		internal override bool IsPathValid
		{
			get
			{
				return base.IsPathValid;
			}
			set
			{
				base.IsPathValid = value;
			}
		}

		internal AggregateSummaryControl(PointF bodyStart)
		{
			// Uses the same vertical layout as the detail block, with a 200 by 200 text box whose
			// text starts at a rotation of 0 degrees.
			_halfWidth = 40;
			_bodyStart = bodyStart;
			_bodyCenter = new PointF(_bodyStart.X, _bodyStart.Y + 50);
			_bodyEnd = new PointF(_bodyCenter.X, _bodyCenter.Y + 30);
			_textStartPoint = new Point((int)_bodyStart.X + 40, (int)_bodyStart.Y);
			_textRotatePoint = new Point((int)_bodyStart.X + 70, (int)_bodyStart.Y);
			_nextBlocks = new CymetoControlCollection();
			_previousBlocks = new CymetoControlCollection();

			this.IsPathValid = false;
			_inheritBackColor = true;
			_aggregate = new DBAggregateSummary();
			_aggregate.ParentKnowledgeControl = this;
			_textWidth = 200;
			_textHeight = 200;
			this.TextAlignment = StringAlignment.Near;
			this.TextLineAlignment = StringAlignment.Near;
			this.TextBackColor = Color.GhostWhite;
			this.TextBackPadding = new System.Windows.Forms.Padding(5);
			this.TextBorderColor = Color.Black;
			this.TextBorderWidth = 2;
		}

		internal override void DrawBlock(Graphics g)
		{
			Pen p = null;
			PenCollection pens = null;
			try {
				base.DrawBlock(g);

				pens = GetBlockLanesPens(1);

				p = new Pen(this.BorderColor);
				p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
				p.Width = this.BorderWidth;
				p.EndCap = System.Drawing.Drawing2D.LineCap.Round;
				p.StartCap = System.Drawing.Drawing2D.LineCap.Round;

				// Without second center points, the lanes are three-point curves; with them,
				// four-point curves. The outer lanes use the border pen and inner lane i uses
				// pens[i-1].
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
				// Any drawing error marks the path invalid instead of propagating.
				this.IsPathValid = false;
			} finally {
				if (pens != null) pens.Clear();
				if (p != null) p.Dispose();
			}
		}

		public void UpdateResults()
		{
			RawSQL sql;
			sql = new RawSQL();
			// Summary queries are always grouped, and the aggregate list is passed directly as the
			// select list.
			sql.GroupBy = true;
			sql.SelectAggregates = this.Aggregate.Aggregates;
			sql.FromTables = GetTables();
			if (sql.FromTables.Count > 0 && this.Parent != null) {
				sql.FromRelations = ((KnowledgeControlPanel)Parent).Library.BestRoute(sql.FromTables);
			}
			sql.WhereFilters = GetWhere();
			// The call's return value is not read here, and the block only repaints the parent
			// afterward.
			sql.ExecuteSummarySQL(((KnowledgeControlPanel)Parent).Doc.MessageForm);

			this.Parent.Invalidate();
		}

		internal override DBTableCollection GetTables()
		{
			DBTableCollection tables;
			tables = new DBTableCollection();
			tables = base.GetTables();
			for (int i = 0; i <= _aggregate.Aggregates.Count - 1; i++) {
				// CountResultRows aggregates are always skipped, so they never add a table. Other
				// aggregates add their column's table if it is not already listed.
				if (_aggregate.Aggregates[i].AggregateFunction != AggregationTypeEnum.CountResultRows && tables.Contains(_aggregate.Aggregates[i].Column.Table) == false) {
					tables.Add(_aggregate.Aggregates[i].Column.Table);
				}
			}
			return tables;
		}

		internal override KnowledgeControl Copy()
		{
			AggregateSummaryControl copy;
			copy = new AggregateSummaryControl(new PointF(0F, 0F));
			// The copy is given this block's aggregate definition before CopyKnowledgeBlock copies
			// the shared block state.
			copy._aggregate = _aggregate;
			copy = (AggregateSummaryControl)CopyKnowledgeBlock(copy);
			return copy;
		}

		internal override DBTable Get1Table(CymetoControlCollection currentPath)
		{
			if (_aggregate.Aggregates.Count > 0) {
				for (int i = 0; i <= _aggregate.Aggregates.Count - 1; i++) {
					// Returns the table of the first aggregate that is not CountResultRows. If
					// there is none, the base result is used.
					if (_aggregate.Aggregates[i].AggregateFunction != AggregationTypeEnum.CountResultRows) {
						return _aggregate.Aggregates[i].Column.Table;
					}
				}
			}
			return base.Get1Table(currentPath);
		}

	}
}
