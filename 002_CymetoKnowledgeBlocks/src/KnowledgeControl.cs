/*
 * Draws a linked diagram block and handles hit testing and dragging for it. Each block keeps a
 * start, center and end point, a half width and a rotatable text rectangle, and turns them into
 * GDI+ paths that are filled, outlined and hit-tested. Blocks link through next and previous
 * collections: setting NextBlock puts this block into the next block's previous list at a position
 * ordered by angle, then sets the lane counts. Path validity flags spread along the links, so
 * SetPath runs lazily from DrawBlock, or when a neighbour asks for its lane end points. Paint
 * draws the body, then the text, then stores the combined bounds. Table lookups walk the links
 * recursively.
 */
namespace Cymeto.KnowledgeBlocks
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data.OleDb;
    using System;
    using System.Data.SqlClient;
    using System.Drawing.Drawing2D;

    // this is the base class for all other blocks.
	[Serializable]
    public abstract class KnowledgeControl : CymetoControl
    {
        //=====================================
        //** Declare private declaration
        //=====================================
        internal bool _inheritBackColor;
        /// <summary>
        /// Passed as the tension to every GraphicsPath.AddCurve call in SetBodyPath; its default of
        /// 0 makes each edge a set of straight segments through the cross-line points.
        /// </summary>
        internal float _curveTension;
        /// <summary>
        /// Inset of the drawn string inside the text rectangle; DrawText subtracts Horizontal and
        /// Vertical from _textWidth and _textHeight to get the inner area.
        /// </summary>
        internal Padding _textBackPadding;
        /// <summary>
        /// Degrees, with the rotation pivot at _textStartPoint. DrawText recomputes it on every
        /// call from the direction between _textStartPoint and _textRotatePoint.
        /// </summary>
        internal float _textRotation;
        /// <summary>
        /// Ordered by angle around the next block's start point (see GetBlockPositionInList); a
        /// block's index here is the lane it feeds on this block's start line.
        /// </summary>
        internal CymetoControlCollection _previousBlocks;
        /// <summary>
        /// Holds more than one entry only for branching blocks; NextBlock reports a value only
        /// while the count is exactly one.
        /// </summary>
        internal CymetoControlCollection _nextBlocks;
        internal bool _isSelected;
        /// <summary>
        /// Lazy geometry flag: while false, DrawBlock, GetPreviousBlockEndPoint and
        /// GetPreviousBlockEndPoints call SetPath before reading points, and SetPath sets it back
        /// to true when it finishes.
        /// </summary>
        internal bool _isPathValid;
        // we wish to access this variable from UltimateKnowledgeBlockClass as well
        internal PointF _bodyStart = new PointF();      // This is the start point of the drawing spectrum that will contain the text.
        //It depends on the line on which these points are located to determine its width.
        internal PointF _bodyCenter = new PointF(); // This is the point that this knowledge block will use as a reference point.
        // For a start knowledge block, it is the end of its perpendicular line, for a loop knowledge block, it is the loop center,
        // For a vertical line block this will be a start point of the horizontal line, for a join block it is at the mid way between
        // the ends of the lines, for an I/O block it is the snake point,...
        internal PointF _bodyEnd = new PointF();    // it is the incoming point to the block, mostly it refers to the top point of the block path,
        // but for selection block it is the point that is the intersection between the diagonal path
        // and the vertical merging path, for the join block it is the mid way between the ends of the lines of importance
		// in the left and right paths. for start blocks, it is just the reference point.
		internal float _halfWidth = 10;
        // this is how far you need to move from any of the points above to get to the outer or inner side of the body.
        internal int _numberOfLanes = 1; // this is the number of parallel blocks needed on the other side of the knowledge block, it will be equal to
        //the number of blocks connected as the previous blocks for this block.
        internal PointF _textStartPoint = new Point(); // This is the point that the text block will start at. It initially will be at the body start.
        /// <summary>
        /// Kept above zero by the guards in ResizeTextRectangle. DrawText may draw a taller box
        /// than this when the wrapped text needs more room, but it never writes the larger height
        /// back.
        /// </summary>
        internal float _textWidth = 100; // The text block will be a rectangle so this is its width.
        internal float _textHeight = 20; // The text block will be a rectangle so this is its height.
        /// <summary>
        /// Pen width of the text border, and also half of it widens PrintBounds around the text so
        /// the stroke is not cut off.
        /// </summary>
        internal float _textBorderWidth = 1;
        /// <summary>
        /// DrawText takes the text angle from the vector between _textStartPoint and this point, so
        /// dragging this handle turns the text; MoveBlockTo and MoveTextTo shift it together with
        /// the start point.
        /// </summary>
        internal PointF _textRotatePoint = new Point(); // This point is the rotation point for the text block. It refers to the center of the text block.
        internal StringAlignment _textAlignment = StringAlignment.Center; // This determines the alignment of the text block on the x direction.
        internal StringAlignment _textLineAlignment = StringAlignment.Center; // This determines the alignment of the text block on the y direction.
        /// <summary>
        /// Stored, exposed through TextAnchor and copied by CopyKnowledgeBlock; none of the layout
        /// code in this class reads it.
        /// </summary>
        internal BodyPartsEnum _textAnchor = BodyPartsEnum.BodyStart; // This determines the anchor for the text display location.
        // the following 2 color variables are transparent so that they are compatible with older versions that do not have them.
        internal Color _textBackColor = Color.Transparent; // this is the backcolor of the text block of the knowledge control
        internal Color _textBorderColor = Color.Transparent; // this is the border color of the text block of the knowledge control
        /// <summary>
        /// While Checked, any of the four TextBackPadding side setters writes all four sides at
        /// once.
        /// </summary>
        internal CheckState _textBackPaddingEqual = CheckState.Checked; // this determines if the text back padding are all equal.
        // This is the drawing arc spectrum that lies between the start point and end point passing the center point. It can mostly
        //contain a single curved line or a couple of lines and a curved line.
        internal PointFCollection _startPoints = new PointFCollection();
        /// <summary>
        /// Cross-line at the body center split into lane points; its first and last points become
        /// the two width handles built in SetDragPath.
        /// </summary>
        internal PointFCollection _centerPoints = new PointFCollection();
		/// <summary>
		/// Filled only when a next block is attached and its direction differs from this block's
		/// bisector; while empty, SetBodyPath uses three-point curves instead of four.
		/// </summary>
		internal PointFCollection _center2Points = new PointFCollection();
		/// <summary>
		/// Cross-line at the block's end; when a next block is attached it is exactly this block's
		/// lane segment on the next block's start line, so the two shapes meet edge to edge.
		/// </summary>
		internal PointFCollection _endPoints = new PointFCollection();
		/// <summary>
		/// Screen-pixel size; SetDragPath and SetTextResizePath divide it by Parent.ScaleFactor so
		/// handles look the same size at any zoom, e.g. 8 at scale 2 gives 4 drawing units.
		/// </summary>
		private float _resizeHandleDiameter = 8;
        // This is the resizing elliptical handles for resizing the knowledge block.
        // We wish to access these variables from UltimateKnowledgeBlockClass as well
        // and we do not want them to be serialized.
        [NonSerialized]
        internal GraphicsPath _dragBodyStart = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _dragBodyCenter = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _dragBodyEnd = new GraphicsPath();
        // this is a GraphicsPathCollection that will not be serialized. It contains all paths of individual lanes of this
        // knowledge block.
        [NonSerialized]
        internal GraphicsPathCollection _lanesPath = new GraphicsPathCollection();
        // This is where we will draw the knowledge block through this object. it does not need serialization and it 
        //contains the line caps for connecting between lanes.
        [NonSerialized]
        internal GraphicsPath _bodyPath = new GraphicsPath();
        // Same purpose as _DragBodyStart but for resizing the widths of the body. They do not need serialization.
        [NonSerialized]
        internal GraphicsPath _resizePath1 = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _resizePath2 = new GraphicsPath();
        // These are for text objects. They can be serializable but they will not be.
        [NonSerialized]
        internal GraphicsPath _textRotatePointPath = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textPath = new GraphicsPath();
        /// <summary>
        /// Rebuilt by each DrawText call as the rotated text box, including any extra height needed
        /// to fit the text; used for hit testing, TextBounds and the control bounds.
        /// </summary>
        [NonSerialized]
        internal GraphicsPath _textRegion = new GraphicsPath();
        // These are for resizing the text rectangle. They will not be serialized.
        [NonSerialized]
        internal GraphicsPath _textResizeNorth = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeSouth = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeEast = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeWest = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeNorthEast = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeNorthWest = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeSouthEast = new GraphicsPath();
        [NonSerialized]
        internal GraphicsPath _textResizeSouthWest = new GraphicsPath();
		// this will give a visual indication that table join is not allowed.
		[NonSerialized]
		internal GraphicsPath _tableJoinStatusPath = new GraphicsPath();
		//=====================================
		//** This Is Updated In OnPaint Only
		// This works on new updated version of the control so that it will be compatible with .NET controls.
		private RectangleF _controlBounds = new RectangleF();
		/// <summary>
		/// Body and text bounds, each widened by half its own pen width. Paint leaves this
		/// unchanged when the text region has no points.
		/// </summary>
		private RectangleF _controlPrintBounds = new RectangleF();


		/// <summary>
		/// Padding is a value type, so the field always holds a value; setting All to 1 gives one
		/// unit of inset on each side by default.
		/// </summary>
		internal KnowledgeControl()
        {
			// _textBackPadding should always be given a value and never left null.
			_textBackPadding.All = 1;
		}

        /// <summary>
        /// Derived blocks create the duplicate; CopyKnowledgeBlock fills the shared state into the
        /// instance they supply.
        /// </summary>
        internal abstract KnowledgeControl Copy();

        //=====================================
        //** Properties
        //=====================================
        public Color TextBackColor
        {
            get { return _textBackColor; }
            // Like most setters here, it marks the panel as unsaved and repaints it when the block
            // is attached; with no Parent, the value is only stored.
            set { _textBackColor = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
        }

        public Color TextBorderColor
        {
            get { return _textBorderColor; }
            set { _textBorderColor = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
        }

        public virtual Padding TextBackPadding
        {
            get { return _textBackPadding; }
            set { _textBackPadding = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
        }
        /// <summary>
        /// Write-only. With TextPaddingEqual Checked, setting Top to 5 gives Padding(5,5,5,5); with
        /// it unchecked, only Top changes. The other three side setters follow the same rule.
        /// </summary>
        public virtual int TextBackPaddingTop
		{
			set 
			{
				if (_textBackPaddingEqual == CheckState.Checked) { _textBackPadding.All = value; }
				else { _textBackPadding.Top = value; }
				if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
			}
		}
		public virtual int TextBackPaddingBottom
		{
			set 
			{
				if (_textBackPaddingEqual == CheckState.Checked) { _textBackPadding.All = value; }
				else { _textBackPadding.Bottom = value; }
				if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
			}
		}
		public virtual int TextBackPaddingLeft
		{
			set 
			{
				if (_textBackPaddingEqual == CheckState.Checked) { _textBackPadding.All = value; }
				else { _textBackPadding.Left = value; }
				if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
			}
		}
		public virtual int TextBackPaddingRight
		{
			set 
			{
				if (_textBackPaddingEqual == CheckState.Checked ) { _textBackPadding.All = value; }
				else { _textBackPadding.Right = value; }
				if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
			}
		}

		public virtual StringAlignment TextAlignment
		{
			get { return _textAlignment; }
			set { _textAlignment = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
		}

		/// <summary>
		/// Changing this does not touch the current padding; it only decides how the four side
		/// setters write from then on.
		/// </summary>
		public virtual CheckState TextPaddingEqual
		{
			get { return _textBackPaddingEqual; }
			set { _textBackPaddingEqual = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
		}

		public virtual StringAlignment TextLineAlignment
		{
			get { return _textLineAlignment; }
			set { _textLineAlignment = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
		}

		public BodyPartsEnum TextAnchor
		{
			get { return _textAnchor; }
			// Unlike its neighbours, this setter marks the panel unsaved but does not call
			// Invalidate.
			set { _textAnchor = value; if (Parent != null) { Parent.ChangesSaved = false; } }
		}

		public float TextRotation
		{
			get { return _textRotation; }
			// DrawText recomputes _textRotation from _textStartPoint and _textRotatePoint on each
			// paint, so a value written here stays only while it matches the angle between those
			// points.
			set { _textRotation = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
		}

		public virtual float TextWidth
		{
			get { return _textWidth; }
			set 
			{
				// Not validated here; it is the outer box width, and the string gets this width
				// minus the horizontal padding.
				_textWidth = value; 
				if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
			}
		}

		public virtual float TextHeight
		{
			get { return _textHeight; }
			set 
			{
				_textHeight = value; 
				if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
			}
		}

		public float TextBorderWidth
		{
			get { return _textBorderWidth; }
			set { _textBorderWidth = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
		}

		public PointF TextLocation
		{
			get { return _textStartPoint; }
			set { _textStartPoint = value; if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); } }
		}

		public RectangleF TextBounds
		{
			get 
			{
				// Axis-aligned box around the rotated text shape as of the last DrawText; it is
				// empty until the first paint.
				return _textRegion.GetBounds();
			}
		}

		// these are virtual so that both limb join and main join can set or get their value.
		public virtual Color JoinLineColor
		{
			// The base ignores writes and reports Color.Empty; the same holds for JoinLineWidth
			// (0) below.
			get { return Color.Empty; }
			set {  }
		}
		public virtual float JoinLineWidth
		{
            get { return 0; }
			set { }
		}
		public virtual bool InheritBackColor // this refers to inheriting the color of the connected blocks. True probably will not go along with
		//setting BackColor directly except for the last connected knowledge block. It is set to false for loops because we need the 
		//loop ends to be transparent to see through to the body end below them.
		{
			// The base getter returns false whatever _inheritBackColor holds; the geometry and
			// color methods read the field directly.
			get { return false; }
			set { } 
		}

        public float BodyWidth
        {
            // Full width is twice the half width, e.g. setting 30 stores 15. The setter rebuilds
            // the geometry at once through SetPath, which reads Parent.ScaleFactor in SetDragPath,
            // so the block must be attached first.
            get { return _halfWidth * 2; }
            set
            {
                _halfWidth = value / 2;
                SetPath();
                if (Parent != null) { Parent.ChangesSaved = false; Parent.Invalidate(); }
            }
        }

        public override RectangleF Bounds
		{
			// Cached by Paint, so it is empty before the first paint and reflects the last painted
			// geometry after that.
			get {return _controlBounds ;}
		}
		public override RectangleF PrintBounds
		{
			get {return _controlPrintBounds ;}
		}
		internal RectangleF BodyBounds
		{
			get
			{
				return _bodyPath.GetBounds();
			}
		}
		//This is virtual so that it can be not connectible with more than one neighbors like the database block
		internal virtual int NumberOfLanes
		{
			// The NextBlock setter writes the previous-block count into this on each block whose
			// incoming links it changes, so the lane count follows the number of connected inputs.
			get { return _numberOfLanes ; }
			set { _numberOfLanes = value; if (Parent != null) { Parent.ChangesSaved = false; } }
		}

        internal virtual Pen JoinPen
		{
			get { return null; }
		}

		internal virtual KnowledgeControl NextBlock  // It will initially return null unless set to one of the inherited knowledge blocks.
		// It will also take the value passed from the  designed mouse connection. By setting a block, the inherited blocks will arrange
		//themselves automatically to make their lengths consistent depending on their properties. The caller must guarantee 
		//that the knowledge block passed an appropriate value.
		// it changed from using setting and getting NextBlock to using NextBlocks collection because in case of SELECTION, there
		// are two next blocks.
		{
			get
			{
				// Returns null both when nothing is connected and when there are two or more next
				// blocks.
				if (_nextBlocks.Count == 1)
				{
					return (KnowledgeControl)_nextBlocks[0] ;
				}
				else
				{
					return null;
				}
			}
			set
			{
				// Connecting: if a next block already exists, it is detached first, so its lane
				// count and geometry update, and then the new one takes slot 0.
				if (value != null)
				{
					if (_nextBlocks.Count == 0)
					{
						_nextBlocks.Add(value);
					}
					else
					{
						KnowledgeControl oldNext = (KnowledgeControl)_nextBlocks[0];
						oldNext.InvalidatePreviousBlocks(false);
						oldNext._previousBlocks.Remove(this);
						oldNext.NumberOfLanes = oldNext._previousBlocks.Count;
						oldNext.IsPathValid = false;
						_nextBlocks[0] = value; // this replaces the current next block with the new one.
					}

					// It will connect the 2 blocks together.
					int i = GetBlockPositionInList(value);
					value._previousBlocks.Insert(i, this);
					value.NumberOfLanes = value._previousBlocks.Count;
					// Everything downstream is invalidated because its lane count changed; the new
					// next block's other inputs are invalidated one level because their lane
					// segments on its start line move.
					InvalidateNextBlocks(true);
					value.InvalidatePreviousBlocks(false);
				}
				else
				{
					// Disconnecting from every next block: the downstream chain is invalidated
					// first, then slot 0 is removed until the list is empty, and each former next
					// block's lane count drops.
					InvalidateNextBlocks(true);
					while (_nextBlocks.Count > 0)
					{
						((KnowledgeControl)_nextBlocks[0]).InvalidatePreviousBlocks(false);
						((KnowledgeControl)_nextBlocks[0])._previousBlocks.Remove(this);
						((KnowledgeControl)_nextBlocks[0]).NumberOfLanes = ((KnowledgeControl)_nextBlocks[0])._previousBlocks.Count;
						_nextBlocks.RemoveAt(0);
					}
				}
				if (Parent  != null) { Parent.ChangesSaved = false; }
				// The setter writes IsPathValid so this block recomputes its own end cross-line on
				// the next paint.
				IsPathValid = false;
			}
		}

		internal virtual CymetoControlCollection PreviousBlocks
		{
			get {return _previousBlocks; }
		}

		internal virtual bool IsPathValid
		{
			get
			{
				return _isPathValid;
			}
			set
			{
				// Every write, including the true written at the end of SetPath, clears
				// ChangesSaved when a Parent exists.
				_isPathValid = value;
				if (Parent != null) {Parent.ChangesSaved = false; }
			}
		}

		public override float Width
		{
			get
			{
				// Reads come from the painted bounds. The Width, Height and Location setters pass
				// the value to the base class, and these getters do not read it back.
				return _controlBounds.Width ;
			}
			set
			{
				base.Width = value;
			}
		}
		public override float Height
		{
			get
			{
				return _controlBounds.Height ;
			}
			set
			{
				base.Height = value;
			}
		}
		public override System.Drawing.Point Location
		{
			get
			{
				// Casting to int truncates toward zero, e.g. a bounds X of -3.7 gives -3.
				return new Point((int)_controlBounds.X, (int)_controlBounds.Y);
			}
			set
			{
				base.Location = value;
			}
		}

		//=====================================
        //** Define Events
        //=====================================
        [NonSerialized]
        private EventHandler BlockWidthChangedEvent;
        /// <summary>
        /// Raised by ChangeWidth. The backing delegate is NonSerialized, so subscribers are not
        /// kept across serialization and the field is null until someone subscribes again.
        /// </summary>
        public event EventHandler BlockWidthChanged
        {
            add { BlockWidthChangedEvent += value; }
            remove { BlockWidthChangedEvent -= value; }
        }

        [NonSerialized]
        private EventHandler TextSizeChangedEvent;
        /// <summary>
        /// Raised at the end of every ResizeTextRectangle call, including drags that the size
        /// guards reject.
        /// </summary>
        public event EventHandler TextSizeChanged
        {
            add { TextSizeChangedEvent += value; }
            remove { TextSizeChangedEvent -= value; }
        }

        //=====================================
        //** Public Methods
        //=====================================
        public override bool BlockVisible(SelectionType selectionStyle, RectangleF rectangleBounds)
        {
            // Enclose needs the whole combined Bounds inside the rectangle; Intersect accepts
            // overlap with either the body's or the text's axis-aligned bounds, so a rotated text
            // box can count even where its corners are empty.
            switch (selectionStyle)
            {
                case SelectionType.Enclose:
                    if (rectangleBounds.Contains(Bounds))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case SelectionType.Intersect:
                    if (rectangleBounds.IntersectsWith(_bodyPath.GetBounds()) || rectangleBounds.IntersectsWith(_textRegion.GetBounds()))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return false;
            }
        }

        public override bool BlockVisible(PointF mousePosition)
        {
            // The body and the text are always hit-testable; the handles count only while the
            // block is selected, because they are painted only then.
            if (_bodyPath.IsVisible(mousePosition) || _textRegion.IsVisible(mousePosition)
                || (IsSelected && (_dragBodyStart.IsVisible(mousePosition) || _dragBodyCenter.IsVisible(mousePosition)
                || _dragBodyEnd.IsVisible(mousePosition) || _resizePath1.IsVisible(mousePosition) || _resizePath2.IsVisible(mousePosition)
                || _textRotatePointPath.IsVisible(mousePosition) || _textResizeNorth.IsVisible(mousePosition)
                || _textResizeSouth.IsVisible(mousePosition) || _textResizeEast.IsVisible(mousePosition) || _textResizeWest.IsVisible(mousePosition)
                || _textResizeNorthEast.IsVisible(mousePosition) || _textResizeNorthWest.IsVisible(mousePosition)
                || _textResizeSouthEast.IsVisible(mousePosition) || _textResizeSouthWest.IsVisible(mousePosition)
                )))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public virtual Cursor GetCurrentCursor(PointF mousePoint)
        {
            // Order matters because handles overlap the body and the text: the first path
            // containing the point wins, so handles come first, then the text, the table-join
            // marker and finally the body. The casts need the Parent to be a
            // KnowledgeControlPanel.
            if (_resizePath1.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlock;
            else if (_resizePath2.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlock;
            else if (_dragBodyStart.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.MoveBlockStart;
            else if (_dragBodyCenter.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.MoveBlockCenter;
            else if (_dragBodyEnd.IsVisible(mousePoint))
            {
                // The end handle offers disconnecting when linked, and moving the end point
                // otherwise.
                if (NextBlock != null)
                    return ((KnowledgeControlPanel)Parent).KBCursors.DisconnectBlock;
                else
                    return ((KnowledgeControlPanel)Parent).KBCursors.MoveBlockEnd;
            }
            else if (_textRotatePointPath.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.RotateBlockText;
            else if (_textResizeNorth.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextNS;
            else if (_textResizeSouth.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextNS;
            else if (_textResizeEast.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextEW;
            else if (_textResizeWest.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextEW;
            else if (_textResizeNorthEast.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextNESW;
            else if (_textResizeNorthWest.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextNWSE;
            else if (_textResizeSouthEast.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextNWSE;
            else if (_textResizeSouthWest.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.ResizeBlockTextNESW;
            else if (_textRegion.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.MoveBlockText;
            else if (_tableJoinStatusPath.IsVisible(mousePoint))
                return Cursors.No;
            else if (_bodyPath.IsVisible(mousePoint))
                return ((KnowledgeControlPanel)Parent).KBCursors.MoveBlock;
            else
                return Cursors.Default;
        }

        public override void Paint(Graphics g)
        {
            // Drawing The knowledge block
            DrawBlock(g);
            // Drawing the block text
            DrawText(g);
            // calculate the total region of the KB control
            RectangleF tempRectBody = _bodyPath.GetBounds();
            // Geometry is rebuilt by the two draw calls above before the bounds are read, so the
            // cached bounds match what was just drawn.
            if (_textRegion.PointCount > 0)
            {
                RectangleF tempRectText = _textRegion.GetBounds();
                _controlBounds.X = Math.Min(tempRectBody.X, tempRectText.X);
                _controlBounds.Y = Math.Min(tempRectBody.Y, tempRectText.Y);
                _controlBounds.Width = Math.Max(tempRectBody.Right, tempRectText.Right) - _controlBounds.X;
                _controlBounds.Height = Math.Max(tempRectBody.Bottom, tempRectText.Bottom) - _controlBounds.Y;

                // Each side is widened by half its pen width, e.g. body X 10 with BorderWidth 2
                // gives 9, and text X 12 with border 1 gives 11.5, so X becomes 9.
                _controlPrintBounds.X = Math.Min(tempRectBody.X - BorderWidth / 2, tempRectText.X - _textBorderWidth / 2);
                _controlPrintBounds.Y = Math.Min(tempRectBody.Y - BorderWidth / 2, tempRectText.Y - _textBorderWidth / 2);
                _controlPrintBounds.Width = Math.Max(tempRectBody.Right + BorderWidth / 2, tempRectText.Right + _textBorderWidth / 2) - _controlPrintBounds.X;
                _controlPrintBounds.Height = Math.Max(tempRectBody.Bottom + BorderWidth / 2, tempRectText.Bottom + _textBorderWidth / 2) - _controlPrintBounds.Y;
            }
            else
            {
                // With no text shape, only the body sets Bounds, and PrintBounds keeps its
                // previous value.
                _controlBounds = tempRectBody;
            }
            base.Paint(g);
        }

        internal virtual void DrawBlock(Graphics g)
        {
            // Any exception during geometry or filling is caught and marks the path invalid, so
            // the next paint rebuilds the geometry from scratch.
            try
            {
                // the IsPathValid will be invalid at the start so the points will be recalculated.
                if (!_isPathValid)
                {
                    SetPath();
                }

				// With inheritance on, each lane (including lanes nested through previous blocks)
				// gets the color reported by its feeding block, in the same flattened order
				// GetBlockLanesPoints uses to build the lanes.
				ColorCollection colors = new ColorCollection();
				if (_inheritBackColor)
                {
					colors = GetBlockLanesBackColors();
                }
				// Fewer colors than lane paths means the lanes were built from a different link
				// state, so they are rebuilt. If the count still differs, colors[i] throws below
				// and the catch marks the path invalid.
				if (colors.Count < _lanesPath.Count && _inheritBackColor)
				{ // because of some paths that cannot be set for circular references, we will not be able to set some of 
					// those paths above, so we need to set the path again.
					SetPath();
				}
				for (int i = 0; i < _lanesPath.Count; i++)
				{
					if (!_inheritBackColor)
					{
						using (SolidBrush laneBrush = new SolidBrush(this.BackColor)) { g.FillPath(laneBrush, _lanesPath[i]); }
					}
					else
					{
						using (SolidBrush laneBrush = new SolidBrush(colors[i])) { g.FillPath(laneBrush, _lanesPath[i]); }
					}
				}
            }
            catch (Exception)
            {
                IsPathValid = false;
            }
        }

        internal virtual void DrawText(Graphics g)
        {
            // set the text style
            StringFormat strFormat = new StringFormat(StringFormat.GenericTypographic);
            strFormat.FormatFlags = StringFormatFlags.NoClip;
            strFormat.Alignment = _textAlignment;
            strFormat.LineAlignment = _textLineAlignment;
            // set the text rotation
            float cX = _textRotatePoint.X - _textStartPoint.X;
            float cY = _textRotatePoint.Y - _textStartPoint.Y;
            if (cX == 0)
            {
                if (cY > 0)
                    _textRotation = 90;
                else
                    _textRotation = -90;
            }
            else
            {
                _textRotation = (float)RadToDegrees(Math.Atan(cY / cX));
            }
            if (cX < 0)
                _textRotation += 180;
            // _textPath will always be the same since it is where the defined rectangle (before any rotations) will fit
            RectangleF RectRotate = new RectangleF(_textStartPoint.X + _textBackPadding.Left, _textStartPoint.Y + _textBackPadding.Top, _textWidth - _textBackPadding.Horizontal, _textHeight - _textBackPadding.Vertical);
            _textRegion.Reset();
            // The text is measured at the inner width, truncated to int, to find how tall it
            // wraps; NoClip lets the string draw past its box when it needs more room.
            SizeF sizeNeeded = g.MeasureString(Text, Font, (int)_textWidth - _textBackPadding.Horizontal, strFormat);
            RectangleF RectDesired = new RectangleF(_textStartPoint, new SizeF(_textWidth, _textHeight));

            // When the wrapped text is taller than the inner box, the drawn box grows and moves by
            // line alignment. Height 20, padding 1 each side, need 40: Center gives Y-11 and
            // height 42 (centered on the old box), Far gives Y-22 with the bottom kept, and Near
            // keeps the top.
            if (sizeNeeded.Height > (_textHeight - _textBackPadding.Vertical))
            {
                switch (_textLineAlignment)
                {
                    case StringAlignment.Near:
                        break;
                    case StringAlignment.Center:
                        RectDesired.Y = RectDesired.Y + _textHeight / 2 - sizeNeeded.Height / 2 - _textBackPadding.Top;
                        break;
                    case StringAlignment.Far:
                        RectDesired.Y = RectDesired.Bottom - sizeNeeded.Height - _textBackPadding.Vertical;
                        break;
                }
                RectDesired.Height = sizeNeeded.Height + _textBackPadding.Vertical;
            }
            _textRegion.AddRectangle(RectDesired);
            // The same rotation is applied to the text shape, the text path and the resize
            // handles, so hit testing matches the drawn text.
            Matrix m = new Matrix();
            m.RotateAt(_textRotation, _textStartPoint);
            // _path will also transform to the new rotation angle
            _textPath.Transform(m);
            _textRegion.Transform(m);
            SetTextResizePath(m);

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            SolidBrush sbFillColor = new SolidBrush(_textBackColor);
            SolidBrush sbForeBrush = new SolidBrush(this.ForeColor);
            Pen penBorder = new Pen(_textBorderColor);
            penBorder.Width = _textBorderWidth;
            penBorder.LineJoin = LineJoin.Round;
            g.FillPath(sbFillColor, _textRegion);
            g.DrawPath(penBorder, _textRegion);

            // Graphics.Transform returns a copy, so mx keeps the original for restoring while mt
            // gets the rotation used only for DrawString.
            Matrix mx = g.Transform;
            // now get a new matrix using Matrix mRotate to successfully draw rotated text without changing the transform permanently
            Matrix mt = g.Transform;
            mt.RotateAt(_textRotation, _textStartPoint);
            g.Transform = mt;
            g.DrawString(Text, Font, sbForeBrush, RectRotate, strFormat);
            g.Transform = mx;

            sbFillColor.Dispose();
            sbForeBrush.Dispose();
            penBorder.Dispose();
            strFormat.Dispose();
            m.Dispose();
            mx.Dispose();
            mt.Dispose();
        }

        public override void PaintSelectionPaths(Graphics g, int numberOfControlsSelected)
        {
            // With several controls selected, only the base selection visuals are drawn.
            if (numberOfControlsSelected == 1) // no need to show the body handles if many controls are selected.
            {
                base.PaintSelectionPaths(g, numberOfControlsSelected);
                Pen whitePen = new Pen(Color.Black);
                // A width of 1 divided by the zoom keeps outlines one pixel wide on screen.
                whitePen.Width = 1 / Parent.ScaleFactor;
                PathGradientBrush brush = GetPathGradientBrush(Color.LightBlue, _textRotatePointPath);
                g.DrawLine(whitePen, _textRotatePoint, _textStartPoint);
                g.FillPath(brush, _textRotatePointPath);
                g.DrawPath(whitePen, _textRotatePointPath);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeNorth);
                g.FillPath(brush, _textResizeNorth);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeWest);
                g.FillPath(brush, _textResizeWest);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeEast);
                g.FillPath(brush, _textResizeEast);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeSouth);
                g.FillPath(brush, _textResizeSouth);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeNorthEast);
                g.FillPath(brush, _textResizeNorthEast);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeNorthWest);
                g.FillPath(brush, _textResizeNorthWest);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeSouthEast);
                g.FillPath(brush, _textResizeSouthEast);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _textResizeSouthWest);
                g.FillPath(brush, _textResizeSouthWest);

                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _dragBodyStart);
                g.DrawPath(whitePen, _dragBodyStart);
                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _dragBodyCenter);
                g.DrawPath(whitePen, _dragBodyCenter);
                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightBlue, _dragBodyEnd);
                g.DrawPath(whitePen, _dragBodyEnd);

                g.DrawPath(whitePen, _textResizeNorth);
                g.DrawPath(whitePen, _textResizeWest);
                g.DrawPath(whitePen, _textResizeEast);
                g.DrawPath(whitePen, _textResizeSouth);
                g.DrawPath(whitePen, _textResizeNorthEast);
                g.DrawPath(whitePen, _textResizeNorthWest);
                g.DrawPath(whitePen, _textResizeSouthEast);
                g.DrawPath(whitePen, _textResizeSouthWest);

                brush.Dispose();
                // Body handle colors: red for the start, yellow for the center and light green for
                // the end; the width handles are orange and the text handles light blue.
                brush = GetPathGradientBrush(Color.Red, _dragBodyStart);
                g.FillPath(brush, _dragBodyStart);
                brush.Dispose();
                brush = GetPathGradientBrush(Color.Yellow, _dragBodyCenter);
                g.FillPath(brush, _dragBodyCenter);
                brush.Dispose();
                brush = GetPathGradientBrush(Color.LightGreen, _dragBodyEnd);
                g.FillPath(brush, _dragBodyEnd);

                g.DrawPath(whitePen, _resizePath1);
                g.DrawPath(whitePen, _resizePath2);
                brush.Dispose();
                brush = GetPathGradientBrush(Color.Orange, _resizePath1);
                g.FillPath(brush, _resizePath1);
                brush.Dispose();
                brush = GetPathGradientBrush(Color.Orange, _resizePath2);
                g.FillPath(brush, _resizePath2);
                whitePen.Dispose();
                brush.Dispose();
            }
        }

        private PathGradientBrush GetPathGradientBrush(Color color, GraphicsPath path)
        {
            // Shaded look: white at a point a quarter of the way into the path's bounds, fading to
            // the given color at the edge, e.g. bounds (0,0,8,8) put the highlight at (2,2).
            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterColor = Color.White;
            brush.CenterPoint = new PointF(path.GetBounds().X + (path.GetBounds().Width / 4), path.GetBounds().Y + (path.GetBounds().Height / 4));
            brush.SurroundColors = new Color[] { color };
            return brush;
        }

        //=====================================
        //** Internal Methods
        //=====================================
            internal void MoveBlockTo(PointF oldPosition, PointF newPosition)
        {
            // All anchor and text points move by the same delta so the shape and the text offset
            // are kept.
            float dx = newPosition.X - oldPosition.X;
            float dy = newPosition.Y - oldPosition.Y;
            // With snapping, only _bodyStart lands on the grid and every other point gets the same
            // correction. With SnapX 10, start X 23 and dx 5: 28 rounds to 30, bsx is 2, and the
            // center moves 7.
            if (Parent.Snap)
            {
                _bodyStart.X += dx;
                _bodyStart.Y += dy;
                float bsx = ((int)Math.Round(_bodyStart.X / Parent.SnapX, MidpointRounding.AwayFromZero)) * Parent.SnapX - _bodyStart.X;
                float bsy = ((int)Math.Round(_bodyStart.Y / Parent.SnapY, MidpointRounding.AwayFromZero)) * Parent.SnapY - _bodyStart.Y;
                _bodyStart.X += bsx;
                _bodyStart.Y += bsy;
                _bodyCenter.X += dx + bsx;
                _bodyCenter.Y += dy + bsy;
                _bodyEnd.X += dx + bsx;
                _bodyEnd.Y += dy + bsy;
                _textStartPoint.X += dx + bsx;
                _textStartPoint.Y += dy + bsy;
                _textRotatePoint.X += dx + bsx;
                _textRotatePoint.Y += dy + bsy;
            }
            else
            {
                _bodyStart.X += dx;
                _bodyStart.Y += dy;
                _bodyCenter.X += dx;
                _bodyCenter.Y += dy;
                _bodyEnd.X += dx;
                _bodyEnd.Y += dy;
                _textStartPoint.X += dx;
                _textStartPoint.Y += dy;
                _textRotatePoint.X += dx;
                _textRotatePoint.Y += dy;
            }
            // A move can change this block's angular order among the next block's inputs, so its
            // slot is recomputed.
            if (NextBlock != null)
            {
                int oldPos = NextBlock.PreviousBlocks.IndexOf(this);
                int newPos = this.GetBlockPositionInList(NextBlock);
                // GetBlockPositionInList is called while this block is still in the list and never
                // matches its own entry, so an unchanged order gives newPos = oldPos + 1. For
                // [A,this,B,C] with newPos 4, the removal shifts indices, so it is inserted at 3,
                // giving [A,B,C,this].
                if (oldPos != (newPos - 1))
                {
                    NextBlock.PreviousBlocks.RemoveAt(oldPos);
                    if ((newPos - oldPos) > 1)
                    {
                        NextBlock.PreviousBlocks.Insert(newPos - 1, this);
                    }
                    else
                    {
                        NextBlock.PreviousBlocks.Insert(newPos, this);
                    }
                    NextBlock.InvalidatePreviousBlocks(false);
                    InvalidateNextBlocks(true);
                }
            }
            IsPathValid = false;
        }

        internal void MoveTextTo(PointF oldPosition, PointF newPosition)
        {
            float dx = newPosition.X - oldPosition.X;
            float dy = newPosition.Y - oldPosition.Y;
            // Only the text start point snaps to the grid; the rotate point gets the same
            // correction, so the angle is kept, and the body stays where it is.
            if (Parent.Snap)
            {
                _textStartPoint.X += dx;
                _textStartPoint.Y += dy;
                float tsx = ((int)Math.Round(_textStartPoint.X / Parent.SnapX, MidpointRounding.AwayFromZero)) * Parent.SnapX - _textStartPoint.X;
                float tsy = ((int)Math.Round(_textStartPoint.Y / Parent.SnapY, MidpointRounding.AwayFromZero)) * Parent.SnapY - _textStartPoint.Y;
                _textStartPoint.X += tsx;
                _textStartPoint.Y += tsy;
                _textRotatePoint.X += dx + tsx;
                _textRotatePoint.Y += dy + tsy;
            }
            else
            {
                _textStartPoint.X += dx;
                _textStartPoint.Y += dy;
                _textRotatePoint.X += dx;
                _textRotatePoint.Y += dy;
            }
            IsPathValid = false;
        }

        internal void ResizeTextRectangle(PointF oldPosition, PointF newPosition, TextBodyPartsEnum resizePart)
        {
            // Indices: 1 is the new mouse position, 2 the text start, 3 the rotate point. All of
            // them are turned back by the text angle about the start point, so resizing works in
            // an axis-aligned frame.
            PointF[] points = { oldPosition, newPosition, _textStartPoint, _textRotatePoint };
            Matrix RotateMatrixMinus = new Matrix();
            RotateMatrixMinus.RotateAt(-_textRotation, _textStartPoint);
            Matrix RotateMatrix = new Matrix();
            RotateMatrix.RotateAt(_textRotation, _textStartPoint);
			// this will transform the 4 points back to unrotated field.
			RotateMatrixMinus.TransformPoints(points);
			// then we will transform back later. We are resizing now.
			switch (resizePart)
			{
				case TextBodyPartsEnum.North: // resizing in y direction
					float dy;
					// North: dy is the distance the mouse sits above the top edge. Top 100, mouse
					// 90 gives dy 10, height 20 becomes 30, and the start point moves up so the
					// bottom edge stays put.
					dy = points[2].Y - points[1].Y;

					if ((_textHeight + dy) > 0)
					{
						if ((points[1].Y < points[2].Y && dy > 0) || (points[1].Y > points[2].Y && dy < 0))
						{
							points[2].Y -= dy;
							points[3].Y -= dy;
							_textHeight += dy;
					
							// The moved start and rotate points are turned back into the rotated
							// frame before they are stored.
							RotateMatrix.TransformPoints(points);
							_textStartPoint = points[2];
							_textRotatePoint = points[3];
                            IsPathValid = false;
                        }
					}
					break;
				case TextBodyPartsEnum.South: // resizing in y direction
					// South: the start point stays and only the height changes. Start 100, height
					// 20, mouse 130 gives dy -10, so the height becomes 30.
					dy = points[2].Y + _textHeight - points[1].Y;
					if ((_textHeight - dy) > 0)
					{
						if ((points[1].Y < (points[2].Y + _textHeight) && dy > 0) || (points[1].Y > (points[2].Y + _textHeight) && dy < 0))
						{
							_textHeight -= dy;
						
                            IsPathValid = false;
                        }
					}
					break;
				case TextBodyPartsEnum.East: // resizing in x direction
					float dx;
					// East: the start point stays and the width follows the mouse past the right
					// edge; the width must stay above zero.
					dx = points[2].X + _textWidth - points[1].X;
					if ((_textWidth - dx) > 0)
					{
						if ((points[1].X < (points[2].X + _textWidth) && dx > 0) || (points[1].X > (points[2].X + _textWidth) && dx < 0))
						{
							_textWidth -= dx;
                            IsPathValid = false;
                        }
					}
					break;
				case TextBodyPartsEnum.West: // resizing in x direction
					// West: like North but along X; the start and rotate points move by dx, so the
					// right edge stays fixed.
					dx = points[2].X - points[1].X;

					if ((_textWidth + dx) > 0)
					{
						if ((points[1].X < (points[2].X) && dx > 0) || (points[1].X > (points[2].X) && dx < 0))
						{
							points[2].X -= dx;
							points[3].X -= dx;
							_textWidth += dx;
							RotateMatrix.TransformPoints(points);
							_textStartPoint = points[2];
							_textRotatePoint = points[3];
                            IsPathValid = false;
                        }
					}
					break;
				
				case TextBodyPartsEnum.NorthEast: // resizing in both directions keeping the aspect ratio
					// Corner drags keep the width-to-height ratio. The division by h runs before
					// the h > 0 check, but its result is only used when both sizes are positive.
					float aspectRatio = _textWidth / _textHeight;
					float w = points[1].X - points[2].X;
					float h = points[2].Y + _textHeight - points[1].Y;
					float newAspectRatio = w / h;
					if (w > 0 && h > 0)
					{
						// Wider than the ratio, so the width follows the mouse. 100x20 (ratio 5)
						// dragged to w 150, h 20 becomes 150x30, and the top moves up 10 so the
						// bottom stays fixed. base1X keeps the rotate point's vertical offset from
						// the start.
						if (newAspectRatio > aspectRatio)
						{
							_textWidth = w;
							float newHeight = _textWidth / aspectRatio;
							float base1X = points[3].Y - points[2].Y;
							points[2].Y = points[2].Y + _textHeight - newHeight;
							points[3].Y = points[2].Y + base1X;
							_textHeight = newHeight;
						}
						else
						{
							float base1X = points[3].Y - points[2].Y;
							points[2].Y = points[1].Y;
							points[3].Y = points[2].Y + base1X;
							_textHeight = h;
							float newWidth = _textHeight * aspectRatio;
							_textWidth = newWidth;
						}
                        RotateMatrix.TransformPoints(points);
                        _textStartPoint = points[2];
                        _textRotatePoint = points[3];
                        IsPathValid = false;
                    }
					break;
				
				case TextBodyPartsEnum.NorthWest: // resizing in both directions keeping the aspect ratio
					// NorthWest keeps the bottom-right corner fixed, so the start point moves on
					// both axes; base2X and base2Y keep the rotate point's offset from it.
					aspectRatio = _textWidth / _textHeight;
					w = points[2].X + _textWidth - points[1].X;
					h = points[2].Y + _textHeight - points[1].Y;
					newAspectRatio = w / h;
					if (w > 0 && h > 0)
					{
						float base2X = points[3].X - points[2].X;
						float base2Y = points[3].Y - points[2].Y;
						if (newAspectRatio > aspectRatio)
						{
							
							points[2].X = points[1].X;
							points[3].X = points[2].X + base2X;
							_textWidth = w;
							float newHeight = _textWidth / aspectRatio;
							points[2].Y = points[2].Y + _textHeight - newHeight;
							points[3].Y = points[2].Y + base2Y;
							_textHeight = newHeight;
						}
						else
						{
							points[2].Y = points[1].Y;
							points[3].Y = points[2].Y + base2Y;
							_textHeight = h;
							float newWidth = _textHeight * aspectRatio;
							points[2].X = points[2].X + _textWidth - newWidth;
							points[3].X = points[2].X + base2X;
							_textWidth = newWidth;
						}
                        RotateMatrix.TransformPoints(points);
                        _textStartPoint = points[2];
                        _textRotatePoint = points[3];
                        IsPathValid = false;
                    }
					break;
				
				case TextBodyPartsEnum.SouthEast: // resizing in both directions keeping the aspect ratio
					// SouthEast keeps the top-left corner fixed, so no point moves and nothing is
					// turned back.
					aspectRatio = _textWidth / _textHeight;
					w = points[1].X - points[2].X;
					h = points[1].Y - points[2].Y;
					newAspectRatio = w / h;
					if (w > 0 && h > 0)
					{
						if (newAspectRatio > aspectRatio)
						{
							_textWidth = w;
							float newHeight = _textWidth / aspectRatio;
							_textHeight = newHeight;
						}
						else
						{
							_textHeight = h;
							float newWidth = _textHeight * aspectRatio;
							_textWidth = newWidth;
						}
                        IsPathValid = false;
                    }
					break;
				
				case TextBodyPartsEnum.SouthWest: // resizing in both directions keeping the aspect ratio
					// SouthWest keeps the top-right corner fixed: the start point moves only along
					// X, by the change in width.
					aspectRatio = _textWidth / _textHeight;
					w = points[2].X + _textWidth - points[1].X;
					h = points[1].Y - points[2].Y;
					newAspectRatio = w / h;

					if (w > 0 && h > 0)
					{
						if (newAspectRatio > aspectRatio)
						{
							float base2X = points[3].X - points[2].X;
							points[2].X = points[1].X;
							points[3].X = points[2].X + base2X;
							_textWidth = w;
							float newHeight = _textWidth / aspectRatio;
							_textHeight = newHeight;
						}
						else
						{
							_textHeight = h;
							float newWidth = _textHeight * aspectRatio;
							float base2X = points[3].X - points[2].X;
							points[2].X = points[2].X + _textWidth - newWidth;
							points[3].X = points[2].X + base2X;
							_textWidth = newWidth;
						}
                        RotateMatrix.TransformPoints(points);
                        _textStartPoint = points[2];
                        _textRotatePoint = points[3];
                        IsPathValid = false;
                    }
					break;
			}
            if (TextSizeChangedEvent != null) { TextSizeChangedEvent(this, null); }
        }

        internal void ChangeWidth(PointF newPosition)
		{
			// The new half width is the distance from the mouse to the body center, e.g. center
			// (0,0) and mouse (3,4) give 5, a body width of 10. Geometry is rebuilt lazily on the
			// next paint.
			double halfWidth = Math.Sqrt(Math.Pow((newPosition.X - _bodyCenter.X), 2) + Math.Pow((newPosition.Y - _bodyCenter.Y), 2));

			_halfWidth = (float)halfWidth;
            IsPathValid = false;
            if (BlockWidthChangedEvent != null) { BlockWidthChangedEvent(this, null); }
		}

        // this needs to be overridden for special cases so that it can be access from the inner class
        internal virtual void SetPath()
        {
			// it will set the center point, the G calculated inside the rotation one should always maintain a
			//positive value so that the points below will always be set inside range of 0 to 2 * phi
			//The only problem might be between 1.5 * phi and 0 so we need to handle this issue inside the other loop.
            double rotationAngle;
			double nextRotationAngle;
			double g;
			RotateAroundEnum rotateAroundThis = RotateAroundEnum.Center;
			double rotateAroundThisAngle = 0;
            // All cross-line collections are rebuilt from scratch; _center2Points stays empty
            // unless the connected branch below fills it.
            _startPoints.Clear();
            _centerPoints.Clear();
            _center2Points.Clear();
            _endPoints.Clear();
            if (NextBlock == null)
            {
                // RotationAngle returns the segment direction shifted by 90°, so RotatePoints lays
                // each cross-line perpendicular to the body. A start-to-center run straight down
                // gives 0, a horizontal cross-line. The center line uses the bisector of the two
                // segment angles.
                rotationAngle = RotationAngle(_bodyStart, _bodyCenter);
                nextRotationAngle = RotationAngle(_bodyCenter, _bodyEnd);
                g = AngleBetweenLines(rotationAngle, nextRotationAngle);
                PointF[] rotatedPointStart = RotatePoints(rotationAngle, _bodyStart, _halfWidth, RotateAroundEnum.Center);
                PointF[] rotatedPointCenter = RotatePoints(g, _bodyCenter, _halfWidth, RotateAroundEnum.Center);
                PointF[] rotatedPointEnd = RotatePoints(nextRotationAngle, _bodyEnd, _halfWidth, RotateAroundEnum.Center);
                _startPoints = GetBlockLanesPoints(rotatedPointStart[0], rotatedPointStart[1]);
                _centerPoints = GetBlockLanesPoints(rotatedPointCenter[0], rotatedPointCenter[1]);
                _endPoints = GetBlockLanesPoints(rotatedPointEnd[0], rotatedPointEnd[1]);
            }
            else
            {
                rotationAngle = RotationAngle(_bodyStart, _bodyCenter);
                // When connected, the end point is pinned to the middle of this block's lane on
                // the next block's start line, and the end cross-line is that lane segment itself.
                _bodyEnd = NextBlock.GetPreviousBlockEndPoint(this);
                nextRotationAngle = RotationAngle(_bodyCenter, _bodyEnd);
                g = AngleBetweenLines(rotationAngle, nextRotationAngle);
                PointF[] rotatedPointStart = RotatePoints(rotationAngle, _bodyStart, _halfWidth, RotateAroundEnum.Center);
                PointF[] rotatedPointCenter = RotatePoints(g, _bodyCenter, _halfWidth, RotateAroundEnum.Center);
                PointF[] rotatedPointEnd = NextBlock.GetPreviousBlockEndPoints(this);
                _startPoints = GetBlockLanesPoints(rotatedPointStart[0], rotatedPointStart[1]);
                _centerPoints = GetBlockLanesPoints(rotatedPointCenter[0], rotatedPointCenter[1]);
                _endPoints = GetBlockLanesPoints(rotatedPointEnd[0], rotatedPointEnd[1]);
                PointF[] rotatedPointCenter2;
                // A second center line bends the body toward the next block's direction. It pivots
                // on the left or right end of the lane segment and spans the next block's full
                // width divided by its lane count. Equal angles give Center, which leaves
                // _center2Points empty.
                double rotationAngleNext = RotationAngle(NextBlock._bodyStart, NextBlock._bodyCenter);
                rotateAroundThisAngle = AngleBetweenLines(g, rotationAngleNext);
                rotateAroundThis = RotateAround(g, rotationAngleNext);
                switch (rotateAroundThis)
                {
                    case RotateAroundEnum.Right:
                        rotatedPointCenter2 = RotatePoints(rotateAroundThisAngle, rotatedPointEnd[1], NextBlock._halfWidth / NextBlock.NumberOfLanes, rotateAroundThis);
                        _center2Points = GetBlockLanesPoints(rotatedPointCenter2[0], rotatedPointCenter2[1]);
                        break;
                    case RotateAroundEnum.Left:
                        rotatedPointCenter2 = RotatePoints(rotateAroundThisAngle, rotatedPointEnd[0], NextBlock._halfWidth / NextBlock.NumberOfLanes, rotateAroundThis);
                        _center2Points = GetBlockLanesPoints(rotatedPointCenter2[0], rotatedPointCenter2[1]);
                        break;
                }
            }

            // Order matters: the body and lane paths need the points above, the drag handles read
            // _centerPoints, and the join marker reads _startPoints.
            SetBodyPath(); // It will draw the path based on the above points.
            SetDragPath();
			SetTableJoinStatusPath();
            IsPathValid = true; // for initial drawing, we wish not to recalculate path points for each time to be drawn.
            // Blocks feeding this one are invalidated one level, because their end cross-lines are
            // taken from this block's start line, which may have just moved.
            InvalidatePreviousBlocks(false);
        }

        internal void SetBodyPath()
        {
			// The outline is two open curves: one runs from end to start along the first edge, and
			// the other runs back from start to end along the last edge. AddCurve joins them
			// across the start, and FillPath closes the figure across the end.
			_bodyPath.Reset();
			PointF[] curvePoints;
			int size;
			if (NextBlock == null)
			{
				curvePoints = new PointF[] { _endPoints[0], _centerPoints[0], _startPoints[0] };
				_bodyPath.AddCurve(curvePoints, _curveTension);
				curvePoints = new PointF[] { _startPoints[_startPoints.Count - 1], _centerPoints[_centerPoints.Count - 1], _endPoints[_endPoints.Count - 1] };
				_bodyPath.AddCurve(curvePoints, _curveTension);
				// GraphicsPath holds unmanaged resources, so old lane paths are disposed before
				// the list is cleared. A line with n points gives n-1 lanes, each bounded by two
				// neighbouring edges.
				for (int k = 0; k < _lanesPath.Count; k++) { _lanesPath[k].Dispose(); }
				_lanesPath.Clear();
				for (int i = 0; i < _startPoints.Count - 1; i++)
				{
					GraphicsPath lanePath = new GraphicsPath();
					curvePoints = new PointF[] { _endPoints[i], _centerPoints[i], _startPoints[i] };
					lanePath.AddCurve(curvePoints, _curveTension);
					curvePoints = new PointF[] { _startPoints[i + 1], _centerPoints[i + 1], _endPoints[i + 1] };
					lanePath.AddCurve(curvePoints, _curveTension);
					_lanesPath.Add(lanePath);
				}
			}
			else
			{
				// Three-point curves (end, center, start) are used when there is no bend line, and
				// four-point curves with the extra center point otherwise; size records the choice
				// for the lane loop.
				if (_center2Points.Count == 0)
				{ // 3 things only. one central point
					curvePoints = new PointF[] { _endPoints[0], _centerPoints[0], _startPoints[0] };
					size = 3;
					_bodyPath.AddCurve(curvePoints, _curveTension);
				}
				else
				{ // 4 things. 2 central points
					curvePoints = new PointF[] { _endPoints[0], _center2Points[0], _centerPoints[0], _startPoints[0] };
					size = 4;
					_bodyPath.AddCurve(curvePoints, _curveTension);
				}
				if (_center2Points.Count == 0)
				{ // 3 things only. one central point
					curvePoints = new PointF[] { _startPoints[_startPoints.Count - 1], _centerPoints[_centerPoints.Count - 1], _endPoints[_endPoints.Count - 1] };
					_bodyPath.AddCurve(curvePoints, _curveTension);
				}
				else
				{ // 4 things. 2 central points
					curvePoints = new PointF[] { _startPoints[_startPoints.Count - 1], _centerPoints[_centerPoints.Count - 1], _center2Points[_center2Points.Count - 1], _endPoints[_endPoints.Count - 1] };
					_bodyPath.AddCurve(curvePoints, _curveTension);
				}

				for (int k = 0; k < _lanesPath.Count; k++) { _lanesPath[k].Dispose(); }
				_lanesPath.Clear();
				for (int i = 0; i < _startPoints.Count - 1; i++)
				{
					GraphicsPath lanePath = new GraphicsPath();
					if (size == 3)
					{ // 3 things only. one central point
						curvePoints = new PointF[] { _endPoints[i], _centerPoints[i], _startPoints[i] };
					}
					else
					{ // 4 things. 2 central points
						curvePoints = new PointF[] { _endPoints[i], _center2Points[i], _centerPoints[i], _startPoints[i] };
					}
					lanePath.AddCurve(curvePoints, _curveTension);
					if (size == 3)
					{
						curvePoints = new PointF[] { _startPoints[i + 1], _centerPoints[i + 1], _endPoints[i + 1] };

					}
					else
					{
						curvePoints = new PointF[] { _startPoints[i + 1], _centerPoints[i + 1], _center2Points[i + 1], _endPoints[i + 1] };

					}
					lanePath.AddCurve(curvePoints, _curveTension);
					_lanesPath.Add(lanePath);
				}
			}
        }

        internal void SetDragPath()
        {
            // ratio is the handle radius and rotation its diameter, both in drawing units; at
            // scale 1 with diameter 8, each ellipse spans 4 units either side of its point.
            float ratio = _resizeHandleDiameter / 2 / Parent.ScaleFactor;
            float rotation = _resizeHandleDiameter / Parent.ScaleFactor; // both x-direction and y-direction.
            _dragBodyStart.Reset();
            _dragBodyStart.AddEllipse(_bodyStart.X - ratio, _bodyStart.Y - ratio, rotation, rotation);
            _dragBodyCenter.Reset();
            _dragBodyCenter.AddEllipse(_bodyCenter.X - ratio, _bodyCenter.Y - ratio, rotation, rotation);
            _dragBodyEnd.Reset();
            _dragBodyEnd.AddEllipse(_bodyEnd.X - ratio, _bodyEnd.Y - ratio, rotation, rotation);

            _resizePath1.Reset();
            // The width handles sit at the two outer edges of the center cross-line, where
            // ChangeWidth measures the distance to the body center.
            _resizePath1.AddEllipse(_centerPoints[0].X - ratio, _centerPoints[0].Y - ratio, rotation, rotation);
            _resizePath2.Reset();
            _resizePath2.AddEllipse(_centerPoints[_centerPoints.Count - 1].X - ratio, _centerPoints[_centerPoints.Count - 1].Y - ratio, rotation, rotation);

            _textRotatePointPath.Reset();
            _textRotatePointPath.AddEllipse(_textRotatePoint.X - ratio, _textRotatePoint.Y - ratio, rotation, rotation);
        }

        internal virtual void SetTextResizePath(Matrix rotateMatrix)
        {
            float ratio = _resizeHandleDiameter / 2 / Parent.ScaleFactor;
            float rotation = _resizeHandleDiameter / Parent.ScaleFactor; // both x-direction and y-direction.

            _textResizeNorth.Reset();
            // Eight square handles at the corners and edge midpoints of the unrotated text box,
            // turned with the same matrix DrawText uses, so they follow the rotated text.
            _textResizeNorth.AddRectangle(new RectangleF(_textStartPoint.X + _textWidth / 2 - ratio, _textStartPoint.Y - ratio, rotation, rotation));
            _textResizeNorth.Transform(rotateMatrix);

            _textResizeSouth.Reset();
            _textResizeSouth.AddRectangle(new RectangleF(_textStartPoint.X + _textWidth / 2 - ratio, _textStartPoint.Y + _textHeight - ratio, rotation, rotation));
            _textResizeSouth.Transform(rotateMatrix);

            _textResizeEast.Reset();
            _textResizeEast.AddRectangle(new RectangleF(_textStartPoint.X + _textWidth - ratio, _textStartPoint.Y + _textHeight / 2 - ratio, rotation, rotation));
            _textResizeEast.Transform(rotateMatrix);

            _textResizeWest.Reset();
            _textResizeWest.AddRectangle(new RectangleF(_textStartPoint.X - ratio, _textStartPoint.Y + _textHeight / 2 - ratio, rotation, rotation));
            _textResizeWest.Transform(rotateMatrix);

            _textResizeNorthEast.Reset();
            _textResizeNorthEast.AddRectangle(new RectangleF(_textStartPoint.X + _textWidth - ratio, _textStartPoint.Y - ratio, rotation, rotation));
            _textResizeNorthEast.Transform(rotateMatrix);

            _textResizeNorthWest.Reset();
            _textResizeNorthWest.AddRectangle(new RectangleF(_textStartPoint.X - ratio, _textStartPoint.Y - ratio, rotation, rotation));
            _textResizeNorthWest.Transform(rotateMatrix);

            _textResizeSouthEast.Reset();
            _textResizeSouthEast.AddRectangle(new RectangleF(_textStartPoint.X + _textWidth - ratio, _textStartPoint.Y + _textHeight - ratio, rotation, rotation));
            _textResizeSouthEast.Transform(rotateMatrix);

            _textResizeSouthWest.Reset();
            _textResizeSouthWest.AddRectangle(new RectangleF(_textStartPoint.X - ratio, _textStartPoint.Y + _textHeight - ratio, rotation, rotation));
            _textResizeSouthWest.Transform(rotateMatrix);
        }

        protected override void OnParentViewRegionChanged(object sender, EventArgs e)
        {
            // The zoom changed, so the handle paths are rebuilt with the new ScaleFactor.
            SetDragPath();
            Matrix m = new Matrix();
            m.RotateAt(_textRotation, _textStartPoint);
            _textPath.Transform(m);
            _textRegion.Transform(m);
            SetTextResizePath(m);
        }

		internal virtual void SetTableJoinStatusPath()
		{
			// find the slope of the block first
			PointF p = _startPoints[_startPoints.Count-1];
			// The direction of the start cross-line in degrees, measured from its first point to
			// its last, using the same atan rule as DrawText.
			float cX = p.X - _startPoints[0].X;
			p = _startPoints[_startPoints.Count-1];
			float cY = p.Y - _startPoints[0].Y;
			float slope;
			if (cX == 0)
			{
				if (cY > 0)
				{
					slope = 90;
				}
				else
				{
					slope = -90;
				}
			}
			else
			{
				slope = (float)RadToDegrees(Math.Atan(cY / cX));
			}
			if (cX < 0)
			{
				slope += 180;
			}
			// make the path with the rotation
			_tableJoinStatusPath.Reset();
			PointF[] p3 = new PointF[3];
			// In the unrotated frame, the marker triangle sits 5 to 15 units beyond the start
			// line's far end; the start line has the full BodyWidth. Rotating about the first
			// start point then lays it along the line.
			p3[0] = new PointF(this._startPoints[0].X + this.BodyWidth + 10, this._startPoints[0].Y);
			p3[1] = new PointF(this._startPoints[0].X + this.BodyWidth + 15, this._startPoints[0].Y  + 10);
			p3[2] = new PointF(this._startPoints[0].X + this.BodyWidth + 5, this._startPoints[0].Y + 10);
			_tableJoinStatusPath.AddPolygon(p3);
			Matrix m = new Matrix();
			m.RotateAt(slope, _startPoints[0]);
			_tableJoinStatusPath.Transform(m);
		}

        //=====================================
        //** Private Methods
        //=====================================

        internal double RotationAngle(PointF lineStartPoint, PointF lineEndPoint)
        {
			// rotation angle range will be [0, 2Pi] ONLY in case of lineEndPoint.Y greater than or equal lineStartPoint.Y.
			// else, it will be [-Pi, 0]. This is not important for our case because of negative X going in the start line.
            double cX;
            double cY;
            double rotationAngle;
            if (lineStartPoint == lineEndPoint)
            {
                // Coinciding points give π/2, which becomes 0 after the shift below.
                rotationAngle = 0.5 * Math.PI;
            }
            else
            {
                cX = lineEndPoint.X - lineStartPoint.X;
                cY = lineEndPoint.Y - lineStartPoint.Y;
                // acos gives 0..π, and the mirror gives the upward half, so the result lies in
                // [-π/2, 3π/2]: right gives -π/2, down 0, left π/2 and up π in screen coordinates.
                rotationAngle = Math.Acos(cX / Math.Sqrt(cX * cX + cY * cY));
            }
            if (lineEndPoint.Y < lineStartPoint.Y)
            {
                rotationAngle = 2 * Math.PI - rotationAngle;
            }
			rotationAngle -= 0.5 * Math.PI; // because we need 0 degrees to be start at 12:00 oclock instead of 3:00 oclock.
            return rotationAngle;
        }

        internal double AngleBetweenLines(double angleLine1, double angleLine2)
        {
            // The mean of the two angles, taken the short way round. For 0.1 and 6.1 the plain
            // mean 3.1 points the wrong way; since the difference 6.0 is more than π, π is
            // subtracted, giving about -0.04.
            double angleBetween = Math.Abs(angleLine1 - angleLine2);
            if (angleBetween <= 1 * Math.PI)
                return (angleLine1 + angleLine2) / 2;
            else
                return (angleLine1 + angleLine2) / 2 - Math.PI;
        }

        internal RotateAroundEnum RotateAround(double angle1, double angle2) //this will check the condition of certain value for any angle 
        {
            // Only the sign of the difference decides the pivot side; exactly equal angles return
            // Center.
            if (angle1 - angle2 < 0)
                return RotateAroundEnum.Left;
            else if (angle1 - angle2 > 0)
                return RotateAroundEnum.Right;
            else
                return RotateAroundEnum.Center;
        }

        internal PointF[] RotatePoints(double rotationAngle, PointF rotationPoint, float halfWidth, RotateAroundEnum rotateAround)
        {
            // Builds a segment of width 2·halfWidth in direction (cos, sin). At angle 0, point
            // (5,5) and halfWidth 10: Center gives (-5,5)-(15,5), Left gives (5,5)-(25,5) and
            // Right gives (-15,5)-(5,5).
            PointF[] startPoint = new PointF[2];
            float angleCos = (float)Math.Cos(rotationAngle);
            float angleSin = (float)Math.Sin(rotationAngle);
            switch (rotateAround)
            {
                case RotateAroundEnum.Left:
                    startPoint[0].X = 0;
                    startPoint[0].Y = 0;
                    startPoint[1].X = halfWidth * 2 * angleCos;
                    startPoint[1].Y = halfWidth * 2 * angleSin;
                    break;
                case RotateAroundEnum.Center:
                    startPoint[0].X = -halfWidth * angleCos;
                    startPoint[0].Y = -halfWidth * angleSin;
                    startPoint[1].X = halfWidth * angleCos;
                    startPoint[1].Y = halfWidth * angleSin;
                    break;
                case RotateAroundEnum.Right:
                    startPoint[0].X = -halfWidth * 2 * angleCos;
                    startPoint[0].Y = -halfWidth * 2 * angleSin;
                    startPoint[1].X = 0;
                    startPoint[1].Y = 0;
                    break;
            }

            startPoint[0].X = startPoint[0].X + rotationPoint.X;
            startPoint[0].Y = startPoint[0].Y + rotationPoint.Y;

            startPoint[1].X = startPoint[1].X + rotationPoint.X;
            startPoint[1].Y = startPoint[1].Y + rotationPoint.Y;
            return startPoint; // an array of points
        }

        internal PointF[] GetPreviousBlockEndPoints(KnowledgeControl previousBlock)
        {
            PointF[] point2 = new PointF[2];
            // The feeding block's index in this block's previous list picks its lane on the start
            // line.
            int i = this._previousBlocks.IndexOf(previousBlock);

			if (this._isPathValid == false)
			{
				SetPath();
			}
			float laneWidthX;
			float laneWidthY;
			PointF p = this._startPoints[this._startPoints.Count - 1];
			// The start line runs from its first to its last point and is split into NumberOfLanes
			// equal pieces. With (0,0)-(30,0), 3 lanes and index 1, the lane segment is
			// (10,0)-(20,0).
			laneWidthX = (p.X - this._startPoints[0].X) / this.NumberOfLanes;
			p = this._startPoints[this._startPoints.Count - 1];
			laneWidthY = (p.Y - this._startPoints[0].Y) / this.NumberOfLanes;
			point2[0].X = this._startPoints[0].X + (i) * laneWidthX;
			point2[0].Y = this._startPoints[0].Y + (i) * laneWidthY;
			point2[1].X = this._startPoints[0].X + (i + 1) * laneWidthX;
			point2[1].Y = this._startPoints[0].Y + (i + 1) * laneWidthY;
			return point2;
        }

        internal PointF GetPreviousBlockEndPoint(KnowledgeControl previousBlock)
        {
			PointF point3 = new PointF();
            int i = this._previousBlocks.IndexOf(previousBlock);

			if (this._isPathValid == false)
			{
				SetPath();
			}
			float laneWidthX;
			float laneWidthY;
			PointF p = this._startPoints[this._startPoints.Count - 1];
			laneWidthX = (p.X - this._startPoints[0].X) / this.NumberOfLanes;
			p = this._startPoints[this._startPoints.Count - 1];
			laneWidthY = (p.Y - this._startPoints[0].Y) / this.NumberOfLanes;
			// The middle of that lane segment; the same example gives (15,0), which becomes the
			// feeding block's _bodyEnd.
			point3.X = this._startPoints[0].X + (i) * laneWidthX + laneWidthX / 2;
            point3.Y = this._startPoints[0].Y + (i) * laneWidthY + laneWidthY / 2;
            return point3;
        }

        internal PointFCollection GetBlockLanesPoints(PointF point1, PointF point2)
        {
            PointFCollection points = new PointFCollection();
            // Splits the segment into NumberOfLanes equal parts. With inheritance on, each part is
            // split again by the block feeding that lane, recursively, and only the inner points
            // of each sub-list are added to avoid duplicates. For (0,0)-(20,0) with 2 lanes, where
            // the first feeder inherits and has 2 lanes, the result is (0,0),(5,0),(10,0),(20,0).
            float lx = (point2.X - point1.X) / NumberOfLanes;
            float ly = (point2.Y - point1.Y) / NumberOfLanes;
            points.Add(point1);
            for (int i = 1; i < NumberOfLanes; i++)
            {

                PointF connectPoint = new PointF(point1.X + i * lx, point1.Y + i * ly);
                PointFCollection cList = new PointFCollection();
				// in case of an asymetric shape links like join control to a join control. 
				//because only one of the join controls besides the I / O control draws its lanes only. 
				if (_previousBlocks != null && _previousBlocks.Count >= i && _inheritBackColor)
				{
					cList = ((KnowledgeControl)_previousBlocks[i - 1]).GetBlockLanesPoints(points[points.Count - 1], connectPoint);
                } 
				for (int j = 1; j < cList.Count - 1; j++)
                {
                    points.Add(cList[j]);
                }
                points.Add(connectPoint); // it does not go to list since this will return an entire list in recursive way.
            }
            PointFCollection cList2 = new PointFCollection();
			// The last lane is split further only when every lane has a feeder, since its feeder
			// is looked up at index NumberOfLanes - 1.
			if (_previousBlocks != null && _previousBlocks.Count == NumberOfLanes && _inheritBackColor)
			{
				cList2 = ((KnowledgeControl)_previousBlocks[NumberOfLanes - 1]).GetBlockLanesPoints(points[points.Count - 1], point2);
            }
			for (int i = 1; i < cList2.Count - 1; i++)
            {
                points.Add(cList2[i]);
            }
            points.Add(point2); // it does not go to list since this will return an entire list in recursive way.
            return points;
        }

        internal ColorCollection GetBlockLanesBackColors()
        {
            ColorCollection colors = new ColorCollection();
            // One color per lane, flattened in the same order as GetBlockLanesPoints. An
            // inheriting lane with a feeder uses the feeder's colors instead of its own. A lane
            // with no feeder is Transparent. Without inheritance, each lane gets BackColor. Two
            // inheriting lanes fed by a red block and a blue block give [red, blue].
            for (int i = 0; i < NumberOfLanes; i++)
            {
				ColorCollection cList = new ColorCollection();
				if (_previousBlocks != null && _previousBlocks.Count > i && _inheritBackColor)
				{
					cList = ((KnowledgeControl)_previousBlocks[i]).GetBlockLanesBackColors();
				}
				else if (!_inheritBackColor)
                {
					colors.Add(BackColor);
                }
				else if (_previousBlocks != null && _previousBlocks.Count <= i)
                {
					colors.Add(Color.Transparent);
				}
				else
				{
					colors.Add(BackColor);
				}
                for (int j = 0; j < cList.Count; j++)
                {
                    colors.Add(cList[j]);
                }

            }
            return colors;
        }

        internal PenCollection GetBlockLanesPens(float lineWidth)
        {
            PenCollection pens = new PenCollection();
            // Nested feeders are asked for pens at width 1, while this level uses lineWidth. A
            // join pen is added between neighbouring lanes only, so 3 lanes give at most 2 at this
            // level, and none when JoinPen is null, as in the base.
            for (int i = 0; i < NumberOfLanes; i++)
            {
                PenCollection cList = new PenCollection();
				if (_previousBlocks != null && _previousBlocks.Count > i && _inheritBackColor)
				{
					cList = ((KnowledgeControl)_previousBlocks[i]).GetBlockLanesPens(1);
				}
                for (int j = 0; j < cList.Count; j++)
                {
                    pens.Add(cList[j]);
                }
                if (i < NumberOfLanes - 1)
                {
                    if (JoinPen != null)
                    {
                        // Width, join and caps are set on the Pen object that JoinPen returns, and
                        // that same object is added to the list.
                        Pen tempPen = JoinPen; // to eliminate duplication reference.
                        tempPen.Width = lineWidth;
                        tempPen.LineJoin = LineJoin.Round;
                        tempPen.StartCap = LineCap.Round;
                        tempPen.EndCap = LineCap.Round;
                        pens.Add(tempPen);
                    }
                }

            }
            return pens;
        }

        internal void InvalidateNextBlocks(bool allLevels) // Invalidates all.
        {
            // With allLevels, this follows next links to the end of every downstream chain.
            // CanBeNextBlock rejects links that would bring the first-next chain back to where it
            // started.
            for (int i = 0; i < _nextBlocks.Count; i++)
            {
                ((KnowledgeControl)_nextBlocks[i]).IsPathValid = false;
                if (allLevels)
                {
                    ((KnowledgeControl)_nextBlocks[i]).InvalidateNextBlocks(allLevels);
                }
            }
        }

        internal void InvalidatePreviousBlocks(bool allLevels) // finds all the blocks in the loop and
        {//invalidate each one of them.
			// One level is enough after a geometry change, because only the direct feeders read
			// this block's start line.
			if (_previousBlocks != null)
			{
				for (int i = 0; i < _previousBlocks.Count; i++)
				{
					((KnowledgeControl)_previousBlocks[i]).IsPathValid = false;
					if (allLevels)
					{
						((KnowledgeControl)_previousBlocks[i]).InvalidatePreviousBlocks(allLevels);
					}
				}
			}
		}

        internal virtual DBWhere GetWhere() // This will always return the first where clause no matter how many where clauses you have on your path.
        {
            // Follows the first previous link upstream; the base returns null once no previous
            // block remains.
            if (PreviousBlocks != null && PreviousBlocks.Count > 0)
            {
                return ((KnowledgeControl)_previousBlocks[0]).GetWhere();
            }
            else
            {
                return null;
            }
        }

        private int GetBlockPositionInList(KnowledgeControl value)
        {
            // Angles are normalized to [0, 2π). valueRotationAngle is the direction from this
            // block's center to the target's start, and thisRotationAngle is the target's own body
            // direction.
            double valueRotationAngle = RotationAngle(_bodyCenter, value._bodyStart);
            double thisRotationAngle = RotationAngle(value._bodyStart, value._bodyCenter);
            if (valueRotationAngle < 0)
                valueRotationAngle += 2 * Math.PI;
            if (thisRotationAngle < 0)
                thisRotationAngle += 2 * Math.PI;
            double previousRotationAngle;
            int i;
			for (i = 0; i < value.PreviousBlocks.Count; i++)
            {
                KnowledgeControl previousBlock = (KnowledgeControl)value.PreviousBlocks[i];
                previousRotationAngle = RotationAngle(previousBlock._bodyCenter, value._bodyStart);
                if (previousRotationAngle < 0)
                    previousRotationAngle += 2 * Math.PI;
                double difference1 = Math.Abs(valueRotationAngle - thisRotationAngle);
                double difference2 = Math.Abs(previousRotationAngle - thisRotationAngle);
                // Each existing input is compared by its approach angle to the target's direction;
                // the three conditions cover the cases where angles wrap past that direction. With
                // target direction 0, this at 1.0 and an input at 2.0, both differences are within
                // π and 1.0 < 2.0, so the result is slot 0. With no match, it appends.
                if (difference1 <= (1 * Math.PI) && difference2 <= (1 * Math.PI) && valueRotationAngle < previousRotationAngle)
                {
                    return i;
                }
                if (difference1 > (1 * Math.PI) && difference2 > (1 * Math.PI) && valueRotationAngle < previousRotationAngle)
                {
                    return i;
                }
                if (difference1 > (1 * Math.PI) && difference2 <= (1 * Math.PI) && valueRotationAngle > previousRotationAngle)
                {
                    return i;
                }
            }
            return i;
        }

        internal virtual DBTable Get1Table()
        {
            // The starting block is placed in the visited list first, so the search does not come
            // back to it.
            CymetoControlCollection currentPath = new CymetoControlCollection();
            currentPath.Add(this);
            return Get1Table(currentPath);
        }

        internal virtual DBTable Get1Table(CymetoControlCollection currentPath)
        {
            DBTable firstTable = null;
            // Depth-first search through previous links and then next links, sharing one visited
            // list so each block is entered once. Later non-null results overwrite earlier ones,
            // so the table found last is the one returned.
            if (_previousBlocks != null)
            {
                if (_previousBlocks.Count > 0)
                {
                    for (int i = 0; i < _previousBlocks.Count; i++)
                    {
                        if (!currentPath.Contains(_previousBlocks[i]))
                        { // this is done to avoid retracing the same path after encountering a loop.
                            currentPath.Add(_previousBlocks[i]);
                            DBTable returnTable = ((KnowledgeControl)_previousBlocks[i]).Get1Table(currentPath);
                            if (returnTable != null)
                            {
                                firstTable = returnTable;
                            }
                        }
                    }
                }
            }
            if (_nextBlocks != null)
            {
                if (_nextBlocks.Count > 0)
                {
                    for (int i = 0; i < _nextBlocks.Count; i++)
                    {
                        if (!currentPath.Contains(_nextBlocks[i]))
                        { // this is done to avoid retracing the same path after encountering a loop.
                            currentPath.Add(_nextBlocks[i]);
                            DBTable returnTable = ((KnowledgeControl)_nextBlocks[i]).Get1Table(currentPath);
                            if (returnTable != null)
                            {
                                firstTable = returnTable;
                            }
                        }
                    }
                }
            }
            return firstTable;
        }

        internal virtual DBTableCollection GetTables()
        {
            // Unions the tables reported by the blocks upstream, skipping duplicates; the base
            // adds none of its own, and only previous links are followed.
            DBTableCollection genericTableCollection = new DBTableCollection();
            if (_previousBlocks != null)
            {
                if (_previousBlocks.Count > 0)
                {
                    for (int i = 0; i < _previousBlocks.Count; i++)
                    {
                        DBTableCollection previousTableCollection = ((KnowledgeControl)_previousBlocks[i]).GetTables();
                        for (int j = 0; j < previousTableCollection.Count; j++)
                        {
                            if (!genericTableCollection.Contains(previousTableCollection[j]))
                            {
                                genericTableCollection.Add(previousTableCollection[j]);
                            }
                        }
                    }
                }
            }
            return genericTableCollection;
        }

        internal virtual DBTableCollection GetRelatedTables()
        {
            DBTable currentTable = Get1Table();
            DBTableCollection allRelatedTables;
            DBTableCollection relatedTables = new DBTableCollection();
            // With no table found in the connected group, every library table is a candidate;
            // otherwise only the found table's related tables are. Either way the result keeps
            // only tables present in the panel's library, without duplicates.
            if (currentTable == null)
            {
                allRelatedTables = ((KnowledgeControlPanel)Parent).Library.Tables;
            }
            else
            {
                allRelatedTables = currentTable.GetRelatedTables();
            }
            for (int j = 0; j < allRelatedTables.Count; j++)
            {
                if (!relatedTables.Contains(allRelatedTables[j]))
                {
                    if (((KnowledgeControlPanel)Parent).Library.Tables.Contains(allRelatedTables[j]))
                    {
                        relatedTables.Add(allRelatedTables[j]);
                    }
                }
            }
            return relatedTables;
        }

		internal virtual bool CanBeNextBlock(KnowledgeControl previousBlock) // loop preventing function and some of connecting restricting rules.
        {
            // The block passed in wants this block as its next; linking a block to itself is
            // rejected first.
            if (this == previousBlock) // this should be first to prevent errors later
            {
                return false;
            }
			// Walks the first-next chain from here; reaching the block that wants to connect means
			// the new link would close a loop. Only slot 0 is followed at each step.
			KnowledgeControl bt = this;
			while(bt._nextBlocks != null && bt._nextBlocks.Count > 0)
			{
				bt = (KnowledgeControl)bt._nextBlocks[0];
				if(bt == previousBlock)
				{
					return false;
				}
			}
            // Exact type matches are required, so subclasses of these types fall through to false.
            // A join accepts when it is unconnected, when the incoming side has no table, or when
            // that table is related to the join's own.
            if (this.GetType() == typeof(JoinControl))
            {
                DBTable previousTable = previousBlock.Get1Table();
                if (this._previousBlocks.Count == 0 && this._nextBlocks.Count == 0)
                {
                    return true;
                }
                if (previousTable == null)
                {
                    return true;
                }
                if (this.GetRelatedTables().Contains(previousTable))
                {
                    return true;
                }
                return false;
            }
            else if (this.GetType() == typeof(AggregateSummaryControl) || this.GetType() == typeof(AggregateDetailControl) || this.GetType() == typeof(ParallelSetControl))
            {
                DBTable previousTable = previousBlock.Get1Table();
                // These types accept only one input, so any existing previous block rejects the
                // link; the table rule is the same as for joins.
                if (this._previousBlocks.Count > 0)
                {
                    return false;
                }
                if (previousTable == null)
                {
                    return true;
                }
                if (this.GetRelatedTables().Contains(previousTable))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        internal double RadToDegrees(double angle)
        {
            // π/4 gives 45.
            return (angle * 180 / Math.PI);
        }

        protected virtual KnowledgeControl CopyKnowledgeBlock(KnowledgeControl knowledgeBlock)
        {
			// Copies geometry, text layout and appearance fields one by one; the GraphicsPath
			// fields and the print bounds are not copied, and they are rebuilt on the copy's next
			// paint.
			knowledgeBlock._bodyStart = this._bodyStart;
			knowledgeBlock._bodyCenter = this._bodyCenter;
			knowledgeBlock._bodyEnd = this._bodyEnd;
			knowledgeBlock._halfWidth = this._halfWidth;
			knowledgeBlock._numberOfLanes = this._numberOfLanes;
			knowledgeBlock._inheritBackColor = this._inheritBackColor;
			knowledgeBlock._curveTension = this._curveTension;
			knowledgeBlock._textStartPoint = this._textStartPoint;
			knowledgeBlock._textWidth = this._textWidth;
			knowledgeBlock._textHeight = this._textHeight;
			knowledgeBlock._textBorderWidth = this._textBorderWidth;
			knowledgeBlock._textRotatePoint = this._textRotatePoint;
			knowledgeBlock._textAlignment = this._textAlignment;
			knowledgeBlock._textLineAlignment = this._textLineAlignment;
			knowledgeBlock._textAnchor = this._textAnchor;
			knowledgeBlock._textBackColor = this._textBackColor;
			knowledgeBlock._textBorderColor = this._textBorderColor;
			knowledgeBlock._textBackPadding = this._textBackPadding;
			knowledgeBlock._textBackPaddingEqual = this._textBackPaddingEqual;
			knowledgeBlock._textRotation = this._textRotation;
			knowledgeBlock._isSelected = this._isSelected;
            knowledgeBlock._isPathValid = this._isPathValid;
			knowledgeBlock.BorderWidth = this.BorderWidth;
			knowledgeBlock.BackColor = this.BackColor;
			knowledgeBlock.BorderColor = this.BorderColor;
			knowledgeBlock.Text = this.Text;
			knowledgeBlock.Font = this.Font;
			knowledgeBlock.ForeColor = this.ForeColor;
			knowledgeBlock._controlBounds = this._controlBounds;
			// The copy gets the same neighbour references in its own lists, but the neighbours'
			// lists are not updated, so they do not link back to the copy.
			if (_previousBlocks != null)
			{
				for (int i = 0; i < _previousBlocks.Count; i++)
				{
					knowledgeBlock._previousBlocks.Add(_previousBlocks[i]);
				}
			}
			if (_nextBlocks != null)
			{
				for (int i = 0; i < _nextBlocks.Count; i++)
				{
					knowledgeBlock._nextBlocks.Add(_nextBlocks[i]);
				}
			}
			return knowledgeBlock;
		}

		internal virtual void InitializeNonSerializedObjects()
        {
            // NonSerialized fields come back null after binary deserialization, so these paths
            // must be recreated before the block is painted or hit-tested; setting IsPathValid
            // false forces SetPath to refill them.
            _dragBodyStart = new GraphicsPath();
            _dragBodyCenter = new GraphicsPath();
            _dragBodyEnd = new GraphicsPath();
            _lanesPath = new GraphicsPathCollection();
            _bodyPath = new GraphicsPath();
            _resizePath1 = new GraphicsPath();
            _resizePath2 = new GraphicsPath();
            _textRotatePointPath = new GraphicsPath();
            _textPath = new GraphicsPath();
            _textRegion = new GraphicsPath();
            _textResizeNorth = new GraphicsPath();
            _textResizeSouth = new GraphicsPath();
            _textResizeEast = new GraphicsPath();
            _textResizeWest = new GraphicsPath();
            _textResizeNorthEast = new GraphicsPath();
            _textResizeNorthWest = new GraphicsPath();
            _textResizeSouthEast = new GraphicsPath();
            _textResizeSouthWest = new GraphicsPath();
            _tableJoinStatusPath = new GraphicsPath();
            IsPathValid = false;
        }

        internal void DisconnectBlock()
        {
            if (PreviousBlocks != null)
            {
                // Each previous block's NextBlock = null removes it from this list through the
                // setter, so the loop ends at zero. That setter detaches the previous block from
                // all of its next blocks, not only from this one.
                while (PreviousBlocks.Count > 0)
                {
                    ((KnowledgeControl)PreviousBlocks[0]).NextBlock = null;
                }
            }
            if (NextBlock != null)
            {
                NextBlock = null;
            }
        }

        internal bool MoveForward()
        {
            if (Parent != null)
            {
                // Swaps this control with its neighbour toward the end of CymetoControls. It
                // refuses at the end of the list or when the neighbour is selected, so a selected
                // group keeps its relative order.
                int i = Parent.CymetoControls.IndexOf(this);
                if (i < Parent.CymetoControls.Count - 1)
                {
                    if (Parent.SelectedCymetoControls.Contains(Parent.CymetoControls[i + 1]) == false)
                    {
                        Parent.CymetoControls.Switch(i, i + 1);
                        Parent.Invalidate();
                        Parent.ChangesSaved = false;
                        return true;
                    }
                }
            }
            return false;
        }

        internal bool MoveBack()
        {
            if (Parent != null)
            {
                // Same as MoveForward toward the start of the list; it returns false at index 0 or
                // next to a selected neighbour.
                int i = Parent.CymetoControls.IndexOf(this);
                if (i > 0)
                {
                    if (Parent.SelectedCymetoControls.Contains(Parent.CymetoControls[i - 1]) == false)
                    {
                        Parent.CymetoControls.Switch(i, i - 1);
                        Parent.Invalidate();
                        Parent.ChangesSaved = false;
                        return true;
                    }
                }
            }
            return false;
        }

        internal void BringToFront()
        {
            if (Parent != null)
            {
                // Repeats single steps until MoveForward refuses, so the control stops early below
                // the first selected neighbour it meets.
                while (MoveForward())
                { Parent.ChangesSaved = false; };
            }
        }

        internal void SendToBack()
        {
            if (Parent != null)
            {
                // Repeats single steps until MoveBack refuses, stopping at the start of the list
                // or next to a selected neighbour.
                while (MoveBack())
                { Parent.ChangesSaved = false; };
            }
        }
    }
}
