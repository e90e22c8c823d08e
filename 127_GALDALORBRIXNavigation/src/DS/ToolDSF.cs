/*
 * Factory and lookup helpers for tool rows in the navigation dataset. Create builds a row with a
 * fresh id, empty mandatory strings and its group link, adds it to the table and then checks it
 * with Validate. Delete removes a tool together with its parameter rows. The lookups search by
 * alias or sort a tool's parameters by their order value.
 */
using GALDALOR.BRIX.Basis;
using System;

namespace GALDALOR.BRIX.Navigation.DS
{
    internal static class ToolDSF
    {
        public static void Validate(DSNavigation.CTool row)
        {
            BxAssert.Assert(row != null, "row == null");
            // id
            BxAssert.Assert(!row.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            // mandatory fields
            BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
        }
        
        public static DSNavigation.CTool Create(DSNavigation ds, GALDALOR.BRIX.Navigation.DS.DSNavigation.CMenuGroup group, string alias)
        {
            DSNavigation.CTool row = ds.CToolTable.NewCTool();

            // init id
            row.C_OID = Guid.NewGuid();
            row.mAlias = alias;
            row.C_TSTAMP = null;
            row.C_UID = String.Empty;
            // init mandatory fields
            row.mDescription = String.Empty;
            row.mFileName = String.Empty;
            row.mName = String.Empty;
            
            row.rCGroup = group;

            // The row joins the table before Validate runs, so the checks apply to a row that is
            // already in the table.
            ds.CToolTable.AddCTool(row);
            
            Validate(row);
            return row;
        }

        public static void Delete(DSNavigation.CTool tool)
        {
            // body
            DSNavigation.CToolParameter[] list = tool.rCParameterSet();
            // Each child parameter is deleted through ToolParameterDSF before the tool row itself
            // is deleted.
            for (int i = 0; i < list.Length; i++)
            {
                ToolParameterDSF.Delete(list[i]);
            }

            // shallow
            tool.Delete();
        }

        public static DSNavigation.CTool FindByAlias(DSNavigation.CToolDataTable dt, string alias)
        {
            foreach (DSNavigation.CTool row in dt)
            {
                // The match ignores case, and the first matching row wins; null means no tool has
                // that alias.
                if (String.Compare(row.mAlias, alias, true) == 0) return row;
            }
            return null;
        }

        // return the tool parameters sorted by the mOrder field
        public static DSNavigation.CToolParameter[] GetParametersInOrder(DSNavigation.CTool tool)
        {
            DSNavigation.CToolParameter[] parameters = tool.rCParameterSet();
            int[] orders = new int[parameters.Length];
            for (int i = 0; i < parameters.Length; i++) orders[i] = parameters[i].mOrder;
            // Array.Sort reorders parameters by the parallel key array, so orders {3,1,2} put the
            // parameter with order 1 first; equal orders keep no guaranteed relative position.
            Array.Sort(orders, parameters);
            return parameters;
        }
    }
}
