#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;

using QuantityTypes;

using Color = GALDALOR.Commons.Graphics.Color;
using ElementSectionModel = GALDALOR.Sesam.Commons.ElementModel.SectionModel;
using GALDALOR.Sesam.Commons.ConceptCore.Debouncing;

#endregion

#pragma warning disable CS0618

namespace GALDALOR.HydroD.HydroModeling {

    #region

    using System.Xml.Serialization;

    #endregion

    /// <summary>
    ///     SectionModel containing patch information
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
        Justification = "This method cannot be static, since it is part of the ConceptCore framework")]
    [RequiredParent(typeof(ModelsFolder))]
    [ConceptIndex(3)]
    [DropFileHandler(PlnExtension, DxfExtension)]
    [ThreeStateVisibility(false)]
    [RenderableImplementation(RenderableImplementationKind.Internal)]
    public partial class SectionModel : CompositeFileModel<ElementSectionModel>, IRenderable, IDropFileHandler {

        // Debouncer for updating patch UI representations after section model changes
        #region Fields

        private Debouncer updatePatchesDebouncer;

        private ObservableCollection<PatchSelection> patchSelections;

        private Reference<ElementModel> fileModelReference;

        /// <summary>
        ///  File extension for Patran neutral files.
        /// </summary>
        public const string PlnExtension = ".PLN";

        /// <summary>
        ///  File extension for CAD DXF files.
        /// </summary>
        public const string DxfExtension = ".DXF";

        /// <summary>
        ///  Supported file extensions for SectionModel.
        /// </summary>
        public const string SupportedExtensions = PlnExtension + ", " + DxfExtension;
        #endregion

        #region Private Fields
        #region FileModel
        private ElementSectionModel model;
        #endregion

        #region NonFileModel
        #region Patches
        private string lengthUnit;

        /// <summary>
        ///  List of patch types used in this section model
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists",
            Justification = "Will use internal AddPatchType() to create new entities and remove entities instead")]
        private RelationalList<PatchTypeInfo> patchTypes;

        /// <summary>
        ///  List of patch meshes used in this section model
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists",
            Justification = "Will use internal AddPatchType() to create new entities and remove entities instead")]
        private RelationalList<PatchMeshInfo> patchMeshes;
        #endregion
        private bool isSectionModelOutOfSyncWithFilename;

        private ElementSectionModel generatedSectionModel;

        private SubscriptionToken? conceptDeletedSubscription;

        private bool isSuppressingAutoSync;

        private bool isSyncingPatches;

        private bool isUpdatingPatches;
        #endregion

        #region Drawing
        private Rect3D? bounds;

        private ElementSectionModel lastBoundsModel;

        /// <summary>
        ///  Minimum X
        /// </summary>
        private Length? minimumX;

        /// <summary>
        ///  Minimum Y
        /// </summary>
        private Length? minimumY;

        /// <summary>
        ///  Minimum Z
        /// </summary>
        private Length? minimumZ;

        /// <summary>
        ///  Maximum X
        /// </summary>
        private Length? maximumX;

        /// <summary>
        ///  Maximum Y
        /// </summary>
        private Length? maximumY;

        /// <summary>
        ///  Maximum Z
        /// </summary>
        private Length? maximumZ;
        #endregion

        /// <summary>
        ///  Mirror plane to be used for mirror generation.
        /// </summary>
        private MirrorPlane mirrorPlane;

        /// <summary>
        ///  Generation method to be used
        /// </summary>
        private GenerationMethodType generationMethodType;
        #region Add Bow/Stern Curve
        /// <summary>
        ///  Bow or stern curve will be addressed if true.
        /// </summary>
        private bool addBowSternCurve;
        #endregion

        #region Enforce Symmetry
        private bool enforceSymmetryAboutXZ;

        private bool enforceSymmetryAboutYZ;
        #endregion

        #region Slicer
        private UndoableList<CutPlanesSlicerInfo> cutPlanesSlicer;

        private bool curvePointsCollectionHandlerAttached;

        private UndoableList<RadialPlanesSlicerInfo> radialPlanesSlicer;

        private bool suppressSelectionIn3DView;

        private bool makeNormalPointUpwards;

        private Debouncer selectionRestoreDebouncer;

        private UndoableList<CurvePoint> curvePoints;
        #endregion
        #region Preview
        private bool cutPlanesSlicerCollectionHandlerAttached;

        private bool radialPlanesSlicerCollectionHandlerAttached;
        #endregion
        #endregion

        #region AutoGeneration
        #region Cut Off Point

        /// <summary>
        /// Adds cut planes to the preview grid based on the cut plane slicer.
        /// </summary>
        public void AddPlanesToGrid() {
            // Stays empty, so CutPlanes is rebuilt only from the slicers and earlier planes are
            // always replaced.
            var existingPlanes = new List<CutPlaneInfo>();
            var generatedPlanes = new List<CutPlaneInfo>();

            // Generate planes from a standard slicer
            if (CutPlanesSlicer is { Count: > 0 }) {
                foreach (var slicerInfo in CutPlanesSlicer) {
                    if (ValidateSlicerInfo(slicerInfo)) {
                        GeneratePlanesIntoCollection(slicerInfo, generatedPlanes);
                    }
                }
            }

            // Generate planes from a radial slicer
            if (RadialPlanesSlicer is { Count: > 0 }) {
                foreach (var radialSlicerInfo in RadialPlanesSlicer) {
                    if (radialSlicerInfo.Validate(out _)) {
                        GenerateRadialPlanesIntoCollection(radialSlicerInfo, generatedPlanes);
                    }
                }
            }

            // Merge planes, avoiding duplicates
            var mergedPlanes = MergePlanes(existingPlanes, generatedPlanes);

            // Update the central planes collection
            CutPlanes = new ObservableCollection<CutPlaneInfo>(mergedPlanes);
        }
        #endregion
        #endregion

        #region General settings

        // Define the static list of unique base colors for the rainbow
        // Reusing the same color creates confusion and does not yield finer pattern lines
        private static readonly IReadOnlyList<Color> RainbowBaseColors = new[] {
            new Color(255, 0, 0),   // Red
            new Color(255, 165, 0), // Orange
            new Color(255, 255, 0), // Yellow
            new Color(0, 255, 0),   // Green
            new Color(0, 255, 255), // Cyan
            new Color(0, 0, 255),   // Blue
            new Color(128, 0, 128), // Purple
            new Color(255, 105, 180), // Pink
            new Color(165, 42, 42)  // Brown
        };

        [GALDALOR.Commons.ModelCore.Scriptable(false)]
        [Browsable(false)]
        [XmlIgnore]
        [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
        public string EnforceSymmetryInfo => string.Empty;

        /// <summary>
        ///  Element models available for the file model slicer, including an empty choice.
        /// </summary>
        public IEnumerable<IRelationalObject> AvailableElementModels {
            get {
                var workspace = this.GetWorkspace();
                if (workspace == null) {
                    // The list always ends with a null entry, which stands for "no element model",
                    // even when there is no workspace.
                    return new IRelationalObject[] { null };
                }

                return ((IRelationalObject)workspace).GetDescendants<IRelationalObject>(false)
                    .Where(obj => obj is ElementModel)
                    .Concat(new IRelationalObject[] { null });
            }
        }

        [ItemsSourceProperty(nameof(AvailableElementModels))]
        [GALDALOR.Commons.ModelCore.Scriptable(false)]
        [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
        [RequiredReference(nameof(IsFileModelSlicerSelected), true)]
        [XmlIgnore]
        public Reference<ElementModel> FileModelReference {
            get => fileModelReference;
            set => SetReference(ref fileModelReference, value, nameof(FileModelReference));
        }

        [Browsable(false)]
        [XmlIgnore]
        public ObservableCollection<PatchSelection> PatchSelections {
            get {
                // Created and filled the first time it is read. SynchronizePatchSelections returns
                // early while the field is null, so the assignment must come first.
                if (patchSelections == null) {
                    patchSelections = new ObservableCollection<PatchSelection>();
                    SynchronizePatchSelections();
                }
                return patchSelections;
            }
        }

        #region Slicer

        [GALDALOR.Commons.ModelCore.Scriptable(false)]
        [VisibleBy(nameof(GenerationMethodType), GenerationMethodType.FileModelSlicer)]
        [XmlIgnore]
        public ObservableCollection<CutPlaneInfo> CutPlanes {
            get => cutPlanesSlicerData;
            set => SetValue(ref cutPlanesSlicerData, value);
        }

        [Browsable(false)]
        [GALDALOR.Commons.ModelCore.Scriptable(false)]
        [XmlIgnore]
        public bool IsFileModelSlicerSelected => GenerationMethodType == GenerationMethodType.FileModelSlicer;
        #endregion

        private void CleanupAllSubscriptions() {
            ClearUpdatePatchesDebouncer();
            CleanupPatchesSubscriptions();
            CleanupSlicerSubscriptions();
            CleanupCurvePointsSubscription();
            CleanupPatchSelectionSubscriptions();
        }

        private static void GeneratePlanesIntoCollection(CutPlanesSlicerInfo slicerInfo, List<CutPlaneInfo> targetCollection) {
            var currentPosition = slicerInfo.StartPosition;
            var forwards = slicerInfo.StartPosition < slicerInfo.EndPosition;
            var step = forwards ? slicerInfo.Step : -slicerInfo.Step;
            // The loop runs from StartPosition toward EndPosition in either direction and includes
            // EndPosition when it lands on it; with a non-positive Step it would never end, which
            // is why callers run ValidateSlicerInfo first.
            while (forwards ? currentPosition <= slicerInfo.EndPosition : currentPosition >= slicerInfo.EndPosition) {
                Position3D planePoint;
                // A normal within 0.99 of a coordinate axis is treated as that axis, so the plane
                // point only moves along that axis. For example, normal (1,0,0) at position 5 m
                // gives point (5,0,0).
                if (System.Math.Abs(slicerInfo.NormalOfPlane.X) > 0.99)
                    planePoint = new Position3D(currentPosition, 0 * Length.Metre, 0 * Length.Metre);
                else if (System.Math.Abs(slicerInfo.NormalOfPlane.Y) > 0.99)
                    planePoint = new Position3D(0 * Length.Metre, currentPosition, 0 * Length.Metre);
                else if (System.Math.Abs(slicerInfo.NormalOfPlane.Z) > 0.99)
                    planePoint = new Position3D(0 * Length.Metre, 0 * Length.Metre, currentPosition);
                else {
                    // For an oblique normal, the plane point lies at the signed distance
                    // currentPosition along the unit normal. For example, normal (1,1,0) at 2 m
                    // gives about (1.414, 1.414, 0) m.
                    var projected = slicerInfo.NormalOfPlane.Normalized();
                    planePoint = new Position3D(currentPosition * projected.X, currentPosition * projected.Y,
                        currentPosition * projected.Z);
                }

                var newPlane = new CutPlaneInfo { PositionOfPlane = planePoint, NormalOfPlane = slicerInfo.NormalOfPlane };

                // Planes within 1e-6 of an earlier plane in every position and normal component
                // are skipped, so overlapping slicers add no duplicates.
                if (!IsDuplicateCutPlaneInCollection(newPlane, targetCollection)) {
                    targetCollection.Add(newPlane);
                }

                currentPosition += step;
            }
        }

        /// <summary>
        /// Compares each component separately: positions in metres and normals as raw components.
        /// Normals that point in opposite directions count as different planes.
        /// </summary>
        private static bool IsDuplicateCutPlaneInCollection(CutPlaneInfo newPlane, List<CutPlaneInfo> collection) {
            foreach (var existing in collection) {
                var dX = System.Math.Abs(newPlane.PositionOfPlane.X.ConvertTo(Length.Metre) - existing.PositionOfPlane.X.ConvertTo(Length.Metre));
                var dY = System.Math.Abs(newPlane.PositionOfPlane.Y.ConvertTo(Length.Metre) - existing.PositionOfPlane.Y.ConvertTo(Length.Metre));
                var dZ = System.Math.Abs(newPlane.PositionOfPlane.Z.ConvertTo(Length.Metre) - existing.PositionOfPlane.Z.ConvertTo(Length.Metre));
                var dNx = System.Math.Abs(newPlane.NormalOfPlane.X - existing.NormalOfPlane.X);
                var dNy = System.Math.Abs(newPlane.NormalOfPlane.Y - existing.NormalOfPlane.Y);
                var dNz = System.Math.Abs(newPlane.NormalOfPlane.Z - existing.NormalOfPlane.Z);
                if (dX < 1e-6 && dY < 1e-6 && dZ < 1e-6 && dNx < 1e-6 && dNy < 1e-6 && dNz < 1e-6) {
                    return true; // Duplicate found
                }
            }
            return false; // No duplicate
        }

        private static void GenerateRadialPlanesIntoCollection(RadialPlanesSlicerInfo slicerInfo, List<CutPlaneInfo> targetCollection) {
            if (!slicerInfo.Validate(out _)) {
                return;
            }

            // Normalize rotation axis
            var axis = slicerInfo.RotationAxisVector;
            // A zero rotation axis has no direction, so no planes are produced.
            if (axis.LengthSquared == 0) {
                return;
            }
            var n = axis.Normalized();

            // Project the first plane vector onto the plane defined by rotation axis
            var proj = slicerInfo.FirstPlaneVector;
            // Removes the component of FirstPlaneVector along the axis, so the reference vector
            // lies in the plane of rotation. A first vector parallel to the axis has nothing left
            // over and is rejected.
            var dotVN = Vector3D.DotProduct(proj, n);
            proj = new Vector3D(proj.X - dotVN * n.X, proj.Y - dotVN * n.Y, proj.Z - dotVN * n.Z);
            if (proj.LengthSquared == 0) {
                return; // Invalid initial vector
            }
            proj = proj.Normalized();

            // Total rotation angle and angular step in radians; the step follows the sign of the total angle
            double endAngle = slicerInfo.RotationAngle.Value;
            double stepAngle = slicerInfo.RotationAngleStep.Value;
            if (System.Math.Sign(endAngle) != System.Math.Sign(stepAngle)) {
                stepAngle = -stepAngle;
            }

            // Initial plane
            var v0 = Vector3D.CrossProduct(n, proj);
            var pt = slicerInfo.CenterPoint;
            var newPlane = new CutPlaneInfo { PositionOfPlane = pt, NormalOfPlane = v0 };
            if (!IsDuplicateCutPlaneInCollection(newPlane, targetCollection)) {
                targetCollection.Add(newPlane);
            }

            // Rotate the initial plane step by step until the total rotation angle is reached
            double angle = stepAngle;
            // If stepAngle is zero while endAngle is not, angle never changes and the loop does
            // not end; the loop relies on Validate to reject such input.
            while (stepAngle < 0 ? angle >= endAngle : angle <= endAngle) {
                double rad = angle;
                // Rotate v0 about n by rad
                double cos = System.Math.Cos(rad);
                double sin = System.Math.Sin(rad);
                // Cross(n, v0)
                var cr = Vector3D.CrossProduct(n, v0);
                double crx = cr.X, cry = cr.Y, crz = cr.Z;
                double dot = Vector3D.DotProduct(n, v0);

                // Rodrigues rotation of v0 about the unit axis n. Since v0 is perpendicular to n,
                // dot is zero and the last term adds nothing. Every plane shares CenterPoint, so
                // the planes fan out around the axis.
                var rotated = new Vector3D(
                    v0.X * cos + crx * sin + n.X * dot * (1 - cos),
                    v0.Y * cos + cry * sin + n.Y * dot * (1 - cos),
                    v0.Z * cos + crz * sin + n.Z * dot * (1 - cos)
                );

                var cutPlaneInfo = new CutPlaneInfo {
                    PositionOfPlane = pt,
                    NormalOfPlane = rotated
                };

                if (!IsDuplicateCutPlaneInCollection(cutPlaneInfo, targetCollection)) {
                    targetCollection.Add(cutPlaneInfo);
                }

                angle += stepAngle;
            }
        }

        private static bool ValidateSlicerInfo(CutPlanesSlicerInfo slicerInfo) {
            // Check for valid step value
            if (slicerInfo.Step.ConvertTo(Length.Metre) <= 0) {
                return false;
            }

            // Check for valid plane orientation
            if (slicerInfo.PlaneOrientation == ParallelPlaneOrientation.Custom) {
                // A custom normal that is close to zero length cannot define a plane; the 1e-20
                // threshold rejects only vectors that are essentially zero.
                if (slicerInfo.NormalOfPlane.LengthSquared < 1e-20) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps every existing plane and adds a generated plane only when no kept plane is within
        /// 1 mm in position and 0.001 in normal (Euclidean distance). Unlike
        /// IsDuplicateCutPlaneInCollection, these are distances, not per-component checks.
        /// </summary>
        private static List<CutPlaneInfo> MergePlanes(List<CutPlaneInfo> existingPlanes, List<CutPlaneInfo> generatedPlanes) {
            var result = new List<CutPlaneInfo>(existingPlanes);

            foreach (var newPlane in generatedPlanes) {
                bool isDuplicate = false;

                foreach (var existingPlane in result) {
                    var posDistance = System.Math.Sqrt(
                        System.Math.Pow((newPlane.PositionOfPlane.X - existingPlane.PositionOfPlane.X).ConvertTo(Length.Metre), 2) +
                        System.Math.Pow((newPlane.PositionOfPlane.Y - existingPlane.PositionOfPlane.Y).ConvertTo(Length.Metre), 2) +
                        System.Math.Pow((newPlane.PositionOfPlane.Z - existingPlane.PositionOfPlane.Z).ConvertTo(Length.Metre), 2));

                    var normalDistance = System.Math.Sqrt(
                        System.Math.Pow(newPlane.NormalOfPlane.X - existingPlane.NormalOfPlane.X, 2) +
                        System.Math.Pow(newPlane.NormalOfPlane.Y - existingPlane.NormalOfPlane.Y, 2) +
                        System.Math.Pow(newPlane.NormalOfPlane.Z - existingPlane.NormalOfPlane.Z, 2));

                    // Check if the planes are too close (duplicates)
                    if (posDistance < 0.001 && normalDistance < 0.001) // 1 millimeter hence 0.001 and 0.001
                    {
                        isDuplicate = true;
                        break;
                    }
                }

                if (!isDuplicate) {
                    result.Add(newPlane);
                }
            }

            return result;
        }
        #endregion

        #region Methods

        /// <summary>
        ///  Executes the action to mirror all in the selection context.
        /// </summary>
        public void ApplyMirrorOperation() => ApplyMirrorOperation(GetSelectedPatches());

        public void ApplyScaleOperation() => ApplyScaleOperation(GetSelectedPatches());

        public void ApplyTransformOperation() => ApplyTransformOperation(GetSelectedPatches());

        /// <summary>
        /// Handles auto-generation based on the currently selected method type.
        /// </summary>
        public void ApplyAutoGenerateOperation() {
            switch (GenerationMethodType) {
                case GenerationMethodType.FileModelSlicer:
                    ExecuteFileModelSlicerGeneration();
                    break;
                case GenerationMethodType.RevolveCurve:
                    ExecuteRevolveCurveGeneration();
                    break;
                case GenerationMethodType.HalfCircle:
                    ExecuteHalfCircleGeneration();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(GenerationMethodType), GenerationMethodType,
                        "Unknown generation method type");
            }
        }

        #region Mirror
        private static void CreateMirrorSection(
            IWorkspaceService workspaceService,
            SectionModelPatch mirrorPatch,
            PatchSection originalSection,
            MirrorPlane plane,
            Point3D mirrorPoint3d) {
            var mirroredSectionConcept =
                workspaceService.CreateConcept(typeof(PatchSection), mirrorPatch, originalSection.Name);

            if (mirroredSectionConcept is not PatchSection mirroredSection) {
                return;
            }

            mirroredSection.Active = originalSection.Active;
            // Notifications are held back while points are added, and one change notification is
            // raised after the loop.
            mirroredSection.SectionPoints.SuppressNotifications();
            // Mirroring about XY reverses the point order within each section, and MirrorPatch
            // reverses the section order for YZ. This keeps the ordering consistent with the
            // flipped orientation.
            var pointsToMirror = plane == MirrorPlane.XY ? originalSection.SectionPoints.Reverse() : originalSection.SectionPoints;
            foreach (var originalPoint in pointsToMirror) {
                var mirroredPoint = MirrorPointAboutPlane(originalPoint, plane, mirrorPoint3d);
                mirroredSection.SectionPoints.Add(new SectionPoint());
                mirroredSection.SectionPoints[^1].X = mirroredPoint.X;
                mirroredSection.SectionPoints[^1].Y = mirroredPoint.Y;
                mirroredSection.SectionPoints[^1].Z = mirroredPoint.Z;
            }

            mirroredSection.SectionPoints.NotifyCollectionChanged();
        }

        private static SectionPoint MirrorPointAboutPlane(
            SectionPoint originalPoint,
            MirrorPlane plane,
            Point3D mirrorPoint3d) {
            // Only .Value is read here, and results are written back as metres, so coordinates are
            // assumed to be stored in metres.
            var originalPoint3d = new Point3D(originalPoint.X.Value, originalPoint.Y.Value, originalPoint.Z.Value);
            var normal = plane switch {
                MirrorPlane.XY => Vector3D.UnitZ,
                MirrorPlane.XZ => Vector3D.UnitY,
                MirrorPlane.YZ => Vector3D.UnitX,
                _ => throw new ArgumentException($"Unknown mirror plane: {plane}", nameof(plane)),
            };

            var mirrored3DPoint = TransformationHelper.CreateMirrorMatrix(normal, mirrorPoint3d)
                .Transform(originalPoint3d);

            return new SectionPoint {
                X = mirrored3DPoint.X * Length.Metre,
                Y = mirrored3DPoint.Y * Length.Metre,
                Z = mirrored3DPoint.Z * Length.Metre,
            };
        }

        private static PatchType TransformPatchType(PatchType originalType, MirrorPlane plane) {
            // Only the YZ mirror swaps the left and right wet types. For XZ and XY the type is
            // kept as it is.
            if (plane is MirrorPlane.XZ or MirrorPlane.XY) {
                return originalType;
            }

            return originalType switch {
                PatchType.Submerged => PatchType.Submerged,
                PatchType.Dry => PatchType.Dry,
                PatchType.WetRight => PatchType.WetLeft,
                PatchType.WetLeft => PatchType.WetRight,
                PatchType.WetRightNoWaterline => PatchType.WetLeftNoWaterline,
                PatchType.WetLeftNoWaterline => PatchType.WetRightNoWaterline,
                _ => originalType,
            };
        }

        #endregion

        #region Scale
        private static void ScalePatch(
            SectionModelPatch patch,
            double scaleX,
            double scaleY,
            double scaleZ,
            Point3D origin) {
            // Iterate over each PatchSection in the patch
            foreach (var patchSection in patch.PatchSections) {
                // Iterate over each SectionPoint in the patch section
                foreach (var originalPoint in patchSection.SectionPoints) {
                    // Scale the point about the provided origin
                    var transformed = ScalePointAboutOrigin(originalPoint, scaleX, scaleY, scaleZ, origin);

                    // Update the original point with the scaled coordinates
                    originalPoint.X = transformed.X;
                    originalPoint.Y = transformed.Y;
                    originalPoint.Z = transformed.Z;
                }
            }
        }

        /// <summary>
        /// Scales about origin instead of the global origin. For example, scale 2 about x=1 sends
        /// x=3 to x=5.
        /// </summary>
        private static SectionPoint ScalePointAboutOrigin(
            SectionPoint originalPoint,
            double scaleX,
            double scaleY,
            double scaleZ,
            Point3D origin) {
            // Convert SectionPoint (with Length units) to a primitive 3D point
            Point3D current3D = new(originalPoint.X.Value, originalPoint.Y.Value, originalPoint.Z.Value);

            // Create the scale matrix
            var scaleMatrix = TransformationHelper.CreateScaleMatrix(scaleX, scaleY, scaleZ, origin);

            // Transform the point about the given origin
            var transformed3D = scaleMatrix.Transform(current3D);

            // Convert transformed primitive 3D point back to a SectionPoint with Length units
            return new SectionPoint {
                X = transformed3D.X * Length.Metre,
                Y = transformed3D.Y * Length.Metre,
                Z = transformed3D.Z * Length.Metre,
            };
        }

        #endregion

        #region Transform
        private static void TransformPatch(SectionModelPatch patch, Matrix3D transformationMatrix) {
            foreach (var patchSection in patch.PatchSections) {
                foreach (var originalPoint in patchSection.SectionPoints) {
                    // Convert SectionPoint to primitive 3D point
                    Point3D point = new(originalPoint.X.Value, originalPoint.Y.Value, originalPoint.Z.Value);

                    // Apply transformation
                    OBBEBEX.One.Geometry.Point3D transformed = transformationMatrix.Transform(point);

                    // Convert back to Length coordinates
                    originalPoint.X = transformed.X * Length.Metre;
                    originalPoint.Y = transformed.Y * Length.Metre;
                    originalPoint.Z = transformed.Z * Length.Metre;
                }
            }
        }
        #endregion

        #region Manual Patch Selection Helper Methods

        /// <summary>
        /// Initializes the debouncer for updating patches
        /// </summary>
        private void InitializeUpdatePatchesDebouncer() {
            if (updatePatchesDebouncer == null) {
                // Runs the patch update without recording undo entries. Bursts of changes are
                // collapsed by the 100 ms delay, and a failed run is not retried.
                updatePatchesDebouncer = new(() => ExecuteWithUndoRedoSuspend(UpdatePatches), 100);
            }
        }

        /// <summary>
        /// Clears the update patches debouncer
        /// </summary>
        private void ClearUpdatePatchesDebouncer() {
            // Cancels any pending update before dropping the debouncer, so no deferred update runs
            // after cleanup.
            updatePatchesDebouncer?.Cancel();
            updatePatchesDebouncer = null;
        }

        /// <summary>
        /// Synchronizes the PatchSelections collection with the current Patches
        /// Preserves selection state for existing patches and removes unselected patches
        /// </summary>
        private void SynchronizePatchSelections() {
            if (patchSelections == null) return;

            var currentPatches = Patches;
            // When there are no patches, the name set is empty and every selection is dropped.
            var currentPatchNames = currentPatches?.Select(p => p.Name).ToHashSet() ?? [];

            // Create a temporary collection to hold the synchronized selections
            // This avoids more modifications to patchSelections until the end, reducing UI updates
            Dictionary<string, bool> currentSelections = new();

            // Collect existing selections that are still valid
            foreach (var selection in patchSelections) {
                if (currentPatchNames.Contains(selection.PatchName)) {
                    // Selection state is matched by patch name, so renaming a patch clears its
                    // selection and patches with the same name share one state.
                    currentSelections[selection.PatchName] = selection.Selected;
                }
            }

            // Build the new collection with all patches, preserving selection state
            var newSelections = new List<PatchSelection>();

            if (currentPatches != null && currentPatches.Count > 0) {
                foreach (var patch in currentPatches.OrderBy(p => p.Index)) {
                    bool selected = currentSelections.GetValueOrDefault(patch.Name, false);

                    newSelections.Add(new PatchSelection {
                        PatchName = patch.Name,
                        Selected = selected,
                        Index = patch.Index,
                    });
                }
            }

            // Now apply all changes at once on the ObservableCollection
            // This reduces the number of UI update events triggered
            patchSelections.Clear();
            foreach (var selection in newSelections) {
                patchSelections.Add(selection);
            }
        }

        /// <summary>
        /// Gets the currently selected patches based on the PatchSelections
        /// </summary>
        /// <returns>List of selected SectionPatch objects</returns>
        private List<SectionModelPatch> GetSelectedPatches() {
            var selectedPatchNames = PatchSelections.Where(ps => ps.Selected)
                .Select(ps => ps.PatchName).ToHashSet();

            // All patches that share a selected name are returned.
            return Patches.Where(p => selectedPatchNames.Contains(p.Name)).ToList();
        }

        /// <summary>
        /// Applies mirror operation to selected patches only
        /// </summary>
        /// <param name="selectedPatches">List of selected patches to mirror</param>
        private void ApplyMirrorOperation(List<SectionModelPatch> selectedPatches) {
            Point3D mirrorPoint3d = MirrorPoint.ToPoint3D(Length.Metre);

            // Suspend change notifications during bulk model modification
            ExecuteWithChangeNotificationSuspended(() => {
                // The transaction is completed only after every patch has been mirrored. If an
                // exception escapes, disposal happens without Complete.
                using var transaction = BeginTransaction();

                foreach (var patch in selectedPatches) {
                    MirrorPatch(patch, MirrorPlane, mirrorPoint3d);
                }

                transaction.Complete();
            });
        }

        /// <summary>
        /// Mirrors a single patch
        /// </summary>
        /// <param name="patch">The patch to mirror</param>
        /// <param name="plane">The mirror plane to use</param>
        /// <param name="mirrorPoint3d">The mirror point in 3D space</param>
        private void MirrorPatch(SectionModelPatch patch, MirrorPlane plane, Point3D mirrorPoint3d) {
            IWorkspaceService workspaceService = GetWorkspaceService();

            if (workspaceService == null) {
                return;
            }

            CompositeConcept parent = patch.GetParent();

            if (parent == null) {
                return;
            }

            // Patches where no section has at least two points are skipped.
            if (!patch.PatchSections.Any(ps => ps.SectionPoints.Count >= 2)) {
                return;
            }

            // Generate name that doesn't conflict with existing patches
            string mirrorPatchName = $"Mirror_{MirrorPlane}_{patch.Name}";

            // The direct cast throws if CreateConcept returns something other than a
            // SectionModelPatch.
            SectionModelPatch mirrorPatch =
                (SectionModelPatch)workspaceService.CreateConcept(typeof(SectionModelPatch), parent,
                    mirrorPatchName);

            var reversedPatchSections = plane == MirrorPlane.YZ
                ? patch.PatchSections.Reverse()
                : patch.PatchSections;
            foreach (var patchSection in reversedPatchSections) {
                CreateMirrorSection(workspaceService, mirrorPatch, patchSection, plane, mirrorPoint3d);
            }

            var transformedPatchType = TransformPatchType(patch.PatchType, plane);
            mirrorPatch.PatchType = transformedPatchType;
            mirrorPatch.ElementsAcross = patch.ElementsAcross;
            mirrorPatch.ElementsAlong = patch.ElementsAlong;
            mirrorPatch.GrowthAcross = patch.GrowthAcross;
            mirrorPatch.GrowthAlong = patch.GrowthAlong;
            mirrorPatch.CurveIntersection = patch.CurveIntersection;

            // The new mirrored patch starts out hidden in the view.
            workspaceService.SetConceptVisibility(mirrorPatch, OBBEBEX.Sigma.ConceptCore.ViewSettings.Visibility.Hidden);
        }
        #endregion
        #endregion
    }
}
