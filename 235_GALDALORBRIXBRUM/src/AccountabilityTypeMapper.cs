/*
 * Maps AccountabilityType business objects to rows of the CAccountabilityType table, and to two
 * association tables that link each type to party types as commisioners and as responsibles.
 * Lookups by oid go through AbstractFind from the Mapper base. Lookups by name check the unit of
 * work's new objects first, then the dataset, then fill the dataset and check again. Loading
 * copies the name and super type and attaches association loaders to the two collections. Saving
 * writes the name and super type and, for each loaded collection, deletes the stored association
 * rows and adds one row per current member.
 */
using System;
using System.Data;
using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    public class AccountabilityTypeMapper : Mapper, IAccountabilityTypeFinder
    {
        public const string TYPE_CODE = "a";
        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public AccountabilityTypeMapper(AccountabilityKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry)
        {
        }

        /// <summary>
        /// Casts the holder given to the constructor back to its accountability-knowledge type so
        /// the typed tables can be reached.
        /// </summary>
        private AccountabilityKnownledgeDataSetHolder AccountabilityKnownledgeDataSetHolder
        {
            get { return (AccountabilityKnownledgeDataSetHolder) DataSetHolder; }
        }

        protected override DataTable Table
        {
		    get { return AccountabilityKnownledgeDataSetHolder.AccountabilityKnownledgeData.CAccountabilityTypeTable; }
        }

        public AccountabilityType Find(Guid oid)
        {
            return (AccountabilityType)AbstractFind(oid);
        }

        /// <summary>
        /// Scans every object the unit of work holds as new, using string.Compare, which is
        /// culture-sensitive and case-sensitive. It returns the first AccountabilityType with an
        /// equal name, or null when none matches.
        /// </summary>
        private AccountabilityType FindInNewObjects(string name)
        {
            // hack on the newObjects...
            IdentityMap newObjects = MapperRegistry.UnitOfWork.NewObjects;
            foreach (IBusinessObject business in newObjects.Values)
            {
                if (business is AccountabilityType) 
                {
                    AccountabilityType accountabilityType = (AccountabilityType) business;
                    if (string.Compare(accountabilityType.Name, name) == 0)
                        return accountabilityType;
                }
            }
            return null;
        }

        private AccountabilityType FindInDataSet(string name)
        {
            // Searches the mName column with this mapper's Cache. When several rows match, only
            // the first row's C_OID is used, and that oid is resolved through Find(Guid).
            DataRow[] rows = DataSetHolder.FindRowsInDataSet(Table, "", "mName", name, Cache);
            if (rows.Length > 0)
                return Find((Guid)rows[0]["C_OID"]);
            return null;
        }

        /// <summary>
        /// Take a name that is not yet in the dataset: the new-objects scan and the first dataset
        /// search both return null, Fill() reloads the holder, and the second search finds the row.
        /// A name that exists nowhere still costs a full Fill and then returns null.
        /// </summary>
        public AccountabilityType Find(string name)
        {
            AccountabilityType accountabilityType = FindInNewObjects(name);
            if (accountabilityType != null) return accountabilityType;
            accountabilityType = FindInDataSet(name);
            if (accountabilityType != null) return accountabilityType;
            AccountabilityKnownledgeDataSetHolder.Fill();
            accountabilityType = FindInDataSet(name);
            return accountabilityType;
        }

        /// <summary>
        /// Unlike the name lookup, this never calls Fill. Only rows already in the table are
        /// returned, after the new AccountabilityType objects.
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> list = new ItemList<IBusinessObject>();
            // Add all the new objects to the query result, cause they will not be found in the
            // DataSet. Only the one in the DataSet will be returned below.
            foreach (IBusinessObject business in MapperRegistry.UnitOfWork.NewObjects.Values)
            {
                AccountabilityType accountabilityType = business as AccountabilityType;
                if (accountabilityType != null)
                    list.Add(accountabilityType);
            }

            // Add the objects from the DataSet
            foreach (DataRow row in Table.Rows)
                list.Add(Find(row));

            return list;
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new AccountabilityType(oid, MapperRegistry.UnitOfWork);
        }

        /// <summary>
        /// Copies mName. rSuperType is resolved through Find(Guid) only when the column is not
        /// null, so a type without a super type keeps SuperType unassigned. Loaders for the two
        /// party-type collections are then attached.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            GALDALOR.BRIX.BRUM.DA.AccountabilityKnownledgeData.CAccountabilityType accountabilityRow = (GALDALOR.BRIX.BRUM.DA.AccountabilityKnownledgeData.CAccountabilityType) row;

            AccountabilityType accountabilityType = (AccountabilityType) obj;
            accountabilityType.Name = accountabilityRow.mName;
            if (!accountabilityRow.IsrSuperTypeNull())
                accountabilityType.SuperType = Find(accountabilityRow.rSuperType);

            LoadCommisioners(accountabilityType);
            LoadResponsibles(accountabilityType);
        }

        public void LoadCommisioners(AccountabilityType accountabilityType)
        {
            // Builds a PartyType association loader on the commisioners table, with its stored
            // procedure, this type's oid as reference and rCommisiones as sort column.
            // rCommisiones is the same owner column that CommisionerRows matches on when saving.
            AssociationTableLoader<PartyType> accountabilityTypeLoader = new AssociationTableLoader<PartyType>(DataSetHolder, MapperRegistry.PartyType(), Cache);
            accountabilityTypeLoader.Table = AccountabilityKnownledgeDataSetHolder.AccountabilityKnownledgeData.RAccountabilityType_commisionersTable;
            accountabilityTypeLoader.StoredProcedure = "SPXBMR_AccountabilityType_commisioners";
            accountabilityTypeLoader.Reference = accountabilityType.Oid;
            accountabilityTypeLoader.CollectionSort = "rCommisiones";
            accountabilityTypeLoader.Attach(accountabilityType.Commisioners);			
        }

        public void LoadResponsibles(AccountabilityType accountabilityType)
        {
            // Same setup as LoadCommisioners, except the table is given by its dataset name. Here
            // rReports is the column holding the accountability type's oid, matching
            // ResponsibleRows and AddResponsibles.
            AssociationTableLoader<PartyType> accountabilityTypeLoader = new AssociationTableLoader<PartyType>(DataSetHolder, MapperRegistry.PartyType(), Cache);
            accountabilityTypeLoader.TableName = "RPartyType_reports"; // dataset name of the table.
            accountabilityTypeLoader.StoredProcedure = "SPXBMR_AccountabilityType_responsibles";
            accountabilityTypeLoader.Reference = accountabilityType.Oid;
            accountabilityTypeLoader.CollectionSort = "rReports";
            accountabilityTypeLoader.Attach(accountabilityType.Responsibles);
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            // The base save runs first, then the typed row receives the name and the super type.
            base.Save(obj, row);
            AccountabilityType accountabilityType = (AccountabilityType) obj;
            GALDALOR.BRIX.BRUM.DA.AccountabilityKnownledgeData.CAccountabilityType accountabilityRow = (GALDALOR.BRIX.BRUM.DA.AccountabilityKnownledgeData.CAccountabilityType) row;


			accountabilityRow.mName = accountabilityType.Name;
            // A null SuperType clears rSuperType in the row.
            if (accountabilityType.SuperType != null)
			    accountabilityRow.rSuperType = accountabilityType.SuperType.Oid;
            else
                accountabilityRow.SetrSuperTypeNull();


            // A collection that is not loaded is left alone, so its stored association rows are
            // neither deleted nor rewritten. A loaded one is replaced whole: with two stored
            // commisioner rows and three current members, both rows are deleted and three new rows
            // are added.
            if (accountabilityType.Commisioners.IsLoaded)
            {
                DeleteCommisioners(accountabilityType);
                AddCommisioners(accountabilityType);
            }

            if (accountabilityType.Responsibles.IsLoaded)
            {
                DeleteResponsibles(accountabilityType);
                AddResponsibles(accountabilityType);
            }
        }

        /// <summary>
        /// DataRow.Delete marks an existing row as deleted and drops a row that was only added, so
        /// the removals stay among the dataset's pending changes.
        /// </summary>
        private void DeleteCommisioners(AccountabilityType accountabilityType)
        {
            DataRow[] rows = CommisionerRows(accountabilityType.Oid);
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }

        private DataRow[] CommisionerRows(Guid oid)
        {
            // Asks FindRows for rows of the commisioners table matched on rCommisiones with the
            // given oid. The table comes from the holder of the registry's AccountabilityType
            // mapper.
            DataSetHolder dataSetHolder = MapperRegistry.AccountabilityType().DataSetHolder;
            return FindRows(oid, "rCommisiones", dataSetHolder.DataSet.Tables["RAccountabilityType_commisioners"]);
        }

        private void AddCommisioners(AccountabilityType accountabilityType)
        {
            DataSetHolder dataSetHolder = DataSetHolder;
            // Adds one row per member of Commisioners.Data: rCommisiones gets this type's oid and
            // rCommisioners gets the party type's oid. Run right after DeleteCommisioners, this
            // leaves one stored row per current member.
            foreach (PartyType partyType in accountabilityType.Commisioners.Data.Values)
            {
                DataRow row = dataSetHolder.DataSet.Tables["RAccountabilityType_commisioners"].NewRow();
                row["rCommisiones"] = accountabilityType.Oid;
                row["rCommisioners"] = partyType.Oid;
                dataSetHolder.DataSet.Tables["RAccountabilityType_commisioners"].Rows.Add(row);
            }
        }

        private void DeleteResponsibles(AccountabilityType accountabilityType)
        {
            DataRow[] rows = ResponsibleRows(accountabilityType.Oid);
            foreach (DataRow row in rows)
            {
                row.Delete();
            }
        }

        private DataRow[] ResponsibleRows(Guid oid)
        {
            DataSetHolder dataSetHolder = MapperRegistry.AccountabilityType().DataSetHolder;
            return FindRows(oid, "rReports", dataSetHolder.DataSet.Tables["RPartyType_reports"]);
        }

        private void AddResponsibles(AccountabilityType accountabilityType)
        {
            DataSetHolder dataSetHolder = DataSetHolder;
            // Mirrors AddCommisioners for the reports table: rReports gets the accountability
            // type's oid and rResponsibles gets the party type's oid.
            foreach (PartyType partyType in accountabilityType.Responsibles.Data.Values)
            {
                DataRow row = dataSetHolder.DataSet.Tables["RPartyType_reports"].NewRow();
                row["rResponsibles"] = partyType.Oid;
                row["rReports"] = accountabilityType.Oid;
                dataSetHolder.DataSet.Tables["RPartyType_reports"].Rows.Add(row);
            }
        }
    }
}
