/*
 * Replays the queued offline transactions of one user's session against a central service and
 * records each one's outcome. A constructor fixes the user, the session (looked up through
 * OfflineManager or passed in) and the connection type. Synchronize then creates an OfflineCF
 * service and builds a DSOffline snapshot through GetTransactionSyncInfo. It walks the cached
 * transaction array and sends every transaction not already synchronised through
 * SynchronizeTransaction. Each status change is written to the session and to the matching DataSet
 * row under a lock. GetTransRow and UpdateTransactionStatus need GetTransactionSyncInfo to have
 * run first, because they read the DataSet it stores.
 */
using System;
using System.Diagnostics;
using System.Threading;
using GALDALOR.BRIX.Basis;
using Microsoft.Win32;

namespace GALDALOR.BRIX.Offline.Win
{
  /// <summary>
  /// Synchronises with database using transactions stored in offline queue
  /// </summary>
  public class OfflineTransactionSynchronizer
  {
    #region Fields
    // Terminated event declaration
    public delegate void SynchronizeTerminated(object sender, SynchronizeEventArgs e);
    /// <summary>
    /// Raised in the finally block of Synchronize, with a null exception on success or suspension
    /// and the caught exception on failure; whether it has subscribers also decides if Synchronize
    /// rethrows.
    /// </summary>
    public event SynchronizeTerminated OnSynchronizeTerminated;

    /// <summary>
    /// Created anew at the start of every Synchronize call and used by SynchronizeTransaction to
    /// send each transaction.
    /// </summary>
    ISynchronize syncSrv = null;

    /// <summary>
    /// User for which we are synchronizing
    /// </summary>
    IUserInfo _userInfo = null; 
    /// <summary>
    /// SessoionId of the session we are synchronizing
    /// </summary>
    string _sessionId = null;
    OfflineSession _session = null;
    /// <summary>
    /// Filled by the first GetAllTransactions call; later calls return this same array without
    /// asking the session again.
    /// </summary>
    TransactionInfo[] _transactions = null;
    /// <summary>
    /// Replaced by each GetTransactionSyncInfo call; it is the lock object in
    /// UpdateTransactionStatus and the table GetTransRow searches.
    /// </summary>
    DSOffline _dsTransactionSyncInfo = null;
    /// <summary>
    /// Holds the exception caught by Synchronize when the terminated event has subscribers; reset
    /// to null at the start of each run.
    /// </summary>
    Exception _syncException = null;
    /// <summary>
    /// Checked after each transaction; Synchronize resets it to false when it starts, so a value
    /// set before the call has no effect.
    /// </summary>
    private bool _doSuspend = false;
    /// <summary>
    /// Zero-based index of the transaction being processed; after a full run it equals the number
    /// of transactions.
    /// </summary>
    int _currentTransIdx = 0;
    IOfflineProgress _progress = null;
    BFConnectionType _connectionType = BFConnectionType.Local;
    #endregion
    
    /// <summary>
    /// Creates a OfflineTransactionSynchronizer object with logindata and a sessionId
    /// </summary>
    public OfflineTransactionSynchronizer(IUserInfo userInfo, string sessionId)
    {
      BxAssert.ArgNotNull(userInfo, "UserInfo cannot be null");
      BxAssert.ArgStringLength(userInfo.UserName, 1, "User name cannot be null or empty string");
      BxAssert.ArgStringLength(sessionId, 1, "Session Id cannot be null or empty string");
      _userInfo = userInfo;
      _sessionId = sessionId;
      // With this constructor the session comes from the OfflineManager singleton by user name and
      // session id.
      _session = OfflineManager.Instance.GetSession(userInfo.UserName, sessionId);           
    }

    public OfflineTransactionSynchronizer(IUserInfo userInfo, OfflineSession session)
    {            
      BxAssert.ArgNotNull(userInfo, "UserInfo cannot be null");
      BxAssert.ArgStringLength(userInfo.UserName, 1, "User name cannot be null or empty string");
      BxAssert.ArgNotNull(session, "Session cannot be null");
      _userInfo = userInfo;
      _sessionId = session.SessionId;
      _session = session;           
    }


    /// <summary>
    /// Creates a OfflineTransactionSynchronizer object with logindata, a sessionId and a synchronization method
    /// </summary>
    /// <param name="userInfo">Login data for authenication, i.e. user and password</param>
    /// <param name="sessionId">Identifies the session you want to synchronize</param>
    /// <param name="connectionType">Specifies how you want to synchronize, i.e. two tier or 3 tier</param>
    public OfflineTransactionSynchronizer(IUserInfo userInfo, string sessionId, BFConnectionType connectionType) :
      this(userInfo, sessionId)
    {
      // Offline is refused, so the field keeps either the Local default or another non-offline
      // type.
      if (connectionType == BFConnectionType.Offline)      
        throw new ApplicationException(tracePrefix + "Error in constructor: ConnectionType cannot be BFConnectionType.Offline");
      _connectionType = connectionType;
    }

    public OfflineTransactionSynchronizer(IUserInfo userInfo, OfflineSession session, BFConnectionType connectionType) :
      this(userInfo, session)
    {
      if (connectionType == BFConnectionType.Offline)
        throw new ApplicationException(tracePrefix + "Error in constructor: ConnectionType cannot be BFConnectionType.Offline");
      _connectionType = connectionType;
    }

    /// <summary>
    /// Write-only; while it is null no progress is reported, since every use checks for null first.
    /// </summary>
    public IOfflineProgress Progress
    {
      set { this._progress = value; }
    }

    public TransactionInfo[] GetAllTransactions()
    {
      if (_transactions == null)
      {
        _transactions = _session.GetAllTransactions();
      }
      return _transactions;
    }

    /// <summary>
    /// A null argument means all session transactions. This builds one sync-info header row and,
    /// per transaction, a placeholder operation row plus a transaction row linked to it. The new
    /// DataSet replaces the stored one, so rows obtained earlier belong to the old set.
    /// </summary>
    public DSOffline GetTransactionSyncInfo(TransactionInfo[] transactionInfo)
    {   
      TransactionInfo[] trans;
      if (transactionInfo == null)
        trans = this.GetAllTransactions();
      else
        trans = transactionInfo;
       DSOffline dsTransactionInfo = new DSOffline();
      DSOffline.CTransactionSyncInfo transSyncInfoRow = dsTransactionInfo.CTransactionSyncInfoTable.NewCTransactionSyncInfo();
      transSyncInfoRow.C_OID = System.Guid.NewGuid();
      transSyncInfoRow.C_UID = this._userInfo.UserName;
      transSyncInfoRow.mJobID = "JOB 2";
      transSyncInfoRow.mJobType = "SiO Survey job"; 
      transSyncInfoRow.mMessage = String.Empty;
      dsTransactionInfo.CTransactionSyncInfoTable.AddCTransactionSyncInfo(transSyncInfoRow);
 
      // An empty array yields a DataSet holding only the header row.
      foreach (TransactionInfo transInfo in trans)
      {
        DSOffline.CTransactionOperationInfo transOperInfoRow = dsTransactionInfo.CTransactionOperationInfoTable.NewCTransactionOperationInfo();
        transOperInfoRow.C_OID = System.Guid.NewGuid();
        transOperInfoRow.C_UID = this._userInfo.UserName;
        transOperInfoRow.mAsmQualifiedName = String.Empty;
        transOperInfoRow.mMethodName = String.Empty;
        transOperInfoRow.mParameters = String.Empty;
        transOperInfoRow.mOperationSeqNo = 0;
        transOperInfoRow.rCSyncInfo = transSyncInfoRow;
        dsTransactionInfo.CTransactionOperationInfoTable.AddCTransactionOperationInfo(transOperInfoRow);

        DSOffline.CTransactionInfo transInfoRow = dsTransactionInfo.CTransactionInfoTable.NewCTransactionInfo();
        transInfoRow.C_OID = System.Guid.NewGuid();
        transInfoRow.C_UID = this._userInfo.UserName;
        transInfoRow.C_TYPE = "TransactionInfo";
        // The Guid constructor throws on a malformed transaction id, which aborts the whole build.
        transInfoRow.mOid = new System.Guid(transInfo._transId);
        transInfoRow.mDescription = transInfo._description;
        transInfoRow.mStatus = (int)transInfo._status;
        transInfoRow.mAsmQualifiedName = transInfo._asmQualifiedName;
        transInfoRow.mId = transInfoRow.mOid.ToString();
        // Messages are capped at 200 characters: a 350-character message keeps its first 200, a
        // 50-character one is kept whole, and null or empty becomes an empty string.
        if (transInfo._message != null && transInfo._message.Length >= 1)
          transInfoRow.mMessage = transInfo._message.Substring(0, Math.Min(200, transInfo._message.Length));
        else
          transInfoRow.mMessage = String.Empty;
        transInfoRow.mNOperations = transInfo._nOperations;
        transInfoRow.mSeqNo = transInfo._transSeqNo;
        transInfoRow.rCOperationInfo = transOperInfoRow;
        dsTransactionInfo.CTransactionInfoTable.AddCTransactionInfo(transInfoRow);
      }
      this._dsTransactionSyncInfo = dsTransactionInfo;
      return _dsTransactionSyncInfo;
    }

    public bool DoSuspend
    {
      get { return this._doSuspend; }
      set { this._doSuspend = value; }
    }

    public int CurrentTransIdx
    {
      get { return this._currentTransIdx; }
    }

    private string tracePrefix = "OfflineTransactionSynchronizer: ";
    public void Synchronize()
    {      

      syncSrv = new OfflineCF(this._connectionType, _userInfo);
      // Rebuilds the DataSet and, through GetAllTransactions, makes sure the transaction array is
      // loaded before its Length is read below.
      GetTransactionSyncInfo(null);
      if (this._progress != null)
        _progress.ProgressMessage = "Synchronising " + this._transactions.Length.ToString() + " local transactions with central database";
      Trace.WriteLineIf(Tracing.Operation.TraceInfo, tracePrefix + ", Synchronising " + this._transactions.Length.ToString() + " local transactions with central database");
      try
      {
        TransactionInfo trans;
        this._syncException = null;
        this._doSuspend = false;
        this._currentTransIdx = 0;

        foreach (TransactionInfo transaction in this._transactions)
        {
          trans = transaction;
          // Update progress status
          if (this._progress != null)
            this._progress.ProgressMessage = "Synchronising transaction " + (this._currentTransIdx + 1).ToString() + " of " + this._transactions.Length.ToString();

          // Synchronised transactions are skipped; NotSynchronised and Failed ones are retried,
          // and BeingSynchronised or Suspended ones left by an interrupted run are resumed the
          // same way.
          switch (trans._status)
          {
            case TransactionStatusEnum.Synchronised: break;
            case TransactionStatusEnum.NotSynchronised:
            case TransactionStatusEnum.Failed: SynchronizeTransaction(trans); break;
            case TransactionStatusEnum.BeingSynchronised:
            case TransactionStatusEnum.Suspended: SynchronizeTransaction(trans); break;
            default: BxAssert.Assert(false, "Unknown transaction status"); break;
          }
          // Check if we should suspend processing
          if (this._doSuspend || (this._progress != null && _progress.Cancel))
          {
            if (this._progress != null)
              this._progress.ProgressMessage = "Synchronisation stopped by user after " + (this._currentTransIdx + 1).ToString() + " of " + this._transactions.Length.ToString() + " transactions";
            Trace.WriteLineIf(Tracing.Operation.TraceInfo, tracePrefix + " Suspended by user");
            // Set here as well, so a stop triggered by Cancel also skips the completion message
            // below.
            this._doSuspend = true;
            break;
          }

          // Integer percentage: after 1 of 3 transactions it is 100*1/3 = 33, after 3 of 3 it is
          // 100. The divisor is never zero here, because the loop only runs when the array has
          // elements.
          this._currentTransIdx++;
          if (this._progress != null)
            this._progress.Progress = 100 * this._currentTransIdx / this._transactions.Length;
        }

        // Set statusinfo. 
        if (!this._doSuspend)
        {
          Trace.WriteLineIf(Tracing.Operation.TraceInfo, tracePrefix + " Synchronisation complete");
          if (this._progress != null)
            this._progress.ProgressMessage = "Synchronisation complete";
        }
      }
      catch (Exception e)
      {
        Trace.WriteLineIf(Tracing.Operation.TraceWarning, tracePrefix + " Synchronisation exception:" + e.Message);
        // SynchronizeTransaction rethrows, so the loop stops at the first failing transaction.
        // With subscribers the exception is handed to them through the event; without any it
        // propagates to the caller.
        if (this.OnSynchronizeTerminated != null)
        {
          this._syncException = e;
        }
        else
        {
          throw;
        }
      }
      finally
      {
        // Fires after success, suspension and failure alike.
        if (this.OnSynchronizeTerminated != null)
          this.OnSynchronizeTerminated(this, new SynchronizeEventArgs(this._syncException));
      }
    }

    /// <summary>
    /// Returns the current DataSet row of the first transaction not yet synchronised, or null when
    /// all are synchronised or the array is empty. The transaction array and DataSet must already
    /// be loaded, for example by Synchronize.
    /// </summary>
    public DSOffline.CTransactionInfo GetNextRowToSynchronize()
    {
      DSOffline.CTransactionInfo retVal = null;
      foreach (TransactionInfo transactionInfo in this._transactions)
      {
        if (transactionInfo._status == TransactionStatusEnum.Synchronised)
          continue;
        retVal = GetTransRow(transactionInfo);
        break;
      }
      return retVal;
    }

    #region Private methods1
    /// <summary>
    /// Marks the transaction BeingSynchronised before sending, then serialises it with its
    /// operations and records Synchronised, Suspended or Failed depending on the outcome.
    /// </summary>
    private void SynchronizeTransaction(TransactionInfo trans)
    {
       try
      {
        TransactionOperationRecord[] operations = null;
        byte[] serializedTransaction = null;
        byte[][] serializedRows = null;
        // Update transaction status to show current status          
        this.UpdateTransactionStatus(trans, TransactionStatusEnum.BeingSynchronised, null);

        // Operations are serialised and sent in the order the session returns them.
        operations = this._session.GetAllTransactionOperations(trans);
        serializedRows = new byte[operations.Length][];
        serializedTransaction = TransactionInfo.SerializeTransactionInfo(trans);

        //Process operations
        for (int i = 0; i < operations.Length; i++)
        {
          serializedRows[i] = TransactionOperationRecord.SerializeTransactionOperationRecord(operations[i]);
        }
        // The row count is passed alongside the array of serialised operations.
        syncSrv.ProcessTransaction(serializedTransaction, serializedRows, serializedRows.Length);
        // if we get here it's ok
        this.UpdateTransactionStatus(trans, TransactionStatusEnum.Synchronised, null);
      }
      catch (ThreadAbortException)
      {
        // User irrupted thread, update status in db and terminate
        this.UpdateTransactionStatus(trans, TransactionStatusEnum.Suspended, null);
        // The Suspended status is stored before the abort continues up the stack.
        throw;
      }
      catch (Exception e)
      {
        // We got an error, update transaction status in db, but let the caller handle exception
        this.UpdateTransactionStatus(trans, TransactionStatusEnum.Failed, e);
        // Failed is recorded together with the exception message; Synchronize then receives the
        // same exception.
        throw;
      }
    }

    /// <param name="trans">Transaction with status to update</param>
    /// <param name="status">New status info</param>
    /// <param name="e">Exception whose message is stored, set to NULL to clear the message</param>
    private void UpdateTransactionStatus(TransactionInfo trans, TransactionStatusEnum status, Exception e)
    {
      // The in-memory transaction, the session record and the DataSet row are updated in that
      // order while holding the lock on the DataSet.
      DSOffline.CTransactionInfo rowTransInfo;

      // Lock transactionInfo row while updating
      lock (this._dsTransactionSyncInfo)
      {
        // The row lookup runs first, so its exactly-one-match assertion is checked before anything
        // changes.
        rowTransInfo = this.GetTransRow(trans);
        trans._status = status;
        // Update message
        if (e == null)
          trans._message = null;
        else
          trans._message = e.Message;

        // Update DB with transactionInfo record
        this._session.UpdateTransactionInfo(trans);
        // The DataSet row is updated only after the session write; if that write throws, the row
        // keeps its old status while the transaction object already has the new one.
        rowTransInfo.mStatus = (Int32)status;
      }
    }

    /// <summary>
    /// Get row representing current transaction
    /// </summary>
    private DSOffline.CTransactionInfo GetTransRow(TransactionInfo trans)
    {
      BxAssert.ArgNotNull(trans, "OfflineTransactionSynchronizer.GetTransRow.trans");
      BxAssert.ArgNotNull(this._dsTransactionSyncInfo, "OfflineTransactionSynchronizer._dsTransactionSyncInfo");
      // This new, unattached row is what the method returns when no existing row matches.
      DSOffline.CTransactionInfo retVal = this._dsTransactionSyncInfo.CTransactionInfoTable.NewCTransactionInfo();
      Guid transId = new Guid(trans._transId);
      int c = 0;
      foreach (DSOffline.CTransactionInfo transRow in this._dsTransactionSyncInfo.CTransactionInfoTable.Rows)
      {
        // Object.Equals compares the two boxed Guid values by value.
        if (Object.Equals(transRow.mOid, transId))
        {
          retVal = transRow;
          c++;
        }
      }
      // c counts matches; when there are several, the last matching row is the one kept in retVal.
      BxAssert.Assert(c == 1, "Exactly one transaction row should match transaction id: " + trans._transId + ", SeqenceNo:" + trans._transSeqNo.ToString() + ", Count:" + c.ToString());
      return retVal;
    }   
    #endregion
  }

  class Tracing
  {
    /// <summary>
    /// The TraceSwitch is looked up in the application configuration by its name; its level
    /// controls the info and warning trace lines written by the synchronizer.
    /// </summary>
    static internal readonly TraceSwitch Operation = new TraceSwitch("GALDALOR.BRIX.Offline.Win", "Trace operations in GALDALOR.BRIX.Offline.Win.");
  }  
}
