/*
 * Computes the vertical wave shear force for one dynamic load case by filling a load scenario and
 * a rule object taken from the shared prescriptive rule client, then reading the result back from
 * that rule object. The common data and design loads come from the same client, so every object
 * handed to the rule belongs to one client instance.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        /// <summary>
        /// Vertical wave shear force for one dynamic load case at a position measured from the aft
        /// end; returns zero when no prescriptive rule client is loaded.
        /// </summary>
        public static double QwvLC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP,
                                      double iTLC, double iDisplLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // The client is a shared static. When no client is set, zero is returned instead of a
            // shear force, so callers cannot tell this case apart from a real zero result.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;
            object lHSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            object hSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);
            // A fresh scenario is built on every call, so nothing from an earlier load case
            // carries over.
            dynamic lLoadScenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            lLoadScenario.Tlc = iTLC;
            // The single draught argument fills both the load case draught and the mid draught.
            lLoadScenario.TlcMid = iTLC;
            lLoadScenario.displacement = iDisplLC;
            lLoadScenario.loadScenario = 2;
            // This is an unchecked narrowing cast, so a case number outside the short range wraps
            // instead of throwing.
            lLoadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;
            dynamic lqHSRRules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.QwvLC_OK;
            lqHSRRules.shipHM = iShipHM;
            lqHSRRules.HSRCommon = lHSRCommon;
            lqHSRRules.dist_AP = idist_AP;
            lqHSRRules.rlsdef = lLoadScenario;
            lqHSRRules.HSRDesignLoads = hSRDesignLoads;
            // True selects the strength assessment and false selects fatigue; no other assessment
            // type can be requested from here.
            lqHSRRules.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // The result is read only after every input above has been assigned.
            double lQwvLC = lqHSRRules.QwvLC;
            return lQwvLC;
        }
    }
}
