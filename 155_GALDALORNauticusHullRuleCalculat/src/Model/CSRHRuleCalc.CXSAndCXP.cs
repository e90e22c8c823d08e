/*
 * Both methods take a rule object from the rule client, set the ship, load definition, shared
 * common settings and assessment type on it through dynamic binding, then read one result
 * property; any exception is logged and the result becomes NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        #region Combined Axial and shear load stresses

        /// <summary>
        /// Get CXS using CSRH panel rules
        /// </summary>
        internal void CXS_OK(Ship theShip, object rlsdef, bool isFatigue, out double CXS)
        {
            try
            {
                // Members are bound at runtime, so a missing or misnamed property throws here or
                // below and ends in the catch block.
                dynamic oHSRCommon = _ruleClient.Rules.CXS_OK;
                oHSRCommon.shipHM = theShip;
                oHSRCommon.rlsdef = rlsdef;
                oHSRCommon.HSRCommon = GetHSRCommon();
                // The flag chooses between the two assessment types, fatigue or strength.
                if (isFatigue)
                {
                    oHSRCommon.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    oHSRCommon.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                // Read only after every input above has been assigned.
                CXS = oHSRCommon.CXS;
            }
            catch (Exception exp)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, exp);
                // Callers get NaN instead of an exception, and NaN carries through any arithmetic
                // that uses it.
                CXS = double.NaN;
            }
        }

        #endregion
        #region Combined Axial and Bending Stress PL

        /// <summary>
        /// Get CXP, using CSRH rules
        /// </summary>
        internal void CXP_OK(Ship theShip, object rlsdef, bool isFatigue, out double CXP)
        {
            try
            {
                dynamic oHSRCommon = _ruleClient.Rules.CXP_OK;
                oHSRCommon.shipHM = theShip;
                oHSRCommon.rlsdef = rlsdef;
                oHSRCommon.HSRCommon = GetHSRCommon();
                if (isFatigue)
                {
                    oHSRCommon.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    oHSRCommon.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                // Same steps as CXS_OK, differing only in the rule object and the property read.
                CXP = oHSRCommon.CXP;
            }
            catch (Exception exp)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, exp);
                CXP = double.NaN;
            }
        }

        #endregion
    }
}
