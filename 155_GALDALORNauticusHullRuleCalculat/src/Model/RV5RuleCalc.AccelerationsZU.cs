/*
 * Computes the vertical acceleration aZU at a point. It fills a rule object from the rule client
 * with the ship, common data, load definition and coordinates, then reads its result; any
 * exception is logged and yields NaN.
 */
using System;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void AccelerationsZU(Ship theShip, dynamic rlsdef, dynamic hsrDesignLoads, double x, double y,
            out double aZU)
        {
            try
            {
                dynamic assessment = _ruleClient.Rules.aZ_U_OK;
                assessment.shipHM = theShip;
                assessment.HSRCommon = GetHSRCommon();
                assessment.rlsdef = rlsdef;
                assessment.HSRDesignLoads = hsrDesignLoads;
                // A loadApplication of 3 selects fatigue assessment; any other value selects
                // strength.
                assessment.assessment =
                    rlsdef.loadApplication == 3
                        ? _ruleClient.Enums.AssessmentType.Fatigue
                        : _ruleClient.Enums.AssessmentType.Strength;
                assessment.xAE = x;
                assessment.y = y;
                // The result is read only after every input has been set.
                aZU = (double) assessment.aZ_U;
            }
            catch (Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);
                // NaN tells callers that the calculation failed.
                aZU = double.NaN;
            }
        }
    }
}
