using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Imaging;

namespace Cymeto.KnowledgeBlocks
{
    #region CymetoControl

    [Serializable()]
    public abstract class CymetoControl
    {
        #region Fields

        private Color _foreColor = Color.Black;
        private float _borderWidth = 1F;
        private Color _selectedBorderColor = Color.Orange;
        private Color _borderColor = Color.Black;
        private Color _backColor = Color.LightSkyBlue;
        private bool _enabled = true;
        private string _toolTipText = "";
        private bool _mouseOverControl;
        [NonSerialized()]
        private CymetoPanel _parent;

        #endregion Fields

        #region Constructors

        public CymetoControl()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The Parent propery provides a reference to the
        /// CymetoPanel that this CymetoControl is being 
        /// displayed on.
        /// </summary>
        public virtual CymetoPanel Parent
        {
            get { return _parent; }
            set
            {
                DisposeParentMouseEvents();
                _parent = value;
                InitParentMouseEvents();
            }
        }

        private Point _location;
        /// <summary>
        /// The Location property is the current location
        /// of the CymetoControl relative to the CymetoPanel
        /// that this cymetoControl is being displayed on.
        /// </summary>
        public virtual Point Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                }
            }
        }

        private float _width;
        /// <summary>
        /// The Width property is the current width of the CymetoControl.
        /// </summary>
        public virtual float Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (value < _minWidth)
                {
                    _width = _minWidth;
                }
                else
                {
                    _width = value;
                }
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                }
            }
        }

        private float _minWidth;
        /// <summary>
        /// The MinWidth propery is the minimum width of the CymetoControl.
        /// No matter what value is passed to Width, if it is less than
        /// MinWidth then Width will be set to MinWidth.
        /// </summary>
        public virtual float MinWidth
        {
            get { return _minWidth; }
            set 
            {
                _minWidth = value;
                if (_width < _minWidth)
                {
                    _width = _minWidth;
                }
                if(Parent != null)
                {
                    Parent.ChangesSaved = false;
                }
            }
        }
        
        private float _height;
        /// <summary>
        /// The Height property is the current Height of a CymetoControl.
        /// </summary>
        public virtual float Height
        {
            get { return _height; }
            set 
            { 
                _height = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                }
            }
        }

        private Font _font;
        /// <summary>
        /// Font is the current font used to render text to the display with.
        /// </summary>
        public virtual Font Font
        {
            get 
            {
                if (_font == null && Parent != null)
                {
                    return Parent.Font;
                }
                return _font; 
            }
            set 
            {
                _font = value;
                if (FontChanged != null)
                {
                    FontChanged(this, null);
                }
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }


        /// <summary>
        /// The BackColor is the color used to fill the interior of 
        /// the CymetoControl.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set 
            { 
                _backColor = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }
        /// <summary>
        /// The ForeColor is the color used to paint the font with.
        /// </summary>
        public virtual Color ForeColor
        {
            get { return _foreColor; }
            set
            {
                _foreColor = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// The Bounds property is a read only property of type
        /// RectangleF that defines the physical bounds of
        /// a CymetoControl in the coordinate system of the 
        /// CymetoPanel that it is a child of. If the Location
        /// of a CymetoControl is set, than the Bounds will change
        /// accordingly. If the Width or Height are set to change the
        /// size of the control, then the Bounds will change shape to
        /// reflect the new size.
        /// </summary>
        public virtual RectangleF Bounds
        {
            get
            {
                return new RectangleF(
                    (float)_location.X, (float)_location.Y, 
                    this._width, this._height);
            }
        }

        private string _text;
        /// <summary>
        /// Text is the text that is visually displayed to the user.
        /// </summary>
        public virtual string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// PrintBounds calculates the bounds of the block as they appear in printing.
        /// </summary>
        public virtual RectangleF PrintBounds
        {
            get
            {
                return new RectangleF(
                    this._location.X - (this._borderWidth / 2.0F),
                    this._location.Y - (this._borderWidth / 2.0F),
                    this._width + this._borderWidth,
                    this._height + this._borderWidth);
            }
        }

        /// <summary>
        /// The BorderWidth is the number of physical pixels that the border 
        /// of a CymetoControl will occupy. That is, the number of pixels that 
        /// surround a CymetoControl to create a Block appearance to the object.
        /// </summary>
        public float BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                _borderWidth = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// Set the foreground color of the border of the block.
        /// </summary>
        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                if (Parent != null)
                {
                    Parent.ChangesSaved = false;
                    Parent.Invalidate();
                }
            }
        }

        /// <summary>
        /// Set the color that the CymetoControl uses to indicate to the user
        /// that it has been selected.
        /// </summary>
        public Color SelectedBorderColor
        {
            get { return _selectedBorderColor; }
            set 
            {
                _selectedBorderColor = value;
            }
        }

        private bool _isSelected;
        /// <summary>
        /// Indicates whether the block has been selected or not.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Indicates whether a CymetoControl is enabled or not.
        /// If a CymetoControl's Enabled is false, no events can be
        /// passed to it.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>
        /// Allows developers to interface sub-elements of CymetoControl's with user
        /// interface components that need to deactivate when control elements in the
        /// ControlPanel become active.
        /// </summary>
        public virtual bool SubElementHasFocus
        {
            get { return _hasFocus; }
            set { _hasFocus = value; }
        }

        private bool _hasFocus;

        /// <summary>
        /// ToolTipText is the message that appears in a yellow box when a user 
        /// places their pointing device over a CymetoControl and waits a few seconds.
        /// </summary>
        public string ToolTipText
        {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }

        #endregion Properties

        #region Events

        /// <summary>
        /// Occurs when CymetoControl is clicked by the user
        /// </summary>
        public event MouseEventHandler MouseClick;

        /// <summary>
        /// Occurs when a CymetoControl is double clicked by the user
        /// </summary>
        public event MouseEventHandler MouseDoubleClick;

        /// <summary>
        /// Occurs when a CymetoControl is released by the user
        /// </summary>
        public event MouseEventHandler MouseUp;

        /// <summary>
        /// Occurs when a CymetoControl is pressed and held down by the user
        /// </summary>
        public event MouseEventHandler MouseDown;

        /// <summary>
        /// Occurs when a CymetoControl is moved over by the user
        /// </summary>
        public event MouseEventHandler MouseMove;

        /// <summary>
        /// Occurs when the mouse enters a CymetoControl
        /// </summary>
        public event MouseEventHandler MouseEnter;   

        /// <summary>
        /// Occurs when the mouse leaves a CymetoControl
        /// </summary>
        public event MouseEventHandler MouseLeave;

        /// <summary>
        /// Occurs after the font of the CymetoControl object has been changed
        /// </summary>
        public event EventHandler FontChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// The Paint method is used when creating new CymetoControl Types, and is
        /// used to paint the object for rendering purposes.
        /// </summary>
        /// <param name="g">
        /// Methods will paint themselves to the parent CymetoPanel with a cooresponding Graphics object.
        /// </param>
        public virtual void Paint(Graphics g)
        {
           
        }

        /// <summary>
        /// PaintSelectionPaths draws the selection border around a selected block.
        /// The block selected last is drawn with a thicker border, so that it can be
        /// told apart from the other selected blocks.
        /// </summary>
        /// <param name="g">
        /// Methods will paint to ontop of the block with a cooresponding Graphics object.
        /// </param>
        /// <param name="numberOfControlsSelected">
        /// The index of the last block selected (-1).
        /// </param>
        public virtual void PaintSelectionPaths(Graphics g, int numberOfControlsSelected)
        {
            Pen selectionPen = new Pen(this._selectedBorderColor);
            
            if (this._parent != null)
            {
                if(this._parent.SelectedCymetoControls.IndexOf(this) ==
                    this._parent.SelectedCymetoControls.Count - 1)
                {
                    selectionPen.Width = (2F / (float)this._parent.ScaleFactor);
                }
            }
            
            g.DrawRectangle(
                selectionPen,
                (float)this.Location.X,
                (float)this.Location.Y,
                this.Width,
                this.Height);

            selectionPen.Dispose();                                
        }

        /// <summary>
        /// The purpose of the BlockVisible method is to indicate the processes
        /// described in the SelectionStyle and SelectionPath of which blocks are
        /// to be included in the selection process.  Not every block that falls
        /// within a selection rectangle or contour should be included.  Therefore
        /// the BlockVisible method is overridden and the lexicon that cymetoControl
        /// Types share is used to determine which blocks to include in the selection
        /// process.
        /// </summary>
        /// <param name="selectionStyle">
        /// This Parameter takes one of options whether encompassed by the
        /// selection region, or just touching the selection region indicating
        /// the extent that the block is visible to the selection process.
        /// </param>
        /// <param name="rectangleBounds">
        /// Contains the coordinates of the minimum bounding box that contains all
        /// other selection block bounding boxes.
        /// </param>
        /// <returns>
        /// If the block is to be included in the selection process this
        /// method returns true.
        /// </returns>
        public virtual bool BlockVisible(SelectionType selectionStyle, RectangleF rectangleBounds)
        {
            switch (selectionStyle)
            {
                case SelectionType.Enclose:
                    if (rectangleBounds.Contains(this.Bounds) == true)
                    {
                        return true;
                    }
                    break;

                case SelectionType.Intersect:
                    if (rectangleBounds.IntersectsWith(this.Bounds) == true)
                    {
                        return true;
                    }
                    break;                
            }

            return false;
        }

        /// <summary>
        /// BlockVisible indicates whether a point falls within the bounds
        /// of a CymetoControl.
        /// </summary>
        /// <param name="mousePosition">
        /// The position to check to see if it falls within the coordinates
        /// that BlockVisible considers to be a part of the source CymetoControl.
        /// </param>
        /// <returns>
        /// If the point does fall inside the coordinates of a CymetoControl
        /// this method returns true.
        /// </returns>
        public virtual bool BlockVisible(PointF mousePosition)
        {
            if (this.Bounds.Contains(mousePosition))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Delegates the processing of the MouseClick Event to the
        /// OnMouseClick method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseClick event.
        /// </param>
        protected virtual void OnMouseClick(MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// Delegates the processing of the MouseUp Event to the
        /// OnMouseUp method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseUp event.
        /// </param>
        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Delegates the processing of the MouseDown event to the OnMouseDwon
        /// method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseDown event.
        /// </param>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// Delegates the processing of the MouseMove event to the OnMouseMove
        /// method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseMove event.
        /// </param>
        protected virtual void OnMouseMove(MouseEventArgs e)
        {
           
        }

        /// <summary>
        /// Delegates the processing of the MouseDoubleClick event to the 
        /// OnMouseDoubleClick method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseDoubleClick event.
        /// </param>
        protected virtual void OnMouseDoubleClick(MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Delegates the processing of the MouseEnter event to the 
        /// OnMouseEnter method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseEnter event.
        /// </param>
        protected virtual void OnMouseEnter(MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Delegates the processing of the MouseLeave event to the 
        /// OnMouseLeave method.
        /// </summary>
        /// <param name="e">
        /// Contains specific information about the MouseLeave event.
        /// </param>
        protected virtual void OnMouseLeave(MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Delegates the processing of the ParentViewRegionChanged event
        /// to the OnParentViewRegionChanged method.
        /// </summary>
        /// <param name="sender">
        /// A reference to the object that raised this event.
        /// </param>
        /// <param name="e">
        /// Contains specific information about the ParentViewRegionChanged event.
        /// </param>
        protected virtual void OnParentViewRegionChanged(object sender, EventArgs e)
        {
            
        }

        private void InitParentMouseEvents()
        {
            if (this._parent != null)
            {
                this._parent.MouseClick += new MouseEventHandler(ParentMouseClick);
                this._parent.MouseDoubleClick += new MouseEventHandler(ParentMouseDoubleClick);
                this._parent.MouseMove += new MouseEventHandler(ParentMouseMove);
                this._parent.MouseDown += new MouseEventHandler(ParentMouseDown);
                this._parent.MouseUp += new MouseEventHandler(ParentMouseUp);
                this._parent.ViewRegionChanged += new EventHandler(ParentViewRegionChanged);
            }
        }

        private void DisposeParentMouseEvents()
        {
            if (this._parent != null)
            {
                this._parent.MouseClick -= new MouseEventHandler(ParentMouseClick);
                this._parent.MouseDoubleClick -= new MouseEventHandler(ParentMouseDoubleClick);
                this._parent.MouseMove -= new MouseEventHandler(ParentMouseMove);
                this._parent.MouseDown -= new MouseEventHandler(ParentMouseDown);
                this._parent.MouseUp -= new MouseEventHandler(ParentMouseUp);
                this._parent.ViewRegionChanged -= new EventHandler(ParentViewRegionChanged);
            }
        }

        private void SetMouseOverControl(bool mouseOverControl, MouseEventArgs e)
        {
            if (this._mouseOverControl && !mouseOverControl) //Needs to be set to false
            {
                this._mouseOverControl = mouseOverControl;
                if (this.MouseLeave != null)
                {
                    this.MouseLeave(this, e);
                }
                this.OnMouseLeave(e);
            }
            else if (!this._mouseOverControl) //Needs to be set to true       
            {
                if (mouseOverControl)
                {
                    this._mouseOverControl = mouseOverControl;
                    if (this.MouseEnter != null)
                    {
                        this.MouseEnter(this, e);
                    }
                    this.OnMouseEnter(e);
                }
            } 
        }

        private void ParentMouseClick(object sender, MouseEventArgs e)
        {
            if (this.BlockVisible(this._parent.MouseLocation) && this._enabled)
            {
                if (this.MouseClick != null)
                {
                    this.MouseClick(this, e);
                }
                this.OnMouseClick(e);
            }
        }

        private void ParentMouseUp(object sender, MouseEventArgs e)
        {
            if (this.BlockVisible(this._parent.MouseLocation) && this._enabled)
            {
                if (this.MouseUp != null)
                {
                    this.MouseUp(this, e);
                }
                this.OnMouseUp(e);
            }
        }

        private void ParentMouseDown(object sender, MouseEventArgs e)
        {
            if (this.BlockVisible(this._parent.MouseLocation) && this._enabled)
            {
                if (this.MouseDown != null)
                {
                    this.MouseDown(this, e);
                }
                this.OnMouseDown(e);
            }
        }

        private void ParentMouseMove(object sender, MouseEventArgs e)
        {
            if (this.BlockVisible(this._parent.MouseLocation) && this._enabled)
            {
                if (this.MouseMove != null)
                {
                    this.MouseMove(this, e);
                }
                this.OnMouseMove(e);
                SetMouseOverControl(true, e);
            }
            else
            {
                SetMouseOverControl(false, e);
            }
        }

        private void ParentMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.BlockVisible(this._parent.MouseLocation) && this._enabled)
            {
                if (this.MouseDoubleClick != null)
                {
                    this.MouseDoubleClick(this, e);
                }
                this.OnMouseDoubleClick(e);
            }
        }

        private void ParentViewRegionChanged(object sender, EventArgs e)
        {
            this.OnParentViewRegionChanged(sender, e);
        }

        #endregion Methods
    }

    #endregion CymetoControl
}
