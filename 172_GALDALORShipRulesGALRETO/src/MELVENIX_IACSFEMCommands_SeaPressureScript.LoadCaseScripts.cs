namespace GALDALOR.ShipRules.GALRETO
{
    #region namespaces
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.ShipRules.Common;
    using System;
    using System.Globalization;
    using System.Linq;
    #endregion

    /// <summary>
    /// Class for MELVENIX_IACSFEMCommands_SeaPressureScript
    /// </summary>
    internal partial class MELVENIX_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        #region Private methods

        /// <summary>
        /// GetScriptForPiCoefficients
        /// </summary>
        /// <returns>script string</returns>
        private string GetScriptForPiCoefficients(Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue)
        {
            double C_PG, C_PH;

            string jsString = "   // get coefficient CPA,B,C,D,E,F,G,H\n";
            string loadCase = "";
            double pRet, xRet, yRet, zRet, aRet, coeffRet, coeffRet2, coeffRet3, coeffRet4, coeffRet5, coeffRet6;

            // Maps the position to the suffix appended to every coefficient name. Anything other
            // than a waterline or baseline position, including Centerline, falls through to "CL".
            if (pressureCoeff == PressureCoefficientPositionEnum_dummy.WaterlinePort ||
                pressureCoeff == PressureCoefficientPositionEnum_dummy.WaterlineStarboard)
            {
                jsString += "   // waterline\n";
                loadCase = "WL";
            }
            else if (pressureCoeff == PressureCoefficientPositionEnum_dummy.BaseLinePort ||
                     pressureCoeff == PressureCoefficientPositionEnum_dummy.BaseLineStarboard)
            {
                jsString += "   // bilgeline\n";
                loadCase = "BL";
            }
            else
            {
                jsString += "   // centerline\n";
                loadCase = "CL";
            }

            // CPA
            GetPiCoefficientCPA(shipHM, pressureCoeff, isForFatigue, out pRet, out xRet, out yRet, out zRet, out aRet, out coeffRet2);

            // The intermediate values go into the script only as comments for tracing. The
            // assigned coefficients use seven decimals and these use four. Invariant culture keeps
            // "." as the decimal separator, so the script parses the same on any machine locale.
            jsString += "   // intermediate values a1 = " + pRet.ToString("0.0###", CultureInfo.InvariantCulture) + " a2 = " + xRet.ToString("0.0###", CultureInfo.InvariantCulture) + " a3 = " + yRet.ToString("0.0###", CultureInfo.InvariantCulture) + " a4 = " + zRet.ToString("0.0###", CultureInfo.InvariantCulture) + " a5 = " + aRet.ToString("0.0###", CultureInfo.InvariantCulture) + "\n";
            jsString += "   C_PA_" + loadCase + " = " + coeffRet2.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            // CPB
            GetPiCoefficientCPB(shipHM, pressureCoeff, isForFatigue, out pRet, out xRet, out yRet, out zRet, out aRet, out coeffRet3);

            jsString += "   // intermediate values b1 = " + pRet.ToString("0.0###", CultureInfo.InvariantCulture) + " b2 = " + xRet.ToString("0.0###", CultureInfo.InvariantCulture) + " b3 = " + yRet.ToString("0.0###", CultureInfo.InvariantCulture) + " b4 = " + zRet.ToString("0.0###", CultureInfo.InvariantCulture) + " b5 = " + aRet.ToString("0.0###", CultureInfo.InvariantCulture) + "\n";
            jsString += "   C_PB_" + loadCase + " = " + coeffRet3.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            // CPC
            GetPiCoefficientCPC(shipHM, pressureCoeff, isForFatigue, out pRet, out xRet, out yRet, out zRet, out aRet, out coeffRet4);

            jsString += "   // intermediate values c1 = " + pRet.ToString("0.0###", CultureInfo.InvariantCulture) + " c2 = " + xRet.ToString("0.0###", CultureInfo.InvariantCulture) + " c3 = " + yRet.ToString("0.0###", CultureInfo.InvariantCulture) + " c4 = " + zRet.ToString("0.0###", CultureInfo.InvariantCulture) + " c5 = " + aRet.ToString("0.0###", CultureInfo.InvariantCulture) + "\n";
            jsString += "   C_PC_" + loadCase + " = " + coeffRet4.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            // CPD
            GetPiCoefficientCPD(shipHM, pressureCoeff, isForFatigue, out pRet, out xRet, out yRet, out zRet, out aRet, out coeffRet);

            jsString += "   // intermediate values d1 = " + pRet.ToString("0.0###", CultureInfo.InvariantCulture) + " d2 = " + xRet.ToString("0.0###", CultureInfo.InvariantCulture) + " d3 = " + yRet.ToString("0.0###", CultureInfo.InvariantCulture) + " d4 = " + zRet.ToString("0.0###", CultureInfo.InvariantCulture) + " d5 = " + aRet.ToString("0.0###", CultureInfo.InvariantCulture) + "\n";
            jsString += "   C_PD_" + loadCase + " = " + coeffRet.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            // CPE
            GetPiCoefficientCPE(shipHM, pressureCoeff, isForFatigue, out pRet, out xRet, out yRet, out zRet, out aRet, out coeffRet5);

            jsString += "   // intermediate values e1 = " + pRet.ToString("0.0###", CultureInfo.InvariantCulture) + " e2 = " + xRet.ToString("0.0###", CultureInfo.InvariantCulture) + " e3 = " + yRet.ToString("0.0###", CultureInfo.InvariantCulture) + " e4 = " + zRet.ToString("0.0###", CultureInfo.InvariantCulture) + " e5 = " + aRet.ToString("0.0###", CultureInfo.InvariantCulture) + "\n";
            jsString += "   C_PE_" + loadCase + " = " + coeffRet5.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            // CPFGH
            GetPiCoefficientCPFGH(shipHM, pressureCoeff, isForFatigue, out coeffRet6, out C_PG, out C_PH);

            jsString += "   C_PF_" + loadCase + " = " + coeffRet6.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";
            jsString += "   C_PG_" + loadCase + " = " + C_PG.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";
            jsString += "   C_PH_" + loadCase + " = " + C_PH.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            return jsString;
        }

        /// <summary>
        /// GetScriptForPi
        /// </summary>
        /// <returns>script string</returns>
        private string GetScriptForPi(string position, string C_PA, string C_PB, string C_PC, string C_PD, string C_PE, string C_PF, string C_PG, string C_PH, bool isForFatigue)
        {
            string jsString = "// Pi for " + position + "\n";
            string cpa = C_PA;
            // The pressure is a polynomial plus two cosine terms in f_xL. Example: with C_PD = 0.5
            // and C_PE = 1.0, f_xL = 0.5 gives cos(0) = 1, and f_xL = 0 gives cos(-PI) = -1.
            string cpb = C_PB + " * f_xL";
            string cpc = C_PC + " * Math.cos(2.0 * Math.PI * (f_xL - " + C_PD + ") / " + C_PE + ")";
            string cpf = C_PF + " * Math.cos(2.0 * Math.PI * (f_xL - " + C_PG + ") / " + C_PH + ")";

            // The fatigue pressure leaves out f_Beta, f_ps and f_nl. Those variables are only
            // emitted by GetScriptForAllLoadCases when not for fatigue, so adding them here would
            // reference undefined script names.
            if (isForFatigue)
            {
                jsString += "P_" + position + " = rho * g * C_w * (" + cpa + " + " + cpb + " + " + cpc + " + " + cpf + ");\n";
            }
            else
            {
                jsString += "P_" + position + " = f_Beta * f_ps * f_nl * rho * g * C_w * (" + cpa + " + " + cpb + " + " + cpc + " + " + cpf + ");\n";
            }

            return jsString;
        }

        /// <summary>
        /// GetScriptForAllLoadCases
        /// </summary>
        /// <returns>script string</returns>
        private string GetScriptForAllLoadCases(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string jsString)
        {
            string Pi = "// NEW IACS external pressure for " + loadCase.ToString() + "\n";

            // The factor scripts are appended to jsString ahead of Pi and the pressure formulas,
            // so the variables exist before the P_ expressions use them.
            if (!isForFatigue)
            {
#pragma warning disable CS8604 // Possible null reference argument.
                jsString += base.GetScriptForFnl(loadCase, loadScenario);
#pragma warning restore CS8604 // Possible null reference argument.
                jsString += GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);
                jsString += GetScriptForFps_IACS(shipHM);
            }

            // coefficients for waterline, bilge line and centerline
            Pi += "//\n";
            // The emitted script chooses the side at run time from the y expression. y <= 0 takes
            // the starboard coefficients and y > 0 the port ones, so y = 0 falls on the starboard
            // branch. Both branches assign the same C_P*_WL/BL/CL names, which the P_WL/P_BL/P_CL
            // formulas below rely on.
            Pi += "if (" + yToUse + " <= 0.0m)\n{\n";
            Pi += GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.WaterlineStarboard, isForFatigue);
            Pi += GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.BaseLineStarboard, isForFatigue);
            // The centreline coefficients are emitted in both branches so that C_P*_CL is defined
            // whichever side the script takes.
            Pi += GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.Centerline, isForFatigue);
            Pi += "}\nelse\n{\n";
            Pi += GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.WaterlinePort, isForFatigue);
            Pi += GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.BaseLinePort, isForFatigue);
            Pi += GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.Centerline, isForFatigue);
            Pi += "}\n";

            // calculate P_WL, P_BL, P_CL using Cp
            string scriptPi = "// P_WL, P_BL, P_CL calculation\n";
            scriptPi += GetScriptForPi("WL", "C_PA_WL", "C_PB_WL", "C_PC_WL", "C_PD_WL", "C_PE_WL", "C_PF_WL", "C_PG_WL", "C_PH_WL", isForFatigue);
            scriptPi += GetScriptForPi("BL", "C_PA_BL", "C_PB_BL", "C_PC_BL", "C_PD_BL", "C_PE_BL", "C_PF_BL", "C_PG_BL", "C_PH_BL", isForFatigue);
            scriptPi += GetScriptForPi("CL", "C_PA_CL", "C_PB_CL", "C_PC_CL", "C_PD_CL", "C_PE_CL", "C_PF_CL", "C_PG_CL", "C_PH_CL", isForFatigue);

            // calculate P_EDW
            string edw = "// P_EDW calculation\n";
            // Blends the three pressures across the section by the normalised y and z factors.
            // When f_yB >= f_z the bilge pressure takes the weight (f_yB - f_z); otherwise only
            // the centreline and waterline pressures mix. Example: f_yB = 0.6, f_z = 0.2 gives
            // 0.4*P_CL + 0.4*P_BL + 0.2*P_WL, and the three weights always sum to 1.
            edw += "if (f_yB >= f_z)\n";
            edw += "   P_EDW = (1.0 - f_yB) * P_CL + (f_yB - f_z) * P_BL + f_z * P_WL;\n";
            edw += "else\n";
            edw += "   P_EDW = (1.0 - f_z) * P_CL + f_z * P_WL;\n";

            // calculate hW
            string hW = "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols:\n";
            hW += "// P_EDW at waterline is same as P_WL:\n";

            // Calculate P_Roll at waterline for bow/stern roll cases only
            switch (loadCase)
            {
                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2P:
                case HSRLoadCaseEnum.BSR_2S:
                    {
                        double rollAngle, CYG;

                        GetPRollCoefficients(shipHM, isForFatigue, out rollAngle, out CYG);

                        hW += "// P_Roll calculation for BSR_1P,1S,2P,2S\n";
                        hW += "rollAngle = " + rollAngle.ToString("0.0########", CultureInfo.InvariantCulture) + ";\n";
                        hW += "CYG = " + CYG.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

                        // The sign of P_Roll follows from y, and the roll angle is converted from
                        // degrees to radians. Example: 10 degrees gives about 0.1745 rad.
                        hW += "P_Roll = -1.0 * rho * g * " + yToUse + " * (rollAngle * Math.PI / 180.0) * CYG;\n";


                        // At the waterline the roll pressure is taken at half breadth, with the
                        // sign opposite to the side of y. Unlike the coefficient choice above, y =
                        // 0 goes to the negative-sign branch here.
                        hW += "if (" + yToUse + " >= 0.0m)\n";
                        hW += "   P_RollWL = -1.0 * rho * g * (B_x / 2.0) * (rollAngle * Math.PI / 180.0) * CYG;\n";
                        hW += "else\n";
                        hW += "   P_RollWL =  1.0 * rho * g * (B_x / 2.0) * (rollAngle * Math.PI / 180.0) * CYG;\n";
                    }
                    break;
            }

            // Cases ending in _1, or P for OSA, OST and BSP, use P_WL as it is, and the mirrored
            // cases negate it. Any load case not listed leaves P_Waterline undefined in the script
            // even though h_W reads it.
            switch (loadCase)
            {
                // This is the cases where we need to find the bigger value from (P_EDW, rho * g * (z - T_lc)).
                case HSRLoadCaseEnum.HSM_1:
                case HSRLoadCaseEnum.HSA_1:
                case HSRLoadCaseEnum.FSM_1:
                case HSRLoadCaseEnum.OSA_1P:
                case HSRLoadCaseEnum.OSA_2P:
                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_2P:
                    {
                        hW += "P_Waterline = P_WL;\n";
                    }
                    break;

                // This is the cases where we need to use the negative pressure condition.
                case HSRLoadCaseEnum.HSM_2:
                case HSRLoadCaseEnum.HSA_2:
                case HSRLoadCaseEnum.FSM_2:
                case HSRLoadCaseEnum.OSA_1S:
                case HSRLoadCaseEnum.OSA_2S:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2S:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2S:
                    {
                        hW += "P_Waterline = -P_WL;\n";
                    }
                    break;

                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_2P:
                    {
                        hW += "P_Waterline = (P_WL + P_RollWL);\n";
                    }
                    break;

                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2S:
                    {
                        hW += "P_Waterline = (-P_WL + P_RollWL);\n";
                    }
                    break;
            }

            // h_W is the water head equivalent to the waterline pressure. Example: P_Waterline =
            // 20 kN/m2 with rho*g of about 10.05 kN/m3 gives h_W of about 2 m.
            hW += "h_W = P_Waterline / rho / g;\n";

            // Below or at the draught, the pressure is never less than hydrostatic. Note that
            // rho*g*(z - T_lc) is negative here, so the max favours the dynamic term unless that
            // term is more negative.
            hW += "if ( " + zToUse + " <= T_lc )\n";

            // These cases must match the sign choice in the P_Waterline switch above. Here the
            // default falls into the BSR starboard formula, so an unlisted case reads P_Roll even
            // where it was never defined.
            switch (loadCase)
            {
                case HSRLoadCaseEnum.HSM_1:
                case HSRLoadCaseEnum.HSA_1:
                case HSRLoadCaseEnum.FSM_1:
                case HSRLoadCaseEnum.OSA_1P:
                case HSRLoadCaseEnum.OSA_2P:
                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_2P:
                    {
                        hW += "   P_w = Math.max(P_EDW, rho * g * (" + zToUse + " - T_lc));\n";
                    }
                    break;

                case HSRLoadCaseEnum.HSM_2:
                case HSRLoadCaseEnum.HSA_2:
                case HSRLoadCaseEnum.FSM_2:
                case HSRLoadCaseEnum.OSA_1S:
                case HSRLoadCaseEnum.OSA_2S:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2S:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2S:
                    {
                        hW += "   P_w = Math.max(-P_EDW, rho * g * (" + zToUse + " - T_lc));\n";
                    }
                    break;

                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_2P:
                    {
                        hW += "   P_w = Math.max(P_EDW + P_Roll, rho * g * (" + zToUse + " - T_lc));\n";
                    }
                    break;

                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2S:
                default:
                    {
                        hW += "   P_w = Math.max(-P_EDW + P_Roll, rho * g * (" + zToUse + " - T_lc));\n";
                    }
                    break;
            }

            // Above the draught, the pressure decays linearly to zero at z = T_lc + h_W. For
            // fatigue it decays at half the rate, so it reaches zero at T_lc + 2*h_W. Example: h_W
            // = 2 m gives zero at 2 m above T_lc for strength and 4 m above for fatigue.
            if (!isForFatigue)
            {
                hW += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
                hW += "   P_w = P_Waterline - rho * g * (" + zToUse + " - T_lc);\n";
            }
            else
            {
                // Fatigue
                hW += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= 2.0 * h_W + T_lc )\n";
                hW += "   P_w = P_Waterline - 0.5 * rho * g * (" + zToUse + " - T_lc);\n";
            }

            // The else also catches a negative h_W, since then no z above T_lc satisfies the
            // range.
            hW += "else\n";
            hW += "   P_w = 0.0 kN/m2;\n";

            // The order jsString, Pi, scriptPi, edw, hW matters: each block reads variables
            // defined by the blocks before it.
            jsString = jsString + Pi + scriptPi + edw + hW;

            return jsString;
        }

        #endregion Private methods

        #region Overridden methods

        /// <summary>
        /// Gets script for HSM, HSA and FSM Pw
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <param name="shipLengthL">Ship length L</param>
        /// <param name="shipRuleLengthL0">Ship rule length L0</param>
        /// <param name="blockCoefficientCb">Block coefficient Cb</param>
        /// <param name="isForFatigue">Is this calc for fatigue</param>
        /// <returns>Script for HSM, HSA and FSM Pw</returns>
        public override string GetScriptForHsmHsaFsmPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";
            // All five overrides produce the same script through GetScriptForAllLoadCases. The
            // breadth, roll and draught parameters specific to each case are not used here.
            jsString = GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets script for BSR and BSA Pw
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <param name="shipLengthL">Ship length L</param>
        /// <param name="shipRuleLengthL0">Ship rule length L0</param>
        /// <param name="moldedBreadthB">The moulded breadth B</param>
        /// <param name="blockCoefficientCb">Block coefficient Cb</param>
        /// <param name="isForFatigue">Is this calc for fatigue</param>
        /// <param name="hasBilgeKeel">Is it for ship with bilge keel</param>
        /// <param name="kr">The value of keel distance from the ship's centre of gravity in m</param>
        /// <param name="rollPeriodTr">The value of roll period in s</param>
        /// <returns>Script for BSR and BSA Pw</returns>
        public override string GetScriptForBsrPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString, double? userSpecifiedRollAngle)
        {
            jsString += "//\n";
            jsString = GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets script for BSP Pw
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <param name="shipLengthL">Ship length L</param>
        /// <param name="shipRuleLengthL0">Ship rule length L0</param>
        /// <param name="draughtTlc">Draught at load condition Tlc</param>
        /// <param name="draughtTsc">Draught at ballast condition Tsc</param>
        /// <param name="blockCoefficientCb">Block coefficient Cb</param>
        /// <param name="isForFatigue">Is this calc for fatigue</param>
        /// <param name="rollPeriodTr">The value of roll period in s</param>
        /// <param name="isPartialAnalysis">Is this partial analysis?</param>
        /// <param name="isContainerShip">Is this container ship?</param>
        /// <returns>Script for BSP Pw</returns>
        public override string GetScriptForBspPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double draughtTlc, double draughtTsc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, double rollPeriodTr, bool isPartialAnalysis, bool isContainerShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";
            jsString = GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets script for OST Pw
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <param name="shipLengthL">Ship length L</param>
        /// <param name="shipRuleLengthL0">Ship rule length L0</param>
        /// <param name="blockCoefficientCb">Block coefficient Cb</param>
        /// <param name="isForFatigue">Is this calc for fatigue</param>
        /// <param name="hasBilgeKeel">Is it for ship with bilge keel</param>
        /// <param name="kr">The value of keel distance from the ship's centre of gravity in m</param>
        /// <param name="rollPeriodTr">The value of roll period in s</param>
        /// <returns>Script for OST Pw</returns>
        public override string GetScriptForOstPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";
            jsString = GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets script for OSA Pw
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <param name="shipLengthL">Ship length L</param>
        /// <param name="shipRuleLengthL0">Ship rule length L0</param>
        /// <param name="blockCoefficientCb">Block coefficient Cb</param>
        /// <param name="isForFatigue">Is this calc for fatigue</param>
        /// <param name="hasBilgeKeel">Is it for ship with bilge keel</param>
        /// <param name="kr">The value of keel distance from the ship's centre of gravity in m</param>
        /// <param name="rollPeriodTr">The value of roll period in s</param>
        /// <returns>Script for OSA Pw</returns>
        public override string GetScriptForOsaPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double draughtTlc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";
            jsString = GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Get the script for squreroot formula
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <returns>The squre root formula</returns>
        protected override string GetSquareRootFormula(HSRLoadCaseEnum loadCase)
        {
            string formula = "";

            // The BSR and BSP beam-sea cases divide by L_0, and all other cases divide by L.
            switch (loadCase)
            {
                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_2P:
                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2S:
                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_2P:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2S:
                    {
                        formula = "Math.sqrt((L_0 + lambda - 125 m) / L_0)";
                    }
                    break;

                default:
                    {
                        formula = "Math.sqrt((L_0 + lambda - 125 m) / L)";
                    }
                    break;
            }

            return formula;
        }

        /// <summary>
        /// Get the script for getting f_p.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <returns>The f_p equation.</returns>
        public override string GetScriptForFp(HSRLoadCaseEnum loadCase)
        {
            string script = "// Fatigue operational factor according to MELVENIX-RU-SHIP Pt.3 Ch.9 Sec.4 [4.3]:\n";
            // f_R is a fixed factor that multiplies every f_p variant below.
            script += "f_R = 0.76;\n";

            switch (loadCase)
            {
                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2P:
                case HSRLoadCaseEnum.BSR_2S:
                    {
                        // B and L appear in metres divided by 1.0 m, so the term stays
                        // dimensionless in the unit-aware script.
                        script += "f_p = f_R * (0.21 + 0.04 * f_T - (12.0 * f_T - 2.0) * B * 0.0001 / 1.0 m);\n";
                    }
                    break;

                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2P:
                case HSRLoadCaseEnum.BSP_2S:
                    {
                        script += "f_p = f_R * (0.2 + (8.0 + 16.0 * f_T) * 0.001);\n";
                    }
                    break;

                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.OST_2S:
                    {
                        script += "f_p = f_R * (0.28 * C_B + 0.01);\n";
                    }
                    break;

                default:
                    {
                        script += "f_p = f_R * (0.21 + 0.02 * f_T + (6.0 - 4.0 * f_T) * L * 0.00001 / 1.0 m);\n";
                    }
                    break;
            }

            return script;
        }

        /// <summary>
        /// Get the script for Roll Angle.
        /// </summary>
        /// <param name="moldedBreadthB">The value of molded breadth in m.</param>
        /// <param name="hasBilgeKeel">Is it for ship with bilge keel.</param>
        /// <param name="fT">The f_T factor.</param>
        /// <param name="wavePeriodTr">The roll period in s.</param>
        /// <param name="isForFatigue">Is it for fatigue.</param>
        /// <param name="userSpecifiedRollAngle">The user specified roll angle.</param>
        /// <param name="isOffshoreBwExchange">Whether the ship is offshore ship to calc by limited breadth.</param>
        /// <returns>The Script for Roll Angle.</returns>
        protected override string GetScriptForRollAngle(double moldedBreadthB, bool hasBilgeKeel, double fT, double wavePeriodTr, bool isForFatigue, double? userSpecifiedRollAngle, bool isOffshoreBwExchange)
        {
            // An empty string means no roll-angle script is emitted. The BSR roll angle is instead
            // written as a number by GetScriptForAllLoadCases.
            return "";
        }

        /// <summary>
        /// Gets Heading Correction Factor f_beta.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="isForFatigue">Is this calculation for fatigue.</param>
        /// <returns>The heading correction factor.</returns>
        private double GetHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            // The factor defaults to 1.0. It only changes in beam sea, and only for BSR/BSP (0.95)
            // or HSM/FSM (1.02). Fatigue always gets 1.0.
            double fBeta = 1.0;

            if (isForFatigue)
            {
                fBeta = 1.0;
            }
            else
            {
                // Scenario of beam sea heading
                if (loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD)
                {
                    // f_Beta = 0.95 for BSR and BSP load cases
                    if ((loadCase == HSRLoadCaseEnum.BSR_1P) ||
                           (loadCase == HSRLoadCaseEnum.BSR_1S) ||
                           (loadCase == HSRLoadCaseEnum.BSR_2P) ||
                           (loadCase == HSRLoadCaseEnum.BSR_2S) ||
                           (loadCase == HSRLoadCaseEnum.BSP_1P) ||
                           (loadCase == HSRLoadCaseEnum.BSP_1S) ||
                           (loadCase == HSRLoadCaseEnum.BSP_2P) ||
                           (loadCase == HSRLoadCaseEnum.BSP_2S))
                    {
                        fBeta = 0.95;
                    }
                    // f_Beta = 1.02 for HSM and FSM load cases
                    else if ((loadCase == HSRLoadCaseEnum.HSM_1) ||
                                (loadCase == HSRLoadCaseEnum.HSM_2) ||
                                (loadCase == HSRLoadCaseEnum.FSM_1) ||
                                (loadCase == HSRLoadCaseEnum.FSM_2))
                    {
                        fBeta = 1.02;
                    }
                }
            }

            return fBeta;
        }

        /// <summary>
        /// Gets Heading Correction Factor f_beta
        /// </summary>
        /// <param name="loadCase">The load case</param>
        /// <param name="loadScenario">The load scenario</param>
        /// <param name="isForFatigue">Is this calc for fatigue</param>
        /// <returns>The Script for Heading Correction Factor f_beta</returns>
        public override string GetScriptForHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            double fBeta = GetHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);

            return "// Heading correction factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.4 Symbols:\n" +
                   "f_Beta = " + fBeta.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
        }

        #endregion Overridden methods
    }
}
