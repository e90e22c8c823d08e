/*
 * Sets inputs on the rule client's aX_OK rule object and reads back its aX value. The ship, HSR
 * common data, rule definition, design loads, assessment type and z are all assigned before aX is
 * read, and any exception is logged and returned as NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void AccelerationsX( Ship theShip, Object rlsdef, Object hsrDesignLoads, bool isFatigue, double z, out double aX)
        {
            try
            {
                var dyn = _ruleClient.Rules.aX_OK;

                dyn.shipHM = theShip;
                dyn.HSRCommon = GetHSRCommon();
                dyn.rlsdef = rlsdef;
                dyn.HSRDesignLoads = hsrDesignLoads;
                // True selects the Fatigue assessment and false selects Strength.
                if (isFatigue)
                {
                    dyn.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    dyn.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }
                dyn.z = z;

                // An exception here, including a failed cast to double, lands in the catch.
                aX = ((double)dyn.aX);
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // NaN reports the failure to the caller instead of rethrowing.
                aX = Double.NaN;
            }
        }
    }
}
