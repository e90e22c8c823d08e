/*
 * Gives the shared data-facade base an Oracle connection: it builds unopened OracleConnection
 * objects from the stored connection string. It also exposes the base class's open connection and
 * current transaction as their Oracle types, so derived facades can issue Oracle commands without
 * casting.
 */
using System;
using System.Data;
using Oracle.DataAccess.Client;

namespace GALDALOR.BRIX.Basis
{
    /// <summary>
    /// Oracle-specific DataObject. 
    ///     
    /// All data types and methods in this class are specific to Oracle.
    /// </summary>
    public class DataFacadeOracleBase : DataFacadeBase
    {
        /// <summary>
        /// Holds the data source parsed from the connection string once, at construction.
        /// </summary>
        string _dataSource = null;

        public DataFacadeOracleBase(string connectionString) : base(connectionString)
        {
            _dataSource = DataObjectUtility.GetDataSource(connectionString);
        }
        /// <summary>
        /// Returns a new, unopened connection; a null connection string is rejected before any
        /// provider object is created.
        /// </summary>
        public override IDbConnection CreateConnection()
        {
            if (ConnectionString == null)
                throw new System.ApplicationException("No connection string");
            try
            {
                return new OracleConnection(ConnectionString);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The cast holds because CreateConnection is what supplies OracleConnection instances.
        /// </summary>
        protected OracleConnection OpenOracleConnection()
        {
            return (OracleConnection)OpenConnection();
        }

        /// <summary>
        /// Gives the base transaction as its Oracle type; the cast only succeeds if it came from an
        /// Oracle connection.
        /// </summary>
        protected OracleTransaction OracleTX
        {
            get { return (OracleTransaction)TX; }
        }

    }
}
