/*
 * Returns a prescriptive rule result for one loading condition, or 0.0 when no rule client is
 * available. It builds a load scenario from the draught, displacement, waterplane area and dynamic
 * load case, then hands the scenario, ship model and assessment type to the CXS_OK rule object
 * before reading its CXS value.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CXS_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // Callers cannot tell this 0.0 apart from a computed zero.
            if (GALDALOR.Nauticus.RuleInprocService.Clients.CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0.0;

            dynamic hSRCommon = GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers.RuleInterfaceHelperOBBEBEX.GetHSRCommon(GALDALOR.Nauticus.RuleInprocService.Clients.CSRHTaskModelRunner.PrescritiveRuleClient);

            dynamic ruleLib = GALDALOR.Nauticus.RuleInprocService.Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Classes;

            dynamic loadScenario = ruleLib.RLOAD_SCENARIO();
            loadScenario.Tlc = iTLC;
            // The same draught fills both fields, so one value serves both.
            loadScenario.TlcMid = iTLC;
            loadScenario.displacement = iDisplLC;
            loadScenario.waterPlaneArea = iAwLC;
            loadScenario.loadScenario = 2;
            // The cast to short wraps larger case numbers in an unchecked context.
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic rules = GALDALOR.Nauticus.RuleInprocService.Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CXS_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = loadScenario;

            rules.HSRCommon = hSRCommon;
            rules.assessment = iIsStrengthAssessment ? GALDALOR.Nauticus.RuleInprocService.Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : GALDALOR.Nauticus.RuleInprocService.Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // CXS is read only after every input is assigned, so it reflects this call's ship,
            // scenario and assessment type.
            return rules.CXS;
        }
    }
}
