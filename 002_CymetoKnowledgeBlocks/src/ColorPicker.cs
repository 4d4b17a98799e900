/*
 * Shows a colour swatch button that, on click, opens a ColorPickerMenu form below itself for
 * choosing a colour and a transparency percentage. The colour is held opaque in _color and the
 * transparency separately as 0 to 100, and the Color getter recombines them into an alpha. Menu
 * events update those fields, set ColorSet or TransparencySet and raise SelectedColorChanged,
 * while assigning Color clears both flags. SetBackColor and SetToolTipText refresh the swatch and
 * tooltip after each change, and the button's Paint handler adds corner marks for mixed state and
 * hatching when fully transparent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace Cymeto.KnowledgeBlocks
{
    public class ColorPicker : System.Windows.Forms.Control
    {
        #region Variables
        /// <summary>
        /// Held opaque; when its RGB matches a non-system known colour it becomes that named
        /// colour, so Name reads as a word in the tooltip.
        /// </summary>
        private System.Drawing.Color _color;
        private string _preText = "";
        /// <summary>
        /// Percentage 0 to 100, where 100 means fully transparent.
        /// </summary>
        private int _transparency;
        private ColorPickerMenu _menu = new ColorPickerMenu();
        private System.Drawing.Color _mapsToTransparent = System.Drawing.Color.FromArgb(255, 0, 255);
        private bool _multipleColorsSelected = false;
        private bool _multipleTransparencySelected = false;
        private bool _colorSet = false;
        private bool _transparencySet = false;
        /// <summary>
        /// Stays true after the menu hides itself on Deactivate; the click and mouse-enter handlers
        /// use it so a click that closes the menu does not reopen it.
        /// </summary>
        private bool _expanded = false;
        private int _multiColorSelectSize = 5;
        private System.Drawing.Image _image;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTipColor;
        private System.Windows.Forms.Button _button;
        #endregion

        #region Properties
        public System.Drawing.Color Color
        {
            get
            {
                // Alpha is 255 − round(_transparency × 2.55): 40% gives 255 − 102 = 153, and 100%
                // gives 0.
                return System.Drawing.Color.FromArgb(255 - System.Convert.ToByte(_transparency * 2.55), _color);
            }
            set
            {
                // Drops the alpha, then takes the first known, non-system, non-transparent colour
                // with the same RGB, so (255, 0, 0) is stored as the named Red.
                _color = System.Drawing.Color.FromArgb(value.R, value.G, value.B);
                foreach (String name in System.Enum.GetNames(typeof(System.Drawing.KnownColor)))
                {
                    System.Drawing.Color c = Color.FromName(name);
                    if (!c.IsSystemColor && c.A != 0)
                    {
                        if (c.R == _color.R && c.G == _color.G && c.B == _color.B)
                        {
                            _color = c;
                            break;
                        }
                    }
                }
                _menu.IsSettingTransparency = true;
                // Alpha maps back to a percentage: A = 128 gives 128 / 2.55 ≈ 50.2, rounded to 50,
                // so 100 − 50 = 50% transparent.
                _menu.tbTransparency.Value = 100 - System.Convert.ToInt32(value.A / 2.55);
                _menu.IsSettingTransparency = false;
                _transparency = 100 - System.Convert.ToInt32(value.A / 2.55);

                SetBackColor();
                SetToolTipText();
                // Cleared last, so a value assigned from code counts as unchanged by the user.
                _colorSet = false;
                _transparencySet = false;
            }
        }
        public System.Drawing.Color ColorWithoutTransparency
        {
            get
            {
                return _color;
            }
        }
        /// <summary>
        /// Returns the same alpha byte (0 to 255) that the Color getter uses, not the 0 to 100
        /// percentage.
        /// </summary>
        public int Transparency
        {
            get
            {
                return 255 - System.Convert.ToByte(_transparency * 2.55);
            }
        }
        public bool MultipleColorsSelected
        {
            get { return _multipleColorsSelected; }
            set { _multipleColorsSelected = value; }
        }
        public bool MultipleTrasparencySelected
        {
            get { return _multipleTransparencySelected; }
            set { _multipleTransparencySelected = value; }
        }
        public bool ColorSet
        {
            get { return _colorSet; }
        }
        public bool TransparencySet
        {
            get { return _transparencySet; }
        }
        public string PreText
        {
            get { return _preText; }
            set { _preText = value; }
        }
        /// <summary>
        /// Pixels of this colour in Image become transparent. The Bitmap is changed in place, so an
        /// earlier key colour stays transparent; Image must hold a Bitmap for the cast.
        /// </summary>
        public System.Drawing.Color MapsToTransparent
        {
            get { return _mapsToTransparent; }
            set
            {
                _mapsToTransparent = value;
                if (_image != null)
                {
                    Bitmap image = (Bitmap)_image;
                    image.MakeTransparent(_mapsToTransparent);
                }
            }
        }
        public Image Image
        {
            get { return _image; }
            set
            {
                _image = value;
                if (_image != null)
                {
                    Bitmap image = (Bitmap)_image;
                    image.MakeTransparent(_mapsToTransparent);
                }
                SetBackColor();
            }
        }
        public ImageLayout ImageLayout
        {
            get { return _button.BackgroundImageLayout; }
            set { _button.BackgroundImageLayout = value; }
        }
        public FlatStyle FlatStyle
        {
            get { return _button.FlatStyle; }
            set { _button.FlatStyle = value; }
        }
        public FlatButtonAppearance FlatAppearence
        {
            get { return _button.FlatAppearance; }
        }
        /// <summary>
        /// Reports the menu form's visibility, not the _expanded field.
        /// </summary>
        public bool Expanded
        {
            get { return _menu.Visible; }
        }
        #endregion
        #region Events
        #region SelectedColorChanged
        public event EventHandler SelectedColorChanged;
        #endregion
        #region BeforeExpandedChanged
        public event EventHandler BeforeExpandedChanged;
        #endregion
        #region AfterExpandedChanged
        public event EventHandler AfterExpandedChanged;
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// The button is added to Controls here rather than in InitializeComponent, and the menu's
        /// events are wired once.
        /// </summary>
        public ColorPicker()
        {
            InitializeComponent();
            _button.Location = new Point(0, 0);
            this.Controls.Add(_button);
            toolTipColor.Active = true;
            SetToolTipText();

            _menu.SelectedColorChanged += new EventHandler(MenuSelectedColorChanged);
            _menu.SelectedTransparencyChanged += new EventHandler(MenuSelectedTransparencyChanged);
            _menu.Deactivate += new EventHandler(_menu_Deactivate);
            _button.Paint += new PaintEventHandler(_button_Paint);
        }
        #endregion
        #region OnPaint
        private void _button_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Mixed state puts 5-pixel red, green, blue and yellow squares in the button's
            // corners; at 100% transparency a half-transparent black diagonal hatch covers the
            // control.
            if (_multipleColorsSelected || _multipleTransparencySelected)
            {
                e.Graphics.FillRectangle(Brushes.Red, _button.ClientRectangle.X, _button.ClientRectangle.Y, _multiColorSelectSize, _multiColorSelectSize);
                e.Graphics.FillRectangle(Brushes.Green, _button.ClientRectangle.Right - _multiColorSelectSize, _button.ClientRectangle.Y, _multiColorSelectSize, _multiColorSelectSize);
                e.Graphics.FillRectangle(Brushes.Blue, _button.ClientRectangle.Right - _multiColorSelectSize, _button.ClientRectangle.Bottom - _multiColorSelectSize, _multiColorSelectSize, _multiColorSelectSize);
                e.Graphics.FillRectangle(Brushes.Yellow, _button.ClientRectangle.X, _button.ClientRectangle.Bottom - _multiColorSelectSize, _multiColorSelectSize, _multiColorSelectSize);
            }
            if(_transparency == 100)
            {
                using (System.Drawing.Drawing2D.HatchBrush h = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal, Color.FromArgb(125, Color.Black), Color.Transparent))
                {
                    e.Graphics.FillRectangle(h, this.ClientRectangle);
                }
            }
        }
        #endregion

        #region Methods
        #region _menu_Deactivate
        private void _menu_Deactivate(object sender, EventArgs e)
        {
            ExpandCollapseMenu(false);
        }
        #endregion
        #region MenuSelectedTransparencyChanged
        private void MenuSelectedTransparencyChanged(object sender, EventArgs e)
        {
            _transparency = _menu.tbTransparency.Value;
            _transparencySet = true;
            if (SelectedColorChanged != null)
                SelectedColorChanged(this, null);
            SetBackColor();
            SetToolTipText();
        }
        #endregion
        #region MenuSelectedColorChanged
        private void MenuSelectedColorChanged(object sender, EventArgs e)
        {
            System.Drawing.Color c = _menu.Color;
            // Ignores a colour whose Name is "0", as Color.Empty reports, and a re-pick of the
            // current colour; the swatch is refreshed either way.
            if (c.Name != "0" && c != _color)
            {
                _color = c;
                _colorSet = true;
                // Picking a colour while fully transparent makes it opaque (0%) so the choice
                // shows, unless transparency is mixed or already set by the user; this change then
                // counts as a user setting.
                if (_transparency == 100 && !_multipleTransparencySelected && !_transparencySet)
                {
                    _transparency = 0;
                    _transparencySet = true;
                }
                if (SelectedColorChanged != null)
                {
                    SelectedColorChanged(this, null);
                }
            }
            SetBackColor();
            SetToolTipText();
        }
        #endregion
        #region SetBackColor
        private void SetBackColor()
        {
            if (_image != null)
                _button.BackgroundImage = _image;
            else
                _button.BackgroundImage = null;
            if (_multipleColorsSelected || _multipleTransparencySelected)
            {
                _button.BackColor = Color.White;
            }
            else
            {
                _button.BackColor = _color;
            }
        }
        #endregion
        #region Methods
        #region SetToolTipText
        private void SetToolTipText()
        {
            // With PreText "Fill: " this builds "Fill: Red (40% Transparent)", or "Fill: Multiple
            // colors selected (--%)" when mixed; at 100% the text becomes PreText + "
            // Transparent". Both the control and the docked button get the tip.
            string toolTipText = "";
            toolTipText = _preText;
            if (_multipleColorsSelected)
            {
                toolTipText = toolTipText + "Multiple colors selected ";
            }
            else
            {
                toolTipText = toolTipText + _color.Name + " ";
            }
            if (_multipleTransparencySelected)
            {
                toolTipText = toolTipText + "(--%)";
            }
            else
            {
                toolTipText = toolTipText + "(" + _transparency + "% Transparent)";
            }
            if (_transparency == 100)
            {
                toolTipText = _preText + " Transparent";
            }
            toolTipColor.SetToolTip(this, toolTipText);
            toolTipColor.SetToolTip(_button, toolTipText);
        }
        #endregion
        #endregion
        #region _image_Click
        /// <summary>
        /// With the menu open, a click closes it. When Deactivate has already hidden the menu
        /// during this click, _expanded is still true and the click only clears it, so the menu is
        /// not reopened.
        /// </summary>
        private void _image_Click(object sender, System.EventArgs e)
        {
            if (_expanded && _menu.Visible)
            {
                ExpandCollapseMenu(false);
                _expanded = false;
            }
            else if (!_expanded)
            {
                ExpandCollapseMenu(true);
            }
            else
                _expanded = false;
        }
        #endregion
        #region _image_MouseEnter
        /// <summary>
        /// After the menu closed through a click elsewhere, _expanded is still true; entering the
        /// button clears it so the next click opens the menu.
        /// </summary>
        private void _button_MouseEnter(object sender, System.EventArgs e)
        {
            if (!_menu.Visible && _expanded)
                _expanded = false;
        }
        #endregion
        #region ExpandCollapseMenu
        private void ExpandCollapseMenu(bool expand)
        {
            // Both events fire for either direction, even when the menu is already hidden.
            if (BeforeExpandedChanged != null)
                BeforeExpandedChanged(this, null);
            if (expand)
            {
                // Places the menu just below the control and clamps it to the control's screen: on a
                // 1920-pixel-wide screen, a 200-pixel menu starting at x 1800 moves to x 1720.
                Point p = PointToScreen(_button.Location);
                int left = p.X;
                int top = p.Y + this.Height;
                Rectangle screen = Screen.FromControl(this).Bounds;
                if (left + _menu.Width > screen.Right)
                {
                    left = screen.Right - _menu.Width;
                }
                if (top + _menu.Height > screen.Bottom)
                {
                    top = screen.Bottom - _menu.Height;
                }
                _menu.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                _menu.Location = new Point(left, top);
                _menu.Show();
                _expanded = true;
            }
            else
            {
                _menu.Hide();
            }
            if (AfterExpandedChanged != null)
                AfterExpandedChanged(this, null);
        }
        #endregion

        #region Dispose method for the program
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_menu != null)
                {
                    _menu.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region InitializeComponent
        /// <summary>
        /// The button fills the control, and clicks on either go to _image_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTipColor = new System.Windows.Forms.ToolTip(this.components);
            this._button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _button
            // 
            this._button.BackColor = System.Drawing.Color.Transparent;
            this._button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._button.Dock = System.Windows.Forms.DockStyle.Fill;
            this._button.Location = new System.Drawing.Point(0, 0);
            this._button.Margin = new System.Windows.Forms.Padding(0);
            this._button.Name = "_button";
            this._button.Size = new System.Drawing.Size(16, 16);
            this._button.TabIndex = 0;
            this._button.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this._button.UseVisualStyleBackColor = false;
            this._button.Click += new System.EventHandler(this._image_Click);
            this._button.MouseEnter += new System.EventHandler(_button_MouseEnter);
            // 
            // ColorPicker
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Size = new System.Drawing.Size(16, 16);
            this.Click += new System.EventHandler(this._image_Click);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
