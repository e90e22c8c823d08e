/*
 * Passes a stiffener's type, flags, gross plate, web and flange dimensions, yield stress and
 * applied corrosion additions to a rule object fetched by name from a shared rule client. It then
 * reads back web and flange coefficients, minimum gross web thickness, flange breadth and flange
 * thickness, and a slenderness status string through out parameters. The _ruleClient field is the
 * only state it uses and must be set before the method is called.
 */
using System.Runtime.CompilerServices;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract partial class SlendernessCalcBase : CalcBase
    {
        /// <summary>
        /// Client whose Rules object exposes each rule as a property; the invoke method
        /// dereferences it without a null check, so it must be assigned first.
        /// </summary>
        protected ShipRules.Common.RuleInprocClient _ruleClient;

        #region Invoke Shiprule
        /// <summary>
        /// Invoke_StiffenerSlendernessRequirements_gross_RC_OK
        /// </summary>
        protected void Invoke_StiffenerSlendernessRequirements_gross_RC_OK(Nauticus.Hull.Model.StiffenerTypeEnum stiffenerType,
                                                                        bool nonContStraightFlangesWithEndBrackets,
                                                                        bool FBnoHullGirderBending,
                                                                        bool FBbottomGirderSpecialSlendernessReq,
                                                                        bool FBisStrengtheningHatchCoamingOrCover,
                                                                        double t_plate_gross,
                                                                        double h_gross,
                                                                        double t_w_gross,
                                                                        double b_f_gross,
                                                                        double t_f_gross,
                                                                        double R_eH,
                                                                        double tc_p_applied,
                                                                        double tc_w_applied,
                                                                        double tc_f_applied,
                                                                        out double C_w, out double t_w_min_gross, out double C_f, out double b_f_min_gross, out double t_f_min_gross, out string slendernessStatus)
        {
            // Both locals are dynamic, so the rule name and every property assigned or read below
            // are bound at run time; a misspelt name or an incompatible value type fails with a
            // runtime binder exception rather than a compile error.
            dynamic rule_c = _ruleClient.Rules;
            dynamic _rule_c = rule_c.StiffenerSlendernessRequirements_gross_RC_OK;
            // inputs
            _rule_c.stiffenerType = stiffenerType;
            _rule_c.nonContStraightFlangesWithEndBrackets = nonContStraightFlangesWithEndBrackets;
            _rule_c.FBnoHullGirderBending = FBnoHullGirderBending;
            _rule_c.FBbottomGirderSpecialSlendernessReq = FBbottomGirderSpecialSlendernessReq;
            _rule_c.FBisStrengtheningHatchCoamingOrCover = FBisStrengtheningHatchCoamingOrCover;
            _rule_c.t_plate_gross = t_plate_gross;
            _rule_c.h_gross = h_gross;
            _rule_c.t_w_gross = t_w_gross;
            _rule_c.b_f_gross = b_f_gross;
            _rule_c.t_f_gross = t_f_gross;
            _rule_c.R_eH = R_eH;
            _rule_c.tc_p_applied = tc_p_applied;
            _rule_c.tc_w_applied = tc_w_applied;
            _rule_c.tc_f_applied = tc_f_applied;
            // The applied corrosion values above are always sent with isTcOverridden set to false,
            // so callers cannot mark them as overridden through this method.
            _rule_c.isTcOverridden = false;
            // outputs
            C_w = _rule_c.C_w;
            t_w_min_gross = _rule_c.t_w_min_gross;
            C_f = _rule_c.C_f;
            b_f_min_gross = _rule_c.b_f_min_gross;
            t_f_min_gross = _rule_c.t_f_min_gross;
            slendernessStatus = _rule_c.slendernessStatus;
        }
        #endregion Invoke Shiprule
    }
}
