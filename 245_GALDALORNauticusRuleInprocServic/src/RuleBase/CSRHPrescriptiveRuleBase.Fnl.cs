/*
 * Computes the fnl value by loading the shared prescriptive rule client's fnl_OK rule with the
 * ship model, position, load-case record and design loads, then reading its fnl result.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_Fnl_OK(Ship iShipHM, double idistAP, int iLoadScenario, int idynLoadCaseNo, bool iIsStrengthAssessment)
        {
            // With no client there is no rule to run, so 0 is returned.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null) return 0;
            var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0d, 0d);

            dynamic dynamicParameters = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            // The scenario record holds short fields, so both int inputs are cast down.
            dynamicParameters.loadScenario = (short)iLoadScenario;
            dynamicParameters.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic fnlRule = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.fnl_OK;
            fnlRule.shipHM = iShipHM;
            fnlRule.x_dist = idistAP;
            fnlRule.rlsdef = dynamicParameters;
            fnlRule.HSRDesignLoads = HSRDesignLoads;
            // True selects the Strength assessment and false selects Fatigue.
            fnlRule.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // All inputs are set before fnl is read, and the dynamic member is resolved at run
            // time.
            return fnlRule.fnl;
        }       
    }
}
