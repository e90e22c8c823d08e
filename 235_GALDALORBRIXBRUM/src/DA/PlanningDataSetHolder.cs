/*
 * Holds one PlanningData typed data set, created on first access, with several load paths into it.
 * These are a table from a stored procedure, references by object id, a load by object id, tasks
 * by number, tasks from a fixed procedure keyed by oid, and referred tasks. Every load goes
 * through the data access object into the same set, so results accumulate across calls. The
 * CReference table is offered for association caching.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    public class PlanningDataSetHolder : DataSetHolder {

        public PlanningDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {
        }

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                DataTable[] dtarr = new DataTable[1];
                // A new single-element array on each read.
                dtarr[0] = PlanningData.CReferenceTable;
                return dtarr;
            }
        }

        private PlanningData planningData;

        public override DataSet DataSet {
            get {
                if (planningData == null) planningData = new PlanningData();
                return planningData;
            }
        }

        public PlanningData PlanningData {
            get {
                if (planningData == null) planningData = new PlanningData();
                return planningData;
            }
        }

        /// <summary>
        /// Fills the given table from the given stored procedure.
        /// </summary>
        public void Fill(string table, string storedProcedure) {
            // Loads straight into PlanningData; unlike FillTable, it does not go through
            // doFillTable.
            GetDataAccess().Fill(table, storedProcedure, PlanningData);
        }

        public void FillReference(Guid oid) {
            // Loads references for the given object id into the same data set as the other fills.
            GetDataAccess().FillReference(oid, PlanningData);
        }

        public override void Fill(Guid oid) {
            GetDataAccess().Fill(oid, PlanningData);
        }

        public void FillTasksByNumber(string number) {
            // Passes the base DataSet property, which is the same PlanningData instance.
            GetDataAccess().FillTasksByNumber(number, DataSet);
        }

        public void FillByItem(Guid oid) {
            // Loads into the CTask table through a fixed stored procedure name, keyed by oid.
            GetDataAccess().FillFromReference("CTask", "SPXBMR_FindTasksByItem", oid, PlanningData);
        }

        public void FillReferredTasks(Guid oid) {
            // Adds the referred tasks for oid to the data set already held.
            GetDataAccess().FillReferredTasks(oid, PlanningData);
        }

        protected override void doFillFromReference(string table, string storedProcedure, System.Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, PlanningData);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Uses the property, so a commit with no prior load runs against a new, empty data
            // set.
            GetDataAccess().CommitChanges(PlanningData, tx, mode);
        }
    }
}
