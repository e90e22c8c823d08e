/*
 * Computes an envelope longitudinal acceleration at height z by filling a rule object from the
 * rule client with ship, loading-condition and design-load inputs, then reading its aXenv result;
 * any exception is logged and yields NaN rather than propagating.
 */
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {

        public void AccelerationsXEnvelope(GALDALOR.Nauticus.Hull.Model.Ship theShip, GALDALOR.Nauticus.Hull.Model.DNVRV5LoadingCondition loadingCondition,
            dynamic rlsdef, dynamic hsrDesignLoads, double z, out double aXenv)
        {
            try
            {
                dynamic aXenvRule = _ruleClient.Rules.aXenv_OK;
                aXenvRule.shipHM = theShip;
                aXenvRule.HSRCommon = GetHSRCommon();
                aXenvRule.rlsdef = rlsdef;
                aXenvRule.HSRDesignLoads = hsrDesignLoads;
                // A loadApplication of 3 selects the fatigue assessment; every other value selects
                // strength.
                aXenvRule.assessment = rlsdef.loadApplication == 3
                    ? _ruleClient.Enums.AssessmentType.Fatigue
                    : _ruleClient.Enums.AssessmentType.Strength;
                aXenvRule.z = z;
                aXenvRule.T_LC = loadingCondition.TlcMid;
                // Read only after all inputs are assigned above, so the result reflects them.
                aXenv = aXenvRule.aXenv;
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                // NaN lets callers detect failure without an exception.
                aXenv = double.NaN;
            }
        }
    }
}
