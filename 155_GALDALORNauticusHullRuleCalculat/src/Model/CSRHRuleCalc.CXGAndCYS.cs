/*
 * Each method fills a dynamic rule object from the rule client with the ship, the rule definition,
 * common inputs, design loads and a fatigue or strength assessment type, then reads back one
 * double. Any exception is logged under the method name and yields NaN instead of propagating.
 */
using System;
using System.Reflection;

using log4net;

using GALDALOR.Nauticus.Hull.Model;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
			internal void CXG_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, object rlsdef, bool isFatigue, out double CXG)
        {
            try
            {
		dynamic Rules = _ruleClient.Rules.CXG_OK;
		Rules.shipHM = theShip;
		Rules.rlsdef = rlsdef;
		Rules.HSRCommon = GetHSRCommon();
		// Design loads use all-false flags and zero numeric arguments, the same call CYS_OK makes.
		Rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
		if (isFatigue)
		    Rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
		else
		    Rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
		// Read only after every input is set; a result not convertible to double throws into the
		// catch.
		CXG = (double)Rules.CXG;
            }
	    catch(Exception ex)
	    {
                CommonRuleCalc.Log.Error(MethodBase.GetCurrentMethod().Name, ex);
		// Out parameters must be assigned on every path, so NaN marks failure for callers.
		CXG = Double.NaN;
	    }
	}

	internal void CYS_OK(GALDALOR.Nauticus.Hull.Model.Ship theShip, object rlsdef, bool isFatigue, out double CYS)
	{
            try
            {
		dynamic Rules = _ruleClient.Rules.CYS_OK;
		Rules.shipHM = theShip;
		Rules.rlsdef = rlsdef;
		Rules.HSRCommon = GetHSRCommon();
		Rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
		if (isFatigue)
		    Rules.assessment = _ruleClient.Enums.AssessmentType.Fatigue;
		else
		    Rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
		// Same conversion rule as CXG: failures end in NaN below.
		CYS = (double)Rules.CYS;
            }
	    catch(Exception ex)
	    {
                CommonRuleCalc.Log.Error(MethodBase.GetCurrentMethod().Name, ex);
		CYS = Double.NaN;
	    }
	}
    }
}
