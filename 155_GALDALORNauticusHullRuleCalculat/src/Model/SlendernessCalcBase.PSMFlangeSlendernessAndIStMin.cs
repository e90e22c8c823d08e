namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    using GALDALOR.ShipRules.Common;
    using GALDALOR.Nauticus.Hull.CsisModel;

    /// <summary>
    /// Properties structure and calculation of SlendernessCalc
    /// </summary>
    public abstract partial class SlendernessCalcBase : CalcBase
    {

        /// <summary>
        /// Invokes the RuleCalculator to calculate the gross slenderness check parameters
        /// </summary>
        /// <param name="b_f_gross">Gross flange breadth</param>
        /// <param name="b_f_out_gross">Gross flange outstand</param>
        /// <param name="t_f_gross">Gross flange thickness</param>
        /// <param name="h_w_gross">Gross web depth</param>
        /// <param name="R_eH">Yield point</param>
        /// <param name="tc_f_applied">Corrosion addition</param>
        /// <param name="C_f">Coefficient</param>
        /// <param name="t_f_min_gross">Minimum required flange plate thickness</param>
        /// <param name="b_f_min_gr">Minimum required flange plate width</param>
        /// <param name="slendernessStatus">Slenderness requirement status</param>
        protected void Invoke_PSM_FlangeSlendernessRequirement_gross_RC_OK(double b_f_gross, double b_f_out_gross, double t_f_gross, double h_w_gross, double R_eH, double tc_f_applied, double C_f, out double t_f_min_gross, out double b_f_min_gr, out string slendernessStatus)
        {
            // The rule object is reached through dynamic binding, so misspelled members fail only
            // at run time, not at compile time.
            dynamic rules = _ruleClient.Rules.PSM_FlangeSlendernessRequirement_gross_RC_OK;
            rules.b_f_gross = b_f_gross;
            rules.b_f_out_gross = b_f_out_gross;
            rules.t_f_gross = t_f_gross;
            rules.h_w_gross = h_w_gross;
            rules.tc_f_applied = tc_f_applied;
            rules.C_f = C_f;

            // All inputs are assigned before any output is read, so the results are computed from
            // this call's values.
            rules.R_eH = R_eH;
            // Cleared on every call so the rule uses the supplied corrosion addition tc_f_applied
            // rather than an override left from an earlier call.
            rules.isTcOverridden = false;

            // Outputs are read from the same rule object the inputs were set on; an explicit cast
            // throws if the rule returns a value of another type.
            b_f_min_gr = (double) rules.b_f_min_gr;
            t_f_min_gross = (double) rules.t_f_min_gross;
            slendernessStatus = (string) rules.slendernessStatus;           
        }

        /// <summary>
        ///Invokes the RuleCalculator to calculate the stress distribution coefficient and the minimum required moment of inertia.
        /// </summary>
        /// <param name="l">Unsupported length of stiffener</param>
        /// <param name="A_eff">Effective cross sectional area excluding flange area according to Pt.3, Ch.12, Sec.5, A604 </param>
        /// <param name="R_eH_pl">Yield point of the design material</param>
        /// <param name="C">Distribution of stresses in the girder flange</param>
        /// <param name="I_st_min">Minimum required moment of inertia</param>
        protected void Invoke_I_st_min_sl_OK_AlongPSM(double l, double A_eff, double R_eH_pl, out double C, out double I_st_min)
        {
            // Same pattern as the flange check: set l, A_eff and R_eH_pl first, then read C and
            // I_st_min back from this rule.
            dynamic rules = _ruleClient.Rules.I_st_min_sl_OK;

            rules.l = l;
            rules.A_eff = A_eff;
            rules.R_eH_pl = R_eH_pl;           
           
            C = (double)rules.C;
            I_st_min = (double)rules.I_st_min;
        }

    }
}
