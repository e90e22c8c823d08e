/*
 * Computes the vertical pitch acceleration envelope at position x by filling a rule object with
 * the ship, common data, rule definition, design loads, assessment type and position, then reading
 * its result.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class RV5RuleCalc : CommonRuleCalc
    {
        #region HSR Method

        public void AccelerationsZEnvelopePitch(Ship theShip, dynamic rlsdef, dynamic hsrDesignLoads, double x
            , out double aZenvPitch)
        {
            try
            {
                dynamic aZenv_pitch = _ruleClient.Rules.aZenv_pitch_OK;
                aZenv_pitch.shipHM = theShip;
                aZenv_pitch.HSRCommon = GetHSRCommon();
                aZenv_pitch.rlsdef = rlsdef;
                aZenv_pitch.HSRDesignLoads = hsrDesignLoads;
                // A loadApplication of 3 selects the fatigue assessment; any other value selects
                // strength.
                aZenv_pitch.assessment = rlsdef.loadApplication == 3
                    ? _ruleClient.Enums.AssessmentType.Fatigue
                    : _ruleClient.Enums.AssessmentType.Strength;
                aZenv_pitch.xAE = x;

                // The result is read only after every input above has been set.
                aZenvPitch = aZenv_pitch.aZenv_pitch;
            }
            catch (Exception ex)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, ex);
                // The out value must still be assigned, so failure returns NaN rather than
                // throwing.
                aZenvPitch = double.NaN;
            }
        }

        #endregion
    }
}
