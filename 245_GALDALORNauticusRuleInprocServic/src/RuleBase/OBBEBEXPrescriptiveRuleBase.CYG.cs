/*
 * Computes the CYG rule value for one dynamic load case through the shared prescriptive rule
 * client. It builds common and design-load inputs and a load scenario from the given draught,
 * displacement, waterplane area, roll radius and GM, sets them on the client's CYG_OK rule, and
 * reads CYG; without a client it returns 0.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CYG_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null) return 0;

            var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);
            var loadScenario = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            loadScenario.Tlc = iTLC;
            // The same load-case draught is used for both the draught and the midship draught.
            loadScenario.TlcMid = iTLC;
            loadScenario.r_rollGyr = iKr;
            loadScenario.GM = iGM;
            loadScenario.displacement = iDisplLC;
            loadScenario.waterPlaneArea = iAwLC;
            loadScenario.loadScenario = 2;
            // The load case number is narrowed to short, as the scenario field requires.
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;
            var cygOk = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CYG_OK;
            cygOk.shipHM = iShipHM;
            cygOk.rlsdef = loadScenario;
            cygOk.HSRCommon = HSRCommon;
            cygOk.HSRDesignLoads = HSRDesignLoads;
            // Strength is chosen when true, Fatigue otherwise.
            cygOk.assessment = iIsStrengthAssessment
                ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // CYG is read only after every rule input above has been assigned.
            double iNV = cygOk.CYG;

            return iNV;
        }
    }
}
