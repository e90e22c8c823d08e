/*
 * Adds and removes link rows joining an org unit to a data domain. These rows have no C_OID or
 * user id of their own and are found by their pair of keys. Create validates both keys before
 * adding the row to ROrgUnit_domainsTable.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class DataDomainOrgUnitDSF
    {
        internal static void Validate(Data.ROrgUnit_domains dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(dr.rDomains != Guid.Empty,
                            "Domain ID is empty");
            BSAssert.Assert(dr.rOrgUnits != Guid.Empty,
                            "OrgUnit ID is empty");
        }

        internal static Data.ROrgUnit_domains Create(
            Data ds,
            Guid domainId,
            Guid orgUnitId
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.ROrgUnit_domains dr = New(ds);
            dr.BeginEdit();
            dr.rDomains = domainId;
            dr.rOrgUnits = orgUnitId;
            dr.EndEdit();
            Create(ds, dr);
            return dr;
        }

        internal static void Delete(Data ds, Guid domainId, Guid orgUnitId)
        {
            Data.ROrgUnit_domains dr
                = ds.ROrgUnit_domainsTable.FindByrOrgUnitsrDomains(orgUnitId, domainId);
            dr.Delete();
        }

        private static Data.ROrgUnit_domains Create(Data ds, Data.ROrgUnit_domains dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            // With no id of its own to fill, validation is the only step before the row is added.
            Validate(dr);
            ds.ROrgUnit_domainsTable.AddROrgUnit_domains(dr);
            return dr;
        }

        private static Data.ROrgUnit_domains New(Data ds)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.ROrgUnit_domains dr = ds.ROrgUnit_domainsTable.NewROrgUnit_domains();
            return dr;
        }
    }
}
