/*
 * Computes a ship's surge acceleration for a loading condition by setting the inputs of a
 * dynamically bound rule object from the rule client and reading its aSurge result. The strength
 * variant builds the load definition from a load case and scenario, passing the condition's TlcMid
 * value. The fatigue variant uses a fatigue load case and index k. Both log failures and return
 * NaN instead of throwing.
 */
using GALDALOR.Nauticus.Hull.Model;
using log4net;
using System;
using System.Windows;
using System.Windows.Threading;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void aSurge_OK(Ship theShip, LoadingCondition loadingCondition,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double aSurge)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aSurge_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);

                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                // Read only after every input, including the assessment type, has been assigned
                // above.
                aSurge = rules.aSurge;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // The out parameter must be set on every path, so NaN signals a failed calculation
                // to callers.
                aSurge = Double.NaN;
            }
        }

        #region Fatigue

        public void aSurge_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k,
            out double aSurge)
        {
            try
            {
                // This is the same rule object as the strength variant. Only the load definition,
                // design loads and assessment type differ.
                dynamic rules = _ruleClient.Rules.aSurge_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();

                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum loadScenario);
                rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();

                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                aSurge = rules.aSurge;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                aSurge = Double.NaN;
            }
        }
        #endregion
    }
}
