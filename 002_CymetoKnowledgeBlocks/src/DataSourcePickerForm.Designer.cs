namespace Cymeto.KnowledgeBlocks
{
    partial class DataSourcePickerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourcePickerForm));
            this.dataSourcePicker = new DataSourcePicker();
            this.SuspendLayout();
            // 
            // dataSourcePicker
            // 
            this.dataSourcePicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataSourcePicker.Library = null;
            this.dataSourcePicker.Location = new System.Drawing.Point(0, 0);
            this.dataSourcePicker.Margin = new System.Windows.Forms.Padding(0);
            this.dataSourcePicker.Name = "dataSourcePicker";
            this.dataSourcePicker.Size = new System.Drawing.Size(484, 466);
            this.dataSourcePicker.TabIndex = 0;
            this.dataSourcePicker.Load += new System.EventHandler(this.dataSourcePicker_Load);
            // 
            // DataSourcePickerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 466);
            this.Controls.Add(this.dataSourcePicker);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DataSourcePickerForm";
            this.ShowInTaskbar = false;
            this.Text = "Data Connections";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataSourcePicker_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        public DataSourcePicker dataSourcePicker;
    }
}
