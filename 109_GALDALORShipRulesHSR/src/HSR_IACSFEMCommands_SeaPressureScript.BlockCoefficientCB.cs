/*
 * Builds snippets of script source text for the sea pressure script. One snippet sets the block
 * coefficient `C_B` from the rule client's loading-condition rules and also returns it through
 * `c_B`. Another computes the depth ratio `f_z` for a caller-supplied z expression. The `FyB1`
 * snippet is empty.
 */
using System;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;


namespace GALDALOR.ShipRules.HSR
{
    //===================================================================================================================
    // Class HSR_IACSFEMCommands_SeaPressureScript
    //===================================================================================================================
    partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        //===============================================================================================================
        // Function GetScriptForCB
        //===============================================================================================================
        public override string GetScriptForCB(Ship shipHM, out double c_B)
        {
            string script = "";
            var rules = this.ruleClient.Rules.Cb_LC_OK;

            // Both inputs are assigned before `Cb` is read, so the value reflects this ship model
            // and this `rlsdef`.
            rules.shipHM = shipHM; 
            rules.rlsdef = rlsdef;

            c_B = (double)rules.Cb;
            script += "// Block coefficient for loading condition\n";
            // The format keeps at least one and at most seven decimals, e.g. 0.8 gives "0.8" and 1
            // gives "1.0". The invariant culture keeps the decimal point a dot on any machine
            // locale.
            script += "C_B = " + c_B.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            return script;
        }

        //===============================================================================================================
        // Function GetScriptForFz
        //===============================================================================================================
        public override string GetScriptForFz(string zToUse)
        {
            string script = "";

            script += "// Ratio between the Z-coordinate of the load point and T_LC:\n";
            script += "if (T_lc <= 0.0 m) \n"; // This catch is to avoid a division by 0.0 that would be impossible to catch in a script.
            script += "   f_z = 1.0;\n";
            script += "else \n";
            // `zToUse` is pasted in as script text, so it must be a valid expression there. With
            // `T_lc` = 10 m, z = 4 gives 0.4 and z = 12 is capped to 1.0.
            script += "   f_z = Math.min(1.0, " + zToUse + " / T_lc);\n";
            return script;
        }

        //===============================================================================================================
        // Function GetScriptForFyB1
        //===============================================================================================================
        public override string GetScriptForFyB1(Ship shipHullModel, double moldedBreadthB, string yToUse)
        {
            // Not used
            return "";
        }
    }
}
