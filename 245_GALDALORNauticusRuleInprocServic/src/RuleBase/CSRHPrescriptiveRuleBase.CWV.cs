/*
 * Computes a CWV value for one dynamic load case through the shared prescriptive-rule client. It
 * fills a dynamic load-scenario object with draught, displacement and waterplane area, attaches it
 * with ship, position and assessment settings to a rule object, then reads the rule's CWV
 * property.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CWV_OK(Ship iShipHM, double idist_AP, double iTLC,
            double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo, CSRHSagHogEnum sagHog)
        {

            var PrescritiveRuleClient = CSRHTaskModelRunner.PrescritiveRuleClient;
            // With no client set, the method returns 0, which callers cannot tell apart from a
            // computed zero.
            if (PrescritiveRuleClient == null) return 0;
            dynamic Assessment = PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            //Sets all the parameters 
            Assessment.Tlc = iTLC;
            // The mid draught is given the same value as Tlc.
            Assessment.TlcMid = iTLC;
            Assessment.displacement = iDisplLC;
            Assessment.waterPlaneArea = iAwLC;
            Assessment.loadScenario = 2;
            Assessment.dynLoadCaseNo = (short)idynLoadCaseNo;
            dynamic cwv_ok = PrescritiveRuleClient.Rules.CWV_OK;
            cwv_ok.shipHM = iShipHM;
            cwv_ok.dist_AP = idist_AP;
            cwv_ok.rlsdef = Assessment;

            cwv_ok.assessment = iIsStrengthAssessment ? PrescritiveRuleClient.Enums.AssessmentType.Strength : PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            cwv_ok.sagHog = sagHog;
            cwv_ok.calcAtxPrimeHalf = false;
            // CWV is read only after every input above is assigned, and the dynamic value is
            // converted to double at run time.
            double result = cwv_ok.CWV;

            return result;
        }
    }
}
