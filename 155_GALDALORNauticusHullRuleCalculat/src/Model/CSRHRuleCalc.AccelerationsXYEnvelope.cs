/*
 * Evaluates two envelope acceleration rules, aXenv and aYenv, at a height z, using rule objects
 * from the rule client. Each method picks a rule object and sets its inputs: the ship, common
 * data, a load-scenario definition built at the loading condition's TlcMid draught, design loads,
 * the strength assessment type and z. It then reads the result back through an out parameter. If
 * any step throws, the method logs the error under its own name and returns NaN instead of letting
 * the exception escape.
 */
using GALDALOR.Nauticus.Hull.Model;
using System.Collections.Generic;                                               // for List
using System;
using CSISModel = GALDALOR.Nauticus.Hull.CsisModel;
using System.Reflection;

using System.Xml.Serialization;
using System.Reflection.Emit;
using System.Data.Common;

using GALDALOR.Nauticus.Hull.ProfileWindows;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Runtime.InteropServices.ComTypes;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.CsisModel;
using Microsoft.Win32;

using c_Log = GALDALOR.Nauticus.Hull.CrossSection;
using w_log = GALDALOR.Nauticus.Hull.ProfileWindows;




using u_Log = GALDALOR.Nauticus.Hull.RuleCalculator;
using mo_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using System.Windows.Controls;
using System.Windows;
using System.Xaml;
using System.Linq.Expressions;

using win = System.Windows;









namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Returns the aXenv_OK rule's aXenv value at height z for the given loading condition,
        /// load case and scenario, or NaN on failure.
        /// </summary>
        public void AccelerationsXEnvelope(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double z, out double aXenv)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aXenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // The scenario definition is built with a null first argument and the loading
                // condition's TlcMid draught, so results follow that draught.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                // Design loads are requested with both flags false and every numeric argument
                // zero.
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                rules.z = z;
                aXenv = rules.aXenv;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                // NaN lets callers detect failure without catching, and any arithmetic on it stays
                // NaN.
                aXenv = double.NaN;
            }
        }

        /// <summary>
        /// Same sequence as the X method, but it uses the aYenv_OK rule and reads aYenv.
        /// </summary>
        public void AccelerationsYEnvelope(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double z, out double aYenv)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aYenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                rules.z = z;
                aYenv = rules.aYenv;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                aYenv = double.NaN;
            }
        }                

    }
}
