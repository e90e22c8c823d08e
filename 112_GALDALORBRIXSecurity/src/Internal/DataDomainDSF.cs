/*
 * Creates, updates, validates and deletes data-domain rows in the security typed DataSet. The
 * public Create gets a detached row from New, which gives it a fresh C_OID and the creating user
 * id. It then fills the fields inside a BeginEdit/EndEdit block and hands the row to the private
 * Create, which validates it and adds it to CDataDomainTable. UpdateAttributes copies the editable
 * fields from one row onto another and revalidates the target. Delete runs CanDelete first and
 * throws InvalidOperationException with its message while filters, access schemes or items still
 * belong to the domain.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

           
namespace GALDALOR.BRIX.Security.Internal
{
    internal static class DataDomainDSF
    {
        /// <summary>
        /// Requires a non-empty C_OID, name and alias; description and the concept fields may be
        /// null or empty.
        /// </summary>
        internal static void Validate(Data.CDataDomain dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mName != null && dr.mName.Length > 0,
                            "Name must be set");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0,
                            "Alias must be set");
        }

        internal static Data.CDataDomain Create(
            Data ds,
            string userId,
            string name,
            string description,
            string alias,
            string conceptName,
            string conceptLocation,
            bool active
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            // New fills C_OID and C_UID before any field is set, so the empty-id check in the
            // private Create finds the id already present.
            Data.CDataDomain cDataDomain = New(ds, userId);
            cDataDomain.BeginEdit();
            cDataDomain.mName = name;
            cDataDomain.mDescription = description;
            cDataDomain.mAlias = alias;
            cDataDomain.mConceptName = conceptName;
            cDataDomain.mConceptLocation = conceptLocation;
            cDataDomain.mActive = active;
            cDataDomain.EndEdit();
            Create(ds, cDataDomain);
            return cDataDomain;
        }

        /// <summary>
        /// Copies name, description, alias, concept fields and the active flag; the target keeps
        /// its own C_OID and C_UID.
        /// </summary>
        internal static void UpdateAttributes(Data.CDataDomain toDomain, Data.CDataDomain fromDomain)
        {

            toDomain.BeginEdit();
            toDomain.mName = fromDomain.mName;
            toDomain.mDescription = fromDomain.mDescription;
            toDomain.mAlias = fromDomain.mAlias;
            toDomain.mConceptName = fromDomain.mConceptName;
            toDomain.mConceptLocation = fromDomain.mConceptLocation;
            toDomain.mActive = fromDomain.mActive;
            toDomain.EndEdit();
            Validate(toDomain);
        }

        internal static void Delete(Data ds, Guid domainId)
        {
            string message;
            if (!CanDelete(ds, domainId, out message))
                throw new InvalidOperationException(message);

            Data.CDataDomain cDataDomain
                = ds.CDataDomainTable.FindByC_OID(domainId);
            cDataDomain.Delete();
        }

        internal static bool CanDelete(Data ds, Guid domainId,
                                       out string message)
        {
            // Checks run in the order filters, access schemes, items and stop at the first
            // non-empty set, so a domain with both filters and items reports only the filters
            // message.
            message = "";
            Data.CDataDomain cDataDomain = ds.CDataDomainTable.FindByC_OID(domainId);
            if (cDataDomain.rCFiltersSet().Length > 0)
            {
                message = "A Data Domain that has filters cannot be deleted";
                return false;
            }
            if (cDataDomain.rCAccessSchemesSet().Length > 0)
            {
                message = "A Data Domain that has access schemes cannot be deleted";
                return false;
            }
            if (cDataDomain.rCItemsSet().Length > 0)
            {
                message = "A Data Domain that has items cannot be deleted";
                return false;
            }
            return true;
        }

        private static Data.CDataDomain Create(Data ds, Data.CDataDomain dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            // Fills C_OID only while it is still empty, leaving an id already given by New in
            // place.
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            // Validation comes before AddCDataDomain, so the checks run on the row while it is
            // still detached from the table.
            Validate(dr);
            ds.CDataDomainTable.AddCDataDomain(dr);
            return dr;
        }

        private static Data.CDataDomain New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.CDataDomain dr = ds.CDataDomainTable.NewCDataDomain();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }
    }
}
