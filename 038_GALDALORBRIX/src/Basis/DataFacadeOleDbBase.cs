using System;
using System.Data;
using System.Data.OleDb;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// OleDb (ActiveX Data Objects) base class for data facades
	/// </summary>
	public class DataFacadeOleDbBase: DataFacadeBase
	{
		public DataFacadeOleDbBase(string connectionString): base(connectionString) {}

		//==============================================================================
		/// <summary>
		/// Create a Connection object for this data facade
		/// </summary>
		/// <returns>An IDbConnection (an OleDbConnection) object</returns>
		public override IDbConnection CreateConnection()
		{
			// Checked here as well as in OpenConnection, because CreateConnection is public and
			// can be called directly.
			if (this.ConnectionString == null)
				throw new ApplicationException("No connection string");

			try
			{
				return new System.Data.OleDb.OleDbConnection(this.ConnectionString);
			}
			catch (Exception)
			{
				throw;
			}
		}

		//==============================================================================
		/// <summary>
		/// Open the database connection.
		/// If CloseConnection() has not been called, the currently open
		/// connection is returned.
		/// </summary>
		/// <returns>The open OleDb connection</returns>
		protected OleDbConnection OpenOleDbConnection()
		{
			// The cast only holds if CreateConnection, or the transaction set through TX, supplies
			// an OleDb connection.
			return (OleDbConnection)OpenConnection();
		}

		//==============================================================================
		/// <summary>
		/// Retrieve the current OleDb transaction.
		/// </summary>
		protected OleDbTransaction OleDbTX
		{
			// This throws InvalidCastException if TX holds a non-OleDb transaction, and yields
			// null when no transaction is set.
			get {return (OleDbTransaction)TX;}
		}
	}
}
