/*
 * Wraps external rule evaluations that return the single values fT, Tr and Tp for a ship under a
 * given loading condition and load case. Each method fetches a dynamic rule object from
 * _ruleClient.Rules, assigns its inputs (the ship, a load definition built from the condition and
 * case, and for Tr and Tp the common and design-load data), then reads one result property. Any
 * exception is logged under the method's name and the out value becomes NaN.
 */
using System;
using System.Reflection;
using Microsoft.CSharp.RuntimeBinder;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// RV5RuleCalc
    /// </summary>
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// fT_Fatigue_OK
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadCase"></param>
        /// <param name="k"></param>
        /// <param name="fT"></param>
        public void fT_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double fT)
        {	
            try
            {
                dynamic dRule = _ruleClient.Rules.fT_OK;
                dRule.shipHM = theShip;
                CSRHLoadCaseEnum _loadCase;
                // The load case that GetRLSDEFforFatigue returns through its out parameter is not
                // used here.
                dRule.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _loadCase);
                // The result is read last, after every input has been assigned to the rule object.
                fT = dRule.fT;                
            }
            catch (Exception e)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, e);
                // Callers get NaN instead of an exception, so they must test the value with
                // double.IsNaN.
                fT = double.NaN;
            }
        }
         
        #region RuleCalcInternalStaticMethods

        internal void Tr_OK(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double Tr)
        {
            try
            {
                dynamic dRule = _ruleClient.Rules.Tr_OK;
                dRule.shipHM = theShip;
                dRule.HSRCommon = GetHSRCommon();
                // The draught argument comes from the loading condition's TlcMid.
                dRule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                // The design loads are built from fixed default arguments, not from the loading
                // condition.
                dRule.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);
                Tr = dRule.Tr;
            }
            catch (Exception e)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, e);
                Tr = double.NaN;
            }
        }

        internal void Tr_Fatigue_OK(Ship theShip, DNVRV5LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double Tr)
        {
            try
            {
                // This uses the same Tr_OK rule as the method above, but with fatigue-specific
                // load definition and design loads.
                dynamic dRule = _ruleClient.Rules.Tr_OK;
                dRule.shipHM = theShip;
                dRule.HSRCommon = GetHSRCommon();
                CSRHLoadCaseEnum _loadCase;
                dRule.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _loadCase);
                dRule.HSRDesignLoads = GetHSRDesignLoadsForFatigue();

                Tr = dRule.Tr;
            }
            catch (Exception e)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, e);
                Tr = double.NaN;
            }
        }

        internal void Tp_OK(Ship theShip, DNVRV5LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double Tp)
        {
            try
            {
                dynamic dRule = _ruleClient.Rules.Tp_OK;
                dRule.shipHM = theShip;
                dRule.HSRCommon = GetHSRCommon();
                dRule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                // Unlike Tr, Tp is read without assigning HSRDesignLoads.
                Tp = dRule.Tp;
            }
            catch (Exception e)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, e);
                Tp = double.NaN;
            }
        }
        #endregion
    }
}
