/*
 * Shows a borderless, topmost pop-up that paints the non-system named colours as a grid of small
 * swatches above a 0 to 100 transparency slider. GetColors builds a DataTable holding a grid cell
 * for each colour. OnPaint draws the swatches from it and sizes the form around them, and
 * GetColorAtPoint inverts the same geometry to turn a mouse position into a colour for clicks and
 * tooltips. A click stores the colour and raises SelectedColorChanged; slider moves raise
 * SelectedTransparencyChanged unless _isSettingTransparency is set. Losing activation hides the
 * form and may reset the owning appearance picker's SettingColorProperty.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public partial class ColorPickerMenu : Form
    {
        /// <summary>
        /// Swatch width and height in pixels. OnPaint and GetColorAtPoint both derive positions
        /// from these and the gap fields below, so the drawn grid and the hit test stay aligned
        /// only while both formulas use the same values.
        /// </summary>
        private int _colorWidth = 10;
        private int _colorHeight = 10;
        /// <summary>
        /// Gap after column 0 only; the Y gap separates every row, and
        /// _secondaryDistanceBetweenColorsX separates all later columns from each other.
        /// </summary>
        private int _primaryDistanceBetweenColorsX = 5;
        private int _primaryDistanceBetweenColorsY = 2;
        private int _secondaryDistanceBetweenColorsX = 2;
        /// <summary>
        /// One row per palette colour with Color, Name and grid X and Y columns; built once in the
        /// constructor and not written afterwards.
        /// </summary>
        private DataTable _colors;
        /// <summary>
        /// Holds RGB only when set through the Color property, or the named swatch colour when set
        /// by a click.
        /// </summary>
        private Color _color;
        /// <summary>
        /// While true, slider changes still update the label and tooltip but do not raise
        /// SelectedTransparencyChanged.
        /// </summary>
        private bool _isSettingTransparency = false;
        /// <summary>
        /// Must hold a KnowledgeBlockAppearancePicker before the form is deactivated, because
        /// OnDeactivate casts it to that type.
        /// </summary>
        private Control _parentControl;
        /// <summary>
        /// Name of the colour last put in the tooltip, so mouse moves only touch the tooltip when
        /// the cell under the pointer changes.
        /// </summary>
        private string _lastToolTipColorText = "";

        #region Properties
        public Color Color
        {
            get { return _color; }
            set
            {
                // Only the RGB channels are kept; the alpha channel becomes the slider position
                // instead.
                _color = Color.FromArgb(value.R, value.G, value.B);
                _isSettingTransparency = true;
                // Maps alpha 0 to 255 onto slider 100 to 0: A = 255 gives 100 - 100 = 0, A = 128
                // gives 100 - 50 = 50, A = 0 gives 100. The flag around the assignment keeps this
                // programmatic change from raising SelectedTransparencyChanged.
                tbTransparency.Value = 100 - (int)(value.A / 2.55);
                _isSettingTransparency = false;
            }
        }
        /// <summary>
        /// Raw slider position, 0 to 100 as limited by the slider's Maximum.
        /// </summary>
        public int Transparency100 { get { return tbTransparency.Value; } }
        /// <summary>
        /// Converts the slider back to a 0 to 255 alpha scale: slider 0 gives 255, 50 gives 255 -
        /// 127.5, truncated to 127, and 100 gives 0.
        /// </summary>
        public int Transparency255
        {
            get
            {
                return (int)(255d - tbTransparency.Value * 2.55);
            }
        }
        /// <summary>
        /// Public so the owner can hold back SelectedTransparencyChanged while it writes
        /// tbTransparency directly.
        /// </summary>
        public bool IsSettingTransparency { get { return _isSettingTransparency; } set { _isSettingTransparency = value; } }
        public Control ParentControl { get { return _parentControl; } set { _parentControl = value; } }
        public event EventHandler SelectedColorChanged;
        public event EventHandler SelectedTransparencyChanged;
        #endregion

        public ColorPickerMenu()
        {
            InitializeComponent();
            // GetColors must run before the first paint or hit test, which both read _colors;
            // SetToolTipTransparency needs the slider and label that InitializeComponent creates.
            GetColors();
            SetToolTipTransparency();
        }

        /// <summary>
        /// Hides the pop-up whenever it loses activation, then decides whether the owner should
        /// stop editing a colour property.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            this.Hide();

            // If no form is active, or the active form is not a ContextMenu, the owner's
            // SettingColorProperty is cleared to none.
            if (Form.ActiveForm == null || Form.ActiveForm.GetType() != typeof(ContextMenu))
            {
                ((KnowledgeBlockAppearancePicker)_parentControl).SettingColorProperty = BlockPropertiesEnum.none;
            }
            else
            {
                // Otherwise builds a screen rectangle from the screen position of the location of
                // _2_AppearancePicker's parent and the size of _2_AppearancePicker, and clears the
                // property only when the mouse lies outside it; a deactivation caused by clicking
                // inside that area keeps the owner's current property.
                Point editorPoint = ((ContextMenu)Form.ActiveForm)
                            .PointToScreen(((ContextMenu)Form.ActiveForm)._2_AppearancePicker.Parent.Location);

                Size editorPointSize = ((ContextMenu)Form.ActiveForm)
                            ._2_AppearancePicker.Size;

                Point mousePoint = Control.MousePosition;

                Rectangle rect = new Rectangle(editorPoint, editorPointSize);

                if (!rect.Contains(mousePoint))
                {
                    ((KnowledgeBlockAppearancePicker)_parentControl).SettingColorProperty = BlockPropertiesEnum.none;
                }
            }
        }
        /// <summary>
        /// Draws every swatch as a filled square with a black outline, then resizes the form and
        /// moves the slider and label to fit the grid, so the designer's layout is replaced on each
        /// paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            int x = 0;
            int y = 0;
            int w = 0;
            int h = 0;
            Pen pen = new Pen(Color.Black);

            // Rows are read through DefaultView, sorted by Y then X, so swatches are drawn row by
            // row; the count comes from Rows, which matches the view because no filter is set.
            for (int i = 0; i < _colors.Rows.Count; i++)
            {
                SolidBrush b = new SolidBrush((Color)_colors.DefaultView[i]["Color"]);

                // Column 0 sits flush at the left edge. Column n starts at 5 + n * 10 + (n - 1) *
                // 2: column 1 at 15, leaving a 5 pixel gap after column 0, column 2 at 27, and
                // column 23 at 5 + 230 + 44 = 279.
                if ((int)_colors.DefaultView[i]["X"] == 0)
                {
                    x = 0;
                }
                else
                {
                    x = _primaryDistanceBetweenColorsX +
                    ((int)_colors.DefaultView[i]["X"] * _colorWidth) +
                    (((int)_colors.DefaultView[i]["X"] - 1) * _secondaryDistanceBetweenColorsX);
                }
                // Rows repeat every 12 pixels with no extra gap at the top: row 3 starts at 3 * 10
                // + 3 * 2 = 36.
                y = ((int)_colors.DefaultView[i]["Y"] * _colorHeight) +
                ((int)_colors.DefaultView[i]["Y"] * _primaryDistanceBetweenColorsY);

                pe.Graphics.FillRectangle(b, new Rectangle(x, y, _colorWidth, _colorHeight));
                b.Dispose();

                pe.Graphics.DrawRectangle(pen, new Rectangle(x, y, _colorWidth, _colorHeight));

                // x now holds this swatch's right edge; w keeps the largest right edge so far and
                // h the largest bottom edge.
                x += _colorWidth;

                if (x > w) w = x;

                if ((y + _colorHeight) > h) h = (y + _colorHeight);

            }

            pen.Dispose();

            // One extra pixel because DrawRectangle's outline reaches one pixel past the
            // rectangle's width and height.
            this.Width = (w + 1);

            // The slider goes just below the grid and spans the full form width; the form height
            // becomes grid plus slider, the label is pinned to the bottom of that area over the
            // slider, and then one more pixel is added.
            tbTransparency.Location = new Point(0, (h + 1));
            tbTransparency.Width = this.Width;

            this.Height = (h + tbTransparency.Height);

            lTransparency.Location = new Point(0, (this.Height - lTransparency.Height));

            this.Height = this.Height + 1;


        }

        /// <summary>
        /// Shows the slider value as a percentage in both tooltip and label; called at construction
        /// and on every slider change.
        /// </summary>
        private void SetToolTipTransparency()
        {
            toolTipTransparency.SetToolTip(tbTransparency, tbTransparency.Value.ToString() + "%");
            lTransparency.Text = "Transparency: " + tbTransparency.Value.ToString() + "%";
        }

        /// <summary>
        /// Picks the swatch under the mouse; clicks in gaps or outside the grid get the empty
        /// colour, whose Name is "0", and are ignored.
        /// </summary>
        private void ColorPicker_Click(object sender, EventArgs e)
        {
            Point p = this.PointToClient(Control.MousePosition);

            Color clr = GetColorAtPoint(p);

            if (clr.Name != "0")
            {
                // Color equality also compares the name and how the colour was made, so a colour
                // given through the Color setter, stored unnamed by FromArgb, never equals the
                // named swatch, and clicking that swatch still counts as a change.
                if (clr != _color)
                {
                    _color = clr;
                    if (SelectedColorChanged != null)
                        SelectedColorChanged(this, null);
                    // After the colour event, a fully transparent slider at 100 is reset to 0;
                    // this assignment raises SelectedTransparencyChanged through the ValueChanged
                    // handler unless _isSettingTransparency is already true.
                    if (tbTransparency.Value == 100)
                        tbTransparency.Value = 0;
                }
            }
        }

        /// <summary>
        /// Inverts OnPaint's layout: converts a client point to a grid column and row, using -1 for
        /// points in the gaps, then looks the cell up in _colors.
        /// </summary>
        private Color GetColorAtPoint(Point p)
        {
            // The empty colour is returned on a miss; callers test its Name against "0" to detect
            // that.
            Color c = new Color();

            int x;
            int y;

            // Any point with X below 10, including negative X, counts as column 0.
            if (p.X < _colorWidth)
            {
                x = 0;
            }
            else
            {
                // Offset from the start of column 1, measured in steps of one 10 pixel cell plus a
                // 2 pixel gap. Example: p.X = 40 gives x = 25, i = 2, and 25 <= 2 * 12 + 10 = 34,
                // so column 3, which OnPaint draws from 39 to 49. p.X = 50 gives x = 35, i = 2,
                // and 35 > 34, so -1 for the gap.
                x = (p.X - _colorWidth - _primaryDistanceBetweenColorsX);

                float w = _colorWidth + _secondaryDistanceBetweenColorsX;

                int i = (int)((int)x / w);
                float f = x / w;

                // A negative offset means p.X is 10 to 14, inside the wider gap after column 0.
                // The test below accepts up to and including 10 pixels past a cell's start,
                // covering the outline drawn one pixel beyond the fill.
                if (f < 0)
                {
                    x = -1;
                }
                else if (f * w <= (i * w) + _colorWidth)
                {
                    x = i + 1;
                }
                else
                {
                    x = -1;
                }
            }

            // Rows are tested the same way in 12 pixel steps: p.Y = 30 gives j = 2 and 30 <= 34,
            // so row 2; p.Y = 35 falls in the gap after row 2 and gives -1, and any negative Y
            // gives -1.
            float h = _colorHeight + _primaryDistanceBetweenColorsY;
            int j = (int)((float)p.Y / h);
            float q = p.Y / h;

            if (q < 0)
            {
                y = -1;
            }
            else if ((q * h) <= (j * h) + _colorHeight)
            {
                y = j;
            }
            else
            {
                y = -1;
            }

            // A -1 coordinate matches no row, because GetCoordinates only stores zero or positive
            // values. If several rows share a cell, the first row Select returns is used.
            DataRow[] drv = _colors.Select("X = " + x + " And Y = " + y);

            if (drv.Length > 0)
            {
                c = (Color)drv[0]["Color"];
            }

            return c;
        }

        private void ColorPicker_MouseMove(object sender, MouseEventArgs e)
        {
            SetToolTipText();
        }

        /// <summary>
        /// Updates the tooltip only when the colour under the pointer changes; over a gap or
        /// outside the grid the name is "0" and the tooltip is switched off rather than emptied.
        /// </summary>
        private void SetToolTipText()
        {
            Point p = this.PointToClient(Control.MousePosition);

            Color clr = GetColorAtPoint(p);

            if (clr.Name != _lastToolTipColorText)
            {
                _lastToolTipColorText = clr.Name;

                if (clr.Name == "0")
                {
                    toolTipColor.Active = false;
                }
                else
                {
                    toolTipColor.Active = true;
                    toolTipColor.SetToolTip(this, clr.Name);
                }
            }
        }

        /// <summary>
        /// The label and tooltip always follow the slider; the event is held back during
        /// programmatic changes flagged by _isSettingTransparency.
        /// </summary>
        private void tbTransparency_ValueChanged(object sender, EventArgs e)
        {
            SetToolTipTransparency();

            if (!_isSettingTransparency)
            {
                if (SelectedTransparencyChanged != null)
                    SelectedTransparencyChanged(this, null);
            }
        }
        /// <summary>
        /// Builds the palette from every KnownColor name, keeping only colours that are not system
        /// colours and have non-zero alpha, so system colours and fully transparent entries are
        /// left out.
        /// </summary>
        private void GetColors()
        {
            _colors = new DataTable();
            _colors.Columns.Add("Color", typeof(Color));
            _colors.Columns.Add("Name", Type.GetType("System.String"));
            _colors.Columns.Add("X", Type.GetType("System.Int32"));
            _colors.Columns.Add("Y", Type.GetType("System.Int32"));

            foreach (string s in Enum.GetNames(typeof(KnownColor)))
            {
                Color c = Color.FromName(s);

                if (!c.IsSystemColor && c.A != 0)
                {
                    DataRow dr = _colors.NewRow();
                    dr["Color"] = c;
                    dr["Name"] = c.Name;
                    GetCoordinates(c, dr);
                    _colors.Rows.Add(dr);
                }
            }

            // Sorting the default view by row then column gives OnPaint its drawing order; Select
            // in GetColorAtPoint searches the table itself and does not depend on this sort.
            _colors.DefaultView.Sort = "Y, X";


        }
        /// <summary>
        /// Assigns a fixed grid cell to each colour by its name: rows 0 to 9 group related colours,
        /// and X counts across within a row.
        /// </summary>
        private void GetCoordinates(Color color, DataRow dr)
        {
            switch (color.Name)
            {
                case "Black":
                    dr["X"] = 0;
                    dr["Y"] = 0;
                    break;
                case "Gainsboro":
                    dr["X"] = 1;
                    dr["Y"] = 0;
                    break;
                case "LightGray":
                    dr["X"] = 2;
                    dr["Y"] = 0;
                    break;
                case "Silver":
                    dr["X"] = 3;
                    dr["Y"] = 0;
                    break;
                case "DarkGray":
                    dr["X"] = 4;
                    dr["Y"] = 0;
                    break;
                case "Gray":
                    dr["X"] = 5;
                    dr["Y"] = 0;
                    break;
                case "DimGray":
                    dr["X"] = 6;
                    dr["Y"] = 0;
                    break;
                case "LightSlateGray":
                    dr["X"] = 7;
                    dr["Y"] = 0;
                    break;
                case "SlateGray":
                    dr["X"] = 8;
                    dr["Y"] = 0;
                    break;
                case "DarkSlateGray":
                    dr["X"] = 9;
                    dr["Y"] = 0;
                    break;

                case "Brown":
                    dr["X"] = 0;
                    dr["Y"] = 1;
                    break;
                case "Cornsilk":
                    dr["X"] = 1;
                    dr["Y"] = 1;
                    break;
                case "BlanchedAlmond":
                    dr["X"] = 2;
                    dr["Y"] = 1;
                    break;
                case "Bisque":
                    dr["X"] = 3;
                    dr["Y"] = 1;
                    break;
                case "NavajoWhite":
                    dr["X"] = 4;
                    dr["Y"] = 1;
                    break;
                case "Wheat":
                    dr["X"] = 5;
                    dr["Y"] = 1;
                    break;
                case "BurlyWood":
                    dr["X"] = 6;
                    dr["Y"] = 1;
                    break;
                case "Tan":
                    dr["X"] = 7;
                    dr["Y"] = 1;
                    break;
                case "RosyBrown":
                    dr["X"] = 8;
                    dr["Y"] = 1;
                    break;
                case "SandyBrown":
                    dr["X"] = 9;
                    dr["Y"] = 1;
                    break;
                case "Goldenrod":
                    dr["X"] = 16;
                    dr["Y"] = 1;
                    break;
                case "DarkGoldenrod":
                    dr["X"] = 10;
                    dr["Y"] = 1;
                    break;
                case "Peru":
                    dr["X"] = 11;
                    dr["Y"] = 1;
                    break;
                case "Chocolate":
                    dr["X"] = 12;
                    dr["Y"] = 1;
                    break;
                case "SaddleBrown":
                    dr["X"] = 13;
                    dr["Y"] = 1;
                    break;
                case "Sienna":
                    dr["X"] = 14;
                    dr["Y"] = 1;
                    break;
                case "Maroon":
                    dr["X"] = 15;
                    dr["Y"] = 1;
                    break;

                case "Purple":
                    dr["X"] = 0;
                    dr["Y"] = 2;
                    break;
                case "Lavender":
                    dr["X"] = 1;
                    dr["Y"] = 2;
                    break;
                case "Thistle":
                    dr["X"] = 2;
                    dr["Y"] = 2;
                    break;
                case "Plum":
                    dr["X"] = 3;
                    dr["Y"] = 2;
                    break;
                case "Violet":
                    dr["X"] = 4;
                    dr["Y"] = 2;
                    break;
                case "Orchid":
                    dr["X"] = 5;
                    dr["Y"] = 2;
                    break;
                case "Fuchsia":
                    dr["X"] = 6;
                    dr["Y"] = 2;
                    break;
                case "MediumOrchid":
                    dr["X"] = 7;
                    dr["Y"] = 2;
                    break;
                case "MediumPurple":
                    dr["X"] = 8;
                    dr["Y"] = 2;
                    break;
                case "BlueViolet":
                    dr["X"] = 9;
                    dr["Y"] = 2;
                    break;
                case "DarkViolet":
                    dr["X"] = 10;
                    dr["Y"] = 2;
                    break;
                case "DarkOrchid":
                    dr["X"] = 11;
                    dr["Y"] = 2;
                    break;
                case "DarkMagenta":
                    dr["X"] = 12;
                    dr["Y"] = 2;
                    break;
                case "Indigo":
                    dr["X"] = 13;
                    dr["Y"] = 2;
                    break;
                case "SlateBlue":
                    dr["X"] = 14;
                    dr["Y"] = 2;
                    break;
                case "DarkSlateBlue":
                    dr["X"] = 15;
                    dr["Y"] = 2;
                    break;
                case "MediumSlateBlue":
                    dr["X"] = 16;
                    dr["Y"] = 2;
                    break;

                case "Blue":
                    dr["X"] = 0;
                    dr["Y"] = 3;
                    break;
                case "Aqua":
                    dr["X"] = 1;
                    dr["Y"] = 3;
                    break;
                case "Cyan":
                    dr["X"] = 2;
                    dr["Y"] = 3;
                    break;
                case "LightCyan":
                    dr["X"] = 3;
                    dr["Y"] = 3;
                    break;
                case "PaleTurquoise":
                    dr["X"] = 4;
                    dr["Y"] = 3;
                    break;
                case "Aquamarine":
                    dr["X"] = 5;
                    dr["Y"] = 3;
                    break;
                case "Turquoise":
                    dr["X"] = 6;
                    dr["Y"] = 3;
                    break;
                case "MediumTurquoise":
                    dr["X"] = 7;
                    dr["Y"] = 3;
                    break;
                case "DarkTurquoise":
                    dr["X"] = 8;
                    dr["Y"] = 3;
                    break;
                case "CadetBlue":
                    dr["X"] = 9;
                    dr["Y"] = 3;
                    break;
                case "SteelBlue":
                    dr["X"] = 10;
                    dr["Y"] = 3;
                    break;
                case "LightSteelBlue":
                    dr["X"] = 11;
                    dr["Y"] = 3;
                    break;
                case "PowderBlue":
                    dr["X"] = 12;
                    dr["Y"] = 3;
                    break;
                case "LightBlue":
                    dr["X"] = 13;
                    dr["Y"] = 3;
                    break;
                case "SkyBlue":
                    dr["X"] = 14;
                    dr["Y"] = 3;
                    break;
                case "LightSkyBlue":
                    dr["X"] = 15;
                    dr["Y"] = 3;
                    break;
                case "DeepSkyBlue":
                    dr["X"] = 16;
                    dr["Y"] = 3;
                    break;
                case "DodgerBlue":
                    dr["X"] = 17;
                    dr["Y"] = 3;
                    break;
                case "CornflowerBlue":
                    dr["X"] = 18;
                    dr["Y"] = 3;
                    break;
                case "RoyalBlue":
                    dr["X"] = 19;
                    dr["Y"] = 3;
                    break;
                case "MediumBlue":
                    dr["X"] = 20;
                    dr["Y"] = 3;
                    break;
                case "DarkBlue":
                    dr["X"] = 21;
                    dr["Y"] = 3;
                    break;
                case "Navy":
                    dr["X"] = 22;
                    dr["Y"] = 3;
                    break;
                case "MidnightBlue":
                    dr["X"] = 23;
                    dr["Y"] = 3;
                    break;

                case "Green":
                    dr["X"] = 0;
                    dr["Y"] = 4;
                    break;
                case "GreenYellow":
                    dr["X"] = 1;
                    dr["Y"] = 4;
                    break;
                case "Chartreuse":
                    dr["X"] = 2;
                    dr["Y"] = 4;
                    break;
                case "LawnGreen":
                    dr["X"] = 3;
                    dr["Y"] = 4;
                    break;
                case "Lime":
                    dr["X"] = 4;
                    dr["Y"] = 4;
                    break;
                case "LimeGreen":
                    dr["X"] = 5;
                    dr["Y"] = 4;
                    break;
                case "PaleGreen":
                    dr["X"] = 6;
                    dr["Y"] = 4;
                    break;
                case "LightGreen":
                    dr["X"] = 7;
                    dr["Y"] = 4;
                    break;
                case "MediumSpringGreen":
                    dr["X"] = 8;
                    dr["Y"] = 4;
                    break;
                case "SpringGreen":
                    dr["X"] = 9;
                    dr["Y"] = 4;
                    break;
                case "MediumSeaGreen":
                    dr["X"] = 10;
                    dr["Y"] = 4;
                    break;
                case "SeaGreen":
                    dr["X"] = 11;
                    dr["Y"] = 4;
                    break;
                case "ForestGreen":
                    dr["X"] = 12;
                    dr["Y"] = 4;
                    break;
                case "DarkGreen":
                    dr["X"] = 13;
                    dr["Y"] = 4;
                    break;
                case "YellowGreen":
                    dr["X"] = 14;
                    dr["Y"] = 4;
                    break;
                case "OliveDrab":
                    dr["X"] = 15;
                    dr["Y"] = 4;
                    break;
                case "Olive":
                    dr["X"] = 16;
                    dr["Y"] = 4;
                    break;
                case "DarkOliveGreen":
                    dr["X"] = 17;
                    dr["Y"] = 4;
                    break;
                case "MediumAquamarine":
                    dr["X"] = 18;
                    dr["Y"] = 4;
                    break;
                case "DarkSeaGreen":
                    dr["X"] = 19;
                    dr["Y"] = 4;
                    break;
                case "LightSeaGreen":
                    dr["X"] = 20;
                    dr["Y"] = 4;
                    break;
                case "DarkCyan":
                    dr["X"] = 21;
                    dr["Y"] = 4;
                    break;
                case "Teal":
                    dr["X"] = 22;
                    dr["Y"] = 4;
                    break;

                case "Red":
                    dr["X"] = 0;
                    dr["Y"] = 5;
                    break;
                case "IndianRed":
                    dr["X"] = 1;
                    dr["Y"] = 5;
                    break;
                case "LightCoral":
                    dr["X"] = 2;
                    dr["Y"] = 5;
                    break;
                case "Salmon":
                    dr["X"] = 3;
                    dr["Y"] = 5;
                    break;
                case "DarkSalmon":
                    dr["X"] = 4;
                    dr["Y"] = 5;
                    break;
                case "LightSalmon":
                    dr["X"] = 5;
                    dr["Y"] = 5;
                    break;
                case "Crimson":
                    dr["X"] = 6;
                    dr["Y"] = 5;
                    break;
                case "Firebrick":
                    dr["X"] = 7;
                    dr["Y"] = 5;
                    break;
                case "DarkRed":
                    dr["X"] = 8;
                    dr["Y"] = 5;
                    break;


                case "Pink":
                    dr["X"] = 0;
                    dr["Y"] = 6;
                    break;
                case "LightPink":
                    dr["X"] = 1;
                    dr["Y"] = 6;
                    break;
                case "HotPink":
                    dr["X"] = 2;
                    dr["Y"] = 6;
                    break;
                case "DeepPink":
                    dr["X"] = 3;
                    dr["Y"] = 6;
                    break;
                case "Magenta":
                    dr["X"] = 4;
                    dr["Y"] = 6;
                    break;
                case "MediumVioletRed":
                    dr["X"] = 5;
                    dr["Y"] = 6;
                    break;
                case "PaleVioletRed":
                    dr["X"] = 6;
                    dr["Y"] = 6;
                    break;

                case "Orange":
                    dr["X"] = 0;
                    dr["Y"] = 7;
                    break;
                case "Coral":
                    dr["X"] = 1;
                    dr["Y"] = 7;
                    break;
                case "Tomato":
                    dr["X"] = 2;
                    dr["Y"] = 7;
                    break;
                case "OrangeRed":
                    dr["X"] = 3;
                    dr["Y"] = 7;
                    break;
                case "DarkOrange":
                    dr["X"] = 4;
                    dr["Y"] = 7;
                    break;

                case "Yellow":
                    dr["X"] = 0;
                    dr["Y"] = 8;
                    break;
                case "Gold":
                    dr["X"] = 1;
                    dr["Y"] = 8;
                    break;
                case "LightYellow":
                    dr["X"] = 2;
                    dr["Y"] = 8;
                    break;
                case "LemonChiffon":
                    dr["X"] = 3;
                    dr["Y"] = 8;
                    break;
                case "LightGoldenrodYellow":
                    dr["X"] = 4;
                    dr["Y"] = 8;
                    break;
                case "PapayaWhip":
                    dr["X"] = 5;
                    dr["Y"] = 8;
                    break;
                case "Moccasin":
                    dr["X"] = 6;
                    dr["Y"] = 8;
                    break;
                case "PeachPuff":
                    dr["X"] = 7;
                    dr["Y"] = 8;
                    break;
                case "PaleGoldenrod":
                    dr["X"] = 8;
                    dr["Y"] = 8;
                    break;
                case "Khaki":
                    dr["X"] = 9;
                    dr["Y"] = 8;
                    break;
                case "DarkKhaki":
                    dr["X"] = 10;
                    dr["Y"] = 8;
                    break;

                case "White":
                    dr["X"] = 0;
                    dr["Y"] = 9;
                    break;
                case "Snow":
                    dr["X"] = 1;
                    dr["Y"] = 9;
                    break;
                case "Honeydew":
                    dr["X"] = 2;
                    dr["Y"] = 9;
                    break;
                case "MintCream":
                    dr["X"] = 3;
                    dr["Y"] = 9;
                    break;
                case "Azure":
                    dr["X"] = 4;
                    dr["Y"] = 9;
                    break;
                case "AliceBlue":
                    dr["X"] = 5;
                    dr["Y"] = 9;
                    break;
                case "GhostWhite":
                    dr["X"] = 6;
                    dr["Y"] = 9;
                    break;
                case "WhiteSmoke":
                    dr["X"] = 7;
                    dr["Y"] = 9;
                    break;
                case "SeaShell":
                    dr["X"] = 8;
                    dr["Y"] = 9;
                    break;
                case "Beige":
                    dr["X"] = 9;
                    dr["Y"] = 9;
                    break;
                case "OldLace":
                    dr["X"] = 10;
                    dr["Y"] = 9;
                    break;
                case "FloralWhite":
                    dr["X"] = 11;
                    dr["Y"] = 9;
                    break;
                case "Ivory":
                    dr["X"] = 12;
                    dr["Y"] = 9;
                    break;
                case "AntiqueWhite":
                    dr["X"] = 13;
                    dr["Y"] = 9;
                    break;
                case "Linen":
                    dr["X"] = 14;
                    dr["Y"] = 9;
                    break;
                case "LavenderBlush":
                    dr["X"] = 15;
                    dr["Y"] = 9;
                    break;
                case "MistyRose":
                    dr["X"] = 16;
                    dr["Y"] = 9;
                    break;
                // Any kept colour without a case goes to column 0 of row 10, below the grouped
                // rows.
                default:
                    dr["X"] = 0;
                    dr["Y"] = 10;
                    break;
            }
        }

        /// <summary>
        /// Processes pending window messages each time the pop-up is activated.
        /// </summary>
        private void ColorPickerMenu_Activated(object sender, EventArgs e)
        {
            Application.DoEvents();
        }

        /// <summary>
        /// Refreshes the tooltip the same way as the mouse-move handler does.
        /// </summary>
        private void ColorPickerMenu_MouseHover(object sender, EventArgs e)
        {
            SetToolTipText();
        }
    }
}
