/*
 * Runs static crankshaft fatigue calculations for two methods side by side, IACS (variables named
 * CIMAC) and MELVENIX, and also holds the caption, symbol and message strings and the enums they
 * are shown with. Data moves from forces to verdicts: engine data and cylinder pressure go to
 * Solver for tangential and radial force curves. Tangential force is shifted by firing angle and
 * summed per throw into torque. Radial force and the rotating masses give web and oil bore bending
 * moments, which feed the nominal bending stresses. Nominal stresses times the SCFs from
 * CalculateSCFs give local stresses; their mean values feed the fatigue strengths, which the
 * surface treatment methods may replace or cut, and the acceptability and allowable-stress methods
 * compare both. No state is kept between calls: results leave through ref parameters and return
 * values, warnings go into a List<ParameterList> the caller passes in, and each step needs the
 * outputs of the one before.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using GALDALOR.Brix.Units;
using GALDALOR.BRIX.Explorer;
using GALDALOR.BRIX.Explorer.ModalDialogs;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    /// Holds only constants, static methods and nested enums, so every calculation takes all its
    /// inputs as arguments and nothing carries over from one call to the next.
    /// </summary>
    public class Utility
    {
        #region Constants

        /// <summary>
        /// Upper bound on cylinders per bank. The torque methods return without work for counts
        /// above it or at or below zero, and it sizes the outer dimension of the per-cylinder
        /// torque scratch array.
        /// </summary>
        public const int MaxCylindersPerBank = 20;
        public const int MaxAngleForFourStroke = 720;
        public const int MaxAngleForTwoStroke = 360;
        /// <summary>
        /// Fixed length of the per-angle buffers: the theoretical pressure array, each row of the
        /// individual torque array and the dT array in the rotating-mass method all have this many
        /// entries, so totalCrankAngle must not exceed 1000 for those loops to stay in range.
        /// </summary>
        public const int MaxArrayUperBound = 1000;
        public const string Blank = "      ";
        public const string BlankForOneDigit = "     ";
        public const double Rgas = 286.72;
        /// <summary>
        /// Fatigue safety margin. It has the same value as SafetyFactor_MELVENIX and SafetyFactor_CIMAC,
        /// which are the constants the criteria actually use.
        /// </summary>
        public const double SafetyFatigue = 1.15;
        public const string CylinderPrefix = "Cylinder ";
        /// <summary>
        /// A _Display constant is caption text; the matching _Symbol constant holds the formula
        /// symbol, with subscripts written as &lt;sub&gt; markup inside the string.
        /// </summary>
        public const string Manufacturer_Display = "Manufacturer";
        public const string EngineModel_Display = "Engine type designation";
        public const string ProjectReference_Display = "Project reference";
        public const string CrankshaftDrawingNumber_Display = "Crankshaft drawing number";
        public const string LoadProject = "Load";
        public const string ImportProject = "Import";
        public const string HarmonicsProject = "Harmonics";
        public const string ManualInputProject = "Manual input";
        public const string ImportFromTVCProject = "ImportFromTVC";
        public const string CurrentMethodName_Display = "Current Method Name";
        public const string Engine_Display = "Engine data";
        public const string Geometry_Display = "Geometry data";
        public const string Material_Display = "Material data";
        public const string MELVENIX = "MELVENIX";
        public const string IACS = "IACS";
        public const string SPACE = " ";
        public const string Hyphen = "-";
        public const string BackSlash = "/";
        /// <summary>
        /// Unit symbols; ForcePerUnitArea_Symbol is the one the torsional stress notes append after
        /// the stress value.
        /// </summary>
        public const string ForcePerUnitArea_Symbol = "N/mm^2";
        public const string Length_Symbol = "mm";
        public const string Force_Symbol = "N";
        public const string Mass_Symbol = "kg";
        public const string MomentOfForce_Symbol = "Nm";
        public const string Angle_Symbol = "deg";
        public const string RateOfEnergy_Symbol = "kW";
        public const string RotationalSpeed_Symbol = "rpm";
        public const string Percentage_Symbol = "%";
        public const string Pressure_Symbol = "bar";
        public const string Temperature_Symbol = "DegC";
        /// <summary>
        /// Minimum MELVENIX safety factor S. The acceptability criteria compare their squared-inverse
        /// form against it: 1 / 1.15² ≈ 0.756.
        /// </summary>
        public const double SafetyFactor_MELVENIX = 1.15;
        /// <summary>
        /// IACS minimum safety factor, used by CalculateNominalAllowableStressesForTvcCIMAC, where
        /// an allowable stress is only produced when the Q factor already exceeds it.
        /// </summary>
        public const double SafetyFactor_CIMAC = 1.15;
        public const string OKStatus = "OK";
        public const string NOKStatus = "NOT OK";
        public const int ScaleUnit = 1000;
        public const int HeaderTextSize = 24;
        public const int NormalTextSize = 14;
        public const int LargerHeaderTextSize = 30;
        /// <summary>
        /// Column widths for a four-column layout of caption, symbol, value and unit; the four
        /// percentages add up to 100.
        /// </summary>
        public const double Display_WidthPercentage = 40d;
        public const double Symbol_WidthPercentage = 10d;
        public const double Value_WidthPercentage = 40d;
        public const double Unit_WidthPercentage = 10d;
        public const string MaxStressAmp = "Maximum stress amplitude";
        public const string MaxTorqueAmp = "Maximum torque amplitude";
        public const string MBRFmax_Display = "Max bending moment (center of web)";
        public const string MBRFmax_Symbol = "MBRF<sub>max</sub>";
        public const string MBRFmin_Display = "Min bending moment (center of web)";
        public const string MBRFmin_Symbol = "MBRF<sub>min</sub>";
        public const string MBRF_Display = "Bending moment related to centre of web";
        public const string QRFmax_Display = "Max radial force related to web";
        public const string QRFmax_Symbol = "QRF<sub>max</sub>";
        public const string QRFmin_Display = "Min radial force related to web";
        public const string QRFmin_Symbol = "QRF<sub>min</sub>";
        public const string QRF_Display = "Radial force related to web";
        public const string Rmax_Display = "Max radial force from connecting rod";
        public const string Rmax_Symbol = "R<sub>max</sub>";
        public const string Rmin_Display = "Min radial force from connecting rod";
        public const string Rmin_Symbol = "R<sub>min</sub>";
        public const string R_Display = "Radial force from connecting rod";
        public const string MBOmax_Display = "Max bending moment (outlet of crankpin oil bore)";
        public const string MBOmax_Symbol = "MBO<sub>max</sub>";
        public const string MBOmin_Display = "Min bending moment (outlet of crankpin oil bore)";
        public const string MBOmin_Symbol = "MBO<sub>min</sub>";
        public const string MBO_Display = "Bending moment (outlet of crankpin oil bore)";
        public const string MBOGmax_Display = "Max bending moment (outlet of journal oil bore)";
        public const string MBOGmax_Symbol = "MBOG<sub>max</sub>";
        public const string MBOGmin_Display = "Min bending moment (outlet of journal oil bore)";
        public const string MBOGmin_Symbol = "MBOG<sub>min</sub>";
        public const string MBRFN_Display = "Alternating bending moment (center of web)";
        public const string MBRFN_Symbol = "M<sub>BRFN</sub>";
        public const string MBRFNM_Display = "Mean bending moment (center of web)";
        public const string MBRFNM_Symbol = "M<sub>BRFNM</sub>";
        public const string MBON_Display = "Alternating bending moment (outlet of crankpin oil bore)";
        public const string MBON_Symbol = "M<sub>BON</sub>";
        public const string MBONG_Display = "Alternating bending moment (outlet of journal oil bore)";
        public const string MBONG_Symbol = "M<sub>BONG</sub>";
        public const string MBONM_Display = "Mean bending moment (outlet of crankpin oil bore)";
        public const string MBONM_Symbol = "M<sub>BONM</sub>";
        public const string MBONGM_Display = "Mean bending moment (outlet of journal oil bore)";
        public const string MBONGM_Symbol = "M<sub>BONGM</sub>";
        public const string QRFN_Display = "Alternating radial force related to web";
        public const string QRFN_Symbol = "Q<sub>RFN</sub>";
        public const string QRFNM_Display = "Mean radial force related to web";
        public const string QRFNM_Symbol = "Q<sub>RFNM</sub>";
        public const string SigmaBFN_Display = "Alternating bending stress (web cross section)";
        public const string SigmaBFN_Symbol = "δ<sub>BFN</sub>";
        public const string SigmaQFN_Display = "Alternating compressive stress (web cross section)";
        public const string SigmaQFN_Symbol = "δ<sub>QFN</sub>";
        public const string SigmaBON_Display = "Alt. bending stress (outlet of crankpin oil bore)";
        public const string SigmaBON_Symbol = "δ<sub>BON</sub>";
        public const string SigmaBONG_Display = "Alt. bending stress (outlet of journal oil bore)";
        public const string SigmaBONG_Symbol = "δ<sub>BONG</sub>";
        public const string SigmaBFNM_Display = "Mean compressive stress (web cross section)";
        public const string SigmaBFNM_Symbol = "δ<sub>BFNM</sub>";
        public const string SigmaQFNM_Display = "Mean compressive stress (web cross section)";
        public const string SigmaQFNM_Symbol = "δ<sub>QFNM</sub>";
        public const string SigmaBONM_Display = "Mean bending stress (outlet of crankpin oil bore)";
        public const string SigmaBONM_Symbol = "δ<sub>BONM</sub>";
        public const string SigmaBONGM_Display = "Mean bending stress (outlet of journal oil bore)";
        public const string SigmaBONGM_Symbol = "δ<sub>BONGM</sub>";
        public const string Weqw_Display = "First moment of area (cross section of web)";
        public const string Weqw_Symbol = "W<sub>eqw</sub>";
        public const string We_Display = "First moment of area";
        public const string We_Symbol = "W<sub>e</sub>";
        public const string Ke_Display = "Empirical factor";
        public const string Ke_Symbol = "K<sub>e</sub>";
        public const string F_Display = "Area (cross section of web)";
        public const string F_Symbol = "F";
        public const string SigmaBH_Display = "Alternating bending stress (crankpin)";
        public const string SigmaBH_Symbol = "δ<sub>BH</sub>";
        public const string SigmaBG_Display = "Alternating bending stress (journal)";
        public const string SigmaBG_Symbol = "δ<sub>BG</sub>";
        public const string SigmaBHM_Display = "Mean bending stress (crankpin)";
        public const string SigmaBHM_Symbol = "δ<sub>BHM</sub>";
        public const string SigmaBGM_Display = "Mean bending stress (journal)";
        public const string SigmaBGM_Symbol = "δ<sub>BGM</sub>";
        public const string SigmaBO_Display = "Alt. bending stress (outlet of crankpin oil bore)";
        public const string SigmaBO_Symbol = "δ<sub>BO</sub>";
        public const string SigmaBOG_Display = "Alt. bending stress (outlet of journal oil bore)";
        public const string SigmaBOG_Symbol = "δ<sub>BOG</sub>";
        public const string SigmaBOM_Display = "Mean bending stress (outlet of crankpin oil bore)";
        public const string SigmaBOM_Symbol = "δ<sub>BOM</sub>";
        public const string SigmaBOGM_Display = "Mean bending stress (outlet of journal oil bore)";
        public const string SigmaBOGM_Symbol = "δ<sub>BOGM</sub>";
        public const string SigmaBH_CIMAC_Display = "IACS Alternating bending stress (crankpin)";
        public const string SigmaBG_CIMAC_Display = "IACS Alternating bending stress (journal)";
        public const string SigmaBO_CIMAC_Display = "IACS Alt. bending stress (outlet of crankpin oil bore)";
        public const string SigmaBH_MELVENIX_Display = "MELVENIX Alternating bending stress (crankpin)";
        public const string SigmaBG_MELVENIX_Display = "MELVENIX Alternating bending stress (journal)";
        public const string SigmaBHM_MELVENIX_Display = "MELVENIX Mean bending stress (crankpin)";
        public const string SigmaBGM_MELVENIX_Display = "MELVENIX Mean bending stress (journal)";
        public const string SigmaBO_MELVENIX_Display = "MELVENIX Alt. bending stress (outlet of crankpin oil bore)";
        public const string SigmaBOG_MELVENIX_Display = "MELVENIX Alt. bending stress (outlet of journal oil bore)";
        public const string SigmaBOM_MELVENIX_Display = "MELVENIX Mean bending stress (outlet of crankpin oil bore)";
        public const string SigmaBOGM_MELVENIX_Display = "MELVENIX Mean bending stress (outlet of journal oil bore)";
        public const string MTmax_Display = "Max torque (used calculation of Minimum interference fit - plasticity)";
        /// <summary>
        /// The _VeritDisplay variants repeat a caption with a numbered prefix in front; the prefix
        /// is part of the literal text.
        /// </summary>
        public const string MTmax_VeritDisplay = "74. Max torque (used calculation of Minimum interference fit - plasticity)";
        public const string MTmax_Symbol = "MT<sub>max</sub>";
        public const string MTmax_Symbol2 = "MTmax";
        public const string MTmin_Display = "Min torque";
        public const string MTmin_Symbol = "MT<sub>min</sub>";
        public const string MT_Display = "Torque";
        public const string WpH_Display = "Polar first moment of area (crankpin)";
        public const string WpH_Symbol = "W<sub>p</sub>H";
        public const string WpG_Display = "Polar first moment of area (journal)";
        public const string WpG_Symbol = "W<sub>p</sub>G";
        public const string MTN_Display = "Max alternating torque";
        public const string MTN_Symbol = "M<sub>TN</sub>";
        public const string Taumax_Display = "Max stress";
        public const string Taumax_Symbol = "τ<sub>max</sub>";
        public const string TauNH_Display = "Alternating torsional stress (crankpin)";
        public const string TauNH_Symbol = "τ<sub>NH</sub>";
        public const string TauNG_Display = "Alternating torsional stress (journal)";
        public const string TauNG_Symbol = "τ<sub>NG</sub>";
        public const string MTNM_Display = "Max nominal mean torque";
        public const string MTNM_Symbol = "M<sub>TNM</sub>";
        public const string TauNHM_Display = "Mean torsional stress (crankpin)";
        public const string TauNHM_Symbol = "τ<sub>NHM</sub>";
        public const string TauNGM_Display = "Mean torsional stress (journal)";
        public const string TauNGM_Symbol = "τ<sub>NGM</sub>";
        public const string TauH_Display = "Alternating torsional stress (crankpin)";
        public const string TauH_Symbol = "τ<sub>H</sub>";
        public const string TauG_Display = "Alternating torsional stress (journal)";
        public const string TauG_Symbol = "τ<sub>G</sub>";
        public const string TauHM_Display = "Mean torsional stress (crankpin)";
        public const string TauHM_Symbol = "τ<sub>HM</sub>";
        public const string TauGM_Display = "Mean torsional stress (journal)";
        public const string TauGM_Symbol = "τ<sub>GM</sub>";
        public const string SigmaTO_Display = "Alternating torsional stress (outlet of crankpin oil bore)";
        public const string SigmaTO_Symbol = "δ<sub>TO</sub>";
        public const string SigmaTOG_Display = "Alternating torsional stress (outlet of journal oil bore)";
        public const string SigmaTOG_Symbol = "δ<sub>TOG</sub>";
        public const string SigmaTOM_Display = "Mean torsional stress (outlet of crankpin oil bore)";
        public const string SigmaTOM_Symbol = "δ<sub>TOM</sub>";
        public const string TauH_MELVENIX_Display = "MELVENIX Alternating torsional stress (crankpin)";
        public const string TauG_MELVENIX_Display = "MELVENIX Alternating torsional stress (journal)";
        public const string TauHM_MELVENIX_Display = "MELVENIX Mean torsional stress (crankpin)";
        public const string TauGM_MELVENIX_Display = "MELVENIX Mean torsional stress (journal)";
        public const string SigmaTO_MELVENIX_Display = "MELVENIX Alternating torsional stress (outlet of crankpin oil bore)";
        public const string SigmaTOG_MELVENIX_Display = "MELVENIX Alternating torsional stress (outlet of journal oil bore)";
        public const string SigmaTOM_MELVENIX_Display = "MELVENIX Mean torsional stress (outlet of crankpin oil bore)";
        public const string TauH_CIMAC_Display = "IACS Alternating torsional stress (crankpin)";
        public const string TauG_CIMAC_Display = "IACS Alternating torsional stress (journal)";
        public const string SigmaTO_CIMAC_Display = "IACS Alternating torsional stress (outlet of crankpin oil bore)";
        public const string SigmaVH_Display = "Equivalent alternating stress for crankpin";
        public const string SigmaVH_Symbol = "δ<sub>V</sub>";
        public const string SigmaVG_Display = "Equivalent alternating stress for journal";
        public const string SigmaVG_Symbol = "δ<sub>V</sub>";
        public const string SigmaVOH_Display = "Equivalent alternating stress for crankpin oil bore";
        public const string SigmaVOH_Symbol = "δ<sub>V</sub>";
        public const string SigmaVH_CIMAC_Display = "IACS Equivalent alternating stress for crankpin";
        public const string SigmaVG_CIMAC_Display = "IACS Equivalent alternating stress for journal";
        public const string SigmaVOH_CIMAC_Display = "IACS Equivalent alternating stress for crankpin oil bore";
        public const string SigmaDWC_Display = "Fatigue bending strength (crankpin)";
        public const string SigmaDWC_Symbol = "δ<sub>DWC</sub>";
        public const string SigmaDWO_Display = "Fatigue bending strength (crankpin oil bore)";
        public const string SigmaDWO_Symbol = "δ<sub>DWO</sub>";
        public const string SigmaDWJ_Display = "Fatigue bending strength (journal)";
        public const string SigmaDWJ_Symbol = "δ<sub>DWJ</sub>";
        public const string SigmaFH_Display = "Fatigue bending strength (crankpin)";
        public const string SigmaFH_Symbol = "δ<sub>fH</sub>";
        public const string SigmaFG_Display = "Fatigue bending strength (journal)";
        public const string SigmaFG_Symbol = "δ<sub>fG</sub>";
        public const string SigmaFOH_Display = "Fatigue bending strength (crankpin oil bore)";
        public const string SigmaFOH_Symbol = "δ<sub>fO</sub>";
        public const string SigmaFOG_Display = "Fatigue bending strength (journal oil bore)";
        public const string SigmaFOG_Symbol = "δ<sub>fOG</sub>";
        public const string TauFH_Display = "Fatigue torsional strength (crankpin)";
        public const string TauFH_Symbol = "τ<sub>fH</sub>";
        public const string TauFG_Display = "Fatigue torsional strength (journal)";
        public const string TauFG_Symbol = "τ<sub>fG</sub>";
        public const string SigmaDWH_CIMAC_Display = "IACS Fatigue bending strength (crankpin)";
        public const string SigmaDWOH_CIMAC_Display = "IACS Fatigue bending strength (crankpin oil bore)";
        public const string SigmaDWG_CIMAC_Display = "IACS Fatigue bending strength (journal)";
        public const string TauDwc_CIMAC_Display = "IACS Fatigue torsional strength (crankpin)";
        public const string TauDwj_CIMAC_Display = "IACS Fatigue torsional strength (journal)";
        public const string SigmaFH_MELVENIX_Display = "MELVENIX Fatigue bending strength (crankpin)";
        public const string SigmaFG_MELVENIX_Display = "MELVENIX Fatigue bending strength (journal)";
        public const string SigmaFOH_MELVENIX_Display = "MELVENIX Fatigue bending strength (crankpin oil bore)";
        public const string SigmaFOG_MELVENIX_Display = "MELVENIX Fatigue bending strength (journal oil bore)";
        public const string TauFH_MELVENIX_Display = "MELVENIX Fatigue torsional strength (crankpin)";
        public const string TauFG_MELVENIX_Display = "MELVENIX Fatigue torsional strength (journal)";
        /// <summary>
        /// Q is the symbol for every acceptability factor, IACS and MELVENIX alike.
        /// </summary>
        public const string SF_Symbol = "Q";
        public const string SFH_Display = "Acceptability factor in crankpin fillet";
        public const string SFG_Display = "Acceptability factor in journal fillet";
        public const string SFOH_Display = "Acceptability factor in crankpin oil bore";
        public const string SFOG_Display = "Acceptability factor in journal oil bore";
        public const string CH_Display = "Criteria in crankpin fillet";
        public const string CG_Display = "Criteria in journal fillet";
        public const string COH_Display = "Criteria in crankpin oil bore";
        public const string COG_Display = "Criteria in journal oil bore";
        public const string SFH_CIMAC_Display = "IACS Acceptability factor in crankpin fillet";
        public const string SFH_CIMAC_Symbol = "Q";
        public const string SFG_CIMAC_Display = "IACS Acceptability factor in journal fillet";
        public const string SFG_CIMAC_Symbol = "Q";
        public const string SFOH_CIMAC_Display = "IACS Acceptability factor in crankpin oil bore";
        public const string SFOH_CIMAC_Symbol = "Q";
        public const string SFH_MELVENIX_Display = "MELVENIX Acceptability factor in crankpin fillet";
        public const string SFG_MELVENIX_Display = "MELVENIX Acceptability factor in journal fillet";
        public const string SFOH_MELVENIX_Display = "MELVENIX Acceptability factor in crankpin oil bore";
        public const string SFOG_MELVENIX_Display = "MELVENIX Acceptability factor in journal oil bore";
        public const string CH_MELVENIX_Display = "MELVENIX Criteria in crankpin fillet";
        public const string CG_MELVENIX_Display = "MELVENIX Criteria in journal fillet";
        public const string COH_MELVENIX_Display = "MELVENIX Criteria in crankpin oil bore";
        public const string COG_MELVENIX_Display = "MELVENIX Criteria in journal oil bore";
        public const string SigmaH_Display = "Alternating bending stress (crankpin)";
        public const string SigmaH_Symbol = "δ<sub>H</sub>";
        public const string SigmaG_Display = "Alternating bending stress (journal)";
        public const string SigmaG_Symbol = "δ<sub>G</sub>";
        public const string SafetyFactor_MELVENIX_Display = "Minimum safety factor";
        public const string SafetyFactor_MELVENIX_Symbol = "S";
        public const string SafetyFactor_CIMAC_Display = "Minimum safety factor";
        public const string SafetyFactor_CIMAC_Symbol = "S";
        public const string Allowable_Nominal_Torsional_Stress_Display = "Allowable nominal torsional stress";
        public const string ShrinkfitTmax_Display = "Shrink fit Max torque";
        public const string ShrinkfitTmax_Symbol = "MT<sub>max</sub>";
        public const string EM_Display = "E-modulus";
        public const string EM_Symbol = "Em";
        public const string SigmaSW_Display = "Yield strength of web";
        public const string SigmaSW_Symbol = "SigmaSW";
        public const string QA_Display = "Web ratio";
        public const string QA_Symbol = "Qa";
        public const string QS_Display = "Web ratio";
        public const string QS_Symbol = "Qs";
        public const string SR_Display = "Safety factor against slipping";
        public const string SR_Symbol = "Sr";
        public const string MY_Display = "Coefficient of static friction";
        public const string MY_Symbol = "μ";
        public const string RGREQ1_Display = "Minimum radius of journal fillet (criteria 1)";
        public const string RGREQ2_Display = "Minimum radius of journal fillet (criteria 2)";
        public const string RGREQ_Symbol = "RG";
        public const string DBGmax_Display = "Maximum permissible journal boring";
        public const string DBGmax_Symbol = "DBG";
        public const string Zmin1_Display = "Minimum interference fit (Yield limit)";
        public const string Zmin1_Symbol = "Zmin1";
        public const string Zmin2_Display = "Minimum interference fit (Plasticity)";
        public const string Zmin2_Symbol = "Zmin2";
        public const string Zmax_Display = "Maximum interference fit";
        public const string Zmax_Symbol = "Zmax";
        public const string MtmaxPlasticLimit_Display = "Allowable absolute maximum torque (from interference fit plasticity limit)";
        public const string AlfaB_Display = "SCF in crankpin fillet, bending";
        public const string AlfaB_Symbol = "α<sub>B</sub>";
        public const string AlfaB_SubSymbol = "α<sub>B_local</sub>";
        public const string AlfaT_Display = "SCF in crankpin fillet, torsion";
        public const string AlfaT_Symbol = "α<sub>T</sub>";
        public const string AlfaT_SubSymbol = "α<sub>T_local</sub>";
        public const string BetaB_Display = "SCF in journal fillet, bending";
        public const string BetaB_Symbol = "β<sub>B</sub>";
        public const string BetaB_SubSymbol = "β<sub>B_local</sub>";
        public const string BetaT_Display = "SCF in journal fillet, torsion";
        public const string BetaT_Symbol = "β<sub>T</sub>";
        public const string BetaT_SubSymbol = "β<sub>T_local</sub>";
        public const string BetaQ_Display = "SCF in journal fillet, compression";
        public const string BetaQ_Symbol = "β<sub>Q</sub>";
        public const string BetaQ_SubSymbol = "β<sub>Q_local</sub>";
        public const string GammaB_Display = "SCF in crankpin oil bore, bending";
        public const string GammaB_Symbol = "γ<sub>B</sub>";
        public const string GammaB_SubSymbol = "γ<sub>B_local</sub>";
        public const string GammaT_Display = "SCF in crankpin oil bore, torsion";
        public const string GammaT_Symbol = "γ<sub>T</sub>";
        public const string GammaT_SubSymbol = "γ<sub>T_local</sub>";
        public const string GammaBG_Display = "SCF in journal oil bore, bending";
        public const string GammaBG_Symbol = "γ<sub>BG</sub>";
        public const string GammaBG_SubSymbol = "γ<sub>BG_local</sub>";
        public const string GammaTG_Display = "SCF in journal oil bore, torsion";
        public const string GammaTG_Symbol = "γ<sub>TG</sub>";
        public const string GammaTG_SubSymbol = "γ<sub>TG_local</sub>";
        public const string AlfaB_CIMAC_Display = "IACS SCF in crankpin fillet, bending";
        public const string AlfaT_CIMAC_Display = "IACS SCF in crankpin fillet, torsion";
        public const string BetaB_CIMAC_Display = "IACS SCF in journal fillet, bending";
        public const string BetaT_CIMAC_Display = "IACS SCF in journal fillet, torsion";
        public const string BetaQ_CIMAC_Display = "IACS SCF in journal fillet, compression";
        public const string GammaB_CIMAC_Display = "IACS SCF in crankpin oil bore, bending";
        public const string GammaT_CIMAC_Display = "IACS SCF in crankpin oil bore, torsion";
        public const string AlfaB_CIMAC_VeritDisplay = "94. IACS SCF in crankpin fillet, bending";
        public const string AlfaT_CIMAC_VeritDisplay = "95. IACS SCF in crankpin fillet, torsion";
        public const string BetaB_CIMAC_VeritDisplay = "96. IACS SCF in journal fillet, bending";
        public const string BetaQ_CIMAC_VeritDisplay = "97.  IACS SCF in journal fillet, compression";
        public const string BetaT_CIMAC_VeritDisplay = "98. IACS SCF in journal fillet, torsion";
        public const string AlfaB_MELVENIX_Display = "MELVENIX SCF in crankpin fillet, bending";
        public const string AlfaT_MELVENIX_Display = "MELVENIX SCF in crankpin fillet, torsion";
        public const string BetaB_MELVENIX_Display = "MELVENIX SCF in journal fillet, bending";
        public const string BetaT_MELVENIX_Display = "MELVENIX SCF in journal fillet, torsion";
        public const string BetaQ_MELVENIX_Display = "MELVENIX SCF in journal fillet, compression";
        public const string GammaB_MELVENIX_Display = "MELVENIX SCF in crankpin oil bore, bending";
        public const string GammaT_MELVENIX_Display = "MELVENIX SCF in crankpin oil bore, torsion";
        public const string GammaBG_MELVENIX_Display = "MELVENIX SCF in journal oil bore, bending";
        public const string GammaTG_MELVENIX_Display = "MELVENIX SCF in journal oil bore, torsion";
        public const string AlfaB_MELVENIX_VeritDisplay = "94. MELVENIX SCF in crankpin fillet, bending";
        public const string AlfaT_MELVENIX_VeritDisplay = "95. MELVENIX SCF in crankpin fillet, torsion";
        public const string BetaB_MELVENIX_VeritDisplay = "96. MELVENIX SCF in journal fillet, bending";
        public const string BetaQ_MELVENIX_VeritDisplay = "97.  MELVENIX SCF in journal fillet, compression";
        public const string BetaT_MELVENIX_VeritDisplay = "98. MELVENIX SCF in journal fillet, torsion";
        public const string SpaceForVeritName = "     ";
        public const string SigmaBCrankpin_Display = "Crankpin Minimum tensile strength";
        public const string SigmaBCrankpin_Symbol = "σ<sub>B</sub>";
        public const string SigmaBCrankpin_VeritDisplay = "77. Crankpin Minimum tensile strength";
        public const string SigmaBJournal_Display = "Journal Minimum tensile strength";
        public const string SigmaBJournal_Symbol = "σ<sub>B</sub>";
        public const string SigmaBJournal_VeritDisplay = "77. Journal Minimum tensile strength";
        public const string SigmaYCrankpin_Display = "Crankpin Minimum yield strength";
        public const string SigmaYCrankpin_Symbol = "σ<sub>Y</sub>";
        public const string SigmaYCrankpin_VeritDisplay = "78. Crankpin Minimum yield strength";
        public const string SigmaYJournal_Display = "Journal Minimum yield strength";
        public const string SigmaYJournal_Symbol = "σ<sub>Y</sub>";
        public const string SigmaYJournal_VeritDisplay = "78. Journal Minimum yield strength";
        public const string SigmaYWeb_Display = "Crank Web Minimum yield strength";
        public const string SigmaYWeb_Symbol = "σ<sub>Y</sub>";
        public const string SigmaYWeb_VeritDisplay = "78. Crank Web Minimum yield strength";
        public const string YoungsModulus_Display = "Crank web Young's modulus";
        public const string YoungsModulus_Symbol = "E<sub>m</sub>";
        public const string YoungsModulus_VeritDisplay = "82. Crank web Young's modulus";
        public const string ProductionMethod_Display = "Crankshaft production method";
        public const string Kb_Display = "Influence on web fillet, bending (Kb)";
        public const string Kt_Display = "Influence on web fillet, torsion (Kt)";
        public const string Kh_Display = "Influence on oil hole, bending (Kh)";
        public const string K_Display = "Production factor (K)";
        public const string FRaHole_Display = "Surface roughness factor (oil hole)";
        public const string FRaFillet_Display = "Surface roughness factor (fillet)";
        public const string SurfaceTreatedPart_Display = "Specify surface treated part(s)";
        public const string SurfaceTreatedPosition_Display = "Specify surface treated position(s)";
        public const string SurfaceHardening_Display = "Specify surface treated method";
        public const string SurfaceHardening_VeritDisplay = "83. Specify surface treated method";
        public const string OilHoleTransitionZone_Display = "Specify the distance from the end of the hardened zone to the fillet";
        public const string HVH_Display = "Surface hardness, crankpin";
        public const string HVH_VeritDisplay = "84. Surface hardness, crankpin";
        public const string HVG_Display = "Surface hardness, journal";
        public const string HVG_VeritDisplay = "85. Surface hardness, journal";
        /// <summary>
        /// The long guidance messages from here on embed \r\n line breaks inside the string, except
        /// the pressure-below-piston note, which uses \n alone.
        /// </summary>
        public const string HardnessInformationForNitriding = "For 'Nitriding' treatment, the empirical formula to calculate the surface fatigue strength is valid for surface hardness of 600HV or greater.\r\nThus for surface hardness less than 600HV, user need to self-specify the surface fatigue strength in 'Optional input page'!";
        public const string ManualInputFatigueStrengthDescription = "For cold forming treatment fatigue strength should be \r\nself-defined in 'Optional Input' page!";
        public const string ReduceSubsurfaceFatigueStrengthHardnessDropDisplay = "Reduce subsurface fatigue strength due to hardness drop";
        public const string ReduceSubsurfaceFatigueStrengthHardnessDropDescription = "Reduce the fatigue strength by specified percentage. \r\nHardness drop at the transition to the core can be a weak point \r\nas local strength may be reduced and tensile residual stresses may occur";
        public const string ReduceSubsurfaceFatigueStrengthResidualStressDisplay = "Reduce subsurface fatigue strength due to tensile residual stress";
        public const string ReduceSubsurfaceFatigueStrengthDescription = "For considering subsurface fatigue, below the hard layer, the disadvantage of tensile residual stresses \r\nshall be considered by subtracting 20% from the values determined by empirical formulas.\r\nThis 20% is based on the mean stress influence of alloyed quenched and tempered steel having a residual tensile stress of 300 MPa.\r\nWhen the residual stresses are known to be lower, also smaller value of subtraction shall be used. \r\nFor low- strength steels the percentage chosen should be higher";
        public const string ModifySubsurfaceFatigueStrength = "The subsurface fatigue strengthes are calculated according to the empirical formulas.\r\nThe disadvantage of the tensile residual stressess are not considered.\r\nBy checking on this checkbox, users are possible to \r\n - modify these subsurface fatigue strength with consideration of such disadvantage.\r\n - or use values from fatigue test to override these calculated values.";
        public const string WredSemibuiltDescription = "(*) For stress concentration factors calculation, in the case of 2 stroke semi-built crankshafts:\r\n     - when TH > RH, the web thickness must be considered as equal to:\r\n                   Wred = W – (TH – RH) \r\n       The program will use the input W, TH and RH to calculate the Wred for stress concentration factors calculation.\r\n     - web width B must be taken in way of crankpin fillet radius centre.\r\n\r\n     - refer to the IACS UR M53 or MELVENIX-CG-0037 for more information.";
        public const string TNH_Display = "Nitriding depth, crankpin fillet";
        public const string TNH_VeritDisplay = "86. Nitriding depth, crankpin fillet";
        public const string TNH_Symbol = "t<sub>NH</sub>";
        public const string TNOH_Display = "Nitriding depth, crankpin oil bore";
        public const string TNOH_VeritDisplay = "86. Nitriding depth, crankpin oil bore";
        public const string TNOH_Symbol = "t<sub>NOH</sub>";
        public const string TNG_Display = "Nitriding depth, journal fillet";
        public const string TNG_VeritDisplay = "87. Nitriding depth, journal fillet";
        public const string TNG_Symbol = "t<sub>NG</sub>";
        public const string TNOG_Display = "Nitriding depth, journal oil bore";
        public const string TNOG_VeritDisplay = "87. Nitriding depth, journal oil bore";
        public const string TNOG_Symbol = "t<sub>NOG</sub>";
        public const string TbH_Display = "Depth below surface, crankpin fillet";
        public const string TbH_VeritDisplay = "86. Depth below surface, crankpin fillet";
        public const string TbH_Symbol = "t<sub>H</sub>";
        public const string TtH_Display = "Depth below surface, crankpin oil bore";
        public const string Tth_VeritDisplay = "86. Depth below surface, crankpin oil bore";
        public const string TtH_Symbol = "t<sub>OT</sub>";
        public const string TbG_Display = "Depth below surface, journal fillet";
        public const string TbG_VeritDisplay = "87. Depth below surface, journal fillet";
        public const string TbG_Symbol = "t<sub>G</sub>";
        public const string TtG_Display = "Depth below surface, journal oil bore";
        public const string TtG_VeritDisplay = "87. Depth below surface, journal oil bore";
        public const string TtG_Symbol = "t<sub>OTG</sub>";
        public const string SigmafsurH_Display = "Surface fatigue strength (Crankpin)";
        public const string SigmafsurH_Symbol = "σ<sub>fSurH</sub>";
        public const string SigmafsurG_Display = "Surface fatigue strength (Journal)";
        public const string SigmafsurG_Symbol = "σ<sub>fSurG</sub>";
        public const string SigmafTranH_TestedDisplay = "Fatigue strength, bending, at transition zone (crankpin)";
        public const string SigmafTranH_TestedSymbol = "σ<sub>fTranHT</sub>";
        public const string TaufTranH_TestedDisplay = "Fatigue strength, torsion, at transition zone (crankpin)";
        public const string TaufTranH_TestedSymbol = "τ<sub>fTranHT</sub>";
        public const string SigmafTranG_TestedDisplay = "Fatigue strength, bending, at transition zone (journal)";
        public const string SigmafTranG_TestedSymbol = "σ<sub>fTranGT</sub>";
        public const string TaufTranG_TestedDisplay = "Fatigue strength, torsion, at transition zone (journal)";
        public const string TaufTranG_TestedSymbol = "τ<sub>fTranGT</sub>";
        public const string SigmaftranHoilHole_TestedDisplay = "Fatigue strength at transition zone (crankpin oil bore)";
        public const string SigmaftranHoilHole_TestedSymbol = "σ<sub>fTranOHT</sub>";
        public const string SigmaftranGoilHole_TestedDisplay = "Fatigue strength at transition zone (journal oil bore - MELVENIX)";
        public const string SigmaftranGoilHole_TestedSymbol = "σ<sub>fTranOGT</sub>";
        public const string SigmafTranH_MelvenixDisplay = "MELVENIX Fatigue strength, bending, at transition zone (crankpin)";
        public const string SigmafTranH_MelvenixSymbol = "σ<sub>fTranH_MELVENIX</sub>";
        public const string TaufTranH_MelvenixDisplay = "MELVENIX Fatigue strength, torsion, at transition zone (crankpin)";
        public const string TaufTranH_MelvenixSymbol = "τ<sub>fTranH_MELVENIX</sub>";
        public const string SigmafTranG_MelvenixDisplay = "MELVENIX Fatigue strength, bending, at transition zone (journal)";
        public const string SigmafTranG_MelvenixSymbol = "σ<sub>fTranG_MELVENIX</sub>";
        public const string TaufTranG_MelvenixDisplay = "MELVENIX Fatigue strength, torsion, at transition zone (journal)";
        public const string TaufTranG_MelvenixSymbol = "τ<sub>fTranG_MELVENIX</sub>";
        public const string SigmaftranHoilHole_MelvenixDisplay = "MELVENIX Fatigue strength at transition zone (crankpin oil bore)";
        public const string SigmaftranHoilHole_MelvenixSymbol = "σ<sub>fTranOH_MELVENIX</sub>";
        public const string SigmaftranGoilHole_MelvenixDisplay = "MELVENIX Fatigue strength at transition zone (journal oil bore - MELVENIX)";
        public const string SigmaftranGoilHole_MelvenixSymbol = "σ<sub>fTranOG_MELVENIX</sub>";
        public const string SigmafTranH_IacsDisplay = "IACS Fatigue strength at transition zone (crankpin)";
        public const string SigmafTranH_IacsSymbol = "σ<sub>fTranDWH_IACS</sub>";
        public const string SigmafTranG_IacsDisplay = "IACS Fatigue strength at transition zone (journal)";
        public const string SigmafTranG_IacsSymbol = "σ<sub>fTranDWG_IACS</sub>";
        public const string SigmaftranHoilHole_IacsDisplay = "IACS Fatigue strength at transition zone (crankpin oil bore)";
        public const string SigmaftranHoilHole_IacsSymbol = "σ<sub>fTranDWOH_IACS</sub>";
        public const string SigmafHTest_Symbol = "σ<sub>fHT</sub>";
        public const string TaufHTest_Symbol = "τ<sub>fHT</sub>";
        public const string SigmafGTest_Symbol = "σ<sub>fGT</sub>";
        public const string TaufGTest_Symbol = "τ<sub>fGT</sub>";
        public const string SigmafOTest_Symbol = "σ<sub>fOT</sub>";
        public const string SigmaDwcTest_Display = "Fatigue strength by bending testing (crankpin)";
        public const string SigmaDwcTest_Symbol = "σ<sub>DWCT</sub>";
        public const string SigmaDWc_VeritDisplay = "99. Fatigue strength by bending testing (crankpin)";
        public const string TauDwcTest_Display = "Fatigue strength by torsion testing (crankpin)";
        public const string TauDwcTest_Symbol = "τ<sub>DWCT</sub>";
        public const string TauDWc_VeritDisplay = "99. Fatigue strength by torsion testing (crankpin)";
        public const string SigmaDwjTest_Display = "Fatigue strength by bending testing (journal)";
        public const string SigmaDwjTest_Symbol = "σ<sub>DWJT</sub>";
        public const string SigmaDwj_VeritDisplay = "99. Fatigue strength by bending testing (journal)";
        public const string TauDwjTest_Display = "Fatigue strength by torsion testing (journal)";
        public const string TauDwjTest_Symbol = "τ<sub>DWJT</sub>";
        public const string TauDwj_VeritDisplay = "99. Fatigue strength by torsion testing (journal)";
        public const string SigmaDwoTest_Display = "Alternating largest principal stress from torsional testing (crankpin oil bore)";
        public const string SigmaDwoTest_Symbol = "σ<sub>DWOT</sub>";
        public const string SigmaDwoTest_VeritDisplay = "99. Alternating largest principal stress from torsional testing (crankpin oil bore)";
        public const string SigmafOGTest_Display = "Alternating largest principal stress from torsional testing (journal oil bore - MELVENIX) ";
        public const string SigmafOGTest_Symbol = "σ<sub>fOGT</sub>";
        public const string SigmafOGTest_VeritDisplay = "99. Alternating largest principal stress from torsional testing (journal oil bore - MELVENIX) ";
        public const string TauN_Display = "Nominal alternating torsional stress (refer to crankpin)";
        public const string TauN_VeritDisplay = "91. Nominal alternating torsional stress (refer to crankpin)";
        public const string TauN_Symbol = "τ<sub>N</sub>";
        public const string Mtmax_Display = "Maximum value of the torque.";
        public const string Mtmax_Symbol = "M<sub>Tmax</sub>";
        public const string FatigueTestDescription = "Fatigue testing should follow the MELVENIX-CG-0037 Appendix D (IACS M53 Appendix IV) – Guidance for evaluation of fatigue test.";
        /// <summary>
        /// These two sentences form one message split across two constants and are meant to be
        /// shown in this order.
        /// </summary>
        public const string NotApplicableVonMisesCriterion1 = "The ratio between bending and torsion fatigue differs significantly from SQRT(3),";
        public const string NotApplicableVonMisesCriterion2 = "one should consider replacing the use of the von Mises criterion with the Gough Pollard criterion.";
        public const string NonConsecutive_Display = "Non-consecutive firing angle";
        public const string FiringAngleBetweenBanks_Display = "Firing angle between banks";
        public const string FiringAngleBetweenBanks_VeritDisplay = "30. Firing angle between banks";
        public const string CylindersPerBank_Display = "Cylinders per bank";
        public const string CylindersPerBank_VeritDisplay = "6 . Cylinders per bank";
        public const string EngineType_Display = "Engine type";
        public const string EngineType_VeritDisplay = "1 . Engine type";
        public const string EngineConstruction_Display = "Engine construction";
        public const string CylinderConfiguration_Display = "Cylinder configuration";
        public const string CylinderConfiguration_VeritDisplay = "2 . Cylinder configuration";
        public const string FiringIntervals_Display = "Firing intervals";
        public const string FiringIntervals_VeritDisplay = "8 . Firing intervals";
        public const string ConnectingRodRatio_Display = "Connecting rod ratio";
        public const string ConnectingRodLength_Display = "Connecting rod length";
        public const string Power_Display = "Shaft power (per cyl.)";
        public const string Power_VeritDisplay = "9 . Shaft power (per cyl.)";
        public const string Speed_Display = "Engine speed (at MCR)";
        public const string Speed_VeritDisplay = "10. Engine speed (at MCR)";
        public const string CylinderDiameter_Display = "Cylinder diameter";
        public const string CylinderDiameter_VeritDisplay = "25. Cylinder diameter";
        public const string Stroke_Display = "Length of stroke";
        public const string Stroke_VeritDisplay = "26. Length of stroke";
        public const string ConnectingRodLength_VeritDisplay = "27. Connecting rod length";
        public const string CompressionRatio_Display = "Compression ratio";
        public const string CompressionRatio_VeritDisplay = "15. Compression ratio";
        public const string CrankshaftMassCylinder_Display = "Reciprocating mass (per cyl.)";
        public const string CrankshaftMassCylinder_VeritDisplay = "28. Reciprocating mass (per cyl.)";
        public const string MaxCylinderPressure_Display = "Max. cyl. pressure (at MCR)";
        public const string MaxCylinderPressure_VeritDisplay = "14. Max. cyl. pressure (at MCR)";
        public const string MaxCompPressure_Display = "Max. compr. pressure (at MCR)";
        public const string ChargeAirPressure_Display = "Charge air pressure (abs)";
        public const string ChargeAirPressure_VeritDisplay = "13. Charge air pressure (abs)";
        public const string ChargeAirTemp_Display = "Charge air temp. (after cooler)";
        public const string ChargeAirTemp_VeritDisplay = "16. Charge air temp. (after cooler)";
        public const string ThermalEfficiency_Display = "Thermal efficiency (~40%)";
        public const string ThermalEfficiency_VeritDisplay = "17. Thermal efficiency (~40%)";
        public const string MechEfficiency_Display = "Mechanical efficiency (~90%)";
        public const string MechEfficiency_VeritDisplay = "18. Mechanical efficiency (~90%)";
        public const string FormFactorHeatRelease_Display = "Form factor (for R.O.H.R)";
        public const string FormFactorHeatRelease_VeritDisplay = "19. Form factor (for R.O.H.R)";
        public const string IgnitionAngle_Display = "Ignition angle (neg. before FTDC) V1";
        public const string ignitionAngle_VeritDisplay = "20. Ignition angle (neg. before FTDC) V1";
        public const string EngineEndOfCombustion_Display = "End of combustion (FTDC=0) V2";
        public const string EngineEndOfCombustion_VeritDisplay = "21. End of combustion (FTDC=0) V2";
        public const string ExhaustStart_Display = "Exhaust starts (FTDC=0) V3";
        public const string ExhaustStart_VeritDisplay = "22. Exhaust starts (FTDC=0) V3";
        public const string InletStart_Display = "Inlet starts (FTDC=0) V4";
        public const string InletStart_VeritDisplay = "23. Inlet starts (FTDC=0) V4";
        public const string ExhaustClose_Display = "Last inlet/exhaust close (FTDC=0) V5";
        public const string ExhaustClose_VeritDisplay = "24. Last inlet/exhaust close (FTDC=0) V5";
        public const string PressureBelowPiston_Display = "Pressure below piston";
        public const string EngineFiringOrderBankA_Display = "Firing order bank A";
        public const string EngineFiringOrderBankB_Display = "Firing order bank B";
        public const string PressureBelowPiston_Description = "Note: for a 2-stroke engine, the pressure below piston is equal to the charge air pressure. \nFor a 4-stroke engine it is 1 bar by default, but can be manually overridden based on the design.";
        public const string CrankShaftType_Display = "Type of Crankshaft";
        public const string CrankShaftType_VeritDisplay = "42. Type of Crankshaft";
        public const string CrankpinDiameter_Display = "Diameter (D)";
        public const string CrankpinDiameter_VeritDisplay = "47. Diameter (D)";
        public const string WebThickness_Display = "Web thickness (W)*";
        public const string WebThickness_VeritDisplay = "55. Web thickness (W)*";
        public const string JournalRecess_Display = "Fillet recess (TG)";
        public const string JournalRecess_VeritDisplay = "54. Fillet recess (TG)";
        public const string CrankpinRecess_Display = "Fillet recess (TH)";
        public const string CrankpinRecess_VeritDisplay = "50. Fillet recess (TH)";
        public const string JournalBoreDiameter_Display = "Axial bore (DBG)";
        public const string JournalBoreDiameter_VeritDisplay = "52. Axial bore (DBG)";
        public const string CrankpinBoreDiameter_Display = "Axial bore (DBH)";
        public const string CrankpinBoreDiameter_VeritDisplay = "48. Axial bore (DBH)";
        public const string JournalFilletRadius_Display = "Fillet radius (RG)";
        public const string JournalFilletRadius_VeritDisplay = "53. Fillet radius (RG)";
        public const string CrankpinFilletRadius_Display = "Fillet radius (RH)";
        public const string CrankpinFilletRadius_VeritDisplay = "49. Fillet radius (RH)";
        public const string JournalDiameter_Display = "Diameter (DG)";
        public const string JournalDiameter_VeritDisplay = "51. Diameter (DG)";
        public const string CrankpinEccentricity_Display = "Pin eccentricity (E)";
        public const string WebWidth_Display = "Web width (B)*";
        public const string WebWidth_VeritDisplay = "56. Web width (B)*";
        public const string CrankpinOverlap_Display = "Pin overlap (S)";
        public const string OilHoleOutletBothSides_Display = "Oil hole with outlet on both sides of crankpin (use mean bending stresses in calculations)";
        public const string CrankpinOilholeDiameter_Display = "Diam. of oil bore in crankpin (DO)";
        public const string CrankpinOilholeDiameter_VeritDisplay = "61. Diam. of oil bore in crankpin (DO)";
        public const string JournalOilholeDiameter_Display = "Diam. of oil bore in journal (DOG)";
        public const string JournalOilholeDiameter_VeritDisplay = "62. Diam. of oil bore in journal (DOG)";
        public const string PSIH_Display = "Angular position of crankpin oil bore";
        public const string PSIH_Symbol = "Ψ<sub>H</sub>";
        public const string PSIG_Display = "Angular position of journal oil bore";
        public const string PSIG_Symbol = "Ψ<sub>G</sub>";
        public const string CrankpinOilHoleAngularPositionPhi_Display = "Angular deviation of crankpin oil hole";
        public const string CrankpinOilHoleAngularPositionPhi_Symbol = "Φ<sub>H</sub>";
        public const string CrankpinOilHoleAngularPositionPsi_Display = "Angular position of crankpin oil hole";
        public const string CrankpinOilHoleAngularPositionPsi_Symbol = "ψ";
        public const string JournalOilHoleAngularPositionPhi_Display = "Angular deviation of journal oil hole";
        public const string JournalOilHoleAngularPositionPhi_Symbol = "Φ<sub>G</sub>";
        public const string JournalOilHoleAngularPositionPsi_Display = "Angular position of journal oil hole";
        public const string JournalOilHoleAngularPositionPsi_Symbol = "ψ<sub>G</sub>";
        public const string SafetyAgainstSlipping_Display = "Safety factor against slipping (SR)";
        public const string FrictionCoefficient_Display = "Coefficient of static friction (μ)";
        public const string DiameterShrinkfit_Display = "Shrink diameter (DS)";
        public const string DiameterShrinkfit_VeritDisplay = "69. Shrink diameter (DS)";
        public const string LengthShrinkfit_Display = "Length of shrink-fit (LS)";
        public const string LengthShrinkfit_VeritDisplay = "70. Length of shrink-fit (LS)";
        public const string DiameterWeb_Display = "Outside diameter of web (2X) or (DA), see fig. 8";
        public const string DiameterWeb_VeritDisplay = "71. Outside diameter of web (2X) or (DA), see fig. 8";
        public const string DistanceBetweenAdjacentBearings_Display = "Distance between adjacent generating lines of journal and pin (y)";
        public const string DistanceBetweenAdjacentBearings_VeritDisplay = "72. Distance between adjacent generating lines of journal and pin (y)";
        public const string OversizeUpper_Display = "Amount of shrink-fit (upper tolerance)";
        public const string OversizeLower_Display = "Amount of shrink-fit (lower tolerance)";
        public const string OversizeUpper_VeritDisplay = "73. Amount of shrink-fit (upper tolerance)";
        public const string OversizeLower_VeritDisplay = "73. Amount of shrink-fit (lower tolerance)";
        public const string L1Left_Display = "Distance (L1, left)";
        public const string L1Left_VeritDisplay = "57. Distance (L1, left)";
        public const string L1Right_Display = "Distance (L1, right)";
        public const string L1Right_VeritDisplay = "57. Distance (L1, right)";
        public const string L2Left_Display = "Distance (L2, left)";
        public const string L2Left_VeritDisplay = "58. Distance (L2, left)";
        public const string L2Right_Display = "Distance (L2, right)";
        public const string L2Right_VeritDisplay = "58. Distance (L2, right)";
        public const string L3_Display = "Distance (L3)";
        public const string L3_VeritDisplay = "59. Distance (L3)";
        public const string MassConrod_Display = "Rot. mass of connecting rod (Mrot)";
        public const string MassCrank1_Display = "Rot. mass of LEFT part of Crank";
        public const string MassCrank2_Display = "Rot. mass of RIGHT part of Crank";
        public const string MassCounterWeight1_Display = "Mass of c.weight on forward web (Mcw1)";
        public const string MassCounterWeight2_Display = "Mass of c.weight on forward web (Mcw2)";
        public const string AngleCounterWeight1_Display = "Angular position of Mcw1 (from Crank plane)";
        public const string AngleCounterWeight2_Display = "Angular position of Mcw2 (from Crank plane)";
        public const string WebRatio_Display = "Web ratio (QA)";
        public const string ShaftRatio_Display = "Shaft ratio (QS)";
        /// <summary>
        /// Warning category captions; the calculation methods below put them in
        /// ParameterList.ParameterName when they append to the warnings list.
        /// </summary>
        public const string Torque_Warning_Display = "Torque calculation";
        public const string BendingMoment_Warning_Display = "Bending moment calculation";
        public const string Stress_Warning_Display = "Stress calculation";
        public const string SCF_Warning_CIMAC_Display = "SCF calculation (IACS method)";
        public const string SCF_Warning_MELVENIX_Display = "SCF calculation (MELVENIX method)";
        public const string Fatigue_Warning_Display = "Fatigue strength calculation";
        public const string Fatigue_Warning_MELVENIX_Display = "Fatigue strength calculation (MELVENIX method)";
        public const string Criteria_Warning_Display = "Acceptability criteria";
        public const string Criteria_Warning_IACS_Display = "Acceptability criteria (IACS method)";
        public const string Shrinkfit_Warning_Display = "Shrink fit calculation";
        /// <summary>
        /// Status values for warning entries; several methods use a plain "-" as status instead of
        /// either of these.
        /// </summary>
        public const string OK_Warning_Display = "Informative";
        public const string NOK_Warning_Display = "Check input";
        /// <summary>
        /// Captions for grouping input validation messages, first by data area and then by kind of
        /// problem.
        /// </summary>
        public const string Engine_InputValidation_Display = "Engine data";
        public const string Cylinder_InputValidation_Display = "Cylinder pressures";
        public const string Geometry_InputValidation_Display = "Geometry data";
        public const string Material_InputValidation_Display = "Material data";
        public const string FatigueStrength_InputValidation_Display = "Fatigue strength data";
        public const string MissingInput_InputValidation_Display = "Missing input";
        public const string OutOfRange_InputValidation_Display = "Out of range";
        public const string ColdFormingMissingFatigueStrengthDescription = "For cold forming treatment fatigue strength should be self-defined.";
        public const string InvalidNitridingFatigueStrengthDescription = "For Nitriding treatment, the empirical formula to calculate the surface fatigue strength is not valid for surface hardness < 600HV.";

        #endregion

        #region Common Utility functions

        /// <summary>
        /// Returns y1·(1 − x/x2), a straight line from y1 at x = 0 down to 0 at x = x2, extended
        /// past both ends without clamping. Example: y1 = 200, x2 = 50, x = 10 gives 200 − 40 =
        /// 160, and x = 60 gives −40.
        /// </summary>
        public static double LinearInterpolate(Double y1, Double x2, Double x)
        {
            // With y1 zero the formula would give zero anyway, and an x2 at or below zero is
            // excluded so there is no division by zero; both cases return y1 unchanged.
            if (Math.Abs(y1) > 0 && x2 > 0)
            {
                return y1 - y1 * x / x2;
            }
            return y1;
        }

        #endregion

        #region Tangential and radial force

        //NO ACCEPTANCE CRITERIA FOR RADIAL AND TANGENTIAL FORCE
        public static void CN41_3_Jan2009_CalculateTangentialRadialForce(double massConnectingRod, double crankshaftMassCylinder, double chargeAirPressure,
            double connectingRodRatio, double engineSpeed, double engineStroke, double cylinderDiameter, int totalCrankAngle, Double[] cylinderPressure,
            double pressureBelowPiston, ref Double[] tangentialForce, ref Double[] tangentialMassForce, ref Double[] tangentialGasForce,
            ref Double[] radialForce, ref Double[] radialMassForce, ref Double[] radialGasForce)
        {
            #region Input parameters validation

            // Returns before any output array is touched when speed, bore, reciprocating mass or
            // stroke is not positive, the rod ratio lies outside 0 to 0.8, or the pressure below
            // the piston is negative; the caller's arrays then keep whatever they held.
            if ((engineSpeed <= 0)
                || (cylinderDiameter <= 0)
                || (crankshaftMassCylinder <= 0)
                || (connectingRodRatio < 0)
                || (connectingRodRatio > 0.8)
                || (engineStroke <= 0)
                || (pressureBelowPiston < 0))
            {
                return;
            }

            #endregion

            // One angle per step in radians, with index i standing for i − 180 degrees: for 360
            // steps index 0 is −180°, index 180 is 0° and index 359 is 179°; for 720 steps the
            // last index is 539°.
            Double[] crankshaftAngle = new Double[totalCrankAngle];
            for (int i = 0; i < crankshaftAngle.Length; i++)
            {
                crankshaftAngle[i] = ((double)i - 180) / 180 * Math.PI;
            }

            // The whole cylinder pressure array is summed, not only the first totalCrankAngle
            // entries; an all-zero or net non-positive curve skips the solver and leaves every
            // output array as it was.
            double sumPressure = cylinderPressure.Sum();
            if (sumPressure > 0)
            {
                // Every argument is passed by ref, and each array is handed over as a ref to its
                // first element, together with totalCrankAngle as the count.
                Solver.CALCULATETANGENTIALRADIALFORCE(ref massConnectingRod, ref crankshaftMassCylinder, ref chargeAirPressure,
                    ref pressureBelowPiston, ref connectingRodRatio, ref engineSpeed, ref engineStroke, ref cylinderDiameter,
                    ref totalCrankAngle, ref crankshaftAngle[0], ref cylinderPressure[0], ref tangentialForce[0],
                    ref tangentialMassForce[0], ref tangentialGasForce[0],
                    ref radialForce[0], ref radialMassForce[0], ref radialGasForce[0]);
            }
        }

        #endregion

        #region Torque/Torque stress

        /// <summary>
        /// Finds the 1-based position of cylinder number cylinderNum + 1 in the firing order and
        /// returns the firing angle at that position. Example: firingOrders {1, 5, 3, 6, 2, 4} with
        /// cylinderNum 2 looks for 3, stops with i = 3 and returns firingAngles[2]. If the number
        /// is absent the loop ends with i equal to the array length and the last angle is returned;
        /// an empty order array gives index −1 and throws.
        /// </summary>
        private static int FindFiringAngle(int cylinderNum, int[] firingOrders, int[] firingAngles)
        {
            int i = 0;
            foreach (var item in firingOrders)
            {
                i++;
                // Orders hold 1-based cylinder numbers while the torque loop passes 0-based
                // indices, hence the + 1.
                if (item == cylinderNum + 1)
                {
                    break;
                }
            }

            return firingAngles[i - 1];
        }

        //NO ACCEPTANCE CRITERIA FOR TORQUE
        public static void CN41_3_Jan2009_CalculateTorqueStress(bool isFourStroke, bool isInline, int cylindersPerBank, double engineStroke, int totalCrankAngle,
            int[] firingAOrders, int[] firingBOrders, int[] firingAAngles, int[] firingBAngles, Double[] tangentialForce, ref Double[][] torsionalTorque)
        {
            // Cylinder counts outside 1 to MaxCylindersPerBank return at once, leaving
            // torsionalTorque unchanged.
            if (cylindersPerBank > MaxCylindersPerBank || cylindersPerBank <= 0)
            {
                return;
            }

            int i;
            int j;
            // Scratch rows are fixed at MaxArrayUperBound entries, so a totalCrankAngle above 1000
            // would index past them; only rows 0 to cylindersPerBank − 1 are filled.
            double[][] torsionalTorqueIndividual = new double[MaxCylindersPerBank][];
            for (int d = 0; d < MaxCylindersPerBank; d++)
            {
                torsionalTorqueIndividual[d] = new double[MaxArrayUperBound];
            }

            /* Calculate Torsional Torque for Each Cylinder */
            for (i = 0; i < cylindersPerBank; i++)
            {
                /* Bank A */
                int bankAFiringAngle = FindFiringAngle(i, firingAOrders, firingAAngles);

                // Places one cylinder's torque curve, tangential force times half the stroke, on
                // the common crank angle axis shifted by its firing angle and wrapped modulo
                // totalCrankAngle. Example: totalCrankAngle 720, firing angle 600, j = 200 writes
                // to index 80. Firing angles are therefore in steps of the force array, and each
                // index is written once because the shift is a rotation.
                for (j = 0; j < totalCrankAngle; j++)
                {
                    torsionalTorqueIndividual[i][((j + bankAFiringAngle) % totalCrankAngle)] = tangentialForce[j] * engineStroke / 2;
                }


                /* Bank B */

                if (isInline == false) //Vee type
                {
                    int bankBFiringAngle = FindFiringAngle(i, firingBOrders, firingBAngles);

                    for (j = 0; j < totalCrankAngle; j++)
                    {
                        // For a Vee engine the bank B cylinder on the same throw is added into the
                        // same row at its own firing angle, so a row holds the combined torque of
                        // both cylinders on that crank.
                        torsionalTorqueIndividual[i][((j + bankBFiringAngle) % totalCrankAngle)] = torsionalTorqueIndividual[i][((j + bankBFiringAngle) % totalCrankAngle)] + tangentialForce[j] * engineStroke / 2;
                    }
                }
            }

            /* Add up Individual Torsional Torque to Each Cylinder*/
            for (i = 0; i < cylindersPerBank; i++)
            {
                // Running sum over throws: row i of torsionalTorque receives rows 0 to i of the
                // individual curves, so it carries the torque accumulated from the first throw
                // through throw i. Example at one angle with individual values 5, 7 and −2:
                // outputs 5, 12 and 10. Values are added to what torsionalTorque already holds, so
                // its rows must start at zero and have at least totalCrankAngle entries.
                for (j = 0; j < totalCrankAngle; j++)
                {
                    for (int k = 0; k <= i; k++)
                    {
                        torsionalTorque[i][j] = torsionalTorque[i][j] + torsionalTorqueIndividual[k][j];
                    }
                }
            }
        }

        #endregion

        #region Torque Stress In Crankpin

        //NO ACCEPTANCE CRITERIA FOR TORQUE IN CRANKPIN
        public static void CN41_3_Jan2009_CalculateTorqueStressInCrankpin(int cylindersPerBank, double crankshaftCrankpinBoreDiameter, double crankshaftCrankpinDiameter,
            Double[][] torsionalStress, int totalCrankAngle, ref Double[] minTorsStress, ref Double[] maxTorsStress, ref Double[] ampTorsStress,
            ref Double[] minTorque, ref Double[] maxTorque, ref Double[] ampTorque)
        {
            // Counts outside 1 to MaxCylindersPerBank return before any output is written.
            if (cylindersPerBank > MaxCylindersPerBank || cylindersPerBank <= 0)
            {
                return;
            }

            int i;

            /* For Each Cylinder, Find Minimum and Maximum Torque */
            for (i = 1; i <= cylindersPerBank; i++)
            {
                // Extremes are taken over the first totalCrankAngle entries only, since rows may
                // be longer, and the values read here are stored as torque. The amplitude is half
                // the range: max 30000 and min −10000 give 20000.
                minTorque[i - 1] = torsionalStress[i - 1].Where((t, index) => index < totalCrankAngle).Min();
                maxTorque[i - 1] = torsionalStress[i - 1].Where((t, index) => index < totalCrankAngle).Max();
                ampTorque[i - 1] = Math.Abs(maxTorque[i - 1] - minTorque[i - 1]) / 2;
            }

            /* For Each Cylinder, Find Minimum and Maximum Torsional Stress (MPa) */
            const double PI = Math.PI;
            // Stresses are computed only for a positive outer diameter, a non-negative bore and a
            // bore different from the outer diameter; otherwise the three stress arrays keep their
            // previous contents while the torque arrays are already filled.
            if (crankshaftCrankpinDiameter != crankshaftCrankpinBoreDiameter 
                && crankshaftCrankpinDiameter > 0 && crankshaftCrankpinBoreDiameter >= 0)
            {
                /* Polar Second Moment of Area (torsion) */
                double polarSecondMoment = 2 * PI / 64 * (Math.Pow(crankshaftCrankpinDiameter, 4) - Math.Pow(crankshaftCrankpinBoreDiameter, 4));

                /* Statically Torsional Stress (similiar to Section 11.2 Calculation of Torsional Stress in Torsional Analysis) */
                double statTorsStress = 0;
                // Stress is torque over the polar second moment π/32·(D⁴ − d⁴), times the outer
                // radius D/2. Example: D = 0.4 with no bore gives J ≈ 0.002513, so a torque of
                // 10000 gives 10000 / 0.002513 × 0.2 ≈ 795800.
                for (i = 1; i <= cylindersPerBank; i++)
                {
                    /* Minimum Static Torsional Stress */
                    statTorsStress = minTorque[i - 1] / polarSecondMoment * (crankshaftCrankpinDiameter / 2);  //Units in MPA
                    minTorsStress[i - 1] = statTorsStress; 

                    /* Maximum Static Torsional Stress */
                    statTorsStress = maxTorque[i - 1] / polarSecondMoment * (crankshaftCrankpinDiameter / 2);  //Units in MPA
                    maxTorsStress[i - 1] = statTorsStress; 

                    /* Amplitude */
                    ampTorsStress[i - 1] = Math.Abs(maxTorsStress[i - 1] - minTorsStress[i - 1]) / 2;
                }                    
            }
        }

        #endregion

        #region Pressures

        /// <summary>
        /// Builds a theoretical cylinder pressure curve by handing the engine data to
        /// Solver.THEORETICALCYLINDERPRESSURE. It returns a fresh array of MaxArrayUperBound
        /// entries, with NaN entries replaced by 0 and any solver exception swallowed.
        /// </summary>
        public static Double[] CN41_3_Jan2009_CalculateTheoreticalPressures(Utility.EngineType Type, Length CylinderDiameter, Length Stroke, double ConnectingRodRatio,
            double CompressionRatio, Pressure ChargeAirPressure, Temperature ChargeAirTemp, RotationalSpeed Speed, RateOfEnergy Power,
            Pressure MaxCylinderPressure, Pressure MaxCompPressure, Percentage ThermalEfficiency, Percentage MechEfficiency,
            double FormFactorHeatRelease, Angle IgnitionAngle, Angle EngineEndOfCombustion, Angle ExhaustStart, Angle InletStart, Angle ExhaustClose)
        {
            Double[] TheoreticalPressure = new Double[MaxArrayUperBound];

            // Only FourStroke selects 4; every other engine type value, TwoStroke included, gives
            // 2.
            int strokes = 2;
            if (Type == Utility.EngineType.FourStroke)
            {
                strokes = 4;
            }
            else
            {
                strokes = 2;
            }

            // Each unit-carrying input is read in its display unit and then divided by a ratio of
            // the library's unit constants before it goes to the solver, so both the display unit
            // and that ratio decide the number passed on.
            double dCylinderDiameter = CylinderDiameter.GetDisplayUnitAmount() / (Length.Meter / Length.Millimeter);
            double dStroke = Stroke.GetDisplayUnitAmount() / (Length.Meter / Length.Millimeter);
            double dConnectingRodRatio = ConnectingRodRatio;
            double dCompressionRatio = CompressionRatio;
            double dChargeAirPressure = ChargeAirPressure.GetDisplayUnitAmount() / (Pressure.Pa / Pressure.Bar);
            double dChargeAirTemp = ChargeAirTemp.GetDisplayUnitAmount();
            double dSpeed = Speed.GetDisplayUnitAmount();
            double dPower = Power.GetDisplayUnitAmount() / (RateOfEnergy.W / RateOfEnergy.kW);
            double dMaxCylinderPressure = MaxCylinderPressure.GetDisplayUnitAmount() / (Pressure.Pa / Pressure.Bar);
            double dMaxCompPressure = MaxCompPressure.GetDisplayUnitAmount() / (Pressure.Pa / Pressure.Bar);
            // The two exponents are fixed here rather than taken from the project data.
            double dGamma = 1.38;
            double dPolytropic = 1.32;
            // Percentages become fractions: 40 % gives 0.4, 90 % gives 0.9.
            double dThermalEfficiency = ThermalEfficiency.GetDisplayUnitAmount() / 100;
            double dMechEfficiency = MechEfficiency.GetDisplayUnitAmount() / 100;
            double dFormFactorHeatRelease = FormFactorHeatRelease;
            double dIgnitionAngle = IgnitionAngle.GetDisplayUnitAmount();
            double dEngineEndOfCombustion = EngineEndOfCombustion.GetDisplayUnitAmount();
            double dExhaustStart = ExhaustStart.GetDisplayUnitAmount();
            double dInletStart = InletStart.GetDisplayUnitAmount();
            double dExhaustClose = ExhaustClose.GetDisplayUnitAmount();

            // SomeDouble, dSpeedIn, dPowerIn and theoCalcSubroutine are extra by-ref arguments;
            // dSpeedIn and dPowerIn start as copies of speed and power, so the solver gets
            // separate variables for them.
            double SomeDouble = 0;
            double dSpeedIn = dSpeed;
            double dPowerIn = dPower;
            bool theoCalcSubroutine = false;

            // Any exception from the solver is discarded; the method then returns whatever the
            // array holds, which is all zeros if nothing was written.
            try
            {
                Solver.THEORETICALCYLINDERPRESSURE(ref dPowerIn, ref dSpeedIn, ref theoCalcSubroutine,
                                            ref strokes, ref dCylinderDiameter, ref dStroke, ref dConnectingRodRatio, ref dCompressionRatio, ref dChargeAirPressure,
                                            ref dChargeAirTemp, ref dSpeed, ref dPower, ref dMaxCylinderPressure, ref dMaxCompPressure, ref dGamma, ref dPolytropic,
                                            ref dThermalEfficiency, ref dMechEfficiency, ref dFormFactorHeatRelease,
                                            ref dIgnitionAngle, ref dEngineEndOfCombustion, ref dExhaustStart, ref dInletStart, ref dExhaustClose, ref TheoreticalPressure[0],
                                            ref SomeDouble);
            }
            catch
            {
            }

            // double.Equals treats NaN as equal to NaN, unlike the == operator, so this test does
            // catch NaN entries and turns them into 0; infinities are left as they are.
            for (int i = 0; i < MaxArrayUperBound; i++)
            {
                TheoreticalPressure[i] = TheoreticalPressure[i].Equals(Double.NaN) == true ? 0 : TheoreticalPressure[i];
            }

            return TheoreticalPressure;
        }

        #endregion

        #region SCF

        /// <summary>
        /// Lowers the IACS and MELVENIX SCFs towards their values at a depth below the surface when
        /// subsurface fatigue is relevant. Fillet SCFs use an exponential decay in depth over
        /// fillet radius minus a depth-over-size term, and oil bore SCFs use a decay in depth over
        /// bore diameter. Every SCF is passed by ref and is left as passed when its guard fails.
        /// </summary>
        public static void AdjustSCFsWithDepthBelowSurface(double tbH, double tbG, double ttH, double ttG,
                     double RH, double RG, double D, double DG, double DW, double DS, double D0, double D0G,
                     bool isSubsurfaceFatigueRelevant, bool isSemiBuilt,
                    ref double AlfaB_CIMAC, ref double AlfaB_MELVENIX, ref double AlfaT_CIMAC, ref double AlfaT_MELVENIX, ref double BetaB_CIMAC,
                    ref double BetaB_MELVENIX, ref double BetaT_CIMAC, ref double BetaT_MELVENIX,
                    ref double GammaB_CIMAC, ref double GammaB_MELVENIX, ref double GammaT_CIMAC, ref double GammaT_MELVENIX,
                    ref double GammaBG_MELVENIX, ref double GammaTG_MELVENIX, ref double BetaQ_CIMAC, ref double BetaQ_MELVENIX)
        {
            /* convert running depth to correct unit to be used in calc.*/
            tbH *= Length.Meter / Length.Millimeter;
            // All twelve lengths get the same unit ratio. Every formula below uses only ratios of
            // these lengths, so the common factor cancels out of the results.
            tbG *= Length.Meter / Length.Millimeter;
            ttH *= Length.Meter / Length.Millimeter;
            ttG *= Length.Meter / Length.Millimeter;
            RH *= Length.Meter / Length.Millimeter;
            RG *= Length.Meter / Length.Millimeter;
            D *= Length.Meter / Length.Millimeter;
            DG *= Length.Meter / Length.Millimeter;
            DW *= Length.Meter / Length.Millimeter;
            DS *= Length.Meter / Length.Millimeter;
            D0 *= Length.Meter / Length.Millimeter;
            D0G *= Length.Meter / Length.Millimeter;

            // Check subsurface fatigue requirement, and only adjust SCFs in accordance 
            // with the depth below surface if subsurface fatigue is relevant.
            if (isSubsurfaceFatigueRelevant)
            {
                // CIMAC
                // SCF for bending (in crankpin axis direction)
                if ((AlfaB_CIMAC > 0) && (RH > 0))
                {
                    // A positive SCF and fillet radius are required, since the helper divides by
                    // the radius and takes the square root of the SCF; a zero or negative SCF
                    // passes through unchanged.
                    AlfaB_CIMAC = ScfForBendingAndCompression(tbH, RH, DW, DS, AlfaB_CIMAC);
                }

                // MELVENIX
                // SCF for bending (in crankpin axis direction) 
                if ((AlfaB_MELVENIX > 0) && (RH > 0))
                {
                    AlfaB_MELVENIX = ScfForBendingAndCompression(tbH, RH, DW, DS, AlfaB_MELVENIX);
                }

                // CIMAC
                // SCF for torsion
                if (AlfaT_CIMAC > 0 && RH > 0 && D > 0)
                {
                    // exp in excel is 2.718281828459045
                    AlfaT_CIMAC = (AlfaT_CIMAC - 1) * Math.Pow(Math.E, (-1) * tbH / RH) + 1 - (Math.Pow((2 * tbH / D), 1 / Math.Sqrt(AlfaT_CIMAC)));
                }

                // MELVENIX
                // SCF for torsion
                if (AlfaT_MELVENIX > 0 && RH > 0 && D > 0)
                {
                    // Torsion form: (α − 1)·e^(−t/R) + 1 − (2t/D)^(1/√α). At t = 0 it returns α
                    // unchanged. Example: α = 2, t = 2, R = 10, D = 400 gives 1·e^(−0.2) + 1 =
                    // 1.819, minus 0.01^0.707 ≈ 0.039, so about 1.780.
                    AlfaT_MELVENIX = (AlfaT_MELVENIX - 1) * Math.Pow(Math.E, (-1) * tbH / RH) + 1 - (Math.Pow((2 * tbH / D), (1 / Math.Sqrt(AlfaT_MELVENIX))));
                }

                // Journal fillet and oil bore SCFs are adjusted only for solid crankshafts; for
                // semi-built ones they keep the values they were passed with.
                if (!isSemiBuilt)
                {
                    // CIMAC
                    // SCF for bending
                    if ((BetaB_CIMAC > 0) && (RG > 0))
                    {
                        BetaB_CIMAC = ScfForBendingAndCompression(tbG, RG, DW, DS, BetaB_CIMAC);
                    }

                    // MELVENIX
                    // SCF for bending
                    if ((BetaB_MELVENIX > 0) && (RG > 0))
                    {
                        BetaB_MELVENIX = ScfForBendingAndCompression(tbG, RG, DW, DS, BetaB_MELVENIX);
                    }

                    // CIMAC
                    // SCF for torsion
                    if (BetaT_CIMAC > 0 && RG > 0 && DG > 0)
                    {
                        // Same torsion form as the crankpin, with the journal depth tbG, radius RG
                        // and diameter DG.
                        BetaT_CIMAC = (BetaT_CIMAC - 1) * Math.Pow(Math.E, (-1) * tbG / RG) + 1 - (Math.Pow((2 * tbG / DG), 1 / Math.Sqrt(BetaT_CIMAC)));
                    }

                    // MELVENIX
                    // SCF for torsion
                    if (BetaT_MELVENIX > 0 && RG > 0 && DG > 0)
                    {
                        BetaT_MELVENIX = (BetaT_MELVENIX - 1) * Math.Pow(Math.E, (-1) * tbG / RG) + 1 - (Math.Pow((2 * tbG / DG), (1 / Math.Sqrt(BetaT_MELVENIX))));
                    }

                    // SCF for compressive load on journal
                    // CIMAC
                    if ((BetaQ_CIMAC > 0) && (RG > 0))
                    {
                        // The journal compression SCF uses the same bending helper and journal
                        // depth as BetaB.
                        BetaQ_CIMAC = ScfForBendingAndCompression(tbG, RG, DW, DS, BetaQ_CIMAC);
                    }

                    // MELVENIX
                    if ((BetaQ_MELVENIX > 0) && (RG > 0))
                    {
                        BetaQ_MELVENIX = ScfForBendingAndCompression(tbG, RG, DW, DS, BetaQ_MELVENIX);
                    }

                    // SCF's for oil hole at crankpin is same for bending in CIMAC and MELVENIX (due to same formula)
                    if (D0 > 0)
                    {
                        // Oil bore bending decay (γ − 1)·e^(−4t/D0) + 1, with no subtraction term;
                        // only the bore diameter is checked, not the SCF sign. Example: γ = 2.758,
                        // ttH = 5, D0 = 50: e^(−0.4) ≈ 0.670, giving 1.758 × 0.670 + 1 ≈ 2.178.
                        GammaB_CIMAC = (GammaB_CIMAC - 1) * Math.Pow(Math.E, (-4 * ttH / D0)) + 1;
                        GammaB_MELVENIX = (GammaB_MELVENIX - 1) * Math.Pow(Math.E, (-4 * ttH / D0)) + 1;
                    }

                    // SCF's for oil hole at crankpin is same for torsion in CIMAC and MELVENIX (due to same formula)
                    if (D0 > 0)
                    {
                        // Torsion uses half the decay rate, e^(−2t/D0). With the same depth and
                        // bore, e^(−0.2) ≈ 0.819, so γT = 3.7 becomes 2.7 × 0.819 + 1 ≈ 3.211.
                        GammaT_CIMAC = (GammaT_CIMAC - 1) * Math.Pow(Math.E, (-2 * ttH / D0)) + 1;
                        GammaT_MELVENIX = (GammaT_MELVENIX - 1) * Math.Pow(Math.E, (-2 * ttH / D0)) + 1;
                    }

                    // SCF for oil hole at journal for bending in MELVENIX
                    if (D0G > 0)
                    {
                        // Journal oil bore SCFs exist only as MELVENIX values and use the journal
                        // oil bore depth ttG and diameter D0G.
                        GammaBG_MELVENIX = (GammaBG_MELVENIX - 1) * Math.Pow(Math.E, (-4 * ttG / D0G)) + 1;
                    }

                    // SCF for oil hole at journal for torsion in MELVENIX
                    if (D0G > 0)
                    {
                        GammaTG_MELVENIX = (GammaTG_MELVENIX - 1) * Math.Pow(Math.E, (-2 * ttG / D0G)) + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Bending and compression form: (scf − 1)·e^(−2t/R) + 1 − (2t/√(DW² + DS²))^(0.6/√scf).
        /// Example: scf = 2.5, t = 1, R = 10, DW = 300, DS = 400: 1.5 × 0.819 + 1 = 2.228, and
        /// (2/500)^0.379 ≈ 0.123, giving about 2.105. At t = 0 the SCF comes back unchanged.
        /// </summary>
        private static double ScfForBendingAndCompression(double tb, double radius, double DW, double DS, double scf)
        {
            scf = ((scf) - 1) * (Math.Pow(Math.E, (-2 * tb / radius))) + 1 -
                (Math.Pow((2 * tb / Math.Sqrt(Math.Pow(DW, 2) + Math.Pow(DS, 2))), 0.6 / Math.Sqrt(scf)));
            return scf;
        }

        //NO ACCEPTANCE CRITERIA FOR SCF
        public static void CalculateSCFs(double DRCrankpinFillet_CIMAC, double DRJournalFillet_CIMAC, double Ds_range_CIMAC,
                double Dw_range_CIMAC, double Db_range_CIMAC, double DdO_range_CIMAC, double DdG_range_CIMAC,
                double DdH_range_CIMAC, double DtH_range_CIMAC, double DtG_range_CIMAC,
               double DRCrankpinFillet_MELVENIX, double DRJournalFillet_MELVENIX, double Ds_range_MELVENIX, double Dw_range_MELVENIX,
               double Db_range_MELVENIX, double DdO_range_MELVENIX, double DdG_range_MELVENIX, double DdH_range_MELVENIX,
              double DtH_range_MELVENIX, double DtG_range_MELVENIX, double DsG_range_MELVENIX, double DwG_range_MELVENIX, double DbG_range_MELVENIX,
             double DdOG_range_MELVENIX, bool isFourStroke, bool isSemiBuilt, bool isCrankpinDiameterEqualJournalDiameter,
            bool isCrankpinFilletEqualJournalFillet,
              double TbH, double TbG,
              double TtH, double TtG,
              double RH, double RG,
              double D, double DG, double DW, double DS, double D0, double D0G,
              double PSIHUpper, double CrankpinOilHoleAngularPositionPhi, double JournalOilHoleAngularPositionPhi, double JournalOilBoreInclinationAnglePSI,
              bool isSubsurfaceFatigueRelevant,
              ref double AlfaB_CIMAC, ref double AlfaB_MELVENIX, ref double AlfaT_CIMAC, ref double AlfaT_MELVENIX, ref double BetaB_CIMAC,
              ref double BetaB_MELVENIX, ref double BetaT_CIMAC, ref double BetaT_MELVENIX, ref double BetaQ_CIMAC, ref double BetaQ_MELVENIX,
              ref double GammaB_CIMAC, ref double GammaB_MELVENIX, ref double GammaT_CIMAC, ref double GammaT_MELVENIX, ref double GammaBG_MELVENIX, ref double GammaTG_MELVENIX,
             ref List<ParameterList> warningsList)
        {
            // Computes IACS and MELVENIX SCFs for the crankpin fillet, journal fillet and oil
            // bores from polynomial and power fits in the *_range ratios, then zeroes journal and
            // oil bore values for semi-built shafts. MELVENIX oil bore SCFs are then raised for
            // inclined bores, warnings are added for inclined bores and negative results, and the
            // depth-below-surface adjustment runs last with the raw lengths.
            ParameterList parameterList;

            // The crankpin-side IACS ratios drive the crankpin fillet SCFs. The journal-side MELVENIX
            // ratios (the …G names) drive only the MELVENIX journal SCFs.
            double DwUse, DsUse, DbUse, DRUse, DddGUse, DddHUse, DtHUse, DtGUse;
            DwUse = Dw_range_CIMAC;
            DsUse = Ds_range_CIMAC;
            DbUse = Db_range_CIMAC;
            DRUse = DRCrankpinFillet_CIMAC;
            DddGUse = DdG_range_CIMAC;
            DddHUse = DdH_range_CIMAC;
            DtHUse = DtH_range_CIMAC;
            DtGUse = DtG_range_CIMAC;

            // alfaB is a quartic in DwUse plus first and second order terms in (1 − DsUse), each
            // with its own quartic coefficient in DwUse. With DsUse = 0.2 those multipliers are
            // 0.8 and 0.64.
            double alfaB = -4.1883 + 29.2004 * DwUse - 77.5925 * Math.Pow(DwUse, 2) + 91.9454 * Math.Pow(DwUse, 3) - 40.0416 * Math.Pow(DwUse, 4) + (1 - DsUse) * (9.544 - 58.348 * DwUse + 159.3415 * Math.Pow(DwUse, 2) - 192.5846 * Math.Pow(DwUse, 3) + 85.2916 * Math.Pow(DwUse, 4)) + Math.Pow(1 - DsUse, 2) * (-3.8399 + 25.0444 * DwUse - 70.5571 * Math.Pow(DwUse, 2) + 87.0328 * Math.Pow(DwUse, 3) - 39.1832 * Math.Pow(DwUse, 4));
            double b = 2.179 * Math.Pow(DwUse, 0.7171);
            double d = 0.684 - 0.0077 * DbUse + 0.1473 * Math.Pow(DbUse, 2);
            // e = 0.2081·DR^(−0.5231) grows as the fillet ratio shrinks and becomes infinite at DR
            // = 0, which then carries into both AlfaB values.
            double e = 0.2081 * Math.Pow(DRUse, -0.5231);
            double f = 0.9993 + 0.27 * DddGUse - 1.0211 * Math.Pow(DddGUse, 2.0) + 0.5306 * Math.Pow(DddGUse, 3.0);
            double g = 0.9978 + 0.3145 * DddHUse - 1.5241 * Math.Pow(DddHUse, 2.0) + 2.4147 * Math.Pow(DddHUse, 3.0);
            // h = 1 + (DtH + DtG)·(1.8 + 3.2·Ds), floored at 1 so a negative sum cannot lower the
            // product. Example: DtH + DtG = 0.1 and Ds = 0.2 give 1 + 0.1 × 2.44 = 1.244.
            double h = 1 + (DtHUse + DtGUse) * (1.8 + 3.2 * DsUse);
            if (h < 1)
            {
                h = 1;
            }

            // Below Ds = −0.5 the (1 − Ds) multiplier is held at 1.5, its value at −0.5, so the
            // polynomial is not extended any further.
            if (DsUse < -0.5)
            {
                alfaB = -4.1883 + 29.2004 * DwUse - 77.5925 * Math.Pow(DwUse, 2) + 91.9454 * Math.Pow(DwUse, 3) - 40.0416 * Math.Pow(DwUse, 4) + 1.5 * (9.544 - 58.348 * DwUse + 159.3415 * Math.Pow(DwUse, 2) - 192.5846 * Math.Pow(DwUse, 3) + 85.2916 * Math.Pow(DwUse, 4)) + Math.Pow(1.5, 2) * (-3.8399 + 25.044 * DwUse - 70.5571 * Math.Pow(DwUse, 2) + 87.0328 * Math.Pow(DwUse, 3) - 39.1832 * Math.Pow(DwUse, 4));
            }

            // The IACS and MELVENIX values share every geometry factor and differ only in the leading
            // constant: 2.6914 against 3.3.
            AlfaB_CIMAC = 2.6914 * alfaB * b * d * e * f * g * h;
            AlfaB_MELVENIX = 3.3 * alfaB * b * d * e * f * g * h;

            // i raises DR to an exponent that depends on (1 − Ds); below Ds = −0.5 the exponent is
            // fixed at −0.322 + 0.1015 × 1.5 = −0.16975, matching the cap on alfaB.
            double i = System.Math.Pow(DRUse, -0.322 + 0.1015 * (1 - DsUse));
            double j = 7.8955 - 10.654 * DbUse + 5.3482 * Math.Pow(DbUse, 2) - 0.857 * Math.Pow(DbUse, 3);
            double l = Math.Pow(DwUse, -0.145);
            if (DsUse < -0.5)
            {
                i = System.Math.Pow(DRUse, -0.16975);
            }

            // IACS and MELVENIX torsion SCFs share i, j and l and differ only by the leading 0.8
            // against 0.856; for example i·j·l = 2 gives 1.6 and 1.712.
            AlfaT_CIMAC = 0.8 * i * j * l;
            AlfaT_MELVENIX = 0.856 * i * j * l;

            double m, n, o, p, q, r, s, t;
            // MELVENIX journal ratios are read up front; they are used only in the solid-shaft
            // branches below.
            double DwUseG = DwG_range_MELVENIX;
            double DsUseG = DsG_range_MELVENIX;
            double DbUseG = DbG_range_MELVENIX;
            double DRUseG = DRJournalFillet_MELVENIX;
            double u, v;
            // MELVENIX counterpart of h, built with the journal overlap ratio and likewise floored at
            // 1.
            double my = 1 + (DtHUse + DtGUse) * (1.8 + 3.2 * DsUseG);

            if (my < 1)
            {
                my = 1;
            }

            // Journal fillet bending SCFs exist only for solid crankshafts; the else branch sets
            // both to zero.
            if (!isSemiBuilt)
            {
                m = -1.7625 + 2.9821 * DwUse - 1.5276 * Math.Pow(DwUse, 2) + (1 - DsUse) * (5.1169 - 5.8089 * DwUse + 3.1391 * Math.Pow(DwUse, 2)) + Math.Pow(1 - DsUse, 2) * (-2.1567 + 2.3297 * DwUse - 1.2952 * Math.Pow(DwUse, 2));
                n = 2.2422 * Math.Pow(DwUse, 0.7548);
                o = 0.5616 + 0.1197 * DbUse + 0.1176 * Math.Pow(DbUse, 2);
                // The IACS journal bending fit takes DwUse, DsUse and DbUse together with the IACS
                // journal fillet ratio DRJournalFillet_CIMAC.
                p = 0.1908 * Math.Pow(DRJournalFillet_CIMAC, -0.5568);
                q = 1.0012 - 0.6441 * DddGUse + 1.2265 * Math.Pow(DddGUse, 2.0);
                r = 1.0022 - 0.1903 * DddHUse + 0.0073 * Math.Pow(DddHUse, 2.0);
                if (DsUse < -0.5)
                {
                    m = -1.7625 + 2.9821 * DwUse - 1.5276 * Math.Pow(DwUse, 2) + 1.5 * (5.1169 - 5.8089 * DwUse + 3.1391 * Math.Pow(DwUse, 2)) + Math.Pow(1.5, 2) * (-2.1567 + 2.3297 * DwUse - 1.2952 * Math.Pow(DwUse, 2));
                }

                // BetaB_CIMAC is scaled by h, built from the crankpin-side Ds, while the MELVENIX
                // value below is scaled by my, built from the journal Ds.
                BetaB_CIMAC = 2.7146 * m * n * o * p * q * r * h;

                s = -1.7625 + 2.9821 * DwUseG - 1.5276 * Math.Pow(DwUseG, 2) + (1 - DsUseG) * (5.1169 - 5.8089 * DwUseG + 3.1391 * Math.Pow(DwUseG, 2)) + Math.Pow(1 - DsUseG, 2) * (-2.1567 + 2.3297 * DwUseG - 1.2952 * Math.Pow(DwUseG, 2));
                t = 2.2422 * Math.Pow(DwUseG, 0.7548);
                u = 0.5616 + 0.1197 * DbUseG + 0.1176 * Math.Pow(DbUseG, 2);
                v = 0.1908 * Math.Pow(DRUseG, -0.5568);
                // From this point DddGUse holds the MELVENIX journal bore ratio, so the MELVENIX q factor
                // uses MELVENIX input while r keeps the IACS crankpin bore ratio.
                DddGUse = DdG_range_MELVENIX;
                q = 1.0012 - 0.6441 * DddGUse + 1.2265 * Math.Pow(DddGUse, 2.0);
                // r is recomputed from the unchanged crankpin bore ratio, so it equals the value
                // used for BetaB_CIMAC.
                r = 1.0022 - 0.1903 * DddHUse + 0.0073 * Math.Pow(DddHUse, 2.0); 
                if (DsUseG < -0.5)
                {
                    s = -1.7625 + 2.9821 * DwUseG - 1.5276 * Math.Pow(DwUseG, 2) + 1.5 * (5.1169 - 5.8089 * DwUseG + 3.1391 * Math.Pow(DwUseG, 2)) + Math.Pow(1.5, 2) * (-2.1567 + 2.3297 * DwUseG - 1.2952 * Math.Pow(DwUseG, 2));
                }

                // 3.33 leads the MELVENIX journal bending product, against 2.7146 for IACS.
                BetaB_MELVENIX = 3.33 * s * t * u * v * q * r * my;
            }
            else
            {
                BetaB_CIMAC = 0.0;
                BetaB_MELVENIX = 0.0;
            }

            if (!isSemiBuilt)
            {
                // w, x, y and z fit the journal compression SCF. y = Db − 0.5 is zero at Db = 0.5
                // and negative below it, which makes BetaQ zero or negative and, for four-stroke
                // engines, triggers the negative SCF warning further down.
                double w = 0.4368 + 2.163 * (1 - DsUse) - 1.5212 * Math.Pow(1 - DsUse, 2);
                double x = DwUse / (0.0637 + 0.9369 * DwUse);
                double y = -0.5 + DbUse;
                double z = 0.5331 * Math.Pow(DRJournalFillet_CIMAC, -0.2038);
                // q is reused for the compression fit in the crankpin bore ratio DddHUse; its
                // earlier value is no longer needed after BetaB.
                q = 0.9937 - 1.1949 * DddHUse + 1.7373 * Math.Pow(DddHUse, 2.0);
                BetaQ_CIMAC = 3.0128 * w * x * y * z * q * h;

                double zz = 0.4368 + 2.163 * (1 - DsUseG) - 1.5212 * Math.Pow(1 - DsUseG, 2);
                double zy = DwUseG / (0.0637 + 0.9369 * DwUseG);
                double zx = -0.5 + DbUseG;
                double zw = 0.5331 * Math.Pow(DRJournalFillet_MELVENIX, -0.2038);
                // The MELVENIX compression factor repeats the same q from DddHUse and is scaled by
                // my instead of h.
                q = 0.9937 - 1.1949 * DddHUse + 1.7373 * Math.Pow(DddHUse, 2.0);
                BetaQ_MELVENIX = 3.69 * zz * zy * zx * zw * q * my;

                // The MELVENIX journal torsion SCF uses the crankpin torsion fit with journal
                // ratios, including the −0.16975 exponent below Ds = −0.5.
                double zv = System.Math.Pow(DRJournalFillet_MELVENIX, -0.322 + 0.1015 * (1 - DsUseG));
                double zu = 7.8955 - 10.654 * DbUseG + 5.3482 * Math.Pow(DbUseG, 2) - 0.857 * Math.Pow(DbUseG, 3);
                double zt = Math.Pow(DwUseG, -0.145);
                if (DsUseG < -0.5)
                {
                    zv = System.Math.Pow(DRJournalFillet_MELVENIX, -0.16975);
                }

                BetaT_MELVENIX = 0.856 * zv * zu * zt;

                // When both flags are set the IACS journal torsion SCF equals the crankpin one; &
                // on two bools gives the same result as && here, only without short-circuiting.
                if (isCrankpinDiameterEqualJournalDiameter & isCrankpinFilletEqualJournalFillet)
                {
                    BetaT_CIMAC = AlfaT_CIMAC;
                }
                else
                {
                    // Otherwise the crankpin-side ratios are combined with
                    // DRJournalFillet_MELVENIX as the fillet ratio and scaled by the IACS constant
                    // 0.8.
                    zv = System.Math.Pow(DRJournalFillet_MELVENIX, -0.322 + 0.1015 * (1 - DsUse));
                    if (DsUse < -0.5)
                    {
                        zv = System.Math.Pow(DRJournalFillet_MELVENIX, -0.16975);
                    }
                  
                    zu = 7.8955 - 10.654 * DbUse + 5.3482 * Math.Pow(DbUse, 2) - 0.857 * Math.Pow(DbUse, 3);
                    zt = Math.Pow(DwUse, -0.145);
                    BetaT_CIMAC = 0.8 * zv * zu * zt;
                }

            }
            else
            {
                // Semi-built shafts get zero journal compression and torsion SCFs for both
                // methods.
                BetaQ_CIMAC = 0.0;
                BetaQ_MELVENIX = 0.0;
                BetaT_CIMAC = 0.0;
                BetaT_MELVENIX = 0.0;
            }

            if (!isSemiBuilt)
            {
                // MELVENIX oil-bore SCFs are quadratics in the bore-to-pin diameter ratio. For example,
                // a ratio of 0.1 gives γB = 3 − 0.588 + 0.346 = 2.758.
                GammaB_MELVENIX = 3 - 5.88 * DdO_range_MELVENIX + 34.6 * Math.Pow(DdO_range_MELVENIX, 2);
                // Torsion oil bore SCF is 4 − 6r + 30r², so a ratio of 0.1 gives 4 − 0.6 + 0.3 =
                // 3.7. The journal pair repeats both fits with the journal oil bore ratio.
                GammaT_MELVENIX = 4 - 6 * DdO_range_MELVENIX + 30 * Math.Pow(DdO_range_MELVENIX, 2);
                GammaBG_MELVENIX = 3 - 5.88 * DdOG_range_MELVENIX + 34.6 * Math.Pow(DdOG_range_MELVENIX, 2);
                GammaTG_MELVENIX = 4 - 6 * DdOG_range_MELVENIX + 30 * Math.Pow(DdOG_range_MELVENIX, 2);
            }
            else
            {
                // Semi-built shafts get zero for every MELVENIX oil bore SCF, and so also for the
                // IACS copies made next.
                GammaB_MELVENIX = 0.0;
                GammaT_MELVENIX = 0.0;
                GammaBG_MELVENIX = 0.0;
                GammaTG_MELVENIX = 0.0;
            }

            // The IACS oil-bore SCFs are copied before the inclination factors below. IACS values
            // therefore never carry the inclination increase, which is applied to MELVENIX only.
            GammaB_CIMAC = GammaB_MELVENIX;
            GammaT_CIMAC = GammaT_MELVENIX;

            // Local copies of the four bore angles; the same values feed both the warning texts
            // and the multiplications, so the reported and the applied values agree.
            double crankpinOilHoleUpperAngPos = PSIHUpper;
            double crankpinOilHoleAngularPositionPhi = CrankpinOilHoleAngularPositionPhi;
            double journalOilHoleAngularPositionPhi = JournalOilHoleAngularPositionPhi;
            double journalOilBoreInclinationAnglePSI = JournalOilBoreInclinationAnglePSI;

            // Inclination factors apply only when some bore angle is positive. Zero or negative
            // angles leave the MELVENIX values as computed.
            if (crankpinOilHoleUpperAngPos > 0
                 || crankpinOilHoleAngularPositionPhi > 0
                 || journalOilHoleAngularPositionPhi > 0
                 || journalOilBoreInclinationAnglePSI > 0)
            {
                // Semi-built shafts never get the inclination factors, even with positive angles.
                if (!isSemiBuilt)
                {
                    // even if location is fine, the SCF should be altered due to inclined oil bore
                    if (crankpinOilHoleAngularPositionPhi > 0)
                    {
                        // Each warning is built before the multiplication, so it reports the SCF
                        // before and after; the 'to' value uses the same factor as the
                        // multiplication further down. Example: φ = 10 reports GammaB 2.758 rising
                        // to 2.758 × 1.125 ≈ 3.103.
                        parameterList = new ParameterList();
                        parameterList.ParameterName = Utility.SCF_Warning_MELVENIX_Display;
                        parameterList.Notation = $"GammaB has been increased from {Math.Round(GammaB_MELVENIX, 3)} to {Math.Round((GammaB_MELVENIX * (1 + crankpinOilHoleAngularPositionPhi / 80)), 3)} due to the inclined oil bore";
                        parameterList.Status = Utility.OK_Warning_Display;
                        warningsList.Add(parameterList);
                    }

                    // GammaT depends on both φ and the upper ψ angle, so this warning appears when
                    // either one is positive.
                    if (crankpinOilHoleAngularPositionPhi > 0 || crankpinOilHoleUpperAngPos > 0)
                    {
                        parameterList = new ParameterList();
                        parameterList.ParameterName = Utility.SCF_Warning_MELVENIX_Display;
                        parameterList.Notation = $"GammaT has been increased from {Math.Round(GammaT_MELVENIX, 3)} to {Math.Round((GammaT_MELVENIX * (1 + crankpinOilHoleAngularPositionPhi / 100 + crankpinOilHoleUpperAngPos / 200)), 3)} due to the inclined oil bore";
                        parameterList.Status = Utility.OK_Warning_Display;
                        warningsList.Add(parameterList);
                    }

                    if (journalOilHoleAngularPositionPhi > 0)
                    {
                        parameterList = new ParameterList();
                        parameterList.ParameterName = Utility.SCF_Warning_MELVENIX_Display;
                        parameterList.Notation = $"GammaBG has been increased from {Math.Round(GammaBG_MELVENIX, 3)} to {Math.Round((GammaBG_MELVENIX * (1 + journalOilHoleAngularPositionPhi / 80)), 3)} due to the inclined oil bore";
                        parameterList.Status = Utility.OK_Warning_Display;
                        warningsList.Add(parameterList);
                    }

                    // The journal torsion note likewise appears when either the journal φ or the
                    // journal bore inclination angle is positive.
                    if (journalOilHoleAngularPositionPhi > 0 || journalOilBoreInclinationAnglePSI > 0)
                    {
                        parameterList = new ParameterList();
                        parameterList.ParameterName = Utility.SCF_Warning_MELVENIX_Display;
                        parameterList.Notation = $@"GammaTG has been increased from {Math.Round(GammaTG_MELVENIX, 3)} to {Math.Round((GammaTG_MELVENIX * (1 + journalOilHoleAngularPositionPhi / 100 + journalOilBoreInclinationAnglePSI / 200)), 3)} due to the inclined oil bore";
                        parameterList.Status = Utility.OK_Warning_Display;
                        warningsList.Add(parameterList);
                    }

                    // Bending factor 1 + φ/80 and torsion factor 1 + φ/100 + ψ/200. Example: φ =
                    // 10 and ψ = 20 give 1.125 and 1 + 0.1 + 0.1 = 1.2.
                    GammaB_MELVENIX *= (1 + crankpinOilHoleAngularPositionPhi / 80);
                    GammaT_MELVENIX *= (1 + (crankpinOilHoleAngularPositionPhi / 100 + crankpinOilHoleUpperAngPos / 200));
                    GammaBG_MELVENIX *= (1 + journalOilHoleAngularPositionPhi / 80);
                    GammaTG_MELVENIX *= (1 + (journalOilHoleAngularPositionPhi / 100 + journalOilBoreInclinationAnglePSI / 200));

                }
            }

            // Negative SCFs are reported, not corrected. Four-stroke engines check the seven
            // listed SCFs of each method, two-stroke engines only the crankpin fillet pair. These
            // checks run before the depth adjustment, so they see the unadjusted values.
            if (isFourStroke)
            {
                if (AlfaB_MELVENIX < 0 || AlfaT_MELVENIX < 0 || BetaB_MELVENIX < 0 || BetaQ_MELVENIX < 0 || BetaT_MELVENIX < 0 || GammaB_MELVENIX < 0 || GammaT_MELVENIX < 0)
                {
                    // Each method adds at most one warning, however many of its values are
                    // negative.
                    parameterList = new ParameterList();
                    parameterList.ParameterName = Utility.SCF_Warning_MELVENIX_Display;
                    parameterList.Notation = $"Some of the calculated SCF's according to RendaFen are negative (please check input)";
                    parameterList.Status = "-";
                    warningsList.Add(parameterList);
                }
                if (AlfaB_CIMAC < 0 || AlfaT_CIMAC < 0 || BetaB_CIMAC < 0 || BetaQ_CIMAC < 0 || BetaT_CIMAC < 0 || GammaB_CIMAC < 0 || GammaT_CIMAC < 0)
                {
                    parameterList = new ParameterList();
                    parameterList.ParameterName = Utility.SCF_Warning_CIMAC_Display;
                    parameterList.Notation = $"Some of the calculated SCF's according to IACS-Rules are negative (please check input)";
                    parameterList.Status = "-";
                    warningsList.Add(parameterList);
                }

            }
            else
            {
                if (AlfaB_MELVENIX < 0 || AlfaT_MELVENIX < 0)
                {
                    parameterList = new ParameterList();
                    parameterList.ParameterName = Utility.SCF_Warning_MELVENIX_Display;
                    parameterList.Notation = $"Some of the calculated SCF's according to RendaFen are negative (please check input)";
                    parameterList.Status = "-";
                    warningsList.Add(parameterList);
                }
                if (AlfaB_CIMAC < 0 || AlfaT_CIMAC < 0)
                {
                    parameterList = new ParameterList();
                    parameterList.ParameterName = Utility.SCF_Warning_CIMAC_Display;
                    parameterList.Notation = $"Some of the calculated SCF's according to IACS-Rules are negative (please check input)";
                    parameterList.Status = "-";
                    warningsList.Add(parameterList);
                }
            }

            // Check subsurface fatigue requirement, and adjust SCFs in accordance with the depth below surface
            AdjustSCFsWithDepthBelowSurface(TbH, TbG, TtH, TtG, RH, RG,
                D, DG, DW, DS, D0, D0G, isSubsurfaceFatigueRelevant, isSemiBuilt,
                ref AlfaB_CIMAC, ref AlfaB_MELVENIX, ref AlfaT_CIMAC, ref AlfaT_MELVENIX, ref BetaB_CIMAC, ref BetaB_MELVENIX, ref BetaT_CIMAC, ref BetaT_MELVENIX,
                ref GammaB_CIMAC, ref GammaB_MELVENIX, ref GammaT_CIMAC, ref GammaT_MELVENIX,
                ref GammaBG_MELVENIX, ref GammaTG_MELVENIX, ref BetaQ_CIMAC, ref BetaQ_MELVENIX);
        }

        #endregion

        #region Nominal Bending Stress

        //NO ACCEPTANCE CRITERIA FOR BENDING STRESS
        public static void CN41_3_Jan2009_CalculateNominalBendingStress(double dMBRFmax, double dMBRFmin, double dQRFmax, double dQRFmin, double WebWidth, double WebThickness,
            bool isFourStroke, double CrankpinDiameter, double CrankpinBoreDiameter, double JournalDiameter, double JournalBoreDiameter, double dMBOmax, double dMBOmin,
            double dMBOGmax, double dMBOGmin, bool isManualInput,
            ref double dMBRFN,
                          ref double dMBRFNM, ref double dMBON, ref double dMBONM, ref double dMBONG, ref double dMBONGM,
                          ref double dQRFN, ref double dQRFNM, ref double dKe, ref double dWeqw, ref double dWe, ref double dF,
                          ref double dSigmaBFN, ref double dSigmaQFN, ref double dSigmaBFNM, ref double dSigmaQFNM, ref double dSigmaBON,
                          ref double dSigmaBONM, ref double dSigmaBONG, ref double dSigmaBONGM, ref List<ParameterList> warningsList)
        {
            // Zero or negative diameters or web dimensions, or a bore equal to its shaft diameter,
            // would make a section modulus zero; the method then returns and leaves every output
            // and the warnings list as they were.
            if (CrankpinDiameter <= 0 || JournalDiameter <= 0 || WebThickness <= 0 || WebWidth <= 0 || CrankpinDiameter == CrankpinBoreDiameter || JournalDiameter == JournalBoreDiameter)
            {
                return;
            }

            // The alternating value is half the range and the mean value half the sum. Example:
            // MBRFmax 120 and MBRFmin −40 give MBRFN 80 and MBRFNM 40.
            dMBRFN = 0.5 * (dMBRFmax - dMBRFmin);
            dMBRFNM = 0.5 * (dMBRFmax + dMBRFmin);
            dQRFN = 0.5 * (dQRFmax - dQRFmin);
            dQRFNM = 0.5 * (dQRFmax + dQRFmin);

            double DW = WebWidth;
            double TW = WebThickness;

            // Web area is B·W and web section modulus B·W²/6. Example: B = 0.3, W = 0.1 give F =
            // 0.03 and Weqw = 0.0005.
            dF = DW * TW;
            dWeqw = DW * Math.Pow(TW, 2) / 6;

            if (isFourStroke || isManualInput)
            {
                dKe = 1;
            }
            else
            {
                // Empirical factor Ke: 1.0 for four-stroke engines or manual bending moments, 0.8
                // otherwise for two-stroke engines. It scales only the four web stresses below.
                dKe = 0.8;
            }


            // Each web stress is moment or force times Ke over modulus or area, divided by 10⁶.
            // Example: MBRFN 80000, Ke 1, Weqw 0.0005 give 160000000 / 10⁶ = 160.
            dSigmaBFN = dMBRFN * dKe / dWeqw / Math.Pow(10, 6);
            dSigmaQFN = dQRFN * dKe / dF / Math.Pow(10, 6);
            dSigmaBFNM = dMBRFNM * dKe / dWeqw / Math.Pow(10, 6);
            dSigmaQFNM = dQRFNM * dKe / dF / Math.Pow(10, 6);

            /* Analysis for the bending stress in CRANKPIN for section 11 calculation 
                        using parameters related to each cylinder*/

            double DH = CrankpinDiameter;
            double dDBH = CrankpinBoreDiameter;
            double DG = JournalDiameter;
            double dDBG = JournalBoreDiameter;
            // We below is the hollow round section modulus π·(D⁴ − d⁴)/(32·D). Example: D = 0.4
            // with no bore gives π × 0.064 / 32 ≈ 0.006283.
            double PI = Math.PI;

            // First moment of area
            dWe = PI * ((Math.Pow(DH, 4) - Math.Pow(dDBH, 4)) / DH) / 32;

            // Nominal alternating and mean bending moments
            dMBON = 0.5 * (dMBOmax - dMBOmin);
            dMBONM = 0.5 * (dMBOmax + dMBOmin);

            // The crankpin oil bore stresses use We and are not scaled by Ke.
            dSigmaBON = dMBON / dWe / Math.Pow(10, 6);
            dSigmaBONM = dMBONM / dWe / Math.Pow(10, 6);

            // For computed moments the journal oil bore alternating moment is half the crankpin
            // one, and its mean moment and mean stress are zero. For manual moments the journal
            // values come from MBOGmax and MBOGmin, and a note about Ke is added to the warnings.
            if (!isManualInput)
            {
                dMBONG = 0.5 * dMBON;
                dMBONGM = 0;

                dSigmaBONGM = 0;
            }
            else
            {
                /* MBONG in the case where Journal Oil Hole has
                   OUTLET ON ONLY ONE SIDE*/
                dMBONG = 0.5 * (dMBOGmax - dMBOGmin);
                dMBONGM = 0.5 * (dMBOGmax + dMBOGmin);

                // The mean journal oil bore stress divides by the journal section modulus π·(DG⁴ −
                // DBG⁴)/(32·DG).
                dSigmaBONGM = ((dMBONGM / (PI * ((Math.Pow(DG, 4) - Math.Pow(dDBG, 4)) / DG) / 32)) / Math.Pow(10, 6));
                ParameterList paramList;
                paramList = new ParameterList();
                paramList.ParameterName = Utility.Stress_Warning_Display;
                paramList.Notation = "Empirical factor Ke is set to 1.0 in calculations as bending moments is calculated by continuous beam analysis or measurements";
                paramList.Status = "-";
                warningsList.Add(paramList);
            }

            // Runs after both branches, so the alternating journal oil bore stress always uses the
            // journal section modulus.
            dSigmaBONG = dMBONG / (PI * ((Math.Pow(DG, 4) - Math.Pow(dDBG, 4)) / DG) / 32) / Math.Pow(10, 6);


        }

        #endregion

        #region Nominal Torsional Stress

        //NO ACCEPTANCE CRITERIA FOR TORSIONAL STRESS
        public static void CN41_3_Jan2009_CalculateNominalTorsionalStress(double CrankpinDiameter, double CrankpinBoreDiameter, double JournalDiameter, double JournalBoreDiameter, double dMTMax, double dMTMin,
            bool isManualInput, double dTaumax, int manualInputTorsionalStressMultiplier, ref double dMTN,
            ref double dMTNM, ref double dTauN, ref double dTauNG, ref double dTauNHM, ref double dTauNGM, ref double dWpH,
           ref double dWpG, ref List<ParameterList> warningsList, bool isLoadDataOptionalInput = false)
        {
            double DH = CrankpinDiameter;
            double DBH = CrankpinBoreDiameter;
            double DG = JournalDiameter;
            double DBG = JournalBoreDiameter;
            double PI = Math.PI;

            // Polar section moduli π·(D⁴ − d⁴)/(16·D), twice the bending modulus of the same
            // section. Example: D = 0.4 with no bore gives about 0.012566.
            dWpH = PI * ((Math.Pow(DH, 4) - Math.Pow(DBH, 4)) / DH) / 16;
            dWpG = PI * ((Math.Pow(DG, 4) - Math.Pow(DBG, 4)) / DG) / 16;

            // Alternating torque is half the range and mean torque half the sum; MTMax 50000 and
            // MTMin −10000 give 30000 and 20000.
            dMTN = 0.5 * (dMTMax - dMTMin);
            dMTNM = 0.5 * (dMTMax + dMTMin);

            // With optional load data dTauN arrives as an input and the alternating torque is
            // derived from it as τ·Wp·10⁶; otherwise τ is derived from the torque.
            if (isLoadDataOptionalInput)
            {
                /* set max torque = actd * wp */
                dMTN = dTauN * dWpH * 1e+6;
            }
            else
            {
                dTauN = dMTN / dWpH / 1e+6;
            }

            // The journal alternating stress uses whichever dMTN the branch above left.
            dTauNG = dMTN / dWpG / Math.Pow(10, 6);

            // Manual input replaces the crankpin stress with dTaumax, scales the journal stress by
            // WpH/WpG so that both come from one torque, and back-computes dMTN from it. Example:
            // a WpG 1.25 times WpH gives a journal stress of 0.8·dTaumax.
            if (isManualInput)
            {
                dTauN = dTaumax;
                dTauNG = dTauN * dWpH / dWpG;
                dMTN = dTauN * dWpH * 1e+6;
                ParameterList paramList = new ParameterList();
                paramList.ParameterName = Utility.Stress_Warning_Display;
                paramList.Notation = "The dynamic alternating torsional stress is specified to " + dTaumax.ToString() + Utility.ForcePerUnitArea_Symbol;
                paramList.Status = Utility.OK_Warning_Display;
                warningsList.Add(paramList);
                paramList = new ParameterList();
                paramList.ParameterName = Utility.Stress_Warning_Display;
                paramList.Notation = "Max alternating torque (MTN) will be based on the user specified nominal alternating torsional stress  " + dTaumax.ToString() + Utility.ForcePerUnitArea_Symbol;
                paramList.Status = Utility.OK_Warning_Display;
                warningsList.Add(paramList);
            }
            else /*'calculated'*/
            {
                // The multiplier scales only the two alternating stresses, not dMTN or the mean
                // stresses, and the note is added even when the multiplier is 1.
                dTauN = dTauN * manualInputTorsionalStressMultiplier;
                dTauNG = dTauNG * manualInputTorsionalStressMultiplier;
                ParameterList paramList = new ParameterList();
                paramList.ParameterName = Utility.Stress_Warning_Display;
                paramList.Notation = "The calculated alternating nominal torsional stress (crankpin) (max. value) has been multiplied with " + manualInputTorsionalStressMultiplier.ToString();
                paramList.Status = Utility.OK_Warning_Display;
                warningsList.Add(paramList);
            }

            // Mean stresses come from the mean torque alone, so neither the manual value nor the
            // multiplier changes them.
            dTauNHM = dMTNM / dWpH / Math.Pow(10, 6);
            dTauNGM = dMTNM / dWpG / Math.Pow(10, 6);
        }
        #endregion

        #region Nominal bending stress due to rotating masses

        /// <summary>
        /// Derives the extreme web bending moments, web radial forces and crankpin oil bore bending
        /// moments over one cycle from the radial and tangential force curves and the rotating and
        /// counterweight masses, for inline or Vee engines, then passes them to
        /// CN41_3_Jan2009_CalculateNominalBendingStress. Forces are split between the two supports
        /// of the throw by lever ratios of L1left, L2Left and L4 over L3.
        /// </summary>
        public static void CN41_3_Jan2009_CalculateRotatingMassForces(Double[] radialForce, Double[] tangentialForce, int totalCrankAngle,
            double PsiHLower, double engineSpeed, double engineStroke, double WebWidth, double WebThickness, double CrankpinDiameter, double CrankpinBoreDiameter,
            double JournalDiameter, double JournalBoreDiameter, double MBOGmax, double MBOGmin, double dL1left,
            double massCrank1, double massCrank2, double massCounterWeight1, double massCounterWeight2,
            double angleCounterWeight1, double angleCounterWeight2, double dL3, double dL4, double dL2Left, double firingAngleBetweenBanks,
            bool isInline, bool isFourStroke, bool isSemiBuilt, bool isManualInput,
             ref double dMBRFmax, ref double dMBRFmin, ref double dQRFmax, ref double dQRFmin, ref double dMBOmax, ref double dMBOmin,
            ref double dRmax, ref double dRmin, ref double dMBRFN, ref double dMBRFNM, ref double dMBON, ref double dMBONM,
            ref double dMBONG, ref double dMBONGM, ref double dQRFN, ref double dQRFNM, ref double dKe, ref double dWeqw,
            ref double dWe, ref double dF, ref double dSigmaBFN, ref double dSigmaQFN, ref double dSigmaBFNM, ref double dSigmaQFNM,
            ref double dSigmaBON, ref double dSigmaBONM, ref double dSigmaBONG, ref double dSigmaBONGM,
            ref List<ParameterList> warningsList)
        {
            // L3 divides every lever ratio, so a zero or negative value returns at once, without
            // computing any stress or adding warnings.
            if (dL3 <= 0)
            {
                return;
            }

            // Manual input skips the whole force analysis; the dMBRF, dQRF and dMBO values
            // supplied by the caller go straight to the stress calculation.
            if (!isManualInput)
            {
                /* RADIAL FORCE */
                if (radialForce.Where((c, index) => index < totalCrankAngle).Count() > 0)
                {
                    /* MODIFIED RADIAL FORCE */
                    Double[] RF = new Double[radialForce.Length];
                    Double[] RFMODIFIED = new Double[radialForce.Length];
                    // RFMODIFIED adds the other bank's radial force at the shifted angle to this
                    // bank's force; for inline engines the added part is zero, so Rmax and Rmin
                    // are the plain extremes. Only the first totalCrankAngle entries are filled
                    // and searched.
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        if (isInline)
                        {
                            RF[i] = 0; /* INLINE */
                        }
                        else /* VEE-TYPE RF */
                        {
                            /* ANGLE SUBTRACT FIRING INTERVALS BETWEEN THE TWO BANKS */
                            int j = i + 1 - (int)firingAngleBetweenBanks;
                            // j becomes (i − angle) modulo totalCrankAngle through 1-based
                            // wrapping. Example: 720 steps, angle 45, i = 10 gives 11 − 45 = −34,
                            // plus 720 = 686, minus 1 = 685, while i = 100 gives 55. The int cast
                            // drops any fractional angle, and the upper wrap only acts for
                            // negative angles.
                            if (j > totalCrankAngle)
                            {
                                j = j - totalCrankAngle;
                            }
                            if (j < 1)
                            {
                                j = j + totalCrankAngle;
                            }
                            j = j - 1;
                            RF[i] = radialForce[j];
                        }
                        RFMODIFIED[i] = radialForce[i] + RF[i];
                    }

                    // Rmax and Rmin are set only when there are angles to search; otherwise the
                    // caller's values stay and are used below.
                    dRmax = RFMODIFIED.Where((c, index) => index < totalCrankAngle).Max();
                    dRmin = RFMODIFIED.Where((c, index) => index < totalCrankAngle).Min();
                }

                /* ANGULAR POSITION OF CRANKPIN OIL BORE */
                double dPsiH = 90.0 + PsiHLower;
                // The bore angle is offset by 90°, and cosine and sine within 1e-5 of zero are
                // snapped to 0, so PsiHLower = 0 gives a cosine of exactly 0 instead of about
                // 6e-17.
                double dCosPsiH = Math.Cos(dPsiH * Math.PI / 180);
                if (Math.Abs(dCosPsiH) < 1e-5)
                {
                    dCosPsiH = 0;
                }
                double dSinPsiH = Math.Sin(dPsiH * Math.PI / 180);
                if (Math.Abs(dSinPsiH) < 1e-5)
                {
                    dSinPsiH = 0;
                }

                /* PRESSURES AND AXIAL BOUNDING FORCES*/
                double dOmega = Math.PI * engineSpeed / 30.0;
                // ω = π·n/30 turns rpm into rad/s, and the acceleration factor is ω² times
                // engineStroke. Example: 600 rpm gives ω ≈ 62.83 and ω² ≈ 3948.
                double dAcceleration = dOmega * dOmega * engineStroke;

                /* Mass of the crankpin between the webs */
                double dMassCrankpin = Math.PI * (Math.Pow(CrankpinDiameter, 2) - Math.Pow(CrankpinBoreDiameter, 2))
                    * (dL3 - 2 * dL1left - WebThickness) * 7850 / 4;
                // The crankpin mass comes from its annular cross-section times the length between
                // the webs, L3 − 2·L1left − W, times 7850; its inertia force carries a minus sign,
                // as the web forces do.
                double dFCrankpin = -dMassCrankpin * dAcceleration;
                // Half of the two crank masses minus the crankpin mass is assigned to each web.
                double dMassCrank = (massCrank1 + massCrank2 - dMassCrankpin) * 0.5;

                // Index 0 and 1 of these two-element arrays stand for the two sides of the throw,
                // each paired with its own counterweight.
                Double[] dACW = new Double[2];
                Double[] dMassCW = new Double[] { massCounterWeight1, massCounterWeight2 };
                Double[] dAngleCW = new Double[] { angleCounterWeight1, angleCounterWeight2 };
                Double[] dMmb = new Double[2];
                Double[] dMCW = new Double[2];
                Double[] dAMC = new Double[2];

                // Web inertia force in the crank plane: web mass plus the counterweight's in-plane
                // part m·cos(angle), negated. A counterweight at 180° has cos = −1 and so reduces
                // the force.
                dACW[0] = -(dMassCrank + dMassCW[0] * Math.Cos(dAngleCW[0] * Math.PI / 180)) * dAcceleration;
                dACW[1] = -(dMassCrank + dMassCW[1] * Math.Cos(dAngleCW[1] * Math.PI / 180)) * dAcceleration;

                /* Axial Bounding Forces */
                dMmb[0] = (dACW[0] * (dL3 - dL1left) + dFCrankpin * dL3 / 2 + dACW[1] * dL1left) / dL3;
                // Each support's share is its own web force times (L3 − L1left)/L3, plus half the
                // crankpin force, plus the opposite web force times L1left/L3; the two lines
                // mirror each other.
                dMmb[1] = (dACW[1] * (dL3 - dL1left) + dFCrankpin * dL3 / 2 + dACW[0] * dL1left) / dL3;

                /* Inertia Forces of Counterweights*/
                dMCW[0] = (dMassCrank * Math.Cos(dPsiH * Math.PI / 180) + dMassCW[0] * Math.Cos((dPsiH - dAngleCW[0]) * Math.PI / 180)) * dAcceleration;
                // The same masses resolved at the oil bore angle dPsiH: the web part by cos ψ and
                // the counterweight part by cos(ψ − angle).
                dMCW[1] = (dMassCrank * Math.Cos(dPsiH * Math.PI / 180) + dMassCW[1] * Math.Cos((dPsiH - dAngleCW[1]) * Math.PI / 180)) * dAcceleration;

                /* Moment Inertia Forces of Counterweights*/
                dAMC[0] = (dMCW[0] * (dL3 - dL1left) - dFCrankpin * Math.Cos(dPsiH * Math.PI / 180) * dL3 / 2 + dMCW[1] * dL1left) / dL3;
                // Support shares of those components, with the crankpin part now scaled by cos ψ
                // and entering with a minus sign.
                dAMC[1] = (dMCW[1] * (dL3 - dL1left) - dFCrankpin * Math.Cos(dPsiH * Math.PI / 180) * dL3 / 2 + dMCW[0] * dL1left) / dL3;

                // Working arrays for the two sides; the inline and Vee branches fill different
                // ones.
                Double[] dQsMax = new Double[2];
                Double[] dQsMin = new Double[2];
                Double[] dAMCou = new Double[2];
                Double[] dRSs = new Double[2];
                Double[] dMbS = new Double[2];
                Double[] dQsStar1 = new Double[2];
                Double[] dMbSMax = new Double[2];
                Double[] dMbSMin = new Double[2];
                Double[] dRF = new Double[2];
                Double[] dA2 = new Double[2];
                Double[] dMBOS = new Double[2];
                Double[] dMBOSMax = new Double[2];
                Double[] dMBOSMin = new Double[2];
                Double[] dMBOSRange = new Double[2];

                /* Calculate first bending moment and return force (MBSTAR1 and QSTAR1) */
                if (isInline)
                {
                    // Inline: the return force at each support is a radial force extreme times a
                    // lever over L3, L4 for side 0 and L2Left for side 1.
                    dQsMax[0] = dRmax * dL4 / dL3;
                    dQsMin[0] = dRmin * dL4 / dL3;
                    dQsMax[1] = dRmax * dL2Left / dL3;
                    dQsMin[1] = dRmin * dL2Left / dL3;

                    // The side with the larger range is used; on a tie side 1 is chosen.
                    if (Math.Abs(dQsMax[0] - dQsMin[0]) > Math.Abs(dQsMax[1] - dQsMin[1]))
                    {
                        dQRFmax = dQsMax[0];
                        dQRFmin = dQsMin[0];
                    }
                    else
                    {
                        dQRFmax = dQsMax[1];
                        dQRFmin = dQsMin[1];
                    }

                    // Web bending moments add the mass share to the return force and use L1left as
                    // the arm.
                    for (int i = 0; i < 2; i++)
                    {
                        dMbSMax[i] = (dQsMax[i] + dMmb[i]) * dL1left;
                        dMbSMin[i] = (dQsMin[i] + dMmb[i]) * dL1left;
                    }

                    if (Math.Abs(dMbSMax[0] - dMbSMin[0]) > Math.Abs(dMbSMax[1] - dMbSMin[1]))
                    {
                        dMBRFmax = dMbSMax[0];
                        dMBRFmin = dMbSMin[0];
                    }
                    else
                    {
                        dMBRFmax = dMbSMax[1];
                        dMBRFmin = dMbSMin[1];
                    }

                    // dT holds the force component at the oil bore angle, −R·cos ψ + T·sin ψ; only
                    // its first totalCrankAngle entries are used. Example: ψ = 90° gives cos 0 and
                    // sin 1, so dT equals the tangential force.
                    Double[] dT = new Double[MaxArrayUperBound];
                    double dRFmax = 0;
                    double dRFmin = 0;
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        dT[i] = -radialForce[i] * dCosPsiH + tangentialForce[i] * dSinPsiH;
                    }

                    // With no angles dRFmax and dRFmin stay 0.
                    if (dT.Where((c, index) => index < totalCrankAngle).Count() > 0)
                    {
                        dRFmax = dT.Where((c, index) => index < totalCrankAngle).Max();
                        dRFmin = dT.Where((c, index) => index < totalCrankAngle).Min();
                    }

                    // Only the side 0 mass terms dAMC[0] and dMCW[0] enter the inline oil bore
                    // moment.
                    dMBOmax = (dRFmax * dL4 / dL3 + dAMC[0]) * dL2Left - dMCW[0] * (dL2Left - dL1left);
                    dMBOmin = (dRFmin * dL4 / dL3 + dAMC[0]) * dL2Left - dMCW[0] * (dL2Left - dL1left);
                    dAMCou[0] = dMBOmax;
                    dAMCou[1] = dMBOmin;
                    // A negative lever can reverse the order, so the two values are swapped to
                    // keep max ≥ min. Example: MBOmax −50 and MBOmin 20 become 20 and −50.
                    if (dAMCou[0] < dAMCou[1])
                    {
                        dAMCou[0] = dMBOmin;
                        dAMCou[1] = dMBOmax;
                        dMBOmin = dAMCou[1];
                        dMBOmax = dAMCou[0];
                    }
                }
                else /* VEE-TYPE */
                {
                    /* DETERMINE TDC */
                    for (int i = 0; i < totalCrankAngle; i++)
                    {
                        // Vee: for each angle this bank's radial force at i is paired with the
                        // other bank's force at the shifted index j, computed as in the earlier
                        // loop.
                        dRSs[0] = radialForce[i];

                        /* ANGLE SUBTRACT FIRING INTERVALS BETWEEN THE TWO BANKS */
                        int j = i + 1 - (int)firingAngleBetweenBanks;
                        if (j > totalCrankAngle)
                        {
                            j = j - totalCrankAngle;
                        }
                        if (j < 1)
                        {
                            j = j + totalCrankAngle;
                        }
                        j = j - 1;
                        dRSs[1] = radialForce[j];

                        // Each side's return force combines both banks' forces through the two
                        // levers and adds its mass share; the two sides mirror each other.
                        dQsStar1[0] = (dRSs[0] * dL4 + dRSs[1] * dL2Left) / dL3 + dMmb[0];
                        dQsStar1[1] = (dRSs[1] * dL4 + dRSs[0] * dL2Left) / dL3 + dMmb[1];

                        for (int n = 0; n < 2; n++)
                        {
                            dMbS[n] = dQsStar1[n] * dL1left;
                            // Running extremes start from the first angle's value; with no angles
                            // they stay 0.
                            if (i == 0)
                            {
                                dMbSMax[n] = dMbS[n];
                                dMbSMin[n] = dMbS[n];
                            }
                            if (dMbSMax[n] < dMbS[n])
                            {
                                dMbSMax[n] = dMbS[n];
                            }
                            if (dMbSMin[n] > dMbS[n])
                            {
                                dMbSMin[n] = dMbS[n];
                            }
                        }

                        // Oil bore moments are traced unless the shaft is both semi-built and
                        // two-stroke; in that case dMBOSMax and dMBOSMin stay 0, and so do dMBOmax
                        // and dMBOmin.
                        if (!isSemiBuilt || isFourStroke)
                        {
                            /* Second loop CG COMPONENTS OF RADIAL FORCES */
                            dRF[0] = -radialForce[i] * dCosPsiH + tangentialForce[i] * dSinPsiH;
                            // Same oil bore force component as dT in the inline branch, taken for
                            // both banks.
                            dRF[1] = -radialForce[j] * dCosPsiH + tangentialForce[j] * dSinPsiH;

                            /* Calc return force and bending moment */
                            dA2[0] = (dRF[0] * dL4 + dRF[1] * dL2Left) / dL3 + dAMC[0];
                            dA2[1] = (dRF[0] * dL2Left + dRF[1] * dL4) / dL3 + dAMC[1];

                            for (int n = 0; n < 2; n++)
                            {
                                // Oil bore moment is the return force times L2Left minus the
                                // counterweight inertia times the arm L2Left − L1left.
                                dMBOS[n] = dA2[n] * dL2Left - dMCW[n] * (dL2Left - dL1left);

                                if (i == 0)
                                {
                                    dMBOSMax[n] = dMBOS[n];
                                    dMBOSMin[n] = dMBOS[n];
                                }
                                if (dMBOSMax[n] < dMBOS[n])
                                {
                                    dMBOSMax[n] = dMBOS[n];
                                }
                                if (dMBOSMin[n] > dMBOS[n])
                                {
                                    dMBOSMin[n] = dMBOS[n];
                                }
                            }
                        }
                    }

                    // As in the inline case, the side with the larger web moment range is used,
                    // side 1 on a tie.
                    if (System.Math.Abs(dMbSMax[0] - dMbSMin[0]) > System.Math.Abs(dMbSMax[1] - dMbSMin[1]))
                    {
                        dMBRFmax = dMbSMax[0];
                        dMBRFmin = dMbSMin[0];
                    }
                    else
                    {
                        dMBRFmax = dMbSMax[1];
                        dMBRFmin = dMbSMin[1];
                    }

                    // Return force extremes are recovered from the moment extremes by undoing MbS
                    // = (Q + Mmb)·L1left, which needs L1left non-zero.
                    for (int i = 0; i < 2; i++)
                    {
                        dQsMax[i] = dMbSMax[i] / dL1left - dMmb[i];
                        dQsMin[i] = dMbSMin[i] / dL1left - dMmb[i];
                    }

                    if (System.Math.Abs(dQsMax[0] - dQsMin[0]) > System.Math.Abs(dQsMax[1] - dQsMin[1]))
                    {
                        dQRFmax = dQsMax[0];
                        dQRFmin = dQsMin[0];
                    }
                    else
                    {
                        dQRFmax = dQsMax[1];
                        dQRFmin = dQsMin[1];
                    }

                    for (int n = 0; n < 2; n++)
                    {
                        dMBOSRange[n] = dMBOSMax[n] - dMBOSMin[n];
                    }

                    // Here side 1 is chosen only when its range is strictly larger, so a tie goes
                    // to side 0, unlike the comparisons above.
                    if (dMBOSRange[1] > dMBOSRange[0])
                    {
                        dMBOmax = dMBOSMax[1];
                        dMBOmin = dMBOSMin[1];
                    }
                    else
                    {
                        dMBOmax = dMBOSMax[0];
                        dMBOmin = dMBOSMin[0];
                    }
                }

            }

            // Runs in every case that passed the L3 check. The journal oil bore moments MBOGmax
            // and MBOGmin come straight from the caller, and the stress method may still return
            // early on bad diameters.
            CN41_3_Jan2009_CalculateNominalBendingStress(dMBRFmax, dMBRFmin, dQRFmax, dQRFmin, WebWidth, WebThickness,
                isFourStroke, CrankpinDiameter, CrankpinBoreDiameter, JournalDiameter, JournalBoreDiameter,
                dMBOmax, dMBOmin, MBOGmax, MBOGmin, isManualInput,
                ref dMBRFN, ref dMBRFNM, ref dMBON, ref dMBONM, ref dMBONG, ref dMBONGM,
                ref dQRFN, ref dQRFNM, ref dKe, ref dWeqw, ref dWe, ref dF, ref dSigmaBFN, ref dSigmaQFN, ref dSigmaBFNM, ref dSigmaQFNM, ref dSigmaBON,
                ref dSigmaBONM, ref dSigmaBONG, ref dSigmaBONGM, ref warningsList);
        }

        #endregion

        #region Bending Stress

        //NO ACCEPTANCE CRITERIA FOR BENDING STRESS
        public static void CN41_3_Jan2009_CalculateBendingStress(bool isSemiBuilt, double dAlfaB_MELVENIX, double dBetaB_MELVENIX, double dBetaQ_MELVENIX, double dGammaB_MELVENIX,
            double dGammaBG_MELVENIX, double dAlfaB_CIMAC, double dBetaB_CIMAC,
               double dBetaQ_CIMAC, double dGammaB_CIMAC, double dSigmaBFN, double dSigmaQFN, double dSigmaBFNM,
               double dSigmaQFNM, double dSigmaBON, double dSigmaBONM, double dSigmaBONG, double dSigmaBONGM,
               ref double dSigmaBH_MELVENIX, ref double dSigmaBG_MELVENIX, ref double dSigmaBH_CIMAC, ref double dSigmaBG_CIMAC, ref double dSigmaBHM_MELVENIX,
                             ref double dSigmaBGM_MELVENIX, ref double dSigmaBO_CIMAC, ref double dSigmaBO_MELVENIX, ref double dSigmaBOM_MELVENIX, ref double dSigmaBOG_MELVENIX, ref double dSigmaBOGM_MELVENIX, double dSigmaBFN2 = 0, double dSigmaBFNM2 = 0, bool isSubsurface = false)
        {
            // Without the subsurface flag the second web stress set mirrors the first. With it,
            // the caller's separate values are used only in the journal fillet terms; the crankpin
            // terms always use the first set.
            if (!isSubsurface)
            {
                dSigmaBFN2 = dSigmaBFN;
                dSigmaBFNM2 = dSigmaBFNM;
            }

            // { MELVENIX }
            dSigmaBH_MELVENIX = dAlfaB_MELVENIX * dSigmaBFN;

            // The journal fillet stress adds the compression term BetaQ·σQFN to the bending term.
            // Example: BetaB 2, σBFN2 40, BetaQ 3, σQFN 5 give 80 + 15 = 95. Semi-built shafts get
            // 0.
            if (!isSemiBuilt)
            {

                dSigmaBG_MELVENIX = dBetaB_MELVENIX * dSigmaBFN2 + dBetaQ_MELVENIX * dSigmaQFN;
                // The MELVENIX mean journal stress is forced to be zero or negative (compressive). Its
                // magnitude is kept.
                dSigmaBGM_MELVENIX = -System.Math.Abs(dBetaB_MELVENIX * dSigmaBFNM2 + dBetaQ_MELVENIX * dSigmaQFNM);
            }
            else
            {
                dSigmaBG_MELVENIX = 0;
                dSigmaBGM_MELVENIX = 0;
            }

            // { CIMAC }
            dSigmaBH_CIMAC = dAlfaB_CIMAC * dSigmaBFN;

            if (!isSemiBuilt)
            {
                // The IACS journal stress uses the same two terms with IACS SCFs; no IACS mean
                // stresses are produced.
                dSigmaBG_CIMAC = dBetaB_CIMAC * dSigmaBFN2 + dBetaQ_CIMAC * dSigmaQFN;
            }
            else
            {
                dSigmaBG_CIMAC = 0;
            }

            // Oil bore stresses are the oil bore SCF times the matching nominal crankpin or
            // journal oil bore stress, for both alternating and mean values.
            dSigmaBHM_MELVENIX = dAlfaB_MELVENIX * dSigmaBFNM;
            dSigmaBO_CIMAC = dGammaB_CIMAC * dSigmaBON;
            dSigmaBO_MELVENIX = dGammaB_MELVENIX * dSigmaBON;
            dSigmaBOM_MELVENIX = dGammaB_MELVENIX * dSigmaBONM;
            dSigmaBOG_MELVENIX = dGammaBG_MELVENIX * dSigmaBONG;
            dSigmaBOGM_MELVENIX = dGammaBG_MELVENIX * dSigmaBONGM;
        }

        #endregion

        #region Torsional Stress

        //NO ACCEPTANCE CRITERIA FOR TORSIONAL STRESS
        public static void CN41_3_Jan2009_CalculateTorsionalStress(bool isSemiBuilt, double dAlfaT_MELVENIX, double dBetaT_MELVENIX, double dGammaT_MELVENIX,
            double dGammaTG_MELVENIX, double dGammaBG_MELVENIX, double dAlfaT_CIMAC, double dBetaT_CIMAC, double dGammaT_CIMAC,
                         double dTauN, double dTauNHM, double dTauNG, double dTauNGM, ref double dTauH_MELVENIX, ref double dTauG_MELVENIX, ref double dTauHM_MELVENIX,
                         ref double dTauGM_MELVENIX, ref double dSigmaTO_MELVENIX, ref double dSigmaTOM_MELVENIX, ref double dSigmaTOG_MELVENIX,
                         ref double dSigmaTOGM_MELVENIX, ref double dTauH_CIMAC, ref double dTauG_CIMAC, ref double dSigmaTO_CIMAC,
                        double dTauN2 = 0, double dTauNHM2 = 0, double dTauNG2 = 0, double dTauNGM2 = 0, bool isSubsurface = false)
        {
            // The second set replaces the nominal values only in the oil bore stresses; fillet
            // stresses always use the first set.
            if (!isSubsurface)
            {
                dTauN2 = dTauN;
                dTauNHM2 = dTauNHM;
                dTauNG2 = dTauNG;
                dTauNGM2 = dTauNGM;
            }

            // { MELVENIX }
            dTauH_MELVENIX = dAlfaT_MELVENIX * dTauN;
            // Fillet torsional stresses are SCF times nominal stress: AlfaT 1.5 and τN 40 give 60.
            dTauHM_MELVENIX = dAlfaT_MELVENIX * dTauNHM;
            if (!isSemiBuilt)
            {
                dTauG_MELVENIX = dBetaT_MELVENIX * dTauNG;
                dTauGM_MELVENIX = dBetaT_MELVENIX * dTauNGM;
            }
            else
            {
                dTauG_MELVENIX = 0;
                dTauGM_MELVENIX = 0;
            }

            // Oil bore torsion stresses for both crankpin and journal are computed even for
            // semi-built shafts, the journal ones with GammaTG.
            dSigmaTO_MELVENIX = dGammaT_MELVENIX * dTauN2;
            dSigmaTOM_MELVENIX = dGammaT_MELVENIX * dTauNHM2;
            dSigmaTOG_MELVENIX = dGammaTG_MELVENIX * dTauNG2;
            dSigmaTOGM_MELVENIX = dGammaTG_MELVENIX * dTauNGM2;

            //{ CIMAC }
            dTauH_CIMAC = dAlfaT_CIMAC * dTauN;
            // The IACS journal torsional stress is zeroed for semi-built shafts, matching the
            // MELVENIX branch above.
            if (!isSemiBuilt)
            {
                dTauG_CIMAC = dBetaT_CIMAC * dTauNG;
            }
            else
            {
                dTauG_CIMAC = 0;
            }

            dSigmaTO_CIMAC = dGammaT_CIMAC * dTauN2;

        }

        #endregion

        #region Equivalent alternating stress

        //NO ACCEPTANCE CRITERIA FOR EQUIVALENT ALTERNATING STRESS
        public static void CN41_3_Jan2009_CalculateEquivalentAlternatingStress(bool isFourStroke, bool isSemiBuilt, double dSigmaBH_CIMAC, double dTauH_CIMAC,
               double dSigmaBG_CIMAC, double dTauG_CIMAC, double dSigmaBO_CIMAC, double dSigmaTO_CIMAC, ref double dSigmaVH_CIMAC,
                             ref double dSigmaVG_CIMAC, ref double dSigmaVOH_CIMAC)
        {
            // Δ is 10 for four-stroke and 30 for two-stroke and is added to the alternating
            // bending stress; the acceptability methods use the same values.
            double dDELTACON = 0;
            if (isFourStroke)
            {
                dDELTACON = 10;
            }
            else
            {
                dDELTACON = 30;
            }

            // Von Mises combination √((σ + Δ)² + 3τ²). Example, four-stroke: σ 50 and τ 40 give
            // √(3600 + 4800) ≈ 91.65.
            dSigmaVH_CIMAC = Math.Sqrt(Math.Pow((dSigmaBH_CIMAC + dDELTACON), 2) + 3 * Math.Pow(dTauH_CIMAC, 2));
            if (!isSemiBuilt)
            {
                dSigmaVG_CIMAC = Math.Sqrt(Math.Pow((dSigmaBG_CIMAC + dDELTACON), 2) + 3 * Math.Pow(dTauG_CIMAC, 2));
            }
            else
            {
                dSigmaVG_CIMAC = 0;
            }

            // A zero bending stress gives zero, which also avoids division by zero in the ratio
            // τ/σ below.
            if (dSigmaBO_CIMAC == 0)
            {
                dSigmaVOH_CIMAC = 0;
            }
            else
            {
                // Oil bore form σ/3·(1 + 2√(1 + 2.25(τ/σ)²)), without Δ; with τ = 0 it returns σ.
                // Example: σ 60 and τ 40 make 2.25(τ/σ)² = 1, so 20 × (1 + 2√2) ≈ 76.57.
                dSigmaVOH_CIMAC = (1 / 3d) * dSigmaBO_CIMAC * (1 + 2 * Math.Sqrt(1 + 2.25 * Math.Pow(dSigmaTO_CIMAC / dSigmaBO_CIMAC, 2)));
            }

        }

        #endregion

        #region Mechanical Strength

        /// <summary>
        /// Returns 0.218·σB + 293·σY/σB − 72, or 0 when σB is not positive. Example: σB 800 and σY
        /// 550 give 174.4 + 201.4 − 72 ≈ 303.8.
        /// </summary>
        private static double MechanicalStrength(double sigmaB, double sigmaY)
        {
            double mechanicalStrength = 0;
            if (sigmaB > 0)
            {
                mechanicalStrength = 0.218 * sigmaB + 293 * sigmaY / sigmaB - 72;
            }
            return mechanicalStrength;
        }

        #endregion

        #region Fatigue strength

        //NO ACCEPTANCE CRITERIA FOR FATIGUE STRENGTH
        public static void CN41_3_Jan2009_CalculateFatigueStrength(double CrankpinDiameter, double JournalDiameter, double CrankpinOilholeDiameter, double JournalOilholeDiameter,
           double CrankpinFilletRadius, double JournalFilletRadius, double SigmaBCrankpin, double SigmaBJournal, double SigmaYCrankpin, double SigmaYJournal, double K, double Kb, double Kt,
           double Kh, double RoughnessFactorOilHole, double RoughnessFactorFillet,
            bool isSemiBuilt, double dSigmaBHM_MELVENIX, double dSigmaBGM_MELVENIX, double dTauHM_MELVENIX, double dTauGM_MELVENIX, double dSigmaBOM_MELVENIX,
            double dSigmaTOM_MELVENIX, double dSigmaBOGM_MELVENIX, double dSigmaTOGM_MELVENIX,
           ref double dSigmaDWH_CIMAC, ref double dSigmaDWOH_CIMAC, ref double dSigmaDWG_CIMAC, bool isFatigueStrengthManualInput,
            ref double dSigmaFH_MELVENIX, ref double dSigmaFG_MELVENIX, ref double dSigmaFOH_MELVENIX, ref double dSigmaFOG_MELVENIX, ref double dTauFH_MELVENIX,
             ref double dTauFG_MELVENIX, ref List<ParameterList> warningsList, bool isCIMAC, bool addWarning = true)
        {
            ParameterList paramList;

            /* Radii*/
            double RXH = CrankpinFilletRadius * (Length.Meter / Length.Millimeter);
            // Radii are scaled by the unit ratio; the oil bore diameters are halved into radii
            // next.
            double RXG = JournalFilletRadius * (Length.Meter / Length.Millimeter);
            double RXOH = CrankpinOilholeDiameter * (Length.Meter / Length.Millimeter);
            double RXOG = JournalOilholeDiameter * (Length.Meter / Length.Millimeter);

            RXOH = RXOH / 2;
            RXOG = RXOG / 2;

            // With addWarning false the floors below are skipped too, so small radii go into the
            // formulas as they are.
            if (addWarning)
            {
                // Radii below 2, which the messages call mm, are raised to 2 with a warning; the
                // journal oil bore radius is floored only when isCIMAC is set.
                if (RXH < 2)
                {
                    RXH = 2;
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_Display;
                    paramList.Notation = "Fillet radius RXH set to 2 mm in calculations.";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }

                if (RXG < 2)
                {
                    RXG = 2;
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_Display;
                    paramList.Notation = "Fillet radius RXG set to 2 mm in calculations.";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }

                if (RXOH < 2)
                {
                    RXOH = 2;
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_Display;
                    paramList.Notation = "Crankpin oil bore radius RXOH set to 2 mm in calculations.";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }

                if (RXOG < 2 && isCIMAC)
                {
                    RXOG = 2;
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_Display;
                    paramList.Notation = "Journal oil bore radius RXOG set to 2 mm in calculations.";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }
            }

            /* Dimensions*/
            double K1 = K;
            // Diameters get the same unit ratio as the radii.
            double DH = CrankpinDiameter * (Length.Meter / Length.Millimeter);
            double DG = JournalDiameter * (Length.Meter / Length.Millimeter);

            // With manual fatigue strengths the three IACS outputs keep the caller's values; the
            // MELVENIX block at the end is skipped the same way.
            if (!isFatigueStrengthManualInput)
            {
                double dTempVariable;
                /* Crankpin/Journal - Surface*/
                if (SigmaBCrankpin == 0)
                {
                    dTempVariable = 0;
                }
                else
                {
                    // IACS fillet strength K·(0.42σB + 39.3)·(0.264 + 1.073·D^(−0.2) + (785 −
                    // σB)/4900 + (196/σB)·√(1/R)); σB = 0 gives 0 instead of dividing by zero.
                    // Example: K 1, σB 800, D 400, R 20 give 375.3 × (0.264 + 0.324 − 0.003 +
                    // 0.055) ≈ 240.
                    dTempVariable = K1 * (0.42 * SigmaBCrankpin + 39.3) * (0.264 + 1.073 * Math.Pow(DH, -0.2) + ((785 - SigmaBCrankpin) / 4900)
                        + (196 / SigmaBCrankpin) * Math.Sqrt(1 / RXH));
                }

                dSigmaDWH_CIMAC = dTempVariable;

                /* Crankpin/ Journal oil hole*/
                double dRRK = Math.Min(K1, 1.0); /* (R_adius + R_oughness + K) -->*/

                /* (R_adius + R_oughness + K) -->*/
                if (SigmaBCrankpin == 0)
                {
                    dTempVariable = 0;
                }
                else
                {
                    // The oil bore uses dRRK = min(K, 1) in place of K, so K = 1.05 counts as 1.0
                    // here, and the oil bore radius replaces the fillet radius.
                    dTempVariable = dRRK * (0.42 * SigmaBCrankpin + 39.3) * (0.264 + 1.073 * Math.Pow(DH, -0.2) + ((785 - SigmaBCrankpin) / 4900) + (196 / SigmaBCrankpin) * Math.Sqrt(1 / RXOH));
                }
                dSigmaDWOH_CIMAC = dTempVariable;

                if (SigmaBJournal == 0)
                {
                    dTempVariable = 0;
                }
                else
                {
                    // The journal fillet uses the journal σB, diameter and fillet radius with the
                    // full K.
                    dTempVariable = K1 * (0.42 * SigmaBJournal + 39.3) * (0.264 + 1.073 * Math.Pow(DG, -0.2) + ((785 - SigmaBJournal) / 4900) + (196 / SigmaBJournal) * Math.Sqrt(1 / RXG));
                }

                dSigmaDWG_CIMAC = dTempVariable;
            }

            double Kb1 = Kb;
            double Kt1 = Kt;
            double Kh1 = Kh;
            // Mechanical strength base values for the MELVENIX formulas, one per part; a part with
            // σB 0 gets 0.
            double dSigmaBcw_A = MechanicalStrength(SigmaBCrankpin, SigmaYCrankpin);
            double dSigmaBjw_A = MechanicalStrength(SigmaBJournal, SigmaYJournal);

            // Cleanliness notes for σB above 800 or σY above 600, per part; they change no value.
            if (addWarning)
            {
                if (SigmaBCrankpin > 800)
                {
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_MELVENIX_Display;
                    paramList.Notation = "Crankpin's SigmaB > 800 require stricter requirements to cleanliness than those given in some material specifications (section 6.2.2)";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }

                if (SigmaYCrankpin > 600)
                {
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_MELVENIX_Display;
                    paramList.Notation = "Crankpin's SigmaY > 600 require stricter requirements to cleanliness than those given in some material specifications (section 6.2.2)";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }

                if (SigmaBJournal > 800)
                {
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_MELVENIX_Display;
                    paramList.Notation = "Journal's SigmaB > 800 require stricter requirements to cleanliness than those given in some material specifications (section 6.2.2)";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }

                if (SigmaYJournal > 600)
                {
                    paramList = new ParameterList();
                    paramList.ParameterName = Utility.Fatigue_Warning_MELVENIX_Display;
                    paramList.Notation = "Journal's SigmaY > 600 require stricter requirements to cleanliness than those given in some material specifications (section 6.2.2)";
                    paramList.Status = "-";
                    warningsList.Add(paramList);
                }
            }

            double RFOH = RoughnessFactorOilHole;
            double RFA = RoughnessFactorFillet;
            // MELVENIX size factor 1 + 0.5·10^(−σY/712)·√(2/R) for bending. The torsion variants below
            // use √(1/R).
            double Ke_X2H = 1.0 + 0.5 * System.Math.Pow(10, -SigmaYCrankpin / 712) * Math.Sqrt((double)(2 / RXH));
            // The size factor falls as σY grows and as the radius grows. Example: σY 712 and R 2
            // give 1 + 0.5 × 0.1 × √1 = 1.05 for bending and 1 + 0.05 × √0.5 ≈ 1.035 for torsion.
            double Ke_X2G = 1.0 + 0.5 * System.Math.Pow(10, -SigmaYJournal / 712) * Math.Sqrt((double)(2 / RXG));
            double Ke_X2OH = 1.0 + 0.5 * System.Math.Pow(10, -SigmaYCrankpin / 712) * Math.Sqrt((double)(2 / RXOH));
            double Ke_X2OG = 1.0 + 0.5 * System.Math.Pow(10, -SigmaYJournal / 712) * Math.Sqrt((double)(2 / RXOG));
            double Ke_XH = 1.0 + 0.5 * System.Math.Pow(10, -SigmaYCrankpin / 712) * Math.Sqrt((double)(1 / RXH));
            double Ke_XG = 1.0 + 0.5 * System.Math.Pow(10, -SigmaYJournal / 712) * Math.Sqrt((double)(1 / RXG));

            // Mean stress factor √(1 − σm/σB), set to 0 when σB is 0 or the bracket is negative.
            // Example: σm 80 and σB 800 give √0.9 ≈ 0.949, while a compressive −80 gives √1.1 ≈
            // 1.049, so the journal mean stress, which the bending stress method makes zero or
            // negative, never pulls this factor below 1.
            double dBC = SigmaBCrankpin == 0 ? 0 : 1 - dSigmaBHM_MELVENIX / SigmaBCrankpin;
            double dSigmaBHT_A = SigmaBCrankpin == 0 || dBC < 0 ? 0 : Math.Sqrt(dBC);

            double dSigmaBGT_A;
            if (!isSemiBuilt)
            {
                double dBJ = SigmaBJournal == 0 ? 0 : 1 - dSigmaBGM_MELVENIX / SigmaBJournal;
                dSigmaBGT_A = SigmaBJournal == 0 || dBJ < 0 ? 0 : Math.Sqrt(dBJ);
            }
            else
            {
                dSigmaBGT_A = 0.0;
            }

            // The torsion mean factor uses |τm| against σB/√3. Example: σB 800 gives 461.9, and τm
            // 46.19 gives √0.9 ≈ 0.949.
            double dTM = SigmaBCrankpin == 0 ? 0 : 1 - System.Math.Abs(dTauHM_MELVENIX) / (SigmaBCrankpin / Math.Sqrt(3));
            double dTauHT_A = SigmaBCrankpin == 0 || dTM < 0 ? 0 : Math.Sqrt(dTM);

            double dTauGT_A;

            if (!isSemiBuilt)
            {
                double dTN = SigmaBJournal == 0 ? 0 : 1 - System.Math.Abs(dTauGM_MELVENIX) / (SigmaBJournal / Math.Sqrt(3));
                dTauGT_A = SigmaBJournal == 0 || dTN < 0 ? 0 : Math.Sqrt(dTN);
            }
            else
            {
                dTauGT_A = 0.0;
            }

            // The oil bore mean factor uses the equivalent mean stress from the same formula as
            // the alternating oil bore stress; a zero mean bending stress gives 0 and so a factor
            // of 1.
            double dVM = dSigmaBOM_MELVENIX == 0 ? 0 : (1 / 3d) * dSigmaBOM_MELVENIX * (1 + 2 * Math.Sqrt(1 + 2.25 * Math.Pow((dSigmaTOM_MELVENIX / dSigmaBOM_MELVENIX), 2)));
            double dVMU = SigmaBCrankpin == 0 ? 0 : 1 - dVM / SigmaBCrankpin;
            double dSigmaBOHT_A = SigmaBCrankpin == 0 || dVMU < 0 ? 0 : Math.Sqrt(dVMU);

            dVM = dSigmaBOGM_MELVENIX == 0 ? 0 : (1 / 3d) * dSigmaBOGM_MELVENIX * (1 + 2 * System.Math.Sqrt(1 + 2.25 * Math.Pow((dSigmaTOGM_MELVENIX / dSigmaBOGM_MELVENIX), 2)));
            double dVMUG = SigmaBCrankpin == 0 ? 0 : 1 - dVM / SigmaBCrankpin;
            double dSigmaBOGT_A = SigmaBCrankpin == 0 || dVMUG < 0 ? 0 : Math.Sqrt(dVMUG);

            // Each MELVENIX strength is production factor times mechanical strength times
            // roughness factor times size factor times mean stress factor, and torsion divides by
            // √3. Semi-built shafts get zero journal fillet values, while the journal oil bore
            // value is still computed.
            if (!isFatigueStrengthManualInput)
            {
                /* MELVENIX */
                dSigmaFH_MELVENIX = Kb1 * dSigmaBcw_A * RFA * Ke_X2H * dSigmaBHT_A;

                if (!isSemiBuilt)
                {
                    dSigmaFG_MELVENIX = Kb1 * dSigmaBjw_A * RFA * Ke_X2G * dSigmaBGT_A;
                }
                else
                {
                    dSigmaFG_MELVENIX = 0.0;
                }

                dSigmaFOH_MELVENIX = Kh1 * dSigmaBcw_A * RFOH * Ke_X2OH * dSigmaBOHT_A;
                dSigmaFOG_MELVENIX = Kh1 * dSigmaBjw_A * RFOH * Ke_X2OG * dSigmaBOGT_A;

                dTauFH_MELVENIX = (Kt1 * 1) * dSigmaBcw_A * RFA * Ke_XH * dTauHT_A / Math.Sqrt(3);
                if (!isSemiBuilt)
                {
                    dTauFG_MELVENIX = (Kt1 * 1) * dSigmaBjw_A * RFA * Ke_XG * dTauGT_A / Math.Sqrt(3);
                }
                else
                {
                    dTauFG_MELVENIX = 0.0;
                }
            }
        }

        #endregion

        #region SURFACE

        //NO ACCEPTANCE CRITERIA FOR SURFACE FATIGUE STRENGTH
        public static void SurfaceFatigueStrengthForTreatedParts(
            GALDALOR.NMCP.CrankShaftFatigue.Model.Project project,
            ref double dSigmaDWH_CIMAC, //fatigue bending strength - crankpin
            ref double dSigmaDWOH_CIMAC, // fatigue bending strength - crankpin oil bore
            ref double dSigmaDWG_CIMAC, // fatigue bending strength - journal
            ref double dSigmaFH_MELVENIX, // fatigue bending strength -crankpin
            ref double dSigmaFG_MELVENIX,  // fatigue bending strength -journal
            ref double dSigmaFOH_MELVENIX, // fatigue bending strength - crankpin oil bore
            ref double dSigmaFOG_MELVENIX, // fatigue bending strength - journal oil bore
            ref double dTauFH_MELVENIX, // fatigue torsional strength - crankpin 
            ref double dTauFG_MELVENIX // fatigue torsional strength - journal
            )
        {
            // Nothing changes with manual fatigue strengths; otherwise each relevance flag
            // replaces the strengths computed before for that location with the material's surface
            // fatigue value converted to megapascal.
            if (!project.Material.IsFatigueStrengthManualInput)
            {
                // Crankpin fillet: IACS and MELVENIX bending both get SigmafsurH, and torsion gets
                // TaufSurH.
                if (project.IsCrankpinFilletSubsurfaceRelevant)
                {
                    // IACS and MELVENIX crankpin fillet bending get the same surface value.
                    dSigmaDWH_CIMAC = dSigmaFH_MELVENIX = project.Material.SigmafsurH.ConvertTo(ForcePerUnitArea.Megapascal);
                    dTauFH_MELVENIX = project.Material.TaufSurH.ConvertTo(ForcePerUnitArea.Megapascal);
                }

                // A relevant crankpin bearing surface replaces both oil bore strengths with the
                // same crankpin surface value.
                if (project.IsCrankPinBearingSurfaceSubsurfaceRelevant)
                {
                    dSigmaDWOH_CIMAC = dSigmaFOH_MELVENIX = project.Material.SigmafsurH.ConvertTo(ForcePerUnitArea.Megapascal);
                }

                // Journal fillet: IACS and MELVENIX bending get SigmafsurG and torsion gets
                // TaufSurG.
                if (project.IsJournalFilletSubsurfaceRelevant)
                {
                    dSigmaDWG_CIMAC = dSigmaFG_MELVENIX = project.Material.SigmafsurG.ConvertTo(ForcePerUnitArea.Megapascal);
                    dTauFG_MELVENIX = project.Material.TaufSurG.ConvertTo(ForcePerUnitArea.Megapascal);
                }

                // The journal bearing surface has only a MELVENIX oil bore output to replace.
                if (project.IsJournalBearingSurfaceSubsurfaceRelevant)
                {
                    dSigmaFOG_MELVENIX = project.Material.SigmafsurG.ConvertTo(ForcePerUnitArea.Megapascal);
                }
            }
        }

        //NO ACCEPTANCE CRITERIA FOR SURFACE-TREATED MATERIALS
        public static void AdjustFilletStrengthDueToBearingSurfaceTreatedOnly(
            GALDALOR.NMCP.CrankShaftFatigue.Model.Project project,
            ref double dSigmaDWH_CIMAC, //fatigue bending strength - crankpin
            ref double dSigmaDWG_CIMAC, // fatigue bending strength - journal
            ref double dSigmaFH_MELVENIX, // fatigue bending strength -crankpin
            ref double dSigmaFG_MELVENIX,  // fatigue bending strength -journal
            ref double dTauFH_MELVENIX, // fatigue torsional strength - crankpin 
            ref double dTauFG_MELVENIX // fatigue torsional strength - journal
            )
        {

            // Acts only on computed strengths and only for induction hardening; for every other
            // hardening method the switch does nothing.
            if (!project.Material.IsFatigueStrengthManualInput)
            {
                switch (project.Material.SurfaceHardening)
                {
                    case Utility.SurfaceHardening.InductionHardening:
                        // The transition zone picks the cut: more than 3.0 of the hardening depth
                        // gives none, 2.0 to 3.0 gives 6 %, 1.0 to 2.0 gives 12 % and 0 to 1.0
                        // gives 20 %. Example: a strength of 300 becomes 282, 264 or 240.
                        switch (project.Material.OilHoleTransitionZone)
                        {
                            case Utility.OilHoleTransitionZone.MoreThanThree:
                                //no need to do anything
                                break;
                            case Utility.OilHoleTransitionZone.TwoToThree:
                                // A fillet is cut only when it is visible and its bearing surface
                                // is not; crankpin and journal are judged separately, and each cut
                                // hits IACS bending, MELVENIX bending and MELVENIX torsion alike.
                                if (project.IsCrankpinFillet != Visibility.Visible || project.IsCrankPinBearingSurface == Visibility.Visible)
                                {
                                    // no need to do anything
                                }
                                else
                                {
                                    dSigmaDWH_CIMAC = dSigmaDWH_CIMAC - dSigmaDWH_CIMAC * 0.06;
                                    dSigmaFH_MELVENIX = dSigmaFH_MELVENIX - dSigmaFH_MELVENIX * 0.06;
                                    dTauFH_MELVENIX = dTauFH_MELVENIX - dTauFH_MELVENIX * 0.06;

                                }

                                if (project.IsJournalFillet != Visibility.Visible || project.IsJournalBearingSurface == Visibility.Visible)
                                {
                                    //no need to do anything
                                }
                                else
                                {
                                    dSigmaDWG_CIMAC = dSigmaDWG_CIMAC - dSigmaDWG_CIMAC * 0.06;
                                    dSigmaFG_MELVENIX = dSigmaFG_MELVENIX - dSigmaFG_MELVENIX * 0.06;
                                    dTauFG_MELVENIX = dTauFG_MELVENIX - dTauFG_MELVENIX * 0.06;

                                }
                                break;
                            // Same visibility tests as the 2 to 3 case, with a 12 % cut.
                            case Utility.OilHoleTransitionZone.OneToTwo:
                                if ((project.IsCrankpinFillet != Visibility.Visible)
                                    || (project.IsCrankPinBearingSurface == Visibility.Visible))
                                {
                                    // no need to do anything
                                }
                                else
                                {
                                    dSigmaDWH_CIMAC = dSigmaDWH_CIMAC - dSigmaDWH_CIMAC * 0.12;
                                    dSigmaFH_MELVENIX = dSigmaFH_MELVENIX - dSigmaFH_MELVENIX * 0.12;
                                    dTauFH_MELVENIX = dTauFH_MELVENIX - dTauFH_MELVENIX * 0.12;
                                }

                                if (project.IsJournalFillet != Visibility.Visible || project.IsJournalBearingSurface == Visibility.Visible)
                                {
                                    //no change required
                                }
                                else
                                {
                                    dSigmaDWG_CIMAC = dSigmaDWG_CIMAC - dSigmaDWG_CIMAC * 0.12;
                                    dSigmaFG_MELVENIX = dSigmaFG_MELVENIX - dSigmaFG_MELVENIX * 0.12;
                                    dTauFG_MELVENIX = dTauFG_MELVENIX - dTauFG_MELVENIX * 0.12;
                                }
                                break;
                            // Same visibility tests again, with the largest cut of 20 %.
                            case Utility.OilHoleTransitionZone.ZeroToOne:
                                if (project.IsCrankpinFillet != Visibility.Visible
                                   || project.IsCrankPinBearingSurface == Visibility.Visible)
                                {
                                    //no need to take account of that
                                }
                                else
                                {
                                    dSigmaDWH_CIMAC = dSigmaDWH_CIMAC - dSigmaDWH_CIMAC * 0.2;
                                    dSigmaFH_MELVENIX = dSigmaFH_MELVENIX - dSigmaFH_MELVENIX * 0.2;
                                    dTauFH_MELVENIX = dTauFH_MELVENIX - dTauFH_MELVENIX * 0.2;
                                }

                                if (project.IsJournalFillet != Visibility.Visible || project.IsJournalBearingSurface == Visibility.Visible)
                                {
                                    //no need to change anything
                                }
                                else
                                {
                                    dSigmaDWG_CIMAC = dSigmaDWG_CIMAC - dSigmaDWG_CIMAC * 0.2;
                                    dSigmaFG_MELVENIX = dSigmaFG_MELVENIX - dSigmaFG_MELVENIX * 0.2;
                                    dTauFG_MELVENIX = dTauFG_MELVENIX - dTauFG_MELVENIX * 0.2;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sets dSigmafsur from the crankpin or journal surface hardness, chosen by isCrankPin, for
        /// the given hardening method; NoHardening leaves it as passed.
        /// </summary>
        public static void CalculateSurfaceFatigueStrengthForSurfaceTreatedMaterial(
            bool isCrankPin,
            double hVH, // surface hardness [HV] crankpin fillet
            double hVG, // surface hardness [HV] journal fillet
            Utility.SurfaceHardening surfaceHardening,
            ref double dSigmafsur // surface fatigue strength
            )
        {
            /*'Calculate surface fatigue strength (valid for surface hardness of 600HV or greater)*/
            switch (surfaceHardening)
            {
                case Utility.SurfaceHardening.InductionHardening:
                    if (isCrankPin)
                    {
                        // Induction hardening gives 400 + 0.5·(HV − 400). Example: 600 HV gives
                        // 500 and 400 HV gives 400.
                        dSigmafsur = 400 + 0.5 * (hVH - 400);
                    }
                    else
                    {
                        dSigmafsur = 400 + 0.5 * (hVG - 400);
                    }
                    break;
                // Nitriding gives a fixed 450 at 600 HV or more and 0 below it, matching the limit
                // stated in the nitriding message constants.
                case Utility.SurfaceHardening.NitridingGas:
                    if (isCrankPin)
                    {
                        if (hVH >= 600)
                        {
                            dSigmafsur = 450;
                        }
                        else
                        {
                            dSigmafsur = 0;
                        }
                    }
                    else
                    {
                        if (hVG >= 600)
                        {
                            dSigmafsur = 450;
                        }
                        else
                        {
                            dSigmafsur = 0;
                        }
                    }

                    break;
                // NoHardening keeps the caller's value, unlike the default branch.
                case Utility.SurfaceHardening.NoHardening:
                    break;
                // Shot peening, stroke peening, cold rolling and ball coining fall here and get 0;
                // both branches set the same value.
                default:
                    if (isCrankPin)
                    {
                        dSigmafsur = 0;
                    }
                    else
                    {
                        dSigmafsur = 0;
                    }
                    break;
            }

        }

        #endregion

        #region Acceptability criteria

        //NO ACCEPTANCE CRITERIA IN ACCEPTABILITY CRITERIA
        public static void CN41_3_Jan2009_CalculateAcceptabilityCriteria(bool useVonMisesCriterionIACS, bool isFourStroke, bool isSemiBuilt,
           double dSigmaDWH_CIMAC, double dSigmaDWOH_CIMAC, double dSigmaDWG_CIMAC,
          double dTauDWH_CIMAC, double dTauDWG_CIMAC, double dSigmaVH_CIMAC, double dSigmaBH_CIMAC, double dSigmaVOH_CIMAC, double dSigmaVG_CIMAC,
           double dSigmaBG_CIMAC, double dTauH_CIMAC, double dTauG_CIMAC, double dSigmaBH_MELVENIX, double dSigmaFH_MELVENIX, double dTauH_MELVENIX, double dTauFH_MELVENIX,
            double dSigmaBG_MELVENIX, double dSigmaFG_MELVENIX, double dTauG_MELVENIX, double dTauFG_MELVENIX, double dSigmaBO_MELVENIX, double dSigmaTO_MELVENIX, double dSigmaFOH_MELVENIX,
            double dSigmaBOG_MELVENIX, double dSigmaTOG_MELVENIX, double dSigmaFOG_MELVENIX, double dAlfaT_MELVENIX, double dBetaT_MELVENIX, double dGammaT_MELVENIX,
            double dGammaTG_MELVENIX, ref double dQH_CIMAC, ref double dQG_CIMAC, ref double dQOH_CIMAC, ref double dCritertiaLeftSideH_MELVENIX,
            ref double dCritertiaRightSideH_MELVENIX,
             ref double dSH_MELVENIX, ref double dSigmaH_MELVENIX, ref double dSigmaG_MELVENIX, ref double dCritertiaLeftSideG_MELVENIX,
              ref double dCritertiaRightSideG_MELVENIX, ref double dSG_MELVENIX,
             ref double dCritertiaLeftSideOH_MELVENIX, ref double dCritertiaRightSideOH_MELVENIX, ref double dSOH_MELVENIX, ref double dCritertiaLeftSideOG_MELVENIX,
             ref double dCritertiaRightSideOG_MELVENIX, ref double dSOG_MELVENIX, ref double dTauHAllowable_MELVENIX, ref double dTauGAllowable_MELVENIX,
              ref double dTauOHAllowable_MELVENIX, ref double dTauOGAllowable_MELVENIX)
        {
            // Same Δ as in the equivalent stress: 10 for four-stroke, 30 for two-stroke.
            double dDELTACON = 0;
            if (isFourStroke)
            {
                dDELTACON = 10;
            }
            else
            {
                dDELTACON = 30;
            }
            // The IACS oil bore factor is strength over equivalent stress, 0 when the stress is 0;
            // 240 over 120 gives 2.
            dQOH_CIMAC = dSigmaVOH_CIMAC == 0 ? 0 : dSigmaDWOH_CIMAC / dSigmaVOH_CIMAC;

            double dFILLETALLOWABLE, dFAA;
            if (useVonMisesCriterionIACS)
            {
                // With the von Mises option Q is the fatigue strength over the equivalent stress
                // from CN41_3_Jan2009_CalculateEquivalentAlternatingStress.
                dQH_CIMAC = dSigmaVH_CIMAC == 0 ? 0 : dSigmaDWH_CIMAC / dSigmaVH_CIMAC;
                dQG_CIMAC = dSigmaVG_CIMAC == 0 ? 0 : dSigmaDWG_CIMAC / dSigmaVG_CIMAC;
            }
            else
            {
                // Otherwise Q = 1/√(((σ + Δ)/σDW)² + (τ/τDW)²), 0 when either strength is 0.
                // Example: σ 50, Δ 10, σDW 240, τ 30, τDW 150 give √(0.0625 + 0.04) ≈ 0.320, so Q
                // ≈ 3.12.
                double dGiHELP1 = dSigmaDWH_CIMAC == 0 || dTauDWH_CIMAC == 0 ? 0 : Math.Sqrt(Math.Pow((dSigmaBH_CIMAC + dDELTACON) / dSigmaDWH_CIMAC, 2) + Math.Pow(dTauH_CIMAC / dTauDWH_CIMAC, 2));
                dQH_CIMAC = dGiHELP1 == 0 ? 0 : 1 / dGiHELP1;
                double dGiHELP2 = dSigmaDWG_CIMAC == 0 || dTauDWG_CIMAC == 0 ? 0 : Math.Sqrt(Math.Pow((dSigmaBG_CIMAC + dDELTACON) / dSigmaDWG_CIMAC, 2) + Math.Pow(dTauG_CIMAC / dTauDWG_CIMAC, 2));
                dQG_CIMAC = dGiHELP2 == 0 ? 0 : 1 / dGiHELP2;
            }
            // The MELVENIX fillet criteria add Δ to the bending stress as well.
            dSigmaH_MELVENIX = dSigmaBH_MELVENIX + dDELTACON;
            dSigmaG_MELVENIX = dSigmaBG_MELVENIX + dDELTACON;

            // The left side is the sum of squared stress-to-strength ratios and is compared with
            // the right side 1/S²; S_H = 1/√left. Ratios 0.5 and 0.4 give 0.41 and S_H ≈ 1.562.
            dCritertiaLeftSideH_MELVENIX = dSigmaFH_MELVENIX == 0 || dTauFH_MELVENIX == 0 ? 0 :
                                                               Math.Pow(dSigmaH_MELVENIX / dSigmaFH_MELVENIX, 2) + Math.Pow(dTauH_MELVENIX / dTauFH_MELVENIX, 2);
            dCritertiaRightSideH_MELVENIX = 1 / Math.Pow(Utility.SafetyFactor_MELVENIX, 2);
            dSH_MELVENIX = dCritertiaLeftSideH_MELVENIX == 0 ? 0 : Math.Sqrt(1 / dCritertiaLeftSideH_MELVENIX);

            // dFAA is what the right side leaves for torsion after bending, and the allowable
            // torsional stress is τF·√dFAA/α, set only when dFAA is positive, α is non-zero and
            // S_H exceeds the minimum. Example: right 0.756, bending ratio 0.5, τF 200, α 1.5 give
            // √0.506 ≈ 0.711, so about 94.9.
            dFAA = dSigmaFH_MELVENIX == 0 ? 0 : dCritertiaRightSideH_MELVENIX - Math.Pow(dSigmaH_MELVENIX / dSigmaFH_MELVENIX, 2);
            dTauHAllowable_MELVENIX = 0;
            if (dFAA > 0 && dAlfaT_MELVENIX != 0 && Utility.SafetyFactor_MELVENIX < dSH_MELVENIX)
            {
                dTauHAllowable_MELVENIX = dTauFH_MELVENIX * Math.Sqrt(dFAA) / dAlfaT_MELVENIX;
            }

            // Cleared first so that semi-built shafts and failed conditions report 0.
            dTauGAllowable_MELVENIX = 0;

            if (!isSemiBuilt)
            {
                dCritertiaLeftSideG_MELVENIX = dSigmaFG_MELVENIX == 0 || dTauFG_MELVENIX == 0 ? 0 : Math.Pow(dSigmaG_MELVENIX / dSigmaFG_MELVENIX, 2) + Math.Pow(dTauG_MELVENIX / dTauFG_MELVENIX, 2);
                dCritertiaRightSideG_MELVENIX = 1 / Math.Pow(Utility.SafetyFactor_MELVENIX, 2);
                dSG_MELVENIX = dCritertiaLeftSideG_MELVENIX == 0 ? 0 : Math.Sqrt(1 / dCritertiaLeftSideG_MELVENIX);
                dFILLETALLOWABLE = dSigmaFG_MELVENIX == 0 ? 0 : dCritertiaRightSideG_MELVENIX - Math.Pow(dSigmaG_MELVENIX / dSigmaFG_MELVENIX, 2);

                if (dFILLETALLOWABLE > 0 && dBetaT_MELVENIX != 0 && Utility.SafetyFactor_MELVENIX < dSG_MELVENIX)
                {
                    dTauGAllowable_MELVENIX = dTauFG_MELVENIX * Math.Sqrt(dFILLETALLOWABLE) / dBetaT_MELVENIX;
                }
            }
            else
            {
                // Semi-built shafts report zero journal criteria, and the journal allowable stays
                // 0.
                dCritertiaLeftSideG_MELVENIX = 0.0;
                dCritertiaRightSideG_MELVENIX = 0.0;
                dSG_MELVENIX = 0.0;
            }

            // The oil bore left side is the equivalent oil bore stress, 0 when the bending stress
            // is 0; the right side is strength over S, so S_OH works out as strength over left.
            dCritertiaLeftSideOH_MELVENIX = dSigmaBO_MELVENIX == 0 ? 0 : (1d / 3d) * dSigmaBO_MELVENIX * (1 + 2 * System.Math.Sqrt(1 + 2.25 * Math.Pow((dSigmaTO_MELVENIX / dSigmaBO_MELVENIX), 2)));
            dCritertiaRightSideOH_MELVENIX = dSigmaFOH_MELVENIX / Utility.SafetyFactor_MELVENIX;
            // Example: left 76.57 and strength 250 give right ≈ 217.4 and S_OH ≈ 3.265.
            dSOH_MELVENIX = dCritertiaLeftSideOH_MELVENIX == 0 ? 0 : dCritertiaRightSideOH_MELVENIX * Utility.SafetyFactor_MELVENIX / dCritertiaLeftSideOH_MELVENIX;

            dTauOHAllowable_MELVENIX = 0;

            if (!isSemiBuilt && isFourStroke)
            {
                // Solves left = right for x = τ/σ: (3R/σ − 1)/2 = √(1 + 2.25x²) gives 2.25x² =
                // ((3R/σ − 1)/2)² − 1, then x = 2√(...)/3 and the allowable stress σ·x/γT. Only
                // four-stroke solid shafts get a value.
                dFAA = dSigmaBO_MELVENIX == 0 ? 0 : (System.Math.Pow(((3 * dCritertiaRightSideOH_MELVENIX) / dSigmaBO_MELVENIX - 1) / 2, 2) - 1);
                if (dFAA > 0 && dGammaT_MELVENIX != 0 && Utility.SafetyFactor_MELVENIX < dSOH_MELVENIX)
                {
                    dFAA = 2 * Math.Sqrt(dFAA) / 3;
                    dTauOHAllowable_MELVENIX = dSigmaBO_MELVENIX * dFAA / dGammaT_MELVENIX;
                }
            }

            // The journal oil bore repeats the same three steps with the MELVENIX journal values.
            dCritertiaLeftSideOG_MELVENIX = dSigmaBOG_MELVENIX == 0 ? 0 : (1d / 3d) * dSigmaBOG_MELVENIX * (1 + 2 * Math.Sqrt(1 + 2.25 * Math.Pow((dSigmaTOG_MELVENIX / dSigmaBOG_MELVENIX), 2)));
            dCritertiaRightSideOG_MELVENIX = dSigmaFOG_MELVENIX / Utility.SafetyFactor_MELVENIX;
            dSOG_MELVENIX = dCritertiaLeftSideOG_MELVENIX == 0 ? 0 : dCritertiaRightSideOG_MELVENIX * Utility.SafetyFactor_MELVENIX / dCritertiaLeftSideOG_MELVENIX;

            dTauOGAllowable_MELVENIX = 0;

            if (!isSemiBuilt && isFourStroke)
            {
                dFAA = dSigmaBOG_MELVENIX == 0 ? 0 : (System.Math.Pow(((3 * dCritertiaRightSideOG_MELVENIX) / dSigmaBOG_MELVENIX - 1) / 2, 2) - 1);
                if (dFAA > 0 && dGammaTG_MELVENIX != 0 && Utility.SafetyFactor_MELVENIX < dSOG_MELVENIX)
                {
                    dFAA = 2 * Math.Sqrt(dFAA) / 3;
                    dTauOGAllowable_MELVENIX = dSigmaBOG_MELVENIX * dFAA / dGammaTG_MELVENIX;
                }
            }
        }

        #endregion

        #region Interference

        //NO ACCEPTANCE CRITERIA IN THIS SECTION
        public static void CN41_3_Jan2009_CalculateSemiBuiltShrinkFits(double JournalBoreDiameter,
               double EM, double dMTMax, double ShrinkfitDiameterOfWeb, double ShrinkfitDiameter, double ShrinkfitLength,
                   double ShrinkfitDistanceAdjacentBearings, double ShrinkfitFrictionCoefficient, double ShrinkfitSafetyFactor,
                                  double SigmaYJournal, double SigmaYWeb, ref bool isFrettingProblem,
                                ref bool isBoreDiamProblem, ref double dQA, ref double dQS, ref double dSR, ref double dDBGmax, ref double dZmin1, ref double dZmin2,
                              ref double dZmax, ref double dMTmaxPlasticLimit, ref List<ParameterList> warningsList)

        {
            ParameterList paramList;

            // Inputs are copied to short names; dSR is also an output that echoes the given safety
            // factor.
            double dDW = ShrinkfitDiameterOfWeb;
            double dDS = ShrinkfitDiameter;
            double dLS = ShrinkfitLength;

            double y = ShrinkfitDistanceAdjacentBearings;
            double yield1, yield2;

            double my = ShrinkfitFrictionCoefficient;
            dSR = ShrinkfitSafetyFactor;
            yield1 = SigmaYJournal;
            yield2 = SigmaYWeb;

            // The fretting flag is only ever set to true here, never reset, so it keeps the
            // caller's value when y ≥ 0.1·DS.
            if (y < 0.1 * dDS)
            {
                isFrettingProblem = true;
                paramList = new ParameterList();
                paramList.ParameterName = Utility.Shrinkfit_Warning_Display;
                paramList.Notation = "Where y is less than 0.1xDs special consideration is to be given to the effect of the stress due to the shrink-fit on the fatigue strength at the crankpin fillet.";
                paramList.Status = "-";
                warningsList.Add(paramList);
            }

            double dFirstHelpParam;
            // The helper term is 1 − 4000·SR·MTmax/(μπDS²·LS·σY), with the fraction further
            // divided by the cube of the unit ratio; any zero divisor sets it to 0.
            if (my == 0 || dDS == 0 || dLS == 0 || yield1 == 0)
            {
                dFirstHelpParam = 0;
            }
            else
            {
                dFirstHelpParam = 1 - 4000 * dSR * dMTMax / (my * Math.PI * Math.Pow(dDS, 2) * dLS * yield1) / Math.Pow((Length.Meter / Length.Millimeter), 3);
            }

            // A negative helper gives 0; otherwise DBGmax = DS·√helper. Example: a helper of 0.64
            // gives 0.8·DS.
            dDBGmax = dFirstHelpParam < 0 ? 0 : dDS * Math.Sqrt(dFirstHelpParam);
            double dDB = JournalBoreDiameter;
            // A bore at or above DBGmax adds two warnings; when DBGmax is 0 any bore, even 0,
            // triggers them. Like the fretting flag, the bore flag is never reset to false.
            if (dDB >= dDBGmax)
            {
                isBoreDiamProblem = true;
                paramList = new ParameterList();
                paramList.ParameterName = Utility.Shrinkfit_Warning_Display;
                paramList.Notation = "The journal bore diameter exceeds the max. permissible value to avoid plasticity in the journal";
                paramList.Status = "-";
                warningsList.Add(paramList);
                paramList = new ParameterList();
                paramList.ParameterName = Utility.Shrinkfit_Warning_Display;
                paramList.Notation = "Zmin and Zmax have to be established based on FEM calculations due to multizone problems";
                paramList.Status = "-";
                warningsList.Add(paramList);
            }

            // Ratios of shrink diameter to web diameter and of bore to shrink diameter, each 0
            // when its divisor is 0.
            dQA = dDW == 0 ? 0 : dDS / dDW;
            dQS = dDS == 0 ? 0 : dDB / dDS;
            double E = EM;

            // Zmin1 = σY_web·DS/E times the unit ratio, 0 when E is 0.
            dZmin1 = E == 0 ? 0 : (yield2 * dDS / E * (Length.Meter / Length.Millimeter));

            double dFirstHelpParam2;
            // Zmin2 is 0 when either ratio squared equals 1 or a divisor is zero.
            if (Math.Pow(dQA, 2) == 1 || Math.Pow(dQS, 2) == 1 || my == 0 || E == 0 || dDS == 0 || dLS == 0)
            {
                dZmin2 = 0;
            }
            else
            {
                // Zmin2 = 4000·SR·MTmax·(1 − QA²QS²)/(μπE·DS·LS·(1 − QA²)(1 − QS²)), with DS and
                // LS each scaled by the unit ratio.
                dFirstHelpParam2 = 1 - Math.Pow(dQA, 2) * Math.Pow(dQS, 2);
                dZmin2 = 4000 * dSR * dMTMax * dFirstHelpParam2 / (my * Math.PI * E * dDS * (Length.Meter / Length.Millimeter)
                    * dLS * (Length.Meter / Length.Millimeter)
                    * (1 - Math.Pow(dQA, 2)) * (1 - Math.Pow(dQS, 2)));
            }
            // The plastic limit torque scales MTmax by Zmin1/Zmin2 only when Zmin1 > Zmin2 > 0;
            // otherwise the caller's value stays. Example: 0.3, 0.2 and 1000000 give 1500000.
            if (dZmin1 > dZmin2 && dZmin2 > 0)
            {
                dMTmaxPlasticLimit = dZmin1 / dZmin2 * dMTMax;
            }

            dZmax = dDS * (yield2 / E + 0.0008);
        }

        #endregion

        #region Dialog and array helpers

        /// <summary>
        /// Gives the dialog the title, OK and Cancel buttons, a fixed size and a start position
        /// centred on its owner.
        /// </summary>
        public static void SetModalDialog(IModalDialog dlg, string title)
        {
            dlg.Title = title;
            dlg.AddOKButton();
            dlg.AddCancelButton();
            dlg.ResizeMode = ResizeMode.NoResize;
            dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// Sets every element to 0 in place; the ref does not change which array is used, and a
        /// null array throws.
        /// </summary>
        public static void Initialize(ref double[] arrary)
        {
            for (int i = 0; i < arrary.Length; i++)
            {
                arrary[i] = 0;
            }
        }

        #endregion

        #region Allowable stresses for torsional vibration calculation

        /// <summary>
        /// Computes IACS allowable alternating torsional stresses for the crankpin fillet, journal
        /// fillet and crankpin oil bore by solving each criterion for the torsional stress at the
        /// minimum safety factor; a result is set only when the current Q factor already exceeds
        /// that minimum.
        /// </summary>
        public static void CalculateNominalAllowableStressesForTvcCIMAC(bool isFourStroke, bool isSemiBuilt, double dSigmaDWH_CIMAC, double dSigmaDWG_CIMAC,
            double dSigmaDWOH_CIMAC, double sigmaBH, double AlphaT, double sigmaBG, double betaT, double sigmaBO, double gammaT,
            double dQH_CIMAC, double dQG_CIMAC, double dQOH_CIMAC, ref double dTauHAllowable, ref double dTauGAllowable, ref double dTauOHAllowable)
        {
            // All three results start at 0 and stay 0 when their conditions fail.
            dTauHAllowable = 0;
            dTauGAllowable = 0;
            dTauOHAllowable = 0;

            double dDELTACON;
            if (isFourStroke)
            {
                dDELTACON = 10;
            }
            else
            {
                dDELTACON = 30;
            }

            // Torsion budget from the von Mises form, ((σDW/S)² − (σ + Δ)²)/3, giving an allowable
            // stress of √budget/α. Example: σDW 240, σ 50, Δ 10, α 1.5 give (208.7² − 60²)/3 ≈
            // 13318, √ ≈ 115.4, so about 76.9.
            double dHelp = (Math.Pow(dSigmaDWH_CIMAC / Utility.SafetyFactor_CIMAC, 2) - Math.Pow(sigmaBH + dDELTACON, 2)) / 3;
            if (Utility.SafetyFactor_CIMAC < dQH_CIMAC && dHelp >= 0 && AlphaT != 0)
            {
                dTauHAllowable = Math.Sqrt(dHelp) / AlphaT;
            }

            // The journal uses the journal strength and bending stress and is skipped for
            // semi-built shafts.
            dHelp = (Math.Pow(dSigmaDWG_CIMAC / Utility.SafetyFactor_CIMAC, 2) - Math.Pow(sigmaBG + dDELTACON, 2)) / 3;
            if (!isSemiBuilt && Utility.SafetyFactor_CIMAC < dQG_CIMAC && dHelp >= 0 && betaT != 0)
            {
                dTauGAllowable = Math.Sqrt(dHelp) / betaT;
            }

            // Solving the oil bore form for τ/σ at σDW/S gives ((3σDW/(2Sσ) − 0.5)² − 1)·4/9 for
            // the squared ratio, and the allowable stress is σ/γT·√ of it. A zero bending stress
            // gives 0 and no result.
            dHelp = sigmaBO == 0 ? 0 : (Math.Pow(3 * dSigmaDWOH_CIMAC / Utility.SafetyFactor_CIMAC / 2 / sigmaBO - 0.5, 2) - 1) * 4 / 9;
            if (Utility.SafetyFactor_CIMAC < dQOH_CIMAC && dHelp >= 0 && gammaT != 0)
            {
                dTauOHAllowable = sigmaBO / gammaT * Math.Sqrt(dHelp);
            }
        }

        #endregion

        #region Enums

        /// <summary>
        /// Enum members carry explicit numbers; each has Description and ParameterDescription
        /// attributes with the same caption.
        /// </summary>
        public enum CrankShaftType
        {
            [Description("Solid forged")]
            [ParameterDescription(DisplayName = "Solid forged")]
            SolidForged = 0,
            [Description("Semibuilt")]
            [ParameterDescription(DisplayName = "Semibuilt")]
            SemiBuilt = 1,
        }

        public enum EngineConstruction
        {
            [Description("Trunk piston engine")]
            [ParameterDescription(DisplayName = "Trunk piston engine")]
            TrunkPistonEngine = 0,
            [Description("Crosshead")]
            [ParameterDescription(DisplayName = "Crosshead")]
            Crosshead = 1,
        }

        public enum EngineCylinderConfiguration
        {
            [Description("Inline")]
            [ParameterDescription(DisplayName = "Inline")]
            InLine = 0,
            [Description("Vee")]
            [ParameterDescription(DisplayName = "Vee")]
            Vee = 1,
        }

        public enum EngineFiringIntervals
        {
            [Description("Even")]
            [ParameterDescription(DisplayName = "Even")]
            EngineEqual = 0,
            [Description("Uneven")]
            [ParameterDescription(DisplayName = "Uneven")]
            EngineUnequal = 1,
        }

        /// <summary>
        /// Only FourStroke changes the stroke count in
        /// CN41_3_Jan2009_CalculateTheoreticalPressures; any other value counts as two-stroke
        /// there.
        /// </summary>
        public enum EngineType
        {
            [Description("Two stroke")]
            [ParameterDescription(DisplayName = "Two stroke")]
            TwoStroke = 0,
            [Description("Four stroke")]
            [ParameterDescription(DisplayName = "Four stroke")]
            FourStroke = 1,
        }

        /// <summary>
        /// Ordered from nearest to farthest; AdjustFilletStrengthDueToBearingSurfaceTreatedOnly
        /// cuts fillet strengths by 20, 12, 6 and 0 % for these four values.
        /// </summary>
        public enum OilHoleTransitionZone
        {
            [ParameterDescription(DisplayName = "0 to 1.0 of max hardening depth")]
            ZeroToOne = 0,
            [ParameterDescription(DisplayName = "1.0 to 2.0 of max hardening depth")]
            OneToTwo = 1,
            [ParameterDescription(DisplayName = "2.0 to 3.0 of max hardening depth")]
            TwoToThree = 2,
            [ParameterDescription(DisplayName = "More than 3.0 of max hardening depth")]
            MoreThanThree = 3,
        }

        public enum ProductionMethod
        {
            [Description("Continuous grain flow forged")]
            [ParameterDescription(DisplayName = "Continuous grain flow forged")]
            ContinuousGrainFlowForged = 0,
            [Description("Free form forged")]
            [ParameterDescription(DisplayName = "Free form forged")]
            FreeFormForged = 1,
            [Description("Slab forged, form cut and twisted")]
            [ParameterDescription(DisplayName = "Slab forged, form cut and twisted")]
            SlabForged = 2,
            [Description("Cast steel")]
            [ParameterDescription(DisplayName = "Cast steel")]
            CastSteel = 3,
            [Description("Clean steel, cgf and free form forging")]
            [ParameterDescription(DisplayName = "Clean steel, cgf and free form forging")]
            CleanSteelFreeFormForging = 4,
            [Description("Clean steel, slab forging")]
            [ParameterDescription(DisplayName = "Clean steel, slab forging")]
            CleanSteelSlabForging = 5,
            [Description("Super clean forged steel")]
            [ParameterDescription(DisplayName = "Super clean forged steel")]
            SuperCleanForgedSteel = 6,
        }

        /// <summary>
        /// Only InductionHardening and NitridingGas have formulas in
        /// CalculateSurfaceFatigueStrengthForSurfaceTreatedMaterial; NoHardening keeps the value
        /// and the others set it to 0.
        /// </summary>
        public enum SurfaceHardening
        {
            [Description("No surface treatment")]
            [ParameterDescription(DisplayName = "No surface treatment")]
            NoHardening = 0,
            [Description("Induction hardening")]
            [ParameterDescription(DisplayName = "Induction hardening")]
            InductionHardening = 1,
            [Description("Nitriding")]
            [ParameterDescription(DisplayName = "Nitriding")]
            NitridingGas = 2,
            [Description("Shot peening")]
            [ParameterDescription(DisplayName = "Shot peening")]
            ShotPeening = 3,
            [Description("Stroke peening")]
            [ParameterDescription(DisplayName = "Stroke peening")]
            StrokePeening = 4,
            [Description("Cold rolling")]
            [ParameterDescription(DisplayName = "Cold rolling")]
            ColdRolling = 5,
            [Description("Ball coining")]
            [ParameterDescription(DisplayName = "Ball coining")]
            BallCoining = 6,
        }

        public enum SurfaceTreatedPart
        {
            [ParameterDescription(DisplayName = "Both crankpin and journal")]
            Both = 0,
            [ParameterDescription(DisplayName = "Only crankpin")]
            Crankpin = 1,
            [ParameterDescription(DisplayName = "Only journal")]
            Journal = 2,
        }

        public enum SurfaceTreatedPosition
        {
            [ParameterDescription(DisplayName = "Both bearing surface and fillet")]
            Both = 0,
            [ParameterDescription(DisplayName = "Only bearing surface")]
            BearingSurface = 1,
            [ParameterDescription(DisplayName = "Only fillet")]
            Fillet = 2,
        }

        #endregion
    }
}
