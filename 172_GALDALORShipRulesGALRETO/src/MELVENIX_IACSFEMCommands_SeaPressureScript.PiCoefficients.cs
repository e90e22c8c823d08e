/*
 * Reads pressure distribution coefficients and roll data from rule objects reached through
 * ruleClient.Rules. Every getter follows one order: fetch the rules, write their inputs (position,
 * rlsdef, assessment and, for some, the ship, HSRCommon and HSRDesignLoads), then read the results
 * into out parameters. The five lettered getters share SetUpCoefficientRules, while the F/G/H and
 * roll getters set inputs in a loop. All rule access is dynamic, so property names are bound only
 * at run time.
 */
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.ShipRules.GALRETO
{
    partial class MELVENIX_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        /// <summary>
        /// The pressure distribution coefficients of the IACS sea pressure: for each letter the
        /// x_coeff_OK rule gives the intermediate values x1..x5 and the CPX_OK rule the coefficient,
        /// both set up for the same position, rule definitions and assessment.
        /// </summary>
        private void SetUpCoefficientRules(dynamic coeffRule, dynamic cpRule, Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue)
        {
            // The flag picks one of two assessment types, and the same value goes to both rules.
            var assessment = isForFatigue ? ruleClient.Enums.AssessmentType.Fatigue : ruleClient.Enums.AssessmentType.Strength;
            // The intermediate-value rule gets only position, rule definitions and assessment. The
            // ship and the HSR data go to the coefficient rule alone.
            coeffRule.posEnum = pressureCoeff;
            coeffRule.rlsdef = rlsdef;
            coeffRule.assessment = assessment;
            cpRule.shipHM = shipHM;
            cpRule.rlsdef = rlsdef;
            cpRule.pressCoeffPos = pressureCoeff;
            cpRule.HSRCommon = HSRCommon;
            cpRule.HSRDesignLoads = HSRDesignLoads;
            cpRule.assessment = assessment;
        }

        private void GetPiCoefficientCPA(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double a1, out double a2, out double a3, out double a4, out double a5, out double CPA)
        {
            // Both rules are looked up by name at run time, so a misspelled rule or property name
            // compiles but fails when it is first accessed.
            dynamic c = ruleClient.Rules.a_coeff_OK, cp = ruleClient.Rules.CPA_OK;
            SetUpCoefficientRules(c, cp, shipHM, pressureCoeff, isForFatigue);
            // These reads come after the setup call, so the values depend on the inputs written
            // there.
            a1 = c.a1; a2 = c.a2; a3 = c.a3; a4 = c.a4; a5 = c.a5;
            CPA = cp.CPA;
        }

        private void GetPiCoefficientCPB(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double b1, out double b2, out double b3, out double b4, out double b5, out double CPB)
        {
            dynamic c = ruleClient.Rules.b_coeff_OK, cp = ruleClient.Rules.CPB_OK;
            SetUpCoefficientRules(c, cp, shipHM, pressureCoeff, isForFatigue);
            // This follows the same pattern as the A getter with the b_coeff_OK and CPB_OK rules.
            // Only the letter in the rule and property names differs, as in the C, D and E
            // getters.
            b1 = c.b1; b2 = c.b2; b3 = c.b3; b4 = c.b4; b5 = c.b5;
            CPB = cp.CPB;
        }

        private void GetPiCoefficientCPC(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double c1, out double c2, out double c3, out double c4, out double c5, out double CPC)
        {
            dynamic c = ruleClient.Rules.c_coeff_OK, cp = ruleClient.Rules.CPC_OK;
            SetUpCoefficientRules(c, cp, shipHM, pressureCoeff, isForFatigue);
            c1 = c.c1; c2 = c.c2; c3 = c.c3; c4 = c.c4; c5 = c.c5;
            CPC = cp.CPC;
        }

        private void GetPiCoefficientCPD(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double d1, out double d2, out double d3, out double d4, out double d5, out double CPD)
        {
            dynamic c = ruleClient.Rules.d_coeff_OK, cp = ruleClient.Rules.CPD_OK;
            SetUpCoefficientRules(c, cp, shipHM, pressureCoeff, isForFatigue);
            d1 = c.d1; d2 = c.d2; d3 = c.d3; d4 = c.d4; d5 = c.d5;
            CPD = cp.CPD;
        }

        private void GetPiCoefficientCPE(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double e1, out double e2, out double e3, out double e4, out double e5, out double CPE)
        {
            dynamic c = ruleClient.Rules.e_coeff_OK, cp = ruleClient.Rules.CPE_OK;
            SetUpCoefficientRules(c, cp, shipHM, pressureCoeff, isForFatigue);
            e1 = c.e1; e2 = c.e2; e3 = c.e3; e4 = c.e4; e5 = c.e5;
            CPE = cp.CPE;
        }

        /// <summary>
        /// The F, G and H factors: each from its own rule, given the position, rule definitions and
        /// assessment.
        /// </summary>
        private void GetPiCoefficientCPFGH(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue,
            out double CPF, out double CPG, out double CPH)
        {
            var assessment = isForFatigue ? ruleClient.Enums.AssessmentType.Fatigue : ruleClient.Enums.AssessmentType.Strength;
            dynamic f = ruleClient.Rules.f_coeff_OK, g = ruleClient.Rules.g_coeff_OK, h = ruleClient.Rules.h_coeff_OK;
            // The three rules are put in an object array so that one loop writes the same three
            // inputs to each. Because the loop variable is dynamic, each assignment is bound to
            // that rule's own type at run time.
            foreach (dynamic rule in new object[] { f, g, h })
            {
                rule.posEnum = pressureCoeff;
                rule.rlsdef = rlsdef;
                rule.assessment = assessment;
            }
            // Unlike A to E, the F, G and H rules get no ship or HSR data. Each factor is read
            // from its own rule after the loop.
            CPF = f.F;
            CPG = g.G;
            CPH = h.H;
        }

        /// <summary>
        /// Roll amplitude and CYG of one loading condition: both rules get the same ship, common
        /// data, design loads and assessment.
        /// </summary>
        private void GetPRollCoefficients(Ship shipHM, bool isForFatigue, out double rollAmplitude, out double CYG)
        {
            var assessment = isForFatigue ? ruleClient.Enums.AssessmentType.Fatigue : ruleClient.Enums.AssessmentType.Strength;
            dynamic roll = ruleClient.Rules.RollAmplitude_OK, cyg = ruleClient.Rules.CYG_OK;
            // Roll amplitude and CYG take no pressure position, so for a given assessment they
            // depend only on the ship, the HSR data and the rule definitions.
            foreach (dynamic rule in new object[] { roll, cyg })
            {
                rule.shipHM = shipHM;
                rule.HSRCommon = HSRCommon;
                rule.rlsdef = rlsdef;
                rule.HSRDesignLoads = HSRDesignLoads;
                rule.assessment = assessment;
            }
            // These values are read after the loop, so both reflect the inputs just set.
            rollAmplitude = roll.RollAmplitude;
            CYG = cyg.CYG;
        }
    }
}
