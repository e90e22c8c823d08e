/*
 * Computes a CZH value for one dynamic load case by filling a load-scenario object and a CZH_OK
 * rule definition on the shared prescriptive rule client, then reading the rule's CZH result. All
 * rule objects are dynamic, so member names are only checked at run time.
 */
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CZH_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no rule client configured, the method returns 0 instead of throwing.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }
            dynamic HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            dynamic dynDLCD = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);
            dynamic loadScenario = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            loadScenario.Tlc = iTLC;
            // The same draft fills both the general and mid draft fields.
            loadScenario.TlcMid = iTLC;
            loadScenario.r_rollGyr = iKr;
            loadScenario.GM = iGM;
            loadScenario.displacement = iDisplLC;
            loadScenario.waterPlaneArea = iAwLC;
            loadScenario.loadScenario = 2;
            loadScenario.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic rlsDef = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CZH_OK;
            rlsDef.shipHM = iShipHM;
            rlsDef.rlsdef = loadScenario;
            rlsDef.HSRCommon = HSRCommon;
            rlsDef.HSRDesignLoads = dynDLCD;
            // True selects the strength assessment, false the fatigue one.
            rlsDef.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // Read only after every input is assigned; the dynamic result is converted to double
            // at run time and throws if it is not convertible.
            double czh = rlsDef.CZH;

            return czh;
        }
    }
}
