using System;
using System.Data.OleDb;


namespace Cymeto.KnowledgeBlocks
{
    /// <summary>
    /// Data access layer for folders of text files.
    /// </summary>
    [Serializable()]
    public class DALOleDBTXT : DALOleDB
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
        /// Gets or sets the whether the first row of each file contains headers or information.
        /// </summary>
        public string FirstRowContainsHeaders
        {
            get { return _firstRowContainsHeaders; }
            set
            {
                _firstRowContainsHeaders = value;
                _extendedProperties = "text;HDR=" + _firstRowContainsHeaders;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Class constructor to create Knowledge Blocks from an Text File.
        /// </summary>
        /// <param name="folderName">The folder in which the text files are located.</param>
        /// <param name="firstRowContainsHeaders">Whether the first row of each file contains headers or information.</param>
        public DALOleDBTXT(string folderName, string firstRowContainsHeaders)
        {
            _preObjectSymbol = "[";
            _postObjectSymbol = "]";

            _provider = "Microsoft.Jet.OLEDB.4.0";
            _dataSource = folderName;
            _firstRowContainsHeaders = firstRowContainsHeaders;
            _extendedProperties = "text;HDR=" + _firstRowContainsHeaders;

            _connectionValid = false;
        }

        #endregion

        #region DbConnection Default Members
        /// <summary>
        /// Initializes the database connection to a determined access type (text files) given the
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
                sb.Add("Extended Properties", ExtendedProperties + ";MaxScanRows=5");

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
                if (_conn == null || _connectionValid == false)
                {
                    InitConnection();
                }

                if (_conn.State == System.Data.ConnectionState.Closed)
                {
                    _conn.Open();                    
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Determines if the provided DBProject is similar (connect to the same Database).
        /// </summary>
        /// <param name="dal">The second DAL. Must be of the same type.</param>
        /// <returns>True if they're similar (e.g. connect to the same database). False otherwise.</returns>
        public override bool IsSimilar(DAL dal)
        {
            if (dal.GetType() == typeof(DALOleDBTXT))
            {
                DALOleDBTXT text = (DALOleDBTXT)dal;

                if (this.DataSource == text.DataSource)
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
