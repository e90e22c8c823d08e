/*
 * Declares data shapes for plate, shell and material records as interfaces made only of read-write
 * properties, plus five empty abstract classes whose names pair with the five interfaces. The
 * interfaces hold no logic, so inputs such as dimensions, material values and stresses sit on the
 * same object as result-style fields like UCUsageFactor or ErrorCode. Four interfaces open with
 * the same positional block (RowID, ID, FrameNo, the y/z start and end values, PanelID), while
 * IRpMaterial carries material values only. No call order or shared state is enforced here.
 */
namespace GALDALOR.ShipRules.MELVENIX
{

/// <summary>
/// Being abstract with only a protected constructor and no members, it cannot be created directly,
/// and only a derived class can instantiate it; the four classes below follow the same pattern.
/// </summary>
public abstract class IPulsUnstiffenedPlate_Constants
{
    protected IPulsUnstiffenedPlate_Constants() {}
}

public abstract class IPulsStiffenedPlate_Constants
{
    protected IPulsStiffenedPlate_Constants() {}
}

public abstract class IRpShell_Constants
{
    protected IRpShell_Constants() {}
}

public abstract class IRpPlate_Constants
{
    protected IRpPlate_Constants() {}
}

public abstract class IRpMaterial_Constants
{
    protected IRpMaterial_Constants() {}
}

/// <summary>
/// Every member has both get and set, so an implementer must accept writes to result fields as well
/// as inputs; the interface checks no ranges or units.
/// </summary>
public interface IPulsStiffenedPlate
{
    int RowID { get; set; }
    int ID { get; set; }
    double FrameNo { get; set; }
    double yStart { get; set; }
    double zStart { get; set; }
    double yEnd { get; set; }
    double zEnd { get; set; }
    int PanelID { get; set; }
    int PanelOrientation { get; set; }
    double PanelLength { get; set; }
    double StiffenerSpacing { get; set; }
    double PlateThickness { get; set; }
    int NoPrimaryStiffeners { get; set; }
    int StiffenerType { get; set; }
    int StiffenerBoundary { get; set; }
    double StiffenerHeight { get; set; }
    double WebThickness { get; set; }
    double FlangeWidth { get; set; }
    double FlangeThickness { get; set; }
    double TiltAngle { get; set; }
    int NoSecondaryStiffeners { get; set; }
    int SecondaryStiffenerType { get; set; }
    int SecondaryStiffenerBoundary { get; set; }
    double SecondaryStiffenerHeight { get; set; }
    double SecondaryStiffenerWebThickness { get; set; }
    double SecondaryStiffenerFlangeWidth { get; set; }
    double SecondaryStiffenerFlangeThickness { get; set; }
    double EModulus { get; set; }
    double PoissonsRatio { get; set; }
    double YieldStressPlate { get; set; }
    double YieldStressStiffener { get; set; }
    double Sigma1 { get; set; }
    double Sigma21 { get; set; }
    double Sigma22 { get; set; }
    double Tau12 { get; set; }
    double Pressure { get; set; }
    int InPlaneSupport { get; set; }
    /// <summary>
    /// The UC and BS groups each mirror the four components Sigma1, Sigma21, Sigma22 and Tau12, and
    /// each adds one usage-factor value.
    /// </summary>
    double UCSigma1 { get; set; }
    double UCSigma21 { get; set; }
    double UCSigma22 { get; set; }
    double UCTau12 { get; set; }
    double UCUsageFactor { get; set; }
    double BSSigma1 { get; set; }
    double BSSigma21 { get; set; }
    double BSSigma22 { get; set; }
    double BSTau12 { get; set; }
    double BSUsageFactor { get; set; }
    /// <summary>
    /// Each check from here on is a triple of an int ReqOK flag beside the double Req and Actual
    /// values; because the flag is an int, its meaning is left to implementers.
    /// </summary>
    int PlateSlendernessReqOK { get; set; }
    double PlateSlendernessReq { get; set; }
    double PlateSlendernessActual { get; set; }
    int PlateAspectRatioReqOK { get; set; }
    double PlateAspectRatioReq { get; set; }
    double PlateAspectRatioActual { get; set; }
    int WebSlendernessReqOK { get; set; }
    double WebSlendernessReq { get; set; }
    double WebSlendernessActual { get; set; }
    int FlangeSlendernessReqOK { get; set; }
    double FlangeSlendernessReq { get; set; }
    double FlangeSlendernessActual { get; set; }
    int WebFlangeRatioReqOK { get; set; }
    double WebFlangeRatioReq { get; set; }
    double WebFlangeRatioActual { get; set; }
    int SecStiffAspectRatioReqOK { get; set; }
    double SecStiffAspectRatioReq { get; set; }
    double SecStiffAspectRatioActual { get; set; }
    int SecWebSlendernessReqOK { get; set; }
    double SecWebSlendernessReq { get; set; }
    double SecWebSlendernessActual { get; set; }
    int SecFlangeSlendernessReqOK { get; set; }
    double SecFlangeSlendernessReq { get; set; }
    double SecFlangeSlendernessActual { get; set; }
    /// <summary>
    /// ErrorCode and WarningCode are plain ints, so the set of possible codes is not fixed by this
    /// interface.
    /// </summary>
    int ErrorCode { get; set; }
    int WarningCode { get; set; }
}

/// <summary>
/// Compared with IPulsStiffenedPlate it has no stiffener fields, splits the first stress into
/// Sigma11 and Sigma12, and adds four rotational-support values, one each for left, right, upper
/// and lower.
/// </summary>
public interface IPulsUnstiffenedPlate
{
    int RowID { get; set; }
    int ID { get; set; }
    double FrameNo { get; set; }
    double yStart { get; set; }
    double zStart { get; set; }
    double yEnd { get; set; }
    double zEnd { get; set; }
    int PanelID { get; set; }
    double PlateLength { get; set; }
    double PlateWidth { get; set; }
    double PlateThickness { get; set; }
    double EModulus { get; set; }
    double PoissonsRatio { get; set; }
    double YieldStressPlate { get; set; }
    double Sigma11 { get; set; }
    double Sigma12 { get; set; }
    double Sigma21 { get; set; }
    double Sigma22 { get; set; }
    double Tau12 { get; set; }
    double Pressure { get; set; }
    int InPlaneSupport { get; set; }
    double RotationalSupportLeftValue { get; set; }
    double RotationalSupportRightValue { get; set; }
    double RotationalSupportUpperValue { get; set; }
    double RotationalSupportLowerValue { get; set; }
    double UCSigma11 { get; set; }
    double UCSigma12 { get; set; }
    double UCSigma21 { get; set; }
    double UCSigma22 { get; set; }
    double UCTau12 { get; set; }
    double UCUsageFactor { get; set; }
    double BSSigma11 { get; set; }
    double BSSigma12 { get; set; }
    double BSSigma21 { get; set; }
    double BSSigma22 { get; set; }
    double BSTau12 { get; set; }
    double BSUsageFactor { get; set; }
    int ErrorCode { get; set; }
    /// <summary>
    /// ErrorCode appears before the slenderness and aspect-ratio triples, unlike in
    /// IPulsStiffenedPlate, which has no effect because interface members are matched by name.
    /// </summary>
    int SlendernessReqOK { get; set; }
    double SlendernessReq { get; set; }
    double SlendernessActual { get; set; }
    int AspectRatioReqOK { get; set; }
    double AspectRatioReq { get; set; }
    double AspectRatioActual { get; set; }
    int WarningCode { get; set; }
}

/// <summary>
/// IRpPlate and IRpShell repeat E, ny and fy inline rather than referring to this type, and
/// IRpShell also repeats fys.
/// </summary>
public interface IRpMaterial
{
    double E { get; set; }
    double ny { get; set; }
    double fy { get; set; }
    double fys { get; set; }
}

/// <summary>
/// Carries a single stress input, Sigma11, and its single result, UC_Sigma11.
/// </summary>
public interface IRpPlate
{
    int RowID { get; set; }
    int ID { get; set; }
    double FrameNo { get; set; }
    double yStart { get; set; }
    double zStart { get; set; }
    double yEnd { get; set; }
    double zEnd { get; set; }
    int PanelID { get; set; }
    double L1 { get; set; }
    double L2 { get; set; }
    double t { get; set; }
    double Lc { get; set; }
    double Wc { get; set; }
    /// <summary>
    /// loadCase and plateType are ints with no enum, so the allowed values are not constrained
    /// here.
    /// </summary>
    int loadCase { get; set; }
    int plateType { get; set; }
    double E { get; set; }
    double ny { get; set; }
    double fy { get; set; }
    double Sigma11 { get; set; }
    double UC_Sigma11 { get; set; }
}

/// <summary>
/// The stress inputs Sigma11 and Tau12 pair with UC_Sigma11, UC_Tau12 and UCUsageFactor, and the
/// underscore appears in the first two names but not in the third.
/// </summary>
public interface IRpShell
{
    int RowID { get; set; }
    int ID { get; set; }
    double FrameNo { get; set; }
    double yStart { get; set; }
    double zStart { get; set; }
    double yEnd { get; set; }
    double zEnd { get; set; }
    int PanelID { get; set; }
    double L { get; set; }
    double s { get; set; }
    double t { get; set; }
    double tw { get; set; }
    double hw { get; set; }
    double bf { get; set; }
    double tf { get; set; }
    double r { get; set; }
    /// <summary>
    /// stiffenerType, loadCase and bucklingMode are plain ints, so this interface does not
    /// constrain their valid values.
    /// </summary>
    int stiffenerType { get; set; }
    int loadCase { get; set; }
    int bucklingMode { get; set; }
    double E { get; set; }
    double ny { get; set; }
    double fy { get; set; }
    double fys { get; set; }
    double Sigma11 { get; set; }
    double Tau12 { get; set; }
    double UC_Sigma11 { get; set; }
    double UC_Tau12 { get; set; }
    double UCUsageFactor { get; set; }
}

}
