/*
 * Two methods each take a rule object from _ruleClient, set its inputs dynamically from the ship
 * and loading condition, then read one computed output. Any exception is logged under the calling
 * method's name and the out value becomes NaN, so callers must test for NaN instead of catching.
 */
using GALDALOR.Nauticus.Hull.Model;
using log4net;
using Microsoft.VisualBasic;
using System;
using System.Reflection;
using Contracts = System.Diagnostics.Contracts;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region Fatigue


        public void R_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double R)
        {
            try
            {
                dynamic vRules = _ruleClient.Rules.R_OK;

                dynamic shipHM = theShip;
                vRules.shipHM = shipHM;
                // The load case enum that GetRLSDEFforFatigue returns is discarded; only the rule
                // definition set goes to the rule.
                vRules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum _);

                // Member names on the dynamic rule object are resolved only at runtime, so a
                // misspelt or missing member throws here and ends in the catch.
                R = vRules.R;
            }
            catch (Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);

                R = Double.NaN;
            }
        }

        #endregion


        public void PitchAmplitude_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double PitchAmplitude)
        {
            try
            {
                dynamic vRules = _ruleClient.Rules.PitchAmplitude_OK;

                dynamic shipHM = theShip;
                vRules.shipHM = shipHM;
                vRules.HSRCommon = GetHSRCommon();
                // Unlike the fatigue path, this passes the loading condition's TlcMid value as the
                // draught argument.
                vRules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                vRules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);

                vRules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                vRules.UsefpEq1 = false;

                PitchAmplitude = vRules.PitchAmplitude;
            }
            catch (Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);

                // NaN is returned for any failure, including a missing rule member or a failed
                // input builder.
                PitchAmplitude = Double.NaN;
            }
        }
    }
}
