/*
 * Computes a vertical acceleration envelope at point (x, y) by filling a dynamically typed rule
 * object from the rule client with inputs and reading its aZenv result; any exception is logged
 * and gives NaN.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model;

public partial class RV5RuleCalc : CommonRuleCalc
{
    #region Method - AccelerationsZEnvelope

    public void AccelerationsZEnvelope(Ship theShip, dynamic rlsdef, object hsrDesignLoads, double x, double y,
        out double aZenv)
    {
        try
        {
            dynamic aZenvRule = _ruleClient.Rules.aZenv_OK;
            aZenvRule.shipHM = theShip;
            aZenvRule.HSRCommon = GetHSRCommon();
            aZenvRule.rlsdef = rlsdef;
            aZenvRule.HSRDesignLoads = hsrDesignLoads;
            // A loadApplication of 3 selects Fatigue; any other value selects Strength.
            aZenvRule.assessment =
                rlsdef.loadApplication == 3
                    ? _ruleClient.Enums.AssessmentType.Fatigue
                    : _ruleClient.Enums.AssessmentType.Strength;
            aZenvRule.x = x;
            aZenvRule.y = y;
            aZenv = (double)aZenvRule.aZenv;
        }
        catch (Exception e)
        {
            Log.Error(System.Reflection.MethodInfo.GetCurrentMethod().Name, e);
            // Assigning NaN here means the out value is always set.
            aZenv = double.NaN;
        }
    }

    #endregion AccelerationsZEnvelope
}
