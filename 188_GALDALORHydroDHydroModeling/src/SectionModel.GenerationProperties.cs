using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

using BaseSectionModel = GALDALOR.Sesam.Commons.ElementModel.SectionModel;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;
using Section = GALDALOR.Sesam.Commons.ElementModel.Section;

namespace GALDALOR.HydroD.HydroModeling;

/// <inheritdoc cref="CompositeFileModel{T}" />
/// <summary>
/// Section model.
/// </summary>
public partial class SectionModel : CompositeFileModel<BaseSectionModel>
{
    #region Public properties

    /// <summary>
    /// Gets or sets a value indicating whether [enforce symmetry about yz].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [enforce symmetry about yz]; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>
    /// This property is only used internally for code convenience. The user always have the possiblity to create
    /// symmetric sections irrespective of this flag, this even if <see cref="GenerationMethodType.FileModelSlicer"/>
    /// is used, but not if all sections should be imported as possible for example for a DXF Poly surface.
    /// </remarks>
    [DataMember]
    [Scriptable(false)]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
    [XmlIgnore]
    public bool EnforceSymmetryAboutYZ
    {
        // This setter goes through SetValue, like every other property here.
        get => enforceSymmetryAboutYZ;
        set => SetValue(ref enforceSymmetryAboutYZ, value);
    }

    /// <summary>
    /// Gets or sets ParallelPlaneOrientation which is used to determine which axis the planes are parallel with.
    /// Only used when Generation Method Type is FileModelSlicer.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
    [XmlIgnore]
    public ParallelPlaneOrientation ParallelPlaneOrientation
    {
        get => parallelPlaneOrientation;
        set => SetValue(ref parallelPlaneOrientation, value);
    }

    /// <summary>
    /// Gets or sets the CutPlanesSlicer. Only used when GenerationMethodType is FileModelSlicer.
    /// This is the data that the user can select/deselect in the Mesher user interface.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
    [XmlIgnore]
    public UndoableList<CutPlanesSlicerInfo> CutPlanesSlicer
    {
        get => cutPlanesSlicer;
        set => SetValue(ref cutPlanesSlicer, value);
    }

    /// <summary>
    /// Gets or sets the RadialPlanesSlicer. Only used when GenerationMethodType is FileModelSlicer.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateSlicers))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
    [XmlIgnore]
    public UndoableList<RadialPlanesSlicerInfo> RadialPlanesSlicer
    {
        get => radialPlanesSlicer;
        set => SetValue(ref radialPlanesSlicer, value);
    }

    /// <summary>
    /// Used when Generation Method Type is HalfCircle and determines the number of curves that make up the circle defined.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateNumberOfCurvesOuterEdge))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.HalfCircle)]
    [XmlIgnore]
    public int NumberOfCurvesOuterEdge
    {
        get => numberOfCurvesOuterEdge;
        set => SetValue(ref numberOfCurvesOuterEdge, value);
    }

    /// <summary>
    /// Used when Generation Method Type is HalfCircle and determines the radius of the circle.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateHalfCircleRadius))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.HalfCircle)]
    [XmlIgnore]
    public Length HalfCircleRadius
    {
        get => halfCircleRadius;
        set => SetValue(ref halfCircleRadius, value);
    }

    /// <summary>
    /// Used when Generation Method Type is HalfCircle and determines the center position of the circle.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.HalfCircle)]
    [XmlIgnore]
    public Position3D HalfCircleCenter
    {
        get => halfCircleCenter;
        set => SetValue(ref halfCircleCenter, value);
    }

    /// <summary>
    /// Used when Generation Method Type is HalfCircle and determines what direction should be to the "right" of the center position point.
    /// Should be perpendicular to <see cref="HalfCircleLocalYDirection"/> to ensure a valid geometry.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateHalfCircleLocalXDirection))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.HalfCircle)]
    [XmlIgnore]
    public Vector3D HalfCircleLocalXDirection
    {
        get => halfCircleLocalXDirection;
        set => SetValue(ref halfCircleLocalXDirection, value);
    }

    /// <summary>
    /// Used when Generation Method Type is HalfCircle and determines what direction should be "in front" of the center position point.
    /// If <see cref="MakeNormalPointUpwards"/> is false, this is the "direction" of the full depth of the defined section.
    /// Should be perpendicular to <see cref="HalfCircleLocalXDirection"/> to ensure a valid geometry.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateHalfCircleLocalYDirection))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.HalfCircle)]
    [XmlIgnore]
    public Vector3D HalfCircleLocalYDirection
    {
        get => halfCircleLocalYDirection;
        set => SetValue(ref halfCircleLocalYDirection, value);
    }

    /// <summary>
    /// Used when Generation Method Type is HalfCircle and determines whether the normal of the section defined by this method should be mirrored about the X-axis.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.HalfCircle)]
    [XmlIgnore]
    public bool MakeNormalPointUpwards
    {
        get => makeNormalPointUpwards;
        set => SetValue(ref makeNormalPointUpwards, value);
    }

    /// <summary>
    /// Used when Generation Method Type is RevolveCurve and determines the number of curves that make up the revolved surface.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateRevolveCurveNumberOfCurves))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.RevolveCurve)]
    [XmlIgnore]
    public int NumberOfCurves
    {
        get => numberOfCurves;
        set => SetValue(ref numberOfCurves, value);
    }

    /// <summary>
    /// Used when Generation Method Type is RevolveCurve and determines the start point of the axis that the curve will be revolved about.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateRevolveCurveRotationAxisStart))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.RevolveCurve)]
    [XmlIgnore]
    public Position3D StartPointRotationAxis
    {
        get => startPointRotationAxis;
        set => SetValue(ref startPointRotationAxis, value);
    }

    /// <summary>
    /// Used when Generation Method Type is RevolveCurve and determines the end point of the axis that the curve will be revolved about.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateRevolveCurveRotationAxisEnd))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.RevolveCurve)]
    [XmlIgnore]
    public Position3D EndPointRotationAxis
    {
        get => endPointRotationAxis;
        set => SetValue(ref endPointRotationAxis, value);
    }

    /// <summary>
    /// Used when Generation Method Type is RevolveCurve and determines what angle the curve should be revolved about the axis.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateRevolveCurveRotationAngle))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.RevolveCurve)]
    public Angle RotationAngle
    {
        // Unlike the other generation settings, this property carries no XmlIgnore, so XML
        // serialization still writes it.
        get => rotationAngle;
        set => SetValue(ref rotationAngle, value);
    }

    /// <summary>
    /// Used when Generation Method Type is RevolveCurve and contains all user-defined points that make up the curve that will be revolved.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [ValidationMethod(nameof(ValidateRevolveCurveCurvePoints))]
    [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.RevolveCurve)]
    [XmlIgnore]
    public UndoableList<CurvePoint> CurvePoints
    {
        get => curvePoints;
        set => SetValue(ref curvePoints, value);
    }

    /// <summary>
    /// Used when Generation Method Type is FileModelSlicer and contains the pre-loaded file geometry, and also preview data of valid slices.
    /// </summary>
    [DataMember]
    [Scriptable(false)]
    [XmlIgnore]
    public ObservableCollection<CutPlaneInfo> PreviewRadialPlanesSlicerData
    {
        get => previewRadialPlanesSlicerData;
        set => SetValue(ref previewRadialPlanesSlicerData, value);
    }

    #endregion Public properties


    /// <summary>
    /// Compares patch type infos by patch reference and patch type.
    /// </summary>
    private class PatchTypeInfoComparer : IEqualityComparer<PatchTypeInfo>
    {
        public bool Equals(PatchTypeInfo? x, PatchTypeInfo? y)
        {
            // The same reference, including both null, is equal. After this check, a single null
            // means the items differ.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x is null || y is null)
            {
                return false;
            }
            return x.PatchReference.Equals(y.PatchReference) && x.PatchType == y.PatchType;
        }

        public int GetHashCode(PatchTypeInfo obj)
        {
            // The hash uses the same two fields as the equality check, so equal items always hash
            // alike.
            return HashCode.Combine(obj.PatchReference, obj.PatchType);
        }
    }

    /// <summary>
    /// Compares patch mesh infos by patch reference, element counts, growth factors and curve intersection.
    /// </summary>
    private class PatchMeshInfoComparer : IEqualityComparer<PatchMeshInfo>
    {
        public bool Equals(PatchMeshInfo? x, PatchMeshInfo? y)
        {
            // The same reference, including both null, is equal. After this check, a single null
            // means the items differ.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x is null || y is null)
            {
                return false;
            }
            return x.PatchReference.Equals(y.PatchReference)
                   && x.ElementsAcross == y.ElementsAcross
                   && x.ElementsAlong == y.ElementsAlong
                   && Math.Abs(x.GrowthAcross - y.GrowthAcross) < 1e-6
                   && Math.Abs(x.GrowthAlong - y.GrowthAlong) < 1e-6
                   && x.CurveIntersection == y.CurveIntersection;
        }

        public int GetHashCode(PatchMeshInfo obj)
        {
            // The growth factors and curve intersection are left out of the hash. Equality allows
            // tolerance on the growth factors, so hashing them could give different hashes to
            // items that compare equal. The hash uses only fields compared exactly.
            return HashCode.Combine(obj.PatchReference, obj.ElementsAcross, obj.ElementsAlong);
        }
    }

    private enum LocalizationKeys
    {
        FileNameFilter,
        FileNotFound,
        CreatePatchesFromFile,
        MissingPatches,
        UnknownPatches,
        NumberOfElementsCanNotBeZero,
        ReverseSectionPoints,
        FileModelReferenceRequired,
        UnsupportedFileType,
        InvalidFileFormat,
    }

    /// <summary>
    /// These keys are public while the other localization keys are private, so code outside this
    /// class can refer to them.
    /// </summary>
    public enum PlnToolsLocalizationKeys
    {
        HalfCircleRadiusMustBePositive,
        HalfCircleNumberOfCurvesMustBeAtLeast8,
        HalfCircleNumberOfCurvesMustBeDivisibleBy4,
        HalfCircleLocalDirectionsMustNotBeZero,
        HalfCircleLocalDirectionsMustNotBeParallel,
        AtLeastOneSlicerMustBeSpecified,
        RevolveCurveNumberOfCurvesMustBeAtLeast2,
        RevolveCurveRotationAngleMustBeNonZero,
        RevolveCurveRotationAxisMustBeValid,
        RevolveCurveCurvePointsMustHaveAtLeast2Points,
        NoSectionsGenerated,
        GenerationFailed,
    }

    public enum SectionModelSourceType
    {
        Unknown,
        Pln,
        Dxf,
    }
}

/// <summary>
/// This checks whether an imported section geometry matches the stored section model by symmetry,
/// patch names, section names and point coordinates.
/// </summary>
public class SectionModelComparer(Func<string, string>? nameStringSanitizationDelegate = null)
{
    /// <summary>
    /// Without a delegate, names are compared unchanged, so a geometric patch name must equal the
    /// stored patch name exactly.
    /// </summary>
    private readonly Func<string, string> nameStringSanitizationDelegate = nameStringSanitizationDelegate ?? (s => s);
    private const double Tolerance = 1e-6;

    public bool AreModelsEquivalent(
        GALDALOR.Sesam.Commons.ElementModel.SectionModel? geometricModel,
        SectionModel? conceptModel)
    {
        // Two missing models count as equivalent. If only one is missing, they differ.
        if (geometricModel == null && conceptModel == null)
        {
            return true;
        }

        if (geometricModel == null || conceptModel == null)
        {
            return false;
        }

        // Symmetry and patch count are cheap checks, so they run first. The equal patch count also
        // makes the one-way name lookup in the patch comparison enough to pair every patch, as
        // long as no names are blank and none repeat.
        bool areSymmetric = geometricModel.IsSymmetric == conceptModel.IsSymmetric;
        bool patchCountEqual = geometricModel.SectionPatches.Count == conceptModel.Patches.Count;

        if (!areSymmetric || !patchCountEqual)
        {
            return false;
        }

        return CompareSectionPatches(geometricModel, conceptModel);
    }

    private bool CompareSectionPatches(
        GALDALOR.Sesam.Commons.ElementModel.SectionModel geometricModel,
        SectionModel conceptModel)
    {
        // Stored patches are keyed by name. If two stored patches share a name, the later one
        // overwrites the earlier, so only the last is reachable during the comparison.
        var patchMap = new Dictionary<string, SectionModelPatch>();

        foreach (var patch in conceptModel.Patches)
        {
            patchMap[patch.Name] = patch;
        }

        foreach (var geometricPatch in geometricModel.SectionPatches)
        {
            // The sanitization delegate runs before lookup, so the stored model is expected to
            // hold names in their sanitized form.
            string sanitizedName = nameStringSanitizationDelegate(geometricPatch.Name);
            // A geometric patch whose name sanitizes to empty or whitespace is skipped rather than
            // rejected. The earlier count check still counted it, so one skipped patch can leave
            // one stored patch unmatched while the method returns true.
            if (string.IsNullOrWhiteSpace(sanitizedName))
            {
                continue;
            }

            // Any named geometric patch with no stored counterpart makes the models differ. Stored
            // patches are not checked the other way, so matching rests on the equal patch counts
            // checked by the caller.
            if (!patchMap.TryGetValue(sanitizedName, out var conceptPatch))
            {
                return false; 
            }

            // The section counts must match before the index-based walk, because the walk indexes
            // the stored sections by the position of the geometric ones.
            if (geometricPatch.Sections.Count != conceptPatch.PatchSections.Count)
            {
                return false;
            }

            if (!CompareSections(geometricPatch.Sections, conceptPatch.PatchSections))
            {
                return false;
            }
        }

        return true;
    }

    private bool CompareSections(
        IList<Section> geometricSection,
        IList<PatchSection> conceptPatchSection)
    {
        // Sections are matched by position, not by name. The same sections in a different order
        // compare as different.
        for (int i = 0; i < geometricSection.Count; i++)
        {
            // The point counts are checked first because the point comparison indexes the stored
            // points by the geometric point count.
            if (geometricSection[i].Points.Count != conceptPatchSection[i].SectionPoints.Count)
            {
                return false;
            }
            // A blank geometric section name matches any stored name, so unnamed imported sections
            // are compared by their points alone.
            if (!NamesAreEquivalent(
                    geometricSection[i].Name,
                    conceptPatchSection[i].Name))
            {
                return false;
            }

            var geometricSectionValue = geometricSection[i].Points;
            var conceptPatchSectionValue = conceptPatchSection[i].SectionPoints;

            if (!CompareSectionPoints(geometricSectionValue, conceptPatchSectionValue))
            {
                return false;
            }
        }
        return true;
    }

    private bool CompareSectionPoints(
        IList<OBBEBEX.One.Geometry.Point3D> geometricPoints,
        RelationalList<SectionPoint> conceptSectionPoints)
    {
        // Points are matched in order, so a section whose points run in reverse compares as
        // different even if it has the same shape.
        for (int i = 0; i < geometricPoints.Count; i++)
        {
            // Each coordinate is compared on its own against an absolute tolerance of 1e-6 in the
            // stored quantity's Value. For example, X values of 1.0000005 and 1.0 match, while
            // 1.000002 and 1.0 do not. The result depends on the unit that Value is expressed in.
            if (Math.Abs(geometricPoints[i].X - conceptSectionPoints[i].X.Value) > Tolerance
                || Math.Abs(geometricPoints[i].Y - conceptSectionPoints[i].Y.Value) > Tolerance
                || Math.Abs(geometricPoints[i].Z - conceptSectionPoints[i].Z.Value) > Tolerance)
            {
                return false;
            }
        }

        return true;
    }

    private bool NamesAreEquivalent(string geometricModelName, string conceptModelName)
    {
        // The sanitization applies only to the geometric side; the stored name is used as it
        // stands.
        return string.IsNullOrWhiteSpace(geometricModelName) || nameStringSanitizationDelegate(geometricModelName) == conceptModelName;
    }
}

/// <summary>
/// Contains infromation to be passed in SectionModelFactory.
/// </summary>
[Serializable]
[XmlType]
public class SectionModelContext
{
    /// <summary>
    /// Temporary solution to locate FEM section file in SAF file
    /// </summary>
    public List<string> FemFiles { get; set; } = [];

    /// <summary>
    /// Gets or sets the Full Path of the preprocessed SAF file generated in case of importing sections from DXF mesh.
    /// </summary>
    public string? FullContent { get; set; } = null;
}
