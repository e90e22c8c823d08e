using System;
using System.Security.Principal;
using System.Data;
using System.Data.SqlClient;

namespace GALDALOR.BRIX.Security.Internal
{ // Internal namespace begin
	/// <summary>
	/// This is the base class for all business facades.
	/// </summary>
	public abstract class BusinessFacadeBase
	{
		/// <summary>
		/// The principal is never null once a constructor has run, because both constructors assert
		/// that.
		/// </summary>
		private IPrincipal _principal  = null;
		/// <summary>
		/// This is non-null only while a transaction is open. Every scope opened on it must be
		/// matched by a commit or a rollback.
		/// </summary>
		private TransactionWrapper _txw = null;

		/// <summary>
		/// This constructor initialises this instances IPrincipal member,
		/// while DataFacade intialisation is done in the transaction call.
		/// </summary>
		protected BusinessFacadeBase (IPrincipal principal)
		{
			BSAssert.Assert (principal != null, "Error creating business facade: principal cannot be null.");
			_principal = principal;

			// DataFacade is virtual and is called here before any derived constructor has run. An
			// override that creates its facade in its own constructor still returns null at this
			// point.
			if (this.DataFacade != null)
				InitialiseLateCreatedDataFacade (this.DataFacade);
		}

		/// <summary>
		/// This constructor initialises this instances TransactionWrapper and IPrincipal members,
		/// while DataFacade intialisation is done in the transaction call.
		/// </summary>
		protected BusinessFacadeBase (TransactionWrapper txw)
		{
			BSAssert.Assert (txw != null, "Error creating business facade: txw cannot be null.");
			_principal = txw.Principal;
			_txw = txw;

			if (this.DataFacade != null)
				InitialiseLateCreatedDataFacade (this.DataFacade);
		}

		/// <summary>
		/// This property is used when initialising the dataFacade value.
		/// Elements are initialised at different times, hence late-init.
		/// </summary>
		public virtual DataFacadeBase DataFacade
		{
			get
			{	
				// Don't want this to be an abstract method as it is not used in some business
				// facade instances.
				return null;
			}
		}

		/// <summary>
		/// When a transaction exists, the facade takes its principal and its TX from it. Otherwise
		/// it gets only this object's principal.
		/// </summary>
		protected void InitialiseLateCreatedDataFacade (DataFacadeBase df)
		{
			if (this.TransactionWrapper != null)
			{
				df.Principal = this.TransactionWrapper.Principal;
				df.TX = this.TransactionWrapper.TX;
			}
			else
			{
				df.Principal = this.Principal;
			}
		}

		/// <summary>
		/// Gets/sets the the IPrincipal for this Business Facade.
		/// The property can only be set while this BF has no active transaction. 
		/// </summary>
		public IPrincipal Principal
		{
			get
			{
				return _principal;
			}

			set
			{
				// You may not change the identity when there is an active transaction.
				// Changing the identity for the root BF (there is one per user per thread)
				// is ok. That one has no transaction. You may also change it between two
				// transactions in the main BF, but do not create a new one each time. That's
				// just wasting time. You may never do this in a nested BF.
				if (_txw != null)
				{
					throw new System.ApplicationException ("Cannot change user info when a transaction is active.\n"
						+ "User info may be changed between transactions in the root BF, it may never be changed in a nested BF.");
				}

				_principal = value;

				// Since we have changed then principal we must also reinitlialise the dataFacade
				if (this.DataFacade != null)
					this.InitialiseLateCreatedDataFacade (this.DataFacade);
			}
		}

		/// <summary>
		/// Start underlying db transaction.
		/// </summary>
		public virtual void StartTransaction ()
		{
			StartTransaction (string.Empty);
		}

		/// <summary>
		/// Start underlying db transaction.
		/// </summary>
		public virtual void StartTransaction (string transactionDescription)
		{
			if (DataFacade == null)
				throw new InvalidOperationException ("Cannot start a transaction when DataFacade == null.");
			//find nesting level, increment if _tx != null
			try
			{
				// The first start opens a new connection and a database transaction. Later starts
				// only raise the nesting count on the same wrapper.
				if (_txw == null)
				{
					IDbConnection connection = DataFacade.CreateConnection ();
					connection.Open ();
					IDbTransaction tx = connection.BeginTransaction ();
					_txw = new TransactionWrapper (tx, this.Principal);
				}
				else
				{
					_txw.Start ();
				}

				// The facade's TX setter throws if a different transaction is already set, so it
				// is only assigned when it is empty.
				if (DataFacade.TX == null)
					DataFacade.TX = _txw.TX;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Commit changes/(close transaction) in underlying db if this is the outemost scope.
		/// </summary>
		public virtual void CommitTransaction ()
		{
			if (_txw == null)
				throw new ApplicationException ("No transaction found - txw == null");
			
			_txw.Commit ();

			// Only the outermost commit actually commits in the database. Inner commits only
			// unwind the wrapper's count.
			if (_txw.TransactionState == TransactionState.Committed)
			{
				IDbConnection conn = _txw.TX.Connection;
				try
				{
					_txw.TX.Commit ();
				}
				finally
				{
					// The connection, wrapper and facade TX are released even if the database
					// commit throws. Otherwise a half-finished transaction would stay attached.
					if (conn != null && conn.State != ConnectionState.Closed)
						conn.Close ();
					_txw.Dispose ();
					_txw = null;
					DataFacade.TX = null;
				}
			}
		}

		/// <summary>
		/// Rollback changes in underlying database.
		/// A warning will be issued if we either are not 
		/// in a transaction or the rollback is issued in a nested scope.
		/// </summary>
		public virtual void RollbackTransaction ()
		{
			if (_txw == null)
			{
				// transaction already closed, must be nested, just ignore
				return;
			}

			_txw.Rollback ();
			// The database rollback and cleanup happen only once the nesting count reaches zero.
			if (_txw.NestedTransactionCount == 0)
			{
				IDbConnection conn = _txw.TX.Connection;
				try
				{
					try
					{
						// Errors from the rollback are swallowed, so the connection is always
						// closed and the wrapper reset.
						_txw.TX.Rollback ();
					}
					catch {}			// ignore
				}
				finally
				{
					if (conn != null && conn.State != ConnectionState.Closed)
						conn.Close ();
					_txw.Dispose ();
					_txw = null;
					DataFacade.TX = null;
				}
			}
		}

		public TransactionWrapper TransactionWrapper
		{
			get
			{
				return _txw;
			}
		}

		protected IDbTransaction TX
		{
			get
			{
				return this._txw==null ? null : this._txw.TX;
			}
		}
	} // class BusinessFacadeBase
} // Internal namespace end
