/*
 * Passes gross plate, web and flange dimensions, yield strengths and applied corrosion additions
 * to a stiffener slenderness rule object, then returns its web and flange coefficients, minimum
 * gross sizes and status through out parameters, reading results only after all inputs are set.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract partial class SlendernessCalcBase : CalcBase
    {

        protected void Invoke_StiffenerSlendernessRequirementsExtended_gross_RC_OK(StiffenerTypeEnum stiffenerType, double t_plate_gross, double h_gross, double t_w_gross, double b_f_gross, double t_f_gross, double R_eH_web, double R_eH_flange, double tc_p_applied, double tc_w_applied, double tc_f_applied, out double C_w, out double t_w_min_gross, out double C_f, out double b_f_min_gross, out double t_f_min_gross, out string slendernessStatus)
        {
            // Member access on this object binds at run time, so a misspelled property name fails
            // only when the method runs.
            dynamic rules = _ruleClient.Rules.StiffenerSlendernessRequirementsExtended_gross_RC_OK;
            rules.stiffenerType = stiffenerType;
            rules.t_plate_gross = t_plate_gross;
            rules.h_gross = h_gross;
            rules.t_w_gross = t_w_gross;
            rules.b_f_gross = b_f_gross;
            rules.t_f_gross = t_f_gross;
            rules.R_eH_web = R_eH_web;
            rules.R_eH_flange = R_eH_flange;
            rules.tc_p_applied = tc_p_applied;
            rules.tc_w_applied = tc_w_applied;
            rules.tc_f_applied = tc_f_applied;
            // The override flag is fixed at false for every call made through this method.
            rules.isTcOverridden = false;

            C_w = rules.C_w;
            t_w_min_gross = rules.t_w_min_gross;
            C_f = rules.C_f;
            b_f_min_gross = rules.b_f_min_gross;
            t_f_min_gross = rules.t_f_min_gross;
            slendernessStatus = rules.slendernessStatus;
        }
    }
}
