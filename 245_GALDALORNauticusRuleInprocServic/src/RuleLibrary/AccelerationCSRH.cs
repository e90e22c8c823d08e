/*
 * Prepares a CSR_H acceleration check for a ship. It obtains the CSR_H rule calculation client for
 * the ship's rule edition and reads the main dimensions. It fetches the shared HSRCommon and
 * assessment objects through the OBBEBEX helper, binds them and the ship onto the P_FB_bi_OK rule
 * of the in-process client, and then walks the given acceleration entries.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common.Clients;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary
{
    public class AccelerationCSRH
    {
        RuleLibrary _ruleLibrary;

        public AccelerationCSRH(RuleLibrary ruleLibrary)
        {
            _ruleLibrary = ruleLibrary;
        }

        public void CalculateAccelerations(RuleInprocClient ruleClient, Ship ship, List<IAccelerationEntry> points)
        {
            var client = new RuleCalculationsClientProvider().GetClient(RuleCategories.CSR_H, ship.ApplicableRules.RuleEdition);
            var Lbp = ship.MainDimensions.Lbp;
            var L = ship.MainDimensions.L;

            var Lbp2 = ship.MainDimensions.Lbp;
            var L2 = ship.MainDimensions.L;

            object HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(ruleClient);
            object assessment = RuleInterfaceHelperOBBEBEX.Getassessment(ruleClient);

            var rule = ruleClient.Rules.P_FB_bi_OK;

            // Ship, HSRCommon and assessment are all assigned before the entries are walked, so
            // the rule has its inputs in place for each entry.
            rule.ship = ship;
            rule.HSRCommon = HSRCommon;
            rule.assessment = assessment;

            List<double> resultPoints = new List<double>();

            foreach (IAccelerationEntry point in points)
            {
            }
        }
    }
}
