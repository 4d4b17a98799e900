/*
 * Draws a clickable text label on a parent control that shows one of three states: plain text when
 * Checked, a red X when Unchecked, and a thicker dashed red X when Indeterminate. The parent's
 * paint code must call DrawTriStater, which records the label rectangle that the mouse handlers
 * hit-test against; a click inside it changes the state and raises StateChanged.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	internal class TriStater
	{

		#region fields

		private CheckState		_currentState;
		private string			_text;
		private bool			_visible = true;
		/// <summary>
		/// Starts false, so clicks are ignored until a caller enables it.
		/// </summary>
		private bool			_enabled;
		private Point			_location;
		private RectangleF		_textBounds;
		private Control			_parent;
		private BlockPropertiesEnum _blockProperty;
		private Font			_font;

		#endregion

		#region events
		
		internal event EventHandler		StateChanged;

		#endregion

		#region properties

		/// <summary>
		/// Setting the state here neither repaints nor raises StateChanged, unlike a click.
		/// </summary>
		internal CheckState CurrentState
		{
			get
			{
				return _currentState;
			}
			set
			{
				_currentState = value;
			}
		}


		internal string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				_parent.Invalidate();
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


		internal Point Location
		{
			get
			{
				return _location;
			}
			set
			{
				_location = value;
			}
		}


		internal Control Parent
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


		internal bool Enabled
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

		internal BlockPropertiesEnum BlockProperty
		{
			get
			{
				return _blockProperty;
			}
			set
			{
				_blockProperty = value;
			}
		}


		/// <summary>
		/// Falls back to the parent's font while none has been set.
		/// </summary>
		internal	Font	Font
		{
			get 
			{ 
				if (_font == null)
				{
					return _parent.Font;
				}
				else
				{
					return _font;
				}
			}
			set { _font = value; }
		}


		#endregion


		#region construction


		internal TriStater(Control parent)
		{
			_parent = parent;
			_parent.MouseClick	+= new MouseEventHandler(MouseClick);
			// Double clicks also toggle, so two quick clicks flip the state twice.
			_parent.MouseDoubleClick += new MouseEventHandler(MouseClick);
			_parent.MouseMove	+= new MouseEventHandler(MouseMove);
		}


		#endregion


		#region event handlers

		private void MouseMove(object sender, MouseEventArgs e)
		{
			if (_textBounds.Contains(e.Location) == true && Enabled == true && Visible)
			{
				Cursor.Current = Cursors.Hand;
			}
		}


		/// <summary>
		/// Checked and Unchecked swap, and Indeterminate always goes to Checked, so Indeterminate
		/// can only be reached by setting CurrentState. StateChanged gets null EventArgs and fires
		/// before the repaint request.
		/// </summary>
		private void MouseClick(object sender, MouseEventArgs e)
		{
			if (_textBounds.Contains(e.Location) == true && Enabled == true && Visible)
			{
				if (_currentState == CheckState.Checked)
				{
					_currentState = CheckState.Unchecked;
				}
				else if (_currentState == CheckState.Unchecked)
				{
					_currentState = CheckState.Checked;
				}
				else if (_currentState == CheckState.Indeterminate)
				{
					_currentState = CheckState.Checked;
				}

				if (StateChanged != null)
				{
					StateChanged(this, null);
				}

				_parent.Invalidate();
			}
		}


		#endregion


		internal void DrawTriStater(Graphics g)
		{
			if (_visible)
			{
				SizeF	 stringSize = g.MeasureString(_text, this.Font);

				// Only this draw sets the hit rectangle, so no click or hover is recognised before
				// the first paint.
				_textBounds = new RectangleF(_location, stringSize);

				g.FillRectangle(Brushes.Yellow, _textBounds);

				Pen pen	= new Pen(Color.Black);

				g.DrawString(_text, this.Font, Brushes.Black, _location);
				if (_currentState == CheckState.Unchecked)
				{
					pen.Color = Color.Red;
					g.DrawLine(pen, _textBounds.X, _textBounds.Y, _textBounds.Right, _textBounds.Bottom);
					g.DrawLine(pen, _textBounds.X, _textBounds.Bottom, _textBounds.Right, _textBounds.Y);
				}
				else if (_currentState == CheckState.Indeterminate)
				{
					pen.Width = 2;
					pen.Color = Color.Red;
					pen.DashStyle = DashStyle.Custom;
					// Dash and gap lengths are multiples of the pen width, giving 8-pixel dashes
					// and 6-pixel gaps at width 2.
					pen.DashPattern = new float[] {4.0F, 3.0F};
					g.DrawLine(pen, _textBounds.X, _textBounds.Y, _textBounds.Right, _textBounds.Bottom);
					g.DrawLine(pen, _textBounds.X, _textBounds.Bottom, _textBounds.Right, _textBounds.Y);
				}

				pen.Dispose();
			}
		}
	}
}
