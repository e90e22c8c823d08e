/*
 * Holds one PmodData typed data set, created on first access through DataSet. It loads the set by
 * object id, by string, by number, by query or by reference through the data access object. Three
 * lazily built views give keyed lookups: the CItem table sorted by C_OID1 and by C_OID2, and the
 * CDesign table sorted by C_OID. The R_DesignPart_whole table is offered for association caching,
 * and commits happen only once the data set exists.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Holder of the PmodData DataSet
    /// </summary>
    public class PmodDataSetHolder : DataSetHolder {

        private PmodData pmodData;

        public PmodDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {}

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                DataTable[] dtarr = new DataTable[1];
                // A new single-element array on each read.
                dtarr[0] = PmodData.R_DesignPart_wholeTable;
                return dtarr;
            }
        }

        public PmodData PmodData {
            get {
                // This as cast cannot give null, because DataSet only ever creates a PmodData.
                return DataSet as PmodData;
            }
        }

        public override DataSet DataSet {
            get {
                if (pmodData == null) pmodData = new PmodData();
                return pmodData;
            }
        }

        private DataView functionView;

        public DataView FunctionView {
            get {
                if (functionView == null) {
                    // Created once and bound to CItem; FindRows on it matches C_OID1 values, and
                    // later loads appear without rebuilding the view.
                    functionView = new DataView(PmodData.CItemTable, "", "C_OID1", DataViewRowState.CurrentRows);
                }
                return functionView;
            }
        }

        private DataView componentView;

        public DataView ComponentView {
            get {
                if (componentView == null) {
                    // The same CItem table, keyed by C_OID2.
                    componentView = new DataView(PmodData.CItemTable, "", "C_OID2", DataViewRowState.CurrentRows);
                }
                return componentView;
            }
        }
        private DataView designView;

        public DataView DesignView {
            get {
                if (designView == null) {
                    // Keyed by C_OID on CDesign; the empty filter keeps every current row.
                    designView = new DataView(PmodData.CDesignTable,"","C_OID",DataViewRowState.CurrentRows);
                }
                return designView;
            }
        }

        public override void Fill(Guid oid) {
            GetDataAccess().Fill(oid, PmodData);
        }

        public void Fill(string id, string type) {
            GetDataAccess().Fill(id, PmodData);
        }

        public void Fill(String type) {
            GetDataAccess().Fill(type, PmodData);
        }

        public void FillByNumber(string number) {
            // Loads by number into the same data set that the other fills use.
            GetDataAccess().FillByNumber(number, PmodData);
        }

        public void FillByQuery(string query){
            // The query string goes to the data access object as given.
            GetDataAccess().FillByQuery(query,PmodData);
        }

        protected override void doFillFromReference(string table, string storedProcedure, System.Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, PmodData);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Checks the field, so a holder that never created its data set commits nothing.
            if (pmodData != null) GetDataAccess().CommitChanges(pmodData, tx, mode);
        }
    }
}
