/*
 * Defines a set of parallel load cross-section planes under a hydro model, works out where they
 * sit and draws them. Sections holds intervals along one axis;
 * GetDistinctListOfAllValidCrossSectionPositions expands each valid interval into positions, and
 * ConvertLengthToPosition3D places each position in 3D, taking the other two coordinates from the
 * reference points. Render draws a rectangle and frame for each plane, plus an optional sphere and
 * arrow, oriented by the normal that SectionPlaneType and IntegrationSide give.
 * LoadCrossSectionsPlanes separately picks the hydro model's CrossSectionPlanes entries that carry
 * this concept's name and turns them into table rows for the Results data source and tab.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using Length = QuantityTypes.Length;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(HydroModel))]
[ConceptIndex(12)]
public class LoadCrossSections : ResultsConcept, IRenderable, IDataSourceProvider, ITabDataSourcesMap
{
    /// <summary>
    /// Tolerance in metres added to each interval's end, so an end reached by repeated float
    /// additions such as 0.1 + 0.1 + … is still included.
    /// </summary>
    public const double DefaultEpsilon = 1e-6;
    public LoadCrossSections()
    {
    }

    /// <summary>
    /// New concepts start on the YZ plane, on the positive side, as 100 m by 30 m light-blue
    /// rectangles with arrows and points shown.
    /// </summary>
    public LoadCrossSections(CompositeConcept parent, string name) : base(parent, name)
    {
        sectionPlaneType = SectionPlaneType.YZ;
        integrationSide = IntegrationSide.Positive;
        width = 100 * Length.Metre;
        height = 30 * Length.Metre;
        color = Colors.LightBlue;
        showArrows = true;
        showPoints = true;
    }

    /// <summary>
    /// True when the plane type has no flag outside XZ and XY. For those planes X is not the
    /// section axis, so ConvertLengthToPosition3D takes X from ReferencePointX and the X input must
    /// be enabled.
    /// </summary>
    [XmlIgnore, Browsable(false)]
    public bool EnableReferenceX => SectionPlaneType == (SectionPlaneType & (SectionPlaneType.XZ | SectionPlaneType.XY));
    [XmlIgnore, Browsable(false)]
    public bool EnableReferenceY => SectionPlaneType == (SectionPlaneType & (SectionPlaneType.YZ | SectionPlaneType.XY));
    [XmlIgnore, Browsable(false)]
    public bool EnableReferenceZ => SectionPlaneType == (SectionPlaneType & (SectionPlaneType.YZ | SectionPlaneType.XZ));

    /// <summary>
    /// Created lazily by the Sections getter; never read directly, so it cannot be seen
    /// uninitialized.
    /// </summary>
    private RelationalList<LoadCrossSectionsInterval> sections;

    [XmlIgnore, Browsable(false)]
    public Vector3D ActualDirection => GetActualDirection();

    [XmlIgnore, Browsable(false)]
    public Vector3D Normal => GetNormal();
    [Scriptable]
    public RelationalList<LoadCrossSectionsInterval> Sections
    {
        get
        {
            // Creates the list on first access and hooks a callback so that any change to the
            // intervals triggers a redraw.
            RelationalListHelper.InitializeRelationalList(ref sections, this, nameof(Sections), (_, _) => RaiseRenderRequest());
            return sections;
        }
    }
    /// <summary>
    /// Unit vector along the axis the planes are stacked on, which is the axis
    /// ConvertLengthToPosition3D fills with the section position. Undefined and any other value
    /// throw.
    /// </summary>
    public Vector3D GetActualDirection()
    {
        return SectionPlaneType switch
        {
            SectionPlaneType.XY => new Vector3D(0, 0, 1),
            SectionPlaneType.YZ => new Vector3D(1, 0, 0),
            SectionPlaneType.XZ => new Vector3D(0, 1, 0),
            _ => throw new ArgumentOutOfRangeException()
        };
    }
    /// <summary>
    /// Flips the axis direction for the negative integration side, e.g. YZ with Negative gives (-1,
    /// 0, 0).
    /// </summary>
    public Vector3D GetNormal()
    {
        var dir = GetActualDirection();
        if (IntegrationSide == IntegrationSide.Negative)
            dir *= -1;

        return dir;
    }

    public IEnumerable<DataSource> GetDataSources()
    {
        yield return new DataSource { Name = "Results", Title = this.GetLocalizedString(LocalizationKeys.Results), Items = LoadCrossSectionsPlanes };
    }

    /// <summary>
    /// Each interval is reported as a dependency, so interval changes reach this concept's update
    /// handling.
    /// </summary>
    protected override IEnumerable<object> GetDependencies()
    {
        foreach (var section in Sections)
        {
            yield return section;
        }
    }

    /// <summary>
    /// tabId must match a Tabs member name, or null is returned; only Results maps to a data
    /// source.
    /// </summary>
    public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
    {
        if (!Enum.TryParse<Tabs>(tabId, out var tab))
            return null;
        var dataSources = GetDataSources();
        switch (tab)
        {
            case Tabs.Results:
                return dataSources.FirstOrDefault(s => s.Name == "Results");
            default:
                return null;
        }
    }

    public enum LocalizationKeys
    {
        Results
    }

    public enum Tabs
    {
        Results,
    }
    /// <summary>
    /// Recomputed on every read rather than cached. It is empty for an Undefined plane type or when
    /// the parent is not a HydroModel, and null when the model's CrossSectionPlanes is null.
    /// </summary>
    public List<LoadCrossSectionsPlane> LoadCrossSectionsPlanes
    {
        get
        {
            if (SectionPlaneType == SectionPlaneType.Undefined)
            {
                return new List<LoadCrossSectionsPlane>();
            }

            var hydroModel = GetParent() as HydroModel;
            if (hydroModel == null) return new List<LoadCrossSectionsPlane>();

            var crossSectionPlanes = hydroModel.CrossSectionPlanes;
            // Entries are matched to this concept by name only, so renaming the concept changes
            // which model entries appear.
            return crossSectionPlanes?.Where(info => info.CrossSectionName == this.Name).Select(info => new LoadCrossSectionsPlane { Position = info.Position3D, SectionPlaneType = info.PlaneType, IntegrationSide = info.IntegrationSide, LoadCrossSections = this, PostrespName=info.SectionName }).ToList();
        }
    }

    /// <summary>
    /// Returns absolute 3D points: the sorted, distinct positions along the normal axis, each
    /// passed through ConvertLengthToPosition3D.
    /// </summary>
    public IEnumerable<Position3D> GenerateDistinctLoadCrossSections(double epsilon = DefaultEpsilon)
    {
        return GetDistinctListOfAllValidCrossSectionPositions(Sections, epsilon).Select(position => ConvertLengthToPosition3D(this, position)).ToList();
    }

    /// <summary>
    /// A from/to/step of 0/1/0.5 m gives 0, 0.5 and 1; a step of 0.3 m gives 0, 0.3, 0.6 and 0.9,
    /// because 1.2 exceeds 1 + epsilon. Overlapping intervals share values, which Distinct removes,
    /// and the result is sorted by numeric value.
    /// </summary>
    public static IEnumerable<Length> GetDistinctListOfAllValidCrossSectionPositions(RelationalList<LoadCrossSectionsInterval> loadCrossSectionsIntervals, double epsilon)
    {
        var result = new List<Length>();

        if (loadCrossSectionsIntervals != null)
        {
            // Skipping invalid intervals also keeps the loop below from running forever, since a
            // zero or negative step would never pass ToPosition.
            foreach (var interval in loadCrossSectionsIntervals.Where(interval => interval.IsValid()))
            {
                for (var position = interval.FromPosition; position <= interval.ToPosition + epsilon * Length.Metre; position += interval.Step)
                {
                    result.Add(position);
                }
            }
        }

        return result.Distinct().OrderBy(p => p.Value).ToList();
    }

    /// <summary>
    /// Rectangles and frames are gathered in one composite that is added at the end, while spheres
    /// and arrows are added to the context one by one.
    /// </summary>
    void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
        // Must come before GetNormal, which throws for Undefined.
        if (SectionPlaneType == SectionPlaneType.Undefined)
            return;

        var normal = GetNormal();

        if (normal.Length <= 0)
            return;

        var crossSection = GenerateDistinctLoadCrossSections();
        var loadXsections = crossSection as Position3D[] ?? crossSection.ToArray();
        
        if (!loadXsections.Any())
            return;


        var modelCounter = 0;

        // Picks a helper axis that is not parallel to the normal so the cross product is non-zero.
        // For YZ, normal (1,0,0) and helper (0,1,0) give lengthDir (0,0,1); for XY, normal (0,0,1)
        // and helper (1,0,0) give (0,1,0).
        var frameDir = (Math.Abs(normal.X) < double.Epsilon) ? new Vector3D(1, 0, 0) : new Vector3D(0, 1, 0);
        var lengthDir = Vector3D.CrossProduct(normal, frameDir);

        // Sizes come from the view settings, with defaults when unset, and are converted into
        // render units like the positions and dimensions below.
        var sphereRadius = options.Convert(options.GetHydroViewSetting(v => v.LoadCrossSectionPointSize, HydroViewSetting.DefaultLoadCrossSectionPointSize));
        var arrowLength = options.Convert(options.GetHydroViewSetting(v => v.LoadCrossSectionArrowLength, HydroViewSetting.DefaultLoadCrossSectionArrowLength));
        var arrowRadius = options.Convert(options.GetHydroViewSetting(v => v.LoadCrossSectionArrowDiameter, HydroViewSetting.DefaultLoadCrossSectionArrowDiameter));

        var width = options.Convert(Width);
        var height = options.Convert(Height);

        var materialFrame = new ColorMaterial(factory, options.GetHydroViewSetting(v => v.LoadCrossSectionFrameColor, HydroViewSetting.DefaultLoadCrossSectionFrameColor));
        var material = new ColorMaterial(factory, Color);

        var crossSections = new CompositeModel(factory);

        var divisions = options.GetSphereDivisions();

        foreach (var xsection in loadXsections)
        {
            var xsectionPos = options.Convert(xsection);

            // The index offsets of 1000, 2000 and 3000 give the rectangle, frame, sphere and arrow
            // of each section different ids in the render context.
            var rect = context.Create<RectangleModel>(factory, modelCounter);
            rect.Material = rect.BackMaterial = material;
            rect.Center = xsectionPos;
            // Height runs along lengthDir and width along the remaining in-plane axis, while the
            // normal serves as the up direction so the rectangle lies in the section plane.
            rect.Length = height;
            rect.Width = width;
            rect.UpDirection = normal;
            rect.LengthDirection = lengthDir;
            crossSections.Add(rect);

            var rectFrame = context.Create<RectangleFrameModel>(factory, modelCounter + 1000);
            rectFrame.Material = materialFrame;
            rectFrame.Center = xsectionPos;
            rectFrame.Length = height;
            rectFrame.Width = width;
            rectFrame.Divisions = 4;
            rectFrame.Diameter = options.ViewSettings.GetDiameter(options.GetHydroViewSetting(v => v.LoadCrossSectionFrameThickness, HydroViewSetting.DefaultLoadCrossSectionFrameThickness));
            rectFrame.UpDirection = normal;
            rectFrame.LengthDirection = lengthDir;
            crossSections.Add(rectFrame);

            if (ShowPoints)
            {
                // Alpha is forced to 255, so points stay opaque even when the plane colour is
                // translucent.
                var materialOpaque = new ColorMaterial(factory, ((GALDALOR.Commons.Graphics.Color)Color).ChangeAlpha(255));
                var sphere = context.Create<SphereModel>(factory, modelCounter + 2000);
                sphere.Material = materialOpaque;
                sphere.Center = xsectionPos;
                // The converted point-size setting is used as the sphere's diameter.
                sphere.Diameter = sphereRadius;
                sphere.Divisions = divisions;

                context.AddModel(sphere, Color);
            }

            if (ShowArrows)
            {
                // With points shown, the arrow base moves half the sphere's size along the normal
                // so that it starts at the sphere's surface rather than its centre.
                var arrowStart = ShowPoints ? xsectionPos + normal * (sphereRadius / 2) : xsectionPos;
                var arrowEnd = arrowStart + normal * arrowLength;

                var materialArrowOpaque = new ColorMaterial(factory, ((GALDALOR.Commons.Graphics.Color)Color).ChangeGamma(0.8).ChangeAlpha(255));
                var arrow = context.Create<ArrowModel>(factory, modelCounter + 3000);
                arrow.Material = materialArrowOpaque;
                // Start and end are swapped, so the arrow's head sits at the plane or sphere and
                // its tail lies one arrow length out along the normal.
                arrow.Start = arrowEnd;
                arrow.End = arrowStart;
                arrow.Diameter = arrowRadius;

                context.AddModel(arrow, Color);
            }

            // Incremented once per section, so every section gets its own ids in each offset
            // range.
            modelCounter++;
        }

        context.AddModel(crossSections, Color);
    }

    protected override void UpdateCore(CancellationToken ct)
    {
        // Skipped until services are ready; otherwise it raises a change for the computed plane
        // list so that bound views read it again.
        if (!AreServicesInitialized()) return;
        RaisePropertyChanged(nameof(LoadCrossSectionsPlanes));
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Seeds one interval from 0 to 1 m with a 1 m step, which yields the positions 0 and 1.
        Sections.Add(new LoadCrossSectionsInterval(0 * Length.Metre, 1 * Length.Metre, 1 * Length.Metre));
    }

    /// <summary>
    /// The section length goes on the normal axis and the reference points fill the other two. For
    /// example, XZ at 5 m with ReferencePointX 2 m and ReferencePointZ -3 m gives (2, 5, -3) m.
    /// </summary>
    internal static Position3D ConvertLengthToPosition3D(LoadCrossSections crossSection, Length sectionLength)
    {
        Length x, y, z;
        switch (crossSection.SectionPlaneType)
        {
            case SectionPlaneType.YZ:
                x = sectionLength;
                y = crossSection.ReferencePointY;
                z = crossSection.ReferencePointZ;
                break;
            case SectionPlaneType.XZ:
                x = crossSection.ReferencePointX;
                y = sectionLength;
                z = crossSection.ReferencePointZ;
                break;
            case SectionPlaneType.XY:
                x = crossSection.ReferencePointX;
                y = crossSection.ReferencePointY;
                z = sectionLength;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        var result = new Position3D(x, y, z);
        return result;
    }

    SectionPlaneType sectionPlaneType;

    [DataMember, Scriptable]
    public SectionPlaneType SectionPlaneType
    {
        get { return sectionPlaneType; }
        set
        {
            // A change of plane type changes which reference axes are used, so the enable flags
            // and reference-point properties are announced again, but only when the value actually
            // changed.
            if (SetValue(ref sectionPlaneType, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender))
            {
                RaisePropertyChanged(nameof(EnableReferenceX));
                RaisePropertyChanged(nameof(EnableReferenceY));
                RaisePropertyChanged(nameof(EnableReferenceZ));
                RaisePropertyChanged(nameof(ReferencePointX));
                RaisePropertyChanged(nameof(ReferencePointY));
                RaisePropertyChanged(nameof(ReferencePointZ));
            }
        }
    }

    IntegrationSide integrationSide;

    [DataMember, Scriptable]
    public IntegrationSide IntegrationSide
    {
        get { return integrationSide; }
        set { SetValue(ref integrationSide, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }


    Color color;
    [DataMember, Scriptable]
    public Color Color
    {
        get { return color; }
        set { SetValue(ref color, value, PropertyChangedFlags.AffectsRender); }
    }

    Length width;
    [DataMember, Scriptable, GreaterThan(0)]
    public Length Width
    {
        get { return width; }
        set { SetValue(ref width, value, PropertyChangedFlags.AffectsRender); }
    }

    Length height;
    [DataMember, Scriptable, GreaterThan(0)]
    public Length Height
    {
        get { return height; }
        set { SetValue(ref height, value, PropertyChangedFlags.AffectsRender); }
    }

    bool showArrows;
    [DataMember, Scriptable]
    public bool ShowArrows
    {
        get { return showArrows; }
        set { SetValue(ref showArrows, value, PropertyChangedFlags.AffectsRender); }
    }

    bool showPoints;
    [DataMember, Scriptable]
    public bool ShowPoints
    {
        get { return showPoints; }
        set { SetValue(ref showPoints, value, PropertyChangedFlags.AffectsRender); }
    }

    private Length referencePointX;
    [DataMember, Scriptable, EnableBy(nameof(EnableReferenceX))]
    public Length ReferencePointX
    {
        get { return referencePointX; }
        set { SetValue(ref referencePointX, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }

    private Length referencePointY;
    [DataMember, Scriptable, EnableBy(nameof(EnableReferenceY))]
    public Length ReferencePointY
    {
        get { return referencePointY; }
        set { SetValue(ref referencePointY, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }

    private Length referencePointZ;
    [DataMember, Scriptable, EnableBy(nameof(EnableReferenceZ))]
    public Length ReferencePointZ
    {
        get { return referencePointZ; }
        set { SetValue(ref referencePointZ, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }
}


/// <summary>
/// One range of section positions: from FromPosition to ToPosition inclusive, in Step increments.
/// </summary>
public class LoadCrossSectionsInterval : WorkspaceObject
{
    private Length fromPosition;
    private Length toPosition;
    private Length step;

    public LoadCrossSectionsInterval()
    {
        FromPosition = 0 * Length.Metre;
        ToPosition = 1 * Length.Metre;
        Step = 1 * Length.Metre;
    }

    public LoadCrossSectionsInterval(Length fromPosition, Length toPosition, Length step)
    {
        FromPosition = fromPosition;
        ToPosition = toPosition;
        Step = step;

    }

    /// <summary>
    /// A range is valid when From is not above To and Step is positive; From equal to To yields a
    /// single position.
    /// </summary>
    public bool IsValid()
    {
        if (FromPosition <= ToPosition)
            return Step.Value > 0;

        return false;
    }

    [DataMember, Scriptable, ValidNumber]
    public Length FromPosition
    {
        get { return fromPosition; }
        set { SetValue(ref fromPosition, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }

    [DataMember, Scriptable, ValidNumber]
    public Length ToPosition
    {
        get { return toPosition; }
        set { SetValue(ref toPosition, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }

    [DataMember, Scriptable, ValidNumber, GreaterThanZero]
    public Length Step
    {
        get { return step; }
        set { SetValue(ref step, value, PropertyChangedFlags.Refresh | PropertyChangedFlags.AffectsRender); }
    }
}

/// <summary>
/// One row of the Results table; TableColumnOrder sets the columns to name, type, side, then X, Y
/// and Z.
/// </summary>
public class LoadCrossSectionsPlane
{
    [ReadOnly(true)]
    public Position3D Position { get; set; }

    [TableColumnOrder(4)]
    [Description("X")]
    public Length PositionX => Position.X;

    [TableColumnOrder(5)]
    [Description("Y")]
    public Length PositionY => Position.Y;

    [TableColumnOrder(6)]
    [Description("Z")]
    public Length PositionZ => Position.Z;

    [ReadOnly(true)]
    [Description("Type")]
    [TableColumnOrder(2)]
    public SectionPlaneType SectionPlaneType { get; set; }

    [ReadOnly(true)]
    [Description("Side")]
    [TableColumnOrder(3)]
    public IntegrationSide IntegrationSide { get; set; }

    [ReadOnly(true)]
    [Description("PostrespName")]
    [TableColumnOrder(1)]
    public string PostrespName { get; set; }

    /// <summary>
    /// A back-reference to the owning concept, kept out of XML and out of the data-source columns.
    /// </summary>
    [XmlIgnore]
    [IgnoreInDataSource]
    public LoadCrossSections LoadCrossSections { get; set; }

    /// <summary>
    /// Builds a name from PostrespName, plane type, side and the three coordinates. Each coordinate
    /// is formatted with invariant culture so the decimal mark is always '.', and then '.' becomes
    /// '_' and '-' becomes "minus", e.g. a text of "-2.5" becomes "minus2_5".
    /// </summary>
    public string GenerateNameForPlotting()
    {
        var positionXString = PositionX.ToString("G15", System.Globalization.CultureInfo.InvariantCulture).Replace(".", "_").Replace("-", "minus");
        var positionYString = PositionY.ToString("G15", System.Globalization.CultureInfo.InvariantCulture).Replace(".", "_").Replace("-", "minus");
        var positionZString = PositionZ.ToString("G15", System.Globalization.CultureInfo.InvariantCulture).Replace(".", "_").Replace("-", "minus");

        var positionString = $"{positionXString}_{positionYString}_{positionZString}";
        return $"{PostrespName}-{SectionPlaneType}-{IntegrationSide}-Position_{positionString}";
    }

}
