/*
 * Computes two ship-motion values by filling a rule object from _ruleClient with the ship, shared
 * data, a load-case definition, design loads and an assessment type, then reading its result
 * property. Pitch amplitude uses the fatigue load-case path and a fatigue assessment, while aSway
 * uses a strength load case and scenario. Both methods catch any exception, log it under the
 * method name, and return NaN instead of throwing.
 */
#region using

using System;
using GALDALOR.Nauticus.Hull.Model;

#endregion

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void PitchAmplitude_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition,
            EnumCSRHFatLoadCases loadCase, int k, out double PitchAmplitude)
        {
            try
            {
                var rules = _ruleClient.Rules.PitchAmplitude_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum caseEnum);
                rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                rules.UsefpEq1 = false;
                // The result is read only after every input above has been assigned on the rule
                // object.
                PitchAmplitude = rules.PitchAmplitude;
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                // NaN tells callers the value failed without stopping the calculation run.
                PitchAmplitude = Double.NaN;
            }
        }

        public void aSway_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, out double aSway)
        {
            try
            {
                var rules = _ruleClient.Rules.aSway_OK;

                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // Unlike the fatigue path, this builds the definition from a load scenario and
                // loadingCondition.TlcMid.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads();
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                aSway = rules.aSway;
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                aSway = Double.NaN;
            }
        }
    }
}
