/*
 * Computes a rule value for one dynamic load case through the shared prescriptive rule client. It
 * fills a load-scenario object with the caller's loading-condition values, attaches it to the rule
 * object with the common and design-load definitions, and returns the rule's result as a double.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /* Function rules */
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CYR_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            var lClient = CSRHTaskModelRunner.PrescritiveRuleClient;
            // Returns 0 when no client is available, and no rule is evaluated.
            if (null == lClient) { return 0; }
            object lHSRCommonDef = RuleInterfaceHelperOBBEBEX.GetHSRCommon(lClient);
            object lHSRDesignLoadsDef = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(lClient, 0, 0);
            dynamic lRullSet = lClient.Classes.RLOAD_SCENARIO();
            lRullSet.Tlc = iTLC;
            // Both draught fields get the same value.
            lRullSet.TlcMid = iTLC;
            lRullSet.r_rollGyr = iKr;
            lRullSet.GM = iGM;
            lRullSet.displacement = iDisplLC;
            lRullSet.waterPlaneArea = iAwLC;
            lRullSet.loadScenario = 2;
            // The number is narrowed to short, so values outside that range wrap in an unchecked
            // context.
            lRullSet.dynLoadCaseNo = (short)idynLoadCaseNo;
            var lHsrLrRules = lClient.Rules.CYR_OK;
            lHsrLrRules.shipHM = iShipHM;
            lHsrLrRules.rlsdef = lRullSet;
            lHsrLrRules.HSRCommon = lHSRCommonDef;
            lHsrLrRules.HSRDesignLoads = lHSRDesignLoadsDef;
            // False selects fatigue.
            lHsrLrRules.assessment = iIsStrengthAssessment ? lClient.Enums.AssessmentType.Strength : lClient.Enums.AssessmentType.Fatigue;
            return (double)lHsrLrRules.CYR;
        }
    }
}
