/*
 * Computes two roll quantities, a fatigue roll acceleration and a strength roll amplitude, by
 * taking a rule object from the rule client, assigning the ship, common settings, a load
 * definition, design loads and an assessment type, then reading one result. Any exception is
 * logged and the result becomes NaN.
 */
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    using System;
    using System.Reflection;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.Nauticus.Hull.RuleCalculator;

    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void aRoll_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aRoll)
        {
            try
            {
                dynamic Rules = _ruleClient.Rules.aRoll_OK;
                Rules.shipHM = theShip;
                Rules.HSRCommon = GetHSRCommon();
                // The load definition is selected by the fatigue load case and index k, and the
                // resolved load case returned through the out parameter is discarded.
                Rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum relevantLoadCase);
                Rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                Rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                // The cast from the dynamic result throws if the value is not numeric, and the
                // catch below handles that.
                aRoll = (double)Rules.aRoll;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // Callers detect failure by checking for NaN, since the out value must be assigned
                // on every path.
                aRoll = Double.NaN;
            }
        }

        public void RollAmplitude_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double RollAmplitude)
        {
            try
            {
                dynamic Rules = _ruleClient.Rules.RollAmplitude_OK;
                Rules.shipHM = theShip;
                Rules.HSRCommon = GetHSRCommon();
                //For RV5, this is only to prevent exception in methods CSiS and CSR-BC
                Rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                // Design loads are built with all flag and numeric arguments set to false or zero
                // for this strength evaluation.
                Rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                Rules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                RollAmplitude = (double)Rules.RollAmplitude;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                RollAmplitude = Double.NaN;
            }
        }
    }
}
