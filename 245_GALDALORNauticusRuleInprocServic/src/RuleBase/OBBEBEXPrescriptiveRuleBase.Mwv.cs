using System.Linq;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Wave bending moment of hogging and sagging condition for block coefficient lower than 0.8.
        /// </summary>
        /// <param name="iShipHM">OBREZO Hull ship object</param>
        /// <param name="idist_AP">The distance from AP to actual position (m)</param>
        /// <param name="iTLC">Hull girder light weight scantling draught for calculation (m)</param>
        /// <param name="iDisplLC">Displacement volume of the hull at draught T_LC (m^3)</param>
        /// <param name="iAw">Actual waterplane area at the waterline corresponding to the above draught (m^2)</param>
        /// <param name="iIsStrengthAssessment">Strength assessment used value: yes -> true,no -> false</param>
        /// <param name="oMWVh">Wave bending moment of hogging (kNm)</param>
        /// <param name="oMWVs">Wave bending moment of sagging (kNm)</param>
        public static void Mwv_OK(Ship iShipHM,
            double idist_AP, double iTLC, double iDisplLC, double iAw, bool iIsStrengthAssessment,
            out double oMWVh, out double oMWVs)
        {
            // Both outputs start at zero so callers get 0.0 for hogging and sagging when no rule
            // client is connected; nothing is computed in that case.
            oMWVh = 0.0;
            oMWVs = 0.0;
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return;
            // The common and design-load objects are fetched once and handed to both the hogging
            // and sagging rules, so the two results share the same inputs.
            object HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            object HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);
            dynamic iClasses = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            // Prepare the const input parameters
            iClasses.Tlc = iTLC;
            // The mid-ship draught is set equal to the calculation draught, so only one draught
            // value reaches the scenario.
            iClasses.TlcMid = iTLC;
            iClasses.displacement = iDisplLC;
            iClasses.waterPlaneArea = iAw;
            iClasses.loadScenario = 2; // Kept as constant
            iClasses.dynLoadCaseNo = 0; // Kept as constant

            // Calculation for hogging
            dynamic oClasses_Mwvh = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Mwvh_OK;
            oClasses_Mwvh.shipHM = iShipHM;

            oClasses_Mwvh.HSRCommon = HSRCommon;
            oClasses_Mwvh.dist_AP = idist_AP;
            // The same scenario object feeds both rules; changing it between the two calls would
            // make hogging and sagging use different draughts or displacement.
            oClasses_Mwvh.rlsdef = iClasses;
            oClasses_Mwvh.HSRDesignLoads = HSRDesignLoads;
            // Only Strength is chosen when the flag is true; every other value gives Fatigue.
            oClasses_Mwvh.assessment = !iIsStrengthAssessment? 
                OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue :
                OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength;
            // Reading this property is what returns the result, so all inputs must be assigned
            // before it.
            oMWVh = oClasses_Mwvh.Mwvh;

            // Calculation for sagging
            dynamic oClasses_Mwvs = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Mwvs_OK;
            oClasses_Mwvs.shipHM = iShipHM;

            oClasses_Mwvs.HSRCommon = HSRCommon;
            // The sagging rule names this input x_dist, not dist_AP; it still takes the distance
            // from AP.
            oClasses_Mwvs.x_dist = idist_AP;
            oClasses_Mwvs.rlsdef = iClasses;
            oClasses_Mwvs.HSRDesignLoads = HSRDesignLoads;
            oClasses_Mwvs.assessment = !iIsStrengthAssessment?
                OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue :
                OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength;
            oMWVs = oClasses_Mwvs.Mwvs;
        }
    }
}
