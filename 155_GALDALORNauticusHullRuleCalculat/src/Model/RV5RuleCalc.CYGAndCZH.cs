/*
 * Two methods each fetch a dynamically typed rule object from _ruleClient.Rules, fill in its
 * inputs (ship, rule definition, common data, design loads and assessment type), then read one
 * result property. Any exception is logged and turned into a NaN result.
 */
using System;
using System.Data.Common;
using GALDALOR.Nauticus.Hull.Basis;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Hull.Model;
using System.Reflection;
using Generic = System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region HSS/TBT/HLM Helpers

        /// <summary>
        /// Gives its result through the out parameter only; since exceptions are caught, callers
        /// must check for NaN to detect failure.
        /// </summary>
        internal void CYG_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, object rlsdef, bool isFatigue, out double CYG)
        {
            try
            {
                // The rule object is dynamic, so member names and types resolve at runtime; a
                // missing or mismatched member throws into the catch below.
                dynamic rs = _ruleClient.Rules.CYG_OK;

                rs.shipHM = theShip;
                rs.rlsdef = rlsdef;
                rs.HSRCommon = GetHSRCommon();
                rs.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);
                if (isFatigue)
                    rs.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                else
                    rs.assessment = _ruleClient.Enums.AssessmentType.Strength;

                // Read last, after every input is set; a value the cast cannot convert also lands
                // in the catch.
                CYG = (double)rs.CYG;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                CYG = double.NaN;
                return;
            }
        }

        /// <summary>
        /// Same sequence as CYG_OK, but reads CZH from the CZH_OK rule.
        /// </summary>
        internal void CZH_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, object rlsdef, bool isFatigue, out double CZH)
        {
            try
            {
                dynamic rs = _ruleClient.Rules.CZH_OK;

                rs.shipHM = theShip;
                rs.rlsdef = rlsdef;
                rs.HSRCommon = GetHSRCommon();
                rs.HSRDesignLoads = GetHSRDesignLoads(false, 0d, 0d, 0, 0d, 0d, false);

                if (isFatigue)
                    rs.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                else
                    rs.assessment = _ruleClient.Enums.AssessmentType.Strength;

                CZH = (double)rs.CZH;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // NaN marks failure; it also propagates through any arithmetic done with it.
                CZH = double.NaN;
                return;
            }
        }


        #endregion
    }
}
