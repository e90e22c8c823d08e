/*
 * Computes the vertical acceleration aZ at a point (x, y) by loading ship, rule and design-load
 * inputs into a dynamic rule object and reading its result; any exception is logged and gives NaN.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System;
using System.Numerics;
using System.Reflection;
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void AccelerationsZ(Ship theShip, object rlsdef, object hsrDesignLoads, bool isFatigue, double x, double y, out double aZ)
        {
            try
            {
                // The rule object is late-bound, so member names are resolved only at run time.
                dynamic chk = _ruleClient.Rules.aZ_OK;
                chk.shipHM = theShip;
                chk.HSRCommon = GetHSRCommon();
                chk.rlsdef = rlsdef;
                chk.HSRDesignLoads = hsrDesignLoads;
                // True selects the Fatigue assessment; false selects Strength.
                if (isFatigue)
                    chk.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                else
                    chk.assessment = _ruleClient.Enums.AssessmentType.Strength;
                chk.x = x; chk.y = y;
                // Read only after every input above is assigned.
                aZ = chk.aZ;
            }
            catch (Exception ex)
            { Log.Error(MethodBase.GetCurrentMethod().Name, ex); aZ = Double.NaN; }
        }
    }
}
