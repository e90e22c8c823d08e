/*
 * Gets the aYenv value at height z by loading the ship, shared common data, load definitions, an
 * assessment type and z into the dynamic aYenv_OK rule object, then reading its result back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis;



namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
	public partial class RV5RuleCalc : CommonRuleCalc
    {
        public void AccelerationsYEnvelope(GALDALOR.Nauticus.Hull.Model.Ship theShip, dynamic rlsdef, dynamic hsrDesignLoads, double z, out double aYenv)
        {
            try
            {
                dynamic rules = _ruleClient.Rules.aYenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                rules.rlsdef = rlsdef;
                rules.HSRDesignLoads = hsrDesignLoads;
                // A loadApplication of 3 selects fatigue assessment; any other value selects
                // strength.
                rules.assessment = (rlsdef.loadApplication == 3 ? _ruleClient.Enums.AssessmentType.Fatigue : _ruleClient.Enums.AssessmentType.Strength);
                rules.z = z;

                aYenv = (double)rules.aYenv;
            }
            catch (Exception e)
            {
                Log.Error(MethodBase.GetCurrentMethod().Name, e);
                // Any exception is logged, and NaN is returned in place of a value.
                aYenv = double.NaN;
            }
        }
    }
}
