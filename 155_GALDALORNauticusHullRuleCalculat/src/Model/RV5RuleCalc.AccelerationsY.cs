/*
 * Computes the transverse acceleration aY by filling the inputs of a dynamic rule object taken
 * from the rule client and then reading its aY result. Any exception is logged, and the result
 * becomes NaN.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.RuleCalculator;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// RV5 rule calculator. RuleClient object inherited from CommonRuleCalc
    /// </summary>
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void AccelerationsY(Ship theShip, dynamic rlsdef, dynamic hsrDesignLoads,
            bool isFatigue, double z, out double aY)
        {
            try
            {
                // The same rule object carries both the inputs and the result, so aY is read only
                // after every input below is assigned.
                dynamic rules = _ruleClient.Rules.aY_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoads;
                // The isFatigue flag chooses between the Fatigue and Strength assessment types.
                if (isFatigue)
                {
                    rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }
                rules.z = z;
                aY = rules.aY;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                // On failure, callers get NaN in aY rather than an exception, so they must check
                // for it.
                aY = Double.NaN;
            }
        }
    }
}
