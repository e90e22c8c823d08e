/*
 * Computes a CZR value for one load scenario by copying the caller's draught, displacement,
 * waterplane area, roll and GM figures into a dynamic scenario object, handing it with shared
 * common and design-load inputs to a rule facade from the static prescriptive rule client, and
 * reading the result back. With no client set, it returns zero without calling any rule.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        /// <summary>
        /// Call IACS rule and return CZR for the given load scenario.
        /// </summary>
        public static double IACS_CZR_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            var hsrc = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var hsrld = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);
            dynamic rlscl = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            rlscl.Tlc = iTLC;
            // The same draught fills both draught fields.
            rlscl.TlcMid = iTLC;
            rlscl.r_rollGyr = iKr;
            rlscl.GM = iGM;
            rlscl.displacement = iDisplLC;
            rlscl.waterPlaneArea = iAwLC;
            // The scenario kind is fixed here and does not depend on any argument.
            rlscl.loadScenario = 2;
            rlscl.dynLoadCaseNo = (short) idynLoadCaseNo;

            dynamic ruleFacade = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CZR_OK;
            ruleFacade.shipHM = iShipHM;
            ruleFacade.rlsdef = rlscl;
            ruleFacade.HSRCommon = hsrc;
            ruleFacade.HSRDesignLoads = hsrld;
            // Passing false selects fatigue assessment.
            ruleFacade.assessment = iIsStrengthAssessment
                ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // Read CZR only after every facade input above has been assigned.
            double czr = ruleFacade.CZR;
            return czr;
        }
    }
}
