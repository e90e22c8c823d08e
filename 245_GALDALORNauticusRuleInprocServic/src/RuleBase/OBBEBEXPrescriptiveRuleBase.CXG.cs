/*
 * Computes the CXG value for one loading condition by passing a ship hull model and
 * loading-condition values to the prescriptive rule client's CXG_OK rule. Shared common and
 * design-load data are fetched from the client, a load-scenario object is filled from the inputs,
 * and the rule instance gets all of these before its CXG result is read.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Tasks;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CXG_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {            
            // Without a client nothing can be evaluated, so 0 is returned, which looks the same as
            // a computed zero.
            if (Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);

            dynamic shipClasses = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes;
            // Members are bound dynamically, so a misspelt property name fails only at run time.
            dynamic HSRResults = shipClasses.RLOAD_SCENARIO();
            HSRResults.Tlc = iTLC;
            // The single draught input fills both Tlc and TlcMid.
            HSRResults.TlcMid = iTLC;
            HSRResults.r_rollGyr = iKr;
            HSRResults.GM = iGM;
            HSRResults.displacement = iDisplLC;
            HSRResults.waterPlaneArea = iAwLC;
            HSRResults.loadScenario = 2;
            // Load case numbers outside the short range wrap instead of failing.
            HSRResults.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic ruleAPIinstance = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CXG_OK;
            ruleAPIinstance.shipHM = iShipHM;
            ruleAPIinstance.rlsdef = HSRResults;           
            ruleAPIinstance.HSRCommon = HSRCommon;
            ruleAPIinstance.HSRDesignLoads = HSRDesignLoads;
            ruleAPIinstance.assessment = iIsStrengthAssessment ? Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // CXG is read only after every input above has been assigned.
            return (double)ruleAPIinstance.CXG;
        }
    }
}
