/*
 * Computes a CWT value for one ship and load case. It fills a load scenario from the given
 * draught, displacement and waterplane area, then sets that scenario, the ship model, idist_AP and
 * the assessment type on the shared client's CWT_OK rule and reads its CWT.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Nauticus.RuleInprocService.Clients;
    using System.Windows;

    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CWT_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no rule client set, the result is 0, the same as a computed zero.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null) return 0;
            var pc = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            pc.Tlc = iTLC;
            // The one draught input fills both Tlc and TlcMid.
            pc.TlcMid = iTLC;
            pc.displacement = iDisplLC;
            pc.waterPlaneArea = iAwLC;
            pc.loadScenario = 2;
            pc.dynLoadCaseNo = (short)idynLoadCaseNo;

            // Inputs are assigned to this rule object, so each must be set before CWT is read
            // below.
            var rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CWT_OK;
            rules.shipHM = iShipHM;
            rules.dist_AP = idist_AP;

            rules.rlsdef = pc;
            rules.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            return rules.CWT;
        }
    }


}
