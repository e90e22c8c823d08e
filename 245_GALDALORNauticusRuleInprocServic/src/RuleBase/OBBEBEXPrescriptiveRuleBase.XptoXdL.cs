/*
 * Wraps three prescriptive rules reached through the static client held by OBBEBEXTaskModelRunner,
 * each bound late through dynamic. Every method returns a default when that client is null,
 * assigns the ship and its inputs to a rule object, then reads the rule's result property.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        #region Entry points
        /// <summary>
        /// Returns false, with both outputs zero, only when no client exists.
        /// </summary>
        public static bool XptoXdL(Ship iCsisShipData, double idist_AP, out double oX, out double oXdL)
        {
            oX = 0;
            oXdL = 0;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return false;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.x_OK;

            rules.shipHM = iCsisShipData;

            rules.dist_AP = idist_AP;

            oX = rules.x;

            // With L zero or negative, oXdL stays 0 instead of dividing.
            if (iCsisShipData.MainDimensions.L > 0)
                oXdL = oX / iCsisShipData.MainDimensions.L;

            // Clamps to [0,1]: x=120 with L=100 gives 1.2, which becomes 1.
            oXdL = Math.Max(oXdL, 0);
            oXdL = Math.Min(oXdL, 1);

            return true;
        }
        public static double XdLToXp(Ship iShipHM, double iXdL)
        {
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.fxL_to_distAP_OK;

            rules.shipHM = iShipHM;

            rules.fxl = iXdL;

            return rules.dist_AP;
        }
        
        public static double IACS_Cb_LC_OK(Ship iShipHM, double iTLC, double iDisplLC)
        {
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            // A new load-scenario object carries the draught into both Tlc and TlcMid, plus the
            // displacement, and is then handed to the rule as rlsdef.
            dynamic classes = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            classes.TlcMid = iTLC;
            classes.displacement = iDisplLC;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Cb_LC_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = classes;

            return rules.Cb;
        }
        #endregion
    }
}
