/*
 * Draws a compact, auto-sized row for a tree node: a label with the connection name followed by
 * two 16-pixel icon buttons. Clicking edit or refresh only raises EditConnectionRequest or
 * UpdateTablesRequest, so the control does no work of its own. ParentTreeNode is only stored here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Cymeto.Windows.Controls;

namespace Cymeto.KnowledgeBlocks
{
    public class ConnectionControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label connectionName;
        private Button bEdit;
        private Button bRefresh;
        private ToolTip toolTip1;

        private ControlTreeNode _parentTreeNode;

        public event EventHandler EditConnectionRequest;
        public event EventHandler UpdateTablesRequest;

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
            this.components = new System.ComponentModel.Container();
            this.connectionName = new System.Windows.Forms.Label();
            this.bEdit = new System.Windows.Forms.Button();
            this.bRefresh = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // connectionName
            // 
            this.connectionName.AutoSize = true;
            this.connectionName.Dock = System.Windows.Forms.DockStyle.Left;
            this.connectionName.Location = new System.Drawing.Point(0, 0);
            this.connectionName.Margin = new System.Windows.Forms.Padding(0);
            this.connectionName.Name = "connectionName";
            this.connectionName.Size = new System.Drawing.Size(88, 13);
            this.connectionName.TabIndex = 0;
            this.connectionName.Text = "connectionName";
            // 
            // bEdit
            // 
            this.bEdit.Dock = System.Windows.Forms.DockStyle.Left;
            this.bEdit.FlatAppearance.BorderSize = 0;
            this.bEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bEdit.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Edit;
            this.bEdit.Location = new System.Drawing.Point(88, 0);
            this.bEdit.Margin = new System.Windows.Forms.Padding(0);
            this.bEdit.Name = "bEdit";
            this.bEdit.Size = new System.Drawing.Size(16, 16);
            this.bEdit.TabIndex = 1;
            this.bEdit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.bEdit, "Modify connection!");
            this.bEdit.UseVisualStyleBackColor = true;
            this.bEdit.Click += new System.EventHandler(this.bEdit_Click);
            // 
            // bRefresh
            // 
            this.bRefresh.Dock = System.Windows.Forms.DockStyle.Left;
            this.bRefresh.FlatAppearance.BorderSize = 0;
            this.bRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bRefresh.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.gear_2;
            this.bRefresh.Location = new System.Drawing.Point(104, 0);
            this.bRefresh.Margin = new System.Windows.Forms.Padding(0);
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(16, 16);
            this.bRefresh.TabIndex = 2;
            this.bRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolTip1.SetToolTip(this.bRefresh, "Update tables!");
            this.bRefresh.UseVisualStyleBackColor = true;
            this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            // 
            // ConnectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.bRefresh);
            this.Controls.Add(this.bEdit);
            this.Controls.Add(this.connectionName);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(32, 16);
            this.Name = "ConnectionControl";
            this.Size = new System.Drawing.Size(120, 16);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ControlTreeNode ParentTreeNode
        {
            get { return _parentTreeNode; }
            set { _parentTreeNode = value; }
        }

        public string ConnectionName
        {
            set { connectionName.Text = value; }
        }

        /// <summary>
        /// Makes magenta pixels in both button images transparent so the icons blend with the white
        /// background.
        /// </summary>
        public ConnectionControl()
        {
            InitializeComponent();

            Bitmap bmpEdit = (Bitmap)this.bEdit.Image;
            bmpEdit.MakeTransparent(Color.FromArgb(255, 0, 255));
            bEdit.Image = bmpEdit;

            Bitmap bmpRefresh = (Bitmap)this.bRefresh.Image;
            bmpRefresh.MakeTransparent(Color.FromArgb(255, 0, 255));
            bRefresh.Image = bmpRefresh;
        }

        /// <summary>
        /// The event is raised with null event args, so handlers must not dereference e. With no
        /// subscriber the click does nothing.
        /// </summary>
        private void bEdit_Click(object sender, EventArgs e)
        {
            if (EditConnectionRequest != null)
                EditConnectionRequest(this, null);
        }

        private void bRefresh_Click(object sender, EventArgs e)
        {
            if (UpdateTablesRequest != null)
                UpdateTablesRequest(this, null);
        }
    }
}
