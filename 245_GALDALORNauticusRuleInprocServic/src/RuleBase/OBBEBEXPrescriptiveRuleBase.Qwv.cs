/*
 * Computes a positive and a negative value for one ship position by running two rules through the
 * shared prescriptive rule client. One load-scenario object is filled from the draught,
 * displacement and waterplane-area inputs. Both rules then receive the same inputs, and each
 * rule's result is read back into its out parameter.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static void Qwv_OK(Ship iShipHM,
            double idist_AP,
            double iTLC,
            double iDisplLC,
            double iAw,
            bool iIsStrengthAssessment,
            out double oQWVpos,
            out double oQWVneg)
        {
            // Both outputs are zeroed first, so the early return below leaves them at 0 when no
            // rule client is set.
            oQWVpos = 0;
            oQWVneg = 0;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient is null)
            {
                return;
            }

            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            // Both helper objects are fetched once and reused by the two rule evaluations.
            var hsrLDI = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);

            // The client is dynamic, so a misspelled member fails only at run time.
            dynamic loadScenario = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            loadScenario.Tlc = iTLC;
            // Tlc and TlcMid both take the same draught, iTLC.
            loadScenario.TlcMid = iTLC;
            loadScenario.displacement = iDisplLC;
            loadScenario.waterPlaneArea = iAw;

            loadScenario.loadScenario = 2;
            loadScenario.dynLoadCaseNo = 0;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Qwvpos_OK;

            rules.shipHM = iShipHM;
            rules.HSRCommon = hsrCommon;
            rules.dist_AP = idist_AP;
            rules.rlsdef = loadScenario;
            rules.HSRDesignLoads = hsrLDI;
            // True selects Strength; false selects Fatigue.
            rules.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            oQWVpos = rules.Qwvpos;
            // This is a separate rule object, so every input is set again before its result is
            // read.
            rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Qwvneg_OK;
            rules.shipHM = iShipHM;
            rules.HSRCommon = hsrCommon;
            rules.dist_AP = idist_AP;
            rules.rlsdef = loadScenario;
            rules.HSRDesignLoads = hsrLDI;
            rules.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            oQWVneg = rules.Qwvneg;
        }
    }
}
