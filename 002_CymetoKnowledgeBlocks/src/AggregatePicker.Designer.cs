namespace Cymeto.KnowledgeBlocks
{
    partial class AggregatePicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TextBox tbText;
        private System.Windows.Forms.Button bUpdateResult;
        private System.Windows.Forms.Label countAggs;
        private System.Windows.Forms.Button bAddAggregate;
        private System.Windows.Forms.ContextMenuStrip addAggregate;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbText = new System.Windows.Forms.TextBox();
            this.bAddAggregate = new System.Windows.Forms.Button();
            this.countAggs = new System.Windows.Forms.Label();
            this.bUpdateResult = new System.Windows.Forms.Button();
            this.addAggregate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbText
            // 
            this.tbText.Cursor = System.Windows.Forms.Cursors.Default;
            this.tbText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbText.Location = new System.Drawing.Point(0, 23);
            this.tbText.Multiline = true;
            this.tbText.Name = "tbText";
            this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbText.Size = new System.Drawing.Size(286, 254);
            this.tbText.TabIndex = 0;
            this.tbText.TextChanged += new System.EventHandler(this.tbText_TextChanged);
            // 
            // bAddAggregate
            // 
            this.bAddAggregate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bAddAggregate.FlatAppearance.BorderSize = 0;
            this.bAddAggregate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bAddAggregate.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.AddTable;
            this.bAddAggregate.Location = new System.Drawing.Point(23, 0);
            this.bAddAggregate.Margin = new System.Windows.Forms.Padding(0);
            this.bAddAggregate.Name = "bAddAggregate";
            this.bAddAggregate.Size = new System.Drawing.Size(23, 23);
            this.bAddAggregate.TabIndex = 2;
            this.bAddAggregate.UseVisualStyleBackColor = true;
            this.bAddAggregate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bAddAggregate_MouseDown);
            // 
            // countAggs
            // 
            this.countAggs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.countAggs.AutoSize = true;
            this.countAggs.Location = new System.Drawing.Point(46, 0);
            this.countAggs.Margin = new System.Windows.Forms.Padding(0);
            this.countAggs.Name = "countAggs";
            this.countAggs.Size = new System.Drawing.Size(35, 13);
            this.countAggs.TabIndex = 1;
            this.countAggs.Text = "label1";
            // 
            // bUpdateResult
            // 
            this.bUpdateResult.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bUpdateResult.FlatAppearance.BorderSize = 0;
            this.bUpdateResult.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bUpdateResult.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.gear_2;
            this.bUpdateResult.Location = new System.Drawing.Point(0, 0);
            this.bUpdateResult.Margin = new System.Windows.Forms.Padding(0);
            this.bUpdateResult.Name = "bUpdateResult";
            this.bUpdateResult.Size = new System.Drawing.Size(23, 23);
            this.bUpdateResult.TabIndex = 0;
            this.bUpdateResult.UseVisualStyleBackColor = true;
            this.bUpdateResult.Click += new System.EventHandler(this.bUpdateResults_Click);
            // 
            // addAggregate
            // 
            this.addAggregate.Name = "addAggregate";
            this.addAggregate.Size = new System.Drawing.Size(61, 4);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.bUpdateResult);
            this.flowLayoutPanel1.Controls.Add(this.bAddAggregate);
            this.flowLayoutPanel1.Controls.Add(this.countAggs);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(286, 23);
            this.flowLayoutPanel1.TabIndex = 6;
            // 
            // AggregatePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.Controls.Add(this.tbText);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "AggregatePicker";
            this.Size = new System.Drawing.Size(286, 277);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
