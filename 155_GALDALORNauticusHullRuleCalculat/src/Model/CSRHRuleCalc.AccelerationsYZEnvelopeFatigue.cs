/*
 * Computes fatigue-assessment envelope accelerations: transverse at height z and vertical at point
 * x, y. Each method fills a dynamic rule object from the rule client with ship, common and
 * design-load inputs, then reads its result. Any exception is logged and the result becomes NaN.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc: CommonRuleCalc
    {
        public void AccelerationsYEnvelope_Fatigue(Ship theShip, object rlsdef, object hsrDesignLoad, double z, out double aYenv)
        {
            try
            {
                // Members are resolved at run time, so a misspelled input or result name fails
                // only when executed and lands in the catch below.
                dynamic rules = _ruleClient.Rules.aYenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();  
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoad; 

                // The assessment type is fixed to fatigue here, so callers cannot choose another.
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                rules.z = z;

                aYenv = rules.aYenv;                
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // NaN replaces a throw, so callers must test the result for it.
                aYenv = double.NaN;
            }
        }

        public void AccelerationsZEnvelope_Fatigue(Ship theShip, object rlsdef, object hsrDesignLoad, double x, double y, out double aZenv)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aZenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoad;

                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                rules.x = x;
                rules.y = y;

                aZenv = rules.aZenv;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                aZenv = double.NaN;
            }
        }
    }
}
