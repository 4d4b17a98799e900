using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// Data access layer for Microsoft Excel files.
    /// </summary>
    [Serializable()]
    public class DALOleDBEXCEL : DALOleDB
    {
        private string _extendedProperties;
        private string _firstRowContainsHeaders;

        #region Properties
        /// <summary>
        /// Gets or sets the data base Extended Properties.
        /// </summary>
        public string ExtendedProperties
        {
            get { return _extendedProperties; }
            set { _extendedProperties = value; }
        }

        /// <summary>
        /// Gets or sets the whether the first row of each sheet contains headers or information.
        /// </summary>
        public string FirstRowContainsHeaders
        {
            get { return _firstRowContainsHeaders; }
            set
            {
                _firstRowContainsHeaders = value;
                if (_provider == "Microsoft.ACE.OLEDB.12.0")
                {
                    _extendedProperties = "Excel 12.0 Xml;HDR=" + _firstRowContainsHeaders;
                }
                else
                {
                    ExtendedProperties = "Excel 8.0;HDR=" + _firstRowContainsHeaders + ";IMEX=1";
                }
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor to create Knowledge Blocks from an Excel Sheet.
        /// </summary>
        /// <param name="fileName">The Excel file complete physical path.</param>
        /// <param name="firstRowContainsHeaders">Whether the first row of each sheet contains headers or information.</param>
        /// <param name="password">The file password.</param>
        /// <param name="savePassword">If true, save password.</param>
        public DALOleDBEXCEL(string fileName, string password, bool savePassword, string firstRowContainsHeaders)
        {
            _preObjectSymbol = "[";
            _postObjectSymbol = "]";

            _provider = "Microsoft.ACE.OLEDB.12.0";
            _dataSource = fileName;
            _firstRowContainsHeaders = firstRowContainsHeaders;

            _extendedProperties = "Excel 12.0 Xml;HDR=" + _firstRowContainsHeaders;

            _passwordNotSaved = password;
            SavePassword = savePassword;

            _connectionValid = false;
        }

        #endregion

        #region DbConnection Default Members
        /// <summary>
        /// Initializes the database connection to a determined access type (Microsoft Excel) given the
        /// connection parameters. It does not open the connection.
        /// </summary>
        internal override void InitConnection()
        {
            try
            {
                _conn = new OleDbConnection();
                OleDbConnectionStringBuilder sb = new OleDbConnectionStringBuilder();

                sb.Provider = _provider;
                sb.DataSource = _dataSource;
                sb.Add("Extended Properties", ExtendedProperties);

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
                    if (_provider == "Microsoft.ACE.OLEDB.12.0" && _dataSource.EndsWith(".xls"))
                    {
                        this.Provider = "Microsoft.Jet.OLEDB.4.0";
                        this.ExtendedProperties = "Excel 8.0;HDR=" + _firstRowContainsHeaders + ";IMEX=1";
                        try
                        {
                            InitConnection();
                            _conn.Open();
                            return true;
                        }
                        catch (OleDbException)
                        {
                            throw ex;
                        }
                    }
                }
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
            if (dal.GetType() == typeof(DALOleDBEXCEL))
            {
                DALOleDBEXCEL excel = (DALOleDBEXCEL)dal;

                if (this.DataSource == excel.DataSource)
                {
                    return true;
                }
                else
                {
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
