/*
 * Creates, updates, validates and deletes group rows in the security DataSet. Each group belongs
 * to one org unit through rInOU and also stores copies of the domain and org unit aliases. Create
 * takes a row from New with a fresh C_OID and user id and sets every field in one edit block. It
 * then passes the row to the private Create, which validates it and adds it to CGroupTable. Delete
 * refuses, through CanDelete, a group that still has users.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

           
namespace GALDALOR.BRIX.Security.Internal
{
    internal static class GroupDSF
    {
        /// <summary>
        /// Besides the id and the alias, the org unit link rInOU must be non-empty.
        /// </summary>
        internal static void Validate(Data.CGroup dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.mAlias != null && dr.mAlias.Length > 0,
                            "Alias must be set");
            BSAssert.Assert(! dr.rInOU.Equals(Guid.Empty),
                            "The OrgUnit relation must be set");
        }

        internal static Data.CGroup Create(
            Data ds,
            Guid orgUnitId,
            string domainAlias,
            string orgUnitAlias,
            string userId,
            string name,
            string description,
            string alias,
            string responsible,
            bool administrator,
            bool inheritRoles,
            bool active
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.CGroup cGroup = New(ds, userId);
            cGroup.BeginEdit();
            cGroup.rInOU = orgUnitId;
            cGroup.mName = name;
            cGroup.mDescription = description;
            cGroup.mDomainAlias = domainAlias;
            cGroup.mOuAlias = orgUnitAlias;
            cGroup.mAlias = alias;
            cGroup.mResponsible = responsible;
            cGroup.mAdministrator = administrator;
            cGroup.mInheritRoles = inheritRoles;
            cGroup.mActive = active;
            cGroup.EndEdit();
            Create(ds, cGroup);
            return cGroup;
        }

        /// <summary>
        /// Copies name, description, alias, responsible and the three flags. The target's rInOU and
        /// its stored domain and org unit aliases are left as they are, so this method does not
        /// move a group to another org unit.
        /// </summary>
        internal static void UpdateAttributes(Data.CGroup toGroup, Data.CGroup fromGroup)
        {

            toGroup.BeginEdit();
            toGroup.mName = fromGroup.mName;
            toGroup.mDescription = fromGroup.mDescription;
            toGroup.mAlias = fromGroup.mAlias;
            toGroup.mResponsible = fromGroup.mResponsible;
            toGroup.mAdministrator = fromGroup.mAdministrator;
            toGroup.mInheritRoles = fromGroup.mInheritRoles;
            toGroup.mActive = fromGroup.mActive;
            toGroup.EndEdit();
            Validate(toGroup);
        }

        internal static void Delete(Data ds, Guid groupId)
        {
            string message;
            if (!CanDelete(ds, groupId, out message))
                throw new InvalidOperationException(message);

            Data.CGroup cGroup
                = ds.CGroupTable.FindByC_OID(groupId);
            cGroup.Delete();
        }

        /// <summary>
        /// Only the group's user links from rRHasUserSet are checked; a group with even one member
        /// row returns false with the users message.
        /// </summary>
        internal static bool CanDelete(Data ds, Guid groupId,
                                       out string message)
        {
            message = "";
            Data.CGroup cGroup = ds.CGroupTable.FindByC_OID(groupId);
            if (cGroup.rRHasUserSet().Length > 0)
            {
                message = "A group that has users cannot be deleted";
                return false;
            }
            return true;
        }

        private static Data.CGroup Create(Data ds, Data.CGroup dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            // An empty C_OID gets a new id; a row from New already has one and keeps it.
            dr.BeginEdit();
            if (dr.C_OID == Guid.Empty) dr.C_OID = Guid.NewGuid();
            dr.EndEdit();
            Validate(dr);
            ds.CGroupTable.AddCGroup(dr);
            return dr;
        }

        private static Data.CGroup New(Data ds, string userId)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.CGroup dr = ds.CGroupTable.NewCGroup();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            return dr;
        }
    }
}
