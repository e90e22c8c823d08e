/*
 * Holds one OperatingScopeData typed data set, created on first access through either property. It
 * loads the set whole, by object id or by reference, and offers the R_OperatingScope_protocol
 * table for association caching. Commit goes to the data access object whenever the base finds the
 * holder dirty.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Holder of the OperatingScopeData DataSet
    /// </summary>
    public class OperatingScopeDataSetHolder : DataSetHolder {
        private OperatingScopeData operatingScopeData;

        public OperatingScopeDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {        
        }

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                DataTable[] dtarr = new DataTable[1];
                // A new single-element array on each read.
                dtarr[0] = OperatingScopeData.R_OperatingScope_protocolTable;
                return dtarr;
            }
        }

        public override DataSet DataSet {
            get {
                if (operatingScopeData == null) operatingScopeData = new OperatingScopeData();
                return operatingScopeData;
            }
        }

        public OperatingScopeData OperatingScopeData {
            get {
                if (operatingScopeData == null) operatingScopeData = new OperatingScopeData();
                return operatingScopeData;
            }
        }

        /// <summary>
        /// The parameterless load: the data access object fills the whole typed data set.
        /// </summary>
        public override void Fill() {
            GetDataAccess().Fill((OperatingScopeData)DataSet);
        }

        public override void Fill(Guid oid) {
            GetDataAccess().Fill(oid, (OperatingScopeData)DataSet);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Uses the property, so a holder whose data set was never touched creates an empty one
            // here before committing.
            GetDataAccess().CommitChanges((OperatingScopeData)DataSet, tx, mode);           
        }

        protected override void doFillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, (OperatingScopeData)DataSet);
        }
                                       
    }
}
