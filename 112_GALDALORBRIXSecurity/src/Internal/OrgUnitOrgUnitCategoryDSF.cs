/*
 * Adds and removes rows assigning an org unit category to an org unit. Each row holds only the
 * category key rCategories and the org unit key rAssignedToOU. Create validates both keys and adds
 * the row to ROrgUnitCategory_assignedToOUTable, and Delete finds the row by the pair.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    internal static class OrgUnitOrgUnitCategoryDSF
    {
        internal static void Validate(Data.ROrgUnitCategory_assignedToOU dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(dr.rAssignedToOU != Guid.Empty,
                            "OrgUnit ID is empty");
            BSAssert.Assert(dr.rCategories != Guid.Empty,
                            "OrgUnitCategory ID is empty");
        }

        internal static Data.ROrgUnitCategory_assignedToOU Create(
            Data ds,
            Guid categoryId,
            Guid ouId
            )
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.ROrgUnitCategory_assignedToOU dr = New(ds);
            dr.BeginEdit();
            dr.rCategories = categoryId;
            dr.rAssignedToOU = ouId;
            dr.EndEdit();
            Create(ds, dr);
            return dr;
        }

        internal static void Delete(Data ds, Guid categoryId, Guid ouId)
        {
            // The lookup takes the category first and then the org unit, matching this method's
            // parameters. A pair with no assignment yields null, and nothing is deleted.
            Data.ROrgUnitCategory_assignedToOU dr
                = ds.ROrgUnitCategory_assignedToOUTable.FindByrCategoriesrAssignedToOU(categoryId, ouId);
            if (dr != null)
                dr.Delete();
        }

        private static Data.ROrgUnitCategory_assignedToOU Create(Data ds, Data.ROrgUnitCategory_assignedToOU dr)
        {
            BSAssert.ArgNotNull(ds, "ds");
            BSAssert.ArgNotNull(dr, "dr");

            // Validation runs before the add; no id is generated, because these rows are looked up
            // by their pair of keys.
            Validate(dr);
            ds.ROrgUnitCategory_assignedToOUTable.AddROrgUnitCategory_assignedToOU(dr);
            return dr;
        }

        private static Data.ROrgUnitCategory_assignedToOU New(Data ds)
        {
            BSAssert.ArgNotNull(ds, "ds");
            Data.ROrgUnitCategory_assignedToOU dr = ds.ROrgUnitCategory_assignedToOUTable.NewROrgUnitCategory_assignedToOU();
            return dr;
        }
    }
}
