/*
 * Computes a CYS value for one dynamic load case from the prescriptive rule client's CYS_OK rule.
 * It fills a load scenario from the caller's loading condition, attaches the shared HSR common and
 * design-load objects, and returns the rule's CYS as a double.
 */
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {

        public static double IACS_CYS_OK(
            Hull.Model.Ship iShipHM,
            double idist_AP,
            double iTLC, //Tlc
            double iDisplLC,
            double iAwLC,
            double iKr, //r_rollGyr
            double iGM,
            bool iIsStrengthAssessment,
            int idynLoadCaseNo)
        {

            // Without a rule client none of the calls below can run, so the method returns 0.0
            // instead.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0.0;
            }
            object HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            object DesignLoadsHSR = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);

            var staticDynamic = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            staticDynamic.Tlc = iTLC;
            // TlcMid gets the same value as Tlc.
            staticDynamic.TlcMid = iTLC;
            staticDynamic.r_rollGyr = iKr;
            staticDynamic.GM = iGM;
            staticDynamic.displacement = iDisplLC;
            staticDynamic.waterPlaneArea = iAwLC;
            staticDynamic.loadScenario = 2;
            // The load case number is narrowed to short, so it must fit that range.
            staticDynamic.dynLoadCaseNo = (short)idynLoadCaseNo;

            var cysOk = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.CYS_OK;
            cysOk.shipHM = iShipHM;
            cysOk.rlsdef = staticDynamic;
            cysOk.HSRCommon = HSRCommon;
            cysOk.HSRDesignLoads = DesignLoadsHSR;
            // When iIsStrengthAssessment is false, fatigue assessment is selected.
            cysOk.assessment = iIsStrengthAssessment ? CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength : CSRHTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            // CYS is read only after every input has been set on the rule.
            return (double)cysOk.CYS;
        }
    }
}
