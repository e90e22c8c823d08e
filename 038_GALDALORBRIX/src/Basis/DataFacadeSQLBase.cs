/*
 * Gives the shared data-facade base a SQL Server connection, with optional offline-session
 * support. When the facade already holds a connection, opening switches that connection to this
 * facade's database and records the database it was using before. Closing switches it back, but
 * only while a transaction is set. OpenConnection and CloseConnection must therefore be called as
 * a pair, and they share the _callersDatabase field. The obsolete subclass only forwards its
 * arguments to the constructor.
 */
#region Using directives

using System;
using System.Data;
using System.Data.SqlClient;

using GALDALOR.BRIX.Offline;
#endregion

namespace GALDALOR.BRIX.Basis
{
	public class DataFacadeSQLBase : DataFacadeBase
	{
		/// <summary>
		/// Online use: chains to the main constructor with no offline session.
		/// </summary>
		public DataFacadeSQLBase(string connectionString)
            : this(connectionString, null) { }
        /// <summary>
        /// Database name and data source are parsed from the connection string at construction;
        /// _callersDatabase is set only while an existing connection has been switched to
        /// _databaseName.
        /// </summary>
        private string _databaseName = null;
        private string _dataSource = null;
        private string _callersDatabase = null;
        public DataFacadeSQLBase(string connectionString, OfflineSession offlineSession) : base(connectionString, offlineSession)
        {
            _databaseName = DataObjectUtility.GetDataBaseName(connectionString);
            _dataSource = DataObjectUtility.GetDataSource(connectionString);
        }

        /// <summary>
        /// Returns a new, unopened SqlConnection; a null connection string fails before any
        /// provider object is created.
        /// </summary>
        public override IDbConnection CreateConnection()
        {
            if (this.ConnectionString == null)
                throw new System.ApplicationException("No connection string");
            try
            {
                return new SqlConnection(this.ConnectionString);
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected SqlConnection OpenSQLConnection()
        {
            return (SqlConnection)OpenConnection();
        }

        /// <summary>
        /// An existing connection is reused rather than a new one opened. If its database differs
        /// from this facade's (compared ignoring case, so "Sales" and "sales" match), the data
        /// sources must be equal, because one connection cannot reach two servers. The caller's
        /// database is then saved and the connection switched.
        /// </summary>
        protected override IDbConnection OpenConnection()
        {
            if (this.DBConnection != null)
            {
                if (String.Compare(this.DBConnection.Database, this._databaseName, true /*ignorecase*/ ) != 0)
                {
                    string dataSourceToCheck = DataObjectUtility.GetDataSource(this.DBConnection.ConnectionString);
                    BxAssert.Assert(DataObjectUtility.IsConnectionDataSourceEqual(dataSourceToCheck,
                        this._dataSource), "A transaction cannot span multiple database servers");
                    _callersDatabase = DBConnection.Database;
                    DBConnection.ChangeDatabase(_databaseName);
                }
                return DBConnection;
            }
            else
                return base.OpenConnection();
        }

        /// <summary>
        /// Restores the caller's database only when a transaction is active and a switch was
        /// recorded. Clearing the field afterwards keeps a second close from switching again.
        /// </summary>
        protected override void CloseConnection()
        {
            if (this.TX != null && DBConnection != null && _callersDatabase != null)
            {
                DBConnection.ChangeDatabase(_callersDatabase);
                _callersDatabase =null;
            }
            base.CloseConnection();
        }

        protected SqlTransaction SQLTX
        {
            get { return (SqlTransaction)TX; }
        }
    }

    /// <summary>
    /// Kept only so existing callers compile; it adds nothing to DataFacadeSQLBase.
    /// </summary>
    [Obsolete("The class DataFacadeSQLBase now has offline support directly, use it instead of DataFacadeOfflineSQLBase.", false)]
    public class DataFacadeOfflineSQLBase : DataFacadeSQLBase
    {
        public DataFacadeOfflineSQLBase(string connectionString, OfflineSession offlineSession)
            : base(connectionString, offlineSession) { }
    }
}
