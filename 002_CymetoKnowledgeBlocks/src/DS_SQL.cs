/*
 * Collects the settings for a SQL Server connection and turns them into a DALMSSqlDB. The
 * connection is either a server plus a database, or a local .MDF file served by a local instance.
 * The connectionType combo is bound to SQLConnectionTypeEnum values, and it decides which controls
 * are visible and how the DataSource and InitialCatalog properties read the form. The DAL setter
 * loads an existing connection into the controls, and OK validates the input, writes it into that
 * object or a new one, and opens it. Failures set DialogResult to Abort, which DS_SQL_FormClosing
 * turns into a cancelled close so the dialog stays up for correction.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;

namespace Cymeto.KnowledgeBlocks
{
    public class DS_SQL : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox serverName;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Button bRefreshServerName;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox password;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.Label lUserName;
        private System.Windows.Forms.TextBox userName;
        private System.Windows.Forms.RadioButton rbSqlAuth;
        private System.Windows.Forms.RadioButton rbWinAuth;
        private System.Windows.Forms.CheckBox savePassword;
        private System.Windows.Forms.Button bRefreshDatabaseName;
        private System.Windows.Forms.Label labelDatabaseName;
        private System.Windows.Forms.ComboBox databaseName;
        private System.Windows.Forms.Button bTestConnection;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bCancel;
        /// <summary>
        /// Bound in the constructor to the values of SQLConnectionTypeEnum with no ValueMember, so
        /// SelectedValue is the enum member itself and every switch in the form casts it directly.
        /// </summary>
        private System.Windows.Forms.ComboBox connectionType;
        private System.Windows.Forms.TextBox fileName;
        private System.Windows.Forms.Button bSelectFile;
        private System.Windows.Forms.OpenFileDialog openDBFileDialog;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in their starting state. Windows sign-in is checked, and the user
        /// name, password and save controls are disabled to match it. The file box and Browse
        /// button are hidden at the same spot as the server combo and its Refresh button, so a
        /// change of connection type swaps one pair for the other. OK and Cancel carry their own
        /// DialogResult values, which the form takes when they are clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.serverName = new System.Windows.Forms.ComboBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.bRefreshServerName = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.savePassword = new System.Windows.Forms.CheckBox();
            this.password = new System.Windows.Forms.TextBox();
            this.lPassword = new System.Windows.Forms.Label();
            this.lUserName = new System.Windows.Forms.Label();
            this.userName = new System.Windows.Forms.TextBox();
            this.rbSqlAuth = new System.Windows.Forms.RadioButton();
            this.rbWinAuth = new System.Windows.Forms.RadioButton();
            this.bRefreshDatabaseName = new System.Windows.Forms.Button();
            this.labelDatabaseName = new System.Windows.Forms.Label();
            this.databaseName = new System.Windows.Forms.ComboBox();
            this.bTestConnection = new System.Windows.Forms.Button();
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.connectionType = new System.Windows.Forms.ComboBox();
            this.fileName = new System.Windows.Forms.TextBox();
            this.bSelectFile = new System.Windows.Forms.Button();
            this.openDBFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // serverName
            // 
            this.serverName.FormattingEnabled = true;
            this.serverName.Location = new System.Drawing.Point(16, 57);
            this.serverName.Name = "serverName";
            this.serverName.Size = new System.Drawing.Size(291, 21);
            this.serverName.TabIndex = 0;
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(13, 41);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(149, 13);
            this.labelServer.TabIndex = 1;
            this.labelServer.Text = "Select or enter a server name:";
            // 
            // bRefreshServerName
            // 
            this.bRefreshServerName.Location = new System.Drawing.Point(313, 55);
            this.bRefreshServerName.Name = "bRefreshServerName";
            this.bRefreshServerName.Size = new System.Drawing.Size(75, 23);
            this.bRefreshServerName.TabIndex = 2;
            this.bRefreshServerName.Text = "Refresh";
            this.bRefreshServerName.UseVisualStyleBackColor = true;
            this.bRefreshServerName.Click += new System.EventHandler(this.bRefreshServerName_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.savePassword);
            this.groupBox1.Controls.Add(this.password);
            this.groupBox1.Controls.Add(this.lPassword);
            this.groupBox1.Controls.Add(this.lUserName);
            this.groupBox1.Controls.Add(this.userName);
            this.groupBox1.Controls.Add(this.rbSqlAuth);
            this.groupBox1.Controls.Add(this.rbWinAuth);
            this.groupBox1.Location = new System.Drawing.Point(16, 85);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(372, 140);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Log on to the server";
            // 
            // savePassword
            // 
            this.savePassword.AutoSize = true;
            this.savePassword.Enabled = false;
            this.savePassword.Location = new System.Drawing.Point(92, 114);
            this.savePassword.Name = "savePassword";
            this.savePassword.Size = new System.Drawing.Size(99, 17);
            this.savePassword.TabIndex = 6;
            this.savePassword.Text = "Save password";
            this.savePassword.UseVisualStyleBackColor = true;
            // 
            // password
            // 
            this.password.Enabled = false;
            this.password.Location = new System.Drawing.Point(92, 87);
            this.password.Name = "password";
            this.password.Size = new System.Drawing.Size(199, 20);
            this.password.TabIndex = 5;
            this.password.UseSystemPasswordChar = true;
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Enabled = false;
            this.lPassword.Location = new System.Drawing.Point(25, 90);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new System.Drawing.Size(56, 13);
            this.lPassword.TabIndex = 4;
            this.lPassword.Text = "Password:";
            // 
            // lUserName
            // 
            this.lUserName.AutoSize = true;
            this.lUserName.Enabled = false;
            this.lUserName.Location = new System.Drawing.Point(25, 64);
            this.lUserName.Name = "lUserName";
            this.lUserName.Size = new System.Drawing.Size(61, 13);
            this.lUserName.TabIndex = 3;
            this.lUserName.Text = "User name:";
            // 
            // userName
            // 
            this.userName.Enabled = false;
            this.userName.Location = new System.Drawing.Point(92, 61);
            this.userName.Name = "userName";
            this.userName.Size = new System.Drawing.Size(199, 20);
            this.userName.TabIndex = 2;
            // 
            // rbSqlAuth
            // 
            this.rbSqlAuth.AutoSize = true;
            this.rbSqlAuth.Location = new System.Drawing.Point(7, 44);
            this.rbSqlAuth.Name = "rbSqlAuth";
            this.rbSqlAuth.Size = new System.Drawing.Size(173, 17);
            this.rbSqlAuth.TabIndex = 1;
            this.rbSqlAuth.Text = "Use SQL Server Authentication";
            this.rbSqlAuth.UseVisualStyleBackColor = true;
            this.rbSqlAuth.CheckedChanged += new System.EventHandler(this.rbSqlAuth_CheckedChanged);
            // 
            // rbWinAuth
            // 
            this.rbWinAuth.AutoSize = true;
            this.rbWinAuth.Checked = true;
            this.rbWinAuth.Location = new System.Drawing.Point(7, 20);
            this.rbWinAuth.Name = "rbWinAuth";
            this.rbWinAuth.Size = new System.Drawing.Size(162, 17);
            this.rbWinAuth.TabIndex = 0;
            this.rbWinAuth.TabStop = true;
            this.rbWinAuth.Text = "Use Windows Authentication";
            this.rbWinAuth.UseVisualStyleBackColor = true;
            // 
            // bRefreshDatabaseName
            // 
            this.bRefreshDatabaseName.Location = new System.Drawing.Point(313, 244);
            this.bRefreshDatabaseName.Name = "bRefreshDatabaseName";
            this.bRefreshDatabaseName.Size = new System.Drawing.Size(75, 23);
            this.bRefreshDatabaseName.TabIndex = 6;
            this.bRefreshDatabaseName.Text = "Refresh";
            this.bRefreshDatabaseName.UseVisualStyleBackColor = true;
            this.bRefreshDatabaseName.Click += new System.EventHandler(this.bRefreshDatabaseName_Click);
            // 
            // labelDatabaseName
            // 
            this.labelDatabaseName.AutoSize = true;
            this.labelDatabaseName.Location = new System.Drawing.Point(13, 228);
            this.labelDatabaseName.Name = "labelDatabaseName";
            this.labelDatabaseName.Size = new System.Drawing.Size(164, 13);
            this.labelDatabaseName.TabIndex = 5;
            this.labelDatabaseName.Text = "Select or enter a database name:";
            // 
            // databaseName
            // 
            this.databaseName.FormattingEnabled = true;
            this.databaseName.Location = new System.Drawing.Point(16, 244);
            this.databaseName.Name = "databaseName";
            this.databaseName.Size = new System.Drawing.Size(291, 21);
            this.databaseName.TabIndex = 4;
            // 
            // bTestConnection
            // 
            this.bTestConnection.Location = new System.Drawing.Point(16, 288);
            this.bTestConnection.Name = "bTestConnection";
            this.bTestConnection.Size = new System.Drawing.Size(109, 23);
            this.bTestConnection.TabIndex = 7;
            this.bTestConnection.Text = "Test connection";
            this.bTestConnection.UseVisualStyleBackColor = true;
            this.bTestConnection.Click += new System.EventHandler(this.bTestConnection_Click);
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(232, 288);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 8;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(313, 288);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 9;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // connectionType
            // 
            this.connectionType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.connectionType.FormattingEnabled = true;
            this.connectionType.Location = new System.Drawing.Point(16, 13);
            this.connectionType.Name = "connectionType";
            this.connectionType.Size = new System.Drawing.Size(372, 21);
            this.connectionType.TabIndex = 10;
            this.connectionType.SelectedIndexChanged += new System.EventHandler(this.connectionType_SelectedIndexChanged);
            // 
            // fileName
            // 
            this.fileName.Location = new System.Drawing.Point(16, 57);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(291, 20);
            this.fileName.TabIndex = 11;
            this.fileName.Visible = false;
            // 
            // bSelectFile
            // 
            this.bSelectFile.Location = new System.Drawing.Point(314, 55);
            this.bSelectFile.Name = "bSelectFile";
            this.bSelectFile.Size = new System.Drawing.Size(74, 23);
            this.bSelectFile.TabIndex = 12;
            this.bSelectFile.Text = "Browse ...";
            this.bSelectFile.UseVisualStyleBackColor = true;
            this.bSelectFile.Visible = false;
            this.bSelectFile.Click += new System.EventHandler(this.bSelectFile_Click);
            // 
            // openDBFileDialog
            // 
            this.openDBFileDialog.Filter = "Microsoft SQL Server Databases (*.MDF)|*.MDF";
            // 
            // DS_SQL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 321);
            this.Controls.Add(this.connectionType);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bTestConnection);
            this.Controls.Add(this.bRefreshDatabaseName);
            this.Controls.Add(this.labelDatabaseName);
            this.Controls.Add(this.databaseName);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.bSelectFile);
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.bRefreshServerName);
            this.Controls.Add(this.serverName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DS_SQL";
            this.Text = "Microsoft SQL Server";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DS_SQL_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// For a server connection this is whatever the server combo shows, typed or picked. For a
        /// file connection the SMO server enumeration runs on every read, and the Name of the first
        /// row flagged IsLocal is used. If no local instance answers, the result is an empty
        /// string, which the OK and test handlers report as a missing data source.
        /// </summary>
        public string DataSource
        {
            get
            {
                switch ((SQLConnectionTypeEnum)connectionType.SelectedValue)
                {
                    case SQLConnectionTypeEnum.SQLServer:
                        return serverName.Text;
                    case SQLConnectionTypeEnum.SQLFile:
                        DataTable dataTable = SmoApplication.EnumAvailableSqlServers();
                        for (int i = 0; i < dataTable.Rows.Count; i++)
                        {
                            // When several instances run on this machine, the first local row in
                            // the table wins.
                            bool isLocal = (bool)dataTable.Rows[i]["IsLocal"];
                            if (isLocal)
                            {
                                return dataTable.Rows[i]["Name"].ToString();
                            }
                        }
                        return "";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// For a file connection the full path from the file box is returned, so the file path
        /// travels in the same slot as a database name.
        /// </summary>
        public string InitialCatalog
        {
            get 
            {
                switch ((SQLConnectionTypeEnum)connectionType.SelectedValue)
                {
                    case SQLConnectionTypeEnum.SQLServer:
                        return databaseName.Text;
                    case SQLConnectionTypeEnum.SQLFile:
                        return fileName.Text;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Follows only the Windows radio button; any other state counts as server sign-in.
        /// </summary>
        public bool IntegratedSecurity
        {
            get
            {
                return rbWinAuth.Checked;
            }
        }

        public string UserID
        {
            get
            {
                return userName.Text;
            }
        }

        public string Password
        {
            get
            {
                return password.Text;
            }
        }

        public bool SavePassword 
        {
            get 
            {
                return savePassword.Checked;
            }
        }

        /// <summary>
        /// The connection the dialog edits; while it is null, OK builds a new one.
        /// </summary>
        private DALMSSqlDB _dal;
        public DALMSSqlDB DAL
        {
            get 
            {
                return _dal;
            }
            set 
            {
                _dal = value;
                // Null resets every control to a blank server connection with Windows sign-in, so
                // a reused dialog shows nothing left over from its last use.
                if (_dal == null)
                {
                    connectionType.SelectedItem = SQLConnectionTypeEnum.SQLServer;
                    serverName.SelectedIndex = -1;
                    databaseName.SelectedIndex = -1;
                    serverName.Text = "";
                    databaseName.Text = "";
                    fileName.Text = "";
                    rbWinAuth.Checked = true;
                    password.Text = "";
                    userName.Text = "";
                    savePassword.Checked = false;
                }
                else
                {
                    // The type is selected before the text is filled, so SelectedIndexChanged has
                    // already shown the server or file controls that receive the values.
                    this.connectionType.SelectedItem = _dal.ConnectionType;
                    switch (_dal.ConnectionType)
                    {
                        case SQLConnectionTypeEnum.SQLServer:
                            serverName.Text = _dal.DataSource;
                            databaseName.Text = _dal.InitialCatalog;
                            break;
                        case SQLConnectionTypeEnum.SQLFile:
                            fileName.Text = _dal.InitialCatalog;
                            break;
                        default:
                            break;
                    }
                    // Setting this to true unchecks rbSqlAuth, and through
                    // rbSqlAuth_CheckedChanged that disables the sign-in fields.
                    rbWinAuth.Checked = _dal.IntegratedSecurity;
                    password.Text = _dal._passwordNotSaved;
                    userName.Text = _dal.UserID;
                    savePassword.Checked = _dal.SavePassword;
                }
            }
        }

        public DS_SQL()
        {
            InitializeComponent();
            // Binding the enum values and picking index 0 makes the first enum member the selected
            // connection type.
            connectionType.DataSource = Enum.GetValues(typeof(SQLConnectionTypeEnum));
            connectionType.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the server list from the SMO network enumeration, taking the first column of each
        /// row. The list is cleared first so repeated clicks do not duplicate entries. The
        /// enumeration can take a while, hence the wait cursor, and any error is shown in a message
        /// box rather than thrown.
        /// </summary>
        private void bRefreshServerName_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                serverName.Items.Clear();

                DataTable dataTable = SmoApplication.EnumAvailableSqlServers();
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    string ServerInstance = dataTable.Rows[i][0].ToString();
                    serverName.Items.Add(ServerInstance);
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
        /// Only rbSqlAuth is wired, which is enough because both buttons sit in the same group box
        /// and checking either one changes this button too.
        /// </summary>
        private void rbSqlAuth_CheckedChanged(object sender, EventArgs e)
        {
            SwitchWindowsSqlAuthentication();
        }

        private void SwitchWindowsSqlAuthentication()
        {
            lUserName.Enabled = rbSqlAuth.Checked;
            lPassword.Enabled = rbSqlAuth.Checked;
            userName.Enabled = rbSqlAuth.Checked;
            password.Enabled = rbSqlAuth.Checked;
            savePassword.Enabled = rbSqlAuth.Checked;
        }

        /// <summary>
        /// Validates the input for the selected type, then applies it to _dal and opens the
        /// connection. The button's OK result is applied before this handler runs, so setting Abort
        /// here replaces it and DS_SQL_FormClosing cancels the close. For example, a server
        /// connection with both boxes empty shows "Server missing." and "Database missing." in one
        /// message and keeps the dialog open.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            DALMSSqlDB previous = null;
            try
            {
                // DataSource is read once because, for a file connection, each read enumerates the
                // network.
                string source = DataSource;
                string errMsg = "";
                switch ((SQLConnectionTypeEnum)connectionType.SelectedValue)
                {
                    case SQLConnectionTypeEnum.SQLServer:
                        if (source == "")
                        {
                            errMsg += "Server missing. \r\n";
                        }
                        if (InitialCatalog == "")
                        {
                            errMsg += "Database missing. \r\n";
                        }
                        break;
                    case SQLConnectionTypeEnum.SQLFile:
                        if (source == "")
                        {
                            errMsg += "Datasource missing. \r\n";
                        }
                        if (InitialCatalog == "")
                        {
                            errMsg += "Database file missing. \r\n";
                        }
                        break;
                    default:
                        // Reached only when SelectedValue is neither of the two handled members.
                        errMsg += "Connection type not selected";
                        break;
                }
                if (errMsg.Length > 0)
                {
                    MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.Abort;
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // A new object gets every value through its constructor. An existing one is
                    // updated field by field, so anyone holding that object sees the change.
                    if (_dal == null)
                    {
                        _dal = new DALMSSqlDB((SQLConnectionTypeEnum)connectionType.SelectedValue,
                                               source,
                                               InitialCatalog,
                                               IntegratedSecurity,
                                               UserID,
                                               Password,
                                               SavePassword);
                    }
                    else
                    {
                        previous = new DALMSSqlDB(_dal.ConnectionType, _dal.DataSource, _dal.InitialCatalog, _dal.IntegratedSecurity, _dal.UserID, _dal._passwordNotSaved, _dal.SavePassword);
                        _dal.ConnectionType = (SQLConnectionTypeEnum)connectionType.SelectedValue;
                        _dal.DataSource = source;
                        _dal.InitialCatalog = InitialCatalog;
                        _dal.IntegratedSecurity = IntegratedSecurity;
                        _dal.UserID = UserID;
                        _dal.Password = Password;
                        _dal.SavePassword = SavePassword;
                    }
                    // A failed open also keeps the dialog open through the Abort result.
                    if (!_dal.OpenConnection(true))
                    {
                        RestoreDal(previous);
                        this.DialogResult = DialogResult.Abort;
                    }
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error!");
                RestoreDal(previous);
                this.DialogResult = DialogResult.Abort;
            }
        }

        private void RestoreDal(DALMSSqlDB previous)
        {
            if (previous == null)
                return;
            _dal.ConnectionType = previous.ConnectionType;
            _dal.DataSource = previous.DataSource;
            _dal.InitialCatalog = previous.InitialCatalog;
            _dal.IntegratedSecurity = previous.IntegratedSecurity;
            _dal.UserID = previous.UserID;
            _dal.Password = previous._passwordNotSaved;
            _dal.SavePassword = previous.SavePassword;
        }

        /// <summary>
        /// Lists the databases on the chosen server. It opens a connection with no initial catalog,
        /// reads the Databases schema collection and copies its database_name column into the
        /// combo. It uses the current sign-in settings, so under server sign-in the user name and
        /// password must be entered first.
        /// </summary>
        private void bRefreshDatabaseName_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.DataSource = DataSource;
                builder.IntegratedSecurity = IntegratedSecurity;
                builder.UserID = UserID;
                builder.Password = Password;

                DataTable dbs;
                using (SqlConnection conn = new SqlConnection())
                {
                    conn.ConnectionString = builder.ConnectionString;
                    conn.Open();
                    // Get a list of Databases
                    dbs = conn.GetSchema(SqlClientMetaDataCollectionNames.Databases);
                    conn.Close();
                }
                // The list is replaced only after the schema read succeeds, so a failed refresh
                // keeps the old entries.
                databaseName.Items.Clear();
                for (int i = 0; i < dbs.Rows.Count; i++)
                {
                    databaseName.Items.Add(dbs.Rows[i]["database_name"]);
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
        /// Runs the same checks as OK but builds a throwaway DALMSSqlDB, so the connection being
        /// edited is never touched. The Abort set on a validation failure is cancelled by
        /// DS_SQL_FormClosing, so the dialog stays open. Only success shows a message here.
        /// </summary>
        private void bTestConnection_Click(object sender, EventArgs e)
        {
            try
            {
                string source = DataSource;
                string errMsg = "";
                switch ((SQLConnectionTypeEnum)connectionType.SelectedValue)
                {
                    case SQLConnectionTypeEnum.SQLServer:
                        if (source == "")
                        {
                            errMsg += "Server missing. \r\n";
                        }
                        if (InitialCatalog == "")
                        {
                            errMsg += "Database missing. \r\n";
                        }
                        break;
                    case SQLConnectionTypeEnum.SQLFile:
                        if (source == "")
                        {
                            errMsg += "Datasource missing. \r\n";
                        }
                        if (InitialCatalog == "")
                        {
                            errMsg += "Database file missing. \r\n";
                        }
                        break;
                    default:
                        errMsg += "Connection type not selected";
                        break;
                }
                if (errMsg.Length > 0)
                {
                    MessageBox.Show(errMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DialogResult = DialogResult.Abort;
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;
                    DALMSSqlDB dal = new DALMSSqlDB((SQLConnectionTypeEnum)connectionType.SelectedValue,
                                                      source,
                                                      InitialCatalog,
                                                      IntegratedSecurity,
                                                      UserID,
                                                      Password,
                                                      SavePassword);
                    if (dal.TestConnection())
                    {
                        MessageBox.Show("Connection test successful.",
                                        "Connection test",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Information);
                        Cursor.Current = Cursors.Default;
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Cancels any close while DialogResult is Abort, which is how the OK and test handlers
        /// keep the dialog open after a failure. The OK and Cancel buttons set their own results
        /// when clicked, so they can still close it afterwards.
        /// </summary>
        private void DS_SQL_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.Abort)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Swaps the server controls for the file controls. The one label is reused for both
        /// prompts, and the database row is hidden for a file because the file path itself serves
        /// as InitialCatalog.
        /// </summary>
        private void connectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SQLConnectionTypeEnum SelectedConnectionType = (SQLConnectionTypeEnum)((ComboBox)sender).SelectedValue;

            switch (SelectedConnectionType)
            {
                case SQLConnectionTypeEnum.SQLServer:
                    labelServer.Text = "Select or enter a server name:";
                    fileName.Visible = false;
                    bSelectFile.Visible = false;
                    serverName.Visible = true;
                    bRefreshServerName.Visible = true;
                    labelDatabaseName.Visible = true;
                    databaseName.Visible = true;
                    bRefreshDatabaseName.Visible = true;
                    break;
                case SQLConnectionTypeEnum.SQLFile:
                    labelServer.Text = "Select or enter a database file:";
                    fileName.Visible = true;
                    bSelectFile.Visible = true;
                    serverName.Visible = false;
                    bRefreshServerName.Visible = false;
                    labelDatabaseName.Visible = false;
                    databaseName.Visible = false;
                    bRefreshDatabaseName.Visible = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the chosen path only on OK, so cancelling the browse leaves a typed path alone.
        /// The dialog's filter limits the list to .MDF files.
        /// </summary>
        private void bSelectFile_Click(object sender, EventArgs e)
        {
            DialogResult dlgResult = openDBFileDialog.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                fileName.Text = openDBFileDialog.FileName;
            }
        }
    }
}
