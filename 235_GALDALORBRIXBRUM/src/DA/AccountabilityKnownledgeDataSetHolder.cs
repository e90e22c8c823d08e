/*
 * Wraps FindRowsInDataSet, GetNewRowForTable, AddRowToTable and Commit for knowledge holders in
 * one static lock, shared by every instance of every subclass, so these steps run one at a time
 * across all knowledge data sets. Knowledge holders switch the data access object to thread-safe
 * mode in their constructor. The accountability subclass creates its data set with the holder and
 * loads it whole in Initialize. Its Fill and FillFromReference overrides return at once, and its
 * Filled always reports true. Lookups go through DataViews cached by table, filter and sort.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;
using System.Threading;

namespace GALDALOR.BRIX.BRUM.DA {
    public abstract class KnownledgeDataSetHolder : DataSetHolder {

        /// <summary>
        /// Static, so the lock covers all knowledge holders together, not each instance.
        /// </summary>
        private static Object assaabloy = new Object();

        public KnownledgeDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {
            // Makes GetDataAccess call MakeThreadSafe on every use of the data access object for
            // these holders.
            trioving = true;
        }
        #region IDataSetHolder Members

        public override void Commit(DbTransaction tx, string user, CommitMode mode) {
            bool breakloop = false;
            while (!breakloop) {
                // TryEnter waits at most 20 ms and the loop retries, so the call blocks until the
                // lock is free. Because breakloop is set in finally, a throwing base.Commit still
                // ends the loop and releases the lock, and the exception propagates.
                if (Monitor.TryEnter(assaabloy, 20)) {
                    try {
                        base.Commit(tx, user, mode);
                    } finally {
                        breakloop = true;
                        Monitor.Exit(assaabloy);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the base scan, finds rows through a DataView sorted on collectionsort; FindRows
        /// matches reference against that sort column.
        /// </summary>
        public override DataRow[] FindRowsInDataSet(DataTable datatable, String filter, String collectionsort, Object reference, ICache cache) {
            DataRow[] rows = null;
            
            bool breakloop = false;
            while (!breakloop) {
                if (Monitor.TryEnter(assaabloy, 20)) {
                    try {

                        List<DataRow> tempResult = new List<DataRow>();


                        // The key is plain concatenation: table CTask, an empty filter and sort
                        // C_OID give CTaskC_OID. The dictionary is read and written only while the
                        // lock is held.
                        String key = string.Format("{0}{1}{2}", datatable.TableName, filter, collectionsort);
                        DataView dv = null;
                        if (dataViews.ContainsKey(key)) {
                            dv = dataViews[key];
                        } else {
                            // The view stays bound to its table, so later inserts and edits show
                            // up in the cached view without rebuilding it.
                            dv = new DataView(datatable, filter, collectionsort, DataViewRowState.CurrentRows);
                            dataViews.Add(key, dv);
                        }
                        // A reference with no matching row yields an empty array.
                        DataRowView[] foundDataViewRows = dv.FindRows(reference);
                        foreach (DataRowView drv in foundDataViewRows)
                            tempResult.Add(drv.Row);

                        rows = tempResult.ToArray();
                    } finally {
                        breakloop = true;
                        Monitor.Exit(assaabloy);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// The base call also marks the holder dirty, so the flag is set under the same lock.
        /// </summary>
        public override DataRow GetNewRowForTable(System.Data.DataTable Table) {
            bool breakloop = false;
            DataRow ndr = null;
            while (!breakloop) {
                if (Monitor.TryEnter(assaabloy, 20)) {
                    try {
                        ndr = base.GetNewRowForTable(Table);
                    } finally {
                        breakloop = true;
                        Monitor.Exit(assaabloy);
                    }
                }
            }
            return ndr;
        }

        /// <summary>
        /// Returns the row it was given; the base adds it and marks the holder dirty while the lock
        /// is held.
        /// </summary>
        public override DataRow AddRowToTable(System.Data.DataTable Table, DataRow row) {
            bool breakloop = false;
            while (!breakloop) {
                if (Monitor.TryEnter(assaabloy, 20)) {
                    try {
                        base.AddRowToTable(Table, row);
                    } finally {
                        breakloop = true;
                        Monitor.Exit(assaabloy);
                    }
                }
            }
            return row;
        }

        #endregion
    }


    public class AccountabilityKnownledgeDataSetHolder : KnownledgeDataSetHolder {

        /// <summary>
        /// Created with the holder, so DataSet is never null and doCommit needs no null check.
        /// </summary>
        private AccountabilityKnownledgeData accountabilityKnownledgeData = new AccountabilityKnownledgeData();


        public AccountabilityKnownledgeDataSetHolder(IDataAccess dataaccess) : base(dataaccess) { }

        /// <summary>
        /// The only load for this holder: it fills the whole knowledge data set in one call.
        /// </summary>
        internal override void Initialize() {
            GetDataAccess().Fill(AccountabilityKnownledgeData);
        }
        #region IDataSetHolder Members

        public override bool Filled {
            get {
                return true;
            }
            set {
                // Reads always report filled and writes throw; data arrives through Initialize.
                throw new System.NotSupportedException("Use fill method");
            }
        }

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                DataTable[] dtarr = new DataTable[1];
                // One association table, in a new array on each read.
                dtarr[0] = AccountabilityKnownledgeData.RAccountabilityType_commisionersTable;
                return dtarr;
            }
        }

        public override DataSet DataSet {
            get { return accountabilityKnownledgeData; }
        }

        public AccountabilityKnownledgeData AccountabilityKnownledgeData {
            get { return accountabilityKnownledgeData; }
        }

        /// <summary>
        /// These fill overloads return at once; the data set already holds what Initialize loaded.
        /// </summary>
        public override void Fill(Guid oid) {
            return;
        }

        public override void Fill() {
            return;
        }

        public override void FillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            return;
        }

        public override void FillFromReference(string table, string storedProcedure, Guid oid, IDataParameter[] parameters, bool trioving) {
            return;
        }

        public override void FillFromReference(string[] tables, string storedProcedure, Guid oid, bool trioving) {
            return;
        }

        /// <summary>
        /// Runs when the base Commit finds the holder dirty, inside the shared lock taken by
        /// KnownledgeDataSetHolder.Commit.
        /// </summary>
        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            GetDataAccess().CommitChanges(accountabilityKnownledgeData, tx, mode);
        }
        #endregion
    }
}
