
namespace Cymeto.KnowledgeBlocks
{
    partial class MainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.newButton = new System.Windows.Forms.ToolStripSplitButton();
            this.newMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newUsingCurrentLibraryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveButton = new System.Windows.Forms.ToolStripSplitButton();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.libraryDesignerButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolShowHideLibrary = new System.Windows.Forms.ToolStripButton();
            this.toolShowHideProperties = new System.Windows.Forms.ToolStripButton();
            this.about = new System.Windows.Forms.ToolStripButton();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.libraryControl = new Cymeto.KnowledgeBlocks.LibraryControl();
            this.libraryToolStrip = new System.Windows.Forms.ToolStrip();
            this.addDataSource = new System.Windows.Forms.ToolStripButton();
            this.deleteDataSource = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.knowledgeControlPanel = new Cymeto.KnowledgeBlocks.KnowledgeControlPanel();
            this.documentToolStrip = new System.Windows.Forms.ToolStrip();
            this.updateResults = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.snapButton = new System.Windows.Forms.ToolStripButton();
            this.gridButton = new System.Windows.Forms.ToolStripButton();
            this.comboBoxScaleFactor = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyButton = new System.Windows.Forms.ToolStripButton();
            this.pasteButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.frontButton = new System.Windows.Forms.ToolStripButton();
            this.backButton = new System.Windows.Forms.ToolStripButton();
            this.toFrontButton = new System.Windows.Forms.ToolStripButton();
            this.toBackButton = new System.Windows.Forms.ToolStripButton();
            this.showHideSQLForm = new System.Windows.Forms.ToolStripButton();
            this.knowledgeBlockPropertiesControl1 = new Cymeto.KnowledgeBlocks.KnowledgeBlockPropertiesControl();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openButton = new System.Windows.Forms.ToolStripSplitButton();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainToolStrip.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.libraryToolStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.documentToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newButton,
            this.saveButton,
            this.openButton,
            this.toolStripSeparator3,
            this.libraryDesignerButton,
            this.toolStripSeparator5,
            this.toolShowHideLibrary,
            this.toolShowHideProperties,
            this.about});
            this.mainToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainToolStrip.Name = "mainToolStrip";
            this.mainToolStrip.Size = new System.Drawing.Size(1181, 25);
            this.mainToolStrip.TabIndex = 0;
            this.mainToolStrip.Text = "toolStrip1";
            // 
            // newButton
            // 
            this.newButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMenuItem,
            this.newUsingCurrentLibraryMenuItem});
            this.newButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.NewDocument;
            this.newButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newButton.Name = "newButton";
            this.newButton.Size = new System.Drawing.Size(32, 22);
            this.newButton.Text = "toolStripSplitButton1";
            this.newButton.ToolTipText = "New knowledge blocks document";
            this.newButton.ButtonClick += new System.EventHandler(this.newButton_ButtonClick);
            // 
            // newMenuItem
            // 
            this.newMenuItem.Name = "newMenuItem";
            this.newMenuItem.Size = new System.Drawing.Size(207, 22);
            this.newMenuItem.Text = "New";
            this.newMenuItem.Click += new System.EventHandler(this.newButton_ButtonClick);
            // 
            // newUsingCurrentLibraryMenuItem
            // 
            this.newUsingCurrentLibraryMenuItem.Name = "newUsingCurrentLibraryMenuItem";
            this.newUsingCurrentLibraryMenuItem.Size = new System.Drawing.Size(207, 22);
            this.newUsingCurrentLibraryMenuItem.Text = "New using current library";
            this.newUsingCurrentLibraryMenuItem.Click += new System.EventHandler(this.newUsingCurrentLibraryMenuItem_Click);
            // 
            // saveButton
            // 
            this.saveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem});
            this.saveButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Save;
            this.saveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(32, 22);
            this.saveButton.Text = "Save";
            this.saveButton.ToolTipText = "Save knowledge blocks document";
            this.saveButton.ButtonClick += new System.EventHandler(this.saveButton_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.saveToolStripMenuItem.Text = "Save ...";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.saveAsToolStripMenuItem.Text = "Save as ...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // libraryDesignerButton
            // 
            this.libraryDesignerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.libraryDesignerButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Relationships;
            this.libraryDesignerButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.libraryDesignerButton.Name = "libraryDesignerButton";
            this.libraryDesignerButton.Size = new System.Drawing.Size(23, 22);
            this.libraryDesignerButton.Text = "Library designer";
            this.libraryDesignerButton.Click += new System.EventHandler(this.libraryDesignerButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // toolShowHideLibrary
            // 
            this.toolShowHideLibrary.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolShowHideLibrary.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Library;
            this.toolShowHideLibrary.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolShowHideLibrary.Name = "toolShowHideLibrary";
            this.toolShowHideLibrary.Size = new System.Drawing.Size(23, 22);
            this.toolShowHideLibrary.Text = "toolStripButton4";
            this.toolShowHideLibrary.ToolTipText = "Show / hide library panel";
            this.toolShowHideLibrary.Click += new System.EventHandler(this.toolShowHideLibrary_Click);
            // 
            // toolShowHideProperties
            // 
            this.toolShowHideProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolShowHideProperties.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Properties;
            this.toolShowHideProperties.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolShowHideProperties.Name = "toolShowHideProperties";
            this.toolShowHideProperties.Size = new System.Drawing.Size(23, 22);
            this.toolShowHideProperties.Text = "toolStripButton5";
            this.toolShowHideProperties.ToolTipText = "Show / hide properties panel";
            this.toolShowHideProperties.Click += new System.EventHandler(this.toolShowHideProperties_Click);
            // 
            // about
            // 
            this.about.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.about.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.about.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Information;
            this.about.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.about.Name = "about";
            this.about.Size = new System.Drawing.Size(23, 22);
            this.about.Text = "About";
            this.about.ToolTipText = "Support";
            this.about.Click += new System.EventHandler(this.about_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.BackColor = System.Drawing.Color.LightSkyBlue;
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.libraryControl);
            this.splitContainer.Panel1.Controls.Add(this.libraryToolStrip);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.splitContainer1);
            this.splitContainer.Size = new System.Drawing.Size(1181, 741);
            this.splitContainer.SplitterDistance = 270;
            this.splitContainer.TabIndex = 1;
            // 
            // libraryControl
            // 
            this.libraryControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.libraryControl.Library = null;
            this.libraryControl.Location = new System.Drawing.Point(24, 0);
            this.libraryControl.Name = "libraryControl";
            this.libraryControl.Size = new System.Drawing.Size(246, 741);
            this.libraryControl.TabIndex = 0;
            // 
            // libraryToolStrip
            // 
            this.libraryToolStrip.Dock = System.Windows.Forms.DockStyle.Left;
            this.libraryToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.libraryToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addDataSource,
            this.deleteDataSource});
            this.libraryToolStrip.Location = new System.Drawing.Point(0, 0);
            this.libraryToolStrip.Name = "libraryToolStrip";
            this.libraryToolStrip.Size = new System.Drawing.Size(24, 741);
            this.libraryToolStrip.TabIndex = 1;
            this.libraryToolStrip.Text = "toolStrip1";
            // 
            // addDataSource
            // 
            this.addDataSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addDataSource.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.AddTable2;
            this.addDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addDataSource.Name = "addDataSource";
            this.addDataSource.Size = new System.Drawing.Size(21, 20);
            this.addDataSource.Text = "Add";
            this.addDataSource.ToolTipText = "Add datasource";
            this.addDataSource.Click += new System.EventHandler(this.addDataSource_Click);
            // 
            // deleteDataSource
            // 
            this.deleteDataSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteDataSource.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Delete;
            this.deleteDataSource.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteDataSource.Name = "deleteDataSource";
            this.deleteDataSource.Size = new System.Drawing.Size(21, 20);
            this.deleteDataSource.Text = "toolStripButton4";
            this.deleteDataSource.Click += new System.EventHandler(this.deleteDataSource_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.LightSkyBlue;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.knowledgeControlPanel);
            this.splitContainer1.Panel1.Controls.Add(this.documentToolStrip);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.AutoScroll = true;
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Honeydew;
            this.splitContainer1.Panel2.Controls.Add(this.knowledgeBlockPropertiesControl1);
            this.splitContainer1.Size = new System.Drawing.Size(907, 741);
            this.splitContainer1.SplitterDistance = 551;
            this.splitContainer1.TabIndex = 2;
            // 
            // knowledgeControlPanel
            // 
            this.knowledgeControlPanel.AllowDrop = true;
            this.knowledgeControlPanel.BackColor = System.Drawing.Color.White;
            this.knowledgeControlPanel.ChangesSaved = true;
            this.knowledgeControlPanel.Doc = null;
            this.knowledgeControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.knowledgeControlPanel.GridSpacingX = 20;
            this.knowledgeControlPanel.GridSpacingY = 20;
            this.knowledgeControlPanel.Library = null;
            this.knowledgeControlPanel.Location = new System.Drawing.Point(0, 25);
            this.knowledgeControlPanel.Margin = new System.Windows.Forms.Padding(0);
            this.knowledgeControlPanel.Name = "knowledgeControlPanel";
            this.knowledgeControlPanel.RepaintWait = false;
            this.knowledgeControlPanel.ScaleFactor = 1F;
            this.knowledgeControlPanel.SelectionType = SelectionType.Enclose;
            this.knowledgeControlPanel.ShowGrid = true;
            this.knowledgeControlPanel.Size = new System.Drawing.Size(551, 716);
            this.knowledgeControlPanel.Snap = true;
            this.knowledgeControlPanel.SnapX = 10;
            this.knowledgeControlPanel.SnapY = 10;
            this.knowledgeControlPanel.TabIndex = 1;
            this.knowledgeControlPanel.Text = "knowledgeControlPanel1";
            this.knowledgeControlPanel.TranslateX = 0F;
            this.knowledgeControlPanel.TranslateY = 0F;
            // 
            // documentToolStrip
            // 
            this.documentToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.documentToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateResults,
            this.toolStripSeparator4,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripSeparator8,
            this.snapButton,
            this.gridButton,
            this.comboBoxScaleFactor,
            this.toolStripSeparator1,
            this.copyButton,
            this.pasteButton,
            this.deleteButton,
            this.toolStripSeparator2,
            this.frontButton,
            this.backButton,
            this.toFrontButton,
            this.toBackButton,
            this.showHideSQLForm});
            this.documentToolStrip.Location = new System.Drawing.Point(0, 0);
            this.documentToolStrip.Name = "documentToolStrip";
            this.documentToolStrip.Size = new System.Drawing.Size(551, 25);
            this.documentToolStrip.TabIndex = 0;
            this.documentToolStrip.Text = "toolStrip1";
            // 
            // updateResults
            // 
            this.updateResults.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.updateResults.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.gear_2;
            this.updateResults.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.updateResults.Name = "updateResults";
            this.updateResults.Size = new System.Drawing.Size(23, 22);
            this.updateResults.Text = "toolStripButton4";
            this.updateResults.ToolTipText = "Update results";
            this.updateResults.Click += new System.EventHandler(this.updateResults_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Print;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton4.ToolTipText = "Print knowledge blocks document";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.PrintPreview;
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton5.Text = "printPreviewButton";
            this.toolStripButton5.ToolTipText = "Print preview";
            this.toolStripButton5.Click += new System.EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.PrintSetup;
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton6.Text = "toolStripButton3";
            this.toolStripButton6.ToolTipText = "Page setup";
            this.toolStripButton6.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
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
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // copyButton
            // 
            this.copyButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyButton.Enabled = false;
            this.copyButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Copy;
            this.copyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(23, 22);
            this.copyButton.Text = "Copy knowledge blocks";
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // pasteButton
            // 
            this.pasteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pasteButton.Enabled = false;
            this.pasteButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Paste;
            this.pasteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pasteButton.Name = "pasteButton";
            this.pasteButton.Size = new System.Drawing.Size(23, 22);
            this.pasteButton.Text = "Paste knowledge blocks";
            this.pasteButton.Click += new System.EventHandler(this.pasteButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteButton.Enabled = false;
            this.deleteButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Delete;
            this.deleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(23, 22);
            this.deleteButton.Text = "Delete knowledge blocks";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // frontButton
            // 
            this.frontButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.frontButton.Enabled = false;
            this.frontButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.BringForward;
            this.frontButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.frontButton.Name = "frontButton";
            this.frontButton.Size = new System.Drawing.Size(23, 22);
            this.frontButton.Text = "toolStripButton1";
            this.frontButton.ToolTipText = "Move forward";
            this.frontButton.Click += new System.EventHandler(this.frontButton_Click);
            // 
            // backButton
            // 
            this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.backButton.Enabled = false;
            this.backButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.SendBackward;
            this.backButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(23, 22);
            this.backButton.Text = "toolStripButton2";
            this.backButton.ToolTipText = "Move back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // toFrontButton
            // 
            this.toFrontButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toFrontButton.Enabled = false;
            this.toFrontButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.BringToFront;
            this.toFrontButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toFrontButton.Name = "toFrontButton";
            this.toFrontButton.Size = new System.Drawing.Size(23, 22);
            this.toFrontButton.Text = "toolStripButton3";
            this.toFrontButton.ToolTipText = "Bring to front";
            this.toFrontButton.Click += new System.EventHandler(this.toFrontButton_Click);
            // 
            // toBackButton
            // 
            this.toBackButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toBackButton.Enabled = false;
            this.toBackButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.SendToBack;
            this.toBackButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toBackButton.Name = "toBackButton";
            this.toBackButton.Size = new System.Drawing.Size(23, 22);
            this.toBackButton.Text = "toolStripButton4";
            this.toBackButton.ToolTipText = "Send to back";
            this.toBackButton.Click += new System.EventHandler(this.toBackButton_Click);
            // 
            // showHideSQLForm
            // 
            this.showHideSQLForm.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.showHideSQLForm.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.showHideSQLForm.Image = ((System.Drawing.Image)(resources.GetObject("showHideSQLForm.Image")));
            this.showHideSQLForm.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showHideSQLForm.Name = "showHideSQLForm";
            this.showHideSQLForm.Size = new System.Drawing.Size(32, 22);
            this.showHideSQLForm.Text = "SQL";
            this.showHideSQLForm.ToolTipText = "Show generated SQL statements";
            this.showHideSQLForm.Click += new System.EventHandler(this.showHideSQLForm_Click);
            // 
            // knowledgeBlockPropertiesControl1
            // 
            this.knowledgeBlockPropertiesControl1.AutoSize = true;
            this.knowledgeBlockPropertiesControl1.Location = new System.Drawing.Point(0, 0);
            this.knowledgeBlockPropertiesControl1.Name = "knowledgeBlockPropertiesControl1";
            this.knowledgeBlockPropertiesControl1.ParentPanel = null;
            this.knowledgeBlockPropertiesControl1.Size = new System.Drawing.Size(246, 741);
            this.knowledgeBlockPropertiesControl1.TabIndex = 0;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "kbd";
            this.saveFileDialog.FileName = "document";
            this.saveFileDialog.Filter = "Knowledge blocks document|*.kbd|All files|*.*";
            this.saveFileDialog.Title = "Save document";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Knowledge blocks document|*.kbd";
            this.openFileDialog.Title = "Open document";
            // 
            // openButton
            // 
            this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.openButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem});
            this.openButton.Image = global::Cymeto.KnowledgeBlocks.Properties.Resources.Open;
            this.openButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(32, 22);
            this.openButton.Text = "Open";
            this.openButton.ToolTipText = "Open knowledge blocks document";
            this.openButton.ButtonClick += new System.EventHandler(this.openButton_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.openToolStripMenuItem.Text = "Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openButton_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1181, 766);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.mainToolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.Text = "Knowledge blocks";
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.libraryToolStrip.ResumeLayout(false);
            this.libraryToolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.documentToolStrip.ResumeLayout(false);
            this.documentToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.SplitContainer splitContainer;
        private LibraryControl libraryControl;
        private System.Windows.Forms.ToolStrip libraryToolStrip;
        private System.Windows.Forms.ToolStrip documentToolStrip;
        private System.Windows.Forms.ToolStripButton addDataSource;
        private System.Windows.Forms.ToolStripButton libraryDesignerButton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolStripButton copyButton;
        private System.Windows.Forms.ToolStripButton pasteButton;
        private System.Windows.Forms.ToolStripButton deleteButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton snapButton;
        private System.Windows.Forms.ToolStripButton gridButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton frontButton;
        private System.Windows.Forms.ToolStripButton backButton;
        private System.Windows.Forms.ToolStripButton toFrontButton;
        private System.Windows.Forms.ToolStripButton toBackButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private KnowledgeControlPanel knowledgeControlPanel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton showHideSQLForm;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private KnowledgeBlockPropertiesControl knowledgeBlockPropertiesControl1;
        private System.Windows.Forms.ToolStripSplitButton newButton;
        private System.Windows.Forms.ToolStripMenuItem newMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newUsingCurrentLibraryMenuItem;
        private System.Windows.Forms.ToolStripSplitButton saveButton;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;

        KnowledgeBlocksDocument doc;
        private System.Windows.Forms.ToolStripButton deleteDataSource;
        private System.Windows.Forms.ToolStripButton updateResults;
        private System.Windows.Forms.ToolStripButton toolShowHideLibrary;
        private System.Windows.Forms.ToolStripButton toolShowHideProperties;
        DataSourcePickerForm dsPicker;
        LibraryDesignerForm libraryDesigner;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripComboBox comboBoxScaleFactor;
        MessageForm messageForm;
        private System.Windows.Forms.ToolStripButton about;
        private System.Windows.Forms.ToolStripSplitButton openButton;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;

        private bool isTrial;
        AboutKB aboutForm;
    }
}
