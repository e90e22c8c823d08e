/*
 * Both methods compute one ship acceleration by loading a rule object from _ruleClient, setting
 * its ship, common, load-definition, design-load and assessment inputs, then reading the result
 * property. Sway is evaluated with fatigue load definitions and the fatigue assessment type, roll
 * with strength ones. Any exception is logged and turns the result into NaN.
 */
using System;
using System.Reflection;
using GALDALOR.Nauticus.Hull.Model;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.Windows;
using System.Xml.Schema;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// for fatigue check only
        /// </summary>
        public void aSway_Fatigue_OK(Ship theShip, LoadingCondition loadingCondition, EnumCSRHFatLoadCases loadCase, int k, out double aSway)
        {
            try
            {
                // The rule object is dynamic, so input and output names are bound only at run
                // time; a wrong name throws here and ends as NaN.
                dynamic globalRP = _ruleClient.Rules.aSway_OK;
                globalRP.shipHM = theShip;

                globalRP.HSRCommon = GetHSRCommon();

                // The load case converted by the fatigue lookup is discarded.
                globalRP.rlsdef = GetRLSDEFforFatigue(null, loadingCondition, loadCase, k, out CSRHLoadCaseEnum csrhLoadCase);

                globalRP.HSRDesignLoads = GetHSRDesignLoadsForFatigue();

                globalRP.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                // Read only after every input is set.
                aSway = globalRP.aSway;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // Callers must test with double.IsNaN, since NaN never equals itself.
                aSway = Double.NaN;
            }
        }
       
 
        public void aRoll_OK(Ship theShip, LoadingCondition loadingCondition,
            CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, out double aRoll)
        {
            try
            {
                dynamic globalRP = _ruleClient.Rules.aRoll_OK;
                globalRP.shipHM = theShip;
                globalRP.HSRCommon = GetHSRCommon();

                // A null loadingCondition throws on TlcMid and yields NaN.
                globalRP.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                globalRP.HSRDesignLoads = GetHSRDesignLoads(false, 0,0,0,0,0,false);

                globalRP.assessment = _ruleClient.Enums.AssessmentType.Strength;

                aRoll = globalRP.aRoll;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                aRoll = Double.NaN;
            }
        }

     }
}
