/*
 * Fills a load-scenario object and a rule object on the static prescriptive rule client, then
 * reads the rule's MwvLC value for one loading condition. If no client is set, it returns 0 and
 * makes no rule calls. All rule members are bound dynamically, so wrong names or types surface
 * only at run time.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double MwvLC_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC,
            bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // A returned 0 here means no client was available, not a computed result.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            object HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            object HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(
                CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);
            dynamic Classes = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            Classes.Tlc = iTLC;
            // The same draft value is used for both the draft and the mid draft.
            Classes.TlcMid = iTLC;
            Classes.displacement = iDisplLC;
            Classes.loadScenario = 2;
            // Outside the short range the value wraps silently, because C# conversions are
            // unchecked by default.
            Classes.dynLoadCaseNo = (short)idynLoadCaseNo;
            Classes.waterPlaneArea = iAwLC;

            dynamic Rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.MwvLC_OK;
            Rules.shipHM = iShipHM;
            Rules.HSRCommon = HSRCommon;
            Rules.dist_AP = idist_AP;
            Rules.rlsdef = Classes;
            Rules.HSRDesignLoads = HSRDesignLoads;
            // The flag maps true to Strength and false to Fatigue.
            Rules.assessment = iIsStrengthAssessment ?
                CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength :
                CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // The dynamic result is cast to double at run time, so a non-numeric value throws
            // here.
            return (double)Rules.MwvLC;

        }
    }
}
