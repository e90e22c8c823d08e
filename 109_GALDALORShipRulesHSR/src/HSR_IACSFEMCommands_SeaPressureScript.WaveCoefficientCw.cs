/*
 * Builds the script lines that define the wave coefficient C_w. The ship's applicable rules select
 * one of two rule objects, which is given the ship, the reference length and a fatigue or strength
 * assessment before its Cw is read and written as a script assignment.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using System.Globalization;

namespace GALDALOR.ShipRules.HSR
{
    partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        public override string GetScriptForWaveCoefficientCw(double shipLengthL, Ship shipHM = null, double lRef = 0, bool isForFatigue = false)
        {
            string strFEMScript = "// get Cw\n";

            double waveCoefficient = 0;
            // Ships under the IACS common structural rules take the IACS coefficient; all others
            // take the general one.
            if (shipHM.ApplicableRules.IsCsr_IACS)
            {
                var rules = ruleClient.Rules.Cw_IACS_OK;
                rules.shipHM = shipHM;
                rules.Lref = lRef;
                if (isForFatigue)
                {
                    //get cw for Fatigue
                    rules.assessment = ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    //get cw for Strength
                    rules.assessment = ruleClient.Enums.AssessmentType.Strength;
                }

                // Cw is read only after ship, Lref and assessment are set, so it reflects those
                // inputs.
                waveCoefficient = rules.Cw;
            }
            else
            {
                var rules = ruleClient.Rules.Cw_OK;
                rules.shipHM = shipHM;
                rules.Lref = lRef;
                if (isForFatigue)
                {
                    //get cw for Fatigue
                    rules.assessment = ruleClient.Enums.AssessmentType.Fatigue;
                }
                else
                {
                    //get cw for Strength
                    rules.assessment = ruleClient.Enums.AssessmentType.Strength;
                }

                waveCoefficient = rules.Cw;
            }

            // The format keeps one to seven decimals, so 8 becomes "8.0" and 10.75 stays "10.75".
            // The invariant culture always writes a dot as the decimal separator.
            strFEMScript += "C_w = " + waveCoefficient.ToString("0.0######", CultureInfo.InvariantCulture) + " m;\n";

            return strFEMScript;
        }
    }
}
