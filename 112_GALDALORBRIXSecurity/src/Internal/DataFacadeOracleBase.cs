/*
 * Oracle-specific facade base that creates ODP.NET connections from the stored connection string.
 * It also exposes the base class's opened connection and transaction as Oracle types.
 */
using System;
using System.Data;
using System.Web;

namespace GALDALOR.BRIX.Security.Internal
{
	public class DataFacadeOracleBase : DataFacadeBase
	{
		private string _dataSource = null;

		public DataFacadeOracleBase(string connectionString) : base(connectionString)
		{
			// Keeps the data source that DataObjectUtility reads from the connection string.
			_dataSource = DataObjectUtility.GetDataSource(connectionString);
		}

		public override IDbConnection CreateConnection()
		{
			if (this.ConnectionString == null)
				throw new ApplicationException("No connection string");
			
			try 
			{
				return new global::Oracle.DataAccess.Client.OracleConnection(this.ConnectionString);
			}
			catch(Exception)
			{
				throw;
			}
		}

		protected global::Oracle.DataAccess.Client.OracleConnection OpenOracleConnection()
		{
			return (global::Oracle.DataAccess.Client.OracleConnection)OpenConnection();
		}

		protected global::Oracle.DataAccess.Client.OracleTransaction OracleTX
		{
			get
			{
				// The cast throws InvalidCastException if TX holds a non-Oracle transaction; a
				// null TX stays null.
				return (global::Oracle.DataAccess.Client.OracleTransaction)this.TX;
			}
		}
	}
}
