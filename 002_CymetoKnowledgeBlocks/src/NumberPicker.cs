/*
 * A compact numeric field that shows a label made of PreText and the whole-number value, and swaps
 * it for a NumericUpDown when clicked, swapping back when focus leaves. SetValues pushes a value
 * into the label and spinner, and ChangeValue pulls the spinner's value back. Any change reaching
 * the spinner, typed or set in code, raises the public ValueChanged event. A trailing plus sign
 * marks that several values are selected, and any spinner change clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class NumberPicker : UserControl
    {
        private IContainer components;
        private NumericUpDown numericUpDown;
        private Label label;
        private string _preText;
        private decimal _value;
        private bool _multipleValuesSelected;

        #region Initializations

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDown
            // 
            this.numericUpDown.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDown.Location = new System.Drawing.Point(0, 0);
            this.numericUpDown.Margin = new System.Windows.Forms.Padding(0);
            this.numericUpDown.Name = "numericUpDown";
            this.numericUpDown.Size = new System.Drawing.Size(120, 20);
            this.numericUpDown.TabIndex = 0;
            this.numericUpDown.Visible = false;
            this.numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDown_ValueChanged);
            this.numericUpDown.Leave += new System.EventHandler(this.NumberPicker_Leave);
            // 
            // label
            // 
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(120, 20);
            this.label.TabIndex = 1;
            this.label.Text = "label1";
            this.label.Click += new System.EventHandler(this.label_Click);
            // 
            // NumberPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label);
            this.Controls.Add(this.numericUpDown);
            this.Name = "NumberPicker";
            this.Size = new System.Drawing.Size(120, 20);
            this.Leave += new System.EventHandler(this.NumberPicker_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public string PreText
        {
            get { return _preText; }
            set
            {
                _preText = value;
                SetValues();
            }
        }

        public decimal Value
        {
            get { return _value; }
            set
            {
                _value = value;
                SetValues();
            }
        }
        public decimal Maximum
        {
            get { return numericUpDown.Maximum; }
            set { numericUpDown.Maximum = value; }
        }

        public decimal Minimum
        {
            get { return numericUpDown.Minimum; }
            set { numericUpDown.Minimum = value; }
        }
        public bool MultipleValuesSelected
        {
            get { return _multipleValuesSelected; }
            set
            {
                _multipleValuesSelected = value;
                // Only the label changes here. Set this after Value, because a Value change that
                // reaches the spinner resets the flag. With PreText "Rows: " and Value 5 the label
                // reads "Rows: 5+".
                if (_multipleValuesSelected)
                    label.Text = _preText + (int)_value + "+";
                else label.Text = _preText + (int)_value;
            }
        }
        #region Constructors

        public NumberPicker()
        {
            InitializeComponent();
        }

        #endregion

        private void SetValues()
        {
            // The spinner throws when the value is outside Minimum..Maximum, so set the range
            // first. A changed value fires numericUpDown_ValueChanged, which clears
            // MultipleValuesSelected and raises ValueChanged before the label below is written.
            numericUpDown.Value = _value;
            if (_multipleValuesSelected)
                label.Text = _preText + (int)_value + "+";
            else label.Text = _preText + (int)_value;
        }
        private void label_Click(object sender, EventArgs e)
        {
            numericUpDown.Visible = true;
            numericUpDown.Focus();
            label.Visible = false;
        }
        #region Value Change
        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ChangeValue();
            if (ValueChanged != null)
                ValueChanged(this, null);

        }
        private void ChangeValue()
        {
            _value = numericUpDown.Value;
            _multipleValuesSelected = false;
            // The cast truncates, so a Value of 3.7 is shown as 3 while _value keeps 3.7.
            label.Text = _preText + (int)_value;
        }
        /// <summary>
        /// Wired to both the spinner's Leave and the control's own Leave, so the label comes back
        /// whichever one loses focus.
        /// </summary>
        private void NumberPicker_Leave(object sender, EventArgs e)
        {
            label.Visible = true;
            numericUpDown.Visible = false;
        }
        #endregion
        public event EventHandler ValueChanged;

    }

}
