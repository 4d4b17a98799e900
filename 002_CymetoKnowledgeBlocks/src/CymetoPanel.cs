/*
 * Implements a zoomable, pannable drawing surface that holds a collection of block controls,
 * paints them through a scale-and-translate matrix, and lets the user select blocks by clicking or
 * by dragging a rubber-band rectangle. Mouse handlers turn screen points into world coordinates
 * with InvertTransform, optionally snap them to a grid, and pass them to the selection methods.
 * Those methods keep three things in step: each block's IsSelected flag, the selected collection
 * and the selection's bounding box. They raise the Before/After selection events around each
 * change. OnPaint draws every block and then recomputes the content bounds that ChangeScaleFactor
 * uses for fit-to-screen, so fitting relies on at least one paint having run. Changing scale or
 * translation raises ViewRegionChanged and keeps the previous value for listeners.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cymeto.KnowledgeBlocks
{
	/// <concept>
	/// <depends concept="graphics"/>
	/// </concept>
	public class CymetoPanel : Control
	{
		/// <summary>
		/// Owns the tooltip created in InitializeComponent and is disposed with the panel in
		/// Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public System.Windows.Forms.ToolTip toolTip;

		/// <summary>
		/// Zoom applied by TransformMatrix; world coordinates are multiplied by this after
		/// translation, and InvertTransform divides by it.
		/// </summary>
		private float _scaleFactor = 1.0f;
		private float _scaleFactorOld = 1.0f;
		/// <summary>
		/// Grid step, in world units, that MouseSnap rounds the cursor position to.
		/// </summary>
		private int _snapX = 10;
		private int _snapY = 10;
		private bool _snap = true;
		private bool _showGrid = true;
		private int _gridSpacingX = 20;
		private int _gridSpacingY = 20;

		/// <summary>
		/// Counts OnPaint calls; nothing else in this class reads it.
		/// </summary>
		private int paintPanel;
		/// <summary>
		/// Set to false whenever blocks are added or removed or the selection is cleared.
		/// </summary>
		private bool _changesSaved = true;

		private KnowledgeBlocksDocument _doc;

		private CymetoControlCollection _cymetoControls;
		private CymetoControlCollection _selectedCymetoControls;

		/// <summary>
		/// Pan offset in world units, added to a point before scaling.
		/// </summary>
		private float _translateX;
		private float _translateY;
		/// <summary>
		/// Value held before the most recent change, kept so ViewRegionChanged listeners can
		/// compare old and new views.
		/// </summary>
		private float _translateXOld;
		private float _translateYOld;

		private PrintPanel _printPanel;
		private ViewSelector _viewSelector;
		private JumpBar _jumpBar;
		
		/// <summary>
		/// Cursor position in world coordinates, updated by MouseSnap.
		/// </summary>
		private PointF _mouseLocation;
		private PointF _mouseLocationOld;
		private PointF _mouseSnapLocation;
		/// <summary>
		/// Snapped positions as of the previous mouse move, copied by MouseOldLocation before
		/// MouseSnap overwrites the current ones.
		/// </summary>
		private PointF _mouseSnapLocationOld;
		/// <summary>
		/// When true, OnPaint skips all drawing.
		/// </summary>
		private bool _repaintWait;

		// Selection
		private PointF _selectionStart;
		/// <summary>
		/// Rubber-band corners in world coordinates; the start is set on mouse down and the end
		/// follows the cursor while _isSelecting is true.
		/// </summary>
		private PointF _selectionEnd;
		private bool _isSelecting;
		private SelectionType _selectionType;
		/// <summary>
		/// Modifier state tracked from key events; when either is set, clicks and rubber-band drags
		/// add to or toggle the selection instead of replacing it.
		/// </summary>
		private bool _ctrlDown;
		private bool _shiftDown;

		/// <summary>
		/// Content bounds stretched to include the origin and at least the control's size,
		/// recomputed on every paint.
		/// </summary>
		private RectangleF _cymetoControlsBounds;
		/// <summary>
		/// Tight union of all blocks' PrintBounds from the last paint, used by ChangeScaleFactor
		/// for fitting.
		/// </summary>
		private RectangleF _cymetoControlsRealBounds;
		
		/// <summary>
		/// Union of the selected blocks' Bounds, refreshed by SetSelectedBlocksBounds.
		/// </summary>
		private RectangleF _selectedCymetoControlsBounds;
		
		#region Event

		#region SelectedCymetoControlsChanged

		/// <summary>
		/// Both events pass the selected collection as sender and null as the event args.
		/// </summary>
		public event System.EventHandler BeforeSelectedCymetoControlsChanged;
		public event System.EventHandler AfterSelectedCymetoControlsChanged;

		#endregion // SelectedCymetoControlsChanged

		#region CymetoControlsRealBoundsChanged

		public event System.EventHandler CymetoControlsRealBoundsChanged;

		#endregion // CymetoControlsRealBoundsChanged

		#region ViewRegionChanged

		/// <summary>
		/// Raised by the TranslateX, TranslateY and ScaleFactor setters only when the value
		/// actually changes.
		/// </summary>
		public event System.EventHandler ViewRegionChanged;

		#endregion // ViewRegionChanged

		#endregion // Event

		#region InitializeComponent

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 30000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			// 
			// CymetoPanel
			// 
			this.Margin = new System.Windows.Forms.Padding(0);
			this.ResumeLayout(false);

		}
		#endregion
		
		#endregion // InitializeComponent

		#region Properties

		#region PublicProperties

		public KnowledgeBlocksDocument Doc
		{
			get
			{
				return this._doc;
			}
			set
			{
				this._doc = value;
			}
		}
		public CymetoControlCollection CymetoControls
		{
			get
			{
				return this._cymetoControls;
			}
			set
			{
				// Handlers are removed from the old collection first, so items added to or removed
				// from it later no longer re-parent controls or clear ChangesSaved here.
				if (this._cymetoControls != null)
				{
					this._cymetoControls.ItemAdded -= new System.EventHandler(this.CymetoControlsItemAdded);
					this._cymetoControls.ItemRemoved -= new System.EventHandler(this.CymetoControlsItemRemoved);
				}
				this._cymetoControls = value;
				if (value != null)
				{
					this._cymetoControls.ItemAdded += new System.EventHandler(this.CymetoControlsItemAdded);
					this._cymetoControls.ItemRemoved += new System.EventHandler(this.CymetoControlsItemRemoved);
				}
			}
		}
		public CymetoControlCollection SelectedCymetoControls
		{
			get
			{
				return this._selectedCymetoControls;
			}
			set
			{
				this._selectedCymetoControls = value;
			}
		}

		public int SnapX
		{
			get
			{
				return this._snapX;
			}
			set
			{
				this._snapX = value;
			}
		}
		public int SnapY
		{
			get
			{
				return this._snapY;
			}
			set
			{
				this._snapY = value;
			}
		}
		public bool Snap
		{
			get
			{
				return this._snap;
			}
			set
			{
				this._snap = value;
			}
		}
		public bool ShowGrid
		{
			get
			{
				return this._showGrid;
			}
			set
			{
				this._showGrid = value;
			}
		}
		public int GridSpacingX
		{
			get
			{
				return this._gridSpacingX;
			}
			set
			{
				this._gridSpacingX = value;
			}
		}
		public int GridSpacingY
		{
			get
			{
				return this._gridSpacingY;
			}
			set
			{
				this._gridSpacingY = value;
			}
		}

		internal System.Drawing.PointF MouseLocation
		{
			get
			{
				return this._mouseLocation;
			}
		}
		internal System.Drawing.PointF MouseLocationOld
		{
			get
			{
				return this._mouseLocationOld;
			}
		}
		internal System.Drawing.PointF MouseSnapLocation
		{
			get
			{
				return this._mouseSnapLocation;
			}
		}
		internal System.Drawing.PointF MouseSnapLocationOld
		{
			get
			{
				return this._mouseSnapLocationOld;
			}
		}

		/// <summary>
		/// Setting this always invalidates the panel, so clearing it triggers a full repaint.
		/// </summary>
		public bool RepaintWait
		{
			get
			{
				return this._repaintWait;
			}
			set
			{
				this._repaintWait = value;
				this.Invalidate();
			}
		}

		public SelectionType SelectionType
		{
			get
			{
				return this._selectionType;
			}
			set
			{
				this._selectionType = value;
			}
		}

		internal RectangleF CymetoControlsBounds
		{
			get
			{
				return this._cymetoControlsBounds;
			}
		}
		internal RectangleF CymetoControlsRealBounds
		{
			get
			{
				return this._cymetoControlsRealBounds;
			}
		}
		internal RectangleF SelectedCymetoControlsBounds
		{
			get
			{
				return this._selectedCymetoControlsBounds;
			}
		}

		#endregion PublicProperties

		#region PrivateProperties

		public float TranslateX
		{
			get
			{
				return this._translateX;
			}
			set
			{
				// The comparison stops listeners from being notified, and the old value from being
				// overwritten, when the same value is assigned again.
				if (this._translateX != value)
				{
					this._translateXOld = this._translateX;
					this._translateX = value;
					if (this.ViewRegionChanged != null)
						this.ViewRegionChanged(this, null);
				}
			}
		}
		public float TranslateY
		{
			get
			{
				return this._translateY;
			}
			set
			{
				if (this._translateY != value)
				{
					this._translateYOld = this._translateY;
					this._translateY = value;
					if (this.ViewRegionChanged != null)
						this.ViewRegionChanged(this, null);
				}
			}
		}
		public float ScaleFactor
		{
			get
			{
				return this._scaleFactor;
			}
			set
			{
				if (this._scaleFactor != value)
				{
					this._scaleFactorOld = this._scaleFactor;
					this._scaleFactor = value;
					if (this.ViewRegionChanged != null)
						this.ViewRegionChanged(this, null);
				}
			}
		}
		public float TranslateXOld
		{
			get
			{
				return this._translateXOld;
			}
		}
		public float TranslateYOld
		{
			get
			{
				return this._translateYOld;
			}
		}
		public float ScaleFactorOld
		{
			get
			{
				return this._scaleFactorOld;
			}
		}
		/// <summary>
		/// Scale is applied and Translate is then prepended, so a world point p maps to (p +
		/// translate) * scale; with scale 2 and translate 10, world 5 lands at screen 30. Each call
		/// builds a new Matrix that the caller must dispose, as OnPaint does.
		/// </summary>
		public Matrix TransformMatrix
		{
			get
			{
				Matrix matrix = new Matrix();
				matrix.Scale(this.ScaleFactor, this.ScaleFactor);
				matrix.Translate(this._translateX, this._translateY);
				return matrix;
			}
		}

		#region ScrollMode

		public bool IsSettingViewRegion
		{
			get
			{
				return this._viewSelector.IsSettingViewRegion;
			}
		}
		public bool ScrollingOrSettingView
		{
			get
			{
				// True while the view selector is setting a view region or the jump bar is
				// visible; the mouse-down and mouse-up handlers skip selection in that case.
				return ((this.IsSettingViewRegion) || (this._jumpBar.JumpBarVisible));
			}
		}
		public bool ScrollingOrSettingViewOrSelecting
		{
			get
			{
				return ((this.IsSettingViewRegion) || (this._jumpBar.JumpBarVisible) || (this.IsSelecting));
			}
		}
		#endregion // ScrollMode

		public bool IsSelecting
		{
			get
			{
				return this._isSelecting;
			}
		}
		/// <summary>
		/// Always false here; it is virtual so a derived panel can report its own manipulation
		/// state.
		/// </summary>
		public virtual bool IsManipulatingCymetoControl
		{
			get {
				return false;
			}
		}
		#endregion PrivateProperties

		public PrintPanel PrintPanel
		{
			get
			{
				return this._printPanel;
			}
			set
			{
				this._printPanel = value;
			}
		}
		public bool ChangesSaved
		{
			get
			{
				return this._changesSaved;
			}
			set
			{
				this._changesSaved = value;
			}
		}
		#endregion Properties

		public CymetoPanel()
		{
			this.InitializeComponent();
			//
			// Many painting problems is solved by setting the following style on.
			// For example:
			//		- When resizing the window beteen two CymetoPanel instances, the 
			//          scene set in the CymetoPanel incorrectly when the width or height
			//          is increaed. This problem is solved by the following.
			//
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			this._cymetoControls = new CymetoControlCollection();
			this._selectedCymetoControls = new CymetoControlCollection();

			// The view selector, jump bar and print panel are created after the collections,
			// because they are handed this panel.
			this._viewSelector = new ViewSelector(this);
			
			this._jumpBar = new JumpBar();
			this._jumpBar.Parent = this;

			this._printPanel = new PrintPanel(this);
		}

		/// <summary>
		/// With fitToScreen, zooms so the real content bounds fit inside the control minus one jump
		/// bar width on each side, using the smaller of the two axis ratios. It then aligns the
		/// content on the limiting axis and centres it on the other. Example: control 1000x600, bar
		/// width 10, content 490x200 gives factors 980/490 = 2 and 580/200 = 2.9. Scale becomes 2,
		/// TranslateX = -X, and TranslateY = (600/2 - 200)/2 - Y = 50 - Y.
		/// </summary>
		public void ChangeScaleFactor(bool fitToScreen, float scale)
		{
			// A zero content width falls through to the plain scale branch, which avoids dividing
			// by zero on the width axis.
			if ((fitToScreen) && (this.CymetoControlsRealBounds.Width > 0))
			{
				float widthFactor = (float)(this.Width - this._jumpBar.BarWidth * 2) / (float)(this.CymetoControlsRealBounds.Width);
				float heightFactor = (float)(this.Height - this._jumpBar.BarWidth * 2) / (float)(this.CymetoControlsRealBounds.Height);
				if (widthFactor <= heightFactor)
				{
					// If the fitted scale equals the current one, the translation is left as it
					// is.
					if (this.ScaleFactor != widthFactor)
					{
						this.ScaleFactor = widthFactor;
						this.TranslateX = -this.CymetoControlsRealBounds.X;
						this.TranslateY = ((float)(this.Height) / this.ScaleFactor - (float)(this.CymetoControlsRealBounds.Height)) / 2.0f - this.CymetoControlsRealBounds.Y;
					}
				}
				else
				{
					if (this.ScaleFactor != heightFactor)
					{
						this.ScaleFactor = heightFactor;
						this.TranslateY = -this.CymetoControlsRealBounds.Y;
						this.TranslateX = ((float)(this.Width) / this.ScaleFactor - (float)(this.CymetoControlsRealBounds.Width)) / 2.0f - this.CymetoControlsRealBounds.X;
					}
				}
			}
			else
				if (this.ScaleFactor != scale)
			{
				this.ScaleFactor = scale;
			}
		}

		#region CymetoControlsCollection

		/// <summary>
		/// The collection's ItemAdded passes the added control as sender, and the cast throws if it
		/// is not a CymetoControl.
		/// </summary>
		private void CymetoControlsItemAdded(object sender, EventArgs e)
		{
			CymetoControl cymetoControl;
			cymetoControl = (CymetoControl) sender;
			cymetoControl.Parent = this;

			// Not saved, and document is modified
			this.ChangesSaved = false;
		}
		
		private void CymetoControlsItemRemoved(object sender, EventArgs e)
		{
			CymetoControl cymetoControl;
			cymetoControl = (CymetoControl) sender;
			cymetoControl.Parent = null;

			// Not saved, and document is modified
			this.ChangesSaved = false;
		}

		#endregion CymetoControlsCollection

		#region Selection

		public void ClearSelectedBlocks()
		{
			// An empty selection raises no events and leaves ChangesSaved untouched.
			if (this._selectedCymetoControls.Count > 0)
			{
				if (this.BeforeSelectedCymetoControlsChanged != null)
					this.BeforeSelectedCymetoControlsChanged(this._selectedCymetoControls, null);

				// Flags are cleared before the collection is emptied, so no block stays marked
				// after it leaves the selection.
				for (int i = 0; i < this._selectedCymetoControls.Count; i++)
					this._selectedCymetoControls[i].IsSelected = false;
				this._selectedCymetoControls.Clear();
				// SetSelectedBlocksBounds does nothing on an empty selection, so the previous
				// selection bounds remain stored.
				this.SetSelectedBlocksBounds();

				if (this.AfterSelectedCymetoControlsChanged != null)
					this.AfterSelectedCymetoControlsChanged(this._selectedCymetoControls, null);

				this.ChangesSaved = false;
			}
		}

		/// <summary>
		/// Replaces the selection with those entries of blocks that are also in the panel's
		/// collection; others are ignored. Each selected entry is taken from the panel's own
		/// collection at the matched index.
		/// </summary>
		public void SetSelectedBlocks(CymetoControlCollection blocks)
		{
			if (this.BeforeSelectedCymetoControlsChanged != null)
				this.BeforeSelectedCymetoControlsChanged(this._selectedCymetoControls, null);

			for (int i = 0; i < this._selectedCymetoControls.Count; i++)
				this._selectedCymetoControls[i].IsSelected = false;
			this._selectedCymetoControls.Clear();

			for (int i = 0; i < blocks.Count; i++)
			{
				int index;
				index = this._cymetoControls.IndexOf(blocks[i]);
				if (index > -1)
				{
					this._cymetoControls[index].IsSelected = true;
					this._selectedCymetoControls.Add(this._cymetoControls[index]);
				}
			}

			this.SetSelectedBlocksBounds();

			if (this.AfterSelectedCymetoControlsChanged != null)
				this.AfterSelectedCymetoControlsChanged(this._selectedCymetoControls, null);
		}

		/// <summary>
		/// Builds a normalised rectangle from the rubber-band corners so that dragging in any
		/// direction works. For example, start (50,40) and end (10,70) give origin (10,40) and size
		/// 40x30.
		/// </summary>
		private void SelectBlocks()
		{
			if (this.BeforeSelectedCymetoControlsChanged != null)
				this.BeforeSelectedCymetoControlsChanged(this._selectedCymetoControls, null);

			PointF p = new PointF();
			if (this._selectionStart.X <= this._selectionEnd.X)
				p.X = _selectionStart.X;
			else
				p.X = _selectionEnd.X;
			if (this._selectionStart.Y <= this._selectionEnd.Y)
				p.Y = _selectionStart.Y;
			else
				p.Y = _selectionEnd.Y;
			float width = Math.Abs(_selectionEnd.X - _selectionStart.X);
			float height = Math.Abs(_selectionEnd.Y - _selectionStart.Y);
			SizeF size = new SizeF();
			size.Width = width;
			size.Height = height;
			RectangleF selectionRectangle = new RectangleF(p, size);
			// Without modifiers the hit blocks replace the selection; with Ctrl or Shift they are
			// added to it.
			if ((!this._ctrlDown) && (!this._shiftDown))
			{
				for (int i = 0; i < this._selectedCymetoControls.Count; i++)
					this._selectedCymetoControls[i].IsSelected = false;
				this._selectedCymetoControls.Clear();
			}

			for (int i = 0; i < this._cymetoControls.Count; i++)
			{
				// Already selected blocks are skipped so the same block is never added twice; what
				// counts as a hit depends on _selectionType.
				if ((this._cymetoControls[i].BlockVisible(this._selectionType, selectionRectangle)) && (!this._cymetoControls[i].IsSelected))
				{
					this._cymetoControls[i].IsSelected = true;
					this._selectedCymetoControls.Add(this._cymetoControls[i]);
				}
			}

			this.SetSelectedBlocksBounds();

			if (this.AfterSelectedCymetoControlsChanged != null)
				this.AfterSelectedCymetoControlsChanged(this._selectedCymetoControls, null);
		}

		private void SelectSingleBlock(CymetoControl block)
		{
			if (this.BeforeSelectedCymetoControlsChanged != null)
				this.BeforeSelectedCymetoControlsChanged(this._selectedCymetoControls, null);

			// A plain click makes the block the only selection; the second branch runs only when a
			// modifier is held and toggles the block in or out.
			if ((!this._ctrlDown) && (!this._shiftDown))
			{
				for (int i = 0; i < this._selectedCymetoControls.Count; i++)
					this._selectedCymetoControls[i].IsSelected = false;
				this._selectedCymetoControls.Clear();

				block.IsSelected = true;
				this._selectedCymetoControls.Add(block);
			}
			if ((this._ctrlDown) || (this._shiftDown))
			{
				if (block.IsSelected)
				{
					this._selectedCymetoControls.Remove(block);
					block.IsSelected = false;
				}
				else
				{
					this._selectedCymetoControls.Add(block);
					block.IsSelected = true;
				}
			}

			this.SetSelectedBlocksBounds();

			if (this.AfterSelectedCymetoControlsChanged != null)
				this.AfterSelectedCymetoControlsChanged(this._selectedCymetoControls, null);
		}

		/// <summary>
		/// Grows a rectangle from the first selected block's Bounds by taking the minimum left/top
		/// and maximum right/bottom of all the others. Width and height are set last because moving
		/// X or Y alone would shift Right and Bottom.
		/// </summary>
		internal void SetSelectedBlocksBounds()
		{
			if (this.SelectedCymetoControls.Count > 0)
			{
				RectangleF bounds = this._selectedCymetoControls[0].Bounds;
				float right = bounds.Right;
				float bottom = bounds.Bottom;
				for (int i = 1; i < this.SelectedCymetoControls.Count; i++)
				{
					RectangleF bounds2 = this._selectedCymetoControls[i].Bounds;
					bounds.X = Math.Min(bounds.X, bounds2.X);
					bounds.Y = Math.Min(bounds.Y, bounds2.Y);
					right = Math.Max(right, bounds2.Right);
					bottom = Math.Max(bottom, bounds2.Bottom);
				}
				bounds.Width = right - bounds.X;
				bounds.Height = bottom - bounds.Y;
				this._selectedCymetoControlsBounds = bounds;
			}
		}

		#endregion Selection

		#region Mouse

		/// <summary>
		/// Reverses TransformMatrix by dividing by the scale and then subtracting the translation;
		/// with scale 2 and translate 10, screen 30 maps back to world 5. A scale of zero would
		/// divide by zero.
		/// </summary>
		public PointF InvertTransform(PointF point)
		{
			point.X = point.X / this.ScaleFactor;
			point.Y = point.Y / this.ScaleFactor;
			point.X = point.X - this.TranslateX;
			point.Y = point.Y - this.TranslateY;
			return point;
		}

		/// <summary>
		/// Blocks are searched from the end of the collection, which OnPaint draws last and
		/// therefore on top. When searchSelectedBlocks is set, selected blocks are tried first so a
		/// selected block wins over one drawn above it.
		/// </summary>
		internal CymetoControl IsBlockClicked(PointF mousePosition, bool searchSelectedBlocks)
		{
			if (this.SelectedCymetoControls.Count > 0)
				if (searchSelectedBlocks)
					for (int i = this.SelectedCymetoControls.Count - 1; i >= 0; i--)
						if (this._selectedCymetoControls[i].BlockVisible(mousePosition))
							return this._selectedCymetoControls[i];

			// Selected block is not clicked search all.
			for (int i = (this._cymetoControls.Count - 1); i >= 0; i--)
			{
				if (this._cymetoControls[i].BlockVisible(mousePosition))
				{
					return this._cymetoControls[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Converts the current cursor to world coordinates and rounds each axis to the nearest
		/// snap multiple. With a snap of 10, x = 37 gives floor(3.7 + 0.5) * 10 = 40, and x = -37
		/// gives floor(-3.2) * 10 = -40. A snap of zero would divide by zero.
		/// </summary>
		protected void MouseSnap()
		{
			this._mouseLocation = this.InvertTransform(this.PointToClient(Control.MousePosition));
			int newX = (int)Math.Floor((float)_mouseLocation.X / (float)this._snapX + 0.5f) * this._snapX;
			int newY = (int)Math.Floor((float)_mouseLocation.Y / (float)this._snapY + 0.5f) * this._snapY;
			this._mouseSnapLocation.X = newX;
			this._mouseSnapLocation.Y = newY;
		}

		internal void MouseOldLocation()
		{
			this._mouseLocationOld = this._mouseLocation;
			this._mouseSnapLocationOld = this._mouseSnapLocation;
		}

		#endregion Mouse

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The previous positions are saved before MouseSnap overwrites them, so
			// MouseLocationOld and MouseSnapLocationOld always describe the prior move.
			this.MouseOldLocation();
			this.MouseSnap();

			PointF mouseLocation;
			if (this._snap)
				mouseLocation = this._mouseSnapLocation;
			else
				mouseLocation = this._mouseLocation;

			// While dragging a rubber band, the end corner follows the snapped or raw position
			// depending on Snap. The start corner was set from the raw position.
			if (this._isSelecting)
			{
				this._selectionEnd = mouseLocation;
				this.Invalidate();
			}
			else
			{
				// Uses the ToolTipText of the first block in the collection that has non-empty
				// text, or an empty string if none has any. SetToolTip is called only when the
				// text changes.
				string tip = "";
				for (int i = 0; i < this._cymetoControls.Count; i++)
				{
					if (this._cymetoControls[i].ToolTipText != "")
					{
						tip = this._cymetoControls[i].ToolTipText;
						break;
					}
				}

				if (this.toolTip.GetToolTip(this) != tip)
				{
					this.toolTip.SetToolTip(this, tip);
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.MouseSnap();

			// Selection is suppressed while setting a view region or while the jump bar is
			// showing.
			if (!this.ScrollingOrSettingView)
			{
				// Needed for drag and drop.
				this.Focus();

				// Both the left and right buttons select, so a right click first selects the block
				// under it.
				if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
				{
					PointF p = this.MouseLocation;

					CymetoControl block = this.IsBlockClicked(p, true);
					// A click inside a multi-block selection's bounding box keeps that selection,
					// unless a modifier is held over a block, which toggles that block.
					if ((this.SelectedCymetoControlsBounds.Contains(p)) && (this.SelectedCymetoControls.Count > 1))
					{
						if ((block != null) && ((this._ctrlDown) || (this._shiftDown)))
							this.SelectSingleBlock(block);
					}
						
					else
					{
						// A click on empty space starts a rubber band whose start and end are both
						// at the raw world point.
						if (block == null)
						{
							this._selectionStart = p;
							this._selectionEnd = p;
							this._isSelecting = true;
						}

						if (block != null)
							this.SelectSingleBlock(block);
					}

					this.Invalidate();
				}
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Refresh repaints immediately rather than waiting, so the rubber band disappears as
			// soon as the button is released.
			if (!this.ScrollingOrSettingView)
			{
				this.MouseSnap();

				if (this._isSelecting)
					this.SelectBlocks();
				this._isSelecting = false;
				this.Refresh();
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			// A middle click toggles the view region mode of the view selector.
			if ((e.Button == MouseButtons.Middle))
				this._viewSelector.IsSettingViewRegion = !this._viewSelector.IsSettingViewRegion;

			base.OnMouseClick(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Key down only ever sets the flags; they are cleared by OnKeyUp, which copies the
			// modifier state reported with the released key.
			if (e.Control)
				this._ctrlDown = true;
			if (e.Shift)
				this._shiftDown = true;
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			this._ctrlDown = e.Control;
			this._shiftDown = e.Shift;
			base.OnKeyUp(e);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// Updates the mouse positions before base handlers run, so drop handling can read
			// MouseLocation and MouseSnapLocation.
			this.MouseSnap();
			base.OnDragDrop(drgevent);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			this.paintPanel++;
			base.OnPaint(pe);

			// The grid is drawn first, before the panel transform is set, so its spacing is in
			// control pixels and does not follow zoom or pan.
			if (!_repaintWait)
			{
				this.DrawGrid(pe.Graphics);

				pe.Graphics.ResetTransform();
				using (Matrix transform = this.TransformMatrix)
					pe.Graphics.Transform = transform;
				pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				RectangleF bounds;
				float left, right, top, bottom;
				// Blocks are painted in collection order while the union of their PrintBounds is
				// accumulated in the same pass.
				if (this._cymetoControls.Count > 0)
				{
					this._cymetoControls[0].Paint(pe.Graphics);

					bounds = this._cymetoControls[0].PrintBounds;
					left = bounds.X;
					right = bounds.Right;
					top = bounds.Y;
					bottom = bounds.Bottom;
					for (int i = 1; i < this._cymetoControls.Count; i++)
					{
						this._cymetoControls[i].Paint(pe.Graphics);

						bounds = this._cymetoControls[i].PrintBounds;
						if (bounds.X < left)
							left = bounds.X;
						if (bounds.Y < top)
							top = bounds.Y;
						if (bounds.Right > right)
							right = bounds.Right;
						if (bounds.Bottom > bottom)
							bottom = bounds.Bottom;
					}
				}

				// Empty document.
				else
				{
					// With no blocks, the real bounds collapse to a zero-size rectangle at the
					// control's centre, so a later fit-to-screen falls back to the plain scale.
					left = this.Width / 2;
					right = left;
					top = this.Height / 2;
					bottom = top;
				}

				float width = right - left;
				float height = bottom - top;
				// The bounds are stored, and CymetoControlsRealBoundsChanged is raised, only when
				// at least one edge or size differs from the stored value.
				if ((this._cymetoControlsRealBounds.X != left) || (this._cymetoControlsRealBounds.Y != top) || (this._cymetoControlsRealBounds.Width != width) || (this._cymetoControlsRealBounds.Height != height))
				{
					this._cymetoControlsRealBounds.X = left;
					this._cymetoControlsRealBounds.Y = top;
					this._cymetoControlsRealBounds.Width = width;
					this._cymetoControlsRealBounds.Height = height;
					if (this.CymetoControlsRealBoundsChanged != null)
						this.CymetoControlsRealBoundsChanged(this, null);
				}

				// These bounds always include the origin, and their size is at least the
				// control's, but the width and height measure only the content span.
				this._cymetoControlsBounds.X = Math.Min(left, 0);
				this._cymetoControlsBounds.Y = Math.Min(top, 0);
				this._cymetoControlsBounds.Width = Math.Max(right - left, this.Width);
				this._cymetoControlsBounds.Height = Math.Max(bottom - top, this.Height);

				// While a view region is being set, only the view selector's overlay is drawn; the
				// rubber band, selection box and jump bars are skipped.
				if (this._viewSelector.IsSettingViewRegion)
				{
					this._viewSelector.DrawSelectViewRegion(pe.Graphics);
				}
				else
				{
					if (this._isSelecting)
						this.DrawSelectionBorder(pe.Graphics);
					// A multi-block selection gets a translucent box over its bounds, while a
					// single selected block draws its own selection paths instead.
					if ((!this._isSelecting) && (this.SelectedCymetoControls.Count > 1))
					{
						using (Pen boundsPen = new Pen(Color.LightSkyBlue))
							pe.Graphics.DrawRectangle(boundsPen, this.SelectedCymetoControlsBounds.X, this.SelectedCymetoControlsBounds.Y, this.SelectedCymetoControlsBounds.Width, this.SelectedCymetoControlsBounds.Height);
						using (SolidBrush boundsBrush = new SolidBrush(Color.FromArgb(100, Color.LightSkyBlue)))
							pe.Graphics.FillRectangle(boundsBrush, this.SelectedCymetoControlsBounds);
					}

					if (this.SelectedCymetoControls.Count == 1)
					{
						this.SelectedCymetoControls[0].PaintSelectionPaths(pe.Graphics, 1);
					}

					this._jumpBar.DrawBars(pe.Graphics);
				}
			}
		}

		/// <summary>
		/// Draws dashed light-gray lines every GridSpacingX and GridSpacingY pixels, starting at
		/// zero and running out to the control's right and bottom bounds.
		/// </summary>
		private void DrawGrid(Graphics g)
		{
			if (this._showGrid)
			{
				Pen p = new Pen(Color.LightGray);
				p.DashStyle = DashStyle.Custom;
				p.DashPattern = new Single[] {2, 3};

				int gridWidth = this._gridSpacingX;
				int gridHeight = this._gridSpacingY;
	
				float originX = 0;
				float originY = 0;
				for (int X = (int)originX; X < this.Bounds.Right; X = X + gridWidth)
				{
					g.DrawLine(p, X, 0, X, this.Bounds.Bottom);
				}
				for (int X = (int)originY; X < this.Bounds.Bottom; X = X + gridHeight)
				{
					g.DrawLine(p, 0, X, this.Bounds.Right, X);
				}

				p.Dispose();
			}
		}

		/// <summary>
		/// Fills and outlines the normalised rubber-band rectangle in world coordinates under the
		/// current transform.
		/// </summary>
		private void DrawSelectionBorder(Graphics graphics)
		{
			PointF p = new PointF();
			if (this._selectionStart.X <= this._selectionEnd.X)
				p.X = _selectionStart.X;
			else
				p.X = _selectionEnd.X;
			if (this._selectionStart.Y <= this._selectionEnd.Y)
				p.Y = _selectionStart.Y;
			else
				p.Y = _selectionEnd.Y;
			float width = Math.Abs(_selectionEnd.X - _selectionStart.X);
			float height = Math.Abs(_selectionEnd.Y - _selectionStart.Y);
			SolidBrush selectionBrush = new SolidBrush(Color.FromArgb(100, Color.LightSkyBlue));
			graphics.FillRectangle(selectionBrush, p.X, p.Y, width, height);
			selectionBrush.Dispose();
			Pen selectionPen = new Pen(Color.LightSkyBlue);
			selectionPen.DashStyle = DashStyle.Dot;
			// Dividing by the scale keeps the dotted outline about one screen pixel wide at any
			// zoom; at scale 4 the pen is 0.25 world units.
			selectionPen.Width = 1F / this.ScaleFactor;
			graphics.DrawRectangle(selectionPen, p.X, p.Y, width, height);
			selectionPen.Dispose();
		}
	}
}
