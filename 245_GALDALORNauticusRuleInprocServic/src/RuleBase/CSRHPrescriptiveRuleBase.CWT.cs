/*
 * Builds a load scenario from draught, displacement and load-case inputs, hands it with the ship
 * model and AP distance to the rule client's CWT_OK rule, and returns its CWT value.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CWT_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // Without a rule client the method returns 0.0 instead of throwing.
            if (Clients.CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0.0;
            
            dynamic loadScenario = Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            loadScenario.Tlc           = iTLC;
            loadScenario.TlcMid        = iTLC;
            loadScenario.displacement  = iDisplLC;
            loadScenario.loadScenario  = 2;
            // The short cast truncates, so case numbers outside the short range wrap in an
            // unchecked context.
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;
            
            dynamic CrRule  = Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CWT_OK;
            
            CrRule.shipHM = iShipHM;
            CrRule.dist_AP = idist_AP;
            CrRule.rlsdef = loadScenario;
            CrRule.assessment = iIsStrengthAssessment ? Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : Clients.CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            
            // CWT is read only after every input is set, and the dynamic result is converted to
            // double at run time.
            return (double)CrRule.CWT;
        }
    }
}
