/*
 * Computes heave and roll accelerations for fatigue by setting up a dynamic rule object from the
 * rule client with the ship, common settings, a fatigue load definition and design loads, then
 * reading its result property. Both methods follow the same steps, and on any exception they log
 * it under the method name and return NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Calculates heave acceleration for fatigue
        /// </summary>
        public void aHeave_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aHeave)
        {
            try
            {
                dynamic rc = _ruleClient.Rules.aHeave_OK;
                rc.shipHM = theShip;
                rc.HSRCommon = GetHSRCommon();
                // The fatigue load definition is built from the loading condition, load case and
                // index k, with null as the first argument and its second output discarded.
                rc.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
                rc.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                rc.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                // The result is read only after every input, including the fatigue assessment
                // type, has been assigned.
                aHeave = rc.aHeave;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // The exception is not rethrown, so callers can only detect the failure by this
                // NaN value.
                aHeave = Double.NaN;
            }
        }

        /// <summary>
        /// Calculates roll acceleration for fatigue
        /// </summary>
        public void aRoll_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aRoll)
        {
            try
            {
                dynamic rc = _ruleClient.Rules.aRoll_OK;
                rc.shipHM = theShip;
                rc.HSRCommon = GetHSRCommon();
                rc.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
                rc.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                rc.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                // This is read after the same five inputs as in the heave calculation.
                aRoll = rc.aRoll;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                aRoll = Double.NaN;
            }
        }
    }
}
