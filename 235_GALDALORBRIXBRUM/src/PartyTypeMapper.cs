/*
 * Maps party types, stored in the CPartyType table of a separate knowledge data set. Finding by
 * name tries the unit of work's new objects, then the loaded rows, then a full fill followed by
 * one more search. Loading resolves the super type by Oid and attaches a loader for sub-types
 * keyed by this type's Oid through rSuper. Saving writes the name and the super-type reference
 * back.
 */
using System;
using System.Data;


using GALDALOR.BRIX.BRUM.DA;

namespace GALDALOR.BRIX.BRUM
{
    #region PartyTypeMapper

    public class PartyTypeMapper : Mapper, IPartyTypeFinder
    {
        public const string TYPE_CODE = "pt";

        public override string TypeCode { get { return TYPE_CODE; } }

        public PartyTypeMapper(OrganisationKnownledgeDataSetHolder dataSetHolder, MapperRegistry mapperRegistry) : base(dataSetHolder, mapperRegistry) {}

        private OrganisationKnownledgeDataSetHolder OrganisationKnownledgeDataSetHolder
        {
            get { return (OrganisationKnownledgeDataSetHolder)base.DataSetHolder; }
        }

        protected override DataTable Table
        {
            get { return OrganisationKnownledgeDataSetHolder.OrganisationKnownledgeData.CPartyTypeTable; }
        }

        public PartyType Find(Guid oid)
        {
            return (PartyType)AbstractFind(oid);
        }

        private PartyType FindInNewObjects(string name)
        {
            foreach (object obj in MapperRegistry.UnitOfWork.NewObjects.Values)
            {
                PartyType partyType = obj as PartyType;
                if (partyType != null)
                {
                    // The comparison uses the invariant culture and is case-sensitive, so "Staff"
                    // and "staff" are different types.
                    if (String.Compare(partyType.Name, name, StringComparison.InvariantCulture) == 0)
                        return partyType;
                }
            }
            return null;
        }

        private PartyType FindInDataSet(string name)
        {
            // Passed in the holder's (table, filter, sort, reference, cache) order, as the task
            // loader also does, the filter is empty, "mName" is in the sort slot and the name is
            // in the reference slot. The first row returned is resolved by its Oid.
            DataRow[] dataRows = OrganisationKnownledgeDataSetHolder.FindRowsInDataSet(Table, "", "mName", name, Cache);
            if (dataRows.Length != 0)
                return Find((Guid)dataRows[0]["C_OID"]);
            else
                return null;
        }

        public PartyType Find(string name)
        {
            PartyType partyType = FindInNewObjects(name);
            if (partyType != null)
                return partyType;
            else
            {
                partyType = FindInDataSet(name); 
                if (partyType != null)
                    return partyType;
                else
                {
                    // Only after both the new objects and the loaded rows miss is the whole table
                    // filled and searched once more. null is returned if the name is still absent.
                    OrganisationKnownledgeDataSetHolder.Fill();
                    partyType = FindInDataSet(name);
                    return partyType; 
                }
            }
        }

        /// <summary>
        /// Finds all party types in database
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> partyTypes = new ItemList<IBusinessObject>();
            // Unlike the party mappers' Find(), this lists only rows in the filled table and does
            // not add new types from the unit of work.
            OrganisationKnownledgeDataSetHolder.Fill();
            foreach (DataRow row in Table.Rows)
                partyTypes.Add(Find(row) as PartyType);
            return partyTypes;
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new PartyType(oid, MapperRegistry.UnitOfWork);
        }

        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            OrganisationKnownledgeData.CPartyType cPartyType = (OrganisationKnownledgeData.CPartyType)row;
            PartyType partyType = (PartyType)obj;
            partyType.Name = cPartyType.mName;
            // A null rSuper leaves SuperType unset. Otherwise the super type is looked up by Oid
            // through the registry's PartyType mapper.
            if (!cPartyType.IsrSuperNull())
                partyType.SuperType = MapperRegistry.PartyType().Find(cPartyType.rSuper);
            LoadSubTypes(partyType);
        }

        public void LoadSubTypes(PartyType partyType)
        {
            // Unlike the party loaders, no stored procedure is configured. The loader is given
            // only the CPartyType table name, the rSuper column and this type's Oid.
            CollectionLoader<PartyType> subTypesLoader = new CollectionLoader<PartyType>(this, Cache);
            subTypesLoader.TableName = "CPartyType";
            subTypesLoader.CollectionSort = "rSuper";
            subTypesLoader.Reference = partyType.Oid;
            subTypesLoader.Attach(partyType.SubTypes);
        }

        public override void Save(IBusinessObject obj, DataRow row)
        {
            // base.Save runs before the typed row is filled in.
            base.Save(obj, row);
            PartyType partyType = (PartyType)obj;
            OrganisationKnownledgeData.CPartyType cPartyType = (OrganisationKnownledgeData.CPartyType)row;
            cPartyType.mName = partyType.Name;
            // When SuperType is null, rSuper is set to null, so clearing a super type is
            // written back.
            if (partyType.SuperType != null)
                cPartyType.rSuper = partyType.SuperType.Oid;
            else
                cPartyType.SetrSuperNull();
        }
    }

    #endregion
}
