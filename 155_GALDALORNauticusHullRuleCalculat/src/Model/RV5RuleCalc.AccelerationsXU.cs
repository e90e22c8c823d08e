/*
 * Computes the aX_U acceleration by filling a dynamic rule object with the ship, the design loads,
 * a position and the mid draught of the loading condition, then reading its result; any exception
 * is logged and yields NaN.
 */
using System;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void AccelerationsXU(Ship theShip, DNVRV5LoadingCondition loadingCondition, dynamic rlsdef,
            dynamic hsrDesignLoads, double x, double y, double z, out double aXU)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aX_U_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoads;
                // A loadApplication of 3 selects the Fatigue assessment; any other value selects
                // Strength.
                rules.assessment = rlsdef.loadApplication == 3 ? _ruleClient.Enums.AssessmentType.Fatigue : _ruleClient.Enums.AssessmentType.Strength;
                rules.xAE = x;
                rules.y = y;
                rules.z = z;
                rules.T_LC = loadingCondition.TlcMid;
                // The result is read only after every input above has been assigned.
                aXU = rules.aX_U;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // NaN lets callers continue without an exception.
                aXU = Double.NaN;
            }
        }
    }
}
