using static GALDALOR.Nauticus.Hull.RuleCalculator.Utils;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public abstract partial class SlendernessCalcBase : CalcBase
    {

       /// <summary>
       ///  Calculate the correction addition (tk) for a stiffener
       /// </summary>
       /// <param name="isFlatbar">Is the stiffener profile a flatbar, else it should be a builtup profile</param>
       /// <param name="t_w_gross">thickness of the web plate, as used in calculation, corroded thinking and positive tolerances</param>
       /// <param name="t_f_gross">thickness of the face plate, as used in calculation, corroded thinking and positive tolerances</param>
       /// <param name="t_c">Standard corrosion wastage used for stiffening members</param>
       /// <param name="t_c_w_applied">Corrosion added to the shell gross value</param>
       /// <param name="t_c_f_applied">Corrosion added to the stiffener gross value</param>
        protected void Invoke_GetAppliedCorrAddForStiffener_OK(bool isFlatbar, double t_w_gross, double t_f_gross, double t_c, out double t_c_w_applied, out double t_c_f_applied)
        {
            // The dynamic handle is bound at run time, so a misspelled rule or parameter name
            // compiles and only fails when this line or a property access runs.
            dynamic rules = _ruleClient.Rules.GetAppliedCorrAddForStiffener_OK;

            // define intput parameters

            rules.isFlatbar = isFlatbar;
            // Both web and face thickness are always sent, even for a flatbar; the rule decides
            // from isFlatbar which one matters.
            rules.t_w_gross = t_w_gross;
            rules.t_f_gross = t_f_gross;
            rules.t_c = t_c;

            // Get output parameters

            t_c_w_applied = rules.t_c_w_applied;
            t_c_f_applied = rules.t_c_f_applied;

        }

        /// <summary>
        /// Calculate the correction addition (tk) for a bracket
        /// </summary>
        /// <param name="t_bracket_gross">Thickness of the bracket plate in the calculation, corrosion thinking and including negative tolerances</param>
        /// <param name="t_c">Standard corrosion wastage used for the bracket</param>
        /// <param name="t_c_bracket_applied">Applied corrosion addition to the bracket</param>
        protected void Invoke_GetAppliedCorrAdd_OK(double t_bracket_gross, double t_c, out double t_c_bracket_applied)
        {
            // This rule returns a single addition for the bracket plate, unlike the stiffener
            // rule, which returns separate web and face values.
            dynamic rules = _ruleClient.Rules.GetAppliedCorrAdd_OK;


            // define intput parameters

            rules.t_bracket_gross = t_bracket_gross;
            rules.t_c = t_c;


            // Give output parameters

            t_c_bracket_applied = rules.t_c_bracket_applied;

        }

        /// <summary>
        /// Calculate Design Check: Web Slenderness Requirement of Profile
        /// </summary>
        /// <param name="s_w">Web spacing</param>
        /// <param name="t_w_gross">Net Section Mod, Web Thickness as used in calculation and corrosion thinking and including negative tolerance</param>
        /// <param name="R_eH">Ref. Sigma_f_yd. Min. Yield Stress for the profile's material</param>
        /// <param name="tc_w_applied">Corrosion added on web plate thickness net for the profile</param>
        /// <param name="C_w">Slenderness coefficient for the profile</param>
        /// <param name="t_w_min_gross">Web Plate Thickness, minimum, as used in calculation and corrosion thinking and including negative tolerance</param>
        protected void Invoke_PSM_WebSlendernessRequirement_gross_RC_OK(double s_w, double t_w_gross, double R_eH, double tc_w_applied, bool inDoubleSkinConstruction, out double C_w, out double t_w_min_gross, out string slendernessStatus)
        {
            // The corrosion addition passed in is expected to be the web value from
            // Invoke_GetAppliedCorrAddForStiffener_OK.
            dynamic rules = _ruleClient.Rules.PSM_WebSlendernessRequirement_gross_RC_OK;

            rules.s_w = s_w;
            rules.t_w_gross = t_w_gross;
            rules.tc_w_applied = tc_w_applied;
            rules.inDoubleSkinConstruction = inDoubleSkinConstruction;
            // isTcOverridden is always false here, so the rule engine treats tc_w_applied as a
            // computed addition rather than a user override.
            rules.isTcOverridden = false;
            rules.R_eH = R_eH;
            
            // Give ouput parameters

            C_w = rules.C_w;
            t_w_min_gross = rules.t_w_min_gross;
            slendernessStatus = rules.slendernessStatus;
        }
    }
}
