/*
 * Asks for the sign-in of an existing connection, and the kind of connection decides which fields
 * can be edited. Setting Dal fills the form through PopulateForm, and OK writes the edited values
 * back into that same object, so the caller sees them after the dialog closes. Only DALOleDBACCESS
 * and DALMSSqlDB are handled, by exact type match. Any other type, including a subclass, leaves
 * the fields as they were and is not changed on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    public class DS_Login : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lConnection;
        private System.Windows.Forms.TextBox password;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Label lPassword;
        private System.Windows.Forms.Label lUserName;
        private System.Windows.Forms.TextBox userName;
        private System.Windows.Forms.Button bCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls with the user name and password fields disabled; PopulateForm
        /// enables them for connections that need them.
        /// </summary>
        private void InitializeComponent()
        {
            this.lConnection = new System.Windows.Forms.Label();
            this.password = new System.Windows.Forms.TextBox();
            this.bOK = new System.Windows.Forms.Button();
            this.lPassword = new System.Windows.Forms.Label();
            this.lUserName = new System.Windows.Forms.Label();
            this.userName = new System.Windows.Forms.TextBox();
            this.bCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lConnection
            // 
            this.lConnection.AutoEllipsis = true;
            this.lConnection.Location = new System.Drawing.Point(13, 13);
            this.lConnection.Name = "lConnection";
            this.lConnection.Size = new System.Drawing.Size(262, 18);
            this.lConnection.TabIndex = 0;
            this.lConnection.Text = "label1";
            // 
            // password
            // 
            this.password.Enabled = false;
            this.password.Location = new System.Drawing.Point(80, 63);
            this.password.Name = "password";
            this.password.Size = new System.Drawing.Size(196, 20);
            this.password.TabIndex = 20;
            this.password.UseSystemPasswordChar = true;
            // 
            // bOK
            // 
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(120, 99);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(75, 23);
            this.bOK.TabIndex = 21;
            this.bOK.Text = "OK";
            this.bOK.UseVisualStyleBackColor = true;
            this.bOK.Click += new System.EventHandler(this.bOK_Click);
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Enabled = false;
            this.lPassword.Location = new System.Drawing.Point(13, 66);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new System.Drawing.Size(56, 13);
            this.lPassword.TabIndex = 19;
            this.lPassword.Text = "Password:";
            // 
            // lUserName
            // 
            this.lUserName.AutoSize = true;
            this.lUserName.Enabled = false;
            this.lUserName.Location = new System.Drawing.Point(13, 37);
            this.lUserName.Name = "lUserName";
            this.lUserName.Size = new System.Drawing.Size(61, 13);
            this.lUserName.TabIndex = 18;
            this.lUserName.Text = "User name:";
            // 
            // userName
            // 
            this.userName.Enabled = false;
            this.userName.Location = new System.Drawing.Point(80, 34);
            this.userName.Name = "userName";
            this.userName.Size = new System.Drawing.Size(196, 20);
            this.userName.TabIndex = 17;
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Location = new System.Drawing.Point(201, 99);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(75, 23);
            this.bCancel.TabIndex = 22;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // DS_Login
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(287, 133);
            this.Controls.Add(this.password);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.lUserName);
            this.Controls.Add(this.userName);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.lConnection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DS_Login";
            this.Text = "Login";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DAL _dal;
        public DAL Dal
        {
            get 
            {
                return _dal;
            }
            // Each assignment refreshes the controls, so Dal should be set before the form is
            // shown.
            set
            {
                _dal = value;
                this.PopulateForm();
            }
        }
         
        public DS_Login()
        {
            InitializeComponent();
        }

        /// <summary>
        /// For Access, workgroup security enables the user name and the password, while
        /// database-password security clears and disables the user name. Any other Access security
        /// value leaves the user name field as it was. For SQL Server, Windows sign-in clears and
        /// disables both fields, and server sign-in fills and enables both. For example, DataSource
        /// SRV and InitialCatalog Sales show as SRV\Sales.
        /// </summary>
        private void PopulateForm()
        {
            if (_dal == null)
            {
                this.lConnection.Text = "<<no connection>>";
                this.userName.Text = "";
                this.password.Text = "";
                this.lUserName.Enabled = false;
                this.userName.Enabled = false;
                this.lPassword.Enabled = false;
                this.password.Enabled = false;
            }
            else if (_dal.GetType() == typeof(DALOleDBACCESS))
            {
                DALOleDBACCESS _daloleac = (DALOleDBACCESS)_dal;
                if (_daloleac.Security == AccessSecurityEnum.WorkGroup)
                {
                    this.userName.Text = _dal.UserID;
                    this.lUserName.Enabled = true;
                    this.userName.Enabled = true;
                }
                else if (_daloleac.Security == AccessSecurityEnum.DBPassword)
                {
                    this.userName.Text = "";
                    this.lUserName.Enabled = false;
                    this.userName.Enabled = false;
                }
                lConnection.Text = _daloleac.DataSource;
                this.password.Text = _dal.Password;
                this.lPassword.Enabled = true;
                this.password.Enabled = true;                
            }
            else if (_dal.GetType() == typeof(DALMSSqlDB))
            {
                DALMSSqlDB _daldb = (DALMSSqlDB)_dal;
                lConnection.Text = _daldb.DataSource + 
                                  "\\" + 
                                  _daldb.InitialCatalog;
                if (_daldb.IntegratedSecurity)
                {
                    this.userName.Text = "";
                    this.password.Text = "";
                    this.lUserName.Enabled = false;
                    this.userName.Enabled = false;
                    this.lPassword.Enabled = false;
                    this.password.Enabled = false;
                }
                else
                {
                    this.userName.Text = _dal.UserID;
                    this.password.Text = _dal.Password;
                    this.lPassword.Enabled = true;
                    this.password.Enabled = true;
                    this.lUserName.Enabled = true;
                    this.userName.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Writes the fields back into _dal. The Access user name is stored only under workgroup
        /// security, matching the field PopulateForm enabled. Nothing is validated here, and the
        /// button's OK result closes the dialog.
        /// </summary>
        private void bOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (_dal != null)
                {
                    if (_dal.GetType() == typeof(DALOleDBACCESS))
                    {
                        DALOleDBACCESS _daloleac = (DALOleDBACCESS)_dal;
                        if (_daloleac.Security == AccessSecurityEnum.WorkGroup)
                        {
                            _dal.UserID = this.userName.Text;
                        }
                        _dal.Password = this.password.Text;
                    }
                    else if (_dal.GetType() == typeof(DALMSSqlDB) && !((DALMSSqlDB)_dal).IntegratedSecurity)
                    {
                        _dal.UserID = this.userName.Text;
                        _dal.Password = this.password.Text;
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "Error!");
            }
        }

    }
}
