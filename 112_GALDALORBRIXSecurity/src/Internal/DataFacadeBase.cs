using System;
using System.Data; 
using System.Security.Principal;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal
{ // Internal namespace begin
	/// <remarks>
	/// This is the base class for all data gateway implementations.
	/// </remarks>
	public abstract class DataFacadeBase
	{
		public abstract IDbConnection CreateConnection ();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connectionString">Connection string to database.</param>
		protected DataFacadeBase (string connectionString)
		{
			_connectionString = connectionString;
		}

		/// <summary>
		/// Use this principal for authenticating user.
		/// </summary>
		public IPrincipal Principal
		{
			get { return _principal; }
			set { _principal = value; } 
		}
		
		/// <summary>
		/// The connection string for the database that this DataFacade is connected to.
		/// This can be useful for debugging purposes. DO NOT USE THIS FOR CONNECTING TO
		/// THE DATABASE! The IDbConnection has its own property for this.
		/// </summary>
		public string ConnectionString
		{
			get { return _connectionString; }
		}

		/// <summary>
		/// Get/set transaction object for open transaction.
		/// </summary>
		public IDbTransaction TX
		{
			get
			{
				return _dbTransaction;
			}
			set
			{
				// Replacing one open transaction with another is refused. Only setting null or
				// filling an empty slot is allowed.
				if (value != null && _dbTransaction != null)
					throw new ApplicationException ("Cannot set a data facade transaction when an open transaction exists");
				// Any connection held before is closed first, even if it belongs to the
				// transaction being cleared.
				if (_dbConnection != null && _dbConnection.State != ConnectionState.Closed)
					_dbConnection.Close ();
				_dbTransaction = value;
				if (_dbTransaction != null)
					_dbConnection = _dbTransaction.Connection;
				else
					_dbConnection = null;
			}
		}
	
		/// <summary>
		/// Use this from subclasses when openning new database connection.
		/// </summary>
		protected virtual IDbConnection OpenConnection ()
		{
			// When a transaction is attached, its connection is reused so that commands take part
			// in it.
			if (_dbConnection != null)
				return _dbConnection;

			if (_connectionString == null)
				throw new ApplicationException ("Could not open a connection since the connection string is null");				
			
			_dbConnection = this.CreateConnection ();
			_dbConnection.Open ();
			
			return _dbConnection;
		}

		/// <summary>
		/// Call this when closing database connection.
		/// </summary>
		protected virtual void CloseConnection ()
		{
			// If there is an open transaction we cannot close the connection object	
			if (_dbTransaction != null)
				return;

			if (_dbConnection != null && _dbConnection.State != ConnectionState.Closed)
			{
				_dbConnection.Close ();
				_dbConnection.Dispose ();
			}
			_dbConnection = null;
		}

		/// <summary>
		/// Commit changes in dataset.
		/// </summary>
		/// <param name="ds">Holds the changes that we want to commit.</param>
		protected void CommitChanges(DataSet ds)
		{}

		/// <summary>
		/// Principal will be used for authorisation.
		/// </summary>
		private IPrincipal _principal = null;
		/// <summary>
		/// TX object that'll be used in the adapters.
		/// </summary>
		private IDbTransaction _dbTransaction = null;
		/// <summary>
		/// Connection that will be used to commit changes.
		/// </summary>
		private IDbConnection _dbConnection = null;
		private string _connectionString = null;

		/// <summary>
		/// Returns the current connection for the database.
		/// </summary>
		protected IDbConnection DBConnection
		{
			get
			{
				return this._dbConnection;
			}
		}
	}  // class DataFacadeBase
}  // Internal namespace end
