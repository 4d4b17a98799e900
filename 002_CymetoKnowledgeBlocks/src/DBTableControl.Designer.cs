namespace Cymeto.KnowledgeBlocks
{
    partial class DBTableControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ExpandCollapseContainer expandCollapseContainer;
        private System.Windows.Forms.Button addToLibrary;
        private System.Windows.Forms.ToolTip addToolTip;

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
            this.addToLibrary = new System.Windows.Forms.Button();
            this.addToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.expandCollapseContainer = new Cymeto.KnowledgeBlocks.ExpandCollapseContainer();
            this.SuspendLayout();
            // 
            // addToLibrary
            // 
            this.addToLibrary.BackgroundImage = global::Cymeto.KnowledgeBlocks.Properties.Resources.AddTable;
            this.addToLibrary.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.addToLibrary.FlatAppearance.BorderSize = 0;
            this.addToLibrary.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addToLibrary.Location = new System.Drawing.Point(91, 0);
            this.addToLibrary.Margin = new System.Windows.Forms.Padding(0);
            this.addToLibrary.Name = "addToLibrary";
            this.addToLibrary.Size = new System.Drawing.Size(16, 16);
            this.addToLibrary.TabIndex = 5;
            this.addToolTip.SetToolTip(this.addToLibrary, "Add to library");
            this.addToLibrary.UseVisualStyleBackColor = true;
            this.addToLibrary.Click += new System.EventHandler(this.addToLibrary_Click);
            // 
            // expandCollapseContainer
            // 
            this.expandCollapseContainer.AllowExpandCollapse = true;
            this.expandCollapseContainer.AutoSize = true;
            this.expandCollapseContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.expandCollapseContainer.BackColor = System.Drawing.SystemColors.Control;
            this.expandCollapseContainer.LabelText = "label";
            this.expandCollapseContainer.Location = new System.Drawing.Point(0, 0);
            this.expandCollapseContainer.Margin = new System.Windows.Forms.Padding(0);
            this.expandCollapseContainer.Name = "expandCollapseContainer";
            this.expandCollapseContainer.Size = new System.Drawing.Size(149, 55);
            this.expandCollapseContainer.TabIndex = 4;
            // 
            // DBTableControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.addToLibrary);
            this.Controls.Add(this.expandCollapseContainer);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DBTableControl";
            this.Size = new System.Drawing.Size(149, 55);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
