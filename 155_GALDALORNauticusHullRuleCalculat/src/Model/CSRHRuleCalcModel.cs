/*
 * Computes the resultant force F_R by setting inputs on a dynamic rule object taken from the rule
 * client and then reading its F_R result. The flooded and non-flooded compartment data, position
 * and design loads are all assigned before F_R is read, so that read has to stay last.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        public void FloodedTBHDResultantForce(
            Ship theShip, CSRHLoadingCondition loadingCondition,
            CSRHCompartmentData compartmentFlooded, CSRHCompartmentLoadFatigue compLoadFlooded,
            CSRHCompartmentData compartmentNonFlooded, CSRHCompartmentLoadFatigue compLoadNonFlooded,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            string frameNo, double y, double z, bool isWatertight, double s_C, double h_LS, double D1,
            bool IsForemostTransverseCorrugatedBulkhead, double zInnerBottom_CL, out double F_R)
        {
            // Because s is dynamic, property names are resolved only at runtime, so a misspelled
            // name fails only when this method runs.
            dynamic s = _ruleClient.Rules.F_R_OK;
            s.shipHM = theShip;
            s.loadingCondition = loadingCondition;
            s.HSRCommon = GetHSRCommon();
            s.compDataFlooded = compartmentFlooded;
            s.compDataNonFlooded = compartmentNonFlooded;

            // If no flooded load is given, an empty load of type Flooded is used, so the rule
            // still receives a value.
            if(null != compLoadFlooded)
                s.compLoadFlooded = compLoadFlooded;
            else
                s.compLoadFlooded = new CSRHCompartmentLoadFatigue{ LoadType = CompLoadTypeEnum.Flooded };

            // The non-flooded side falls back to an empty load of type Undefined instead.
            if (null != compLoadNonFlooded)
                s.compLoadNonFlooded = compLoadNonFlooded;
            else
                s.compLoadNonFlooded = new CSRHCompartmentLoadFatigue { LoadType = CompLoadTypeEnum.Undefined };

            s.yl = y;
            s.zl = z;
            s.innerBottomHeightAtCL = zInnerBottom_CL;
            s.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            s.HSRDesignLoads = getHSRDesignLoads(IsForemostTransverseCorrugatedBulkhead, 0, 0);

            s.D1 = D1;

            s.s_C = s_C;
            s.h_LS = h_LS;

            // The cast turns the dynamic result into a double and throws at runtime if it cannot
            // be converted.
            F_R = (double) s.F_R;
        }
    }
}
