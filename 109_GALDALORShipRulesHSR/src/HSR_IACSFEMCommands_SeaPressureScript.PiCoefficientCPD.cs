/*
 * Computes pressure coefficients for one pressure position by setting inputs on two rule objects
 * from ruleClient and reading back their outputs. The d_coeff_OK rule gives d1 to d5, and the
 * CPD_OK rule gives CPD from the ship model and the shared HSRCommon and HSRDesignLoads.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    internal partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        private void GetPiCoefficientCPD(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff,  bool isForFatigue, out double d1, out double d2, out double d3, out double d4, out double d5, out double CPD)
        {
            // Members are looked up at run time through dynamic, so the compiler does not catch a
            // misspelled input or output name.
            dynamic rules = ruleClient.Rules.d_coeff_OK;

            rules.posEnum = pressureCoeff;

            rules.rlsdef = rlsdef;
            // When isForFatigue is false, the Strength assessment is used. Both rules get the same
            // choice.
            if (isForFatigue)
            {
                rules.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                rules.assessment = ruleClient.Enums.AssessmentType.Strength;
            }

            // The outputs are read only after every input above has been assigned.
            d1 = rules.d1;
            d2 = rules.d2;
            d3 = rules.d3;
            d4 = rules.d4;
            d5 = rules.d5;

            dynamic HSRLoadingParameters = ruleClient.Rules.CPD_OK;

            HSRLoadingParameters.shipHM = shipHM;
            HSRLoadingParameters.rlsdef = rlsdef;
            HSRLoadingParameters.pressCoeffPos = pressureCoeff;
            HSRLoadingParameters.HSRCommon = HSRCommon;
            HSRLoadingParameters.HSRDesignLoads = HSRDesignLoads;
            if (isForFatigue)
            {
                HSRLoadingParameters.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                HSRLoadingParameters.assessment = ruleClient.Enums.AssessmentType.Strength;
            }
            CPD = HSRLoadingParameters.CPD;
        }
    }
}
