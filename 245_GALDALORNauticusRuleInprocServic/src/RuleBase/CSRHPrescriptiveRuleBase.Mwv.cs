/*
 * Computes two rule values from the prescriptive rule client shared through CSRHTaskModelRunner
 * and returns them as oMWVh and oMWVs. A single load-scenario object is built from the given
 * draught, displacement and waterplane area. It feeds both rule calls, together with one common
 * object and one design-load object fetched once.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

    public static partial class CSRHPrescriptiveRuleBase
    {
        public static void Mwv_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAw, bool iIsStrengthAssessment, out double oMWVh, out double oMWVs)
        {
            // Both outputs start at zero, so when no client is available the method still assigns
            // its out parameters and reports zero for both.
            oMWVh = 0;
            oMWVs = 0;
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return;
            }
            dynamic hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            dynamic designLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0d, 0d);
            dynamic classes = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            classes.TlcMid = iTLC;
            classes.displacement = iDisplLC;
            classes.waterPlaneArea = iAw;
            classes.loadScenario = 2;
            classes.dynLoadCaseNo = 0;
            dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Mwvh_OK;
            rules.shipHM = iShipHM;
            rules.HSRCommon = hsrCommon;
            rules.dist_AP = idist_AP;
            rules.rlsdef = classes;
            rules.HSRDesignLoads = designLoads;
            // The flag selects Strength when true and Fatigue otherwise, and the second rule gets
            // the same choice.
            rules.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            oMWVh = (double)rules.Mwvh;
            // The rules variable is reused for the second rule, which takes the position as x_dist
            // rather than dist_AP.
            rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Mwvs_OK;
            rules.shipHM = iShipHM;
            rules.HSRCommon = hsrCommon;
            rules.x_dist = idist_AP;
            rules.rlsdef = classes;
            rules.HSRDesignLoads = designLoads;
            rules.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            oMWVs = (double)rules.Mwvs;
        }

    }
}
