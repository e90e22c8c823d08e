/*
 * Three fatigue wrappers each fetch a rule-set object from the rule client, give it the ship,
 * shared common data and a fatigue load-case definition, then read one computed value back. The
 * roll and pitch wrappers also supply fatigue design loads and set the assessment to fatigue,
 * while the Tp wrapper sets neither. Any exception is logged under the method name and turns the
 * out value into NaN, so callers detect failure by checking for NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model;

public partial class CSRHRuleCalc
{
    public void RollAmplitude_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition,
        EnumCSRHFatLoadCases loadCase, int k, out double RollAmplitude)
    {
        try
        {
            // Because the object is dynamic, its members are bound at run time, so a missing or
            // misnamed member throws here and ends in NaN.
            dynamic hsrRuleSet = _ruleClient.Rules.RollAmplitude_OK;
            hsrRuleSet.shipHM = theShip;
            hsrRuleSet.HSRCommon = GetHSRCommon();
            // The first argument is passed as null, and the method's second output is discarded.
            hsrRuleSet.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
            hsrRuleSet.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
            hsrRuleSet.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

            RollAmplitude = hsrRuleSet.RollAmplitude;
        }
        catch (Exception ex)
        {
            Log.Error(System.Reflection.MethodBase.GetCurrentMethod()!.Name, ex);
            // Comparisons with NaN are always false, so callers must test with double.IsNaN.
            RollAmplitude = double.NaN;
        }
    }

    internal void Tp_Fatigue_OK(Ship theShip, CSRHLoadingCondition loadingCondition,
        EnumCSRHFatLoadCases loadCase, int k, out double Tp)
    {
        try
        {
            dynamic hsrRuleSet = _ruleClient.Rules.Tp_OK;
            hsrRuleSet.shipHM = theShip;
            hsrRuleSet.HSRCommon = GetHSRCommon();
            hsrRuleSet.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);

            Tp = hsrRuleSet.Tp;
        }
        catch (Exception ex)
        {
            Log.Error(System.Reflection.MethodBase.GetCurrentMethod()!.Name, ex);
            Tp = double.NaN;
        }
    }

    public void PitchAmplitude_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition,
        EnumCSRHFatLoadCases loadCase, int k, out double PitchAmplitude)
    {
        try
        {
            dynamic hsrRuleSet = _ruleClient.Rules.PitchAmplitude_OK;
            hsrRuleSet.shipHM = theShip;
            hsrRuleSet.HSRCommon = GetHSRCommon();
            hsrRuleSet.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out _);
            hsrRuleSet.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
            hsrRuleSet.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

            PitchAmplitude = hsrRuleSet.PitchAmplitude;
        }
        catch (Exception ex)
        {
            Log.Error(System.Reflection.MethodBase.GetCurrentMethod()!.Name, ex);
            PitchAmplitude = double.NaN;
        }
    }
}
