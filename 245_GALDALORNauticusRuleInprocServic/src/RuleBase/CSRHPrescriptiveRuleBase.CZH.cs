/*
 * Computes a CZH value for one loading condition by running the prescriptive rule client's CZH_OK
 * rule. With no client set it returns 0; otherwise it fills a load scenario with the condition's
 * draught, displacement, waterplane area, roll radius and GM, attaches it with shared rule inputs,
 * and reads the rule's CZH result.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using Weldetec.TaskExecution;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        
        public static double IACS_CZH_OK(Ship iShipHM,
            double idist_AP,
            double iTLC,
            double iDisplLC,
            double iAwLC,
            double iKr,
            double iGM,
            bool iIsStrengthAssessment,
            int idynLoadCaseNo)
        {
            // Without a client there is nothing to evaluate, so 0 stands in as the result.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var hsrDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0d, 0d);
            // Members are set through dynamic, so a misspelled name fails only at run time.
            dynamic classes = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            classes.TlcMid =  iTLC;
            classes.r_rollGyr = iKr;
            classes.GM = iGM;
            classes.displacement = iDisplLC;
            classes.waterPlaneArea = iAwLC;
            classes.loadScenario = 2;
            classes.dynLoadCaseNo = (short)idynLoadCaseNo;
           
            dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CZH_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = classes;
            rules.HSRCommon = hsrCommon;
            rules.HSRDesignLoads = hsrDesignLoads;
            // True selects strength assessment; false selects fatigue.
            rules.assessment = iIsStrengthAssessment
                ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // The dynamic result converts to double at run time and throws if it cannot.
            return rules.CZH;
        }
    }
}
