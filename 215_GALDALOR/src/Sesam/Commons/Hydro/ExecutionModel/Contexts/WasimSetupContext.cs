using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.WasimSetup;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

/// <summary>
/// A context for execution the WASIM Setup tool.
/// </summary>
/// <seealso cref="GALDALOR.Sesam.Commons.ExecutionModel.SesamExecutableContext" />
[Serializable, XmlInclude(typeof(WasimSetupGlobalOriginType)),
 XmlInclude(typeof(WasimSetupDepthType)), XmlType]
public class WasimSetupContext : SesamExecutableContext
{
    #region Private Variables

    /// <summary>
    /// Both strings stay null until assigned, because the constructor sets nothing; readers must
    /// allow for null content and a null file name.
    /// </summary>
    private string _setupInp, _fileName;
    /// <summary>
    /// Every bool field starts as false, so a freshly built context leaves each optional step off
    /// until a caller turns it on.
    /// </summary>
    private bool _patchContinuity;
    /// <summary>
    /// The depth type is serialized together with Depth. The class-level XmlInclude entries
    /// register this enum and the origin type with the XML serializer.
    /// </summary>
    private WasimSetupDepthType _depthType;
    /// <summary>
    /// Length is not nullable, so an unset depth is the type's default value rather than a missing
    /// one.
    /// </summary>
    private Length _infiniteDepth;
    /// <summary>
    /// All four doubles start at 0, so an unset minimum aspect ratio is indistinguishable from an
    /// explicit zero. Unset heave, pitch and roll offsets add nothing.
    /// </summary>
    private double _minimumAspectRatio, _addHeave, _addPitch, _addRoll;
    /// <summary>
    /// The point is held as assigned and is not validated or defaulted here.
    /// </summary>
    private Point3D _motionReferencePoint;
    /// <summary>
    /// The origin choice is kept apart from the motion reference point; the two are set
    /// independently.
    /// </summary>
    private WasimSetupGlobalOriginType _globalOriginType;
    /// <summary>
    /// The list starts as null, not empty. Code that iterates hulls must check for null, and the
    /// public setter hands over the caller's list instance.
    /// </summary>
    private List<MeshInfo> _meshInformation;
    private bool _generateFreeSurfaceMesh;
    /// <summary>
    /// Nullable, so "no extension given" stays distinct from an extension of 0.
    /// </summary>
    private double? _extensionOfWaterline;
    /// <summary>
    /// Both start at 0 when the free-surface mesh settings are not filled in.
    /// </summary>
    private double _aspectRatioRadialGrid, _totalMeshRadius;
    /// <summary>
    /// Null means no element count was requested; the property exposing it is named
    /// NumberOfElements.
    /// </summary>
    private int? _maximumNumberOfElements;
    /// <summary>
    /// Panel counts are plain ints with no range check, so negative or zero values pass through
    /// unchanged.
    /// </summary>
    private int _minimumNumberOfPanelsAcrossWakeSheet;
    private bool _enforceWakeSheet, _applyKuttaConditionsForWakeSheet;
    private int _minimumNumberOfPanelsBetweenHulls;
    /// <summary>
    /// Nullable so that either perpendicular can be left unset on its own; each defaults to null.
    /// </summary>
    private Length? _fp, _ap;
    /// <summary>
    /// Null means no overall waterline was given, which differs from a waterline at z = 0.
    /// </summary>
    private Length? _waterlineZ;
    /// <summary>
    /// Null heel and trim mean no equilibrium angle was specified, so these are not the same as an
    /// angle of zero.
    /// </summary>
    private Angle? _heelAngle;
    private Angle? _trimAngle;
    /// <summary>
    /// Running the tool and writing its input file are separate flags, so either can be set without
    /// the other.
    /// </summary>
    private bool _executeWasimSetup;
    private bool _generateInputFile;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WasimSetupContext"/> class.
    /// </summary>
    public WasimSetupContext()
    {
    }
    #endregion

    #region Public Properties


    /// <summary>
    /// Gets or sets the setup inp content data.
    /// </summary>
    /// <value>
    /// The setup inp content data.
    /// </value>
    public string SetupInpContentData { get { return _setupInp; } set { _setupInp = value; } }


    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    /// <value>
    /// The name of the file.
    /// </value>
    public string FileName { get { return _fileName; } set { _fileName = value; } }


    /// <summary>
    /// Gets or sets a value indicating whether [patch continuity].
    /// </summary>
    /// <value>
    /// <c>true</c> if [patch continuity]; otherwise, <c>false</c>.
    /// </value>
    public bool PatchContinuity { get { return _patchContinuity; } set { _patchContinuity = value; } }


    /// <summary>
    /// Gets or sets the type of the depth.
    /// </summary>
    /// <value>
    /// The type of the depth.
    /// </value>
    public WasimSetupDepthType DepthType { get { return _depthType; } set { _depthType = value; } }


    /// <summary>
    /// The infinite depth to use for the simulation. 
    /// When undefined, the depth is defined as infinite.
    /// </summary>
    public Length Depth { get { return _infiniteDepth; } set { _infiniteDepth = value; } }


    /// <summary>
    /// Gets or sets the minimum aspect ratio.
    /// </summary>
    /// <value>
    /// The minimum aspect ratio.
    /// </value>
    public double MinimumAspectRatio { get { return _minimumAspectRatio; } set { _minimumAspectRatio = value; } }


    /// <summary>
    /// The distance to add in Z direction to account for the fact that
    /// WASIM runs a SESAM model using the specified reference point located at 
    /// the SESAM global (0,0,0).
    /// </summary>
    public double AddHeave { get { return _addHeave; } set { _addHeave = value; } }


    /// <summary>
    /// The distance to add in Y direction to account for the fact that
    /// user may want to run a SESAM model at an equilibrium heel angle (theta).
    /// </summary>
    public double AddPitch { get { return _addPitch; } set { _addPitch = value; } }

    /// <summary>
    /// The distance to add in X direction to account for the fact that
    /// user may want to run a SESAM model at an equilibrium trim angle (phi).
    /// </summary>
    public double AddRoll { get { return _addRoll; } set { _addRoll = value; } }

    /// <summary>
    /// Gets or sets the motion reference point.
    /// </summary>
    /// <value>
    /// The motion reference point.
    /// </value>
    public Point3D MotionReferencePoint { get { return _motionReferencePoint; } set { _motionReferencePoint = value; } }


    /// <summary>
    /// The global origin setup for the mesh generation.
    /// </summary>
    /// <value>
    /// The Wasim Setup global origin.
    /// </value>
    public WasimSetupGlobalOriginType WasimSetupGlobalOrigin { get { return _globalOriginType; } set { _globalOriginType = value; } }


    /// <summary>
    /// The data structure containing hulls and their corresponding tags, center, elevation and more.
    /// </summary>
    public List<MeshInfo> MeshInformation { get { return _meshInformation; } set { _meshInformation = value; } }


    /// <summary>
    /// Command that determines whether the free surface mesh should be generated.
    /// </summary>
    public bool GenerateFreeSurfaceMesh { get { return _generateFreeSurfaceMesh; } set { _generateFreeSurfaceMesh = value; } }


    /// <summary>
    /// Gets or sets the extension of waterline.
    /// </summary>
    /// <value>
    /// The extension of waterline.
    /// </value>
    public double? ExtensionOfWaterline { get { return _extensionOfWaterline; } set { _extensionOfWaterline = value; } }


    /// <summary>
    /// Determines the ratio of the radial grid size.
    /// </summary>
    public double AspectRatioRadialGrid { get { return _aspectRatioRadialGrid; } set { _aspectRatioRadialGrid = value; } }


    /// <summary>
    /// The total mesh radius at the free surface.
    /// </summary>
    public double TotalMeshRadius { get { return _totalMeshRadius; } set { _totalMeshRadius = value; } }


    /// <summary>
    /// The desired total number of elements in the mesh.
    /// </summary>
    public int? NumberOfElements { get { return _maximumNumberOfElements; } set { _maximumNumberOfElements = value; } }


    /// <summary>
    /// The minimum number of panels across the wake sheet.
    /// </summary>
    public int MinimumNumberOfPanelsAcrossWakeSheet { get { return _minimumNumberOfPanelsAcrossWakeSheet; } set { _minimumNumberOfPanelsAcrossWakeSheet = value; } }


    /// <summary>
    /// Command determines whether a wake sheet should
    /// be placed behind the structure.
    /// </summary>
    public bool EnforceWakeSheet { get { return _enforceWakeSheet; } set { _enforceWakeSheet = value; } }


    /// <summary>
    /// Command that determines whether Kutta conditions should be
    /// applied for the wake sheet.
    /// </summary>
    public bool ApplyKuttaConditionsForWakeSheet { get { return _applyKuttaConditionsForWakeSheet; } set { _applyKuttaConditionsForWakeSheet = value; } }


    /// <summary>
    /// The minimum number of panels between the inner and outer hulls
    /// in three dimensions.
    /// </summary>
    public int MinimumNumberOfPanelsBetweenHulls { get { return _minimumNumberOfPanelsBetweenHulls; } set { _minimumNumberOfPanelsBetweenHulls = value; } }


    /// <summary>
    /// Longitudinal location of fore perpendicular.
    /// </summary>
    public Length? Fp { get { return _fp; } set { _fp = value; } }


    /// <summary>
    /// Longitudinal location of aft perpendicular.
    /// </summary>
    public Length? Ap { get { return _ap; } set { _ap = value; } }


    /// <summary>
    /// Gets or sets the waterline z (all hull geometries should be
    /// defined below this overall waterline).
    /// </summary>
    public Length? WaterlineZ { get { return _waterlineZ; } set { _waterlineZ = value; } }


    /// <summary>
    /// Gets or sets the heel angle.
    /// </summary>
    /// <value>
    /// The heel angle.
    /// </value>
    public Angle? HeelAngle { get { return _heelAngle; } set { _heelAngle = value; } }


    /// <summary>
    /// Gets or sets the trim angle.
    /// </summary>
    /// <value>
    /// The trim angle.
    /// </value>
    public Angle? TrimAngle { get { return _trimAngle; } set { _trimAngle = value; } }


    /// <summary>
    /// Gets or sets a value indicating whether [execute wasim setup].
    /// </summary>
    /// <value>
    /// <c>true</c> if [execute wasim setup]; otherwise, <c>false</c>.
    /// </value>
    public bool ExecuteWasimSetup { get { return _executeWasimSetup; } set { _executeWasimSetup = value; } }


    /// <summary>
    /// Gets or sets a value indicating whether [generate input file].
    /// </summary>
    /// <value>
    /// <c>true</c> if [generate input file]; otherwise, <c>false</c>.
    /// </value>
    public bool GenerateInputFile { get { return _generateInputFile; } set { _generateInputFile = value; } }

    #endregion
}
