/*
 * Reads the fnl output of the prescriptive rule client's fnl_OK rule after loading it with a ship
 * model, a distance, a load scenario, design loads and an assessment type.
 */
using System;
using Data = GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers.RuleInterfaceHelperOBBEBEX;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static Double IACS_Fnl_OK(Ship iShipHM, Double idistAP, int iLoadScenario, int idynLoadCaseNo, bool iIsStrengthAssessment)
        {
            if (Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            // The two zero arguments go to the design-load lookup as given.
            var hSRDesignLoads = Data.GetHSRDesignLoads(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);
            dynamic classRule = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            // The int inputs are cast to short, so values outside the short range wrap instead of
            // failing.
            classRule.loadScenario = (short)iLoadScenario;
            classRule.dynLoadCaseNo = (short)idynLoadCaseNo;
            dynamic prescriptiveRule = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.fnl_OK;
            prescriptiveRule.shipHM = iShipHM;
            prescriptiveRule.x_dist = idistAP;
            prescriptiveRule.rlsdef = classRule;
            prescriptiveRule.HSRDesignLoads = hSRDesignLoads;
            // True selects Strength and false selects Fatigue.
            prescriptiveRule.assessment = iIsStrengthAssessment ? Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // The fnl value is read only after every input is set, and the dynamic result is
            // converted to Double on return.
            return prescriptiveRule.fnl;
        }
    }
}
