/*
 * Builds, as plain text, a unit-aware script that computes the wave pressure P_w at a hull point
 * for the HSR load cases, together with the coefficient blocks it needs. Each pressure method
 * takes the script accumulated so far and appends coefficient lines from helpers, some overridden
 * here and the rest inherited. It then computes the pressure once at the waterline to get a water
 * head, again at the point, and returns the longer string. No C# state is kept between calls.
 * Names this file reads but never assigns, such as f_ps, f_T, T_lc, rho and g, must be set by
 * earlier script text.
 */
namespace GALDALOR.ShipRules.HSR
{
    using System;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.Nauticus.Hull.Model;
    using GALDALOR.ShipRules.Common;
    using static GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum;

    /// <summary>
    /// Sea pressure script generation specifically for HSR rules (Bc&amp;Ot).
    /// </summary>
    internal class HSRFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        /// <summary>
        /// Add off-shore factor
        /// </summary>
        /// <returns></returns>
        public override string AddOffshoreFactor(double yCenterLineInGeniE, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef,
            bool isForFatigue, string offShoreFactorName)
        {
            // Emits no script text and ignores every argument, so callers that concatenate the
            // result add nothing here; in this class the offshore term reaches the pressure
            // formulas through the offShoreFactorMultiply prefix passed to each pressure method.
            return string.Empty;
        }

        /// <summary>
        /// Get script for HSM, HSA, FSM and PW
        /// </summary>
        /// <param name="shipHM"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="shipLengthL"></param>
        /// <param name="shipRuleLengthL0"></param>
        /// <param name="blockCoefficientCb"></param>
        /// <param name="fT"></param>
        /// <param name="ruleVersion"></param>
        /// <param name="isForFatigue"></param>
        /// <param name="serviceCode"></param>
        /// <param name="isOffshoreShip"></param>
        /// <param name="yToUse"></param>
        /// <param name="zToUse"></param>
        /// <param name="offShoreFactorMultiply"></param>
        /// <param name="jsString"></param>
        /// <returns></returns>
        public override string GetScriptForHsmHsaFsmPw(Ship shipHM, HSRLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0,
            double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode,
            bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // Appends to the caller's script rather than replacing it, so the returned string is
            // the whole script so far; a null jsString interpolates as empty. The header names the
            // load case through the enum's ToString.
            jsString = $"{jsString}// Coefficients for {loadCase.ToString()} load case according to CSR Bc&Ot Pt.1 Ch.4 Sec.5:\n";
            double rollAngle;
            double pcS = 0.0;
            string pfBeta = "f_Beta";
            string pfp = "f_p";
            // Strength and fatigue use different leading factors. Strength emits f_Beta from the
            // heading table and f_nl, while fatigue emits the operational factor f_p instead. The
            // pressure lines below pick pfBeta or pfp to match, so both places must change
            // together.
            if (!isForFatigue)
            {
                // The false argument selects the strength table; this call only runs inside the
                // strength branch.
                jsString += GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, false);

                jsString += GetScriptForFnl(loadCase, loadScenario);
            }
            else
                jsString += GetScriptForFp(loadCase);

            // f_h, k_a, k_p and lambda are emitted in both modes; k_a and k_p fall through to the
            // base implementation unless the load case is an OSA one.
            jsString += GetScriptForFh(loadCase, isForFatigue);
            jsString += GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);
            jsString += GetScriptForKp(loadCase, isForFatigue, yToUse);
            // lambda feeds the square-root term built next, so this block has to come before any
            // pressure line that uses sq.
            jsString += GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, pcS, out rollAngle);

            // sq is a script expression, not a number, and is pasted textually into both pressure
            // lines. Example: L_0 = 200 m, lambda = 100 m and L = 200 m give sqrt(175 / 200),
            // about 0.935.
            string sq = GetSquareRootFormula(loadCase);
            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            // z_tmp is set to the draught T_lc ahead of the first f_yz block and to zToUse ahead
            // of the second, so the same f_yz lines are emitted once for the waterline and once
            // for the point; each assignment must stay directly ahead of its f_yz call.
            jsString += $"z_tmp = T_lc;\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // offShoreFactorMultiply is pasted right before the first factor with no operator of
            // its own, so it has to be empty or end in a multiplication sign for the line to
            // parse. The trailing * 1.0 kN/m2 gives the product its pressure unit.
            if (!isForFatigue)
                jsString += $"P_HS_WL = {offShoreFactorMultiply}{pfBeta} * f_ps * f_nl * f_h * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            else
                jsString += $"P_HS_WL = {offShoreFactorMultiply}{pfp} * f_h * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";

            // For HSM_1, HSA_1 and FSM_1 the pressure is negated before clamping; every other case
            // uses it as is. Clamping keeps P_W_WL at zero or above, e.g. P_HS_WL = 30 kN/m2 gives
            // 0 for HSM_1 and 30 for HSM_2.
            switch (loadCase)
            {
                case HSM_1:
                case HSA_1:
                case FSM_1:
                    jsString += $"P_W_WL = Math.max(-P_HS_WL, 0.0 kN/m2);\n";
                    break;
                default:
                    jsString += $"P_W_WL = Math.max(P_HS_WL, 0.0 kN/m2);\n";
                    break;
            }

            jsString += $"// Water head equivalent to the pressure at waterline according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            // h_W turns the waterline pressure into a height of water above T_lc over which the
            // pressure runs out. Example: P_W_WL = 20.1 kN/m2 with rho * g about 10.05 kN/m3 gives
            // h_W near 2 m. A zero P_W_WL gives h_W = 0, so nothing is applied above the
            // waterline.
            jsString += $"h_W = P_W_WL / rho / g;\n";
            jsString += $"// Hydrodynamic pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.5:\n";
            jsString += $"z_tmp = {zToUse};\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // Same formula as the waterline line, but z_tmp has moved to the point, so only f_yz
            // can differ between P_HS_WL and P_HS.
            if (!isForFatigue)
                jsString += $"P_HS = {offShoreFactorMultiply}{pfBeta} * f_ps * f_nl * f_h * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            else
                jsString += $"P_HS = {offShoreFactorMultiply}{pfp} * f_h * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";

            // The emitted if/else chain picks one of three regimes by height. At or below T_lc the
            // pressure is the signed value, but never below rho * g * (z - T_lc), which is zero or
            // negative there. For example, 2 m below the waterline the floor is -2 * rho * g.
            jsString += $"if ( {zToUse} <= T_lc )\n";
            // Uses the same case list as the waterline switch, so at z = T_lc this branch gives
            // exactly P_W_WL and the pressure has no jump where the next branch takes over.
            switch (loadCase)
            {
                case HSM_1:
                case HSA_1:
                case FSM_1:
                    jsString += $"   P_w = Math.max(-P_HS, rho * g * ({zToUse} - T_lc));\n";
                    break;
                default:
                    jsString += $"   P_w = Math.max(P_HS, rho * g * ({zToUse} - T_lc));\n";
                    break;
            }

            // Above the waterline the pressure falls linearly from P_W_WL to zero. Strength uses
            // slope rho * g over a band of h_W. Fatigue halves the slope and doubles the band, so
            // both reach zero at the band top. Example: T_lc = 10 m, h_W = 2 m, P_W_WL = 20.1
            // kN/m2. At z = 11 m strength gives about 10.05 and fatigue about 15.1. They reach
            // zero at 12 m and 14 m respectively.
            if (!isForFatigue)
            {
                jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= h_W + T_lc )\n";
                jsString += $"   P_w = P_W_WL - rho * g * ({zToUse} - T_lc);\n";
            }
            else
            {
                jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= 2.0 * h_W + T_lc )\n";
                jsString += $"   P_w = P_W_WL - 0.5 * rho * g * ({zToUse} - T_lc);\n";
            }
            // Points above the band, and any z the earlier conditions do not catch, get zero
            // pressure.
            jsString += $"else\n";
            jsString += $"   P_w = 0.0 kN/m2;\n";
            return jsString;
        }

        /// <summary>
        /// Get script for BSP and PV
        /// </summary>
        /// <param name="shipHM"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="shipLengthL"></param>
        /// <param name="shipRuleLengthL0"></param>
        /// <param name="draughtTlc"></param>
        /// <param name="draughtTsc"></param>
        /// <param name="blockCoefficientCb"></param>
        /// <param name="fT"></param>
        /// <param name="ruleVersion"></param>
        /// <param name="isForFatigue"></param>
        /// <param name="serviceCode"></param>
        /// <param name="isOffshoreShip"></param>
        /// <param name="rollPeriodTr"></param>
        /// <param name="isPartialAnalysis"></param>
        /// <param name="isContainerShip"></param>
        /// <param name="yToUse"></param>
        /// <param name="zToUse"></param>
        /// <param name="offShoreFactorMultiply"></param>
        /// <param name="jsString"></param>
        /// <returns></returns>
        public override string GetScriptForBspPw(Ship shipHM, HSRLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0,
            double draughtTlc, double draughtTsc, double blockCoefficientCb,
            double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip,
            double rollPeriodTr, bool isPartialAnalysis, bool isContainerShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // Same structure as GetScriptForHsmHsaFsmPw, with three differences: there is no f_h,
            // k_a or k_p, a fixed 4.5 multiplier is used, and rollPeriodTr is passed to the lambda
            // block.
            jsString = $"{jsString}// Coefficients for {loadCase.ToString()} load case according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.6]:\n";
            double rollAngle;

            string pfBeta = "f_Beta";
            string pfp = "f_p";
            // As in the other methods, strength emits f_Beta and f_nl and fatigue emits f_p; the
            // pfBeta and pfp names below must match what is emitted here.
            if (!isForFatigue)
            {
                jsString += GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, false);

                jsString += GetScriptForFnl(loadCase, loadScenario);
            }
            else
                jsString += GetScriptForFp(loadCase);

            // Lambda is the only shape coefficient emitted here, which is why the pressure lines
            // below reference f_yz, C_w and sq but no k_a or k_p.
            jsString += GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out rollAngle);

            string sq = GetSquareRootFormula(loadCase);
            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            jsString += $"z_tmp = T_lc;\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // Example: with f_Beta = 0.8 (BSP in extreme sea, from the heading table) and f_ps,
            // f_nl and f_yz all 1, the factor ahead of C_w * sq is 4.5 * 0.8 = 3.6.
            if (!isForFatigue)
                jsString += $"P_BSP_WL = {offShoreFactorMultiply}4.5 * {pfBeta} * f_ps * f_nl * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            else
                jsString += $"P_BSP_WL = {offShoreFactorMultiply}4.5 * {pfp} * f_yz * C_w * {sq} * 1.0 kN/m2;\n";

            // The sign rule is the reverse of the HSM group. BSP_1P and BSP_1S keep the positive
            // pressure, and every other case handled here is negated before clamping.
            if (loadCase == BSP_1P || loadCase == BSP_1S)
                jsString += $"P_W_WL = Math.max(P_BSP_WL, 0.0 kN/m2);\n";
            else
                jsString += $"P_W_WL = Math.max(-P_BSP_WL, 0.0 kN/m2);\n";

            jsString += $"// Water head equivalent to the pressure at waterline according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            jsString += $"h_W = P_W_WL / rho / g;\n";
            jsString += $"// Hydrodynamic pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.6]:\n";
            jsString += $"z_tmp = {zToUse};\n";
            // z_tmp is reset to the point just before this second f_yz block, so P_BSP differs
            // from P_BSP_WL only through f_yz.
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            if (!isForFatigue)
                jsString += $"P_BSP = {offShoreFactorMultiply}4.5 * {pfBeta} * f_ps * f_nl * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            else
                jsString += $"P_BSP = {offShoreFactorMultiply}4.5 * {pfp} * f_yz * C_w * {sq} * 1.0 kN/m2;\n";

            jsString += $"if ( {zToUse} <= T_lc )\n";
            // Same case test as the waterline line, so P_w at z = T_lc equals P_W_WL.
            if (loadCase == BSP_1P || loadCase == BSP_1S)
                jsString += $"   P_w = Math.max(P_BSP, rho * g * ({zToUse} - T_lc));\n";
            else
                jsString += $"   P_w = Math.max(-P_BSP, rho * g * ({zToUse} - T_lc));\n";

            // The band above the waterline follows the same rule as in GetScriptForHsmHsaFsmPw:
            // h_W with full slope for strength, or 2 * h_W with half slope for fatigue.
            if (!isForFatigue)
            {
                jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= h_W + T_lc )\n";
                jsString += $"   P_w = P_W_WL - rho * g * ({zToUse} - T_lc);\n";
            }
            else
            {
                jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= 2.0 * h_W + T_lc )\n";
                jsString += $"   P_w = P_W_WL - 0.5 * rho * g * ({zToUse} - T_lc);\n";
            }
            jsString += $"else\n";
            jsString += $"   P_w = 0.0 kN/m2;\n";
            return jsString;
        }

        /// <summary>
        /// Get script for OST and PV
        /// </summary>
        /// <param name="shipHM"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="shipLengthL"></param>
        /// <param name="shipRuleLengthL0"></param>
        /// <param name="moldedBreadthB"></param>
        /// <param name="blockCoefficientCb"></param>
        /// <param name="fT"></param>
        /// <param name="ruleVersion"></param>
        /// <param name="isForFatigue"></param>
        /// <param name="serviceCode"></param>
        /// <param name="isOffshoreShip"></param>
        /// <param name="hasBilgeKeel"></param>
        /// <param name="kr"></param>
        /// <param name="rollPeriodTr"></param>
        /// <param name="yToUse"></param>
        /// <param name="zToUse"></param>
        /// <param name="offShoreFactorMultiply"></param>
        /// <param name="jsString"></param>
        /// <returns></returns>
        public override string GetScriptForOstPw(Ship shipHM, HSRLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0,
            double moldedBreadthB,
            double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel,
            double kr, double rollPeriodTr,
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // OST omits f_Beta and f_h. Strength scales by f_ps and f_nl, fatigue replaces both
            // with f_p, and 1.38 is the fixed multiplier.
            jsString = $"{jsString}// Coefficients for {loadCase.ToString()} load case according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.7]:\n";
            double rollAngle;
            string pfp = "f_p";
            if (!isForFatigue)
                jsString += GetScriptForFnl(loadCase, loadScenario);
            else
                jsString += GetScriptForFp(loadCase);

            // For OST cases k_a and k_p come from the base class, because this class's overrides
            // only handle the OSA cases.
            jsString += GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);
            jsString += GetScriptForKp(loadCase, isForFatigue, yToUse);
            jsString += GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out rollAngle);

            string sq = GetSquareRootFormula(loadCase);
            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            jsString += $"z_tmp = T_lc;\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            if (!isForFatigue)
                jsString += $"P_OST_WL = {offShoreFactorMultiply}1.38 * f_ps * f_nl * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            else
                jsString += $"P_OST_WL = {offShoreFactorMultiply}1.38 * {pfp} * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";

            // OST_1P and OST_1S keep the positive value, and the other OST cases are negated
            // before clamping.
            if (loadCase == OST_1P || loadCase == OST_1S)
                jsString += $"P_W_WL = Math.max(P_OST_WL, 0.0 kN/m2);\n";
            else
                jsString += $"P_W_WL = Math.max(-P_OST_WL, 0.0 kN/m2);\n";

            jsString += "// Water head equivalent to the pressure at waterline according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            jsString += $"h_W = P_W_WL / rho / g;\n";
            jsString += $"// Hydrodynamic pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.7]:\n";
            jsString += $"z_tmp = {zToUse};\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            if (!isForFatigue)
                jsString += $"P_OST = {offShoreFactorMultiply}1.38 * f_ps * f_nl * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            else
                jsString += $"P_OST = {offShoreFactorMultiply}1.38 * {pfp} * k_a * k_p * f_yz * C_w * {sq} * 1.0 kN/m2;\n";
            jsString += $"if ( {zToUse} <= T_lc )\n";

            // Same case test as the waterline line, so the pressure is continuous at T_lc.
            if (loadCase == OST_1P || loadCase == OST_1S)
                jsString += $"   P_w = Math.max(P_OST, rho * g * ({zToUse} - T_lc));\n";
            else
                jsString += $"   P_w = Math.max(-P_OST, rho * g * ({zToUse} - T_lc));\n";

            // Strength runs out over h_W at full slope; fatigue runs out over 2 * h_W at half
            // slope, both ending at zero.
            if (!isForFatigue)
            {
                jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= h_W + T_lc )\n";
                jsString += $"   P_w = P_W_WL - rho * g * ({zToUse} - T_lc);\n";
            }
            else
            {
                jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= 2.0 * h_W + T_lc )\n";
                jsString += $"   P_w = P_W_WL - 0.5 * rho * g * ({zToUse} - T_lc);\n";
            }
            jsString += $"else\n";
            jsString += $"   P_w = 0.0 kN/m2;\n";
            return jsString;
        }

        /// <summary>
        /// Get script for OSA and PV
        /// </summary>
        /// <param name="shipHM"></param>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="shipLengthL"></param>
        /// <param name="shipRuleLengthL0"></param>
        /// <param name="moldedBreadthB"></param>
        /// <param name="draughtTlc"></param>
        /// <param name="blockCoefficientCb"></param>
        /// <param name="fT"></param>
        /// <param name="ruleVersion"></param>
        /// <param name="isForFatigue"></param>
        /// <param name="serviceCode"></param>
        /// <param name="isOffshoreShip"></param>
        /// <param name="hasBilgeKeel"></param>
        /// <param name="kr"></param>
        /// <param name="rollPeriodTr"></param>
        /// <param name="yToUse"></param>
        /// <param name="zToUse"></param>
        /// <param name="offShoreFactorMultiply"></param>
        /// <param name="jsString"></param>
        /// <returns></returns>
        public override string GetScriptForOsaPw(Ship shipHM, HSRLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0,
            double moldedBreadthB, double draughtTlc,
            double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel,
            double kr, double rollPeriodTr,
            string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // Unlike the other three pressure methods, the OSA script does not branch on
            // isForFatigue. It always emits f_nl, uses f_ps and f_nl in the pressure and applies
            // the full-slope band above the waterline. isForFatigue still reaches the k_a, k_p,
            // lambda and f_yz helpers, and the OSA k_a and k_p tables here are only emitted when
            // it is false.
            jsString = $"{jsString}// Coefficients for {loadCase.ToString()} load case according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.8]:\n";
            jsString += GetScriptForFnl(loadCase, loadScenario);
            jsString += GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);
            jsString += GetScriptForKp(loadCase, isForFatigue, yToUse);
            double rollAngle;
            jsString += GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out rollAngle);
            // sq is the same expression for every load case; lambda must already be defined by the
            // block above.
            string sq = GetSquareRootFormula(loadCase);
            jsString += "// Hydrodynamic pressure in water line (z = T_lc):\n";
            jsString += $"z_tmp = T_lc;\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);

            // The extra (1.0 + 0.5*f_T) term grows with f_T. Example: f_T = 1 gives 1.5, so with
            // every other factor at 1 the multiplier is 0.81 * 1.5 = 1.215.
            jsString += $"P_OSA_WL = {offShoreFactorMultiply}0.81 * f_ps * f_nl * k_a * k_p * f_yz * C_w * {sq} * (1.0 + 0.5*f_T) * 1.0 kN/m2;\n";
            // OSA_1P and OSA_1S keep the positive value, and the other OSA cases are negated
            // before clamping to zero.
            if (loadCase == OSA_1P || loadCase == OSA_1S)
                jsString += $"P_W_WL = Math.max(P_OSA_WL, 0.0 kN/m2);\n";
            else
                jsString += $"P_W_WL = Math.max(-P_OSA_WL, 0.0 kN/m2);\n";

            jsString += $"// Water head equivalent to the pressure at waterline according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";

            jsString += $"h_W = P_W_WL / rho / g;\n";
            jsString += $"// Hydrodynamic pressure according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.8]:\n";
            jsString += $"z_tmp = {zToUse};\n";
            jsString += GetScriptForFyz(loadCase, isForFatigue, yToUse);
            jsString += $"P_OSA = {offShoreFactorMultiply}0.81 * f_ps * f_nl * k_a * k_p * f_yz * C_w * {sq} * (1.0 + 0.5*f_T) * 1.0 kN/m2;\n";
            jsString += $"if ( {zToUse} <= T_lc )\n";
            // Same case test as the waterline line, so the branch meets P_W_WL at z = T_lc.
            if (loadCase == OSA_1P || loadCase == OSA_1S)
                jsString += $"   P_w = Math.max(P_OSA, rho * g * ({zToUse} - T_lc));\n";
            else
                jsString += $"   P_w = Math.max(-P_OSA, rho * g * ({zToUse} - T_lc));\n";

            // Only the strength-style band is emitted: a linear fall to zero over h_W above T_lc.
            jsString += $"else if ( T_lc < {zToUse} && {zToUse} <= h_W + T_lc )\n";
            jsString += $"   P_w = P_W_WL - rho * g * ({zToUse} - T_lc);\n";
            jsString += $"else\n";
            jsString += $"   P_w = 0.0 kN/m2;\n";
            return jsString;
        }

        /// <summary>
        /// Calculate square root transform for pressure
        /// </summary>
        /// <param name="loadCase"></param>
        /// <returns></returns>
        protected override string GetSquareRootFormula(HSRLoadCaseEnum loadCase)
        {
            // Returns the same expression for every load case. It is evaluated in the script, so
            // L_0, lambda and L must be defined there first; lambda comes from the
            // GetScriptForLambda block.
            return "Math.sqrt((L_0 + lambda - 125 m) / L)";
        }

        /// <summary>
        /// Formula to evaluate operational factor for fatigue
        /// </summary>
        /// <param name="loadCase">Load case</param>
        /// <returns>Script</returns>
        public override string GetScriptForFp(HSRLoadCaseEnum loadCase)
        {
            // f_fa is fixed at 0.9 and reassigned on every call, and each f_p line below
            // multiplies it.
            string jsS = "// Fatigue operational factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.3:\n";
            jsS += "f_fa = 0.9;\n";

            // BSR, BSP and OST cases each have their own formula, and any other load case, such as
            // HSM, HSA, FSM or OSA, uses the L-based default. Dividing by 1.0 m strips the length
            // unit, so f_p is a pure number.
            switch (loadCase)
            {
                case BSR_1P:
                case BSR_2P:
                case BSR_1S:
                case BSR_2S:
                    jsS += "f_p = f_fa * (0.21 + 0.04 * f_T - (12.0 * f_T - 2.0) * B * 0.0001 / 1.0 m);\n";
                    break;
                case BSP_1P:
                case BSP_2P:
                case BSP_1S:
                case BSP_2S:
                    // This formula uses neither B nor L. Example: f_T = 1 gives 0.9 * (0.2 +
                    // 0.024) = 0.2016.
                    jsS += "f_p = f_fa * (0.2 + (8.0 + 16.0 * f_T) * 0.001);\n";
                    break;
                case OST_1P:
                case OST_2P:
                case OST_1S:
                case OST_2S:
                    // Example: f_T = 1 and B = 32 m give 0.9 * (0.23 + 3 * 32 * 0.0001) = 0.9 *
                    // 0.2396, about 0.2156.
                    jsS += "f_p = f_fa * ((0.25 - 0.02 * f_T) + (12.0 * f_T - 9.0) * B * 0.0001 / 1.0 m);\n";
                    break;
                default:
                    // Example: f_T = 1 and L = 200 m give 0.9 * (0.23 + 2 * 200 * 0.00001) = 0.9 *
                    // 0.234 = 0.2106.
                    jsS += "f_p = f_fa * (0.21 + 0.02 * f_T + (6.0 - 4.0 * f_T) * L * 0.00001 / 1.0 m);\n";
                    break;
            }

            return jsS;
        }

        /// <summary>
        /// Emits the roll angle as script text. hasBilgeKeel and isForFatigue choose what is
        /// written, while breadth, f_T and roll period enter through the script variables B, f_T
        /// and T_r.
        /// </summary>
        protected override string GetScriptForRollAngle(double moldedBreadthB, bool hasBilgeKeel, double fT, double wavePeriodTr, bool isForFatigue, double? userSpecifiedRollAngle, bool isOffshoreBwExchange)
        {
            string jsP = "";

            // Without a bilge keel f_BK rises from 1.0 to 1.2, which makes the roll angle 20%
            // larger.
            double f_BK = 1.0;
            if (!hasBilgeKeel)
                f_BK = 1.2;
            // Fatigue derives its own factor from f_T and B with f_fa = 0.9. Strength reuses f_ps,
            // which the script must define before this block.
            if (isForFatigue)
            {
                // Formatting with "0.0###" and the invariant culture writes a dot decimal
                // separator and at least one decimal, e.g. 0.9 or 1.2, whatever the machine's
                // locale.
                jsP += "f_fa = " + 0.9.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ";\n";
                jsP += "f_p_rollAngle = f_fa * (0.23 - 4.0 * f_T * B * 0.0001 / 1.0 m);\n";
            }
            else
            {
                jsP += "f_p_rollAngle = f_ps;\n";
            }
            jsP += "f_BK = " + f_BK.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ";\n";
            // Example: T_r = 10 s, B = 32 m, f_p_rollAngle = 1 and f_BK = 1.2 give 9000 * 1.0 *
            // 1.2 / (107 * pi), about 32.1.
            jsP += "rollAngle =  9000 * (1.25 - 0.025 * T_r / 1.0 s) * f_p_rollAngle * f_BK / ((B / 1.0 m + 75.0) * Math.PI );\n";
            return jsP;
        }

        /// <summary>
        /// Get heading correction factor f_Beta according to CSR Bc&amp;Ot Pt.1 Ch.4 Sec.4 Symbols
        /// </summary>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="isForFatigue"></param>
        /// <returns></returns>
        double GetHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            // Returns a plain number rather than script text;
            // GetScriptForHeadingCorrectionFactorFBeta formats it into a script line.
            double f_Beta = 1.0;//assigning 1.0 as defualt 

            // In fatigue mode the factor is 1.0 before any load-case check runs.
            if (isForFatigue)
            {
                f_Beta = 1.0;
                return f_Beta;
            }

            // Only the extreme-sea scenario changes the factor: 1.05 for HSM and FSM cases, and
            // 0.8 for BSR and BSP cases. Every other combination, including the third branch, ends
            // at 1.0. For example, BSP_1P in Harbour_SD gives 1.0.
            if ((HSM_1 == loadCase || HSM_2 == loadCase || FSM_1 == loadCase || FSM_2 == loadCase) && loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD)
            {
                f_Beta = 1.05;
            }
            else if ((BSR_1P == loadCase || BSR_2P == loadCase || BSR_1S == loadCase || BSR_2S == loadCase
                || BSP_1P == loadCase || BSP_2P == loadCase || BSP_1S == loadCase || BSP_2S == loadCase)
                && loadScenario == CSRHLoadScenarioEnum.ExtremeSea_SD)
            {
                f_Beta = 0.8;
            }
            else if ((HSA_1 == loadCase || HSA_2 == loadCase || loadScenario == CSRHLoadScenarioEnum.BWExchange_SD || loadScenario == CSRHLoadScenarioEnum.Harbour_SD || loadScenario == CSRHLoadScenarioEnum.BWExchange_SD)
                )
            {
                f_Beta = 1.0;
            }

            return f_Beta;

        }

        /// <summary>
        /// GetScript for heading correction factor according to CSR Bc&amp;Ot Pt.1 Ch.4 Sec.4 Symbols
        /// </summary>
        /// <param name="loadCase"></param>
        /// <param name="loadScenario"></param>
        /// <param name="isForFatigue"></param>
        /// <returns></returns>
        public override string GetScriptForHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase,
            CSRHLoadScenarioEnum loadScenario, bool isForFatigue)
        {
            // The callers in this file pass false, so the strength table applies. "0.0###" with
            // the invariant culture writes 1.05, 0.8 or 1.0 with a dot separator.
            double f_Beta = GetHeadingCorrectionFactorFBeta(loadCase, loadScenario, isForFatigue);

            string jsP = "// Heading correction factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.4 Symbols:\n";
            jsP += "f_Beta = " + f_Beta.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + ";\n";
            return jsP;
        }

        /// <summary>
        /// GetScript for sea pressure coefficient f_ps according to CSR Bc&amp;Ot Pt.1 Ch.4 Sec.3 (Strength Assessment) Symbols
        /// </summary>
        /// <param name="loadScenario"></param>
        /// <param name="serviceCode"></param>
        /// <param name="isOffshore"></param>
        /// <returns></returns>
        public override string GetScriptForFps(CSRHLoadScenarioEnum loadScenario, RestrictedServiceTypes serviceCode = RestrictedServiceTypes.none, bool isOffshore = false)
        {
            string jsP = "// Coefficient for strength assessment according to CSR Bc&Ot Pt.1 Ch.4 Sec.3 Symbols:\n";

            // The output depends on the load scenario alone. Any scenario not listed falls back to
            // 1.0, the same as extreme sea.
            switch (loadScenario)
            {
                case CSRHLoadScenarioEnum.ExtremeSea_SD:
                    jsP += "f_ps = 1.0;\n";
                    break;
                case CSRHLoadScenarioEnum.BWExchange_SD:
                    jsP += "f_ps = 0.8;\n";
                    break;
                case CSRHLoadScenarioEnum.Harbour_SD:
                    jsP += "f_ps = 0.4;\n";
                    break;
                default:
                    jsP += "f_ps = 1.0;\n";
                    break;
            }

            return jsP;
        }

        /// <summary>
        /// Overrides k_a only for the four OSA load cases in strength mode; fatigue and every other
        /// load case get the base class text.
        /// </summary>
        protected override string GetScriptForKa(HSRLoadCaseEnum loadCase, bool isForFatigue, double blockCoefficientCb, int ruleVersion, string yToUse)
        {
            if (!isForFatigue)
            {
                if ((loadCase == OSA_1P) || (loadCase == OSA_2P) || (loadCase == OSA_1S) || (loadCase == OSA_2S))
                {
                    string jsP = "";

                    // A_factor is emitted once and used by the f_xL >= 0.8 branches. Example: f_T
                    // = 1 and f_xL = 0.9 give 22 - 15 + 3 * (2.2 - 0.25) = 12.85.
                    jsP += "A_factor =  22.0 - 15.0 * f_T + 3.0 * (22.0 * (f_xL - 0.8) - 0.25 * (2.0 - f_T));\n";
                    // The P and S tables use the same formulas with the y >= 0 and y < 0 halves
                    // swapped: what OSA_1P and OSA_2P apply for y >= 0, OSA_1S and OSA_2S apply
                    // for y < 0, and the other way round.
                    if (loadCase == OSA_1P || loadCase == OSA_2P)
                    {
                        // The emitted chain is tested top-down and boundary values go to the first
                        // match, so f_xL = 0.2 uses this formula. Example for OSA_1P with y >= 0,
                        // f_T = 1, f_xL = 0.1 and f_yB = 0.5: 1 + 3 * 1 * 0.5 * 0.5 = 1.75.
                        jsP += $"if ({yToUse} >= 0 m && f_xL <= 0.2)\n";
                        jsP += $"   k_a = 1.0 + 3.0 * (2.0 - f_T) * (1.0 - 5.0 * f_xL) * (1 - f_yB);\n";

                        jsP += $"else if ({yToUse} >= 0 m && f_xL >= 0.8)\n";
                        jsP += $"   k_a = 1.0 + (f_xL - 0.8) * (1.0 - f_yB) * A_factor;\n";

                        // On the y >= 0 side, k_a stays at 1.0 for f_xL between 0.2 and 0.8.
                        jsP += $"else if ({yToUse} >= 0 m)\n";
                        jsP += $"   k_a = 1.0;\n";

                        // From here on y is negative, so these branches only test f_xL.
                        jsP += $"else if (f_xL <= 0.2)\n";
                        jsP += $"   k_a = 1.0 + 3.0 * (2.0 - f_T) * (1.0 - 5.0 * f_xL) + ((28.0 * f_xL - 5.0) + 3.0 * f_T * (1.0 - 5.0 * f_xL)) * f_yB;\n";

                        jsP += $"else if (0.2 < f_xL && f_xL <= 0.5)\n";
                        jsP += $"   k_a = 1.0 + (1.0 - 2.0 * f_xL) * f_yB;\n";

                        jsP += $"else if (0.5 < f_xL && f_xL <= 0.8)\n";
                        jsP += $"   k_a = 1.0 + 1.5 * (2.0 * f_xL - 1.0) * f_yB;\n";

                        // The last branch covers y < 0 with f_xL above 0.8.
                        jsP += $"else\n";
                        jsP += $"   k_a = 1.0 + (1.5 * (2 * f_xL - 1.0) - (f_xL - 0.8) * A_factor) * f_yB + (f_xL - 0.8) * A_factor;\n";
                    }
                    else
                    {
                        // Starboard OSA cases start with the y >= 0 side, using the formulas the
                        // port cases apply for y < 0.
                        jsP += $"if ({yToUse} >= 0 m && f_xL <= 0.2)\n";
                        jsP += $"   k_a = 1.0 + 3.0 * (2.0 - f_T) * (1.0 - 5.0 * f_xL) + ((28 * f_xL - 5.0) + 3.0 * f_T * (1.0 - 5.0 * f_xL)) * f_yB;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.2 < f_xL && f_xL <= 0.5)\n";
                        jsP += $"   k_a = 1.0 + (1.0 - 2.0 * f_xL) * f_yB;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.5 < f_xL && f_xL <= 0.8)\n";
                        jsP += $"   k_a = 1.0 + 1.5 * (2.0 * f_xL - 1.0) * f_yB;\n";

                        jsP += $"else if ({yToUse} >= 0 m && f_xL >= 0.8)\n";
                        jsP += $"   k_a = 1.0 + (1.5 * (2.0 * f_xL - 1.0) - (f_xL - 0.8) * A_factor) * f_yB + (f_xL - 0.8) * A_factor;\n";

                        // For y < 0 the starboard cases switch to the port y >= 0 formulas,
                        // including the constant 1.0 for f_xL between 0.2 and 0.8.
                        jsP += $"else if (f_xL <= 0.2)\n";
                        jsP += $"   k_a = 1.0 + 3.0 * (2.0 - f_T) * (1.0 - 5.0 * f_xL) * (1.0 - f_yB);\n";

                        jsP += $"else if (f_xL >= 0.8)\n";
                        jsP += $"   k_a = 1.0 + (f_xL - 0.8) * (1.0 - f_yB) * A_factor;\n";

                        jsP += $"else\n";
                        jsP += $"   k_a = 1.0;\n";
                    }

                    return jsP;
                }
            }

            return base.GetScriptForKa(loadCase, isForFatigue, blockCoefficientCb, ruleVersion, yToUse);
        }

        /// <summary>
        ///  Get script for k_p factor according to CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.3.7.2] and [1.3.8.2]
        /// </summary>
        /// <param name="loadCase"></param>
        /// <param name="isForFatigue"></param>
        /// <returns></returns>
        protected override string GetScriptForKp(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            // Uses the same gating as GetScriptForKa: only strength OSA cases get these tables,
            // and everything else goes to the base class.
            if (!isForFatigue)
            {
                if ((loadCase == OSA_1P) || (loadCase == OSA_2P) || (loadCase == OSA_1S) || (loadCase == OSA_2S))
                {
                    string jsP = "";

                    // k_p is piecewise linear in f_xL, with break points at 0.2, 0.4, 0.5, 0.6 and
                    // 0.85. On this y >= 0 branch each segment starts at the value the previous
                    // one ends at. Example with f_T = 1 and f_yB = 0: both formulas at f_xL = 0.2
                    // give 0.75, and f_xL = 0.3 gives 0.75 + 0.25 * 0.5 = 0.875.
                    if (loadCase == OSA_1P || loadCase == OSA_2P)
                    {
                        jsP += $"if ({yToUse} >= 0 m && f_xL <= 0.2 )\n";
                        jsP += $"   k_p = 0.75 - 0.5 * f_yB + (f_T - 1.0 + ( 1.75 - f_T) * f_yB) * f_xL / 0.2;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.2 < f_xL && f_xL <= 0.4)\n";
                        jsP += $"   k_p = f_T - 0.25 + ( 1.25 - f_T ) * f_yB + (1.25 - f_T - ( 1.25 - f_T ) * f_yB ) * (f_xL - 0.2) / 0.2;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.4 < f_xL && f_xL <= 0.5)\n";
                        jsP += $"   k_p = 1.0 + (0.25 - 0.5 * f_T + ( 0.5 * f_T - 0.25 ) * f_yB) * (f_xL - 0.4 ) / 0.1;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.5 < f_xL && f_xL <= 0.6)\n";
                        jsP += $"   k_p = 1.25 - 0.5 * f_T + ( 0.5 * f_T - 0.25 ) * f_yB + (0.25 - 0.5 * f_T + (0.5 * f_T - 0.82 ) * f_yB ) * ( f_xL - 0.5 ) / 0.1;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.6 < f_xL && f_xL <= 0.85)\n";
                        jsP += $"   k_p = 1.5 - f_T + ( f_T - 1.07 ) * f_yB + ( 1.5 * f_T - 2.75 + ( 1.32 - 1.5 * f_T ) * f_yB ) * (f_xL - 0.6) / 0.25;\n";

                        // Beyond f_xL = 0.85 on the y >= 0 side k_p is constant. Example: f_T = 1
                        // and f_yB = 0 give 0.5 - 1.25 = -0.75.
                        jsP += $"else if ({yToUse} >= 0 m)\n";
                        jsP += $"   k_p = 0.5 * f_T - 1.25 + ( 0.25 - 0.5 * f_T ) * f_yB;\n";

                        // The y < 0 side for OSA_1P and OSA_2P uses separate coefficients on f_yB.
                        // The starboard cases below reuse these formulas for y >= 0.
                        jsP += $"else if (f_xL <= 0.2)\n";
                        jsP += $"   k_p = 0.75 + ( f_T - 1.0 + ( 0.35 * f_T - 0.47 ) * f_yB ) * f_xL / 0.2;\n";

                        jsP += $"else if (0.2 < f_xL && f_xL <= 0.4)\n";
                        jsP += $"   k_p = f_T - 0.25 + ( 0.35 * f_T - 0.47 ) * f_yB + ( 1.25 + ( 2.35 * f_T - 2.73 ) * f_yB -f_T ) * (f_xL - 0.2) / 0.2;\n";

                        jsP += $"else if (0.4 < f_xL && f_xL <= 0.5)\n";
                        jsP += $"   k_p = 1.0 + ( 2.7 * f_T - 3.2 ) * f_yB + ( 0.25 - 0.5 * f_T ) * (f_xL - 0.4) / 0.1;\n";

                        jsP += $"else if (0.5 < f_xL && f_xL <= 0.6)\n";
                        jsP += $"   k_p = 1.25 - 0.5 * f_T + ( 2.7 * f_T - 3.2 ) * f_yB + ( 0.25 - 0.5 * f_T + (-0.02 * f_T - 0.01 ) * f_yB ) * (f_xL - 0.5) / 0.1;\n";

                        jsP += $"else if (0.6 < f_xL && f_xL <= 0.85)\n";
                        jsP += $"   k_p = 1.5 - f_T + ( 2.68 * f_T - 3.19 ) * f_yB + ( 1.5 * f_T - 2.75 + (3.39 - 2.78 * f_T ) * f_yB ) * (f_xL - 0.6) / 0.25;\n";

                        jsP += $"else\n";
                        jsP += $"   k_p = 0.5 * f_T - 1.25 + ( 0.2 - 0.1 * f_T ) * f_yB;\n";
                    }
                    else
                    {
                        // Starboard cases apply, for y >= 0, the formulas the port cases use for y
                        // < 0. For y < 0 they apply the port y >= 0 formulas, so the two tables
                        // must be edited together.
                        jsP += $"if ({yToUse} >= 0 m && f_xL <= 0.2 )\n";
                        jsP += $"   k_p = 0.75 + ( f_T - 1.0 + ( 0.35 * f_T - 0.47 ) * f_yB ) * f_xL / 0.2;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.2 < f_xL && f_xL <= 0.4)\n";
                        jsP += $"   k_p = f_T - 0.25 + ( 0.35 * f_T - 0.47 ) * f_yB + ( 1.25 + ( 2.35 * f_T - 2.73 ) * f_yB -f_T ) * (f_xL - 0.2) / 0.2;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.4 < f_xL && f_xL <= 0.5)\n";
                        jsP += $"   k_p = 1.0 + ( 2.7 * f_T - 3.2 ) * f_yB + ( 0.25 - 0.5 * f_T ) * (f_xL - 0.4) / 0.1;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.5 < f_xL && f_xL <= 0.6)\n";
                        jsP += $"   k_p = 1.25 - 0.5 * f_T + ( 2.7 * f_T - 3.2 ) * f_yB + ( 0.25 - 0.5 * f_T + (-0.02 * f_T - 0.01 ) * f_yB ) * (f_xL - 0.5) / 0.1;\n";

                        jsP += $"else if ({yToUse} >= 0 m && 0.6 < f_xL && f_xL <= 0.85)\n";
                        jsP += $"   k_p = 1.5 - f_T + ( 2.68 * f_T - 3.19 ) * f_yB + ( 1.5 * f_T - 2.75 + (3.39 - 2.78 * f_T ) * f_yB ) * (f_xL - 0.6) / 0.25;\n";

                        jsP += $"else if ({yToUse} >= 0 m)\n";
                        jsP += $"   k_p = 0.5 * f_T - 1.25 + ( 0.2 - 0.1 * f_T ) * f_yB;\n";

                        // The y < 0 side for starboard cases; it matches the port y >= 0 chain
                        // term for term.
                        jsP += $"else if (f_xL <= 0.2)\n";
                        jsP += $"   k_p = 0.75 - 0.5 * f_yB + (f_T - 1.0 + ( 1.75 - f_T) * f_yB) * f_xL / 0.2;\n";

                        jsP += $"else if (0.2 < f_xL && f_xL <= 0.4)\n";
                        jsP += $"   k_p = f_T - 0.25 + ( 1.25 - f_T ) * f_yB + (1.25 - f_T - ( 1.25 - f_T ) * f_yB ) * (f_xL - 0.2) / 0.2;\n";

                        jsP += $"else if (0.4 < f_xL && f_xL <= 0.5)\n";
                        jsP += $"   k_p = 1.0 + (0.25 - 0.5 * f_T + ( 0.5 * f_T - 0.25 ) * f_yB) * (f_xL - 0.4 ) / 0.1;\n";

                        jsP += $"else if (0.5 < f_xL && f_xL <= 0.6)\n";
                        jsP += $"   k_p = 1.25 - 0.5 * f_T + ( 0.5 * f_T - 0.25 ) * f_yB + (0.25 - 0.5 * f_T + (0.5 * f_T - 0.82 ) * f_yB ) * ( f_xL - 0.5 ) / 0.1;\n";

                        jsP += $"else if (0.6 < f_xL && f_xL <= 0.85)\n";
                        jsP += $"   k_p = 1.5 - f_T + ( f_T - 1.07 ) * f_yB + ( 1.5 * f_T - 2.75 + ( 1.32 - 1.5 * f_T ) * f_yB ) * (f_xL - 0.6) / 0.25;\n";

                        jsP += $"else\n";
                        jsP += $"   k_p = 0.5 * f_T - 1.25 + ( 0.25 - 0.5 * f_T ) * f_yB;\n";
                    }
                    return jsP;
                }
            }

            return base.GetScriptForKp(loadCase, isForFatigue, yToUse);
        }
    }
}
