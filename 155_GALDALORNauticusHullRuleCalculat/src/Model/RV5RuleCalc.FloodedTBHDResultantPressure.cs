using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Calculate the ship rule according to the RV5 rule.
    /// </summary>
    public partial class RV5RuleCalc: CommonRuleCalc
    {
        /// <summary>
        /// Method calculates the RV5 Resultant Pressure for Flooded TBHD.
        /// </summary>
        /// <param name="theShip">The MELVENIX Ship Model</param>
        /// <param name="loadingCondition">The MELVENIX Loading Condition</param>
        /// <param name="compartmentFlooded">The Compartment Data</param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="frameNo">Frame Number (for ########A or ########F)</param>      
        /// <param name="compLoadFlooded">The Flooded Compartment Load</param>
        /// <param name="compartmentNonFlooded">The NonFlooded Compartment Data</param>
        /// <param name="compLoadNonFlooded">The NonFlooded Compartment Load</param>
        /// <param name="y">The Y-coordinate of midpoint at Deck</param>
        /// <param name="z">The Z-coordinate of midpoint at Deck</param>
        /// <param name="isWatertight">If the TBHD is Watertight</param>
        /// <param name="D1">The Depth at Stanchion</param>
        /// <param name="IsForemostTransverseCorrugatedBulkhead">Flag whether it is foremost transverse corrugated bulkhead</param>
        /// <param name="zInnerBottom_CL">The Height of Inner Bottom at CL</param>
        /// <param name="P_R">The Resultant Pressure for Flooded TBHD</param>
        public void FloodedTBHDResultantPressure(Ship theShip, DNVRV5LoadingCondition loadingCondition,
            DNVRV5CompartmentData compartmentFlooded, DNVRV5CompartmentLoad compLoadFlooded,
            DNVRV5CompartmentData compartmentNonFlooded, DNVRV5CompartmentLoad compLoadNonFlooded,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, string frameNo, 
            double y, double z, bool isWatertight, double D1, bool IsForemostTransverseCorrugatedBulkhead,
            double zInnerBottom_CL,out double P_R)
        {
            // The same rule client instance is shared across calls, so each call overwrites every
            // input it sets.
            var ruleClient = _ruleClient.Rules.P_R_OK;

            ruleClient.shipHM = theShip;
            ruleClient.loadingCondition = loadingCondition;

            ruleClient.HSRCommon = GetHSRCommon();

            ruleClient.compDataFlooded = compartmentFlooded;
            ruleClient.compDataNonFlooded = compartmentNonFlooded;

            // A null flooded load is replaced by an empty load typed as a flooded hold, so the
            // engine always receives a flooded compartment load.
            if (compLoadFlooded != null)
                ruleClient.compLoadFlooded = compLoadFlooded;
            else
                ruleClient.compLoadFlooded = new DNVRV5CompartmentLoad() { LoadType = CompLoadTypeEnum.Flooded };

            // A null non-flooded load is replaced by an empty load with the enum's default type,
            // not a flooded type.
            if (compLoadNonFlooded != null)
                ruleClient.compLoadNonFlooded = compLoadNonFlooded;
            else
                ruleClient.compLoadNonFlooded = new DNVRV5CompartmentLoad() { LoadType = default(CompLoadTypeEnum) };

            ruleClient.yl = y;
            ruleClient.zl = z;
            ruleClient.innerBottomHeightAtCL = zInnerBottom_CL;
            // The load definition uses the condition's midship draught, so loadingCondition must
            // not be null here.
            ruleClient.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            // The design loads differ for the foremost transverse corrugated bulkhead.
            ruleClient.HSRDesignLoads = GetHSRDesignLoads(IsForemostTransverseCorrugatedBulkhead);
            ruleClient.D1 = D1;

            // The rule engine computes P_R from the inputs set above when it is read, so every
            // input must be assigned before this line; the result is cast to double for the out
            // parameter.
            P_R = (double)ruleClient.P_R;
        }
    }
}
