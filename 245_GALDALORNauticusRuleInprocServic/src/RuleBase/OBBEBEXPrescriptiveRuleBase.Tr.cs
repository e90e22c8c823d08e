/*
 * Evaluates the prescriptive rule client's TR_nonDim_OK rule for a ship model and returns its
 * Tr_nonDim value as a double. It sets the rule's inputs from common and design-load sets and a
 * load scenario carrying iKr and iGM.
 */
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        public static double IACS_Tr_OK(Ship iShipHM, double iKr, double iGM)
        {
            // With no rule client there is nothing to evaluate, so 0 is returned as the result.
            if (Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return 0;
            var hSrCommon = RuleLibrary.Helpers.RuleInterfaceHelperOBBEBEX.GetHSRCommon(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient);
            var hSrDesignLoads = RuleLibrary.Helpers.RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0d, 0d);

            dynamic rules = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes;
            dynamic loadScenario = rules.RLOAD_SCENARIO();
            loadScenario.r_rollGyr = iKr;
            loadScenario.GM = iGM;
            var obbebex = Clients.OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.TR_nonDim_OK;
            obbebex.shipHM = iShipHM;
            obbebex.HSRCommon = hSrCommon;
            obbebex.HSRDesignLoads = hSrDesignLoads;
            obbebex.rlsdef = loadScenario;
            // The result is read only after all four inputs are assigned, and the dynamic value is
            // cast to double.
            double ret = (double)obbebex.Tr_nonDim; 

            return ret;
        }
    }
}
