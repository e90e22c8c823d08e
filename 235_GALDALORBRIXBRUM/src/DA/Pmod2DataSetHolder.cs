/*
 * Holds one Pmod2Data typed data set, created on first access through DataSet. It exposes two
 * views of the CItem2 table, one sorted by C_OID1 and one by C_OID2, for FindRows lookups on
 * either column. Loads go by object id or by reference through the data access object. Commits
 * happen only once the data set exists.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Holder of the Pmod2Data DataSet
    /// </summary>
    public class Pmod2DataSetHolder : DataSetHolder {

        /// <summary>
        /// Created lazily by the DataSet getter; the Pmod2Data property reads through that getter.
        /// </summary>
        private Pmod2Data pmodData;

        public Pmod2DataSetHolder(IDataAccess dataaccess) : base(dataaccess) {}

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                return null;
            }
        }

        public Pmod2Data Pmod2Data {
            get {
                // DataSet only ever creates a Pmod2Data, so this as cast does not yield null.
                return DataSet as Pmod2Data;
            }
        }

        public override DataSet DataSet {
            get {
                if (pmodData == null) pmodData = new Pmod2Data();
                return pmodData;
            }
        }

        private DataView partLibDesignView;

        public DataView PartLibDesignView {
            get {
                if (partLibDesignView == null) {
                    // Built once and left bound to the table, so rows loaded later appear in it;
                    // FindRows on it matches C_OID1 values.
                    partLibDesignView = new DataView(Pmod2Data.CItem2Table, "", "C_OID1", DataViewRowState.CurrentRows);
                }
                return partLibDesignView;
            }
        }

        private DataView productView;

        public DataView ProductView {
            get {
                if (productView == null) {
                    // The same table sorted by the other column; FindRows on it matches C_OID2
                    // values.
                    productView = new DataView(Pmod2Data.CItem2Table, "", "C_OID2", DataViewRowState.CurrentRows);
                }
                return productView;
            }
        }

        public override void Fill(Guid oid) {
            GetDataAccess().Fill(oid, Pmod2Data);
        }

        public void Fill(string id, string type) {
        }

        public void Fill(String type) {
        }

        public void FillByNumber(string number) {
        }

        protected override void doFillFromReference(string table, string storedProcedure, System.Guid oid, bool trioving) {
            // Loads into the typed data set reached through the Pmod2Data property.
            GetDataAccess().FillFromReference(table, storedProcedure, oid, Pmod2Data);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Checks the field, so nothing is committed if the data set was never created.
            if (pmodData != null) GetDataAccess().CommitChanges(pmodData, tx, mode);
        }
    }
}
