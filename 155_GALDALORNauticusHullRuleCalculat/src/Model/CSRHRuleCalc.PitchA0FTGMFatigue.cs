/*
 * Each method fetches a named rule object from _ruleClient.Rules, sets its inputs through dynamic
 * members and returns one computed value through an out parameter. All four build the load-case
 * definition with GetRLSDEFforFatigue from the loading condition, load case and k, and discard the
 * case it reports. Any exception is logged under the method's name and sets the output to NaN, so
 * callers test for NaN instead of catching.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Reflection;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        public void aPitch_Fatigue_OK(Ship theShip,  LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aPitch)
        {
            try
            {
                // Members of the dynamic rule are bound at runtime, so a missing or misnamed
                // member throws here or below and ends in the NaN path.
                dynamic rule = _ruleClient.Rules.aPitch_OK;

                rule.shipHM = theShip;
                rule.HSRCommon = GetHSRCommon();
                rule.rlsdef = GetRLSDEFforFatigue(null,loadingCondition,loadCase, k, out CSRHLoadCaseEnum csrhCase);
                rule.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                // Marks this run as a fatigue assessment.
                rule.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                // The cast converts the dynamic result at runtime; a value that cannot become a
                // double throws and yields NaN.
                aPitch = (double)rule.aPitch;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                aPitch = double.NaN;
            }
        }

        public void a0_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double a0)
        {
            try
            {
                dynamic rule = _ruleClient.Rules.a0_OK;
                rule.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum csrhCase);
                rule.shipHM = theShip;
                // Assigning the dynamic result to the double out parameter converts it at runtime,
                // with the same NaN result on failure.
                a0 = rule.a0;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                a0 = double.NaN;
            }
        }

        public void fT_Fatigue_OK(Ship theShip,  LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double fT)
        {
            try
            {
                dynamic rule = _ruleClient.Rules.fT_OK;
                rule.shipHM = theShip;
                rule.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum csrhCase);
                fT = rule.fT;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                fT = double.NaN;
            }
        }

        public void GM_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double GM)
        {
            try
            {
                dynamic rule = _ruleClient.Rules.GM_OK;
                // This rule receives only the load-case definition, with no ship assigned.
                rule.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum csrhCase);
                GM = rule.GM;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                GM = double.NaN;
            }
        }
    }
}
