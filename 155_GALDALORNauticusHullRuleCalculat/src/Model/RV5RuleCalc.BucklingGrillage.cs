namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Buckling of the grillage plate field between beams (panel lp x bp, net thickness t, edge factor phi, yield fyk)
        /// under the longitudinal and transverse stresses; the rule gives the design stresses (Poisson-corrected when asked),
        /// the utilisation and the thickness needed at the allowable utilisation.
        /// </summary>
        public void CalculateBucklingGrillagePSM(double lp, double bp, double t, double phi, double fyk, double sigX, double sigY,
            bool poissonCorrection, bool isGrillage, double eta_all, out double sig_x, out double sig_y, out double eta_rel, out double t_buc)
        {
            dynamic rule = _ruleClient.Rules.BucklingGrillagePSM_OK;
            rule.a = lp;
            rule.b = bp;
            rule.t = t;
            rule.phi = phi;
            rule.ReH = fyk;
            rule.sigma_x = sigX;
            rule.sigma_y = sigY;
            rule.poissonCorrection = poissonCorrection;
            rule.isGrillage = isGrillage;
            rule.eta_all = eta_all;
            sig_x = (double)rule.sigma_x_design;
            sig_y = (double)rule.sigma_y_design;
            eta_rel = (double)rule.eta_act;
            t_buc = (double)rule.t_buckling;
        }
    }
}
