/*
 * Fetches three pressure coefficients, F, G and H, for one pressure-coefficient position from the
 * rule client's dynamic rule objects. Each object gets the position, the shared rlsdef value and a
 * fatigue or strength assessment type, then its result is read into an out parameter.
 */
using System.Xml.Xsl;
using System.Security.Cryptography;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;



namespace GALDALOR.ShipRules.HSR
{
    internal partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        /// <summary>
        /// When isForFatigue is true, the Fatigue assessment type is used, otherwise Strength; the
        /// same choice applies to all three coefficients.
        /// </summary>
        private void GetPiCoefficientCPFGH(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double CPF, out double CPG, out double CPH)
        {
            dynamic fCoeff = ruleClient.Rules.f_coeff_OK;
            fCoeff.posEnum = pressureCoeff;
            fCoeff.rlsdef = rlsdef;
            if(isForFatigue)
            {
                fCoeff.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                fCoeff.assessment = ruleClient.Enums.AssessmentType.Strength;
            }
            // All inputs are assigned before F is read, so the read sees this position and
            // assessment.
            CPF = fCoeff.F;

            dynamic gCoeff = ruleClient.Rules.g_coeff_OK;
            gCoeff.posEnum = pressureCoeff;
            gCoeff.rlsdef = rlsdef;
            if(isForFatigue)
            {
                gCoeff.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                gCoeff.assessment = ruleClient.Enums.AssessmentType.Strength;
            }
            CPG = gCoeff.G;


            dynamic hCoeff = ruleClient.Rules.h_coeff_OK;
            hCoeff.posEnum = pressureCoeff;
            hCoeff.rlsdef = rlsdef;
            if(isForFatigue)
            {
                hCoeff.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                hCoeff.assessment = ruleClient.Enums.AssessmentType.Strength;
            }
            CPH = hCoeff.H;

        }
    }
}
