/*
 * Generates, as text, a unit-aware script that evaluates external sea pressure P_ex at a load
 * point (x, y, z) for one ship load case. GetScriptForExternalPressurePex is the entry point. It
 * shifts y and z for the model's centreline offset, emits draught and hydrostatic pressure, and
 * for dynamic cases adds an optional offshore factor and the wave pressure from
 * GetScriptForDynamicPressurePw. That method emits ship constants and shared coefficients, then
 * dispatches by load case to per-case builders, several of them abstract. Fragments assign script
 * variables such as f_T, f_xL, B_x and f_nl that later fragments read, so the order of appending
 * matters. Breadth and deck-corner tables come from hull curves, with cross sections as a
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;



namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Base class for the rule-specific sea pressure script builders. It fixes the order in which
    /// fragments are assembled and supplies shared coefficient formulas. Subclasses implement the
    /// abstract per-load-case pressure formulas and may override the virtual builders for C_B, C_w,
    /// L ref, f_z, f_yB1, k_a, k_p, f_yz, lambda and the BSR pressure.
    /// </summary>
    public abstract class CommonSeaPressureScript
    {
        #region Constants
        /// <summary>
        /// Version thresholds kept as text, one per script kind; all three currently hold the same
        /// value.
        /// </summary>
        public const string MinimumGenieVersionForSeaPressureScript = "8.5";
        public const string MinimumGenieVersionForUdlDeckLoadScript = "8.5";
        public const string MinimumGenieVersionForNewBulkLoadScript = "8.5";


        /// <summary>
        /// One breadth sample, in metres, over an x range. Waterline-curve points have XFrom equal
        /// to XTo. Cross-section entries span the section's frame range, and cached section-data
        /// rows span one metre. Bx is the full breadth, i.e. twice the half-breadth read from the
        /// geometry.
        /// </summary>
        private class CsTmpBxData
        {
           public double XFrom { get; set; }
           public double XTo { get; set; }
           public double Bx { get; set; }
        }

        /// <summary>
        /// One deck-corner sample over an x range in metres, holding the corner's transverse and
        /// vertical coordinates. GetYDeckFunction and GetZDeckFunction each read one coordinate
        /// from the same cached list of these.
        /// </summary>
        private class CsDeckCornerData
        {
            public double XFrom { get; set; }
            public double XTo { get; set; }
            public double DeckCornerY { get; set; }
            public double DeckCornerZ { get; set; }
        }

        #region Members

        /// <summary>
        /// Holders for rule objects, settable by callers. The script-building methods in this class
        /// receive the rule client and rule type objects as parameters rather than reading these
        /// properties.
        /// </summary>
        public RuleInprocClient ruleClient { get; set; }

        public Object rlsdef { get; set; }

        public Object HSRCommon { get; set; }
        
        public Object HSRDesignLoads { get; set; }
        
        #endregion
        /// <summary>
        /// Offsets below one micrometre count as zero, so the script keeps the bare coordinate
        /// names x, y and z instead of emitting a subtraction.
        /// </summary>
        protected const double IsZeroTolerance = 0.000001;
        /// <summary>
        /// Deck-corner samples cached by the first GetCrossSectionDataForDeckCorner call. Every
        /// later call returns this list unchanged, so the x range given on that first call decides
        /// the content for the life of the instance. An empty result is cached as well.
        /// </summary>
        private List<CsDeckCornerData> _deckCornerData;

        #endregion

        #region Interface (abstract methods)

        /// <summary>
        /// Get the script for the MELVENIX MSR HSM/HSA, or CSR HSM/HSA/FSM loads.
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="ruleVersion">Rule version</param>
        /// <param name="isForFatigue">True fatigue phase, false fo ultimate phase</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <returns>The java string</returns>
        public abstract string GetScriptForHsmHsaFsmPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString);

        /// <summary>
        /// Get the script for the MELVENIX MSR BSP loads for partial analysis
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="draughtTlc">Draught amidships in meters for given loading condition</param>
        /// <param name="draughtTsc">Scantling draught amidships in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <param name="rollPeriodTr">Roll period, Tr in seconds</param>
        /// <param name="isPartialAnalysis">True for partial analysis</param>
        /// <returns>The java string</returns>
        public abstract string GetScriptForBspPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double draughtTlc, double draughtTsc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, double rollPeriodTr, bool isPartialAnalysis, bool isContainerShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString);

        /// <summary>
        /// Get the script for the MELVENIX MSR OST loads
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="moldedBreadthB">Molded breadth of ship in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <param name="hasBilgeKeel">True if ship has bilge kell</param>
        /// <param name="kr">Roll radius of gyration</param>
        /// <param name="rollPeriodTr">Roll period, Tr in seconds</param>
        /// <returns>The java string</returns>
        public abstract string GetScriptForOstPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString);
        
        /// <summary>
        /// Get the script for the MELVENIX MSR OSA loads
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="moldedBreadthB">Molded breadth of ship in meters</param>
        /// <param name="draughtTlc">Draught amidships in meters for given loading condition</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <param name="hasBilgeKeel">True if ship has bilge kell</param>
        /// <param name="kr">Roll radius of gyration</param>
        /// <param name="rollPeriodTr">Roll period, Tr in seconds</param>
        /// <returns>The java string</returns>
        public abstract string GetScriptForOsaPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double draughtTlc, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString);
        
        
        /// <summary>
        /// Get the script for the square root calcuations.
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java string</returns>
        protected abstract string GetSquareRootFormula(HSRLoadCaseEnum loadCase);

        /// <summary>
        /// Get the script for the MELVENIX MSR fatigue pressure calculations.
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java string</returns>
        public abstract string GetScriptForFp(HSRLoadCaseEnum loadCase);

        /// <summary>
        /// get the script for the roll angle calculations
        /// </summary>
        /// <param name="moldedBreadthB">Molded breadth of ship in meters</param>
        /// <param name="hasBilgeKeel">True if ship has bilge kell</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="wavePeriodTr">Roll period, Tr in seconds</param>
        /// <param name="isForFatigue">True fatigue phase, false fo ultimate phase</param>
        /// <param name="userSpecifiedRollAngle">Roll angle specified by user</param>
        /// <returns>The java code</returns>
        protected abstract string GetScriptForRollAngle(double moldedBreadthB, bool hasBilgeKeel, double fT, double wavePeriodTr, bool isForFatigue, double? userSpecifiedRollAngle, bool isOffshoreBwExchange);

        /// <summary>
        /// Get the script for heading correction factor (fBeta)
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Load scenario under consideration</param>
        /// <returns>The java string</returns>
        public abstract string GetScriptForHeadingCorrectionFactorFBeta(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, bool isForFatigue);
        /// <summary>
        /// Returns script that assigns the factor variable named by offshoreFactorName.
        /// GetScriptForExternalPressurePex passes "f_p_fls" or "f_p_uls" and then puts "name * " in
        /// front of the per-case wave pressure expressions, so this fragment must define that
        /// variable.
        /// </summary>
        public abstract string AddOffshoreFactor(double yCenterLineInGeniE, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, bool isForFatigue, string offshoreFactorName);
        
        /// <summary>
        /// Get the script for the Fxs.
        /// </summary>
        /// <param name="loadScenario">load scenario, used for nlCoeffitial and designScenario</param>
        /// <param name="serviceCode">restricted service code in set of hull model</param>
        /// <param name="isOffshore">gets value from applicable rule of shipHullModels. Does not check for hiden newbuilds with wrong service code input.</param>
        /// <returns>The java code</returns>
        public abstract string GetScriptForFps(CSRHLoadScenarioEnum loadScenario, RestrictedServiceTypes serviceCode = default(RestrictedServiceTypes), bool isOffshore = false);

        #endregion
        #region Protected and Public i
        /// <summary>
        /// Assembles the complete pressure script in this order: draught, hydrostatic pressure P_s,
        /// then the wave pressure P_w for every case but Static, and finally P_ex clamped at zero
        /// and returned. heelAngleInDegrees tilts the hydrostatic head. xMinMeter and xMaxMeter
        /// bound the x range used for the breadth table. isForFatigue selects fatigue or ultimate
        /// coefficients throughout.
        /// </summary>
        public string GetScriptForExternalPressurePex(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, double heelAngleInDegrees, RLOAD_SCENARIO_dummy rlsDef, RuleInprocClient ruleClient, Object rule_rlsdef, Object rule_HSRCommonType, Object rule_HSRDesignLoadsType, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, bool isForFatigue)
        {
            // Loading-condition draught. It is written into the script as T_lc and also picks the
            // waterline level used for the B_x table further down.
            double draughtTlc = rlsDef.Tlc;

            // Every fragment is appended here in a fixed order, because later script lines read
            // variables that earlier fragments assign.
            string returnScript = "";

            //*****************
            //DRAUGHT
            //*****************

            string yToUse = "y";
            string zToUse = "z";
            // Transforming global y = 0 gives the centreline position in the script's coordinate
            // frame; a nonzero result means the script's y is offset from the ship centreline.
            double yCenterLineInGeniE = loadCondCommand.YGlobalToXmlInMeter(0.0);
            if (Math.Abs(yCenterLineInGeniE) > IsZeroTolerance)
            {
                // Example: a centreline at 2.5 m gives the expression "(y - 2.5 m)", which every
                // later formula uses in place of y. Side checks such as y >= 0 therefore still
                // split the two sides at the centreline. The invariant culture keeps a dot as
                // decimal separator whatever the machine locale.
                yToUse = "(y - " + yCenterLineInGeniE.ToString(NumberFormatInfo.InvariantInfo) + " m)";
            }

            // Same shift for the vertical axis, so every later z comparison, such as z <= T_lc, is
            // made from the global z origin rather than the script frame's.
            double zCenterLineInGeniE = loadCondCommand.ZGlobalToXmlInMeter(0.0);
            if (Math.Abs(zCenterLineInGeniE) > IsZeroTolerance)
            {
                zToUse = "(z - " + zCenterLineInGeniE.ToString(NumberFormatInfo.InvariantInfo) + " m)";
            }

            // Text lines starting with // are comments inside the generated script and only
            // document it; they carry no values.
            returnScript += "// Draught amidships for the considered loading condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.3 Symbols:\n";
            // The "0.0###" format writes at least one and at most four decimals: 12 becomes "12.0"
            // and 12.34567 becomes "12.3457".
            returnScript += "T_lc = " + draughtTlc.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";

            //calculate pStatic
            returnScript += GetScriptForStaticPressurePs(draughtTlc, yToUse, zToUse, heelAngleInDegrees);

            // Static case: no wave component is generated, so the total is the clamped hydrostatic
            // pressure alone.
            if (loadCase == HSRLoadCaseEnum.Static)
            {//for load case 23, just total sea pressure is returned.
                returnScript += "// Total sea pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.1] and CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.1]:\n";
                // Static total pressure: only P_s enters, clamped at zero.
                returnScript += "P_ex = Math.max(0.0 kN/m2, P_s);\n";
            }
            else
            {
                string pdFactorPw_uls_or_fls = "";
                // For offshore ballast-water-exchange rules, the fatigue or ultimate offshore
                // factor is defined first; its name is later multiplied onto the wave pressure.
                if (shipHullModel.ApplicableRules.IsOBBEBEX_Offshore)
                {
                    string strToAdd;
                    //uls or fls
                    if (isForFatigue)
                    {
                        // Fatigue runs name the factor f_p_fls and ultimate runs f_p_uls.
                        // AddOffshoreFactor assigns whichever name it receives.
                        strToAdd = "f_p_fls";
                    }
                    else
                    {
                        strToAdd = "f_p_uls";
                    }
                    // Same centreline transform as yCenterLineInGeniE above, evaluated again for
                    // the offshore-factor fragment.
                    double yCenterLineGeniE = loadCondCommand.YGlobalToXmlInMeter(0.0);
                    returnScript += AddOffshoreFactor(yCenterLineGeniE, shipHullModel, rlsDef, isForFatigue, strToAdd);
                    // Ends in " * " so builders can concatenate it directly before a parenthesised
                    // pressure expression. It stays empty for other ships, and the expression is
                    // then used unscaled.
                    pdFactorPw_uls_or_fls = strToAdd + " * ";
                }


                // Appends ship constants, shared coefficients and the case-specific P_w
                // assignment. yToUse and zToUse carry the centreline shifts into every formula.
                returnScript += GetScriptForDynamicPressurePw(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, ruleClient, rule_rlsdef, rule_HSRCommonType, rule_HSRDesignLoadsType, hullGeomCmd, xMinMeter, xMaxMeter, isForFatigue, yToUse, zToUse, pdFactorPw_uls_or_fls);


                returnScript += "// Total sea pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 [1.1] and CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.1]:\n";
                // A negative sum, where the wave term is more negative than the hydrostatic head
                // is positive, is cut to zero, so P_ex is never negative.
                returnScript += "P_ex = Math.max(0.0 kN/m2, P_s + P_w);\n";
            }
            // Appended after both branches, so the script always ends by returning P_ex.
            returnScript += "return P_ex;\n";

            return returnScript;
        }

        /// <summary>
        /// Emits g, rho and P_s. Later fragments (T_r, h_W, the BSR pressure) reuse g and rho, so
        /// this must come before them. Upright example: T_lc = 10 m and z = 4 m give 1025 * 9.81 *
        /// 6 ≈ 60.3 kN/m2. Points above the waterline clamp to 0.
        /// </summary>
        protected string GetScriptForStaticPressurePs(double draughtTlc, string yToUse, string zToUse, double heelAngleInDegrees)
        {
            string returnScript = "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
            // Gravity is fixed at 9.81 in the script, matching the 9.81 used where this class
            // computes values in C#.
            returnScript += "g = 9.81 m/s2;\n";

            returnScript += "// Density of seawater according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
            // With g this gives rho·g ≈ 10.06 kN/m3, so each metre of water head adds about 10.06
            // kN/m2.
            returnScript += "rho = 1025 kg/m3;\n";

            // Heel angles within 0.01 degree of zero use the upright formula.
            if (Math.Abs(heelAngleInDegrees) > 0.01)
            {
                returnScript += "damageHeelAngle = " + heelAngleInDegrees.ToString("0.0###", NumberFormatInfo.InvariantInfo) + ";\n";
                // The angle is written in degrees and converted to radians in the script, because
                // Math.sin and Math.cos take radians.
                returnScript += "theta_Dam = damageHeelAngle * Math.PI / 180.0;\n";
                returnScript += "// Hydrostatic pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Pt.3 Ch.4 Sec.5 [1.2.1] and CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.2.1]:\n";
                // The head is measured perpendicular to the heeled waterline: (T_lc - z)·cosθ -
                // y·sinθ. Example with θ = 10° and a point at z = T_lc: y = -5 m gives about 0.87
                // m of head, while y = +5 m gives -0.87 m, which clamps to 0. A positive heel
                // therefore immerses the negative-y side.
                returnScript += "P_s = Math.max(0.0 kN/m2, rho * g * ( (T_lc - " + zToUse + ") * Math.cos(theta_Dam) - " + yToUse + " * Math.sin(theta_Dam)));\n";
            }
            else
            {
            returnScript += "// Hydrostatic pressure according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Pt.3 Ch.4 Sec.5 [1.2.1] and CSR Bc&Ot Pt.1 Ch.4 Sec.5 [1.2.1]:\n";
            // Upright case: the head is simply the depth below the loading draught.
            returnScript += "P_s = Math.max(0.0 kN/m2, rho * g * ( T_lc - " + zToUse + "));\n";
            }
            return returnScript;
        }

        /// <summary>
        /// Script for L ref coefficient - default  = 1.0
        /// </summary>
        /// <param name="shipHM">Cs13main HullModel - shipHullModel</param>
        /// <param name="lRef">OUT Calculated L ref</param>
        /// <returns>Java script code</returns>
        public virtual string GetScriptForLrefCoefficient(Ship shipHM, out double lRef)
        {
            // The base version reports L ref as 0 and emits nothing. GetScriptForDynamicPressurePw
            // passes this value on to GetScriptForWaveCoefficientCw, whose base version reads only
            // L, so only an override of the C_w builder can make use of it.
            lRef = 0;
            var script = "";
            return script;
        }


        /// <summary>
        /// Get the script for CB calculation
        /// </summary>
        /// <param name="shipHM"></param>
        /// <param name="c_B">OUT c_B</param>
        /// <returns></returns>
        public virtual string GetScriptForCB(Ship shipHM, out double c_B)
        {
            var script = "";
            // C_B comes straight from the main dimensions. The out value is what
            // GetScriptForDynamicPressurePw passes to the per-case builders. The script constant
            // C_B is read by the k_a formulas for f_xL > 0.7.
            c_B = shipHM.MainDimensions.Cb;
            script += "// Block coefficient at scantling draught according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            script += "C_B = " + c_B.ToString("0.0###", NumberFormatInfo.InvariantInfo) + ";\n";
            return script;
        }

        /// <summary>
        /// Get the script for the dynamic sea pressure Pw calcuations.
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Load case design scenario</param>
        /// <returns>The java string</returns>
        protected string GetScriptForDynamicPressurePw(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, RuleInprocClient ruleClient, Object rule_rlsdef, Object rule_HSRCommonType, Object rule_HSRDesignLoadsType, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, bool isForFatigue, string yToUse, string zToUse, string offShoreFactorMultiply)
        {
            // Loading-condition draught versus scantling draught; GetScriptForFt turns their ratio
            // into f_T.
            double draughtTlc = rlsDef.Tlc;
            double draughtTsc = shipHullModel.MainDimensions.T;
            // L is the rule length used in formulas; Lbp appears only in the xToUse shift.
            double shipLengthL = shipHullModel.MainDimensions.L;
            double shipLengthLbp = shipHullModel.MainDimensions.Lbp;
            double portSideCenterlineStarboardB = shipHullModel.MainDimensions.B;

            //The rule length of the ship L0, used to calculate the 
            //wave pressure constants.
            double shipRuleLengthL0 = Math.Max(shipLengthL, 110.0);

            // Block coefficient
            var cbResult = shipHullModel.MainDimensions.Cb;
            // cbResult is first set from the main dimensions and then overwritten through the out
            // parameter. An override of GetScriptForCB therefore decides both the script constant
            // and the value passed to the case builders.
            string cbScript = GetScriptForCB(shipHullModel, out cbResult);

            // The rule edition number is forwarded as ruleVersion to the per-case builders and to
            // GetScriptForKa.
            int rule = shipHullModel.ApplicableRules.RuleEdition;
            RestrictedServiceTypes _serviceCode = shipHullModel.ApplicableRules.ServiceCode;

            var bilge_keel = shipHullModel.GeneralShipData.BilgeKeel;
            // Roll radius of gyration. Together with the scenario's GM it feeds both the C# roll
            // period below and the T_r fragment emitted for BSR cases.
            double kr = rlsDef.r_rollGyr;
            // Roll period computed as a number in C#. It is passed to the roll-angle and lambda
            // builders, while BSR scripts also recompute T_r in script form from k_r and g_m. A GM
            // of zero divides by zero and yields infinity; a negative GM yields NaN.
            var wave_period_tr = 7.2256631032565228 * kr / Math.Sqrt(9.81 * rlsDef.GM);
            // Offshore ballast-water-exchange flag. It selects the f_ps variant and, for BSR, lets
            // offshore scenarios change the roll angle.
            bool isOffshoreBwExchange = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;
            //------------------------------------------------
            // Find user specified roll angle of load
            // condition, used for hog/sag and bsr and current
            // load case as well:
            //------------------------------------------------
            double? userSpecifiedRollAngle = null;
            // A user roll angle is read only when there is a current loading condition and it is
            // of the derived loading-condition type checked below; otherwise the angle stays null.
            if (shipHullModel.Loads.CurrentLoadingCondition != null)
            {
                DNVRV5LoadingCondition melvenixRV5LoadingCondition = shipHullModel.Loads.CurrentLoadingCondition as DNVRV5LoadingCondition;
                if (melvenixRV5LoadingCondition != null)
                {
                    // Values at or below -1000 act as a "not set" marker. Any larger value,
                    // including 0 and negative angles, is used as the roll angle. Null lets the
                    // roll-angle builder choose its own angle.
                    if (melvenixRV5LoadingCondition.UserRollAngle > -1000.0)
                    {
                        userSpecifiedRollAngle = melvenixRV5LoadingCondition.UserRollAngle;
                    }
                }
            }

            //----------------------------------
            //BASIC PHYSICS
            //----------------------------------

            string returnScript = "";
            // Lpp is written only so the xToUse expression below can refer to it.
            returnScript += "// Ship Length between perpendiculars:\n";
            returnScript += "Lpp = " + shipLengthLbp.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            returnScript += "// Rule length according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            returnScript += "L = " + shipLengthL.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            returnScript += "// Rule length, but not to be taken less than 110 m, according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            // L_0 is L with a 110 m floor: L = 95 m gives L_0 = 110 m, while L = 200 m keeps 200
            // m.
            returnScript += "L_0 = " + shipRuleLengthL0.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            returnScript += "// Moulded breadth of ship according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            // B feeds f_yB1, and it is the B_x fallback when no breadth samples exist.
            returnScript += "B = " + portSideCenterlineStarboardB.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";

            // The C_B fragment goes here so that C_B is defined before any k_a formula reads it.
            returnScript += cbScript;

            // Geometric calculations
            returnScript += "// GeniE origin starts at aft perpendicular. Adjust x-position to start at rule length start:\n";
            // Position of the global x origin in script coordinates. It enters xToUse and also
            // shifts every x threshold in the B_x table.
            double xAftPerpendicularInGeniE = loadCondCommand.XGlobalToXmlInMeter(0.0);
            if (Math.Abs(xAftPerpendicularInGeniE) > IsZeroTolerance)
            {
                //In GeniE the x-ccordinate is 0 at the aft PP.
                returnScript += "xToUse = x - (Lpp - L) - " + xAftPerpendicularInGeniE.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            }
            else
            {
                // xToUse measures from the start of the rule length. With Lpp = 200 m and L = 195
                // m, a point at x = 100 m gives xToUse = 95 m. f_xL is derived from it, so this
                // line must precede GetScriptForFxL.
                returnScript += "xToUse = x - (Lpp - L);\n";
            }

            // f_ps is emitted only for ultimate runs; fatigue formulas use f_p from GetScriptForFp
            // instead.
            if (!isForFatigue)
            {
                returnScript += GetScriptForFps(loadScenario, _serviceCode, isOffshoreBwExchange);
            }
            // Lrefcoefficient
            var lRefResult = 0.0;
            // The L ref fragment is appended before C_w, so an override of the C_w builder can
            // refer to it.
            string lRefScript = GetScriptForLrefCoefficient(shipHullModel, out lRefResult);

            returnScript += lRefScript;
            // Passes L, the hull model, L ref and the fatigue flag, so overrides can switch the
            // wave coefficient on any of them.
            returnScript += GetScriptForWaveCoefficientCw(shipLengthL, shipHullModel, lRefResult, isForFatigue);
            // f_xL reads xToUse and L, both defined above.
            returnScript += GetScriptForFxL(shipLengthL);

            // fT is needed as a number too, because lambda and the per-case builders compute with
            // it in C#. The script receives the already clamped value.
            returnScript += GetScriptForFt(draughtTlc, draughtTsc, out double fT);

            //----------------------------------
            // Transversal location calculations
            //----------------------------------
            if (shipHullModel.ApplicableRules.IsMelvenix_IACS || shipHullModel.ApplicableRules.IsCsr_IACS)
            {
                // Under IACS-based rules, B_x and f_yB are emitted up front for every load case.
                // Under other rules they are emitted inside the switch, only for the cases that
                // use them. BSR and BSP use f_yB1 instead.
                returnScript += GetBxFunction(shipHullModel, hullGeomCmd, draughtTlc, xMinMeter, xMaxMeter, xAftPerpendicularInGeniE);
                returnScript += GetScriptForFyB(yToUse);
            }
            // The base f_z is empty; overrides add it before any case formula that reads it.
            returnScript += GetScriptForFz(zToUse);
            // Each branch appends case-specific coefficients and returns the builder's result.
            // That result already contains everything accumulated so far, because returnScript is
            // passed in as jsString.
            switch (loadCase)
            {
                case HSRLoadCaseEnum.HSM_1:
                case HSRLoadCaseEnum.HSM_2:
                    if (!shipHullModel.ApplicableRules.IsMelvenix_IACS && !shipHullModel.ApplicableRules.IsCsr_IACS)
                    {
                        // Non-IACS rules: B_x and f_yB are emitted here, just before the case
                        // formulas that read them.
                        returnScript += GetBxFunction(shipHullModel, hullGeomCmd, draughtTlc, xMinMeter, xMaxMeter, xAftPerpendicularInGeniE);
                        returnScript += GetScriptForFyB(yToUse);
                    }
                    // HSM, HSA and FSM all reach the abstract GetScriptForHsmHsaFsmPw through thin
                    // wrappers; the subclass tells them apart by loadCase.
                    return GetScriptForHsmPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, yToUse, zToUse, offShoreFactorMultiply, returnScript);

                case HSRLoadCaseEnum.HSA_1:
                case HSRLoadCaseEnum.HSA_2:
                    if (!shipHullModel.ApplicableRules.IsMelvenix_IACS && !shipHullModel.ApplicableRules.IsCsr_IACS)
                    {
                        returnScript += GetBxFunction(shipHullModel, hullGeomCmd, draughtTlc, xMinMeter, xMaxMeter, xAftPerpendicularInGeniE);
                        returnScript += GetScriptForFyB(yToUse);
                    }
                    return GetScriptForHsaPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, yToUse, zToUse, offShoreFactorMultiply, returnScript);

                case HSRLoadCaseEnum.FSM_1:
                case HSRLoadCaseEnum.FSM_2:
                    if (!shipHullModel.ApplicableRules.IsMelvenix_IACS && !shipHullModel.ApplicableRules.IsCsr_IACS)
                    {
                        returnScript += GetBxFunction(shipHullModel, hullGeomCmd, draughtTlc, xMinMeter, xMaxMeter, xAftPerpendicularInGeniE);
                        returnScript += GetScriptForFyB(yToUse);
                    }
                    return GetScriptForFsmPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, yToUse, zToUse, offShoreFactorMultiply, returnScript);

                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_2P:
                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2S:
                    // BSR uses f_yB1, based on the moulded breadth B. It also needs the script
                    // T_r, because its lambda fragment is written in terms of T_r.
                    returnScript += GetScriptForFyB1(shipHullModel, portSideCenterlineStarboardB, yToUse);
                    returnScript += GetScriptForWavePeridTr(kr, rlsDef.GM);
                    // BSR is the only builder that receives the user roll angle read earlier.
                    return GetScriptForBsrPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, portSideCenterlineStarboardB, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, bilge_keel, kr, wave_period_tr, yToUse, zToUse, offShoreFactorMultiply, returnScript, userSpecifiedRollAngle);


                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_2P:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2S:
                    returnScript += GetScriptForFyB1(shipHullModel, portSideCenterlineStarboardB, yToUse);
                    // BSP also receives both draughts plus the partial-analysis and container
                    // flags from the hull model; no T_r fragment is emitted for it here.
                    return GetScriptForBspPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, draughtTlc, draughtTsc, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, wave_period_tr, shipHullModel.Calculations.IsPartialShipStructuralAnalysis, shipHullModel.ApplicableRules.IsContainerCarrier, yToUse, zToUse, offShoreFactorMultiply, returnScript);

                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2S:
                    if (!shipHullModel.ApplicableRules.IsMelvenix_IACS && !shipHullModel.ApplicableRules.IsCsr_IACS)
                    {
                        returnScript += GetBxFunction(shipHullModel, hullGeomCmd, draughtTlc, xMinMeter, xMaxMeter, xAftPerpendicularInGeniE);
                        returnScript += GetScriptForFyB(yToUse);
                    }
                    // OST and OSA receive breadth, bilge keel, k_r and the C# roll period for
                    // their roll-related terms.
                    return GetScriptForOstPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, portSideCenterlineStarboardB, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, bilge_keel, kr, wave_period_tr, yToUse, zToUse, offShoreFactorMultiply, returnScript);

                case HSRLoadCaseEnum.OSA_1P:
                case HSRLoadCaseEnum.OSA_2P:
                case HSRLoadCaseEnum.OSA_1S:
                case HSRLoadCaseEnum.OSA_2S:
                    if (!shipHullModel.ApplicableRules.IsMelvenix_IACS && !shipHullModel.ApplicableRules.IsCsr_IACS)
                    {
                        returnScript += GetBxFunction(shipHullModel, hullGeomCmd, draughtTlc, xMinMeter, xMaxMeter, xAftPerpendicularInGeniE);
                        returnScript += GetScriptForFyB(yToUse);
                    }
                    return GetScriptForOsaPw(shipHullModel, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, portSideCenterlineStarboardB, draughtTlc, cbResult, fT, rule, isForFatigue, _serviceCode, isOffshoreBwExchange, bilge_keel, kr, wave_period_tr, yToUse, zToUse, offShoreFactorMultiply, returnScript);


                default:
                    // Any other dynamic load case still emits its coefficient set but fixes P_w at
                    // zero. P_ex then equals the clamped hydrostatic pressure.
                    returnScript += GetScriptForFnl(loadCase, loadScenario);
                    returnScript += GetScriptForFh(loadCase, isForFatigue);
                    returnScript += GetScriptForKa(loadCase, isForFatigue, cbResult, rule, yToUse);
                    returnScript += GetScriptForKp(loadCase, isForFatigue, yToUse);
                    returnScript += GetScriptForFyz(loadCase, isForFatigue, yToUse);
                    returnScript += GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, wave_period_tr, out double lambda);
                    // P_w is fixed at zero after the coefficients, so none of them change the
                    // result for these cases.
                    returnScript += "P_w = 0 kN/m2;\n";
                    return returnScript;
            }
        }

        /// <summary>
        /// Get the script for the MELVENIX MSR HSM/HSA loads, or CSR HSM/HSA/FSM loads.
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="ruleVersion">Rule version</param>
        /// <param name="isForFatigue">True fatigue phase, false fo ultimate phase</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <returns>The java string</returns>
        protected string GetScriptForHsmPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // All three wrappers forward unchanged to the single abstract GetScriptForHsmHsaFsmPw,
            // so one override covers HSM, HSA and FSM.
            return this.GetScriptForHsmHsaFsmPw(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, offShoreFactorMultiply, jsString);
        }

        /// <summary>
        /// Get the script for the MELVENIX MSR HSM/HSA loads, or CSR HSM/HSA/FSM loads.
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="ruleVersion">Rule version</param>
        /// <param name="isForFatigue">True fatigue phase, false fo ultimate phase</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <returns>The java string</returns>
        protected string GetScriptForHsaPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // Identical forwarding; the HSA branch of the dispatch calls this one.
            return this.GetScriptForHsmHsaFsmPw(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, offShoreFactorMultiply, jsString);
        }

        /// <summary>
        /// Get the script for the MELVENIX MSR HSM/HSA loads, or CSR HSM/HSA/FSM loads.
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="ruleVersion">Rule version</param>
        /// <param name="isForFatigue">True fatigue phase, false fo ultimate phase</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <returns>The java string</returns>
        protected string GetScriptForFsmPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString)
        {
            // Identical forwarding, called from the FSM branch of the dispatch.
            return this.GetScriptForHsmHsaFsmPw(shipHM, loadCase, loadScenario, shipLengthL, shipRuleLengthL0, blockCoefficientCb, fT, ruleVersion, isForFatigue, serviceCode, isOffshoreShip, yToUse, zToUse, offShoreFactorMultiply, jsString);
        }

        /// <summary>
        /// Get the script for the MELVENIX MSR BSM and BSR.
        /// </summary>
        /// <param name="shipHM">The ship from HullModel</param>
        /// <param name="loadCase">Load case under consideration</param>
        /// <param name="loadScenario">Scenario under consideration</param>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <param name="shipRuleLengthL0">Ship scantling length L0 in meters</param>
        /// <param name="moldedBreadthB">Molded breadth of ship in meters</param>
        /// <param name="blockCoefficientCb">Block coefficient, CB</param>
        /// <param name="fT">Draught factor, fT = draught amidship divided by scantling draught amidship</param>
        /// <param name="ruleVersion">Rule version</param>
        /// <param name="isForFatigue">True fatigue phase, false fo ultimate phase</param>
        /// <param name="serviceCode">Restricted service type</param>
        /// <param name="isOffshoreShip">True if later than 2014, so apply offshore factor</param>
        /// <param name="hasBilgeKeel">True if ship has bilge kell</param>
        /// <param name="kr">Roll radius of gyration</param>
        /// <param name="rollPeriodTr">Roll period, Tr in seconds</param>
        /// <param name="userSpecifiedRollAngle">Roll angle specified by user. null for smallest roll angle possible.</param>
        /// <returns>The java string</returns>
        public virtual string GetScriptForBsrPw(Ship shipHM, HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double shipLengthL, double shipRuleLengthL0, double moldedBreadthB, double blockCoefficientCb, double fT, int ruleVersion, bool isForFatigue, RestrictedServiceTypes serviceCode, bool isOffshoreShip, bool hasBilgeKeel, double kr, double rollPeriodTr, string yToUse, string zToUse, string offShoreFactorMultiply, string jsString, double? userSpecifiedRollAngle)
        {
            //----------------------------------------
            //Coefficients
            //----------------------------------------

            jsString += "// Coefficients for " + loadCase.ToString() + " load case:\n";

            // Ultimate runs multiply by the heading factor f_Beta and the nonlinear factor f_nl
            // (1.0 for BSR). Fatigue runs use f_p instead, and the pressure formulas below differ
            // to match.
            if (!isForFatigue)
            {
                jsString += GetScriptForHeadingCorrectionFactorFBeta(loadCase, loadScenario, false);
                jsString += GetScriptForFnl(loadCase, loadScenario);
            }
            else
            {
                // The fatigue factor f_p replaces f_Beta, f_nl and f_ps in the fatigue formulas
                // below.
                jsString += GetScriptForFp(loadCase);
            }


            // The BSR lambda fragment is written in terms of T_r and g, both emitted earlier. The
            // C# lambda out value uses the roll period passed in.
            jsString += GetScriptForLambda(loadCase, isForFatigue, fT, shipLengthL, rollPeriodTr, out double lambda);

            bool isOffShoreScenario = false;

            // The roll-angle builder receives the offshore flag only for the two ballast-exchange
            // scenarios. Other scenarios on offshore ships are treated like non-offshore ones.
            if (isOffshoreShip)
            {
                if (loadScenario == CSRHLoadScenarioEnum.BWExchange_SD ||
                   loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange)
                { 
                isOffShoreScenario = true;
                }
            }

            // Defines rollAngle in degrees; the formulas below convert it with /180·π.
            jsString += GetScriptForRollAngle(moldedBreadthB, hasBilgeKeel, fT, rollPeriodTr, isForFatigue, userSpecifiedRollAngle, isOffShoreScenario);

            // Case-specific square-root term, inserted verbatim into the pressure formulas.
            var targetText = GetSquareRootFormula(loadCase);
            if (!isForFatigue)
            {
                // 1P and 2P take +10·y·sin(roll), while 1S and 2S take −10·y·sin(roll). Example: y
                // = 8 m and a roll of 20° give 10·8·0.342 ≈ 27.4 kN/m2 for the roll term, before
                // scaling by f_Beta·f_nl.
                if ((loadCase == HSRLoadCaseEnum.BSR_1P) || (loadCase == HSRLoadCaseEnum.BSR_2P))
                {
                    // The offshore prefix, when present, scales the whole bracket, so both the
                    // roll term and the wave term take the factor.
                    jsString += "P_BSR_WL = " + offShoreFactorMultiply + "(f_Beta * f_nl * ( 10.0 * " + yToUse + " * Math.sin(rollAngle / 180.0 * Math.PI) / 1.0 m + 0.88 * f_ps * C_w * " + targetText + " * (f_yB1 + 1.0) ) * 1.0 kN/m2);\n";
                }
                else
                {
                    jsString += "P_BSR_WL = " + offShoreFactorMultiply + "(f_Beta * f_nl * (-10.0 * " + yToUse + " * Math.sin(rollAngle / 180.0 * Math.PI) / 1.0 m + 0.88 * f_ps * C_w * " + targetText + " * (f_yB1 + 1.0) ) * 1.0 kN/m2);\n";
                }
            }
            else
            {
                // Fatigue variant: the same roll and wave terms, with f_p on the wave term only
                // and without f_Beta or f_nl.
                if ((loadCase == HSRLoadCaseEnum.BSR_1P) || (loadCase == HSRLoadCaseEnum.BSR_2P))
                {
                    jsString += "P_BSR_WL = " + offShoreFactorMultiply + "( 10.0 * " + yToUse + " / 1.0 m * Math.sin(rollAngle / 180.0 * Math.PI) * 1.0 kN/m2 + 0.88 * " + "f_p" + " * C_w * " + targetText + " * (f_yB1 + 1.0) * 1.0 kN/m2);\n";
                }
                else
                {
                    jsString += "P_BSR_WL = " + offShoreFactorMultiply + "( (-10.0) * " + yToUse + " / 1.0 m * Math.sin(rollAngle / 180.0 * Math.PI) * 1.0 kN/m2 + 0.88 * " + "f_p" + " * C_w * " + targetText + " * (f_yB1 + 1.0) * 1.0 kN/m2);\n";
                }
            }

            // The 1-variants keep the positive part of P_BSR_WL and the 2-variants the positive
            // part of its negation, so the four BSR cases cover both signs on both sides.
            if ((loadCase == HSRLoadCaseEnum.BSR_1P) || (loadCase == HSRLoadCaseEnum.BSR_1S))
            {
                jsString += "P_W_WL = Math.max(P_BSR_WL, 0.0 kN/m2);\n";
            }
            else
            {
                jsString += "P_W_WL = Math.max(-P_BSR_WL, 0.0 kN/m2);\n";
            }

            jsString += "// Water head equivalent to the pressure at waterline according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols  and CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            // Converts the waterline pressure into a water head. Example: P_W_WL = 30.2 kN/m2
            // gives 30200 / (1025·9.81) ≈ 3.0 m.
            jsString += "h_W = P_W_WL / rho / g;\n";

            // P_BSR is the waterline value, used unchanged at every depth below the waterline.
            jsString += "P_BSR = P_BSR_WL;\n";

            // Below the waterline, rho·g·(z − T_lc) is minus the hydrostatic pressure there.
            // Taking the max keeps P_s + P_w from falling below zero at that point.
            jsString += "if ( " + zToUse + " <= T_lc )\n";
            if ((loadCase == HSRLoadCaseEnum.BSR_1P) || (loadCase == HSRLoadCaseEnum.BSR_1S))
            {
                jsString += "   P_w = Math.max(P_BSR, rho * g * (" + zToUse + " - T_lc));\n";
            }
            else
            {
                // 2-variants negate P_BSR, matching the sign used for P_W_WL above.
                jsString += "   P_w = Math.max(-P_BSR, rho * g * (" + zToUse + " - T_lc));\n";
            }

            if (!isForFatigue)
            {
                // Ultimate: above the waterline, P_w falls linearly from P_W_WL to 0 at z = T_lc +
                // h_W. With h_W = 3 m, P_w at 1.5 m above the waterline is half of P_W_WL.
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - rho * g * (" + zToUse + " - T_lc);\n";
            }
            else
            {
                // Fatigue: half the slope, so P_w reaches 0 at z = T_lc + 2·h_W. With h_W = 3 m,
                // P_w at 3 m above the waterline is half of P_W_WL.
                jsString += "else if ( T_lc < " + zToUse + " && " + zToUse + " <= 2.0 * h_W + T_lc )\n";
                jsString += "   P_w = P_W_WL - 0.5 * rho * g * (" + zToUse + " - T_lc);\n";
            }
            // Above the wetted zone there is no wave pressure.
            jsString += "else\n";
            jsString += "   P_w = 0.0 kN/m2;\n";

            return jsString;
        }

        /// <summary>
        /// Get the script for the coefficient f_xL.
        /// </summary>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <returns>The java code</returns>
        public string GetScriptForFxL(double shipLengthL)
        {
            // f_xL is clamped to [0, 1]. xToUse = 60 m with L = 200 m gives 0.3. Points aft of the
            // rule-length start give 0, and points forward of its end give 1.
            string returnScript = "//Ratio between the X-coordinate of the load point and L according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.2 Symbols:\n";
            // The guard is decided in C# from the number passed in, not from the script's L. A
            // non-positive length gives a constant 1 and no division.
            if (shipLengthL <= 0)
            {
                returnScript += "f_xL = 1.0;\n";
            }
            else
            {
                returnScript += "f_xL = Math.max(0.0, Math.min(1.0, xToUse / L));\n";
            }
            return returnScript;
        }

        /// <summary>
        /// Get the script for the coefficient ft.
        /// </summary>
        /// <param name="draughtTlc">Draught amidships in meters for given loading condition</param>
        /// <param name="draughtTsc">Scantling draught amidships in meters</param>
        /// <returns>The java code</returns>
        public string GetScriptForFt(double draughtTlc, double draughtTsc, out double fT)
        {
            // fT defaults to 1 and keeps that value when no ratio can be formed.
            fT = 1;
            string returnScript = "// Ratio between draught at a loading condition and scantling draught according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.2 Symbols:\n";
            // A non-positive scantling draught leaves both the script value and the out value at
            // 1.
            if (draughtTsc <= 0)
            {
                returnScript += "f_T = 1.0;\n";
            }
            else
            {
                // The ratio is clamped to [0.5, 1]. T_lc = 8 m with T = 12 m gives 0.6667. T_lc =
                // 5 m gives 0.4167, raised to 0.5. T_lc = 13 m gives 1.0833, cut to 1.0.
                fT = draughtTlc / draughtTsc;
                if (fT < 0.5)
                {
                    fT = 0.5;
                }
                if (fT > 1.0)
                {
                    fT = 1.0;
                }

                // The clamped number, not a formula, is written into the script.
                returnScript += "f_T = " + fT.ToString("0.0###", NumberFormatInfo.InvariantInfo) + ";\n";
            }
            return returnScript;
        }

        /// <summary>
        /// Get the script for the coefficient f_yB
        /// </summary>
        /// <param name="yToUse">Y coordinate to calculate at, relative to the load point in GeniE, or "y" if relative to GeniE origo</param>
        /// <returns>The java code</returns>
        public string GetScriptForFyB(string yToUse)
        {
            // B_x is a script variable that may be a piecewise function of x, so its zero guard is
            // emitted into the script rather than checked here. Example with B_x = 40 m: y = 10 m
            // gives 0.5 and y = 25 m clamps to 1.0. The absolute value makes the factor symmetric
            // about the centreline.
            string tmpY = yToUse;
            string returnScript = "// Ratio between the Y-coordinate of the load point and Bx according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            returnScript += "if (B_x <= 0.0 m) \n";
            returnScript += "   f_yB = 1.0;\n";
            returnScript += "else \n";
            returnScript += "   f_yB = Math.min(1.0, Math.abs(2.0 * " + tmpY + ") / B_x);\n";
            return returnScript;
        }

        /// <summary>
        /// Get the script for the coefficient f_z
        /// </summary>
        /// <param name="zToUse">Z coordinate to calculate at, relative to the load point in GeniE, or "z" if relative to GeniE origo</param>
        /// <returns></returns>
        public virtual string GetScriptForFz(string zToUse)
        {
            // The base returns nothing. GetScriptForDynamicPressurePw still calls it for every
            // load case, so overrides can add f_z.
            return "";
        }

        /// <summary>
        /// Get the script for the coefficient f_yB1
        /// </summary>
        /// <param name="moldedBreadthB">Molded breadth of ship in meters</param>
        /// <param name="yToUse">Y coordinate to calculate at, relative to the load point in GeniE, or "y" if relative to GeniE origo</param>
        /// <returns>The java code</returns>
        public virtual string GetScriptForFyB1(Ship shipHullModel, double moldedBreadthB, string yToUse)
        {
            // Unlike f_yB, the divisor is the constant moulded breadth B, so the guard is checked
            // in C#. Example: B = 32 m and y = -8 m give 0.5.
            string tmpY = yToUse;
            string returnScript = "// Ratio between the Y-coordinate of the load point and B according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            if (moldedBreadthB <= 0)
            {
                returnScript += "f_yB1 = 1.0;\n";
            }
            else
            {
                returnScript += "f_yB1 = Math.min(1.0, Math.abs(2.0 * " + tmpY + ") / B );\n";
            }
            return returnScript;
        }


        /// <summary>
        /// Get the script for the coefficient f_nl
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java code</returns>
        protected string GetScriptForFnl(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario)
        {
            // Chooses f_nl by load case and scenario: fixed values for FSM, BSR and OST, otherwise
            // a three-piece curve over f_xL that reads the script variable f_xL.
            string returnScript = "";
            if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
            {
                // Every group that tests the scenario gives the two ballast-exchange scenarios the
                // higher factor.
                if ((loadScenario == CSRHLoadScenarioEnum.BWExchange_SD) || (loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange))
                {
                    returnScript += "f_nl = 0.95;\n";
                }
                else
                {
                    returnScript += "f_nl = 0.9;\n";
                }
            }

            else if ((loadCase == HSRLoadCaseEnum.BSR_1P) ||
                     (loadCase == HSRLoadCaseEnum.BSR_2P) ||
                     (loadCase == HSRLoadCaseEnum.BSR_1S) ||
                     (loadCase == HSRLoadCaseEnum.BSR_2S)
                     )
            {
                // BSR is a constant 1.0 for every scenario.
                returnScript += "f_nl = 1.0;\n";
            }

            else if ((loadCase == HSRLoadCaseEnum.OST_1P) ||
                     (loadCase == HSRLoadCaseEnum.OST_2P) ||
                     (loadCase == HSRLoadCaseEnum.OST_1S) ||
                     (loadCase == HSRLoadCaseEnum.OST_2S))
            {
                if ((loadScenario == CSRHLoadScenarioEnum.BWExchange_SD) || (loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange))
                {
                    returnScript += "f_nl = 0.9;\n";
                }
                else
                {
                    returnScript += "f_nl = 0.8;\n";
                }
            }

            else
            {
                //--------------------------------------
                //Load sceanrio dependent variables
                //--------------------------------------

                string low_max = "0.7";
                // The defaults 0.7 / 0.9 / 0.6 also apply to HSM and HSA outside the two
                // ballast-exchange scenarios, and to any case not listed below.
                string mid = "0.9";
                string high_min = "0.6";

                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2) || (loadCase == HSRLoadCaseEnum.HSA_1) || (loadCase == HSRLoadCaseEnum.HSA_2))
                {
                    if (loadScenario == CSRHLoadScenarioEnum.BWExchange_SD ||
                        loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange)
                    {
                        low_max = "0.85";
                        mid = "0.95";
                        high_min = "0.8";
                    }
                }
                else if ((loadCase == HSRLoadCaseEnum.BSP_1P) || (loadCase == HSRLoadCaseEnum.BSP_2P) || (loadCase == HSRLoadCaseEnum.BSP_1S) || (loadCase == HSRLoadCaseEnum.BSP_2S))
                {
                    // BSP uses one fixed set, whatever the scenario.
                    low_max = "0.6";
                    mid = "0.8";
                    high_min = "0.6";
                }
                else if ((loadCase == HSRLoadCaseEnum.OSA_1P) || (loadCase == HSRLoadCaseEnum.OSA_2P) || (loadCase == HSRLoadCaseEnum.OSA_1S) || (loadCase == HSRLoadCaseEnum.OSA_2S))
                {
                    if ((loadScenario == CSRHLoadScenarioEnum.BWExchange_SD) || (loadScenario == CSRHLoadScenarioEnum.Survival_SD_BWExchange))
                    {
                        low_max = "0.75";
                        mid = "0.9";
                        high_min = "0.8";
                    }
                    else
                    {
                        // OSA outside the ballast-exchange scenarios has the lowest aft value,
                        // 0.5.
                        low_max = "0.5";
                        mid = "0.8";
                        high_min = "0.6";
                    }
                }

                // Linear ramp from low_max at f_xL = 0 to mid at 0.3, flat up to 0.7, then linear
                // to high_min at 1.0. With the defaults, f_xL = 0.15 gives 0.7 + 0.5·0.2 = 0.8 and
                // f_xL = 0.85 gives 0.9 + 0.5·(−0.3) = 0.75.
                returnScript += "if (f_xL <= 0.3)\n";
                returnScript += "   f_nl = " + low_max + " + (f_xL / 0.3 ) * ( " + mid + " - " + low_max + " );\n";
                returnScript += "else if (f_xL <= 0.7)\n";
                returnScript += "   f_nl = " + mid + ";\n";
                returnScript += "else\n";
                returnScript += "   f_nl = " + mid + " + (f_xL - 0.7) / 0.3 * ( " + high_min + " - " + mid + " );\n";
            }
            return returnScript;
        }


        /// <summary>
        /// Get the script for the coefficient fh.
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java code</returns>
        protected string GetScriptForFh(HSRLoadCaseEnum loadCase, bool isForFatigue)
        {
            // f_h is emitted for HSM, HSA and FSM in ultimate runs, and for HSM and FSM in fatigue
            // runs; other cases get no f_h line. Example with f_T = 1: ultimate HSM gives 3·(1.21
            // − 0.66) = 1.65 and HSA gives 1.32.
            string returnScript = "";
            if (!isForFatigue)
            {
                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
                {
                    returnScript += "f_h = 3.0 * (1.21 - 0.66 * f_T);\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.HSA_1) || (loadCase == HSRLoadCaseEnum.HSA_2))
                {
                    returnScript += "f_h = 2.4 * (1.21 - 0.66 * f_T);\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
                {
                    returnScript += "f_h = 2.6;\n";
                }
            }
            else
            {
                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
                {
                    // Fatigue HSM: with f_T = 1 this gives 2.75·0.55 = 1.5125.
                    returnScript += "f_h = 2.75 * (1.21 - 0.66 * f_T);\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
                {
                    returnScript += "f_h = 2.6;\n";
                }
            }

            return returnScript;
        }

        /// <summary>
        /// Get the script for the coefficient fka.
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java code</returns>
        protected virtual string GetScriptForKa(HSRLoadCaseEnum loadCase, bool isForFatigue, double blockCoefficientCb, int ruleVersion, string yToUse)
        {
            // k_a is piecewise in f_xL, with separate formula sets for ultimate and fatigue. BSR,
            // BSP, OSA and fatigue HSA emit nothing here. The formulas read the script constants
            // f_T, f_yB and C_B.
            string returnScript = "";
            if (!isForFatigue)
            {
                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2) || (loadCase == HSRLoadCaseEnum.HSA_1) || (loadCase == HSRLoadCaseEnum.HSA_2))
                {
                    // HSM/HSA ultimate: the aft formula meets 1.0 at f_xL = 0.15. Example with f_T
                    // = 1 and f_yB = 1: at f_xL = 0.1, k_a = 1.5·(1 − 20/9·0.1) ≈ 1.167; at 0.15
                    // it is 1.5·(1 − 1/3) = 1.0.
                    returnScript += "if  (  f_xL  < 0.15 )\n";
                    returnScript += "   k_a  =  ( 0.5 +  f_T  )  *  (  ( 3.0 - 2.0 * Math.sqrt(f_yB) )  - 20.0 / 9.0 *  f_xL  *  ( 7.0 - 6.0 * Math.sqrt(f_yB) )  )  + 2.0 / 3.0 *  ( 1.0 -  f_T  ) ;\n";
                    returnScript += "else if  ( f_xL > 0.7 )\n";
                    // Forward of 0.7. Example with f_T = 1, f_yB = 1 and f_xL = 0.8: k_a = 1 +
                    // 0.1·(40/3 − 5) ≈ 1.833. Away from the side (f_yB < 1) the C_B term adds
                    // more.
                    returnScript += "   k_a = 1.0 + ( f_xL - 0.7 ) * ( ( 40.0 / 3.0 * f_T - 5.0 ) + 2.0 * ( 1.0 -  f_yB )  *  ( 18.0 / C_B * f_T * ( f_xL - 0.7 ) - 0.25 * ( 2.0 - f_T ) ) );\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
                {
                    // FSM ultimate: k_a grows towards the aft end and forward of f_xL = 0.9, but
                    // only away from the side. At f_yB = 1 it is 1.0 everywhere.
                    returnScript += "if (f_xL < 0.2)\n";
                    // Example with f_xL = 0.1, f_T = 1 and f_yB = 0.5: 1 + 1.75·0.5·0.5 = 1.4375.
                    returnScript += "   k_a = 1.0 + (3.75 - 2.0 * f_T) * (1.0 - 5.0 * f_xL) * (1.0 - f_yB);\n";
                    returnScript += "else if (f_xL > 0.9)\n";
                    // Example with f_xL = 0.95 and f_yB = 0.5: 1 + 20·0.5·0.05 = 1.5.
                    returnScript += "   k_a = 1.0 + 20.0 * (1.0 - f_yB) * (f_xL - 0.9);\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1P) || (loadCase == HSRLoadCaseEnum.OST_2P))
                {
                    // OST 1P/2P: the y side is tested first. The y >= 0 side has only an aft
                    // increase; the other side has both aft and forward terms.
                    returnScript += "if  ( " + yToUse + " >= 0 m && f_xL <= 0.2 )\n";
                    // Example with f_xL = 0.1 and f_yB = 0.5: 1 + 3.5·0.5·0.5 = 1.875.
                    returnScript += "   k_a = 1.0 + 3.5 * ( 1.0 - f_yB ) * ( 1.0 - 5.0 * f_xL );\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m )\n";
                    returnScript += "   k_a = 1.0;\n";
                    returnScript += "else if ( f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 + ( 3.5 - ( 4.0 *  f_T - 0.5 ) * f_yB ) * ( 1.0 - 5.0 * f_xL );\n";
                    returnScript += "else if ( f_xL > 0.8 )\n";
                    returnScript += "   k_a = 1.0 + 4.0 * ( 1.0 - f_T ) * f_yB * ( 5.0 * f_xL - 4.0 );\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1S) || (loadCase == HSRLoadCaseEnum.OST_2S))
                {
                    // OST 1S/2S mirrors the 1P/2P formulas, with the two sides exchanged.
                    returnScript += " if ( " + yToUse + " >= 0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 +  ( 3.5 -  ( 4.0 * f_T - 0.5 ) * f_yB ) * ( 1.0 - 5.0 * f_xL );\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m && f_xL >= 0.8 )\n";
                    returnScript += "   k_a = 1.0 + 4.0 * ( 1.0 - f_T ) * f_yB * ( 5.0 * f_xL - 4.0 );\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m )\n";
                    returnScript += "   k_a = 1.0;\n";
                    returnScript += "else if ( f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 + 3.5 * ( 1.0 - f_yB ) * ( 1.0 - 5.0 * f_xL );\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
            }
            else
            {
                // Fatigue sets have their own breakpoints: 0.2 and 0.6 for HSM, 0.2 and 0.9 for
                // FSM.
                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
                {
                    returnScript += "if ( f_xL < 0.2 )\n";
                    // Example with f_T = 1 and f_yB = 1: k_a = 2 at f_xL = 0, falling to 1 at f_xL
                    // = 0.2, where it meets the middle value.
                    returnScript += "   k_a = 1.0 + 3.0 *  f_T - ( 1.0 +  f_T ) * f_yB + ( 5.0 * ( 1.0 + f_T ) * f_yB - 15.0 * f_T ) * f_xL;\n";
                    returnScript += "else if ( f_xL > 0.6 )\n";
                    // Example with f_T = 1, f_yB = 1 and f_xL = 0.8: 1 + 0.2·(10 − 2.5) = 2.5.
                    returnScript += "   k_a = 1.0 + ( f_xL - 0.6 ) * ( ( 13.5 - 3.5 * f_T ) * f_yB + ( 14.5 * f_T - 17.0 ) + 40.0 * ( 1.0 - f_yB ) * ( f_xL - 0.6 ) );\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
                {
                    returnScript += "if ( f_xL < 0.2 )\n";
                    // Example with f_xL = 0.1, f_T = 1 and f_yB = 0.5: 1 + 1.5·0.5·0.5 = 1.375.
                    returnScript += "   k_a = 1.0 + ( 3.5 - 2.0 * f_T ) * ( 1.0 - 5.0 * f_xL ) * ( 1.0 - f_yB );\n";
                    returnScript += "else if ( f_xL > 0.9 )\n";
                    returnScript += "   k_a = 1.0 + 15.0 * ( 1.0 - f_yB ) * ( f_xL - 0.9 );\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1P) || (loadCase == HSRLoadCaseEnum.OST_2P))
                {
                    // OST fatigue keeps the ultimate side split; 1S/2S below again swaps the two
                    // sides.
                    returnScript += "if ( " + yToUse + " >= 0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 + ( ( 3.5 - 2.0 * f_T ) + ( 10.0 * f_T - 17.5 ) * f_xL ) * ( 1.0 - f_yB );\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m)\n";
                    returnScript += "   k_a = 1.0;\n";
                    returnScript += "else if ( f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 + ( 3.5 - 2.0 * f_T - 1.5 * f_yB ) + ( 10.0 * f_T - 17.5 + 7.5 * f_yB ) * f_xL;\n";
                    returnScript += "else if ( f_xL > 0.8 )\n";
                    returnScript += "   k_a = 1.0 + 2.0 * ( 1.0 - f_T ) * ( 5.0 * f_xL - 4.0 ) * f_yB;\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1S) || (loadCase == HSRLoadCaseEnum.OST_2S))
                {
                    returnScript += "if ( " + yToUse + " >= 0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 + ( 3.5 - 2.0 * f_T - 1.5 * f_yB ) + ( 10.0 * f_T - 17.5 + 7.5 * f_yB ) * f_xL;\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m && f_xL > 0.8 )\n";
                    returnScript += "   k_a = 1.0 + 2.0 * ( 1.0 - f_T ) * ( 5.0 * f_xL - 4.0 ) * f_yB;\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m)\n";
                    returnScript += "   k_a = 1.0;\n";
                    returnScript += "else if ( f_xL <= 0.2 )\n";
                    returnScript += "   k_a = 1.0 + ( ( 3.5 - 2.0 * f_T ) + ( 10.0 * f_T - 17.5 ) * f_xL ) * ( 1.0 - f_yB );\n";
                    returnScript += "else\n";
                    returnScript += "   k_a = 1.0;\n";
                }
            }
            return returnScript;
        }

        /// <summary>
        /// Get the script for the coefficient fKp.
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java code</returns>
        protected virtual string GetScriptForKp(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            // k_p is piecewise linear in f_xL between breakpoints, moving between −1 and about +1
            // along the length. Several breakpoints depend on f_T. Ultimate and fatigue have
            // separate sets; cases other than HSM, HSA, FSM and OST emit nothing.
            string returnScript = "";
            if (!isForFatigue)
            {
                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
                {
                    // HSM ultimate breakpoints for f_T = 1 are 0.2, 0.25, 0.6 and 0.7. Example:
                    // f_xL = 0.225 lies in the second ramp, so k_p = −1 + 2·0.025/0.05 = 0.
                    // Between 0.25 and 0.6, k_p is 1; beyond 0.7 it is −1.
                    returnScript += "xLimit1 = 0.3 - 0.1*f_T;\n";
                    returnScript += "xLimit2 = 0.35 - 0.1*f_T;\n";
                    returnScript += "xLimit3 = 0.8 - 0.2*f_T;\n";
                    returnScript += "xLimit4 = 0.9 - 0.2*f_T;\n";
                    returnScript += "if (f_xL <= xLimit1)\n";
                    // At f_xL = 0 with f_T = 1 and f_yB = 1, k_p = −0.5. It ramps to −1 at
                    // xLimit1, matching the start of the next piece.
                    returnScript += "   k_p = -0.25 * f_T * ( 1.0 + f_yB ) + f_xL / xLimit1 * (-1.0 + 0.25 * f_T * ( 1.0 + f_yB ));\n";
                    returnScript += "else if ( xLimit1 < f_xL && f_xL <= xLimit2 )\n";
                    returnScript += "   k_p = -1.0 + 2.0 * (f_xL - xLimit1) / (xLimit2 - xLimit1);\n";
                    returnScript += "else if ( xLimit2 < f_xL && f_xL <=xLimit3 )\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( xLimit3 <= f_xL && f_xL <= xLimit4 ) \n";
                    // With f_T = 1, f_xL = 0.65 gives 1 − 2·0.05/0.1 = 0.
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - xLimit3) / (xLimit4 - xLimit3);\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = -1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.HSA_1) || (loadCase == HSRLoadCaseEnum.HSA_2))
                {
                    // HSA differs from HSM only in the aft value at f_xL = 0 and in xLimit2 = 0.5
                    // − 0.2·f_T.
                    returnScript += "xLimit1 = 0.3 - 0.1*f_T;\n";
                    returnScript += "xLimit2 = 0.5 - 0.2*f_T;\n";
                    returnScript += "xLimit3 = 0.8 - 0.2*f_T;\n";
                    returnScript += "xLimit4 = 0.9 - 0.2*f_T;\n";
                    returnScript += "if (f_xL <= xLimit1)\n";
                    // With f_T = 1 and f_yB = 1, the value at f_xL = 0 is 0, falling to −1 at
                    // xLimit1.
                    returnScript += "   k_p = 1.5 - f_T - 0.5 * f_yB + f_xL / xLimit1 * (-1.0 - (1.5 - f_T - 0.5 * f_yB));\n";
                    returnScript += "else if ( xLimit1 < f_xL && f_xL <= xLimit2 )\n";
                    returnScript += "   k_p = -1.0 + 2.0 * (f_xL - xLimit1) / (xLimit2 - xLimit1);\n";
                    returnScript += "else if ( xLimit2 < f_xL && f_xL <=xLimit3 )\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( xLimit3 <= f_xL && f_xL <= xLimit4 ) \n";
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - xLimit3) / (xLimit4 - xLimit3);\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = -1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
                {
                    // FSM uses two f_T-dependent aft limits and fixed forward breakpoints at 0.75
                    // and 0.8. Beyond 0.8, k_p rises from −1 by up to 0.25·(1 − f_yB) at f_xL = 1.
                    returnScript += "xLimit1 = 0.35 - 0.1*f_T;\n";
                    returnScript += "xLimit2 = 0.50 - 0.2*f_T;\n";
                    returnScript += "if (f_xL <= xLimit1 )\n";
                    // At f_yB = 1 the aft piece is a constant −1.
                    returnScript += "   k_p = -0.75 - 0.25 * f_yB + f_xL / xLimit1 * (-1.0 - (-0.75 - 0.25 * f_yB));\n";
                    returnScript += "else if ( xLimit1 < f_xL && f_xL <= xLimit2 )\n";
                    returnScript += "   k_p = -1.0 + 2.0 * (f_xL - xLimit1) / (xLimit2 - xLimit1);\n";
                    returnScript += "else if (xLimit2 < f_xL && f_xL <= 0.75)\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( 0.75 < f_xL && f_xL <= 0.8 )\n";
                    // Example: f_xL = 0.775 gives 1 − 2·0.025/0.05 = 0.
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - 0.75) / 0.05;\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = -1.0 + (f_xL - 0.8) / 0.2 * (0.25 - 0.25 * f_yB);\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1P) || (loadCase == HSRLoadCaseEnum.OST_2P))
                {
                    // OST 1P/2P ultimate: the first seven branches cover y >= 0 and the rest cover
                    // the other side. OST 1S/2S below uses the same expressions with the sides
                    // exchanged.
                    returnScript += "if ( " + yToUse + " >= 0.0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m && 0.2 < f_xL && f_xL <= 0.4 )\n";
                    // Example: f_xL = 0.3 gives 1 − 2·0.1/0.2 = 0.
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - 0.2) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = -1.0;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.5 <= f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = -1.0 + (f_xL - 0.5) / 0.2 * (0.9 + (1.6*f_T - 1.5) * f_yB );\n";
                    returnScript += "else if ( " + yToUse + " >= 0 m && 0.7 <= f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = -0.1 + (1.6*f_T - 1.5)*f_yB + (f_xL - 0.7) / 0.2 * (0.9 - (1.6*f_T - 1.7)*f_yB);\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m )\n";
                    // The last y >= 0 piece runs from 0.8 + 0.2·f_yB at f_xL = 0.9 to f_yB − 1 at
                    // f_xL = 1.
                    returnScript += "   k_p = 0.8 + 0.2 * f_yB + (f_xL - 0.9) / 0.1 * (-1.8 + 0.8 * f_yB);\n";
                    returnScript += "else if ( f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0 + f_xL / 0.2 * ((0.75 - 1.5*f_T) * f_yB);\n";
                    returnScript += "else if ( 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 + (0.75 - 1.5 * f_T) * f_yB + (f_xL - 0.2) / 0.2 * (-2.0 + (1.0 + f_T) * f_yB);\n";
                    returnScript += "else if ( 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = -1.0 + ( 1.75 - 0.5 * f_T ) * f_yB;\n";
                    returnScript += "else if ( 0.5 < f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = -1.0 + ( 1.75 - 0.5 * f_T ) * f_yB + (f_xL - 0.5) / 0.2 * (0.9 - (1.5 - 0.2*f_T) * f_yB);\n";
                    returnScript += "else if ( 0.7 < f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = -0.1 + (0.25 - 0.3 * f_T) * f_yB + (f_xL - 0.7) / 0.2 * (0.9-(1.1 + 0.6*f_T) * f_yB);\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = 0.8 - (0.9*f_T + 0.85) * f_yB + (f_xL - 0.9) / 0.1 * (-1.8 + (1.35 + 0.4*f_T) * f_yB);\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1S) || (loadCase == HSRLoadCaseEnum.OST_2S))
                {
                    returnScript += "if ( " + yToUse + " >= 0.0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0 + f_xL / 0.2 * ((0.75 - 1.5*f_T) * f_yB);\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 + (0.75 - 1.5 * f_T) * f_yB + (f_xL - 0.2) / 0.2 * (-2.0 + (1.0 + f_T) * f_yB);\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = -1.0 + ( 1.75 - 0.5 * f_T ) * f_yB;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.5 < f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = -1.0 + ( 1.75 - 0.5 * f_T ) * f_yB + (f_xL - 0.5) / 0.2 * (0.9 - (1.5 - 0.2*f_T) * f_yB);\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.7 < f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = -0.1 + (0.25 - 0.3 * f_T) * f_yB + (f_xL - 0.7) / 0.2 * (0.9-(1.1 + 0.6*f_T) * f_yB);\n";
                    returnScript += "else if (" + yToUse + " >= 0.0 m )\n";
                    returnScript += "   k_p = 0.8 - (0.9*f_T + 0.85) * f_yB + (f_xL - 0.9) / 0.1 * (-1.8 + (1.35 + 0.4*f_T) * f_yB);\n";
                    returnScript += "else if (f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - 0.2) / 0.2;\n";
                    returnScript += "else if ( 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = -1.0;\n";
                    returnScript += "else if ( 0.5 <= f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = -1.0 + (f_xL - 0.5) / 0.2 * (0.9 + (1.6*f_T - 1.5) * f_yB );\n";
                    returnScript += "else if ( 0.7 <= f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = -0.1 + (1.6*f_T - 1.5)*f_yB + (f_xL - 0.7) / 0.2 * (0.9 - (1.6*f_T - 1.7)*f_yB);\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = 0.8 + 0.2 * f_yB + (f_xL - 0.9) / 0.1 * (-1.8 + 0.8 * f_yB);\n";
                }
            }
            else
            {
                // HSM fatigue breakpoints for f_T = 1 are 0.2, 0.3, 0.5 and 0.7. Example: f_xL =
                // 0.25 gives −1 + 2·0.05/0.1 = 0.
                if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
                {
                    returnScript += "if (f_xL <= 0.3 - 0.1 * f_T)\n";
                    // With f_T = 1 and f_yB = 1, k_p starts at −0.5 at f_xL = 0 and reaches −1 at
                    // 0.2.
                    returnScript += "   k_p = 1.0 - f_T + ( 0.5 - f_T ) * f_yB + (-2.0 + f_T - ( 0.5 - f_T ) * f_yB) * f_xL / ( 0.3 - 0.1 * f_T );\n";
                    returnScript += "else if (f_xL <= 0.5 - 0.2 * f_T)\n";
                    returnScript += "   k_p = -1.0 + 2.0 * (f_xL - (0.3 - 0.1 * f_T)) / (0.2 - 0.1 * f_T);\n";
                    returnScript += "else if (f_xL <= 0.9 - 0.4 * f_T)\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if (f_xL <= 0.9 - 0.2 * f_T)\n";
                    // With f_T = 1, f_xL = 0.6 gives 1 − 2·0.1/0.2 = 0.
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - (0.9 - 0.4 * f_T )) / (0.2 * f_T);\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = -1.0;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
                {
                    // FSM fatigue: for f_T = 1 the limits are 0.25, 0.3, 0.75 and 0.8, and the
                    // final ramp runs from 0.8 to 1.0 over a width of 0.2.
                    returnScript += "if (f_xL <= 0.35 - 0.1 * f_T)\n";
                    returnScript += "   k_p = -0.75 - 0.25 * f_yB + (-0.25 + 0.25 * f_yB) * f_xL / ( 0.35 - 0.1 * f_T );\n";
                    returnScript += "else if (f_xL <= 0.5 - 0.2 * f_T)\n";
                    returnScript += "   k_p = -1.0 + 2.0 * (f_xL - (0.35 - 0.1 * f_T)) / (0.15 - 0.1 * f_T);\n";
                    returnScript += "else if (f_xL <= 0.75)\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if (f_xL <= 0.9 - 0.1 * f_T)\n";
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - 0.75 ) / (0.15 - 0.1 * f_T);\n";
                    returnScript += "else\n";
                    // At f_xL = 1 with f_T = 1, k_p = −1 + 0.5·(1 − f_yB); f_yB = 0 gives −0.5.
                    returnScript += "   k_p = -1.0 + (0.5 - 0.5 * f_yB) * (f_xL - 0.9 + 0.1 * f_T) / (0.1 + 0.1 * f_T);\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1P) || (loadCase == HSRLoadCaseEnum.OST_2P))
                {
                    // OST fatigue side split, mirrored in 1S/2S below.
                    returnScript += "if ( " + yToUse + " >= 0.0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - 0.2) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = -1.0;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.5 < f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = -1.0 + (0.62 + (f_T - 0.62) * f_yB ) * (f_xL - 0.5) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.7 < f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = (f_T - 0.62) * f_yB - 0.38 + (0.62 + (1.38 - f_T) * f_yB) * (f_xL - 0.7) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m)\n";
                    returnScript += "   k_p = 0.24 + 0.76 * f_yB + (-1.24 - 0.26 * f_yB) * (f_xL - 0.9) / 0.1;\n";
                    returnScript += "else if (f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0 + (0.5 - f_T) * f_yB + (1.0 - 2.0*f_T) * f_yB * f_xL / 0.2;\n";
                    returnScript += "else if ( 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 + 3.0 * (0.5 - f_T) * f_yB + ((1.2 + 0.6 * f_T) * f_yB - 2.0) * (f_xL - 0.2) / 0.2;\n";
                    returnScript += "else if ( 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = (2.7 - 2.4 * f_T) * f_yB - 1.0 + ((0.1 - 0.2*f_T)*f_yB) * (f_xL - 0.4) / 0.1;\n";
                    returnScript += "else if ( 0.5 < f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = (2.8 - 2.6*f_T)*f_yB - 1.0 + ((-0.42 - 0.4*f_T)*f_yB + 0.62) * (f_xL - 0.5) / 0.2;\n";
                    returnScript += "else if ( 0.7 < f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = (2.38 - 3.0*f_T)*f_yB - 0.38 + (0.62 - (2.62 - 2.0*f_T)*f_yB) * (f_xL - 0.7) / 0.2;\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = 0.24 - (0.24 + f_T)*f_yB + (-1.24 + (0.24 + f_T)*f_yB) * (f_xL - 0.9) / 0.1;\n";
                }
                else if ((loadCase == HSRLoadCaseEnum.OST_1S) || (loadCase == HSRLoadCaseEnum.OST_2S))
                {
                    returnScript += "if ( " + yToUse + " >= 0.0 m && f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0 + (0.5 - f_T) * f_yB + (1.0 - 2.0*f_T) * f_yB * f_xL / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 + 3.0 * (0.5 - f_T) * f_yB + ((1.2 + 0.6 * f_T) * f_yB - 2.0) * (f_xL - 0.2) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = (2.7 - 2.4 * f_T) * f_yB - 1.0 + ((0.1 - 0.2*f_T)*f_yB) * (f_xL - 0.4) / 0.1;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m && 0.5 <= f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = (2.8 - 2.6*f_T)*f_yB - 1.0 + ((-0.42 - 0.4*f_T)*f_yB + 0.62) * (f_xL - 0.5) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m &&  0.7 <= f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = (2.38 - 3.0*f_T)*f_yB - 0.38 + (0.62 - (2.62 - 2.0*f_T)*f_yB) * (f_xL - 0.7) / 0.2;\n";
                    returnScript += "else if ( " + yToUse + " >= 0.0 m)\n";
                    returnScript += "   k_p = 0.24 - (0.24 + f_T)*f_yB + (-1.24 + (0.24 + f_T)*f_yB) * (f_xL - 0.9) / 0.1;\n";
                    returnScript += "else if (f_xL <= 0.2 )\n";
                    returnScript += "   k_p = 1.0;\n";
                    returnScript += "else if ( 0.2 < f_xL && f_xL <= 0.4 )\n";
                    returnScript += "   k_p = 1.0 - 2.0 * (f_xL - 0.2) / 0.2;\n";
                    returnScript += "else if ( 0.4 < f_xL && f_xL <= 0.5 )\n";
                    returnScript += "   k_p = -1.0;\n";
                    returnScript += "else if ( 0.5 <= f_xL && f_xL <= 0.7 )\n";
                    returnScript += "   k_p = -1.0 + (0.62 + (f_T - 0.62) * f_yB ) * (f_xL - 0.5) / 0.2;\n";
                    returnScript += "else if ( 0.7 <= f_xL && f_xL <= 0.9 )\n";
                    returnScript += "   k_p = (f_T - 0.62) * f_yB - 0.38 + (0.62 + (1.38 - f_T) * f_yB) * (f_xL - 0.7) / 0.2;\n";
                    returnScript += "else\n";
                    returnScript += "   k_p = 0.24 + 0.76 * f_yB + (-1.24 - 0.26 * f_yB) * (f_xL - 0.9) / 0.1;\n";
                }
            }
            return returnScript;
        }


        /// <summary>
        /// Get the script for the coefficient fyz
        /// </summary>
        /// <param name="loadCase">Load case under consideration</param>
        /// <returns>The java code</returns>
        protected virtual string GetScriptForFyz(HSRLoadCaseEnum loadCase, bool isForFatigue, string yToUse)
        {
            // f_yz per load case. Every expression reads T_lc and the script variable z_tmp, which
            // must already be assigned in the script. HSM, HSA and FSM share one formula and BSP
            // uses f_yB1. The other groups switch formulas by the sign of y, mirrored between P
            // and S variants. Cases not listed emit nothing.
            string returnScript = "";
            if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
            {
                // Example with z_tmp = 5 m, T_lc = 10 m and f_yB = 0.5: f_yz = 0.5 + 0.5 + 1 =
                // 2.0.
                returnScript += "f_yz = z_tmp / T_lc + f_yB + 1;\n";
            }
            else if ((loadCase == HSRLoadCaseEnum.HSA_1) || (loadCase == HSRLoadCaseEnum.HSA_2))
            {
                returnScript += "f_yz = z_tmp / T_lc + f_yB + 1;\n";
            }
            else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
            {
                returnScript += "f_yz = z_tmp / T_lc + f_yB + 1;\n";
            }
            else if ((loadCase == HSRLoadCaseEnum.BSP_1P) || (loadCase == HSRLoadCaseEnum.BSP_2P))
            {
                returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                // BSP 1P/2P give the y >= 0 side the larger weighting. Example with z_tmp = 5 m,
                // T_lc = 10 m and f_yB1 = 0.5: 2.75 on that side and about 1.083 on the other.
                // 1S/2S swap the two expressions.
                returnScript += "   f_yz = 2.0 * z_tmp / T_lc + 2.5 * f_yB1 + 0.5;\n";
                returnScript += "else\n";
                returnScript += "   f_yz = 2.0 * z_tmp / (3.0 * T_lc) + 0.5 * f_yB1 + 0.5;\n";
            }
            else if ((loadCase == HSRLoadCaseEnum.BSP_1S) || (loadCase == HSRLoadCaseEnum.BSP_2S))
            {
                returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                returnScript += "   f_yz = 2.0 * z_tmp / (3.0 * T_lc) + 0.5 * f_yB1 + 0.5;\n";
                returnScript += "else\n";
                returnScript += "   f_yz = 2.0 * z_tmp / T_lc + 2.5 * f_yB1 + 0.5;\n";
            }
            else if ((loadCase == HSRLoadCaseEnum.OST_1P) || (loadCase == HSRLoadCaseEnum.OST_2P))
            {
                // OST uses different constants for fatigue and ultimate, and it is the only group
                // here that checks isForFatigue.
                if (isForFatigue)
                {
                    returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                    // Example with z_tmp = 5 m, T_lc = 10 m and f_yB = 0.5: 2.5 + 1.65 + 1.7 =
                    // 5.85 on the y >= 0 side.
                    returnScript += "   f_yz = 5.0 * z_tmp / T_lc + 3.3 * f_yB + 1.7;\n";
                    returnScript += "else\n";
                    returnScript += "   f_yz = z_tmp / T_lc + 0.3 * f_yB + 1.7;\n";
                }
                else
                {
                    returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                    returnScript += "   f_yz = 5.0 * z_tmp / T_lc + 3.5 * f_yB + 1.5;\n";
                    returnScript += "else\n";
                    returnScript += "   f_yz = 1.5 * z_tmp / T_lc + 1.5;\n";
                }
            }
            else if ((loadCase == HSRLoadCaseEnum.OST_1S) || (loadCase == HSRLoadCaseEnum.OST_2S))
            {
                if (isForFatigue)
                {
                    returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                    returnScript += "   f_yz = z_tmp / T_lc + 0.3 * f_yB + 1.7;\n";
                    returnScript += "else\n";
                    returnScript += "   f_yz = 5.0 * z_tmp / T_lc + 3.3 * f_yB + 1.7;\n";
                }
                else
                {
                    returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                    returnScript += "   f_yz = 1.5 * z_tmp / T_lc + 1.5;\n";
                    returnScript += "else\n";
                    returnScript += "   f_yz = 5.0 * z_tmp / T_lc + 3.5 * f_yB + 1.5;\n";
                }
            }
            else if ((loadCase == HSRLoadCaseEnum.OSA_1P) || (loadCase == HSRLoadCaseEnum.OSA_2P))
            {
                returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                // Same inputs: 7.6 on the y >= 0 side and 2.85 on the other.
                returnScript += "   f_yz = 5.5 * z_tmp / T_lc + 5.3 * f_yB + 2.2;\n";
                returnScript += "else\n";
                returnScript += "   f_yz = 0.9 * z_tmp / T_lc + 0.4 * f_yB + 2.2;\n";
            }
            else if ((loadCase == HSRLoadCaseEnum.OSA_1S) || (loadCase == HSRLoadCaseEnum.OSA_2S))
            {
                returnScript += "if ( " + yToUse + " >= 0.0 m )\n";
                returnScript += "   f_yz = 0.9 * z_tmp / T_lc + 0.4 * f_yB + 2.2;\n";
                returnScript += "else\n";
                returnScript += "   f_yz = 5.5 * z_tmp / T_lc + 5.3 * f_yB + 2.2;\n";
            }

            return returnScript;
        }


        /// <summary>
        /// Get the script for the wave period.
        /// </summary>
        /// <param name="kr">Roll radius of gyration</param>
        /// <param name="gm">GM</param>
        /// <returns>The java code</returns>
        public string GetScriptForWavePeridTr(double kr, double gm)
        {
            // The script's T_r reads g, so this fragment must follow GetScriptForStaticPressurePs.
            // Example: k_r = 12 m and GM = 2 m give T_r = 2.3·π·12/√19.62 ≈ 19.6 s.
            string returnScript = "k_r = " + kr.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            returnScript += "g_m = " + gm.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            returnScript += "T_r = 2.3 * Math.PI * k_r / Math.sqrt(g * g_m);\n";
            return returnScript;
        }

        /// <summary>
        /// Emits lambda for the script and returns the same value computed in C#. Cases not listed
        /// emit nothing and return 0. Example: HSM with f_T = 0.8 and L = 200 m gives 0.6·1.8·200 =
        /// 216 m.
        /// </summary>
        protected virtual string GetScriptForLambda(HSRLoadCaseEnum loadCase, bool isForFatigue, double fT, double shipLengthL, double wavePeriodTr, out double lambda)
        {
            string returnScript = "";
            lambda = 0;

            if ((loadCase == HSRLoadCaseEnum.HSM_1) || (loadCase == HSRLoadCaseEnum.HSM_2))
            {
                returnScript += "lambda = 0.6 * (1.0 + f_T) * L;\n";


                lambda = 0.6 * (1 + fT) * shipLengthL;
            }

            else if ((loadCase == HSRLoadCaseEnum.HSA_1) || (loadCase == HSRLoadCaseEnum.HSA_2))
            {
                returnScript += "lambda = 0.6 * (1.0 + f_T) * L;\n";
                lambda = 0.6 * (1 + fT) * shipLengthL;

            }
            else if ((loadCase == HSRLoadCaseEnum.FSM_1) || (loadCase == HSRLoadCaseEnum.FSM_2))
            {
                returnScript += "lambda = 0.6 * (1.0 + 2.0 / 3.0 * f_T) * L;\n";
                // FSM example: f_T = 0.75 and L = 200 m give 0.6·1.5·200 = 180 m.
                lambda = 0.6 * (1 + 2.0 / 3.0 * fT) * shipLengthL;

            }
            else if ((loadCase == HSRLoadCaseEnum.BSR_1P) || (loadCase == HSRLoadCaseEnum.BSR_2P))
            {
                // BSR lambda is the deep-water wavelength for period T_r. The C# value uses the
                // passed roll period with g = 9.81. Example: T_r = 10 s gives 9.81/(2π)·100 ≈ 156
                // m.
                returnScript += "lambda = g / (2.0*Math.PI) * T_r * T_r;\n";
                lambda = 9.81 / (2 * Math.PI) * wavePeriodTr * wavePeriodTr;

            }
            else if ((loadCase == HSRLoadCaseEnum.BSR_1S) || (loadCase == HSRLoadCaseEnum.BSR_2S))
            {
                returnScript += "lambda = g / (2.0*Math.PI) * T_r * T_r;\n";
                lambda = 9.81 / (2 * Math.PI) * wavePeriodTr * wavePeriodTr;

            }
            else if ((loadCase == HSRLoadCaseEnum.BSP_1P) || (loadCase == HSRLoadCaseEnum.BSP_1S) || (loadCase == HSRLoadCaseEnum.BSP_2P) || (loadCase == HSRLoadCaseEnum.BSP_2S))
            {
                // BSP example: f_T = 1 and L = 200 m give 0.2·3·200 = 120 m.
                returnScript += "lambda = 0.2 * (1.0 + 2.0 * f_T) * L;\n";
                lambda = 0.2 * (1 + 2.0 * fT) * shipLengthL;

            }
            else if ((loadCase == HSRLoadCaseEnum.OST_1P) || (loadCase == HSRLoadCaseEnum.OST_2P))
            {
                // OST example: L = 200 m gives 90 m; OSA below gives 140 m for the same length.
                returnScript += "lambda = 0.45 * L;\n";
                lambda = 0.45 * shipLengthL;
            }
            else if ((loadCase == HSRLoadCaseEnum.OST_1S) || (loadCase == HSRLoadCaseEnum.OST_2S))
            {
                returnScript += "lambda = 0.45 * L;\n";
                lambda = 0.45 * shipLengthL;

            }
            else if ((loadCase == HSRLoadCaseEnum.OSA_1P) || (loadCase == HSRLoadCaseEnum.OSA_2P) || (loadCase == HSRLoadCaseEnum.OSA_1S) || (loadCase == HSRLoadCaseEnum.OSA_2S))
            {
                returnScript += "lambda = 0.7 * L;\n";
                lambda = 0.7 * shipLengthL;

            }
            return returnScript;
        }

        /// <summary>
        /// Get the script for the wave coefficient, Cw.
        /// </summary>
        /// <param name="shipLengthL">Ship length L in meters</param>
        /// <returns>The java code</returns>
        public virtual string GetScriptForWaveCoefficientCw(double shipLengthL, Ship shipHM = null, double lRef = 0, bool isForFatigueisForFatigue = false)
        {
            // C_w depends only on the script's L. L = 200 m gives 10.75 − 1 = 9.75, and L = 80 m
            // gives 6.848. Lengths between 300 and 350 m and above 500 m fall through to the final
            // branch and get 10.75.
            string returnScript = "// Wave coefficient according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.4 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.4 Symbols:\n";
            returnScript += "if (L < 90 m)\n";
            returnScript += "   C_w = 0.0856 * L / 1.0 m;\n";

            returnScript += "else if (90 m <= L && L <= 300 m)\n";
            // Example: L = 250 m gives 10.75 − 0.5^1.5 ≈ 10.396. The curve reaches 10.75 at 300 m,
            // meeting the constant.
            returnScript += "   C_w = 10.75 - Math.pow((300.0 m - L) / 100.0 m, 1.5);\n";
            returnScript += "else if (350 m <= L && L <= 500 m)\n";
            // Example: L = 425 m gives 10.75 − 0.5^1.5 ≈ 10.396, so the curve falls symmetrically
            // past 350 m.
            returnScript += "   C_w = 10.75 - Math.pow((L - 350 m) / 150.0 m, 1.5);\n";
            returnScript += "else\n";
            returnScript += "   C_w = 10.75;\n";
            return returnScript;
        }

        /// <summary>
        /// Builds a piecewise B_x(x) script from breadth samples sorted by x. Steps smaller than
        /// 0.1 m are merged into the current value. A real change emits a constant segment up to
        /// the end of the previous sample, then a linear ramp to the start of the changed one.
        /// Thresholds are compared against the script's raw x, so every sample position is shifted
        /// by xAftPerpendicularInGeniE.
        /// </summary>
        public static string GetBxFunction(Ship shipHullModel, FEMCommands_HullGeometry hullGeomCmd, double loadCaseDraughtTlcInMeter, double xMinMeter, double xMaxMeter, double xAftPerpendicularInGeniE)
        {
            string returnScript = "// Moulded breadth at the waterline at the considered cross section according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.5 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.5 Symbols:\n";
            List<CsTmpBxData> csData = GetCrossSectionDataForBx(shipHullModel, hullGeomCmd, loadCaseDraughtTlcInMeter, xMinMeter, xMaxMeter);

            // No samples: the constant moulded breadth B is used for every x.
            if (csData == null || csData.Count < 1)
            {
                var defaultBreath = shipHullModel.MainDimensions.B;
                returnScript += "B_x = " + defaultBreath.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                return returnScript;
            }
            else if (csData.Count < 2)
            {
                // One sample: its breadth applies to every x.
                var bVar = csData[0].Bx;
                returnScript += "B_x = " + bVar.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                return returnScript;
            }

            var tmpBx = csData[0].Bx;
            // Sample positions are shifted into the script's x frame before any threshold is
            // printed.
            var tmpXTo = csData[0].XTo + xAftPerpendicularInGeniE;
            var tmpXFrom = csData[0].XFrom + xAftPerpendicularInGeniE;
            // Starts at the smallest double, so the first constant segment is always printed for
            // point samples, whose XFrom equals XTo.
            double largestXThreshholdPrinted = double.MinValue;
            // Breadth of the most recent sample; it becomes the value of the closing else.
            double lastBx = 0;

            // Empty until the first branch is printed. After that, "else " chains the conditions
            // so the first matching x threshold wins.
            string elsePrefix = "";
            for (int i = 1; i < csData.Count; i++)
            {
                CsTmpBxData csEntry = csData[i];
                lastBx = csEntry.Bx;
                double currentXTo = csEntry.XTo + xAftPerpendicularInGeniE;
                double currentXFrom = csEntry.XFrom + xAftPerpendicularInGeniE;

                // Tolerance of 0.1 m. tmpBx changes only on a larger step, so a drift made of many
                // small steps is compared against the last emitted value, not against the previous
                // sample.
                if (Math.Abs(lastBx - tmpBx) > 0.1)
                {
                    // A gap between the previous sample's end and this sample's start is bridged
                    // by a ramp. Example with samples at x = 0 m (20 m), 10 m (20.05 m) and 20 m
                    // (30 m): the 10 m sample is merged, and the script gets "if (x <= 10 m) B_x =
                    // 20 m", then "else if (x <= 20 m) B_x = 20 m + 10 m * (x − 10 m) / 10 m", and
                    // finally "else B_x = 30 m".
                    if (currentXFrom > tmpXTo)
                    {
                        // The flat segment is skipped when its end was already printed as the
                        // previous ramp's end. This avoids a duplicate threshold when point
                        // samples change one after another.
                        if (tmpXTo > tmpXFrom || largestXThreshholdPrinted < tmpXTo)
                        {
                            //Print max bx used So far .not that we are now carrying on with tmpXFrom - the start x of the cross section where bx changes
                            returnScript += elsePrefix + "if (x <= " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                            returnScript += "   B_x = " + tmpBx.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                            elsePrefix = "else ";
                        }

                        // Ramp width and breadth step. The width is positive here because
                        // currentXFrom > tmpXTo.
                        var btmpLength = currentXFrom - tmpXTo;
                        var bBxLength = lastBx - tmpBx;

                        returnScript += elsePrefix + "if (x <= " + currentXFrom.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                        returnScript += "   B_x = " + tmpBx.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m + " + bBxLength.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m * (x - " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m ) / " + btmpLength.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                        elsePrefix = "else ";
                        largestXThreshholdPrinted = currentXFrom;
                    }
                    else if (Math.Abs(tmpXTo - tmpXFrom) > 0)
                    {
                        //Print max bx used So far .not that we are now carrying on with tmpXFrom - the start x of the cross section where bx changes
                        returnScript += elsePrefix + "if (x <= " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                        returnScript += "   B_x = " + tmpBx.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                        elsePrefix = "else ";
                        largestXThreshholdPrinted = tmpXTo;
                    }

                    // The new breadth becomes the reference for later comparisons.
                    tmpBx = lastBx;
                }

                // Positions advance on every iteration, merged or not, so a ramp always starts at
                // the last sample before a change.
                tmpXTo = currentXTo;
                tmpXFrom = currentXFrom;
            }

            // Closes the chain with the last sample's breadth. If no branch was printed, a single
            // constant is written instead.
            if (!string.IsNullOrEmpty(elsePrefix))
            {
                returnScript += elsePrefix + " \n";
                // This value is formatted without the "0.0###" pattern, so it is written at full
                // precision.
                returnScript += "   B_x = " + lastBx.ToString(NumberFormatInfo.InvariantInfo) + " m;\n";
            }
            else
            {
                returnScript += "B_x = " + lastBx.ToString(NumberFormatInfo.InvariantInfo) + " m;\n";
            }

            return returnScript;
        }

        /// <summary>
        /// Collects breadth samples in metres within the x range widened by 3 m on each side.
        /// Sources are tried in turn: the waterline curve at the draught (0.01 tolerance), then the
        /// mean of the curves directly above and below it, then cross sections. The result is
        /// sorted by XFrom.
        /// </summary>
        private static List<CsTmpBxData> GetCrossSectionDataForBx(Ship shipHullModel, FEMCommands_HullGeometry hullGeomCmd, double loadCaseDraughtTlcInMeter, double xMinMeter, double xMaxMeter)
        {
            List<CsTmpBxData> returnData = null;
            //Get data from Geometry file:
            double tmpXMinMeter = xMinMeter - 3;
            double tmpXMaxMeter = xMaxMeter + 3;

            // Geometry coordinates are in millimetres. Each point's y is a half-breadth, doubled
            // and divided by 1000 to give the full breadth in metres.
            HullGeometryDS.CHullGeometryCurveRow wlCurveRow = hullGeomCmd.GetWaterlineCurveAtZ(loadCaseDraughtTlcInMeter, 0.01);
            if (wlCurveRow != null)
            {
                List<CsTmpBxData> curveData = new List<CsTmpBxData>();
                foreach (var wlCurvePointRow in wlCurveRow.GetCHullGeometryCurvePointRows())
                {
                    if (!wlCurvePointRow.IsmXNull() && !wlCurvePointRow.IsmYNull())
                    {
                        double xPosMeter = wlCurvePointRow.mX / 1000.0;

                        CsTmpBxData tmpCsData = new CsTmpBxData() { XFrom = xPosMeter, XTo = xPosMeter, Bx = wlCurvePointRow.mY * 2 / 1000.0 };
                        // Samples outside the widened range are dropped. The 3 m margin keeps
                        // nearby points, so ramps can reach across the range boundaries.
                        if (xPosMeter >= tmpXMinMeter && xPosMeter <= tmpXMaxMeter)
                        {
                            curveData.Add(tmpCsData);
                        }
                    }
                }

                // A curve that exists but has no points in range leaves an empty list, which still
                // triggers the cross-section fallback below.
                returnData = curveData;
            }
            else
            {
                List<CsTmpBxData> curveData = new List<CsTmpBxData>();
                // No curve at the exact draught: this branch gives data only if both bracketing
                // curves exist.
                HullGeometryDS.CHullGeometryCurveRow wlcurveAboveSc = hullGeomCmd.GetWaterlineCurveAboveZ(loadCaseDraughtTlcInMeter);
                HullGeometryDS.CHullGeometryCurveRow wlcurveBelowSc = hullGeomCmd.GetWaterlineCurveBelowZ(loadCaseDraughtTlcInMeter);
                if (wlcurveAboveSc != null && wlcurveBelowSc != null)
                {
                    foreach (var curvePointAboveSc in wlcurveAboveSc.GetCHullGeometryCurvePointRows())
                    {
                        if (!curvePointAboveSc.IsmXNull() && !curvePointAboveSc.IsmYNull())
                        {
                            double xGeniE = curvePointAboveSc.mX;
                            double xPosMeter = xGeniE / 1000.0;
                            // Despite the name, this is already the full breadth: twice the
                            // half-breadth, in metres.
                            double halfBx = curvePointAboveSc.mY * 2 / 1000.0;

                            double halfBxBelow = 0.0;
                            // The breadth below is looked up at the same x on the lower curve.
                            // When no point is found there, 0 enters the average.
                            Vector vecBelow = hullGeomCmd.GetCurvePointAtX(wlcurveBelowSc, xGeniE);
                            if (vecBelow != null)
                            {
                                halfBxBelow = vecBelow.y * 2 / 1000.0;
                            }

                            // Example: 24 m on the curve above and 22 m below give 23 m.
                            CsTmpBxData tmpCsData = new CsTmpBxData() { XFrom = xPosMeter, XTo = xPosMeter, Bx = (halfBx + halfBxBelow) / 2.0 };
                            if (xPosMeter >= tmpXMinMeter && xPosMeter <= tmpXMaxMeter)
                            {
                                curveData.Add(tmpCsData);
                            }
                        }
                    } //inner loop
                    returnData = curveData;
                }
            }

            // Both curve sources are empty or missing, so cross sections are used. That method
            // always returns a list, so the sort below never receives null.
            if (returnData == null || returnData.Count < 1)
            {
                returnData = ExtractCrossSectionDataForBx(shipHullModel, loadCaseDraughtTlcInMeter, tmpXMinMeter, tmpXMaxMeter);
            }

            // GetBxFunction walks the samples in this XFrom order.
            var returnDataList = returnData.OrderBy(p => p.XFrom).ToList();
            return returnDataList;
        }

        /// <summary>
        /// Fallback breadth source. Each cross section attached to the hull gives one sample over
        /// its frame range, with the breadth taken at the draught and rounded to 0.01 m. If no
        /// section qualifies, cached section-data rows give one-metre samples. A failure on a
        /// single entry is written to the console and that entry is skipped, so one bad section
        /// does not stop the table.
        /// </summary>
        private static List<CsTmpBxData> ExtractCrossSectionDataForBx(Ship shipHullModel, double loadCaseDraughtTlcInMeter, double xMinMeter, double xMaxMeter)
        {
            List<CsTmpBxData> returnData = new List<CsTmpBxData>();

            foreach (MCrossSectionExtent extent in shipHullModel.CrossSectionComponent.CrossSectionExtents)

            {
                foreach (MCrossSection cs in extent.CrossSections)

                {
                    try
                    {
                        // Sections without extents are skipped; otherwise only the first extent
                        // gives the x range.
                        if (cs.Extents.Count == 0)
                        {// when a cs is not connected to hull, skip it. ex: hopper
                            continue;
                        }
                        // Frame positions come in millimetres.
                        double xFrom = shipHullModel.FrameTable.GetPosOfFrameNo(cs.Extents[0].FromFrameNo) / 1000.0;
                        double xTo = shipHullModel.FrameTable.GetPosOfFrameNo(cs.Extents[0].ToFrameNo) / 1000.0;
                        CsTmpBxData csData = new CsTmpBxData() { XFrom = xFrom, XTo = xTo };
                        // Rounding to 0.01 m removes tiny differences between sections, well below
                        // the 0.1 m step the table builder reacts to.
                        csData.Bx = Math.Round(CrossSectionUtils.GetCrossSectionBreadthAtZ(cs, loadCaseDraughtTlcInMeter), 2);
                        // Inclusive overlap test: a section is kept if any part of it lies in
                        // range. A section from 95 to 105 m is kept for a range ending at 100 m.
                        if (xFrom <= xMaxMeter && xTo >= xMinMeter)
                        {
                            returnData.Add(csData);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Fail to ExtractCrossSectionData for " + cs.Name);
                        Console.WriteLine(e.Message);
                    }
                }
            }
            // Cached rows are used only when no cross section produced a sample.
            if (returnData.Count == 0 && shipHullModel.CsisShip.ShipData.DataSet.CCrossSectDataCache.Count > 0)
            {
                var rows = shipHullModel.CsisShip.ShipData.DataSet.CCrossSectDataCache.Select();
                foreach (var r in rows)
                {
                    var row = (ShipDataDS.CCrossSectDataCacheRow)r;
                    try
                    {
                        // Rows lacking any of the checked fields are skipped.
                        if (row.IsmNameNull()
                            || row.IsmPosNull()
                            || row.IsmPosMNull()
                            || row.IsmZnNull()
                            || row.IsmIyNull()
                            || row.IsmIzNull()
                            || row.IsmIyzNull()
                            || row.IsmIBhNull())
                        {
                            continue;
                        }
                        // Each row becomes a 1 m wide sample centred on mPosM; a row at 50 m
                        // covers 49.5 to 50.5 m.
                        CsTmpBxData csData = new CsTmpBxData() { XFrom = row.mPosM - 0.5, XTo = row.mPosM + 0.5, Bx = row.mBx};
                        if (csData.XFrom <= xMaxMeter && csData.XTo >= xMinMeter)
                        {
                            returnData.Add(csData);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("Fail to ExtractCrossSectionData from csis ");
                        Console.WriteLine(e.Message);
                    }
                }
            }
            return returnData;
        } //static ExtractCrossSectionDataForBx

        /// <summary>
        /// 
        /// </summary>
        /// <param name="shipHullModel"></param>
        /// <param name="loadCaseDraughtTlcInMeter"></param>
        /// <returns>YDeckFunction</returns>
        public string GetYDeckFunction(Ship shipHullModel, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, double xAftPerpendicularInGeniE)
        {
            // Same piecewise construction as GetBxFunction, applied to the deck corner's
            // transverse coordinate y_dk with a 0.1 m change tolerance. With no data it falls back
            // to half the moulded breadth.
            string returnScript = "// Transverse coordinate to freeboard deck at the ship side:\n";
            var csData = GetCrossSectionDataForDeckCorner(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter);
            if (csData == null || csData.Count < 1)
            {
                // Example: B = 32 m gives y_dk = 16 m.
                var defaultDeckY = shipHullModel.MainDimensions.B / 2.0;
                returnScript += "y_dk = " + defaultDeckY.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                return returnScript;
            }
            else if (csData.Count < 2)
            {
                var yDeckVar = csData[0].DeckCornerY;
                returnScript += "y_dk = " + yDeckVar.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                return returnScript;
            }

            // The first sample seeds the reference value and position, shifted into the script's x
            // frame as in GetBxFunction.
            var tmpY = csData[0].DeckCornerY;
            var tmpXTo = csData[0].XTo + xAftPerpendicularInGeniE;
            var tmpXFrom = csData[0].XFrom + xAftPerpendicularInGeniE;
            double largestXThreshholdPrinted = double.MinValue;
            double lastY = 0;

            string elsePrefix = "";
            for (int i = 1; i < csData.Count; i++)
            {
                CsDeckCornerData csEntry = csData[i];
                lastY = csEntry.DeckCornerY;
                double currentXTo = csEntry.XTo + xAftPerpendicularInGeniE;
                double currentXFrom = csEntry.XFrom + xAftPerpendicularInGeniE;

                // Steps up to 0.1 m in corner y are merged into the current value.
                if (Math.Abs(lastY - tmpY) > 0.1)
                {
                    if (currentXFrom > tmpXTo)
                    {
                        if (tmpXTo > tmpXFrom || largestXThreshholdPrinted < tmpXTo)
                        {
                            //Print max bx used So far .not that we are now carrying on with tmpXFrom - the start x of the cross section where bx changes
                            returnScript += elsePrefix + "if (x <= " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                            returnScript += "   y_dk = " + tmpY.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                            elsePrefix = "else ";
                        }

                        var btmpLength = currentXFrom - tmpXTo;
                        var bYkLength = lastY - tmpY;

                        returnScript += elsePrefix + "if (x <= " + currentXFrom.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                        returnScript += "   y_dk = " + tmpY.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m + " + bYkLength.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m * (x - " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m ) / " + btmpLength.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                        elsePrefix = "else ";
                        largestXThreshholdPrinted = currentXFrom;
                    }
                    else if (Math.Abs(tmpXTo - tmpXFrom) > 0)
                    {
                        //Print max bx used So far .not that we are now carrying on with tmpXFrom - the start x of the cross section where bx changes
                        returnScript += elsePrefix + "if (x <= " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                        returnScript += "   y_dk = " + tmpY.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                        elsePrefix = "else ";
                        largestXThreshholdPrinted = tmpXTo;
                    }

                    tmpY = lastY;
                }

                tmpXTo = currentXTo;
                tmpXFrom = currentXFrom;
            }

            if (!string.IsNullOrEmpty(elsePrefix))
            {
                returnScript += elsePrefix + " \n";
                // Unlike GetBxFunction, the closing value here uses the "0.0###" format.
                returnScript += "   y_dk = " + lastY.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            }
            else
            {
                returnScript += "y_dk = " + lastY.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            }

            return returnScript;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="shipHullModel"></param>
        /// <param name="loadCaseDraughtTlcInMeter"></param>
        /// <returns>ZDeckFunction</returns>
        public string GetZDeckFunction(Ship shipHullModel, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, double xAftPerpendicularInGeniE)
        {
            // Same construction for the vertical coordinate z_dk, with a finer 0.01 m tolerance
            // and the moulded depth D as fallback. Both deck functions read the cached list, so
            // they see the same samples.
            string returnScript = "// Vertical coordinate to freeboard deck at the ship side:\n";
            var csData = GetCrossSectionDataForDeckCorner(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter);
            if (csData == null || csData.Count < 1)
            {
                var defaultDeckZ = shipHullModel.MainDimensions.D;
                returnScript += "z_dk = " + defaultDeckZ.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                return returnScript;
            }

            if (csData.Count < 2)
            {
                var yDeckVar = csData[0].DeckCornerZ;
                returnScript += "z_dk = " + yDeckVar.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                return returnScript;
            }

            var tmpZ = csData[0].DeckCornerZ;
            var tmpXTo = csData[0].XTo + xAftPerpendicularInGeniE;
            var tmpXFrom = csData[0].XFrom + xAftPerpendicularInGeniE;
            double largestXThreshholdPrinted = double.MinValue;
            double lastZ = 0;

            string elsePrefix = "";
            for (int i = 1; i < csData.Count; i++)
            {
                CsDeckCornerData csEntry = csData[i];
                lastZ = csEntry.DeckCornerZ;
                double currentXTo = csEntry.XTo + xAftPerpendicularInGeniE;
                double currentXFrom = csEntry.XFrom + xAftPerpendicularInGeniE;

                // Finer tolerance than for y_dk: a 0.02 m change in deck height already starts a
                // new segment.
                if (Math.Abs(lastZ - tmpZ) > 0.01)
                {
                    if (currentXFrom > tmpXTo)
                    {
                        if (tmpXTo > tmpXFrom || largestXThreshholdPrinted < tmpXTo)
                        {
                            //Print max bx used So far .not that we are now carrying on with tmpXFrom - the start x of the cross section where bx changes
                            returnScript += elsePrefix + "if (x <= " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                            returnScript += "   z_dk = " + tmpZ.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                            elsePrefix = "else ";
                        }

                        var btmpLength = currentXFrom - tmpXTo;
                        var bZkLength = lastZ - tmpZ;

                        returnScript += elsePrefix + "if (x <= " + currentXFrom.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                        returnScript += "   z_dk = " + tmpZ.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m + " + bZkLength.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m * (x - " + tmpXTo.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m ) / " + btmpLength.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                        elsePrefix = "else ";
                        largestXThreshholdPrinted = currentXFrom;
                    }
                    else if (Math.Abs(tmpXTo - tmpXFrom) > 0)
                    {
                        //Print max bx used so far, not that we are now carrying on with tmpXFrom - the start x of the cross section where bx changes
                        returnScript += elsePrefix + "if (x <= " + Math.Max(tmpXTo, currentXFrom).ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m) \n";
                        returnScript += "   z_dk = " + tmpZ.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
                        elsePrefix = "else ";
                        largestXThreshholdPrinted = tmpXTo;
                    }

                    tmpZ = lastZ;
                }

                tmpXTo = currentXTo;
                tmpXFrom = currentXFrom;
            }

            if (!string.IsNullOrEmpty(elsePrefix))
            {
                returnScript += elsePrefix + " \n";
                returnScript += "   z_dk = " + lastZ.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            }
            else
            {
                returnScript += "z_dk = " + lastZ.ToString("0.0###", NumberFormatInfo.InvariantInfo) + " m;\n";
            }

            return returnScript;
        }

        /// <summary>
        /// Fills _deckCornerData once. It tries the deck-corner curve first, taking only points
        /// with x, y and z present, then cross sections if the curve gives nothing. The range
        /// widened by 3 m on each side applies only on that first call.
        /// </summary>
        private List<CsDeckCornerData> GetCrossSectionDataForDeckCorner(Ship shipHullModel, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter)
        {
            if (_deckCornerData == null)
            {
                //Get data from Geometry file:
                double tmpXMinMeter = xMinMeter - 3;
                double tmpXMaxMeter = xMaxMeter + 3;

                HullGeometryDS.CHullGeometryCurveRow cornerCurveRow = hullGeomCmd.GetDeckCornerCurve();
                if (cornerCurveRow != null)
                {
                    List<CsDeckCornerData> curveData = new List<CsDeckCornerData>();
                    foreach (var curvePointRow in cornerCurveRow.GetCHullGeometryCurvePointRows())
                    {
                        if (!curvePointRow.IsmXNull() && !curvePointRow.IsmYNull() && !curvePointRow.IsmZNull())
                        {
                            double xPosMeter = curvePointRow.mX / 1000.0;

                            // Millimetres to metres. y is used as it is, not doubled, because it
                            // is a corner coordinate rather than a breadth.
                            CsDeckCornerData tmpCsData = new CsDeckCornerData() { XFrom = xPosMeter, XTo = xPosMeter, DeckCornerY = curvePointRow.mY / 1000.0, DeckCornerZ = curvePointRow.mZ / 1000.0 };
                            if (xPosMeter >= tmpXMinMeter && xPosMeter <= tmpXMaxMeter)
                            {
                                curveData.Add(tmpCsData);
                            }
                        }
                    }

                    _deckCornerData = curveData;
                }

                // A curve with no points in range leaves an empty list, which also triggers the
                // fallback.
                if (_deckCornerData == null || _deckCornerData.Count < 1)
                {
                    _deckCornerData = ExtractCrossSectionDataForDeckCorner(shipHullModel, tmpXMinMeter, tmpXMaxMeter);
                }
            }

           // May return an empty list; both deck functions then use their defaults.
           return _deckCornerData;
        }
        /// <summary>
        /// Gets each cross section's deck corner from CrossSectionUtils, given the moulded depth
        /// and breadth, and sorts the samples by XFrom for the piecewise builders.
        /// </summary>
        private static List<CsDeckCornerData> ExtractCrossSectionDataForDeckCorner(Ship shipHullModel, double xMinMeter, double xMaxMeter)
        {
            List<CsDeckCornerData> returnData = new List<CsDeckCornerData>();

            double xFrom;
            double xTo;
            CsDeckCornerData csData;
            string message = null;

            foreach (MCrossSectionExtent extent in shipHullModel.CrossSectionComponent.CrossSectionExtents)

            {
                foreach (MCrossSection cs in extent.CrossSections)

                {
                    try
                    {
                        if (cs.Extents.Count == 0)
                        {// when a cs is not connected to hull, skip it. ex: hopper
                            continue;
                        }
                        xFrom = shipHullModel.FrameTable.GetPosOfFrameNo(cs.Extents[0].FromFrameNo) / 1000.0;
                        xTo = shipHullModel.FrameTable.GetPosOfFrameNo(cs.Extents[0].ToFrameNo) / 1000.0;
                        csData = new CsDeckCornerData() { XFrom = xFrom, XTo = xTo };

                        // Start values passed by reference for the utility to set. Any message it
                        // reports is printed but does not skip the section.
                        double yDeckCornerLocal = 0;
                        double zDeckCornerLocal = 0;
                        CrossSectionUtils.GetCrossSectionDeckCorner(cs, shipHullModel.MainDimensions.D, shipHullModel.MainDimensions.B, ref yDeckCornerLocal, ref zDeckCornerLocal, out message);

                        csData.DeckCornerY = yDeckCornerLocal;
                        csData.DeckCornerZ = zDeckCornerLocal;

                        if (!string.IsNullOrEmpty(message))
                        {
                            Console.WriteLine(message);
                        }

                        // Strict overlap test, unlike the inclusive one in the breadth version: a
                        // section ending exactly at xMinMeter is dropped.
                        if (xFrom < xMaxMeter && xTo > xMinMeter)
                        {
                            returnData.Add(csData);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one section is logged and skipped; the loop carries on with
                        // the next section.
                        Console.WriteLine("Fail to ExtractCrossSectionData for " + cs.Name);
                        Console.WriteLine(e.Message);
                    }
                }
            }

            List<CsDeckCornerData> returnDataList=returnData.OrderBy(p => p.XFrom).ToList();
            return returnDataList;
        } //static ExtractCrossSectionDataForDeckCorner

        #endregion
    }
}
