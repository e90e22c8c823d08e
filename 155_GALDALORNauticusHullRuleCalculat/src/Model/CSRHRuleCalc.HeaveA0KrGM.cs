/*
 * Computes four rule quantities (aHeave, a0, kr, GM) for one loading condition, load case and load
 * scenario by handing each to a dynamically bound rule object from the rule client. Each method
 * fetches its rule, assigns input properties, then reads the result property, so inputs must be
 * assigned before the read. All four build the scenario definition the same way, from the
 * condition's TlcMid value. On any exception the method logs it under its own name and returns NaN
 * instead of rethrowing.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Provides services to perform the Rule calculations for the CSRH Rule.
    /// </summary>
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region <a_heave>
        public void aHeave_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double aHeave)
        {
            try
            {
                // The rule is dynamic, so its property names are resolved only at run time; a
                // wrong name throws inside the try and ends as NaN.
                dynamic rules = _ruleClient.Rules.aHeave_OK;

                rules.shipHM = theShip;
                // Only aHeave also supplies HSRCommon, design loads and the Strength assessment
                // type.
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                // Reading the result evaluates the rule with the inputs assigned above.
                aHeave = rules.aHeave;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                // NaN spreads silently through arithmetic, so callers should test double.IsNaN.
                aHeave = double.NaN;
            }
        }
        #endregion <a_heave>

        #region <a0>
        public void a0_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double a0)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.a0_OK;

                // a0 takes the ship model and scenario definition but none of the extra inputs
                // aHeave uses.
                rules.shipHM = theShip;
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                a0 = rules.a0;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                a0 = double.NaN;
            }
        }
        #endregion <a0>

        #region <kr>
        public void kr_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double kr)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.kr_OK;

                // The scenario definition is the only input kr receives.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                kr = rules.kr;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                kr = double.NaN;
            }
        }
        #endregion <kr>

        #region <GM>
        public void GM_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double GM)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.GM_OK;

                // As for kr, only the scenario definition is supplied before GM is read.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                GM = rules.GM;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);

                GM = double.NaN;
            }
        }
        #endregion <GM>
    }
}
