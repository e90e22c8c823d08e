/*
 * Computes a CXP value for one ship and load case. It fills a load-scenario object with draught,
 * displacement and waterplane area, then binds it with the ship model and common rule data to the
 * rule client's CXP_OK rule and returns that rule's CXP result.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {

        public static double IACS_CXP_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP , double iTLC, double iDisplLC, double iAwLC  , bool iIsStrengthAssessment , int idynLoadCaseNo ) {
            // Without a configured rule client, no rule is evaluated and the result is 0.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0d;
            }
            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var rlsdef = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            rlsdef.Tlc  = iTLC;
            // The same draught fills both the Tlc and TlcMid fields.
            rlsdef.TlcMid = iTLC;
            rlsdef.displacement = iDisplLC;
            rlsdef.waterPlaneArea = iAwLC;
            rlsdef.loadScenario = 2;
            // The cast narrows the load case number to a short.
            rlsdef.dynLoadCaseNo = (short) idynLoadCaseNo;

            var rules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CXP_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = rlsdef;

            rules.HSRCommon = hsrCommon;
            // True selects the strength assessment and false selects the fatigue one.
            rules.assessment =
                    iIsStrengthAssessment
                        ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                        : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            return (double)rules.CXP;
        }

    }
}
