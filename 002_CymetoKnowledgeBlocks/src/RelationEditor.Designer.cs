namespace Cymeto.KnowledgeBlocks
{
    partial class RelationEditor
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
            this.components = new System.ComponentModel.Container();
            this.parentTable = new System.Windows.Forms.ComboBox();
            this.childTable = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cols = new System.Windows.Forms.ListBox();
            this.addCols = new System.Windows.Forms.Button();
            this.addColsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.relName = new System.Windows.Forms.TextBox();
            this.apply = new System.Windows.Forms.Button();
            this._0_Close = new System.Windows.Forms.Button();
            this._0_Move = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.bLeft = new System.Windows.Forms.Button();
            this.bEqual = new System.Windows.Forms.Button();
            this.bRight = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cbRelActive = new System.Windows.Forms.CheckBox();
            this.delCols = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // parentTable
            // 
            this.parentTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parentTable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.parentTable.FormattingEnabled = true;
            this.parentTable.Location = new System.Drawing.Point(15, 127);
            this.parentTable.Name = "parentTable";
            this.parentTable.Size = new System.Drawing.Size(174, 21);
            this.parentTable.TabIndex = 0;
            this.parentTable.SelectedIndexChanged += new System.EventHandler(this.parentTable_SelectedIndexChanged);
            // 
            // childTable
            // 
            this.childTable.Cursor = System.Windows.Forms.Cursors.Default;
            this.childTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.childTable.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.childTable.FormattingEnabled = true;
            this.childTable.Location = new System.Drawing.Point(195, 127);
            this.childTable.Name = "childTable";
            this.childTable.Size = new System.Drawing.Size(169, 21);
            this.childTable.TabIndex = 1;
            this.childTable.SelectedIndexChanged += new System.EventHandler(this.childTable_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 111);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Table/View";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(192, 111);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(102, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Related Table/View";
            // 
            // cols
            // 
            this.cols.FormattingEnabled = true;
            this.cols.Location = new System.Drawing.Point(15, 172);
            this.cols.Name = "cols";
            this.cols.Size = new System.Drawing.Size(349, 108);
            this.cols.TabIndex = 5;
            // 
            // addCols
            // 
            this.addCols.FlatAppearance.BorderSize = 0;
            this.addCols.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addCols.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.AddTable;
            this.addCols.Location = new System.Drawing.Point(15, 156);
            this.addCols.Name = "addCols";
            this.addCols.Size = new System.Drawing.Size(16, 16);
            this.addCols.TabIndex = 6;
            this.toolTip1.SetToolTip(this.addCols, "Add relation columns");
            this.addCols.UseVisualStyleBackColor = true;
            this.addCols.Click += new System.EventHandler(this.addCols_Click);
            // 
            // addColsMenu
            // 
            this.addColsMenu.Name = "addColsMenu";
            this.addColsMenu.Size = new System.Drawing.Size(61, 4);
            this.addColsMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.addColsMenu_ItemClicked);
            // 
            // relName
            // 
            this.relName.Location = new System.Drawing.Point(15, 38);
            this.relName.Name = "relName";
            this.relName.Size = new System.Drawing.Size(349, 20);
            this.relName.TabIndex = 8;
            // 
            // apply
            // 
            this.apply.Location = new System.Drawing.Point(289, 287);
            this.apply.Name = "apply";
            this.apply.Size = new System.Drawing.Size(75, 23);
            this.apply.TabIndex = 9;
            this.apply.Text = "Apply";
            this.apply.UseVisualStyleBackColor = true;
            this.apply.Click += new System.EventHandler(this.apply_Click);
            // 
            // _0_Close
            // 
            this._0_Close.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._0_Close.FlatAppearance.BorderSize = 0;
            this._0_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._0_Close.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Close;
            this._0_Close.Location = new System.Drawing.Point(1, 1);
            this._0_Close.Name = "_0_Close";
            this._0_Close.Size = new System.Drawing.Size(11, 11);
            this._0_Close.TabIndex = 10;
            this.toolTip1.SetToolTip(this._0_Close, "Close");
            this._0_Close.UseVisualStyleBackColor = true;
            this._0_Close.Click += new System.EventHandler(this._0_Close_Click);
            // 
            // _0_Move
            // 
            this._0_Move.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._0_Move.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this._0_Move.FlatAppearance.BorderSize = 0;
            this._0_Move.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._0_Move.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Move;
            this._0_Move.Location = new System.Drawing.Point(17, 1);
            this._0_Move.Name = "_0_Move";
            this._0_Move.Size = new System.Drawing.Size(11, 11);
            this._0_Move.TabIndex = 11;
            this.toolTip1.SetToolTip(this._0_Move, "Move");
            this._0_Move.UseVisualStyleBackColor = true;
            this._0_Move.MouseMove += new System.Windows.Forms.MouseEventHandler(this._0_Move_MouseMove);
            this._0_Move.MouseDown += new System.Windows.Forms.MouseEventHandler(this._0_Move_MouseDown);
            this._0_Move.MouseUp += new System.Windows.Forms.MouseEventHandler(this._0_Move_MouseUp);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Relation name:";
            // 
            // bLeft
            // 
            this.bLeft.FlatAppearance.BorderSize = 0;
            this.bLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bLeft.Location = new System.Drawing.Point(15, 81);
            this.bLeft.Name = "bLeft";
            this.bLeft.Size = new System.Drawing.Size(115, 23);
            this.bLeft.TabIndex = 13;
            this.bLeft.Text = "Left join";
            this.bLeft.UseVisualStyleBackColor = true;
            this.bLeft.Click += new System.EventHandler(this.bLeft_Click);
            // 
            // bEqual
            // 
            this.bEqual.FlatAppearance.BorderSize = 0;
            this.bEqual.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bEqual.Location = new System.Drawing.Point(132, 81);
            this.bEqual.Name = "bEqual";
            this.bEqual.Size = new System.Drawing.Size(115, 23);
            this.bEqual.TabIndex = 14;
            this.bEqual.Text = "Equal join";
            this.bEqual.UseVisualStyleBackColor = true;
            this.bEqual.Click += new System.EventHandler(this.bEqual_Click);
            // 
            // bRight
            // 
            this.bRight.FlatAppearance.BorderSize = 0;
            this.bRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bRight.Location = new System.Drawing.Point(249, 81);
            this.bRight.Name = "bRight";
            this.bRight.Size = new System.Drawing.Size(115, 23);
            this.bRight.TabIndex = 15;
            this.bRight.Text = "Right join";
            this.bRight.UseVisualStyleBackColor = true;
            this.bRight.Click += new System.EventHandler(this.bRight_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 66);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Join type:";
            // 
            // cbRelActive
            // 
            this.cbRelActive.AutoSize = true;
            this.cbRelActive.Location = new System.Drawing.Point(15, 291);
            this.cbRelActive.Name = "cbRelActive";
            this.cbRelActive.Size = new System.Drawing.Size(116, 17);
            this.cbRelActive.TabIndex = 17;
            this.cbRelActive.Text = "Relationship active";
            this.cbRelActive.UseVisualStyleBackColor = true;
            this.cbRelActive.CheckedChanged += new System.EventHandler(this.cbRelActive_CheckedChanged);
            // 
            // delCols
            // 
            this.delCols.FlatAppearance.BorderSize = 0;
            this.delCols.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.delCols.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Delete;
            this.delCols.Location = new System.Drawing.Point(37, 156);
            this.delCols.Name = "delCols";
            this.delCols.Size = new System.Drawing.Size(16, 16);
            this.delCols.TabIndex = 18;
            this.toolTip1.SetToolTip(this.delCols, "Remove relation columns");
            this.delCols.UseVisualStyleBackColor = true;
            this.delCols.Click += new System.EventHandler(this.delCols_Click);
            // 
            // RelationEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(376, 323);
            this.Controls.Add(this.delCols);
            this.Controls.Add(this.cbRelActive);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.bRight);
            this.Controls.Add(this.bEqual);
            this.Controls.Add(this.bLeft);
            this.Controls.Add(this.label3);
            this.Controls.Add(this._0_Move);
            this.Controls.Add(this._0_Close);
            this.Controls.Add(this.relName);
            this.Controls.Add(this.apply);
            this.Controls.Add(this.parentTable);
            this.Controls.Add(this.childTable);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.addCols);
            this.Controls.Add(this.cols);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RelationEditor";
            this.Text = "Relation Editor";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RelationEditor_MouseMove);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox parentTable;
        private System.Windows.Forms.ComboBox childTable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox cols;
        private System.Windows.Forms.Button addCols;
        private System.Windows.Forms.ContextMenuStrip addColsMenu;
        private System.Windows.Forms.TextBox relName;
        private System.Windows.Forms.Button apply;
        private System.Windows.Forms.Button _0_Close;
        private System.Windows.Forms.Button _0_Move;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button bLeft;
        private System.Windows.Forms.Button bRight;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button bEqual;
        private System.Windows.Forms.CheckBox cbRelActive;
        private System.Windows.Forms.Button delCols;
    }
}
