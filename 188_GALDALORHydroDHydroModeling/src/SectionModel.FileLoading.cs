/*
 * Manages a section model file concept. It loads PLN or DXF files into an in-memory element model,
 * rescales every section point when the length unit changes, and keeps the PatchTypes and
 * PatchMeshes collections consistent with the patches. The loading overrides plug into the base
 * file-model pipeline: PrepareLoading checks that the file exists, LoadFile chooses a reader by
 * extension and records SourceType and the model, and LoadingCompleted and OnLoadingCompleted
 * refresh the sync flag, store Model and request an update. The isSyncingPatches flag is shared by
 * RebuildPatchCollections, SyncPatchTypeInfo and SyncPatchMeshInfo so that none of them runs while
 * another is writing the patch collections. Attach, detach and close handlers add and release
 * event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using Weldetec.Mathlib;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using DataMemberAttribute = System.Runtime.Serialization.DataMemberAttribute;
using File = System.IO.File;
using Path = System.IO.Path;
using Color = GALDALOR.Commons.Graphics.Color;
using GALDALOR.Sesam.Commons.ConceptCore.Debouncing;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Describes a SectionModel file (*.PLN)
    /// </summary>
    public partial class SectionModel : CompositeFileModel<GALDALOR.Sesam.Commons.ElementModel.SectionModel>, IRenderable, IDropFileHandler
    {
        private ObservableCollection<CutPlaneInfo> cutPlanesSlicerData = new ObservableCollection<CutPlaneInfo>();

        /// <summary>
        /// Backing field for IsLengthUnitEnabled, which the EnableBy attribute on LengthUnit reads;
        /// only the private setter changes it.
        /// </summary>
        private bool isLengthUnitEnabled;
        /// <summary>
        /// The maps and sets below record which patch folders, patches, patch selections and slicer
        /// infos have handlers attached; the HashSets cannot hold the same object twice.
        /// </summary>
        private readonly Dictionary<PatchesFolder, INotifyCollectionChanged> patchesFolderSubscriptions = new Dictionary<PatchesFolder, INotifyCollectionChanged>();
        private readonly HashSet<SectionModelPatch> patchNameChangeSubscriptions = new HashSet<SectionModelPatch>();
        private readonly Dictionary<PatchSelection, PropertyChangedEventHandler> patchSelectionSubscriptions = new Dictionary<PatchSelection, PropertyChangedEventHandler>();
        private readonly HashSet<CutPlanesSlicerInfo> slicerInfoSubscriptions = new HashSet<CutPlanesSlicerInfo>();
        private readonly HashSet<RadialPlanesSlicerInfo> radialSlicerInfoSubscriptions = new HashSet<RadialPlanesSlicerInfo>();
        /// <summary>
        /// The comparer receives SanitizeName as a method group, so the comparer itself decides how
        /// names are normalised before comparing.
        /// </summary>
        private readonly SectionModelComparer sectionModelComparer = new SectionModelComparer(SanitizeName);
        private bool refreshConceptVisibility = true;
        /// <summary>
        /// Transform defaults describe an identity transform: scale factors of 1, zero translation
        /// and zero rotation about the origin.
        /// </summary>
        private Position3D mirrorPoint = new Position3D(0d, 0d, 0d);
        private double scaleFactorX = 1d;
        private double scaleFactorY = 1d;
        private double scaleFactorZ = 1d;
        private Position3D scaleOrigin = new Position3D(0d, 0d, 0d);
        private Direction3D transformTranslation = new Direction3D(0d, 0d, 0d, Length.Metre);
        private Position3D transformRotationOrigin = new Position3D(0d, 0d, 0d);
        private Angle transformRotationX = 0d * Angle.Degree;
        private Angle transformRotationY = 0d * Angle.Degree;
        private Angle transformRotationZ = 0d * Angle.Degree;
        /// <summary>
        /// Defaults for generated patches and curves: 40 curves, a 10 m half circle in the local XY
        /// plane, and a 180 degree rotation about the Z axis from (0,0,0) to (0,0,1).
        /// </summary>
        private string autoGenerateNamePrefix = "AutoGen";
        private PatchType autoGeneratePatchType = PatchType.WetRight;
        private ParallelPlaneOrientation parallelPlaneOrientation = ParallelPlaneOrientation.YZ;
        private int numberOfCurvesOuterEdge = 40;
        private Length halfCircleRadius = 10d * Length.Metre;
        private Position3D halfCircleCenter = new Position3D(0d, 0d, 0d);
        private Vector3D halfCircleLocalXDirection = new Vector3D(1d, 0d, 0d);
        private Vector3D halfCircleLocalYDirection = new Vector3D(0d, 1d, 0d);
        private int numberOfCurves = 40;
        private Position3D startPointRotationAxis = new Position3D(0d, 0d, 0d);
        private Position3D endPointRotationAxis = new Position3D(0d, 0d, 1d);
        private Angle rotationAngle = 180d * Angle.Degree;
        private ObservableCollection<CutPlaneInfo> previewRadialPlanesSlicerData = new ObservableCollection<CutPlaneInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionModel"/> class.
        /// </summary>
        public SectionModel()
        {
            // The unit is set before InitializePlnToolsCommon, so the model starts in metres.
            // GetLengthUnit would also fall back to metres if the value were empty.
            this.lengthUnit = "m";
            this.InitializePlnToolsCommon();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SectionModel" /> class.
        /// </summary>
        /// <param name="parent">The parent concept.</param>
        /// <param name="name">The name of this concept.</param>
        public SectionModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.lengthUnit = "m";
            this.InitializePlnToolsCommon();
        }

        /// <summary>
        /// Returns an empty string rather than null when no model is loaded.
        /// </summary>
        public string SectionModelName
        {
            get
            {
                var sectionModel = this.GetModel();
                return sectionModel != null ? sectionModel.Name : string.Empty;
            }
        }

        [XmlIgnore]
        [ScriptableAttribute(false)]
        public bool IsLengthUnitEnabled
        {
            get
            {
                return this.isLengthUnitEnabled;
            }

            // Raises a change notification only when the value actually changes.
            private set
            {
                if (this.isLengthUnitEnabled == value)
                {
                    return;
                }

                this.isLengthUnitEnabled = value;
                this.RaisePropertyChanged(nameof(this.IsLengthUnitEnabled));
            }
        }

        [DataMember]
        [ScriptableAttribute(true)]
        [UnitList(typeof(Length))]
        [EnableBy(nameof(IsLengthUnitEnabled))]
        public string LengthUnit
        {
            get
            {
                return this.lengthUnit;
            }

            set
            {
                // The old unit is captured before SetValue overwrites the field, because
                // OnLengthUnitChanged needs it to compute the scale factor.
                string oldValue = this.lengthUnit;
                // The transaction groups the unit change and the point rescale. Complete is
                // reached only when neither step throws.
                using (ModelTransaction transaction = this.BeginTransaction())
                {
                    // Points are rescaled only when SetValue reports a change; the flag expression
                    // None | None is simply None.
                    if (this.SetValue(ref this.lengthUnit, value, PropertyChangedFlags.None | PropertyChangedFlags.None))
                    {
                        this.OnLengthUnitChanged(oldValue);
                    }

                    transaction.Complete();
                }
            }
        }

        private void OnLengthUnitChanged(string oldValue)
        {
            // A null old unit is treated as metres; otherwise the stored string is parsed with the
            // invariant culture.
            Length currentUnit = oldValue == null ? Length.Metre : Length.Parse(oldValue, CultureInfo.InvariantCulture);
            Length newUnit = this.GetLengthUnit();

            // Calculate conversion factor (how many new units per old unit)
            double conversionFactor = newUnit.ConvertTo(Length.Metre) / currentUnit.ConvertTo(Length.Metre);

            // Scale all points when unit changes
            this.ScaleModel(conversionFactor);
        }

        /// <summary>
        /// Multiplies the coordinates of every SectionPoint descendant by the factor.
        /// </summary>
        private void ScaleModel(double factor)
        {
             // Factors within 0.001 of 1 count as no change. For example, 1.0005 leaves the points
             // untouched, while 2 doubles every coordinate.
             if (Math.Abs(factor - 1) <= 0.001)
            {
                return;
            }

            var points = this.GetDescendants<SectionPoint>();
            foreach (var pt in points)
            {
                pt.X = factor * pt.X;
                pt.Y = factor * pt.Y;
                pt.Z = factor * pt.Z;
            }
        }

        /// <summary>
        /// Gets the length unit of this section model.
        /// If no length unit is set, metres are used.
        /// </summary>
        /// <returns>The length used</returns>
        public Length GetLengthUnit()
        {
            // A null or empty LengthUnit gives metres; any other value is parsed with the
            // invariant culture.
            return string.IsNullOrEmpty(this.LengthUnit) ? Length.Metre : Length.Parse(this.LengthUnit, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the files that define this SectionModel as a file.
        /// </summary>
        /// <returns>The names of files.</returns>
        public override IEnumerable<string> GetArchiveFiles()
        {
            // cannot load second time as the file name might have been updated already
            if ((this.GetModel() != null))
            {
                // Always yields exactly one entry: the full file name when a model is in memory,
                // and otherwise an empty string.
                yield return this.GetFullFileName();
            }
            else
            {
                yield return string.Empty;
            }
        }

        /// <summary>
        /// Gets the actual model instance (SectionModel + SectionModelPatches) in memory.
        /// </summary>
        /// <returns>The section model instance in memory.</returns>
        public GALDALOR.Sesam.Commons.ElementModel.SectionModel GetModel()
        {
            return this.model;
        }

        /// <summary>
        /// Reload this concept
        /// </summary>
        public override void ReloadAsync()
        {
            // The "async" reload simply runs the synchronous Reload.
            this.Reload();
        }

        /// <summary>
        /// Reloads the file
        /// </summary>
        public override void Reload()
        {
            // Any pending load is cancelled and FEM files are cleared before the new load starts,
            // so results of the previous load are not kept beside the new one.
            this.CancelLoad();
            this.ClearFemFiles();

            // Initiates a load operation (not waiting for load to complete).
            base.Reload();

            // Check if Sectionmodel is up to date with filename
            this.UpdateSectionModelOutOfSyncWithFile();
        }

        /// <summary>
        /// Renders this section model
        /// </summary>
        /// <param name="factory">The graphics factory to use.</param>
        /// <param name="context">Information about the renderable context, e.g., the concept being rendered and whether it is selected.</param>
        /// <param name="options">Render options.</param>
        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
        }

        public List<Color> GetPatchColors()
        {
            // One colour per patch, interpolated across the rainbow scheme; for example, 5 patches
            // give 5 colours from one end of the scheme to the other.
            var count = this.GetDescendants<SectionModelPatch>().Count();
            return ColorSchemeExtensions.ToColors(ColorScheme.Rainbow).Interpolate(count).ToList();
        }

        /// <inheritdoc />
        protected override void RaiseRenderRequestOnUpdate(bool isChildRequest = false)
        {
            /*
             * Render request should NOT be done when updates are done, as this will require rendering all time.
             * Hydro D will request render themselves if needed.
             */
        }

        /// <inheritdoc />
        protected override void RaiseRenderRequest(bool isChildRequest = false)
        {
            // Base version is not called, no render request should be performed because of e..g. error updates
        }

        /// <inheritdoc />
        protected override bool PrepareLoading()
        {
            // The model is cleared before throwing, so GetModel and SectionModelName report no
            // model for a missing file.
            var fullFileName = this.GetFullFileName();
            if (!File.Exists(fullFileName))
            {
                this.model = null;
                throw new FileNotFoundException(this.FormatLocalizedString(LocalizationKeys.FileNotFound, this.Name, fullFileName));
            }

            return true;
        }

        /// <inheritdoc />
        protected override void CopyFiles(string sourceFile, string destinationPath, GALDALOR.Sesam.Commons.ElementModel.SectionModel sectionModel)
        {
            // A null section model means nothing is copied and no directory is created.
            if (sectionModel == null)
            {
                return;
            }

            // The directory is created first. The copy reads from GetFullFileName, not from the
            // sourceFile argument.
            this.CreateDirectory();
            this.CopyFile(this.GetFullFileName(), destinationPath);
        }

        /// <inheritdoc />
        protected override string GetFileNameDefaultExtension()
        {
            return SectionModel.PlnExtension;
        }

        /// <inheritdoc />
        protected override string GetFileNameFilter()
        {
            return this.GetLocalizedString(LocalizationKeys.FileNameFilter);
        }

        /// <inheritdoc />
        protected override void UpdateCore(CancellationToken cancellationToken)
        {
            // Nothing is done while a load is in progress. Otherwise legacy collections are
            // migrated first, then colours are assigned and the generated model is refreshed, so
            // the later steps see migrated patch data.
            if (this.IsLoading())
            {
                return;
            }

            this.MigrateLegacyCollectionsToPatchProperties();
            this.EnsurePatchColorsAssigned();
                this.RefreshGeneratedSectionModel();
        }

        public bool CanUpdatePatches()
        {
            // Requires a loaded file, or no file name at all, plus at least one non-empty patch
            // collection. An unloaded model with file name "a.pln" returns false even when it has
            // patches.
            return (this.IsLoaded() || string.IsNullOrWhiteSpace(this.FileName))
                && (this.PatchTypes.Count > 0
                    || this.PatchMeshes.Count > 0
                    || this.Patches.Count > 0);
        }

        public void UpdatePatches()
        {
            if (!this.CanUpdatePatches())
            {
                return;
            }

            // Pending result updates are awaited so the rebuild sees current patch data.
            this.WaitForResultsToUpdate();
            this.RebuildPatchCollections();
        }

        public void ReverseSectionPoints()
        {
            // Change notification is suspended and the reversal runs inside an undo scope named
            // "ReverseSectionPoints", making it a single undo step.
            this.ExecuteWithChangeNotificationSuspended(() =>
            {
                this.ExecuteWithUndoScope(() => InvertSectionPointsOrder(this), "ReverseSectionPoints");
            });
        }

        /// <summary>
        /// Set by LoadFile from the file extension; the setter is private.
        /// </summary>
        [XmlIgnore]
        [ScriptableAttribute(false)]
        public SectionModelSourceType SourceType { get; private set; }

        /// <summary>
        /// Assigned in OnLoadingCompleted, separately from the private model field used by
        /// GetModel.
        /// </summary>
        [XmlIgnore]
        public GALDALOR.Sesam.Commons.ElementModel.SectionModel Model { get; set; }

        /// <summary>
        /// Gets a value indicating whether the section model has changed and is out of sync with the file on disk.
        /// </summary>
        [XmlIgnore]
        public bool IsSectionModelOutOfSyncWithFilename
        {
            get
            {
                return this.isSectionModelOutOfSyncWithFilename;
            }

            // Raises a notification on every assignment, even when the value is unchanged.
            set
            {
                this.isSectionModelOutOfSyncWithFilename = value;
                this.RaisePropertyChanged(nameof(this.IsSectionModelOutOfSyncWithFilename));
            }
        }

        /// <inheritdoc />
        public override ValidationResult ValidateFileName(string propertyName, object value)
        {
            // Non-string or blank values pass. Otherwise the extension is upper-cased before
            // checking, so "hull.dxf" is tested as ".DXF".
            if (value is string stringValue && !string.IsNullOrWhiteSpace(stringValue))
            {
                var extension = Path.GetExtension(stringValue).ToUpperInvariant();
                if (!IsFileExtensionSupported(extension))
                {
                    return new ValidationResult(this.FormatLocalizedString(
                        LocalizationKeys.UnsupportedFileType, extension, SupportedExtensions));
                }
            }

            return ValidationResult.Success;
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool RefreshConceptVisibility
        {
            get
            {
                return this.refreshConceptVisibility;
            }

            set
            {
                // After storing the value, the active view's visibility state for this concept is
                // reapplied to the workspace without recording undo. This happens even when the
                // value did not change, and is skipped when there is no active view setting.
                this.SetValue(ref this.refreshConceptVisibility, value);
                var activeViewSetting = this.GetActiveViewSetting();
                if (activeViewSetting != null)
                {
                    var conceptVisibility = activeViewSetting.GetConceptVisibilityState(this);
                    this.ExecuteWithUndoRedoSuspend(() => { this.GetWorkspaceService().SetConceptVisibility(this, conceptVisibility); });
                }
            }
        }

        public void CreatePatchesAndSections()
        {
            // The instance overload delegates to the static one with a one-element list.
            CreatePatchesAndSections(new[] { this });
        }

        public static void CreatePatchesAndSections(IEnumerable<Concept> concepts)
        {
            var selectedSectionModels = concepts.ToList();
            // Each concept waits for its results before the whole list is checked, so the check
            // and the processing both see finished updates.
            selectedSectionModels.ForEach(c => c.WaitForResultsToUpdate());
            if (!CanCreatePatchesAndSections(selectedSectionModels))
            {
                return;
            }

            ProcessSectionModels(selectedSectionModels);
        }

        /// <inheritdoc />
        protected override GALDALOR.Sesam.Commons.ElementModel.SectionModel LoadFile(string sourceFile, CancellationToken token)
        {
            // Rounds DXF coordinates to 12 decimals, with midpoints away from zero; for example,
            // 1.23456789012349 becomes 1.234567890123.
            static double CoordinatesValueTransformer(double doubleValue)
            {
                return Math.Round(doubleValue, 12, MidpointRounding.AwayFromZero);
            }

            // The extension is upper-cased so that lower-case names such as "a.pln" match the
            // extension constants.
            var extension = Path.GetExtension(sourceFile).ToUpperInvariant();
            ISectionModelReader sectionModelReader;
            switch (extension)
            {
                case SectionModel.PlnExtension:
                    // The reader receives an open read stream of the file. The DXF reader also
                    // gets options built from HydroModel's default X values and the rounding
                    // transformer.
                    sectionModelReader = new PlnFileReader(File.OpenRead(sourceFile));
                    break;
                case SectionModel.DxfExtension:
                    var options = new SectionModelOptions(HydroModel.DefaultApX.Value, HydroModel.DefaultFpX.Value);
                    sectionModelReader = new DxfFileReader(File.OpenRead(sourceFile), options, CoordinatesValueTransformer);
                    break;
                default:
                    // An unsupported extension throws before SourceType or the model is touched.
                    throw new NotSupportedException($"File type '{extension}' is not supported.");
            }

            switch (extension)
            {
                case SectionModel.PlnExtension:
                    this.SourceType = SectionModelSourceType.Pln;
                    break;
                case SectionModel.DxfExtension:
                    this.SourceType = SectionModelSourceType.Dxf;
                    break;
                default:
                    this.SourceType = SectionModelSourceType.Unknown;
                    break;
            }
            // If Load returns null, the throw happens before the assignment, so the model field
            // keeps its previous value and an InvalidDataException reports the file and extension.
            GALDALOR.Sesam.Commons.ElementModel.SectionModel result = GALDALOR.Sesam.Commons.ElementModel.SectionModel.Load(sectionModelReader);
            this.model = result ?? throw new InvalidDataException(this.FormatLocalizedString(
                                                                      LocalizationKeys.InvalidFileFormat, sourceFile, extension));
            return result;
        }

        /// <inheritdoc />
        protected override void LoadingCompleted(object result)
        {
            // The base completion runs first; then the out-of-sync flag is recomputed against the
            // newly loaded file.
            base.LoadingCompleted(result);
            this.UpdateSectionModelOutOfSyncWithFile();
        }

        /// <summary>
        /// After deserialization, selections are synchronised, slicer subscriptions are ensured and
        /// legacy data is migrated before the patch collections are rebuilt without undo. Only then
        /// is the selection subscription made, so the rebuild does not notify selection handlers.
        /// </summary>
        private void OnDeserializedCore()
        {
            this.SynchronizePatchSelections();
            this.EnsureCutPlanesSlicerSubscription();
            this.EnsureRadialPlanesSlicerSubscription();
            this.MigrateLegacyCollectionsToPatchProperties();
            this.ExecuteWithUndoRedoSuspend(this.RebuildPatchCollections);
            this.SubscribeToPatchSelectionChanges();
        }

        /// <inheritdoc />
        protected override void OnFileLoadError()
        {
            // Load errors and file clearing both reset the model state through the same method.
            this.ResetModelState();
        }

        /// <inheritdoc />
        protected override void OnFileCleared()
        {
            this.ResetModelState();
        }

        /// <inheritdoc/>
        protected override void OnLoadingCompleted(GALDALOR.Sesam.Commons.ElementModel.SectionModel result)
        {
            // The loaded model is stored before the update request, so the update works on the new
            // model.
            this.Model = result;
            this.RequestUpdate();
        }

        #region Slicer-related methods

        private void InitializePlnToolsCommon()
        {
            // The slicer lists and curve points are undoable lists owned by this concept. The
            // curve starts with two points at (10,0,0) and (10,0,10) metres.
            this.CutPlanesSlicer = new UndoableList<CutPlanesSlicerInfo>(this);
            this.RadialPlanesSlicer = new UndoableList<RadialPlanesSlicerInfo>(this);
            var curvePoints = new UndoableList<CurvePoint>(this);
            curvePoints.Add(new CurvePoint { X = 10d * Length.Metre, Y = 0d * Length.Metre, Z = 0d * Length.Metre });
            curvePoints.Add(new CurvePoint { X = 10d * Length.Metre, Y = 0d * Length.Metre, Z = 10d * Length.Metre });
            this.CurvePoints = curvePoints;
            // The patch-update debouncer is created before the subscriptions that may trigger it.
            this.InitializeUpdatePatchesDebouncer();
            this.EnsureCutPlanesSlicerSubscription();
            this.EnsureRadialPlanesSlicerSubscription();
            this.EnsureCurvePointsSubscription();
            this.EnsureWorkspaceMessageSubscriptions();
        }

        private void OnAttachedCore()
        {
            // The handler is removed before being added, so repeated attaches leave exactly one
            // handler.
            this.Children.CollectionChanged -= this.OnChildrenCollectionChanged;
            this.Children.CollectionChanged += this.OnChildrenCollectionChanged;
            this.EnsurePatchesSubscription();
            this.EnsureCutPlanesSlicerSubscription();
            this.EnsureRadialPlanesSlicerSubscription();
            this.SubscribeToPatchSelectionChanges();
            this.Subscribe<SelectedModelsChangedMessage>(this.HandleSelectedModelsChanged);
            this.Subscribe<ConceptModelsAttachedMessage>(this.HandleConceptModelsAttached);
            // The selection-restore debouncer is created only once, with a delay argument of 100,
            // and survives later re-attaches.
            if (this.selectionRestoreDebouncer == null)
            {
                this.selectionRestoreDebouncer = new Debouncer(this.PublishSelectionMessage, 100);
            }
        }

        private void OnDetachingCore()
        {
            // Detaching and closing both release every subscription through the same cleanup.
            this.CleanupAllSubscriptions();
        }

        private void OnClosingCore()
        {
            this.CleanupAllSubscriptions();
        }

        private void OnWorkspaceObjectAttachedCore(WorkspaceObjectAttachedMessage message)
        {
            // The message counts only when the object is a patch belonging to this section model,
            // or a patches folder that has this model as an ancestor; anything else is ignored.
            bool isPatchMessage = (message.WorkspaceObject as SectionModelPatch)?.GetSectionModel() == this;
            bool isPatchesFolderMessage = (message.WorkspaceObject as PatchesFolder)?.GetAncestor<SectionModel>() == this;

            if (!isPatchMessage && !isPatchesFolderMessage)
            {
                return;
            }

            // Updates are skipped while auto-sync is suppressed or a patch sync is running, which
            // stops this model's own rebuild from re-triggering itself.
            if (this.isSuppressingAutoSync || this.isSyncingPatches)
            {
                return;
            }

            // The debouncer collapses a burst of attach messages into one deferred patch update.
            this.updatePatchesDebouncer.Trigger();
        }

        private void RebuildPatchCollections()
        {
            var workspace = this.GetWorkspace();
            // The workspace's modified flag is recorded first; a null workspace counts as
            // unmodified.
            bool wasModified = ((IModifiableObject)workspace)?.IsModified ?? false;

            try
            {
                // The flag makes SyncPatchTypeInfo, SyncPatchMeshInfo and the attach handler
                // return early during the rebuild; the finally block always clears it.
                this.isSyncingPatches = true;

                // Build new PatchTypes and PatchMeshes, compare, then replace only if changed
                var sortedPatches = this.Patches.OrderBy(p => p.Index).ToList();

                var newPatchTypes = new List<PatchTypeInfo>();
                var newPatchMeshes = new List<PatchMeshInfo>();

                foreach (var patch in sortedPatches)
                {
                    // One reference object is shared by the type entry and the mesh entry of the
                    // same patch.
                    var patchReference = new Reference<SectionModelPatch>(patch);
                    newPatchTypes.Add(new PatchTypeInfo(patch.PatchType) { PatchReference = patchReference });
                    newPatchMeshes.Add(new PatchMeshInfo
                    {
                        PatchReference = patchReference,
                        ElementsAcross = patch.ElementsAcross,
                        ElementsAlong = patch.ElementsAlong,
                        GrowthAcross = patch.GrowthAcross,
                        GrowthAlong = patch.GrowthAlong,
                        CurveIntersection = patch.CurveIntersection,
                    });
                }

                // A rebuild happens when the counts differ, when any existing entry still has
                // Index 0, or when the comparers find a difference. For example, three patches
                // against two PatchTypes entries trigger it on the count alone.
                bool countChanged = newPatchTypes.Count != this.PatchTypes.Count ||
                                    newPatchMeshes.Count != this.PatchMeshes.Count;
                bool hasZeroIndices = this.PatchTypes.Any(pt => pt.Index == 0) ||
                                      this.PatchMeshes.Any(pm => pm.Index == 0);

                bool patchTypesChanged = !newPatchTypes.SequenceEqual(this.PatchTypes, new PatchTypeInfoComparer());

                bool patchMeshesChanged = !newPatchMeshes.SequenceEqual(this.PatchMeshes, new PatchMeshInfoComparer());

                bool patchTypesContentChanged = patchTypesChanged || patchMeshesChanged;

                if (countChanged || hasZeroIndices || patchTypesContentChanged)
                {
                    // Notifications are suppressed during clear and refill, so listeners receive a
                    // single change notification per collection instead of one per item.
                    this.PatchTypes.SuppressNotifications();
                    this.PatchMeshes.SuppressNotifications();

                    this.PatchTypes.Clear();
                    this.PatchMeshes.Clear();

                    this.PatchTypes.AddRange(newPatchTypes);
                    this.PatchMeshes.AddRange(newPatchMeshes);

                    this.PatchTypes.NotifyCollectionChanged();
                    this.PatchMeshes.NotifyCollectionChanged();
                }
            }
            finally
            {
                this.isSyncingPatches = false;
            }

            // The generated model and the out-of-sync flag are refreshed whether or not the
            // collections were replaced.
            this.RefreshGeneratedSectionModel();
            this.UpdateSectionModelOutOfSyncWithFile();

            // If the workspace was unmodified before the rebuild, its flag is reset to false, so
            // the sync alone does not mark it modified. An already modified workspace is left as
            // it is.
            if (workspace != null && !wasModified)
            {
                ((IModifiableObject)workspace).IsModified = false;
            }
        }

        internal void SyncPatchTypeInfo(SectionModelPatch patch)
        {
            // Returns when any sync or rebuild is in progress, which prevents recursion when
            // updating PatchTypes raises further patch changes.
            if (this.isSyncingPatches)
            {
                return;
            }

            try
            {
                this.isSyncingPatches = true;
                // The update is not recorded as an undo step. The patch's entry is found by
                // reference; its type is updated, or a new entry is appended when none exists.
                this.ExecuteWithUndoRedoSuspend(() =>
                {
                    var patchTypeInfo = this.PatchTypes.FirstOrDefault(pt => pt.PatchReference.Value == patch);
                    if (patchTypeInfo != null)
                    {
                        patchTypeInfo.PatchType = patch.PatchType;
                    }
                    else
                    {
                        this.PatchTypes.Add(new PatchTypeInfo(patch.PatchType) { PatchReference = new Reference<SectionModelPatch>(patch) });
                    }
                });
            }
            finally
            {
                this.isSyncingPatches = false;
            }
        }

        internal void SyncPatchMeshInfo(SectionModelPatch patch)
        {
            if (this.isSyncingPatches)
            {
                return;
            }

            try
            {
                this.isSyncingPatches = true;
                // Same pattern for the mesh settings: all five mesh values are copied onto the
                // existing entry, or a new entry is appended for the patch.
                this.ExecuteWithUndoRedoSuspend(() =>
                {
                    var patchMeshInfo = this.PatchMeshes.FirstOrDefault(pm => pm.PatchReference.Value == patch);
                    if (patchMeshInfo != null)
                    {
                        patchMeshInfo.ElementsAcross = patch.ElementsAcross;
                        patchMeshInfo.ElementsAlong = patch.ElementsAlong;
                        patchMeshInfo.GrowthAcross = patch.GrowthAcross;
                        patchMeshInfo.GrowthAlong = patch.GrowthAlong;
                        patchMeshInfo.CurveIntersection = patch.CurveIntersection;
                    }
                    else
                    {
                        this.PatchMeshes.Add(new PatchMeshInfo
                        {
                            PatchReference = new Reference<SectionModelPatch>(patch),
                            ElementsAcross = patch.ElementsAcross,
                            ElementsAlong = patch.ElementsAlong,
                            GrowthAcross = patch.GrowthAcross,
                            GrowthAlong = patch.GrowthAlong,
                            CurveIntersection = patch.CurveIntersection
                        });
                    }
                });
            }
            finally
            {
                this.isSyncingPatches = false;
            }
        }

        #endregion
    }
}
