/*
 * Holds the data objects for a Puls calculation and exposes each of their properties to a rule
 * interface through RuleInterfaceVisible attributes, each giving an interface name and type
 * string. PulsCalculationMessages pairs a panel name with error and warning text. S3Element is a
 * flat record of panel geometry, stiffener layout, material, loads, check results and status
 * codes. Every property is a plain get/set over one private field, with no validation or derived
 * values. Enum-backed fields are cast to int in both directions, and each new S3Element takes its
 * number from a static counter.
 */
namespace GALDALOR.ShipRules.Common.Puls;

using System;
using System.Collections.Generic;


using GALDALOR.ShipRules.Common;

/// <summary>
/// One message record per panel, with three string properties. It is serializable, and the
/// attribute exposes it to the rule interface with the type string "object".
/// </summary>
[Serializable]
[RuleInterfaceVisible("PulsCalculationMessagesInterface", "object", false, "PulsCalculationMessages")]
public class PulsCalculationMessages
{
    #region Private variables
    /// <summary>
    /// All three fields start as string.Empty, so a fresh instance never returns null. The setters
    /// accept null, so that holds only until a caller assigns it.
    /// </summary>
    private string _panelName = string.Empty;
    private string _error = string.Empty;
    private string _warning = string.Empty;
    #endregion

    #region Properties
    /// <summary>
    /// Ties a message to a panel only by its name string. Nothing here checks that an S3Element
    /// with the same PanelName exists.
    /// </summary>
    [RuleInterfaceVisible("PanelName", "string", false, "Reference to S3/U3 element")]
    public string PanelName
    {
        get { return _panelName; }
        set { _panelName = value; }
    }

    /// <summary>
    /// Error and Warning are independent strings, so one record can carry both, either, or neither.
    /// </summary>
    [RuleInterfaceVisible("Error", "string", false, "Error message")]
    public string Error
    {
        get { return _error; }
        set { _error = value; }
    }

    [RuleInterfaceVisible("Warning", "string", false, "Warning message")]
    public string Warning
    {
        get { return _warning; }
        set { _warning = value; }
    }

    #endregion
}

/// <summary>
/// Adds no members or attributes to List&lt;PulsCalculationMessages&gt;. Adding, ordering and
/// duplicates behave exactly as in the base list.
/// </summary>
public class ListPulsCalculationMessages : List<PulsCalculationMessages>
{
}

/// <summary>
/// Every value is stored in its own field, and the properties below only copy values in and out.
/// Nothing in this class computes one value from another.
/// </summary>
[Serializable]
[RuleInterfaceVisible("S3ElementInterface", "object", false, "S3Element")]
public class S3Element
{
    #region Public variables/Enumerations
    /// <summary>
    /// Shared by all instances and incremented in every constructor call. It is public, so any code
    /// that writes to it changes the numbers later instances receive.
    /// </summary>
    public static int NumInstances;

    /// <summary>
    /// The -1 initializer runs before the constructor body, which always overwrites it. An instance
    /// built through the constructor never keeps -1.
    /// </summary>
    public int No = -1;
    #endregion

    #region Private variables
    private int _Id;
    private string _panelName;
    private int _loadCaseID;
    /// <summary>
    /// Declared public in the private region and has no property or attribute. It is therefore the
    /// only panel value here that is not exposed through RuleInterfaceVisible.
    /// </summary>
    public double PanelOrientation;
    private double _PlateThickness;
    private double _PanelLength;
    private double _PanelWidth;
    private double _WebThickness;
    private double _FlangeWidth;
    private double _FlangeThickness;
    private double _FlangeEccentricity;
    private int _NumberOfStiffeners;
    private double _StiffenerSpacing;
    private int _NoSecondaryStiffeners;
    /// <summary>
    /// Stored as an enum but exposed as int through StiffenerType, so rule code works with the
    /// numeric value.
    /// </summary>
    private EnumStiffenerTypeConst _StiffenerType;
    private double _StiffenerHeight;
    /// <summary>
    /// Exposed under the interface name InPlaneSupport, not under the field's own name.
    /// </summary>
    private EnumMembraneBound _MembraneBound;
    private int _UserImperfections;
    private double _ImperfectionPlate;
    private double _ImperfectionStiffener;
    private double _ImperfectionStiffenerTilt;
    private double _StiffenerTiltAngle;
    /// <summary>
    /// Exposed as StiffenerBoundary, the primary counterpart of SecondaryStiffenerBoundary.
    /// </summary>
    private EnumPrimStiffBound _PrimStiffBound;

    private double _SecStiffenerHeight;

    private double _SecFlangeEccentricity;
    private double _SecFlangeWidth;
    private double _SecFlangeThickness;
    private double _SecWebThickness;

    private double _EModule;
    private double _PoissonsRatio;
    private double _SigYieldPlate;
    private double _SigYieldStiffener;
    private double _SigUltPlate;
    private double _HazRedFactor;
    private double _HazPattern;
    private EnumMatType _MatType;
    /// <summary>
    /// _Sigma10, _Sigma20 and _Sigma20B back Sigma1, Sigma21 and Sigma22. The field and property
    /// names differ, so search by property name.
    /// </summary>
    private double _Sigma10;
    private double _Sigma20;
    private double _Sigma20B;
    private double _Tau120;
    private double _Pressure;
    /// <summary>
    /// An int rather than a bool, so any integer can be stored. The class gives no value a meaning.
    /// </summary>
    private int _PurePressure;
    private EnumStiffenerTypeConst _SecStiffenerType;
    private EnumSecStiffenerBoundary _SecondaryStiffenerBoundary;

    /// <summary>
    /// The UC, BS, GEB and LEB groups each repeat the Sigma1, Sigma21, Sigma22 and Tau12 names used
    /// for the input stresses. UC and BS also carry a usage factor and an allowable usage.
    /// </summary>
    private double _UCSigma1;
    private double _UCSigma21;
    private double _UCSigma22;
    private double _UCTau12;
    private double _UCUsageFactor;

    private double _BSSigma1;
    private double _BSSigma21;
    private double _BSSigma22;
    private double _BSTau12;
    private double _BSUsageFactor;

    private double _GEBSigma1;
    private double _GEBSigma21;
    private double _GEBSigma22;
    private double _GEBTau12;

    private double _LEBSigma1;
    private double _LEBSigma21;
    private double _LEBSigma22;
    private double _LEBTau12;

    /// <summary>
    /// The failure mode, error code and warning code are bare ints with no enum. This class does
    /// not interpret their values.
    /// </summary>
    private int _CriticalFailureMode;
    private int _errorCode;
    private int _warningCode;
    private int _LinearCalculation;
    private double _AllowableUsageUC;
    private double _AllowableUsageBS;

    /// <summary>
    /// Each eigenvalue is exposed next to its stress group: GlobalEigenvalue before the GEB
    /// properties and LocalEigenvalue before the LEB properties.
    /// </summary>
    private double _LocalEigenvalue;
    private double _GlobalEigenvalue;

    /// <summary>
    /// Each check below is a triple of a PEnumStatus flag, a required value and an actual value.
    /// The flag is exposed as int, and nothing here compares the required and actual values to set
    /// it.
    /// </summary>
    private PEnumStatus _plateSlendernessReqOK;
    private double _plateSlendernessReq;
    private double _plateSlendernessActual;
    private PEnumStatus _plateAspectRatioReqOK;
    private double _plateAspectRatioReq;
    private double _plateAspectRatioActual;

    private PEnumStatus _webSlendernessReqOK;
    private double _webSlendernessReq;
    private double _webSlendernessActual;
    private PEnumStatus _flangeSlendernessReqOK;
    private double _flangeSlendernessReq;
    private double _flangeSlendernessActual;
    private PEnumStatus _webFlangeRatioReqOK;
    private double _webFlangeRatioReq;
    private double _webFlangeRatioActual;

    /// <summary>
    /// The secondary stiffener checks use the same triple layout as the plate and primary web and
    /// flange checks above.
    /// </summary>
    private PEnumStatus _secStiffAspectRatioReqOK;
    private double _secStiffAspectRatioReq;
    private double _secStiffAspectRatioActual;

    private PEnumStatus _secWebSlendernessReqOK;
    private double _secWebSlendernessReq;
    private double _secWebSlendernessActual;

    private PEnumStatus _secFlangeSlendernessReqOK;
    private double _secFlangeSlendernessReq;
    private double _secFlangeSlendernessActual;

    /// <summary>
    /// An int flag exposed as ReRunFlag. Nothing in this class reads or sets it apart from the
    /// property.
    /// </summary>
    private int _reRunFlag;


    #endregion
    #region Constructor(s)
    /// <summary>
    /// The counter is incremented before it is copied, so numbering starts at 1. The first instance
    /// gets No = 1 and the second gets No = 2. Other fields keep their defaults: zero numbers, a
    /// null panel name (unlike the empty strings in PulsCalculationMessages) and enums at their
    /// zero value. Assigning 0 to _LinearCalculation matches its default.
    /// </summary>
    public S3Element()
    {
        S3Element.NumInstances++;
        No = S3Element.NumInstances;
        _LinearCalculation = 0;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Separate from No. No is assigned automatically at construction, while ID stays 0 until a
    /// caller sets it.
    /// </summary>
    [RuleInterfaceVisible("ID", "int", false, "ID")]
    public int ID
    {
        get { return _Id; }
        set { _Id = value; }
    }

    /// <summary>
    /// Returns null until set, because _panelName has no initializer.
    /// </summary>
    [RuleInterfaceVisible("PanelName", "string", false, "PanelName")]
    public string PanelName
    {
        get { return _panelName; }
        set { _panelName = value; }
    }

    [RuleInterfaceVisible("LoadcaseID", "int", false, "LoadcaseID")]
    public int LoadcaseID
    {
        get { return _loadCaseID; }
        set { _loadCaseID = value; }
    }

    [RuleInterfaceVisible("PanelLength", "double", false, "PanelLength")]
    public double PanelLength
    {
        get { return _PanelLength; }
        set { _PanelLength = value; }
    }

    [RuleInterfaceVisible("StiffenerSpacing", "double", false, "StiffenerSpacing")]
    public double StiffenerSpacing
    {
        get { return _StiffenerSpacing; }
        set { _StiffenerSpacing = value; }
    }

    [RuleInterfaceVisible("PanelWidth", "double", false, "PanelWidth")]
    public double PanelWidth
    {
        get { return _PanelWidth; }
        set { _PanelWidth = value; }
    }

    [RuleInterfaceVisible("PlateThickness", "double", false, "PlateThickness")]
    public double PlateThickness
    {
        get { return _PlateThickness; }
        set { _PlateThickness = value; }
    }

    /// <summary>
    /// The interface name NoPrimaryStiffeners maps to the field _NumberOfStiffeners.
    /// </summary>
    [RuleInterfaceVisible("NoPrimaryStiffeners", "int", false, "NoPrimaryStiffeners")]
    public int NoPrimaryStiffeners
    {
        get { return _NumberOfStiffeners; }
        set { _NumberOfStiffeners = value; }
    }

    /// <summary>
    /// The casts do not validate. Setting 7 stores (EnumStiffenerTypeConst)7 even if the enum
    /// defines no such member, and the getter returns 7 again.
    /// </summary>
    [RuleInterfaceVisible("StiffenerType", "int", false, "StiffenerType")]
    public int StiffenerType
    {
        get { return (int)_StiffenerType; }
        set { _StiffenerType = (EnumStiffenerTypeConst)value; }
    }

    /// <summary>
    /// Same unchecked int-to-enum round trip as StiffenerType, here for the secondary stiffener
    /// boundary field.
    /// </summary>
    [RuleInterfaceVisible("SecondaryStiffenerBoundary", "int", false, "SecondaryStiffenerBoundary")]
    public int SecondaryStiffenerBoundary
    {
        get { return (int)_SecondaryStiffenerBoundary; }
        set { _SecondaryStiffenerBoundary = (EnumSecStiffenerBoundary)value; }
    }


    [RuleInterfaceVisible("StiffenerHeight", "double", false, "StiffenerHeight")]
    public double StiffenerHeight
    {
        get { return _StiffenerHeight; }
        set { _StiffenerHeight = value; }
    }

    [RuleInterfaceVisible("WebThickness", "double", false, "WebThickness")]
    public double WebThickness
    {
        get { return _WebThickness; }
        set { _WebThickness = value; }
    }

    [RuleInterfaceVisible("FlangeWidth", "double", false, "FlangeWidth")]
    public double FlangeWidth
    {
        get { return _FlangeWidth; }
        set { _FlangeWidth = value; }
    }

    [RuleInterfaceVisible("FlangeThickness", "double", false, "FlangeThickness")]
    public double FlangeThickness
    {
        get { return _FlangeThickness; }
        set { _FlangeThickness = value; }
    }

    [RuleInterfaceVisible("FlangeEccentricity", "double", false, "FlangeEccentricity")]
    public double FlangeEccentricity
    {
        get { return _FlangeEccentricity; }
        set { _FlangeEccentricity = value; }
    }

    /// <summary>
    /// TiltAngle is backed by _StiffenerTiltAngle. It is a different value from
    /// ImperfectionStiffenerTilt.
    /// </summary>
    [RuleInterfaceVisible("TiltAngle", "double", false, "TiltAngle")]
    public double TiltAngle
    {
        get { return _StiffenerTiltAngle; }
        set { _StiffenerTiltAngle = value; }
    }

    [RuleInterfaceVisible("NoSecondaryStiffeners", "int", false, "NoSecondaryStiffeners")]
    public int NoSecondaryStiffeners
    {
        get { return _NoSecondaryStiffeners; }
        set { _NoSecondaryStiffeners = value; }
    }

    /// <summary>
    /// From here on most attributes pass an empty description. Properties above this point repeat
    /// their name as the description.
    /// </summary>
    [RuleInterfaceVisible("SecondaryStiffenerType", "int", false, "")]
    public int SecondaryStiffenerType
    {
        get { return (int)_SecStiffenerType; }
        set { _SecStiffenerType = (EnumStiffenerTypeConst)value; }
    }

    /// <summary>
    /// The interface name StiffenerBoundary maps to _PrimStiffBound, stored as EnumPrimStiffBound.
    /// </summary>
    [RuleInterfaceVisible("StiffenerBoundary", "int", false, "")]
    public int StiffenerBoundary
    {
        get { return (int)_PrimStiffBound; }
        set { _PrimStiffBound = (EnumPrimStiffBound)value; }
    }

    [RuleInterfaceVisible("SecondaryStiffenerHeight", "double", false, "")]
    public double SecondaryStiffenerHeight
    {
        get { return _SecStiffenerHeight; }
        set { _SecStiffenerHeight = value; }
    }
    [RuleInterfaceVisible("SecondaryStiffenerWebThickness", "double", false, "")]
    public double SecondaryStiffenerWebThickness
    {
        get { return _SecWebThickness; }
        set { _SecWebThickness = value; }
    }

    [RuleInterfaceVisible("SecondaryStiffenerFlangeWidth", "double", false, "")]
    public double SecondaryStiffenerFlangeWidth
    {
        get { return _SecFlangeWidth; }
        set { _SecFlangeWidth = value; }
    }

    [RuleInterfaceVisible("SecondaryStiffenerFlangeThickness", "double", false, "")]
    public double SecondaryStiffenerFlangeThickness
    {
        get { return _SecFlangeThickness; }
        set { _SecFlangeThickness = value; }
    }



    /// <summary>
    /// The interface name keeps the short Sec prefix, while its sibling properties spell out
    /// SecondaryStiffener. Rule-side names come from the attribute's first argument exactly as
    /// written.
    /// </summary>
    [RuleInterfaceVisible("SecFlangeEccentricity", "double", false, "")]
    public double SecFlangeEccentricity
    {
        get { return _SecFlangeEccentricity; }
        set { _SecFlangeEccentricity = value; }
    }

    /// <summary>
    /// The interface name EModulus maps to the field _EModule.
    /// </summary>
    [RuleInterfaceVisible("EModulus", "double", false, "")]
    public double EModulus
    {
        get { return _EModule; }
        set { _EModule = value; }
    }

    [RuleInterfaceVisible("PoissonsRatio", "double", false, "")]
    public double PoissonsRatio
    {
        get { return _PoissonsRatio; }
        set { _PoissonsRatio = value; }
    }

    [RuleInterfaceVisible("YieldStressPlate", "double", false, "")]
    public double YieldStressPlate
    {
        get { return _SigYieldPlate; }
        set { _SigYieldPlate = value; }
    }

    [RuleInterfaceVisible("YieldStressStiffener", "double", false, "")]
    public double YieldStressStiffener
    {
        get { return _SigYieldStiffener; }
        set { _SigYieldStiffener = value; }
    }

    [RuleInterfaceVisible("SigUltPlate", "double", false, "")]
    public double SigUltPlate
    {
        get { return _SigUltPlate; }
        set { _SigUltPlate = value; }
    }

    [RuleInterfaceVisible("HazRedFactor", "double", false, "")]
    public double HazRedFactor
    {
        get { return _HazRedFactor; }
        set { _HazRedFactor = value; }
    }

    [RuleInterfaceVisible("HazPattern", "double", false, "")]
    public double HazPattern
    {
        get { return _HazPattern; }
        set { _HazPattern = value; }
    }

    /// <summary>
    /// Exposed with its own enum type and the type string "EnumMatType". Every other enum-backed
    /// property in this class is cast to int.
    /// </summary>
    [RuleInterfaceVisible("MatType", "EnumMatType", false, "")]
    public EnumMatType MatType
    {
        get { return _MatType; }
        set { _MatType = value; }
    }

    /// <summary>
    /// Sigma1 reads and writes _Sigma10, continuing the name mapping noted at the field
    /// declarations.
    /// </summary>
    [RuleInterfaceVisible("Sigma1", "double", false, "")]
    public double Sigma1
    {
        get { return _Sigma10; }
        set { _Sigma10 = value; }
    }

    [RuleInterfaceVisible("Sigma21", "double", false, "")]
    public double Sigma21
    {
        get { return _Sigma20; }
        set { _Sigma20 = value; }
    }

    [RuleInterfaceVisible("Sigma22", "double", false, "")]
    public double Sigma22
    {
        get { return _Sigma20B; }
        set { _Sigma20B = value; }
    }

    [RuleInterfaceVisible("Tau12", "double", false, "")]
    public double Tau12
    {
        get { return _Tau120; }
        set { _Tau120 = value; }
    }

    /// <summary>
    /// Pressure is a double stored alongside the PurePressure int flag. Neither property checks or
    /// adjusts the other.
    /// </summary>
    [RuleInterfaceVisible("Pressure", "double", false, "")]
    public double Pressure
    {
        get { return _Pressure; }
        set { _Pressure = value; }
    }

    [RuleInterfaceVisible("PurePressure", "int", false, "")]
    public int PurePressure
    {
        get { return _PurePressure; }
        set { _PurePressure = value; }
    }

    /// <summary>
    /// Any int is accepted and cast to EnumMembraneBound without a range check.
    /// </summary>
    [RuleInterfaceVisible("InPlaneSupport", "int", false, "")]
    public int InPlaneSupport
    {
        get { return (int)_MembraneBound; }
        set { _MembraneBound = (EnumMembraneBound)value; }
    }

    /// <summary>
    /// An int flag stored next to the three imperfection magnitudes. Nothing in this class makes
    /// those values depend on the flag.
    /// </summary>
    [RuleInterfaceVisible("UserImperfections", "int", false, "")]
    public int UserImperfections
    {
        get { return _UserImperfections; }
        set { _UserImperfections = value; }
    }

    [RuleInterfaceVisible("ImperfectionPlate", "double", false, "")]
    public double ImperfectionPlate
    {
        get { return _ImperfectionPlate; }
        set { _ImperfectionPlate = value; }
    }

    [RuleInterfaceVisible("ImperfectionStiffener", "double", false, "")]
    public double ImperfectionStiffener
    {
        get { return _ImperfectionStiffener; }
        set { _ImperfectionStiffener = value; }
    }

    [RuleInterfaceVisible("ImperfectionStiffenerTilt", "double", false, "")]
    public double ImperfectionStiffenerTilt
    {
        get { return _ImperfectionStiffenerTilt; }
        set { _ImperfectionStiffenerTilt = value; }
    }

    /// <summary>
    /// The UC result group starts here. Each stress result property mirrors an input stress name
    /// with a UC prefix.
    /// </summary>
    [RuleInterfaceVisible("UCSigma1", "double", false, "")]
    public double UCSigma1
    {
        get { return _UCSigma1; }
        set { _UCSigma1 = value; }
    }

    [RuleInterfaceVisible("UCSigma21", "double", false, "")]
    public double UCSigma21
    {
        get { return _UCSigma21; }
        set { _UCSigma21 = value; }
    }

    [RuleInterfaceVisible("UCSigma22", "double", false, "")]
    public double UCSigma22
    {
        get { return _UCSigma22; }
        set { _UCSigma22 = value; }
    }

    [RuleInterfaceVisible("UCTau12", "double", false, "")]
    public double UCTau12
    {
        get { return _UCTau12; }
        set { _UCTau12 = value; }
    }

    /// <summary>
    /// The usage factor and its allowable value are stored next to each other. This class does not
    /// compare them or derive any pass or fail status from them.
    /// </summary>
    [RuleInterfaceVisible("UCUsageFactor", "double", false, "")]
    public double UCUsageFactor
    {
        get { return _UCUsageFactor; }
        set { _UCUsageFactor = value; }
    }

    [RuleInterfaceVisible("AllowableUsageUC", "double", false, "")]
    public double AllowableUsageUC
    {
        get { return _AllowableUsageUC; }
        set { _AllowableUsageUC = value; }
    }

    /// <summary>
    /// The BS result group repeats the UC layout: four stresses, a usage factor and an allowable
    /// usage.
    /// </summary>
    [RuleInterfaceVisible("BSSigma1", "double", false, "")]
    public double BSSigma1
    {
        get { return _BSSigma1; }
        set { _BSSigma1 = value; }
    }

    [RuleInterfaceVisible("BSSigma21", "double", false, "")]
    public double BSSigma21
    {
        get { return _BSSigma21; }
        set { _BSSigma21 = value; }
    }

    [RuleInterfaceVisible("BSSigma22", "double", false, "")]
    public double BSSigma22
    {
        get { return _BSSigma22; }
        set { _BSSigma22 = value; }
    }

    [RuleInterfaceVisible("BSTau12", "double", false, "")]
    public double BSTau12
    {
        get { return _BSTau12; }
        set { _BSTau12 = value; }
    }

    [RuleInterfaceVisible("BSUsageFactor", "double", false, "")]
    public double BSUsageFactor
    {
        get { return _BSUsageFactor; }
        set { _BSUsageFactor = value; }
    }

    [RuleInterfaceVisible("AllowableUsageBS", "double", false, "")]
    public double AllowableUsageBS
    {
        get { return _AllowableUsageBS; }
        set { _AllowableUsageBS = value; }
    }

    /// <summary>
    /// The int is cast straight to PEnumStatus, so values outside the enum's defined members are
    /// kept unchanged.
    /// </summary>
    [RuleInterfaceVisible("PlateSlendernessReqOK", "int", false, "")]
    public int PlateSlendernessReqOK
    {
        get { return (int)_plateSlendernessReqOK; }
        set { _plateSlendernessReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("PlateSlendernessReq", "double", false, "")]
    public double PlateSlendernessReq
    {
        get { return _plateSlendernessReq; }
        set { _plateSlendernessReq = value; }
    }

    [RuleInterfaceVisible("PlateSlendernessActual", "double", false, "")]
    public double PlateSlendernessActual
    {
        get { return _plateSlendernessActual; }
        set { _plateSlendernessActual = value; }
    }

    /// <summary>
    /// Follows the same status, required and actual triple as the plate slenderness check.
    /// </summary>
    [RuleInterfaceVisible("PlateAspectRatioReqOK", "int", false, "")]
    public int PlateAspectRatioReqOK
    {
        get { return (int)_plateAspectRatioReqOK; }
        set { _plateAspectRatioReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("PlateAspectRatioReq", "double", false, "")]
    public double PlateAspectRatioReq
    {
        get { return _plateAspectRatioReq; }
        set { _plateAspectRatioReq = value; }
    }

    [RuleInterfaceVisible("PlateAspectRatioActual", "double", false, "")]
    public double PlateAspectRatioActual
    {
        get { return _plateAspectRatioActual; }
        set { _plateAspectRatioActual = value; }
    }

    /// <summary>
    /// The web, flange and web-flange ratio checks each keep their own status flag. No property
    /// sets one flag from another.
    /// </summary>
    [RuleInterfaceVisible("WebSlendernessReqOK", "int", false, "")]
    public int WebSlendernessReqOK
    {
        get { return (int)_webSlendernessReqOK; }
        set { _webSlendernessReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("WebSlendernessReq", "double", false, "")]
    public double WebSlendernessReq
    {
        get { return _webSlendernessReq; }
        set { _webSlendernessReq = value; }
    }

    [RuleInterfaceVisible("WebSlendernessActual", "double", false, "")]
    public double WebSlendernessActual
    {
        get { return _webSlendernessActual; }
        set { _webSlendernessActual = value; }
    }

    [RuleInterfaceVisible("FlangeSlendernessReqOK", "int", false, "")]
    public int FlangeSlendernessReqOK
    {
        get { return (int)_flangeSlendernessReqOK; }
        set { _flangeSlendernessReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("FlangeSlendernessReq", "double", false, "")]
    public double FlangeSlendernessReq
    {
        get { return _flangeSlendernessReq; }
        set { _flangeSlendernessReq = value; }
    }

    [RuleInterfaceVisible("FlangeSlendernessActual", "double", false, "")]
    public double FlangeSlendernessActual
    {
        get { return _flangeSlendernessActual; }
        set { _flangeSlendernessActual = value; }
    }

    [RuleInterfaceVisible("WebFlangeRatioReqOK", "int", false, "")]
    public int WebFlangeRatioReqOK
    {
        get { return (int)_webFlangeRatioReqOK; }
        set { _webFlangeRatioReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("WebFlangeRatioReq", "double", false, "")]
    public double WebFlangeRatioReq
    {
        get { return _webFlangeRatioReq; }
        set { _webFlangeRatioReq = value; }
    }

    [RuleInterfaceVisible("WebFlangeRatioActual", "double", false, "")]
    public double WebFlangeRatioActual
    {
        get { return _webFlangeRatioActual; }
        set { _webFlangeRatioActual = value; }
    }

    /// <summary>
    /// The secondary stiffener checks start here with the aspect ratio, again as a status, required
    /// and actual triple.
    /// </summary>
    [RuleInterfaceVisible("SecStiffAspectRatioReqOK", "int", false, "")]
    public int SecStiffAspectRatioReqOK
    {
        get { return (int)_secStiffAspectRatioReqOK; }
        set { _secStiffAspectRatioReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("SecStiffAspectRatioReq", "double", false, "")]
    public double SecStiffAspectRatioReq
    {
        get { return _secStiffAspectRatioReq; }
        set { _secStiffAspectRatioReq = value; }
    }

    [RuleInterfaceVisible("SecStiffAspectRatioActual", "double", false, "")]
    public double SecStiffAspectRatioActual
    {
        get { return _secStiffAspectRatioActual; }
        set { _secStiffAspectRatioActual = value; }
    }

    [RuleInterfaceVisible("SecWebSlendernessReqOK", "int", false, "")]
    public int SecWebSlendernessReqOK
    {
        get { return (int)_secWebSlendernessReqOK; }
        set { _secWebSlendernessReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("SecWebSlendernessReq", "double", false, "")]
    public double SecWebSlendernessReq
    {
        get { return _secWebSlendernessReq; }
        set { _secWebSlendernessReq = value; }
    }

    [RuleInterfaceVisible("SecWebSlendernessActual", "double", false, "")]
    public double SecWebSlendernessActual
    {
        get { return _secWebSlendernessActual; }
        set { _secWebSlendernessActual = value; }
    }

    [RuleInterfaceVisible("SecFlangeSlendernessReqOK", "int", false, "")]
    public int SecFlangeSlendernessReqOK
    {
        get { return (int)_secFlangeSlendernessReqOK; }
        set { _secFlangeSlendernessReqOK = (PEnumStatus)value; }
    }

    [RuleInterfaceVisible("SecFlangeSlendernessReq", "double", false, "")]
    public double SecFlangeSlendernessReq
    {
        get { return _secFlangeSlendernessReq; }
        set { _secFlangeSlendernessReq = value; }
    }

    [RuleInterfaceVisible("SecFlangeSlendernessActual", "double", false, "")]
    public double SecFlangeSlendernessActual
    {
        get { return _secFlangeSlendernessActual; }
        set { _secFlangeSlendernessActual = value; }
    }

    /// <summary>
    /// The constructor sets this to 0. It changes only through this setter.
    /// </summary>
    [RuleInterfaceVisible("LinearCalculation", "int", false, "")]
    public int LinearCalculation
    {
        get { return _LinearCalculation; }
        set { _LinearCalculation = value; }
    }

    /// <summary>
    /// An integer code kept separately from the string messages in PulsCalculationMessages. Nothing
    /// here links the two.
    /// </summary>
    [RuleInterfaceVisible("ErrorCode", "int", false, "")]
    public int ErrorCode
    {
        get { return _errorCode; }
        set { _errorCode = value; }
    }

    [RuleInterfaceVisible("WarningCode", "int", false, "")]
    public int WarningCode
    {
        get { return _warningCode; }
        set { _warningCode = value; }
    }

    /// <summary>
    /// Paired with the GEB stress properties that follow, as LocalEigenvalue is paired with the LEB
    /// group.
    /// </summary>
    [RuleInterfaceVisible("GlobalEigenvalue", "double", false, "")]
    public double GlobalEigenvalue
    {
        get { return _GlobalEigenvalue; }
        set { _GlobalEigenvalue = value; }
    }

    [RuleInterfaceVisible("GEBSigma1", "double", false, "")]
    public double GEBSigma1
    {
        get { return _GEBSigma1; }
        set { _GEBSigma1 = value; }
    }

    [RuleInterfaceVisible("GEBSigma21", "double", false, "")]
    public double GEBSigma21
    {
        get { return _GEBSigma21; }
        set { _GEBSigma21 = value; }
    }

    [RuleInterfaceVisible("GEBSigma22", "double", false, "")]
    public double GEBSigma22
    {
        get { return _GEBSigma22; }
        set { _GEBSigma22 = value; }
    }

    [RuleInterfaceVisible("GEBTau12", "double", false, "")]
    public double GEBTau12
    {
        get { return _GEBTau12; }
        set { _GEBTau12 = value; }
    }

    /// <summary>
    /// LocalEigenvalue introduces the LEB group, which mirrors the GEB group's four stress
    /// properties.
    /// </summary>
    [RuleInterfaceVisible("LocalEigenvalue", "double", false, "")]
    public double LocalEigenvalue
    {
        get { return _LocalEigenvalue; }
        set { _LocalEigenvalue = value; }
    }

    [RuleInterfaceVisible("LEBSigma1", "double", false, "")]
    public double LEBSigma1
    {
        get { return _LEBSigma1; }
        set { _LEBSigma1 = value; }
    }

    [RuleInterfaceVisible("LEBSigma21", "double", false, "")]
    public double LEBSigma21
    {
        get { return _LEBSigma21; }
        set { _LEBSigma21 = value; }
    }

    [RuleInterfaceVisible("LEBSigma22", "double", false, "")]
    public double LEBSigma22
    {
        get { return _LEBSigma22; }
        set { _LEBSigma22 = value; }
    }

    [RuleInterfaceVisible("LEBTau12", "double", false, "")]
    public double LEBTau12
    {
        get { return _LEBTau12; }
        set { _LEBTau12 = value; }
    }

    /// <summary>
    /// A bare int with no enum cast, unlike the status and type properties above.
    /// </summary>
    [RuleInterfaceVisible("CriticalFailureMode", "int", false, "")]
    public int CriticalFailureMode
    {
        get { return _CriticalFailureMode; }
        set { _CriticalFailureMode = value; }
    }

    [RuleInterfaceVisible("ReRunFlag", "int", false, "ReRunFlag")]
    public int ReRunFlag
    {
        get { return _reRunFlag; }
        set { _reRunFlag = value; }
    }

    #endregion
}

/// <summary>
/// Adds nothing to List&lt;S3Element&gt;; both regions are empty. Unlike S3Element, it carries no
/// Serializable attribute of its own.
/// </summary>
public class ListS3Element : List<S3Element>
{
    #region Public methods

    #endregion

    #region Private and protected methods

    #endregion
}
