/*
 * Passes a stiffener's type flags, gross scantlings, web and flange yield strengths and applied
 * corrosion additions to a rule object from the shared _ruleClient. It then reads back the web and
 * flange coefficients, minimum gross thicknesses, minimum flange width and a status string through
 * out parameters. Every input is assigned before any output is read.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract partial class SlendernessCalcBase:CalcBase
    {

        protected void Invoke_StiffenerSlendernessRequirementsExtended_gross_RC_OK(StiffenerTypeEnum stiffenerType, 
            bool nonContStraightFlangesWithEndBrackets, bool FBnoHullGirderBending, 
            bool FBbottomGirderSpecialSlendernessReq, bool FBisStrengtheningHatchCoamingOrCover,
            double h_gross, double t_w_gross, double b_f_gross, double t_f_gross, double R_eH_web, double R_eH_flange,
            double tc_p_applied,    double tc_w_applied,    double tc_f_applied,
            out double C_w,         out double t_w_min_gross, out double C_f, out double b_f_min_gross, out double t_f_min_gross, out string slendernessStatus)
        {

            // The rule object is dynamic, so each property name below is bound at run time. A
            // misspelled or missing member throws RuntimeBinderException only when that line runs,
            // not at compile time.
            dynamic RuleService = _ruleClient.Rules.StiffenerSlendernessRequirementsExtended_gross_RC_OK;

            RuleService.stiffenerType = stiffenerType; 
            RuleService.nonContStraightFlangesWithEndBrackets = nonContStraightFlangesWithEndBrackets;
            RuleService.FBnoHullGirderBending = FBnoHullGirderBending;
            RuleService.FBbottomGirderSpecialSlendernessReq = FBbottomGirderSpecialSlendernessReq;
            RuleService.FBisStrengtheningHatchCoamingOrCover = FBisStrengtheningHatchCoamingOrCover;

            RuleService.h_gross = h_gross;
            RuleService.t_w_gross = t_w_gross; 
            RuleService.b_f_gross = b_f_gross;
            RuleService.t_f_gross = t_f_gross;

            RuleService.R_eH_web = R_eH_web; 
            RuleService.R_eH_flange = R_eH_flange;

            RuleService.tc_p_applied = tc_p_applied;
            RuleService.tc_w_applied = tc_w_applied;
            RuleService.tc_f_applied = tc_f_applied;

            // The corrosion additions are always marked as not overridden, whatever tc values were
            // passed above.
            RuleService.isTcOverridden = false;
            // Each dynamic result is converted at run time to its out parameter's type, so a value
            // of an incompatible type throws here.
            C_w = RuleService.C_w;
            t_w_min_gross = RuleService.t_w_min_gross;
            C_f = RuleService.C_f;
            b_f_min_gross = RuleService.b_f_min_gross;
            t_f_min_gross = RuleService.t_f_min_gross;
            slendernessStatus = RuleService.slendernessStatus;
        }

    }
}
