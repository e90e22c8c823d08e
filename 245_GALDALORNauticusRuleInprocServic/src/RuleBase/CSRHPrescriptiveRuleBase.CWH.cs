/*
 * Evaluates the CWH_OK rule through the shared prescriptive rule client: it builds a load scenario
 * from the draught, displacement and case number, sets it on the rule with the ship and position,
 * and returns the rule's CWH value.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CWH_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // When no client is set, 0.0 comes back instead of an error, so a zero result may also
            // mean no client.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0.0;
            }
            dynamic loadScenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            loadScenario.Tlc = iTLC;
            // The one draught fills both Tlc and TlcMid.
            loadScenario.TlcMid = iTLC;
            loadScenario.displacement = iDisplLC;
            loadScenario.loadScenario = 2;
            // The narrowing cast wraps case numbers beyond short's range.
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;
            dynamic cwhRule = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CWH_OK;
            cwhRule.shipHM = iShipHM;
            cwhRule.dist_AP = idist_AP;
            cwhRule.rlsdef = loadScenario;
            // True selects Strength, false Fatigue.
            cwhRule.assessment = (iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue);
            return (double)cwhRule.CWH;
        }
    }
}
