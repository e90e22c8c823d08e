/*
 * Builds the text of a script that gives the pressure from a deck's uniformly distributed load
 * (UDL) at any point. The script either gives a vertical pressure from static gravity plus a
 * vertical acceleration, or a transverse traction pressure. GetScriptForUdlPressureP writes the
 * script in a fixed order: ship main dimensions and coordinate shifts first, then factor snippets
 * from the sea-pressure helper, then accelerations at the centre of gravity from the
 * load-condition parent, then the load combination factors, and last the acceleration and pressure
 * expressions that use them. Each later expression uses names that an earlier step defined, so the
 * steps must keep this order. The vertical envelope acceleration comes from GetScriptForEnvZ,
 * which a derived class has to supply.
 */
namespace GALDALOR.ShipRules.Common
{
    using System;
    using System.Globalization;
    using GALDALOR.Nauticus.Hull.Basis;
    using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using GALDALOR.Nauticus.Hull.Model;

    /// <summary>
    /// Has no state of its own beyond the two collaborators passed to the constructor. Each call to
    /// GetScriptForUdlPressureP builds a new string, so the same instance can serve several load
    /// cases one after another.
    /// </summary>
    public class CommonUdlAndBlockLoadScript
    {
        /// <summary>
        /// Tolerance used when checking for "zero".
        /// </summary>
        protected const double IsZeroTolerance = 0.000001;

        /// <summary>
        /// Source of the accelerations at the centre of gravity used in the script. It can differ
        /// from the loadCondCommand argument of GetScriptForUdlPressureP, which supplies only the
        /// coordinate offsets.
        /// </summary>
        protected FEMCommands_LoadConditions FemLoadCondParent { get; set; }

        /// <summary>
        /// Supplies the shared script snippets for f_T, f_ps and f_Beta. The load combination
        /// factors and acceleration formulas written by this class refer to those names.
        /// </summary>
        protected CommonSeaPressureScript SeaPressureClass { get; set; }

        /// <summary>
        /// Stores both references without checking them. Every call to GetScriptForUdlPressureP
        /// uses SeaPressureClass, and every call goes through GetValuesForAccelerationsInCog and so
        /// FemLoadCondParent, so both must be usable before the first call.
        /// </summary>
        public CommonUdlAndBlockLoadScript(FEMCommands_LoadConditions loadCondParent, CommonSeaPressureScript seaPressureClass)
        {
            FemLoadCondParent = loadCondParent;
            SeaPressureClass = seaPressureClass;
        }

        /// <summary>
        /// Returns one script as a string. The script declares its input values, picks the
        /// combination factors for loadCase and the strength or fatigue option, and ends with a
        /// return statement. With forTractionLoad it returns the transverse pressure P_y = -UDL *
        /// a_y. Otherwise it returns UDL * (g + a_z), clamped below at zero. The vertical
        /// acceleration comes from GetScriptForEnvZ when the deck row asks for envelope
        /// accelerations, and from the combination factor formula otherwise.
        /// </summary>
        public string GetScriptForUdlPressureP(
            HSRLoadCaseEnum loadCase,
            HSRLoadScenarioEnum loadScenarioHsr,
            FEMCommands_LoadConditions loadCondCommand,
            Ship shipHullModel,
            CDistributedLoadRow deckLoad,
            RLOAD_SCENARIO_dummy rlsDef,
            FEMCommands_HullGeometry hullGeomCmd,
            bool isForFatigue,
            bool forTractionLoad)
        {
            var temp = string.Empty;
            // Offset between the global x coordinate and the coordinate the script sees. It is
            // written into xToUse further down.
            var xGlobalToXmlInMeter = loadCondCommand.XGlobalToXmlInMeter(0);

            var yPosStr = "y";

            // A y offset of 2.5 turns the y position text into "(y - 2.5 m)", which is then pasted
            // into the roll term of a_z. With no offset the text stays "y".
            var yGlobalToXmlInMeter = loadCondCommand.YGlobalToXmlInMeter(0);
            if (Math.Abs(yGlobalToXmlInMeter) > IsZeroTolerance)
            {
                // The plain invariant ToString keeps full precision here. The dimension values use
                // the "0.0###" format instead, which rounds to four decimals.
                yPosStr = "(y - " + yGlobalToXmlInMeter.ToString(CultureInfo.InvariantCulture) + " m)";
            }

            var zPosStr = "z";
            var zGlobalToXmlInMeter = loadCondCommand.ZGlobalToXmlInMeter(0);
            if (Math.Abs(zGlobalToXmlInMeter) > IsZeroTolerance)
            {
                zPosStr = "(z - " + zGlobalToXmlInMeter.ToString(CultureInfo.InvariantCulture) + " m)";
            }

            var scenario = loadScenarioHsr;
            var tlc = rlsDef.Tlc;
            var t = shipHullModel.MainDimensions.T;
            var l = shipHullModel.MainDimensions.L;
            var lbp = shipHullModel.MainDimensions.Lbp;
            var b = shipHullModel.MainDimensions.B;
            // Rule length with a lower limit of 110 m. For example, L = 95 gives L_0 = 110, while
            // L = 200 gives L_0 = 200.
            var l0 = Math.Max(l, 110);
            var d = shipHullModel.MainDimensions.D;
            var cb = shipHullModel.MainDimensions.Cb;
            var ruleEdition = shipHullModel.ApplicableRules.RuleEdition;
            var coreService = shipHullModel.ApplicableRules.ServiceCode;
            var bilgeKeelFlag = shipHullModel.GeneralShipData.BilgeKeel;
            var kR = rlsDef.r_rollGyr;
            var timePoriod = 7.225663103256523 * kR / Math.Sqrt(9.81 * rlsDef.GM);

            var isOffshoreUnit = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;

            var isPartialAssessment = shipHullModel.Calculations.IsPartialShipStructuralAnalysis;

            // The null check runs first, so a missing envelope flag on the deck row counts as
            // false and the column value is never read.
            bool isAccelEnvelopeMethod = !deckLoad.IsmUseEnvelopeAccNull() && deckLoad.mUseEnvelopeAcc;
            // True only when the rules report a long centre cargo hold and the deck row's load
            // type is 1. This flag decides whether a_surge and a_sway are emitted and whether a
            // transverse acceleration a_y is built.
            var isBlockLoadingAndValidForUseOfCogAccelerations = shipHullModel.ApplicableRules.HasLongCentreCargoHold
                                                                 && !deckLoad.IsmLoadTypeNull() && deckLoad.mLoadType == 1;

            // A missing intensity is written as "0.0", so the script still declares UDL and the
            // pressure then comes out as zero.
            var loadIntensityFromDistributedLoad = deckLoad.IsmLoadIntensityNull() ? "0.0" : deckLoad.mLoadIntensity.ToString("0.0###", CultureInfo.InvariantCulture);
            temp += "// Static distributed load specified by the designer:\n";
            temp += "UDL = " + loadIntensityFromDistributedLoad + " tonne/m2;\n";

            temp += "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
            temp += "g = 9.81 m/s2;\n";
            temp += "// Ship Length between perpendiculars:\n";
            // "0.0###" always shows at least one and at most four decimals with a point separator.
            // For example, 196 becomes "196.0" and 0.81234567 becomes "0.8123". Locale settings
            // cannot put a comma into the script.
            temp += "Lpp = " + lbp.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            temp += "// Rule length according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            temp += "L = " + l.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            temp += "// Rule length, but not to be taken less than 110 m, according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            temp += "L_0 = " + l0.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            temp += "// Moulded breadth of ship according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            temp += "B = " + b.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            temp += "// Moulded depth of ship according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            temp += "D = " + d.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            temp += "// Block coefficient at scantling draught according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            temp += "C_B = " + cb.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
            temp += "// Draught amidships for the considered loading condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.3 Symbols:\n";
            temp += "T_lc = " + tlc.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            temp += "// GeniE origin starts at aft perpendicular. Adjust x-position to start at rule length start:\n";
            // xToUse moves x from the aft perpendicular to the start of the rule length, minus any
            // global offset. For example, Lpp = 200, L = 196 and an offset of 3 give x - 4 - 3 m.
            // With no offset the last term is left out.
            if (Math.Abs(xGlobalToXmlInMeter) > IsZeroTolerance)
            {
                temp += "xToUse = x - (Lpp - L) - " + xGlobalToXmlInMeter.ToString("0.0###", CultureInfo.InvariantCulture) + " m;\n";
            }
            else
            {
                temp += "xToUse = x - (Lpp - L);\n";
            }

            // The bilge keel flag from the general ship data chooses f_BK: 1.2 when there is no
            // bilge keel, 1.0 when there is one.
            if (!bilgeKeelFlag)
            {
                temp += "// For ships without bilge keel:\n";
                temp += "f_BK = 1.2;\n";
            }
            else
            {
                temp += "// For ships with bilge keel:\n";
                temp += "f_BK = 1.0;\n";
            }

            var rollRadOfGyration = rlsDef.r_rollGyr.ToString("0.0###", CultureInfo.InvariantCulture);
            temp += "// Roll radius of gyration:\n";
            temp += "k_r = " + rollRadOfGyration + " m;\n";
            var gm = rlsDef.GM.ToString("0.0###", CultureInfo.InvariantCulture);
            temp += "// Metacentric height:\n";
            temp += "GM = " + gm + " m;\n";
            temp += "// Vertical coordinate of the ship rotation centre:\n";
            // R is evaluated inside the script. For example, D = 20 and T_lc = 12 give min(5 + 6,
            // 10) = 10, so the D/2 cap applies.
            temp += "R = Math.min(D/4 + T_lc/2, D/2);\n";
            double hullGirderLoadCorrFactorShearForceAmidships;
            // Appends the f_T definition. The combination factor expressions written later depend
            // on it, so this snippet must come before them.
            temp += SeaPressureClass.GetScriptForFt(tlc, t, out hullGirderLoadCorrFactorShearForceAmidships);

            // ## Only for strength.
            if (!isForFatigue)
            {
                // The cast keeps the underlying integer of the scenario value. It therefore relies
                // on the two scenario enums using matching numbers for the same scenario. Strength
                // runs then define f_p from f_ps, while fatigue runs define only f_fa.
                temp += SeaPressureClass.GetScriptForFps((CSRHLoadScenarioEnum)scenario, coreService, isOffshoreUnit);
                temp += "f_p = f_ps;\n";
            }
            else
            {
                temp += "f_fa = 0.9;\n";
            }

            // Must come before any expression that uses a_heave, a_roll, a_pitch, rollAngle or
            // a_sway. It rethrows if the acceleration lookup fails, so the caller never receives a
            // partial script.
            temp += GetValuesForAccelerationsInCog(isBlockLoadingAndValidForUseOfCogAccelerations);

            // ## handling accelerations envelope
            if (isAccelEnvelopeMethod)
            {
                temp += "// Ship vertical envelope accelerations according to  MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.3.3]:\n";
                // A non-short-circuit & on two bools gives the same result as &&. Inside this
                // branch the block-loading flag is true, so a_sway has already been declared by
                // GetValuesForAccelerationsInCog.
                if (isBlockLoadingAndValidForUseOfCogAccelerations & forTractionLoad)
                {
                    temp += "a_pitch_x = a_pitch * (" + zPosStr + " - R) / 1.0 m;\n";
                    // The three bands meet without jumps. At L = 90 the middle formula gives 1.3 -
                    // 0.3 = 1.0, at L = 120 it gives 0.9, and at L = 150 it gives 0.8.
                    if (l < 90)
                    {
                        temp += "f_L = 1.0;\n";
                    }
                    else if (l < 150)
                    {
                        temp += "f_L = 1.3 - L / 300 m;\n";
                    }
                    else
                    {
                        temp += "f_L = 0.8;\n";
                    }

                    temp += "a_roll_y = a_roll * (" + zPosStr + " - R) / 1.0 m;\n";

                    // The leading factor damps a_y_env for large GM. For example, B = 32 and L =
                    // 200 with GM = 2 give an exponent of about -14.9, so the factor is about 1.
                    // With GM = 50 the exponent is about -0.595 and the factor is about 0.45.
                    // rollAngle is converted from degrees before taking the sine.
                    temp += "a_y_env = (1.0 - Math.pow( Math.E, -B * L / (215 m * GM) ) ) * Math.sqrt(a_sway * a_sway + Math.pow(g * Math.sin(rollAngle * Math.PI / 180.0) + a_roll_y, 2) );\n";
                    temp += "a_y = a_y_env;\n";
                }

                // For vertical pressure under the envelope method, a_z must come from the
                // overridable GetScriptForEnvZ, which throws in this class.
                if (!forTractionLoad)
                {
                    temp += GetScriptForEnvZ(loadCase);
                }
            }
            else
            {
                // ## no acceleration envelope used
                if (isBlockLoadingAndValidForUseOfCogAccelerations&forTractionLoad)
                {
                    // Writes C_YS, C_YR and C_YG. These are only needed for the a_y expression
                    // that follows under the same condition.
                    temp += GetTransverseLoadFactorsForBlockLoading(loadCase, isForFatigue);
                }

                // Writes C_ZH, C_ZR and C_ZP for the a_z expression in this branch.
                temp += GetVerticalLoadFactorsForBlockLoading(loadCase, isForFatigue);
                // Defines f_Beta, which the a_y and a_z expressions below multiply by, so it must
                // come before them.
                temp += SeaPressureClass.GetScriptForHeadingCorrectionFactorFBeta(loadCase, (CSRHLoadScenarioEnum)scenario, isForFatigue);
                if (isBlockLoadingAndValidForUseOfCogAccelerations&forTractionLoad)
                {
                    temp += "// Transverse acceleration at any position for dynamic load cases according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.2.2]:\n";
                    // Gravity, sway and roll terms are each scaled by their transverse factor. The
                    // roll term grows with height above the rotation centre R through the z
                    // position text.
                    temp += "a_y = f_Beta * ( C_YG * g * Math.sin(rollAngle * Math.PI / 180.0) + C_YS * a_sway - C_YR * a_roll * (" + zPosStr + " - R) / 1.0 m);\n";
                }

                if (!forTractionLoad)
                {
                    temp += "// Vertical acceleration at any position for dynamic load cases according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [3.2.3]:\n";
                    // The pitch term is zero at xToUse = 0.45 L and changes sign across that
                    // point. For example, with L = 200 a point at xToUse = 150 uses a lever of 60
                    // m. The roll term uses the shifted y position text.
                    temp += "a_z = f_Beta * ( C_ZH * a_heave + C_ZR * a_roll * " + yPosStr + " / 1.0 m - C_ZP * a_pitch * (xToUse - 0.45 * L) / 1.0 m);\n";
                }
            }

            // The traction result keeps its sign and is not clamped. Only the vertical pressure
            // below is clamped at zero.
            if (forTractionLoad)
            {
                temp += "// Total dynamic traction block loading pressure:\n";
                temp += "P_y = - UDL * a_y;\n";
                temp += "return P_y;\n";
            }
            else
            {
                temp += "// Static UDL pressure for strength assessment:\n";
                // tonne/m2 times m/s2 gives kN/m2, the unit used in the zero check below.
                temp += "P_dl_s = UDL * g;\n";
                temp += "// Dynamic UDL pressure for strength assessment:\n";
                temp += "P_dl_d = UDL * a_z;\n";
                temp += "// Total pressure:\n";
                // For example, UDL = 2 and a_z = -12 give P = 19.62 - 24 = -4.38, so the script
                // returns 0. A downward acceleration larger than g cannot produce a negative
                // pressure.
                temp += "P = P_dl_s + P_dl_d;\n";
                // The verbatim literal holds no escapes, so the newline is appended separately.
                temp += @"if (P < 0.0 kN/m2)" + "\n";
                temp += "   return 0.0 kN/m2;\n";
                temp += @"else" + "\n";
                temp += "   return P;\n";
            }

            return temp;
        }

        /// <summary>
        /// Returns assignments of C_YS, C_YR and C_YG for one load case. The values are inserted as
        /// text, so expressions in f_T are left for the script to evaluate.
        /// </summary>
        private string GetTransverseLoadFactorsForBlockLoading(HSRLoadCaseEnum loadCase, bool isForFatigue)
        {
            var temp = "";
            if (!isForFatigue)
            {
                temp += "// Transverse Load combination factors for strength assessment for dynamic load cases according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [2.2.1]:\n";
                // Cases come in pairs that share values, for example BSR_1P with BSR_2S. Each
                // pair's partner pair, here BSR_2P with BSR_1S, has all three factors negated.
                switch (loadCase)
                {
                    case HSRLoadCaseEnum.HSM_1:
                    case HSRLoadCaseEnum.HSM_2:
                    case HSRLoadCaseEnum.HSA_1:
                    case HSRLoadCaseEnum.HSA_2:
                    case HSRLoadCaseEnum.FSM_1:
                    case HSRLoadCaseEnum.FSM_2:
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.0;\n";
                        temp += "C_YG = 0.0;\n";

                        break;

                    // For example, with f_T = 0.8 this pair gets C_YS = 0.04, C_YR = 1.0 and C_YG
                    // = -1.0, while the partner pair gets -0.04, -1.0 and 1.0.
                    case HSRLoadCaseEnum.BSR_1P:
                    case HSRLoadCaseEnum.BSR_2S:

                        // a_z = max{[|g*cos(theta)|+   sgn*(1,2-ft)|a_yS|], [|g*cos(theta)|  -  sgn*(1,2-ft)a_yS] }
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = 0.2 - 0.2 * f_T;\n";
                        temp += "C_YR = 1.0;\n";
                        temp += "C_YG = -1.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_2P:
                    case HSRLoadCaseEnum.BSR_1S:

                        // # Calculated as the negative of load case 7 and 10
                        temp += "C_YS = 0.2 * f_T - 0.2;\n";
                        temp += "C_YR = -1.0;\n";
                        temp += "C_YG = 1.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_1P:
                    case HSRLoadCaseEnum.BSP_2S:

                        // # Max(|g*cos(theta)+a_yS +0,3 a_yR| , |g*cos(theta)+a_yS -0,3 a_yR| )
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = -0.9;\n";
                        temp += "C_YR = 0.3;\n";
                        temp += "C_YG = -0.2;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_2P:
                    case HSRLoadCaseEnum.BSP_1S:

                        // # Max(|g*cos(theta)+a_yS +0,3 a_yR| , |g*cos(theta)+a_yS -0,3 a_yR| )
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = 0.9;\n";
                        temp += "C_YR = -0.3;\n";
                        temp += "C_YG = 0.2;\n";
                        break;

                    case HSRLoadCaseEnum.OST_1P:
                    case HSRLoadCaseEnum.OST_2S:

                        // # Max{[[g*cos(theta)+(-0,25+0,4*ft)a_yR]  + Min[(0,2-0,2*ft) a_xH , (0,2-0,2*ft)a_xH]] , [[g*cos(theta)-(-0,25+0,4*ft)a_yR]  +
                        //  Min[(0,2-0,2*ft) a_xH, (0,2-0,2*ft)a_xH]] }
                        // # 7 carefull, they use a_xH in C_YS Bullet.
                        //    NB. The sin and cos determines which is larger                    
                        //              {conditional:  abs(a_roll) > abs(a_surge) ->if yes use min, if no use max }                        
                        //               or double tank/SWATH condition
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.4 * f_T - 0.25;\n";
                        temp += "C_YG = 0.1 - 0.2 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_2P:
                    case HSRLoadCaseEnum.OST_1S:

                        // # Min{[[g*cos(theta)+(0,25-0,4*ft)a_yR]  + Min[(0,2-0,2*ft) a_xH , (0,2-0,2*ft)a_xH]] , [[g*cos(theta)-(0,25-0,4*ft)a_yR]  +
                        //  Min[0,2-0,2*ft) a_xH, (0,2-0,2*ft)a_xH]] }
                        //    NB. The sin and cos determines which is larger   
                        //              {conditional:  abs(a_roll) > abs(a_surge) ->if yes use min, if no use max }                               
                        //               or double tank/SWATH condition
                        // # 7 carefull, they use a_xH in C_YS Bullet.
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.25 - 0.4 * f_T;\n";
                        temp += "C_YG = 0.2 * f_T - 0.1;\n";
                        break;

                    case HSRLoadCaseEnum.OSA_1P:
                    case HSRLoadCaseEnum.OSA_2S:

                        // # Max{[[g*cos(theta)+(0,3-0,2*ft)a_yR]  + Min[(0,2-0,2*ft) a_xH , (0,2-0,2*ft)a_xH]] , [[g*cos(theta)+(0,3-0,2*ft)a_yR]  +
                        //  Min[(0,1*ft+0,2) a_xH, (0,1*ft+0,2)a_xH]] }
                        //    NB. The sin and cos determines which is larger   
                        //              {conditional:  abs(a_roll) > abs(a_surge) ->if yes use min, if no use max }                               
                        //               or double tank/SWATH condition
                        // # 6th carefull, they use a_xH in C_YS Bullet.
                        temp += "C_YS = -0.2 - 0.1 * f_T;\n";
                        temp += "C_YR = 0.3 - 0.2 * f_T;\n";
                        temp += "C_YG = 0.1 * f_T - 0.2;\n";
                        break;

                    case HSRLoadCaseEnum.OSA_2P:
                    case HSRLoadCaseEnum.OSA_1S:

                        // # Max{[[g*cos(theta)+(0,2*ft-0,3)a_yR]  + Min[(0,2-0,2*ft) a_xH , (0,2-0,2*ft)a_xH]] , [[g*cos(theta)+(0,2*ft-0,3)a_yR]  +
                        //  Min[(0,1*ft+0,2) a_xH, (0,1*ft+0,2)a_xH]] }
                        //    NB. The sin and cos determines which is larger   
                        //              {conditional:  abs(a_roll) > abs(a_surge) ->if yes use min, if no use max }                               
                        //               or double tank/SWATH condition
                        temp += "C_YS = 0.2 + 0.1 * f_T;\n";
                        temp += "C_YR = 0.2 * f_T - 0.3;\n";
                        temp += "C_YG = 0.2 - 0.1 * f_T;\n";
                        break;

                    // Any load case not listed, including any added to the enum later, gets all
                    // three factors as zero and so no transverse contribution.
                    default:
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.0;\n";
                        temp += "C_YG = 0.0;\n";
                        break;
                }
            }
            else
            {
                // # MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [3.2.1] (1) (e-h)
                temp += "// Transverse Load combination factors for fatigue assessment for dynamic load cases according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [3.2.1]:\n";
                // The fatigue table has no HSA or OSA entries. Those load cases fall to the
                // default and get zero factors.
                switch (loadCase)
                {
                    case HSRLoadCaseEnum.HSM_1:
                    case HSRLoadCaseEnum.HSM_2:
                    case HSRLoadCaseEnum.FSM_1:
                    case HSRLoadCaseEnum.FSM_2:
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.0;\n";
                        temp += "C_YG = 0.0;\n";

                        break;

                    case HSRLoadCaseEnum.BSR_1P:
                    case HSRLoadCaseEnum.BSR_2S:

                        // # math.Max{[|g*cos(theta)|+   (0,2-0,2*ft)a_yS] , [|g*cos(theta)|-   (0,2-0,2*ft)a_yS] }"
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = 0.2 - 0.2 * f_T;\n";
                        temp += "C_YR = 1.0;\n";
                        temp += "C_YG = -1.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_2P:
                    case HSRLoadCaseEnum.BSR_1S:

                        // # Calculated as the negative of load case 7 and 10
                        temp += "C_YS = 0.2 * f_T - 0.2;\n";
                        temp += "C_YR = -1.0;\n";
                        temp += "C_YG = 1.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_1P:
                    case HSRLoadCaseEnum.BSP_2S:

                        // # Max(|g*cos(theta)+0,95*a_rS +0,3 a_yR| , |g*cos(theta)+0,95*a_rS -0,3 a_yR| )
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = -0.95;\n";
                        temp += "C_YR = 0.3;\n";
                        temp += "C_YG = -0.2;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_2P:
                    case HSRLoadCaseEnum.BSP_1S:

                        // # Max(|g*cos(theta)-0,95*a_rS +0,3 a_yR| , |g*cos(theta)-0,95*a_rS -0,3 a_yR| )
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = 0.95;\n";
                        temp += "C_YR = -0.3;\n";
                        temp += "C_YG = 0.2;\n";
                        break;

                    // The pairs in the fatigue table differ from the strength table. Here OST_1P
                    // is grouped with OST_1S and OST_2P with OST_2S.
                    case HSRLoadCaseEnum.OST_1P:
                    case HSRLoadCaseEnum.OST_1S:

                        // # Max{[|g*cos(theta)|+(-0,4+0,6*ft)a_yR] , [|g*cos(theta)|-((-0,4+0,6*ft)a_yR)] }
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = -0.4 + 0.6 * f_T;\n";
                        temp += "C_YG = 0.2 - 0.3 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_2P:
                    case HSRLoadCaseEnum.OST_2S:

                        // # Max{[|g*cos(theta)|+(0,4-0,6*ft)a_yR] , [|g*cos(theta)|-((0,4-0,6*ft)a_yR)] }
                        //      anti sym of C_17, C_18 --> Therefore the Max{} should evaluate as negative of case 15 and 16, which they
                        //      instead have the same value as case 17 and 18, resulting in this case having a double symmetry.
                        //      And also they have case 17 and 18 to evaluate as for case 15 and 16 which is not correct.
                        //    NB. The sin and cos determines which is larger
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.4 - 0.6 * f_T;\n";
                        temp += "C_YG = -0.2 + 0.3 * f_T;\n";
                        break;

                    default:
                        temp += "C_YS = 0.0;\n";
                        temp += "C_YR = 0.0;\n";
                        temp += "C_YG = 0.0;\n";
                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// Returns assignments of C_ZH, C_ZR and C_ZP for one load case. Unlike the transverse
        /// factors, each case has its own values, and the _1 and _2 variants of the same side carry
        /// negated factors.
        /// </summary>
        private string GetVerticalLoadFactorsForBlockLoading(HSRLoadCaseEnum loadCase, bool isForFatigue)
        {
            string temp = "";
            if (!isForFatigue)
            {
                temp += "// Vertical Load combination factors for strength assessment for dynamic load cases according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [2.2.1]:\n";
                // Within each family the port and starboard variants differ only in the sign of
                // C_ZR. For example, BSR_1P and BSR_1S share C_ZH and C_ZP.
                switch (loadCase)
                {
                    case HSRLoadCaseEnum.HSM_1:
                        // For example, f_T = 1.0 gives C_ZH = 0.35 here and -0.35 for HSM_2, with
                        // C_ZP equal to -0.7 and 0.7.
                        temp += " C_ZH = 0.5 * f_T - 0.15;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = -0.7;\n";
                        break;

                    case HSRLoadCaseEnum.HSM_2:
                        temp += " C_ZH = 0.15 - 0.5 * f_T;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 0.7;\n";
                        break;

                    case HSRLoadCaseEnum.HSA_1:
                        temp += " C_ZH = 0.4;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = -1.0;\n";
                        break;

                    case HSRLoadCaseEnum.HSA_2:
                        temp += " C_ZH =-0.4;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 1.0;\n";
                        break;

                    case HSRLoadCaseEnum.FSM_1:
                        temp += " C_ZH = 0.0;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 0.15;\n";
                        break;

                    case HSRLoadCaseEnum.FSM_2:
                        temp += " C_ZH = 0.0;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = -0.15;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_1P:
                        temp += " C_ZH = 0.7 - 0.4 * f_T;\n";
                        temp += " C_ZR = 1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_2P:
                        temp += " C_ZH = 0.4 * f_T - 0.7;\n";
                        temp += " C_ZR = -1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_1S:
                        temp += " C_ZH = 0.7 - 0.4 * f_T;\n";
                        temp += " C_ZR = -1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_2S:
                        temp += " C_ZH = 0.4 * f_T - 0.7;\n";
                        temp += " C_ZR = 1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_1P:
                        temp += " C_ZH = 1.0;\n";
                        temp += " C_ZR = 0.3;\n";
                        temp += " C_ZP = 0.1 - 0.3 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_2P:
                        temp += " C_ZH = -1.0;\n";
                        temp += " C_ZR = -0.3;\n";
                        temp += " C_ZP = 0.3 * f_T - 0.1;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_1S:
                        temp += " C_ZH = 1.0;\n";
                        temp += " C_ZR = -0.3;\n";
                        temp += " C_ZP = 0.1 - 0.3 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_2S:
                        temp += " C_ZH = -1.0;\n";
                        temp += " C_ZR = 0.3;\n";
                        temp += " C_ZP = 0.3 * f_T - 0.1;\n";
                        break;

                    case HSRLoadCaseEnum.OST_1P:
                        temp += " C_ZH = 0.2 * f_T - 0.05;\n";
                        temp += " C_ZR = 0.4 * f_T - 0.25;\n";
                        temp += " C_ZP = 0.7 - 0.3 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_2P:
                        temp += " C_ZH = 0.05 - 0.2 * f_T;\n";
                        temp += " C_ZR = 0.25 - 0.4 * f_T;\n";
                        temp += " C_ZP = 0.3 * f_T - 0.7;\n";
                        break;

                    case HSRLoadCaseEnum.OST_1S:
                        temp += " C_ZH = 0.2 * f_T - 0.05;\n";
                        temp += " C_ZR = 0.25 - 0.4 * f_T;\n";
                        temp += " C_ZP = 0.7 - 0.3 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_2S:
                        temp += " C_ZH = 0.05 - 0.2 * f_T;\n";
                        temp += " C_ZR = 0.4 * f_T - 0.25;\n";
                        temp += " C_ZP = 0.3 * f_T - 0.7;\n";
                        break;

                    case HSRLoadCaseEnum.OSA_1P:
                        temp += " C_ZH = -0.2 * f_T;\n";
                        temp += " C_ZR = 0.3 - 0.2 * f_T;\n";
                        temp += " C_ZP = 1.0;\n";
                        break;

                    case HSRLoadCaseEnum.OSA_2P:
                        temp += " C_ZH = 0.2 * f_T;\n";
                        temp += " C_ZR = 0.2 * f_T - 0.3;\n";
                        temp += " C_ZP = -1.0;\n";
                        break;

                    case HSRLoadCaseEnum.OSA_1S:
                        temp += " C_ZH = -0.2 * f_T;\n";
                        temp += " C_ZR = 0.2 * f_T - 0.3;\n";
                        temp += " C_ZP = 1.0;\n";
                        break;

                    case HSRLoadCaseEnum.OSA_2S:
                        temp += " C_ZH = 0.2 * f_T;\n";
                        temp += " C_ZR = 0.3 - 0.2 * f_T;\n";
                        temp += " C_ZP = -1.0;\n";
                        break;

                    // Unlisted load cases get zero vertical factors, which leaves a_z at zero and
                    // the pressure purely static.
                    default:
                        temp += " C_ZH = 0.0;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;
                }
            }
            else
            {
                // # MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [3.2.1] (1) (a-d)
                temp += "// Vertical Load combination factors for fatigue assessment for dynamic load cases according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.2 [3.2.1]:\n";
                // The fatigue table lists no HSA or OSA cases, so those get zeros from the
                // default. Its BSP cases set C_ZP to zero, unlike the strength table.
                switch (loadCase)
                {
                    case HSRLoadCaseEnum.HSM_1:
                        // For example, f_T = 1.0 gives C_ZH = 0.65 here against 0.35 in the
                        // strength table.
                        temp += " C_ZH = 0.8 * f_T - 0.15;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = -0.6;\n";
                        break;

                    case HSRLoadCaseEnum.HSM_2:
                        temp += " C_ZH = 0.15 - 0.8 * f_T;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 0.6;\n";
                        break;

                    case HSRLoadCaseEnum.FSM_1:
                        temp += " C_ZH = 0.0;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 0.1;\n";
                        break;

                    case HSRLoadCaseEnum.FSM_2:
                        temp += " C_ZH = 0.0;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = -0.1;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_1P:
                        temp += " C_ZH = 0.7 - 0.4 * f_T;\n";
                        temp += " C_ZR = 1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_2P:
                        temp += " C_ZH = 0.4 * f_T - 0.7;\n";
                        temp += " C_ZR = -1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_1S:
                        temp += " C_ZH = 0.7 - 0.4 * f_T;\n";
                        temp += " C_ZR = -1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSR_2S:
                        temp += " C_ZH = 0.4 * f_T - 0.7;\n";
                        temp += " C_ZR = 1.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_1P:
                        temp += " C_ZH = 1.0;\n";
                        temp += " C_ZR = 0.3;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_2P:
                        temp += " C_ZH = -1.0;\n";
                        temp += " C_ZR = -0.3;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_1S:
                        temp += " C_ZH = 1.0;\n";
                        temp += " C_ZR = -0.3;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.BSP_2S:
                        temp += " C_ZH = -1.0;\n";
                        temp += " C_ZR = 0.3;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;

                    case HSRLoadCaseEnum.OST_1P:
                        temp += " C_ZH = -0.05;\n";
                        temp += " C_ZR = -0.4 + 0.6 * f_T;\n";
                        temp += " C_ZP = 0.4 - 0.2 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_2P:
                        temp += " C_ZH = 0.05;\n";
                        temp += " C_ZR = 0.4 - 0.6 * f_T;\n";
                        temp += " C_ZP = -0.4 + 0.2 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_1S:
                        temp += " C_ZH = - 0.05;\n";
                        temp += " C_ZR = 0.4 - 0.6 * f_T;\n";
                        temp += " C_ZP = 0.4 - 0.2 * f_T;\n";
                        break;

                    case HSRLoadCaseEnum.OST_2S:
                        temp += " C_ZH = 0.05;\n";
                        temp += " C_ZR = -0.4 + 0.6 * f_T;\n";
                        temp += " C_ZP = -0.4 + 0.2 * f_T;\n";
                        break;

                    default:
                        temp += " C_ZH = 0.0;\n";
                        temp += " C_ZR = 0.0;\n";
                        temp += " C_ZP = 0.0;\n";
                        break;
                }
            }

            return temp;
        }

        /// <summary>
        /// Gets every acceleration and angle at the centre of gravity through one call to the
        /// load-condition parent and writes them as script assignments. With isBlockLoading false
        /// only heave, roll, pitch and the two angles are declared.
        /// </summary>
        private string GetValuesForAccelerationsInCog(bool isBlockLoading)
        {
            var temp = "";
            temp += "// Ship accelerations at the centre of gravity according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 [2.2] or CSR Bc&Ot Pt.3 Ch.4 Sec.3 [2.2]:\n";
            double surge;
            double sway;
            double heave;
            double roll;
            double pitch;
            double pitchAngle;
            double rollAngle;

            // The out arguments are filled in the order surge, sway, heave, pitch, roll,
            // pitchAngle, rollAngle. Pitch comes before roll here, so any change to the callee's
            // parameter order must be matched at this call.
            try
            {
                // Any failure from the service is logged and passed on to the caller, so no
                // script is built from missing accelerations.
                this.FemLoadCondParent.GetAccelerationsInCog(out surge, out sway, out heave, out pitch, out roll, out pitchAngle, out rollAngle);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error getting accelerations from rule service: " + e.Message);
                // A bare throw keeps the original exception and its stack trace.
                throw;
            }

            // Surge and sway are declared only for block loading. The a_y expressions that read
            // a_sway are written under the same block-loading condition.
            if (isBlockLoading)
            {
                temp += "a_surge = " + surge.ToString("0.0###", CultureInfo.InvariantCulture) + " m/s2;\n";
                temp += "a_sway = " + sway.ToString("0.0###", CultureInfo.InvariantCulture) + " m/s2;\n";
            }

            temp += "a_heave = " + heave.ToString("0.0###", CultureInfo.InvariantCulture) + " m/s2;\n";
            temp += "a_roll = " + roll.ToString("0.0###", CultureInfo.InvariantCulture) + " m/s2;\n";
            temp += "a_pitch = " + pitch.ToString("0.0###", CultureInfo.InvariantCulture) + " m/s2;\n";
            // The angles carry no unit. The script treats them as degrees by converting with PI /
            // 180 before taking the sine.
            temp += "pitchAngle = " + pitchAngle.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
            temp += "rollAngle = " + rollAngle.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
            return temp;
        }

        /// <summary>
        /// Must return script text that defines a_z for the envelope method. The base version
        /// always throws, so a non-traction UDL script with envelope accelerations can only be
        /// built through a subclass that overrides it.
        /// </summary>
        protected virtual string GetScriptForEnvZ(HSRLoadCaseEnum loadCase)
        {
            throw new Exception("Not implemented here. Need to use parent class");
        }
    }
}
