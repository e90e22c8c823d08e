/*
 * Evaluates the CXG_OK rule of the shared prescriptive rule client for one loading condition and
 * returns its CXG value. It gets common and design-load objects from a helper, fills a
 * load-scenario object with the condition's values, passes both to the rule, chooses a strength or
 * fatigue assessment, then reads CXG.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_CXG_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no rule client set, the method returns 0.0 before any helper is called.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0.0;

            object hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            // Design loads are requested with both numeric arguments set to 0.0.
            object hsrLoad = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);


            dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            rules.Tlc = iTLC;
            // The one draught value fills both Tlc and TlcMid.
            rules.TlcMid = iTLC;
            rules.r_rollGyr = iKr;
            rules.GM = iGM;
            rules.displacement = iDisplLC;
            rules.waterPlaneArea = iAwLC;
            rules.loadScenario = 2;
            // The rule object takes the case number as a short, so the int is cast.
            rules.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic dynRules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CXG_OK;
            dynRules.shipHM = iShipHM;
            dynRules.rlsdef = rules;
            dynRules.HSRCommon = hsrCommon;
            dynRules.HSRDesignLoads = hsrLoad;

            dynRules.assessment = iIsStrengthAssessment
                                      ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                                      : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // CXG is read only after every input is assigned, and the dynamic result is converted
            // to double on return.
            return dynRules.CXG;
        }
    }
}
