/*
 * Fills a load scenario from the caller's loading-condition values through the prescriptive rule
 * client, binds it with the ship model and shared common and design-load objects to the CYG_OK
 * rule, and returns that rule's CYG result as a double. When no rule client is set, the method
 * does nothing and returns 0.
 */
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        /// <summary>
        /// Sets up a load scenario and runs the CYG_OK rule on it.
        /// </summary>
        public static double IACS_CYG_OK(
            Ship iShipHM,
            double idist_AP,
            double iTLC,
            double iDisplLC,
            double iAwLC,
            double iKr,
            double iGM,
            bool iIsStrengthAssessment,
            int idynLoadCaseNo)
        {
            // Without a client nothing can be evaluated, so zero is returned instead of an error.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            object HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            object HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);

            dynamic loadScenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            loadScenario.Tlc = iTLC;
            // The mid-ship draught gets the same value as Tlc, so the scenario uses one draught
            // along the ship.
            loadScenario.TlcMid = iTLC;
            loadScenario.r_rollGyr = iKr;
            loadScenario.GM = iGM;
            loadScenario.displacement = iDisplLC;
            loadScenario.waterPlaneArea = iAwLC;
            loadScenario.loadScenario = 2;
            // The client takes a short here, so the case number must stay within short range.
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;

            // Run rules to look at above load scenario
            dynamic rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CYG_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = loadScenario;
            rules.HSRCommon = HSRCommon;
            rules.HSRDesignLoads = HSRDesignLoads;
            // Any false flag selects Fatigue, so only the two assessment types can occur.
            rules.assessment = iIsStrengthAssessment
                ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // CYG is read only after every input above is assigned, and the dynamic result is
            // converted to double at run time.
            return (double)rules.CYG;
        }
    }
}
