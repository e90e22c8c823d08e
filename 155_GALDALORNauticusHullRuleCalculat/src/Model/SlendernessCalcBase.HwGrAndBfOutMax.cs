/*
 * Wraps three slenderness rule lookups: each method fetches a named rule object from the inherited
 * _ruleClient, assigns its arguments to same-named properties through dynamic binding, then reads
 * one result property into its out parameter, always after all inputs are assigned.
 */
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
  public abstract partial class SlendernessCalcBase : CalcBase
  {
    #region Private Variables

    
    #endregion

    /// <summary>
    /// Gross web height comes from the h_w_gr_OK rule, given stiffener type, gross height and gross
    /// flange thickness.
    /// </summary>
    protected void Invoke_h_w_gr_OK(StiffenerTypeEnum stiffenerType, double h_gross, double t_f_gross, out double h_w_gr)
    {
      //Calculation Method
      dynamic rules = _ruleClient.Rules.h_w_gr_OK;
      rules.stiffenerType = stiffenerType;
      rules.h_gross = h_gross;
      rules.t_f_gross = t_f_gross;
      h_w_gr = rules.h_w_gr;
    }
    
    /// <summary> Calculate maximum outstanding flange width b_f_out_max_gross_OK </summary>
    protected void Invoke_b_f_out_max_gross_OK(StiffenerTypeEnum stiffenerType, bool nonContStraightFlangesWithEndBrackets, double t_f_gross, double tc_f_applied, double R_eH, out double b_f_out_max_gross)
    {
      dynamic rules = _ruleClient.Rules.b_f_out_max_gross_OK;
      rules.stiffenerType = stiffenerType;
      rules.nonContStraightFlangesWithEndBrackets = nonContStraightFlangesWithEndBrackets;
      rules.t_f_gross = t_f_gross;
      rules.tc_f_applied = tc_f_applied;
      rules.R_eH = R_eH;
      b_f_out_max_gross = rules.b_f_out_max_gross;
    }

    /// <summary> Calculate maximum outstanding flange width b_f_out_max_PSM_gross_OK </summary>
    protected void Invoke_b_f_out_max_PSM_gross_OK(double C_f, double t_f_gross, double tc_f_applied, double R_eH, out double b_f_out_max_gross)
    {
      // Unlike the method above, this variant takes a flange coefficient C_f instead of stiffener
      // type and bracket flag; property names resolve at run time, so the compiler does not check
      // them.
      dynamic rules = _ruleClient.Rules.b_f_out_max_PSM_gross_OK;
      rules.C_f = C_f;
      rules.t_f_gross = t_f_gross;
      rules.tc_f_applied = tc_f_applied;
      rules.R_eH = R_eH;
      b_f_out_max_gross = rules.b_f_out_max_gross;
    }

  }
}
