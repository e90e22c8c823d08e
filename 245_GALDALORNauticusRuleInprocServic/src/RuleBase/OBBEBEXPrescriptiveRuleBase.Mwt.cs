/*
 * Computes an Mwt value for one ship position by filling a load-scenario object and a rule object
 * from the shared prescriptive rule client, then reading the rule's Mwt result. It returns 0 when
 * no client is set.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double Mwt_OK(Ship iShipHM, double idist_AP,
            double iTLC, double iDisplLC, double iAw, bool iIsStrengthAssessment)
        {
            // Without a rule client the method returns 0 rather than throwing, and none of the
            // rule setup below runs.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            // Design loads are fetched with both extra helper arguments fixed at 0.0.
            var hsrDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);
            dynamic classes = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            // TlcMid receives the same input as Tlc, so both fields share iTLC.
            classes.TlcMid = iTLC;
            classes.displacement = iDisplLC;
            classes.waterPlaneArea = iAw;

            // Load scenario 2 and dynamic load case 0 are fixed for every call.
            classes.loadScenario = 2;
            classes.dynLoadCaseNo = 0;
            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Mwt_OK;
            rules.shipHM = iShipHM;
            rules.HSRCommon = hsrCommon;
            rules.dist_AP = idist_AP;
            rules.rlsdef = classes;
            rules.HSRDesignLoads = hsrDesignLoads;
            rules.assessment = iIsStrengthAssessment
                ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // Mwt is read only after every input is set; its runtime type is converted to double
            // on return.
            return rules.Mwt;
        }
    }
}
