/*
 * Computes the resultant pressure P_R at a point on a flooded transverse bulkhead by passing every
 * input to a dynamically typed rule object from the rule client and reading its P_R member back.
 * The ship, loading condition, flooded and non-flooded compartment data and loads, point
 * coordinates, load-scenario definition and design loads are all assigned before the single read
 * of P_R. No pressure is computed locally.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {

        
        /// <summary>
        /// Evaluate P_R for all flooded TBHDs
        /// </summary>
        /// <param name="theShip">Ship</param>
        /// <param name="frameNo"> frame number of the support member</param>
        /// <param name="y">y-coordinate of the point (m)</param>
        /// <param name="z">z-coordinate of the point (m)</param>
        /// <param name="isWatertight">isWatertight</param>
        /// <param name="D1">D in metres</param>
        /// <param name="zInnerBottom_CL">z-coordinate of the inner bottom at ship centreline(m)</param>
        /// <param name="P_R">resultant pressure (output)</param>
        public void FloodedTBHDResultantPressure(
            Ship theShip, CSRHLoadingCondition loadingCondition,
            CSRHCompartmentData compartmentFlooded, CSRHCompartmentLoadFatigue compLoadFlooded,
            CSRHCompartmentData compartmentNonFlooded, CSRHCompartmentLoadFatigue compLoadNonFlooded,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, string frameNo,
            double y, double z, bool isWatertight, double D1, bool IsForemostTransverseCorrugatedBulkhead,
            double zInnerBottom_CL, out double P_R)
        {

            // The rule is dynamic, so its member names are bound only at run time; a misspelt name
            // compiles and fails only when this method runs.
            dynamic rule = _ruleClient.Rules.P_R_OK;
            rule.shipHM = theShip;
            rule.loadingCondition = loadingCondition;

            rule.HSRCommon = GetHSRCommon();
            rule.compDataFlooded = compartmentFlooded;
            rule.compDataNonFlooded = compartmentNonFlooded;
            // A missing flooded load is replaced by a placeholder with LoadType Undefined, so the
            // rule never receives null here.
            if (compLoadFlooded != null)
            {
                rule.compLoadFlooded = compLoadFlooded;
            }
            else
            {
                rule.compLoadFlooded = new CSRHCompartmentLoadFatigue()
                {
                    LoadType = CompLoadTypeEnum.Undefined,
                };
            }
            // A missing non-flooded load defaults to NORMAL_FORCE instead, unlike the Undefined
            // used for the flooded side.
            if (compLoadNonFlooded != null)
            {
                rule.compLoadNonFlooded = compLoadNonFlooded;
            }
            else
            {
                rule.compLoadNonFlooded = new CSRHCompartmentLoadFatigue()
                {
                    LoadType = CompLoadTypeEnum.NORMAL_FORCE,
                };
            }
            rule.yl = y;
            rule.zl = z;
            rule.innerBottomHeightAtCL = zInnerBottom_CL;
            // Built from the load case and scenario with the loading condition's TlcMid, passing
            // null as the first argument.
            rule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            
            rule.HSRDesignLoads = getHSRDesignLoads(IsForemostTransverseCorrugatedBulkhead, 0, 0);
            rule.D1 = D1;

            // Read last, after every input above has been set on the same rule object.
            P_R = rule.P_R; 

        }

    }
}
