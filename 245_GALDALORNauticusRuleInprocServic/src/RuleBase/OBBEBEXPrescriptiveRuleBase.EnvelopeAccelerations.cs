/*
 * Gets three envelope accelerations at one point on the hull from an external prescriptive rule
 * client, and returns false if that client is absent. One load-scenario object and the shared
 * common and design-load objects are built once and given to three separate rule objects. Each
 * rule also gets its own subset of the coordinates, and its result is read back as a double.
 */
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static bool GetEnvelopeAccelerations(
          Hull.Model.Ship iShipHM,
          double idist_AP,
          double iy,
          double iz,
          double iTLC,
          double iDisplLC,
          double iAwLC,
          double iKr,
          double iGM,
          bool iIsStrengthAssessment,
          out double oaXenv,
          out double oaYenv,
          out double oaZenv)
        {
            // The 1e+99 placeholders are set before the client check, so the out values are filled
            // even on a false return. Callers should check the result before using them.
            oaXenv = 1e+99;
            oaYenv = 1e+99;
            oaZenv = 1e+99;
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return false;
            object hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            object hsrDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);
            dynamic classes = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            // The mid draught takes the same value as the loading-condition draught.
            classes.TlcMid = iTLC;
            classes.displacement = iDisplLC;
            classes.waterPlaneArea = iAwLC;
            classes.r_rollGyr = iKr;
            classes.GM = iGM;
            classes.loadScenario = 2;
            dynamic obj = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.aXenv_OK;
            obj.shipHM = iShipHM;
            obj.HSRCommon = hsrCommon;
            obj.rlsdef = classes;
            obj.HSRDesignLoads = hsrDesignLoads;
            // Strength is chosen when iIsStrengthAssessment is true, otherwise Fatigue. The same
            // choice is repeated for all three rules.
            obj.assessment = !iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength;
            obj.z = iz;
            obj.T_LC = iTLC;
            // Each result is read only after all of that rule's inputs are assigned. A result that
            // cannot convert to double fails at run time.
            oaXenv = (double)obj.aXenv;
            dynamic aYenvOk = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.aYenv_OK;
            aYenvOk.shipHM = iShipHM;
            aYenvOk.HSRCommon = hsrCommon;
            aYenvOk.rlsdef = classes;
            aYenvOk.HSRDesignLoads = hsrDesignLoads;
            aYenvOk.assessment = !iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength;
            // The transverse rule gets only z, with no T_LC input.
            aYenvOk.z = iz;
            oaYenv = (double)aYenvOk.aYenv;
            dynamic aZenvOk = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.aZenv_OK;
            aZenvOk.shipHM = iShipHM;
            aZenvOk.HSRCommon = hsrCommon;
            aZenvOk.rlsdef = classes;
            aZenvOk.HSRDesignLoads = hsrDesignLoads;
            aZenvOk.assessment = !iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength;
            // The vertical rule uses the distance from AP and y instead of z.
            aZenvOk.x = idist_AP;
            aZenvOk.y = iy;
            oaZenv = (double)aZenvOk.aZenv;
            return true;
        }
    }
}
