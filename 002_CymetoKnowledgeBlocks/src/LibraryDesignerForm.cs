/*
 * Hosts a LibraryDesignerPanel under a toolbar and routes toolbar clicks, zoom entry and selection
 * changes to that panel and to one shared RelationEditor window. Panel events drive the form: a
 * selection change decides whether relations may be deleted, and a double-clicked relation is
 * loaded into the editor. Zoom text moves from the combo box through ChangeScaleFactor into the
 * panel as a fraction of 1. A user close only hides the form, so the panel, the editor and their
 * state stay alive to be shown again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
	public class LibraryDesignerForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public so that callers can reach the panel, for example to set its Library, from outside
        /// the form.
        /// </summary>
        public LibraryDesignerPanel libraryDesignerPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton addRelationship;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton snapButton;
        private System.Windows.Forms.ToolStripButton gridButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripComboBox comboBoxScaleFactor;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton deleteRelationship;
        /// <summary>
        /// One editor instance, created in the constructor and reused by both the add button and
        /// relation double-clicks.
        /// </summary>
        private RelationEditor relationEditor;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibraryDesignerForm));
            this.libraryDesignerPanel1 = new Cymeto.KnowledgeBlocks.LibraryDesignerPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.addRelationship = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.snapButton = new System.Windows.Forms.ToolStripButton();
            this.gridButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.comboBoxScaleFactor = new System.Windows.Forms.ToolStripComboBox();
            this.deleteRelationship = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // libraryDesignerPanel1
            // 
            this.libraryDesignerPanel1.BackColor = System.Drawing.Color.White;
            this.libraryDesignerPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.libraryDesignerPanel1.GridSpacingX = 20;
            this.libraryDesignerPanel1.GridSpacingY = 20;
            this.libraryDesignerPanel1.Library = null;
            this.libraryDesignerPanel1.Location = new System.Drawing.Point(0, 25);
            this.libraryDesignerPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.libraryDesignerPanel1.Name = "libraryDesignerPanel1";
            this.libraryDesignerPanel1.RepaintWait = false;
            this.libraryDesignerPanel1.ScaleFactor = 1F;
            this.libraryDesignerPanel1.SelectionType = Cymeto.KnowledgeBlocks.SelectionType.Enclose;
            this.libraryDesignerPanel1.ShowGrid = true;
            this.libraryDesignerPanel1.Size = new System.Drawing.Size(810, 594);
            this.libraryDesignerPanel1.Snap = true;
            this.libraryDesignerPanel1.SnapX = 10;
            this.libraryDesignerPanel1.SnapY = 10;
            this.libraryDesignerPanel1.TabIndex = 0;
            this.libraryDesignerPanel1.Text = "libraryDesignerPanel1";
            this.libraryDesignerPanel1.TranslateX = 0F;
            this.libraryDesignerPanel1.TranslateY = 0F;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addRelationship,
            this.deleteRelationship,
            this.toolStripSeparator1,
            this.snapButton,
            this.gridButton,
            this.toolStripSeparator2,
            this.toolStripButton1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripSeparator3,
            this.comboBoxScaleFactor});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(810, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // addRelationship
            // 
            this.addRelationship.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addRelationship.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.RelationshipsAdd;
            this.addRelationship.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addRelationship.Name = "addRelationship";
            this.addRelationship.Size = new System.Drawing.Size(23, 22);
            this.addRelationship.Text = "toolStripButton1";
            this.addRelationship.Click += new System.EventHandler(this.addRelationship_Click);
            this.addRelationship.ToolTipText = "Add relationship";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // snapButton
            // 
            this.snapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.snapButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.AlignToGrid;
            this.snapButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.snapButton.Name = "snapButton";
            this.snapButton.Size = new System.Drawing.Size(23, 22);
            this.snapButton.Text = "Snap to grid";
            this.snapButton.Click += new System.EventHandler(this.snapButton_Click);
            // 
            // gridButton
            // 
            this.gridButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.gridButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.ShowGridlines;
            this.gridButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.gridButton.Name = "gridButton";
            this.gridButton.Size = new System.Drawing.Size(23, 22);
            this.gridButton.Text = "Show grid lines";
            this.gridButton.Click += new System.EventHandler(this.gridButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Print;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.ToolTipText = "Print";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.PrintPreview;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton2.Text = "printPreviewButton";
            this.toolStripButton2.ToolTipText = "Print preview";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.PrintSetup;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton3.Text = "toolStripButton3";
            this.toolStripButton3.ToolTipText = "Page setup";
            this.toolStripButton3.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // comboBoxScaleFactor
            // 
            this.comboBoxScaleFactor.Items.AddRange(new object[] {
            "200%",
            "100%",
            "50%",
            "25%",
            "fit to screen"});
            this.comboBoxScaleFactor.Name = "comboBoxScaleFactor";
            this.comboBoxScaleFactor.Size = new System.Drawing.Size(100, 25);
            this.comboBoxScaleFactor.Text = "100%";
            this.comboBoxScaleFactor.ToolTipText = "Zoom";
            this.comboBoxScaleFactor.SelectedIndexChanged += new System.EventHandler(this.comboBoxScaleFactor_SelectedIndexChanged);
            this.comboBoxScaleFactor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxScaleFactor_KeyPress);
            // 
            // deleteRelationship
            // 
            this.deleteRelationship.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteRelationship.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Delete;
            this.deleteRelationship.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteRelationship.Name = "deleteRelationship";
            this.deleteRelationship.Size = new System.Drawing.Size(23, 22);
            this.deleteRelationship.Text = "toolStripButton4";
            this.deleteRelationship.Click += new System.EventHandler(this.deleteRelationship_Click);
            this.deleteRelationship.ToolTipText = "Delete relationship";
            // 
            // LibraryDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 619);
            this.Controls.Add(this.libraryDesignerPanel1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LibraryDesignerForm";
            this.Text = "Library Designer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LibraryDesignerForm_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
		
        public LibraryDesignerForm()
		{
			InitializeComponent();
			// The button stays disabled until the selection handler finds a selection it can
			// delete.
			this.deleteRelationship.Enabled = false; // defult state

			this.relationEditor = new RelationEditor();
            // Both toggle buttons start checked to match the panel's initial Snap and ShowGrid
            // values set in InitializeComponent.
            this.snapButton.Checked = this.libraryDesignerPanel1.Snap;
            this.gridButton.Checked = this.libraryDesignerPanel1.ShowGrid;
            // LostFocus is wired here rather than in InitializeComponent; it commits a typed zoom
            // value when focus leaves the box.
            this.comboBoxScaleFactor.LostFocus += new System.EventHandler(this.comboBoxScaleFactorLostFocus);
			this.libraryDesignerPanel1.RelationDoubleClicked += new System.EventHandler(this.libraryDesignerPanel_RelationDoubleClicked);

			this.libraryDesignerPanel1.AfterSelectedCymetoControlsChanged += new EventHandler(this.libraryDesignerPanel1_AfterSelectedCymetoControlsChanged);
		}

		/// <summary>
		/// Enables delete only when the selection is non-empty and every item has exactly the type
		/// RelationControl (a subclass fails the GetType test) with
		/// Relation.IsKnowledgeBlocksRelation true; the first item that fails ends the loop.
		/// Example: one such relation plus a table control gives false.
		/// </summary>
		private void libraryDesignerPanel1_AfterSelectedCymetoControlsChanged(object sender, EventArgs e)
		{
			if (this.libraryDesignerPanel1.SelectedCymetoControls.Count > 0)
			{
				bool flag = true; // assume that are all selected controls are relation controls and KnowledgeBlocksRelations
				for(int i=0; i < this.libraryDesignerPanel1.SelectedCymetoControls.Count; i++)
				{
					if(this.libraryDesignerPanel1.SelectedCymetoControls[i].GetType() != typeof(RelationControl))
					{
						// not all selected items are realtion controls
						flag = false;
						break;
					}
					// Reached only for RelationControl items; a relation that is not a
					// KnowledgeBlocks relation also blocks deletion.
					if(this.libraryDesignerPanel1.SelectedCymetoControls[i].GetType() == typeof(RelationControl))
					{
						// check if it is a knowledgeblocksrelation
						if(!( (RelationControl)libraryDesignerPanel1.SelectedCymetoControls[i] ).Relation.IsKnowledgeBlocksRelation)
						{
							flag = false;
							break;
						}
					}
				} // for

				this.deleteRelationship.Enabled = flag;
			}
			else
				this.deleteRelationship.Enabled = false; // no controls selected
		}

		private void LibraryDesignerForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only a user close is cancelled and turned into Hide; other close reasons, such as
			// application exit, proceed.
			if (e.CloseReason == System.Windows.Forms.CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		private void addRelationship_Click(object sender, System.EventArgs e)
		{
			// The library is copied only when the panel has one, so otherwise the editor keeps
			// whatever Library it had.
			if (this.libraryDesignerPanel1.Library != null)
			{
				this.relationEditor.Library = this.libraryDesignerPanel1.Library;
			}
			if (!this.relationEditor.Visible)
			{
				this.relationEditor.Show();
			}
			// A null Relation after Show sets up the editor for a new relation, unlike the
			// double-click path, which passes the clicked one.
			this.relationEditor.Relation = null;
			this.relationEditor.BringToFront();
		}

		private void libraryDesignerPanel_RelationDoubleClicked(object sender, System.EventArgs e)
		{
			if (this.libraryDesignerPanel1.Library != null)
			{
				this.relationEditor.Library = this.libraryDesignerPanel1.Library;
			}
			if (!this.relationEditor.Visible)
			{
				this.relationEditor.Show();
			}
			// The cast assumes the panel raises this event with the RelationControl as sender; any
			// other sender throws here.
			DBRelation relation = ((RelationControl)sender).Relation;
			this.relationEditor.Relation = relation;
			this.relationEditor.BringToFront();
		}

        private void snapButton_Click(object sender, System.EventArgs e)
        {
            this.libraryDesignerPanel1.Snap = !this.libraryDesignerPanel1.Snap;
            this.snapButton.Checked = this.libraryDesignerPanel1.Snap;
            this.Invalidate();
        }

        private void gridButton_Click(object sender, System.EventArgs e)
        {
            this.libraryDesignerPanel1.ShowGrid = !this.libraryDesignerPanel1.ShowGrid;
            this.gridButton.Checked = this.libraryDesignerPanel1.ShowGrid;
            this.libraryDesignerPanel1.Invalidate();
        }

         private void comboBoxScaleFactor_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key other than a digit or backspace is swallowed, including Enter ('\r' is
            // below '0'), but Enter is still acted on below.
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
            }
            if (e.KeyChar == '\r')
            {
                // Completes typed text such as "150" to "150%" so it matches the list items before
                // parsing.
                if ((!this.comboBoxScaleFactor.Text.EndsWith("%")) && (this.comboBoxScaleFactor.Text != "fit to screen"))
                {
                    this.comboBoxScaleFactor.Text = this.comboBoxScaleFactor.Text + "%";
                }
                this.ChangeScaleFactor();
            }
        }

       private void comboBoxScaleFactorLostFocus(object sender, System.EventArgs e)
        {
            // The same completion as on Enter, so leaving the box also applies the typed zoom.
            if ((!this.comboBoxScaleFactor.Text.EndsWith("%")) && (this.comboBoxScaleFactor.Text != "fit to screen"))
            {
                this.comboBoxScaleFactor.Text = this.comboBoxScaleFactor.Text + "%";
            }
            this.ChangeScaleFactor();
        }

         private void comboBoxScaleFactor_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.ChangeScaleFactor();
        }

         /// <summary>
         /// Strips "%" and divides by 100, so "50%" becomes 0.5f passed with fit off; "fit to
         /// screen" passes true with 1f. Text that does not parse, such as an empty box, returns
         /// and leaves the scale unchanged.
         /// </summary>
         private void ChangeScaleFactor()
        {
            try
            {
                if (this.comboBoxScaleFactor.Text != "fit to screen")
                {
                    string str = this.comboBoxScaleFactor.Text.Replace("%", "");
                    decimal value;
                    if (!decimal.TryParse(str, out value))
                    {
                        return;
                    }
                    float num = (float)value;
                    this.libraryDesignerPanel1.ChangeScaleFactor(false, num / 100f);
                }
                else
                {
                    this.libraryDesignerPanel1.ChangeScaleFactor(true, 1f);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private void toolStripButton1_Click(object sender, System.EventArgs e)
		{
			// Printing runs only when the user confirms the print dialog with OK.
			System.Windows.Forms.DialogResult dialogResult = this.libraryDesignerPanel1.PrintPanel.printDialog.ShowDialog();
			if (dialogResult == System.Windows.Forms.DialogResult.OK)
			{
				this.libraryDesignerPanel1.PrintPanel.Print();
			}
		}

        private void toolStripButton2_Click(object sender, System.EventArgs e)
		{
			this.libraryDesignerPanel1.PrintPanel.printPreviewDialog.ShowDialog();
		}

        private void toolStripButton3_Click(object sender, System.EventArgs e)
		{
			this.libraryDesignerPanel1.PrintPanel.ShowPageSetupDialog();
		}

		/// <summary>
		/// The cast relies on the selection handler having enabled this button only when every
		/// selected item is a RelationControl. Each relation is unlinked from its parent table's
		/// ChildRelations and its child table's ParentRelations; an IndexOf of -1 skips that list.
		/// </summary>
		private void deleteRelationship_Click(object sender, System.EventArgs e)
		{
			for(int i=0; i < this.libraryDesignerPanel1.SelectedCymetoControls.Count; i++)
			{
				RelationControl selectedRelationControl = 
					(RelationControl)this.libraryDesignerPanel1.SelectedCymetoControls[i];

				// remove this.relation from itsmaster's child relations
				int indexParentRel = selectedRelationControl.Relation.ParentTable.ChildRelations.IndexOf(selectedRelationControl.Relation);
				// remove this.relation from its slave's parent relations
				int indexChildRel  = selectedRelationControl.Relation.ChildTable.ParentRelations.IndexOf(selectedRelationControl.Relation);

				// remove from child relations
				if(indexParentRel > -1)
					selectedRelationControl.Relation.ParentTable.ChildRelations.RemoveAt (indexParentRel);

				// remove from parent relations
				if(indexChildRel > -1)
					selectedRelationControl.Relation.ChildTable.ParentRelations.RemoveAt (indexChildRel);

			}

			// The selection is cleared directly, so the button is disabled here and the panel
			// repainted without the removed relations.
			this.libraryDesignerPanel1.SelectedCymetoControls.Clear ();
			this.deleteRelationship.Enabled = false; // no more selected controls
			this.libraryDesignerPanel1.Invalidate ();
		}
    }
}
