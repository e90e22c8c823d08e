/*
 * Computes a CWH value through the dynamically bound prescriptive rule client by building a load
 * scenario, setting it with the ship model on the CWH_OK rule object, and reading CWH back.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CWH_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client configured, the method returns 0 instead of throwing.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;

            dynamic lobj = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            lobj.Tlc = iTLC;
            // The same draught fills both Tlc and TlcMid.
            lobj.TlcMid = iTLC;
            lobj.displacement = iDisplLC;
            lobj.loadScenario = 2;
            // Values outside the short range wrap silently in the default unchecked context.
            lobj.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic loTask = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CWH_OK;
            loTask.shipHM = iShipHM;
            loTask.dist_AP = idist_AP;
            loTask.rlsdef = lobj;
            loTask.assessment = iIsStrengthAssessment ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // The dynamic result is converted to double at runtime.
            return loTask.CWH;
        }
    }
}
