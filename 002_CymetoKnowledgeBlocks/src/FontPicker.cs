/*
 * Edits one System.Drawing.Font through a family list, an editable size box and four toggle
 * buttons for bold, italic, underline and strikeout. Assigning SelectedFont copies the font into
 * the child controls under a guard flag and clears every *Set flag. Each user edit then builds a
 * new Font from the previous one plus the changed attribute, sets that attribute's flag and raises
 * SelectedFontChanged. The style buttons keep their pressed state only in their BackColor, which
 * ChangeFontStyle reads back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class FontPicker : System.Windows.Forms.UserControl
    {
        #region Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cbFontFamily;
        private System.Windows.Forms.Button bBold;
        private System.Windows.Forms.Button bItalic;
        private System.Windows.Forms.Button bUnderline;
        private System.Windows.Forms.Button bStrikeout;
        private System.Windows.Forms.ComboBox cbSize;
        //Font Attributes
        private bool _boldSet = false;
        private bool _italicSet = false;
        private bool _underlineSet = false;
        private bool _strikeoutSet = false;
        private bool _fontSizeSet = false;
        private bool _fontFamilySet = false;
        //Setter Variables
        private bool _multipleBoldSelected = false;
        private bool _multipleItalicSelected = false;
        private bool _multipleUnderlineSelected = false;
        private bool _multipleStrikeoutSelected = false;
        private bool _multipleFontSizeSelected = false;
        private bool _multipleFontFamilySelected = false;
        private System.Drawing.Font _selectedFont;
        /// <summary>
        /// True while PopulateControlWithSelectedFont writes into the child controls, so their
        /// change handlers ignore those updates instead of rebuilding the font and raising the
        /// event.
        /// </summary>
        private bool _populatingControls = false;
        /// <summary>
        /// These two colours are the whole record of a style button's state: a click on a button of
        /// any other colour sets it to unpressed, and ChangeFontStyle counts only the pressed
        /// colour.
        /// </summary>
        private System.Drawing.Color _pressedButtonBackColor = Color.Orange;
        private System.Drawing.Color _unPressedButtonBackColor = Color.White;
        #endregion

        #region Properties
        /// <summary>
        /// The value must not be null, because its family, size and style are read at once when the
        /// controls are refreshed.
        /// </summary>
        public System.Drawing.Font SelectedFont
        {
            get 
            {
                return _selectedFont;
            }
            set 
            {
                _selectedFont = value;
                PopulateControlWithSelectedFont();
            }
        }

        #region Font Attributes
        public bool BoldSet
        {
	        get {return _boldSet;}
        }
        public bool ItalicSet
        {
	        get {return _italicSet;}
        }
        public bool UnderlineSet
        {
	        get {return _underlineSet;}
        }
        public bool StrikeoutSet
        {
	        get {return _strikeoutSet;}
        }
        public bool FontSizeSet
        {
	        get {return _fontSizeSet;}
        }
        public bool FontFamilySet
        {
       	    get {return _fontFamilySet;}
        }
        #endregion

        #region Multi-Select
        /// <summary>
        /// Setting a mixed flag to true shows the attribute as undecided: style buttons turn
        /// unpressed, the size text is emptied and the family list loses its selection.
        /// </summary>
        public bool MultipleBoldSelected
        {
            get { return _multipleBoldSelected; }
            set { _multipleBoldSelected = value; if (value) bBold.BackColor = _unPressedButtonBackColor; }
        }
        public bool MultipleItalicSelected
        {
            get { return _multipleItalicSelected; }
            set { _multipleItalicSelected = value; if (value) bItalic.BackColor = _unPressedButtonBackColor; }
        }
        public bool MultipleUnderlineSelected
        {
            get { return _multipleUnderlineSelected; }
            set { _multipleUnderlineSelected = value; if (value) bUnderline.BackColor = _unPressedButtonBackColor; }
        }
        public bool MultipleStrikeoutSelected
        {
            get { return _multipleStrikeoutSelected; }
            set { _multipleStrikeoutSelected = value; if (value) bStrikeout.BackColor = _unPressedButtonBackColor; }
        }
        public bool MultipleFontSizeSelected
        {
            get { return _multipleFontSizeSelected; }
            set { _multipleFontSizeSelected = value; if (value) cbSize.Text = ""; }
        }
        public bool MultipleFontFamilySelected
        {
            get { return _multipleFontFamilySelected; }
            set { _multipleFontFamilySelected = value; if (value) cbFontFamily.SelectedIndex = -1; }
        }
        #endregion
        #endregion
        #region Events
        public event EventHandler SelectedFontChanged;
        #endregion

        #region Methods
        #region FillFontFamilyComboBox
        /// <summary>
        /// The names listed here are what the family lookup matches against, so a font whose family
        /// is not installed leaves the list unselected.
        /// </summary>
        private void FillFontFamilyComboBox()
        {
            foreach (FontFamily family in FontFamily.Families)
            {
                cbFontFamily.Items.Add(family.Name);
            }
        }
        #endregion

        #region PopulateControlWithSelectedFont
        /// <summary>
        /// Clears the *Set flags after the controls are refreshed, so the assigned font counts as
        /// unedited.
        /// </summary>
        private void PopulateControlWithSelectedFont()
        {
            _populatingControls = true;
            cbFontFamily.SelectedIndex = cbFontFamily.Items.IndexOf(_selectedFont.FontFamily.Name);
            // Shown as text, so a size missing from the preset list, such as 8.25, still appears
            // in the editable box.
            cbSize.Text = _selectedFont.Size.ToString();
            if (_selectedFont.Bold)
                bBold.BackColor = _pressedButtonBackColor;
            else
                bBold.BackColor = _unPressedButtonBackColor;
            if (_selectedFont.Italic)
                bItalic.BackColor = _pressedButtonBackColor;
            else
                bItalic.BackColor = _unPressedButtonBackColor;
            if (_selectedFont.Underline)
                bUnderline.BackColor = _pressedButtonBackColor;
            else
                bUnderline.BackColor = _unPressedButtonBackColor;
            if (_selectedFont.Strikeout)
                bStrikeout.BackColor = _pressedButtonBackColor;
            else
                bStrikeout.BackColor = _unPressedButtonBackColor;

            _boldSet = false;
            _italicSet = false;
            _underlineSet = false;
            _strikeoutSet = false;
            _fontSizeSet = false;
            _fontFamilySet = false;
            _populatingControls = false;
        }
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// The family list must be filled before SelectedFont is assigned, or the family lookup
        /// finds no item.
        /// </summary>
        public FontPicker()
        {
            InitializeComponent();
            FillFontFamilyComboBox();
            SelectedFont = this.Font;
        }
        #endregion

        #region Events Handlers
        #region Font Family Change
        private void cbFontFamily_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Skips guarded updates, an empty selection (as left by the mixed state) and a
                // re-pick of the current family. Picking Verdana while the font is Arial 12 Bold
                // gives Verdana 12 Bold, since size and style carry over.
                if (!_populatingControls && cbFontFamily.SelectedIndex > -1 &&  cbFontFamily.SelectedItem.ToString() != _selectedFont.FontFamily.Name)
                {
                    _selectedFont = new Font(cbFontFamily.SelectedItem.ToString(), _selectedFont.Size, _selectedFont.Style);
                    _fontFamilySet = true;
                    _multipleFontFamilySelected = false;
                    if (SelectedFontChanged != null)
                        SelectedFontChanged(this, null);
                }
            }
            catch (System.ArgumentException)
            {
                _populatingControls = true;
                cbFontFamily.SelectedIndex = _multipleFontFamilySelected ? -1 : cbFontFamily.Items.IndexOf(_selectedFont.FontFamily.Name);
                _populatingControls = false;
            }
        }
        #endregion
        #region Font Size Change
        private void cbSize_SelectedValueChanged(object sender, System.EventArgs e)
        {
            FontSizeChanged();
        }
        /// <summary>
        /// A typed size is taken only when focus leaves the box.
        /// </summary>
        private void cbSize_Leave(object sender, System.EventArgs e)
        {
            FontSizeChanged();
        }
        private void FontSizeChanged()
        {
            if (!_populatingControls)
            {
                try
                {
                    // Convert.ToSingle parses with the current culture; an empty box or text such
                    // as "abc" throws FormatException, and the catch empties the box with no font
                    // change and no event.
                    float fontSize = System.Convert.ToSingle(cbSize.Text);
                    if (fontSize != _selectedFont.Size || _multipleFontSizeSelected)
                    {
                        _selectedFont = new Font(_selectedFont.FontFamily, fontSize, _selectedFont.Style);
                        _fontSizeSet = true;
                        _multipleFontSizeSelected = false;
                        if (SelectedFontChanged != null)
                            SelectedFontChanged(this, null);
                    }
                }
                catch(System.Exception)
                {
                    cbSize.Text = "";
                }
            }
        }
        #endregion
        #region Font Style Change
        /// <summary>
        /// Each style button toggles between the two state colours, records that the user touched
        /// the attribute, and rebuilds the style from all four buttons.
        /// </summary>
        private void bBold_Click(object sender, System.EventArgs e)
        {
            if (bBold.BackColor == _unPressedButtonBackColor)
                bBold.BackColor = _pressedButtonBackColor;
            else
                bBold.BackColor = _unPressedButtonBackColor;
            _boldSet = true;
            ChangeFontStyle();
        }
        private void bItalic_Click(object sender, System.EventArgs e)
        {
            if (bItalic.BackColor == _unPressedButtonBackColor)
                bItalic.BackColor = _pressedButtonBackColor;
            else
                bItalic.BackColor = _unPressedButtonBackColor;
            _italicSet = true;
            ChangeFontStyle();
        }
        private void bUnderline_Click(object sender, System.EventArgs e)
        {
            if (bUnderline.BackColor == _unPressedButtonBackColor)
                bUnderline.BackColor = _pressedButtonBackColor;
            else
                bUnderline.BackColor = _unPressedButtonBackColor;
            _underlineSet = true;
            ChangeFontStyle();
        }
        private void bStrikeout_Click(object sender, System.EventArgs e)
        {
            if (bStrikeout.BackColor == _unPressedButtonBackColor)
                bStrikeout.BackColor = _pressedButtonBackColor;
            else
                bStrikeout.BackColor = _unPressedButtonBackColor;
            _strikeoutSet = true;
            ChangeFontStyle();
        }
        /// <summary>
        /// The style is rebuilt from all four buttons, so with bold and underline pressed it
        /// becomes Bold | Underline whatever the old font had. An attribute in mixed state reads as
        /// unpressed and comes out cleared, but its *Set flag stays false. Family and size are
        /// kept.
        /// </summary>
        private void ChangeFontStyle()
        {
            FontStyle fontStyle = FontStyle.Regular;
            if (bBold.BackColor == _pressedButtonBackColor)
                fontStyle = fontStyle | FontStyle.Bold;
            if(bItalic.BackColor == _pressedButtonBackColor)
                fontStyle = fontStyle | FontStyle.Italic;
            if (bUnderline.BackColor == _pressedButtonBackColor)
                fontStyle = fontStyle | FontStyle.Underline;
            if (bStrikeout.BackColor == _pressedButtonBackColor)
                fontStyle = fontStyle | FontStyle.Strikeout;
            try
            {
                _selectedFont = new Font(_selectedFont, fontStyle);
            }
            catch (System.ArgumentException)
            {
                bBold.BackColor = (_selectedFont.Bold && !_multipleBoldSelected) ? _pressedButtonBackColor : _unPressedButtonBackColor;
                bItalic.BackColor = (_selectedFont.Italic && !_multipleItalicSelected) ? _pressedButtonBackColor : _unPressedButtonBackColor;
                bUnderline.BackColor = (_selectedFont.Underline && !_multipleUnderlineSelected) ? _pressedButtonBackColor : _unPressedButtonBackColor;
                bStrikeout.BackColor = (_selectedFont.Strikeout && !_multipleStrikeoutSelected) ? _pressedButtonBackColor : _unPressedButtonBackColor;
                return;
            }
            if (SelectedFontChanged != null)
                SelectedFontChanged(this, null);
        }
        #endregion
        #endregion


        #region Dispose method for the program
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
        #endregion

        #region Designer code
        /// <summary>
        /// Two rows 130 pixels wide: the family list on top, below it the 50-pixel size box and
        /// four 20-pixel buttons (50 + 4 × 20 = 130). The family list is DropDownList, so only
        /// listed names can be chosen.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbSize = new System.Windows.Forms.ComboBox();
            this.cbFontFamily = new System.Windows.Forms.ComboBox();
            this.bBold = new System.Windows.Forms.Button();
            this.bItalic = new System.Windows.Forms.Button();
            this.bUnderline = new System.Windows.Forms.Button();
            this.bStrikeout = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbSize
            // 
            this.cbSize.BackColor = System.Drawing.SystemColors.Window;
            this.cbSize.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbSize.FormattingEnabled = true;
            this.cbSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
            this.cbSize.Location = new System.Drawing.Point(0, 21);
            this.cbSize.Margin = new System.Windows.Forms.Padding(0);
            this.cbSize.Name = "cbSize";
            this.cbSize.Size = new System.Drawing.Size(50, 21);
            this.cbSize.TabIndex = 1;
            this.cbSize.Leave += new System.EventHandler(this.cbSize_Leave);
            this.cbSize.SelectedValueChanged += new System.EventHandler(this.cbSize_SelectedValueChanged);
            // 
            // cbFontFamily
            // 
            this.cbFontFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFontFamily.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbFontFamily.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbFontFamily.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cbFontFamily.FormattingEnabled = true;
            this.cbFontFamily.ItemHeight = 13;
            this.cbFontFamily.Location = new System.Drawing.Point(0, 0);
            this.cbFontFamily.Margin = new System.Windows.Forms.Padding(0);
            this.cbFontFamily.Name = "cbFontFamily";
            this.cbFontFamily.Size = new System.Drawing.Size(130, 21);
            this.cbFontFamily.TabIndex = 0;
            this.cbFontFamily.SelectedIndexChanged += new System.EventHandler(this.cbFontFamily_SelectedIndexChanged);
            // 
            // bBold
            // 
            this.bBold.FlatAppearance.BorderSize = 0;
            this.bBold.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bBold.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bBold.Location = new System.Drawing.Point(50, 21);
            this.bBold.Margin = new System.Windows.Forms.Padding(0);
            this.bBold.Name = "bBold";
            this.bBold.Size = new System.Drawing.Size(20, 20);
            this.bBold.TabIndex = 2;
            this.bBold.Text = "B";
            this.bBold.UseVisualStyleBackColor = true;
            this.bBold.Click += new System.EventHandler(this.bBold_Click);
            // 
            // bItalic
            // 
            this.bItalic.FlatAppearance.BorderSize = 0;
            this.bItalic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bItalic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bItalic.Location = new System.Drawing.Point(70, 21);
            this.bItalic.Margin = new System.Windows.Forms.Padding(0);
            this.bItalic.Name = "bItalic";
            this.bItalic.Size = new System.Drawing.Size(20, 20);
            this.bItalic.TabIndex = 3;
            this.bItalic.Text = "I";
            this.bItalic.UseVisualStyleBackColor = true;
            this.bItalic.Click += new System.EventHandler(this.bItalic_Click);
            // 
            // bUnderline
            // 
            this.bUnderline.FlatAppearance.BorderSize = 0;
            this.bUnderline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bUnderline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bUnderline.Location = new System.Drawing.Point(90, 21);
            this.bUnderline.Margin = new System.Windows.Forms.Padding(0);
            this.bUnderline.Name = "bUnderline";
            this.bUnderline.Size = new System.Drawing.Size(20, 20);
            this.bUnderline.TabIndex = 4;
            this.bUnderline.Text = "U";
            this.bUnderline.UseVisualStyleBackColor = true;
            this.bUnderline.Click += new System.EventHandler(this.bUnderline_Click);
            // 
            // bStrikeout
            // 
            this.bStrikeout.FlatAppearance.BorderSize = 0;
            this.bStrikeout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bStrikeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Strikeout))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStrikeout.Location = new System.Drawing.Point(110, 21);
            this.bStrikeout.Margin = new System.Windows.Forms.Padding(0);
            this.bStrikeout.Name = "bStrikeout";
            this.bStrikeout.Size = new System.Drawing.Size(20, 20);
            this.bStrikeout.TabIndex = 5;
            this.bStrikeout.Text = "S";
            this.bStrikeout.UseVisualStyleBackColor = true;
            this.bStrikeout.Click += new System.EventHandler(this.bStrikeout_Click);
            // 
            // FontPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.cbSize);
            this.Controls.Add(this.bBold);
            this.Controls.Add(this.bItalic);
            this.Controls.Add(this.bUnderline);
            this.Controls.Add(this.bStrikeout);
            this.Controls.Add(this.cbFontFamily);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FontPicker";
            this.Size = new System.Drawing.Size(130, 42);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
