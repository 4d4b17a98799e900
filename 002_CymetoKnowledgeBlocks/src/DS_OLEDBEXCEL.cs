/*
 * Shows a small fixed dialog where the user picks an Excel file and says whether its first row
 * holds headers, and binds those choices to a DALOleDBEXCEL object. Setting DAL fills the controls
 * from an existing object or resets them, and the read-only properties read the controls back. OK
 * copies the control values into the DAL, creating one if none was set, and opens a connection. If
 * that fails, OK restores the earlier settings. Every failure sets DialogResult to Abort, and the
 * closing handler uses that to keep the form open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class DS_OLEDBEXCEL : Form
    {
        #region --- Properties ---
        private DALOleDBEXCEL _dal;
        /// <summary>
        /// Setting null resets the controls to an empty file and password, password not saved,
        /// headers on. For a non-null value, only the exact string "YES" checks the header box; any
        /// other value unchecks it.
        /// </summary>
        public DALOleDBEXCEL DAL
        {
            get { return _dal; }
            set
            {
                _dal = value;
                if (_dal == null)
                {
                    fileName.Text = "";
                    password.Text = "";
                    savePassword.Checked = false;
                    cbHDR.Checked = true;
                }
                else
                {
                    fileName.Text = _dal.DataSource;
                    password.Text = _dal.Password;
                    savePassword.Checked = _dal.SavePassword;
                    if (_dal.FirstRowContainsHeaders == "YES")
                        cbHDR.Checked = true;
                    else
                        cbHDR.Checked = false;
                }
            }
        }

        public string DataSource
        {
            get { return fileName.Text; }
        }

        public string Password
        {
            get { return password.Text; }
        }

        public bool SavePassword
        {
            get { return savePassword.Checked; }
        }

        public string FirstRowContainsHeaders
        {
            // Returns "YES" or "NO", the same strings the DAL setter compares against.
            get { if (cbHDR.Checked) { return "YES"; } else { return "NO"; } }
        }
        #endregion

        #region --- Constructor ---
        public DS_OLEDBEXCEL()
        {
            InitializeComponent();
        }
        #endregion

        #region --- Event handlers ---

        /// <summary>
        /// OK and Test set Abort on a missing file or a failed open, and this handler cancels any
        /// close while that result stands. The OK button carries DialogResult.OK, so a click that
        /// leaves it unchanged closes the dialog.
        /// </summary>
        private void DS_OLEDB_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Abort)
                e.Cancel = true;
        }
        private void bSelectFile_Click(object sender, EventArgs e)
        {            
            DialogResult dr = openFileDialog.ShowDialog();
            if (dr == DialogResult.OK)
                fileName.Text = openFileDialog.FileName;
        }

        private void bTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // An empty path sets Abort, so any close this starts is cancelled by the closing
                // handler.
                if (DataSource == "")
                {
                    MessageBox.Show("MS Excel file missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Abort;
                }
                else
                {
                    // Builds a separate DAL, so testing never changes _dal. A false result shows
                    // no message here.
                    DALOleDBEXCEL dbExcel = new DALOleDBEXCEL(DataSource, Password, SavePassword, FirstRowContainsHeaders);
                    if (dbExcel.TestConnection())
                    {
                        MessageBox.Show("Connection test successful.", "Connection test", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            DALOleDBEXCEL previous = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (DataSource == "")
                {
                    MessageBox.Show("MS Excel file missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    DialogResult = DialogResult.Abort;
                }
                else
                {
                    if (_dal == null)
                        _dal = new DALOleDBEXCEL(DataSource, Password, SavePassword, FirstRowContainsHeaders);
                    else
                    {
                        // Snapshots the current settings before they are overwritten, so
                        // RestoreDal can put them back if opening fails or throws. When _dal was
                        // null, no snapshot exists and the newly created object is kept even on
                        // failure.
                        previous = new DALOleDBEXCEL(_dal.DataSource, _dal._passwordNotSaved, _dal.SavePassword, _dal.FirstRowContainsHeaders);
                        _dal.DataSource = DataSource;
                        _dal.Password = Password;
                        _dal.SavePassword = SavePassword;
                        _dal.FirstRowContainsHeaders = FirstRowContainsHeaders;
                    }
                    // A false result rolls the settings back and sets Abort, keeping the dialog
                    // open.
                    if (!(_dal.OpenConnection(true)))
                    {
                        RestoreDal(previous);
                        DialogResult = DialogResult.Abort;
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                // Exceptions from building or opening the connection get the same rollback and
                // Abort as a failed open.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error!");
                RestoreDal(previous);
                DialogResult = DialogResult.Abort;
                return;
            }
        }

        /// <summary>
        /// Returns without change when there is no snapshot, which happens when this click created
        /// _dal.
        /// </summary>
        private void RestoreDal(DALOleDBEXCEL previous)
        {
            if (previous == null)
                return;
            _dal.DataSource = previous.DataSource;
            _dal.Password = previous._passwordNotSaved;
            _dal.SavePassword = previous.SavePassword;
            _dal.FirstRowContainsHeaders = previous.FirstRowContainsHeaders;
        }
        #endregion

        #region --- Designer ---
        private IContainer components = null;
        private Button bOK;
        private Button bTestConnection;
        private TextBox fileName;
        private Button bSelectFile;
        private Button bCancel;
        private Label label1;
        private OpenFileDialog openFileDialog;
        private CheckBox savePassword;
        private Label lDBPassword;
        private TextBox password;
        private CheckBox cbHDR;

        /// <summary>
        /// The designer container is disposed only on an explicit dispose, not from the finalizer
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The password label, password box and save-password check box are created hidden. The
        /// dialog shows only the file name and header choice, while Password and SavePassword keep
        /// whatever the DAL setter loaded. The file dialog filter offers .xls and .xlsx files.
        /// </summary>
        private void InitializeComponent()
        {
            this.bOK = new Button();
            this.bTestConnection = new Button();
            this.fileName = new TextBox();
            this.bSelectFile = new Button();
            this.bCancel = new Button();
            this.label1 = new Label();
            this.openFileDialog = new OpenFileDialog();
            this.savePassword = new CheckBox();
            this.lDBPassword = new Label();
            this.password = new TextBox();
            this.cbHDR = new CheckBox();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.DialogResult = DialogResult.OK;
            this.bOK.Location = new Point(230, 86);
            this.bOK.Name = "bOK";
            this.bOK.Size = new Size(75, 23);
            this.bOK.TabIndex = 15;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new EventHandler(this.bOK_Click);
            // 
            // bTestConnection
            // 
            this.bTestConnection.Location = new Point(14, 86);
            this.bTestConnection.Name = "bTestConnection";
            this.bTestConnection.Size = new Size(109, 23);
            this.bTestConnection.TabIndex = 14;
            this.bTestConnection.Text = "Test connection";
            this.bTestConnection.UseVisualStyleBackColor = true;
            this.bTestConnection.Click += new EventHandler(this.bTestConnection_Click);
            // 
            // fileName
            // 
            this.fileName.Location = new Point(14, 33);
            this.fileName.Name = "fileName";
            this.fileName.Size = new Size(291, 20);
            this.fileName.TabIndex = 17;
            // 
            // bSelectFile
            // 
            this.bSelectFile.Location = new Point(312, 31);
            this.bSelectFile.Name = "bSelectFile";
            this.bSelectFile.Size = new Size(74, 23);
            this.bSelectFile.TabIndex = 18;
            this.bSelectFile.Text = "Browse ...";
            this.bSelectFile.UseVisualStyleBackColor = true;
            this.bSelectFile.Click += new EventHandler(this.bSelectFile_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Location = new Point(311, 86);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new Size(75, 23);
            this.bCancel.TabIndex = 16;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(14, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(133, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "Select or enter a file name:";
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "Microsoft Excel |*.xls;*.xlsx";
            // 
            // savePassword
            // 
            this.savePassword.AutoSize = true;
            this.savePassword.Location = new Point(17, 139);
            this.savePassword.Name = "savePassword";
            this.savePassword.Size = new Size(99, 17);
            this.savePassword.TabIndex = 6;
            this.savePassword.Text = "Save password";
            this.savePassword.UseVisualStyleBackColor = true;
            this.savePassword.Visible = false;
            // 
            // lDBPassword
            // 
            this.lDBPassword.AutoSize = true;
            this.lDBPassword.Location = new Point(11, 139);
            this.lDBPassword.Name = "lDBPassword";
            this.lDBPassword.Size = new Size(56, 13);
            this.lDBPassword.TabIndex = 10;
            this.lDBPassword.Text = "Password:";
            this.lDBPassword.Visible = false;
            // 
            // password
            // 
            this.password.Location = new Point(33, 139);
            this.password.Name = "password";
            this.password.Size = new Size(90, 20);
            this.password.TabIndex = 11;
            this.password.UseSystemPasswordChar = true;
            this.password.Visible = false;
            // 
            // cbHDR
            // 
            this.cbHDR.AutoSize = true;
            this.cbHDR.Location = new Point(14, 60);
            this.cbHDR.Name = "cbHDR";
            this.cbHDR.Size = new Size(149, 17);
            this.cbHDR.TabIndex = 20;
            this.cbHDR.Text = "First row contains headers";
            this.cbHDR.UseVisualStyleBackColor = true;
            // 
            // DS_OLEDBEXCEL
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 117);
            this.Controls.Add(this.cbHDR);
            this.Controls.Add(this.password);
            this.Controls.Add(this.lDBPassword);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.savePassword);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bTestConnection);
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.bSelectFile);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "DS_OLEDBEXCEL";
            this.Text = "Microsoft Excel file";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.DS_OLEDB_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
