/*
 * Edits how the knowledge blocks selected in a CymetoPanel look. It draws a preview with the block
 * body on the left and its text box on the right, each carrying size handles, tri-state boxes,
 * color buttons and clickable marker circles. GetValues loads the selection into the preview,
 * using the first block as the reference and marking each property on which a later block differs
 * as mixed. Mixed properties show as gradient fills, the smallest sizer value, indeterminate boxes
 * or several markers at once. Edits flow back through the sizer, tri-state, font-picker and
 * color-menu handlers and the anchor and alignment clicks, each writing its value to every
 * selected block. Layout depends on the control's width; when the width is below both halves
 * together, only one half is active and hovering the other half swaps them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Cymeto.KnowledgeBlocks.Properties;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// The Sizer and TriStater helpers are not added to Controls; this control's OnPaint draws them
	/// and the constructor wires their change events. Only the FontPicker is a real child control.
	/// </summary>
	public class KnowledgeBlockAppearancePicker : Control
	{
		/// <summary>
		/// Source of the selection; Blocks reads through it and its before/after selection events
		/// drive re-syncing.
		/// </summary>
		private CymetoPanel				_blocksPanel;
		/// <summary>
		/// Each Sizer gets a BlockSizeProperty tag in SetSizers, and SizerValueChanged uses that
		/// tag to decide which block property a drag writes.
		/// </summary>
		private Sizer							_blockBorderWidthSizer;
		private Sizer							_blockWidthSizer;
		private Sizer							_blockJoinLineSizer;
		/// <summary>
		/// Shown only when the selection holds at least one join, aggregate-summary,
		/// aggregate-detail or parallel-set block, as GetValues decides.
		/// </summary>
		private TriStater						_blockInheritBackColor;
		private Sizer							_textBorderWidthSizer;
		private Sizer							_textHeightSizer;
		private Sizer							_textWidthSizer;
		private Sizer							_textPaddingTopSizer;
		private Sizer							_textPaddingBottomSizer;
		private Sizer							_textPaddingLeftSizer;
		private Sizer							_textPaddingRightSizer;
		/// <summary>
		/// Its state is copied straight into each block's TextPaddingEqual. While it is Checked, a
		/// padding change also triggers a reread of all four padding sizers.
		/// </summary>
		private TriStater						_textPaddingEqual;
		/// <summary>
		/// Button icons with their magenta background made transparent. Several ColorSetting
		/// entries share one bitmap, and the shared icon's size places buttons and the color menu.
		/// </summary>
		private Bitmap							_fillColor;
		private Bitmap							_foreColor;
		private Bitmap							_lineColor;
		/// <summary>
		/// The only child control. It sits over the sample text, stays hidden until that text is
		/// clicked, and any other click hides it again.
		/// </summary>
		private FontPicker						_fontPicker;
		/// <summary>
		/// Bounds of the sample "abc" text, recomputed on every DrawText. MouseClick and SetCursor
		/// test against it, so before the first paint it is an empty rectangle and cannot be hit.
		/// </summary>
		private RectangleF						_stringFontRect;
		/// <summary>
		/// Per-type counts of the selection, refilled by GetValues. Types are compared with ==, so
		/// only exact runtime types are counted and subclasses fall through every branch.
		/// </summary>
		private int								_filterBlocks;
		private int								_joinBlocks;
		private int								_aggregateSummaryBlocks;
		private int								_aggregateDetailBlocks;
		private int								_parallelSetBlocks;
		private IContainer						components;

		/// <summary>
		/// The setter subscribes to the panel's selection events and at once syncs the enabled
		/// state with the current selection. Assigning null only stores null and leaves the enabled
		/// state as it was.
		/// </summary>
		public CymetoPanel BlocksPanel
		{
			get
			{
				return _blocksPanel;
			}
			set
			{
				_blocksPanel = value;
				if (_blocksPanel != null)
				{
					_blocksPanel.AfterSelectedCymetoControlsChanged += new EventHandler(AfterSelectedCymetoControlsChanged);
					_blocksPanel.BeforeSelectedCymetoControlsChanged += new EventHandler(BeforeSelectedCymetoControlsChanged);
					if (Blocks == null || Blocks.Count == 0)
					{
						SetEnabled(false);
					}
					else
					{
						SetEnabled(true);
					}
				}
			}
		}
		/// <summary>
		/// Reads through _blocksPanel without a check, so BlocksPanel must be assigned before
		/// anything reads Blocks. The null tests elsewhere check the returned collection, not the
		/// panel.
		/// </summary>
		public CymetoControlCollection Blocks
		{
			get
			{
				return _blocksPanel.SelectedCymetoControls;
			}
		}
		/// <summary>
		/// Fixed preview geometry in pixels; none of it is read from the blocks. With padding 20
		/// the block spans x 20 to 170 and y 20 to 220.
		/// </summary>
		private float							_blockWidth = 150;
		private float							_blockHeight = 200;
		private float							_textWidth = 200;
		private float							_textHeight = 200;
        /// <summary>
        /// One border width serves the block outline, the text outline, the join-line dashes and
        /// the sizers drawn over them.
        /// </summary>
        private float							_borderWidth = 5;
		private float							_padding = 20;
		/// <summary>
		/// Drops the text box 20 below the block, so its top edge is at y 40.
		/// </summary>
		private float							_offsetTextY = 20;
		/// <summary>
		/// Three clickable circles on the block's vertical centre line. SetTextAnchorRegions builds
		/// them and MouseClick hit-tests them.
		/// </summary>
		private GraphicsPath					_textAnchorStart = new GraphicsPath();
		private GraphicsPath					_textAnchorCenter = new GraphicsPath();
		private GraphicsPath					_textAnchorEnd = new GraphicsPath();
        private float							_anchorDiameter = 15;
		/// <summary>
		/// Six clickable circles inside the text box's padding rectangle. The Allign paths set
		/// horizontal alignment and the para paths set line (vertical) alignment.
		/// </summary>
		private GraphicsPath					_textAllignLeft = new GraphicsPath();
		private GraphicsPath					_textAllignCenter = new GraphicsPath();
		private GraphicsPath					_textAllignRight = new GraphicsPath();
		private GraphicsPath					_paraAllignTop = new GraphicsPath();
		private GraphicsPath					_paraAllignCenter = new GraphicsPath();
		private GraphicsPath					_paraAllignBottom = new GraphicsPath();
		private float							_allignDiameter = 10;
		/// <summary>
		/// Tiled behind the block and text fills so that partly transparent colors show what lies
		/// beneath them.
		/// </summary>
		private Bitmap							_backImage = Resources.BackGroundTransparent;
        /// <summary>
        /// Which half accepts input. Both are true when the width fits both halves; otherwise
        /// exactly one is set by SetBlockTextSwitchRegions or by hovering.
        /// </summary>
        private bool							_blockActive = true;
		private bool							_textActive = false;
		/// <summary>
		/// Dashed join line down the centre of the block. It is drawn, and cut out of the back
		/// fill, only while the selection has a join block.
		/// </summary>
		private GraphicsPath					_joinLinePath = new GraphicsPath();
        private RectangleF						_rBlock, _rInnerBlock;
		/// <summary>
		/// Hover zone that switches the block half active. It is non-empty only in narrow mode
		/// while the text half is active, and it is also the area shaded as inactive.
		/// </summary>
		private Region							_blockRegion = new Region();
        private RectangleF						_rText, _rInnerText;
		private Region							_textRegion = new Region();
		/// <summary>
		/// Widths that each half needs: 20 + 200 + 10 = 230 for text and 20 + 150 = 170 for the
		/// block. SetBlockTextSwitchRegions compares their sum, 400, with Width.
		/// </summary>
		private int								_textRegionWidth;
		private int								_blockRegionWidth;
		/// <summary>
		/// One menu is shared by all six color buttons. ExpandCollapseColorPickerMenu moves it
		/// under whichever button was clicked and loads that button's color.
		/// </summary>
		private ColorPickerMenu					_colorPickerMenu = new ColorPickerMenu();
		/// <summary>
		/// True from opening the menu until a mouse move sees it hidden or a click closes it.
		/// ExpandCollapseColorPickerMenu uses it to tell a closing click from an opening one.
		/// </summary>
		private bool							_colorPickerMenuExpanded = false;
		/// <summary>
		/// The property that SetColor writes when the menu reports a change. While it is none, menu
		/// events only repaint.
		/// </summary>
		private BlockPropertiesEnum				_settingColorProperty = BlockPropertiesEnum.none;

		/// <summary>
		/// One editable color: RGB plus a transparency percentage from 0 (opaque) to 100 (clear),
		/// mixed-selection flags, and its button's icon and hit rectangle. As a struct it is copied
		/// when passed to a method, so the picker keeps each one in a field and updates it in
		/// place.
		/// </summary>
		public struct ColorSetting
		{
			private Color							_color;

			public Color Color
			{
				get
				{
					// Turns the stored percentage back into an alpha byte: transparency 40 gives
					// 255 - 102 = 153.
					return Color.FromArgb(255 - Convert.ToByte(_transparency * 2.55), _color);
				}
				set
				{
					// Drops the incoming alpha first; the loop below then swaps in a named color
					// with the same RGB, if one exists, so the stored value carries that name.
					_color = Color.FromArgb(value.R, value.G, value.B);
					foreach (string color in Enum.GetNames(typeof(KnownColor)))
					{
						Color currentColor = Color.FromName(color);
						// Skips system colors and colors with zero alpha, so only opaque named
						// colors can replace the value. The first match in enum order wins.
						if (!currentColor.IsSystemColor && currentColor.A != 0)
						{
							if (currentColor.R == _color.R && currentColor.G == _color.G && currentColor.B == _color.B)
							{
								_color = currentColor;
								break;
							}
						}
					}
					// Turns alpha into a percentage with rounding. Alpha 128 gives 128 / 2.55 =
					// 50.2, so transparency 50, and the getter then returns 255 -
					// Convert.ToByte(127.5) = 255 - 128 = 127. Values do not survive the round
					// trip exactly, which is why GetValues compares alphas through RoundTripAlpha.
					_transparency = 100 - Convert.ToInt32(value.A / 2.55);
				}
			}
			/// <summary>
			/// Reads or replaces only the RGB part, with the same named-color matching. The stored
			/// transparency is untouched, which lets SetColor change color and transparency
			/// independently.
			/// </summary>
			public Color ColorWithoutTransparency
			{
				get
				{
					return _color;
				}
				set
				{
					_color = Color.FromArgb(value.R, value.G, value.B);
					foreach (string color in Enum.GetNames(typeof(KnownColor)))
					{
						Color currentColor = Color.FromName(color);
						if (!currentColor.IsSystemColor && currentColor.A != 0)
						{
							if (currentColor.R == _color.R && currentColor.G == _color.G && currentColor.B == _color.B)
							{
								_color = currentColor;
								break;
							}
						}
					}
				}
			}
			private int							_transparency;
			/// <summary>
			/// The getter returns an alpha byte from 0 to 255, while the setter takes a percentage
			/// from 0 to 100. Setting 40 and then reading gives 153, the value SetColor passes to
			/// Color.FromArgb.
			/// </summary>
			public int Transparency
			{
				get
				{
					return 255 - Convert.ToByte(_transparency * 2.55);
				}
				set
				{
					_transparency = value;
				}
			}
			/// <summary>
			/// When set, the paint code draws this color as a rainbow gradient instead of a solid
			/// fill.
			/// </summary>
			private bool							_multipleColorsSelected;
			public bool MultipleColorsSelected
			{
				get
				{
					return _multipleColorsSelected;
				}
				set
				{
					_multipleColorsSelected = value;
				}
			}
			/// <summary>
			/// When set, the paint code draws this color with fading alpha. Combined with the
			/// colors flag it gives a fading rainbow.
			/// </summary>
			private bool							_multipleTransparencySelected;
			public bool MultipleTrasparencySelected
			{
				get
				{
					return _multipleTransparencySelected;
				}
				set
				{
					_multipleTransparencySelected = value;
				}
			}
			/// <summary>
			/// Hit rectangle in control coordinates, set by SetRectangles from the icon's size.
			/// MouseClick, SetCursor and the menu positioning read it.
			/// </summary>
			private RectangleF						_buttonRectangle;
			public RectangleF ButtonRectangle
			{
				get
				{
					return _buttonRectangle;
				}
				set
				{
					_buttonRectangle = value;
				}
			}
			private Image							_image;
			public Image Image
			{
				get
				{
					return _image;
				}
				set
				{
					_image = value;
				}
			}
		}
		private ColorSetting					_blockBackColor = new ColorSetting();
		private ColorSetting					_blockBorderColor = new ColorSetting();
		private ColorSetting					_blockJoinLineColor = new ColorSetting();
		private ColorSetting					_textBackColor = new ColorSetting();
		private ColorSetting					_textBorderColor = new ColorSetting();
		private ColorSetting					_textForeColor = new ColorSetting();
		/// <summary>
		/// Three position flags plus marker image and marker points. The flags are not exclusive:
		/// GetValues sets one per distinct value in the selection, so a mixed selection shows
		/// several markers, while SetTextAnchor and SetTextAlignment leave exactly one set.
		/// </summary>
		public struct TextAlignment
		{
			private bool						_near;
			public bool Near
			{
				get
				{
					return _near;
				}
				set
				{
					_near = value;
				}
			}
			private bool						_center;
			public bool Center
			{
				get
				{
					return _center;
				}
				set
				{
					_center = value;
				}
			}
			private bool						_far;
			public bool Far
			{
				get
				{
					return _far;
				}
				set
				{
					_far = value;
				}
			}
			private Image						_image;
			public Image Image
			{
				get
				{
					return _image;
				}
				set
				{
					_image = value;
				}
			}
			private PointF						_nearLocation;
			public PointF NearLocation
			{
				get
				{
					return _nearLocation;
				}
				set
				{
					_nearLocation = value;
				}
			}
			private PointF						_centerLocation;
			public PointF CenterLocation
			{
				get
				{
					return _centerLocation;
				}
				set
				{
					_centerLocation = value;
				}
			}
			private PointF						_farLocation;
			public PointF FarLocation
			{
				get
				{
					return _farLocation;
				}
				set
				{
					_farLocation = value;
				}
			}
		}
		/// <summary>
		/// Anchor position along the block (start, centre, end), horizontal text alignment, and
		/// line alignment, in that order.
		/// </summary>
		private TextAlignment					_textAnchor = new TextAlignment();
		private TextAlignment					_textAlignment = new TextAlignment();
		private TextAlignment					_paraAlignment = new TextAlignment();
		/// <summary>
		/// The setter only stores the flag. Hover regions, shading and the enabled state of the
		/// sizers change only when SetBlockTextSwitchRegions runs next.
		/// </summary>
		public bool BlockActive
		{
			get
			{
				return _blockActive;
			}
			set
			{
				_blockActive = value;
			}
		}
		public bool TextActive
		{
			get
			{
				return _textActive;
			}
			set
			{
				_textActive = value;
			}
		}
		/// <summary>
		/// Which color the open menu is editing; see SetColor.
		/// </summary>
		public BlockPropertiesEnum SettingColorProperty
		{
			get
			{
				return _settingColorProperty;
			}
			set
			{
				_settingColorProperty = value;
			}
		}
		/// <summary>
		/// InitializeComponent runs first because the layout methods read Width. Icons are assigned
		/// before SetRectangles because button rectangles take the icon sizes, and the font picker
		/// exists before SetRectangles positions it. SetEnabled(false) comes last, so the control
		/// starts grayed until a panel with a selection arrives.
		/// </summary>
		public KnowledgeBlockAppearancePicker()
		{
			InitializeComponent();
			_colorPickerMenu.ParentControl = this;
			_fontPicker = new FontPicker();
			_fontPicker.SelectedFontChanged += new EventHandler(FontPickerSelectedFontChanged);
			Controls.Add(_fontPicker);
			_colorPickerMenu.SelectedColorChanged += new EventHandler(ColorPickerMenuSelectedColorChanged);
			_colorPickerMenu.SelectedTransparencyChanged += new EventHandler(ColorPickerMenuSelectedTransparencyChanged);
			_fillColor = Resources.FillColor;
			// Magenta is the key color of the resource icons; MakeTransparent clears those pixels
			// so the icons sit cleanly on the preview.
			_fillColor.MakeTransparent(Color.FromArgb(255, 0, 255));
			_foreColor = Resources.Forecolor;
			_foreColor.MakeTransparent(Color.FromArgb(255, 0, 255));
			_lineColor = Resources.LineColor;
			_lineColor.MakeTransparent(Color.FromArgb(255, 0, 255));
			// Every edit repaints the whole preview, so double buffering keeps the redraw from
			// flickering.
			DoubleBuffered = true;
			_blockBorderWidthSizer = new Sizer(this);
			_blockBorderWidthSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_blockWidthSizer = new Sizer(this);
			_blockWidthSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_blockJoinLineSizer = new Sizer(this);
			_blockJoinLineSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_textBorderWidthSizer = new Sizer(this);
			_textBorderWidthSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_textHeightSizer = new Sizer(this);
			_textHeightSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_textWidthSizer = new Sizer(this);
			_textWidthSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_textPaddingTopSizer = new Sizer(this);
			_textPaddingTopSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_textPaddingBottomSizer = new Sizer(this);
			_textPaddingBottomSizer.ValueChanged += new EventHandler(SizerValueChanged);
			_textPaddingLeftSizer = new Sizer(this);
			_textPaddingLeftSizer.ValueChanged +=new EventHandler(SizerValueChanged);
			_textPaddingRightSizer = new Sizer(this);
			_textPaddingRightSizer.ValueChanged += new EventHandler(SizerValueChanged);
			// Each ColorSetting takes its icon from one of three shared bitmaps, so the three line
			// buttons draw the same bitmap object.
			_blockBackColor.Image = _fillColor;
			_blockBorderColor.Image = _lineColor;
			_blockJoinLineColor.Image = _lineColor;
			_textBackColor.Image = _fillColor;
			_textBorderColor.Image = _lineColor;
			_textForeColor.Image = _foreColor;
			_textAnchor.Image = Resources.Anchor;
			((Bitmap)_textAnchor.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
			_textAlignment.Image = Resources.Flag_green;
			((Bitmap)_textAlignment.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
			_paraAlignment.Image = Resources.Flag_green;
			((Bitmap)_paraAlignment.Image).MakeTransparent(Color.FromArgb(255, 0, 255));
			_textPaddingEqual = new TriStater(this);
			_textPaddingEqual.StateChanged += new EventHandler(TriStaterStateChanged);
			_blockInheritBackColor = new TriStater(this);
			_blockInheritBackColor.StateChanged += new EventHandler(TriStaterStateChanged);

			// Builds all geometry once for the initial size. Resize reruns the Width-dependent
			// parts.
			SetRectangles();
			SetSizers();
			SetTriStaters();
			SetTextAnchorRegions();
			SetTextAllignRegions();
			SetBlockTextSwitchRegions();
			SetEnabled(false);
		}
		/// <summary>
		/// Detaches the size handlers from the outgoing selection. SetEnabled(true) attaches them
		/// to the incoming one; without this pairing a block selected again would get a second
		/// handler and trigger GetValues twice per change.
		/// </summary>
		private void BeforeSelectedCymetoControlsChanged(object sender, EventArgs e)
		{
			if (Blocks != null)
			{
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl) Blocks[i];
					block.BlockWidthChanged -= new EventHandler(BlockSizeChanged);
					block.TextSizeChanged -= new EventHandler(BlockSizeChanged);
				}
			}
		}
		/// <summary>
		/// Runs after the panel has swapped its selection, so Blocks already holds the new set.
		/// </summary>
		private void AfterSelectedCymetoControlsChanged(object sender, EventArgs e)
		{
			if (Blocks == null || Blocks.Count == 0)
			{
				SetEnabled(false);
			}
			else
			{
				SetEnabled(true);
			}
		}
		/// <summary>
		/// Enabling attaches size handlers to each selected block and loads their values; callers
		/// pass true only when Blocks has items. Disabling does not detach anything;
		/// BeforeSelectedCymetoControlsChanged does that.
		/// </summary>
		private void SetEnabled(bool enabled)
		{
			if (enabled)
			{
				Enabled = true;
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl)Blocks[i];
					block.BlockWidthChanged += new EventHandler(BlockSizeChanged);
					block.TextSizeChanged += new EventHandler(BlockSizeChanged);
				}
				GetValues();
			}
			else
			{
				// Color.Transparent has alpha 0, which stores transparency 100, so each Color
				// getter returns alpha 0. The fills then draw nothing over the tiled background
				// and the whole control is shaded gray.
				_blockBackColor.Color = Color.Transparent;
				_blockBorderColor.Color = Color.Transparent;
				_blockJoinLineColor.Color = Color.Transparent;
				_textBackColor.Color = Color.Transparent;
				_textBorderColor.Color = Color.Transparent;
				_textForeColor.Color = Color.Transparent;
				Enabled = false;
			}
		}
		/// <summary>
		/// A width or text-size change made elsewhere on any selected block rereads the whole
		/// selection, so sizers and mixed flags stay current.
		/// </summary>
		private void BlockSizeChanged(object sender, EventArgs e)
		{
			GetValues();
		}
		/// <summary>
		/// The block is fixed at the left and the text box is right-aligned to Width, so this must
		/// rerun on resize. With Width 330 the text box spans x 110 to 310 and y 40 to 240,
		/// overlapping the block at x 110 to 170.
		/// </summary>
		private void SetRectangles()
		{
			//Maak de randen van de rechthoeken
			_rBlock = new RectangleF(_padding, _padding, _blockWidth, _blockHeight);
			// The inner block is inset on the left, right and top, but its height shrinks by one
			// border only. Inner y 25 + 195 = 220 equals the outer bottom, so the outline has no
			// bottom edge.
			_rInnerBlock = new RectangleF(_padding + _borderWidth, _padding + _borderWidth, _blockWidth - _borderWidth - _borderWidth, _blockHeight - _borderWidth);
			_rText = new RectangleF(Width - _padding - _textWidth, _padding + _offsetTextY, _textWidth, _textHeight);
			_rInnerText = new RectangleF(Width - _padding - _textWidth + _borderWidth, _padding + _offsetTextY + _borderWidth, _textWidth - _borderWidth - _borderWidth, _textHeight - _borderWidth - _borderWidth);
			// Truncated to int because they feed the integer rectangles of
			// SetBlockTextSwitchRegions.
			_blockRegionWidth = (int) (_padding + _blockWidth);
			_textRegionWidth = (int) (_padding + _textWidth + 10);
			//Maak de lijnen om kennisblokken met elkaar te verbinden
			_joinLinePath.Reset();
			_joinLinePath.AddRectangle(new RectangleF(_padding + _blockWidth / 2.0f - _borderWidth / 2.0f, _padding + _borderWidth, _borderWidth, _blockHeight / 5.0f));
			_joinLinePath.StartFigure();
			_joinLinePath.AddRectangle(new RectangleF(_padding + _blockWidth / 2.0f - _borderWidth / 2.0f, _padding + _borderWidth + _blockHeight / 5.0f * 2, _borderWidth, _blockHeight / 5.0f));
			_joinLinePath.StartFigure();
			_joinLinePath.AddRectangle(new RectangleF(_padding + _blockWidth / 2.0f - _borderWidth / 2.0f, _padding + _borderWidth + _blockHeight / 5.0f * 4, _borderWidth, _blockHeight / 5.0f));
			//Maak de buttons om de kleuren voor het kennisblok mee te kunnen veranderen
			_blockBackColor.ButtonRectangle = new RectangleF(_padding + (_blockWidth - 40), _padding + (_blockHeight - 70), _blockBackColor.Image.Width, _blockBackColor.Image.Height);
			_blockBorderColor.ButtonRectangle = new RectangleF(_padding + _borderWidth / 2 - _lineColor.Width / 2, _padding + _blockHeight / 2, _blockBorderColor.Image.Width, _blockBorderColor.Image.Height);
			_blockJoinLineColor.ButtonRectangle = new RectangleF(_padding + _blockWidth / 2 - _lineColor.Width / 2, _padding + 120, _blockJoinLineColor.Image.Width, _blockJoinLineColor.Image.Height);
			//Maak de buttons om de kleuren voor de tekst mee te kunnen veranderen
			_textBackColor.ButtonRectangle = new RectangleF(Width - _padding - 60, _padding + _offsetTextY + 175, _textBackColor.Image.Width, _textBackColor.Image.Height);
			_textBorderColor.ButtonRectangle = new RectangleF(Width - _padding - _borderWidth / 2 - _lineColor.Width / 2, _padding + _offsetTextY + 150, _textBorderColor.Image.Width, _textBorderColor.Image.Height);
			_textForeColor.ButtonRectangle = new RectangleF(Width - _padding - 60, _padding + _offsetTextY + _textHeight - 60, _textForeColor.Image.Width, _textForeColor.Image.Height);
			//Maak de font picker
			_fontPicker.Location = new Point((int)(Width - _padding - _textWidth + _borderWidth + 30), (int)(_padding + _offsetTextY + _textHeight/2 - this._fontPicker.Height/2));
			// Hidden again on every layout pass; a click on the sample text reopens it.
			_fontPicker.Visible = false;
		}
		/// <summary>
		/// Places each sizer over the edge it measures, using the same geometry as SetRectangles;
		/// the text sizers follow Width. The width sizers span the inner widths: 150 - 10 = 140 for
		/// the block and 200 - 10 = 190 for the text.
		/// </summary>
		private void SetSizers()
		{
			_blockBorderWidthSizer.X = _padding;
			_blockBorderWidthSizer.Y = 50;
			_blockBorderWidthSizer.Size = _borderWidth;
			_blockBorderWidthSizer.Orientation = Orientation.Horizontal;
			_blockBorderWidthSizer.Arrows = SizerArrows.Outside;
			_blockBorderWidthSizer.BlockSizeProperty = BlockPropertiesEnum.BorderWidth;

			_blockWidthSizer.X = _padding + _borderWidth;
			_blockWidthSizer.Y = 185;
			_blockWidthSizer.Size = _blockWidth - _borderWidth - _borderWidth;
			_blockWidthSizer.Orientation = Orientation.Horizontal;
			_blockWidthSizer.Arrows = SizerArrows.Inside;
			_blockWidthSizer.BlockSizeProperty = BlockPropertiesEnum.BlockWidth;

			//Sizer voor breedte verbindingslijn
			_blockJoinLineSizer.X = _padding + _blockWidth / 2 - _borderWidth / 2;
			_blockJoinLineSizer.Y = 70;
			_blockJoinLineSizer.Size = _borderWidth;
			_blockJoinLineSizer.Orientation = Orientation.Horizontal;
			_blockJoinLineSizer.Arrows = SizerArrows.Outside;
			_blockJoinLineSizer.BlockSizeProperty = BlockPropertiesEnum.JoinLineWidth;

			_textBorderWidthSizer.X = Width - _padding - _borderWidth;
			_textBorderWidthSizer.Y = 150;
			_textBorderWidthSizer.Size = _borderWidth;
			_textBorderWidthSizer.Orientation = Orientation.Horizontal;
			_textBorderWidthSizer.Arrows = SizerArrows.Outside;
			_textBorderWidthSizer.BlockSizeProperty = BlockPropertiesEnum.TextBorderWidth;

			// Sits 10 left of the text box and runs down its inner height.
			_textHeightSizer.X = Width - _padding - _textWidth - 10;
			_textHeightSizer.Y = _padding + _offsetTextY + _borderWidth;
			_textHeightSizer.Size = _textHeight - _borderWidth - _borderWidth;
			_textHeightSizer.Orientation = Orientation.Vertical;
			_textHeightSizer.Arrows = SizerArrows.Inside;
			_textHeightSizer.BlockSizeProperty = BlockPropertiesEnum.TextHeight;

			_textWidthSizer.X = Width - _padding - _textWidth + _borderWidth;
			_textWidthSizer.Y = _padding + _offsetTextY - 10;
			_textWidthSizer.Size = _textWidth - _borderWidth - _borderWidth;
			_textWidthSizer.Orientation = Orientation.Horizontal;
			_textWidthSizer.Arrows = SizerArrows.Inside;
			_textWidthSizer.BlockSizeProperty = BlockPropertiesEnum.TextWidth;

			// The four padding sizers have a fixed 30-pixel length, and each lies against the side
			// it edits.
			_textPaddingTopSizer.X = Width - _padding - 50;
			_textPaddingTopSizer.Y = _padding + _offsetTextY + _borderWidth;
			_textPaddingTopSizer.Size = 30;
			_textPaddingTopSizer.Orientation = Orientation.Vertical;
			_textPaddingTopSizer.Arrows = SizerArrows.Inside;
			_textPaddingTopSizer.BlockSizeProperty = BlockPropertiesEnum.TextPaddingTop;

			_textPaddingBottomSizer.X = Width - _padding - _textWidth + 40;
			_textPaddingBottomSizer.Y = _padding + _offsetTextY + _textHeight - _borderWidth - 30;
			_textPaddingBottomSizer.Size = 30;
			_textPaddingBottomSizer.Orientation = Orientation.Vertical;
			_textPaddingBottomSizer.Arrows = SizerArrows.Inside;
			_textPaddingBottomSizer.BlockSizeProperty = BlockPropertiesEnum.TextPaddingBottom;

			_textPaddingLeftSizer.X = Width - _padding - _textWidth + _borderWidth;
			_textPaddingLeftSizer.Y = _padding + _offsetTextY + _textHeight - 50;
			_textPaddingLeftSizer.Size = 30;
			_textPaddingLeftSizer.Orientation = Orientation.Horizontal;
			_textPaddingLeftSizer.Arrows = SizerArrows.Inside;
			_textPaddingLeftSizer.BlockSizeProperty = BlockPropertiesEnum.TextPaddingLeft;

			_textPaddingRightSizer.X = Width - _padding - _borderWidth - 30;
			_textPaddingRightSizer.Y = _padding + _offsetTextY + 50;
			_textPaddingRightSizer.Size = 30;
			_textPaddingRightSizer.Orientation = Orientation.Horizontal;
			_textPaddingRightSizer.Arrows = SizerArrows.Inside;
			_textPaddingRightSizer.BlockSizeProperty = BlockPropertiesEnum.TextPaddingRight;
		}
		/// <summary>
		/// The equal-padding box sits 10 inside the text box's top-left corner. The inherit box
		/// sits 10 right of the block's centre line, beside the join dashes and anchors.
		/// </summary>
		private void SetTriStaters()
		{
			Point tristaterPoint = new Point((int)(Width - _padding - _textWidth + 10), (int)(_padding + _offsetTextY + 10));
			_textPaddingEqual.Location = tristaterPoint;
			_textPaddingEqual.Text = "Equal padding";
			_textPaddingEqual.BlockProperty = BlockPropertiesEnum.TextPaddingEqual;

			tristaterPoint = new Point((int)(_padding + _blockWidth / 2 + 10), (int)(_padding + 12));
			_blockInheritBackColor.Location = tristaterPoint;
			_blockInheritBackColor.Text = "Inherit\nBackcolor";
			_blockInheritBackColor.BlockProperty = BlockPropertiesEnum.InheritBackColor;
		}
		/// <summary>
		/// Circles of diameter 15 are centred on the block's centre line at x 95. Their tops are at
		/// y 12.5, 112.5 and 212.5, so they are centred at y 20, 120 and 220: top edge, middle and
		/// bottom of the block. Nothing here reads Width, so Resize does not call this method.
		/// </summary>
		private void SetTextAnchorRegions()
		{
			float startX = _padding + _blockWidth / 2 - _anchorDiameter / 2;
			float startY = _padding  - _anchorDiameter / 2;
			float imageOffsetX = _textAnchor.Image.Width / 2;
			float imageOffsetY = _textAnchor.Image.Height / 2;
			float anchorRadius = _anchorDiameter / 2;
			_textAnchorStart.Reset();
			_textAnchorStart.AddEllipse(startX, startY, _anchorDiameter, _anchorDiameter);
			// Centres the anchor image on its circle by subtracting half the image size from the
			// circle's centre.
			_textAnchor.NearLocation = new PointF(startX + anchorRadius - imageOffsetX, startY + anchorRadius - imageOffsetY);
			// Steps of 100 equal half the 200-pixel block height, so the three anchors line up
			// with the start, middle and end of the block.
			startY += 100;
			_textAnchorCenter.Reset();
			_textAnchorCenter.AddEllipse(startX, startY, _anchorDiameter, _anchorDiameter);
			_textAnchor.CenterLocation = new PointF(startX + anchorRadius - imageOffsetX, startY + anchorRadius - imageOffsetY);
			startY += 100;
			_textAnchorEnd.Reset();
			_textAnchorEnd.AddEllipse(startX, startY, _anchorDiameter, _anchorDiameter);
			_textAnchor.FarLocation = new PointF(startX + anchorRadius - imageOffsetX, startY + anchorRadius - imageOffsetY);
			
		}
		/// <summary>
		/// Works inside the padding rectangle that DrawText outlines. With Width 330 it starts at
		/// (145, 75) and is 130 by 130. Horizontal circles run along its top at x 155, 205 and 265;
		/// line circles run down its left edge at y 85, 135 and 195.
		/// </summary>
		private void SetTextAllignRegions()
		{
			float startX = Width - _padding - _textWidth + _borderWidth + 30;
			float startY = _padding + _offsetTextY + _borderWidth + 30;
			float regionWidth = _textWidth - 60 - _borderWidth - _borderWidth;
			float regionHeight = _textHeight - 60 - _borderWidth - _borderWidth;
			float anchorRadius = _allignDiameter / 2;
			float imageOffsetX = _textAlignment.Image.Width / 2;
			_textAllignLeft.Reset();
			// Offsets the left circle by one diameter so it does not overlap the top
			// line-alignment circle at the corner.
			_textAllignLeft.AddEllipse(startX + _allignDiameter, startY, _allignDiameter, _allignDiameter);
			// The marker's y is the circle centre minus the full image height, so the flag's
			// bottom edge stands on the circle's centre.
			_textAlignment.NearLocation = new PointF(startX + _allignDiameter + anchorRadius - imageOffsetX, startY + anchorRadius - _textAlignment.Image.Height);
			_textAllignCenter.Reset();
			_textAllignCenter.AddEllipse(startX + regionWidth / 2 - _allignDiameter / 2, startY, _allignDiameter, _allignDiameter);
			_textAlignment.CenterLocation = new PointF(startX + regionWidth / 2 - _allignDiameter / 2 + anchorRadius - imageOffsetX, startY + anchorRadius - _textAlignment.Image.Height);
			_textAllignRight.Reset();
			_textAllignRight.AddEllipse(startX + regionWidth - _allignDiameter, startY, _allignDiameter, _allignDiameter);
			_textAlignment.FarLocation = new PointF(startX + regionWidth - _allignDiameter + anchorRadius - imageOffsetX, startY + anchorRadius - _textAlignment.Image.Height);
			_paraAllignTop.Reset();
			// Line circles start one diameter down, the mirror of the horizontal offset.
			_paraAllignTop.AddEllipse(startX, startY + _allignDiameter, _allignDiameter, _allignDiameter);
			_paraAlignment.NearLocation = new PointF(startX + anchorRadius - imageOffsetX, startY + _allignDiameter + anchorRadius - _paraAlignment.Image.Height);
			_paraAllignCenter.Reset();
			_paraAllignCenter.AddEllipse(startX, startY + regionHeight / 2 - _allignDiameter / 2, _allignDiameter, _allignDiameter);
			_paraAlignment.CenterLocation = new PointF(startX + anchorRadius - imageOffsetX, startY + regionHeight / 2 - _allignDiameter / 2 + anchorRadius - _paraAlignment.Image.Height);
			_paraAllignBottom.Reset();
			_paraAllignBottom.AddEllipse(startX, startY + regionHeight - _allignDiameter, _allignDiameter, _allignDiameter);
			_paraAlignment.FarLocation = new PointF(startX + anchorRadius - imageOffsetX, startY + regionHeight - _allignDiameter + anchorRadius - _paraAlignment.Image.Height);
		}
		/// <summary>
		/// With Width 330, below the 400 both halves need: if the block half is active, the text
		/// region becomes (170, 0, 160, 250) and hovering it swaps halves; if not, the block region
		/// becomes (0, 0, 100, 250). At 400 or more both halves are active and both regions stay
		/// empty, so hovering swaps nothing.
		/// </summary>
		private void SetBlockTextSwitchRegions()
		{
			_blockRegion.MakeEmpty();
			_textRegion.MakeEmpty();
			if (Width < _blockRegionWidth + _textRegionWidth)
			{
				if (_blockActive)
				{
					_textRegion.Union(new Rectangle(_blockRegionWidth, 0, Width - _blockRegionWidth, Height));
					_textActive = false;
				}
				else
				{
					_blockRegion.Union(new Rectangle(0, 0, Width - _textRegionWidth, Height));
					_blockActive = false;
				}
			}
			else
			{
				_blockActive = true;
				_textActive = true;
			}
			// Disabled sizers and tri-states in the shaded half stop accepting drags.
			if (_blockActive)
			{
				_blockBorderWidthSizer.Enabled = true;
				_blockWidthSizer.Enabled = true;
				_blockJoinLineSizer.Enabled = true;
				_blockInheritBackColor.Enabled = true;
			}
			else
			{
				_blockBorderWidthSizer.Enabled = false;
				_blockWidthSizer.Enabled = false;
				_blockJoinLineSizer.Enabled = false;
				_blockInheritBackColor.Enabled = false;
			}
			if (_textActive)
			{
				_textBorderWidthSizer.Enabled = true;
				_textHeightSizer.Enabled = true;
				_textWidthSizer.Enabled = true;
				_textPaddingTopSizer.Enabled = true;
				_textPaddingBottomSizer.Enabled = true;
				_textPaddingLeftSizer.Enabled = true;
				_textPaddingRightSizer.Enabled = true;
				_textPaddingEqual.Enabled = true;
				_fontPicker.Enabled = true;
			}
			else
			{
				_textBorderWidthSizer.Enabled = false;
				_textHeightSizer.Enabled = false;
				_textWidthSizer.Enabled = false;
				_textPaddingTopSizer.Enabled = false;
				_textPaddingBottomSizer.Enabled = false;
				_textPaddingLeftSizer.Enabled = false;
				_textPaddingRightSizer.Enabled = false;
				_textPaddingEqual.Enabled = false;
				_fontPicker.Enabled = false;
				// Hides an open font picker too, so it cannot stay over a shaded text half.
				_fontPicker.Visible = false;
			}
		}
		/// <summary>
		/// The inactive half is drawn first so the active half paints over the overlap. The shading
		/// then covers only the inactive half's hover region, and a disabled control gets a full
		/// gray layer on top.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			if (_blockActive)
			{
				DrawText(pe);
				DrawBlock(pe);
			}
			else
			{
				DrawBlock(pe);
				DrawText(pe);
			}
			if (!_textActive)
			{
				// In wide mode both regions are empty, so these fills draw nothing even when a
				// half is flagged inactive.
				SolidBrush shadeBrush = new SolidBrush(Color.FromArgb(100, Color.LightGray));
				pe.Graphics.FillRegion(shadeBrush, _textRegion);
				shadeBrush.Dispose();
			}
			else if (!_blockActive)
			{
				SolidBrush shadeBrush = new SolidBrush(Color.FromArgb(100, Color.LightGray));
				pe.Graphics.FillRegion(shadeBrush, _blockRegion);
				shadeBrush.Dispose();
			}
			if (!Enabled)
			{
                SolidBrush shadeBrush = new SolidBrush(Color.FromArgb(125, Color.DarkGray));
				pe.Graphics.FillRectangle(shadeBrush, ClientRectangle);
				shadeBrush.Dispose();
			}
			base.OnPaint(pe);
		}
		/// <summary>
		/// Tiles the background over the outer block, then fills the inner area, the outline and
		/// the join dashes, then draws the sizers, anchors, markers and buttons on top.
		/// </summary>
		private void DrawBlock(PaintEventArgs pe)
		{
			float x = _rBlock.X;
			float y;
            // Whole tiles are drawn only while a full tile width still fits. The leftover column
            // below is cropped through a source rectangle, while rows are drawn at full tile
            // height.
            while (x <= _rBlock.Right - _backImage.Width)
			{
				y = _rBlock.Y;
				while (y < _rBlock.Bottom)
				{
					pe.Graphics.DrawImage(_backImage, x, y);
					y += _backImage.Height;
				}
				x += _backImage.Width;
			}
			float width;
			if (x < _rBlock.Right)
			{
				width = _rBlock.Right - x;
				y = _rBlock.Y;
				while (y < _rBlock.Bottom)
				{
					pe.Graphics.DrawImage(_backImage, new RectangleF(x, y, width, _backImage.Height), new RectangleF(0, 0, width, _backImage.Height), GraphicsUnit.Pixel);
					y += _backImage.Height;
				}
			}
			// With join blocks selected, the dashes are cut out of the back fill so that partly
			// transparent join colors are not blended over the back color.
			Region r = new Region(_rInnerBlock);
			if (_joinBlocks > 0)
			{
				r.Exclude(_joinLinePath);
			}
			// Either mixed flag switches to the gradient; the solid branch uses Color, which
			// already carries the shared alpha.
			if (_blockBackColor.MultipleColorsSelected || _blockBackColor.MultipleTrasparencySelected)
			{
				LinearGradientBrush innerBrush = GetMultipleColorSelectedBrush(_rInnerBlock, _blockBackColor, LinearGradientMode.ForwardDiagonal);
				pe.Graphics.FillRegion(innerBrush, r);
			    innerBrush.Dispose();
			}
			else
			{
				SolidBrush innerBrush = new SolidBrush(_blockBackColor.Color);
				pe.Graphics.FillRegion(innerBrush, r);
				innerBrush.Dispose();
			}
			r.Dispose();
			// Outer minus inner leaves the left, top and right strips, because the inner rectangle
			// reaches the outer bottom.
			r = new Region(_rBlock);
			r.Exclude(_rInnerBlock);
			if (_blockBorderColor.MultipleColorsSelected || _blockBorderColor.MultipleTrasparencySelected)
			{
				LinearGradientBrush borderBrush = GetMultipleColorSelectedBrush(r.GetBounds(pe.Graphics), _blockBorderColor, LinearGradientMode.BackwardDiagonal);
				pe.Graphics.FillRegion(borderBrush, r);
			    borderBrush.Dispose();
			}
			else
			{
				SolidBrush borderBrush = new SolidBrush(_blockBorderColor.Color);
				pe.Graphics.FillRegion(borderBrush, r);
				borderBrush.Dispose();
			}
			if (_joinBlocks > 0)
			{
				if (_blockJoinLineColor.MultipleColorsSelected || _blockJoinLineColor.MultipleTrasparencySelected)
				{
					// The join gradient runs top to bottom along the dashes' combined bounds.
					LinearGradientBrush joinBrush = GetMultipleColorSelectedBrush(_joinLinePath.GetBounds(), _blockJoinLineColor, LinearGradientMode.Vertical);
					pe.Graphics.FillPath(joinBrush, _joinLinePath);
				    joinBrush.Dispose();
				}
				else
				{
					SolidBrush joinBrush = new SolidBrush(_blockJoinLineColor.Color);
					pe.Graphics.FillPath(joinBrush, _joinLinePath);
					joinBrush.Dispose();
				}
			}
			r.Dispose();
			//Sizers tekenen
			_blockBorderWidthSizer.DrawSizer(pe.Graphics);
			_blockWidthSizer.DrawSizer(pe.Graphics);
			_blockJoinLineSizer.DrawSizer(pe.Graphics);
			_blockInheritBackColor.DrawTriStater(pe.Graphics);
			//Draw button to toggle anchor points
			Pen pen = new Pen(Color.Black);
			PathGradientBrush pathBrush = GetPathGradientBrush(Color.Orange, _textAnchorStart);
			pe.Graphics.FillPath(pathBrush, _textAnchorStart);
			pathBrush.Dispose();
			pathBrush = GetPathGradientBrush(Color.Orange, _textAnchorCenter);
			pe.Graphics.FillPath(pathBrush, _textAnchorCenter);
			pathBrush.Dispose();
			pathBrush = GetPathGradientBrush(Color.Orange, _textAnchorEnd);
			pe.Graphics.FillPath(pathBrush, _textAnchorEnd);
			pe.Graphics.DrawPath(pen, _textAnchorStart);
			pe.Graphics.DrawPath(pen, _textAnchorCenter);
			pe.Graphics.DrawPath(pen, _textAnchorEnd);
		    pathBrush.Dispose();
			//Draw state of text anchor points
			pen.Dispose();
			// Each set flag draws its own marker, so a selection with mixed anchors shows several.
			if (_textAnchor.Near)
			{
				pe.Graphics.DrawImage(_textAnchor.Image, _textAnchor.NearLocation);
			}
			if (_textAnchor.Center)
			{
				pe.Graphics.DrawImage(_textAnchor.Image, _textAnchor.CenterLocation);
			}
			if (_textAnchor.Far)
			{
				pe.Graphics.DrawImage(_textAnchor.Image, _textAnchor.FarLocation);
			}
			//Draw buttons for choosing back color, border color and line color
			pe.Graphics.DrawImage(_blockBackColor.Image, _blockBackColor.ButtonRectangle.Location);
			pe.Graphics.DrawImage(_blockBorderColor.Image, _blockBorderColor.ButtonRectangle.Location);
			// The join-line button is drawn, and clickable, only when the selection contains a
			// join block.
			if (_joinBlocks > 0)
			{
				pe.Graphics.DrawImage(_blockJoinLineColor.Image, _blockJoinLineColor.ButtonRectangle.Location);
			}
		}
		/// <summary>
		/// Tiles the background over the text box, fills the inner area, then the outline ring,
		/// then the sizers. After that it draws the dashed padding rectangle, the sample text, the
		/// color buttons, the alignment circles and their markers. The tile loop runs while x &lt;
		/// Right and y &lt; Bottom, so the last column and row can extend past the box.
		/// </summary>
		private void DrawText(PaintEventArgs pe)
		{
			float x = _rText.X;
			float y;
			while (x < _rText.Right)
			{
				y = _rText.Y;
				while (y < _rText.Bottom)
				{
					pe.Graphics.DrawImage(_backImage, x, y);
					y += _backImage.Height;
				}
				x += _backImage.Width;
			}
			if (_textBackColor.MultipleColorsSelected || _textBackColor.MultipleTrasparencySelected)
			{
				LinearGradientBrush innerBrush = GetMultipleColorSelectedBrush(_rInnerText, _textBackColor, LinearGradientMode.ForwardDiagonal);
				pe.Graphics.FillRectangle(innerBrush, _rInnerText);
				innerBrush.Dispose();
			}
			else
			{
				SolidBrush innerBrush = new SolidBrush(_textBackColor.Color);
				pe.Graphics.FillRectangle(innerBrush, _rInnerText);
				innerBrush.Dispose();
			}
			// The ring between outer and inner text rectangles has all four sides, unlike the
			// block outline.
			Region r = new Region(_rText);
			r.Exclude(_rInnerText);
			if (_textBorderColor.MultipleColorsSelected || _textBorderColor.MultipleTrasparencySelected)
			{
				LinearGradientBrush borderBrush = GetMultipleColorSelectedBrush(r.GetBounds(pe.Graphics), _textBorderColor, LinearGradientMode.BackwardDiagonal);
				pe.Graphics.FillRegion(borderBrush, r);
				borderBrush.Dispose();
			}
			else
			{
				SolidBrush borderBrush = new SolidBrush(_textBorderColor.Color);
				pe.Graphics.FillRegion(borderBrush, r);
				borderBrush.Dispose();
			}
			r.Dispose();
			//Sizers tekenen
			_textBorderWidthSizer.DrawSizer(pe.Graphics);
			_textHeightSizer.DrawSizer (pe.Graphics);
			_textWidthSizer.DrawSizer(pe.Graphics);
			_textPaddingTopSizer.DrawSizer(pe.Graphics);
			_textPaddingBottomSizer.DrawSizer(pe.Graphics);
			_textPaddingLeftSizer.DrawSizer(pe.Graphics);
			_textPaddingRightSizer.DrawSizer(pe.Graphics);
			_textPaddingEqual.DrawTriStater(pe.Graphics);
			//Draw the padding rectangle
			Pen pen = new Pen(Color.Black);
			pen.DashStyle = DashStyle.Custom;
			pen.DashPattern = new float[2] {3.0f, 3.0f};
			pe.Graphics.DrawRectangle(pen, Width - _padding - _textWidth + _borderWidth + 30, _padding + _offsetTextY + _borderWidth + 30, _textWidth - 60 - _borderWidth*2, _textHeight - 60 - _borderWidth*2);
			pen.Dispose();
			StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			RectangleF paddingRect = new RectangleF(Width - _padding - _textWidth + _borderWidth + 30, _padding + _offsetTextY + _borderWidth + 30, _textWidth - 60 - _borderWidth*2, _textHeight - 60 - _borderWidth*2);
			// Takes the parent's font family at 16 points, so Parent must be set whenever this
			// paints. The sample does not use the selected blocks' font.
			Font f = new Font(Parent.Font.FontFamily, 16);
			// Measured size of the sample decides both where it sits and how big the click target
			// for the font picker is.
			SizeF fontSize = pe.Graphics.MeasureString("abc", f);
			_stringFontRect = new RectangleF();
			// Both alignments were set to Center just above, so only the Center cases run. With
			// Width 330 the padding rectangle spans x 145 to 275, so the sample starts at 210
			// minus half its measured width.
			switch (sf.Alignment)
			{
				case StringAlignment.Center :
					_stringFontRect.X = paddingRect.X + paddingRect.Width / 2 - fontSize.Width / 2;
					break;
				case StringAlignment.Far :
					_stringFontRect.X = paddingRect.X + paddingRect.Width - fontSize.Width;
					break;
				case StringAlignment.Near :
					_stringFontRect.X = paddingRect.X;
					break;
			}
			switch (sf.LineAlignment)
			{
				case StringAlignment.Center :
					_stringFontRect.Y = paddingRect.Y + paddingRect.Height / 2 - fontSize.Height / 2;
					break;
				case StringAlignment.Far :
					_stringFontRect.Y = paddingRect.Y + paddingRect.Height - fontSize.Height;
					break;
				case StringAlignment.Near :
					_stringFontRect.Y = paddingRect.Y;
					break;
			}
			_stringFontRect.Width = fontSize.Width;
			_stringFontRect.Height = fontSize.Height;
			// Mixed fore colors draw the sample itself in a horizontal gradient.
			if (_textForeColor.MultipleColorsSelected || _textForeColor.MultipleTrasparencySelected)
			{
				LinearGradientBrush borderBrush = GetMultipleColorSelectedBrush(_stringFontRect, _textForeColor, LinearGradientMode.Horizontal);
				pe.Graphics.DrawString("abc", f, borderBrush, _stringFontRect, sf);
				borderBrush.Dispose();
			}
			else
			{
				SolidBrush borderBrush = new SolidBrush(_textForeColor.Color);
				pe.Graphics.DrawString("abc", f, borderBrush, _stringFontRect, sf);
				borderBrush.Dispose();
			}
			f.Dispose();
			sf.Dispose();
			//Draw buttons for choosing back color, border color and fore color
			pe.Graphics.DrawImage(_textBackColor.Image, _textBackColor.ButtonRectangle.Location);
			pe.Graphics.DrawImage(_textBorderColor.Image, _textBorderColor.ButtonRectangle.Location);
			pe.Graphics.DrawImage(_textForeColor.Image, _textForeColor.ButtonRectangle.Location);
			//DrawButtons to change text alignment
			pen = new Pen(Color.Black);
			PathGradientBrush pathBrush = GetPathGradientBrush(Color.Red, _textAllignLeft);
			pe.Graphics.FillPath(pathBrush, _textAllignLeft);
			pathBrush.Dispose();
			pathBrush = GetPathGradientBrush(Color.Red, _textAllignCenter);
			pe.Graphics.FillPath(pathBrush, _textAllignCenter);
			pathBrush.Dispose();
			pathBrush = GetPathGradientBrush(Color.Red, _textAllignRight);
			pe.Graphics.FillPath(pathBrush, _textAllignRight);
			pathBrush.Dispose();

			pathBrush = GetPathGradientBrush(Color.Red, _paraAllignTop);
			pe.Graphics.FillPath(pathBrush, _paraAllignTop);
			pathBrush.Dispose();
			pathBrush = GetPathGradientBrush(Color.Red, _paraAllignCenter);
			pe.Graphics.FillPath(pathBrush, _paraAllignCenter);
			pathBrush.Dispose();
			pathBrush = GetPathGradientBrush(Color.Red, _paraAllignBottom);
			pe.Graphics.FillPath(pathBrush, _paraAllignBottom);

			pe.Graphics.DrawPath(pen, _textAllignLeft);
			pe.Graphics.DrawPath(pen, _textAllignCenter);
			pe.Graphics.DrawPath(pen, _textAllignRight);

			pe.Graphics.DrawPath(pen, _paraAllignTop);
			pe.Graphics.DrawPath(pen, _paraAllignCenter);
			pe.Graphics.DrawPath(pen, _paraAllignBottom);
			pathBrush.Dispose();
			//Draw state of text alignment
			pen.Dispose();
			// As with anchors, each set flag draws a flag marker, so mixed alignments show several
			// flags.
			if (_textAlignment.Near)
			{
				pe.Graphics.DrawImage(_textAlignment.Image, _textAlignment.NearLocation);
			}
			if (_textAlignment.Center)
			{
				pe.Graphics.DrawImage(_textAlignment.Image, _textAlignment.CenterLocation);
			}
			if (_textAlignment.Far)
			{
				pe.Graphics.DrawImage(_textAlignment.Image, _textAlignment.FarLocation);
			}
			if (_paraAlignment.Near)
			{
				pe.Graphics.DrawImage(_paraAlignment.Image, _paraAlignment.NearLocation);
			}
			if (_paraAlignment.Center)
			{
				pe.Graphics.DrawImage(_paraAlignment.Image, _paraAlignment.CenterLocation);
			}
			if (_paraAlignment.Far)
			{
				pe.Graphics.DrawImage(_paraAlignment.Image, _paraAlignment.FarLocation);
			}
		}
		/// <summary>
		/// Builds the fill for a mixed color over the given bounds. The base black colors are
		/// replaced by a seven-stop blend. Mixed RGB gives the rainbow; mixed alpha fades alpha
		/// stepwise from 255 down to 36, each step about one seventh of 255. Callers dispose the
		/// returned brush.
		/// </summary>
		private LinearGradientBrush GetMultipleColorSelectedBrush(RectangleF rectangle, ColorSetting colorSetting, LinearGradientMode linearGradientMode)
		{
			LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.Black, Color.Black, linearGradientMode);
			ColorBlend cblend = new ColorBlend();
			cblend.Positions = new float[7];
			int count = 0;
			// Fills stops at multiples of one sixth, starting from 0.
			for (float i = 0; i < 1; i += 1.0F / 6.0F)
			{
				cblend.Positions[count++] = i;
			}
			// GDI+ requires a blend's last position to be exactly 1, so the final stop is written
			// directly rather than relying on the float sum.
			cblend.Positions[count++] = 1.0f;
			if (colorSetting.MultipleColorsSelected && colorSetting.MultipleTrasparencySelected)
			{
				cblend.Colors = new Color[7] {Color.Red, Color.FromArgb(218, Color.Orange), Color.FromArgb(182, Color.Yellow), Color.FromArgb(145, Color.Green), Color.FromArgb(109, Color.Blue), Color.FromArgb(72, Color.Indigo), Color.FromArgb(36, Color.Violet)};
			}
			else if (colorSetting.MultipleColorsSelected)
			{
				cblend.Colors = new Color[7] {Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Blue, Color.Indigo, Color.Violet};
			}
			else
			{
				// Only the transparency is mixed here: the shared RGB fades from opaque down to
				// alpha 36.
				cblend.Colors = new Color[7] {colorSetting.ColorWithoutTransparency, Color.FromArgb(218, colorSetting.ColorWithoutTransparency), Color.FromArgb(182, colorSetting.ColorWithoutTransparency), Color.FromArgb(145, colorSetting.ColorWithoutTransparency), Color.FromArgb(109, colorSetting.ColorWithoutTransparency), Color.FromArgb(72, colorSetting.ColorWithoutTransparency), Color.FromArgb(36, colorSetting.ColorWithoutTransparency)};
			}
			brush.InterpolationColors = cblend;
			return brush;
		}
		/// <summary>
		/// The white centre sits a quarter of the way into the path's bounds. For the top anchor
		/// circle at (87.5, 12.5) with size 15 that is (91.25, 16.25), a highlight toward the upper
		/// left. Callers dispose the brush.
		/// </summary>
		private PathGradientBrush GetPathGradientBrush(Color color, GraphicsPath path)
		{
			PathGradientBrush pathBrush = new PathGradientBrush(path);
			pathBrush.CenterColor = Color.White;
			pathBrush.CenterPoint = new PointF(path.GetBounds().X + path.GetBounds().Width / 4, path.GetBounds().Y + path.GetBounds().Height / 4);
			pathBrush.SurroundColors = new Color[] {color};
			return pathBrush;
		}
		/// <summary>
		/// Reruns only the layout that depends on Width; SetTextAnchorRegions reads only fixed
		/// values. Refresh repaints at once.
		/// </summary>
		private void KnowledgeBlockAppearancePicker_Resize(object sender, EventArgs e)
		{
			SetRectangles();
			SetSizers();
			SetTriStaters();
			SetTextAllignRegions();
			SetBlockTextSwitchRegions();
			Refresh();
		}
		/// <summary>
		/// While the color menu is visible, hovering neither switches halves nor clears the
		/// expanded flag. Once the menu has been hidden, the first move clears the flag, so
		/// ExpandCollapseColorPickerMenu treats the menu as closed.
		/// </summary>
		private void KnowledgeBlockAppearancePicker_MouseMove(object sender, MouseEventArgs e)
		{
			if (!_colorPickerMenu.Visible)
			{
				if (_colorPickerMenuExpanded)
				{
					_colorPickerMenuExpanded = false;
				}
				// Entering the inactive half's region swaps which half is active.
				// SetBlockTextSwitchRegions then rebuilds the regions, so the half just left
				// becomes the new hover zone.
				if (this._blockRegion.IsVisible(e.Location))
				{
					_blockActive = true;
					_textActive = false;
					SetBlockTextSwitchRegions();
					Refresh();
				}
				else if (_textRegion.IsVisible(e.Location))
				{
					_blockActive = false;
					_textActive = true;
					SetBlockTextSwitchRegions();
					Refresh();
				}
			}
			// The cursor is updated on every move, even while the menu is open.
			SetCursor(e.Location);
		}
		/// <summary>
		/// Also wired to MouseDoubleClick, so a fast second click still acts as a click. The font
		/// picker is hidden first, so only a click on the sample text leaves it open. Tests run in
		/// order and the first match wins, and each test requires its half to be active, so shaded
		/// controls ignore clicks.
		/// </summary>
		private void KnowledgeBlockAppearancePicker_MouseClick(object sender, MouseEventArgs e)
		{
			_fontPicker.Visible = false;
			if (e.Button == MouseButtons.Left)
			{
				//Opcode voor het veranderen van de block kleur
				if (BlockActive && _blockBackColor.ButtonRectangle.Contains(e.Location))
				{
					ExpandCollapseColorPickerMenu(BlockPropertiesEnum.BackColor);
				}
				//Opcode voor het veranderen van de rand kleur
				else if (BlockActive && _blockBorderColor.ButtonRectangle.Contains(e.Location))
				{
					ExpandCollapseColorPickerMenu(BlockPropertiesEnum.BorderColor);
				}
				//Opcode voor het veranderen van de lijn welke gebruikt word om kennisblokken met elkaar te koppelen
				else if (BlockActive && _joinBlocks > 0 && _blockJoinLineColor.ButtonRectangle.Contains(e.Location))
				{
					ExpandCollapseColorPickerMenu(BlockPropertiesEnum.JoinLineColor);
				}
				//Opcodes voor het veranderen van het tekst ankerpunt
				else if (BlockActive && this._textAnchorStart.IsVisible(e.Location))
				{
					SetTextAnchor(BodyPartsEnum.BodyStart);
					// Any click that is not on a color button clears the edited color, so the next
					// color-button click opens the menu instead of toggling it shut.
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (BlockActive && _textAnchorCenter.IsVisible(e.Location))
				{
					SetTextAnchor(BodyPartsEnum.BodyCenter);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (BlockActive && _textAnchorEnd.IsVisible(e.Location))
				{
					SetTextAnchor(BodyPartsEnum.BodyEnd);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				//Opcode voor het veranderen van de tekst achtergrond kleur
				else if (TextActive && _textBackColor.ButtonRectangle.Contains(e.Location))
				{
					ExpandCollapseColorPickerMenu(BlockPropertiesEnum.TextBackColor);
				}
				//Opcode voor het veranderen van de tekst rand kleur
				else if (TextActive && _textBorderColor.ButtonRectangle.Contains(e.Location))
				{
					ExpandCollapseColorPickerMenu(BlockPropertiesEnum.TextBorderColor);
				}
					// Opcode voor het veranderen van de tekst voorgrond

			else if (TextActive && _textForeColor.ButtonRectangle.Contains(e.Location))
				{
					ExpandCollapseColorPickerMenu(BlockPropertiesEnum.ForeColor);
				}
				//Opcodes voor het veranderen van de tekst uitlijning
				else if (TextActive && _textAllignLeft.IsVisible(e.Location))
				{
					SetTextAlignment(StringAlignment.Near, BlockPropertiesEnum.TextAlignment);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (TextActive && _textAllignCenter.IsVisible(e.Location))
				{
					SetTextAlignment(StringAlignment.Center, BlockPropertiesEnum.TextAlignment);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (TextActive && _textAllignRight.IsVisible(e.Location))
				{
					SetTextAlignment(StringAlignment.Far, BlockPropertiesEnum.TextAlignment);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (TextActive && _paraAllignTop.IsVisible(e.Location))
				{
					SetTextAlignment(StringAlignment.Near, BlockPropertiesEnum.TextParaAlignment);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (TextActive && _paraAllignCenter.IsVisible(e.Location))
				{
					SetTextAlignment(StringAlignment.Center, BlockPropertiesEnum.TextParaAlignment);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (TextActive && _paraAllignBottom.IsVisible(e.Location))
				{
					SetTextAlignment(StringAlignment.Far, BlockPropertiesEnum.TextParaAlignment);
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else if (TextActive && _stringFontRect.Contains(e.Location))
				{
					_fontPicker.Visible = true;
					_settingColorProperty = BlockPropertiesEnum.none;
				}
				else
				{
					_settingColorProperty = BlockPropertiesEnum.none;
				}
			}
		}
		/// <summary>
		/// Mirrors the hit tests of MouseClick and shows a hand over each clickable spot in an
		/// active half. When nothing matches, the cursor is not set here.
		/// </summary>
		private void SetCursor(Point location)
		{
			//Opcode voor het veranderen van de block kleuren
			if (BlockActive)
			{
				if (_blockBackColor.ButtonRectangle.Contains(location) || _blockBorderColor.ButtonRectangle.Contains(location) || (_joinBlocks > 0 && _blockJoinLineColor.ButtonRectangle.Contains(location)))
				{
					Cursor.Current = Cursors.Hand;
				}
				//Opcode voor het veranderen van het tekst ankerpunt
				else if (_textAnchorStart.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_textAnchorCenter.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_textAnchorEnd.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
			}
			//Opcode voor het veranderen van de tekstblok kleuren
			if (TextActive)
			{
				//Opcode voor het veranderen van de achtergrond kleur
				if (_textBackColor.ButtonRectangle.Contains(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				//Opcode voor het veranderen van de rand kleur
				else if (_textBorderColor.ButtonRectangle.Contains(location))
				{
					Cursor.Current = Cursors.Hand;
				}
					// Opcode voor het veranderen van de tekst voorgrond

			else if (_textForeColor.ButtonRectangle.Contains(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				//Opcode voor het veranderen van de tekst uitlijning
				else if (_textAllignLeft.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_textAllignCenter.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_textAllignRight.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_paraAllignTop.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_paraAllignCenter.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_paraAllignBottom.IsVisible(location))
				{
					Cursor.Current = Cursors.Hand;
				}
				else if (_stringFontRect.Contains(location))
				{
					Cursor.Current = Cursors.Hand;
				}
			}
		}
		/// <summary>
		/// Loads the selection into the preview. Every value comes from the first block with its
		/// mixed flags cleared; each later block is then compared and flags whatever differs.
		/// Join-line and inherit values come from the first block of a type that has them. The join
		/// sizer and inherit box visibility follow from the type counts. With an empty or null
		/// selection only the visibility and repaint steps run.
		/// </summary>
		public void GetValues()
		{
			if (Blocks != null)
			{
				if (Blocks.Count > 0)
				{
					// Counts are reset only when the selection has items; the first block's exact
					// type is counted here and the rest inside the loop.
					Type controlType = Blocks[0].GetType();
					_filterBlocks = 0;
					_joinBlocks = 0;
					_aggregateSummaryBlocks = 0;
					_aggregateDetailBlocks = 0;
					_parallelSetBlocks = 0;
					if (controlType == typeof(FilterControl))
					{
						_filterBlocks++;
					}
					else if (controlType == typeof(JoinControl))
					{
						_joinBlocks++;
					}
					else if (controlType == typeof(AggregateSummaryControl))
					{
						_aggregateSummaryBlocks++;
					}
					else if (controlType == typeof(AggregateDetailControl))
					{
						_aggregateDetailBlocks++;
					}
					else if (controlType == typeof(ParallelSetControl))
					{
						_parallelSetBlocks++;
					}
					// The first block is the reference that later blocks are compared against.
					KnowledgeControl block = (KnowledgeControl)Blocks[0];
					_blockBackColor.Color = block.BackColor;
					_blockBackColor.MultipleColorsSelected = false;
					_blockBackColor.MultipleTrasparencySelected = false;
					_blockBorderColor.Color = block.BorderColor;
					_blockBorderColor.MultipleColorsSelected = false;
					_blockBorderColor.MultipleTrasparencySelected = false;
					// Taken from the first block even when it is not a join block. The loop
					// replaces it with the first join block's value once it finds one.
					_blockJoinLineColor.Color = block.JoinLineColor;
					_blockJoinLineColor.MultipleColorsSelected = false;
					_blockJoinLineColor.MultipleTrasparencySelected = false;
					_textBackColor.Color = block.TextBackColor;
					_textBackColor.MultipleColorsSelected = false;
					_textBackColor.MultipleTrasparencySelected = false;
					_textBorderColor.Color = block.TextBorderColor;
					_textBorderColor.MultipleColorsSelected = false;
					_textBorderColor.MultipleTrasparencySelected = false;
					_textForeColor.Color = block.ForeColor;
					_textForeColor.MultipleColorsSelected = false;
					_textForeColor.MultipleTrasparencySelected = false;
					// Each sizer starts at the first block's value; AddValueToSizer lowers it and
					// marks it mixed when a later block differs.
					_blockWidthSizer.Value = block.BodyWidth;
					_blockWidthSizer.MultipleValuesSelected = false;
					_blockBorderWidthSizer.Value = block.BorderWidth;
					_blockBorderWidthSizer.MultipleValuesSelected = false;
					_blockJoinLineSizer.Value = block.JoinLineWidth;
					_blockJoinLineSizer.MultipleValuesSelected = false;
					_textWidthSizer.Value = block.TextWidth;
					_textWidthSizer.MultipleValuesSelected = false;
					_textHeightSizer.Value = block.TextHeight;
					_textHeightSizer.MultipleValuesSelected = false;
					_textBorderWidthSizer.Value = block.TextBorderWidth;
					_textBorderWidthSizer.MultipleValuesSelected = false;
					// All three flags are cleared before setting one, so markers from an earlier
					// selection do not linger.
					_textAnchor.Near = false;
					_textAnchor.Center = false;
					_textAnchor.Far = false;
					switch (block.TextAnchor)
					{
						case BodyPartsEnum.BodyStart :
							_textAnchor.Near = true;
							break;
						case BodyPartsEnum.BodyCenter :
							_textAnchor.Center = true;
							break;
						case BodyPartsEnum.BodyEnd :
							_textAnchor.Far = true;
							break;
					}
					_textAlignment.Near = false;
					_textAlignment.Center = false;
					_textAlignment.Far = false;
					switch (block.TextAlignment)
					{
						case StringAlignment.Near :
							_textAlignment.Near = true;
							break;
						case StringAlignment.Center :
							_textAlignment.Center = true;
							break;
						case StringAlignment.Far :
							_textAlignment.Far = true;
							break;
					}
					_paraAlignment.Near = false;
					_paraAlignment.Center = false;
					_paraAlignment.Far = false;
					switch (block.TextLineAlignment)
					{
						case StringAlignment.Near :
							_paraAlignment.Near = true;
							break;
						case StringAlignment.Center :
							_paraAlignment.Center = true;
							break;
						case StringAlignment.Far :
							_paraAlignment.Far = true;
							break;
					}
					_textPaddingTopSizer.Value = block.TextBackPadding.Top;
					_textPaddingTopSizer.MultipleValuesSelected = false;
					_textPaddingBottomSizer.Value = block.TextBackPadding.Bottom;
					_textPaddingBottomSizer.MultipleValuesSelected = false;
					_textPaddingLeftSizer.Value = block.TextBackPadding.Left;
					_textPaddingLeftSizer.MultipleValuesSelected = false;
					_textPaddingRightSizer.Value = block.TextBackPadding.Right;
					_textPaddingRightSizer.MultipleValuesSelected = false;
					_textPaddingEqual.CurrentState = block.TextPaddingEqual;
					// The inherit box applies only to these four types, so a first block of any
					// other type leaves its state for the loop to set.
					if (controlType == typeof(JoinControl) || controlType == typeof(AggregateSummaryControl) || controlType == typeof(AggregateDetailControl) || controlType == typeof(ParallelSetControl))
					{
						if (block.InheritBackColor)
						{
							_blockInheritBackColor.CurrentState = CheckState.Checked;
						}
						else
						{
							_blockInheritBackColor.CurrentState = CheckState.Unchecked;
						}
					}
					_fontPicker.SelectedFont = block.Font;
					_fontPicker.MultipleBoldSelected = false;
					_fontPicker.MultipleItalicSelected = false;
					_fontPicker.MultipleUnderlineSelected = false;
					_fontPicker.MultipleStrikeoutSelected = false;
					_fontPicker.MultipleFontSizeSelected = false;
					_fontPicker.MultipleFontFamilySelected = false;
					// Compares each remaining block against the reference values loaded above.
					for (int i = 1; i < Blocks.Count; i++)
					{
						block = (KnowledgeControl) Blocks[i];
						controlType = Blocks[i].GetType();
						if (controlType == typeof(FilterControl))
						{
							_filterBlocks++;
						}
						else if (controlType == typeof(JoinControl))
						{
							_joinBlocks++;
						}
						else if (controlType == typeof(AggregateSummaryControl))
						{
							_aggregateSummaryBlocks++;
						}
						else if (controlType == typeof(AggregateDetailControl))
						{
							_aggregateDetailBlocks++;
						}
						else if (controlType == typeof(ParallelSetControl))
						{
							_parallelSetBlocks++;
						}
						// RGB and alpha are compared separately, so a block can mark the color as
						// mixed while its transparency still matches, or the reverse.
						if (block.BackColor.R != _blockBackColor.Color.R || block.BackColor.G != _blockBackColor.Color.G || block.BackColor.B != _blockBackColor.Color.B)
						{
							_blockBackColor.MultipleColorsSelected = true;
						}
						// The reference alpha went through percentage rounding, so the block's
						// alpha goes through the same conversion first. Otherwise 128 against the
						// stored 127 would mark the transparency as mixed.
						if (RoundTripAlpha(block.BackColor.A) != _blockBackColor.Color.A) 
						{
							_blockBackColor.MultipleTrasparencySelected = true;
						}
						if (block.BorderColor.R != _blockBorderColor.Color.R || block.BorderColor.G != _blockBorderColor.Color.G || block.BorderColor.B != _blockBorderColor.Color.B)
						{
							_blockBorderColor.MultipleColorsSelected = true;
						}
						if (RoundTripAlpha(block.BorderColor.A) != _blockBorderColor.Color.A)
						{
							_blockBorderColor.MultipleTrasparencySelected = true;
						}
						if (controlType == typeof(JoinControl))
						{
							// A count of 1 here means this is the first join block, block 0 being
							// of another type. Its values replace the ones taken from block 0, and
							// later join blocks are compared against them.
							if (_joinBlocks == 1)
							{
								_blockJoinLineColor.Color = block.JoinLineColor;
								_blockJoinLineColor.MultipleColorsSelected = false;
								_blockJoinLineColor.MultipleTrasparencySelected = false;
							}
							else
							{
								if (block.JoinLineColor.R != _blockJoinLineColor.Color.R || block.JoinLineColor.G != _blockJoinLineColor.Color.G || block.JoinLineColor.B != _blockJoinLineColor.Color.B)
								{
									_blockJoinLineColor.MultipleColorsSelected = true;
								}
								if (RoundTripAlpha(block.JoinLineColor.A) != _blockJoinLineColor.Color.A)
								{
									_blockJoinLineColor.MultipleTrasparencySelected = true;
								}
							}
						}
						if (block.TextBackColor.R != _textBackColor.Color.R || block.TextBackColor.G != _textBackColor.Color.G || block.TextBackColor.B != _textBackColor.Color.B)
						{
							_textBackColor.MultipleColorsSelected = true;
						}
						if (RoundTripAlpha(block.TextBackColor.A) != _textBackColor.Color.A)
						{
							_textBackColor.MultipleTrasparencySelected = true;
						}
						if (block.TextBorderColor.R != _textBorderColor.Color.R || block.TextBorderColor.G != _textBorderColor.Color.G || block.TextBorderColor.B != _textBorderColor.Color.B)
						{
							_textBorderColor.MultipleColorsSelected = true;
						}
						if (RoundTripAlpha(block.TextBorderColor.A) != _textBorderColor.Color.A)
						{
							_textBorderColor.MultipleTrasparencySelected = true;
						}
						if (block.ForeColor.R != _textForeColor.Color.R || block.ForeColor.G != _textForeColor.Color.G || block.ForeColor.B != _textForeColor.Color.B)
						{
							_textForeColor.MultipleColorsSelected = true;
						}
						if (RoundTripAlpha(block.ForeColor.A) != _textForeColor.Color.A)
						{
							_textForeColor.MultipleTrasparencySelected = true;
						}
						// Differing sizes leave the sizer at the smallest value and mark it mixed.
						AddValueToSizer(_blockWidthSizer, block.BodyWidth);
						AddValueToSizer(_blockBorderWidthSizer, block.BorderWidth);
						if (controlType == typeof(JoinControl))
						{
							if (_joinBlocks == 1)
							{
								_blockJoinLineSizer.Value = block.JoinLineWidth;
								_blockJoinLineSizer.MultipleValuesSelected = false;
							}
							else
							{
								AddValueToSizer(_blockJoinLineSizer, block.JoinLineWidth);
							}
						}
						AddValueToSizer(_textWidthSizer, block.TextWidth);
						AddValueToSizer(_textHeightSizer, block.TextHeight);
						AddValueToSizer(_textBorderWidthSizer, block.TextBorderWidth);
						// Flags are only turned on here, so each distinct anchor and alignment in
						// the selection keeps its marker.
						switch (block.TextAnchor)
						{
							case BodyPartsEnum.BodyStart :
								_textAnchor.Near = true;
								break;
							case BodyPartsEnum.BodyCenter :
								_textAnchor.Center = true;
								break;
							case BodyPartsEnum.BodyEnd :
								_textAnchor.Far = true;
								break;
						}
						switch (block.TextAlignment)
						{
							case StringAlignment.Near :
								_textAlignment.Near = true;
								break;
							case StringAlignment.Center :
								_textAlignment.Center = true;
								break;
							case StringAlignment.Far :
								_textAlignment.Far = true;
								break;
						}
						switch (block.TextLineAlignment)
						{
							case StringAlignment.Near :
								_paraAlignment.Near = true;
								break;
							case StringAlignment.Center :
								_paraAlignment.Center = true;
								break;
							case StringAlignment.Far :
								_paraAlignment.Far = true;
								break;
						}
						AddValueToSizer(_textPaddingTopSizer, block.TextBackPadding.Top);
						AddValueToSizer(_textPaddingBottomSizer, block.TextBackPadding.Bottom);
						AddValueToSizer(_textPaddingLeftSizer, block.TextBackPadding.Left);
						AddValueToSizer(_textPaddingRightSizer, block.TextBackPadding.Right);
						// Once Indeterminate, the box stays so for the rest of the loop.
						if (_textPaddingEqual.CurrentState != block.TextPaddingEqual && _textPaddingEqual.CurrentState != CheckState.Indeterminate)
						{
							_textPaddingEqual.CurrentState = CheckState.Indeterminate;
						}
						if (controlType == typeof(JoinControl) || controlType == typeof(AggregateSummaryControl) || controlType == typeof(AggregateDetailControl) || controlType == typeof(ParallelSetControl))
						{
							// A combined count of 1 marks the first block of the four inheriting
							// types; it sets the state and later ones compare with it.
							if (_joinBlocks + _aggregateSummaryBlocks + _aggregateDetailBlocks + _parallelSetBlocks == 1)
							{
								if (block.InheritBackColor)
								{
									_blockInheritBackColor.CurrentState = CheckState.Checked;
								}
								else
								{
									_blockInheritBackColor.CurrentState = CheckState.Unchecked;
								}
							}
							else
							{
								if ((block.InheritBackColor && _blockInheritBackColor.CurrentState == CheckState.Unchecked) || (!block.InheritBackColor && _blockInheritBackColor.CurrentState == CheckState.Checked))
								{
									_blockInheritBackColor.CurrentState = CheckState.Indeterminate;
								}
							}
						}
						// The font picker is compared part by part, so, for example, differing
						// sizes mark only the size as mixed.
						if (!_fontPicker.SelectedFont.FontFamily.Equals(block.Font.FontFamily))
						{
							_fontPicker.MultipleFontFamilySelected = true;
						}
						if (_fontPicker.SelectedFont.Size != block.Font.Size)
						{
							_fontPicker.MultipleFontSizeSelected = true;
						}
						if (_fontPicker.SelectedFont.Bold != block.Font.Bold)
						{
							_fontPicker.MultipleBoldSelected = true;
						}
						if (_fontPicker.SelectedFont.Italic != block.Font.Italic)
						{
							_fontPicker.MultipleItalicSelected = true;
						}
						if (_fontPicker.SelectedFont.Underline != block.Font.Underline)
						{
							_fontPicker.MultipleUnderlineSelected = true;
						}
						if (_fontPicker.SelectedFont.Strikeout != block.Font.Strikeout)
						{
							_fontPicker.MultipleStrikeoutSelected = true;
						}
					}
				}
			}
			if (_joinBlocks > 0)
			{
				_blockJoinLineSizer.Visible = true;
			}
			else
			{
				_blockJoinLineSizer.Visible = false;
			}
			if ((_joinBlocks + _aggregateSummaryBlocks + _aggregateDetailBlocks + _parallelSetBlocks) > 0)
			{
				_blockInheritBackColor.Visible = true;
			}
			else
			{
				_blockInheritBackColor.Visible = false;
			}
			// Invalidate, not Refresh, so several quick rereads coalesce into one paint.
			Invalidate();
		}
		/// <summary>
		/// Rereads only the four padding sizers and the equal-padding box from the blocks, using
		/// the same first-block-then-compare rule as GetValues.
		/// </summary>
		private void GetPaddingValues()
		{
			if (Blocks != null)
			{
				if (Blocks.Count > 0)
				{
					KnowledgeControl block = (KnowledgeControl)Blocks[0];
					_textPaddingTopSizer.Value = block.TextBackPadding.Top;
					_textPaddingTopSizer.MultipleValuesSelected = false;
					_textPaddingBottomSizer.Value = block.TextBackPadding.Bottom;
					_textPaddingBottomSizer.MultipleValuesSelected = false;
					_textPaddingLeftSizer.Value = block.TextBackPadding.Left;
					_textPaddingLeftSizer.MultipleValuesSelected = false;
					_textPaddingRightSizer.Value = block.TextBackPadding.Right;
					_textPaddingRightSizer.MultipleValuesSelected = false;
					_textPaddingEqual.CurrentState = block.TextPaddingEqual;
					for (int i = 1; i < Blocks.Count; i++)
					{
						block = (KnowledgeControl) Blocks[i];
						AddValueToSizer(_textPaddingTopSizer, block.TextBackPadding.Top);
						AddValueToSizer(_textPaddingBottomSizer, block.TextBackPadding.Bottom);
						AddValueToSizer(_textPaddingLeftSizer, block.TextBackPadding.Left);
						AddValueToSizer(_textPaddingRightSizer, block.TextBackPadding.Right);
						if (_textPaddingEqual.CurrentState != block.TextPaddingEqual && _textPaddingEqual.CurrentState != CheckState.Indeterminate)
						{
							_textPaddingEqual.CurrentState = CheckState.Indeterminate;
						}
					}
				}
			}
			Invalidate();
		}
		/// <summary>
		/// Passes a block's alpha through the same percentage rounding that ColorSetting applies:
		/// 255 stays 255, 0 stays 0, and 128 becomes 127, matching what the stored Color returns.
		/// </summary>
		private static int RoundTripAlpha(int alpha)
		{
			return 255 - Convert.ToByte((100 - Convert.ToInt32(alpha / 2.55)) * 2.55);
		}
		/// <summary>
		/// Equal values leave the sizer untouched. A differing value keeps the smaller of the two
		/// and marks the sizer mixed: 150 and 120 give 120, mixed.
		/// </summary>
		private void AddValueToSizer(Sizer sizer, float size)
		{
			if (sizer.Value != size)
			{
				sizer.Value = Math.Min(sizer.Value, size);
				sizer.MultipleValuesSelected = true;
			}
		}
		/// <summary>
		/// Copies the sizer's value into the property named by its tag on every selected block, so
		/// a drag on a mixed sizer makes all blocks equal. Padding values are cast to int, so 12.7
		/// becomes 12.
		/// </summary>
		private void SizerValueChanged(object sender, EventArgs e)
		{
			Sizer sizer = (Sizer)sender;
			if (Blocks != null)
			{
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl)Blocks[i];
					switch (sizer.BlockSizeProperty)
					{
						case BlockPropertiesEnum.BlockWidth :
							block.BodyWidth = sizer.Value;
							break;
						case BlockPropertiesEnum.BorderWidth :
							block.BorderWidth = sizer.Value;
							break;
						case BlockPropertiesEnum.JoinLineWidth :
							block.JoinLineWidth = sizer.Value;
							break;
						case BlockPropertiesEnum.TextWidth :
							block.TextWidth = sizer.Value;
							break;
						case BlockPropertiesEnum.TextHeight :
							block.TextHeight = sizer.Value;
							break;
						case BlockPropertiesEnum.TextBorderWidth :
							block.TextBorderWidth = sizer.Value;
							break;
						case BlockPropertiesEnum.TextPaddingTop :
							block.TextBackPaddingTop = (int)sizer.Value;
							// The padding sizers are reread only after the last block is written
							// and only while equal padding is Checked, so they show what the
							// blocks now hold on all four sides.
							if (_textPaddingEqual.CurrentState == CheckState.Checked && i == Blocks.Count - 1)
							{
								GetPaddingValues();
							}
							break;
						case BlockPropertiesEnum.TextPaddingBottom :
							block.TextBackPaddingBottom = (int)sizer.Value;
							if (_textPaddingEqual.CurrentState == CheckState.Checked && i == Blocks.Count - 1)
							{
								GetPaddingValues();
							}
							break;
						case BlockPropertiesEnum.TextPaddingLeft :
							block.TextBackPaddingLeft = (int)sizer.Value;
							if (_textPaddingEqual.CurrentState == CheckState.Checked && i == Blocks.Count - 1)
							{
								GetPaddingValues();
							}
							break;
						case BlockPropertiesEnum.TextPaddingRight :
							block.TextBackPaddingRight = (int)sizer.Value;
							if (_textPaddingEqual.CurrentState == CheckState.Checked && i == Blocks.Count - 1)
							{
								GetPaddingValues();
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Writes the changed box to every block. For inherit, Unchecked and Indeterminate both set
		/// false; the padding box passes its state through unchanged.
		/// </summary>
		private void TriStaterStateChanged(object sender, EventArgs e)
		{
			TriStater tristater = (TriStater)sender;
			if (Blocks != null)
			{
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl)Blocks[i];
					switch (tristater.BlockProperty)
					{
						case BlockPropertiesEnum.InheritBackColor :
							if (tristater.CurrentState == CheckState.Checked)
							{
								block.InheritBackColor = true;
							}
							else
							{
								block.InheritBackColor = false;
							}
							break;
						case BlockPropertiesEnum.TextPaddingEqual :
							block.TextPaddingEqual = tristater.CurrentState;
							break;
					}
				}
			}
		}
		/// <summary>
		/// Builds a font for each block from the parts the picker has explicitly set and keeps the
		/// block's own value for the rest. With only bold set, an italic 10-point block keeps its
		/// family, size and italic and becomes bold.
		/// </summary>
		private void FontPickerSelectedFontChanged(object sender, EventArgs e)
		{
			if (Blocks != null)
			{
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl) Blocks[i];
					Font font = _fontPicker.SelectedFont;
					// Each missing part is taken from the block, so blocks with mixed families or
					// sizes keep their own.
					if (!_fontPicker.FontFamilySet)
					{
						font = new Font(block.Font.FontFamily, font.Size, font.Style);
					}
					if (!_fontPicker.FontSizeSet)
					{
						font = new Font(font.FontFamily, block.Font.Size, font.Style);
					}
					// Each style bit comes from the picker if that bit was set there, otherwise
					// from the block.
					FontStyle style = FontStyle.Regular;
					if ((_fontPicker.BoldSet && _fontPicker.SelectedFont.Bold) || (!_fontPicker.BoldSet && block.Font.Bold))
					{
						style |= FontStyle.Bold;
					}
					if ((_fontPicker.ItalicSet && _fontPicker.SelectedFont.Italic) || (!_fontPicker.ItalicSet && block.Font.Italic))
					{
						style |= FontStyle.Italic;
					}
					if ((_fontPicker.UnderlineSet && _fontPicker.SelectedFont.Underline) || (!_fontPicker.UnderlineSet && block.Font.Underline))
					{
						style |= FontStyle.Underline;
					}
					if ((_fontPicker.StrikeoutSet && _fontPicker.SelectedFont.Strikeout) || (!_fontPicker.StrikeoutSet && block.Font.Strikeout))
					{
						style |= FontStyle.Strikeout;
					}
					try
					{
						font = new Font(font.FontFamily, font.Size, style);
						block.Font = font;
					}
					catch (ArgumentException)
					{
						// A block whose font family lacks the chosen style keeps its font.
					}
				}
			}
		}
		/// <summary>
		/// A color change writes RGB and keeps each block's alpha; the transparency handler below
		/// does the reverse.
		/// </summary>
		private void ColorPickerMenuSelectedColorChanged(object sender, EventArgs e)
		{
			SetColor(true, false);
		}
		private void ColorPickerMenuSelectedTransparencyChanged(object sender, EventArgs e)
		{
			SetColor(false, true);
		}
		/// <summary>
		/// Opens, closes or resets the shared color menu for one button. If the menu was closed by
		/// this click's button, the property is only cleared: the first click after the menu hides
		/// clears it, and the next one opens the menu again.
		/// </summary>
		private void ExpandCollapseColorPickerMenu(BlockPropertiesEnum sender)
		{
			// none only hides the menu and leaves the edited property as it was.
			if (sender == BlockPropertiesEnum.none)
			{
				_colorPickerMenu.Hide();
			}
			else if (_colorPickerMenuExpanded)
			{
				_colorPickerMenu.Hide();
				_settingColorProperty = BlockPropertiesEnum.none;
				_colorPickerMenuExpanded = false;
			}
			else if (sender == _settingColorProperty)
			{
				_settingColorProperty = BlockPropertiesEnum.none;
			}
			else
			{
				// Places the menu just below the clicked button in screen coordinates and loads
				// that button's current color.
				Point p = new Point(0, 0);
				switch (sender)
				{
					case BlockPropertiesEnum.BackColor:
						p = PointToScreen(new Point((int)_blockBackColor.ButtonRectangle.Location.X, (int)_blockBackColor.ButtonRectangle.Location.Y));
						p.Y += _blockBackColor.Image.Height;
						_colorPickerMenu.Color = _blockBackColor.Color;
						break;
					case BlockPropertiesEnum.BorderColor:
						p = PointToScreen(new Point((int)_blockBorderColor.ButtonRectangle.Location.X, (int)_blockBorderColor.ButtonRectangle.Location.Y));
						p.Y += _lineColor.Height;
						_colorPickerMenu.Color = _blockBorderColor.Color;
						break;
					case BlockPropertiesEnum.JoinLineColor:
						p = PointToScreen(new Point((int)_blockJoinLineColor.ButtonRectangle.Location.X, (int)_blockJoinLineColor.ButtonRectangle.Location.Y));
						p.Y += _lineColor.Height;
						_colorPickerMenu.Color = _blockJoinLineColor.Color;
						break;
					case BlockPropertiesEnum.ForeColor:
						p = PointToScreen(new Point((int)_textForeColor.ButtonRectangle.Location.X, (int)_textForeColor.ButtonRectangle.Location.Y));
						p.Y += _fillColor.Height;
						_colorPickerMenu.Color = _textForeColor.Color;
						break;
					case BlockPropertiesEnum.TextBackColor:
						p = PointToScreen(new Point((int)_textBackColor.ButtonRectangle.Location.X, (int)_textBackColor.ButtonRectangle.Location.Y));
						p.Y += _fillColor.Height;
						_colorPickerMenu.Color = _textBackColor.Color;
						break;
					case BlockPropertiesEnum.TextBorderColor:
						p = PointToScreen(new Point((int)_textBorderColor.ButtonRectangle.Location.X, (int)_textBorderColor.ButtonRectangle.Location.Y));
						p.Y += _fillColor.Height;
						_colorPickerMenu.Color = _textBorderColor.Color;
						break;
				}
				int x = p.X;
				int y = p.Y;
				// Keeps the menu inside the primary screen: with x 1800, menu width 200 and screen
				// width 1920, x becomes 1720.
				if (x + _colorPickerMenu.Width > Screen.PrimaryScreen.Bounds.Width)
				{
					x = Screen.PrimaryScreen.Bounds.Width - _colorPickerMenu.Width;
				}
				if (y + _colorPickerMenu.Height > Screen.PrimaryScreen.Bounds.Height)
				{
					y = Screen.PrimaryScreen.Bounds.Height - _colorPickerMenu.Height;
				}
				_colorPickerMenu.StartPosition = FormStartPosition.Manual;
				_colorPickerMenu.Location = new Point(x, y);
				_colorPickerMenuExpanded = true;
				_settingColorProperty = sender;
				_colorPickerMenu.Show();
			}
		}
		/// <summary>
		/// Writes the menu's value into the edited ColorSetting and every selected block, then
		/// repaints. Unlike the other writers it does not check Blocks for null, so it needs a
		/// panel to be set.
		/// </summary>
		private void SetColor(bool setColor, bool setTransparency)
		{
				switch (_settingColorProperty)
				{
					case BlockPropertiesEnum.BackColor :
						if (setColor)
						{
							_blockBackColor.ColorWithoutTransparency = _colorPickerMenu.Color;
							_blockBackColor.MultipleColorsSelected = false;
						}
						if (setTransparency)
						{
							// Transparency100 is a percentage; reading Transparency back gives the
							// alpha byte, so 40 becomes alpha 153 on each block.
							_blockBackColor.Transparency = _colorPickerMenu.Transparency100;
							_blockBackColor.MultipleTrasparencySelected = false;
						}
						for (int i = 0; i < Blocks.Count; i++)
						{
							KnowledgeControl block = (KnowledgeControl) Blocks[i];
							if (setColor)
							{
								// Keeps each block's own alpha, so a mixed transparency survives a
								// color change.
								block.BackColor = Color.FromArgb(block.BackColor.A, _blockBackColor.ColorWithoutTransparency);
							}
							if (setTransparency)
							{
								// Keeps each block's own RGB, so mixed colors survive a
								// transparency change.
								block.BackColor = Color.FromArgb(_blockBackColor.Transparency, block.BackColor.R, block.BackColor.G, block.BackColor.B);
							}
						}
						break;
					case BlockPropertiesEnum.BorderColor :
						if (setColor)
						{
							_blockBorderColor.ColorWithoutTransparency = _colorPickerMenu.Color;
							_blockBorderColor.MultipleColorsSelected = false;
						}
						if (setTransparency)
						{
							_blockBorderColor.Transparency = _colorPickerMenu.Transparency100;
							_blockBorderColor.MultipleTrasparencySelected = false;
						}
						for (int i = 0; i < Blocks.Count; i++)
						{
							KnowledgeControl block = (KnowledgeControl) Blocks[i];
							if (setColor)
							{
								block.BorderColor = Color.FromArgb(block.BorderColor.A, _blockBorderColor.ColorWithoutTransparency);
							}
							if (setTransparency)
							{
								block.BorderColor = Color.FromArgb(_blockBorderColor.Transparency, block.BorderColor.R, block.BorderColor.G, block.BorderColor.B);
							}
						}
						break;
					case BlockPropertiesEnum.JoinLineColor :
						if (setColor)
						{
							_blockJoinLineColor.ColorWithoutTransparency = _colorPickerMenu.Color;
							_blockJoinLineColor.MultipleColorsSelected = false;
						}
						if (setTransparency)
						{
							_blockJoinLineColor.Transparency = _colorPickerMenu.Transparency100;
							_blockJoinLineColor.MultipleTrasparencySelected = false;
						}
						for (int i = 0; i < Blocks.Count; i++)
						{
							KnowledgeControl block = (KnowledgeControl) Blocks[i];
							if (setColor)
							{
								block.JoinLineColor = Color.FromArgb(block.JoinLineColor.A, _blockJoinLineColor.ColorWithoutTransparency);
							}
							if (setTransparency)
							{
								block.JoinLineColor = Color.FromArgb(_blockJoinLineColor.Transparency, block.JoinLineColor.R, block.JoinLineColor.G, block.JoinLineColor.B);
							}
						}
						break;
					case BlockPropertiesEnum.ForeColor :
						if (setColor)
						{
							_textForeColor.ColorWithoutTransparency = _colorPickerMenu.Color;
							_textForeColor.MultipleColorsSelected = false;
						}
						if (setTransparency)
						{
							_textForeColor.Transparency = _colorPickerMenu.Transparency100;
							_textForeColor.MultipleTrasparencySelected = false;
						}
						for (int i = 0; i < Blocks.Count; i++)
						{
							KnowledgeControl block = (KnowledgeControl) Blocks[i];
							if (setColor)
							{
								block.ForeColor = Color.FromArgb(block.ForeColor.A, _textForeColor.ColorWithoutTransparency);
							}
							if (setTransparency)
							{
								block.ForeColor = Color.FromArgb(_textForeColor.Transparency, block.ForeColor.R, block.ForeColor.G, block.ForeColor.B);
							}
						}
						break;
					case BlockPropertiesEnum.TextBackColor :
						if (setColor)
						{
							_textBackColor.ColorWithoutTransparency = _colorPickerMenu.Color;
							_textBackColor.MultipleColorsSelected = false;
						}
						if (setTransparency)
						{
							_textBackColor.Transparency = _colorPickerMenu.Transparency100;
							_textBackColor.MultipleTrasparencySelected = false;
						}
						for (int i = 0; i < Blocks.Count; i++)
						{
							KnowledgeControl block = (KnowledgeControl) Blocks[i];
							if (setColor)
							{
								block.TextBackColor = Color.FromArgb(block.TextBackColor.A, _textBackColor.ColorWithoutTransparency);
							}
							if (setTransparency)
							{
								block.TextBackColor = Color.FromArgb(_textBackColor.Transparency, block.TextBackColor.R, block.TextBackColor.G, block.TextBackColor.B);
							}
						}
						break;
					case BlockPropertiesEnum.TextBorderColor :
						if (setColor)
						{
							_textBorderColor.ColorWithoutTransparency = _colorPickerMenu.Color;
							_textBorderColor.MultipleColorsSelected = false;
						}
						if (setTransparency)
						{
							_textBorderColor.Transparency = _colorPickerMenu.Transparency100;
							_textBorderColor.MultipleTrasparencySelected = false;
						}
						for (int i = 0; i < Blocks.Count; i++)
						{
							KnowledgeControl block = (KnowledgeControl) Blocks[i];
							if (setColor)
							{
								block.TextBorderColor = Color.FromArgb(block.TextBorderColor.A, _textBorderColor.ColorWithoutTransparency);
							}
							if (setTransparency)
							{
								block.TextBorderColor = Color.FromArgb(_textBorderColor.Transparency, block.TextBorderColor.R, block.TextBorderColor.G, block.TextBorderColor.B);
							}
						}
						break;
				}
			Refresh();
		}
		/// <summary>
		/// Makes the chosen anchor the only marker, writes it to every selected block and repaints.
		/// </summary>
		private void SetTextAnchor(BodyPartsEnum bodypart)
		{
			switch (bodypart)
			{
				case BodyPartsEnum.BodyStart :
					_textAnchor.Near = true;
					_textAnchor.Center = false;
					_textAnchor.Far = false;
					break;
				case BodyPartsEnum.BodyCenter :
					_textAnchor.Near = false;
					_textAnchor.Center = true;
					_textAnchor.Far = false;
					break;
				case BodyPartsEnum.BodyEnd :
					_textAnchor.Near = false;
					_textAnchor.Center = false;
					_textAnchor.Far = true;
					break;
			}
			if (Blocks != null)
			{
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl) Blocks[i];
					block.TextAnchor = bodypart;
				}
			}
			Refresh();
		}
		/// <summary>
		/// Makes the chosen alignment the only marker in the group named by property, writes it to
		/// every selected block as text or line alignment, and repaints.
		/// </summary>
		private void SetTextAlignment(StringAlignment alignment, BlockPropertiesEnum property)
		{
			switch (alignment)
			{
				case StringAlignment.Near :
					if (property == BlockPropertiesEnum.TextAlignment)
					{
						_textAlignment.Near = true;
						_textAlignment.Center = false;
						_textAlignment.Far = false;
					}
					else if (property == BlockPropertiesEnum.TextParaAlignment)
					{
						_paraAlignment.Near = true;
						_paraAlignment.Center = false;
						_paraAlignment.Far = false;
					}
					break;
				case StringAlignment.Center :
					if (property == BlockPropertiesEnum.TextAlignment)
					{
						_textAlignment.Near = false;
						_textAlignment.Center = true;
						_textAlignment.Far = false;
					}
					else if (property == BlockPropertiesEnum.TextParaAlignment)
					{
						_paraAlignment.Near = false;
						_paraAlignment.Center = true;
						_paraAlignment.Far = false;
					}
					break;
				case StringAlignment.Far :
					if (property == BlockPropertiesEnum.TextAlignment)
					{
						_textAlignment.Near = false;
						_textAlignment.Center = false;
						_textAlignment.Far = true;
					}
					else if (property == BlockPropertiesEnum.TextParaAlignment)
					{
						_paraAlignment.Near = false;
						_paraAlignment.Center = false;
						_paraAlignment.Far = true;
					}
					break;
			}
			if (Blocks != null)
			{
				for (int i = 0; i < Blocks.Count; i++)
				{
					KnowledgeControl block = (KnowledgeControl) Blocks[i];
					if (property == BlockPropertiesEnum.TextAlignment)
					{
						block.TextAlignment = alignment;
					}
					else if (property == BlockPropertiesEnum.TextParaAlignment)
					{
						block.TextLineAlignment = alignment;
					}
				}
			}
			Refresh();
		}
		/// <summary>
		/// Disposes the designer container when disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Resize is attached after Size is assigned, so setting Size here does not run the layout
		/// handler before the constructor creates the font picker and sizers. The default width of
		/// 330 is below 400, so the picker starts with one half active.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			Margin = new Padding(0);
			MinimumSize = new Size(250, 250);
			Size = new Size(330, 250);
			MouseMove += new MouseEventHandler(KnowledgeBlockAppearancePicker_MouseMove);
			MouseDoubleClick += new MouseEventHandler(KnowledgeBlockAppearancePicker_MouseClick);
			MouseClick += new MouseEventHandler(KnowledgeBlockAppearancePicker_MouseClick);
			Resize += new EventHandler(KnowledgeBlockAppearancePicker_Resize);
			ResumeLayout(false);
		}
	}
}
