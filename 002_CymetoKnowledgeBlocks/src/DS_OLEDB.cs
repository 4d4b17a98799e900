/*
 * A modal Windows Forms dialog collects the connection settings for an Access database file and
 * applies them to a DALOleDBACCESS object. Assigning DAL fills the controls from an existing
 * object, or resets them to defaults when given null. The radio buttons keep _security in step,
 * and _security decides which text boxes UserID and Password read. OK either builds a new
 * DALOleDBACCESS or overwrites the existing one, then opens the connection, restoring the earlier
 * settings if opening fails or throws. Failure paths set DialogResult to Abort, which the
 * FormClosing handler turns into a cancelled close so the dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;


namespace Cymeto.KnowledgeBlocks
{
	/// <summary>
	/// Connection dialog for a Microsoft Access database.
	/// </summary>
	public class DS_OLEDB : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button bOK;
		private System.Windows.Forms.Button bTestConnection;
		private System.Windows.Forms.CheckBox savePassword;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.Label lPassword;
		private System.Windows.Forms.Label lUserName;
		private System.Windows.Forms.TextBox userName;
		private System.Windows.Forms.TextBox fileName;
		private System.Windows.Forms.Button bSelectFile;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rbWorkgroupSecurity;
		private System.Windows.Forms.RadioButton rbDBPassword;
		private System.Windows.Forms.RadioButton rbStandardSecurity;
		private System.Windows.Forms.TextBox dbPassword;
		private System.Windows.Forms.Label lDBPassword;
		private System.Windows.Forms.Label lWorkGroup;
		private System.Windows.Forms.Button bSelectWorkGroup;
		private System.Windows.Forms.OpenFileDialog openMDWDialog;
		private System.Windows.Forms.TextBox workGroupFileName;

		private DALOleDBACCESS _dal = null;
		/// <summary>
		/// Mirrors the checked radio button; rb_CheckedChanged writes it and the UserID and
		/// Password getters switch on it.
		/// </summary>
		private AccessSecurityEnum _security;

		public DALOleDBACCESS DAL
		{
			get { return _dal; }
			// Assign before showing the dialog. Null resets everything to Standard security with
			// user "Admin". Changing a radio button's Checked state raises rb_CheckedChanged,
			// which enables the matching inputs.
			set
			{
				_dal=value;
				if (_dal==null)
				{
					this.fileName.Text="" ;
					_security=AccessSecurityEnum.Standard;
					rbStandardSecurity.Checked=true;
					this.dbPassword.Text="";
					this.password.Text="";
					this.userName.Text="Admin";
					this.workGroupFileName.Text="";
					this.savePassword.Checked=false;
				}
				else
				{
					this.fileName.Text=_dal.DataSource;
					_security=_dal.Security;

					switch (_security)
					{
						case AccessSecurityEnum.Standard :
							{
								rbStandardSecurity.Checked=true;
								this.dbPassword.Text="";
								this.password.Text="";
								this.userName.Text="Admin";
								this.workGroupFileName.Text="";
								this.savePassword.Checked=false;
								break;
							}
						case AccessSecurityEnum.DBPassword :
							{
								rbDBPassword.Checked=true;
								// The stored password is read from _passwordNotSaved and the
								// checkbox from _savePassword; Standard mode ignores both.
								this.dbPassword.Text=_dal._passwordNotSaved;
								this.password.Text="";
								this.userName.Text="Admin";
								this.workGroupFileName.Text="";
								this.savePassword.Checked=_dal._savePassword;
								break;
							}
						case AccessSecurityEnum.WorkGroup :
							{
								rbWorkgroupSecurity.Checked=true;
								this.dbPassword.Text="";
								this.userName.Text=_dal.UserID;
								this.password.Text=_dal._passwordNotSaved;
								this.workGroupFileName.Text=_dal.WorkGroupFile;
								this.savePassword.Checked=_dal._savePassword;
								break;
							}
					}
				}
			}
		}
		public string DataSource
		{
			get {return fileName.Text;}
		}

		public string UserID
		{
			// Only WorkGroup mode returns the typed user name. Standard and DBPassword yield ""
			// even though the box still shows "Admin".
			get 
			{
				switch (_security)
				{
					case AccessSecurityEnum.Standard :
						return "";
					case AccessSecurityEnum.DBPassword :
						return "";
					case AccessSecurityEnum.WorkGroup :
						return userName.Text;
					default :
						return "";
						
				}
			}
		}

		public string Password
		{
			// For example, with DBPassword checked and "abc" in dbPassword, this returns "abc" and
			// ignores the workgroup password box. Standard gives "".
			get 
			{
				switch (_security)
				{
					case AccessSecurityEnum.Standard :
						return "";
					case AccessSecurityEnum.DBPassword :
						return dbPassword.Text;
					case AccessSecurityEnum.WorkGroup :
						return password.Text;
					default :
						return "";
						
				}
			}
		}

		public bool SavePassword
		{
			get { return savePassword.Checked; }
		}

		/// <summary>
		/// Returned in every mode, so the constructor and _dal receive whatever text the box holds
		/// even when it is disabled.
		/// </summary>
		public string WorkGroupFile
		{
			get {return workGroupFileName.Text;}
		}

		public AccessSecurityEnum Security
		{
			get { return _security; }
		}

		public DS_OLEDB()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// bOK carries DialogResult.OK, so a click would close the form. Failure paths switch the
		/// result to Abort, and this cancels that close so the user can correct the input. Cancel
		/// closes normally.
		/// </summary>
		private void DS_OLEDB_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if (this.DialogResult==DialogResult.Abort)
			{
				e.Cancel=true;
			}
		}


		private void bSelectFile_Click(object sender, System.EventArgs e)
		{
			DialogResult r=openFileDialog.ShowDialog();
			if (r==DialogResult.OK)
			{
				fileName.Text=openFileDialog.FileName ;
			}
		}
		/// <summary>
		/// Builds a throwaway DALOleDBACCESS from the current fields and leaves _dal untouched. If
		/// TestConnection returns false, no message is shown here. Setting Abort on a missing file
		/// triggers a close that FormClosing cancels.
		/// </summary>
		private void bTestConnection_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current=Cursors.WaitCursor;
				if (DataSource=="")
				{
					MessageBox.Show("MS Access file missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.DialogResult=DialogResult.Abort ;
				}
				else
				{
					DALOleDBACCESS dal=new DALOleDBACCESS(this.DataSource,this.UserID,this.Password,this.WorkGroupFile,this.SavePassword,this.Security);
					if (dal.TestConnection())
					{
						MessageBox.Show("Connection test successful.", "Connection test", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				Cursor.Current=Cursors.Default;


			}
			catch(Exception ex)
			{
				Cursor.Current=Cursors.Default;
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void bOK_Click(object sender, System.EventArgs e)
		{
			// Stays null when a fresh _dal is created, so RestoreDal does nothing in that path and
			// the new object remains in _dal after a failed open.
			DALOleDBACCESS previous=null;
			try
			{
				Cursor.Current=Cursors.WaitCursor;
				if (DataSource=="")
				{
					MessageBox.Show("MS Access file missing!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.DialogResult=DialogResult.Abort ;
				}
				else
				{
					if (this._dal==null)
					{
						_dal=new DALOleDBACCESS(this.DataSource,this.UserID,this.Password,this.WorkGroupFile,this.SavePassword,this.Security);
					}
					else
					{
						// The snapshot takes _passwordNotSaved because RestoreDal writes that
						// field back as the password.
						previous=new DALOleDBACCESS(_dal.DataSource,_dal.UserID,_dal._passwordNotSaved,_dal.WorkGroupFile,_dal.SavePassword,_dal.Security);
						_dal.DataSource=DataSource;
						_dal.Security=this.Security;
						_dal.Password=this.Password;
						_dal.SavePassword=this.SavePassword;
						_dal.UserID=this.UserID;
						_dal.WorkGroupFile=this.WorkGroupFile;
					}
					// Opening with the new settings is the acceptance check: false restores the
					// old values and keeps the dialog open.
					if (!_dal.OpenConnection(true)) 
					{
						RestoreDal(previous);
						this.DialogResult=DialogResult.Abort ;
					}
				}

				Cursor.Current=Cursors.Default;
			}
			catch(Exception ex)
			{
				Cursor.Current=Cursors.Default;
				MessageBox.Show(ex.Message, "Error!");
				// An exception from a setter or OpenConnection also rolls back to the snapshot
				// before keeping the dialog open.
				RestoreDal(previous);
				this.DialogResult=DialogResult.Abort ;
			}
		}

		/// <summary>
		/// Copies the snapshot back onto the same _dal instance, so any caller holding that
		/// reference sees the previous settings again.
		/// </summary>
		private void RestoreDal(DALOleDBACCESS previous)
		{
			if (previous==null)
				return;
			_dal.DataSource=previous.DataSource;
			_dal.Security=previous.Security;
			_dal.Password=previous._passwordNotSaved;
			_dal.SavePassword=previous.SavePassword;
			_dal.UserID=previous.UserID;
			_dal.WorkGroupFile=previous.WorkGroupFile;
		}

		/// <summary>
		/// Shared by all three radio buttons, so it runs for both the unchecked and the newly
		/// checked button. The if-chain reads the current state rather than the sender. Save
		/// password is enabled in every mode except Standard.
		/// </summary>
		private void rb_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbStandardSecurity.Checked)
			{
				lDBPassword.Enabled=false;
				dbPassword.Enabled=false;
				lUserName.Enabled=false;
				userName.Enabled=false;
				lPassword.Enabled=false;
				password.Enabled=false;
				lWorkGroup.Enabled=false;
				workGroupFileName.Enabled=false;
				bSelectWorkGroup.Enabled=false;
				this.savePassword.Enabled=false;
				this._security=AccessSecurityEnum.Standard;
			}
			else if (rbDBPassword.Checked)
			{
				lDBPassword.Enabled=true;
				dbPassword.Enabled=true;
				lUserName.Enabled=false;
				userName.Enabled=false;
				lPassword.Enabled=false;
				password.Enabled=false;
				lWorkGroup.Enabled=false;
				workGroupFileName.Enabled=false;
				bSelectWorkGroup.Enabled=false;
				this.savePassword.Enabled=true;
				this._security=AccessSecurityEnum.DBPassword;
			}
			else if (rbWorkgroupSecurity.Checked)
			{
				lDBPassword.Enabled=false;
				dbPassword.Enabled=false;
				lUserName.Enabled=true;
				userName.Enabled=true;
				lPassword.Enabled=true;
				password.Enabled=true;
				lWorkGroup.Enabled=true;
				workGroupFileName.Enabled=true;
				bSelectWorkGroup.Enabled=true;
				this.savePassword.Enabled=true;
				this._security=AccessSecurityEnum.WorkGroup;
			}
		}

		private void bSelectWorkGroup_Click(object sender, System.EventArgs e)
		{
			// Only an OK result replaces the workgroup path; cancelling keeps the existing text.
			DialogResult r=openMDWDialog.ShowDialog();
			if (r==DialogResult.OK)
			{
				workGroupFileName.Text=openMDWDialog.FileName ;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer-created components only on explicit disposal, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bOK = new System.Windows.Forms.Button();
			this.bTestConnection = new System.Windows.Forms.Button();
			this.savePassword = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lWorkGroup = new System.Windows.Forms.Label();
			this.dbPassword = new System.Windows.Forms.TextBox();
			this.workGroupFileName = new System.Windows.Forms.TextBox();
			this.bSelectWorkGroup = new System.Windows.Forms.Button();
			this.lDBPassword = new System.Windows.Forms.Label();
			this.rbWorkgroupSecurity = new System.Windows.Forms.RadioButton();
			this.rbDBPassword = new System.Windows.Forms.RadioButton();
			this.rbStandardSecurity = new System.Windows.Forms.RadioButton();
			this.password = new System.Windows.Forms.TextBox();
			this.lPassword = new System.Windows.Forms.Label();
			this.lUserName = new System.Windows.Forms.Label();
			this.userName = new System.Windows.Forms.TextBox();
			this.fileName = new System.Windows.Forms.TextBox();
			this.bSelectFile = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.openMDWDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bOK
			// 
			this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOK.Location = new System.Drawing.Point(232, 300);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(75, 23);
			this.bOK.TabIndex = 15;
			this.bOK.Text = "OK";
			this.bOK.UseVisualStyleBackColor = true;
			this.bOK.Click += new System.EventHandler(this.bOK_Click);
			// 
			// bTestConnection
			// 
			this.bTestConnection.Location = new System.Drawing.Point(16, 300);
			this.bTestConnection.Name = "bTestConnection";
			this.bTestConnection.Size = new System.Drawing.Size(109, 23);
			this.bTestConnection.TabIndex = 14;
			this.bTestConnection.Text = "Test connection";
			this.bTestConnection.UseVisualStyleBackColor = true;
			this.bTestConnection.Click += new System.EventHandler(this.bTestConnection_Click);
			// 
			// savePassword
			// 
			this.savePassword.AutoSize = true;
			this.savePassword.Enabled = false;
			this.savePassword.Location = new System.Drawing.Point(7, 205);
			this.savePassword.Name = "savePassword";
			this.savePassword.Size = new System.Drawing.Size(99, 17);
			this.savePassword.TabIndex = 6;
			this.savePassword.Text = "Save password";
			this.savePassword.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lWorkGroup);
			this.groupBox1.Controls.Add(this.dbPassword);
			this.groupBox1.Controls.Add(this.workGroupFileName);
			this.groupBox1.Controls.Add(this.bSelectWorkGroup);
			this.groupBox1.Controls.Add(this.lDBPassword);
			this.groupBox1.Controls.Add(this.rbWorkgroupSecurity);
			this.groupBox1.Controls.Add(this.rbDBPassword);
			this.groupBox1.Controls.Add(this.rbStandardSecurity);
			this.groupBox1.Controls.Add(this.savePassword);
			this.groupBox1.Controls.Add(this.password);
			this.groupBox1.Controls.Add(this.lPassword);
			this.groupBox1.Controls.Add(this.lUserName);
			this.groupBox1.Controls.Add(this.userName);
			this.groupBox1.Location = new System.Drawing.Point(14, 61);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(372, 233);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Log on to database";
			// 
			// lWorkGroup
			// 
			this.lWorkGroup.AutoSize = true;
			this.lWorkGroup.Location = new System.Drawing.Point(26, 169);
			this.lWorkGroup.Name = "lWorkGroup";
			this.lWorkGroup.Size = new System.Drawing.Size(79, 13);
			this.lWorkGroup.TabIndex = 22;
			this.lWorkGroup.Text = "Workgroup file:";
			// 
			// dbPassword
			// 
			this.dbPassword.Enabled = false;
			this.dbPassword.Location = new System.Drawing.Point(111, 67);
			this.dbPassword.Name = "dbPassword";
			this.dbPassword.Size = new System.Drawing.Size(255, 20);
			this.dbPassword.TabIndex = 11;
			this.dbPassword.UseSystemPasswordChar = true;
			// 
			// workGroupFileName
			// 
			this.workGroupFileName.Location = new System.Drawing.Point(111, 166);
			this.workGroupFileName.Name = "workGroupFileName";
			this.workGroupFileName.Size = new System.Drawing.Size(175, 20);
			this.workGroupFileName.TabIndex = 20;
			// 
			// bSelectWorkGroup
			// 
			this.bSelectWorkGroup.Location = new System.Drawing.Point(292, 164);
			this.bSelectWorkGroup.Name = "bSelectWorkGroup";
			this.bSelectWorkGroup.Size = new System.Drawing.Size(74, 23);
			this.bSelectWorkGroup.TabIndex = 21;
			this.bSelectWorkGroup.Text = "Browse ...";
			this.bSelectWorkGroup.UseVisualStyleBackColor = true;
			this.bSelectWorkGroup.Click += new System.EventHandler(this.bSelectWorkGroup_Click);
			// 
			// lDBPassword
			// 
			this.lDBPassword.AutoSize = true;
			this.lDBPassword.Enabled = false;
			this.lDBPassword.Location = new System.Drawing.Point(26, 70);
			this.lDBPassword.Name = "lDBPassword";
			this.lDBPassword.Size = new System.Drawing.Size(56, 13);
			this.lDBPassword.TabIndex = 10;
			this.lDBPassword.Text = "Password:";
			// 
			// rbWorkgroupSecurity
			// 
			this.rbWorkgroupSecurity.AutoSize = true;
			this.rbWorkgroupSecurity.Location = new System.Drawing.Point(7, 97);
			this.rbWorkgroupSecurity.Name = "rbWorkgroupSecurity";
			this.rbWorkgroupSecurity.Size = new System.Drawing.Size(120, 17);
			this.rbWorkgroupSecurity.TabIndex = 9;
			this.rbWorkgroupSecurity.Text = "Workgroup security:";
			this.rbWorkgroupSecurity.UseVisualStyleBackColor = true;
			this.rbWorkgroupSecurity.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbDBPassword
			// 
			this.rbDBPassword.AutoSize = true;
			this.rbDBPassword.Location = new System.Drawing.Point(7, 44);
			this.rbDBPassword.Name = "rbDBPassword";
			this.rbDBPassword.Size = new System.Drawing.Size(122, 17);
			this.rbDBPassword.TabIndex = 8;
			this.rbDBPassword.Text = "Database password:";
			this.rbDBPassword.UseVisualStyleBackColor = true;
			this.rbDBPassword.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// rbStandardSecurity
			// 
			this.rbStandardSecurity.AutoSize = true;
			this.rbStandardSecurity.Checked = true;
			this.rbStandardSecurity.Location = new System.Drawing.Point(7, 20);
			this.rbStandardSecurity.Name = "rbStandardSecurity";
			this.rbStandardSecurity.Size = new System.Drawing.Size(107, 17);
			this.rbStandardSecurity.TabIndex = 7;
			this.rbStandardSecurity.TabStop = true;
			this.rbStandardSecurity.Text = "Standard security";
			this.rbStandardSecurity.UseVisualStyleBackColor = true;
			this.rbStandardSecurity.CheckedChanged += new System.EventHandler(this.rb_CheckedChanged);
			// 
			// password
			// 
			this.password.Enabled = false;
			this.password.Location = new System.Drawing.Point(111, 140);
			this.password.Name = "password";
			this.password.Size = new System.Drawing.Size(255, 20);
			this.password.TabIndex = 5;
			this.password.UseSystemPasswordChar = true;
			// 
			// lPassword
			// 
			this.lPassword.AutoSize = true;
			this.lPassword.Enabled = false;
			this.lPassword.Location = new System.Drawing.Point(26, 143);
			this.lPassword.Name = "lPassword";
			this.lPassword.Size = new System.Drawing.Size(56, 13);
			this.lPassword.TabIndex = 4;
			this.lPassword.Text = "Password:";
			// 
			// lUserName
			// 
			this.lUserName.AutoSize = true;
			this.lUserName.Enabled = false;
			this.lUserName.Location = new System.Drawing.Point(26, 117);
			this.lUserName.Name = "lUserName";
			this.lUserName.Size = new System.Drawing.Size(61, 13);
			this.lUserName.TabIndex = 3;
			this.lUserName.Text = "User name:";
			// 
			// userName
			// 
			this.userName.Enabled = false;
			this.userName.Location = new System.Drawing.Point(111, 114);
			this.userName.Name = "userName";
			this.userName.Size = new System.Drawing.Size(255, 20);
			this.userName.TabIndex = 2;
			this.userName.Text = "Admin";
			// 
			// fileName
			// 
			this.fileName.Location = new System.Drawing.Point(14, 33);
			this.fileName.Name = "fileName";
			this.fileName.Size = new System.Drawing.Size(291, 20);
			this.fileName.TabIndex = 17;
			// 
			// bSelectFile
			// 
			this.bSelectFile.Location = new System.Drawing.Point(312, 31);
			this.bSelectFile.Name = "bSelectFile";
			this.bSelectFile.Size = new System.Drawing.Size(74, 23);
			this.bSelectFile.TabIndex = 18;
			this.bSelectFile.Text = "Browse ...";
			this.bSelectFile.UseVisualStyleBackColor = true;
			this.bSelectFile.Click += new System.EventHandler(this.bSelectFile_Click);
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(313, 300);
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
			this.label1.Size = new System.Drawing.Size(151, 13);
			this.label1.TabIndex = 19;
			this.label1.Text = "Select or enter a database file:";
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "Microsoft Access Database|*.mdb;*.accdb";
			// 
			// openMDWDialog
			// 
			this.openMDWDialog.Filter = "Microsoft Workgroup File (*.mdw)|*.mdw";
			// 
			// DS_OLEDB
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(400, 332);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.bTestConnection);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.fileName);
			this.Controls.Add(this.bSelectFile);
			this.Controls.Add(this.bCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "DS_OLEDB";
			this.Text = "Microsoft Access Database";
			this.TopMost = true;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DS_OLEDB_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
