/*
 * Gets two rule values, a fatigue Tp and a CXS coefficient, by setting the ship, common data and
 * rule definition on rule objects from _ruleClient and then reading the result property. Each
 * method logs any exception and returns NaN instead of throwing.
 */
using System;
using System.Runtime.Serialization.Json;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        internal void Tp_Fatigue_OK(Ship theShip, DNVRV5LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double Tp)
        {
            try
            {
                var rules = _ruleClient.Rules.Tp_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // The rule definition is built for the fatigue load case k. The resolved load-case
                // enum is discarded.
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum _);
                // Tp is read only after all the inputs above are set on the same rule object.
                Tp = rules.Tp;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                // NaN tells the caller the value could not be computed.
                Tp = double.NaN;
                return;
            }
        }

        internal void CXS_OK(Ship theShip, object rlsdef, bool isFatigue, out double CXS)
        {
            try
            {
                var rules = _ruleClient.Rules.CXS_OK;
                rules.shipHM = theShip;
                rules.rlsdef = rlsdef;
                rules.HSRCommon = GetHSRCommon();
                // A false isFatigue selects a strength assessment.
                if (isFatigue)
                {
                    rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }
                CXS = rules.CXS;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                CXS = double.NaN;
                return;
            }
        }
    }
}
