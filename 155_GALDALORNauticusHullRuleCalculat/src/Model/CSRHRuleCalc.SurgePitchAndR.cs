/*
 * Surge and pitch accelerations and the value R are each obtained from a rule object fetched from
 * the shared rule client. Each method assigns the ship and a rule-load definition for the given
 * loading condition, case and scenario to that object, then reads one result property. The first
 * two methods also set common inputs, design loads and a strength assessment type; R_OK sets only
 * the ship and load definition. Any exception is logged and the out value becomes NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {


        # region OK Checks

        public void aSurge_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double aSurge)
        {
            try
            {
                /////Rule Service Create and assign properties
                dynamic rules = _ruleClient.Rules.aSurge_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();


                // The load definition is built with a null first argument, and the condition's
                // TlcMid value is passed as its draught input.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                // The design loads are built with all-false and zero arguments, so no specific
                // load point feeds the result.
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);


                rules.assessment =
                    _ruleClient.Enums.AssessmentType.Strength;

                // The result is read only after every input above has been assigned.
                aSurge = rules.aSurge;
            }
            catch (Exception exception)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exception);
                // The out parameter must be assigned on every path, and NaN lets callers tell a
                // failed calculation from a real value.
                aSurge = double.NaN;
            }
        }


        public void aPitch_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double aPitch)
        {
            try
            {
                /////Rule Service Create and assign properties
                dynamic rules = _ruleClient.Rules.aPitch_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();


                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);


                rules.assessment =
                    _ruleClient.Enums.AssessmentType.Strength;

                aPitch = rules.aPitch;
            }
            catch (Exception exception)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exception);
                aPitch = double.NaN;
            }
        }


        public void R_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double R)
        {
            try
            {
                /////Rule Service Create and assign properties
                dynamic rules = _ruleClient.Rules.R_OK;
                rules.shipHM = theShip;


                // Unlike the two acceleration methods, no common inputs, design loads or
                // assessment type are assigned before R is read.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                R = rules.R;
            }
            catch (Exception exception)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exception);
                R = double.NaN;
            }
        }
        #endregion

    }
}
