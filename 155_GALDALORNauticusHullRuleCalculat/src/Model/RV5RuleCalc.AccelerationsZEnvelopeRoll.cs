using System;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Calculates the Z axis envelope acceleration due to roll.
        /// </summary>
        /// <param name="theShip">The ship.</param>
        /// <param name="rlsdef">Release definition.</param>
        /// <param name="hsrDesignLoads">Hull structural response design load.</param>
        /// <param name="y">Transverse coordinate.</param>
        /// <param name="aZenvRoll">Output: Z axis roll acceleration.</param>
        public void AccelerationsZEnvelopeRoll(Ship theShip, dynamic rlsdef, dynamic hsrDesignLoads, double y, out double aZenvRoll)
        {
            try
            {
                // Members bind at run time, so a misnamed rule or property throws and yields NaN.
                dynamic calc = _ruleClient.Rules.aZenv_roll_OK;

                // set paramData for all later rule calculations
                calc.shipHM = theShip;
                calc.HSRCommon = GetHSRCommon();
                calc.rlsdef = rlsdef;
                calc.HSRDesignLoads = hsrDesignLoads;

                // Only loadApplication 3 selects a fatigue assessment; every other value,
                // including unexpected ones, gives strength.
                if (rlsdef.loadApplication == 3)
                {
                    calc.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    calc.assessment = _ruleClient.Enums.AssessmentType.Strength;
                }

                calc.y = y;
                aZenvRoll = calc.aZenv_roll;
            }
            catch (Exception ex)
            {
                Log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                // The out value must be set on every path; NaN marks failure, so callers should
                // test double.IsNaN.
                aZenvRoll = double.NaN;
            }
        }
    }
}
