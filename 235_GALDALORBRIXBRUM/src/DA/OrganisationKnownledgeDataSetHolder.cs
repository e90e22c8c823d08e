/*
 * Holds the OrganisationKnownledgeData set, created with the holder and filled whole once by
 * Initialize. Filled always reports true, and Fill and the overridden FillFromReference overloads
 * return at once, so reads come from what Initialize loaded. Row lookups, row creation, row
 * additions and commits run under the lock shared by all knowledge holders.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    /**
     * Holder of Typed DataSet OrganisationKnownledgeData
     *
     */
    public class OrganisationKnownledgeDataSetHolder : KnownledgeDataSetHolder {

        public OrganisationKnownledgeDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {        
        }

        internal override void Initialize() {
            // Loads the entire knowledge data set in one call.
            GetDataAccess().Fill(OrganisationKnownledgeData);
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
                // No association tables are offered, so callers get null.
                return null;
            }
        }

        private OrganisationKnownledgeData organisationKnownledgeData = new OrganisationKnownledgeData();
        public override DataSet DataSet {
            get { return organisationKnownledgeData; }
        }

        public OrganisationKnownledgeData OrganisationKnownledgeData {
            get { return organisationKnownledgeData; }
        }

        /// <summary>
        /// Returns without loading; the data set already holds what Initialize loaded.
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
            // Uses the field, which is never null because it is created with the holder.
            GetDataAccess().CommitChanges(organisationKnownledgeData, tx, mode);        
        }
        #endregion
    }
}
