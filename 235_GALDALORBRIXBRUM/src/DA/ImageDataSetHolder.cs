/*
 * Holds one ImageData typed data set, created on first access through DataSet or ImageData. It
 * loads that set by object id or by reference through the data access object. It offers no
 * association tables and commits only when the data set has been created.
 */
using System;
using System.Data;
using System.Data.Common;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Description of ImageDataSetHolder.
    /// </summary>
    public class ImageDataSetHolder : DataSetHolder {

        public ImageDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {        
        }
        #region IDataSetHolder Members

      

        /// <summary>
        /// Override this method to assist answering queries with caches.
        /// </summary>
        public override DataTable[] AssociationDataTables {
            get {
                // No tables are offered for association caching; callers get null, not an empty
                // array.
                return null;
            }
        }

        private ImageData imageData;

        public override DataSet DataSet {
            get {
                if (imageData == null) imageData = new ImageData();
                return imageData;
            }
        }

        public ImageData ImageData {
            get {
                if (imageData == null) imageData = new ImageData();
                return imageData;
            }
        }

        public override void Fill(Guid oid) {
            GetDataAccess().Fill(oid, (ImageData)DataSet);
        }

        protected override void doFillFromReference(string table, string storedProcedure, Guid oid, bool trioving) {
            // Loads into the typed data set; thread safety follows the trioving field inside
            // GetDataAccess.
            GetDataAccess().FillFromReference(table, storedProcedure, oid, (ImageData)DataSet);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            // Checks the field, so a holder whose data set was never created sends nothing to the
            // database.
            if (imageData != null) GetDataAccess().CommitChanges((ImageData)DataSet, tx, mode);
        }

        #endregion
    }
}
