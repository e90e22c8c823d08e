/*
 * Holds one OrganisationData typed data set, created on first access. It loads organisations by
 * object id, all at once, by name, by short name, by type code or by reference. Every load except
 * the type-code one is guarded by Filled and returns without touching the database while Filled
 * reports true. Commits always pass the typed data set to the data access object.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;
using System.Data.Common;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Holder of the OrganisationData DataSet
    /// </summary>
    public class OrganisationDataSetHolder : DataSetHolder {

        private OrganisationData organisationData;


        public OrganisationDataSetHolder(IDataAccess dataaccess) : base(dataaccess) {}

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
                if (organisationData == null) organisationData = new OrganisationData();
                return organisationData;
            }
        }

        public OrganisationData OrganisationData {
            get {
                if (organisationData == null) organisationData = new OrganisationData();
                return organisationData;
            }
        }

        public override void Fill(Guid oid) {
            // Skips the load when Filled reports true.
            if (!Filled) GetDataAccess().Fill(oid, (OrganisationData)DataSet);
        }

        public override void Fill() {
            if (!Filled) GetDataAccess().Fill((OrganisationData)DataSet);
            // Runs outside the guard, so it is assigned whether or not the load took place.
            Filled = true;
        }


        public void FillByTypeCode(String code) {
            // Not guarded by Filled, so it loads on every call; the data access overload takes the
            // data set first and the code second.
            GetDataAccess().Fill((OrganisationData)DataSet, code);       
        }


        public void Fill(string name) {
            // Loads by name; the Guid overload loads by object id instead.
            if (!Filled) GetDataAccess().Fill(name, (OrganisationData)DataSet);
        }

        public void FillByShortName(string shortName) {
            // Uses the same Filled guard as the other fills.
            if (!Filled) GetDataAccess().FillByShortName(shortName, (OrganisationData)DataSet);
        }

        protected override void doFillFromReference(string table, string storedProcedure, System.Guid oid, bool trioving) {
            // Passes the property, so the data set is created if nothing touched DataSet or
            // OrganisationData first.
            if(!Filled) GetDataAccess().FillFromReference(table, storedProcedure, oid, DataSet);
        }

        protected override void doCommit(DbTransaction tx, string user, CommitMode mode) {
            GetDataAccess().CommitChanges((OrganisationData)DataSet, tx, mode);           
        }
    }
}
