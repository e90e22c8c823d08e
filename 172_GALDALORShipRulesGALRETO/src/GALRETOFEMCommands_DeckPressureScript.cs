/*
 * Generates the script text for deck pressure under two groups of load cases. For HSM, HSA and
 * FSM, the sea pressure P_w comes from the sea pressure class, and the deck pressure is that
 * pressure minus the hydrostatic drop above the deck height z_dk. For BSR, BSP, OST and OSA, the
 * sea pressure is evaluated at the port and the starboard deck corners and interpolated linearly
 * across the breadth before the same reduction. Both methods append helper definitions (fxL, ft,
 * T_lc, deck y and z functions) to one growing string, in the order in which later lines use them.
 */
using System;
using System.Linq;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.ShipRules.GALRETO
{
    internal class GALRETOFEMCommands_DeckPressureScript : CommonDeckPressureScript
    {
        public GALRETOFEMCommands_DeckPressureScript(CommonSeaPressureScript seaPressureClass)
            : base(seaPressureClass)
        {
        }

        /// <summary>
        /// orgXMove reverses the x shift from the XML transformation, so the deck functions are set
        /// up in the original x frame.
        /// </summary>
        protected override string GetScriptForPdHsmHsaFsm(GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef,
            FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, string yToUse, string zToUse, string offShoreFactorMultiply)
        {
            double xMove = 0;
            double yMove = 0;
            double angleAxAboutBase = 0;
            loadCondCommand.GetXMLTransformation(ref xMove, ref yMove, ref angleAxAboutBase);
            double orgXMove = -xMove;


            double t_lc = rlsDef.Tlc;
            double t = shipHullModel.MainDimensions.T;
            double l = shipHullModel.MainDimensions.L;
            // The length used by the formula has a floor of 110, so L = 90 gives L2 = 110 and L =
            // 150 gives 150.
            double L2 = Math.Max(l, 110);
            double Cb = shipHullModel.MainDimensions.Cb;
            int ruleEdition = shipHullModel.ApplicableRules.RuleEdition;
            var serviceCode = shipHullModel.ApplicableRules.ServiceCode;
            bool isOffShoreFactorApplicable = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;

            double ft;
            string re = "";
            re += SeaPressureClass.GetScriptForFxL(l);
            re += SeaPressureClass.GetScriptForFt(t_lc, t, out ft);
            // Uses invariant culture so the script always gets a decimal point; the format gives
            // 8.25 as "8.25" and 8 as "8.0".
            re += "T_lc = " + t_lc.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            re += SeaPressureClass.GetYDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, orgXMove);
            re += SeaPressureClass.GetZDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, orgXMove);
            re += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, t_lc, xMinMeter, xMaxMeter, orgXMove);    //So far the same formulae for HSM and HSA !
            re += SeaPressureClass.GetScriptForFyB(yToUse);

            // Assigned rather than appended, because the accumulated script is passed in as the
            // last argument and the method returns the extended text.
            re = SeaPressureClass.GetScriptForHsmHsaFsmPw(shipHullModel, loadCase, loadScenario, l, L2, Cb, ft, ruleEdition, false, serviceCode, isOffShoreFactorApplicable, yToUse, zToUse, offShoreFactorMultiply, re);
            re += "chi = 1.0;\n";
            re += "P_D_min = 0.0 kN/m2;\n";
            // With chi 1 and P_D_min 0, negative results are raised to zero. Example: if P_w is 30
            // kN/m2, z is 1 m above z_dk and rho*g is 10 kN/m3, P_D is 20 kN/m2.
            re += "P_D = Math.max( chi * P_D_min, P_w - rho * g * (z - z_dk));\n";
            return re;
        }

        protected override string GetScriptForPdBsrBspOstOsa(GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef,
            FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, string offShoreFactorMultiply)
        {
            double xMove = 0;
            double yMove = 0;
            double angleAxAboutBase = 0;
            loadCondCommand.GetXMLTransformation(ref xMove, ref yMove, ref angleAxAboutBase);
            double orgXMove = -xMove;
            double orgYMove = -yMove;
            double orgZMove = -angleAxAboutBase;
            double Tlc = rlsDef.Tlc;
            double Tmean = shipHullModel.MainDimensions.T;
            double L = shipHullModel.MainDimensions.L;
            double B = shipHullModel.MainDimensions.B;

            double ft;
            string re = "";
            re += "// Moulded breadth of ship according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
            re += "B = " + B.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            re += SeaPressureClass.GetScriptForFxL(L);
            re += "// Draught amidships for the considered loading condition according to MELVENIX-RU-SHIP Pt.3 Ch.4 Sec.3 Symbols and CSR Bc&Ot Pt.1 Ch.4 Sec.3 Symbols:\n";
            re += "T_lc = " + Tlc.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
            re += SeaPressureClass.GetScriptForFt(Tlc, Tmean, out ft);
            re += SeaPressureClass.GetYDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, orgXMove);
            re += SeaPressureClass.GetZDeckFunction(shipHullModel, hullGeomCmd, xMinMeter, xMaxMeter, orgXMove);
            // The breadth function Bx is only emitted for the OST and OSA load cases.
            if (loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OST_2P ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OST_1P ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OSA_1P ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OSA_2P ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OSA_1S ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OST_1S ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OST_2S ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OSA_2S ||
                loadCase == GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum.OSA_2S
                )
            {
                re += CommonSeaPressureScript.GetBxFunction(shipHullModel, hullGeomCmd, Tlc, xMinMeter, xMaxMeter, orgXMove);
            }

            re += "// PORT SIDE:  Calculating sea pressure at port side deck corner:\n";
            // The corner pressure is stored in P_WD_pt straight away, because the starboard
            // evaluation writes P_w again.
            re += GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef,
                ft, offShoreFactorMultiply);
            re += "P_WD_pt = P_w;\n";

            re += "// STARBOARD SIDE:  Calculating sea pressure at starboard side deck corner:\n";
            // The starboard corner is taken as the mirror of the port corner; y_dk is negated back
            // afterwards so that the interpolation below uses the positive port value.
            re += "y_dk = -y_dk;\n";
            re += GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef,
                ft, offShoreFactorMultiply);
            re += "P_WD_stb = P_w;\n";
            re += "y_dk = -y_dk;\n";
            
            re += "// Calculating green sea pressure on deck at given y and z coordinate:\n";
            // The interpolation gives P_WD_pt at y = y_dk, P_WD_stb at y = -y_dk and their mean on
            // the centreline. Example: with port 40, starboard 20, y_dk 10 and y 5, the result is
            // 20*5/20 + 30 = 35. A y shift is subtracted only when it is not essentially zero.
            if (Math.Abs(orgYMove) > 0.000001)
            {
                re += "P_WD_int = (P_WD_pt - P_WD_stb) * (y - " +
                      orgYMove.ToString(System.Globalization.CultureInfo.InvariantCulture) + " m) / (2.0 * y_dk) + (P_WD_pt + P_WD_stb) / 2.0;\n";
            }
            else
            {
                re += "P_WD_int = (P_WD_pt - P_WD_stb) * y / (2.0 * y_dk) + (P_WD_pt + P_WD_stb) / 2.0;\n";
            }
            // A z shift is likewise subtracted from z only when it is larger than 1e-6; the result
            // is raised to zero at minimum.
            if (Math.Abs(orgZMove) > 0.000001)
            {
                re += "P_D = Math.max( 0.0 kN/m2, P_WD_int - rho * g * ((z - " +
                      orgZMove.ToString(System.Globalization.CultureInfo.InvariantCulture) + " m) - z_dk));\n";
            }
            else
            {
                re += "P_D = Math.max( 0.0 kN/m2, P_WD_int - rho * g * (z - z_dk));\n";
            }
            return re;
        }
    }
}
