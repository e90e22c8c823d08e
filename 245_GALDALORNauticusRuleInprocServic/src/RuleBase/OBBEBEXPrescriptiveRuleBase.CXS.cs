/*
 * Evaluates the rule client's CXS_OK rule for one loading condition. The caller's draught,
 * displacement, waterplane area and dynamic load case number fill an RLOAD_SCENARIO object. That
 * object is attached to the rule along with the ship model, the HSR common data and an assessment
 * type, and the rule's CXS value is then read.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;
using System.Runtime.CompilerServices;

// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// A class that implements OBBEBEX rule specific logic. 
    /// </summary>
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CXS_OK(Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // Without a rule client the method returns 0 instead of evaluating anything.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null) return 0;
            var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);

            dynamic dr = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            dr.Tlc = iTLC;
            // One draught value feeds both Tlc and TlcMid.
            dr.TlcMid = iTLC;
            dr.displacement = iDisplLC;
            dr.waterPlaneArea = iAwLC;
            dr.loadScenario = 2;
            // The case number is narrowed from int to short for the scenario object.
            dr.dynLoadCaseNo = (short)idynLoadCaseNo;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CXS_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = dr;

            rules.HSRCommon = HSRCommon;
            // Any false flag selects fatigue instead of strength.
            rules.assessment = iIsStrengthAssessment
                ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // CXS is read only after all rule inputs above are assigned.
            return rules.CXS;
        }
    }
}
