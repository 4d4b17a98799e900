using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    partial class ParallelSetPicker
    {
        private ParallelSet _selectedParallelSet;
        private DBLibrary _library;
        private bool _populatingControls;
        private CymetoControlCollection _selectedCymetoControls;

        private Color _pressedButtonBackColor = Color.Orange;
        private Color _unPressedButtonBackColor = Color.White;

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
            // Mono's DataGridView removes its rows when it is disposed: that is no user's edit.
            _populatingControls = true;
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.bUpdateResults = new System.Windows.Forms.Button();
            this.bAddDimension = new System.Windows.Forms.Button();
            this.bShowResults = new System.Windows.Forms.Button();
            this.bShowPercent = new System.Windows.Forms.Button();
            this.contextMenuAddDimension = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dimensionsGrid = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.bAddMainAggregate = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbMainCaption = new System.Windows.Forms.TextBox();
            this.contextMenuMainAggregate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tbTitle = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.DBColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sort = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.GroupBy = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dimensionsGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
            this.flowLayoutPanel1.Controls.Add(this.bUpdateResults);
            this.flowLayoutPanel1.Controls.Add(this.bAddDimension);
            this.flowLayoutPanel1.Controls.Add(this.bShowResults);
            this.flowLayoutPanel1.Controls.Add(this.bShowPercent);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(323, 23);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // bUpdateResults
            // 
            this.bUpdateResults.FlatAppearance.BorderSize = 0;
            this.bUpdateResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bUpdateResults.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.gear_2;
            this.bUpdateResults.Location = new System.Drawing.Point(0, 0);
            this.bUpdateResults.Margin = new System.Windows.Forms.Padding(0);
            this.bUpdateResults.Name = "bUpdateResults";
            this.bUpdateResults.Size = new System.Drawing.Size(23, 23);
            this.bUpdateResults.TabIndex = 1;
            this.bUpdateResults.UseVisualStyleBackColor = true;
            this.bUpdateResults.Click += new System.EventHandler(this.bUpdateResults_Click);
            // 
            // bAddDimension
            // 
            this.bAddDimension.FlatAppearance.BorderSize = 0;
            this.bAddDimension.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bAddDimension.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.AddTable;
            this.bAddDimension.Location = new System.Drawing.Point(23, 0);
            this.bAddDimension.Margin = new System.Windows.Forms.Padding(0);
            this.bAddDimension.Name = "bAddDimension";
            this.bAddDimension.Size = new System.Drawing.Size(23, 23);
            this.bAddDimension.TabIndex = 2;
            this.bAddDimension.UseVisualStyleBackColor = true;
            this.bAddDimension.MouseDown += new System.Windows.Forms.MouseEventHandler(this.bAddDimension_MouseDown);
            // 
            // bShowResults
            // 
            this.bShowResults.FlatAppearance.BorderSize = 0;
            this.bShowResults.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bShowResults.Location = new System.Drawing.Point(46, 0);
            this.bShowResults.Margin = new System.Windows.Forms.Padding(0);
            this.bShowResults.Name = "bShowResults";
            this.bShowResults.Size = new System.Drawing.Size(23, 23);
            this.bShowResults.TabIndex = 3;
            this.bShowResults.Text = "#";
            this.toolTip1.SetToolTip(this.bShowResults, "Show/Hide results");
            this.bShowResults.UseVisualStyleBackColor = true;
            this.bShowResults.Click += new System.EventHandler(this.bShowResults_Click);
            // 
            // bShowPercent
            // 
            this.bShowPercent.FlatAppearance.BorderSize = 0;
            this.bShowPercent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bShowPercent.Location = new System.Drawing.Point(69, 0);
            this.bShowPercent.Margin = new System.Windows.Forms.Padding(0);
            this.bShowPercent.Name = "bShowPercent";
            this.bShowPercent.Size = new System.Drawing.Size(23, 23);
            this.bShowPercent.TabIndex = 4;
            this.bShowPercent.Text = "%";
            this.toolTip1.SetToolTip(this.bShowPercent, "Show/Hide percent");
            this.bShowPercent.UseVisualStyleBackColor = true;
            this.bShowPercent.Click += new System.EventHandler(this.bShowPercent_Click);
            // 
            // contextMenuAddDimension
            // 
            this.contextMenuAddDimension.Name = "contextMenuAddDimension";
            this.contextMenuAddDimension.Size = new System.Drawing.Size(61, 4);
            // 
            // dimensionsGrid
            // 
            this.dimensionsGrid.AllowUserToAddRows = false;
            this.dimensionsGrid.AllowUserToOrderColumns = true;
            this.dimensionsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dimensionsGrid.BackgroundColor = System.Drawing.Color.White;
            this.dimensionsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dimensionsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DBColumn,
            this.Sort,
            this.GroupBy});
            this.dimensionsGrid.Location = new System.Drawing.Point(0, 120);
            this.dimensionsGrid.Margin = new System.Windows.Forms.Padding(0);
            this.dimensionsGrid.MultiSelect = false;
            this.dimensionsGrid.Name = "dimensionsGrid";
            this.dimensionsGrid.Size = new System.Drawing.Size(323, 252);
            this.dimensionsGrid.TabIndex = 6;
            this.dimensionsGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dimensionsGrid_CellValueChanged);
            this.dimensionsGrid.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.dimensionsGrid_RowsRemoved);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Main aggregate:";
            // 
            // bAddMainAggregate
            // 
            this.bAddMainAggregate.FlatAppearance.BorderSize = 0;
            this.bAddMainAggregate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bAddMainAggregate.Location = new System.Drawing.Point(87, 77);
            this.bAddMainAggregate.Margin = new System.Windows.Forms.Padding(0);
            this.bAddMainAggregate.Name = "bAddMainAggregate";
            this.bAddMainAggregate.Size = new System.Drawing.Size(236, 23);
            this.bAddMainAggregate.TabIndex = 8;
            this.bAddMainAggregate.Text = "...";
            this.bAddMainAggregate.UseVisualStyleBackColor = true;
            this.bAddMainAggregate.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button1_MouseDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(0, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Caption:";
            // 
            // tbMainCaption
            // 
            this.tbMainCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMainCaption.Location = new System.Drawing.Point(46, 100);
            this.tbMainCaption.Margin = new System.Windows.Forms.Padding(0);
            this.tbMainCaption.Name = "tbMainCaption";
            this.tbMainCaption.Size = new System.Drawing.Size(277, 20);
            this.tbMainCaption.TabIndex = 10;
            this.tbMainCaption.TextChanged += new System.EventHandler(this.tbMainCaption_TextChanged);
            // 
            // contextMenuMainAggregate
            // 
            this.contextMenuMainAggregate.Name = "contextMenuMainAggregate";
            this.contextMenuMainAggregate.Size = new System.Drawing.Size(61, 4);
            // 
            // tbTitle
            // 
            this.tbTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTitle.Location = new System.Drawing.Point(37, 26);
            this.tbTitle.Multiline = true;
            this.tbTitle.Name = "tbTitle";
            this.tbTitle.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbTitle.Size = new System.Drawing.Size(286, 49);
            this.tbTitle.TabIndex = 12;
            this.tbTitle.TextChanged += new System.EventHandler(this.tbTitle_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(30, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Title:";
            // 
            // DBColumn
            // 
            this.DBColumn.HeaderText = "Column";
            this.DBColumn.Name = "DBColumn";
            this.DBColumn.ReadOnly = true;
            // 
            // Sort
            // 
            this.Sort.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.Nothing;
            this.Sort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Sort.HeaderText = "Sort";
            this.Sort.Name = "Sort";
            this.Sort.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Sort.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // GroupBy
            // 
            this.GroupBy.HeaderText = "Group by";
            this.GroupBy.Name = "GroupBy";
            // 
            // ParallelSetPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tbTitle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.tbMainCaption);
            this.Controls.Add(this.dimensionsGrid);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bAddMainAggregate);
            this.Controls.Add(this.label1);
            this.Name = "ParallelSetPicker";
            this.Size = new System.Drawing.Size(323, 372);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dimensionsGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bUpdateResults;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.ContextMenuStrip contextMenuAddDimension;
        private System.Windows.Forms.Button bAddDimension;
        private System.Windows.Forms.DataGridView dimensionsGrid;
        private Button bShowResults;
        private Button bShowPercent;
        private ToolTip toolTip1;
        private Label label1;
        private Button bAddMainAggregate;
        private Label label2;
        private ContextMenuStrip contextMenuMainAggregate;
        private TextBox tbMainCaption;
        private TextBox tbTitle;
        private Label label3;
        private DataGridViewTextBoxColumn DBColumn;
        private DataGridViewComboBoxColumn Sort;
        private DataGridViewComboBoxColumn GroupBy;

    }
}
