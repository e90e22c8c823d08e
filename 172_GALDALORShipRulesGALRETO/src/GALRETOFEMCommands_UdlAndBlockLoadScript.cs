/*
 * Builds the text of a script that sets a_z, the vertical acceleration for one load case, by
 * combining heave, pitch and roll terms into envelopes and choosing one of them, with a sign, from
 * the load case. The constructor only passes its arguments to CommonUdlAndBlockLoadScript.
 */
using System;
using System.Linq.Expressions;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.GALRETO
{
    class GALRETOFEMCommands_UdlAndBlockLoadScript : CommonUdlAndBlockLoadScript
    {
        internal GALRETOFEMCommands_UdlAndBlockLoadScript(FEMCommands_LoadConditions loadCondParent, CommonSeaPressureScript seaPressureClass) : base(loadCondParent, seaPressureClass)
        {
        }

        protected override string GetScriptForEnvZ(HSRLoadCaseEnum loadCase)
        {
            string script = "";
            script += "// Vertical envelope acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.3.3]:\n";
            // Dividing by 1.0 m keeps the units consistent. The pitch term changes sign at xToUse
            // = 0.45L/1.08, for example about 41.7 m when L is 100 m.
            script += "a_pitch_z = a_pitch * (1.08 * xToUse - 0.45 * L) / 1.0 m;\n";
            script += "a_roll_z = a_roll * y / 1.0 m;\n";
            // The pitch factor tends to 0.95 for long hulls. With L = 150 m the exponential term
            // is e^-10, about 0.00005, while with L = 15 m it adds 0.37 to give 1.32.
            script += "a_z_env = Math.sqrt(a_heave * a_heave + Math.pow((0.95 + Math.pow(Math.E, -L / 15 m)) * a_pitch_z, 2) + Math.pow(1.2 * a_roll_z, 2));\n";
            // The two variants below each drop one term from a_z_env: this one keeps heave and
            // pitch, the next keeps heave and roll.
            script += "a_z_env_pitch = Math.sqrt(a_heave * a_heave + Math.pow((0.95 + Math.pow(Math.E, -L / 15 m)) * a_pitch_z, 2) );\n";
            script += "a_z_env_roll =Math.sqrt(a_heave * a_heave + Math.pow(1.2 * a_roll_z, 2));\n";
            script += "// Application of vertical envelope acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.3.4]:\n";
            // Load cases with suffix 1 take the positive envelope and those with suffix 2 take its
            // negative. HSM and FSM use pitch only, BSR and BSP use roll only, and OST and OSA use
            // both.
            if (loadCase == HSRLoadCaseEnum.HSM_1 || loadCase == HSRLoadCaseEnum.FSM_1)
            {
                script += "a_z = a_z_env_pitch;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.HSM_2 || loadCase == HSRLoadCaseEnum.FSM_2)
            {
                script += "a_z = -a_z_env_pitch;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.BSR_1P || loadCase == HSRLoadCaseEnum.BSR_1S || loadCase == HSRLoadCaseEnum.BSP_1P || loadCase == HSRLoadCaseEnum.BSP_1S)
            {
                script += "a_z = a_z_env_roll;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.BSR_2P || loadCase == HSRLoadCaseEnum.BSR_2S || loadCase == HSRLoadCaseEnum.BSP_2P || loadCase == HSRLoadCaseEnum.BSP_2S)
            {
                script += "a_z = -a_z_env_roll;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.OST_1P || loadCase == HSRLoadCaseEnum.OST_1S || loadCase == HSRLoadCaseEnum.OSA_1P || loadCase == HSRLoadCaseEnum.OSA_1S)
            {
                script += "a_z = a_z_env;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.OST_2P || loadCase == HSRLoadCaseEnum.OST_2S || loadCase == HSRLoadCaseEnum.OSA_2P || loadCase == HSRLoadCaseEnum.OSA_2S)
            {
                script += "a_z = -a_z_env;\n";
            }
            else
            {
                // Any load case not listed above gets zero vertical acceleration.
                script += "a_z = 0.0 m/s2;\n";
            }

            // The result is returned as text, and nothing in this method evaluates the
            // expressions.
            return script;
        }
    }
}
