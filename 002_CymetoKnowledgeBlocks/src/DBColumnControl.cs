/*
 * Shows one DBColumn as a 16-pixel row of icons and a caption, which can expand to show format
 * pickers and detail labels. Assigning Column runs PopulateControls, which chooses the icons,
 * places them left to right, fills the captions and then calls LayoutExpanded or LayoutCollapsed
 * according to _expanded. The change handlers write the user's edits back into the same DBColumn
 * instance. _settingValues suppresses those write-backs while PopulateControls fills the controls.
 * The caption is renamed through a hidden text box that a double-click shows and that the
 * Validated event commits.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks {
    /// <summary>
    /// A column to appear in the tables panel of the blueprint editor.
    /// </summary>
    public class DBColumnControl : UserControl {
        /// <summary>
        /// The column being displayed; every handler reads or writes it directly, so it must be
        /// assigned through Column before the user can interact with the control.
        /// </summary>
        DBColumn _column;
        /// <summary>
        /// Starts false, so a newly populated control is laid out collapsed until the expand icon
        /// is clicked.
        /// </summary>
        bool _expanded;
        /// <summary>
        /// True only while PopulateControls runs, so the CheckedChanged and SelectedIndexChanged
        /// handlers ignore the events raised by filling the controls instead of echoing values back
        /// into the column.
        /// </summary>
        bool _settingValues = false;

        private IContainer components = null;
        private PictureBox columnType;
        private Label columnCaption;
        private PictureBox columnPrimaryKey;
        private PictureBox columnCanContainNulls;
        private PictureBox columnUnique;
        private PictureBox expandCollapse;
        private Label columnName;
        private Label columnPrecision;
        private Label columnMin;
        private Label columnMax;
        private Label columnIndexed;
        private CheckBox cbListOfValues;
        private ComboBox cbDateTimeFormat;
        private ComboBox cbNumberFormat;
        private TextBox tbCaption;

        /// <summary>
        /// Column
        /// </summary>
        public DBColumn Column {
            get {
                return _column;
            }
            set {
                // Storing the column and repopulating at once keeps the visuals in step; a null
                // value fails as soon as PopulateControls reads _column.ColumnType.
                _column = value;
                PopulateControls();
            }
        }

        /// <summary>
        /// The full constructor
        /// </summary>
        public DBColumnControl() {
            InitializeComponent();
        }

        /// <summary>
        /// Make the visual controls look like the data.
        /// </summary>
        private void PopulateControls() {
            
            this.SuspendLayout();
            
            _settingValues = true;
            
            // The running x position: each visible flag icon is placed at the current position,
            // and the position then moves to that icon's right edge.
            int left = columnType.Right;
            
            switch (_column.ColumnType) {
                case ValueTypeEnum.Text:
                    columnType.Image = Properties.Resources.Text;
                    break;
                case ValueTypeEnum.Date:
                    columnType.Image = Properties.Resources.Date;
                    break;
                case ValueTypeEnum.Integer:
                    columnType.Image = Properties.Resources.Integer;
                    break;
                case ValueTypeEnum.Decimal:
                    columnType.Image = Properties.Resources.Decimal;
                    break;
                case ValueTypeEnum.Boolean:
                    columnType.Image = Properties.Resources.Boolean;
                    break;
                case ValueTypeEnum.CannotDisplay:
                    columnType.Image = Properties.Resources.CannotDisplay;
                    break;
                default:
                    columnType.Image = Properties.Resources.CannotDisplay;
                    break;
            }

            // The primary key icon keeps its designer position of 16, directly after the type
            // icon, so only its visibility and the running position change here.
            if (_column.ColumnPrimary) {
                columnPrimaryKey.Visible = true;
                left = columnPrimaryKey.Right;
            } else {
                columnPrimaryKey.Visible = false;
            }

            if (_column.ColumnCanContainNulls) {
                columnCanContainNulls.Left = left;
                columnCanContainNulls.Visible = true;
                left = columnCanContainNulls.Right;
            } else {
                columnCanContainNulls.Visible = false;
            }

            if (_column.ColumnUnique) {
                columnUnique.Left = left;
                columnUnique.Visible = true;
                left = columnUnique.Right;
            } else {
                columnUnique.Visible = false;
            }

            columnCaption.Left = left;
            // The caption fills whatever width the icons leave before the expand icon. For
            // example, on the 189-wide control with only the primary key flag, left is 32, so the
            // width is 189 - 16 - 32 = 141 and the expand icon then sits at 173.
            columnCaption.Width = this.Width - expandCollapse.Width - left;
            columnCaption.Text = _column.ColumnCaption;
            left = columnCaption.Right;

            // The clickable one
            expandCollapse.Left = left;

            // In the edit box (hidden)
            tbCaption.Text = _column.ColumnCaption;

            columnName.Text = _column.ColumnName;

            if (_expanded) {
                this.LayoutExpanded();
            } else {
                this.LayoutCollapsed();
            }

            // Detail labels and the format combo boxes are filled only for columns used in
            // analysis; otherwise they keep their earlier contents.
            if (_column.UseInAnalysis) {
                cbListOfValues.Checked = _column.UseListOfValues;
                PopulateDateTimeFormat();
                PopulateNumberFormat();
                columnPrecision.Text = _column.ColumnCharMaxLength.ToString() + " "
                    + _column.ColumnDateTimePrecision.ToString() + " "
                    + _column.ColumnNumPrecision.ToString() + " "
                    + _column.ColumnNumScale.ToString();
                columnMin.Text = "Min: " + _column.MinimunValue.ToString();
                columnMax.Text = "Max: " + _column.MaximumValue.ToString();
                columnIndexed.Text = "Indexed: " + _column.ColumnIndexed.ToString();
            }
            _settingValues = false;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Populate the date time format combo box.
        /// </summary>
        private void PopulateDateTimeFormat() {
            this.cbDateTimeFormat.Items.Clear();
            cbDateTimeFormat.Items.Add("Date and time");
            cbDateTimeFormat.Items.Add("Long date");
            cbDateTimeFormat.Items.Add("Short date");
            // The enum's integer value is used as the item index, so its values must follow the
            // order of the three items added above; a value outside 0 to 2 makes the SelectedIndex
            // setter throw.
            cbDateTimeFormat.SelectedIndex = (int)Column.DateTimeFormat;
        }

        /// <summary>
        /// Populate the number format combo box.
        /// </summary>
        private void PopulateNumberFormat() {
            this.cbNumberFormat.Items.Clear();
            // Both branches add the same five formats in the same order and differ only in the
            // sample value, so one NumberFormat index means the same format for decimal and
            // integer columns. The samples use the standard format strings under the current
            // culture.
            if (_column.ColumnType == ValueTypeEnum.Decimal) {
                decimal value = 123456.789M;
                cbNumberFormat.Items.Add("General (" + value.ToString("G") + ")");
                cbNumberFormat.Items.Add("Formatted Number (" + value.ToString("N") + ")");
                cbNumberFormat.Items.Add("Percent (" + value.ToString("P") + ")");
                cbNumberFormat.Items.Add("Scientific (" + value.ToString("E") + ")");
                cbNumberFormat.Items.Add("Currency (" + value.ToString("C") + ")");
            } else {
                int value = 123456789;
                cbNumberFormat.Items.Add("General (" + value.ToString("G") + ")");
                cbNumberFormat.Items.Add("Formatted Number (" + value.ToString("N") + ")");
                cbNumberFormat.Items.Add("Percent (" + value.ToString("P") + ")");
                cbNumberFormat.Items.Add("Scientific (" + value.ToString("E") + ")");
                cbNumberFormat.Items.Add("Currency (" + value.ToString("C") + ")");
            }
            // Like the date list, this depends on the NumberFormat values matching the positions 0
            // to 4 of the items just added.
            cbNumberFormat.SelectedIndex = (int)Column.NumberFormat;
        }

       /// <summary>
       /// Controls when this user control is expanded.
       /// </summary>
        private void LayoutExpanded() {
            this.SuspendLayout();

            // tintPos is the running y position. Each shown element is placed at it, and it then
            // advances past that element. With the designer sizes, a Date column gives: check box
            // bottom 39, date combo bottom 60, name at 60, details at 73, 86, 99 and 112, and a
            // final height of 125.
            int tintPos = cbListOfValues.Bottom;
            cbListOfValues.Visible = true;

            // Only one format combo box is shown, chosen by column type; Text and Boolean columns
            // show neither, so the name follows directly after the check box.
            if (_column.ColumnType == ValueTypeEnum.Date) {
                cbDateTimeFormat.Visible = true;
                tintPos = cbDateTimeFormat.Bottom;
            } else {
                if (_column.ColumnType == ValueTypeEnum.Decimal || _column.ColumnType == ValueTypeEnum.Integer) {
                    cbNumberFormat.Visible = true;
                    tintPos = cbNumberFormat.Bottom;
                }
            }

            columnName.Location = new Point(0, tintPos);
            columnName.Visible = true;
            tintPos = tintPos + columnName.Height;

            if (_column.UseInAnalysis) {
                foreach (Label detail in new Label[] { columnPrecision, columnMin, columnMax, columnIndexed }) {
                    detail.Location = new Point(0, tintPos);
                    detail.Visible = true;
                    tintPos = tintPos + detail.Height;
                }
            }

            // The control's height is set to the bottom of the last stacked element, which lets
            // the host panel arrange columns of different heights.
            this.Height = tintPos;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Controls when this user control is collapsed.
        /// </summary>
        private void LayoutCollapsed() {
            this.SuspendLayout();

            // A collapsed control is 16 high, the height of the icon row, or 20 while the caption
            // text box is being edited so that the text box is not clipped.
            if (tbCaption.Visible == true) {
                this.Height = 20;
            } else {
                this.Height = 16;
            }
            cbListOfValues.Visible = false;
            cbDateTimeFormat.Visible = false;
            cbNumberFormat.Visible = false;
            columnName.Visible = false;
            columnPrecision.Visible = false;
            columnMin.Visible = false;
            columnMax.Visible = false;
            columnIndexed.Visible = false;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Toggle between the expanded and collapsed state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExpandCollapse_Click(object sender, EventArgs e) {
            // The flag is changed before the layout call and the icon is swapped afterwards, so a
            // later PopulateControls restores the same state.
            if (_expanded == true) {
                _expanded = false;
                LayoutCollapsed();
                expandCollapse.Image = Properties.Resources.Expand;
            } else {
                _expanded = true;
                LayoutExpanded();
                expandCollapse.Image = Properties.Resources.Collapse;
            }
        }

        /// <summary>
        /// Toggle the use of list of values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbListOfValues_CheckedChanged(object sender, EventArgs e) {
            if (_settingValues == false) {
                // Writes to the column only for a user click, not for the programmatic Checked
                // assignment made in PopulateControls.
                _column.UseListOfValues = cbListOfValues.Checked;
            }
        }

        /// <summary>
        /// Change the date/time format.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbDateTimeFormat_SelectedIndexChanged(object sender, EventArgs e) {
            // SelectedIndex is -1 just after Items.Clear, and casting it would produce an enum
            // value that matches no item, so that case is skipped.
            if (_settingValues == false && cbDateTimeFormat.SelectedIndex > -1) {
                Column.DateTimeFormat = (DateTimeFormatEnum)cbDateTimeFormat.SelectedIndex;
            }
        }

        /// <summary>
        /// Change the number format
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbNumberFormat_SelectedIndexChanged(object sender, EventArgs e) {
            if (_settingValues == false && cbNumberFormat.SelectedIndex > -1) {
                Column.NumberFormat = (NumberFormatEnum)cbNumberFormat.SelectedIndex;
            }
        }
        
        /// <summary>
        /// Shows the edit box on top of the caption row; it is filled with the current caption by
        /// PopulateControls.
        /// </summary>
        private void columnCaption_DoubleClick(object sender, EventArgs e) {
            tbCaption.Visible = true;
            tbCaption.Focus();
        }

        /// <summary>
        /// Runs when focus leaves the text box and validation passes. The column and label are
        /// updated only when the text changed, and the box is hidden in either case.
        /// </summary>
        private void tbCaption_Validated(object sender, EventArgs e) {
            if (tbCaption.Text != _column.ColumnCaption) {
                _column.ColumnCaption = tbCaption.Text;
                columnCaption.Text = _column.ColumnCaption;
            }
            tbCaption.Visible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // components stays null unless designer components are added to it, so only the child
            // controls are disposed through the base call.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            this.columnCaption = new System.Windows.Forms.Label();
            this.columnName = new System.Windows.Forms.Label();
            this.expandCollapse = new System.Windows.Forms.PictureBox();
            this.columnUnique = new System.Windows.Forms.PictureBox();
            this.columnCanContainNulls = new System.Windows.Forms.PictureBox();
            this.columnPrimaryKey = new System.Windows.Forms.PictureBox();
            this.columnType = new System.Windows.Forms.PictureBox();
            this.columnPrecision = new System.Windows.Forms.Label();
            this.columnMin = new System.Windows.Forms.Label();
            this.columnMax = new System.Windows.Forms.Label();
            this.columnIndexed = new System.Windows.Forms.Label();
            this.cbListOfValues = new System.Windows.Forms.CheckBox();
            this.cbDateTimeFormat = new System.Windows.Forms.ComboBox();
            this.cbNumberFormat = new System.Windows.Forms.ComboBox();
            this.tbCaption = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.expandCollapse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnUnique)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnCanContainNulls)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnPrimaryKey)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnType)).BeginInit();
            this.SuspendLayout();
            // 
            // columnCaption
            // 
            this.columnCaption.AutoEllipsis = true;
            this.columnCaption.Location = new System.Drawing.Point(64, 0);
            this.columnCaption.Margin = new System.Windows.Forms.Padding(0);
            this.columnCaption.Name = "columnCaption";
            this.columnCaption.Size = new System.Drawing.Size(106, 16);
            this.columnCaption.TabIndex = 1;
            this.columnCaption.Text = "label1";
            this.columnCaption.DoubleClick += new System.EventHandler(this.columnCaption_DoubleClick);
            // 
            // columnName
            // 
            this.columnName.AutoSize = true;
            this.columnName.Location = new System.Drawing.Point(0, 60);
            this.columnName.Name = "columnName";
            this.columnName.Size = new System.Drawing.Size(35, 13);
            this.columnName.TabIndex = 6;
            this.columnName.Text = "label1";
            // 
            // expandCollapse
            // 
            this.expandCollapse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.expandCollapse.Image = Properties.Resources.Expand;
            this.expandCollapse.Location = new System.Drawing.Point(170, 0);
            this.expandCollapse.Margin = new System.Windows.Forms.Padding(0);
            this.expandCollapse.Name = "expandCollapse";
            this.expandCollapse.Size = new System.Drawing.Size(16, 16);
            this.expandCollapse.TabIndex = 5;
            this.expandCollapse.TabStop = false;
            this.expandCollapse.Click += new System.EventHandler(this.ExpandCollapse_Click);
            // 
            // columnUnique
            // 
            this.columnUnique.Image = Properties.Resources.Unique;
            this.columnUnique.Location = new System.Drawing.Point(48, 0);
            this.columnUnique.Margin = new System.Windows.Forms.Padding(0);
            this.columnUnique.Name = "columnUnique";
            this.columnUnique.Size = new System.Drawing.Size(16, 16);
            this.columnUnique.TabIndex = 4;
            this.columnUnique.TabStop = false;
            // 
            // columnCanContainNulls
            // 
            this.columnCanContainNulls.Image = Properties.Resources.Nullable;
            this.columnCanContainNulls.Location = new System.Drawing.Point(32, 0);
            this.columnCanContainNulls.Margin = new System.Windows.Forms.Padding(0);
            this.columnCanContainNulls.Name = "columnCanContainNulls";
            this.columnCanContainNulls.Size = new System.Drawing.Size(16, 16);
            this.columnCanContainNulls.TabIndex = 3;
            this.columnCanContainNulls.TabStop = false;
            // 
            // columnPrimaryKey
            // 
            this.columnPrimaryKey.Image = Properties.Resources.PrimaryKey;
            this.columnPrimaryKey.Location = new System.Drawing.Point(16, 0);
            this.columnPrimaryKey.Margin = new System.Windows.Forms.Padding(0);
            this.columnPrimaryKey.Name = "columnPrimaryKey";
            this.columnPrimaryKey.Size = new System.Drawing.Size(16, 16);
            this.columnPrimaryKey.TabIndex = 2;
            this.columnPrimaryKey.TabStop = false;
            // 
            // columnType
            // 
            this.columnType.Image = Properties.Resources.Decimal;
            this.columnType.Location = new System.Drawing.Point(0, 0);
            this.columnType.Margin = new System.Windows.Forms.Padding(0);
            this.columnType.Name = "columnType";
            this.columnType.Size = new System.Drawing.Size(16, 16);
            this.columnType.TabIndex = 0;
            this.columnType.TabStop = false;
            // 
            // columnPrecision
            // 
            this.columnPrecision.AutoSize = true;
            this.columnPrecision.Location = new System.Drawing.Point(0, 73);
            this.columnPrecision.Margin = new System.Windows.Forms.Padding(0);
            this.columnPrecision.Name = "columnPrecision";
            this.columnPrecision.Size = new System.Drawing.Size(35, 13);
            this.columnPrecision.TabIndex = 7;
            this.columnPrecision.Text = "label1";
            // 
            // columnMin
            // 
            this.columnMin.AutoSize = true;
            this.columnMin.Location = new System.Drawing.Point(0, 86);
            this.columnMin.Name = "columnMin";
            this.columnMin.Size = new System.Drawing.Size(35, 13);
            this.columnMin.TabIndex = 8;
            this.columnMin.Text = "label1";
            // 
            // columnMax
            // 
            this.columnMax.AutoSize = true;
            this.columnMax.Location = new System.Drawing.Point(0, 99);
            this.columnMax.Name = "columnMax";
            this.columnMax.Size = new System.Drawing.Size(35, 13);
            this.columnMax.TabIndex = 9;
            this.columnMax.Text = "label2";
            // 
            // columnIndexed
            // 
            this.columnIndexed.AutoSize = true;
            this.columnIndexed.Location = new System.Drawing.Point(0, 112);
            this.columnIndexed.Name = "columnIndexed";
            this.columnIndexed.Size = new System.Drawing.Size(35, 13);
            this.columnIndexed.TabIndex = 10;
            this.columnIndexed.Text = "label2";
            // 
            // cbListOfValues
            // 
            this.cbListOfValues.AutoSize = true;
            this.cbListOfValues.Location = new System.Drawing.Point(0, 22);
            this.cbListOfValues.Name = "cbListOfValues";
            this.cbListOfValues.Size = new System.Drawing.Size(106, 17);
            this.cbListOfValues.TabIndex = 11;
            this.cbListOfValues.Text = "Use list of values";
            this.cbListOfValues.UseVisualStyleBackColor = true;
            this.cbListOfValues.CheckedChanged += new System.EventHandler(this.cbListOfValues_CheckedChanged);
            // 
            // cbDateTimeFormat
            // 
            this.cbDateTimeFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDateTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDateTimeFormat.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbDateTimeFormat.FormattingEnabled = true;
            this.cbDateTimeFormat.Location = new System.Drawing.Point(0, 39);
            this.cbDateTimeFormat.Name = "cbDateTimeFormat";
            this.cbDateTimeFormat.Size = new System.Drawing.Size(186, 21);
            this.cbDateTimeFormat.TabIndex = 12;
            this.cbDateTimeFormat.SelectedIndexChanged += new System.EventHandler(this.cbDateTimeFormat_SelectedIndexChanged);
            // 
            // cbNumberFormat
            // 
            this.cbNumberFormat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbNumberFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNumberFormat.DropDownWidth = 200;
            this.cbNumberFormat.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbNumberFormat.FormattingEnabled = true;
            this.cbNumberFormat.Location = new System.Drawing.Point(0, 39);
            this.cbNumberFormat.Name = "cbNumberFormat";
            this.cbNumberFormat.Size = new System.Drawing.Size(186, 21);
            this.cbNumberFormat.TabIndex = 13;
            this.cbNumberFormat.SelectedIndexChanged += new System.EventHandler(this.cbNumberFormat_SelectedIndexChanged);
            // 
            // tbCaption
            // 
            this.tbCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbCaption.Location = new System.Drawing.Point(0, 0);
            this.tbCaption.Name = "tbCaption";
            this.tbCaption.Size = new System.Drawing.Size(186, 20);
            this.tbCaption.TabIndex = 14;
            this.tbCaption.Visible = false;
            this.tbCaption.Validated += new System.EventHandler(this.tbCaption_Validated);
            // 
            // DBColumnControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tbCaption);
            this.Controls.Add(this.cbDateTimeFormat);
            this.Controls.Add(this.cbListOfValues);
            this.Controls.Add(this.columnIndexed);
            this.Controls.Add(this.columnMax);
            this.Controls.Add(this.columnMin);
            this.Controls.Add(this.columnPrecision);
            this.Controls.Add(this.columnName);
            this.Controls.Add(this.expandCollapse);
            this.Controls.Add(this.columnUnique);
            this.Controls.Add(this.columnCanContainNulls);
            this.Controls.Add(this.columnPrimaryKey);
            this.Controls.Add(this.columnCaption);
            this.Controls.Add(this.columnType);
            this.Controls.Add(this.cbNumberFormat);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DBColumnControl";
            this.Size = new System.Drawing.Size(189, 125);
            ((System.ComponentModel.ISupportInitialize)(this.expandCollapse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnUnique)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnCanContainNulls)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnPrimaryKey)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
