/*
 * Computes a fatigue roll amplitude and a strength heave acceleration by filling a dynamically
 * bound rule object from the shared rule client with ship, common, load set and design load
 * inputs, then reading its result. Any exception is logged under the method name and the output
 * becomes NaN.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Reflection;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {

        public void RollAmplitude_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double RollAmplitude)
        {
            try
            {
                dynamic Rules = _ruleClient.Rules.RollAmplitude_OK;
                Rules.shipHM = theShip;
                Rules.HSRCommon = GetHSRCommon();
                // The resolved load case is discarded, and k only feeds the fatigue load set
                // lookup.
                Rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum tmpLoadCase);
                Rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                Rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                // The result is read only after every input is assigned on the rule object.
                RollAmplitude = Rules.RollAmplitude;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                RollAmplitude = double.NaN;
            }
        }

        public void aHeave_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, out double aHeave)
        {
            try
            {
                dynamic Rules = _ruleClient.Rules.aHeave_OK;
                Rules.shipHM = theShip;
                Rules.HSRCommon = GetHSRCommon();
                // A null loadingCondition throws here at TlcMid, which the catch turns into NaN.
                Rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                Rules.HSRDesignLoads = GetHSRDesignLoads();
                Rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                aHeave = Rules.aHeave;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                // Callers see failure only as NaN, since the exception is logged and not rethrown.
                aHeave = double.NaN;
            }
        }

    }
}
