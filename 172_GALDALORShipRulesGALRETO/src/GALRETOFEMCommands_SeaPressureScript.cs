/*
 * Generates ECMAScript fragments that compute the external dynamic sea pressure P_w at a
 * structural point for each dynamic load case family, overriding a shared sea-pressure script
 * builder with this rule set's formulas. Each public GetScriptFor...Pw method takes the script
 * built so far and appends to it. It first emits coefficient definitions through helpers (f_nl,
 * f_p, f_h, k_a, k_p, lambda, f_yz), some inherited and some overridden below. It then emits a
 * pressure at the waterline, the equivalent water head h_W, the pressure at the point's own z, and
 * a three-zone choice of P_w against T_lc. The emitted statements read variables this class never
 * assigns, such as L, L_0, T_lc, B, C_B, f_T, f_yB, f_xL, rho, g, C_w and f_ps, so a fragment must
 * run after whatever sets them. AddOffshoreFactor produces the optional factor expression that
 * callers can splice into the pressure formulas through offShoreFactorMultiply.
 */
namespace GALDALOR.ShipRules.GALRETO
{
    using System;
    using System.Globalization;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.ShipRules.Common;

    /// <summary>Class GALRETOFEMCommands_SeaPressureScript</summary>
    internal class GALRETOFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        #region Overridden Methods

        /// <summary>This method gives the ECMAScript for offshore factor calculation.</summary>
        /// <param name="yCenterLineInGeniE">The y ordinate for the ship center line in GeniE.</param>
        /// <param name="shipHullModel">The ship hull model.</param>
        /// <param name="rlsDef">The load scenario.</param>
        /// <param name="isForFatigue">True if it is for fatigue.</param>
        /// <param name="offshoreFactorName">The name of the offshore factor.</param>
        /// <returns>A ECMAScript for offshore factor calculation.</returns>
        public override string AddOffshoreFactor(double yCenterLineInGeniE, GALDALOR.Nauticus.Hull.Model.Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, bool isForFatigue, string offshoreFactorName)
        {
            // The result starts empty and stays empty when neither the direct-load branch nor the
            // loading-condition branch applies, so a caller can receive "" and the factor variable
            // is then never assigned in the script.
            string jsString = string.Empty;

            // Side-dependent factors from directly calculated loads are used only for strength;
            // fatigue requests skip straight to the single factor taken from the current loading
            // condition.
            if (shipHullModel.DirectCalculatedLoads.HasData && !isForFatigue)
            {
                double offshoreFactorP = shipHullModel.DirectCalculatedLoads.GetSeaPressureFactor(rlsDef.dynLoadCaseNo, 1.0); // For Fp we always consider positive unit roll angle.
                double offshoreFactorS = shipHullModel.DirectCalculatedLoads.GetSeaPressureFactor(rlsDef.dynLoadCaseNo, -1.0);  // For Fs we always consider negative unit roll angle.

                // Both side factors must be non-zero. If either is exactly 0.0, for example P =
                // 1.1 and S = 0.0, this block is skipped and the single loading-condition factor
                // is emitted instead.
                if (Math.Abs(offshoreFactorP) > 0.0 && Math.Abs(offshoreFactorS) > 0.0)
                {
                    jsString += "// Offshore ship adjustment factor for external sea pressure according to MELVENIX-OS-C102 Ch.2 Sec.2 [3.5.1]:\n";
                    // The "0.0###" format keeps one to four decimals, so 1.23456 is written as
                    // "1.2346" and 1 as "1.0". The invariant culture guarantees a dot decimal
                    // separator whatever the machine locale is, which the script parser needs.
                    jsString += "factorPo = " + offshoreFactorP.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
                    jsString += "factorSb = " + offshoreFactorS.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";

                    // The side is chosen when the script runs, per point. A point exactly on the
                    // centre line (y equal to the literal) takes the port factor, because the test
                    // is ">=".
                    jsString += "if ( y >= " + yCenterLineInGeniE.ToString("0.0###", CultureInfo.InvariantCulture) + " m )\n";
                    jsString += "   " + offshoreFactorName + " = factorPo;\n";
                    jsString += "else\n";
                    jsString += "   " + offshoreFactorName + " = factorSb;\n";
                    // Returning here keeps the single loading-condition factor below from also
                    // being appended and overwriting offshoreFactorName.
                    return jsString;
                }
            }

            // Without direct-load data (or for fatigue), the factor comes only from the current
            // loading condition. When that is null, nothing is emitted and the method returns an
            // empty string.
            if (shipHullModel.Loads.CurrentLoadingCondition != null)
            {
                double offshoreFactor = shipHullModel.Loads.CurrentLoadingCondition.GetDynamicExternalSeaPressureFactor();
                jsString += "// Offshore ship adjustment factor for external sea pressure according to MELVENIX-OS-C102 Ch.2 Sec.2 [3.5.1]:\n";
                jsString += offshoreFactorName + " = " + offshoreFactor.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
            }

            return jsString;
        }
        /// <summary>This method gives the ECMAscript for Hull Girder Pressure
        /// or Hull Structure Pressure or Fatigue Sea Pressure or Wave Pressure
        /// load cases.</summary>
        /// <param name="shipHM">The ship hull model.</param>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length L ( in meter ).</param>
        /// <param name="shipRuleLengthL0">The ship rule length L0 ( in meter ).</param>
        /// <param name="blockCoefficientCb">The block coefficient Cb.</param>
        /// <param name="fT">The fT value.</param>
        /// <param name="ruleVersion">The Loading Rule Version, i.e., 201301, 201312, 201407 or 201507</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="serviceCode">The service code for restrictions.</param>
        /// <param name="isOffshoreShip">True: if it is an offshore ship.</param>
        /// <param name="yToUse">The expression for y ordinate to use.</param>
        /// <param name="zToUse">The expression for z ordinate to use.</param>
        /// <param name="offShoreFactorMultiply">The offshore factor to be multiplied with the sea pressure.</param>
        /// <param name="jsString">The ECMAScript string.</param>
        /// <returns>An ECMAScript for Hull Girder Pressure or Hull Structure
        /// Pressure or Fatigue Sea Pressure or Wave Pressure load cases.</returns>
        public override string GetScriptForHsmHsaFsmPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // The header comment is appended to the incoming jsString, and the extended string is
            // returned. Callers must pass the script accumulated so far, not an empty one, if
            // earlier definitions are needed.
            jsString += "// Coefficients for " + loadCase.ToString() + " load case according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5:\n";

            // Fixed at zero and passed to GetScriptForLambda as its wave-period argument. For HSM,
            // HSA and FSM cases that override defers to the base implementation.
            double specialAreaCoefficient = 0.0;

            // These names must match the variables that the branches below actually define. C_fT
            // is emitted only on the strength path and f_p only on the fatigue path, and the P_HS
            // formulas pick the matching one.
            string factorCfT = "C_fT";
            string factorFp = "f_p";

            if (!isForFatigue)
            {
                jsString += base.GetScriptForFnl(loadCase, loadScenario);

                if (loadCase == HSRLoadCaseEnum.FSM_1 || loadCase == HSRLoadCaseEnum.FSM_2)
                {
                    // FSM cases use a length-dependent C_fT. Example with f_T = 1.0, C_B = 0.8 and
                    // L = 250 m: (1 + 0.5 * (-0.2)) = 0.9, and (0.6 - 0.55 * (-150) / 300) =
                    // 0.875, giving C_fT = 0.7875.
                    jsString += "C_fT = (1.0 + (1.5 - f_T) * (C_B - 1.0)) * (0.6 - 0.55 * (L - 400.0 m) / 300.0 m);\n";
                }
                else
                {
                    // HSM and HSA cases use a form without L. Example with f_T = 1.0 and C_B =
                    // 0.8: 1.0 + 0.5 - 0.5 * 0.8 = 1.1.
                    jsString += "C_fT = f_T + 0.5 - (0.7 * f_T - 0.2) * C_B;\n";
                }
            }
            else
            {
                // On the fatigue path f_p replaces both C_fT and f_nl in the pressure formulas.
                // GetScriptForFp also defines f_R, which later fatigue snippets read.
                jsString += this.GetScriptForFp(loadCase);
            }

            // f_h comes from the base builder for both paths, and both P_HS formulas multiply by
            // it.
            jsString += base.GetScriptForFh(loadCase, isForFatigue);

            // The k_a and k_p overrides in this class specialise only OSA cases, so for HSM, HSA
            // and FSM these calls resolve to the base formulas.
            jsString += this.GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);

            jsString += this.GetScriptForKp(loadCase, isForFatigue, yToUse);

            // The out value of lambda is not used further here. Only the emitted script line
            // matters, because the square-root term reads the script variable lambda.
            jsString += this.GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, specialAreaCoefficient, out double lambda);

            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            // z_tmp is set to the waterline before f_yz is emitted, so the first f_yz and P_HS_WL
            // describe the pressure at z = T_lc. That value sets the head h_W used for points
            // above the waterline.
            jsString += "z_tmp = T_lc;\n";

            // f_yz is emitted twice, once here with z_tmp = T_lc and again after z_tmp is
            // reassigned. The script therefore recomputes it at the point's own z instead of
            // reusing the waterline value.
            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // For HSM, HSA and FSM the square root divides by L, not L_0. See
            // GetSquareRootFormula.
            string squareRootCalculation = this.GetSquareRootFormula(loadCase);

            if (!isForFatigue)
            {
                // offShoreFactorMultiply is concatenated directly in front of C_fT. It therefore
                // has to be empty or an expression ending with a multiplication operator for the
                // emitted line to parse.
                jsString += "P_HS_WL = " + offShoreFactorMultiply + factorCfT + " * f_ps * f_nl * f_h * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }
            else
            {
                jsString += "P_HS_WL = " + offShoreFactorMultiply + factorFp + " * f_h * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }

            // The "_1" variants take the negated pressure. With P_HS_WL = -20 kN/m2, HSM_1 gives
            // P_W_WL = 20 and HSM_2 gives 0. With P_HS_WL = 15, HSM_1 gives 0 and HSM_2 gives 15.
            if (loadCase == HSRLoadCaseEnum.HSM_1 || loadCase == HSRLoadCaseEnum.HSA_1 || loadCase == HSRLoadCaseEnum.FSM_1)
            {
                jsString += "P_W_WL = Math.max(-P_HS_WL, 0.0 kN/m2);\n";
            }
            else
            {
                jsString += "P_W_WL = Math.max(P_HS_WL, 0.0 kN/m2);\n";
            }

            jsString += "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols:\n";
            // Converts the waterline pressure to a head. With P_W_WL = 20 kN/m2 and rho * g of
            // about 10.05 kN/m3, h_W is about 1.99 m. A zero P_W_WL gives h_W = 0, which empties
            // the middle zone below.
            jsString += "h_W = P_W_WL / rho / g;\n";

            jsString += "// Hydrodynamic pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5:\n";
            // zToUse is pasted in as script text, so it must be a valid expression there, such as
            // a variable name or a bracketed formula.
            jsString += "z_tmp = " + zToUse + ";\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            if (!isForFatigue)
            {
                jsString += "P_HS = " + offShoreFactorMultiply + factorCfT + " * f_ps * f_nl * f_h * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }
            else
            {
                jsString += "P_HS = " + offShoreFactorMultiply + factorFp + " * f_h * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }

            // The first zone covers points at or below the waterline. The lower bound rho * g * (z
            // - T_lc) is zero at T_lc and grows more negative with depth. At 3 m depth the bound
            // is about -30.15 kN/m2, so a dynamic value of -40 is raised to -30.15.
            jsString += "if ( " + zToUse + " <= T_lc )\n";

            if (loadCase == HSRLoadCaseEnum.HSM_1 || loadCase == HSRLoadCaseEnum.HSA_1 || loadCase == HSRLoadCaseEnum.FSM_1)
            {
                // The same sign convention as for P_W_WL, so the pressure below the waterline and
                // the head above it come from the same direction of the load case.
                jsString += "   P_w = Math.max(-P_HS, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else
            {
                jsString += "   P_w = Math.max(P_HS, rho * g * (" + zToUse + " - T_lc));\n";
            }

            if (!isForFatigue)
            {
                // For strength, the pressure above the waterline falls linearly from P_W_WL to
                // zero at h_W above T_lc. With P_W_WL = 20 and h_W of about 1.99 m, a point 1 m
                // above T_lc gets about 20 - 10.05 = 9.95 kN/m2.
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - rho * g * (" + zToUse + " - T_lc);\n";
            }
            else
            {
                // For fatigue, the slope is halved and the zone doubled to 2 * h_W. The same point
                // 1 m up gets about 20 - 5.03 = 14.97 kN/m2, and the pressure reaches zero about
                // 3.98 m above T_lc.
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= 2.0 * h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - 0.5 * rho * g * (" + zToUse + " - T_lc);\n";
            }

            jsString += "else\n";
            // Points above the decaying zone carry no dynamic sea pressure.
            jsString += "   P_w = 0.0 kN/m2;\n";

            return jsString;
        }

        /// <summary>This method gives the ECMAScript for bending, shear and pitch
        /// pressures.</summary>
        /// <param name="shipHM">The ship hull model.</param>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length L ( in meter ).</param>
        /// <param name="shipRuleLengthL0">The ship rule length L0 ( in meter ).</param>
        /// <param name="draughtTlc">The design draught.</param>
        /// <param name="draughtTsc">The summer draught.</param>
        /// <param name="blockCoefficientCb">The block coefficient C_B.</param>
        /// <param name="fT">The fT value.</param>
        /// <param name="ruleVersion">The Loading Rule Version, i.e., 201301, 201312, 201407 or 201507</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="serviceCode">The service code for restrictions.</param>
        /// <param name="isOffshoreShip">True: if it is an offshore ship.</param>
        /// <param name="rollPeriodTr">The roll period Tr.</param>
        /// <param name="isPartialAnalysis">True: if it is partial analysis.</param>
        /// <param name="isContainerShip">True: if it is a container ship.</param>
        /// <param name="yToUse">The expression for y ordinate to use.</param>
        /// <param name="zToUse">The expression for z ordinate to use.</param>
        /// <param name="offShoreFactorMultiply">The offshore factor to be multiplied with the sea pressure.</param>
        /// <param name="jsString">The ECMAScript string.</param>
        /// <returns>An ECMAScript for bending, shear and pitch pressures.</returns>
        public override string GetScriptForBspPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double draughtTlc, double draughtTsc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, double rollPeriodTr, bool isPartialAnalysis, bool isContainerShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "// Coefficients for " + loadCase.ToString() + " load case according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.6]:\n";

            // Only T_sc is written as a literal from draughtTsc. T_lc is read from the existing
            // script, so draughtTlc is not used in this method.
            jsString += "T_sc = " + draughtTsc.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";

            // Example with T_lc = T_sc, C_B = 0.85 and f_T = 1.0: (0.9 + 0.95 * 0.15) = 1.0425,
            // and multiplying by 0.87 gives f_corr1 of about 0.907.
            jsString += "f_corr1 = (0.9 + (2.0 * T_lc / T_sc - 1.05) * (C_B / 0.85 - 0.85)) * (1.03 - 0.16 * f_T);\n";

            // f_corr2 is continuous across its breakpoints. L = 100 m gives 1.275, L = 110 m falls
            // to the second branch and gives 1.25, L = 130 m gives 1.125, and L = 150 m gives 1.0.
            jsString += "if (L < 110.0 m)\n";
            jsString += "   f_corr2 = 1.0 + 0.25 * 110.0 m / L;\n";
            jsString += "else if (L < 150.0 m)\n";
            jsString += "   f_corr2 = 1.25 - 0.25 * (L - 110.0 m) / 40.0 m;\n";
            jsString += "else\n";
            jsString += "   f_corr2 = 1.0;\n";

            double lambda;

            string factorCorrXfp = "f_corrXfp";
            // On the strength path the product of all correction factors is kept as one script
            // expression. The container-ship branch below replaces it to prepend f_bCS.
            string factorEntirety = "f_corr1 * f_corr2 * f_corr3 * f_Beta";

            if (!isForFatigue)
            {
                // f_Beta is emitted only on the strength path, which is also the only path whose
                // formula references it. Passing false lets the load case and scenario decide the
                // value.
                jsString += this.GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, false);

                jsString += base.GetScriptForFnl(loadCase, loadScenario);

                if (isPartialAnalysis)
                {
                    // A partial analysis scales the strength pressure by 0.9 through f_corr3. A
                    // full analysis leaves it at 1.0.
                    jsString += "f_corr3 = 0.9;\n";
                }
                else
                {
                    jsString += "f_corr3 = 1.0;\n";
                }
            }
            else
            {
                jsString += this.GetScriptForFp(loadCase);
                // Whether the vessel is a container ship or not, fatigue defines f_corrXfp exactly
                // once: here for other ships, or in the container branch below. The fatigue P_BSP
                // formulas depend on it.
                if (!isContainerShip)
                {
                    jsString += "f_corrXfp = f_corr1 * f_corr2 * f_p;\n";
                }
            }

            if (isContainerShip)
            {
                if (!isForFatigue)
                {
                    jsString += "// Correction factor for container ships according to MELVENIX-RU-SHIP Pt.5 Ch.2 Sec.6 [2.3.2] Table 1:\n";
                    jsString += "f_bCS = 0.9;\n";
                    // For container ships on the strength path, the 0.9 factor f_bCS is multiplied
                    // into the whole correction product used by both P_BSP formulas.
                    factorEntirety = "f_bCS * f_corr1 * f_corr2 * f_corr3 * f_Beta";
                }
                else
                {
                    jsString += "f_corrXfp = f_corr1 * f_corr2 * f_p;\n";
                }
            }

            // For BSP cases the override in this class emits lambda = 0.2 * (1 + 2 * f_T) * L_0.
            // With f_T = 1.0 that is 0.6 * L_0.
            jsString += this.GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out lambda);

            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            jsString += "z_tmp = T_lc;\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // BSP cases divide by L_0 inside the square root, unlike HSM, OST and OSA, which
            // divide by L.
            string squareRootCalculation = this.GetSquareRootFormula(loadCase);

            if (!isForFatigue)
            {
                // The 4.5 scale factor precedes the correction product. On the fatigue path the
                // combined f_corrXfp stands in for f_corr1, f_corr2, f_p, f_ps and f_nl.
                jsString += "P_BSP_WL = " + offShoreFactorMultiply + "4.5 * " + factorEntirety + " * f_ps * f_nl * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }
            else
            {
                jsString += "P_BSP_WL = " + offShoreFactorMultiply + "4.5 * " + factorCorrXfp + " * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }

            // Here the "_1" variants keep the positive pressure and the "_2" variants negate it.
            // This is the reverse of the HSM, HSA and FSM convention above.
            if (loadCase == HSRLoadCaseEnum.BSP_1P || loadCase == HSRLoadCaseEnum.BSP_1S)
            {
                jsString += "P_W_WL = Math.max(P_BSP_WL, 0.0 kN/m2);\n";
            }
            else
            {
                jsString += "P_W_WL = Math.max(-P_BSP_WL, 0.0 kN/m2);\n";
            }

            jsString += "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols:\n";
            jsString += "h_W = P_W_WL / rho / g;\n";

            jsString += "// Hydrodynamic pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.6]:\n";
            jsString += "z_tmp = " + zToUse + ";\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            if (!isForFatigue)
            {
                jsString += "P_BSP = " + offShoreFactorMultiply + "4.5 * " + factorEntirety + " * f_ps * f_nl * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }
            else
            {
                jsString += "P_BSP = " + offShoreFactorMultiply + "4.5 * " + factorCorrXfp + " * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }

            jsString += "if ( " + zToUse + " <= T_lc )\n";

            if (loadCase == HSRLoadCaseEnum.BSP_1P || loadCase == HSRLoadCaseEnum.BSP_1S)
            {
                jsString += "   P_w = Math.max(P_BSP, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else
            {
                jsString += "   P_w = Math.max(-P_BSP, rho * g * (" + zToUse + " - T_lc));\n";
            }

            // The same strength/fatigue split above the waterline as in GetScriptForHsmHsaFsmPw.
            // Fatigue uses half the slope over twice the head.
            if (!isForFatigue)
            {
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - rho * g * (" + zToUse + " - T_lc);\n";
            }
            else
            {
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= 2.0 * h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - 0.5 * rho * g * (" + zToUse + " - T_lc);\n";
            }

            jsString += "else\n";
            jsString += "   P_w = 0.0 kN/m2;\n";

            return jsString;
        }

        /// <summary>This method gives the ECMAScript for oscillatory and
        /// torsional pressures.</summary>
        /// <param name="shipHM">The ship hull model.</param>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length L ( in meter ).</param>
        /// <param name="shipRuleLengthL0">The ship rule length L0 ( in meter ).</param>
        /// <param name="moldedBreadthB">The molded breadth B.</param>
        /// <param name="blockCoefficientCb">The block coefficient C_B.</param>
        /// <param name="fT">The fT value.</param>
        /// <param name="hasBilgeKeel">True: if the ship has a bilge keel.</param>
        /// <param name="kr">The KR value.</param>
        /// <param name="ruleVersion">The Loading Rule Version, i.e., 201301, 201312, 201407 or 201507</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="serviceCode">The service code for restrictions.</param>
        /// <param name="isOffshoreShip">True: if it is an offshore ship.</param>
        /// <param name="rollPeriodTr">The roll period Tr.</param>
        /// <param name="yToUse">The expression for y ordinate to use.</param>
        /// <param name="zToUse">The expression for z ordinate to use.</param>
        /// <param name="offShoreFactorMultiply">The offshore factor to be multiplied with the sea pressure.</param>
        /// <param name="jsString">The ECMAScript string.</param>
        /// <returns>An ECMAScript for oscillatory and torsional pressures.</returns>
        public override string GetScriptForOstPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            double lambda;

            string factorCorrXfp = "f_corrXfp";
            string factorEntirety = "f_corr";

            jsString += "// Coefficients for " + loadCase.ToString() + " load case according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.7]:\n";

            if (!isForFatigue)
            {
                // The branch is selected on L, while the formula uses L_0. Example with f_T = 1.0
                // and L_0 = 120 m: 0.85 * (1 + 1.55 * 30 / 80) is about 1.344. Above 150 m, f_corr
                // is 0.85.
                jsString += "if (L <= 150.0 m)\n";
                jsString += "   f_corr = (1.15 - 0.3 * f_T) * (1.0 + (f_T + 0.55) * (150.0 m - L_0) / 80 m);\n";
                jsString += "else\n";
                jsString += "   f_corr = 1.15 - 0.3 * f_T;\n";

                // f_nl is emitted only for strength. The fatigue formulas below omit it.
                jsString += base.GetScriptForFnl(loadCase, loadScenario);
            }
            else
            {
                jsString += this.GetScriptForFp(loadCase);
                // The fatigue correction has no length term and equals 0.85 * f_p when f_T = 1.0.
                jsString += "f_corrXfp = (1.15 - 0.3 * f_T) * f_p;\n";
            }

            // For OST cases both k_a and k_p come from the base builder, because the overrides
            // specialise only OSA.
            jsString += this.GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);

            jsString += this.GetScriptForKp(loadCase, isForFatigue, yToUse);

            jsString += this.GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out lambda);

            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            jsString += "z_tmp = T_lc;\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            string squareRootCalculation = this.GetSquareRootFormula(loadCase);

            if (!isForFatigue)
            {
                // OST pressures use the constant 1.38 and include k_a and k_p. Like HSM, they
                // divide by L in the square root.
                jsString += "P_OST_WL = " + offShoreFactorMultiply + "1.38 * " + factorEntirety + " * f_ps * f_nl * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }
            else
            {
                jsString += "P_OST_WL = " + offShoreFactorMultiply + "1.38 * " + factorCorrXfp + " * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }

            // The OST_1 variants keep the positive pressure, and the OST_2 variants negate it.
            if (loadCase == HSRLoadCaseEnum.OST_1P || loadCase == HSRLoadCaseEnum.OST_1S)
            {
                jsString += "P_W_WL = Math.max(P_OST_WL, 0.0 kN/m2);\n";
            }
            else
            {
                jsString += "P_W_WL = Math.max(-P_OST_WL, 0.0 kN/m2);\n";
            }

            jsString += "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols:\n";
            jsString += "h_W = P_W_WL / rho / g;\n";

            jsString += "// Hydrodynamic pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.7]:\n";
            jsString += "z_tmp = " + zToUse + ";\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            if (!isForFatigue)
            {
                jsString += "P_OST = " + offShoreFactorMultiply + "1.38 * " + factorEntirety + " * f_ps * f_nl * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }
            else
            {
                jsString += "P_OST = " + offShoreFactorMultiply + "1.38 * " + factorCorrXfp + " * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * 1.0 kN/m2;\n";
            }

            jsString += "if ( " + zToUse + " <= T_lc )\n";

            if (loadCase == HSRLoadCaseEnum.OST_1P || loadCase == HSRLoadCaseEnum.OST_1S)
            {
                jsString += "   P_w = Math.max(P_OST, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else
            {
                jsString += "   P_w = Math.max(-P_OST, rho * g * (" + zToUse + " - T_lc));\n";
            }

            if (!isForFatigue)
            {
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - rho * g * (" + zToUse + " - T_lc);\n";
            }
            else
            {
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= 2.0 * h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - 0.5 * rho * g * (" + zToUse + " - T_lc);\n";
            }

            jsString += "else\n";
            jsString += "   P_w = 0.0 kN/m2;\n";

            return jsString;
        }

        /// <summary>This method gives the ECMAScript for oscillatory and pitch
        /// pressures.</summary>
        /// <param name="shipHM">The ship hull model.</param>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="shipLengthL">The ship length L ( in meter ).</param>
        /// <param name="shipRuleLengthL0">The ship rule length L0 ( in meter ).</param>
        /// <param name="moldedBreadthB">The molded breadth B.</param>
        /// <param name="draughtTlc">The design draught.</param>
        /// <param name="blockCoefficientCb">The block coefficient C_B.</param>
        /// <param name="fT">The fT value.</param>
        /// <param name="hasBilgeKeel">True: if the ship has a bilge keel.</param>
        /// <param name="kr">The KR value.</param>
        /// <param name="rollPeriodTr">The roll period Tr.</param>
        /// <param name="ruleVersion">The Loading Rule Version, i.e., 201301, 201312, 201407 or 201507</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="serviceCode">The service code for restrictions.</param>
        /// <param name="isOffshoreShip">True: if it is an offshore ship.</param>
        /// <param name="yToUse">The expression for y ordinate to use.</param>
        /// <param name="zToUse">The expression for z ordinate to use.</param>
        /// <param name="offShoreFactorMultiply">The offshore factor to be multiplied with the sea pressure.</param>
        /// <param name="jsString">The ECMAScript string.</param>
        /// <returns>An ECMAScript for oscillatory and pitch pressures.</returns>
        public override string GetScriptForOsaPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double draughtTlc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            jsString += "// Coefficients for " + loadCase.ToString() + " load case according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.8]:\n";

            // OSA has no fatigue-specific formulas here. f_nl, f_ps and f_corr are emitted and
            // used whatever isForFatigue is, although k_a and k_p still receive the flag.
            jsString += base.GetScriptForFnl(loadCase, loadScenario);

            // For non-fatigue OSA cases the k_a and k_p overrides in this class emit the mirrored
            // port/starboard tables. For fatigue they fall back to the base builder.
            jsString += this.GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);

            jsString += this.GetScriptForKp(loadCase, isForFatigue, yToUse);

            jsString += this.GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out double lambda);

            // Unlike OST, f_corr is evaluated in C# from the numeric draught, length, f_T and C_B.
            // The result is written into the script as a literal, with the formula included only
            // as script comments.
            jsString += this.GetValueScriptForFCorr(draughtTlc, shipLengthL, fT, blockCoefficientCb);

            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            jsString += "z_tmp = T_lc;\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // Despite its name, this local holds the plain f_corr variable that
            // GetValueScriptForFCorr defines.
            string factorCorrXfp = "f_corr";

            string squareRootCalculation = this.GetSquareRootFormula(loadCase);

            // OSA adds the factor (1 + 0.5 * f_T), which is 1.5 when f_T = 1.0, and uses the
            // constant 0.81.
            jsString += "P_OSA_WL = " + offShoreFactorMultiply + "0.81 * " + factorCorrXfp + " * f_ps * f_nl * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * (1.0 + 0.5*f_T) * 1.0 kN/m2;\n";

            if (loadCase == HSRLoadCaseEnum.OSA_1P || loadCase == HSRLoadCaseEnum.OSA_1S)
            {
                jsString += "P_W_WL = Math.max(P_OSA_WL, 0.0 kN/m2);\n";
            }
            else
            {
                jsString += "P_W_WL = Math.max(-P_OSA_WL, 0.0 kN/m2);\n";
            }

            jsString += "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols:\n";
            jsString += "h_W = P_W_WL / rho / g;\n";

            jsString += "// Hydrodynamic pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.8]:\n";
            jsString += "z_tmp = " + zToUse + ";\n";

            jsString += this.GetScriptForFyz(loadCase, isForFatigue, yToUse);

            jsString += "P_OSA = " + offShoreFactorMultiply + "0.81 * " + factorCorrXfp + " * f_ps * f_nl * k_a * k_p * f_yz * C_w * " + squareRootCalculation + " * (1.0 + 0.5*f_T) * 1.0 kN/m2;\n";

            jsString += "if ( " + zToUse + " <= T_lc )\n";

            if (loadCase == HSRLoadCaseEnum.OSA_1P || loadCase == HSRLoadCaseEnum.OSA_1S)
            {
                jsString += "   P_w = Math.max(P_OSA, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else
            {
                jsString += "   P_w = Math.max(-P_OSA, rho * g * (" + zToUse + " - T_lc));\n";
            }

            // OSA has a single decay zone above the waterline, with full slope over h_W and no
            // fatigue variant.
            jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
            jsString += "   P_w = P_W_WL - rho * g * (" + zToUse + " - T_lc);\n";
            jsString += "else\n";
            jsString += "   P_w = 0.0 kN/m2;\n";

            return jsString;
        }

        /// <inheritdoc />
        protected override string GetSquareRootFormula(HSRLoadCaseEnum loadCase)
        {
            // The eight BSR and BSP cases divide by L_0. Every other case divides by L. Example
            // with L_0 = 300 m and lambda = 180 m: sqrt(355 / 300) is about 1.088.
            if (loadCase == HSRLoadCaseEnum.BSR_1P ||
                loadCase == HSRLoadCaseEnum.BSR_1S ||
                loadCase == HSRLoadCaseEnum.BSR_2P ||
                loadCase == HSRLoadCaseEnum.BSR_2S ||
                loadCase == HSRLoadCaseEnum.BSP_1P ||
                loadCase == HSRLoadCaseEnum.BSP_1S ||
                loadCase == HSRLoadCaseEnum.BSP_2P ||
                loadCase == HSRLoadCaseEnum.BSP_2S)
            {
                return "Math.sqrt((L_0 + lambda - 125 m) / L_0)";
            }
            else
            {
                return "Math.sqrt((L_0 + lambda - 125 m) / L)";
            }
        }

        /// <summary>This method gives the ECMAScript for the fatigue operational
        /// factor Fp.</summary>
        /// <param name="loadCase">The load case.</param>
        /// <returns>An ECMAScript for the fatige operational factor Fp.</returns>
        public override string GetScriptForFp(HSRLoadCaseEnum loadCase)
        {
            // f_R is the 0.76 factor applied to every f_p branch. GetScriptForRollAngle's fatigue
            // formulas also read f_R, so this fragment has to be emitted before them.
            string fpStr = "// Fatigue operational factor according to MELVENIX-RU-SHIP Pt.3 Ch.9 Sec.4 [4.3]:\n";
            fpStr += "f_R = 0.76;\n";

            if (loadCase == HSRLoadCaseEnum.BSR_1P ||
                loadCase == HSRLoadCaseEnum.BSR_2P ||
                loadCase == HSRLoadCaseEnum.BSR_1S ||
                loadCase == HSRLoadCaseEnum.BSR_2S)
            {
                // BSR cases depend on breadth B, and "/ 1.0 m" makes the B term dimensionless.
                // With f_T = 1.0 and B = 40 m: 0.25 - 10 * 40 * 0.0001 = 0.21, so f_p is about
                // 0.160.
                fpStr += "f_p = f_R * (0.21 + 0.04 * f_T - (12.0 * f_T - 2.0) * B * 0.0001 / 1.0 m);\n";
            }
            else if (loadCase == HSRLoadCaseEnum.BSP_1P ||
                     loadCase == HSRLoadCaseEnum.BSP_2P ||
                     loadCase == HSRLoadCaseEnum.BSP_1S ||
                     loadCase == HSRLoadCaseEnum.BSP_2S)
            {
                // BSP cases depend only on f_T. With f_T = 1.0: 0.2 + 0.024 = 0.224, so f_p is
                // about 0.170.
                fpStr += "f_p = f_R * (0.2 + (8.0 + 16.0 * f_T) * 0.001);\n";
            }
            else if (loadCase == HSRLoadCaseEnum.OST_1P ||
                     loadCase == HSRLoadCaseEnum.OST_2P ||
                     loadCase == HSRLoadCaseEnum.OST_1S ||
                     loadCase == HSRLoadCaseEnum.OST_2S)
            {
                // OST cases depend only on C_B. With C_B = 0.8: 0.234 * 0.76, so f_p is about
                // 0.178.
                fpStr += "f_p = f_R * (0.28 * C_B + 0.01);\n";
            }
            else
            {
                // Every remaining case, including HSM, HSA, FSM and OSA, uses this length-based
                // form. With f_T = 1.0 and L = 250 m: 0.23 + 2 * 250 * 0.00001 = 0.235, so f_p is
                // about 0.179.
                fpStr += "f_p = f_R * (0.21 + 0.02 * f_T + (6.0 - 4.0 * f_T) * L * 0.00001 / 1.0 m);\n";
            }

            return fpStr;
        }

        /// <inheritdoc />
        protected override string GetScriptForRollAngle(double moldedBreadthB, bool hasBilgeKeel, double fT, double wavePeriodTr, bool isForFatigue, double? userSpecifiedRollAngle, bool isOffshoreBwExchange)
        {
            string rollAngleStr = string.Empty;

            // f_BK is 1.2 without a bilge keel and 1.0 with one. It enters only the computed
            // fatigue roll angle.
            double factorBK = 1.0;

            if (!hasBilgeKeel)
            {
                factorBK = 1.2;
            }

            if (isForFatigue)
            {
                if (userSpecifiedRollAngle.HasValue)
                {
                    // A user-specified fatigue roll angle is used as given, unless this is an
                    // offshore ballast-water-exchange case. In that case it is scaled by
                    // f_p_rollAngle.
                    if (isOffshoreBwExchange)
                    {
                        rollAngleStr += "f_p_rollAngle = f_R * (0.23 - 4.0 * f_T * B * 0.0001 / 1.0 m);\n";
                        rollAngleStr += "// User specified roll amplitude, adjusted for BW exchange with f_p: \n";
                        // The value is known to be present here. "0.0###" and the invariant
                        // culture write it with a dot separator, for example 12.5 as "12.5".
                        rollAngleStr += "rollAngle = f_p_rollAngle * " + userSpecifiedRollAngle?.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
                    }
                    else
                    {
                        rollAngleStr += "// User specified roll amplitude: \n";
                        rollAngleStr += "rollAngle = " + userSpecifiedRollAngle?.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
                    }
                }
                else
                {
                    rollAngleStr += "f_p_rollAngle = f_R * (0.23 - 4.0 * f_T * B * 0.0001 / 1.0 m);\n";
                    rollAngleStr += "f_BK = " + factorBK.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
                    rollAngleStr += "// Roll angle as specified in MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [2.1.1]: \n";
                    // With T_r = 15 s and B = 40 m the strength angle is 7875 / 317.3, about 24.8.
                    // For fatigue with f_T = 1.0 it is further multiplied by f_p_rollAngle (about
                    // 0.163) and f_BK, for example 1.2, giving about 4.84.
                    rollAngleStr += "rollAngle =  9000 * (1.4 - 0.035 * T_r / 1.0 s) * f_p_rollAngle * f_BK / ((1.15 * B / 1.0 m + 55.0) * Math.PI );\n";
                }
            }
            else
            {
                rollAngleStr += "// Roll angle as specified in MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.5]: \n";
                // The strength roll angle ignores the bilge keel and any user-specified angle.
                // Only T_r and B enter it.
                rollAngleStr += "rollAngle =  9000 * (1.4 - 0.035 * T_r / 1.0 s) / ((1.15 * B / 1.0 m + 55.0) * Math.PI );\n";
            }

            return rollAngleStr;
        }

        /// <summary>This method gives the heading correction factor value.</summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="isForFatigue">True: if this value is needed for fatigue.</param>
        /// <returns>The heading correction factor value.</returns>
        private double GetHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            // Fatigue requests and all load cases other than BSR and BSP keep 1.0.
            double fBeta = 1.0;

            if (isForFatigue)
            {
                fBeta = 1.0;
            }
            else if (loadCase == HSRLoadCaseEnum.BSR_1P ||
                     loadCase == HSRLoadCaseEnum.BSR_2P ||
                     loadCase == HSRLoadCaseEnum.BSR_1S ||
                     loadCase == HSRLoadCaseEnum.BSR_2S ||
                     loadCase == HSRLoadCaseEnum.BSP_1P ||
                     loadCase == HSRLoadCaseEnum.BSP_2P ||
                     loadCase == HSRLoadCaseEnum.BSP_1S ||
                     loadCase == HSRLoadCaseEnum.BSP_2S)
            {
                // Only the extreme-sea and survival scenarios reduce f_Beta to 0.8 for BSR and BSP
                // cases. Other scenarios keep 1.0.
                if (loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD || loadScenario == CSRHLoadScenarioEnum.Survival_SD)
                {
                    fBeta = 0.8;
                }
            }

            return fBeta;
        }

        /// <summary>This method gives the ECMAScript for heading correction factor Fbeta.</summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="isForFatigue">True: if this value is needed for fatigue.</param>
        /// <returns>An ECMAScript for heading correction factor Fbeta.</returns>
        public override string GetScriptForHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            // The factor is resolved in C# and emitted as a literal, for example "f_Beta = 0.8;".
            double fBeta = GetHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);
            string jsString = "// Heading correction factor according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.4 Symbols:\n";
            jsString += "f_Beta = " + fBeta.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";

            return jsString;
        }

        /// <summary>This method calculates the ECMAScript for coefficient
        /// FPS.</summary>
        /// <param name="loadScenario">The load scenario.</param>
        /// <param name="serviceCode">The service code for restrictions.</param>
        /// <param name="isOffshore">True: if it is an offshore ship.</param>
        /// <returns>A ECMAScript for coefficient FPS.</returns>
        public override string GetScriptForFps(CSRHLoadScenarioEnum loadScenario, RestrictedServiceTypes serviceCode = RestrictedServiceTypes.none, bool isOffshore = false)
        {
            string fpsString = "// Coefficient for strength assessment according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols:\n";

            // Without a service restriction, f_ps is 1.0, or 0.8 for the two
            // ballast-water-exchange scenarios. The isOffshore flag is considered only when a
            // restriction code is set.
            if (serviceCode == RestrictedServiceTypes.none)
            {
                if (loadScenario == CSRHLoadScenarioEnum.BWExchange_SD || loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange)
                {
                    fpsString += "f_ps = 0.8;\n";
                }
                else
                {
                    fpsString += "f_ps = 1.0;\n";
                }
            }
            else
            {
                // Each restriction maps to a fixed f_r from 1.0 down to 0.5. Offshore, or any code
                // not listed, maps to 1.0.
                if (serviceCode == RestrictedServiceTypes.Offshore || isOffshore)
                {
                    fpsString += "f_r = 1.0;\n";
                }
                else if (serviceCode == RestrictedServiceTypes.R1)
                {
                    fpsString += "f_r = 0.9;\n";
                }
                else if (serviceCode == RestrictedServiceTypes.R2)
                {
                    fpsString += "f_r = 0.8;\n";
                }
                else if (serviceCode == RestrictedServiceTypes.R3)
                {
                    fpsString += "f_r = 0.7;\n";
                }
                else if (serviceCode == RestrictedServiceTypes.R4)
                {
                    fpsString += "f_r = 0.6;\n";
                }
                else if (serviceCode == RestrictedServiceTypes.RE)
                {
                    fpsString += "f_r = 0.5;\n";
                }
                else
                {
                    fpsString += "f_r = 1.0;\n";
                }

                if (loadScenario == CSRHLoadScenarioEnum.BWExchange_SD || loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange)
                {
                    // The ballast-water-exchange reduction multiplies f_r. With R2 (f_r = 0.8) the
                    // script evaluates f_ps to 0.64.
                    fpsString += "f_ps = 0.8 * f_r;\n";
                }
                else
                {
                    fpsString += "f_ps = f_r;\n";
                }
            }

            return fpsString;
        }

        /// <summary>This method gives the ECMAScript for the constant Ka.</summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="blockCoefficientCb">The block coefficient Cb.</param>
        /// <param name="ruleVersion">The Loading Rule Version, i.e., 201301, 201312, 201407 or 201507</param>
        /// <param name="yToUse">The expression for Y ordinate to use.</param>
        /// <returns>An ECMAScript for the constant Ka.</returns>
        protected override string GetScriptForKa(HSRLoadCaseEnum loadCase, bool isForFatigue, double blockCoefficientCb, int ruleVersion, string yToUse)
        {
            // Only non-fatigue OSA cases get the tables below. Every other combination returns the
            // base builder's k_a script.
            if (!isForFatigue)
            {
                if (loadCase == HSRLoadCaseEnum.OSA_1P ||
                    loadCase == HSRLoadCaseEnum.OSA_2P ||
                    loadCase == HSRLoadCaseEnum.OSA_1S ||
                    loadCase == HSRLoadCaseEnum.OSA_2S)
                {
                    string value = string.Empty;
                    // k_a1 and k_a2 are emitted first because several branches build on them. With
                    // f_T = 1.0, f_yB = 0.5 and f_xL = 0.5, k_a1 is about 0.9998.
                    value += "k_a1 = 1.0 + 0.2*(2.0 - f_T) * f_yB*(Math.sin(Math.PI*(0.5 + (f_xL - 0.275) / 0.425)) + 0.09);\n";
                    value += "k_a2 = 1.0 - 2.0*(f_T-0.75) * f_yB*(3.75 - 5.0*f_xL) * Math.sin(Math.PI*(10.0*f_xL - 5.0)/3.0);\n";

                    // Rule versions below 201701 use the uncapped piecewise tables. Later versions
                    // add k_a3 and cap several branches at 1.05.
                    if (ruleVersion < 201701)
                    {
                        // The port-oriented variants (1P, 2P) use the k_a1 family for y >= 0 and
                        // the k_a2 family on the other side. The 1S and 2S variants swap the two
                        // halves.
                        if (loadCase == HSRLoadCaseEnum.OSA_1P || loadCase == HSRLoadCaseEnum.OSA_2P)
                        {
                            value += "if ( " + yToUse + " >= 0 m && f_xL <= 0.275 )\n";
                            value += "   k_a = k_a1 + ( 0.3 * f_T - 1.15 ) * f_yB * Math.cos(Math.PI * ( f_xL - 0.05 ) / 0.45);\n";
                            value += "else if ( " + yToUse + " >= 0 m && 0.275 < f_xL && f_xL <= 0.7 )\n";
                            value += "   k_a = k_a1;\n";
                            value += "else if ( " + yToUse + " >= 0 m && f_xL > 0.7 )\n";
                            value += "   k_a = k_a1 + ( 1.9 * f_T - 2.05 ) * f_yB * Math.cos(Math.PI * ( f_xL - 0.4 ) / 0.6);\n";
                            value += "else if ( f_xL <= 0.35 )\n";
                            value += "   k_a  = 1.0 + 4.0 * ( f_T - 0.75 ) * f_yB + 1.2 * f_yB * Math.cos(Math.PI / 2.0 * ( 5.0 *  f_xL - 0.75 ));\n";
                            value += "else if ( 0.35 < f_xL && f_xL <= 0.65 )\n";
                            value += "   k_a  = k_a2;\n";
                            value += "else\n";
                            value += "   k_a = k_a2 + 36.0 * Math.pow(f_xL - 0.65, 2.0) *  f_yB;\n";
                        }
                        else
                        {
                            value += "if ( " + yToUse + " >= 0 m && f_xL <= 0.35 )\n";
                            value += "   k_a = 1.0 + 4.0 * ( f_T - 0.75 ) * f_yB + 1.2 * f_yB * Math.cos(Math.PI / 2.0 * ( 5.0 * f_xL - 0.75 ));\n";
                            value += "else if ( " + yToUse + " >= 0 m && 0.35 < f_xL && f_xL <= 0.65 )\n";
                            value += "   k_a = k_a2;\n";
                            value += "else if (" + yToUse + " >= 0 m && f_xL  > 0.65)\n";
                            value += "   k_a = k_a2 + 36.0 * Math.pow(f_xL - 0.65, 2.0) * f_yB;\n";
                            value += "else if ( f_xL <= 0.275 )\n";
                            value += "   k_a = k_a1 + ( 0.3 * f_T - 1.15 ) * f_yB * Math.cos(Math.PI * ( f_xL - 0.05 ) / 0.45);\n";
                            value += "else if ( 0.275 < f_xL && f_xL <= 0.7 )\n";
                            value += "   k_a = k_a1;\n";
                            value += "else\n";
                            value += "   k_a = k_a1 + ( 1.9 * f_T - 2.05 ) * f_yB * Math.cos(Math.PI * ( f_xL - 0.4 ) / 0.6);\n";
                        }
                    }
                    else
                    {
                        // k_a3 is the forward-region expression for f_xL <= 0.275. Emitting it
                        // once lets both mirrored tables wrap it in Math.min.
                        value += "k_a3 = k_a1 + (0.3*f_T - 1.15) * f_yB * Math.cos( Math.PI*(f_xL - 0.05)/0.45 );\n";

                        if (loadCase == HSRLoadCaseEnum.OSA_1P || loadCase == HSRLoadCaseEnum.OSA_2P)
                        {
                            value += "if ( " + yToUse + " >= 0 m && f_xL <= 0.275 )\n";
                            value += "   k_a = Math.min(k_a3, 1.05);\n";
                            value += "else if ( " + yToUse + " >= 0 m && f_xL > 0.7 )\n";
                            value += "   k_a = k_a1 + ( 1.9 * f_T - 2.05 ) * f_yB * Math.cos(Math.PI * ( f_xL - 0.4 ) / 0.6);\n";
                            // This bare y >= 0 test catches the remaining 0.275 < f_xL <= 0.7
                            // range, because the two earlier tests have already taken f_xL <=
                            // 0.275 and f_xL > 0.7 on that side.
                            value += "else if ( " + yToUse + " >= 0 m) \n";
                            value += "   k_a = Math.min(k_a1, 1.05);\n";
                            value += "else if ( f_xL <= 0.35 )\n";
                            value += "   k_a  = 1.0 + 4.0 * ( f_T - 0.75 ) * f_yB + 1.2 * f_yB * Math.cos(Math.PI / 2.0 * ( 5.0 *  f_xL - 0.75 ));\n";
                            value += "else if ( f_xL > 0.65 )\n";
                            value += "   k_a = k_a2 + 36.0 * Math.pow(f_xL - 0.65, 2.0) *  f_yB;\n";
                            value += "else\n";
                            value += "   k_a  = k_a2;\n";
                        }
                        else
                        {
                            value += "if ( " + yToUse + " >= 0 m && f_xL <= 0.35 )\n";
                            value += "   k_a = 1.0 + 4.0 * ( f_T - 0.75 ) * f_yB + 1.2 * f_yB * Math.cos(Math.PI / 2.0 * ( 5.0 * f_xL - 0.75 ));\n";
                            value += "else if (" + yToUse + " >= 0 m && f_xL  > 0.65)\n";
                            value += "   k_a = k_a2 + 36.0 * Math.pow(f_xL - 0.65, 2.0) * f_yB;\n";
                            value += "else if ( " + yToUse + " >= 0 m)\n";
                            value += "   k_a = k_a2;\n";
                            value += "else if ( f_xL <= 0.275 )\n";
                            value += "   k_a = Math.min(k_a3, 1.05);\n";
                            value += "else if ( f_xL > 0.7 )\n";
                            value += "   k_a = k_a1 + ( 1.9 * f_T - 2.05 ) * f_yB * Math.cos(Math.PI * ( f_xL - 0.4 ) / 0.6);\n";
                            value += "else\n";
                            value += "   k_a = Math.min(k_a1, 1.05);\n";
                        }
                    }

                    return value;
                }
            }

            return base.GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);
        }

        /// <summary>This method gives the ECMAScript for the constant Kp .</summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="yToUse">The expression for Y ordinate to use.</param>
        /// <returns>An ECMAScript for the constant Kp.</returns>
        protected override string GetScriptForKp(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            // Only non-fatigue OSA cases get the tables below. Every other combination uses the
            // base k_p script.
            if (!isForFatigue)
            {
                if (loadCase == HSRLoadCaseEnum.OSA_1P ||
                    loadCase == HSRLoadCaseEnum.OSA_2P ||
                    loadCase == HSRLoadCaseEnum.OSA_1S ||
                    loadCase == HSRLoadCaseEnum.OSA_2S)
                {
                    string value = string.Empty;

                    // For 1P and 2P, the table with the (1.75 - f_T) and (1.25 - f_T) terms
                    // applies to y >= 0. The 1S and 2S variants apply it to y < 0 and swap in the
                    // other table.
                    if (loadCase == HSRLoadCaseEnum.OSA_1P || loadCase == HSRLoadCaseEnum.OSA_2P)
                    {
                        value += "if (" + yToUse + " >= 0 m && f_xL <= 0.1 )\n";
                        // Example for OSA_1P with y >= 0, f_xL = 0.05, f_T = 1.0 and f_yB = 0.5:
                        // 0.75 - 0.25 + 0.375 * 0.5, so k_p = 0.6875.
                        value += "   k_p =  0.75 - 0.5 * f_yB + (f_T - 1.0 + (1.75 - f_T) * f_yB) *  f_xL / 0.1;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.1 < f_xL && f_xL <= 0.35)\n";
                        value += "   k_p = f_T - 0.25 + (1.25 - f_T) * f_yB + (f_xL - 0.1) / 0.25 * (1.25 - f_T - (1.25 - f_T) * f_yB);\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.35 < f_xL && f_xL <= 0.4)\n";
                        value += "   k_p = 1.0 + (0.25 - 0.5 * f_T + (0.5 * f_T - 0.25) * f_yB) * (f_xL - 0.35) / 0.05;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.4 < f_xL && f_xL <= 0.55)\n";
                        value += "   k_p = 1.25 - 0.5 * f_T + (0.5 * f_T - 0.25) * f_yB + ( 0.25 - 0.5 * f_T + (0.5 * f_T - 0.82) * f_yB ) * (f_xL - 0.4) / 0.15;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.55 < f_xL && f_xL <= 0.85)\n";
                        value += "   k_p = 1.5 - f_T + (f_T - 1.07) * f_yB + (1.5 * f_T - 2.75 + (1.32 - 1.5 * f_T) * f_yB) * (f_xL - 0.55) / 0.3;\n";
                        value += "else if (" + yToUse + " >= 0 m)\n";
                        value += "   k_p = 0.5 * f_T - 1.25 + (0.25 - 0.5 * f_T) * f_yB;\n";
                        value += "else if (f_xL <= 0.1)\n";
                        value += "   k_p = 0.75 + (f_T - 1.0 + (0.35 * f_T - 0.47) * f_yB) * f_xL / 0.1;\n";
                        value += "else if (0.1 < f_xL && f_xL <= 0.35)\n";
                        value += "   k_p = f_T - 0.25 + (0.35 * f_T - 0.47) * f_yB + ( 1.25 - f_T + (2.35 * f_T - 2.73) * f_yB ) * (f_xL - 0.1) / 0.25;\n";
                        value += "else if (0.35 < f_xL && f_xL <= 0.4)\n";
                        value += "   k_p = 1.0 + (2.7 * f_T - 3.2) * f_yB + ( 0.25 - 0.5 * f_T ) * (f_xL - 0.35) / 0.05;\n";
                        value += "else if (0.4 < f_xL && f_xL <= 0.55)\n";
                        value += "   k_p = 1.25 - 0.5 * f_T + (2.7 * f_T - 3.2) * f_yB + ( 0.25 - 0.5 * f_T ) * (f_xL - 0.4) / 0.15;\n";
                        value += "else if (0.55 < f_xL && f_xL <= 0.85)\n";
                        value += "   k_p = 1.5 - f_T + (2.7 * f_T - 3.2) * f_yB + ( 1.5 * f_T - 2.75 + (3.4 - 2.8 * f_T) * f_yB ) * (f_xL - 0.55) / 0.3;\n";
                        value += "else\n";
                        value += "   k_p = 0.5 * f_T - 1.25 + (0.2 - 0.1 * f_T) * f_yB;\n";
                    }
                    else
                    {
                        value += "if (" + yToUse + " >= 0 m && f_xL <= 0.1 )\n";
                        value += "   k_p = 0.75 + (f_T - 1.0 + (0.35 * f_T - 0.47) * f_yB) * f_xL / 0.1;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.1 < f_xL && f_xL <= 0.35)\n";
                        value += "   k_p = f_T - 0.25 + (0.35 * f_T - 0.47) * f_yB + ( 1.25 - f_T + (2.35 * f_T - 2.73) * f_yB ) * (f_xL - 0.1) / 0.25;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.35 < f_xL && f_xL <= 0.4)\n";
                        value += "   k_p = 1.0 + (2.7 * f_T - 3.2) * f_yB + ( 0.25 - 0.5 * f_T ) * (f_xL - 0.35) / 0.05;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.4 < f_xL && f_xL <= 0.55)\n";
                        value += "   k_p = 1.25 - 0.5 * f_T + (2.7 * f_T - 3.2) * f_yB + ( 0.25 - 0.5 * f_T ) * (f_xL - 0.4) / 0.15;\n";
                        value += "else if (" + yToUse + " >= 0 m && 0.55 < f_xL && f_xL <= 0.85)\n";
                        value += "   k_p = 1.5 - f_T + (2.7 * f_T - 3.2) * f_yB + ( 1.5 * f_T - 2.75 + (3.4 - 2.8 * f_T) * f_yB ) * (f_xL - 0.55) / 0.3;\n";
                        value += "else if (" + yToUse + " >= 0 m)\n";
                        value += "   k_p = 0.5 * f_T - 1.25 + (0.2 - 0.1 * f_T) * f_yB;\n";
                        value += "else if (f_xL <= 0.1)\n";
                        value += "   k_p =  0.75 - 0.5 * f_yB + (f_T - 1.0 + (1.75 - f_T) * f_yB) *  f_xL / 0.1;\n";
                        value += "else if (0.1 < f_xL && f_xL <= 0.35)\n";
                        value += "   k_p = f_T - 0.25 + (1.25 - f_T) * f_yB + (f_xL - 0.1) / 0.25 * (1.25 - f_T - (1.25 - f_T) * f_yB);\n";
                        value += "else if (0.35 < f_xL && f_xL <= 0.4)\n";
                        value += "   k_p = 1.0 + (0.25 - 0.5 * f_T + (0.5 * f_T - 0.25) * f_yB) * (f_xL - 0.35) / 0.05;\n";
                        value += "else if (0.4 < f_xL && f_xL <= 0.55)\n";
                        value += "   k_p = 1.25 - 0.5 * f_T + (0.5 * f_T - 0.25) * f_yB + ( 0.25 - 0.5 * f_T + (0.5 * f_T - 0.82) * f_yB ) * (f_xL - 0.4) / 0.15;\n";
                        value += "else if (0.55 < f_xL && f_xL <= 0.85)\n";
                        value += "   k_p = 1.5 - f_T + (f_T - 1.07) * f_yB + (1.5 * f_T - 2.75 + (1.32 - 1.5 * f_T) * f_yB) * (f_xL - 0.55) / 0.3;\n";
                        value += "else\n";
                        value += "   k_p = 0.5 * f_T - 1.25 + (0.25 - 0.5 * f_T) * f_yB;\n";
                    }

                    // Whatever table branch was taken, k_p is finally clamped into [-1.0, 1.0], so
                    // for example 1.3 becomes 1.0 and -1.2 becomes -1.0.
                    value += "k_p = Math.max(k_p, -1.0);\n";
                    value += "k_p = Math.min(k_p, 1.0);\n";

                    return value;
                }
            }

            return base.GetScriptForKp(loadCase, isForFatigue, yToUse);
        }

        /// <summary>
        /// Emits the f_corr formula as executable script statements that read T_lc, L, f_T and C_B.
        /// In the L &gt;= 100 m branch, however, the angle is a number precomputed from draughtTlc
        /// and shipLengthL.
        /// </summary>
        private string GetScriptForFCorr(double draughtTlc, double shipLengthL)
        {
            return "// Coefficients for OSA-1P and OSA-2P load case according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.8]:\n" +
                   "alfa = 25.0 * T_lc / L * 180.0 / Math.PI; \n" +
                   "if (L < 80.0 m)\n" +
                   "   f_corr = (1.08 - 0.18 * f_T) * (1.25 + Math.log(C_B));\n" +
                   "else if (L < 100.0 m)\n" +
                   "   f_corr = (1.08 - 0.18 * f_T) * (1.25 + Math.log(C_B)) * (1.0 - (L / 20.0 m - 4.0) * (1.0 - Math.sin(alfa / 180.0 * Math.PI)));\n" +
                   "else\n" +
                   "   f_corr = (1.08 - 0.18 * f_T) * (1.25 + Math.log(C_B)) * Math.sin(" + (25.0 * draughtTlc / shipLengthL * 180.0 / Math.PI).ToString("0.0###", CultureInfo.InvariantCulture) + " / 180.0 * Math.PI);\n";
        }

        private string GetValueScriptForFCorr(double draughtTlc, double shipLengthL, double fT, double blockCoefficientCb)
        {
            // Only the final f_corr line is executable. The formula lines are written as script
            // comments so that the emitted numeric value can be traced.
            string value = "// Coefficients for OSA-1P and OSA-2P load case according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.3.8]:\n";
            // alfa is 25 * T/L radians expressed in degrees, and the formulas convert it back with
            // alfa / 180 * pi. With T_lc = 15 m and L = 250 m, alfa is about 85.94 degrees and its
            // sine about 0.9975.
            double alfa = 25.0 * draughtTlc / shipLengthL * 180.0 / Math.PI;
            value += "//  alfa = 25.0 * T_lc / L * 180.0 / Math.PI = " + alfa.ToString("0.0###", CultureInfo.InvariantCulture) + " degrees \n";
            value += "//  if (L < 80.0 m)\n";
            value += "//     f_corr = (1.08 - 0.18 * f_T) * (1.25 + Math.log(C_B));\n";
            value += "//  else if (L < 100.0 m)\n";
            value += "//     f_corr = (1.08 - 0.18 * f_T) * (1.25 + Math.log(C_B)) * (1.0 - (L / 20.0 m - 4.0) * (1.0 - Math.sin(alfa / 180.0 * Math.PI)));\n";
            value += "//  else\n";
            value += "//     f_corr = (1.08 - 0.18 * f_T) * (1.25 + Math.log(C_B)) * Math.sin(alfa / 180.0 * Math.PI);\n";

            double fCorr;

            // Branches on the numeric shipLengthL. A zero length takes the first branch, so f_corr
            // stays finite even though alfa itself becomes infinite in the comment line.
            if (shipLengthL < 80.0)
            {
                fCorr = (1.08 - 0.18 * fT) * (1.25 + Math.Log(blockCoefficientCb));
            }
            else if (shipLengthL < 100.0)
            {
                // Between 80 and 100 m the sine term is blended in linearly. At L = 90 m the
                // factor is 1 - 0.5 * (1 - sin(alfa)).
                fCorr = (1.08 - 0.18 * fT) * (1.25 + Math.Log(blockCoefficientCb)) * (1.0 - (shipLengthL / 20.0 - 4.0) * (1.0 - Math.Sin(alfa / 180.0 * Math.PI)));
            }
            else
            {
                // Example with f_T = 1.0, C_B = 0.8 and the alfa above: 0.9 * (1.25 - 0.2231) *
                // 0.9975 gives f_corr of about 0.922.
                fCorr = (1.08 - 0.18 * fT) * (1.25 + Math.Log(blockCoefficientCb)) * Math.Sin(alfa / 180.0 * Math.PI);
            }

            value += "f_corr = " + fCorr.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";

            return value;
        }

        /// <summary>This method gives the ECMAScript for the function Fyz.</summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="yToUse">The expression for Y ordinate to use.</param>
        /// <returns>An ECMAScript for the function Fyz.</returns>
        protected override string GetScriptForFyz(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            string fyzStr = string.Empty;
            if (!isForFatigue)
            {
                // C_x is 1.5 at midship (xToUse = 0.5 * L) and falls to 1.0 at the ends. This line
                // reads the script variable xToUse, not the yToUse parameter.
                fyzStr += "C_x = 1.5 - Math.abs(xToUse - 0.5 * L) / L;\n";
                switch (loadCase)
                {
                    case HSRLoadCaseEnum.HSM_1:
                    case HSRLoadCaseEnum.HSM_2:
                        // HSM and HSA share one expression. At the waterline with C_x = 1.5 and
                        // f_yB = 0.5, f_yz = 1.5 + 0.25 + 1 = 2.75.
                        fyzStr += "f_yz = C_x * z_tmp / T_lc + (2.0 - C_x) * f_yB + 1;\n";
                        break;
                    case HSRLoadCaseEnum.HSA_1:
                    case HSRLoadCaseEnum.HSA_2:
                        fyzStr += "f_yz = C_x * z_tmp / T_lc + (2.0 - C_x) * f_yB + 1;\n";
                        break;
                    case HSRLoadCaseEnum.FSM_1:
                    case HSRLoadCaseEnum.FSM_2:
                        // FSM lowers the z weight by 0.2 and raises the constant to 1.2. With the
                        // same inputs f_yz = 1.3 + 0.25 + 1.2, which is also 2.75 at the waterline
                        // but differs at other depths.
                        fyzStr += "f_yz = (C_x - 0.2) * z_tmp / T_lc + (2.0 - C_x) * f_yB + 1.2;\n";
                        break;
                    default:
                        // For other load cases the C_x line already added to fyzStr is discarded,
                        // because the base builder's script is returned in its place.
                        return base.GetScriptForFyz(loadCase, isForFatigue, yToUse);
                }
            }
            else
            {
                // Fatigue requests use the base f_yz for every load case.
                return base.GetScriptForFyz(loadCase, isForFatigue, yToUse);
            }

            return fyzStr;
        }

        /// <summary>This method gives the ECMAScript for the factor lambda.</summary>
        /// <param name="loadCase">The load case.</param>
        /// <param name="isForFatigue">True: if these load cases are needed for fatigue.</param>
        /// <param name="fT">The fT value.</param>
        /// <param name="shipLengthL">The ship length L ( in meter ).</param>
        /// <param name="wavePeriodTr">The wave period Tr.</param>
        /// <param name="lambda">The factor lambda ( in meter ).</param>
        /// <returns>An ECMAScript for the factor lambda.</returns>
        protected override string GetScriptForLambda(HSRLoadCaseEnum loadCase, bool isForFatigue, double fT, double shipLengthL, double wavePeriodTr, out double lambda)
        {
            string lambdaStr = string.Empty;
            // lambda is set to zero first so the out parameter is assigned on every path before
            // the switch.
            lambda = 0.0;
            switch (loadCase)
            {
                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_2P:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2S:
                    lambdaStr += "lambda = 0.2 * (1.0 + 2.0 * f_T) * L_0;\n";
                    // The script line uses L_0, while the out value is computed from shipLengthL
                    // as passed. With f_T = 0.9 and shipLengthL = 200, the out value is 0.2 * 2.8
                    // * 200 = 112.
                    lambda = 0.2 * (1.0 + 2.0 * fT) * shipLengthL;
                    break;

                default:
                    // Every non-BSP case, including BSR, takes both its script line and its out
                    // value from the base implementation.
                    return base.GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, wavePeriodTr, out lambda);
            }

            return lambdaStr;
        }
        #endregion
    }
}
