/*
 * Manages rows linking a group to a data domain; each row has its own C_OID, a creating user and
 * an inherits-access flag. Create sets the two foreign keys and the flag on a row from New. The
 * private Create then validates that row and adds it to CGroupInDomainTable. UpdateAttributes
 * changes only the flag, and FindByrDomainrGroup locates a link by its two keys by scanning the
 * table.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class DataDomainGroupDSF
    {
        /// <summary>
        /// Only checks that the two foreign keys are non-empty; they are not looked up in the
        /// domain or group tables.
        /// </summary>
        internal static void Validate(Data.CGroupInDomain dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(dr.rInDomain != Guid.Empty,
                            "Domain ID is empty");
            BSAssert.Assert(dr.rGroup != Guid.Empty,
                            "Group ID is empty");
        }

        internal static Data.CGroupInDomain Create(
            Data ds,
            string userId,
            Guid domainId,
            Guid groupId,
            bool inheritsAccess
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.CGroupInDomain cGroupInDomain = New(ds, userId);
            cGroupInDomain.BeginEdit();
            cGroupInDomain.mInheritsAccess = inheritsAccess;
            cGroupInDomain.rInDomain = domainId;
            cGroupInDomain.rGroup = groupId;
            cGroupInDomain.EndEdit();
            Create(ds, cGroupInDomain);
            return cGroupInDomain;
        }

        internal static void Delete(Data ds, Guid groupDomainId)
        {
            Data.CGroupInDomain cGroupInDomain
                = ds.CGroupInDomainTable.FindByC_OID(groupDomainId);
            cGroupInDomain.Delete();
        }

        /// <summary>
        /// Only mInheritsAccess is copied; the domain and group keys of the target stay as they
        /// are.
        /// </summary>
        internal static void UpdateAttributes(Data.CGroupInDomain toGroupInDomain,
                                     Data.CGroupInDomain fromGroupInDomain)
        {
            toGroupInDomain.BeginEdit();
            toGroupInDomain.mInheritsAccess = fromGroupInDomain.mInheritsAccess;
            toGroupInDomain.EndEdit();
            Validate(toGroupInDomain);
        }

        private static Data.CGroupInDomain Create(Data ds, Data.CGroupInDomain dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            Validate(dr);
            ds.CGroupInDomainTable.AddCGroupInDomain(dr);
            return dr;
        }

        private static Data.CGroupInDomain New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.CGroupInDomain dr = ds.CGroupInDomainTable.NewCGroupInDomain();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }

        /// <summary>
        /// Returns the first row whose group and domain both match, or null when none does. If
        /// either id is Guid.Empty the scan is skipped and null is returned at once. The scan
        /// visits rows in table order, so its cost grows with the size of the table.
        /// </summary>
        internal static Data.CGroupInDomain FindByrDomainrGroup(
            Data ds, Guid domainId, Guid groupId)
        {
            Data.CGroupInDomain dr = null;
            if (groupId != Guid.Empty && domainId != Guid.Empty)
            {
                foreach (Data.CGroupInDomain dataRow in ds.CGroupInDomainTable)
                {
                    if (dataRow.rGroup == groupId && dataRow.rInDomain == domainId)
                    {
                        dr = dataRow;
                        break;
                    }
                }
            }
            return dr;
        }

    }
}
