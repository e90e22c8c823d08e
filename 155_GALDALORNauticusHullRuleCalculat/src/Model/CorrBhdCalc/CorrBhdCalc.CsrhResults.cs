
/*
 * Copies corrugated-bulkhead rule-check results from a dynamic design-variable object into a
 * PressCalcDS.CorrBhdRow, for three positions: lower, middle and upper. Each position has general
 * plate results and a nested tanker result set (ResultsTanker_Pt2_Ch2_Sec3). Thicknesses, section
 * moduli and corrosion values are copied straight across. Pass flags are combined across the
 * positions. Design-case texts are built by GetDesignCaseStringWithPressure and written only where
 * a governing case exists.
 */
namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model.CorrBhdCalc
{
    public partial class CorrBhdCalc
    {
        /// <summary>
        /// parameters[53] must hold an object with Lower, Middle and Upper members. Because it is
        /// read as dynamic, every member is resolved at run time, so a missing member throws a
        /// RuntimeBinderException instead of failing at compile time.
        /// </summary>
        private void GetCsrhCorrutationResults(PressCalcDS.CorrBhdRow row, object[] parameters)
        {
            dynamic designVariable = parameters[53];
            var res_results_lower = designVariable.Lower;
            var res_results_middle = designVariable.Middle;
            // res_results holds the upper position, despite having no suffix like the other two.
            var res_results = designVariable.Upper;
            var resTanker_lower = res_results_lower.ResultsTanker_Pt2_Ch2_Sec3;
            var resTanker_middle = res_results_middle.ResultsTanker_Pt2_Ch2_Sec3;
            var resTanker_upper = res_results.ResultsTanker_Pt2_Ch2_Sec3;

            // Yield-based thicknesses are stored separately for flange and web at each of the
            // three positions.
            row.mResPlt_t_yield_flange_lower = res_results_lower.t_f_yield_gr;
            row.mResPlt_t_yield_web_lower = res_results_lower.t_w_yield_gr;
            row.mResPlt_t_yield_flange_middle = res_results_middle.t_f_yield_gr;
            row.mResPlt_t_yield_web_middle = res_results_middle.t_w_yield_gr;
            row.mResPlt_t_yield_flange_upper = res_results.t_f_yield_gr;
            row.mResPlt_t_yield_web_upper = res_results.t_w_yield_gr;

            row.mResPlt_tmin_lower = res_results_lower.t_min_gr;
            row.mResPlt_tmin_middle = res_results_middle.t_min_gr;
            row.mResPlt_tmin_upper = res_results.t_min_gr;

            row.mResPlt_t_built_up_lower = res_results_lower.t_builtup_gr;
            row.mResPlt_t_built_up_middle = res_results_middle.t_builtup_gr;
            row.mResPlt_t_built_up_upper = res_results.t_builtup_gr;

            row.mResPlt_t_slender_flange_lower = res_results_lower.t_f_slend_gr;
            row.mResPlt_t_slender_web_lower = res_results_lower.t_w_slend_gr;
            row.mResPlt_t_slender_flange_middle = res_results_middle.t_f_slend_gr;
            row.mResPlt_t_slender_web_middle = res_results_middle.t_w_slend_gr;
            row.mResPlt_t_slender_flange_upper = res_results.t_f_slend_gr;
            row.mResPlt_t_slender_web_upper = res_results.t_w_slend_gr;

            // The row passes only if all three positions pass. For example, lower true, middle
            // false and upper true gives false, and upper is not read once middle is false.
            row.mResRuleStatus = res_results_lower.resultsPlateOK && res_results_middle.resultsPlateOK && res_results.resultsPlateOK;

            // Only four tanker thicknesses are copied: the web minimum from 222 at lower only, the
            // flange minimum from 223 at lower and middle, and the flange minimum from 221 at
            // upper.
            row.mResTnk_tw_lower1 = resTanker_lower.t_w_min_gr_222;
            row.mResTnk_tf_lower1 = resTanker_lower.t_f_min_gr_223;
            row.mResTnk_tf_mid1 = resTanker_middle.t_f_min_gr_223;
            row.mResTnk_tf_upper = resTanker_upper.t_f_min_gr_221;

            // The required and actual section moduli are stored side by side for each position, so
            // they can be compared per position.
            row.mResTnk_Z_lower = resTanker_lower.Z_cg_min_req;
            row.mResTnk_Z_mid = resTanker_middle.Z_cg_min_req;
            row.mResTnk_Z_upper = resTanker_upper.Z_cg_min_req;
            row.mResTnk_Z_actual_lower = resTanker_lower.ActualSectionModulus;
            row.mResTnk_Z_actual_mid = resTanker_middle.ActualSectionModulus;
            row.mResTnk_Z_actual_upper = resTanker_upper.ActualSectionModulus;

            // The tanker status is combined the same way as the plate status, using the separate
            // resultsTankerOK flags.
            row.mResTankRuleStatus = res_results_lower.resultsTankerOK && res_results_middle.resultsTankerOK && res_results.resultsTankerOK;

            // The plate design-case texts are written only when the lower position reports a
            // governing case, and the middle and upper texts also need their own governing case.
            // Otherwise the row keeps whatever those fields already held.
            if (res_results_lower.DesignCaseForMaxPlatePressure != null)
            {
                // Plate cases use the two-argument form with a single plate pressure. The tanker
                // cases below pass a lower and an upper pressure instead.
                row.mIntGen_t_yield_flange_lower = GetDesignCaseStringWithPressure(res_results_lower.DesignCaseForMaxPlatePressure.DesignLoadSet, res_results_lower.DesignPressureForPlate);
                if (res_results_middle.DesignCaseForMaxPlatePressure != null)
                    row.mIntGen_t_yield_flange_middle = GetDesignCaseStringWithPressure(res_results_middle.DesignCaseForMaxPlatePressure.DesignLoadSet, res_results_middle.DesignPressureForPlate);
                if (res_results.DesignCaseForMaxPlatePressure != null)
                    row.mIntGen_t_yield_flange_upper = GetDesignCaseStringWithPressure(res_results.DesignCaseForMaxPlatePressure.DesignLoadSet, res_results.DesignPressureForPlate);
            }

            // The corrosion values t_c are numbered 1 to 3 from lower to upper.
            row.mIntGen_tc1 = res_results_lower.t_c;
            row.mIntGen_tc2 = res_results_middle.t_c;
            row.mIntGen_tc3 = res_results.t_c;

            // l_cg and h_st come from the lower tanker results only. When either is null, the
            // matching row field keeps its earlier value.
            if (resTanker_lower.l_cg != null)
            {
                row.mLc_out = resTanker_lower.l_cg;
            }
            if (resTanker_lower.h_st != null)
            {
                row.mH_st_out = resTanker_lower.h_st;
            }

            if (resTanker_lower.DesignCase_Web_req_222 != null)
            {
                // The pressures P_l_222 and P_u_222 belong to the same rule case as
                // DesignCase_Web_req_222. Each block below pairs its design case with that case's
                // own pressures.
                row.mIntTnk_tw_lower = GetDesignCaseStringWithPressure(resTanker_lower.DesignCase_Web_req_222.DesignLoadSet, resTanker_lower.P_l_222, resTanker_lower.P_u_222);
            }

            if (resTanker_lower.DesignCase_Flange_req_223 != null)
            {
                row.mIntTnk_tf_lower1 = GetDesignCaseStringWithPressure(resTanker_lower.DesignCase_Flange_req_223.DesignLoadSet, resTanker_lower.P_l_223, resTanker_lower.P_u_223);
            }

            if (resTanker_middle.DesignCase_Flange_req_223 != null)
            {
                row.mIntTnk_tf_mid1 = GetDesignCaseStringWithPressure(resTanker_middle.DesignCase_Flange_req_223.DesignLoadSet, resTanker_middle.P_l_223, resTanker_middle.P_u_223);
            }

            if (resTanker_upper.DesignCase_Flange_req_221_AtUpper != null)
            {
                // The upper flange uses the _AtUpper variant of the 221 design case together with
                // the 221 pressures, unlike the 223 cases used at lower and middle.
                row.mIntTnk_tf_upper = GetDesignCaseStringWithPressure(resTanker_upper.DesignCase_Flange_req_221_AtUpper.DesignLoadSet, resTanker_upper.P_l_221, resTanker_upper.P_u_221);
            }

            // The required-modulus design case is written for each position on its own, so a null
            // at one position leaves only that position's text unchanged.
            if (resTanker_lower.DesignCase_Z_req != null)
            {
                row.mIntTnk_Z_lower = GetDesignCaseStringWithPressure(resTanker_lower.DesignCase_Z_req.DesignLoadSet, resTanker_lower.P_l_Z_req, resTanker_lower.P_u_Z_req);
            }

            if (resTanker_middle.DesignCase_Z_req != null)
            {
                row.mIntTnk_Z_mid = GetDesignCaseStringWithPressure(resTanker_middle.DesignCase_Z_req.DesignLoadSet, resTanker_middle.P_l_Z_req, resTanker_middle.P_u_Z_req);
            }

            if (resTanker_upper.DesignCase_Z_req != null)
            {
                row.mIntTnk_Z_upper = GetDesignCaseStringWithPressure(resTanker_upper.DesignCase_Z_req.DesignLoadSet, resTanker_upper.P_l_Z_req, resTanker_upper.P_u_Z_req);
            }

        }
    }
}
