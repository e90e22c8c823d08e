/*
 * Computes the resultant force F_R for a flooded transverse bulkhead by filling the rule client's
 * dynamic F_R_OK rule object with the ship, the loading condition, the flooded and non-flooded
 * compartments with their loads, the point (y, z), the load definitions and the geometric inputs,
 * then reading F_R back from it.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {

        public void FloodedTBHDResultantForce(Ship theShip, DNVRV5LoadingCondition loadingCondition, DNVRV5CompartmentData compartmentFlooded, DNVRV5CompartmentLoad compLoadFlooded, DNVRV5CompartmentData compartmentNonFlooded, DNVRV5CompartmentLoad compLoadNonFlooded, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, string frameNo, double y, double z, bool isWatertight, double s_C, double h_LS, double D1, bool IsForemostTransverseCorrugatedBulkhead, double zInnerBottom_CL, out double F_R)
        {
            // F_R_OK is dynamic, so each property name below is resolved only at runtime; a
            // misspelled name fails on assignment, not at compile time.
            dynamic F_R_OK = _ruleClient.Rules.F_R_OK;
            F_R_OK.shipHM = theShip;
            F_R_OK.loadingCondition = loadingCondition;
            F_R_OK.HSRCommon = GetHSRCommon();
            F_R_OK.compDataFlooded = compartmentFlooded;
            F_R_OK.compDataNonFlooded = compartmentNonFlooded;
            if (compLoadFlooded == null)
                F_R_OK.compLoadFlooded = new DNVRV5CompartmentLoad { LoadType = CompLoadTypeEnum.DryUniformLoad };
            else
                F_R_OK.compLoadFlooded = compLoadFlooded;
            if (compLoadNonFlooded == null)
                F_R_OK.compLoadNonFlooded = new DNVRV5CompartmentLoad { LoadType = CompLoadTypeEnum.Undefined };
            else
                F_R_OK.compLoadNonFlooded = compLoadNonFlooded;

            F_R_OK.yl = y;
            F_R_OK.zl = z;
            F_R_OK.innerBottomHeightAtCL = zInnerBottom_CL;

            F_R_OK.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
            // Only the corrugated-bulkhead flag comes from the caller; the other arguments are
            // fixed at zero and false.
            F_R_OK.HSRDesignLoads = GetHSRDesignLoads(IsForemostTransverseCorrugatedBulkhead, 0, 0, 0, 0, 0, false);
            F_R_OK.D1 = D1;
            F_R_OK.s_C = s_C;
            F_R_OK.h_LS = h_LS;

            // F_R is read only after every input above has been assigned, and the dynamic result
            // is cast to double.
            F_R = (double)F_R_OK.F_R;
        }

    }
}
