/*
 * Holds an untyped DataSet whose tables come from named stored procedures. Loads go by table and
 * procedure, or by reference; loading by object id alone always throws. Commits pass the held set
 * to the data access object.
 */
using System;
using GALDALOR.BRIX.BRUM.DA;
using System.Data;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM {
    public class GenericDataSetHolder : DataSetHolder {

        /// <summary>
        /// Created lazily by the DataSet getter; doCommit reads this field directly.
        /// </summary>
        private DataSet data;

        public string UpdateSP;
        public string InsertSP;
        public string DeleteSP;

        public GenericDataSetHolder(IDataAccess dataaccess) : base(dataaccess) { }


        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                return null;
            }
        }

        public override DataSet DataSet {
            get {
                // Starts with no tables; tables arrive through the data access loads.
                if (data == null) data = new DataSet();
                return data;
            }
        }

        public override void Fill(Guid oid) {
            // Always throws; callers load through Fill(table, storedProcedure) or
            // FillFromReference instead.
            throw new Exception("Can't invoke Fill(Guid oid) on GenericDataSetHolder");
        }

        protected override void doFillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            GetDataAccess().FillFromReference(table, storedProcedure, oid, DataSet);
        }

        public void Fill(string table, string storedProcedure) {
            // Loads the named table through the given stored procedure into the held data set,
            // creating the set first if needed.
            GetDataAccess().Fill(table, storedProcedure, DataSet);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Passes the field rather than the property.
            GetDataAccess().CommitChanges(data, tx, mode);
        }
    }
}
