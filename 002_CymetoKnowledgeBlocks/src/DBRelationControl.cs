/*
 * Shows one database relation as a small grid: name and type at the top, then the parent table and
 * its columns on the left and the child table and its columns on the right. Setting Relation lays
 * out one auto-sized label per column, tracking the left side's width. OnPaint then draws the
 * lines that split the captions from the column lists and the parent side from the child side.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cymeto.Windows.Controls;

namespace Cymeto.KnowledgeBlocks
{
    public class DBRelationControl : UserControl
    {
        private IContainer components;
        private Label relationName;
        private Label relationType;
        private Label parentTable;
        private Label childTable;
        private Color _gridColor = Color.LightSkyBlue;
        private int _gridLineWidth = 1;
        private DBRelation _relation;
        /// <summary>
        /// Widest of the parent table caption and the parent column labels. The child side's left
        /// edge and the vertical grid line both use it.
        /// </summary>
        private int _leftWidth;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.relationName = new System.Windows.Forms.Label();
            this.relationType = new System.Windows.Forms.Label();
            this.parentTable = new System.Windows.Forms.Label();
            this.childTable = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // relationName
            // 
            this.relationName.AutoSize = true;
            this.relationName.Location = new System.Drawing.Point(0, 0);
            this.relationName.Margin = new System.Windows.Forms.Padding(0);
            this.relationName.Name = "relationName";
            this.relationName.Size = new System.Drawing.Size(69, 13);
            this.relationName.TabIndex = 0;
            this.relationName.Text = "relationName";
            // 
            // relationType
            // 
            this.relationType.AutoSize = true;
            this.relationType.Location = new System.Drawing.Point(0, 13);
            this.relationType.Margin = new System.Windows.Forms.Padding(0);
            this.relationType.Name = "relationType";
            this.relationType.Size = new System.Drawing.Size(65, 13);
            this.relationType.TabIndex = 1;
            this.relationType.Text = "relationType";
            // 
            // parentTable
            // 
            this.parentTable.AutoSize = true;
            this.parentTable.Location = new System.Drawing.Point(0, 26);
            this.parentTable.Margin = new System.Windows.Forms.Padding(0);
            this.parentTable.Name = "parentTable";
            this.parentTable.Size = new System.Drawing.Size(64, 13);
            this.parentTable.TabIndex = 2;
            this.parentTable.Text = "parentTable";
            // 
            // childTable
            // 
            this.childTable.AutoSize = true;
            this.childTable.Location = new System.Drawing.Point(64, 26);
            this.childTable.Margin = new System.Windows.Forms.Padding(0);
            this.childTable.Name = "childTable";
            this.childTable.Size = new System.Drawing.Size(56, 13);
            this.childTable.TabIndex = 3;
            this.childTable.Text = "childTable";
            // 
            // DBRelationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.childTable);
            this.Controls.Add(this.parentTable);
            this.Controls.Add(this.relationType);
            this.Controls.Add(this.relationName);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DBRelationControl";
            this.Size = new System.Drawing.Size(120, 39);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public DBRelation Relation
        {
            get { return _relation; }
            set
            {
                // The relation must not be null, since PopulateControls reads its members straight
                // away.
                _relation = value;
                PopulateControls();
            }
        }
        public DBRelationControl()
        {
            InitializeComponent();
        }

        private void PopulateControls()
        {
            relationName.Text = _relation.RelationName;
            relationType.Text = _relation.TableRelationType.ToString();
            parentTable.Text = _relation.ParentTable.TableCaption;
            childTable.Text = _relation.ChildTable.TableCaption;

            // With parentTable 64 wide and parent column labels 50 and 90 wide, _leftWidth ends at
            // 90 and childTable moves to x 91. The extra grid-line width leaves room for the
            // divider.
            _leftWidth = parentTable.Width;
            // Column lists start one grid-line width below the table captions. Each label's Bottom
            // becomes the next label's Top, stacking them without gaps.
            int top = parentTable.Bottom + _gridLineWidth;
            for (int i = 0; i < _relation.ParentColumns.Count; i++)
            {
                Label newColumnLabel = new Label();
                this.Controls.Add(newColumnLabel);
                newColumnLabel.AutoSize = true;
                newColumnLabel.Margin = new Padding(0);
                newColumnLabel.Left = 0;
                newColumnLabel.Text = _relation.ParentColumns[i].ColumnCaption;
                newColumnLabel.Top = top;
                top = newColumnLabel.Bottom;
                // Width is read after Text is set, because AutoSize has by then resized the label
                // to its text.
                if (newColumnLabel.Width > _leftWidth)
                    _leftWidth = newColumnLabel.Width;
            }
            childTable.Left = _leftWidth + _gridLineWidth;
            // Reset so the child columns start at the same height as the parent columns.
            top = parentTable.Bottom + _gridLineWidth;
            for (int i = 0; i < _relation.ChildColumns.Count; i++)
            {
                Label newColumnLabel = new Label();
                this.Controls.Add(newColumnLabel);
                newColumnLabel.AutoSize = true;
                newColumnLabel.Margin = new Padding(0);
                newColumnLabel.Left = childTable.Left;
                newColumnLabel.Text = _relation.ChildColumns[i].ColumnCaption;
                newColumnLabel.Top = top;
                top = newColumnLabel.Bottom;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Pen gridPen = new Pen(_gridColor, _gridLineWidth);
            // Horizontal line under the table captions across the full width, then the vertical
            // divider at _leftWidth between parent and child columns.
            e.Graphics.DrawLine(gridPen, 0, parentTable.Bottom, this.Width, parentTable.Bottom);
            e.Graphics.DrawLine(gridPen, _leftWidth, parentTable.Top, _leftWidth, this.Bottom);
            gridPen.Dispose();
        }
    }
}
