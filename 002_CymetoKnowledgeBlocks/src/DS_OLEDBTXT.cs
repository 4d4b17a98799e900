/*
 * Shows a small dialog where the user picks or types a folder of delimited text files and says
 * whether their first row holds headers, then turns those two values into a DALOleDBTXT. A caller
 * may hand in an existing DALOleDBTXT through DAL to prefill the controls; on OK that object is
 * updated, or a new one made, and its connection is opened. Failed checks set DialogResult to
 * Abort, and the FormClosing handler cancels that close, so the dialog stays open for correction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace Cymeto.KnowledgeBlocks
{
    public class DS_OLEDBTXT : Form
    {
        #region Vars
        private IContainer components;
        private Button bOK;
        private Button bTestConnection;
        private TextBox folderName;
        private Button bSelectFolder;
        private Button bCancel;
        private Label label1;
        private CheckBox cbHDR;
        private FolderBrowserDialog folderBrowserDialog;
        private DataGridView filesGrid;
        private DataGridViewTextBoxColumn FileName;
        private DataGridViewCheckBoxColumn HDR;
        private DataGridViewComboBoxColumn Delimiter;
        private DataGridViewButtonColumn viewFile;
        private DALOleDBTXT _dal = null;
        #endregion

        #region Public methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values, so clicking either closes the form with that
        /// result unless a handler changes it first; the file grid is created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.bOK = new System.Windows.Forms.Button();
            this.bTestConnection = new System.Windows.Forms.Button();
            this.folderName = new System.Windows.Forms.TextBox();
            this.bSelectFolder = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cbHDR = new System.Windows.Forms.CheckBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.filesGrid = new System.Windows.Forms.DataGridView();
            this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HDR = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Delimiter = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.viewFile = new System.Windows.Forms.DataGridViewButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.filesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(230, 112);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 15;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bTestConnection
            // 
            this.bTestConnection.Location = new System.Drawing.Point(14, 112);
            this.bTestConnection.Name = "bTestConnection";
            this.bTestConnection.Size = new System.Drawing.Size(109, 23);
            this.bTestConnection.TabIndex = 14;
            this.bTestConnection.Text = "Test connection";
            this.bTestConnection.UseVisualStyleBackColor = true;
            this.bTestConnection.Click += new System.EventHandler(this.bTestConnection_Click);
            // 
            // folderName
            // 
            this.folderName.Location = new System.Drawing.Point(14, 33);
            this.folderName.Name = "folderName";
            this.folderName.Size = new System.Drawing.Size(291, 20);
            this.folderName.TabIndex = 17;
            // 
            // bSelectFolder
            // 
            this.bSelectFolder.Location = new System.Drawing.Point(312, 31);
            this.bSelectFolder.Name = "bSelectFolder";
            this.bSelectFolder.Size = new System.Drawing.Size(74, 23);
            this.bSelectFolder.TabIndex = 18;
            this.bSelectFolder.Text = "Browse ...";
            this.bSelectFolder.UseVisualStyleBackColor = true;
            this.bSelectFolder.Click += new System.EventHandler(this.bSelectFolder_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(311, 112);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 16;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(117, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "Select or enter a folder:";
            // 
            // cbHDR
            // 
            this.cbHDR.AutoSize = true;
            this.cbHDR.Checked = true;
            this.cbHDR.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbHDR.Location = new System.Drawing.Point(14, 60);
            this.cbHDR.Name = "cbHDR";
            this.cbHDR.Size = new System.Drawing.Size(149, 17);
            this.cbHDR.TabIndex = 20;
            this.cbHDR.Text = "First row contains headers";
            this.cbHDR.UseVisualStyleBackColor = true;
            // 
            // filesGrid
            // 
            this.filesGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.filesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FileName,
            this.HDR,
            this.Delimiter,
            this.viewFile});
            this.filesGrid.Location = new System.Drawing.Point(166, 11);
            this.filesGrid.Name = "filesGrid";
            this.filesGrid.Size = new System.Drawing.Size(139, 95);
            this.filesGrid.TabIndex = 21;
            this.filesGrid.Visible = false;
            // 
            // FileName
            // 
            this.FileName.HeaderText = "File name";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.Width = 150;
            // 
            // HDR
            // 
            this.HDR.HeaderText = "HDR";
            this.HDR.Name = "HDR";
            this.HDR.ToolTipText = "First row contains headers";
            this.HDR.Width = 20;
            // 
            // Delimiter
            // 
            this.Delimiter.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.Delimiter.HeaderText = "Delimiter";
            this.Delimiter.Items.AddRange(new object[] {
            ";",
            ",",
            "TAB",
            "|"});
            this.Delimiter.Name = "Delimiter";
            this.Delimiter.Width = 50;
            // 
            // viewFile
            // 
            this.viewFile.HeaderText = "";
            this.viewFile.Name = "viewFile";
            this.viewFile.Text = "...";
            this.viewFile.ToolTipText = "View file";
            this.viewFile.Width = 20;
            // 
            // DS_OLEDBTXT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 144);
            this.Controls.Add(this.cbHDR);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bTestConnection);
            this.Controls.Add(this.folderName);
            this.Controls.Add(this.bSelectFolder);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.filesGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DS_OLEDBTXT";
            this.Text = "Text files";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DS_OLEDB_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.filesGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Setting a DAL copies its folder and header flag into the controls, and only the exact
        /// string "YES" checks the box, so "yes" or "NO" leave it unchecked. Setting null resets to
        /// an empty folder with the box checked. The getter returns whatever bOK_Click created or
        /// updated.
        /// </summary>
        public DALOleDBTXT DAL
        {
            set
            {
                this._dal = value;
                if (this._dal != null)
                {
                    this.folderName.Text = this._dal.DataSource;
                    if (this._dal.FirstRowContainsHeaders == "YES")
                    {
                        this.cbHDR.Checked = true;
                    }
                    else
                    {
                        this.cbHDR.Checked = false;
                    }
                }
                else
                {
                    this.folderName.Text = "";
                    this.cbHDR.Checked = true;
                }
            }
            get
            {
                return this._dal;
            }
        }

        public string DataSource
        {
            get
            {
                return this.folderName.Text;
            }
        }

        public string FirstRowContainsHeaders
        {
            get
            {
                if (this.cbHDR.Checked)
                {
                    return "YES";
                }
                else
                {
                    return "NO";
                }
            }
        }
        #endregion

        #region Procedures

        public DS_OLEDBTXT()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Keeps the form open when a handler has set DialogResult to Abort; any other result,
        /// including OK and Cancel, lets it close.
        /// </summary>
        private void DS_OLEDB_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.Abort)
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region Events
        private void bSelectFolder_Click(object sender, EventArgs e)
        {
            DialogResult dr = this.folderBrowserDialog.ShowDialog();
            if (dr == DialogResult.OK)
            {
                this.folderName.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Builds a throwaway DALOleDBTXT from the current inputs, so a test never changes the DAL
        /// property. Only success shows a message here; any exception is caught, the wait cursor is
        /// reset and the error text is shown.
        /// </summary>
        private void bTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.DataSource == "")
                {
                    MessageBox.Show("Folder missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.Abort;
                }
                else
                {
                    DALOleDBTXT dr = new DALOleDBTXT(this.DataSource, this.FirstRowContainsHeaders);
                    if (dr.TestConnection())
                    {
                        MessageBox.Show("Connection test successful.", "Connection test", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception dr)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(dr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs after the button has already set DialogResult to OK; each failure path replaces it
        /// with Abort so the dialog stays open.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            DALOleDBTXT previous = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.DataSource == "")
                {
                    MessageBox.Show("Folder missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.DialogResult = DialogResult.Abort;
                }
                else
                {
                    // Updating an existing DAL in place means any reference the caller holds now
                    // sees the new folder and header setting.
                    if (this._dal == null)
                    {
                        this._dal = new DALOleDBTXT(this.DataSource, this.FirstRowContainsHeaders);
                    }
                    else
                    {
                        previous = new DALOleDBTXT(this._dal.DataSource, this._dal.FirstRowContainsHeaders);
                        this._dal.DataSource = this.DataSource;
                        this._dal.FirstRowContainsHeaders = this.FirstRowContainsHeaders;
                    }

                    // A false result keeps the dialog open; on success the OK result stands and
                    // the caller can read DAL.
                    if (!this._dal.OpenConnection(true))
                    {
                        RestoreDal(previous);
                        this.DialogResult = DialogResult.Abort;
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception dr)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(dr.Message, "Error!");
                RestoreDal(previous);
                this.DialogResult = DialogResult.Abort;
            }
        }

        private void RestoreDal(DALOleDBTXT previous)
        {
            if (previous == null)
                return;
            this._dal.DataSource = previous.DataSource;
            this._dal.FirstRowContainsHeaders = previous.FirstRowContainsHeaders;
        }
        #endregion

        #region Others
        /// <summary>
        /// Reads the Extensions value under the Jet 4.0 text engine registry key and walks every
        /// file in the folder, taking the text after each name's last dot: for "C:\data\a.csv" that
        /// is "csv", and for a name with no dot LastIndexOf gives -1, so the whole path is taken.
        /// </summary>
        private void UpdateFileGrid(string folder)
        {
            Microsoft.Win32.RegistryKey engines = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Jet\4.0\Engines\Text");
            string registryExtension = (string)engines.GetValue("Extensions");
            string[] files = Directory.GetFiles(folder);
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i].ToLower() != ("schema.ini"))
                {
                    string extension = files[i].Substring(files[i].LastIndexOf(".") + 1);
                    registryExtension.Contains(extension);
                }
            }
        }
        #endregion
    }
}
