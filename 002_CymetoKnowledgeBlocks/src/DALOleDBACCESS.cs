using System;
using System.Data.OleDb;
using Cymeto.KnowledgeBlocks;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// DALOleDBAccess
    /// </summary>
    [Serializable()]
    public class DALOleDBACCESS : DALOleDB
    {
        private string _workGroupFile;
        private AccessSecurityEnum _security;

        #region Properties
        /// <summary>
        /// Gets of sets the system database (file MDW) containing system
        /// security configurarions.
        /// </summary>
        public string WorkGroupFile
        {
            get {return _workGroupFile;}
            set
            {
                _workGroupFile = value;
                _connectionValid = false;
            }
        }

        /// <summary>
        /// Gets or sets the Access security mode (Standard, DB password or Workgroup).
        /// </summary>
        public AccessSecurityEnum Security
        {
            get { return _security; }
            set
            {
                _security = value;
                _connectionValid = false;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor to create Knowledge Blocks from a Database.
        /// </summary>
        /// <param name="fileName">The Access DataBase complete physical path.</param>
        /// <param name="userID">The Access User ID if ACCESSSECURITY=WORKGROUP. NULL otherwise.</param>
        /// <param name="password">The database password. If Security is ACCESSSECURITY=DBPASSWORD, you should pass the password for the database. 
        /// If is ACCESSSECURITY=WORKGROUP, you should set the password for specified USERID AND WORKGROUPPATH.</param>
        /// <param name="workGroupFile">Fully qualified path of the Access security information file you want to use if 
        /// all or part of the security information is stored in a file other than the default system.mdw workgroup file.
        /// Default system database is "system.mdw".</param>
        /// <param name="savePassword">If true, save password.</param>
        /// <param name="security">The access security (Standard (warning), DB password or system database (Workgroup)</param>
        public DALOleDBACCESS(string fileName, string userID, string password, string workGroupFile, bool savePassword, AccessSecurityEnum security)
        {
            _preObjectSymbol = "[";
            _postObjectSymbol = "]";

            _provider = "Microsoft.ACE.OLEDB.12.0";
            _dataSource = fileName;
            _userID = userID;
            _passwordNotSaved = password;
            SavePassword = savePassword;
            if (workGroupFile.Length > 0) { _workGroupFile = workGroupFile; }
            else { _workGroupFile = "system.mdw"; }

            _security = security;

            _connectionValid = false;
        }

        #endregion

        #region DbConnection Default Members
        internal override void InitConnection()
        {
            try
            {
                _conn = new OleDbConnection();
                OleDbConnectionStringBuilder sb = new OleDbConnectionStringBuilder();

                sb.Provider = _provider;
                sb.DataSource = _dataSource;
                sb.PersistSecurityInfo = true;

                switch (_security)
                {
                    case AccessSecurityEnum.DBPassword:
                        sb.Add("Jet OLEDB:Database Password", _passwordNotSaved);
                        break;
                    case AccessSecurityEnum.WorkGroup:
                        sb.Add("User ID", _userID);
                        sb.Add("Password", _passwordNotSaved);
                        sb.Add("Jet OLEDB:System Database", _workGroupFile);
                        break;
                    case AccessSecurityEnum.Standard:
                        //nothing to do
                        break;
                }

                _conn.ConnectionString = sb.ConnectionString;
                _connectionValid = true;
            }
            catch (Exception e)
            {
                _connectionValid = false;
                throw e;
            }
        }

        /// <summary>
        /// Opens a connection to the database.
        /// </summary>
        /// <param name="promptPassword">If true, the user is prompted for a valid password.</param>
        /// <returns>True if the connection was successfully established, false if not.</returns>
        public override bool OpenConnection(bool promptPassword)
        {
            try
            {
                if (_conn == null || !_connectionValid)
                {
                    InitConnection();
                }

                if (_conn.State == System.Data.ConnectionState.Closed)
                {
                    _conn.Open();                    
                }

                return true;
            }
            catch (Exception ex)
            {
                Type type = ex.GetType();

                if (type == typeof(OleDbException))
                {
                    OleDbException oleEx = (OleDbException)ex;
                    if (oleEx.ErrorCode == -2147217843)
                    {
                        DS_Login prompt = new DS_Login();
                        prompt.Dal = this;
                        System.Windows.Forms.DialogResult result = prompt.ShowDialog();
                        prompt.Dispose();
                        if (result.Equals(System.Windows.Forms.DialogResult.OK))
                        {
                            return this.OpenConnection(true);
                        }
                    }
                }
                else if (type == typeof(InvalidOperationException))
                {
                    if (_provider == "Microsoft.ACE.OLEDB.12.0" && _dataSource.EndsWith(".mdb"))
                    {
                        this.Provider = "Microsoft.Jet.OLEDB.4.0";
                        try
                        {
                            InitConnection();
                            _conn.Open();
                            return true;
                        }
                        catch (OleDbException innerEx)
                        {
                            CloseConnection();
                            throw innerEx;
                        }
                    }
                }

                CloseConnection();
                throw ex;
            }
        }

        /// <summary>
        /// Determines if the provided DBProject is similar (connect to the same Database).
        /// </summary>
        /// <param name="dal">The second DAL. Must be of the same type.</param>
        /// <returns>True if they're similar (e.g. connect to the same database). False otherwise.</returns>
        public override bool IsSimilar(DAL dal)
        {
            if (dal.GetType() == typeof(DALOleDBACCESS))
            {
                DALOleDBACCESS access = (DALOleDBACCESS)dal;

                switch (_security)
                {
                    case AccessSecurityEnum.Standard:
                        if (this.DataSource == access.DataSource)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case AccessSecurityEnum.DBPassword:
                        if (this.DataSource == access.DataSource)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    case AccessSecurityEnum.WorkGroup:
                        if (this.DataSource == access.DataSource && this.UserID == access.UserID)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    default:
                        return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
