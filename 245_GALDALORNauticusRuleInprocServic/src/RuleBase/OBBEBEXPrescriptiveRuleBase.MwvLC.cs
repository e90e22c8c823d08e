/*
 * Computes the MwvLC value by building a load scenario and a rule object through the shared
 * prescriptive rule client, assigning the ship, position, draught, displacement, waterplane area
 * and assessment type, then reading MwvLC back as a double.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double MwvLC_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client, no rule objects can be created, so 0.0 is returned instead of
            // throwing.
            if (Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0.0;

            var hullStructureRule = RuleInterfaceHelperOBBEBEX.GetHSRCommon(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient);
       
            var hullStructureRuleDL = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);

            // Members of these dynamic objects are resolved only at run time, so a misspelled name
            // fails when the method runs.
            dynamic loadScenario = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            loadScenario.Tlc = iTLC;
            loadScenario.TlcMid = iTLC;
            loadScenario.displacement = iDisplLC;

            loadScenario.loadScenario = 2;
            // The unchecked cast wraps values outside the short range instead of throwing.
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;

            loadScenario.waterPlaneArea = iAwLC;

            dynamic hsr = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.MwvLC_OK;

            hsr.shipHM = iShipHM;

            hsr.HSRCommon = hullStructureRule;

            hsr.dist_AP = idist_AP;

            hsr.rlsdef = loadScenario;

            hsr.HSRDesignLoads = hullStructureRuleDL;

            hsr.assessment = iIsStrengthAssessment
                ? Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            hsr.scalingFactorSag = 1.0;
            hsr.scalingFactorHog = 1.0;            
            // The result is read last, after every input is assigned, and is converted to double
            // at run time.
            double result = hsr.MwvLC;
            return result;

        }
    }
}
