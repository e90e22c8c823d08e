/*
 * Computes CZR and CZP for a ship by filling a dynamic rule definition from the rule client with
 * the ship, rlsdef, shared HSR common and design-load data and an assessment type, then reading
 * back the named result. Both methods report any failure as NaN rather than throwing.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        internal void CZR_OK(Ship theShip, dynamic rlsdef, bool isFatigue, out double CZR)
        {
            try
            {
                dynamic rulesDef = _ruleClient.Rules.CZR_OK;

                rulesDef.shipHM = theShip;
                rulesDef.rlsdef = rlsdef;

                rulesDef.HSRCommon = GetHSRCommon();
                rulesDef.HSRDesignLoads = GetHSRDesignLoads();


                if (isFatigue)
                {
                    rulesDef.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    rulesDef.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                // The result is read only after every input, including the assessment type, has
                // been assigned to the rule definition.
                CZR = rulesDef.CZR;

            }
            catch (Exception ex)
            {
                CommonRuleCalc.Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // Any exception is logged under this method's name and turned into NaN, so callers
                // must test for NaN.
                CZR = double.NaN;
            }
        }

        /// <summary>
        /// Follows the same steps as CZR_OK, but uses the CZP_OK rule and reads its CZP member.
        /// </summary>
        internal void CZP_OK(Ship theShip, dynamic rlsdef, bool isFatigue, out double CZP)
        {
            try
            {
                dynamic rulesDef = _ruleClient.Rules.CZP_OK;

                rulesDef.shipHM = theShip;
                rulesDef.rlsdef = rlsdef;

                rulesDef.HSRCommon = GetHSRCommon();
                rulesDef.HSRDesignLoads = GetHSRDesignLoads();

                if (isFatigue)
                {
                    rulesDef.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    rulesDef.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                CZP = rulesDef.CZP;

            }
            catch (Exception ex)
            {
                CommonRuleCalc.Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                CZP = double.NaN;
            }
        }
    }
}
