/*
 * Maps organisation units, the "g" kind of the shared party table, onto OrganisationUnit objects.
 * Finding by Oid and loading go through the abstract party mapper. Listing fills the table by type
 * code and adds the unit of work's new units.
 */
using System;
using System.Data;


namespace GALDALOR.BRIX.BRUM
{
    #region OrganisationUnitMapper

    public class OrganisationUnitMapper : AbstractPartyMapper, IOrganisationUnitFinder
    {
        public const string TYPE_CODE = "g";

        public OrganisationUnitMapper(DA.OrganisationDataSetHolder dataSetHolder, MapperRegistry mapperRegistry)
            : base(dataSetHolder, mapperRegistry) { }

        private DA.OrganisationDataSetHolder OrganisationDataSetHolder
        {
            get { return (DA.OrganisationDataSetHolder)base.DataSetHolder; }
        }

        public override string TypeCode
        {
            get { return TYPE_CODE; }
        }

        public OrganisationUnit Find(Guid oid)
        {
            return (OrganisationUnit)AbstractFind(oid);
        }

        public override IBusinessObject CreateBusinessObject(Guid oid)
        {
            return new OrganisationUnit(oid, MapperRegistry.UnitOfWork);
        }

        /// <summary>
        /// Finds all organisation units in database
        /// </summary>
        public override ItemList<IBusinessObject> Find()
        {
            ItemList<IBusinessObject> persons = new ItemList<IBusinessObject>();
            // The table is shared with persons and posts, so rows loaded by other mappers may
            // already be present. The loop therefore checks mTypeCode again and keeps only "g"
            // rows.
            OrganisationDataSetHolder.FillByTypeCode(TYPE_CODE);
            for (int i = 0; i < Table.Rows.Count; i++)
            {
                DataRow row = Table.Rows[i];
                if ((string)row["mTypeCode"] == TypeCode)
                    persons.Add(Find((Guid)row["C_OID"]));
            }
            // New units from the unit of work are appended after the ones found in the table.
            foreach (IBusinessObject obj in MapperRegistry.UnitOfWork.NewObjects.Values)
            {
                OrganisationUnit post = obj as OrganisationUnit;
                if (post != null)
                    persons.Add(post);
            }
            return persons;
        }

        /// <summary>
        /// Adds nothing to the base load, so units get exactly the fields and collections
        /// AbstractPartyMapper.DoLoad sets up.
        /// </summary>
        public override void DoLoad(IBusinessObject obj, DataRow row)
        {
            base.DoLoad(obj, row);
        }
    }

    #endregion
}
