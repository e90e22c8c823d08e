/*
 * Computes envelope accelerations by loading inputs into dynamic rule objects from _ruleClient and
 * reading back one result: a vertical envelope under strength assessment and a longitudinal
 * envelope under fatigue assessment. The vertical method builds its own load-scenario and
 * design-load inputs, while the fatigue method takes them from the caller. Both log any exception
 * and return NaN instead of throwing.
 */
using System;
using System.Reflection;

using GALDALOR.Nauticus.Hull.Model;

using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        public void AccelerationsZEnvelope(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double x, double y, out double aZenv)
        {
            try
            {
                dynamic hsrCalc = _ruleClient.Rules.aZenv_OK;

                hsrCalc.shipHM = theShip;
                hsrCalc.HSRCommon = GetHSRCommon();
                // The load-scenario data is built at the loading condition's midship draught,
                // TlcMid.
                hsrCalc.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, (loadingCondition.TlcMid));
                hsrCalc.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                hsrCalc.assessment = _ruleClient.Enums.AssessmentType.Strength;

                hsrCalc.x = x;
                hsrCalc.y = y;

                // The result is read only after every input on the rule object has been assigned.
                aZenv = hsrCalc.aZenv;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);

                // NaN is how callers detect the failure, since the exception is not rethrown.
                aZenv = Double.NaN;
            }

        }

        public void AccelerationsXEnvelope_Fatigue(Ship theShip, object rlsdef, object hsrDesignLoad, double z, out double aXenv)
        {
            try
            {
                dynamic hsrCalc = _ruleClient.Rules.aXenv_OK;

                hsrCalc.shipHM = theShip;
                hsrCalc.HSRCommon = GetHSRCommon();
                hsrCalc.rlsdef = rlsdef;
                hsrCalc.HSRDesignLoads = hsrDesignLoad;
                hsrCalc.assessment = _ruleClient.Enums.AssessmentType.Fatigue;

                hsrCalc.z = z;

                aXenv = hsrCalc.aXenv;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);

                aXenv = Double.NaN;
            }

        }
    }
}
