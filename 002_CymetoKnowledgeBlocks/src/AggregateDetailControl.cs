/*
 * Defines a diagram block that runs a detail query and shows the returned rows in a grid inside a
 * rotated text box. UpdateResults builds the query: the grid's columns are the select list,
 * GetTables gives the tables, the parent panel's library routes the joins, and GetWhere gives the
 * filters. It then refills the grid's rows from the data reader. DrawBlock draws the lane curves,
 * and DrawText draws the box and paints the grid inside it. Most property setters clear
 * ChangesSaved on the parent or repaint it so that edits show up and get saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	class AggregateDetailControl : KnowledgeControl
	{
		/// <summary>
		/// Holds the query columns, the result rows and the focus and mouse state that the cursor
		/// and visibility overrides read.
		/// </summary>
		private Grid _grid;

		public override bool InheritBackColor
		{
			get
			{
				return _inheritBackColor;
			}
			set
			{
				_inheritBackColor = value;
				// Clearing IsPathValid flags the block's geometry for recalculation, because the
				// background setting affects how it is drawn.
				this.IsPathValid = false;
				if (this.Parent != null) {
					this.Parent.Invalidate();
					this.Parent.ChangesSaved = false;
				}
			}
		}

		internal Grid Grid
		{
			get
			{
				return _grid;
			}
			set
			{
				_grid = value;
				// The parent is only notified once both Font and Parent are set, so an assignment
				// made before that just stores the grid.
				if (this.Font != null && this.Parent != null) {
					this.Parent.ChangesSaved = false;
					this.Parent.Invalidate();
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
				// Lane counts below 2 are clamped to one lane; for example, 0 and -3 both store 1.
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


		public override bool SubElementHasFocus
		{
			get
			{
				if (_grid != null) {
					return _grid.HasFocus;
				} else {
					return base.SubElementHasFocus;
				}
			}
			set
			{
				_grid.HasFocus = value;
			}
		}

		internal AggregateDetailControl(PointF bodyStart)
		{
			// Lays out the body vertically: the center is 50 below the start and the end is 30
			// below the center. The text anchor is 40 to the right of the start, and the rotate
			// point is 30 further right on the same line, which gives the text an initial rotation
			// of 0 degrees.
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
			_grid = new Grid();
			// Gives the grid a back reference to this block.
			_grid.ParentKnowledgeControl = this;
			_textWidth = 250;
			_textHeight = 350;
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

				// Without second center points, each lane is a three-point curve from end through
				// center to start. With them, each lane is a four-point curve.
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

					// The first and last lanes are drawn with the border pen, and inner lane i
					// uses lane pen i-1. With 3 start points, lanes 0 and 2 are borders and lane 1
					// uses pens[0].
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
				// A drawing error is swallowed and the path is marked invalid, so painting
				// continues.
				this.IsPathValid = false;
			} finally {
				// The lane pens are cleared and the border pen is disposed whether or not drawing
				// succeeded.
				if (pens != null) pens.Clear();
				if (p != null) p.Dispose();
			}
		}

		internal override void DrawText(Graphics g)
		{
			float deltaX = _textRotatePoint.X - _textStartPoint.X;
			float deltaY = _textRotatePoint.Y - _textStartPoint.Y;

			// Atan cannot handle a vertical direction, so it is handled directly: 90 degrees when
			// pointing down and -90 when pointing up.
			if (deltaX == 0) {
				if (deltaY > 0) {
					_textRotation = 90;
				} else {
					_textRotation = -90;
				}
			} else {
				_textRotation = (float)RadToDegrees(Math.Atan(deltaY / deltaX));
			}

			// Atan only returns angles between -90 and 90 degrees, so directions pointing left get
			// 180 added. For example, deltaX -30 and deltaY 0 gives Atan 0, and the rotation
			// becomes 180.
			if (deltaX < 0) {
				_textRotation += 180;
			}

			_textRegion.Reset();
			RectangleF gridSize;
			gridSize = Grid.GetTitleAndGridBounds(g);
			
			// Grows the grid's bounds by the text padding. A padding of 5 moves X and Y back by 5
			// and adds 10 to the width and height.
			gridSize.X = gridSize.X - _textBackPadding.Left;
			gridSize.Y = gridSize.Y - _textBackPadding.Top;
			gridSize.Width = gridSize.Width + _textBackPadding.Horizontal;
			gridSize.Height = gridSize.Height + _textBackPadding.Vertical;

			RectangleF bigRect;
			bigRect = new RectangleF();
			// The box starts at the smaller of the two origins and uses the larger width and
			// height, so it is never smaller than the configured text size.
			bigRect.X = Math.Min(_textStartPoint.X, gridSize.X);
			bigRect.Y = Math.Min(_textStartPoint.Y, gridSize.Y);
			bigRect.Width = Math.Max(_textWidth, gridSize.Width);
			bigRect.Height = Math.Max(_textHeight, gridSize.Height);
			_textRegion.AddRectangle(bigRect);
			System.Drawing.Drawing2D.Matrix m;
			m = new System.Drawing.Drawing2D.Matrix();
			// The region is rotated about the text anchor, and SetTextResizePath is given the same
			// matrix.
			m.RotateAt(_textRotation, _textStartPoint);
			_textRegion.Transform(m);

			SetTextResizePath(m);

			SolidBrush textBackground;
			textBackground = new SolidBrush(_textBackColor);
			Pen borderPen;
			borderPen = new Pen(_textBorderColor);
			borderPen.Width = _textBorderWidth;
			borderPen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
			g.FillPath(textBackground, _textRegion);
			g.DrawPath(borderPen, _textRegion);

			System.Drawing.Drawing2D.Matrix transform;
			// Graphics.Transform returns a copy, so this saved matrix can restore the original
			// state after the grid has been painted rotated.
			transform = g.Transform;

			System.Drawing.Drawing2D.Matrix m2;
			m2 = g.Transform;
			m2.RotateAt(_textRotation, _textStartPoint);
			g.Transform = m2;
			// The grid paints in the rotated coordinate frame, so it lines up with the box.
			_grid.Paint(g);

			g.Transform = transform;
			textBackground.Dispose();
			borderPen.Dispose();
			m.Dispose();
			transform.Dispose();
			m2.Dispose();
		}

		public void UpdateResults()
		{
			RawSQL sql;
			sql = new RawSQL();
			// Each grid column becomes a select aggregate, in order. Reader field j is later
			// mapped back to Columns[j].
			sql.GroupBy = this.Grid.GroupBy;
			sql.SelectDistinct = this.Grid.SelectDistinct;
			sql.SelectAggregates = new DBAggregateRowCollection();
			for (int i = 0; i <= this.Grid.Columns.Count - 1; i++) {
				sql.SelectAggregates.Add(this.Grid.Columns[i]);
			}
			sql.FromTables = GetTables();
			// A join route is requested only when there are tables and a parent panel.
			if (sql.FromTables.Count > 0 && this.Parent != null) {
				sql.FromRelations = ((KnowledgeControlPanel)Parent).Library.BestRoute(sql.FromTables);
			}
			sql.WhereFilters = GetWhere();
			System.Data.Common.DbDataReader dr;
			dr = sql.ExecuteDetailSQL(((KnowledgeControlPanel)Parent).Doc.MessageForm);
			// Old rows are cleared before reading. If the reader is null, the grid stays empty.
			this.Grid.Rows.Clear();
			if (dr != null) {
				//marks each column's result as current
				for (int j = 0; j <= sql.SelectAggregates.Count - 1; j++) {
					this.Grid.Columns[j].ResultValid = true;
					this.Grid.Columns[j].LastUpdate = DateTime.Now;
				}

				//fill rows from query results
				int i = 0;
				// A DisplayMaxRows of -1 means no limit. With a limit of 3, at most 3 rows are
				// added.
				while (dr.Read() && (this.Grid.DisplayMaxRows == -1 || i < this.Grid.DisplayMaxRows)) {
					Row tempRow;
					tempRow = new Row();
					for (int j = 0; j <= sql.SelectAggregates.Count - 1; j++) {
						Cell tempCell;
						tempCell = new Cell(this.Grid.Columns[j]);
						tempCell.Result = dr[j];
						tempRow.Add(tempCell);
					}
					this.Grid.Rows.Add(tempRow);
					i += 1;
				}
				dr.Close();
			}
			this.Parent.Invalidate();
			this.Parent.ChangesSaved = false;
		}

		internal override DBTableCollection GetTables()
		{
			DBTableCollection tables;
			tables = new DBTableCollection();
			tables = base.GetTables();
			for (int i = 0; i <= _grid.Columns.Count - 1; i++) {
				// A column's table is added if it is not already listed, unless the grid groups
				// and the column is a CountResultRows aggregate.
				if ((this.Grid.GroupBy && _grid.Columns[i].AggregateFunction != AggregationTypeEnum.CountResultRows && tables.Contains(_grid.Columns[i].Column.Table) == false) || this.Grid.GroupBy == false && tables.Contains(_grid.Columns[i].Column.Table) == false) {
					tables.Add(_grid.Columns[i].Column.Table);
				}
			}
			return tables;
		}

		internal override KnowledgeControl Copy()
		{
			AggregateDetailControl copy;
			copy = new AggregateDetailControl(new PointF(0F,0F));
			// The copy is given this block's Grid before CopyKnowledgeBlock copies the shared
			// block state.
			copy._grid = _grid;
			copy = (AggregateDetailControl)CopyKnowledgeBlock(copy);
			return copy;
		}

		internal override DBTable Get1Table(CymetoControlCollection currentPath)
		{
			if (_grid.Columns.Count > 0) {
				for (int i = 0; i <= _grid.Columns.Count - 1; i++) {
					// Returns the first column's table under the same rule as GetTables. If no
					// column qualifies, the base result is used.
					if (_grid.GroupBy && _grid.Columns[i].AggregateFunction != AggregationTypeEnum.CountResultRows || this.Grid.GroupBy == false) {
						return _grid.Columns[i].Column.Table;
					}
				}
			}
			return base.Get1Table(currentPath);
		}

		public override bool BlockVisible(PointF mousePosition)
		{
			bool visible;
			visible = base.BlockVisible(mousePosition);
			if (visible == false) {
				// Leaving the block clears the grid's hover cell.
				_grid.SetMouseOverCell(-1, -1);
			}
			return visible;
		}

		public override bool BlockVisible(SelectionType selectionStyle, RectangleF rectangleBounds)
		{
			bool visible;
			visible = base.BlockVisible(selectionStyle, rectangleBounds);
			if (visible == false) {
				// The hover cell is reset only if one is set.
				if (_grid.MouseOverCol != -1 || _grid.MouseOverRow != -1) {
					_grid.SetMouseOverCell(-1, -1);
				}
			}
			return visible;
		}

		public override Cursor GetCurrentCursor(PointF mousePoint)
		{
			// Because && binds tighter than ||, the hand cursor shows whenever the grid can move,
			// or when it has focus with a move column. Resize is checked only after that.
			if (this.Grid.CanMove || this.Grid.HasFocus && this.Grid.MoveColumn > -1) {
				return Cursors.Hand;
			} else if (this.Grid.CanResize || this.Grid.HasFocus && this.Grid.ResizeColumn > -1) {
				return Cursors.VSplit;
			} else {
				return base.GetCurrentCursor(mousePoint);
			}
		}
	}
}
