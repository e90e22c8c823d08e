/*
 * Fills a rule object from the rule client with the ship, common settings, load definition, design
 * loads and strength assessment, then reads one roll result from it. Both methods repeat these
 * steps and, on any exception, log the method name and return NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        public void aRoll_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
                             CSRHLoadScenarioEnum loadScenario, out double aRoll)
        {
            try
            {
                var rule= _ruleClient.Rules.aRoll_OK;
                rule.shipHM = theShip;
                rule.HSRCommon = GetHSRCommon();
                // The load definition is built at the loading condition's mid draft value TlcMid,
                // with no first argument.
                rule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rule.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rule.assessment =
                    _ruleClient.Enums.AssessmentType.Strength;
                // Read only after every input above is assigned, so the result reflects this ship
                // and load case.
                aRoll = rule.aRoll;
            }
            catch (Exception ex)
            {
                CommonRuleCalc.Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // NaN lets callers detect a failed calculation without catching an exception.
                aRoll = double.NaN;
            }
        }

        public void RollAmplitude_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
                                   CSRHLoadScenarioEnum loadScenario, out double RollAmplitude)
        {
            try
            {
                var rule = _ruleClient.Rules.RollAmplitude_OK;
                rule.shipHM = theShip;
                rule.HSRCommon = GetHSRCommon();
                // Same inputs as aRoll_OK, so both results share the same draft and load case.
                rule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rule.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rule.assessment =
                    _ruleClient.Enums.AssessmentType.Strength;
                RollAmplitude = rule.RollAmplitude;
            }
            catch (Exception ex)
            {
                CommonRuleCalc.Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                RollAmplitude = double.NaN;
            }
        }
    }
}
