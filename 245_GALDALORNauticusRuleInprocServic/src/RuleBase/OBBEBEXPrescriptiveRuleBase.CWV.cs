/*
 * Computes a rule value for one loading condition by using the shared prescriptive rule client,
 * reached through dynamic objects. The load scenario is filled from the draught, displacement and
 * waterplane area, handed with the ship and position to the CWV_OK rule, and the rule's CWV is
 * returned.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CWV_OK(Ship iShipHM, double idist_AP,
            double iTLC, double iDisplLC, double iAwLC,
            bool iIsStrengthAssessment, int idynLoadCaseNo,
            CSRHSagHogEnum sagHog)
        {
            var lA_PrescritiveRuleClient =
                 OBBEBEXTaskModelRunner.PrescritiveRuleClient;
            // Without a client the method returns 0.0, which callers cannot tell apart from a
            // computed zero.
            if (lA_PrescritiveRuleClient == null)
                return 0.0;
            dynamic lA_InputModel = lA_PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            lA_InputModel.Tlc = iTLC;
            // The mid draught is given the same value as the draught.
            lA_InputModel.TlcMid = iTLC;
            lA_InputModel.displacement = iDisplLC;
            lA_InputModel.waterPlaneArea = iAwLC;
            lA_InputModel.loadScenario = 2;
            // The cast is unchecked by default, so case numbers outside the short range wrap.
            lA_InputModel.dynLoadCaseNo = (short)idynLoadCaseNo;
            dynamic lA_CwvOk = lA_PrescritiveRuleClient.Rules.CWV_OK;
            lA_CwvOk.shipHM = iShipHM;
            lA_CwvOk.dist_AP = idist_AP;
            lA_CwvOk.rlsdef = lA_InputModel;
            lA_CwvOk.assessment =
                iIsStrengthAssessment ? lA_PrescritiveRuleClient.
                Enums.AssessmentType.Strength : lA_PrescritiveRuleClient.
                Enums.AssessmentType.Fatigue;
            lA_CwvOk.sagHog = sagHog;
            lA_CwvOk.calcAtxPrimeHalf = false;
            // The dynamic CWV result is converted to double on return, so a value that cannot
            // convert fails at runtime.
            return lA_CwvOk.CWV;
        }
    }
}
