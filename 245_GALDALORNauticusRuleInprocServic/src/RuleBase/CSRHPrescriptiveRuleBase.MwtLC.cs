/*
 * Computes a wave bending moment for one loading condition on the shared prescriptive rule client.
 * It gathers common and design-load data, fills a load scenario record from the arguments, sets
 * the rule inputs and then reads the result. Nothing is computed unless
 * CSRHTaskModelRunner.PrescritiveRuleClient has been set.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        #region CSRH Prescriptive

        /// <summary>
        /// Returns the wave bending moment for one loading condition, using the external rule
        /// client; both draught fields take the same iTLC, and iIsStrengthAssessment selects the assessment type.
        /// </summary>
        public static double MwtLC_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // Without a client the method returns 0, which the caller cannot tell apart from a
            // computed zero moment.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            var _HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var _HsrDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);

            var cls = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            cls.Tlc = iTLC;
            cls.TlcMid = iTLC;
            cls.displacement = iDisplLC;
            // The scenario number stays the same on every call, while draught, displacement, load
            // case and waterplane area come from the arguments.
            cls.loadScenario = 2;
            // The int is narrowed to short, so values outside the short range wrap in an unchecked
            // context.
            cls.dynLoadCaseNo = (short)idynLoadCaseNo;
            cls.waterPlaneArea = iAwLC;
            var rule = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.MwtLC_OK;
            rule.shipHM = iShipHM;
            rule.HSRCommon = _HSRCommon;
            rule.dist_AP = idist_AP;
            rule.rlsdef = cls;
            rule.HSRDesignLoads = _HsrDesignLoads;
            // When the flag is false, the assessment is set to Fatigue.
            rule.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // MwtLC is read only after all the rule's inputs above have been assigned.
            return (double)rule.MwtLC;

        }

        # endregion

    }

}
