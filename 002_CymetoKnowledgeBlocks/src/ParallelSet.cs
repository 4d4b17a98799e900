/*
 * Reads grouped rows from a data reader into per-dimension cells and cell-to-cell connectors, lays
 * them out as stacked bands joined by proportional ribbons, and paints them into a host control's
 * text area. Layout state is built in two steps: GetParallelSetBoundsWithTextPadding measures
 * fonts and fixes the outer rectangles, then CalculateGraph derives every cell rectangle and
 * connector path from those rectangles and the aggregated sizes. Paint recalculates the layout
 * whenever _graphValid is false. PopulateCells is the only place that sets _resultsValid to true.
 * Mouse handlers attached through ParentKnowledgeControl track what lies under the cursor to drive
 * tooltips and highlighting, and drag a dimension caption to a new slot.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Data.Common;
using Cymeto.KnowledgeBlocks.Properties;

namespace Cymeto.KnowledgeBlocks
{
	[Serializable]
	public class ParallelSet
	{
		#region vars

		/// <summary>
		/// Host control whose mouse events feed the hover and drag logic and whose font, colours,
		/// alignment and text box drive the layout.
		/// </summary>
		private KnowledgeControl 		_parentKnowledgeControl;
		/// <summary>
		/// Index of the dimension whose caption was pressed, or -1 when no drag is in progress.
		/// </summary>
		private int						_movingParallelDimensionIndex = -1;
		/// <summary>
		/// Insertion slot for the dragged dimension, from 0 (before the first) to Count (after the
		/// last), or -1 when the cursor is not over a slot that would change the order.
		/// </summary>
		private int						_dropParallelDimensionAtIndex = -1;
		private bool					_hasFocus;
		private ParallelCell			_overParallelCell;
		private ParallelCellConnector	_overParallelCellConnector;
		private ParallelDimension		_overParallelDimensionCellWarning;
		private ParallelDimension		_overParallelDimensionConnectorWarning;
		private ParallelDimension		_overParallelDimensionCaption;
		private bool					_canMove;
		private bool					_showPercent = true;
		private bool					_showResults = true;
		private string					_title;
		private RectangleF				_headerTitleRectangle;
		/// <summary>
		/// Sum of the non-negative measure values from the last PopulateCells run; every percentage
		/// and cell width is divided by it.
		/// </summary>
		private double					_resultSize = 0;
		/// <summary>
		/// Set when at least one row had a negative measure, which is then left out of _resultSize;
		/// it drives the header warning icon and its tooltip.
		/// </summary>
		private bool					_omittedNegativeValuesFromTotalResult = false;
		private DBAggregateItem			_mainAggregate;
		private ParallelDimensions 		_parallelDimensions;
		/// <summary>
		/// Height of one text line, measured from "A"; used as the band height, the header result
		/// row height and the side of each warning icon square.
		/// </summary>
		private float			 		_parallelDimensionHeight;
		private float			 		_parallelDimensionLabelWidth = 100F;
		private float					_headerHeight;
		private RectangleF				_headerResultRectangle;
		private RectangleF				_headerResultWarningRectangle;
		private bool					_headerResultWarningRectangleVisible;
		private RectangleF				_graphRectangle;
		private RectangleF				_minGraphRectangle;
		private float					_graphMinWidth = 200F;
		private bool					_graphValid;
		private ArrayList				_colors;
		/// <summary>
		/// Connector transparency in percent. At 30, 30 * 2.55 converts to a byte of 76, so ribbons
		/// are filled with alpha 255 - 76 = 179.
		/// </summary>
		private int						_connectorTransparency = 30;
		private DateTime				_lastUpdate;
		private bool					_resultsValid = false;
		/// <summary>
		/// StringFormat is not serializable, so the three formats are skipped here and rebuilt by
		/// the OnDeserialized callback.
		/// </summary>
		[NonSerialized]private StringFormat			_titleFormat;
		[NonSerialized]private StringFormat			_dimensionCaptionFormat;
		[NonSerialized]private StringFormat			_resultFormat;
		#endregion

		#region Properties

		/// <summary>
		/// Write-only flag forwarded to the host's parent, so any change to results or aggregate
		/// marks the document as unsaved. It does nothing while the control has no parent.
		/// </summary>
		private bool ChangesSaved
		{
			set
			{
				if (_parentKnowledgeControl != null && _parentKnowledgeControl.Parent != null)
				{
					_parentKnowledgeControl.Parent.ChangesSaved = value;
				}		
			}
		}

		/// <summary>
		/// Handlers are removed from the old control before the new one is stored and subscribed,
		/// so a reassignment never leaves the set listening to two controls or subscribed twice to
		/// one.
		/// </summary>
		public KnowledgeControl ParentKnowledgeControl
		{
			get { return _parentKnowledgeControl; }
			set
			{
				if (_parentKnowledgeControl != null)
					{
						_parentKnowledgeControl.MouseMove -= new MouseEventHandler(ParentKnowledgeControl_MouseMove);
						_parentKnowledgeControl.MouseLeave -= new MouseEventHandler(ParentKnowledgeControl_MouseLeave);
						_parentKnowledgeControl.MouseUp -= new MouseEventHandler(ParentKnowledgeControl_MouseUp);
						_parentKnowledgeControl.MouseDown -= new MouseEventHandler(ParentKnowledgeControl_MouseDown);
					}
				_parentKnowledgeControl = value;
				if (value != null)
					{
						_parentKnowledgeControl.MouseMove += new MouseEventHandler(ParentKnowledgeControl_MouseMove);
						_parentKnowledgeControl.MouseLeave += new MouseEventHandler(ParentKnowledgeControl_MouseLeave);
						_parentKnowledgeControl.MouseUp +=new MouseEventHandler(ParentKnowledgeControl_MouseUp);
						_parentKnowledgeControl.MouseDown +=new MouseEventHandler(ParentKnowledgeControl_MouseDown);
					}
			}
		}

		public bool HasFocus
		{
			get { return _hasFocus; }
			set { _hasFocus = value; }
		}

		/// <summary>
		/// The parent is repainted only when the hovered cell changes. The tooltip is reassigned on
		/// every set because MouseMove clears ToolTipText before it assigns these properties.
		/// </summary>
		private ParallelCell OverParallelCell
		{
			get { return _overParallelCell;	}
			set
			{
				if (_overParallelCell != value)
				{
					_overParallelCell = value;
					_parentKnowledgeControl.Parent.Refresh();
				}
				if (_overParallelCell != null)
				{
					_parentKnowledgeControl.ToolTipText = OverParallelCell.ToolTipText;
				}
			}
		}

		private ParallelCellConnector OverParallelCellConnector
		{
			get { return _overParallelCellConnector; }
			set
			{
				if (_overParallelCellConnector != value)
				{
					_overParallelCellConnector = value;
					_parentKnowledgeControl.Parent.Refresh();
				}
				if (_overParallelCellConnector != null)
				{
					_parentKnowledgeControl.ToolTipText = _overParallelCellConnector.ToolTipText;
				}
			}
		}
		/// <summary>
		/// Assigning true shows the omitted-negative-values text, which is empty when no value was
		/// omitted.
		/// </summary>
		private bool HeaderWarningRectangleVisible
		{
			get { return _headerResultWarningRectangleVisible; }
			set
			{
				_headerResultWarningRectangleVisible = value;
				if (_headerResultWarningRectangleVisible)
				{
					_parentKnowledgeControl.ToolTipText = ToolTipOmmittedValues;
				}
			}
		}

		private ParallelDimension OverParallelDimensionCellWarning
		{
			get { return _overParallelDimensionCellWarning; }
			set
			{
				_overParallelDimensionCellWarning = value;
				if (_overParallelDimensionCellWarning != null)
				{
					_parentKnowledgeControl.ToolTipText = _overParallelDimensionCellWarning.ParallelCellCannotDisplayToolTip;
				}
			}
		}

		private ParallelDimension OverParallelDimensionConnectorWarning
		{
			get { return _overParallelDimensionConnectorWarning; }
			set
			{
				_overParallelDimensionConnectorWarning = value;
				if (_overParallelDimensionConnectorWarning != null)
				{
					_parentKnowledgeControl.ToolTipText = _overParallelDimensionConnectorWarning.ParallelCellConnectorCannotDisplayToolTip;
				}
			}
		}

		private ParallelDimension OverParallelDimensionCaption
		{
			get { return _overParallelDimensionCaption; }
			set
			{
				_overParallelDimensionCaption = value;
				// A tooltip is given only when Paint has found the caption wider than its
				// rectangle, because only then is the full caption hidden by the ellipsis.
				if (_overParallelDimensionCaption != null && _overParallelDimensionCaption.ParallelDimensionCaptionTruncated)
				{
					_parentKnowledgeControl.ToolTipText = OverParallelDimensionCaption.Column.ColumnCaption;
				}
			}
		}

		public string Title
		{
			get { return _title; }
			set
			{
				// Layout is invalidated only on a real change, because setting GraphValid repaints
				// the parent.
				if (_title != value)
				{
					_title = value;
					GraphValid = false;
				}
			}
		}

		public DBAggregateItem MainAggregate
		{
			get { return _mainAggregate; }
			set
			{
				// A new aggregate makes the cached results stale, so the chart shows the update
				// placeholder until PopulateCells runs again.
				_mainAggregate = value;
				ResultsValid = false;
			}
		}
	
		public ParallelDimensions ParallelDimensions
		{
			get { return _parallelDimensions; }
			set { _parallelDimensions = value; }
		}

		public StringAlignment Alignment
		{
			get { return _parentKnowledgeControl.TextAlignment;	}
		}

		public StringAlignment LineAlignment
		{
			get { return _parentKnowledgeControl.TextLineAlignment;	}
		}

		public Font Font
		{
			get { return _parentKnowledgeControl.Font;}
		}

		public Color ForeColor
		{
			get	{ return _parentKnowledgeControl.ForeColor;	}
		}
		
		/// <summary>
		/// Every assignment repaints the parent when one exists, including the true written at the
		/// end of CalculateGraph.
		/// </summary>
		public bool GraphValid
		{
			get { return _graphValid; }
			set
			{
				_graphValid = value;
				if (_parentKnowledgeControl.Parent != null)
				{
					_parentKnowledgeControl.Parent.Refresh();	
				}				
			}
		}

		public bool ResultsValid
		{
			get
			{
				return _resultsValid;
				
			}
			// Any assignment clears the results and layout flags and marks changes unsaved;
			// _resultsValid is set to true only in PopulateCells.
			set
			{
				_resultsValid = false;
				GraphValid = false;
				ChangesSaved = false;
				if (_parentKnowledgeControl.Parent != null)
				{
					_parentKnowledgeControl.Parent.Refresh();	
				}
			}
		}

		public DateTime LastUpdate
		{
			get { return _lastUpdate; }
		}

		public ArrayList Colors
		{
			get { return _colors; }
		}

		public bool ShowPercent
		{
			get { return _showPercent; }
			set
			{
				_showPercent = value;
				GraphValid = false;
			}
		}

		public bool ShowResults
		{
			get { return _showResults; }
			set
			{
				_showResults = value;
				GraphValid = false;
			}
		}

		/// <summary>
		/// Header text, e.g. "Count rows: 1,234" for the default aggregate with a total of 1234.
		/// </summary>
		public string ResultSizeString
		{
			get
			{
				return _mainAggregate.AggregateCaption + ": " + FormatResultSize(_resultSize);
			}
		}

		public string ToolTipOmmittedValues
		{
			get
			{
				if (_omittedNegativeValuesFromTotalResult)
				{
					return "Negative values had to be eliminated from total!";
				}
				return "";
			}
		}

        public StringFormat TitleFormat
		{
			get { return _titleFormat; }
			set	{
				_titleFormat = value;
				GraphValid = false;
			}
		}

        public StringFormat DimensionCaptionFormat
		{
			get { return _dimensionCaptionFormat; }
			set
			{
				_dimensionCaptionFormat = value;
				GraphValid = false;
			}
		}

        public StringFormat ResultFormat
		{
			get { return _resultFormat; }
			set
			{
                _resultFormat = value;
				GraphValid = false;
			}
		}
		
		public int MovingParallelDimensionIndex
		{
			get { return _movingParallelDimensionIndex; }
		}

		public int DropParallelDimensionAtIndex
		{
			get { return _dropParallelDimensionAtIndex; }
		}

		public bool CanMove
		{
			get { return _canMove; }
		}
		#endregion
		#region methods

		/// <summary>
		/// Starts with a ten-colour palette used through cell and connector BackColorIndex values,
		/// and a default aggregate that counts result rows.
		/// </summary>
		public ParallelSet()
		{
			_colors = new ArrayList(10);
			_colors.Add(Color.Red);
			_colors.Add(Color.LightBlue);
			_colors.Add(Color.Green);
			_colors.Add(Color.Yellow);
			_colors.Add(Color.Violet);
			_colors.Add(Color.Purple);
			_colors.Add(Color.Olive);
			_colors.Add(Color.Silver);
			_colors.Add(Color.Orange);
			_colors.Add(Color.Lime);
			_parallelDimensions = new ParallelDimensions(this);
			_mainAggregate = new DBAggregateItem();
			_mainAggregate.AggregateFunction = AggregationTypeEnum.CountResultRows;
			_mainAggregate.AggregateCaption = "Count rows";

			InitStringFormat();
        }

		/// <summary>
		/// Runs after deserialization to rebuild the non-serialized string formats, which are
		/// otherwise null.
		/// </summary>
		[System.Runtime.Serialization.OnDeserialized]
		public void InitStringFormat(System.Runtime.Serialization.StreamingContext context)
			{
			InitStringFormat();
			}

		/// <summary>
		/// Captions and results do not wrap and use ellipsis trimming, so a long label stays on its
		/// single band row.
		/// </summary>
		private void InitStringFormat()
			{
			_titleFormat = new StringFormat();
			_titleFormat.Alignment = StringAlignment.Center;
			_titleFormat.LineAlignment = StringAlignment.Near;

			_dimensionCaptionFormat = new StringFormat();
			_dimensionCaptionFormat.Alignment = StringAlignment.Near;
			_dimensionCaptionFormat.LineAlignment = StringAlignment.Center;
			_dimensionCaptionFormat.Trimming = StringTrimming.EllipsisPath;
			_dimensionCaptionFormat.FormatFlags = StringFormatFlags.NoWrap;

			_resultFormat = new StringFormat();
			_resultFormat.Alignment = StringAlignment.Near;
			_resultFormat.LineAlignment = StringAlignment.Center;
			_resultFormat.Trimming = StringTrimming.EllipsisPath;
			_resultFormat.FormatFlags = StringFormatFlags.NoWrap;
			}

		/// <summary>
		/// Paints the whole chart in layers: header, then per dimension the cells, translucent
		/// incoming ribbons, caption underline, warnings and caption, then the update placeholder
		/// and drop marker. Opaque hover highlights go last so they sit above everything else.
		/// </summary>
		public void Paint(Graphics g)
        {
			if (!_graphValid)
			{
				CalculateGraph();	
			}
			SolidBrush sb = new SolidBrush(_parentKnowledgeControl.ForeColor);
			Pen p = new Pen(Color.Black);
			// The warning bitmap is made transparent on its magenta key colour and disposed at the
			// end of Paint together with the brush and pen.
			Bitmap bm = Resources.Warning;
			bm.MakeTransparent(Color.FromArgb(255,0,255));
			g.DrawString(_title,Font,sb,_headerTitleRectangle,_titleFormat);
			if (_resultsValid)
			{
				if (_omittedNegativeValuesFromTotalResult)
				{
					g.DrawImage(bm,_headerResultWarningRectangle);
				}
				g.DrawString(ResultSizeString,Font,sb,_headerResultRectangle,_resultFormat);
			}
			else
			{
				g.DrawString("<<Update required!>>",Font,sb,_headerResultRectangle,_resultFormat);
			}
					
			if (this.ParallelDimensions.Count > 0)
			{		
				for (int dim = 0; dim < this.ParallelDimensions.Count; dim++)
				{
					if (_resultsValid)
					{
						for (int cell = 0; cell < this.ParallelDimensions[dim].ParallelCells.Count; cell++)
						{
							ParallelCell pc = this.ParallelDimensions[dim].ParallelCells[cell];
							if (pc.ResultSize > 0)
							{
								// Only cells of the first dimension are filled with a palette
								// colour; later dimensions show colour through the ribbons that
								// enter them.
								if (dim == 0)
								{
									SolidBrush brush = new SolidBrush((Color)_colors[pc.BackColorIndex]);
									g.FillRectangle(brush, pc.ResultRectangle.X, pc.ResultRectangle.Y, pc.ResultRectangle.Width, pc.ResultRectangle.Height);
									brush.Dispose();
								}
								// A 2-pixel vertical line at each cell's left edge separates it
								// from the previous cell in the same band.
								if (cell > 0)
								{
									p.Width = 2;
									g.DrawLine(p, pc.ResultRectangle.X, pc.ResultRectangle.Y, pc.ResultRectangle.X, pc.ResultRectangle.Bottom);
								}
								// Label variants depend on the two flags, e.g. "A (12; 40.00 %)"
								// with both shown; the percent text depends on the current
								// culture.
								if (_showResults && _showPercent )
								{
									g.DrawString(pc.Text + " (" + pc.ResultSizeText + "; "+ pc.ResultSizePercent.ToString("P") + ")", Font, sb, pc.ResultRectangle, _resultFormat);
								}
								else if (_showResults)
								{
									g.DrawString(pc.Text + " (" + pc.ResultSizeText + ")", Font, sb, pc.ResultRectangle, _resultFormat);
								}
								else if (_showPercent)
								{
									g.DrawString(pc.Text + " (" + pc.ResultSizePercent.ToString("P") + ")", Font, sb, pc.ResultRectangle, _resultFormat);
								}
								else	
									g.DrawString(pc.Text,Font,sb,pc.ResultRectangle,_resultFormat);
								// Ribbons are drawn from their target side. Each connector is in
								// exactly one IncomingConnectors list, so each ribbon is filled
								// once.
								if (dim > 0)
								{
									for (int incomings = 0; incomings < pc.IncomingConnectors.Count;incomings++)
									{
										ParallelCellConnector pcc = pc.IncomingConnectors[incomings];
										if (pcc.ResultSize > 0)
										{
											SolidBrush brush = new SolidBrush(Color.FromArgb(255 - Convert.ToByte(_connectorTransparency * 2.55), (Color)_colors[pcc.BackColorIndex]));
											g.FillPath(brush, pcc.PccGraphicsPath);
											brush.Dispose();
										}
									}
								}
							}
						}
					}
					p.Width = 1;
					g.DrawLine(p, this.ParallelDimensions[dim].ParallelDimensionCaptionRectangle.X,
						this.ParallelDimensions[dim].ParallelDimensionCaptionRectangle.Bottom,
						this.ParallelDimensions[dim].ParallelDimensionCaptionRectangle.Right,
						this.ParallelDimensions[dim].ParallelDimensionCaptionRectangle.Bottom);
					if (_resultsValid && this.ParallelDimensions[dim].ParallelCellsCannotDisplay.Count > 0)			
					{
						g.DrawImage(bm,this.ParallelDimensions[dim].ParallelDimensionCaptionWarningRectangle);
					}
					// The truncation flag is computed here during painting and is read later by
					// OverParallelDimensionCaption to decide whether to show the full caption as a
					// tooltip.
					SizeF sf = g.MeasureString(this.ParallelDimensions[dim].Column.ColumnCaption,Font);
					if (sf.Width > this.ParallelDimensions[dim].ParallelDimensionCaptionRectangle.Width)
					{
						this.ParallelDimensions[dim].ParallelDimensionCaptionTruncated = true;
					}
					else
					{
						this.ParallelDimensions[dim].ParallelDimensionCaptionTruncated = false;
					}
					g.DrawString(this.ParallelDimensions[dim].Column.ColumnCaption,Font,sb,
						this.ParallelDimensions[dim].ParallelDimensionCaptionRectangle,_dimensionCaptionFormat);
					if (_resultsValid && this.ParallelDimensions[dim].ParallelCellConnectorsCannotDisplay.Count > 0)
					{
						g.DrawImage(bm,this.ParallelDimensions[dim].ParallelDimensionConnectorsWarningRectangle);
					}
				}
				// Without valid results, one centred placeholder spans from the top of the first
				// result row to the bottom of the last one.
				if (!_resultsValid && this.ParallelDimensions.Count > 0)
				{
					RectangleF rf = new RectangleF();
					RectangleF fd = this.ParallelDimensions[0].ParallelDimensionResultRectangle;
					rf.X = fd.X;
					RectangleF ff = this.ParallelDimensions[0].ParallelDimensionResultRectangle;
					rf.Y = ff.Y;
					RectangleF fh = this.ParallelDimensions[0].ParallelDimensionResultRectangle;
					rf.Width = fh.Width;
					RectangleF fj = this.ParallelDimensions[this.ParallelDimensions.Count - 1].ParallelDimensionResultRectangle;
					rf.Height = fj.Bottom - rf.Y;
					StringFormat fl = new StringFormat();
					fl.Alignment = StringAlignment.Center;
					fl.LineAlignment = StringAlignment.Center;
					g.DrawString("<<Update required!>>",Font,sb,rf,fl);
					fl.Dispose();
				}

				// The drop marker is a 5-pixel orange bar centred on a caption edge: slot 0 marks
				// the top of the first caption, slot Count the bottom of the last, and any other
				// slot marks both the bottom of caption slot-1 and the top of caption slot.
				if (_movingParallelDimensionIndex > -1 && _dropParallelDimensionAtIndex > -1)
				{
					SolidBrush orange = new SolidBrush(Color.Orange);
					RectangleF t;
					if (_dropParallelDimensionAtIndex == 0)
					{
						RectangleF ach = this.ParallelDimensions[_dropParallelDimensionAtIndex].ParallelDimensionCaptionRectangle;
						t = new RectangleF(ach.X,
							this.ParallelDimensions[_dropParallelDimensionAtIndex].ParallelDimensionCaptionRectangle.Y - 2.5F,
							this.ParallelDimensions[_dropParallelDimensionAtIndex].ParallelDimensionCaptionRectangle.Width, 5F);
						g.FillRectangle(orange,t.X,t.Y,t.Width,t.Height);
					}
					else if (_dropParallelDimensionAtIndex == this.ParallelDimensions.Count)
					{
						RectangleF acl = this.ParallelDimensions[_dropParallelDimensionAtIndex - 1].ParallelDimensionCaptionRectangle;
						t = new RectangleF(acl.X,
							this.ParallelDimensions[_dropParallelDimensionAtIndex - 1].ParallelDimensionCaptionRectangle.Bottom - 2.5F,
							this.ParallelDimensions[_dropParallelDimensionAtIndex - 1].ParallelDimensionCaptionRectangle.Width, 5F);
						g.FillRectangle(orange,t.X,t.Y,t.Width,t.Height);
					}
					else 
					{
						RectangleF acp = this.ParallelDimensions[_dropParallelDimensionAtIndex-1].ParallelDimensionCaptionRectangle;
						t = new RectangleF(acp.X,
							this.ParallelDimensions[_dropParallelDimensionAtIndex-1].ParallelDimensionCaptionRectangle.Bottom-2.5F,
							this.ParallelDimensions[_dropParallelDimensionAtIndex-1].ParallelDimensionCaptionRectangle.Width,5F);
						g.FillRectangle(orange,t.X,t.Y,t.Width,t.Height);
						{
							RectangleF act = this.ParallelDimensions[_dropParallelDimensionAtIndex].ParallelDimensionCaptionRectangle;
							t = new RectangleF(act.X,
								this.ParallelDimensions[_dropParallelDimensionAtIndex].ParallelDimensionCaptionRectangle.Y-2.5F,
								this.ParallelDimensions[_dropParallelDimensionAtIndex].ParallelDimensionCaptionRectangle.Width,5F);
							g.FillRectangle(orange,t.X,t.Y,t.Width,t.Height);
						}
					}
					orange.Dispose();
				}
			}
			

			// Hover highlighting redraws the hovered cell's incoming and outgoing ribbons, or the
			// single hovered ribbon, at full opacity over the translucent ones.
			if (_resultsValid)
			{
				if (OverParallelCell != null )
				{
					for (int incomings = 0; incomings < OverParallelCell.IncomingConnectors.Count;incomings++)
					{
						ParallelCellConnector pcc = OverParallelCell.IncomingConnectors[incomings];
						if (pcc.ResultSize > 0)
						{
							SolidBrush brush = new SolidBrush((Color)_colors[pcc.BackColorIndex]);
							g.FillPath(brush, pcc.PccGraphicsPath);
							brush.Dispose();
						}
					}
					for (int outgoings = 0; outgoings < OverParallelCell.OutgoingConnectors.Count;outgoings++)
					{
						ParallelCellConnector pcc = OverParallelCell.OutgoingConnectors[outgoings];
						if (pcc.ResultSize > 0)
						{
							SolidBrush brush = new SolidBrush((Color)_colors[pcc.BackColorIndex]);
							g.FillPath(brush, pcc.PccGraphicsPath);
							brush.Dispose();
						}
					}
				}
				else if (OverParallelCellConnector != null)
				{
					SolidBrush brush = new SolidBrush((Color)_colors[OverParallelCellConnector.BackColorIndex]);
					g.FillPath(brush, OverParallelCellConnector.PccGraphicsPath);
					brush.Dispose();
				}
			}
			sb.Dispose();
			p.Dispose();
			bm.Dispose();
		}

		/// <summary>
		/// Returns the minimum rectangle the chart needs and, when the layout is invalid, also
		/// fixes the header height, band height and _graphRectangle that CalculateGraph reads, so
		/// it must run before CalculateGraph. While the layout is valid it returns the cached
		/// rectangle without measuring.
		/// </summary>
		public RectangleF GetParallelSetBoundsWithTextPadding(Graphics g)
        {
			if (!_graphValid)
			{
				_parallelDimensionHeight = g.MeasureString("A",Font).Height;
				_headerHeight = _parallelDimensionHeight;
				_minGraphRectangle = new RectangleF();
				// Minimum width is the padding plus 100 for labels and 200 for the bands, e.g. 320
				// with 10 pixels of horizontal padding.
				_minGraphRectangle.Width = _parentKnowledgeControl.TextBackPadding.Horizontal + _parallelDimensionLabelWidth + _graphMinWidth;
				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Center;
				// The title is measured wrapped to the minimum width, so a long title adds lines
				// to the header height.
				SizeF sfs = g.MeasureString(_title,Font,(int) _minGraphRectangle.Width,sf);
				sf.Dispose();
				_headerHeight += sfs.Height;
				// Each gap between bands is three rows tall, e.g. 3 dimensions at 15 pixels take
				// 15 * (3 + 2 * 3) = 135 pixels below the header.
				_minGraphRectangle.Height = _parentKnowledgeControl.TextBackPadding.Vertical + _headerHeight + _parallelDimensionHeight * (_parallelDimensions.Count + (_parallelDimensions.Count - 1) * 3);
				_headerTitleRectangle = new RectangleF();
				_headerTitleRectangle.Width = _minGraphRectangle.Width;
				_headerTitleRectangle.Height = sfs.Height;
				float x, y;
				// The minimum rectangle is placed inside the text box by the host's alignment,
				// e.g. centred with TextLocation.X = 50 and TextWidth = 400, a width of 320 gives
				// x = 50 + 200 - 160 = 90.
				switch (Alignment)
				{
					case StringAlignment.Center:
						PointF pf = _parentKnowledgeControl.TextLocation;
						x = pf.X + _parentKnowledgeControl.TextWidth / 2f - _minGraphRectangle.Width / 2f;
						break;
					case StringAlignment.Far:
						PointF pfr = _parentKnowledgeControl.TextLocation;
						x = pfr.X + _parentKnowledgeControl.TextWidth - _minGraphRectangle.Width;
						break;
					case StringAlignment.Near:
						PointF pfn = _parentKnowledgeControl.TextLocation;
						x = pfn.X;
						break;
					default:
						x = _parentKnowledgeControl.TextLocation.X;
						break;
				}

				switch (LineAlignment)
				{
					case StringAlignment.Center:
						PointF pf = _parentKnowledgeControl.TextLocation;
						y = pf.Y + _parentKnowledgeControl.TextHeight / 2f - _minGraphRectangle.Height / 2f;
						break;
					case StringAlignment.Far:
						PointF pfr = _parentKnowledgeControl.TextLocation;
						y = pfr.Y + _parentKnowledgeControl.TextHeight - _minGraphRectangle.Height;
						break;
					case StringAlignment.Near:
						PointF pfn = _parentKnowledgeControl.TextLocation;
						y = pfn.Y;
						break;
					default:
						y = _parentKnowledgeControl.TextLocation.Y;
						break;
				}

				_minGraphRectangle.Location = new PointF(x, y);
				_graphRectangle = new RectangleF();
				// The drawing area covers both the text box and the minimum rectangle (top-left of
				// the two, larger size) and is then inset by the padding.
				_graphRectangle.Location = new PointF(System.Math.Min(_parentKnowledgeControl.TextLocation.X,_minGraphRectangle.X) + _parentKnowledgeControl.TextBackPadding.Left,
					System.Math.Min(_parentKnowledgeControl.TextLocation.Y,_minGraphRectangle.Y) + _parentKnowledgeControl.TextBackPadding.Top);
				_graphRectangle.Width = System.Math.Max(_parentKnowledgeControl.TextWidth, _minGraphRectangle.Width) - _parentKnowledgeControl.TextBackPadding.Horizontal;
				_graphRectangle.Height = System.Math.Max(_parentKnowledgeControl.TextHeight, _minGraphRectangle.Height) - _parentKnowledgeControl.TextBackPadding.Vertical;
			}
			return _minGraphRectangle;
        }

		/// <summary>
		/// Rebuilds all cells and connectors from a reader whose last column is the measure and
		/// whose earlier columns hold one value per dimension, in dimension order. The dimension
		/// collection must therefore have at least FieldCount - 1 entries.
		/// </summary>
		public void PopulateCells(DbDataReader reader)
        {
			_resultSize = 0;
			_omittedNegativeValuesFromTotalResult = false;
            // Old cells and warning lists are cleared first, so a null reader leaves an empty
            // chart with a zero total that is still marked valid.
            for(int i = 0;i<_parallelDimensions.Count;i++)
			{	    				
			    _parallelDimensions[i].ParallelCells.Clear();
				_parallelDimensions[i].ParallelCellsCannotDisplay.Clear();
				_parallelDimensions[i].ParallelCellConnectorsCannotDisplay.Clear();
				_parallelDimensions[i].ParallelCells.SortOrder = _parallelDimensions[i].SortOrder;
			}
			if (reader !=null)
			{
				while(reader.Read())
				{
					double val;
					// A DBNull measure counts as 0.
					if (reader[reader.FieldCount - 1].GetType() == typeof(DBNull))
						val = 0;
					else val = Convert.ToDouble(reader[reader.FieldCount - 1]);
					// Negative values are kept out of the total but are still added to the cell
					// and connector sizes below, so such cells may end at or below zero and be
					// listed as undisplayable.
					if (val < 0)
					{
						_omittedNegativeValuesFromTotalResult = true;
					}
					else
					{
						_resultSize += val;
					}
                    
					// The path collects the values of the columns read so far, e.g. row ("A", "X",
					// 5) gives "A_" and then "A_X_". It identifies a connector by its whole
					// prefix, not just by its two cells.
					string path = ""; 
					for (int i=0;i<reader.FieldCount - 1;i++)
					{
						path += reader[i].ToString() + "_";
						
						// Cells are matched by value, so every row with the same value in a column
						// adds to one cell.
						int index = _parallelDimensions[i].ParallelCells.IndexOfValue(reader[i]);
						ParallelCell pc;
						if (index != -1)
						{
							pc = _parallelDimensions[i].ParallelCells[index];
							pc.ResultSize += val;
						}
						else
						{
							pc = new ParallelCell(_parallelDimensions[i]);
							pc.Result = reader[i];
							pc.ResultSize = val;
							_parallelDimensions[i].ParallelCells.Add(pc);
						}
                    
						if (i > 0)
						{
							// The source cell always exists here because it was found or created
							// in the previous column of the same row.
							ParallelCell p = _parallelDimensions[i - 1].ParallelCells[
								_parallelDimensions[i - 1].ParallelCells.IndexOfValue(reader[i - 1])];
							int match = p.OutgoingConnectors.IndexOf(path);
							if (match != -1)
							{
								p.OutgoingConnectors[match].ResultSize += val;
							}
							else
							{
								ParallelCell c = _parallelDimensions[i].ParallelCells[
									_parallelDimensions[i].ParallelCells.IndexOfValue(reader[i])];
								ParallelCellConnector cc = new ParallelCellConnector(p,c);
								// A connector takes the colour of its row's first-dimension cell,
								// so one first-level category keeps its colour down every ribbon.
								cc.BackColorIndex = this.ParallelDimensions[0].ParallelCells[this.ParallelDimensions[0].ParallelCells.IndexOfValue(reader[0])].BackColorIndex;
								cc.ResultSize = val;
								cc.Path = path;
								p.OutgoingConnectors.AddSortedParallelDimension(cc,i);
								c.IncomingConnectors.Add(cc);
							}
						}
                
					}
				}
				if (!reader.IsClosed)
				{
					reader.Close();
				}
				// Second pass, once all sizes are final: fractions of the total, e.g. a cell of 50
				// out of 200 gives 0.25, and a connector of 20 leaving a cell of 50 gives 0.4 of
				// its parent cell.
				for (int i = 0; i < this.ParallelDimensions.Count; i++)
				{
					for (int j = 0; j < this.ParallelDimensions[i].ParallelCells.Count; j++)
					{
						ParallelCell pc = this.ParallelDimensions[i].ParallelCells[j];
						if ( _resultSize > 0)
						{
							pc.ResultSizePercent = pc.ResultSize / _resultSize;
						}
						else
						{
							pc.ResultSizePercent = 0;
						}
						if (pc.ResultSize <= 0)
						{
							_parallelDimensions[i].ParallelCellsCannotDisplay.Add(pc);
						}
						// The last dimension has no outgoing connectors, so connectors are only
						// examined above it.
						if (i < this.ParallelDimensions.Count - 1)
						{
							for (int k = 0; k < pc.OutgoingConnectors.Count; k++)
							{
								ParallelCellConnector pcc = pc.OutgoingConnectors[k];
								if (pcc.ResultSize <= 0)
								{
									_parallelDimensions[i].ParallelCellConnectorsCannotDisplay.Add(pcc);
								}
								if ( _resultSize > 0)
								{
									pcc.ResultSizePercentOfTotal = pcc.ResultSize / _resultSize;
								}
								else
								{
									pcc.ResultSizePercentOfTotal = 0;
								}
								if ( pcc.PreviousCell.ResultSize > 0)
								{
									pcc.ResultSizePercentOfParentCell = pcc.ResultSize / pcc.PreviousCell.ResultSize;
								}
								else
								{
									pcc.ResultSizePercentOfParentCell = 0;
								}
								if ( pcc.NextCell.ResultSize > 0)
								{
									pcc.ResultSizePercentOfChildCell = pcc.ResultSize / pcc.NextCell.ResultSize;
								}
								else
								{
									pcc.ResultSizePercentOfChildCell = 0;
								}
							}
						}
					}
	
					// Tooltip text for the caption warning icon: a count line followed by at most
					// 11 entries.
					if (this.ParallelDimensions[i].ParallelCellsCannotDisplay.Count > 0)
					{
						this.ParallelDimensions[i].ParallelCellCannotDisplayToolTip = this.ParallelDimensions[i].ParallelCellsCannotDisplay.Count + " cells cannot be displayed!\n";
						for (int j = 0; j < Math.Min(11,this.ParallelDimensions[i].ParallelCellsCannotDisplay.Count); j++)
						{
							this.ParallelDimensions[i].ParallelCellCannotDisplayToolTip += this.ParallelDimensions[i].AggregateCaption + " = " +
                                this.ParallelDimensions[i].ParallelCellsCannotDisplay[j].Text + ": ";
							this.ParallelDimensions[i].ParallelCellCannotDisplayToolTip += this.ParallelDimensions[i].ParallelCellsCannotDisplay[j].ResultSizeText + "\n";
						}
						
					}
					else
					{
						this.ParallelDimensions[i].ParallelCellCannotDisplayToolTip = "";
					}
					if (this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay.Count > 0)
					{
						this.ParallelDimensions[i].ParallelCellConnectorCannotDisplayToolTip = this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay.Count + " connectors cannot be displayed!\n";
						for (int j = 0; j < Math.Min(11,this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay.Count); j++)
						{
							this.ParallelDimensions[i].ParallelCellConnectorCannotDisplayToolTip += this.ParallelDimensions[i].AggregateCaption + " = " +
								this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay[j].PreviousCell.Text + ":" + 
								"   "+this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay[j].ResultSizeText;
							// Index i+1 always exists here because connector warnings are only
							// collected when i < Count - 1.
							this.ParallelDimensions[i].ParallelCellConnectorCannotDisplayToolTip += "   :" + this.ParallelDimensions[i+1].AggregateCaption + " = " +
								this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay[j].NextCell.Text + "\n";
						}
					}
					else
					{
						this.ParallelDimensions[i].ParallelCellConnectorCannotDisplayToolTip = "";
					}
				}

			}
			// The timestamp and the layout invalidation make the next Paint recompute rectangles
			// for the new sizes.
			_resultsValid = true;
			_lastUpdate = DateTime.Now;
			this.GraphValid = false;
		}

		/// <summary>
		/// Derives every rectangle and ribbon path from _graphRectangle, _headerHeight and
		/// _parallelDimensionHeight, which GetParallelSetBoundsWithTextPadding must have set. Cell
		/// and ribbon geometry is built only when results are valid.
		/// </summary>
		public void CalculateGraph()
        {
			_headerTitleRectangle.X = _graphRectangle.X;
			_headerTitleRectangle.Y = _graphRectangle.Y;

			// With omitted negatives, a square warning icon sits to the left of the result text,
			// which is shifted right and narrowed by one band height.
			if (_omittedNegativeValuesFromTotalResult)
			{
				_headerResultWarningRectangle = new RectangleF(
					_graphRectangle.X,
					_graphRectangle.Y + _headerTitleRectangle.Height,
					_parallelDimensionHeight,
					_parallelDimensionHeight);
				_headerResultRectangle = new RectangleF(
					_graphRectangle.X + _parallelDimensionHeight,
					_graphRectangle.Y + _headerTitleRectangle.Height,
					_graphRectangle.Width - _parallelDimensionHeight,
					_parallelDimensionHeight);
			}
			else
			{
				_headerResultWarningRectangle = new RectangleF(
					_graphRectangle.X,
					_graphRectangle.Y + _headerTitleRectangle.Height,
					0,
					0);
				_headerResultRectangle = new RectangleF(
					_graphRectangle.X,
					_graphRectangle.Y + _headerTitleRectangle.Height,
					_graphRectangle.Width,
					_parallelDimensionHeight);
			}
			if (this.ParallelDimensions.Count > 0)
			{
				float connectorHeight;
				if (this.ParallelDimensions.Count > 1)
				{
					// Distance between the tops of successive bands, e.g. height 200, band 15, 3
					// dimensions and header 30 gives (200 - 45 - 30) / 2 + 15 = 77.5, so the last
					// band ends exactly at the bottom edge.
					connectorHeight = (_graphRectangle.Height - ( _parallelDimensionHeight * _parallelDimensions.Count) - _headerHeight) / (_parallelDimensions.Count - 1) + _parallelDimensionHeight;
				}
				else
				{
					connectorHeight = (_graphRectangle.Height - ( _parallelDimensionHeight * _parallelDimensions.Count) - _headerHeight) / (_parallelDimensions.Count) + _parallelDimensionHeight;
				}

				for (int i = 0; i < this.ParallelDimensions.Count; i++)
				{
					this.ParallelDimensions[i].ParallelDimensionResultRectangle =
						new RectangleF(
							_graphRectangle.Location.X + _parallelDimensionLabelWidth,
							_graphRectangle.Location.Y + _headerHeight + i * connectorHeight,
							_graphRectangle.Width - _parallelDimensionLabelWidth,
							_parallelDimensionHeight);
					this.ParallelDimensions[i].ParallelDimensionRectangle = new RectangleF(
						_graphRectangle.Location.X,
						_graphRectangle.Location.Y + _headerHeight + i * connectorHeight,
						_graphRectangle.Width,
						_parallelDimensionHeight);
					float shift;
					{
						RectangleF fh = this.ParallelDimensions[i].ParallelDimensionResultRectangle;
						{
							PointF ph = fh.Location;
							shift = ph.X;
							float calcy;
							{
								RectangleF fi = this.ParallelDimensions[i].ParallelDimensionResultRectangle;
								{
									PointF pi = fi.Location;
									calcy = pi.Y;
									if (_resultsValid)
									{
										for (int pc = 0; pc < this.ParallelDimensions[i].ParallelCells.Count; pc++)
										{
											ParallelCell pcell = this.ParallelDimensions[i].ParallelCells[pc];
											RectangleF r = new RectangleF();
											r.Location = new PointF(shift, calcy);
											// Cells are placed left to right in collection order
											// with widths proportional to the total, e.g. 50 of
											// 200 across a 300-pixel band gives 75 pixels.
											if (pcell.ResultSize > 0 && _resultSize > 0)
											{
												r.Height = _parallelDimensionHeight;
												r.Width = (float)pcell.ResultSize / (float)_resultSize * this.ParallelDimensions[i].ParallelDimensionResultRectangle.Width;
											}
											else
											{
												r.Height = 0;
												r.Width = 0;
											}
											pcell.ResultRectangle = r;
											shift += r.Width;
											// Incoming ribbon ends are laid along the cell's top
											// edge using widths already set when the previous
											// dimension was processed, which the ascending loop
											// order guarantees.
											if (i > 0)
											{
												RectangleF fj = pcell.ResultRectangle;
												float _X = fj.X;
												RectangleF fk = pcell.ResultRectangle;
												float _Y = fk.Y;
												for (int incoming = 0; incoming < pcell.IncomingConnectors.Count; incoming++)
												{
													ParallelCellConnector pcc = pcell.IncomingConnectors[incoming];
													if (pcc.ResultSize > 0)
													{
														pcc.StartPointBottomLeft = new PointF(_X, _Y);
														_X += pcc.Width;
													}
													else
													{
														// A connector with no positive size still gets an
														// empty path, so hit testing and painting always
														// have a path object.
														pcc.PccGraphicsPath = new GraphicsPath();
														pcc.PccGraphicsPath.Reset();
													}
												}
											}
											if (i < this.ParallelDimensions.Count - 1)
											{
												RectangleF fl = pcell.ResultRectangle;
												float  _X = fl.X;
												RectangleF fm = pcell.ResultRectangle;
												float  _Y = fm.Y + pcell.ResultRectangle.Height;
												for (int outgoings = 0; outgoings < pcell.OutgoingConnectors.Count; outgoings++)
												{
													ParallelCellConnector pcc = pcell.OutgoingConnectors[outgoings];
													if (pcc.ResultSize > 0)
													{
														// A ribbon's width is its share of the source cell's
														// width, which equals its share of the total times
														// the band width. Its two ends therefore match, and
														// positive ribbons entering a cell fill that cell's
														// width.
														pcc.Width = (float)pcc.ResultSize / (float)pcell.ResultSize * pcell.ResultRectangle.Width;
														pcc.StartPointTopLeft = new PointF(_X, _Y);
														_X += pcc.Width; 
													}
													else
													{
														pcc.PccGraphicsPath = new GraphicsPath();
														pcc.PccGraphicsPath.Reset();
													}
												}
											}
											// Each positive ribbon becomes a four-sided path from
											// the source cell's bottom edge to the target cell's
											// top edge, one pixel narrower than its width so
											// neighbours stay visibly apart.
											if (pcell.ResultSize > 0 && i > 0)
											{
												for (int incoming = 0; incoming < pcell.IncomingConnectors.Count; incoming++)
												{
													ParallelCellConnector pcc = pcell.IncomingConnectors[incoming];
													if (pcc.ResultSize > 0)
													{
														pcc.PccGraphicsPath = new GraphicsPath();
														pcc.PccGraphicsPath.AddLine(pcc.StartPointTopLeft.X, pcc.StartPointTopLeft.Y, pcc.StartPointTopLeft.X + pcc.Width - 1, pcc.StartPointTopLeft.Y);
														pcc.PccGraphicsPath.AddLine(pcc.StartPointTopLeft.X + pcc.Width - 1, pcc.StartPointTopLeft.Y, pcc.StartPointBottomLeft.X + pcc.Width - 1, pcc.StartPointBottomLeft.Y);
														pcc.PccGraphicsPath.AddLine(pcc.StartPointBottomLeft.X + pcc.Width - 1, pcc.StartPointBottomLeft.Y, pcc.StartPointBottomLeft.X, pcc.StartPointBottomLeft.Y);
														pcc.PccGraphicsPath.AddLine(pcc.StartPointBottomLeft.X, pcc.StartPointBottomLeft.Y, pcc.StartPointTopLeft.X, pcc.StartPointTopLeft.Y);
													}
												}
											}
										}
									}
									// When this band has undisplayable cells, the warning icon
									// takes the left square of the label column and the caption is
									// shifted right by one band height.
									if (this.ParallelDimensions[i].ParallelCellsCannotDisplay.Count > 0)
									{
										this.ParallelDimensions[i].ParallelDimensionCaptionWarningRectangle =
											new RectangleF(_graphRectangle.Location.X,
											_graphRectangle.Location.Y + _headerHeight + i * connectorHeight,
											_parallelDimensionHeight,
											_parallelDimensionHeight);
										this.ParallelDimensions[i].ParallelDimensionCaptionRectangle =
											new RectangleF(_graphRectangle.Location.X + _parallelDimensionHeight,
											_graphRectangle.Location.Y + _headerHeight + i * connectorHeight,
											_parallelDimensionLabelWidth - _parallelDimensionHeight,
											_parallelDimensionHeight);
									}
									else
									{
										this.ParallelDimensions[i].ParallelDimensionCaptionWarningRectangle =
											new RectangleF(_graphRectangle.Location.X,
											_graphRectangle.Location.Y + _headerHeight + i * connectorHeight,
											0,
											0);
										this.ParallelDimensions[i].ParallelDimensionCaptionRectangle =
											new RectangleF(_graphRectangle.Location.X,
											_graphRectangle.Location.Y + _headerHeight + i * connectorHeight,
											_parallelDimensionLabelWidth,
											_parallelDimensionHeight);
									}
									if (this.ParallelDimensions[i].ParallelCellConnectorsCannotDisplay.Count > 0 || i < _parallelDimensions.Count - 1)
									{
										// The connector warning icon is placed halfway between
										// this band's top and the next band's top, beside the
										// ribbons.
										this.ParallelDimensions[i].ParallelDimensionConnectorsWarningRectangle =
											new RectangleF( 
											_graphRectangle.Location.X,
											_graphRectangle.Location.Y + _headerHeight + i * connectorHeight + connectorHeight/2,
											_parallelDimensionHeight,
											_parallelDimensionHeight);
									}
									else
									{
										this.ParallelDimensions[i].ParallelDimensionConnectorsWarningRectangle =
											new RectangleF(0f,0f,0f,0f);
									}
								}
							}
						}
					}
				}
			}
			GraphValid = true;
		}
		#endregion
		
		#region event handling
		/// <summary>
		/// Clears every hover target so highlights and tooltips end when the cursor leaves the
		/// control.
		/// </summary>
		private void ParentKnowledgeControl_MouseLeave(object sender, MouseEventArgs e)
		{
			OverParallelCell = null;
			OverParallelCellConnector = null;
			OverParallelDimensionCellWarning = null;
			OverParallelDimensionConnectorWarning = null;
			OverParallelDimensionCaption = null;
			HeaderWarningRectangleVisible = false;
		}

		/// <summary>
		/// Hit-tests the cursor against captions, gaps, warning icons, cells and ribbons in that
		/// order for each dimension, stopping at the first match. It then assigns all hover
		/// properties at once, so exactly the found target stays active. Nothing is updated while
		/// the parent is scrolling, setting the view or selecting.
		/// </summary>
		private void ParentKnowledgeControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (!_parentKnowledgeControl.Parent.ScrollingOrSettingViewOrSelecting)
			{
				PointF mp = GetMouseLocation();
				ParallelCell oc = null;
				ParallelCellConnector ocn = null;
				ParallelDimension ocdw = null;
				ParallelDimension ocdc = null;
				ParallelDimension ocdt = null;
				_parentKnowledgeControl.ToolTipText = "";
				// The previous drop slot is kept so the parent is repainted only when the slot
				// actually changes.
				int oDiad = _dropParallelDimensionAtIndex;
				_dropParallelDimensionAtIndex = -1;
				bool ct = false;
				if (_graphRectangle.Contains(mp))
				{
					int dimrf = -1;
					for (int i = 0; i < _parallelDimensions.Count; i++)
					{
						RectangleF rf = new RectangleF(0,0,0,0);
						if (i < _parallelDimensions.Count - 1)
						{
							RectangleF fm = _parallelDimensions[i].ParallelDimensionCaptionRectangle;
							rf = new RectangleF(
								fm.X,
								_parallelDimensions[i].ParallelDimensionCaptionRectangle.Bottom,
								_parallelDimensions[i].ParallelDimensionCaptionRectangle.Width,
								_parallelDimensions[i + 1].ParallelDimensionCaptionRectangle.Top - _parallelDimensions[i].ParallelDimensionCaptionRectangle.Bottom);
						}
						{
							RectangleF fn = _parallelDimensions[i].ParallelDimensionCaptionRectangle;
							if (fn.Contains(mp))
							{
								ocdt = _parallelDimensions[i]; 
								ct = true;
								// During a drag, the upper half of a caption picks the slot before
								// it and the lower half the slot after it.
								if (_movingParallelDimensionIndex > -1 && _movingParallelDimensionIndex != i)
								{
									if (mp.Y <= _parallelDimensions[i].ParallelDimensionCaptionRectangle.Y + _parallelDimensions[i].ParallelDimensionCaptionRectangle.Height / 2)
									{
										dimrf = i;
									}
									else
									{
										dimrf = i + 1;
									}
									// Slots equal to the moving index or one past it leave the
									// order unchanged and are ignored, e.g. when moving dimension
									// 1, slots 1 and 2 are skipped.
									if (dimrf != _dropParallelDimensionAtIndex && !(dimrf >= _movingParallelDimensionIndex && dimrf <= _movingParallelDimensionIndex + 1))
									{
										_dropParallelDimensionAtIndex = dimrf;
									}
								}
								break;
							}
							else if (rf.Contains(mp))
							{
								// The gap below caption i maps to slot i+1. The loop does not stop
								// here, so later dimensions are still checked.
								dimrf = i + 1;
								if (_movingParallelDimensionIndex > -1 && dimrf != _dropParallelDimensionAtIndex && !(dimrf >= _movingParallelDimensionIndex && dimrf <= _movingParallelDimensionIndex + 1))
								{
									_dropParallelDimensionAtIndex = dimrf;
								}
							}
							else
							{
								RectangleF fo = _parallelDimensions[i].ParallelDimensionCaptionWarningRectangle;
								if (fo.Contains(mp))
								{
									ocdw = _parallelDimensions[i];
									break;
								}
								RectangleF fp = _parallelDimensions[i].ParallelDimensionConnectorsWarningRectangle;
								if (fp.Contains(mp))
								{
									ocdc = _parallelDimensions[i];
									break;
								}
								RectangleF fq = _parallelDimensions[i].ParallelDimensionResultRectangle;
								if (fq.Contains(mp))
								{
									for (int j = 0; j < _parallelDimensions[i].ParallelCells.Count;j++)
									{
										RectangleF fr = _parallelDimensions[i].ParallelCells[j].ResultRectangle;
										if (fr.Contains(mp))
										{
											oc = _parallelDimensions[i].ParallelCells[j];
											break;
										}
									}
									if (oc != null)
									{
										break;
									}
								}
								else if (i < _parallelDimensions.Count - 1)
								{
									RectangleF fs = _parallelDimensions[i].ParallelDimensionResultRectangle;
									RectangleF cpRet = new RectangleF(
										fs.X,
										_parallelDimensions[i].ParallelDimensionResultRectangle.Bottom,
										_parallelDimensions[i].ParallelDimensionResultRectangle.Width,
										_parallelDimensions[i+1].ParallelDimensionResultRectangle.Y - _parallelDimensions[i].ParallelDimensionResultRectangle.Bottom);
									if (cpRet.Contains(mp))
									{
										for (int j = 0; j < _parallelDimensions[i].ParallelCells.Count;j++)
										{
											for (int k = 0; k < _parallelDimensions[i].ParallelCells[j].OutgoingConnectors.Count; k++)
											{
												// Ribbons are hit-tested by their actual paths, so
												// only the ribbon under the cursor is picked, not
												// the gap's bounding rectangle.
												if (_parallelDimensions[i].ParallelCells[j].OutgoingConnectors[k].PccGraphicsPath.IsVisible(mp))
												{
													ocn = _parallelDimensions[i].ParallelCells[j].OutgoingConnectors[k];
													break;
												}
											}
											if (ocn != null)
											{
												break;
											}
										}
									}
								}
							}
						}
						if (ocn != null)
						{
							break;
						}
					}
				}
				if (oDiad != _dropParallelDimensionAtIndex)
				{
					ParentKnowledgeControl.Parent.Refresh();
				}
				OverParallelCell = oc;
				OverParallelCellConnector = ocn;
				OverParallelDimensionCellWarning = ocdw;
				OverParallelDimensionConnectorWarning = ocdc;
				OverParallelDimensionCaption = ocdt;
				// Reports whether the cursor is over a caption, i.e. over a place where a drag can
				// start.
				_canMove = ct;
				if (_headerResultWarningRectangle.Contains(mp))
				{
					HeaderWarningRectangleVisible = true;
				}
				else
				{
					HeaderWarningRectangleVisible = false;
				}
			}
		}

		/// <summary>
		/// Pressing on a caption starts a drag of that dimension and takes focus, so the matching
		/// MouseUp will act.
		/// </summary>
		private void ParentKnowledgeControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (!_parentKnowledgeControl.Parent.ScrollingOrSettingViewOrSelecting)
			{
				PointF mp = GetMouseLocation();
				if (_graphRectangle.Contains(mp))
				{
					for (int i = 0; i < _parallelDimensions.Count; i++)
					{
						if (_parallelDimensions[i].ParallelDimensionCaptionRectangle.Contains(mp))
						{
							_movingParallelDimensionIndex = i;
							_hasFocus = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// A drop happens only if this set took focus on MouseDown and a slot is active. Drag state
		/// is cleared on every MouseUp, so an aborted drag never leaves a stale index.
		/// </summary>
		private void ParentKnowledgeControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (!_parentKnowledgeControl.Parent.ScrollingOrSettingViewOrSelecting && _hasFocus)
			{
				PointF mp = GetMouseLocation();
				if (_graphRectangle.Contains(mp))
				{
					if (_movingParallelDimensionIndex > -1 && _dropParallelDimensionAtIndex > -1)
					{
						DropParallelDimension();
					}
				}
			}
			_movingParallelDimensionIndex = -1;
			_dropParallelDimensionAtIndex = -1;
			_canMove = false;
			_hasFocus = false;
		}

		private void DropParallelDimension()
		{
			_parallelDimensions.MoveTo(_movingParallelDimensionIndex, _dropParallelDimensionAtIndex);
			_dropParallelDimensionAtIndex = -1;
			_movingParallelDimensionIndex = -1;
		}

		/// <summary>
		/// Rotates the parent's mouse position back by the text rotation around the text start
		/// point, so it can be compared with the unrotated layout rectangles.
		/// </summary>
		private PointF GetMouseLocation()
		{
			PointF[] points = new PointF[1];
			points[0] = _parentKnowledgeControl.Parent.MouseLocation;
			Matrix matrix = new Matrix();
			matrix.RotateAt(-_parentKnowledgeControl._textRotation,_parentKnowledgeControl._textStartPoint);
			matrix.TransformPoints(points);
			matrix.Dispose();
			return points[0];
		}
		#endregion

		/// <summary>
		/// Count aggregates are shown as whole numbers with grouping or with "N", e.g. 1234.6 as an
		/// integer count becomes 1,235. Other integer and decimal aggregates use the column's
		/// number format string, and any other type falls back to the plain double text.
		/// </summary>
		public string FormatResultSize(double result)
		{
			switch(MainAggregate.AggregateType)
			{
				case ValueTypeEnum.Integer:
					if (MainAggregate.AggregateFunction == AggregationTypeEnum.Count || MainAggregate.AggregateFunction == AggregationTypeEnum.CountResultRows || MainAggregate.AggregateFunction == AggregationTypeEnum.CountTableRows)
					{
						Int64 t = Convert.ToInt64(result);
						return t.ToString("#,0");
					}
					else
						return Convert.ToInt64(result).ToString(MainAggregate.Column.NumberFormatString);
				case ValueTypeEnum.Decimal:
					if (MainAggregate.AggregateFunction == AggregationTypeEnum.Count || MainAggregate.AggregateFunction == AggregationTypeEnum.CountResultRows || MainAggregate.AggregateFunction == AggregationTypeEnum.CountTableRows)
					{
						Decimal t = Convert.ToDecimal(result);
						return t.ToString("N");
					}
					else
						return Convert.ToDecimal(result).ToString(MainAggregate.Column.NumberFormatString);
				default:
					return result.ToString();
			}
		}
	}
}
