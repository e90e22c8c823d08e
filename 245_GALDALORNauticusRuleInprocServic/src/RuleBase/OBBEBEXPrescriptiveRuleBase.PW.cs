/*
 * Feeds hull, loading-condition and point-coordinate inputs into the shared prescriptive rule
 * client and reads back pW. A load-scenario object is filled with draught, displacement,
 * water-plane, roll and GM values and then handed to the pW_OK rule together with the common and
 * design-load inputs. The rule value is read only at the end, so it reflects every input assigned
 * above it.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Returns false when no rule client is set, otherwise true; the result comes only through pW, which is read from the rule
        /// engine after all its inputs are set.
        /// </summary>
        public static bool pW_OK(Ship shipHM, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, double x_dist, double y_l, double z_l, bool isStrengthAssessment, out double pW)
        {
            // The client is a shared static, so this check guards every later dereference of it.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                pW = default(double);
                return false;
            }

            var cHSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);

            // Both index arguments are passed as zero.
            var cHSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);

            var classes = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            dynamic classesDyn = classes;
            classesDyn.Tlc = iTLC;
            // The same draught value fills both Tlc and TlcMid.
            classesDyn.TlcMid = iTLC;
            classesDyn.displacement = iDisplLC;
            classesDyn.waterPlaneArea = iAwLC;

            classesDyn.r_rollGyr = iKr;
            classesDyn.GM = iGM;

            classesDyn.loadScenario = 2;

            var rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.pW_OK;

            dynamic rulesDyn = rules;
            rulesDyn.shipHM = shipHM;

            rulesDyn.HSRCommon = cHSRCommon;

            rulesDyn.x_dist = x_dist;
            rulesDyn.y_l = y_l;
            rulesDyn.z_l = z_l;

            rulesDyn.rlsdef = classes;
            rulesDyn.HSRDesignLoads = cHSRDesignLoads;


            // Any false flag selects Fatigue rather than Strength.
            rulesDyn.assessment = isStrengthAssessment
                                    ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                                    : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // The dynamic value is converted to double at run time, so a result that cannot
            // convert throws instead of returning false.
            pW = rulesDyn.pW;

            return true;
        }
    }
}
