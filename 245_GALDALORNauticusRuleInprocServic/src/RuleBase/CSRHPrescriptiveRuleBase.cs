/*
 * Wraps three rule lookups from a prescriptive rule client held by a static runner property. Each
 * sets named inputs on a dynamically bound rule object and reads one output back as a double. When
 * the client is absent, each method returns false or 0 without calling it.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    // interface with CSR-H prescriptive rules dll
    public static partial class CSRHPrescriptiveRuleBase
    {
        /// <summary>
        /// Check if material factor is okay for given inputs
        /// </summary>
        public static bool MaterialFactor_k_OK(MEnumSteelType steelType, double yieldReh, double tensionRm, string materialName, out double k)
        {
            // The out value must be assigned before the early return, so a false result always
            // comes with k equal to 0.
            k = 0;
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return false;
            dynamic MyFuncs = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.MaterialFactor_k_OK;
            MyFuncs.steelType = steelType;
            MyFuncs.yieldReh = yieldReh;
            MyFuncs.tensionRm = tensionRm;
            MyFuncs.materialName = materialName;
            // The output is read only after all four inputs have been set on the same rule object.
            k = (double)MyFuncs.k;
            return true;
        }

        /// <summary>
        /// Function to get x and x/L
        /// </summary>
        public static bool XptoXdL(Ship iCsisShipData, double idist_AP, out double oX, out double oXdL)
        {
            oX = 0;
            oXdL = 0;
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return false;
            dynamic MyFuncs = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.x_OK;
            MyFuncs.shipHM = iCsisShipData;
            MyFuncs.dist_AP = idist_AP;
            oX = (double)MyFuncs.x;
            // A zero or negative length leaves oXdL at 0 instead of dividing by it.
            if (iCsisShipData.MainDimensions.L > 0)
                oXdL = oX / iCsisShipData.MainDimensions.L;
            // Clamps to the range 0 to 1, so x = 260 with L = 250 gives 1.04, which becomes 1.
            oXdL = Math.Max(oXdL, 0);
            oXdL = Math.Min(oXdL, 1);
            return true;
        }

        /// <summary>
        /// Function to get distAP from x/L
        /// </summary>
        public static double XdLToXp(Ship iShipHM, double iXdL)
        {
            // With no client this returns 0, the same value as a point at the aft perpendicular.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;
            dynamic MyFuncs = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.fxL_to_distAP_OK;
            MyFuncs.shipHM = iShipHM;
            MyFuncs.fxl = iXdL;
            return (double)MyFuncs.dist_AP;
        }
    }
}
