/*
 * Reads fatigue-assessment surge and sway accelerations from a dynamically typed rule object
 * obtained through _ruleClient. Each method sets the ship, common data, a load-case definition
 * built from the loading condition, load case and k, and the fatigue design loads, then reads the
 * result. Any exception is logged under the method's name and yields NaN.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using GALDALOR.Nauticus.Hull.Model;
using log4net;
using System.Reflection;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        public void aSurge_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aSurge)
        {
            try
            {
                // local variables
                dynamic rules = _ruleClient.Rules.aSurge_OK;

                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                CSRHLoadCaseEnum cSRHLoadCaseEnum;
                // The load-case enum returned through the out parameter is not used here; only the
                // definition goes to the rule.
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out cSRHLoadCaseEnum);
                rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                // Read only after every input above has been assigned on the rule object.
                aSurge = rules.aSurge;
            }
            catch (Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);
                // Callers must test with double.IsNaN, since NaN compares unequal to everything,
                // itself included.
                aSurge = Double.NaN;
            }
        }


        public void aSway_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aSway)
        {
            try
            {
                // local variables
                dynamic rules = _ruleClient.Rules.aSway_OK;

                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                CSRHLoadCaseEnum cSRHLoadCaseEnum;
                // As in the surge method, the out load-case enum is ignored.
                rules.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out cSRHLoadCaseEnum);
                rules.HSRDesignLoads = GetHSRDesignLoadsForFatigue();
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                aSway = rules.aSway;
            }
            catch (Exception exc)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exc);
                aSway = Double.NaN;
            }
        }
    }
}
