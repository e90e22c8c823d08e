
/*
 * Computes the P_slh minimum loads by assigning each input to a dynamic rule object taken from
 * _ruleClient.Rules and reading the result property back into the out parameter. The outputs
 * chain: P_slh_lng feeds P_slh_wf and P_slh_t feeds P_slh_grd, so those two must be computed
 * first.
 */
using System.Runtime.CompilerServices;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region P_slh,　横構造装置の最小負荷

        void P_slh_lng_OK(double rho, double l_slh, double f_slh, double L, out double P_slh_lng)
        {
            // Property names on a dynamic object are bound at run time, so the compiler does not
            // check them against the rule object; the same holds in every method below.
            dynamic rule = _ruleClient.Rules.P_slh_lng_OK;
            rule.rho = rho;
            rule.l_slh = l_slh;
            rule.f_slh = f_slh;
            rule.L = L;
            P_slh_lng = rule.P_slh_lng;
        }

        void P_slh_t_OK(double rho, double f_slh, double b_slh, double B, double GM, out double P_slh_t)
        {
            dynamic rule = _ruleClient.Rules.P_slh_t_OK;
            rule.rho = rho;
            rule.f_slh = f_slh;
            rule.b_slh = b_slh;
            rule.B = B;
            rule.GM = GM;
            P_slh_t = rule.P_slh_t;
        }

        void P_slh_grd_OK(double P_slh_t, double s_grd, double b_slh, out double P_slh_grd)
        {
            dynamic rule = _ruleClient.Rules.P_slh_grd_OK;
            rule.P_slh_t = P_slh_t;
            rule.s_grd = s_grd;
            rule.b_slh = b_slh;
            P_slh_grd = rule.P_slh_grd;
        }

        void P_slh_wf_OK(double P_slh_lng, double s_wf, double l_slh, out double P_slh_wf)
        {
            // P_slh_lng and l_slh both come in here; l_slh is the same length passed to
            // P_slh_lng_OK when that load was computed.
            dynamic rule = _ruleClient.Rules.P_slh_wf_OK;
            rule.P_slh_lng = P_slh_lng;
            rule.s_wf = s_wf;
            rule.l_slh = l_slh;
            P_slh_wf = rule.P_slh_wf;
        }
        #endregion


    }
}
