/*
 * Creates, updates, validates and deletes org unit category rows, which hold a name, description
 * and alias. Create gets a row with a fresh C_OID and user id from New and sets the three fields.
 * It then hands the row to the private Create for validation and insertion into
 * COrgUnitCategoryTable. UpdateAttributes copies the same three fields between rows. Delete first
 * asks CanDelete, which blocks removal while org units, domains or roles are still assigned, and
 * throws InvalidOperationException with its message.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class OrgUnitCategoryDSF
    {
        /// <summary>
        /// Requires only a non-empty C_OID and alias; the name is optional.
        /// </summary>
        internal static void Validate(Data.COrgUnitCategory dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(!dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0,
                            "Alias must be set");
        }

        internal static Data.COrgUnitCategory Create(
            Data ds,
            string userId,
            string name,
            string description,
            string alias
            )
        {
            // ds is checked inside New, before the row is edited.
            Data.COrgUnitCategory cOrgUnitCategory = New(ds, userId);
            cOrgUnitCategory.BeginEdit();
            cOrgUnitCategory.mName = name;
            cOrgUnitCategory.mDescription = description;
            cOrgUnitCategory.mAlias = alias;
            cOrgUnitCategory.EndEdit();
            Create(ds, cOrgUnitCategory);
            return cOrgUnitCategory;
        }

        internal static void UpdateAttributes(
            Data.COrgUnitCategory toOrgUnitCategory,
            Data.COrgUnitCategory fromOrgUnitCategory)
        {
            // The target keeps its C_OID and C_UID; only the three descriptive fields change, and
            // the result is validated afterwards.
            toOrgUnitCategory.BeginEdit();
            toOrgUnitCategory.mName = fromOrgUnitCategory.mName;
            toOrgUnitCategory.mDescription = fromOrgUnitCategory.mDescription;
            toOrgUnitCategory.mAlias = fromOrgUnitCategory.mAlias;
            toOrgUnitCategory.EndEdit();
            Validate(toOrgUnitCategory);
        }

        internal static void Delete(Data ds, Guid orgUnitCategoryId)
        {
            string message;
            if (!CanDelete(ds, orgUnitCategoryId, out message))
                throw new InvalidOperationException(message);

            Data.COrgUnitCategory cOrgUnitCategory = ds.COrgUnitCategoryTable.FindByC_OID(orgUnitCategoryId);
            cOrgUnitCategory.Delete();
        }

        /// <summary>
        /// Checks run in the order org units, domains, roles and stop at the first non-empty set. A
        /// category assigned to two org units and one role reports only the org unit message.
        /// </summary>
        internal static bool CanDelete(Data ds, Guid orgUnitCategoryId,
                                       out string message)
        {
            message = "";
            Data.COrgUnitCategory cOrgUnitCategory = ds.COrgUnitCategoryTable.FindByC_OID(orgUnitCategoryId);
            if (cOrgUnitCategory.rRAssignedToOUSet().Length > 0)
            {
                message = "An OrgUnitCategory that has OUs assigned cannot be deleted";
                return false;
            }
            if (cOrgUnitCategory.rRDomainsSet().Length > 0)
            {
                message = "An OrgUnitCategory that has Domains assigned cannot be deleted";
                return false;
            }
            if (cOrgUnitCategory.rRRolesSet().Length > 0)
            {
                message = "An OrgUnitCategory that has Roles assigned cannot be deleted";
                return false;
            }
            return true;
        }

        private static Data.COrgUnitCategory Create(Data ds, Data.COrgUnitCategory dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            // Keeps an id set by New; only an empty C_OID is replaced.
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            // Validating before AddCOrgUnitCategory keeps the checks on the detached row.
            Validate(dr);
            ds.COrgUnitCategoryTable.AddCOrgUnitCategory(dr);
            return dr;
        }

        private static Data.COrgUnitCategory New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.COrgUnitCategory dr = ds.COrgUnitCategoryTable.NewCOrgUnitCategory();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }
    }
}
