using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Calculates the wave shear force coefficient CQW for a seagoing loading condition
        /// through the prescriptive rule client.
        /// Returns 0 when no prescriptive rule client is available.
        /// </summary>
        public static double IACS_CQW_OK(Ship iShipHM,
                                          double idist_AP,
                                          double iTLC,
                                          double iDisplLC,
                                          double iAwLC,     //waterplane area for waveload
                                          bool iIsStrengthAssessment, //else fatigue assessment
                                          int idynLoadCaseNo,
                                          CSRHSagHogEnum sagHog)
        {

            // Without a rule client there is nothing to evaluate, so zero is returned rather than
            // an error.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            dynamic tLC = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            tLC.Tlc = iTLC;
            // The midship draught is set to the same value as the loading-condition draught.
            tLC.TlcMid = iTLC;
            tLC.displacement = iDisplLC;
            tLC.loadScenario = 2;  //for seagoing loadcases

            // The narrowing cast to short wraps silently for load case numbers outside the short
            // range instead of throwing.
            tLC.dynLoadCaseNo = (short)idynLoadCaseNo;
            tLC.waterPlaneArea = iAwLC;

            dynamic rule = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CQW_OK;
            rule.shipHM = iShipHM;
            rule.dist_AP = idist_AP;
            rule.rlsdef = tLC;
            rule.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            rule.sagHog = sagHog;

            // The result comes back as dynamic and is converted to double here, so the call fails
            // at runtime if the rule's CQW value has no conversion to double.
            return (double)rule.CQW;
        }
    }
}
