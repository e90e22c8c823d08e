using System;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Globalization;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.ShipRules.HSR
{
    internal partial class HSR_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {

        #region Private methods

        /// <summary>
        /// get Pi(x) Coefficients (CPA to CPH) for a given point (WL, BL, CL)
        /// </summary>
        /// <param name="shipHM">Ship hullmodel.</param>
        /// <param name="pressureCoeff">The pressure coefficient used.</param>
        /// <param name="isForFatigue">Indicates the load case is for fatigue or not.</param>
        /// <returns>The script for the Pi coefficients.</returns>
        private string GetScriptForPiCoefficients(GALDALOR.Nauticus.Hull.Model.Ship shipHM, PressureCoefficientPositionEnum_dummy pressureCoeff, bool isForFatigue)
        {
            // Emits script assignments of C_PA … C_PH suffixed with the position name. Starboard
            // and port of the same line share a suffix, so which set takes effect is decided by
            // the y test in the caller.
            string jsString = "   // get coefficient CPA,B,C,D,E,F,G,H\n";
            double a1, a2, a3, a4, a5, C_PA, C_PB, C_PC, C_PD, C_PE, C_PF, C_PG, C_PH;
            string coeffName = "";

            //
            //get name of coefficient
            if (pressureCoeff == PressureCoefficientPositionEnum_dummy.WL_SB || pressureCoeff == PressureCoefficientPositionEnum_dummy.WL_PS)
            {
                jsString += "   // waterline\n";
                coeffName = "WL";
            }
            else if (pressureCoeff == PressureCoefficientPositionEnum_dummy.BL_SB || pressureCoeff == PressureCoefficientPositionEnum_dummy.BL_PS)
            {
                jsString += "   // bilgeline\n";
                coeffName = "BL";
            }
            else
            {
                jsString += "   // centerline\n";
                coeffName = "CL";
            }

            //
            //now the A coefficient
            this.GetPiCoefficientCPA(shipHM, pressureCoeff, isForFatigue, out a1, out a2, out a3, out a4, out a5, out C_PA);

            // The intermediate values go out only as script comments; only the C_P values are
            // assigned. The invariant culture keeps the decimal point independent of the machine
            // locale.
            jsString += "   // intermediate values a1 = " + a1.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " a2 = " + a2.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " a3 = " + a3.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " a4 = " + a4.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " a5 = " + a5.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + "\n";

            // Seven optional decimals preserve coefficient precision; "0.0" guarantees a decimal
            // point, so values such as 1 are written as 1.0.
            jsString += "   C_PA_" + coeffName + " = " + C_PA.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";

            //
            //now the B coefficient
            this.GetPiCoefficientCPB(shipHM, pressureCoeff, isForFatigue, out a1, out a2, out a3, out a4, out a5, out C_PB);

            jsString += "   // intermediate values b1 = " + a1.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " b2 = " + a2.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " b3 = " + a3.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " b4 = " + a4.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " b5 = " + a5.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + "\n";

            jsString += "   C_PB_" + coeffName + " = " + C_PB.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";

            //
            //now the C coefficient
            this.GetPiCoefficientCPC(shipHM, pressureCoeff, isForFatigue, out a1, out a2, out a3, out a4, out a5, out C_PC);

            jsString += "   // intermediate values c1 = " + a1.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " c2 = " + a2.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " c3 = " + a3.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " c4 = " + a4.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " c5 = " + a5.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + "\n";

            jsString += "   C_PC_" + coeffName + " = " + C_PC.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";

            //
            //now the D coefficient
            this.GetPiCoefficientCPD(shipHM, pressureCoeff, isForFatigue, out a1, out a2, out a3, out a4, out a5, out C_PD);

            jsString += "   // intermediate values d1 = " + a1.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " d2 = " + a2.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " d3 = " + a3.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " d4 = " + a4.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " d5 = " + a5.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + "\n";

            jsString += "   C_PD_" + coeffName + " = " + C_PD.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";

            //
            //now the E coefficient
            this.GetPiCoefficientCPE(shipHM, pressureCoeff, isForFatigue, out a1, out a2, out a3, out a4, out a5, out C_PE);

            jsString += "   // intermediate values e1 = " + a1.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " e2 = " + a2.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " e3 = " + a3.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " e4 = " + a4.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) +
                " e5 = " + a5.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + "\n";

            jsString += "   C_PE_" + coeffName + " = " + C_PE.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";

            //
            //now the FGH coefficients
            this.GetPiCoefficientCPFGH(shipHM, pressureCoeff, isForFatigue, out C_PF, out C_PG, out C_PH);


            jsString += "   C_PF_" + coeffName + " = " + C_PF.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";
            jsString += "   C_PG_" + coeffName + " = " + C_PG.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";
            jsString += "   C_PH_" + coeffName + " = " + C_PH.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";

            return jsString;
        }


        /// <summary>
        /// Gets the formula for the IACS method for the waterline, bilgeline or centerline.
        /// P = f_Beta*f_nl*rho*g*C_w*(C_PA + C_PB*f_xL + C_PC*Math.cos(2.0*Math.PI*(f_xL - C_PD)/C_PE) + C_PF*Math.cos(2.0*Math.PI*(f_xL - C_PG)/C_PH))
        /// </summary>
        /// <param name="position">The position (e.g. WL).</param>
        /// <returns>The script for the formula.</returns>
        private string GetScriptForPi(string position, string C_PA, string C_PB, string C_PC, string C_PD, string C_PE, string C_PF, string C_PG, string C_PH, bool isForFatigue)
        {
            string jsString = "// Pi for " + position + "\n";
            string line1 = C_PA;
            string line2 = C_PB + " * f_xL";
            // C_PE and C_PH are period divisors in the generated script, so a zero value from the
            // coefficient methods gives a non-finite pressure there.
            string line3 = C_PC + " * Math.cos(2.0 * Math.PI * (f_xL - " + C_PD + ") / " + C_PE + ")";
            string line4 = C_PF + " * Math.cos(2.0 * Math.PI * (f_xL - " + C_PG + ") / " + C_PH + ")";

            // The fatigue formula omits f_Beta and f_nl; the strength formula needs both to be
            // defined earlier in the script.
            if (isForFatigue)
                jsString += "P_" + position + " = rho * g * C_w * (" + line1 + " + " + line2 + " + " + line3 + " + " + line4 + ");\n";
            else
                jsString += "P_" + position + " = f_Beta * f_nl * rho * g * C_w * (" + line1 + " + " + line2 + " + " + line3 + " + " + line4 + ");\n";

            return jsString;
        }

        /// <summary>
        /// Gets the script for all load cases.
        /// </summary>
        /// <param name="shipHM">The ship hullmodel.</param>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length l.</param>
        /// <param name="shipRuleLengthL0">The ship rule length l0.</param>
        /// <param name="blockCoefficientCb">The blockcoefficient Cb.</param>
        /// <param name="fT">The ship distance T.</param>
        /// <param name="ruleVersion">The rule version.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is for fatigue].</param>
        /// <param name="serviceCode">The service code.</param>
        /// <param name="isOffshoreShip">if set to <c>true</c> [is offshore ship].</param>
        /// <param name="yToUse">The y to use.</param>
        /// <param name="zToUse">The z to use.</param>
        /// <param name="jsString">The js string.</param>
        /// <returns>The formula list.</returns>
        private string GetScriptForAllLoadCases(GALDALOR.Nauticus.Hull.Model.Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode,
            bool isOffshoreShip, string yToUse, string zToUse, string jsString)
        {
            // The coefficient and pressure blocks are gathered separately and appended in a fixed
            // order: coefficients, then P_WL/P_BL/P_CL, then P_EDW, then P_w. Each block reads
            // variables that the one before it defines.
            string tempScript = "// NEW IACS external pressure for " + loadCase.ToString() + "\n";

            //get Coefficients
            if (!isForFatigue)
            {
                // Strength cases prepend f_nl and f_Beta to jsString before the pressure formulas
                // that multiply by them. Fatigue formulas do not reference them, so they are not
                // emitted.
                jsString += base.GetScriptForFnl(loadCase, loadScenario);
                jsString += this.GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);
            }

            //
            tempScript += "//\n";

            // The side is chosen at run time inside the generated script, because the point
            // coordinate is only known there. Non-positive y takes the starboard coefficients and
            // positive y takes the port ones; the centreline set is emitted in both branches so
            // C_P*_CL is always defined.
            tempScript += "if (" + yToUse + " <= 0.0m)\n{\n";

            tempScript += this.GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.WL_SB, isForFatigue);
            tempScript += this.GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.BL_SB, isForFatigue);
            tempScript += this.GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.CL, isForFatigue);
            tempScript += "}\nelse\n{\n";

            tempScript += this.GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.WL_PS, isForFatigue);
            tempScript += this.GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.BL_PS, isForFatigue);
            tempScript += this.GetScriptForPiCoefficients(shipHM, PressureCoefficientPositionEnum_dummy.CL, isForFatigue);

            tempScript += "}\n";

            //Pi
            string tempScriptWlPi = "// P_WL, P_BL, P_CL calculation\n";
            tempScriptWlPi += this.GetScriptForPi("WL", "C_PA_WL", "C_PB_WL", "C_PC_WL", "C_PD_WL", "C_PE_WL", "C_PF_WL", "C_PG_WL", "C_PH_WL", isForFatigue);
            tempScriptWlPi += this.GetScriptForPi("BL", "C_PA_BL", "C_PB_BL", "C_PC_BL", "C_PD_BL", "C_PE_BL", "C_PF_BL", "C_PG_BL", "C_PH_BL", isForFatigue);
            tempScriptWlPi += this.GetScriptForPi("CL", "C_PA_CL", "C_PB_CL", "C_PC_CL", "C_PD_CL", "C_PE_CL", "C_PF_CL", "C_PG_CL", "C_PH_CL", isForFatigue);

            string tempScriptEdw = "// P_EDW calculation\n";
            // The branch depends on whether the bilge ratio f_yB reaches the height ratio f_z. The
            // weights sum to 1 in both branches, e.g. f_yB = 0.8 and f_z = 0.5 give 0.2·P_CL +
            // 0.3·P_BL + 0.5·P_WL.
            tempScriptEdw += "if (f_yB >= f_z)\n";
            tempScriptEdw += "   P_EDW = (1.0 - f_yB) * P_CL + (f_yB - f_z) * P_BL + f_z * P_WL;\n";
            tempScriptEdw += "else\n";
            tempScriptEdw += "   P_EDW = (1.0 - f_z) * P_CL + f_z * P_WL;\n";

            string tempScriptSeaNorm = "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols:\n";
            tempScriptSeaNorm += "// P_EDW at waterline is same as P_WL:\n";

            // Roll pressure is built first so P_Roll and P_RollWL exist in the script before the
            // P_Waterline and P_w lines that use them for the BSR cases.
            if (loadCase == HSRLoadCaseEnum.BSR_1P || loadCase == HSRLoadCaseEnum.BSR_1S || loadCase == HSRLoadCaseEnum.BSR_2P || loadCase == HSRLoadCaseEnum.BSR_2S)
            {
                // BSR1P, BSR1S, BSR2P, BSR2S
                double rollAngle, CYG;
                this.GetPRollCoefficients(shipHM, isForFatigue, out rollAngle, out CYG);

                tempScriptSeaNorm += "// P_Roll calculation for BSR_1P,1S,2P,2S\n";
                // The roll angle gets more digits than the other coefficients because it is
                // multiplied by y and by the half-breadth.
                tempScriptSeaNorm += "rollAngle = " + rollAngle.ToString("0.0########", System.Globalization.CultureInfo.InvariantCulture) + ";\n";
                tempScriptSeaNorm += "CYG = " + CYG.ToString("0.0######", NumberFormatInfo.InvariantInfo) + ";\n";
                // P_Roll is linear in the transverse coordinate and changes sign across the
                // centreline; the roll angle is converted from degrees to radians here.
                tempScriptSeaNorm += "P_Roll = -1.0 * rho * g * " + yToUse + " * (rollAngle * Math.PI / 180.0) * CYG;\n";
                // At the waterline the roll term is evaluated at the half-breadth B_x/2 with the
                // sign taken from the side of the point, so it matches P_Roll at y = ±B_x/2.
                tempScriptSeaNorm += "if (" + yToUse + " >= 0.0m)\n";
                tempScriptSeaNorm += "   P_RollWL = -1.0 * rho * g * (B_x / 2.0) * (rollAngle * Math.PI / 180.0) * CYG;\n";
                tempScriptSeaNorm += "else\n";
                tempScriptSeaNorm += "   P_RollWL =  1.0 * rho * g * (B_x / 2.0) * (rollAngle * Math.PI / 180.0) * CYG;\n";
            }

            if (loadCase == HSRLoadCaseEnum.HSM_1 || loadCase == HSRLoadCaseEnum.HSA_1
                    || loadCase == HSRLoadCaseEnum.FSM_1 || loadCase == HSRLoadCaseEnum.OSA_1P
                    || loadCase == HSRLoadCaseEnum.OSA_2P || loadCase == HSRLoadCaseEnum.OST_1P
                    || loadCase == HSRLoadCaseEnum.OST_2P || loadCase == HSRLoadCaseEnum.BSP_1P
                    || loadCase == HSRLoadCaseEnum.BSP_2P)
            {
                // Plain assignment, not +=, so the water-head comment lines written above are
                // discarded for these cases; only the BSR cases keep the heading text and the roll
                // script.
                tempScriptSeaNorm = "P_Waterline = P_WL;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.HSM_2 || loadCase == HSRLoadCaseEnum.HSA_2
                    || loadCase == HSRLoadCaseEnum.FSM_2 || loadCase == HSRLoadCaseEnum.OSA_1S
                    || loadCase == HSRLoadCaseEnum.OSA_2S || loadCase == HSRLoadCaseEnum.OST_1S
                    || loadCase == HSRLoadCaseEnum.OST_2S || loadCase == HSRLoadCaseEnum.BSP_1S
                    || loadCase == HSRLoadCaseEnum.BSP_2S)
            {
                // The cases ending in 2 or S use the mirrored wave, so the waterline pressure and
                // P_EDW below change sign.
                tempScriptSeaNorm = "P_Waterline = -P_WL;\n";
            }
            else if (loadCase == HSRLoadCaseEnum.BSR_1P || loadCase == HSRLoadCaseEnum.BSR_2P)
            {
                tempScriptSeaNorm += "P_Waterline = (P_WL + P_RollWL);\n";
            }
            else if (loadCase == HSRLoadCaseEnum.BSR_1S || loadCase == HSRLoadCaseEnum.BSR_2S)
            {
                tempScriptSeaNorm += "P_Waterline = (-P_WL + P_RollWL);\n";
            }

            // The water head converts the signed waterline pressure back to metres of sea water,
            // so a negative P_Waterline gives a negative h_W and the band above the waterline
            // below becomes empty.
            tempScriptSeaNorm += "h_W = P_Waterline / rho / g;\n";

            tempScriptSeaNorm += "if ( " + zToUse + " <= T_lc )\n";

            if (loadCase == HSRLoadCaseEnum.HSM_1 || loadCase == HSRLoadCaseEnum.HSA_1
                    || loadCase == HSRLoadCaseEnum.FSM_1 || loadCase == HSRLoadCaseEnum.OSA_1P
                    || loadCase == HSRLoadCaseEnum.OSA_2P || loadCase == HSRLoadCaseEnum.OST_1P
                    || loadCase == HSRLoadCaseEnum.OST_2P || loadCase == HSRLoadCaseEnum.BSP_1P
                    || loadCase == HSRLoadCaseEnum.BSP_2P)
            {
                // Below the draught the hydrodynamic pressure is bounded from below by rho·g·(z −
                // T_lc), which is zero at T_lc and negative further down, so the total static plus
                // dynamic pressure cannot become negative.
                tempScriptSeaNorm += "   P_w = Math.max(P_EDW, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else if (loadCase == HSRLoadCaseEnum.HSM_2 || loadCase == HSRLoadCaseEnum.HSA_2
                    || loadCase == HSRLoadCaseEnum.FSM_2 || loadCase == HSRLoadCaseEnum.OSA_1S
                    || loadCase == HSRLoadCaseEnum.OSA_2S || loadCase == HSRLoadCaseEnum.OST_1S
                    || loadCase == HSRLoadCaseEnum.OST_2S || loadCase == HSRLoadCaseEnum.BSP_1S
                    || loadCase == HSRLoadCaseEnum.BSP_2S)
            {
                tempScriptSeaNorm += "   P_w = Math.max(-P_EDW, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else if (loadCase == HSRLoadCaseEnum.BSR_1P || loadCase == HSRLoadCaseEnum.BSR_2P)
            {
                tempScriptSeaNorm += "   P_w = Math.max(P_EDW + P_Roll, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else
            {
                tempScriptSeaNorm += "   P_w = Math.max(-P_EDW + P_Roll, rho * g * (" + zToUse + " - T_lc));\n";
            }

            if (!isForFatigue)
            {
                // In strength cases P_w falls linearly from P_Waterline at T_lc to zero at T_lc +
                // h_W. With P_Waterline = 20 kN/m2 and rho·g ≈ 10 kN/m3, h_W ≈ 2 m, and at 1 m
                // above T_lc P_w ≈ 10 kN/m2.
                tempScriptSeaNorm += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
                tempScriptSeaNorm += "   P_w = P_Waterline - rho * g * (" + zToUse + " - T_lc);\n";
            }
            else
            {
                // For fatigue the pressure above the waterline decays at half the hydrostatic
                // rate, so it reaches zero at T_lc + 2·h_W instead of T_lc + h_W. Example: h_W = 2
                // m gives a band up to 4 m above T_lc, and P_w falls by 0.5·rho·g per metre.
                tempScriptSeaNorm += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= 2.0 * h_W + T_lc )\n";
                tempScriptSeaNorm += "   P_w = P_Waterline - 0.5 * rho * g * (" + zToUse + " - T_lc);\n";
            }
            tempScriptSeaNorm += "else\n";
            tempScriptSeaNorm += "   P_w = 0.0 kN/m2;\n";

            jsString += tempScript + tempScriptWlPi + tempScriptEdw + tempScriptSeaNorm;
            return jsString;
        }

        #endregion


        #region Protected methods

        /// <summary>
        /// Gets the script for HSM or HSA or FSM Pw calculation.
        /// </summary>
        /// <param name="shipHM">The ship hullmodel.</param>
        /// <param name="loadcase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length l.</param>
        /// <param name="shipRuleLengthL0">The ship length l0.</param>
        /// <param name="blockCoefficientCb">The block coefficient cb.</param>
        /// <param name="fT">The f T.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is for fatigue].</param>
        /// <param name="serviceCode">The service code.</param>
        /// <param name="isOffshoreShip">if set to <c>true</c> [is offshore ship].</param>
        /// <param name="yToUse">The y to use.</param>
        /// <param name="zToUse">The z to use.</param>
        /// <param name="offShoreFactorMultiply">The off shore factor multiply.</param>
        /// <param name="jsString">The js string.</param>
        /// <returns>The script.</returns>
        public override string GetScriptForHsmHsaFsmPw(GALDALOR.Nauticus.Hull.Model.Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, //IACS
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";

            // All five public entry points share this builder; parameters not passed on (breadth,
            // roll period, bilge keel, offshore factor, roll angle override) have no effect on the
            // generated script.
            jsString = this.GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, 
                shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, 
                serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets the script for BSR Pw calculation.
        /// </summary>
        /// <param name="shipHM">The ship hullmodel.</param>
        /// <param name="loadcase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length l.</param>
        /// <param name="shipRuleLengthL0">The ship rule length l0.</param>
        /// <param name="moldedBreadthB">The molded breadth b.</param>
        /// <param name="blockCoefficientCb">The block coefficient cb.</param>
        /// <param name="fT">The f T.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is for fatigue].</param>
        /// <param name="serviceCode">The service code.</param>
        /// <param name="isOffshoreShip">if set to <c>true</c> [is an offshore ship].</param>
        /// <param name="hasBilgeKeel">if set to <c>true</c> [has bilge keel].</param>
        /// <param name="kr">The kr.</param>
        /// <param name="rollPeriodTr">The roll period tr.</param>
        /// <param name="yToUse">The y to use.</param>
        /// <param name="zToUse">The z to use.</param>
        /// <param name="offShoreFactorMultiply">The off shore factor multiply.</param>
        /// <param name="jsString">The js string.</param>
        /// <param name="userSpecifiedRollAngle">Optional override for the rollAngle.</param>
        /// <returns>The script.</returns>
        public override string GetScriptForBsrPw(GALDALOR.Nauticus.Hull.Model.Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, //IACS
            bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, 
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString, double? userSpecifiedRollAngle)
        {
            jsString += "//\n";

            jsString = this.GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, 
                shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, 
                serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets the script for BSP Pw calculation.
        /// </summary>
        /// <param name="shipHM">The ship hullmodel.</param>
        /// <param name="loadcase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length l.</param>
        /// <param name="shipRuleLengthL0">The ship rule length l0.</param>
        /// <param name="draughtTlc">The draught Tlc.</param>
        /// <param name="blockCoefficientCb">The block coefficient cb.</param>
        /// <param name="fT">The f T.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is for fatigue].</param>
        /// <param name="serviceCode">The service code.</param>
        /// <param name="isOffshoreShip">if set to <c>true</c> [is offshore ship].</param>
        /// <param name="rollPeriodTr">The roll period tr.</param>
        /// <param name="isPartialAnalysis">if set to <c>true</c> [is partial analysis].</param>
        /// <param name="isContainerShip">if set to <c>true</c> [is container ship].</param>
        /// <param name="yToUse">The y to use.</param>
        /// <param name="zToUse">The z to use.</param>
        /// <param name="offShoreFactorMultiply">The off shore factor multiply.</param>
        /// <param name="jsString">The js string.</param>
        /// <returns>The script.</returns>
        public override string GetScriptForBspPw(GALDALOR.Nauticus.Hull.Model.Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double shipLengthL, double shipRuleLengthL0, double draughtTlc, double draughtTsc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, //IACS
            bool isOffshoreShip, double rollPeriodTr, bool isPartialAnalysis, bool isContainerShip, 
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";

            jsString = this.GetScriptForAllLoadCases(shipHM, loadCase, loadScenario, 
                shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, 
                serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets the script for OST Pw calculation.
        /// </summary>
        /// <param name="shipHM">The ship hullmodel.</param>
        /// <param name="loadcase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length l.</param>
        /// <param name="shipRuleLengthL0">The ship rule length l0.</param>
        /// <param name="moldedBreadthB">The molded breadth b of the ship.</param>
        /// <param name="blockCoefficientCb">The block coefficient cb.</param>
        /// <param name="fT">The f T.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is for fatigue].</param>
        /// <param name="serviceCode">The service code.</param>
        /// <param name="isOffshoreShip">if set to <c>true</c> [is offshore ship].</param>
        /// <param name="hasBilgeKeel">if set to <c>true</c> [has bilge keel].</param>
        /// <param name="kr">The kr.</param>
        /// <param name="rollPeriodTr">The roll period tr.</param>
        /// <param name="yToUse">The y to use.</param>
        /// <param name="zToUse">The z to use.</param>
        /// <param name="offShoreFactorMultiply">The off shore factor multiply.</param>
        /// <param name="jsString">The js string.</param>
        /// <returns>The script.</returns>
        public override string GetScriptForOstPw(GALDALOR.Nauticus.Hull.Model.Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, //IACS
            bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr,
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";

            jsString = this.GetScriptForAllLoadCases(shipHM, loadCase, loadScenario,
                shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue,
                serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        /// <summary>
        /// Gets the script for OSA Pw calculation.
        /// </summary>
        /// <param name="shipHM">The ship hullmodel.</param>
        /// <param name="loadcase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length l.</param>
        /// <param name="shipRuleLengthL0">The ship rule length l0.</param>
        /// <param name="moldedBreadthB">The molded breadth.</param>
        /// <param name="draughtTlc">The draught Tlc.</param>
        /// <param name="blockCoefficientCb">The block coefficient cb.</param>
        /// <param name="fT">The f T.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is for fatigue].</param>
        /// <param name="serviceCode">The service code.</param>
        /// <param name="isOffshoreShip">if set to <c>true</c> [is offshore ship].</param>
        /// <param name="hasBilgeKeel">if set to <c>true</c> [has bilge keel].</param>
        /// <param name="kr">The kr.</param>
        /// <param name="rollPeriodTr">The roll period tr.</param>
        /// <param name="yToUse">The y to use.</param>
        /// <param name="zToUse">The z to use.</param>
        /// <param name="offShoreFactorMultiply">The off shore factor multiply.</param>
        /// <param name="jsString">The js string.</param>
        /// <returns>The script.</returns>
        public override string GetScriptForOsaPw(GALDALOR.Nauticus.Hull.Model.Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario,
            double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double draughtTlc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, //IACS
            bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr,
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "//\n";

            jsString = this.GetScriptForAllLoadCases(shipHM, loadCase, loadScenario,
                shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue,
                serviceCode, isOffshoreShip, yToUse, zToUse, jsString);

            return jsString;
        }

        protected override string GetSquareRootFormula(HSRLoadCaseEnum loadCase)
        {
            // The " m" unit in the formula keeps L_0 + lambda − 125 m dimensionally consistent
            // with L inside the script.
            return "Math.sqrt((L_0 + lambda - 125 m) / L)";
        }

        /// <summary>
        /// Gets the F_factor.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <returns>The script.</returns>
        public override string GetScriptForFp(HSRLoadCaseEnum loadCase)
        {
            // f_fa is fixed at 0.9 and scales every f_p variant below.
            string jsString = "// Fatigue operational factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.3:\n";
            jsString += "f_fa = 0.9;\n";

            switch (loadCase)
            {
                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2P:
                case HSRLoadCaseEnum.BSR_2S:
                    // Worked number: with f_T = 1 and B = 32 m, f_p = 0.9·(0.21 + 0.04 −
                    // 10·32·0.0001) = 0.9·0.218 ≈ 0.196.
                    jsString += "f_p = f_fa * (0.21 + 0.04 * f_T - (12.0 * f_T - 2.0) * B * 0.0001 / 1.0 m);\n";
                    break;
                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2P:
                case HSRLoadCaseEnum.BSP_2S:
                    jsString += "f_p = f_fa * (0.2 + (8.0 + 16.0 * f_T) * 0.001);\n";
                    break;
                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.OST_2S:
                    jsString += "f_p = f_fa * ((0.25 - 0.02 * f_T) + (12.0 * f_T - 9.0) * B * 0.0001 / 1.0 m);\n";
                    break;
                default:
                    // Default for HSM, HSA, FSM and OSA. With f_T = 1 and L = 300 m, f_p =
                    // 0.9·(0.23 + 2·300·0.00001) = 0.9·0.236 ≈ 0.212.
                    jsString += "f_p = f_fa * (0.21 + 0.02 * f_T + (6.0 - 4.0 * f_T) * L * 0.00001 / 1.0 m);\n";
                    break;
            }

            return jsString;
        }

        /// <summary>
        /// Returns an empty string, so no roll-angle script is emitted; the roll angle comes from
        /// GetPRollCoefficients instead.
        /// </summary>
        protected override string GetScriptForRollAngle(double moldedBreadthB, bool hasBilgeKeel, double fT, double wavePeriodTr, bool isForFatigue, double? userSpecifiedRollAngle, bool isOffshoreBwExchange)
        {
            return "";
        }

        /// <summary>
        /// get heading correction factor; fatigue - 1; static - load collectives
        /// </summary>
        private double GetHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            double FBeta = 1.0;

            //
            if (isForFatigue)
            {
                FBeta = 1.0;
                return FBeta;
            }

            //
            //load collectives
            if (loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD)
            {
                if (loadCase == HSRLoadCaseEnum.BSR_1P || loadCase == HSRLoadCaseEnum.BSR_1S ||
                    loadCase == HSRLoadCaseEnum.BSR_2P || loadCase == HSRLoadCaseEnum.BSR_2S ||
                    loadCase == HSRLoadCaseEnum.BSP_1P || loadCase == HSRLoadCaseEnum.BSP_1S ||
                    loadCase == HSRLoadCaseEnum.BSP_2P || loadCase == HSRLoadCaseEnum.BSP_2S)
                {
                    FBeta = 0.95;
                }
                else if (loadCase == HSRLoadCaseEnum.HSM_1 || loadCase == HSRLoadCaseEnum.HSM_2 ||
                    loadCase == HSRLoadCaseEnum.FSM_1 || loadCase == HSRLoadCaseEnum.FSM_2)
                {
                    FBeta = 1.02;
                }
            }

            return FBeta;
        }

        /// <summary>
        /// Gets the sceanrio script for heading correction factor FBeta.
        /// </summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="isForFatigue">if set to <c>true</c> [is the load case for fatigue].</param>
        public override string GetScriptForHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            double FBeta = this.GetHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);

            string retval = "// Heading correction factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.4 Symbols:\n"
                            + "f_Beta = " + FBeta.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ";\n";

            return retval;
        }

        /// <summary>
        /// The base-class factors below also return empty strings, so the generated script never
        /// defines them.
        /// </summary>
        public override string GetScriptForFps(CSRHLoadScenarioEnum loadScenario, RestrictedServiceTypes serviceCode = RestrictedServiceTypes.none,
            bool isOffshore = false)
        {
            return ""; //NA
        }

        protected override string GetScriptForKa(HSRLoadCaseEnum loadCase, bool isForFatigue, double blockCoefficientCb, int ruleVersion, string yToUse)
        {
            // NA
            return "";
        }


        protected override string GetScriptForKp(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            // NA
            return "";
        }

        private string GetScriptForFCorr(double draughtTlc, double shipLengthL)
        {
            // NA
            return "";
        }

        private string GetValueScriptForFCorr(double draughtTlc, double shipLengthL, double fT, double blockCoefficientCb)
        {
            // NA
            return "";
        }

        protected override string GetScriptForFyz(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            // NA
            return "";
        }

        protected override string GetScriptForLambda(HSRLoadCaseEnum loadCase, bool isForFatigue,
            double fT, double shipLengthL, double wavePeriodTr, out double lambda)
        {
            // NA
            string retval = "";
            // lambda is set to zero so callers of the out parameter always receive a defined
            // value.
            lambda = 0.0;

            return retval;
        }

        #endregion
    }
}
