/*
 * Holds the PlanningKnownledgeData set, created with the holder and loaded whole once by
 * Initialize. Filled always reports true, and the Fill and overridden FillFromReference methods
 * return at once, so every read uses what Initialize loaded. The CProtocolReference table is
 * offered for association caching. Lookups, row creation, row additions and commits run under the
 * lock shared by all knowledge holders.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    /**
     * Holder of Typed DataSet PlanningKnownledgeData
     *
     */
    public class PlanningKnownledgeDataSetHolder : KnownledgeDataSetHolder {

        public PlanningKnownledgeDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {
        }

        internal override void Initialize() {
            // The only load for this holder: it fills the whole knowledge data set in one call.
            GetDataAccess().Fill(PlanningKnownledgeData);
        }

        #region IDataSetHolder Members

        public override bool Filled {
            get {
                return true;
            }
            set {
                // Writes throw; data arrives only through Initialize.
                throw new System.NotSupportedException("Use fill method");
            }
        }

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                DataTable[] dtarr = new DataTable[1];
                // A new single-element array on each read, always from the same data set instance.
                dtarr[0] = PlanningKnownledgeData.CProtocolReferenceTable;
                return dtarr;
            }
        }

        /// <summary>
        /// Created with the holder, so DataSet never returns null.
        /// </summary>
        private PlanningKnownledgeData planningKnownledgeData = new PlanningKnownledgeData();
        public override DataSet DataSet {
            get { return planningKnownledgeData; }
        }

        public PlanningKnownledgeData PlanningKnownledgeData {
            get { return planningKnownledgeData; }
        }

        /// <summary>
        /// Returns without loading; Initialize already filled the data set.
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

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Runs only when the base Commit finds the holder dirty, and inside the shared
            // knowledge lock.
            GetDataAccess().CommitChanges(this.PlanningKnownledgeData, tx, mode);         
        }
        #endregion
    }
}
