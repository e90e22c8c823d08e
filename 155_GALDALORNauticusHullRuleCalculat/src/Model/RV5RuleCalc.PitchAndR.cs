/*
 * Gets aPitch and R for a ship in one loading condition by assigning inputs to dynamic rule
 * objects taken from _ruleClient and then reading back a single result property. Each method sets
 * its inputs first and reads the output last. Any exception is logged under the method's name, and
 * the output becomes NaN instead of the exception reaching the caller. The fatigue method reuses
 * the aPitch_OK rule but passes fatigue-specific RLSDEF, fatigue design loads and the Fatigue
 * assessment type.
 */
#region Using Directives

using System;

using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using GALDALOR.Nauticus.Hull.Model;

#endregion

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    /// <summary>
    /// RV5 version of the CommonRuleCalc
    /// </summary>
    public partial class RV5RuleCalc : CommonRuleCalc
    {
       #region Public Methods
        /// <summary>
        /// Strength case, with the RLSDEF built from the given load case and scenario at
        /// loadingCondition.TlcMid.
        /// </summary>
        public void aPitch_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double aPitch)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aPitch_OK;

                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads();
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                aPitch = rules.aPitch;

            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // Callers cannot tell a failure from a result except by checking double.IsNaN on
                // aPitch.
                aPitch = double.NaN;
            }
        }

        /// <summary>
        /// Uses the same aPitch_OK rule as the strength method, selected by fatigue load case and k
        /// instead of load case and scenario.
        /// </summary>
        public void aPitch_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aPitch)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aPitch_OK;

                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                CSRHLoadCaseEnum loadingCase;
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out loadingCase);
                rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                aPitch = rules.aPitch;

            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                aPitch = double.NaN;
            }
        }

        /// <summary>
        /// Unlike aPitch, the R rule is given only the ship and the RLSDEF, with no common,
        /// design-load or assessment inputs.
        /// </summary>
        public void R_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double R)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.R_OK;

                rules.shipHM = theShip;
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);

                R = rules.R;

            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // Failure yields NaN, as in the aPitch methods.
                R = double.NaN;
            }
        }

        #endregion Public Methods

    }
}
