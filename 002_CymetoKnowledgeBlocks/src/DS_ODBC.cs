/*
 * Shows an ODBC picker. On construction it fills the user and system combo boxes from the ODBC
 * Data Sources registry keys, and three radio buttons choose which input supplies the data source
 * name: the user list, the system list or the file text box. The DAL setter loads an existing
 * connection into the controls, and DataSource and DsnType read the current choice back out. Test
 * connection builds a throwaway DALODBC from that choice. OK either creates a new DALODBC or
 * updates the assigned one, opens it, and reports failure to the caller through
 * DialogResult.Abort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class DS_ODBC : Form
    {
        private System.ComponentModel.IContainer components;
        private Button bOK;
        private Button bTestConnection;
        private Button bCancel;
        private Button browseFileDSN;
        private TextBox fileDSN;
        private ComboBox systemDSN;
        private ComboBox userDSN;
        private GroupBox dsnType;
        private RadioButton rbFile;
        private RadioButton rbSystem;
        private RadioButton rbUser;

        /// <summary>
        /// Holds the connection passed in through DAL or created by OK. It stays null until one of
        /// those happens, and DAL exposes it again so the result of OK can be read after the dialog
        /// closes.
        /// </summary>
        private DALODBC _dal;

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
            this.bOK = new System.Windows.Forms.Button();
            this.bTestConnection = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.browseFileDSN = new System.Windows.Forms.Button();
            this.fileDSN = new System.Windows.Forms.TextBox();
            this.systemDSN = new System.Windows.Forms.ComboBox();
            this.userDSN = new System.Windows.Forms.ComboBox();
            this.dsnType = new System.Windows.Forms.GroupBox();
            this.rbFile = new System.Windows.Forms.RadioButton();
            this.rbSystem = new System.Windows.Forms.RadioButton();
            this.rbUser = new System.Windows.Forms.RadioButton();
            this.dsnType.SuspendLayout();
            this.SuspendLayout();
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(229, 243);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 18;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bTestConnection
            // 
            this.bTestConnection.Location = new System.Drawing.Point(12, 243);
            this.bTestConnection.Name = "bTestConnection";
            this.bTestConnection.Size = new System.Drawing.Size(109, 23);
            this.bTestConnection.TabIndex = 17;
            this.bTestConnection.Text = "Test connection";
            this.bTestConnection.UseVisualStyleBackColor = true;
            this.bTestConnection.Click += new System.EventHandler(this.bTestConnection_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(310, 243);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 19;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // browseFileDSN
            // 
            this.browseFileDSN.Location = new System.Drawing.Point(301, 64);
            this.browseFileDSN.Name = "browseFileDSN";
            this.browseFileDSN.Size = new System.Drawing.Size(66, 23);
            this.browseFileDSN.TabIndex = 26;
            this.browseFileDSN.Text = "Browse...";
            this.browseFileDSN.UseVisualStyleBackColor = true;
            // 
            // fileDSN
            // 
            this.fileDSN.Location = new System.Drawing.Point(101, 66);
            this.fileDSN.Name = "fileDSN";
            this.fileDSN.Size = new System.Drawing.Size(194, 20);
            this.fileDSN.TabIndex = 25;
            // 
            // systemDSN
            // 
            this.systemDSN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.systemDSN.FormattingEnabled = true;
            this.systemDSN.Location = new System.Drawing.Point(101, 42);
            this.systemDSN.Name = "systemDSN";
            this.systemDSN.Size = new System.Drawing.Size(266, 21);
            this.systemDSN.TabIndex = 21;
            // 
            // userDSN
            // 
            this.userDSN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.userDSN.FormattingEnabled = true;
            this.userDSN.Location = new System.Drawing.Point(101, 18);
            this.userDSN.Name = "userDSN";
            this.userDSN.Size = new System.Drawing.Size(266, 21);
            this.userDSN.TabIndex = 20;
            // 
            // dsnType
            // 
            this.dsnType.Controls.Add(this.rbFile);
            this.dsnType.Controls.Add(this.browseFileDSN);
            this.dsnType.Controls.Add(this.rbSystem);
            this.dsnType.Controls.Add(this.fileDSN);
            this.dsnType.Controls.Add(this.rbUser);
            this.dsnType.Controls.Add(this.userDSN);
            this.dsnType.Controls.Add(this.systemDSN);
            this.dsnType.Location = new System.Drawing.Point(12, 12);
            this.dsnType.Name = "dsnType";
            this.dsnType.Size = new System.Drawing.Size(373, 100);
            this.dsnType.TabIndex = 27;
            this.dsnType.TabStop = false;
            this.dsnType.Text = "DSN Type";
            // 
            // rbFile
            // 
            this.rbFile.AutoSize = true;
            this.rbFile.Location = new System.Drawing.Point(7, 67);
            this.rbFile.Name = "rbFile";
            this.rbFile.Size = new System.Drawing.Size(70, 17);
            this.rbFile.TabIndex = 2;
            this.rbFile.TabStop = true;
            this.rbFile.Text = "File DSN:";
            this.rbFile.UseVisualStyleBackColor = true;
            this.rbFile.CheckedChanged += new System.EventHandler(this.DSNTypeChanged);
            // 
            // rbSystem
            // 
            this.rbSystem.AutoSize = true;
            this.rbSystem.Location = new System.Drawing.Point(7, 43);
            this.rbSystem.Name = "rbSystem";
            this.rbSystem.Size = new System.Drawing.Size(88, 17);
            this.rbSystem.TabIndex = 1;
            this.rbSystem.TabStop = true;
            this.rbSystem.Text = "System DSN:";
            this.rbSystem.UseVisualStyleBackColor = true;
            this.rbSystem.CheckedChanged += new System.EventHandler(this.DSNTypeChanged);
            // 
            // rbUser
            // 
            this.rbUser.AutoSize = true;
            this.rbUser.Location = new System.Drawing.Point(6, 19);
            this.rbUser.Name = "rbUser";
            this.rbUser.Size = new System.Drawing.Size(76, 17);
            this.rbUser.TabIndex = 0;
            this.rbUser.TabStop = true;
            this.rbUser.Text = "User DSN:";
            this.rbUser.UseVisualStyleBackColor = true;
            this.rbUser.CheckedChanged += new System.EventHandler(this.DSNTypeChanged);
            // 
            // DS_ODBC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 278);
            this.Controls.Add(this.dsnType);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bTestConnection);
            this.Controls.Add(this.bCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DS_ODBC";
            this.Text = "ODBC Connection";
            this.TopMost = true;
            this.dsnType.ResumeLayout(false);
            this.dsnType.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Setting a connection checks the radio for its DSN type. Through CheckedChanged this runs
        /// DSNTypeChanged, which enables the matching input, and then the source name is written
        /// into that input. A null value or an unknown type falls back to the user option.
        /// </summary>
        public DALODBC DAL
        {
            get
            {
                return _dal;
            }
            set
            {
                _dal = value;

                if (_dal == null)
                {
                    rbUser.Checked = true;
                    fileDSN.Text = "";
                    return;
                }

                switch (_dal.DsnType)
                {
                    case ODBCDsnTypeEnum.File:
                        rbFile.Checked = true;
                        fileDSN.Text = _dal.DataSource;
                        break;
                    case ODBCDsnTypeEnum.User:
                        rbUser.Checked = true;
                        // The combo boxes are DropDownList, so this text only takes effect when it
                        // matches a name that GetDSNs already loaded in the constructor.
                        userDSN.Text = _dal.DataSource;
                        break;
                    case ODBCDsnTypeEnum.System:
                        rbSystem.Checked = true;
                        systemDSN.Text = _dal.DataSource;
                        break;
                    default:
                        rbUser.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the input that belongs to the checked radio. Right after construction no radio is
        /// checked, so it returns an empty string, which both button handlers treat as a missing
        /// data source.
        /// </summary>
        public string DataSource
        {
            get
            {
                if (rbUser.Checked)
                    return userDSN.Text;
                else if (rbSystem.Checked)
                    return systemDSN.Text;
                else if (rbFile.Checked)
                    return fileDSN.Text;

                return "";
            }
        }

        /// <summary>
        /// Mirrors DataSource. With no radio checked it reports User, so the type only matters once
        /// DataSource is non-empty.
        /// </summary>
        public ODBCDsnTypeEnum DsnType
        {
            get
            {
                if (rbUser.Checked)
                    return ODBCDsnTypeEnum.User;
                else if (rbSystem.Checked)
                    return ODBCDsnTypeEnum.System;
                else if (rbFile.Checked)
                    return ODBCDsnTypeEnum.File;

                return ODBCDsnTypeEnum.User;
            }
        }

        /// <summary>
        /// The dialog collects no credentials. UserID, Password and SavePassword are fixed blanks
        /// passed into every DALODBC it builds.
        /// </summary>
        public string UserID
        {
            get
            {
                return "";
            }
        }

        public string Password
        {
            get
            {
                return "";
            }
        }

        public bool SavePassword
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// GetDSNs must run after InitializeComponent creates the combo boxes, and before DAL is
        /// assigned, so that the assigned source name can match a listed entry.
        /// </summary>
        public DS_ODBC()
        {
            InitializeComponent();

            GetDSNs();
        }

        /// <summary>
        /// Clears the lists before filling them, so a repeat call does not duplicate entries.
        /// GetByIndex walks the SortedList in key order, so each combo lists its names sorted; key
        /// and value are the same name.
        /// </summary>
        private void GetDSNs()
        {
            userDSN.Items.Clear();
            systemDSN.Items.Clear();

            // User DSNs
            SortedList userDSNs = GetUserDataSourceNames();
            for (int i = 0; i < userDSNs.Count; i++)
            {
                userDSN.Items.Add(userDSNs.GetByIndex(i));
            }

            // System DSNs
            SortedList systemDSNs = GetSystemDataSourceNames();
            for (int i = 0; i < systemDSNs.Count; i++)
            {
                systemDSN.Items.Add(systemDSNs.GetByIndex(i));
            }
        }

        /// <summary>
        /// Retrieves a list of machine level DSNs
        /// </summary>
        /// <returns>A SortedList containing the list of
        /// machine level DSN names.  If none exist an
        /// empty SortedList object is returned
        /// </returns>
        /// <remarks>
        /// Use this method to retrieve a list of existing
        /// ODBC machine level DSNs.
        /// </remarks>
        public SortedList GetSystemDataSourceNames()
        {
            SortedList dsl = new SortedList();

            // Opens Software, ODBC, ODBC.INI and ODBC Data Sources under HKEY_LOCAL_MACHINE one
            // level at a time and stops quietly at the first missing key. Value names within one
            // key are unique, so SortedList.Add never sees a duplicate.
            Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software");

            if (subkey != null)
            {
                subkey = OpenChildAndClose(subkey, "ODBC");
                if (subkey != null)
                {
                    subkey = OpenChildAndClose(subkey, "ODBC.INI");
                    if (subkey != null)
                    {
                        subkey = OpenChildAndClose(subkey, "ODBC Data Sources");
                        if (subkey != null)
                        {
                            foreach (string valueName in subkey.GetValueNames())
                            {
                                dsl.Add(valueName, valueName);
                            }
                        }

                        try
                        {
                            subkey.Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return dsl;
        }

        /// <summary>
        /// Retrieves a list of user level DSNs
        /// </summary>
        /// <returns>A SortedList containing the list of
        /// user level DSN names.  If none exist an
        /// empty SortedList object is returned
        /// </returns>
        /// <remarks>
        /// Use this method to retrieve a list of existing
        /// ODBC user level DSNs.
        /// </remarks>
        public SortedList GetUserDataSourceNames()
        {
            SortedList dsl = new SortedList();

            // Walks the same path as GetSystemDataSourceNames but under HKEY_CURRENT_USER, so only
            // the current user's DSNs are listed. Any missing level yields an empty list.
            Microsoft.Win32.RegistryKey subkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software");

            if (subkey != null)
            {
                subkey = OpenChildAndClose(subkey, "ODBC");
                if (subkey != null)
                {
                    subkey = OpenChildAndClose(subkey, "ODBC.INI");
                    if (subkey != null)
                    {
                        subkey = OpenChildAndClose(subkey, "ODBC Data Sources");
                        if (subkey != null)
                        {
                            foreach (string valueName in subkey.GetValueNames())
                            {
                                dsl.Add(valueName, valueName);
                            }
                        }

                        try
                        {
                            subkey.Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return dsl;
        }

        private static Microsoft.Win32.RegistryKey OpenChildAndClose(Microsoft.Win32.RegistryKey parent, string name)
        {
            try
            {
                return parent.OpenSubKey(name);
            }
            finally
            {
                parent.Close();
            }
        }

        /// <summary>
        /// Runs both for the radio being checked and for the one being unchecked. Because it reads
        /// the Checked flags rather than sender, both calls leave only the chosen input enabled,
        /// plus Browse for files. With nothing checked it changes nothing.
        /// </summary>
        private void DSNTypeChanged(object sender, EventArgs e)
        {
            if (rbUser.Checked)
            {
                userDSN.Enabled = true;
                systemDSN.Enabled = false;
                fileDSN.Enabled = false;
                browseFileDSN.Enabled = false;
            }
            else if (rbSystem.Checked)
            {
                userDSN.Enabled = false;
                systemDSN.Enabled = true;
                fileDSN.Enabled = false;
                browseFileDSN.Enabled = false;
            }
            else if (rbFile.Checked)
            {
                userDSN.Enabled = false;
                systemDSN.Enabled = false;
                fileDSN.Enabled = true;
                browseFileDSN.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a separate DALODBC, so testing never touches the connection held in _dal. A false
        /// result from TestConnection shows no message. Exceptions are shown with their message,
        /// and the cursor is restored on both paths.
        /// </summary>
        private void bTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (DataSource == "")
                {
                    MessageBox.Show("Datasource missing!", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }
                else
                {
                    DALODBC dal = new DALODBC(DataSource, DsnType, UserID, Password, SavePassword);
                    if (dal.TestConnection())
                    {
                        MessageBox.Show("Connection test successful.", "Connection test",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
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

        /// <summary>
        /// The button's DialogResult is OK and is applied before this handler runs. Assigning Abort
        /// here overrides it, so the caller sees Abort whenever the source is empty, the open
        /// returns false or an exception is thrown.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            string previousDataSource = null;
            ODBCDsnTypeEnum previousDsnType = ODBCDsnTypeEnum.User;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (DataSource == "")
                {
                    MessageBox.Show("Datasource missing!", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    this.DialogResult = DialogResult.Abort;
                }
                else
                {
                    // A new connection takes the current choice. An existing one keeps the same
                    // object, but its source and DSN type are replaced and its credentials are reset to blanks
                    // to match what the dialog offers.
                    if (_dal == null)
                        _dal = new DALODBC(DataSource, DsnType, UserID, Password, SavePassword);
                    else
                    {
                        previousDataSource = _dal.DataSource;
                        previousDsnType = _dal.DsnType;
                        _dal.DataSource = DataSource;
                        _dal.DsnType = DsnType;
                        _dal.Password = "";
                        _dal.SavePassword = false;
                        _dal.UserID = "";
                    }

                    if (_dal.OpenConnection(true) == false)
                        this.DialogResult = DialogResult.Abort;
                }

                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error!");
                if (previousDataSource != null)
                {
                    _dal.DataSource = previousDataSource;
                    _dal.DsnType = previousDsnType;
                }
                this.DialogResult = DialogResult.Abort;
            }
        }
    }
}
