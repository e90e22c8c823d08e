#region Using directives

using System.Windows.Forms;

using GALDALOR.ShipRules.HSR;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;

#endregion

namespace GALDALOR.ShipRules.HSR   // usually this is GALDALOR.ShipRules.[rule set name] e.g. GALDALOR.ShipRules.NR670
{
    partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        #region Private methods

        /// <summary>
        /// Fills a1 to a5 from the a_coeff_OK rule and CPA from the CPA_OK rule, each set up with
        /// the same position, rule definitions and assessment type, so the six outputs describe one
        /// case.
        /// </summary>
        private void GetPiCoefficientCPA(Ship shipHM,
            PressureCoefficientPositionEnum_dummy pressureCoeff, // get a PiCoefficient either at plate-center or at plate-edge
            bool isForFatigue, // get stress against fatigue or yield?
            out double a1, out double a2, out double a3, out double a4, out double a5, out double CPA)
        {

            // The a_coeff_OK rule delivers the coefficients a1 to a5.

            var rules = ruleClient.Rules.a_coeff_OK;

            /* Set up posEnum with plateCenter or plateEdge */

            rules.posEnum = pressureCoeff;

            /* Set up rule definitions */

            rules.rlsdef = rlsdef;

            /* Set up assessment type Fatigue or Strength */

            if (isForFatigue)
            {
                rules.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                rules.assessment = ruleClient.Enums.AssessmentType.Strength;
            }

            // The coefficients are read only after posEnum, rlsdef and assessment are set, so each
            // result reflects those inputs; reading earlier would use whatever the rule held
            // before.
            a1 = rules.a1;
            a2 = rules.a2;
            a3 = rules.a3;
            a4 = rules.a4;
            a5 = rules.a5;


            // CPA_OK also needs the ship model and the HSRCommon and HSRDesignLoads data, which
            // a_coeff_OK is not given.
            var shipAddCalc = ruleClient.Rules.CPA_OK;

            /* Give ship model, dev definition, and load info laid out in HSRCommon and HSRDesignLoads to rule */
            shipAddCalc.shipHM = shipHM;
            shipAddCalc.rlsdef = rlsdef;
            shipAddCalc.pressCoeffPos = pressureCoeff;


            shipAddCalc.HSRCommon = HSRCommon;
            shipAddCalc.HSRDesignLoads = HSRDesignLoads;

            /* Set up assessment type Fatigue or Strength */
            if (isForFatigue)
            {
                shipAddCalc.assessment = ruleClient.Enums.AssessmentType.Fatigue; // note Fatigue is not Module_Type; Fatigue is not a part of ship, it's an assesment-type
            }
            else
            {
                shipAddCalc.assessment = ruleClient.Enums.AssessmentType.Strength;
            }

            // Read last, once every input of CPA_OK has been assigned.
            CPA = shipAddCalc.CPA;
        }
        #endregion
    }
}
