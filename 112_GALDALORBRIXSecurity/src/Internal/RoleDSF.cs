/*
 * Creates, updates, validates and deletes role rows with a name, description, alias and system
 * flag. Create takes a row from New with a fresh C_OID and user id and fills the fields in one
 * edit block. It then passes the row to the private Create, which validates it and adds it to
 * CRoleTable. UpdateAttributes copies the same four fields and revalidates. Delete throws
 * InvalidOperationException when CanDelete finds the role still assigned to an org unit or to
 * groups.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

           
namespace GALDALOR.BRIX.Security.Internal
{
    internal static class RoleDSF
    {
        /// <summary>
        /// The name, the alias and the id must all be non-empty; the description is optional.
        /// </summary>
        internal static void Validate(Data.CRole dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mName != null && dr.mName.Length > 0,
                            "Name must be set");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0,
                            "Alias must be set");
        }

        internal static Data.CRole Create(
            Data ds,
            string userId,
            string name,
            string description,
            string alias,
            bool system
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.CRole cRole = New(ds, userId);
            cRole.BeginEdit();
            cRole.mName = name;
            cRole.mDescription = description;
            cRole.mAlias = alias;
            cRole.mSystem = system;
            cRole.EndEdit();
            Create(ds, cRole);
            return cRole;
        }

        /// <summary>
        /// The target keeps its C_OID and C_UID; only the four editable fields are overwritten.
        /// </summary>
        internal static void UpdateAttributes(Data.CRole toRole, Data.CRole fromRole)
        {

            toRole.BeginEdit();
            toRole.mName = fromRole.mName;
            toRole.mDescription = fromRole.mDescription;
            toRole.mAlias = fromRole.mAlias;
            toRole.mSystem = fromRole.mSystem;
            toRole.EndEdit();
            Validate(toRole);
        }

        internal static void Delete(Data ds, Guid roleId)
        {
            string message;
            if (!CanDelete(ds, roleId, out message))
                throw new InvalidOperationException(message);

            Data.CRole cRole
                = ds.CRoleTable.FindByC_OID(roleId);
            cRole.Delete();
        }

        /// <summary>
        /// Org unit assignments are checked before group assignments, so a role with both returns
        /// false with the org unit message.
        /// </summary>
        internal static bool CanDelete(Data ds, Guid roleId,
                                       out string message)
        {
            message = "";
            Data.CRole cRole = ds.CRoleTable.FindByC_OID(roleId);
            if (cRole.rRAssignedToOUSet().Length > 0)
            {
                message = "A role assigned to an OrgUnit cannot be deleted";
                return false;
            }
            if (cRole.rRForGroupSet().Length > 0)
            {
                message = "A role with groups assigned to it cannot be deleted";
                return false;
            }
            return true;
        }

        private static Data.CRole Create(Data ds, Data.CRole dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            dr.BeginEdit();
            // A row from New already has an id and keeps it; only an empty C_OID gets a new one.
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            // The checks run on the detached row, before AddCRole.
            Validate(dr);
            ds.CRoleTable.AddCRole(dr);
            return dr;
        }

        private static Data.CRole New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.CRole dr = ds.CRoleTable.NewCRole();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }
    }
}
