/*
 * Gets a value from the shared prescriptive rule client: it fills a load scenario object and the
 * Mwt_OK rule object with the ship and loading inputs, then reads the rule's Mwt member. The
 * client is static state on CSRHTaskModelRunner, so it must be set before this method is called.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double Mwt_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAw, bool iIsStrengthAssessment)
        {
            // With no client set, the method returns 0.0 instead of throwing.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0.0;
            }

            var prescritiveRuleClientHSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var prescritiveRuleClientHSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);

            dynamic prescriptiveRuleClientClasses = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            // Tlc and TlcMid both take the same iTLC value.
            prescriptiveRuleClientClasses.Tlc = iTLC;
            prescriptiveRuleClientClasses.TlcMid = iTLC;
            prescriptiveRuleClientClasses.displacement = iDisplLC;
            prescriptiveRuleClientClasses.waterPlaneArea = iAw;
            // The scenario numbers are fixed here, so callers cannot choose them.
            prescriptiveRuleClientClasses.loadScenario = 2;
            prescriptiveRuleClientClasses.dynLoadCaseNo = 0;

            // Inputs are set on dynamic objects, so a wrong member name fails only at run time.
            dynamic presriptiveRules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.Mwt_OK;
            presriptiveRules.shipHM = iShipHM;
            presriptiveRules.HSRCommon = prescritiveRuleClientHSRCommon;
            presriptiveRules.dist_AP = idist_AP;
            presriptiveRules.rlsdef = prescriptiveRuleClientClasses;
            presriptiveRules.HSRDesignLoads = prescritiveRuleClientHSRDesignLoads;
            // True selects the Strength assessment type and false selects Fatigue.
            presriptiveRules.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // Mwt is read only after every input above is assigned, and its dynamic value is
            // converted to double here.
            double lMwt_min_vert = presriptiveRules.Mwt;
            return lMwt_min_vert;
        }
    }
}
