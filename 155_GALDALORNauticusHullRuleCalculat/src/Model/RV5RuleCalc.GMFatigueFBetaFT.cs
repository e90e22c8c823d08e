/*
 * Evaluates rule checks through a dynamic rules client: each method takes one rule object from
 * _ruleClient.Rules, assigns its inputs, then reads a single result property into an out
 * parameter. The rlsdef input comes from GetRLSDEF for strength load cases and scenarios, or from
 * GetRLSDEFforFatigue for fatigue load cases with index k. The result is read only after all
 * inputs are set. On any exception the method logs it and returns NaN instead of throwing.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System.Reflection;
using log4net;
using GALDALOR.Nauticus.Hull.CsisModel;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// Rules v5.
    /// </summary>
    public partial class RV5RuleCalc : CommonRuleCalc
    {

        /// <summary>
        /// Reads GM from the GM_OK rule for one fatigue load case and index k. Only rlsdef is
        /// assigned, with no ship or assessment input.
        /// </summary>
        public void GM_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out Double GM)
        {
            try
            {
                dynamic gmCheck = _ruleClient.Rules.GM_OK;
                // The discard drops the extra out value that GetRLSDEFforFatigue returns. Only the
                // rule definition is needed here.
                gmCheck.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
                GM = gmCheck.GM;
            }
            catch (Exception e)
            {
                RV5RuleCalc.Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // NaN compares false with every value, including itself, so callers must test the
                // result with double.IsNaN rather than with == or a threshold.
                GM = Double.NaN;
            }
        }

        /// <summary>
        /// Check should be fBeta > fBetaReqd = True
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadScenario"></param>
        /// <param name="fBeta"></param>
        public void fBeta_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out Double fBeta)
        {
            try
            {
                dynamic fBetaCheck = _ruleClient.Rules.fBeta_OK;
                fBetaCheck.shipHM = theShip;
                fBetaCheck.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid); // p is at middle
                // This Strength setting is what separates this method from fBeta_Fatigue_OK, which
                // uses the same fBeta_OK rule with a fatigue definition.
                fBetaCheck.assessment = _ruleClient.Enums.AssessmentType.Strength;
                fBeta = fBetaCheck.fBeta;
            }
            catch (Exception e)
            {
                RV5RuleCalc.Log.Error(MethodBase.GetCurrentMethod().Name, e);
                fBeta = Double.NaN;
            }
        }

        public void fBeta_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out Double fBeta)
        {
            try
            {
                dynamic fBetaCheck = _ruleClient.Rules.fBeta_OK;
                fBetaCheck.shipHM = theShip;
                fBetaCheck.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
                // Same rule object as fBeta_OK, but with the Fatigue assessment type and the
                // fatigue rule definition built for load case and k.
                fBetaCheck.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                fBeta = fBetaCheck.fBeta;
            }
            catch (Exception e)
            {
                RV5RuleCalc.Log.Error(MethodBase.GetCurrentMethod().Name, e);
                fBeta = Double.NaN;
            }
        }


        public void fT_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out Double fT)
        {
            try
            {
                // Takes the same ship and mid-draught strength definition as fBeta_OK but sets no
                // assessment type before reading fT.
                dynamic fTCheck = _ruleClient.Rules.fT_OK;
                fTCheck.shipHM = theShip;
                fTCheck.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid); // p is at middle
                fT = fTCheck.fT;

            }
            catch (Exception e)
            {
                RV5RuleCalc.Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // As in the other checks, a failure yields NaN and a logged error, never an
                // exception to the caller.
                fT = Double.NaN;
            }
        }
    }
}
