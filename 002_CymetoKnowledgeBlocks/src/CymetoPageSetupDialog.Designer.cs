namespace Cymeto.KnowledgeBlocks
{
    partial class CymetoPageSetupDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbPaper;
        private System.Windows.Forms.Label lPaperSize;
        private System.Windows.Forms.ComboBox cbPaperSize;
        private System.Windows.Forms.Label lPaperSource;
        private System.Windows.Forms.ComboBox cbPaperSource;
        private System.Windows.Forms.GroupBox gbOrientation;
        private System.Windows.Forms.RadioButton rbPortrait;
        private System.Windows.Forms.RadioButton rbLandscape;
        private System.Windows.Forms.GroupBox gbMargins;
        private System.Windows.Forms.Label lLeft;
        private System.Windows.Forms.NumericUpDown nLeft;
        private System.Windows.Forms.Label lRight;
        private System.Windows.Forms.NumericUpDown nRight;
        private System.Windows.Forms.Label lTop;
        private System.Windows.Forms.NumericUpDown nTop;
        private System.Windows.Forms.Label lBottom;
        private System.Windows.Forms.NumericUpDown nBottom;
        private System.Windows.Forms.GroupBox gbScaling;
        private System.Windows.Forms.RadioButton rbAdjust;
        private System.Windows.Forms.NumericUpDown nScale;
        private System.Windows.Forms.Label lPercent;
        private System.Windows.Forms.RadioButton rbFit;
        private System.Windows.Forms.NumericUpDown nFitAcross;
        private System.Windows.Forms.Label lWideBy;
        private System.Windows.Forms.NumericUpDown nFitDown;
        private System.Windows.Forms.Label lTall;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;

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
            this.gbPaper = new System.Windows.Forms.GroupBox();
            this.lPaperSize = new System.Windows.Forms.Label();
            this.cbPaperSize = new System.Windows.Forms.ComboBox();
            this.lPaperSource = new System.Windows.Forms.Label();
            this.cbPaperSource = new System.Windows.Forms.ComboBox();
            this.gbOrientation = new System.Windows.Forms.GroupBox();
            this.rbPortrait = new System.Windows.Forms.RadioButton();
            this.rbLandscape = new System.Windows.Forms.RadioButton();
            this.gbMargins = new System.Windows.Forms.GroupBox();
            this.lLeft = new System.Windows.Forms.Label();
            this.nLeft = new System.Windows.Forms.NumericUpDown();
            this.lRight = new System.Windows.Forms.Label();
            this.nRight = new System.Windows.Forms.NumericUpDown();
            this.lTop = new System.Windows.Forms.Label();
            this.nTop = new System.Windows.Forms.NumericUpDown();
            this.lBottom = new System.Windows.Forms.Label();
            this.nBottom = new System.Windows.Forms.NumericUpDown();
            this.gbScaling = new System.Windows.Forms.GroupBox();
            this.rbAdjust = new System.Windows.Forms.RadioButton();
            this.nScale = new System.Windows.Forms.NumericUpDown();
            this.lPercent = new System.Windows.Forms.Label();
            this.rbFit = new System.Windows.Forms.RadioButton();
            this.nFitAcross = new System.Windows.Forms.NumericUpDown();
            this.lWideBy = new System.Windows.Forms.Label();
            this.nFitDown = new System.Windows.Forms.NumericUpDown();
            this.lTall = new System.Windows.Forms.Label();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.gbPaper.SuspendLayout();
            this.gbOrientation.SuspendLayout();
            this.gbMargins.SuspendLayout();
            this.gbScaling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBottom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFitAcross)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFitDown)).BeginInit();
            this.SuspendLayout();
            // 
            // gbPaper
            // 
            this.gbPaper.Controls.Add(this.lPaperSize);
            this.gbPaper.Controls.Add(this.cbPaperSize);
            this.gbPaper.Controls.Add(this.lPaperSource);
            this.gbPaper.Controls.Add(this.cbPaperSource);
            this.gbPaper.Location = new System.Drawing.Point(12, 12);
            this.gbPaper.Name = "gbPaper";
            this.gbPaper.Size = new System.Drawing.Size(356, 78);
            this.gbPaper.TabIndex = 0;
            this.gbPaper.Text = "Paper";
            // 
            // lPaperSize
            // 
            this.lPaperSize.AutoSize = true;
            this.lPaperSize.Location = new System.Drawing.Point(6, 22);
            this.lPaperSize.Name = "lPaperSize";
            this.lPaperSize.TabIndex = 0;
            this.lPaperSize.Text = "Size:";
            // 
            // cbPaperSize
            // 
            this.cbPaperSize.DisplayMember = "PaperName";
            this.cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPaperSize.Location = new System.Drawing.Point(70, 19);
            this.cbPaperSize.Name = "cbPaperSize";
            this.cbPaperSize.Size = new System.Drawing.Size(274, 21);
            this.cbPaperSize.TabIndex = 1;
            // 
            // lPaperSource
            // 
            this.lPaperSource.AutoSize = true;
            this.lPaperSource.Location = new System.Drawing.Point(6, 49);
            this.lPaperSource.Name = "lPaperSource";
            this.lPaperSource.TabIndex = 2;
            this.lPaperSource.Text = "Source:";
            // 
            // cbPaperSource
            // 
            this.cbPaperSource.DisplayMember = "SourceName";
            this.cbPaperSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPaperSource.Location = new System.Drawing.Point(70, 46);
            this.cbPaperSource.Name = "cbPaperSource";
            this.cbPaperSource.Size = new System.Drawing.Size(274, 21);
            this.cbPaperSource.TabIndex = 3;
            // 
            // gbOrientation
            // 
            this.gbOrientation.Controls.Add(this.rbPortrait);
            this.gbOrientation.Controls.Add(this.rbLandscape);
            this.gbOrientation.Location = new System.Drawing.Point(12, 96);
            this.gbOrientation.Name = "gbOrientation";
            this.gbOrientation.Size = new System.Drawing.Size(110, 78);
            this.gbOrientation.TabIndex = 1;
            this.gbOrientation.Text = "Orientation";
            // 
            // rbPortrait
            // 
            this.rbPortrait.AutoSize = true;
            this.rbPortrait.Location = new System.Drawing.Point(6, 19);
            this.rbPortrait.Name = "rbPortrait";
            this.rbPortrait.TabIndex = 0;
            this.rbPortrait.Text = "Portrait";
            this.rbPortrait.UseVisualStyleBackColor = true;
            // 
            // rbLandscape
            // 
            this.rbLandscape.AutoSize = true;
            this.rbLandscape.Location = new System.Drawing.Point(6, 45);
            this.rbLandscape.Name = "rbLandscape";
            this.rbLandscape.TabIndex = 1;
            this.rbLandscape.Text = "Landscape";
            this.rbLandscape.UseVisualStyleBackColor = true;
            // 
            // gbMargins
            // 
            this.gbMargins.Controls.Add(this.lLeft);
            this.gbMargins.Controls.Add(this.nLeft);
            this.gbMargins.Controls.Add(this.lRight);
            this.gbMargins.Controls.Add(this.nRight);
            this.gbMargins.Controls.Add(this.lTop);
            this.gbMargins.Controls.Add(this.nTop);
            this.gbMargins.Controls.Add(this.lBottom);
            this.gbMargins.Controls.Add(this.nBottom);
            this.gbMargins.Location = new System.Drawing.Point(128, 96);
            this.gbMargins.Name = "gbMargins";
            this.gbMargins.Size = new System.Drawing.Size(240, 78);
            this.gbMargins.TabIndex = 2;
            this.gbMargins.Text = "Margins (inches)";
            // 
            // lLeft
            // 
            this.lLeft.AutoSize = true;
            this.lLeft.Location = new System.Drawing.Point(6, 22);
            this.lLeft.Name = "lLeft";
            this.lLeft.TabIndex = 0;
            this.lLeft.Text = "Left:";
            // 
            // nLeft
            // 
            this.nLeft.DecimalPlaces = 2;
            this.nLeft.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nLeft.Location = new System.Drawing.Point(54, 19);
            this.nLeft.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nLeft.Name = "nLeft";
            this.nLeft.Size = new System.Drawing.Size(60, 20);
            this.nLeft.TabIndex = 1;
            // 
            // lRight
            // 
            this.lRight.AutoSize = true;
            this.lRight.Location = new System.Drawing.Point(122, 22);
            this.lRight.Name = "lRight";
            this.lRight.TabIndex = 2;
            this.lRight.Text = "Right:";
            // 
            // nRight
            // 
            this.nRight.DecimalPlaces = 2;
            this.nRight.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nRight.Location = new System.Drawing.Point(172, 19);
            this.nRight.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nRight.Name = "nRight";
            this.nRight.Size = new System.Drawing.Size(60, 20);
            this.nRight.TabIndex = 3;
            // 
            // lTop
            // 
            this.lTop.AutoSize = true;
            this.lTop.Location = new System.Drawing.Point(6, 48);
            this.lTop.Name = "lTop";
            this.lTop.TabIndex = 4;
            this.lTop.Text = "Top:";
            // 
            // nTop
            // 
            this.nTop.DecimalPlaces = 2;
            this.nTop.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nTop.Location = new System.Drawing.Point(54, 45);
            this.nTop.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nTop.Name = "nTop";
            this.nTop.Size = new System.Drawing.Size(60, 20);
            this.nTop.TabIndex = 5;
            // 
            // lBottom
            // 
            this.lBottom.AutoSize = true;
            this.lBottom.Location = new System.Drawing.Point(122, 48);
            this.lBottom.Name = "lBottom";
            this.lBottom.TabIndex = 6;
            this.lBottom.Text = "Bottom:";
            // 
            // nBottom
            // 
            this.nBottom.DecimalPlaces = 2;
            this.nBottom.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.nBottom.Location = new System.Drawing.Point(172, 45);
            this.nBottom.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.nBottom.Name = "nBottom";
            this.nBottom.Size = new System.Drawing.Size(60, 20);
            this.nBottom.TabIndex = 7;
            // 
            // gbScaling
            // 
            this.gbScaling.Controls.Add(this.rbAdjust);
            this.gbScaling.Controls.Add(this.nScale);
            this.gbScaling.Controls.Add(this.lPercent);
            this.gbScaling.Controls.Add(this.rbFit);
            this.gbScaling.Controls.Add(this.nFitAcross);
            this.gbScaling.Controls.Add(this.lWideBy);
            this.gbScaling.Controls.Add(this.nFitDown);
            this.gbScaling.Controls.Add(this.lTall);
            this.gbScaling.Location = new System.Drawing.Point(12, 180);
            this.gbScaling.Name = "gbScaling";
            this.gbScaling.Size = new System.Drawing.Size(356, 78);
            this.gbScaling.TabIndex = 3;
            this.gbScaling.Text = "Scaling";
            // 
            // rbAdjust
            // 
            this.rbAdjust.AutoSize = true;
            this.rbAdjust.Location = new System.Drawing.Point(6, 19);
            this.rbAdjust.Name = "rbAdjust";
            this.rbAdjust.TabIndex = 0;
            this.rbAdjust.Text = "Adjust to:";
            this.rbAdjust.UseVisualStyleBackColor = true;
            // 
            // nScale
            // 
            this.nScale.Location = new System.Drawing.Point(110, 18);
            this.nScale.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.nScale.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nScale.Name = "nScale";
            this.nScale.Size = new System.Drawing.Size(55, 20);
            this.nScale.TabIndex = 1;
            // 
            // lPercent
            // 
            this.lPercent.AutoSize = true;
            this.lPercent.Location = new System.Drawing.Point(170, 21);
            this.lPercent.Name = "lPercent";
            this.lPercent.TabIndex = 2;
            this.lPercent.Text = "% normal size";
            // 
            // rbFit
            // 
            this.rbFit.AutoSize = true;
            this.rbFit.Location = new System.Drawing.Point(6, 46);
            this.rbFit.Name = "rbFit";
            this.rbFit.TabIndex = 3;
            this.rbFit.Text = "Fit to:";
            this.rbFit.UseVisualStyleBackColor = true;
            // 
            // nFitAcross
            // 
            this.nFitAcross.Location = new System.Drawing.Point(110, 45);
            this.nFitAcross.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nFitAcross.Name = "nFitAcross";
            this.nFitAcross.Size = new System.Drawing.Size(45, 20);
            this.nFitAcross.TabIndex = 4;
            // 
            // lWideBy
            // 
            this.lWideBy.AutoSize = true;
            this.lWideBy.Location = new System.Drawing.Point(160, 48);
            this.lWideBy.Name = "lWideBy";
            this.lWideBy.TabIndex = 5;
            this.lWideBy.Text = "page(s) wide by";
            // 
            // nFitDown
            // 
            this.nFitDown.Location = new System.Drawing.Point(255, 45);
            this.nFitDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nFitDown.Name = "nFitDown";
            this.nFitDown.Size = new System.Drawing.Size(45, 20);
            this.nFitDown.TabIndex = 6;
            // 
            // lTall
            // 
            this.lTall.AutoSize = true;
            this.lTall.Location = new System.Drawing.Point(305, 48);
            this.lTall.Name = "lTall";
            this.lTall.TabIndex = 7;
            this.lTall.Text = "tall";
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(212, 268);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 4;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(293, 268);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 5;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // CymetoPageSetupDialog
            // 
            this.AcceptButton = this.bOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new System.Drawing.Size(380, 303);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.gbScaling);
            this.Controls.Add(this.gbMargins);
            this.Controls.Add(this.gbOrientation);
            this.Controls.Add(this.gbPaper);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CymetoPageSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Page Setup";
            this.gbPaper.ResumeLayout(false);
            this.gbPaper.PerformLayout();
            this.gbOrientation.ResumeLayout(false);
            this.gbOrientation.PerformLayout();
            this.gbMargins.ResumeLayout(false);
            this.gbMargins.PerformLayout();
            this.gbScaling.ResumeLayout(false);
            this.gbScaling.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBottom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFitAcross)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFitDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
