/*
 * Builds a load scenario and a rule object on the shared prescriptive rule client, then reads the
 * computed MwhLC moment back from that rule. The rule client must already be set on
 * CSRHTaskModelRunner, because the common data, design loads and rule object are all taken from
 * it.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        /// <summary>
        /// Returns the vertical wave bending moment for one dynamic load case at the given distance
        /// from the aft perpendicular, for a strength or a fatigue assessment.
        /// </summary>
        public static double MwhLC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP,
                                                double iTLC, double iDisplLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client loaded the method returns 0, so callers cannot tell this case apart
            // from a real zero moment.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;
            object lHSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            object hSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);
            dynamic lLoadScenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            lLoadScenario.Tlc = iTLC;
            // The one draught argument fills both the Tlc and TlcMid fields of the scenario.
            lLoadScenario.TlcMid = iTLC;
            lLoadScenario.displacement = iDisplLC;
            lLoadScenario.loadScenario = 2;
            lLoadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;
            dynamic lhHSRRules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.MwhLC_OK;
            lhHSRRules.shipHM = iShipHM;
            lhHSRRules.HSRCommon = lHSRCommon;
            lhHSRRules.dist_AP = idist_AP;
            lhHSRRules.rlsdef = lLoadScenario;
            lhHSRRules.HSRDesignLoads = hSRDesignLoads;
            // True selects the Strength assessment; false selects Fatigue.
            lhHSRRules.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // The result is read only after every input above has been assigned. Because access is
            // dynamic, a misspelled member fails at runtime rather than at compile time.
            double lMwhLC = lhHSRRules.MwhLC;
            return lMwhLC;
        }
    }
}
