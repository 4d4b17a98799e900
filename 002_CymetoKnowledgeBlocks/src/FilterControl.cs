/*
 * Defines a diagram block holding one filter condition. GetWhere wraps the condition as a where
 * clause, and GetTables returns the tables it refers to. DrawBlock outlines the body path, the
 * lane count is fixed at one, and Text shows the filter's parsed text.
 */
using System;
using System.Drawing;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	class FilterControl : KnowledgeControl
	{
		private DBFilter _filter;


		public override string Text
		{
			get
			{
				// The shown text is the filter's parsed text, while the setter writes the base
				// text.
				return _filter.TextParsed;
			}
			set
			{
				base.Text = value;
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
				// The incoming value is ignored, and a filter always has one lane.
				_numberOfLanes = 1;
				if (this.Parent != null)
				{
					this.Parent.ChangesSaved = false;
				}
			}
		}

		internal DBFilter Filter
		{
			get
			{
				return _filter;
			}
			set
			{
				_filter = value;
				if (this.Font != null && this.Parent != null)
				{
					this.Parent.ChangesSaved = false;
					this.Parent.Invalidate();
				}
			}
		}

		internal FilterControl(PointF bodyStart)
		{
			_bodyStart = bodyStart;
			_bodyCenter = new PointF(_bodyStart.X, _bodyStart.Y + 50);
			_bodyEnd = new PointF(_bodyCenter.X, _bodyCenter.Y + 30);

			// The text anchor is 10 below the start, and the rotate point is 30 to its right, so
			// the text starts level.
			_textStartPoint = new Point((int)_bodyStart.X, (int)_bodyStart.Y + 10);
			_textRotatePoint = new Point((int)_bodyStart.X + 30, (int)_bodyStart.Y + 10);

			_nextBlocks = new CymetoControlCollection();

			_halfWidth = 10;

			this.IsPathValid = false;
			_inheritBackColor = false;
			this.Text = "Filter";
			_filter = new DBFilter();
			this.TextAlignment = StringAlignment.Near;
			// The text background is AliceBlue at alpha 127, about half transparent.
			this.TextBackColor = Color.FromArgb(127,Color.AliceBlue);
		}

		internal override void DrawBlock(Graphics g)
		{
			try {
				base.DrawBlock(g);

				Pen pen;
				pen = new Pen(this.BorderColor);
				// The inner finally disposes the pen even if DrawPath throws. The outer catch then
				// marks the path invalid.
				try {
					pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
					pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
					pen.Width = this.BorderWidth;

					g.DrawPath(pen, _bodyPath);
				} finally {
					pen.Dispose();
				}
			} catch (Exception ex) {
				this.IsPathValid = false;
			}
		}

		internal override DBWhere GetWhere()
		{
			return new DBWhere(_filter);
		}

		internal override DBTableCollection GetTables()
		{
			DBTableCollection tables;
			tables = new DBTableCollection();
			tables.Add(_filter.Table);
			// The second table is added only when the filter compares against another column and
			// that table is set.
			if (_filter.CompareType == FilterCompareTypeEnum.Column && _filter.Table2 != null) {
				tables.Add(_filter.Table2);
			}
			return tables;
		}

		internal override DBTable Get1Table(CymetoControlCollection currentPath)
		{
			return _filter.Column.Table;
		}

		internal override KnowledgeControl Copy()
		{
			FilterControl copy;
			copy = new FilterControl(new PointF(0F,0F));
			copy._filter = _filter;
			copy = (FilterControl)this.CopyKnowledgeBlock(copy);
			return copy;
		}


	}
}
