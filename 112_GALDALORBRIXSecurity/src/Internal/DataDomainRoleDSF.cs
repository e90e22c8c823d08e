/*
 * Adds and removes link rows joining a role to a data domain. The rows carry only the two keys.
 * Create sets them inside an edit block, validates them and adds the row to RRole_inDomainTable,
 * and Delete looks the row up by the pair.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class DataDomainRoleDSF
    {
        internal static void Validate(Data.RRole_inDomain dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(dr.rInDomain != Guid.Empty,
                            "Domain ID is empty");
            BSAssert.Assert(dr.rRole != Guid.Empty,
                            "Role ID is empty");
        }

        internal static Data.RRole_inDomain Create(
            Data ds,
            Guid domainId,
            Guid roleId
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.RRole_inDomain dr = New(ds);
            dr.BeginEdit();
            dr.rInDomain = domainId;
            dr.rRole = roleId;
            dr.EndEdit();
            Create(ds, dr);
            return dr;
        }

        internal static void Delete(Data ds, Guid domainId, Guid roleId)
        {
            Data.RRole_inDomain dr
                = ds.RRole_inDomainTable.FindByrRolerInDomain(roleId, domainId);
            dr.Delete();
        }

        private static Data.RRole_inDomain Create(Data ds, Data.RRole_inDomain dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            // Validation happens on the detached row, before it joins the table.
            Validate(dr);
            ds.RRole_inDomainTable.AddRRole_inDomain(dr);
            return dr;
        }

        private static Data.RRole_inDomain New(Data ds)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.RRole_inDomain dr = ds.RRole_inDomainTable.NewRRole_inDomain();
            return dr;
        }
    }
}
