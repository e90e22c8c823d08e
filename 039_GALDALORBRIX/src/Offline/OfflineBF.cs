using System;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Offline;

namespace GALDALOR.BRIX.Offline
{
    /// <summary>
    /// Determines online/offline availability
    /// </summary>
    public class OfflineBF : BusinessFacadeBase, ISynchronize 
    {
        private const string tracePrefix = "OfflineBF";

        /// <summary>
        /// Constructor initialising user info.
        /// </summary>
        /// <param name="userInfo">The user/session info.</param>
        public OfflineBF(IUserInfo userInfo)
            : base(userInfo)
        {
        }

		public OfflineBF(TransactionWrapper txw)
			: base(txw)
		{
		}
    
        public override DataFacadeBase DataFacade {
            get { return null; }
        }

        /// <summary>
        /// Returns assembly status to caller.
        /// </summary>
        /// <returns>Assembly status string</returns>
        public string IsOnline()
        {
            string status = "Business facade OfflineBF is Online, assembly: ";
            try
            {
                Assembly ass = Assembly.GetAssembly(typeof(OfflineBF));
                AssemblyName an = ass.GetName();
                status += an.FullName;
            }
            catch (Exception e)
            {
                status += e.Message;
            }

            return status;
        }

        /// <summary>
        /// Processes an array of serialized data sets in a single transaction
        /// </summary>
        /// <param name="nOps">Number of operations to be played back</param>
        /// <param name="transactionOpStrings">Array of data sets</param>
        public void ProcessTransaction(byte[] transactionString, byte[][] transactionOpStrings, int nOps)
        {
            TransactionInfo ti = null;
            TransactionOperationRecord[] transactOpRecords = null;

            ti = TransactionInfo.DeserializeTransactionInfo(transactionString);


            Trace.WriteLineIf(Tracing.Operation.TraceVerbose,
                tracePrefix +
                base.UserInfo.UserName +
                " ProcessTransaction. transId:" +
                ti._transId +
                " transSeqNo:" +
                ti._transSeqNo +
                " nOperations:" +
                ti._nOperations +
                " message:" +
                ti._message +
                " status:" +
                ti._status + 
                " asmQualifiedName:" +
                ti._asmQualifiedName +
                " description:" +
                ti._description);

            // Record basic info about offline.

            OfflineInfoBF offInfoBF = new OfflineInfoBF(base.UserInfo);
            DSOffline dsTrans = offInfoBF.GetOfflineTransaction(ti._transId);

			if (dsTrans.CTransactionInfoTable.Count > 0)
				return;	//DFM 5.1.4 Offline transaction recovery fails with accompanying flood of bad errors

            DSOffline.CTransactionInfo rowTI = (DSOffline.CTransactionInfo)dsTrans.CTransactionInfoTable.NewRow();
            rowTI.C_OID = System.Guid.NewGuid();
            rowTI.C_TYPE = "OfflineTransactions";
            rowTI.C_UID = base.UserInfo.UserName;
            rowTI.mId = ti._transId;
            rowTI.mOid = Guid.Empty;
            rowTI.mDescription = 
                (ti._description != null && ti._description.Length >= 1) ? 
                ti._description : "";
            rowTI.mNOperations = ti._nOperations;
            rowTI.mSeqNo = ti._transSeqNo;
            rowTI.mStatus = (int)ti._status;
            rowTI.mMessage = 
                (ti._message != null && ti._message.Length >= 1) ? 
                ti._message.Substring(0, Math.Min(200, ti._message.Length)) : "";
            rowTI.mAsmQualifiedName = ti._asmQualifiedName;
            rowTI.mUser = base.UserInfo.UserName;
            dsTrans.CTransactionInfoTable.AddCTransactionInfo(rowTI);


            transactOpRecords = new TransactionOperationRecord[nOps];
            for (int i = 0; i < nOps; ++i)
            {
                transactOpRecords[i] = TransactionOperationRecord.DeserializeTransactionOperationRecord(transactionOpStrings[i]);
            }

            for (int i = 0; i < nOps; ++i)
            {
                BxAssert.Assert(
                    transactOpRecords[i].Parameters.Length >= 1
                    && transactOpRecords[i].Parameters[0] is DataSet,
                    "Offline transaction should only contain one or more - the DataSet with the changes to be written to the database");

                DataSet ds = transactOpRecords[i].Parameters[0] as DataSet;
                ds.EnforceConstraints = false;

                foreach (DataTable dt in ds.Tables)
                {
                    if (dt.Columns.Contains("C_TSTAMP"))
                        foreach (DataRow dr in dt.Rows)
                        {
                            // If the row is deleted it should have already been rejected and set to 
                            // the maximum timestamp, as in processing other cases below. But the 
                            // default row filter does not show deleted rows so we still fail the 
                            // concurrency test with a timestamp error. We work around that by 
                            // accepting changes (storing the max timestamp in the row), deleting 
                            // then striking the row.

                            if (dr.RowState == DataRowState.Modified
                                || dr.RowState == DataRowState.Added)
                            {
                                dr["C_TSTAMP"] = DataObjectUtility.MaximumTimeStamp;
                            }
                            else if (dr.RowState == DataRowState.Deleted)
                            {
                                dr.RejectChanges();
                                dr["C_TSTAMP"] = DataObjectUtility.MaximumTimeStamp;
                                dr.AcceptChanges();
                                dr.Delete();
                            }
                        }
                }
            }

            // Reflection magic
            // Type.GetType() expects an asmQualifiedName
            Type type = ResolveFacadeType(ti._asmQualifiedName);

            MemberInfo[] mi = type.FindMembers(
                MemberTypes.Constructor,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static,
                new MemberFilter(DelegateToSearchCriteria), "HEI");

            // Create ceratin business fasadebases with device business fasade and execute operations on it.
            object obj = null;
            BusinessFacadeBase dbCOffline = null;

            obj = Activator.CreateInstance(type, new object[] { base.UserInfo });
            dbCOffline = obj as BusinessFacadeBase;

            // Recorded only now, so that a failure before the playback leaves no record that would
            // make a retry of this transaction return as if it had been played back.
            offInfoBF.CommitChanges(dsTrans);

            try
            {
                dbCOffline.StartTransaction();

                TransactionWrapper txw = ((BusinessFacadeBase)dbCOffline).TransactionWrapper;
                
                for (int i = 0; i < nOps; ++i)
                {
                    PlaybackOperation(transactOpRecords[i], txw);
                }

                ((BusinessFacadeBase)dbCOffline).CommitTransaction();
            }
            catch (Exception e)
            {
                string msg = e.Message;

                if (((BusinessFacadeBase)dbCOffline).TransactionWrapper != null )
					((BusinessFacadeBase)dbCOffline).RollbackTransaction();

                // Update basis info to failed mode.
                dsTrans.AcceptChanges();
                dsTrans.CTransactionInfoTable.Rows[0].Delete();
                offInfoBF.CommitChanges(dsTrans);

                throw;
            }
        }

        /// <summary>
        /// Plays back any one operation
        /// </summary>
        /// <param name="transOp">Operation to playback</param>
        /// <param name="txw">DB Transaction</param>
        void PlaybackOperation(TransactionOperationRecord transOp, TransactionWrapper txw)
        {
            // Reflection magic
            // Type.GetType() expects an asmQualifiedName
            Type type = ResolveFacadeType(transOp.AsmQualifiedName);

            // Create ceratin business fasadebases with device business fasade and execute operations on it.
            object obj = null;
            BusinessFacadeBase dbCOffline = null;

            obj = Activator.CreateInstance(type, new object[] { txw, null });
            dbCOffline = obj as BusinessFacadeBase;

            object o = dbCOffline.DataFacade;
            MethodInfo mi = o.GetType().GetMethod(transOp.MethodName);
                
            Trace.WriteLineIf(Tracing.Operation.TraceVerbose,
                tracePrefix +
                base.UserInfo.UserName +
                " PlaybackOperation. AsmQualifiedName:" + transOp.AsmQualifiedName +
                " MethodName:" + transOp.MethodName);

            mi.Invoke(o, transOp.Parameters);
        }

        /// <summary>
        /// Resolves an assembly qualified type name to a business facade type
        /// </summary>
        /// <param name="asmQualifiedName">Assembly qualified name of the business facade</param>
        /// <returns>The business facade type</returns>
        static private Type ResolveFacadeType(string asmQualifiedName)
        {
            Type type = System.Type.GetType(asmQualifiedName);
            if (type == null || type.IsAbstract || !typeof(BusinessFacadeBase).IsAssignableFrom(type))
                throw new ArgumentException("Type is not a business facade: " + asmQualifiedName, "asmQualifiedName");
            return type;
        }

        /// <summary>
        /// Used to support MemberInfo search for Contructor with the right signature
        /// </summary>
        /// <param name="objMemberInfo">Member we're looking for</param>
        /// <param name="objSearch">Value to search for</param>
        /// <returns>True if found, false if not</returns>
        static private bool DelegateToSearchCriteria(MemberInfo objMemberInfo, object objSearch)
        {
            if (objMemberInfo.Name.ToString().Equals(objSearch.ToString()))
                return true;
            else
                return false;
        }
    }
}
