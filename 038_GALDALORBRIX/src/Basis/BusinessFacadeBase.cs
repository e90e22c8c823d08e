using System.Data;

namespace GALDALOR.BRIX.Basis
{
    using System;

    /// <summary>
    /// Base class for all Business Facade classes and implements an interface from which IUserInfo class
    /// can be accessed.<br/><br/>
    /// 
    /// <h2>Transactions<h2/>
    /// Transactional semantics are implemented in the Business Facade base class allowing
    /// encapsulation of transactions accross multiple Business Facade and Data Facade classes.
    /// Transactions may be nested so that a transaction is not committed until the last outer transaction
    /// is committed. If any transaction is rolled back, an outer transaction will be rolled back when the 
    /// next call to CommitTransaction() occurrs.<br/><br/>
    /// 
    /// Whilst transaction behaviour in the context of more than one Business/Data Facade class is supported
    /// in the context of a single database engine, it is NOT supported in the context of a distributed system.
    /// 
    /// <h2>Offline support<h2/>
    /// This version of the base protects against "poisoning" of the OfflineSession instance.
    /// If a transaction fails and no catch with rollback exists, or neglible, then the offline session will rollback as well.
    /// Regarding nested transactions behaviour semantics are explained above.
    /// </summary>
    /// <remarks>
    /// Each instance of a Business Facade class MUST be passed a user info object
    /// 
    /// The recommended pattern for Business Facades is that Data Facades are created on demand, that is to say,
    /// they should be created in a lazy fashion only when the DataFacade property is called. This is
    /// to ensure good performance in all activation scenarios and to ensure that user info instances
    /// are all correctly passed.
    /// 
    /// The recommended pattern for client facade classes is to ensure Business Facade creation
    /// is deferred until needed and the BusinessFactorFactory libraries will help here.
    /// </remarks>
    public abstract class BusinessFacadeBase : IAuthenticationInfo
    {
        /// <summary>
        /// This method is currently just here to make the migration of existing base usage easier, the logic will be refactored into other method(s) and this one removed.
        /// </summary>
        protected BusinessFacadeBase(IUserInfo userInfo)
            : this(userInfo, null)
        {
        }
        #region Locals

        /// <summary>
        /// Set only by the constructors and the UserInfo setter, and the setter is blocked while a
        /// transaction is active.
        /// </summary>
        private IUserInfo _userInfo = null;
        /// <summary>
        /// Null means no transaction is open. Nested facades share the same wrapper, so it holds
        /// the nesting count for every facade involved.
        /// </summary>
        private TransactionWrapper _txw = null;
        private OfflineSession _offlineSession = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Standard constructor for Business Facade class with mandatory UserInfo
        /// </summary>
        /// <param name="userInfo">The authentication information of the user</param>
        /// <remarks>If the DataFacade property requires initialisation then it SHOULD not
        /// be created here or at Business Facade creation time</remarks>
        protected BusinessFacadeBase(IUserInfo userInfo, OfflineSession offlineSession)
        {
            // Check params
            BxAssert.Assert(userInfo != null, "Error creating business facade: userInfo cannot be null.");

            // Assigned before DataFacade is read, because InitialiseLateCreatedDataFacade copies
            // it into the data facade.
            _userInfo = userInfo;

            _offlineSession = offlineSession;

            // Initialise data facades if they exist. NOTE: they may be lazy loaded.
            if (this.DataFacade != null)
                this.InitialiseLateCreatedDataFacade(this.DataFacade);
        }

        /// <summary>
        /// Standard constructor for Business Facade class with mandatory RemotingTransactionWrapper
        /// </summary>
        /// <param name="txw">The authenticstion/transaction object for the user</param>
        /// <remarks>If the DataFacade property requires initialisation then it SHOULD not
        /// be created here or at Business Facade creation time</remarks>
        protected BusinessFacadeBase(TransactionWrapper txw)
            : this(txw, null)
        {
        }

        /// <summary>
        /// Standard constructor for Business Facade class with mandatory RemotingTransactionWrapper
        /// </summary>
        /// <param name="txw">The authenticstion/transaction object for the user</param>
        /// <remarks>If the DataFacade property requires initialisation then it SHOULD not
        /// be created here or at Business Facade creation time</remarks>
        protected BusinessFacadeBase(TransactionWrapper txw, OfflineSession offlineSession)
        {
            // Check params
            BxAssert.Assert(txw != null, "Error creating business facade: txw cannot be null.");

            // In a nested facade the user comes from the outer wrapper, so it always matches the
            // user that owns the transaction.
            _userInfo = txw.UserInfo;
            _txw = txw;

            _offlineSession = offlineSession;
            // The wrapper is assigned first so the data facade joins the outer transaction through
            // InitialiseLateCreatedDataFacade.
            if (this.DataFacade != null)
                this.InitialiseLateCreatedDataFacade(this.DataFacade);
        }

        #endregion

        #region Abstract methods and properties

        /// <summary>
        /// Get a Data Facade, inheriting classes are assumed to implement lazy loading
        /// </summary>
        /// <value>A data facade instance</value>
        public virtual DataFacadeBase DataFacade
        {
            // The base returns null, so facades that do not override it cannot start a
            // transaction.
            get { return null; }
        }

        /// <summary>
        /// Function is called whenever a DataFacade instance is created
        /// </summary>
        /// <param name="df">The DataFacade instance just created</param>
        protected void InitialiseLateCreatedDataFacade(DataFacadeBase df)
        {
            // While a transaction is open the data facade takes the user and TX from the wrapper,
            // so it runs inside that transaction.
            if (this.TransactionWrapper != null)
            {
                df.UserInfo = this.TransactionWrapper.UserInfo;
                df.TX = this.TransactionWrapper.TX;
            }
            else
                df.UserInfo = this.UserInfo;
        }

        protected OfflineSession OfflineSession
        {
            get { return _offlineSession; }
        }

        #endregion

        #region Authentication Methods

        /// <summary>
        /// Returns user and legislation info for calling user
        /// </summary>
        /// <remarks>This property is set behind the scenes once IUserInfo is
        /// retrieved in Business Facade constructor. Operations caraied out
        /// withi a Business Facade should use this property to get at IUserInfo properties</remarks>
        public IUserInfo UserInfo
        {
            get
            {
                return _userInfo;
            }

            set 
            {
                // Changing the user in the middle of a transaction would leave the data facade on
                // a TX opened for another user.
                if (_txw != null)
                {
                    throw new System.ApplicationException("Cannot change user info when a transaction is active.\nUser info may be changed between transactions in the root BF, it may never be changed in a nested BF.");
                }

                _userInfo = value;
                
                // Initialise data facades if they exist. NOTE: they may be lazy loaded.
                if (this.DataFacade != null)
                    this.InitialiseLateCreatedDataFacade(this.DataFacade);
            }
        }

        #endregion

        #region Transactional Methods

        public virtual void StartTransaction()
        {
            StartTransaction(String.Empty);
        }

        public virtual void StartTransaction(String transactionDescription)
        {
            if (this.DataFacade == null)
                throw new System.InvalidOperationException("Cannot start a transaction when DataFacade == null.");

            // The offline session is started before the database transaction and undone in the
            // catch below, so it never stays open when the database step fails.
            if (_offlineSession != null)
            {
                // With no wrapper this facade is the outermost one; otherwise the step is recorded
                // as a sub-transaction.
                if (_txw == null)
                {
                    _offlineSession.StartTransaction(this.GetType(), transactionDescription);   
                }
                else
                {
                    _offlineSession.StartSubTransaction(this.GetType(), transactionDescription);
                }
            }

            try
            {
                // Create a transaction if we need one
                if (_txw == null)
                {
                    // Only the outermost start opens a connection. Nested starts only increase the
                    // wrapper's nesting count.
                    IDbConnection cnn = this.DataFacade.CreateConnection();
                    cnn.Open();
                    IDbTransaction transaction = cnn.BeginTransaction();
                    _txw = new TransactionWrapper(transaction, this.UserInfo);
                }
                else
                    _txw.Start();

                // Data facade may not have a TX. Ensure that it does.
                if (this.DataFacade.TX == null)
                    this.DataFacade.TX = _txw.TX;
            }
            catch
            {
                if (_offlineSession != null)
                    _offlineSession.RollbackTransaction();

                // Rethrows the original exception after the offline session has been undone.
                throw;
            }
        }

        public virtual void CommitTransaction()
        {
            // Calling commit without a matching start fails here instead of doing nothing.
            if (_txw == null)
                throw new System.ApplicationException("No transaction found - txw == null");

            // Commit transaction
            _txw.Commit();

            // If transaction no longer has any outer transactions
            // then really commit the transaction
            if (_txw.TransactionState == TransactionState.Committed)
            {
                // Captured before the commit because the transaction object may no longer expose
                // its connection afterwards.
                IDbConnection cnn = _txw.TX.Connection;

                try
                {

                    // Only the outermost commit reaches the database; inner commits only change
                    // the wrapper's count and state.
                    _txw.TX.Commit();
                }
                catch
                {
                    // The wrapper is released below, so a later RollbackTransaction returns early;
                    // undo the offline session here instead.
                    if (_offlineSession != null)
                        _offlineSession.RollbackTransaction();

                    throw;
                }
                finally
                {
                    // Close the cnn
                    if (cnn != null && cnn.State != ConnectionState.Closed)
                        cnn.Close();

                    // Release the transaction wrapper
                    _txw.Dispose();
                    // Cleared even when the commit throws, so the facade can start a fresh
                    // transaction afterwards.
                    _txw = null;

                    // The data facade can now no longer be part of
                    // the transaction, so release it
                    this.DataFacade.TX = null;
                }
            }

            if (_offlineSession != null)
            {
                // Called on every commit, nested or not, so each call matches one offline start or
                // sub-start.
                this.OfflineSession.CommitTransaction();
            }
        }

        public virtual void RollbackTransaction()
        {
            // Rollback with no transaction does nothing, so callers can call it from catch blocks
            // without checking first.
            if (_txw == null)
                return;

            // The transaction wrapper will decide if the TX needs to be rolled back
            _txw.Rollback();

            // It wants it rolled back
            if (_txw.NestedTransactionCount == 0)
            {
                // The count reaching 0 means this is the outermost level; inner rollbacks only
                // mark the wrapper so that a later outer commit rolls back.
                IDbConnection cnn = _txw.TX.Connection;
                try
                {
                    try
                    {
                        // Errors are swallowed so the connection is still closed and the wrapper
                        // still released.
                        _txw.TX.Rollback();
                    }
                    catch
                    {
                        // Ignore errors trying to rollback transaction
                    }
                }
                finally
                {
                    // Close the cnn
                    if (cnn != null && cnn.State != ConnectionState.Closed)
                        cnn.Close();

                    // Release the transaction wrapper
                    _txw.Dispose();
                    _txw = null;

                    // The data facade can now no longer be part of
                    // the transaction, so release it
                    this.DataFacade.TX = null;
                }
            }

            if (_offlineSession != null)
            {
                 // Runs even when the database rollback was only recorded at a nested level.
                 _offlineSession.RollbackTransaction();
            }
        }

        public TransactionWrapper TransactionWrapper
        {
            get { return _txw; }
        }

        protected IDbTransaction TX
        {
            // Returns null while no transaction is open.
            get { if (_txw == null) return null; else return _txw.TX; }
        }

        #endregion

    }
}
