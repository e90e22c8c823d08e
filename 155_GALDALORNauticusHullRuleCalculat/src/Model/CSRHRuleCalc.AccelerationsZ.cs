/*
 * Computes a vertical acceleration aZ at a point (x, y) by filling the inputs of the dynamic rule
 * object `_ruleClient.Rules.aZ_OK` and then reading its aZ value. The strength variant builds its
 * own load definitions, while the fatigue variant uses ones the caller supplies.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Strength variant: the rule-set definition comes from the loading condition at its TlcMid
        /// draught, and the design loads from GetHSRDesignLoads with all-zero and false arguments.
        /// </summary>
        public void AccelerationsZ(Ship theShip, LoadingCondition loadingCondition, Nauticus.Hull.Model.CSRHLoadCaseEnum loadCase, Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario, double x, double y, out Double aZ)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aZ_OK;
                rules.shipHM = theShip;

                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                rules.x = x;
                rules.y = y;

                // The result is read only after every input above is set; a value that cannot cast
                // to double throws into the catch.
                aZ = (double)(rules.aZ);
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                // Any failure yields NaN instead of an exception, so callers should test with
                // double.IsNaN.
                aZ = Double.NaN;
            }
        }

        /// <summary>
        /// Fatigue variant: unlike AccelerationsZ, this method does not build rlsdef or
        /// hsrDesignLoad, so the caller must supply both.
        /// </summary>
        public void AccelerationsZ_Fatigue(Ship theShip, dynamic rlsdef, dynamic hsrDesignLoad, double x, double y, out Double aZ)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aZ_OK;
                rules.shipHM = theShip;

                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoad;
                rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                rules.x = x;
                rules.y = y;

                aZ = (double)(rules.aZ);
            }
            catch (Exception e)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, e);
                aZ = Double.NaN;
            }
        }
    }
}
