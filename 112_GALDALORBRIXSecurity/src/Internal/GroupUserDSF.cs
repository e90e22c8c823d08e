/*
 * Adds and removes membership rows linking a user to a group. The rows hold only the group key
 * rMemberOf and the user key rHasUser. Create validates both keys before adding the row to
 * RGroup_hasUserTable.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class GroupUserDSF
    {
        internal static void Validate(Data.RGroup_hasUser dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(dr.rMemberOf != Guid.Empty,
                            "Group ID is empty");
            BSAssert.Assert(dr.rHasUser != Guid.Empty,
                            "User ID is empty");
        }

        internal static Data.RGroup_hasUser Create(
            Data ds,
            Guid groupId,
            Guid userId
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.RGroup_hasUser dr = New(ds);
            dr.BeginEdit();
            dr.rHasUser = userId;
            dr.rMemberOf = groupId;
            dr.EndEdit();
            Create(ds, dr);
            return dr;
        }

        internal static void Delete(Data ds, Guid groupId, Guid userId)
        {
            // The lookup takes the group id first, then the user id. When no such membership
            // exists it yields null and nothing is deleted, so removing a missing membership does
            // nothing.
            Data.RGroup_hasUser dr
                = ds.RGroup_hasUserTable.FindByrMemberOfrHasUser(groupId, userId);
            if (dr != null)
                dr.Delete();
        }

        private static Data.RGroup_hasUser Create(Data ds, Data.RGroup_hasUser dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            // Validation runs before the add, so it checks the detached row.
            Validate(dr);
            ds.RGroup_hasUserTable.AddRGroup_hasUser(dr);
            return dr;
        }

        private static Data.RGroup_hasUser New(Data ds)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.RGroup_hasUser dr = ds.RGroup_hasUserTable.NewRGroup_hasUser();
            return dr;
        }
    }
}
