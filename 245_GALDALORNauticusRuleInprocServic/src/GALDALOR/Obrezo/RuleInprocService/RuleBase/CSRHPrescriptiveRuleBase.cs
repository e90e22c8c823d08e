/*
 * Evaluates the prescriptive rule QwvLC_OK for one load case through the shared prescriptive rule
 * client and returns its QwvLC value as a double. It first builds a load scenario from the given
 * draught, displacement and dynamic load case number, then feeds that scenario and the ship inputs
 * into the rule object before reading the result.
 */
using GALDALOR.Obrezo.RuleInprocService.RuleLibrary.Helpers;
using GALDALOR.Obrezo.RuleInprocService.Clients;

namespace GALDALOR.Obrezo.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double QwvLC_OK(        
            GALDALOR.Obrezo.Hull.Model.Ship iShipHM, double idist_AP, double iTLC, double iDisplLC
           , bool iIsStrengthAssessment, int idynLoadCaseNo)
        {          
            // With no rule client configured this returns 0, which callers cannot tell apart from
            // a computed zero.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null) return 0;
            var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            var HSRDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0d, 0d);

            var classes = CSRHTaskModelRunner.PrescritiveRuleClient.Classes;
            var HullGirder = classes.RLOAD_SCENARIO();
            // The same draught is used for both Tlc and TlcMid.
            HullGirder.Tlc = iTLC;
            HullGirder.TlcMid = iTLC;
            HullGirder.displacement = iDisplLC;
            HullGirder.loadScenario = 2;
            HullGirder.dynLoadCaseNo = (short)idynLoadCaseNo;

            var qwvRules = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.QwvLC_OK;
            qwvRules.shipHM = iShipHM;
            qwvRules.HSRCommon = HSRCommon;
            qwvRules.dist_AP = idist_AP;
            qwvRules.rlsdef = HullGirder;
            qwvRules.HSRDesignLoads = HSRDesignLoads;
            // A strength assessment maps to 0 and any other assessment maps to 1.
            qwvRules.assessment = iIsStrengthAssessment ? 0 : 1;

            // QwvLC is read only after every input above has been set on the rule object.
            return (double)(qwvRules.QwvLC);
        }
    }
}
