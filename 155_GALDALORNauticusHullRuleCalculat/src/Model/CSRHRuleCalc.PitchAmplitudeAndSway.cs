/*
 * Computes two single values, the pitch amplitude and aSway, for a ship in a given loading
 * condition, load case and load scenario. Each method fetches its own dynamic rule object from the
 * rule client and fills it with the same inputs: the ship, the common settings, a load-case
 * definition built at the condition's TlcMid value, and design loads from fixed default arguments.
 * It then reads the result; any exception is logged and the output is set to NaN.
 */
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {

        /// <summary>
        ///  Pitch amplitude
        /// </summary>
        public void PitchAmplitude_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, out double PitchAmplitude)
        {
            try
            {

                // Because rules is dynamic, its member names are resolved only at run time, so a
                // misspelt property fails inside this try and ends in the catch.
                dynamic rules = _ruleClient.Rules.PitchAmplitude_OK;
                // Ship Definition
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                //Get Load Case Definition
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                //Get Design Load
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);

                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                PitchAmplitude = rules.PitchAmplitude;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // NaN marks failure without throwing; NaN compares unequal to every value,
                // including itself, so callers must test it with double.IsNaN.
                PitchAmplitude = Double.NaN;
            }
        }

        /// <summary>
        /// Takes the same inputs as PitchAmplitude_OK; only the rule fetched and the property read
        /// differ.
        /// </summary>
        public void aSway_OK(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase,
               CSRHLoadScenarioEnum loadScenario, out double aSway)
        {
            try
            {

                dynamic rules = _ruleClient.Rules.aSway_OK;
                // Ship Definition
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                //Get Load Case Definition
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                //Get Design Load
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);

                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;

                aSway = rules.aSway;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                aSway = Double.NaN;
            }
        }

    }
}
