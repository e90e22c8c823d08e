/*
 * Gets the fatigue values kr and R for a loading condition, fatigue load case and index k from
 * rule objects held by `_ruleClient`. Each method first sets the rule object's inputs, then reads
 * its result. Both build the load definition through `GetRLSDEFforFatigue` and discard its second
 * output. Any exception is logged and the result becomes NaN.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        public void kr_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double kr)
        {
            try
            {
                var krOK = _ruleClient.Rules.kr_OK;
                // `rlsdef` is assigned before `kr` is read, so the value read reflects this
                // condition, load case and k.
                krOK.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
                kr = krOK.kr;
            }
            catch (System.Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);
                // Callers get NaN instead of an exception, so they must check for it.
                kr = double.NaN;
            }
        }

        public void R_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double R)
        {
            try
            {
                var rOK = _ruleClient.Rules.R_OK;
                // The ship and the load definition are both set before `R` is read.
                rOK.shipHM = theShip;
                rOK.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
                R = rOK.R;
            }
            catch (System.Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);
                R = double.NaN;
            }
        }
    }
}
