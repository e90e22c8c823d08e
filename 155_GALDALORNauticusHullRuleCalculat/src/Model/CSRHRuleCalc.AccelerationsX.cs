using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Reflection;
using System.Windows;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Calculation of X direction accelerations
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="loadingCondition"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="z">position on the z axis at which to calculate the acceleration</param>
        /// <param name="aX"></param>
        public void AccelerationsX(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double z, out double aX)
        {
            try
            {
                // Every input is set on this rule object before aX is read, because the read
                // triggers the calculation. Reading it earlier would use inputs that are missing
                // or left over from a previous call.
                dynamic rules = _ruleClient.Rules.aX_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // The rule load-scenario definition is built here from the loading condition at
                // its mid draught. The fatigue overload takes it ready-made instead.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads();

                // The assessment type is the only input that makes this a strength result rather
                // than a fatigue one.
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                rules.z = z;
                aX = rules.aX;
            }

            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // Any failure yields NaN rather than throwing, so callers must check for NaN
                // before using the value.
                aX = Double.NaN;
            }
        }

        /// <summary>
        /// Calculation of X direction accelerations
        /// </summary>
        /// <param name="theShip"></param>
        /// <param name="rlsdef"></param>
        /// <param name="hsrDesignLoads"></param>
        /// <param name="z">position on the z axis at which to calculate the acceleration</param>
        /// <param name="aX"></param>
        public void AccelerationsX_Fatigue(Ship theShip, dynamic rlsdef,dynamic hsrDesignLoads, double z , out double aX)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aX_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoads;

                // This runs the same rule as the strength version, with the fatigue assessment
                // type and caller-supplied loads.
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                rules.z = z;
                aX = rules.aX;
            }

            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                aX = Double.NaN;
            }
        }

    }
}
