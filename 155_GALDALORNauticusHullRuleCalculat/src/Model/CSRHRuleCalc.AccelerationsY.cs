/*
 * Gets the transverse acceleration aY at height z from a dynamic rule object supplied by the rule
 * client. Each method assigns the ship, shared HSR data, load definition, design loads, assessment
 * type and z, then reads aY. The strength method builds its load inputs from the loading
 * condition, while the fatigue method takes them from the caller. Any exception is logged and aY
 * comes back as NaN.
 */
using System;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region HSR accelerations
        public void AccelerationsY(
            Ship theShip, LoadingCondition loadingCondition,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double z, out double aY)
        {
            try
            {
                // aY_OK is in Rules or derived classes
                dynamic rule = _ruleClient.Rules.aY_OK;
                rule.shipHM = theShip;

                rule.HSRCommon = GetHSRCommon();
                // The load definition is built at the loading condition's TlcMid draught, with no
                // first argument.
                rule.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rule.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);
                rule.assessment = _ruleClient.Enums.AssessmentType.Strength;
                rule.z = z;
                // aY is read only after every input above has been assigned.
                double aYOKz = rule.aY;
                aY = aYOKz;
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                // NaN lets callers detect a failure without handling an exception.
                aY = Double.NaN;
            }
        }
        public void AccelerationsY_Fatigue(
            Ship theShip, dynamic rlsdef, dynamic hsrDesignLoad,
            double z, out double aY)
        {
            try
            {
                // aY_OK is in Rules or derived classes
                dynamic rule = _ruleClient.Rules.aY_OK;
                rule.shipHM = theShip;

                rule.HSRCommon = GetHSRCommon();
                // Caller-supplied objects are passed through unchanged.
                rule.rlsdef = rlsdef;
                rule.HSRDesignLoads = hsrDesignLoad;
                rule.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                rule.z = z;
                double aYOKz = rule.aY;
                aY = aYOKz;
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                aY = Double.NaN;
            }
        }
        #endregion
    }
}
