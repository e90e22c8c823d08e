/*
 * Evaluates the MwhLC_OK rule for one load case by filling a dynamic load-scenario object and the
 * rule's inputs from the shared prescriptive rule client, then reading MwhLC back as a double.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double MwhLC_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client set, the method returns 0, which callers cannot tell apart from a
            // computed zero.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }
            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            var hsrDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);

            // Both Tlc and TlcMid take iTLC, loadScenario is fixed at 2, and the case number is
            // narrowed to short.
            dynamic rulCommon = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            rulCommon.Tlc = iTLC;
            rulCommon.TlcMid = iTLC;
            rulCommon.displacement = iDisplLC;
            rulCommon.loadScenario = 2;
            rulCommon.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.MwhLC_OK;
            rules.shipHM = iShipHM;
            rules.HSRCommon = hsrCommon;
            rules.dist_AP = idist_AP;
        
            rules.rlsdef = rulCommon;
            rules.HSRDesignLoads = hsrDesignLoads;

            // A true flag selects Strength, and a false flag selects Fatigue.
            rules.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // The dynamic result is converted to double on return.
            return rules.MwhLC;
        }
    }
}
