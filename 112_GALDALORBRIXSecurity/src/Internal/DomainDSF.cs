/*
 * Creates, updates, validates and deletes domain rows, each with a name, description, alias,
 * Windows name and system flag. New and the two-argument Create are internal, so callers may build
 * or fill a row themselves and then pass it to Create. That Create assigns a C_OID if one is
 * missing, validates the row and adds it to CDomainTable. Delete throws InvalidOperationException
 * while the domain still has org units.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class DomainDSF
    {
        /// <summary>
        /// Only the id and the alias are required; the name may be null or empty.
        /// </summary>
        internal static void Validate(Data.CDomain dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0,
                            "Alias must be set");
        }

        /// <summary>
        /// No null check on ds here; New performs it before any field is set.
        /// </summary>
        internal static Data.CDomain Create(
            Data ds,
            string userId,
            string name,
            string description,
            string alias,
            string windowsName,
            bool system
            )
        {
            Data.CDomain cDomain = New(ds, userId);
            cDomain.BeginEdit();
            cDomain.mName = name;
            cDomain.mDescription = description;
            cDomain.mAlias = alias;
            cDomain.mWindowsName = windowsName;
            cDomain.mSystem = system;
            cDomain.EndEdit();
            Create(ds, cDomain);
            return cDomain;
        }

        /// <summary>
        /// Copies every editable field, including mSystem; the target keeps its C_OID and C_UID.
        /// </summary>
        internal static void UpdateAttributes(Data.CDomain toDomain, Data.CDomain fromDomain)
        {

            toDomain.BeginEdit();
            toDomain.mName = fromDomain.mName;
            toDomain.mDescription = fromDomain.mDescription;
            toDomain.mAlias = fromDomain.mAlias;
            toDomain.mWindowsName = fromDomain.mWindowsName;
            toDomain.mSystem = fromDomain.mSystem;
            toDomain.EndEdit();
            Validate(toDomain);
        }

        internal static void Delete(Data ds, Guid domainId)
        {
            string message;
            if (!CanDelete(ds, domainId, out message))
                throw new InvalidOperationException(message);

            Data.CDomain cDomain
                = ds.CDomainTable.FindByC_OID(domainId);
            cDomain.Delete();
        }

        internal static bool CanDelete(Data ds, Guid domainId,
                                       out string message)
        {
            message = "";
            Data.CDomain cDomain = ds.CDomainTable.FindByC_OID(domainId);
            if (cDomain.rCOrgUnitsSet().Length > 0)
            {
                message = "A Domain with Org Units cannot be deleted";
                return false;
            }
            return true;
        }

        internal static Data.CDomain Create(Data ds, Data.CDomain dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            // Covers rows built outside New whose C_OID was never set; a row from New keeps its
            // existing id.
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            Validate(dr);
            ds.CDomainTable.AddCDomain(dr);
            return dr;
        }

        internal static Data.CDomain New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.CDomain dr = ds.CDomainTable.NewCDomain();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }
    }
}
