namespace Cymeto.KnowledgeBlocks
{
    partial class ColorPickerMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTipColor;
        private System.Windows.Forms.Label lTransparency;
        private System.Windows.Forms.ToolTip toolTipTransparency;
        public System.Windows.Forms.TrackBar tbTransparency;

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
            this.components = new System.ComponentModel.Container();
            this.toolTipColor = new System.Windows.Forms.ToolTip(this.components);
            this.tbTransparency = new System.Windows.Forms.TrackBar();
            this.lTransparency = new System.Windows.Forms.Label();
            this.toolTipTransparency = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tbTransparency)).BeginInit();
            this.SuspendLayout();
            // 
            // tbTransparency
            // 	
            this.tbTransparency.CausesValidation = false;
            this.tbTransparency.Location = new System.Drawing.Point(0, 137);
            this.tbTransparency.Margin = new System.Windows.Forms.Padding(0);
            this.tbTransparency.Maximum = 100;
            this.tbTransparency.Name = "tbTransparency";
            this.tbTransparency.Size = new System.Drawing.Size(208, 45);
            this.tbTransparency.SmallChange = 5;
            this.tbTransparency.TabIndex = 0;
            this.tbTransparency.TickFrequency = 10;
            this.tbTransparency.ValueChanged += new System.EventHandler(this.tbTransparency_ValueChanged);
            // 
            // lTransparency
            // 
            this.lTransparency.AutoSize = true;
            this.lTransparency.CausesValidation = false;
            this.lTransparency.Location = new System.Drawing.Point(12, 169);
            this.lTransparency.Name = "lTransparency";
            this.lTransparency.Size = new System.Drawing.Size(35, 13);
            this.lTransparency.TabIndex = 1;
            this.lTransparency.Text = "label1";
            // 
            // ColorPickerMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(217, 186);
            this.Controls.Add(this.lTransparency);
            this.Controls.Add(this.tbTransparency);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ColorPickerMenu";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ColorPickerMenu";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.ColorPickerMenu_Activated);
            this.Click += new System.EventHandler(this.ColorPicker_Click);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorPicker_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.tbTransparency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
