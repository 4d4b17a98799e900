/*
 * Draws a dimension marker on a parent control and lets the user change its number, either by
 * clicking round minus and plus buttons or by typing into a borderless text box laid over the
 * number. The marker is a bar with end markers and arrows, with the current number drawn above or
 * beside it. Setting the position, size, orientation, arrow style or value rebuilds the bar and
 * button paths in SetGraphicsPath, which then invalidates the parent. The parent's paint code must
 * call DrawSizer, which draws everything and records the label rectangle, the hover region and
 * Bounds. The mouse handlers hit-test against these, so label editing and hover highlighting work
 * only after a first draw. Each accepted change raises ValueChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Has no window of its own: it uses the parent's mouse events and drawing surface, and adds
	/// one hidden TextBox to the parent's Controls.
	/// </summary>
	internal class Sizer
	{

		#region fields

		private float _x;
		private float _y;
		private float _size;
		private	Orientation	_orientation;
		private float _value;
		/// <summary>
		/// Outside puts one arrow beyond each end marker, pointing at it; Inside draws a single
		/// double-headed arrow between the markers.
		/// </summary>
		private SizerArrows _arrows = SizerArrows.Outside;
		/// <summary>
		/// Thickness of the bar; the arrow outlines are centred on bitSize 5 inside it, and the
		/// buttons start one pixel past it.
		/// </summary>
		private float _sizerHeight = 10;
		private Control _parent;
		private TextBox _textBox;
		private GraphicsPath _sizerGraphicsPath = new GraphicsPath();
		private GraphicsPath _plusGraphicsPath = new GraphicsPath();
		private GraphicsPath _minusGraphicsPath = new GraphicsPath();
		/// <summary>
		/// Measured size and top-left corner of the label from the last DrawSizer; MouseClick uses
		/// them to place and size the edit box over the label.
		/// </summary>
		private SizeF	 _stringSize;
		private PointF	 _stringOrigin;
		private Region	 _textRegion = new Region();
		/// <summary>
		/// Set by any key in the edit box, so that losing focus without typing neither reparses the
		/// text nor fires ValueChanged.
		/// </summary>
		private	bool	_keyPressedInTextBox = false;
		private BlockPropertiesEnum _blockSizeProperty;
		/// <summary>
		/// While true, the label shows a trailing "+"; a button click or an accepted typed value
		/// clears it.
		/// </summary>
		private	bool	_multipleValuesSelected = true;
		private float	_buttonWidth = 8;
		private RectangleF _bounds;
		private	bool	_visible = true;
		/// <summary>
		/// Starts false, so the sizer ignores the mouse until a caller enables it.
		/// </summary>
		private bool		_enabled;
		private Color _backColor = Color.Yellow;
		private Color _foreColor = Color.Black;
		/// <summary>
		/// Opacity applied to every brush and pen: 125 while the pointer is outside the sizer, 255
		/// while it hovers over it.
		/// </summary>
		private int _alpha = 125;
		/// <summary>
		/// Hover area made of the bar's bounding box, both buttons and the label; it is rebuilt on
		/// each DrawSizer.
		/// </summary>
		private Region	_sizerRegion = new Region();

		#endregion


		#region properties


		/// <summary>
		/// The setters of X, Y, Size, Orientation, Arrows and Value each rebuild all paths, and the
		/// rebuild also invalidates the parent.
		/// </summary>
		internal float		X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
				SetGraphicsPath();
			}
		}

		internal float		Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
				SetGraphicsPath();
			}
		}


		internal float		Size 
		{
			get
			{
				return _size;
			}
			set
			{
				_size = value;
				SetGraphicsPath();
			}
		}


		internal Orientation	Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				_orientation = value;
				SetGraphicsPath();
			}
		}


		internal	float	Value
		{
			get
			{
				return _value;
			}
			set
			{
				// The value does not change the geometry; the rebuild is what invalidates the
				// parent, so the new number gets repainted.
				_value = value;
				SetGraphicsPath();
			}
		}

		internal	SizerArrows	Arrows
		{
			get
			{
				return _arrows;
			}
			set
			{
				_arrows = value;
				SetGraphicsPath();
			}
		}

		internal	Control		Parent
		{
			get
			{
				return _parent;
			}
			set
			{
				_parent = value;
			}
		}


		internal	Font		Font
		{
			get
			{
				// Always the parent's font; the sizer keeps none of its own.
				return _parent.Font;
			}
		}


		internal bool		MultipleValuesSelected
		{
			get
			{
				return _multipleValuesSelected;
			}
			set
			{
				_multipleValuesSelected = value;
			}
		}

		/// <summary>
		/// Diameter of each round button; a new width only takes effect at the next rebuild
		/// triggered by a geometry or value setter.
		/// </summary>
		internal	float	ButtonWidth
		{
			get
			{
				return _buttonWidth;
			}
			set
			{
				_buttonWidth = value;
			}
		}

		internal bool	Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		/// <summary>
		/// Colour changes do not repaint by themselves; they appear at the parent's next paint,
		/// with the current alpha applied.
		/// </summary>
		internal Color	BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				_backColor = value;
			}
		}


		internal Color	ForeColor
		{
			get
			{
				return _foreColor;
			}
			set
			{
				_foreColor = value;
			}
		}

		internal bool	Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		internal BlockPropertiesEnum BlockSizeProperty
		{
			get
			{
				return _blockSizeProperty;
			}
			set
			{
				_blockSizeProperty = value;
			}
		}


		/// <summary>
		/// Set only by DrawSizer, so it is empty before the first draw and stays out of date after
		/// a geometry change until the next paint.
		/// </summary>
		internal RectangleF		Bounds
		{
			get
			{
				return _bounds;
			}
		}


		#endregion

		#region construction


		/// <summary>
		/// The parent must not be null: the handlers attach to it, the edit box is added to its
		/// Controls, and SetGraphicsPath invalidates it.
		/// </summary>
		internal Sizer(Control parent)
		{
			_parent = parent;
			_parent.MouseClick	+= new MouseEventHandler(MouseClick);
			// WinForms reports the second of two quick clicks as a double click rather than a
			// click, so routing both to one handler lets rapid clicks on plus or minus count every
			// step.
			_parent.MouseDoubleClick += new MouseEventHandler(MouseClick);
			_parent.MouseMove	+= new MouseEventHandler(MouseMove);
			_textBox = new TextBox();
			_parent.Controls.Add(_textBox);
			_textBox.BorderStyle = BorderStyle.None;
			// Multiline lets the box take the measured label height instead of the fixed
			// single-line height.
			_textBox.Multiline = true;
			_textBox.Visible = false;
			_textBox.LostFocus += new EventHandler(_textBox_LostFocus);
			_textBox.KeyDown += new KeyEventHandler(_textBox_KeyDown);
			SetGraphicsPath();
		}


		#endregion


		#region event handlers


		/// <summary>
		/// Raises opacity to full inside the hover region and drops it outside, invalidating only
		/// when alpha actually changes so moves within one state cause no repaint. Over a button or
		/// the label it shows a hand cursor.
		/// </summary>
		private void MouseMove(object sender, MouseEventArgs e)
		{
			if (Enabled == true && Visible)
			{
				if (_sizerRegion.IsVisible(e.Location) == true && _alpha != 255)
				{
					_alpha = 255;
					_parent.Invalidate();
				}
				else
					if (_sizerRegion.IsVisible(e.Location) == false && _alpha != 125)
				{
					_alpha = 125;
					_parent.Invalidate();
				}

				if (_sizerRegion.IsVisible(e.Location) == true )
				{
					if (_minusGraphicsPath.IsVisible(e.Location) == true)
					{
						Cursor.Current = Cursors.Hand;
					}
					else
						if (_plusGraphicsPath.IsVisible(e.Location) == true)
					{
						Cursor.Current = Cursors.Hand;
					}
					else
						if (_textRegion.IsVisible(e.Location) == true)
					{
						Cursor.Current = Cursors.Hand;
					}
				}
			}
		}


		/// <summary>
		/// Any key marks the text as edited; Return hides the box, which takes focus away from it,
		/// so the commit happens in _textBox_LostFocus.
		/// </summary>
		private void _textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (Enabled == true)
			{
				_keyPressedInTextBox = true;

				if(e.KeyCode == Keys.Return)
				{
					_textBox.Visible = false;
				}
			}
		}


		/// <summary>
		/// Commits the text only if a key was pressed since the box opened. Convert.ToSingle parses
		/// with the current culture, matching _value.ToString used to fill the box. Empty or
		/// non-numeric text throws FormatException and is dropped, leaving Value and the "+" marker
		/// unchanged; either way the box is hidden. Example: typing 12.5 sets Value to 12.5, clears
		/// the marker and raises ValueChanged.
		/// </summary>
		private void _textBox_LostFocus(object sender, EventArgs e)
		{
			try
			{
				if (_keyPressedInTextBox == true)
				{
					// Going through the property rebuilds paths and invalidates the parent before
					// listeners are notified.
					this.Value = Convert.ToSingle(_textBox.Text);
					_multipleValuesSelected = false;
					_keyPressedInTextBox = false;
					this.FireValueChanged();
				}
			}
			catch (FormatException)
			{
				_keyPressedInTextBox = false;
			}
			catch (OverflowException)
			{
				_keyPressedInTextBox = false;
			}
			catch (Exception ex) 
			{
				throw ex;
			}

			_textBox.Visible = false;
		}


		/// <summary>
		/// Hit tests run in the order minus, plus, label, so where shapes overlap the buttons win.
		/// Buttons step Value by exactly 1 with no lower or upper limit, for example 3 becomes 2 or
		/// 4. A label click opens the edit box using the origin and size from the last draw; a
		/// click anywhere else hides the box.
		/// </summary>
		private void MouseClick(object sender, MouseEventArgs e)
		{
			if (Enabled == true && Visible == true)
			{
				if (_minusGraphicsPath.IsVisible(e.Location) == true)
				{
					_textBox.Visible = false;
					this.Value -= 1;
					_multipleValuesSelected = false;
					this.FireValueChanged();
				}
				else
					if (_plusGraphicsPath.IsVisible(e.Location) == true)
				{
					_textBox.Visible = false;
					this.Value += 1;
					_multipleValuesSelected = false;
					this.FireValueChanged();
				}
				else
					if (_textRegion.IsVisible(e.Location) == true)
				{
					_textBox.Text = _value.ToString();
					// Truncated to whole pixels because control location and size are integers.
					_textBox.Location = new Point((int) _stringOrigin.X, (int) _stringOrigin.Y);
					_textBox.Width = (int)_stringSize.Width;
					_textBox.Height = (int)_stringSize.Height;
					_textBox.Visible = true;
					_textBox.Focus();
				}
				else
				{
					_textBox.Visible = false;
				}
			}
		}


		#endregion


		#region methods


		internal void DrawSizer(Graphics g)
		{
			if (Visible == true)
			{
				SolidBrush backBrush = new SolidBrush(Color.FromArgb(_alpha, _backColor));
				SolidBrush foreBrush = new SolidBrush(Color.FromArgb(_alpha, _foreColor));
				Pen		   pen		 = new Pen(Color.FromArgb(_alpha, _foreColor));
				string	   text;

				g.FillPath(backBrush, _sizerGraphicsPath);
				g.DrawPath(pen, _sizerGraphicsPath);

				// The label is the value in current-culture format, with "+" appended while
				// several values are selected.
				text = _value.ToString();
				if (_multipleValuesSelected == true)
				{
					text += "+";
				}

				_stringSize = g.MeasureString(text, this.Font);
				// Horizontal labels are centred above the bar whatever the arrow style; for
				// example, X 100, Size 60 and a 20 by 14 label give an origin of (120, Y - 14).
				// Vertical labels sit right of the bar, 3 pixels above the buttons: at the middle
				// for Inside, at the bottom end for Outside.
				if (Orientation == Orientation.Horizontal)
				{
					_stringOrigin = new PointF(X + _size/2 - _stringSize.Width/2,  Y -_stringSize.Height);
				}
				else
					if (_arrows == SizerArrows.Inside)
				{
					_stringOrigin = new PointF(X + _sizerHeight, Y + _size/2 - _stringSize.Height - 3);
				}
				else
				{
					_stringOrigin = new PointF(X + _sizerHeight, Y + _size - _stringSize.Height - 3);
				}
				
				_textRegion.MakeEmpty();
				_textRegion.Union(new RectangleF(_stringOrigin, _stringSize));

				g.FillRectangle(backBrush, _stringOrigin.X, _stringOrigin.Y, _stringSize.Width, _stringSize.Height);
				g.DrawString(text, this.Font, foreBrush, _stringOrigin);

				g.FillPath(backBrush, _minusGraphicsPath);
				g.DrawPath(pen, _minusGraphicsPath);
				g.FillPath(backBrush, _plusGraphicsPath);
				g.DrawPath(pen, _plusGraphicsPath);

				// Brushes and the pen are made on every draw because their colours depend on the
				// current alpha.
				backBrush.Dispose();
				foreBrush.Dispose();
				pen.Dispose();

				_sizerRegion.MakeEmpty();
				// The bar's bounding box is used rather than its outline, so the gaps between
				// arrows and markers also count as hover area.
				_sizerRegion.Union(_sizerGraphicsPath.GetBounds());
				_sizerRegion.Union(_minusGraphicsPath);
				_sizerRegion.Union(_plusGraphicsPath);
				_sizerRegion.Union(_textRegion);
				_bounds = _sizerRegion.GetBounds(g);
			}
		}

		/// <summary>
		/// Rebuilds the bar outline for the current Orientation and Arrows, then the minus and plus
		/// button paths, and finally invalidates the parent. End markers are 2-pixel rectangles at
		/// X - 3 and X + Size, or at Y - 3 and Y + Size when vertical.
		/// </summary>
		private void SetGraphicsPath()
		{

			float bitSize	= 5f;
			float oldX, oldY;
			float newX, newY;
			float minusX	= 0f;
			float minusY	= 0f;
			float plusX		= 0f;
			float plusY		= 0f;
			

			_sizerGraphicsPath.Reset();

			// Each Outside arrow has a 4-pixel head and a 10 by 2 shaft beyond its marker. Tracing
			// the left arrow: tip at (X - 3, Y + 5), head corner at (X - 7, Y + 1), shaft from X -
			// 7 to X - 17 between Y + 4 and Y + 6, then back to the tip.
			if (Orientation == Orientation.Horizontal && _arrows == SizerArrows.Outside)
			{
				//	left arrow
				oldX = X - 3;
				oldY = Y + bitSize;
				newX	= oldX - 4;
				newY	= oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 10;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 2;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				
				newX = oldX + 10;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				_sizerGraphicsPath.AddRectangle(new RectangleF(X -3, Y, 2, _sizerHeight));

				//	right arrow
				_sizerGraphicsPath.AddRectangle(new RectangleF(X + _size, Y, 2, _sizerHeight));
				oldX = X + _size + 2;
				oldY = Y + bitSize;
				newX = oldX + 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 10;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 2;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				
				newX = oldX  - 10;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				//	text
				minusX = X + _size/2 - _buttonWidth - 1;
				minusY = Y + _sizerHeight + 1;
				plusX = X + _size/2 + 1;
				plusY = Y + _sizerHeight + 1;
			}
			else
				if (this.Orientation == Orientation.Horizontal && Arrows == SizerArrows.Inside)
			{
				_sizerGraphicsPath.AddRectangle(new RectangleF(X -3, Y, 2, _sizerHeight));

				//	left arrow
				oldX = X;
				oldY = Y + bitSize;
				newX = oldX + 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + _size - 8;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY - 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 4;
				newY = oldY + 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				//	right arrow
				oldX = newX;
				oldY = newY;
				newX = oldX  - 4;
				newY = oldY + 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY - 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - _size + 8;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 3;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				_sizerGraphicsPath.AddRectangle(new RectangleF(X + _size, Y, 2, _sizerHeight));

				//	text
				minusX = X + _size/2 - _buttonWidth - 1;
				minusY = Y + _sizerHeight + 1;
				plusX = X + _size/2 + 1;
				plusY = Y + _sizerHeight + 1;
			}
			else
				if (this.Orientation == Orientation.Vertical && Arrows == SizerArrows.Outside)
			{
				//	up arrow
				oldX = X + bitSize;
				oldY = Y - 3;
				newX = oldX + 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY - 10;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 2;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 10;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 4;
				newY = oldY + 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				//	up height marker
				_sizerGraphicsPath.AddRectangle(new RectangleF(X, Y - 3, _sizerHeight, 2));

				//	down arrow
				_sizerGraphicsPath.AddRectangle(new RectangleF(X, Y + _size, _sizerHeight, 2));
				oldX = X + bitSize;
				oldY = Y + _size + 2;
				newX = oldX + 4;
				newY = oldY + 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + 10;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 2;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY - 10;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				//	text
				plusY = Y + _size + 1;
				plusX = X + _sizerHeight + 2 + _buttonWidth;
				minusY = Y + _size + 1;
				minusX = X + _sizerHeight;
			}
			else
				if (this.Orientation == Orientation.Vertical && Arrows == SizerArrows.Inside)
			{
				//	up height marker
				_sizerGraphicsPath.AddRectangle(new RectangleF(X, Y - 3, _sizerHeight, 2));

				//	up arrow
				oldX = X + bitSize;
				oldY = Y;
				newX = oldX + 4;
				newY = oldY + 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY + _size - 8;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 4;
				newY = oldY + 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX;
				newY = oldY - _size + 8;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX - 3;
				newY = oldY;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);
				oldX = newX;
				oldY = newY;
				newX = oldX + 4;
				newY = oldY - 4;
				_sizerGraphicsPath.AddLine(oldX, oldY, newX, newY);

				//	down height marker
				_sizerGraphicsPath.AddRectangle(new RectangleF(X, Y + _size, _sizerHeight, 2));

				//	text
				plusY = Y + _size/2 + 1;
				plusX = X + _sizerHeight + 2 + _buttonWidth;
				minusY = Y + _size/2 + 1;
				minusX = X + _sizerHeight;
			}

			// Each button is a circle of ButtonWidth with a stroke inset 2 pixels from each side;
			// the IsVisible hit tests use the filled circle.
			_minusGraphicsPath.Reset();
			_minusGraphicsPath.AddEllipse(minusX, minusY, _buttonWidth, _buttonWidth);
			_minusGraphicsPath.AddLine(minusX + 2, minusY + _buttonWidth/2, minusX + _buttonWidth - 2, minusY + _buttonWidth/2);

			_plusGraphicsPath.Reset();
			_plusGraphicsPath.AddEllipse(plusX, plusY, _buttonWidth, _buttonWidth);
			_plusGraphicsPath.AddLine(plusX + 2, plusY + _buttonWidth/2, plusX + _buttonWidth - 2, plusY + _buttonWidth/2);
			// A new figure stops the vertical stroke from being joined to the end of the
			// horizontal one by a diagonal line.
			_plusGraphicsPath.StartFigure();
			_plusGraphicsPath.AddLine(plusX + _buttonWidth/2, plusY + 2, plusX + _buttonWidth/2, plusY + _buttonWidth - 2);

			_parent.Invalidate();
		}

		/// <summary>
		/// Passes null as the EventArgs, so handlers must not use their second argument.
		/// </summary>
		private void FireValueChanged()
		{
			if (this.ValueChanged != null)
			{
				ValueChanged(this, null);
			}
		}


		#endregion


		#region events

		internal event EventHandler ValueChanged;


		#endregion
	}
}
