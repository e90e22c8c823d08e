/*
 * Gets a wave bending moment from the prescriptive rule client. It fills a load scenario from the
 * draught, displacement and waterplane area, then hands that scenario, the ship, the position and
 * the shared rule interfaces to the Mwh_OK rule and reads back Mwh. The client must be loaded
 * first; without it the method returns 0 and evaluates nothing.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double Mwh_OK(
            Ship iShipHM,
            double idist_AP,
            double iTLC,
            double iDisplLC,
            double iAw,
            bool iIsStrengthAssessment)
        {
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            var hsrCommonIRule = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var hsrDesignLoadsIRule =
                RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);

            dynamic loadScenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            loadScenario.Tlc = iTLC;
            // Both draught fields take iTLC, since the method has no separate input for the mid
            // draught.
            loadScenario.TlcMid = iTLC;
            loadScenario.displacement = iDisplLC;
            loadScenario.waterPlaneArea = iAw;
            // These two values are fixed rather than taken from the inputs, so every call uses the
            // same scenario and dynamic load case settings.
            loadScenario.loadScenario = 2;
            loadScenario.dynLoadCaseNo = 0;

            dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Mwh_OK;
            rules.shipHM = iShipHM; // The ship model. Pass-through to the rule library.

            rules.HSRCommon = hsrCommonIRule;
            rules.dist_AP = idist_AP;
            rules.rlsdef = loadScenario;
            rules.HSRDesignLoads = hsrDesignLoadsIRule;
            // A true argument selects the strength assessment and a false one the fatigue
            // assessment.
            rules.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            double Mwh = rules.Mwh;
            return Mwh;
        }
    }
}
