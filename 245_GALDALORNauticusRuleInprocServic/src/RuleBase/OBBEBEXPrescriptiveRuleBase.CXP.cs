using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    //NOTE! This rule base is in OBBEBEXPrescriptiveRuleBase.cs
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Rule regarding CXP OK calculation.
        /// Returns the CXP value of the CXP_OK rule for the given load condition, or 0 when no rule client is loaded.
        /// </summary>
        public static double IACS_CXP_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client loaded, 0 is returned and nothing is evaluated.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            object HSRComm = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            dynamic rlsdef = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            rlsdef.Tlc = iTLC;
            // Tlc and TlcMid are both set to the given draught.
            rlsdef.TlcMid = iTLC;
            rlsdef.displacement = iDisplLC;
            rlsdef.waterPlaneArea = iAwLC;
            rlsdef.loadScenario = 2;
            // The rule scenario holds the load case number as a short, so values outside the short
            // range wrap on the cast.
            rlsdef.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic rule = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CXP_OK;
            rule.shipHM = iShipHM;
            rule.rlsdef = rlsdef;
            rule.HSRCommon = HSRComm;
            // False selects the fatigue assessment.
            rule.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // Read through the dynamic binder, so a missing CXP member fails only at run time, and
            // the result is converted to double on return.
            return rule.CXP;
        }
    }
}
