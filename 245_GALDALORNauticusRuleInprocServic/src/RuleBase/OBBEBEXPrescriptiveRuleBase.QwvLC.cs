/*
 * Evaluates a prescriptive rule through the shared rule client and returns its QwvLC result as a
 * double. It fetches common and design-load objects from the client and packs the load-case
 * draught, displacement, dynamic case number and waterplane area into a load-scenario object. It
 * then sets these and the remaining arguments on the rule before reading the result.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        #region "Helper Functions for Sn 3.12"
        public static double QwvLC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC,
                                           double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no rule client present the method returns 0 and evaluates nothing.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            var lHSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            var lHSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);
            dynamic ldList = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            ldList.Tlc = iTLC;
            // The one draught argument fills both draught fields of the scenario.
            ldList.TlcMid = iTLC;
            ldList.displacement = iDisplLC;
            ldList.loadScenario = 2;
            // The int case number is narrowed to short here.
            ldList.dynLoadCaseNo = (short)idynLoadCaseNo;
            ldList.waterPlaneArea = iAwLC;                   // m2

            dynamic lrules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.QwvLC_OK;
            lrules.shipHM = iShipHM;
            lrules.HSRCommon = lHSRCommon;
            lrules.dist_AP = idist_AP;
            lrules.rlsdef = ldList;
            lrules.HSRDesignLoads = lHSRDesignLoads;
            // True selects the strength assessment type, false selects fatigue.
            lrules.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength :
                                                                OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // The result is read only after every input is assigned, and the dynamic value is
            // converted to double on return.
            return lrules.QwvLC;
        }
        #endregion
    }
}
