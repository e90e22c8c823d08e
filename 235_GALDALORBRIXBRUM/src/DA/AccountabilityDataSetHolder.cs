/*
 * Keeps one AccountabilityData typed data set per holder, created on first access through either
 * DataSet or AccountabilityData; both return the same instance. It loads that set by object id and
 * by reference through the data access object. It commits only when the set has been created. A
 * lazily built view over the CAccountability table, sorted by rResponsible, lets callers look up
 * rows by that column with FindRows.
 */
using System;
using System.Data;
using System.Data.Common;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Holder of the AccountabilityData DataSet
    /// </summary>
    public class AccountabilityDataSetHolder : DataSetHolder {
        private AccountabilityData accountabilityData;
        /// <summary>
        /// Built once and left bound to the table, so rows loaded later appear in it without
        /// rebuilding.
        /// </summary>
        private DataView rCommisionersByResponsible;

        public AccountabilityDataSetHolder(IDataAccess dataaccess) : base(dataaccess) { }
        public DataView RCommisionersByResponsible {
            get {
                if (rCommisionersByResponsible == null) {
                    rCommisionersByResponsible = new DataView(AccountabilityData.CAccountabilityTable, "", "rResponsible", DataViewRowState.CurrentRows);
                }
                return rCommisionersByResponsible;
            }
        }

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                // A new array is made on each read; both tables come from the same data set
                // instance.
                DataTable[] dtarr = new DataTable[2];
                dtarr[0] = AccountabilityData.RTask_accountabilityTable;
                dtarr[1] = AccountabilityData.RRecording_accountability;
                return dtarr;
            }
        }

        public override DataSet DataSet {
            get {
                if (accountabilityData == null) accountabilityData = new AccountabilityData();
                return accountabilityData;
            }
        }

        public AccountabilityData AccountabilityData {
            get {
                if (accountabilityData == null) accountabilityData = new AccountabilityData();
                return accountabilityData;
            }
        }


        public override void Fill(Guid oid) {
            GetDataAccess().Fill(oid, (AccountabilityData)DataSet);
        }

        /// <summary>
        /// Loads into the typed data set; the trioving argument is not passed on, because
        /// GetDataAccess uses the field to decide thread safety.
        /// </summary>
        protected override void doFillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, (AccountabilityData)DataSet);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Reads the field rather than the property, so a holder whose data set was never
            // touched commits nothing instead of creating an empty set.
            if (accountabilityData != null) GetDataAccess().CommitChanges((AccountabilityData)DataSet, tx, mode);
        }
    }
}
