/*
 * Gets pressure coefficients for one hull position from two dynamic rule objects on ruleClient:
 * one gives e1 to e5, the other CPE. Each rule gets its inputs, including the shared rlsdef field
 * and a fatigue or strength assessment type, before its results are read.
 */
using System.Windows.Forms;
using System.Linq.Expressions;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.HSR
{
	internal partial class HSR_IACSFEMCommands_SeaPressureScript : GALDALOR.ShipRules.Common.CommonSeaPressureScript
	{
		private void GetPiCoefficientCPE(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue, out double e1, out double e2, out double e3, out double e4, out double e5, out double CPE)
		{
			// Members of this dynamic object are bound at run time, so a misspelled input or
			// output name fails only when the call runs.
			dynamic eCoeffRule = ruleClient.Rules.e_coeff_OK;

			eCoeffRule.posEnum = pressureCoeff;
			eCoeffRule.rlsdef = rlsdef;
			if (isForFatigue)
            {
				eCoeffRule.assessment = ruleClient.Enums.AssessmentType.Fatigue;
			}
			else
            {
				eCoeffRule.assessment = ruleClient.Enums.AssessmentType.Strength;
			}

			e1 = eCoeffRule.e1;
			e2 = eCoeffRule.e2;
			e3 = eCoeffRule.e3;
			e4 = eCoeffRule.e4;
			e5 = eCoeffRule.e5;

			dynamic cpeRule = ruleClient.Rules.CPE_OK;

			cpeRule.shipHM = shipHM;
			cpeRule.rlsdef = rlsdef;
			cpeRule.pressCoeffPos = pressureCoeff;
			cpeRule.HSRCommon = HSRCommon;
			cpeRule.HSRDesignLoads = HSRDesignLoads;
			if (isForFatigue)
            {
				cpeRule.assessment = ruleClient.Enums.AssessmentType.Fatigue;
			}
			else
            {
				cpeRule.assessment = ruleClient.Enums.AssessmentType.Strength;
			}

			// CPE comes from its own rule, which also takes the ship and HSR inputs, and is not
			// computed from e1 to e5 here.
			CPE = cpeRule.CPE;
		}
	}
}
