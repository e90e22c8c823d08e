/*
 * Both methods get one value from the rule client by the same steps: fetch a rule object, assign
 * the ship, the rule definition, the shared common data, the design loads and an assessment type,
 * then read a single result property. Any exception raised along the way is logged under the
 * method's name, and the out value is set to NaN instead of being passed on to the caller.
 */
using MELVENIX.Nauticus.Hull.Entitlement;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.RuleCalculator.Properties;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        internal void CZH_OK(Ship theShip, object rlsdef, bool isFatigue, out double CZH)
        {
            try
            {
                // The object is late-bound, so an input name that does not exist only fails at run
                // time, and that failure lands in the catch below.
                dynamic shipHM = _ruleClient.Rules.CZH_OK;
                shipHM.shipHM = theShip;
                shipHM.rlsdef = rlsdef;
                shipHM.HSRCommon = GetHSRCommon();
                shipHM.HSRDesignLoads = GetHSRDesignLoads();
                if (isFatigue)
                {
                    shipHM.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    shipHM.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }
                // The result is read only after every input has been assigned, so the rule works
                // on this call's ship, definition and assessment type.
                CZH = shipHM.CZH;
            }
            catch (Exception exce)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exce);
                // NaN marks a failure, and any arithmetic done on it stays NaN.
                CZH = Double.NaN;
            }
        }

        internal void CZR_OK(Ship theShip, object rlsdef, bool isFatigue, out double CZR)
        {
            try
            {
                // This uses the same input sequence as CZH_OK and differs only in the rule fetched
                // and the result property read.
                var shipHM = _ruleClient.Rules.CZR_OK;
                shipHM.shipHM = theShip;
                shipHM.rlsdef = rlsdef;
                shipHM.HSRCommon = GetHSRCommon();
                shipHM.HSRDesignLoads = GetHSRDesignLoads();
                if (isFatigue)
                {
                    shipHM.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    shipHM.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                CZR = shipHM.CZR;
            }
            catch (Exception exce)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, exce);
                // As in CZH_OK, a failure comes back as NaN rather than as an exception.
                CZR = Double.NaN;
            }
        }
    }
}
