using OBBEBEX.One.Geometry;
using System.ComponentModel;

namespace GALDALOR.Commons.Plugin.Model
{
  public enum EditModeEnum
  {
    None,
    Free,
    AnyOtherTypeWhichFits,
    EditOff,
    // names the cross-section plugin (269) uses
    Invisible,
    // names the hull geometry figures (176) use
    Exclusion,
    Unknown,
    // names the hull geometry figures (176) use
    EditNone,
  }

  public enum EnumBrowserNodeType
  {
    Undefined,
    OuterShellParent,
    DecksParent,
    LongitudinalBulkheadsParent,
    TransverseBulkheadsParent,
    LongitudinalGirdersParent,
    TransverseGirdersParent,
    StringersParent,
    OtherParent,
  };

  public enum EnumSymmetry
  {
    Undefined,
    [Description("P")]
    P,
    [Description("S")]
    S,
    [Description("N")]
    N,
    [Description("P+S")]
    PandS,
    // names the cross-section plugin (269) uses
    ReflectionAtCenterLine,
  }

  public enum FwdAndAftDirections
  {
    [Description("F")]
    Fwd,
    [Description("A")]
    Aft,
    [Description("F+A")]
    FwdAndAft
  }

  /// <summary>
  /// Button, image and result enums below follow numeric values that callers may cast across, so
  /// keep each value fixed.
  /// </summary>
  public interface IV20MessageBox
  {
    V20MessageBoxResult Show(string message, string caption, V20MessageBoxButton button, V20MessageBoxImage image);
  }

  public interface IV20RotateTransform
  {
    /// <summary>
    /// Returns the rotated copy of the point; the center and angle are fixed by the factory call.
    /// </summary>
    Point Transform(Point point);
  }

  public interface IV20TransformFactory
  {
    /// <summary>
    /// The angle's unit is set by the implementation; the center is the fixed point of the
    /// rotation.
    /// </summary>
    IV20RotateTransform NewRotateTransform(double centerX, double centerY, double angle);

    IV20TranslateTransform NewTranslateTransform(double x, double y);
  }

  public interface IV20TranslateTransform
  {
    Point Transform(Point point);
  }

  public enum ImportType
  {
    GlobalModel = 0,
    Resources = 1,
    AllGeometries,
    PartialGeometry,
    Import,
    // the global 3D model (OCX, IGES, 3DM files) that the application menu (180) imports into
    Global3DModel = GlobalModel
  }

  public enum LabelVisisbilityMode
  {
    Invisible = 0,
    Default = 1,
    ScantlingsObjectName = 2,
    Always = 3,
    Never = 4,
    // names the hull geometry plate labels (176) use
    Length,
    Name,
    None,
    // names the hull geometry figures (176) use
    All,
    Elements,
    Id,
    Panel,
    Spans,
    Stiffener,
    Structure,
  }

  public enum PanelViewModeEnum
  {
    Default = 0,
    Geometry = 1,
    Scantlings = 2,
    Compartments = 3,
    Results = 4,
    ImportDiagnostics = 5,
    FiniteElementMesh = 6,
    // The data view of table plugins such as the profile editor (123).
    Data = 7,
    // Panel views showing one panel or the panel's family (colour-coding options, 224).
    Individual = 8,
    Family = 9,
    // The 3D view of items drawn in the common scene (frame table).
    Graphics3DView = 10,
    // The edit view of table items (ship data).
    Edit = 11,
    // The live view of items edited in a grid whose changes apply at once (design parameters).
    LIVE = 12,
    PostProcessing2d = 13,
    CheckModel = 14,
    Global = 15,
    // The design view of the reference drawings (bitmap plugin, 190).
    Design = 16,
    // names the cross-section plugin (269) uses
    AllScantlings,
    PRIMIndex,
    PanelMode,
    SecondaryCapacity,
    Standard3D,
    // the side and cross views of a general cross section (general cross-section plugin, 276)
    XZView, YZView,
    // the FE analyses category and its analyses (FE analysis plugin, 162)
    Instance, View,
    // the modes of the scantlings 2D editor (189): a plain 2D view, section and structure modelling, the flat view,
    // separated items, the combined cross-section calculation panel, comparison, the strength check and the
    // compartments of a transverse bulkhead
    View2D, SectionModel, StructureModel, FlatView, SeparatedItems, CombinedCSCalcPanel, Comparison,
    StrengthCheckNH, TransverseBulkheadCompartmentMode,
  }

  public enum SelectionFilterEnum
  {
    CutOut = 0,
    Girder = 1,
    Node = 2,
    Plate = 3,
    Segment = 4,
    Stiffener = 5,
    TrvStiffener = 6,
    Compartment = 7,
    Load = 8,
    Result = 9,
    VerifyModel = 10,
    Epp = 11,
    Curve = 12,
    Point = 13,
    Surface = 14,
    TrvBulkPlate = 15,
    TrvBulkPlateStiffener = 16,
    TrvBulkEpp = 17,
    TrvSurfaceGeometry = 18,
    TrvSurfaceScantlings = 19,
    TrvBulkPlateSeam = 20,
    TrvBulkSpanResults = 21,
    ReferenceCurve = 22,
    CombinedSurface = 23,
    Connections = 24,
    Limits = 25,
    TrvStiffenerSpanResults = 26,
    SecondaryStiffenersInterCell = 27,
    TransverseBulkHeads = 28,
    StiffenedBulkhead = 29,
    LongitudinalBulkHeads = 30,
    Panels = 31,
    PanelRegions = 32,
    PanelProfilesInterRegion = 33,
    PointCloudProjectedStiffeners = 34,
    Opening = 35,
    LongitudinalMember = 36,
    HCSMember = 37,
    CofGDraft = 38,
    HeadingCondition = 39,
    StaticLoading = 40,
    SeaState = 41,
    SeaLoad = 42,
    BulkCarrierLoadCase = 43,
    SfBoundary = 44,
    SfComponent = 45,
    SfFePanel = 46,
    SfStiffenedFePanel = 47,
    SfHorizontalPOI = 48,
    SfLoadCase = 49,
    SfLoadingMap = 50,
    SfLocalLoadCaseResult = 51,
    SfMember = 52,
    SfResult = 53,
    INNERPANEL = 54,
    Structure = 55,
    StandardText3D = 56,
    StandardText2D = 57,
    GirderLike = 58,
    GirderUnit = 59,
    Intersection = 60,
    Weld = 61,
    Local = 62,
    Hydrostatic = 63,
    ShellGroupLCSys = 64,
    // names the hull geometry figures (176) use
    PlateStiffenerSpanPlateIntersection = 65,
    PlateCell = 66,
    PlateCellStiffenerSpanPlateIntersection = 67,
    Volume = 68,
    // the import results grid (105): its results table, the table's plotted result column, and all scantling results
    Imprta_ResultsTable = 69,
    Imprta_ResultsTable_Columns_Plot_Result = 70,
    Scantlings_Results_All = 71,
    // the results tree (157): the stiffeners' EPPs and the prescriptive stiffener spans its detailed tables show
    EppStiffener = 72,
    Prescriptived = 73,
  }

  public enum SelectionModeEnum
  {
    SelectTouching = 0,
    SelectEnclosed = 1,
    SelectAutomatic = 2,
    WaterplaneArea = 3,
    WaterlinePosition = 4,
    Trim = 5
  }

  public enum TessellatorTypeEnum
  {
    [Description("ACIS")]
    Acis,
    [Description("Triangle.NET")]
    Triangle,
    SharedTopologyTessellator,
  }

  /// <summary>
  /// Values are explicit and skip 2; renumbering would change what a cast integer means.
  /// </summary>
  public enum V20MessageBoxButton
  {
    OK,
    OKCancel,
    YesNoCancel = 3,
    YesNo = 4
  }

  /// <summary>
  /// Stop and Error share Hand's value 16, and Warning and Information alias 48 and 64, so a switch
  /// cannot tell the aliases apart.
  /// </summary>
  public enum V20MessageBoxImage
  {
    None,
    Hand = 16,
    Question = 32,
    Exclamation = 48,
    Asterisk = 64,
    Stop = Hand,
    Error = Stop,
    Warning = Exclamation,
    Information = Asterisk
  }

  /// <summary>
  /// No follows Yes, so it is 7; the gap between Cancel (2) and Yes (6) is deliberate numbering.
  /// </summary>
  public enum V20MessageBoxResult
  {
    None,
    OK,
    Cancel,
    Yes = 6,
    No
  }
}
