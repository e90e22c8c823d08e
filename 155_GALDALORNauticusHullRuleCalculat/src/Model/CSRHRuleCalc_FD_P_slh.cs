/*
 * Two private wrappers each pass three doubles into a named rule object from _ruleClient.Rules and
 * return one computed value through an out parameter.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        private void P_slh_grd_OK(double P_slh_t, double s_grd, double b_slh, out double P_slh_grd)
        {
            dynamic ruleObject = _ruleClient.Rules.P_slh_grd_OK;
            ruleObject.P_slh_t = P_slh_t;
            ruleObject.s_grd   = s_grd;
            ruleObject.b_slh   = b_slh;
            // The output is read only after all three inputs have been assigned on the same rule
            // object.
            P_slh_grd          = ruleObject.P_slh_grd;
        }
        private void P_slh_wf_OK(double P_slh_lng, double s_wf, double l_slh, out double P_slh_wf)
        {
            dynamic ruleObject = _ruleClient.Rules.P_slh_wf_OK;
            ruleObject.P_slh_lng        = P_slh_lng;
            ruleObject.s_wf             = s_wf;
            ruleObject.l_slh            = l_slh;
            P_slh_wf                    = ruleObject.P_slh_wf;
        }
    }
}
