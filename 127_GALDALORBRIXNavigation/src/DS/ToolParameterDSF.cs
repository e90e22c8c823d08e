/*
 * Creates, validates, deletes and finds tool parameter rows. Create gives each new row a fresh
 * Guid, empty strings, order 0 and its owning tool, adds it to the parameter table and then runs
 * Validate on it.
 */
using GALDALOR.BRIX.Basis;
using System;

namespace GALDALOR.BRIX.Navigation.DS
{
    internal static class ToolParameterDSF
    {
        public static void Validate(DSNavigation.CToolParameter row)
        {
            BxAssert.Assert(row != null, "row == null");
            // id
            BxAssert.Assert(!row.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            // mandatory fields
            BxAssert.Assert(row.mAlias != null && row.mAlias.Length > 0, "Alias must be set");
        }

        public static DSNavigation.CToolParameter Create(DSNavigation ds, DSNavigation.CTool tool, string alias)
        {
            DSNavigation.CToolParameter row = ds.CToolParameterTable.NewCToolParameter();

            // init id
            row.C_OID = Guid.NewGuid();
            row.mAlias = alias;
            row.C_TSTAMP = null;
            row.C_UID = String.Empty;
            // init mandatory fields
            row.mDescription = String.Empty;
            row.mName = String.Empty;
            // Every new parameter starts at order 0, so sorting by order gives no defined sequence
            // until callers set distinct values.
            row.mOrder = 0;

            row.rCTool = tool;

            ds.CToolParameterTable.AddCToolParameter(row);
            
            Validate(row);
            return row;
        }

        public static void Delete(DSNavigation.CToolParameter parameter)
        {
            // shallow
            parameter.Delete();
        }

        public static DSNavigation.CToolParameter FindByAlias(DSNavigation.CToolParameterDataTable dt, string alias)
        {
            foreach (DSNavigation.CToolParameter row in dt)
            {
                // The alias comparison ignores case and returns the first match, or null if none
                // matches.
                if (String.Compare(row.mAlias, alias, true) == 0) return row;
            }
            return null;
        }
    }
}
