using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent.Results;
using System;
using System.Linq;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

/// <summary>
/// PSM - PrStiffener, supporting a rectangular plate panel on one side 
///                     and having a flange with natural bending axis
///                         (ref. CSR-H:Pt.4, Ch.4, Appendix B, Sec.3)
/// </summary>
public class PrPSM
{
    /// <summary>
    /// Ship whose applicable rules select the lower-part height limit; only the full constructor
    /// sets it, so IsLowerPart, IsLowerPartCurrent, IsLowerPartAdjacent and the two upper-surface
    /// checks need an instance built with a ship.
    /// </summary>
    private Ship _ship;

    /// <summary>
    /// Position in mm: x is measured from the aft perpendicular, and y and z are the transverse and
    /// vertical coordinates compared against the inner bottom height and the centreline.
    /// </summary>
    private double _xAPmm, _yl, _zl;
    private MEnumLevel1 _level1pos;
    private MEnumLevel2 _level2pos;

    private bool _isBelowLongBhd, _isInAftPeakTank;

    private double _yieldPSM, _yieldPlateFlange;
    private MEnumSteelType _steelTypePSM, _steelTypePlateFlange;
    private double _tensileStrengthPSM, _tensileStrengthPlateFlange;
    private string _materialNamePSM, _materialNamePlateFlange;
    /// <summary>
    /// Bending and shear spans are in metres while spacing is in mm, so any formula mixing them
    /// must convert units explicitly.
    /// </summary>
    private double _spacing, _l_bdg, _f_bdg1, _f_bdg2, _f_bdg3, _l_shr, _f_shr1, _f_shr3;
    private CCompartment _curComp;
    private CCompartment _adjComp;
    // Structual dimensions
    private double _plateFlangeThickness, _flangeThickness, _flangeBreadth, _webThickness;
    private double _equivBulbFlangeThickness, _equivBulbFlangeWidth;
    private bool _isBulb;

    // Results
    private double _b_eff; // mm
    private double _Zact; // cm3
    private double _Aact; // cm2

    /// <summary>
    /// Static deck pressure in tonnes per square metre, used only when _get_P_dls_from_loadCond
    /// does not direct it to be taken from the loading condition.
    /// </summary>
    private double _P_dls_tonperm2; // t/m2
    private bool _get_P_dls_from_loadCond;

    private double _YAtSideShellAtLCPZ_Transom = 0.0; // [mm]
    private bool _isCollisionBulkhead = false;

    private CSRHLoadScenarioEnum _selectedLoadScenario;
    private bool _runAllLoadScenarios;

    private double _y_DeckcCorner, _z_DeckcCorner;

    private double _wlBreadth_T;

    private double _zFD_FreeboardDeckHeightAtSide;

    private bool _userSpecifiedCorrAd;

    /// <summary>
    /// Corrosion additions in mm, meaningful as user input when _userSpecifiedCorrAd is true.
    /// </summary>
    private double _tc_plate, _tc_PSMweb, _tc_PSMflange;

    private double _innerBottomHeight;
    private bool _isUpperSurfaceComp;
    /// <summary>
    /// These four stay null unless given to the full constructor; null means no value was supplied,
    /// which is not the same as zero.
    /// </summary>
    private double? _alpha_BowImpact;
    private double? _beta_BowImpact;
    private double? _breadthOfBottom;
    private double? _spacingBtwWebStiffening;

    private PSMYieldingResults _yieldingResults;
    private PSMMinThickResults _minThickResults;

    public PrPSM()
    {
        // The default constructor leaves _ship null, so position methods that read ship rules
        // cannot be used until a ship-bearing instance replaces this one.
        Init();
    }

    /// <summary>
    /// Resets every field to zero, false, null or a default enum; _webThickness,
    /// _equivBulbFlangeWidth, the tensile strengths and the material names keep their language
    /// defaults here.
    /// </summary>
    private void Init()
    {
        //used to store location on the ship.
        _xAPmm = 0.0; // [mm]
        _yl = 0.0; // [mm]
        _zl = 0.0; // [mm]
        // Side and Plate are placeholders until the real position is assigned.
        _level1pos = MEnumLevel1.SIDE; // Set later..
        _level2pos = MEnumLevel2.Undefined; // Set later..

       
        _yieldPSM = 0.0; // [N/mm2]
        _yieldPlateFlange = 0.0; // [N/mm2]
       
        _spacing = 0.0; // [mm]
        _l_bdg = 0.0; // [m]
        _f_bdg1 = 0.0; 
        _f_bdg2 = 0.0;
        _f_bdg3 = 0.0;
        _l_shr = 0.0; // [m]
        _f_shr1 = 0.0;
        _f_shr3 = 0.0;
        _curComp = null;
        _adjComp = null;
        _plateFlangeThickness = 0.0; // [mm]
        _flangeThickness = 0.0; // [mm]
        _flangeBreadth = 0.0; // [mm]

        _b_eff = 0.0; // mm
        _Zact = 0.0; // cm3
        _Aact = 0.0; // cm2

        _YAtSideShellAtLCPZ_Transom = 0.0;
        // Baseline is the default scenario here, while PrRuleCalculatorSettings defaults to
        // Harbour; do not assume the two agree.
        _selectedLoadScenario = CSRHLoadScenarioEnum.Baseline;
        _runAllLoadScenarios = false;
        _isCollisionBulkhead = false;
        
        _y_DeckcCorner = 0.0; // [mm]
        _z_DeckcCorner = 0.0; // [mm]
        _zFD_FreeboardDeckHeightAtSide = 0.0;
        _userSpecifiedCorrAd = false;
        _tc_plate = 0.0; // [mm]
        _tc_PSMweb = 0.0; // [mm]
        _tc_PSMflange = 0.0; // [mm]

        _steelTypePSM = MEnumSteelType.STDSTEEL;
        _steelTypePlateFlange = MEnumSteelType.STDSTEEL;
        _innerBottomHeight = 0.0;
        _wlBreadth_T = 0.0;
        _P_dls_tonperm2 = 0.0;
        _get_P_dls_from_loadCond = false;
        _equivBulbFlangeThickness = 0.0;
        _isBulb = false;
        _isBelowLongBhd = false;
        _isInAftPeakTank = false;
        _alpha_BowImpact = null;
        _beta_BowImpact = null;
        _breadthOfBottom = null;
        _spacingBtwWebStiffening = null;
        _isUpperSurfaceComp = false;
    }

    /// <summary>
    /// Copies every argument into its field without validation, so units must already match the
    /// field comments: positions and thicknesses in mm, spans in m, areas in cm2 and moduli in cm3.
    /// </summary>
    public PrPSM(Ship ship, double xAPmm, double yl, double zl, MEnumLevel1 level1pos, MEnumLevel2 level2pos, 
                    bool isBelowLongBhd, bool isInAftPeakTank,
                    double yield_PSM, MEnumSteelType steelTypePSM, double tensileStrengthPSM, string materialNamePSM,
                    double yield_plateFlange, MEnumSteelType steelTypePlateFlange, double tensileStrengthPlateFlange, string materialNamePlateFlange,
                    double spacing, 
                    double l_bdg, double f_bdg1, double f_bdg2, double f_bdg3, 
                    double l_shr, double f_shr1, double f_shr3,
                    CCompartment curComp, CCompartment adjComp, double plateFlangeThickness, double webThickness, double flangeThickness, double flangeBreadth,
                    bool isBulb, double equivBulbFlangeThickness, double equivBulbFlangeWidth,
                    double b_eff, double zact, double aact,
                    double y_DeckcCorner, double z_DeckcCorner, double wlBreadth_T,
                    double yAtSideShellAtLCPZ_Transom,
                    CSRHLoadScenarioEnum selectedLoadScenario, bool runAllLoadScenarios,
                    bool isCollisionBulkhead, double zFD_FreeboardDeckHeightAtSide,
                    bool userSpecifiedCorrAd, double tc_plate, double tc_PSMweb, double tc_PSMflange, double innerBottomHeight,
                    double P_dls_tonperm2, bool get_P_dls_from_loadCond,
                    double? alpha_bowImpact, double? beta_bowImpact, double? breathOfBottom, double? spacingBtwWebStiffening,
                    bool isUpperSurfaceComp)
    {
        _ship = ship;
        _xAPmm = xAPmm;
        _yl = yl;
        _zl = zl;
        _level1pos = level1pos;
        _level2pos = level2pos;

        _yieldPSM = yield_PSM;
        _yieldPlateFlange = yield_plateFlange;

        _steelTypePSM = steelTypePSM;
        _steelTypePlateFlange = steelTypePlateFlange;

        _tensileStrengthPSM = tensileStrengthPSM;
        _tensileStrengthPlateFlange = tensileStrengthPlateFlange;

        _materialNamePSM = materialNamePSM;
        _materialNamePlateFlange = materialNamePlateFlange;

        _spacing = spacing;
        _l_bdg = l_bdg;
        _f_bdg1 = f_bdg1;
        _f_bdg2 = f_bdg2;
        _f_bdg3 = f_bdg3;
        _l_shr = l_shr;
        _f_shr1 = f_shr1;
        _f_shr3 = f_shr3;
        _curComp = curComp;
        _adjComp = adjComp;
        _plateFlangeThickness = plateFlangeThickness;
        _webThickness = webThickness;
        _flangeThickness = flangeThickness;
        _flangeBreadth = flangeBreadth;

        _b_eff = b_eff;
        _Zact = zact;
        _Aact = aact;

        _y_DeckcCorner = y_DeckcCorner;
        _z_DeckcCorner = z_DeckcCorner;

        _wlBreadth_T = wlBreadth_T;

        _YAtSideShellAtLCPZ_Transom = yAtSideShellAtLCPZ_Transom;
        _selectedLoadScenario = selectedLoadScenario;
        _runAllLoadScenarios = runAllLoadScenarios;
        _isCollisionBulkhead = isCollisionBulkhead;
        _zFD_FreeboardDeckHeightAtSide = zFD_FreeboardDeckHeightAtSide;
        _userSpecifiedCorrAd = userSpecifiedCorrAd;
        _tc_plate = tc_plate;
        _tc_PSMweb = tc_PSMweb;
        _tc_PSMflange = tc_PSMflange;

        _innerBottomHeight = innerBottomHeight;
        _P_dls_tonperm2 = P_dls_tonperm2;
        _get_P_dls_from_loadCond = get_P_dls_from_loadCond;

        _isBulb = isBulb;
        _equivBulbFlangeThickness = equivBulbFlangeThickness;
        _equivBulbFlangeWidth = equivBulbFlangeWidth;

        _isBelowLongBhd = isBelowLongBhd;
        _isInAftPeakTank = isInAftPeakTank;

        _alpha_BowImpact = alpha_bowImpact;
        _beta_BowImpact = beta_bowImpact;
        _breadthOfBottom = breathOfBottom;
        _spacingBtwWebStiffening = spacingBtwWebStiffening;
        _isUpperSurfaceComp = isUpperSurfaceComp;
    }

    /// <summary>
    /// Longitudinal position from aft perpendicular [mm]
    /// </summary>
    public double XAPmm 
    { 
        get => _xAPmm;
        set => _xAPmm = value;
    }

    /// <summary>
    /// Transverse position [mm]
    /// </summary>
    public double Yl 
    {
        get => _yl;
        set => _yl = value;
    }

    /// <summary>
    /// Vertical position [mm]
    /// </summary>
    public double Zl 
    { 
        get => _zl;
        set => _zl = value;
    }

    /// <summary>
    /// At what overall position is the stiffener.
    /// </summary>
    public MEnumLevel1 Level1pos 
    { 
        get => _level1pos;
        set => _level1pos = value;
    }

    /// <summary>
    /// Some additional position information.
    /// </summary>
    public MEnumLevel2 Level2pos 
    { 
        get => _level2pos;
        set => _level2pos = value;
    }

    public bool IsBelowLongBhd
    {
        get => _isBelowLongBhd;
        set => _isBelowLongBhd = value;
    }

    public bool IsInAftPeakTank
    {
        get => _isInAftPeakTank;
        set => _isInAftPeakTank = value;
    }
    /// <summary>
    /// length of stiffener = distance between bdgs or pillars [m]
    /// </summary>
    public double L_bdg 
    { 
        get => _l_bdg;
        set => _l_bdg = value;
    }
    /// <summary>
    /// Spacing between stiffeners and PSMs. [mm]
    /// </summary>
    public double Spacing 
    { 
        get => _spacing;
        set => _spacing = value;
    }

    /// <summary>
    /// span of shear carrying member [m]
    /// </summary>
    public double L_shr 
    { 
        get => _l_shr;
        set => _l_shr = value;
    }

    /// <summary>
    /// mean spacing of shear carrying members [m]
    /// </summary>
    public double F_shr1 
    { 
        get => _f_shr1;
        set => _f_shr1 = value;
    }

    /// <summary>
    /// spacing of longitudinals or width of primary supporting member [m]
    /// </summary>
    public double F_shr3 
    { 
        get => _f_shr3;
        set => _f_shr3 = value;
    }

    /// <summary>
    /// Pointer to the compartment on the current side of the stiffener.
    /// </summary>
    public CCompartment CurComp 
    { 
        get => _curComp;
        set => _curComp = value;
    }

    /// <summary>
    /// Pointer to the compartment on the adjecent side of the stiffener.
    /// </summary>
    public CCompartment AdjComp 
    { 
        get => _adjComp;
        set => _adjComp = value;
    }

    public double YAtSideShellAtLCPZ_Transom 
    { 
        get => _YAtSideShellAtLCPZ_Transom;
        set => _YAtSideShellAtLCPZ_Transom = value;
    }

    /// <summary>
    /// Selected load scenario
    /// </summary>
    public CSRHLoadScenarioEnum SelectedLoadScenario 
    { 
        get => _selectedLoadScenario;
        set => _selectedLoadScenario = value;
    }

    /// <summary>
    /// Run all load scenarios
    /// </summary>
    public bool RunAllLoadScenarios 
    { 
        get => _runAllLoadScenarios;
        set => _runAllLoadScenarios = value;
    }


    /// <summary>
    /// Simple support factor.
    /// </summary>
    public double F_bdg1
    {
        get => _f_bdg1;
        set => _f_bdg1 = value;
    }

    /// <summary>
    /// Fixed support factor.
    /// </summary>
    public double F_bdg2
    {
        get => _f_bdg2;
        set => _f_bdg2 = value;
    }

    /// <summary>
    /// In some instances we must support the stiffeners bending force with 
    /// transverse stiffeners.
    /// </summary>
    public double F_bdg3
    {
        get => _f_bdg3;
        set => _f_bdg3 = value;
    }

    /// <summary>
    /// the thickness of the plating on the PSMs two flanges (mind you on transverse frames there are still only one flange).
    /// </summary>
    public double PlateFlangeThickness
    {
        get => _plateFlangeThickness;
        set => _plateFlangeThickness = value;
    }

    /// <summary>
    /// Effective breadth of plating (mm)
    /// </summary>
    public double B_eff
    {
        get => _b_eff;
        set => _b_eff = value;
    }

    /// <summary>
    /// Net section modulus (cm3)
    /// </summary>
    public double Zact
    {
        get => _Zact;
        set => _Zact = value;
    }

    /// <summary>
    /// Net area of plating + flange (cm2)
    /// </summary>
    public double Aact
    {
        get => _Aact;
        set => _Aact = value;
    }

    /// <summary>
    /// Contains the actual yielding results, including the reference to their formulation.
    /// </summary>
    public PSMYieldingResults YieldingResults 
    { 
        get => _yieldingResults;
        set => _yieldingResults = value;
    }

    /// <summary>
    /// Contains the actual min thickness results, including the reference to their formulation.
    /// </summary>
    public PSMMinThickResults MinThickResults 
    { 
        get => _minThickResults;
        set => _minThickResults = value;
    }

    public bool IsCollisionBulkhead 
    { 
        get => _isCollisionBulkhead;
        set => _isCollisionBulkhead = value;
    }

    /// <summary>
    /// the thickness of the PSMs flange.
    /// </summary>
    public double FlangeThickness
    {
        get => _flangeThickness;
        set => _flangeThickness = value;
    }

    /// <summary>
    /// the breadth of the PSMs flange
    /// </summary>
    public double FlangeBreadth
    {
        get => _flangeBreadth;
        set => _flangeBreadth = value;
    }

    public double ZFD_FreeboardDeckHeightAtSide 
    { 
        get => _zFD_FreeboardDeckHeightAtSide;
        set => _zFD_FreeboardDeckHeightAtSide = value;
    }

    /// <summary>
    /// the thickness of the PSMs web.
    /// </summary>
    public double WebThickness
    {
        get => _webThickness;
        set => _webThickness = value;
    }

    /// <summary>
    /// Inner bottom height.
    /// </summary>
    public double InnerBottomHeight
    {
        get => _innerBottomHeight;
        set => _innerBottomHeight = value;
    }

    /// <summary>
    /// Y position of deck corner on starboard side based on ZActDeckcCorner.
    /// </summary>
    public double Y_DeckcCorner 
    { 
        get => _y_DeckcCorner;
        set => _y_DeckcCorner = value;
    }

    /// <summary>
    /// Z position of deck corner on starboard side based on ZActDeckcCorner.
    /// </summary>
    public double Z_DeckcCorner 
    { 
        get => _z_DeckcCorner;
        set => _z_DeckcCorner = value;
    }

    /// <summary>
    /// Breadth of T parallell to baseline
    /// </summary>
    public double WlBreadth_T 
    { 
        get => _wlBreadth_T;
        set => _wlBreadth_T = value;
    }


    /// <summary>
    /// Static tank deck pressure
    /// </summary>
    public double P_dls_tonperm2 
    { 
        get => _P_dls_tonperm2;
        set => _P_dls_tonperm2 = value;
    }


    /// <summary>
    /// Flag to determine is P_dls is to be used.
    /// </summary>
    public bool Get_P_dls_from_loadCond 
    { 
        get => _get_P_dls_from_loadCond;
        set => _get_P_dls_from_loadCond = value;
    }

    /// <summary>
    /// (tf) - The equivalent thickness of a bulb flange.
    /// </summary>
    public double EquivBulbFlangeThickness
    {
        get => _equivBulbFlangeThickness;
        set => _equivBulbFlangeThickness = value;
    }

    /// <summary>
    /// Flags true if there is a bulb flange.
    /// </summary>
    public bool IsBulb
    {
        get => _isBulb;
        set => _isBulb = value;
    }

    /// <summary>
    /// Flag to determine if user is specifying corr add thicknesses.
    /// </summary>
    public bool UserSpecifiedCorrAd 
    { 
        get => _userSpecifiedCorrAd;
        set => _userSpecifiedCorrAd = value;
    }

    /// <summary>
    /// corrosion addition [mm] for plate material
    /// </summary>
    public double Tc_plate 
    { 
        get => _tc_plate;
        set => _tc_plate = value;
    }

    /// <summary>
    /// corrosion addition [mm] for PSM webs
    /// </summary>
    public double Tc_PSMweb 
    { 
        get => _tc_PSMweb;
        set => _tc_PSMweb = value;
    }

    /// <summary>
    /// corrosion addition [mm] for PSM flanges
    /// </summary>
    public double Tc_PSMflange 
    { 
        get => _tc_PSMflange; 
        set => _tc_PSMflange = value;
    }

    /// <summary>
    /// Flag to determine if that is the upper surface component of a deck structure
    /// </summary>
    public bool IsUpperSurfaceComp 
    { 
        get => _isUpperSurfaceComp;
        set => _isUpperSurfaceComp = value;
    }

    #region Material properties
    public double YieldPSM 
    { 
        get => _yieldPSM;
        set => _yieldPSM = value;
    }

    public double YieldPlateFlange 
    { 
        get => _yieldPlateFlange;
        set => _yieldPlateFlange = value;
    }

    public MEnumSteelType SteelTypePSM 
    { 
        get => _steelTypePSM;
        set => _steelTypePSM = value;
    }

    public MEnumSteelType SteelTypePlateFlange 
    { 
        get => _steelTypePlateFlange;
        set => _steelTypePlateFlange = value;
    }

    public double TensileStrengthPSM 
    { 
        get => _tensileStrengthPSM;
        set => _tensileStrengthPSM = value;
    }

    public double TensileStrengthPlateFlange 
    { 
        get => _tensileStrengthPlateFlange;
        set => _tensileStrengthPlateFlange = value;
    }

    public string MaterialNamePSM 
    { 
        get => _materialNamePSM;
        set => _materialNamePSM = value;
    }

    public string MaterialNamePlateFlange 
    { 
        get => _materialNamePlateFlange; 
        set => _materialNamePlateFlange = value;
    }

    /// <summary>
    /// The equivalent width of a bulb flange.
    /// </summary>
    public double EquivBulbFlangeWidth
    {
        get => _equivBulbFlangeWidth;
        set => _equivBulbFlangeWidth = value;
    }
    #endregion //Material properties

    /// <summary>
    /// alpha, bow impact angle [deg] for global structure FE-ananlysis.
    /// See formula for P_bow in CSR fig. 1 and 2 in Ch.4 Sec.1
    /// </summary>
    public double? Alpha_BowImpact 
    { 
        get => _alpha_BowImpact;
        set => _alpha_BowImpact = value;
    }

    /// <summary>
    /// beta, design vessel speed dependent angle [deg] for global structure FE-ananlysis.
    /// See formula for P_bow in CSR fig. 1 and 2 in Ch.4 Sec.1
    /// </summary>
    public double? Beta_BowImpact 
    { 
        get => _beta_BowImpact;
        set => _beta_BowImpact = value;
    }

    /// <summary>
    /// Breadth of bottom used for keel and longitudinal girders.
    /// </summary>
    public double? BreadthOfBottom 
    { 
        get => _breadthOfBottom;
        set => _breadthOfBottom = value;
    }

    /// <summary>
    /// The spacing between PSM webs.
    /// If for instance there is a double bottom construction with 1 bottom girder supporing bottom stiffeners.
    /// </summary>
    public double? SpacingBtwWebStiffening 
    { 
        get => _spacingBtwWebStiffening;
        set => _spacingBtwWebStiffening = value;
    }


    /// <summary>
    /// Is lower part of structure. See CSR Pt.1 Ch.1 Sec.3 2.7 vessels in third characteristic head
    /// or Pt.1 Ch.1 Sec.3 2.6 for less then 90 m ships, space below 3.0 m from innerbottom. (pt.3 Ch.2 Sec.9 3.1 Note 1).
    /// Also, for ships of class 1C units excelding 3.0 m lower hold depth (lower part of hold space) (CSR - TB 1/1.4.1 & Table 1/Page 12).
    /// </summary>
    /// <returns></returns>
    public bool IsLowerPartCurrent()
    {
        bool lowerPart = false;
        // The compartment type is resolved each call from ship and compartment, so only
        // double-bottom and double-side compartment types can count as a lower part.
        CSRCompartmentTypeEnum type = (new DNVRV5CompartmentData(_ship, _curComp, false)).Type;
        switch (type)
        {
            case CSRCompartmentTypeEnum.DoubleBottomTank:
            case CSRCompartmentTypeEnum.DoubleBottom:
            case CSRCompartmentTypeEnum.DBWS:
            case CSRCompartmentTypeEnum.DBIsolated:
            case CSRCompartmentTypeEnum.DoubleSide:
                // The vertical test always uses the member's own z, not a compartment height.
                lowerPart = IsLowerPart(_zl);
                break;
        }

        return lowerPart;
    }

    /// <summary>
    /// Is lower part of structure. See CSR Pt.1 Ch.1 Sec.3 2.7 vessels in third characteristic head
    /// or Pt.1 Ch.1 Sec.3 2.6 for less then 90 m ships, space below 3.0 m from innerbottom. (pt.3 Ch.2 Sec.9 3.1 Note 1).
    /// Also, for ships of class 1C units excelding 3.0 m lower hold depth (lower part of hold space) (CSR - TB 1/1.4.1 & Table 1/Page 12).
    /// </summary>
    /// <returns></returns>
    public bool IsLowerPartAdjacent()
    {
        bool lowerPart = false;
        // Same rule as IsLowerPartCurrent but classified by the adjacent compartment; the height
        // still comes from this member's z.
        CSRCompartmentTypeEnum type = (new DNVRV5CompartmentData(_ship, _adjComp, false)).Type;
        switch (type)
        {
            case CSRCompartmentTypeEnum.DoubleBottomTank:
            case CSRCompartmentTypeEnum.DoubleBottom:
            case CSRCompartmentTypeEnum.DBWS:
            case CSRCompartmentTypeEnum.DBIsolated:
            case CSRCompartmentTypeEnum.DoubleSide:
                lowerPart = IsLowerPart(_zl);
                break;
        }

        return lowerPart;
    }

    /// <summary>
    /// Checks if the PSM z position is lower than 1.5 m (3.0 m for some grab loading notations) above the inner bottom.
    /// </summary>
    /// <param name="z"></param>
    /// <returns></returns>
    public bool IsLowerPart(double z)
    {
        //We work in meters here.
        double baseH = _innerBottomHeight;

        double lpLimit = 1.5; // m
        // The limit is raised to 3.0 m only when either rule set applies and grab-loading notation
        // type One is set; every other case keeps 1.5 m.
        if (_ship.ApplicableRules.IsGALRETO || _ship.ApplicableRules.IsOBBEBEX_Offshore)
        {
            if (_ship.ApplicableRules.GrabLoadingNotation == GrabLoadingIBxTypes.Types.IB1)
            {
                lpLimit = 3.0; // m
            }
        }

        // The 0.0005 m tolerance means a member exactly at the limit, or within half a millimetre
        // of it, is not counted as a lower part.
        return (((z - baseH)/1000.0) < lpLimit - 0.0005); // [m]
    }

    /// <summary>
    /// Checks if the PSM is an uppper surface component, then returns TRUE if the current comp belongs 
    /// to the deck structure.
    /// </summary>
    /// <returns></returns>
    public bool IsUpperSurfaceOfDeckCurComp()
    {
        // A null compartment or a member not flagged as an upper-surface component returns false
        // without classifying anything.
        if (_isUpperSurfaceComp && _curComp != null)
        {
            CSRCompartmentTypeEnum type = (new DNVRV5CompartmentData(_ship, _curComp, false)).Type;
            // Double-side skin and DBWS count as deck structure here alongside the deck types.
            if ((type == CSRCompartmentTypeEnum.DECKAREA) || (type == CSRCompartmentTypeEnum.FREEBOARDDECK) ||
                    (type == CSRCompartmentTypeEnum.NONSTRENGTHDECK) || (type == CSRCompartmentTypeEnum.REGULARTWEENDECK) ||
                        (type == CSRCompartmentTypeEnum.DoubleSide) || (type == CSRCompartmentTypeEnum.DBWS))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks if the PSM is an uppper surface component, then returns TRUE if the adj. comp belongs 
    /// to the deck structure.
    /// </summary>
    /// <returns></returns>
    public bool IsUpperSurfaceOfDeckAdjComp()
    {
        if (_isUpperSurfaceComp && _adjComp != null)
        {
            CSRCompartmentTypeEnum type = (new DNVRV5CompartmentData(_ship, _adjComp, false)).Type;
            if ((type == CSRCompartmentTypeEnum.DECKAREA) || (type == CSRCompartmentTypeEnum.FREEBOARDDECK) ||
                    (type == CSRCompartmentTypeEnum.NONSTRENGTHDECK) || (type == CSRCompartmentTypeEnum.REGULARTWEENDECK) ||
                    (type == CSRCompartmentTypeEnum.DoubleSide) || (type == CSRCompartmentTypeEnum.DBWS))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True if the position of the PSM is on the side.
    /// </summary>
    public bool IsSide => PcUtils.IsSide(Level1pos, MEnumLevel2.Undefined);

    /// <summary>
    /// True if the position of the PSM is on the superstructure side.
    /// </summary>
    public bool IsSuperstructureSide => PcUtils.IsSuperstructureSide(Level1pos, MEnumLevel2.Undefined);

    public bool IsSheerStrake => PcUtils.IsSheerStrake(Level1pos, MEnumLevel2.Undefined);

    public bool IsBottom => PcUtils.IsBottom(Level1pos, MEnumLevel2.Undefined);

    /// <summary>
    /// True if the location of the PSM is on the bilge.
    /// </summary>
    public bool IsBilge => PcUtils.IsBilge(Level1pos, MEnumLevel2.Undefined);



    public bool IsSideStringer => PcUtils.IsSideStringer(Level1pos, Level2pos);

    public bool IsTransverseWebFrame => PcUtils.IsTransverseWebFrame(Level2pos);

    public bool IsBottomFloor => PcUtils.IsBottomFloor(Level2pos);
    /// <summary>
    /// The centreline girder is any double-bottom girder with |y| under 0.1 mm; others fall into
    /// IsOtherBottomGirder, so the two are mutually exclusive.
    /// </summary>
    public bool IsDoubleBottomCenterlineGirder => PcUtils.IsDoubleBottomGirder(Level1pos, Level2pos) && Math.Abs(Yl) < 0.1;

    public bool IsOtherBottomGirder => !IsDoubleBottomCenterlineGirder && PcUtils.IsOtherBottomGirder(Level1pos, Level2pos);

    /// <summary>
    /// Check whether cur- or adj.comp belongs to a compartment type, which — as specified
    /// in CSR-H and CSR-B&T — should be included in the PSM section modulus calculation.
    /// </summary>
    /// <param name="compartmentTypes"></param>
    /// <returns></returns>
    public bool IsPSMSupporting(params CSRCompartmentTypeEnum[] compartmentTypes)
    {
        // True if either side matches; an empty array always returns false.
        if (compartmentTypes.Contains((CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(CurComp)) ||
            compartmentTypes.Contains((CSRCompartmentTypeEnum)CompartmentsDSF.GetCSISCompartmentCSRType(AdjComp)))
        {
            return true;
        }

        return false;
    }
}
