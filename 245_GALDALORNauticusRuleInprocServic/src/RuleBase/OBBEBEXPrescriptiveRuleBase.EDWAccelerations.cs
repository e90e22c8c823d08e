/*
 * Computes three acceleration components at a point for one dynamic load case by driving the
 * prescriptive rule client through late-bound dynamic calls. One load scenario object and the
 * shared common and design-load objects are built once, then handed to three separate rule
 * objects, one per axis. Each rule object is configured and then read for its result. Success is
 * reported as a bool and the results come back through out parameters.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Equivalent design wave accelerations (aX, aY, aZ) at a point for a dynamic load case
        /// </summary>        
        public static bool GetEDWAccelerations(
            Ship iShipHM,
            double idist_AP, //x
            double iy, //y
            double iz, //z
            double iTLC,
            double iDisplLC,
            double iAwLC,
            double iKr, //r_rollGyr
            double iGM, //gmt
            bool iIsStrengthAssessment,
            int iDynLoadCaseNo,
            out double oaX,
            out double oaY,
            out double oaZ)
        {
            // Outputs start at 1e+99, so a false return still leaves every out parameter assigned,
            // with a value far outside any real acceleration.
            oaX = 1e+99;
            oaY = 1e+99;
            oaZ = 1e+99;
            // Without a client no rule object can be built, so the caller gets false and the
            // sentinel values.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return false;
            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient); //initialize HSR Common
            // The same hsrCommon and designLDs instances are shared by all three rule objects
            // below.
            var designLDs = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);  //initialize HSR LoadDesigns
            dynamic designLD = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO(); // design Load data
            designLD.Tlc = iTLC;
            designLD.TlcMid = iTLC;
            designLD.displacement = iDisplLC;
            designLD.waterPlaneArea = iAwLC;
            designLD.r_rollGyr = iKr;
            designLD.GM = iGM;
            designLD.loadScenario = 2;
            // The cast to short is unchecked by default, so a case number above 32767 wraps
            // instead of throwing.
            designLD.dynLoadCaseNo = (short)iDynLoadCaseNo;

            // Every input is set before the result property is read. The aX and aY rules get only
            // the vertical coordinate, so idist_AP and iy do not reach them.
            dynamic obbebexCalcClass = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.aX_OK;
            obbebexCalcClass.shipHM = iShipHM;
            obbebexCalcClass.HSRCommon = hsrCommon;
            obbebexCalcClass.rlsdef = designLD;
            obbebexCalcClass.HSRDesignLoads = designLDs;
            obbebexCalcClass.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            obbebexCalcClass.z = iz;
            oaX = obbebexCalcClass.aX;

            dynamic loadDesigns = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.aY_OK;
            loadDesigns.shipHM = iShipHM;
            loadDesigns.HSRCommon = hsrCommon;
            loadDesigns.rlsdef = designLD;
            loadDesigns.HSRDesignLoads = designLDs;
            loadDesigns.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            loadDesigns.z = iz;
            oaY = loadDesigns.aY;

            // The aZ rule takes the longitudinal and transverse position instead of z.
            dynamic HSRLoadDesigns = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.aZ_OK;
            HSRLoadDesigns.shipHM = iShipHM;
            HSRLoadDesigns.HSRCommon = hsrCommon;
            HSRLoadDesigns.rlsdef = designLD;
            HSRLoadDesigns.HSRDesignLoads = designLDs;
            HSRLoadDesigns.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            HSRLoadDesigns.x = idist_AP;
            HSRLoadDesigns.y = iy;
            oaZ = HSRLoadDesigns.aZ;
            // Exceptions raised by the dynamic calls are not caught here and propagate to the
            // caller.
            return true;
        }
    }
}
