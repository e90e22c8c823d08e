/*
 * Computes the CYS and CYR rule values by passing a ship, a rule definition set, HSR common data
 * and HSR design loads to dynamic rule objects taken from the rule client, then reading the result
 * back. The two methods share the same setup and differ only in which rule object they fetch and
 * which result they read. Any exception is logged and the out value is set to NaN.
 */
using System;
using System.Reflection;
using System.Windows;
using GALDALOR.ShipRules;
using GALDALOR.Nauticus.Hull.Model;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region PSM

        internal void CYS_OK(Ship theShip, dynamic rlsdef, bool isFatigue, out double CYS)
        {
            try
            {
                dynamic common;
                {
                    dynamic _ruleclient = _ruleClient.Rules;
                    // A rule object is fetched on each call, and all of its inputs are set as
                    // properties before the result is read.
                    common = _ruleclient.CYS_OK;
                }
                {
                    dynamic _ruleenums = _ruleClient.Enums;
                    common.shipHM = theShip;
                    common.rlsdef = rlsdef;
                    common.HSRCommon = GetHSRCommon(); //Pass official HSR common data to core function in rule. must be along with design load data.
                    // Design loads are requested with fixed false and zero arguments, so they
                    // never depend on this method's parameters.
                    common.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);
                    // isFatigue true selects the Fatigue assessment; false selects Strength.
                    if (isFatigue)
                        common.assessment = _ruleenums.AssessmentType.Fatigue;
                    else
                        common.assessment = _ruleenums.AssessmentType.Strength;
                }

                // The result is read only after every input is set; a failed cast to double also
                // lands in the catch.
                CYS = (double)common.CYS;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // NaN signals failure to callers in place of the exception.
                CYS = Double.NaN;
            }
        }
        internal void CYR_OK(Ship theShip, dynamic rlsdef, bool isFatigue, out double CYR)
        {
            try
            {
                dynamic common;
                {
                    dynamic _ruleclient = _ruleClient.Rules;
                    common = _ruleclient.CYR_OK;
                }
                {
                    dynamic _ruleenums = _ruleClient.Enums;
                    common.shipHM = theShip;
                    common.rlsdef = rlsdef;
                    common.HSRCommon = GetHSRCommon();
                    // These are the same fixed design-load arguments as in CYS_OK.
                    common.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);
                    if (isFatigue)
                        common.assessment = _ruleenums.AssessmentType.Fatigue;
                    else
                        common.assessment = _ruleenums.AssessmentType.Strength;
                }

                CYR = (double)common.CYR;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // This failure path mirrors CYS_OK.
                CYR = Double.NaN;
            }
        }

        #endregion
    }
}
