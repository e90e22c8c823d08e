/*
 * Computes heave acceleration, a0, kr and GM for a ship. Each method takes a rule object from
 * _ruleClient.Rules, sets its inputs, and then reads its result property, so every input must be
 * assigned before that read. The fatigue variants build the rule definition from a fatigue load
 * case and index k. The other variants build it from a load case, a scenario and the condition's
 * TlcMid. Any exception is logged under the method's name, and the out value is set to NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

using System.Reflection;
using GALDALOR.Nauticus.Hull.Basis;
using System.IO.Compression;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc:CommonRuleCalc
    {

        /// <summary>
        /// Calculate aheave value from Fatigue loadcase
        /// </summary>
        public void aHeave_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aHeave) 
        {
            try
            {
                var rules = _ruleClient.Rules.aHeave_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // The load case enum that GetRLSDEFforFatigue passes back through ls is not used;
                // only the returned definition goes to the rule.
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum ls);
                rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                // Selects the fatigue assessment type, which matches the fatigue design loads set
                // just above.
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                aHeave = rules.aHeave;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // Setting NaN instead of rethrowing lets callers detect the failure, and NaN
                // carries through any arithmetic done with the result.
                aHeave = Double.NaN;
            }
        }

        /// <summary>
        /// Calculate the a0
        /// </summary>
        public void a0_OK(Ship theShip, out double a0) 
        {
            try
            {
                var rules = _ruleClient.Rules.a0_OK;
                rules.shipHM = theShip;
                // Only the ship is supplied here, so a0 needs no loading condition or load case.
                a0 = rules.a0;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                a0 = Double.NaN;
            }
        }

        /// <summary>
        /// Calculate the Kr
        /// </summary>
        public void kr_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, out double kr) 
        {
            try
            {
                var rules = _ruleClient.Rules.kr_OK;
                // theShip is never assigned to this rule, so kr comes only from the definition
                // built from the loading condition.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                kr = rules.kr;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                kr = Double.NaN;
            }
        }

        /// <summary>
        /// Calculate the Kr
        /// </summary>
        public void kr_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k,  out double kr) 
        {
            try
            {
                // This is the same kr_OK rule that kr_OK uses; only the way the rule definition is
                // built differs.
                var rules = _ruleClient.Rules.kr_OK;
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum ls);
                kr = rules.kr;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                kr = Double.NaN;
            }
        }

        /// <summary>
        /// Calculate the Gm
        /// </summary>
        public void GM_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, out double GM) 
        {
            try
            {
                var rules = _ruleClient.Rules.GM_OK;
                // As in kr_OK, only the rule definition is set, so GM does not depend on theShip.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                GM = rules.GM;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                GM = Double.NaN;
            }
        }

    }
}
