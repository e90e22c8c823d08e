/*
 * Passes stiffener dimensions into two rules from the shared rule client and returns one computed
 * value from each. Every input is assigned before the result is read, and dynamic binding checks
 * these property names only at runtime.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System.Windows;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract partial class SlendernessCalcBase : CalcBase
    {
        
        #region Slenderness calculation
        protected void Invoke_I_web_st_min_sl_OK_NormalToPSM(double l, double s, double t_pl, double R_eH_pl, out double I_st_min)
        {
            dynamic rule = _ruleClient.Rules.I_web_st_min_sl_OK;
            rule.l = l ;
            rule.s = s ;
            rule.t_pl = t_pl ;
            rule.R_eH_pl = R_eH_pl ;

            // The result is read last, after all four inputs for this call are set.
            I_st_min = rule.I_st_min;
        }
        #endregion
        #region Additional flange check
        protected void Invoke_b_f_out_OK(StiffenerTypeEnum stiffenerType, double b_f_gross, double t_w_gross, double tc_w , out double b_f_out)
        {
            dynamic rule             = _ruleClient.Rules.b_f_out_OK;
            rule.stiffenerType       = stiffenerType;
            rule.b_f_gross           = b_f_gross;
            rule.t_w_gross           = t_w_gross;
            rule.tc_w                = tc_w;

            // Returned only through the out parameter, and no input is validated here.
            b_f_out           = rule.b_f_out;
        }

        #endregion
    }
}
