/*
 * Two static wrappers that pass a hull model and input values to rule objects on a shared
 * prescriptive rule client and return one computed result. Both return 0 when the client is null;
 * otherwise they build a fresh load scenario, set it and the ship on the rule, then read the
 * output property.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class CSRHPrescriptiveRuleBase
    {
        public static double IACS_fTL_LC_OK(Hull.Model.Ship iShipHM, double iTLC)
        {
            // With no client set, 0 comes back in place of a computed value, so a zero result can
            // mean either case.
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null) return 0;
            var scenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            // Both scenario fields receive the same iTLC value.
            scenario.Tlc = iTLC;
            scenario.TlcMid = iTLC;
            var res = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.fTL_LC_OK;
            res.shipHM = iShipHM;
            res.rlsdef = scenario;
            
            return res.fTL;
        }

        public static double IACS_Tr_OK(Hull.Model.Ship iShipHM, double iKr, double iGM)
        {
            if (CSRHTaskModelRunner.PrescritiveRuleClient == null) return 0;
            var obbebexManager = RuleInterfaceHelperOBBEBEX.GetHSRCommon(CSRHTaskModelRunner.PrescritiveRuleClient);
            // The design-load helper is called with both extra arguments fixed at 0.
            var obbebexDesignLoads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(CSRHTaskModelRunner.PrescritiveRuleClient, 0, 0);
            var scenario = CSRHTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            scenario.r_rollGyr = iKr;
            scenario.GM = iGM;
            var ruleVessel = CSRHTaskModelRunner.PrescritiveRuleClient.Rules.TR_nonDim_OK;
            ruleVessel.shipHM = iShipHM;
            ruleVessel.HSRCommon = obbebexManager;
            ruleVessel.HSRDesignLoads = obbebexDesignLoads;
            ruleVessel.rlsdef = scenario;

            // The result is read only after every input, including the scenario, has been
            // assigned.
            return ruleVessel.Tr_nonDim;
        }
    }
}
