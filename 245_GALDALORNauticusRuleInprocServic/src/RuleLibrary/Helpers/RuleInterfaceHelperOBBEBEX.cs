/*
 * Builds dynamic input objects for a rule-calculation client: common physical constants, a load
 * scenario filled from a loading condition, and design-load settings at a point. Each method gets
 * an object from ruleClient.Classes, sets its fields and returns it. The load case, bending state
 * and probability level come from small methods that return fixed values, so every scenario built
 * here gets the same choices.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers
{
    public class RuleInterfaceHelperOBBEBEX
    { 
        public static dynamic GetHSRCommon(RuleInprocClient ruleClient)
        {
            dynamic hsrCommon = ruleClient.Classes.HSRCommonType();
            //Set attributes
            hsrCommon.g = 9.81;
            hsrCommon.rho_seawater = 1.025;
            hsrCommon.pi = 3.141592653;

            return hsrCommon;
        }

        public static dynamic Getrlsdef(RuleInprocClient ruleClient, DNVRV5LoadingCondition lc, double wlBreadth)
        {
            dynamic RLSDEF = ruleClient.Classes.RLOAD_SCENARIO();

            //Set attributes
            RLSDEF.TlcMid = lc.TlcMid;
            // Tlc is also given the mid draught, so both draught fields hold the same value.
            RLSDEF.Tlc = lc.TlcMid;
            RLSDEF.probLevel = 0;
            RLSDEF.dynLoadCaseNo = GetLoadCase();
            RLSDEF.GM = lc.GM;
            RLSDEF.r_rollGyr = lc.Kr;
            RLSDEF.displacement = lc.Displacement;
            RLSDEF.waterPlaneArea = lc.WaterplaneArea;
            // GetIsHoggingCondition returns true, so this sets the hogging code 20.
            if (GetIsHoggingCondition())
                RLSDEF.swBendingState = 20;     //  hogging
            else
                RLSDEF.swBendingState = 10;     // sagging

            RLSDEF.loadScenario = (short)10;
            // GetProbLevel returns an int 0 typed as dynamic; the cast stores it as a short 0.
            RLSDEF.probLevel = (short)GetProbLevel();

            RLSDEF.wlBreadth_Tlc = wlBreadth;

            return RLSDEF;
        }

        public static dynamic GetHSRDesignLoads(RuleInprocClient ruleClient, double y_dc, double z_dc)
        {
            dynamic designLoads = ruleClient.Classes.HSRDesignLoadsType(); 
            //Set attributes
            designLoads.IsPrescriptiveRuleRequirements = 1;
            designLoads.shedderArr = 0;
            designLoads.IsSectionScantlings = 0;
            designLoads.y_dc = y_dc;
            designLoads.z_dc = z_dc;

            return designLoads;
        }

        /// <summary>
        /// Same as the overload above, but also sets zFD.
        /// </summary>
        public static dynamic GetHSRDesignLoads(RuleInprocClient ruleClient, double y_dc, double z_dc, double zFD)
        {
            dynamic designLoads = ruleClient.Classes.HSRDesignLoadsType();
            //Set attributes
            designLoads.IsPrescriptiveRuleRequirements = 1;
            designLoads.shedderArr = 0;
            designLoads.IsSectionScantlings = 0;
            designLoads.y_dc = y_dc;
            designLoads.z_dc = z_dc;
            designLoads.zFD = zFD;

            return designLoads;
        }

        public static dynamic Getassessment(RuleInprocClient ruleClient)
        {
            return ruleClient.Enums.AssessmentType.Strength;
        }
        public static bool GetIsHoggingCondition()
        {
            return true;
        }
        public static dynamic GetLoadCase()
        {
            // The cast makes dynLoadCaseNo receive a short rather than an int.
            return (short)23; //short based 
        }
        public static dynamic GetProbLevel()
        {
            return 0; //LRFD_L
        }
    };
}
