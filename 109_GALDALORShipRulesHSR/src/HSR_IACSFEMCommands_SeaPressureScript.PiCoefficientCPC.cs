/*
 * Gets the pressure coefficients c1 to c5 and CPC for one coefficient position from two dynamic
 * rule objects on ruleClient, giving each the same position, rlsdef and Fatigue or Strength
 * assessment before reading its outputs.
 */
using System.Windows;

using GRAPI;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.HSR;



namespace GALDALOR.ShipRules.HSR
{
    partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        void GetPiCoefficientCPC(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
                                    out double c1, out double c2, out double c3, out double c4, out double c5, out double CPC)
        {
            // Members are resolved at run time through dynamic, so a misspelled property name
            // fails only when the line runs, not at compile time.
            dynamic c_coeff_OK = ruleClient.Rules.c_coeff_OK;
            c_coeff_OK.posEnum = pressureCoeff;
            c_coeff_OK.rlsdef = rlsdef;

            if (isForFatigue)
            { c_coeff_OK.assessment = ruleClient.Enums.AssessmentType.Fatigue; }
            else
            { c_coeff_OK.assessment = ruleClient.Enums.AssessmentType.Strength; }

            c1 = c_coeff_OK.c1;
            c2 = c_coeff_OK.c2;
            c3 = c_coeff_OK.c3;
            c4 = c_coeff_OK.c4;
            c5 = c_coeff_OK.c5;

            dynamic CPC_OK = ruleClient.Rules.CPC_OK;
            CPC_OK.shipHM = shipHM;
            CPC_OK.rlsdef = rlsdef;
            CPC_OK.pressCoeffPos = pressureCoeff;

            // Unlike c_coeff_OK, CPC_OK also gets the ship and the shared HSRCommon and
            // HSRDesignLoads objects.
            CPC_OK.HSRCommon = HSRCommon;
            CPC_OK.HSRDesignLoads = HSRDesignLoads;

            if (isForFatigue)
            { CPC_OK.assessment = ruleClient.Enums.AssessmentType.Fatigue; }
            else
            { CPC_OK.assessment = ruleClient.Enums.AssessmentType.Strength; }

            CPC = CPC_OK.CPC;
        }
    }
    
}
