namespace Cymeto.KnowledgeBlocks
{
    partial class DatePickerMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.TabControl tcFixedVariable;
        private System.Windows.Forms.TabPage tpFixed;
        private System.Windows.Forms.TabPage tpVariable;
        private System.Windows.Forms.MonthCalendar mcFixedDate;
        public System.Windows.Forms.ComboBox cbVariableType;
        public System.Windows.Forms.NumericUpDown nDay;
        private System.Windows.Forms.Label lDay;
        public System.Windows.Forms.NumericUpDown nWeek;
        private System.Windows.Forms.Label lWeek;
        public System.Windows.Forms.NumericUpDown nMonth;
        private System.Windows.Forms.Label lMonth;
        public System.Windows.Forms.NumericUpDown nQuarter;
        private System.Windows.Forms.Label lQuarter;
        public System.Windows.Forms.NumericUpDown nYear;
        private System.Windows.Forms.Label lYear;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcFixedVariable = new System.Windows.Forms.TabControl();
            this.tpFixed = new System.Windows.Forms.TabPage();
            this.mcFixedDate = new System.Windows.Forms.MonthCalendar();
            this.tpVariable = new System.Windows.Forms.TabPage();
            this.cbVariableType = new System.Windows.Forms.ComboBox();
            this.nDay = new System.Windows.Forms.NumericUpDown();
            this.lDay = new System.Windows.Forms.Label();
            this.nWeek = new System.Windows.Forms.NumericUpDown();
            this.lWeek = new System.Windows.Forms.Label();
            this.nMonth = new System.Windows.Forms.NumericUpDown();
            this.lMonth = new System.Windows.Forms.Label();
            this.nQuarter = new System.Windows.Forms.NumericUpDown();
            this.lQuarter = new System.Windows.Forms.Label();
            this.nYear = new System.Windows.Forms.NumericUpDown();
            this.lYear = new System.Windows.Forms.Label();
            this.tcFixedVariable.SuspendLayout();
            this.tpFixed.SuspendLayout();
            this.tpVariable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nWeek)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nQuarter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nYear)).BeginInit();
            this.SuspendLayout();
            // 
            // tcFixedVariable
            // 
            this.tcFixedVariable.Controls.Add(this.tpFixed);
            this.tcFixedVariable.Controls.Add(this.tpVariable);
            this.tcFixedVariable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcFixedVariable.Location = new System.Drawing.Point(0, 0);
            this.tcFixedVariable.Name = "tcFixedVariable";
            this.tcFixedVariable.SelectedIndex = 0;
            this.tcFixedVariable.Size = new System.Drawing.Size(200, 196);
            this.tcFixedVariable.TabIndex = 0;
            // 
            // tpFixed
            // 
            this.tpFixed.Controls.Add(this.mcFixedDate);
            this.tpFixed.Location = new System.Drawing.Point(4, 22);
            this.tpFixed.Name = "tpFixed";
            this.tpFixed.Size = new System.Drawing.Size(192, 170);
            this.tpFixed.TabIndex = 0;
            this.tpFixed.Text = "Fixed";
            // 
            // mcFixedDate
            // 
            this.mcFixedDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.mcFixedDate.Location = new System.Drawing.Point(6, 6);
            this.mcFixedDate.MaxSelectionCount = 1;
            this.mcFixedDate.Name = "mcFixedDate";
            this.mcFixedDate.TabIndex = 0;
            this.mcFixedDate.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.mcFixedDate_DateSelected);
            // 
            // tpVariable
            // 
            this.tpVariable.Controls.Add(this.cbVariableType);
            this.tpVariable.Controls.Add(this.lDay);
            this.tpVariable.Controls.Add(this.nDay);
            this.tpVariable.Controls.Add(this.lWeek);
            this.tpVariable.Controls.Add(this.nWeek);
            this.tpVariable.Controls.Add(this.lMonth);
            this.tpVariable.Controls.Add(this.nMonth);
            this.tpVariable.Controls.Add(this.lQuarter);
            this.tpVariable.Controls.Add(this.nQuarter);
            this.tpVariable.Controls.Add(this.lYear);
            this.tpVariable.Controls.Add(this.nYear);
            this.tpVariable.Location = new System.Drawing.Point(4, 22);
            this.tpVariable.Name = "tpVariable";
            this.tpVariable.Size = new System.Drawing.Size(192, 170);
            this.tpVariable.TabIndex = 1;
            this.tpVariable.Text = "Variable";
            // 
            // cbVariableType
            // 
            this.cbVariableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVariableType.Location = new System.Drawing.Point(6, 6);
            this.cbVariableType.Name = "cbVariableType";
            this.cbVariableType.Size = new System.Drawing.Size(174, 21);
            this.cbVariableType.TabIndex = 0;
            this.cbVariableType.SelectedIndexChanged += new System.EventHandler(this.cbVariableType_SelectedIndexChanged);
            // 
            // lDay
            // 
            this.lDay.AutoSize = true;
            this.lDay.Location = new System.Drawing.Point(6, 39);
            this.lDay.Name = "lDay";
            this.lDay.TabIndex = 1;
            this.lDay.Text = "+/- Days";
            // 
            // nDay
            // 
            this.nDay.Location = new System.Drawing.Point(110, 36);
            this.nDay.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nDay.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.nDay.Name = "nDay";
            this.nDay.Size = new System.Drawing.Size(70, 20);
            this.nDay.TabIndex = 2;
            this.nDay.ValueChanged += new System.EventHandler(this.nDay_ValueChanged);
            // 
            // lWeek
            // 
            this.lWeek.AutoSize = true;
            this.lWeek.Location = new System.Drawing.Point(6, 65);
            this.lWeek.Name = "lWeek";
            this.lWeek.TabIndex = 3;
            this.lWeek.Text = "+/- Weeks";
            // 
            // nWeek
            // 
            this.nWeek.Location = new System.Drawing.Point(110, 62);
            this.nWeek.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nWeek.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.nWeek.Name = "nWeek";
            this.nWeek.Size = new System.Drawing.Size(70, 20);
            this.nWeek.TabIndex = 4;
            this.nWeek.ValueChanged += new System.EventHandler(this.nWeek_ValueChanged);
            // 
            // lMonth
            // 
            this.lMonth.AutoSize = true;
            this.lMonth.Location = new System.Drawing.Point(6, 91);
            this.lMonth.Name = "lMonth";
            this.lMonth.TabIndex = 5;
            this.lMonth.Text = "+/- Months";
            // 
            // nMonth
            // 
            this.nMonth.Location = new System.Drawing.Point(110, 88);
            this.nMonth.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nMonth.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.nMonth.Name = "nMonth";
            this.nMonth.Size = new System.Drawing.Size(70, 20);
            this.nMonth.TabIndex = 6;
            this.nMonth.ValueChanged += new System.EventHandler(this.nMonth_ValueChanged);
            // 
            // lQuarter
            // 
            this.lQuarter.AutoSize = true;
            this.lQuarter.Location = new System.Drawing.Point(6, 117);
            this.lQuarter.Name = "lQuarter";
            this.lQuarter.TabIndex = 7;
            this.lQuarter.Text = "+/- Quarters";
            // 
            // nQuarter
            // 
            this.nQuarter.Location = new System.Drawing.Point(110, 114);
            this.nQuarter.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nQuarter.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.nQuarter.Name = "nQuarter";
            this.nQuarter.Size = new System.Drawing.Size(70, 20);
            this.nQuarter.TabIndex = 8;
            this.nQuarter.ValueChanged += new System.EventHandler(this.nQuarter_ValueChanged);
            // 
            // lYear
            // 
            this.lYear.AutoSize = true;
            this.lYear.Location = new System.Drawing.Point(6, 143);
            this.lYear.Name = "lYear";
            this.lYear.TabIndex = 9;
            this.lYear.Text = "+/- Years";
            // 
            // nYear
            // 
            this.nYear.Location = new System.Drawing.Point(110, 140);
            this.nYear.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nYear.Minimum = new decimal(new int[] { 999, 0, 0, -2147483648 });
            this.nYear.Name = "nYear";
            this.nYear.Size = new System.Drawing.Size(70, 20);
            this.nYear.TabIndex = 10;
            this.nYear.ValueChanged += new System.EventHandler(this.nYear_ValueChanged);
            // 
            // DatePickerMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(200, 196);
            this.Controls.Add(this.tcFixedVariable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DatePickerMenu";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "DatePickerMenu";
            this.TopMost = true;
            this.tcFixedVariable.ResumeLayout(false);
            this.tpFixed.ResumeLayout(false);
            this.tpVariable.ResumeLayout(false);
            this.tpVariable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nWeek)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nQuarter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nYear)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
