using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Gets the wave bending moment Mwh from the Mwh_OK rule for the current ship
        /// </summary>
        /// <param name="iShipHM">Ship spesifik Hull model object</param>
        /// <param name="idist_AP"> Sum length from aft end,fine draught waterline</param>
        /// <param name="iTLC"> Vertical distance from the actual waterline at the middle of length between perpendiculars and upper edge of lower flange of the midship section girder,</param>
        public static double Mwh_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAw, bool iIsStrengthAssessment)
        {
            // With no rule client available the method returns 0.0 rather than throwing, so
            // callers get a zero bending moment they cannot tell apart from a computed zero.
            var prescritiveRuleClient = OBBEBEXTaskModelRunner.PrescritiveRuleClient;
            if (prescritiveRuleClient == null)
                return 0.0;

            var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(prescritiveRuleClient);
            var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(prescritiveRuleClient, 0.0, 0.0);
            var rlsdef = prescritiveRuleClient.Classes.RLOAD_SCENARIO();
            // The same draught is written to both Tlc and TlcMid, so the scenario always treats
            // the midship value as the actual waterline value.
            rlsdef.Tlc = iTLC;
            rlsdef.TlcMid = iTLC;
            rlsdef.displacement = iDisplLC;
            rlsdef.waterPlaneArea = iAw;
            rlsdef.loadScenario = 2;
            rlsdef.dynLoadCaseNo = 0;
            var mwhOk = prescritiveRuleClient.Rules.Mwh_OK;
            mwhOk.shipHM = iShipHM;
            mwhOk.HSRCommon = HSRCommon;
            mwhOk.dist_AP = idist_AP;
            mwhOk.rlsdef = rlsdef;
            mwhOk.HSRDesignLoads = HSRDesignLoads;
            // Any false flag selects Fatigue; only true selects Strength.
            mwhOk.assessment = iIsStrengthAssessment == false ? prescritiveRuleClient.Enums.AssessmentType.Fatigue : prescritiveRuleClient.Enums.AssessmentType.Strength;

            // Mwh is read after every input above is assigned, so these assignments must all
            // happen before this read.
            return mwhOk.Mwh;
        }
    }
}
