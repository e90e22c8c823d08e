/*
 * Computes a CZR value for one load case using the shared prescriptive rule client. It fills a
 * load-scenario object and the CZR_OK rule's inputs, then reads the rule's CZR property. The
 * method returns 0 when no client is set.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

/// <summary>
/// The namespace defines the C# classes that defines the OBBEBEX Rule
/// Sets available for calculations.
/// </summary>
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// The class encapsulate methods for calling predefined OBBEBEX Rule methods.
    /// </summary>
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_CZR_OK(Ship iShipHM, double idist_AP, double iTLC, double iDisplLC, double iAwLC, double iKr, double iGM, bool iIsStrengthAssessment, int idynLoadCaseNo)
        {
            // With no client there is nothing to evaluate, so 0 is returned, which looks the same
            // as a computed zero to callers.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return 0;
            }

            var hsrCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            // Both helper inputs come from the same client that runs the rule, and design loads
            // are requested with both extra arguments set to 0.
            var hsrDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0, 0);

            var backend = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            backend.Tlc = iTLC;
            backend.TlcMid = iTLC;
            backend.r_rollGyr = iKr;
            backend.GM = iGM;
            backend.displacement = iDisplLC;
            backend.waterPlaneArea = iAwLC;
            // The scenario code is fixed at 2 for every call, while the dynamic load case number
            // is narrowed to short.
            backend.loadScenario = 2;
            backend.dynLoadCaseNo = (short)idynLoadCaseNo;

            var rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CZR_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = backend;
            rules.HSRCommon = hsrCommon;
            rules.HSRDesignLoads = hsrDesignLoads;
            // When iIsStrengthAssessment is true the Strength type is used, otherwise Fatigue.
            rules.assessment = iIsStrengthAssessment? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength: OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;

            // CZR is read only after every rule input above has been assigned.
            double localStrength = rules.CZR;

            return localStrength;
        }
    }
}
