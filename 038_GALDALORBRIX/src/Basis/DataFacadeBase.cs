using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using GALDALOR.BRIX.Offline;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Data facade base class.
	/// Handles the connection string, error reporting and connection string substitution
	/// </summary>
	public abstract class DataFacadeBase: IAuthenticationInfo
	{
		private IUserInfo _userInfo = null;
		private IDbTransaction _dbTransaction = null;
		private IDbConnection _dbConnection = null;
		private string _connectionString = null;
		private OfflineSession _offlineSession = null;

		//=============================================================
		/// <summary>
		/// Create a Connection object for this data facade
		/// </summary>
		/// <returns>A new IDbConnection object</returns>
		public abstract IDbConnection CreateConnection();

		//=============================================================
		/// <summary>
		/// Data facade base class constructor
		/// </summary>
		/// <param name="connectionString">
		/// Database connection string.
		/// May contain keywords within '!' (see UserInfo).
		/// </param>
		protected DataFacadeBase(string connectionString): this(connectionString, null)
		{
		}

		//=============================================================
		/// <summary>
		/// Data facade base class constructor
		/// </summary>
		/// <param name="connectionString">
		/// Database connection string.
		/// May contain keywords within '!' (see UserInfo).
		/// </param>
		/// <param name="offlineSession">The offline session to execute in on null for no offline support</param>
		protected DataFacadeBase(string connectionString, OfflineSession offlineSession)
		{
			// The string is stored as given; nothing here substitutes the '!' keywords before
			// CreateConnection uses it.
			_connectionString = connectionString;
			// A fresh UserInfo is always created, so UserInfo is never null unless a caller
			// assigns null.
			_userInfo = new UserInfo();
			_offlineSession = offlineSession;
		}

		//=============================================================
		public IUserInfo UserInfo
		{
			get {return _userInfo;}
			set {_userInfo = value;}
		}
		
		//=============================================================
		/// <summary>
		/// Database connection string
		/// </summary>
		public string ConnectionString
		{
			get {return _connectionString;}
		}

		//=============================================================
		/// <summary>
		/// Current database connection.
		/// Only valid between calls to OpenConnection()
		/// and CloseConnection() or while in a transaction.
		/// </summary>
		protected IDbConnection DBConnection
		{
			get {return _dbConnection;}
		}

		//=============================================================
		/// <summary>
		/// Current transaction.
		/// Valid between calls to OpenConnection()/StartTransaction()
		/// and CloseConnection()/EndTransaction().
		/// </summary>
		public IDbTransaction TX
		{
			get {return _dbTransaction;}
			set
			{
				// Overwriting an existing transaction is NOT allowed
				if (value != null && _dbTransaction != null)
					throw new ApplicationException("Cannot set a data facade transaction when an open transaction exists");

				// Close any open connection if moving to a transaction
				if (_dbConnection != null && _dbConnection.State != ConnectionState.Closed) _dbConnection.Close();

				// Set transaction
				_dbTransaction = value;
				// Set connection
				if (_dbTransaction != null)
					_dbConnection = _dbTransaction.Connection;
				else
					_dbConnection = null;
			}
		}

		//=============================================================
		/// <summary>
		/// Open the database connection.
		/// If CloseConnection() has not been called, the currently open
		/// connection is returned.
		/// </summary>
		/// <returns>The open connection</returns>
		protected virtual IDbConnection OpenConnection()
		{
			// Return the already open connection (if any)
			if (_dbConnection != null) return _dbConnection;

			// A reused connection skips this check, so a null string only fails when no connection
			// is held yet.
			if (_connectionString == null)
				throw new ApplicationException("Could not open a connection since the connection string is null");

			IDbConnection connection = this.CreateConnection();
			try
			{
				connection.Open();
			}
			catch
			{
				connection.Dispose();
				throw;
			}
			_dbConnection = connection;
			return _dbConnection;
		}

		// Close the connection if it is not associated with a transaction
		protected virtual void CloseConnection()
		{
			// Done if we're in a transaction
			if (_dbTransaction != null) return;

			// The connection is disposed only if it is still open; a connection that is already
			// closed is just dropped, not disposed.
			if (_dbConnection != null && _dbConnection.State != ConnectionState.Closed)
			{
				_dbConnection.Close();
				_dbConnection.Dispose();
			}
			_dbConnection = null;
		}

		protected void CommitChanges(DataSet ds)
		{
			// Without an offline session this is a no-op; with one, the dataset is only recorded
			// as an operation and no database is touched.
			if(_offlineSession != null)
			{
				TransactionOperationRecord otor = 
					new TransactionOperationRecord("CommitChanges", new Object[]{ds});

				_offlineSession.AddOperation(otor);
			}
		}
	}

	// other data facade-related classes in seperate files:
	//	DataFacadeOleDbBase.cs
	//	DataObjectUtility.cs
	//	DataSetCompare.cs
}
