using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using QuantityTypes.Csv;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;
using MELVENIX.Sesam.Commons.IO.Hydro.WamitFiles;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(ModelsFolder))]
    [ConceptIndex(1)]
    [DropFileHandler(new[] { ".FEM", ".GDF", ".FDF" })]
    public class ElementModel : FileModel<SuperElementModel>, IRenderable, IDataSourceProvider, ITabDataSourcesMap, IVisualElementModel, IElementModelConcept, IElementModel, IDropFileHandler
    {
        #region LocalizationKeys
        private enum LocalizationKeys
        {
            LoadingErrorsFound,
            CheckListingFile,
            FileNameFilter,
            ModelData,
            FileNotFound,
            CreateSetInformation,
            UnknownSets,
            MissingSets,
            GenerateMesh,
            WrongUnits,
            InvalidElementNumberPrefix,
            PatchesAreNotInSync,
            UnitsOutOfSync,
            ReferencedFemFileIsInWrongLocation,
            ReferencedFemFileDoesNotMatchOtherFormatsTemplate,
            OtherFileSourceNotConverted,
            OtherFileSourceConversionFailed,
            OtherFileSourceWrongFormat,
            InvalidFileNameFormat,
            InvalidElementNumberInFileName,
            ModelNotLoaded,
            GenerateMeshFailed,
            GenerateMeshWithWarning,
            GenerateMeshPathError,
        }
        #endregion

        /// <summary>
        /// The data source tabs of the element model.
        /// </summary>
        public enum Tabs
        {
            ModelData,
        }

        #region Constants

        private const string DebugPrefix = "// ";
        private readonly Angle flatnessTolerance;
        private readonly bool validateModel;
        private readonly double maximumAspectRatio;
        private readonly Angle maximumAngle;
        private readonly Angle minimumAngle;
        private readonly double relativeJacobiTolerance;
        private readonly Length minimumEdgeLength;
        private readonly double maximumFreeRelativeChordHeight;
        #endregion

        private SuperElementModel Model { get; set; }
        private readonly object compartmentGeometriesUpdateLock = new object();
        private Dictionary<int, TriangularMesh3D> compartmentGeometries;
        private string loadedFileName;
        private string lengthUnit;
        private string massUnit;

        #region Fields

        private Reference<SectionModel> sectionModel;
        private bool showPlatesInSets;
        private RelationalList<SetInfo> sets;
        private RelationalList<MeshSetting> meshSettings;
        private PanelLabelType panelLabelType;
        private ElementColorCoding elementColorCoding;
        private ElementModelSourceType sourceType;
        private int elementNumberPrefix;
        private string otherFormatFileName;
        private Rect3D? bounds;
        private MassMatrix massMatrix;
        private bool ignoreSets;
        private bool outputDetails;
        private bool exportNodes;
        private bool exportElements;
        private bool showPlates;
        private bool showSolids;
        private bool showBeams;
        private bool showPointMasses;
        private bool shrinkPlates;
        private bool showPlateEdges;
        private bool shrinkSolids;
        private bool showSolidEdges;
        private ColorScheme elementColorScheme;
        private LabelOrientation panelLabelOrientation;
        private BeamLabelType beamLabelType;
        private NodeLabelType nodeLabelType;
        private double minimumAspectRatio;
        private Length dZ;
        private Angle trim;
        private Angle heel;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementModel"/> class.
        /// </summary>
        public ElementModel()
        {
            // The same defaults are set in both constructors, so a deserialised instance starts
            // with the same prefix and ratio.
            elementNumberPrefix = 73;
            minimumAspectRatio = 0.03;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        public ElementModel(CompositeConcept parent, string name)
            : base(parent, name)
        {
            lengthUnit = "m";
            massUnit = "kg";
            validateModel = false;
            flatnessTolerance = 0.1 * Angle.Degree;
            maximumAspectRatio = 5;
            minimumAngle = 1 * Angle.Degree;
            maximumAngle = 179 * Angle.Degree;
            relativeJacobiTolerance = 10;
            minimumEdgeLength = 0.1 * Length.Metre;
            maximumFreeRelativeChordHeight = 0.2;

            showPlates = true;
            showSolids = true;
            showBeams = true;
            showPointMasses = true;

            elementNumberPrefix = 73;
            minimumAspectRatio = 0.03;
            IsLengthUnitEditable = true;
            IsMassUnitEditable = true;
            CreateFromSectionModel = default;
        }
        #endregion
        #region Actions

        // Expects the text before a T, then digits and .fem (case-insensitive), for example
        // T73.FEM.
        private static readonly Regex FileNameRegex = new Regex(@"^[a-zA-Z.,-_()\s]*T{1}\d+\.{1}(?i)\bfem\b$");

        static ElementModel()
        {
            ConceptAction.Register<ElementModel>(LocalizationKeys.CreateSetInformation, x => x.CreateSetInformation(), x => x.CanCreateSetInformation());
            ConceptAction.Register<ElementModel>(LocalizationKeys.GenerateMesh, x => x.GenerateMesh(), x => x.CanGenerateMesh());
        }

        /// <summary>
        /// Generates the mesh.
        /// </summary>
        [ExportableMethod("IsMeshGenerated")]
        public void GenerateMesh()
        {
            // Meshing needs the section-model source and a resolved reference. Otherwise the call
            // does nothing apart from a trace line.
            if (!IsSectionModelSourceSelected || SectionModel.Value == null)
            {
                Trace.WriteLine("GenerateMesh was called without a valid section model. Operation aborted.");
                return;
            }

            // Pending updates are finished first, so the settings written to the defaults file are
            // current.
            WaitForResultsToUpdate();

            using var undoScope = BeginInvokeMethodUndoScope(null, this, nameof(GenerateMesh));

            using (var transaction = BeginTransaction())
            {
                var superElementIdentifer = $".fem {ElementNumberPrefix}";
                // Patches whose mesh setting is excluded are passed on so that they are left out
                // of the generated pln file.
                var ignorePatchesFromFile = MeshSettings
                    .Where(ms => !ms.Include)
                    .Select(mesh => mesh.PatchName)
                    .ToList();
                var workingFolder = GetPhysicalPath();
                var defaultsFileName = $"{SectionModel.Value.Name}.pln";

                // The working folder must exist before the pln and defaults files are written into
                // it.
                CreateDirectory();

                SectionModel.Value.CreatePlnFile(GetPhysicalPath(), ignorePatchesFromFile);

                HydroMeshHelper.CreateDefaultsFile(workingFolder, defaultsFileName, Trim.ToDegrees(), Heel.ToDegrees(), DZ.Value, MinimumAspectRatio, MeshSettings);

                var meshExitCode = HydroMeshHelper.StartHydroMeshForSectionModel(
                    GetWorkspaceService().GetCurrentWorkspace().GetProcessService(),
                    workingFolder,
                    multiThreaded: false,
                    useDefaults: true,
                    meshExtraOption: superElementIdentifer,
                    meshExtraCards: "");

                TraceMeshExitCode(this, meshExitCode);

                if (meshExitCode == HydroMeshExitCode.Success || meshExitCode == HydroMeshExitCode.MeshSuccessWithWarning)
                {
                    // A section-model mesh always produces superelement 20 under the prefix. With
                    // prefix 73 the expected file is T7320.FEM.
                    var expectedFileName = $"T{ElementNumberPrefix}{20}.FEM"; // Note that generated mesh for lightweight is set to 20.
                    var expectedFullPath = Path.Combine(workingFolder, expectedFileName);

                    // If FileName already points to the expected file, setting it again would
                    // change nothing and trigger no load. In that case the file is reloaded
                    // explicitly.
                    if (FileName == GetRelativePath(expectedFullPath, FileNameBasePath))
                        ReloadAsync();
                    else
                        FileName = expectedFullPath;
                }

                // The hashes are stored even when meshing failed. IsSectionModelUpToDate and
                // IsElementModelCreatedFromSectionModelUpToDate then compare against the current
                // inputs.
                SectionModelHashCode = ComputeGeneratedMeshHash();
                ElementModelHashCode = ComputeElementModelMeshHash();

                transaction.Complete();
            }

            undoScope.Complete();
        }

        /// <summary>
        /// Reports how a mesh run of the concept ended (the Wasim setup's mesh runs report the same way).
        /// </summary>
        public static void TraceMeshExitCode(Concept concept, HydroMeshExitCode meshExitCode, string processName = "HydroMesh")
        {
            // Input or output generation failures are reported as path errors. Other
            // non-success codes are reported as a general failure, and success with warning
            // gets its own message.
            if (meshExitCode is HydroMeshExitCode.OutputGenerationFailed or HydroMeshExitCode.InputGenerationFailed)
            {
                concept.TraceLocalizedLine(typeof(ElementModel), LocalizationKeys.GenerateMeshPathError, concept.Name, processName);
            }
            else if (meshExitCode is not (HydroMeshExitCode.Success or HydroMeshExitCode.MeshSuccessWithWarning))
            {
                concept.TraceLocalizedLine(typeof(ElementModel), LocalizationKeys.GenerateMeshFailed, concept.Name, processName);
            }
            else if (meshExitCode == HydroMeshExitCode.MeshSuccessWithWarning)
            {
                concept.TraceLocalizedLine(typeof(ElementModel), LocalizationKeys.GenerateMeshWithWarning, concept.Name, processName);
            }
        }

        internal bool CanGenerateMesh()
        {
            // Meshing is offered only without errors, with the section-model source selected, and
            // with at least one patch in the referenced section model.
            if (HasAnyErrors)
            {
                return false;
            }
            if (IsSectionModelSourceSelected)
            {
                if (SectionModel.HasValue)
                {
                    return SectionModel.Value.Patches.Any();
                }
            }
            return false;
        }

        #endregion
        #region Model Information

        /// <summary>
        /// Gets the archive files.
        /// </summary>
        public override IEnumerable<string> GetArchiveFiles()
        {
            // A loaded model archives all its superelement files. Without one, only the source
            // file is archived, if a file name is set.
            if (GetModel() != null)
            {
                foreach (var file in GetFiles())
                {
                    yield return file;
                }
            }
            else if (HasFileName())
            {
                yield return GetSourceFile();
            }
        }

        /// <summary>
        /// Gets the load cases where a dummy hydrostatic pressure is used to compute the mass of the compartments.
        /// </summary>
        /// <remarks>This only applies to superelement model created from SensorLoc.</remarks>
        public IEnumerable<int> GetCompartmentLoadCases()
        {
            var loadCases = GetLoadCases();
            // GetLoadCases returns null when no model is loaded, and that null is turned into an
            // empty list here.
            if (loadCases == null)
            {
                return Array.Empty<int>();
            }

            var superElements = GetModel()?.SuperElements.Values;
            if (superElements != null)
            {
                return loadCases.Where(
                    lc => lc > 1
                    && superElements.Any(x => x.HasDummyHydroPressure(lc)));
            }
            return Enumerable.Empty<int>();
        }

        /// <summary>
        /// Gets sesam superelement files.
        /// </summary>
        /// <param name="excludeTopLevel">A value indicating whether to exclude top-level element.</param>
        /// <returns>
        /// Returns array with full file paths.
        /// </returns>
        public IEnumerable<string> GetFiles(bool excludeTopLevel = false)
        {
            var superElementModel = Model;
            if (superElementModel == null || this.FileName == null)
            {
                return Array.Empty<string>();
            }

            var fullFileName = GetFullFileName();
            // The FEM path must split into directory, prefix and number. The paths of the other
            // superelements are rebuilt from the same directory and prefix.
            if (fullFileName == null || !FemHelper.SplitFemPath(fullFileName, out string directory, out string prefix, out var femFileNo))
            {
                return Array.Empty<string>();
            }

            var topLevelSuperElementType = superElementModel.TopLevelSuperElement.SuperElementTypeNumber;

            return superElementModel.SuperElements
                .Keys
                .Where(selType => !excludeTopLevel || selType != topLevelSuperElementType)
                .Select(selType => FemHelper.CreatePath(directory, prefix, selType));
        }

        /// <summary>
        /// Returns the super element number for the top-level model given by
        /// <see cref="ConceptCore.WorkspaceObject.FileName"/>.
        /// </summary>
        /// <returns>
        /// Returns the super element number; <c>0</c> if none is found.
        /// </returns>
        public int GetTopLevelSuperElementNumber()
        {
            return FemFileUtilities.FindSesamFileNumber(FileName);
        }

        /// <summary>
        /// Gets the name of the load case specified.
        /// </summary>
        /// <param name="lc">The load case number.</param>
        /// <returns></returns>
        public string GetLoadCaseName(int lc)
        {
            return this.GetModel()?.GetLoadCaseName(lc);
        }

        /// <summary>
        /// Gets the load cases.
        /// </summary>
        public IEnumerable<int> GetLoadCases()
        {
            return GetModel()?.GetLoadCases();
        }

        /// <summary>
        /// Returns the super element model associated with the specified instance.
        /// </summary>
        /// <returns>An instance of <see cref="SuperElementModel" />.</returns>
        public SuperElementModel GetModel()
        {
            return Model;
        }

        /// <summary>
        /// Returns information about the model, e.g. file path.
        /// </summary>
        /// <returns>
        /// A string containing the information.
        /// </returns>
        public string GetModelInfo()
        {
            if (!string.IsNullOrEmpty(FileName))
            {
                return FileName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets or sets a flag indicating whether elements or plates should be shown when rendering a set of interest.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowPlatesInSets
        {
            get => showPlatesInSets;
            set
            {
                // Changing plate display inside sets also refreshes the Sets list.
                SetValue(ref showPlatesInSets, value, PropertyChangedFlags.AffectsResults, nameof(ShowPlatesInSets));
                RaisePropertyChanged(nameof(Sets));
            }
        }

        /// <summary>
        /// Gets or sets the list of sets loaded from the model.
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidationMethod(nameof(ValidateSets))]
        public RelationalList<SetInfo> Sets
        {
            get
            {
                if (sets == null)
                {
                    sets = new RelationalList<SetInfo>(this, nameof(Sets));
                    sets.CollectionChanged += (_, _) => RequestUpdate();
                }
                return this.sets;
            }
        }

        /// <summary>
        /// Gets or sets the mesh settings for each patch.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsSectionModelSourceSelected))]
        public RelationalList<MeshSetting> MeshSettings
        {
            get { return meshSettings ?? (meshSettings = new RelationalList<MeshSetting>(this, nameof(MeshSettings))); }
        }

        /// <summary>
        /// Retrieves a list of datasources for this concept.
        /// </summary>
        /// <returns>An enumerable collection of <see cref="DataSource" />.</returns>
        public IEnumerable<DataSource> GetDataSources()
        {
            yield return new DataSource
            {
                Name = LocalizationKeys.ModelData.ToString(),
                Title = this.GetLocalizedString(LocalizationKeys.ModelData),
                Items = new List<ElementModelData> { new ElementModelData(this) }
            };
        }

        /// <summary>
        /// Resolves data sources for a specified tab.
        /// </summary>
        /// <param name="tabId">The tab id.</param>
        /// <param name="resultSet">The result set collection of the data source.</param>
        /// <param name="subResultSetTitle">The result subset from subResultSet collection of the data source.</param>
        /// <returns>
        /// A <see cref="DataSource" />
        /// </returns>
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            if (!Enum.TryParse(tabId, out Tabs selectedTab))
            {
                return null;
            }
            var dataSources = GetDataSources();
            return selectedTab switch
            {
                Tabs.ModelData => dataSources.FirstOrDefault(s => s.Name == LocalizationKeys.ModelData.ToString()),
                _ => null,
            };
        }
        /// <summary>
        /// Returns lists of file names that will be generated by this module.
        /// </summary>
        /// <returns>Arrays of strings with file names.</returns>
        public override IEnumerable<string> GetOutputFiles()
        {
            if (OutputDetails)
            {
                yield return Name + ".lis";
            }
            if (ExportNodes)
            {
                yield return Name + ".Nodes.csv";
            }
            if (ExportElements)
            {
                yield return Name + ".Elements.csv";
            }
        }
        /// <summary>
        /// Renders the visual representation of the model given by the specified concept.
        /// </summary>
        /// <param name="factory">An instance of <see cref="IGraphicsFactory" />.</param>
        /// <param name="context">An instance of <see cref="RenderContext" />.</param>
        /// <param name="options">An instance of <see cref="RenderOptions" />.</param>
        void IRenderable.Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // A model with errors is not rendered.
            if (HasErrors())
            {
                return;
            }

            this.RenderModel(GetModel(), factory, context, options);
        }

        /// <summary>
        /// Raises a request message requesting to render this model.
        /// </summary>
        /// <param name="isChildRequest">
        /// Specifies whether the request originates from a child or not.
        /// </param>
        protected override void RaiseRenderRequest(bool isChildRequest = false)
        {
            // No rendering is requested while loading, after a faulted load, or before services
            // are initialised.
            bool readyForRendering = 
                AreServicesInitialized() && LoadingState is not (LoadingState.Loading or LoadingState.LoadFailed);
            if (readyForRendering)
            {
                RenderingService.RequestRendering(new RenderRequestMessage(this, isChildRequest));
            }
        }

        /// <summary>
        /// Copies all files associated with sourceFile to another location.
        /// </summary>
        /// <param name="sourceFile">The source FEM file.</param>
        /// <param name="destinationPath">The target path.</param>
        /// <param name="m"></param>
        protected override void CopyFiles(string sourceFile, string destinationPath, SuperElementModel m)
        {
            m ??= Model;

            if (m == null)
            {
                return;
            }

            CreateDirectory();

            var counter = 0;
            var sw = Stopwatch.StartNew();

            // Copy related files
            foreach (var file in GetFiles())
            {
                CopyFile(file, destinationPath);
                counter++;
            }
        }

        /// <summary>
        /// Gets the file name default extension.
        /// </summary>
        protected override string GetFileNameDefaultExtension()
        {
            return ".FEM";
        }

        /// <summary>
        /// Gets the file name filter.
        /// </summary>
        protected override string GetFileNameFilter()
        {
            return this.GetLocalizedString(LocalizationKeys.FileNameFilter);
        }

        /// <summary>
        /// Updates the specified cancellation token.
        /// </summary>
        protected override void Update(CancellationToken cancellationToken)
        {
            base.Update(cancellationToken);
            // A load starts only when FileName differs from the last one handled. An empty name
            // unloads instead. Clearing loadedFileName forces a reload of the same path.
            if (!IsLoading() && !string.Equals(loadedFileName, FileName))
            {
                loadedFileName = FileName;

                if (string.IsNullOrWhiteSpace(FileName))
                {
                    UnloadModel();
                }
                else
                {
                    Load();
                }
            }

            UpdateLengthOutput();
            UpdateMassOutput();

            // Current hashes are refreshed on each update, so the up-to-date flags compare fresh
            // values.
            if (SectionModel.HasValue)
            {
                currentHashCode = ComputeGeneratedMeshHash();
                currentHashCodeElementModel = ComputeElementModelMeshHash();
            }

            RaisePropertyChanged(nameof(IsSectionModelUpToDate));
            RaisePropertyChanged(nameof(IsElementModelCreatedFromSectionModelUpToDate));
        }

        /// <summary>
        /// Creates the set information.
        /// </summary>
        public void CreateSetInformation()
        {
            WaitForResultsToUpdate();
            using var undoScope = BeginInvokeMethodUndoScope(null, this, nameof(CreateSetInformation));
            var hydroModel = GetModel();
            if (hydroModel != null)
            {
                // One colour per set, spread evenly across the rainbow scheme in the model's set
                // order.
                var colors = ColorScheme.Rainbow.ToColors().Interpolate(Enumerable.Count(hydroModel.Sets)).ToList();

                // Existing set entries are replaced with a fresh list taken from the model.
                Sets.Clear();

                for (var i = 0; i < Enumerable.Count(hydroModel.Sets); i++)
                {
                    var set = hydroModel.Sets.ElementAt(i);
                    Sets.Add(
                        new SetInfo { Name = set.Name, Number = set.SetNumber, Color = colors[i] }
                        );
                }
            }
            undoScope.Complete();
        }

        private bool CanCreateSetInformation()
        {
            // Set information can be created only for a loaded FEM source that does not ignore
            // sets.
            return IsLoaded() && IsFemSourceSelected && !IgnoreSets;
        }

        /// <summary>
        /// Indicates whether this element can be reloaded, that is, whether
        /// <see cref="FileModel{T}.Reload" /> can be called.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this element can be reloaded; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanReload()
        {
            // Meshes from a section model are regenerated, not reloaded. Converted files can be
            // reloaded only while idle and while the source file exists.
            return SourceType switch
            {
                ElementModelSourceType.FEM => base.CanReload(),
                ElementModelSourceType.SectionModel => false,
                ElementModelSourceType.OtherFileFormats => LoadingState != LoadingState.Loading && File.Exists(FullOtherFormatFilePath),
                _ => false,
            };
        }

        protected override IEnumerable<object> GetDependencies()
        {
            yield return SectionModel.Value;
            if (this.Sets != null)
                foreach (var set in this.Sets)
                    yield return set;

            foreach (var meshSetting in this.MeshSettings)
            {
                yield return meshSetting;
            }
        }

        #endregion
        #region Validation Properties and Methods
        /// <summary>
        /// Gets a flag indicating whether the hydroModel can be generate mesh.
        /// </summary>
        public bool IsMeshGenerated
        {
            get
            {
                if (IsSectionModelSourceSelected)
                {
                    // Mesh state is reported only when there is a section model, a file name and
                    // matching hashes.
                    return SectionModel.HasValue && !FileName.IsNullOrEmptyOrBlank() ? IsSectionModelUpToDate : false;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the model should be validated or not.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool ValidateModel
        {
            get => validateModel;
            // The setter ignores the value and only traces it. Only the getter returns the value
            // fixed in the constructor.
            set => Trace.WriteLine($"Obsolete features: {nameof(ValidateModel)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a quantity to allow the minimal angle between adjacent edges in subdivision surface meshes.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public Angle FlatnessTolerance
        {
            get => flatnessTolerance;
            set => Trace.WriteLine($"Obsolete features: {nameof(FlatnessTolerance)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a value to allow the aspect ratio of the smallest element in mesh.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public double MaximumAspectRatio
        {
            get => maximumAspectRatio;
            set => Trace.WriteLine($"Obsolete features: {nameof(MaximumAspectRatio)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a quantity to allow the maximum angle between edges of a single patch.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public Angle MaximumAngle
        {
            get => maximumAngle;
            set => Trace.WriteLine($"Obsolete features: {nameof(MaximumAngle)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a quantity to allow the minimum angle between edges of a single patch.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public Angle MinimumAngle
        {
            get => minimumAngle;
            set => Trace.WriteLine($"Obsolete features: {nameof(MinimumAngle)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a value to allow the relative jacobi tolerance. We will check if the distortion of hexagonal
        /// patches is outside tolerance
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public double RelativeJacobiTolerance
        {
            get => relativeJacobiTolerance;
            set => Trace.WriteLine($"Obsolete features: {nameof(RelativeJacobiTolerance)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a quantity to allow the minimal edge length in model.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public Length MinimumEdgeLength
        {
            get => minimumEdgeLength;
            set => Trace.WriteLine($"Obsolete features: {nameof(MinimumEdgeLength)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets a quantity to allow freeEdge chordHeight in model.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public double MaximumFreeRelativeChordHeight
        {
            get => maximumFreeRelativeChordHeight;
            set => Trace.WriteLine($"Obsolete features: {nameof(MaximumFreeRelativeChordHeight)} is only supported in HydroD 5.0");
        }

        /// <summary>
        /// Gets or sets the type of label to render above the panels.
        /// </summary>
        [Scriptable]
        [DataMember]
        public PanelLabelType PanelLabelType
        {
            get => panelLabelType;
            set
            {
                // Validation-based label types are no longer supported and are replaced by None.
                if (value is PanelLabelType.ValidationError or PanelLabelType.AspectRatio or PanelLabelType.MinimumEdgeLength or PanelLabelType.MaximumAngle or PanelLabelType.MinimumAngle or PanelLabelType.RelativeJacobi or PanelLabelType.FreeRelativeChordHeight)
                {
                    Trace.WriteLine($"Obsolete features: {nameof(PanelLabelType)}.{value} is only supported in HydroD 5.0");
                    value = PanelLabelType.None;
                }
                SetValue(ref panelLabelType, value, nameof(PanelLabelType), PropertyChangedFlags.AffectsResults);
            }
        }

        /// <summary>
        /// Gets a value indicating whether mesh generation can be performed.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsCreateFromSectionModelEnabled
        {
            // Creation from a section model is enabled only while the length unit string is
            // exactly "m".
            get => LengthUnit is "m";
        }

        [Scriptable(false)]
        [XmlIgnore]
        public bool IsOtherFormatSourceSelected
        {
            get => SourceType == ElementModelSourceType.OtherFileFormats;
        }

        /// <summary>
        /// Gets a value indicating whether SectionModel source is selected.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsSectionModelSourceSelected
        {
            get => SourceType == ElementModelSourceType.SectionModel;
        }

        [Scriptable(false)]
        [XmlIgnore]
        public bool IsFemSourceSelected
        {
            get => SourceType == ElementModelSourceType.FEM;
        }

        /// <summary>
        /// Gets a value indicating whether the element number prefix is visible.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsElementNumberPrefixVisible
        {
            get => IsSectionModelSourceSelected || IsOtherFormatSourceSelected;
        }

        /// <summary>
        /// Gets a value indicating whether the length unit is editable.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsLengthUnitEditable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the length unit conversion is enabled.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsLengthUnitEnabled
        {
            get => IsLengthUnitEditable && (IsFemSourceSelected || IsOtherFormatSourceSelected);
        }

        /// <summary>
        /// Gets whether the unites should be shown or not.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool AreUnitsVisible
        {
            get => IsFemSourceSelected || IsOtherFormatSourceSelected || (IsSectionModelSourceSelected && SectionModel.HasValue);
        }

        /// <summary>
        /// Gets a value indicating whether the mass unit is editable.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsMassUnitEditable { get; set; }

        /// <summary>
        /// Gets a value indicating whether the unit should be enabled or not.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        public bool IsMassUnitEnabled
        {
            get => IsMassUnitEditable && IsFemSourceSelected;
        }

        /// <summary>
        /// Gets or sets the length unit.
        /// </summary>
        [DataMember]
        [Scriptable]
        [UnitList(typeof(Length))]
        [EnableBy(nameof(IsLengthUnitEnabled))]
        [ValidationMethod(nameof(ValidateLengthUnit))]
        [VisibleBy(nameof(AreUnitsVisible))]
        public string LengthUnit
        {
            get => lengthUnit;
            set
            {
                var oldValue = lengthUnit;

                using var transaction = BeginTransaction();
                if (SetValue(ref lengthUnit, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(LengthUnit)))
                {
                    OnLengthUnitChanged(oldValue, value);
                    RaisePropertyChanged(nameof(IsCreateFromSectionModelEnabled));
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Gets the length unit on the loaded Model. This may differ from the model LengthUnit.
        /// </summary>
        [XmlIgnore]
        [Scriptable(false)]
        public string LoadedLengthUnit => Model?.TopLevelSuperElement is null ? string.Empty : Model.TopLevelSuperElement?.GetLengthUnit();

        /// <summary>
        /// Gets or sets the mass unit.
        /// </summary>
        [DataMember]
        [Scriptable]
        [UnitList(typeof(Mass))]
        [EnableBy(nameof(IsMassUnitEnabled))]
        [ValidationMethod(nameof(ValidateMassUnit))]
        [VisibleBy(nameof(AreUnitsVisible))]
        public string MassUnit
        {
            get => massUnit;
            set
            {
                var oldValue = massUnit;

                using var transaction = BeginTransaction();
                if (SetValue(ref massUnit, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults, nameof(MassUnit)))
                {
                    OnMassUnitChanged(oldValue, value);
                }

                transaction.Complete();
            }
        }

        /// <summary>
        /// Gets the mass unit on the loaded Model. This may differ from the model LengthUnit.
        /// </summary>
        [XmlIgnore]
        [Scriptable(false)]
        public string LoadedMassUnit => Model?.TopLevelSuperElement is null ? string.Empty : Model.TopLevelSuperElement?.GetMassUnit();

        private void UpdateStateOfMassUnitEditable()
        {
            // The unit stays editable only while it differs from the unit in the loaded file.
            IsMassUnitEditable = LoadedMassUnit != MassUnit;
            RaisePropertyChanged(nameof(IsMassUnitEditable));
        }

        private void UpdateStateOfLengthUnitEditable()
        {
            IsLengthUnitEditable = LoadedLengthUnit != LengthUnit;
            RaisePropertyChanged(nameof(IsLengthUnitEditable));
        }

        [Scriptable(false)]
        [XmlIgnore]
        public List<(int fileType, int checkSum)> FemFileHashes { get; set; }

        #endregion
        #region Loading Methods
        /// <summary>
        /// Prepares for loading.
        /// </summary>
        /// <returns>
        /// <c>true</c> if preparation was successful; otherwise, <c>false</c>.
        /// </returns>
        protected override bool PrepareLoading()
        {
            var sourceFile = GetFullFileName();

            // Fault the loading if the file does not exist
            if (!File.Exists(sourceFile))
            {
                // A missing file faults the load and clears the model instead of throwing.
                LoadingFaulted(new FileNotFoundException(this.FormatLocalizedString(LocalizationKeys.FileNotFound, sourceFile)));
                Model = null;
                return false;
            }

            //If the file exists and the underlying filename is a wamit file, run the otherFileSource conversion property logic before continuing beyond loading
            //During opening of a workspace this will be skipped as the conversion will be unecessary
            if (IsOtherFormatSourceSelected && IsReloading)
            {
                // Undo recording is suspended because the conversion changes FileName as a side
                // effect of loading.
                ExecuteWithUndoRedoSuspend(ExecuteWamitConversionAction);

                // When reloading a converted panel source, the conversion is rerun first. A
                // missing result, a non-success outcome or an absent FEM file aborts the load with
                // a FormatException.
                if (this.lastConversionResult == null
                    || (this.lastConversionResult.GetValueOrDefault().Item1 != WamitToFemConverter.ConversionOutcome.Success)
                    || !File.Exists(GetFullFileName()))
                {
                    throw new FormatException(this.FormatLocalizedString(LocalizationKeys.OtherFileSourceConversionFailed));
                }
            }

            return true;
        }

        /// <summary>
        /// Loads a <see cref="SuperElementModel"/> model for the given .FEM file name.
        /// </summary>
        /// <param name="sourceFile">.FEM file to load. The file on disk will be touched at this point.</param>
        /// <param name="token"></param>
        /// <returns>
        /// A class that will hold the loaded data for a given .FEM file.
        /// </returns>
        protected override SuperElementModel LoadFile(string sourceFile, CancellationToken token)
        {
            var errorCounter = 0;
            LisWriter outputWriter = null;

            try
            {
                // Create listing file with option for it
                if (OutputDetails)
                {
                    var listing = GetFilePath(Name + ".lis");
                    outputWriter = CreateOutputWriter(Name, listing);
                    outputWriter.WriteHeader("Source", 2);
                    outputWriter.WriteLine("Top level superelement: {0}", sourceFile);
                }

                var startingPoint = System.Environment.WorkingSet;

                // Load the model
                var sw = Stopwatch.StartNew();
                FemHelper.SplitFemPath(sourceFile, out _, out var prefix, out var fileExtension);

                var superElementProvider = new SuperElementProvider(sourceFile);
                SuperElementModel.LoadingOptions loadingOptions = new()
                {
                    IgnoreSets = IgnoreSets,
                    ProgressChanged = (_, e) =>
                    {
                        // Set progress from 0% to 80%.
                        const double reportAt = 0.8;
                        // Loading reports the first 80 % of overall progress. A loader progress of
                        // 0.5 shows as 0.4.
                        var progress = e.Progress * reportAt;
                        // Progress only moves forward, and only in steps larger than 0.001. This
                        // limits the number of change notifications.
                        if (progress > LoadingProgress + 0.001)
                        {
                            LoadingProgress = progress;
                        }

                        // Cancellation is checked inside the progress callbacks, so a cancel takes
                        // effect at the next progress report.
                        token.ThrowIfCancellationRequested();
                    },
                    ErrorHandler = (_, e) =>
                    {
                        // Loader errors do not abort the load. They are only counted, and written
                        // to the listing file when OutputDetails is on.
                        errorCounter++;
                        outputWriter?.WriteLine(e.Message);
                    }
                };

                var model = SuperElementModel.Load(superElementProvider, loadingOptions);

                sw.Stop();
                var memoryUsed = System.Environment.WorkingSet;

                if (errorCounter > 0)
                {
                    this.TraceLocalizedLine(LocalizationKeys.LoadingErrorsFound, Name, errorCounter);
                    if (outputWriter != null)
                    {
                        this.TraceLocalizedLine(LocalizationKeys.CheckListingFile, Name);
                        outputWriter.WriteLine();
                        outputWriter.WriteLine("{0} errors found", errorCounter);
                    }
                }

                if (outputWriter != null)
                {
                    outputWriter.WriteLine();
                    ElementModelInfo.WriteInfo(outputWriter, model, prefix);

                    if (ValidateModel)
                    {
                        Trace.WriteLine($"Obsolete features: {nameof(ValidateModel)} is only supported in HydroD 5.0");
                    }
                }

                var topLevelLengthUnit = model.TopLevelSuperElement.GetLengthUnit();
                var topLevelMassUnit = model.TopLevelSuperElement.GetMassUnit();

                Length fileLengthUnit;
                Mass fileMassUnit;

                // If the top-level superelement carries no unit, the user's LengthUnit and
                // MassUnit are used and stay editable. Otherwise the file's units win, overwrite
                // the fields directly (without SetValue, so no rescaling is triggered) and lock
                // editing.
                if (topLevelLengthUnit.IsNullOrEmptyOrBlank() || topLevelMassUnit.IsNullOrEmptyOrBlank())
                {
                    fileLengthUnit = GetLengthUnit();
                    fileMassUnit = GetMassUnit();

                    IsLengthUnitEditable = true;
                    IsMassUnitEditable = true;
                }
                else
                {
                    // Direct field writes avoid OnLengthUnitChanged and OnMassUnitChanged. Those
                    // would call ScaleModel on the old Model before the new one is assigned.
                    lengthUnit = topLevelLengthUnit;
                    massUnit = topLevelMassUnit;

                    IsLengthUnitEditable = false;
                    IsMassUnitEditable = false;

                    fileLengthUnit = Length.Parse(topLevelLengthUnit);
                    fileMassUnit = Mass.Parse(topLevelMassUnit);
                }

                // These notifications are raised by hand because the fields above were written
                // without SetValue.
                RaisePropertyChanged(nameof(IsMassUnitEditable));
                RaisePropertyChanged(nameof(IsLengthUnitEditable));
                RaisePropertyChanged(nameof(IsLengthUnitEnabled));
                RaisePropertyChanged(nameof(IsMassUnitEnabled));
                RaisePropertyChanged(nameof(LengthUnit));
                RaisePropertyChanged(nameof(MassUnit));

                // A mesh generated from a section model (source selected and reference set) is not
                // rescaled here. Every other source is brought to metres and kilograms.
                if (IsFemSourceSelected || IsOtherFormatSourceSelected || (IsSectionModelSourceSelected && !SectionModel.HasValue))
                {
                    // Numeric factor from the file's length unit to metres. The model's
                    // coordinates are stored in metres after this scaling, so millimetres give
                    // 0.001.
                    var targetLengthUnitConversion = fileLengthUnit.ConvertTo(Length.Metre);
                    // Mass divided by length cubed gives the file's unit density. This lets a
                    // single scalar rescale mass consistently with the length change.
                    var sourceMassDensity = fileMassUnit / (fileLengthUnit * fileLengthUnit * fileLengthUnit);
                    // For tonne and mm this is 1000 kg / (0.001 m)³ = 1e12 kg/m³, the factor
                    // applied to mass-related data.
                    var massDensity = sourceMassDensity.ConvertTo(Density.KilogramPerCubicMetre);

                    model.Scale(targetLengthUnitConversion, massDensity);
                }

                Model = model;

                if (!IsOtherFormatSourceSelected)
                {
                    // Hashes are taken only for FEM and section-model sources. Converted panel
                    // files are regenerated, so no hashes are recorded for them.
                    FemFileHashes = ElementModelHelper.GetFemFileHashes(this.GetFiles());
                }

                #region Analysis1

                var sw2 = Stopwatch.StartNew();
                bounds = model.GetBoundingBox();
                massMatrix = model.GetMassMatrix(progress: p =>
                {
                    // Set progress from 80% to 98%
                    const double reportFrom = 0.8;
                    const double reportTo = 0.98;
                    const double total = reportTo - reportFrom;
                    // The mass-matrix phase maps its 0..1 progress onto 0.80..0.98. For example, p
                    // = 0.5 gives 0.8 + 0.5 * 0.18 = 0.89.
                    var progress = reportFrom + (p * total);

                    if (progress > LoadingProgress + 0.001)
                    {
                        LoadingProgress = progress;
                    }

                    token.ThrowIfCancellationRequested();
                });

                // Ratio of model-load time to the combined load and mass-analysis time. For
                // example, 800 ms loading plus 200 ms analysis gives 800 / 1000 = 0.8. The value
                // is computed but not read afterwards.
                var boundsLoadingTime = (double)sw.ElapsedMilliseconds / (sw2.ElapsedMilliseconds + sw.ElapsedMilliseconds);

                #endregion

                var sw3 = Stopwatch.StartNew();

                // Compartment meshes are rebuilt from the freshly scaled model before any CSV
                // export, because they depend on the final units.
                CreateCompartmentGeometries(model);

                if (ExportNodes)
                {
                    ExportNodeFiles(model);
                }

                if (ExportElements)
                {
                    ExportElementFiles(model);
                }

                return model;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                // After a failed load, cached bounds, mass matrix and compartment meshes are
                // dropped. This keeps the computed properties from reporting values of a previous
                // model.
                bounds = null;
                massMatrix = null;
                compartmentGeometries = null;
                throw;
            }
            finally
            {
                // The listing file is closed on every path, including cancellation and failure.
                outputWriter?.Close();
            }
        }

        private void UnloadModel()
        {
            LoadingState = LoadingState.Unloaded;
            Model = null;
            RaiseRenderRequest();
        }

        /// <summary>
        /// Called when the loading has been canceled.
        /// </summary>
        protected override void LoadingCanceled()
        {
            base.LoadingCanceled();
            Model = null;
            RequestUpdate();
        }

        /// <summary>
        /// Called when loading has faulted.
        /// </summary>
        protected override void LoadingFaulted(Exception e)
        {
            base.LoadingFaulted(e);
            Model = null;
            RequestUpdate();
        }

        /// <summary>
        /// Called when the loading has completed.
        /// </summary>
        /// <param name="result">The result.</param>
        protected override void OnLoadingCompleted(SuperElementModel result)
        {
            Model = result;
            RequestUpdate();
        }

        /// <summary>
        /// Reloads the associated file data.
        /// </summary>
        public override void Reload()
        {
            // Any running load is cancelled and old FEM files are deleted before reloading, so
            // stale superelement files are not picked up.
            CancelLoad();
            ClearFemFiles();
            base.Reload();
        }

        private void ClearFemFiles()
        {
            var physicalPath = GetPhysicalPath();

            if (physicalPath is null)
            {
                return;
            }

            if (!Directory.Exists(physicalPath))
            {
                return;
            }

            var files = Directory.GetFiles(physicalPath, "*.FEM");
            foreach (var file in files)
            {
                try
                {
                    // A file that cannot be deleted is traced and skipped, and the rest are still
                    // deleted.
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    TraceException(e);
                }
            }
        }

        private void CreateCompartmentGeometries(SuperElementModel m)
        {
            // The dictionary is replaced under the lock, so a reader never sees a half-filled map.
            lock (compartmentGeometriesUpdateLock)
            {
                compartmentGeometries = new Dictionary<int, TriangularMesh3D>();

                if (m is null)
                {
                    return;
                }

                var lcs = m.GetLoadCases();
                foreach (var lc in lcs)
                {
                    // Only load cases above 1 can carry compartment geometry. The same rule is
                    // used by GetCompartmentLoadCases.
                    if (lc > 1)
                    {
                        var mesh = m.CreateCompartmentGeometries(lc);
                        if (mesh is not null)
                        {
                            // Add throws on a duplicate load case number, so the load cases are
                            // expected to be distinct.
                            compartmentGeometries.Add(lc, mesh);
                        }
                    }
                }
            }
        }

        #endregion
        #region Exports
        private void ExportElementFiles(SuperElementModel theModel)
        {
            foreach (var superElement in theModel.SuperElements.Values)
            {
                // Every superelement writes to the same file name, so only the last one's rows are
                // left.
                var ext = Path.ChangeExtension(Name, ".Elements.csv");
                var fileName = GetFilePath(ext);

                var infos = new List<ElementInfo>();
                foreach (var element in superElement.Elements)
                {
                    var mm = element.GetMassMatrix(superElement);
                    infos.Add(new ElementInfo()
                    {
                        ElementNumber = element.ElementNumber,
                        ExternalElementNumber = element.ExternalElementNumber,
                        ElementType = element.ElementType.ToString(),
                        Mass = mm.Mass * Mass.Kilogram,
                        COGx = mm.CenterOfGravity.X * Length.Metre,
                        COGy = mm.CenterOfGravity.Y * Length.Metre,
                        COGz = mm.CenterOfGravity.Z * Length.Metre,

                        Ix = mm.Ix * Torque.NewtonMetre,
                        Iy = mm.Iy * Torque.NewtonMetre,
                        Iz = mm.Iz * Torque.NewtonMetre,

                        Ixy = mm.Ixy * Torque.NewtonMetre,
                        Ixz = mm.Ixz * Torque.NewtonMetre,
                        Iyz = mm.Iyz * Torque.NewtonMetre,

                        NormalDifference = ElementModelInfo.GetNormalDifference(superElement, element) * Angle.Degree,
                        AspectRatio = ElementModelInfo.GetAspectRatio(superElement, element),
                        MaximumAngle = ElementModelInfo.GetMaximumAngle(superElement, element) * Angle.Degree,
                        MinimumAngle = ElementModelInfo.GetMinimumAngle(superElement, element) * Angle.Degree,
                        RelativeJacobi = ElementModelInfo.GetRelativeJacobi(superElement, element),
                        MinimumEdgeLength = ElementModelInfo.GetMinimumEdgeLength(superElement, element) * Length.Metre,
                        FreeRelativeChordHeight = ElementModelInfo.GetFreeRelativeChordHeight(superElement, element)
                    });
                }

                var workspace = GetWorkspace();
                using var writer = new StreamWriter(fileName);
                // Values are written with the workspace's CSV culture, which sets the decimal
                // separator.
                infos.Save(writer, workspace.CsvCulture.ToCultureInfo());
            }
        }


        private void ExportNodeFiles(SuperElementModel theModel)
        {
            foreach (var superElement in theModel.SuperElements.Values)
            {
                // Every superelement writes to the same file name, so only the last one's rows are
                // left.
                var ext = Path.ChangeExtension(Name, ".Nodes.csv");
                var fileName = GetFilePath(ext);

                var infos = new List<NodeInfo>();
                for (var i = 0; i < superElement.NodeCoordinates.Count; i++)
                {
                    infos.Add(new NodeInfo()
                    {
                        NodeNo = i + 1,
                        ExtNo = superElement.ExternalNodeNumbers[i],
                        X = superElement.NodeCoordinates[i].X * Length.Metre,
                        Y = superElement.NodeCoordinates[i].Y * Length.Metre,
                        Z = superElement.NodeCoordinates[i].Z * Length.Metre
                    });
                }

                var workspace = GetWorkspace();
                using var writer = new StreamWriter(fileName);
                infos.Save(writer, workspace.CsvCulture.ToCultureInfo());
            }
        }
        #endregion
        #region Helper methods

        private void OnLengthUnitChanged(string oldValue, string value)
        {
            UpdateLengthOutput();
            UpdateStateOfLengthUnitEditable();

            // A null old unit is treated as metre and kilogram, which match the defaults set in
            // the constructor.
            var oldLengthUnit = (oldValue == null) ? Length.Metre : Length.Parse(oldValue, CultureInfo.InvariantCulture);
            // The model is rescaled from the old unit to the new one. Mass stays in its current
            // unit, so only the length part changes the density factor.
            ScaleModel(oldLengthUnit, GetMassUnit());
        }

        private void OnMassUnitChanged(string oldValue, string value)
        {
            UpdateMassOutput();
            UpdateStateOfMassUnitEditable();

            var oldMassUnit = (oldValue == null) ? Mass.Kilogram : Mass.Parse(oldValue, CultureInfo.InvariantCulture);
            ScaleModel(GetLengthUnit(), oldMassUnit);
        }

        /// <summary>
        /// Called when the name of this concept has been changed.
        /// </summary>
        /// <param name="oldName">The old name.</param>
        /// <param name="newName">The new name.</param>
        protected override void OnNameChanged(string oldName, string newName)
        {
            // The physical folder is renamed before FileName is rewritten, so the new path points
            // into an existing folder.
            RenamePhysicalFolder(oldName, newName, false);

            var ws = this.GetWorkspaceService();
            if (ws?.IsOpeningWorkspace == false && !IsFemSourceSelected && oldName != newName && FileName != null)
            {
                // For non-FEM sources the generated file lives under a folder named after the
                // concept. The file path is therefore renamed the same way, but not while a
                // workspace is opening.
                var newFileName = FileName.Replace(oldName, newName);
                FileName = newFileName;
            }
        }

        /// <summary>
        /// Called when the ReferenceState of a concept has been changed.
        /// </summary>
        /// <param name="source">The source concept.</param>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            if (source is SectionModel)
            {
                // When a section model's reference state changes, the reference is reparsed from
                // its id.
                SectionModel = Reference<SectionModel>.Parse(source.Id);
            }
        }

        private void ScaleModel(Length oldLengthUnit, Mass oldMassUnit)
        {
            // Without a loaded model, a unit change only updates the properties.
            if (Model == null)
            {
                return;
            }

            var lengthUnit = GetLengthUnit();
            var massUnit = GetMassUnit();

            // Factor that takes coordinates from the old length unit to the new one, both measured
            // in metres. Going from mm to m gives 1 / 0.001 = 1000.
            var lengthScale = lengthUnit.ConvertTo(Length.Metre) / oldLengthUnit.ConvertTo(Length.Metre);
            // Density of one old mass unit per cubic old length unit, in kg/m³. The tonne/m pair
            // gives 1000 / 1³ = 1000.
            var massDensity0 = (oldMassUnit / (oldLengthUnit * oldLengthUnit * oldLengthUnit)).ConvertTo(Density.KilogramPerCubicMetre);
            // Ratio of the new unit density to the old one, which scales mass the same way load
            // does. Going from tonne/m to kg/m gives 1 / 1000 = 0.001.
            var massDensity1 = (massUnit / (lengthUnit * lengthUnit * lengthUnit)).ConvertTo(Density.KilogramPerCubicMetre) / massDensity0;
            var massScale = massDensity1;

            Model.Scale(lengthScale, massScale);

            var sw = Stopwatch.StartNew();
            // Bounds, mass matrix and compartment meshes are recomputed after scaling. The cached
            // values would otherwise be in the old units.
            bounds = Model.GetBoundingBox();
            massMatrix = Model.GetMassMatrix();
            sw.Stop();

            CreateCompartmentGeometries(Model);

            if (ExportNodes)
            {
                ExportNodeFiles(Model);
            }

            if (ExportElements)
            {
                ExportElementFiles(Model);
            }
        }

        [Scriptable(false)]
        [Browsable(false)]
        public bool? CreateFromSectionModel
        {
            get => null;
            set
            {
                if (value is null)
                {
                    return;
                }

                // This setter only maps onto SourceType, and the getter always returns null, so
                // the value is never stored. True selects the section model and false selects FEM.
                if (value is true)
                {
                    SourceType = ElementModelSourceType.SectionModel;
                    Trace.WriteLine($"Obsolete feature: '{nameof(CreateFromSectionModel)}' is deprecated since HydroD 7.3 and '{nameof(SourceType)}' should be used instead. '{Name}.{nameof(SourceType)}' is set to '{SourceType}'");
                }
                else
                {
                    SourceType = ElementModelSourceType.FEM;
                }
            }
        }

        /// <summary>
        /// Gets or sets the element color coding.
        /// </summary>
        [Scriptable]
        [DataMember]
        public ElementColorCoding ElementColorCoding
        {
            get => elementColorCoding;
            set
            {
                // Validation-based colour codings are no longer supported and are replaced by
                // None.
                if (value is ElementColorCoding.ValidationError or ElementColorCoding.AspectRatio or ElementColorCoding.MinimumEdgeLength or ElementColorCoding.MaximumAngle or ElementColorCoding.MinimumAngle or ElementColorCoding.RelativeJacobi or ElementColorCoding.FreeRelativeChordHeight)
                {
                    Trace.WriteLine($"Obsolete features: {nameof(ElementColorCoding)}.{value} is only supported in HydroD 5.0");
                    value = ElementColorCoding.None;
                }
                SetValue(ref elementColorCoding, value, nameof(ElementColorCoding), PropertyChangedFlags.AffectsResults);
            }
        }


        private void UpdateLengthOutput()
        {
            RaisePropertyChanged(nameof(MinimumX));
            RaisePropertyChanged(nameof(MinimumY));
            RaisePropertyChanged(nameof(MinimumZ));
            RaisePropertyChanged(nameof(MaximumX));
            RaisePropertyChanged(nameof(MaximumY));
            RaisePropertyChanged(nameof(MaximumZ));
            RaisePropertyChanged(nameof(SizeX));
            RaisePropertyChanged(nameof(SizeY));
            RaisePropertyChanged(nameof(SizeZ));
            RaisePropertyChanged(nameof(CenterOfGravity));
        }

        private void UpdateMassOutput()
        {
            RaisePropertyChanged(nameof(TotalMass));
        }

        /// <summary>
        /// Get all available sets for this operation.
        /// All processing sets are populated by <see cref="SuperElementModel"/> loading.
        /// </summary>
        public IEnumerable<Set> GetAvailableSetsInModel()
        {
            var model = GetModel();
            if (model == null)
            {
                return Array.Empty<Set>();
            }

            var availableSets = new List<Set>();
            var elementInModels = new HashSet<int>();

            foreach (var superElement in model.SuperElements.Values)
            {
                foreach (var element in superElement.Elements)
                {
                    elementInModels.Add(element.ElementNumber);
                }
            }

            // If any elements outside of appended sets are removed,
            // the sets disappear in the same way as the renderer in Workspace Explorer
            foreach (var set in model.Sets)
            {
                var setElements = set.ElementSetGroups.SelectMany(esg => esg.Members);
                // A set counts as available only if every member element exists in some
                // superelement. A set with no members is therefore always available.
                if (setElements.All(elementInModels.Contains))
                {
                    availableSets.Add(set);
                }
            }

            return availableSets;
        }

        /// <summary>
        /// The method is called in .FEM (element model) LoadFile function
        /// in order to include (put) information about sets in ElementModel.FEM file.
        /// </summary>
        /// <param name="setName">The set name.</param>
        /// <param name="setNumber">The unique set id number.</param>
        /// <returns>
        ///   <see cref="SetInfo"/> instance with loaded sets data.
        /// </returns>
        public SetInfo GetSetInfo(string setName, int setNumber)
        {
            // SingleOrDefault throws if two entries share both name and number.
            return Sets.SingleOrDefault(s => s.Name == setName && s.Number == setNumber);
        }

        #endregion

        /// <summary>
        /// Gets or sets the originating model object.
        /// </summary>
        [DataMember]
        [Scriptable]
        [RequiredReference(nameof(IsSectionModelSourceSelected))]
        [ValidationMethod(nameof(ValidateSectionModel))]
        public Reference<SectionModel> SectionModel
        {
            get
            {
                // The reference is resolved on every read, so the id stored on load becomes a live
                // object.
                ResolveReference(ref sectionModel);
                return sectionModel;
            }
            set
            {
                if (SetReference(ref sectionModel, value, PropertyChangedFlags.AffectsResults, nameof(SectionModel)))
                {
                    RaisePropertyChanged(nameof(AreUnitsVisible));
                    RaisePropertyChanged(nameof(SectionModelWithMeshSettings));
                }
            }
        }

        /// <summary>
        /// Gets or sets the originating model object and reads mesh settings
        /// from sectionModel patches to generate the correct mesh settings default values.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        [VisibleBy(nameof(IsSectionModelSourceSelected))]
        [RequiredReference(nameof(IsSectionModelSourceSelected))]
        [ValidationMethod(nameof(ValidateSectionModel))]
        public Reference<SectionModel> SectionModelWithMeshSettings
        {
            get
            {
                return sectionModel;
            }
            set
            {
                using var transaction = BeginTransaction();
                // Setting the reference through this property also rebuilds the mesh settings from
                // its patches, inside a single transaction.
                SectionModel = value;

                ReadMeshSettingsFromSectionModel();

                RaisePropertyChanged(nameof(SectionModelWithMeshSettings));

                transaction.Complete();
            }
        }

        /// <summary>
        /// Reads the mesh settings from the originating sectionModel.
        /// </summary>
        public void ReadMeshSettingsFromSectionModel()
        {
            using var undoScope = BeginInvokeMethodUndoScope(null, this, nameof(ReadMeshSettingsFromSectionModel));
            using var transaction = BeginTransaction();
            if (!ReadMeshSettingsFromSectionModel(SectionModel.Value, MeshSettings))
            {
                return;
            }

            transaction.Complete();
            undoScope.Complete();
        }

        /// <summary>
        /// Fills the mesh settings with one setting per patch of the section model (the Wasim setup reads its own the same
        /// way); false when there is no section model.
        /// </summary>
        public static bool ReadMeshSettingsFromSectionModel(SectionModel ofSectionModel, RelationalList<MeshSetting> meshSettings)
        {
            meshSettings.Clear();

            // MeshSettings is cleared before this check, so a missing section model leaves the
            // list empty.
            if (ofSectionModel == null)
            {
                return false;
            }

            foreach (var patch in ofSectionModel.Patches)
            {
                MeshSetting newMeshSetting = new();
                // The setting is added to the list before its properties are set.
                meshSettings.Add(newMeshSetting);
                newMeshSetting.Index = patch.Index;
                newMeshSetting.PatchName = patch.Name;
                newMeshSetting.Include = true;

                newMeshSetting.ElementsAcross = patch.ElementsAcross;
                newMeshSetting.ElementsAlong = patch.ElementsAlong;
                newMeshSetting.GrowthAcross = patch.GrowthAcross;
                newMeshSetting.GrowthAlong = patch.GrowthAlong;
                newMeshSetting.CurveIntersection = patch.CurveIntersection;
            }

            return true;
        }

        /// <summary>
        /// Gets the physical file name of any generated Hydromesh cutplane file associated with the concept.
        /// </summary>
        [Scriptable(false)]
        [XmlIgnore]
        [Browsable(false)]
        [EnableBy(nameof(IsSectionModelSourceSelected))]
        public string CutPlaneLocationText
        {
            get
            {
                return string.Empty;
            }
        }

        private bool ArePatchesSame
        {
            get
            {
                // Without a section model there is nothing to compare, so the patches count as in
                // sync.
                if (!SectionModel.HasValue)
                    return true;

                var meshSetting = this.MeshSettings;
                var patches = SectionModel.Value.Patches;

                // The patch count and order must match. Each entry must agree on both name and
                // index.
                if (meshSetting.Count != patches.Count)
                    return false;

                for (var i = 0; i < meshSetting.Count; i++)
                    if (patches[i].Name != meshSetting[i].PatchName || patches[i].Index != meshSetting[i].Index)
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the mesh generated from the Section Model associated with the concept needs to be updated.
        /// </summary>
        public bool IsSectionModelUpToDate
        {
            get
            {
                if (SectionModel.HasValue && IsSectionModelSourceSelected)
                {
                    // The hash is computed lazily on first read and cached until Update refreshes
                    // it.
                    currentHashCode ??= ComputeGeneratedMeshHash();
                    return currentHashCode == SectionModelHashCode;
                }
                // Sources other than a section model are always reported as up to date.
                return true;
            }
        }

        /// <summary>
        /// Gets a flag indicating whether the Element Model associated with the Section Model needs to be updated because some properties has changed.
        /// </summary>
        public bool IsElementModelCreatedFromSectionModelUpToDate
        {
            get
            {
                if (SectionModel.HasValue && IsSectionModelSourceSelected)
                {
                    currentHashCodeElementModel ??= ComputeElementModelMeshHash();
                    return currentHashCodeElementModel == ElementModelHashCode;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the hash code of the complete context of the Section Model associated with the concept from the last generated mesh.
        /// </summary>
        [Scriptable(false, hide: true)]
        public long? SectionModelHashCode
        {
            get => sectionModelHashCode;
            set => SetValue(ref sectionModelHashCode, value, PropertyChangedFlags.None, nameof(SectionModelHashCode));
        }

        /// <summary>
        /// Gets or sets the hash code of the complete context of the Element Model associated with the Section Model from the last generated mesh.
        /// </summary>
        [Scriptable(false, hide: true)]
        public long? ElementModelHashCode
        {
            get => elementModelHashCode;
            set => SetValue(ref elementModelHashCode, value, PropertyChangedFlags.None, nameof(ElementModelHashCode));
        }

        /// <summary>
        /// Computes the meshSetting hash code.
        /// </summary>
        public long ComputeMeshSettingsHash() => ComputeMeshSettingsHash(MeshSettings);

        private static readonly Dictionary<Type, XmlSerializer> MeshSettingsSerializers = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Computes the hash code of the mesh settings given (the Wasim setup hashes its own the same way).
        /// </summary>
        public static long ComputeMeshSettingsHash(RelationalList<MeshSetting> meshSettings)
        {
            XmlAttributeOverrides attributeOverrides = new();
            XmlAttributes ignoreAttribute = new() { XmlIgnore = true };
            ignoreAttribute.XmlElements.Add(new XmlElementAttribute("Id"));
            attributeOverrides.Add(typeof(RelationalObject), "Id", ignoreAttribute);

            XmlSerializer serializer;
            lock (MeshSettingsSerializers)
            {
                if (!MeshSettingsSerializers.TryGetValue(meshSettings.GetType(), out serializer))
                {
                    serializer = new XmlSerializer(meshSettings.GetType(), attributeOverrides);
                    MeshSettingsSerializers[meshSettings.GetType()] = serializer;
                }
            }
            var writer = new StringWriter();
            serializer.Serialize(writer, meshSettings);

            // Ids are excluded from the XML so that identical settings with new ids hash the same.
            // The string hash is taken with the flag true.
            return writer.ToString().GetHashCode(true).Long;
        }

        /// <summary>
        /// Computes the meshSetting hash code from the originating sectionModel.
        /// </summary>
        private long ComputeGeneratedMeshHash()
        {
            var sectionModelContextHash = SectionModel.Value.ComputeSectionModelContextHash();
            return HashCodeBuilder.GetHashCode(new List<long> { sectionModelContextHash });
        }

        private long ComputeElementModelMeshHash()
        {
            var sectionModelHash = ComputeMeshSettingsHash();

            List<long> hashes =
            [
                sectionModelHash,
                MinimumAspectRatio.GetHashCode(),
                DZ.GetHashCode(),
                Heel.GetHashCode(),
                Trim.GetHashCode(),
                ElementNumberPrefix.GetHashCode(),
                LengthUnit.GetHashCode(true).Long,
                MassUnit.GetHashCode(true).Long,
            ];

            // FileName contributes only when it is set, so an empty name leaves the hash
            // unchanged.
            if (!this.FileName.IsNullOrEmptyOrBlank())
            {
                hashes.Add(FileName.GetHashCode(true).Long);
            }

            return HashCodeBuilder.GetHashCode(hashes);
        }

        private long? currentHashCode;
        private long? currentHashCodeElementModel;
        private long? sectionModelHashCode;
        private long? elementModelHashCode;
        #region New Source properties

        /// <summary>
        /// Gets or sets the ModelSource type: FEM, SectionModel and OtherFileFormats
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidationMethod(nameof(ValidateModelSourceType))]
        public ElementModelSourceType SourceType
        {
            get => sourceType;
            set
            {
                using var transaction = BeginTransaction();
                if (SetValue(ref sourceType, value, PropertyChangedFlags.AffectsResults, nameof(SourceType)))
                {
                    // Sets the ability to click fileName selection button on xProperty so user can pick another filepath. Also in Save as window user can rename the file
                    IsFileNameEnabled = value is ElementModelSourceType.FEM;
                    // Sets the ability to copy the selected file to local workspace folder. In SectionModel transformation is not copying the file.
                    IsCopyToWorkspaceEnabled = !IsSectionModelSourceSelected;

                    // Trigger file conversion (if applicable) based on set values
                    ExecuteWamitConversionAction();

                    // Fire necessary property changed notifications to udpate the UI
                    RaisePropertyChanged(nameof(IsOtherFormatSourceSelected));
                    RaisePropertyChanged(nameof(IsSectionModelSourceSelected));
                    RaisePropertyChanged(nameof(IsFemSourceSelected));
                    RaisePropertyChanged(nameof(IsElementNumberPrefixVisible));
                    RaisePropertyChanged(nameof(IsMassUnitEnabled));
                    RaisePropertyChanged(nameof(IsLengthUnitEnabled));
                    RaisePropertyChanged(nameof(AreUnitsVisible));
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Gets or sets the Element number prefix for converting files from SectionModel or FileFormat.
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidationMethod(nameof(ValidateElementNumberPrefix))]
        [VisibleBy(nameof(IsElementNumberPrefixVisible))]
        public int ElementNumberPrefix
        {
            get => elementNumberPrefix;
            set
            {
                using var transaction = BeginTransaction();
                if (SetValue(ref elementNumberPrefix, value, PropertyChangedFlags.AffectsResults, nameof(ElementNumberPrefix)))
                {
                    // The prefix is part of the converted file name, so a change reruns the
                    // conversion.
                    ExecuteWamitConversionAction();
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Gets or sets the otherFormats file name. Currently it only supports wamit. 
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsOtherFormatSourceSelected))]
        [VisibleBy(nameof(IsOtherFormatSourceSelected))]
        [ExistingFileIf(false, nameof(FileNameBasePath), nameof(IsOtherFormatSourceSelected))]
        [InputFilePath("*.GDF", "WAMIT Files (*.GDF;*.FDF)|*.GDF;*.FDF")]
        [ValidationMethod(nameof(ValidateOtherFormatSourceConversionStatus))]
        public string OtherFormatFileName
        {
            get => otherFormatFileName;
            set
            {
                // The path is stored relative to the base path, and a changed value triggers
                // conversion.
                var relativePath = GetRelativePath(value, FileNameBasePath);
                using var transaction = BeginTransaction();
                if (SetValue(ref otherFormatFileName, relativePath, nameof(OtherFormatFileName)))
                {
                    ExecuteWamitConversionAction();
                }
                transaction.Complete();
            }
        }

        /// <summary>
        /// Returns the full physical file path of the OtherFormatFileName by combining it with the current FileNameBasePath
        /// </summary>
        [XmlIgnore] 
        private string FullOtherFormatFilePath
        {
            get
            {
                var basePath = GetFileNameBasePath();
                // Without a base path, no absolute path is formed and the result is null.
                return !string.IsNullOrEmpty(basePath) ? PathUtilities.GetAbsolutePath(basePath, OtherFormatFileName) : null;
            }
        }

        /// <summary>
        /// Executes the file conversion between selected OtherFormat value and the FileName, copying the original OtherFormat file to the
        /// workspace folder if CopyToWorkSpace is true.
        /// </summary>
        private void ExecuteWamitConversionAction()
        {
            var sourceFilePath = FullOtherFormatFilePath;
            
            // Only continue if the value for OtherFileFormat has been set
            if (CanConvertToFem(sourceFilePath))
            {
                var localWorkspaceFolder = GetPhysicalPath();
                Directory.CreateDirectory(localWorkspaceFolder);
                CopySourceWamitFileToLocalFolder(sourceFilePath, localWorkspaceFolder);
                ConvertWamitFileToFem();
            }
        }

        /// <summary>
        /// Compute the standard converted file name based on 'ElementNumberPrefix' property and converted file extension
        /// Currently only used for otherFileFormats = Wamit conversion, in the future can be extended to support other file formats
        /// </summary>
        /// <param name="convertedFileExtension">The extension (such as 'GDF') of the resulted converted file.</param>
        private string GetConvertedFileName(string convertedFileExtension)
        {
            // e.g if ElementNumberPrefix=73, file name will be T7305.FEM for GDF input and T7306.FEM for FDF ones, T7301.FEM otherwise
            return $"T{GetSuperelementNumberForWamitFile(convertedFileExtension)}.FEM";
        }

        /// <summary>
        /// Compute the superelement number based on 'ElementNumberPrefix' property and converted file extension
        /// Currently only used for otherFileFormats = Wamit conversion, in the future can be extended to support other file formats
        /// </summary>
        /// <param name="wamitFileExtension">The extension (such as 'GDF' or 'FDF') of the resulted converted file to find the converted file name</param>
        private int GetSuperelementNumberForWamitFile(string wamitFileExtension)
        {
            // e.g if ElementNumberPrefix=73, the number will be 7305 for GDF input and 7306 for FDF ones, 7301 otherwise
            return (wamitFileExtension?.ToUpper()) switch
            {
                ".GDF" => ElementNumberPrefix * 100 + 05
                , ".FDF" => ElementNumberPrefix * 100 + 06
                , _ => ElementNumberPrefix * 100 + 01
            };
        }

        private string GetExpectedConvertedFemFilePath(string convertedFileExtension)
        {
            var localWorkspaceFolder = GetPhysicalPath();
            return (!localWorkspaceFolder.IsNullOrEmptyOrBlank())
                ? Path.Combine(localWorkspaceFolder, GetConvertedFileName(convertedFileExtension))
                : null;
        }

        private bool CanConvertToFem(string sourceFilePath)
        {
            // Conversion requires the other-format source, an existing input file and a physical
            // workspace folder.
            if (!IsOtherFormatSourceSelected || !File.Exists(sourceFilePath)) return false;

            var convertedFileExtension = Path.GetExtension(sourceFilePath);
            var expectedFileName = GetExpectedConvertedFemFilePath(convertedFileExtension);

            if (expectedFileName.IsNullOrEmptyOrBlank()) return false;

            // prevents re-conversions while opening a workspace (for performance reasons and to 
            // avoid "concurrent process/paths" issues)
            // NOTE: "IsOpeningWorkspace" is also true during during spool/job execution
            if (this.GetWorkspaceService()?.IsOpeningWorkspace != true) return true;

            // checks if the baseline fem file is really there
            return !File.Exists(expectedFileName);
        }

        private void CopySourceWamitFileToLocalFolder(string sourceFileToCopy, string destinationFolder)
        {
            // Only do this if the copy is allowed
            if (!CopyToWorkspace || !File.Exists(sourceFileToCopy)) return;

            CopyFile(sourceFileToCopy, destinationFolder);
        }

        private void ConvertWamitFileToFem()
        {
            var wamitFileToConvert = FullOtherFormatFilePath;

            // No need to bother if somehow the source file is empty or does not exist
            if (wamitFileToConvert.IsNullOrEmptyOrBlank() || !File.Exists(wamitFileToConvert)) return;
            var convertedFileExtension = Path.GetExtension(wamitFileToConvert);
            var femFilePathForConversion = GetExpectedConvertedFemFilePath(convertedFileExtension);

            var converter = new WamitToFemConverterInput
            {
                WamitSourceFilePath = wamitFileToConvert,
                OutputFilePath = femFilePathForConversion,
                SuperelementTypeNumber = GetSuperelementNumberForWamitFile(convertedFileExtension),
                ForceCreate = true,
                DateData = GetDateCardData()
            };
            
            var conversionResult = WamitToFemConverter.ConvertWamitFileToFem(converter);
            // The last result is kept for PrepareLoading and for the validation of the
            // other-format file name.
            lastConversionResult = conversionResult;

            if (conversionResult.Item1 == WamitToFemConverter.ConversionOutcome.Success)
            {
                UpdateFemFilenameAfterConversion(femFilePathForConversion);
            }
            else
            {
                HandleConversionFailure(conversionResult);
            }
        }

        private void HandleConversionFailure((WamitToFemConverter.ConversionOutcome, string) conversionResult)
        {
            // A failed conversion clears FileName, so Update unloads the model, and revalidates to
            // show the failure.
            FileName = null; // clear the converted file name path
            Validate();
        }

        private void UpdateFemFilenameAfterConversion(string convertedFemFilePath)
        {
            // Clear out the old converted files, deleting it will not work due to how the file change detection is made in the update
            // method. Instead we set the fileName to null and then set it to the new converted Fem file

            // only clear existing filename first if we should expect a new filename
            if (this.GetFullFileName() == convertedFemFilePath)
            {
                this.loadedFileName = null;
                this.FileName = null;
            }
            this.FileName = convertedFemFilePath;
        }

        private static DateData GetDateCardData()
        {
            var now = DateTime.Now;
            var mainAssemblyName = Assembly.GetEntryAssembly()?.GetName();
            
            // The date is written in uppercase with the invariant culture, so month names stay in
            // English whatever the locale.
            return new(
                    now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture).ToUpper()
                    , now.ToString("HH:mm:ss", CultureInfo.InvariantCulture)
                    , mainAssemblyName?.Name
                    , mainAssemblyName?.Version?.ToString()
                    , System.Environment.MachineName
                    , System.Environment.OSVersion.Version.ToString()
                    , System.Environment.UserName
                    , System.Environment.UserDomainName
                );
        }

        [Scriptable(false)]
        private (WamitToFemConverter.ConversionOutcome, string)? lastConversionResult;

        public ValidationResult ValidateOtherFormatSourceConversionStatus(string propertyName, object value)
        {
            if (!IsOtherFormatSourceSelected) return ValidationResult.Success;

            // If the validation fails due to another conversion, render an alert to the user that it failed to convert to fem, ensures the element model is not saved with a invalid value
            if (lastConversionResult != null && lastConversionResult.Value.Item1 != WamitToFemConverter.ConversionOutcome.Success)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.OtherFileSourceWrongFormat);
            }

            return ValidationResult.Success;
        }

        #endregion
        #region Validation
        /// <summary>
        /// Validates the element number prefix.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public ValidationResult ValidateElementNumberPrefix(string propertyName, object value)
        {
            // The prefix must lie in 1..1000 inclusive.
            if (ElementNumberPrefix is < 1 or > 1000)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidElementNumberPrefix);
            }
            return ValidationResult.Success;
        }

        public ValidationResult ValidateSectionModel(string propertyName, object value)
        {
            ValidationResult result = null;
            if (this.SectionModel.HasValue && IsSectionModelSourceSelected)
            {
                if (!this.ArePatchesSame)
                {
                    result = this.AppendLocalizedValidationResult(LocalizationKeys.PatchesAreNotInSync, result);
                }

                if (this.SectionModel.Value.LengthUnit != this.LengthUnit)
                {
                    result = this.AppendLocalizedValidationResult(LocalizationKeys.UnitsOutOfSync, result);
                }
            }
            return result ?? ValidationResult.Success;
        }


        public ValidationResult ValidateModelSourceType(string propertyName, object value)
        {
            // The folder check applies only to the section-model source. Passing it leads on to
            // the file-name template checks.
            if (ValidateFolderNamesForSectionModelSource())
            {
                return ValidateNonEmptyFilenames();
            }
            else
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.ReferencedFemFileIsInWrongLocation, Severity.Warning);
            }
        }

        /// <summary>
        /// Checks if the fileLocation match up with how the SectionToFemTransformation is setup to store the converted fem file
        /// </summary>
        /// <returns></returns>
        private bool ValidateFolderNamesForSectionModelSource()
        {
            if (IsSectionModelSourceSelected && !FileName.IsNullOrEmptyOrBlank())
            {
                var elementModelParentFolder = Directory.GetParent(FileName);
                if (elementModelParentFolder is not null)
                {
                    var elementModelGrandParentsFolder = Directory.GetParent(elementModelParentFolder.FullName);
                    var physicalPath = GetPhysicalPath();
                    if (physicalPath is not null)
                    {
                        var shouldHaveParentsNameAs = new DirectoryInfo(physicalPath);
                        var shouldHaveGrandParentsNameAs = Directory.GetParent(shouldHaveParentsNameAs.FullName);
                        // Compares only the names of the parent and grandparent folders of
                        // FileName with those of the physical path, not full paths.
                        if (elementModelParentFolder.Name != shouldHaveParentsNameAs.Name 
                            || elementModelGrandParentsFolder?.Name != shouldHaveGrandParentsNameAs?.Name)
                        { 
                            return false;
                        }
                   }
                }
            }
            return true;
        }

        private ValidationResult ValidateNonEmptyFilenames()
        {
            var elementModelFileName = Path.GetFileName(FileName);

            // filename can be empty, for instance when FemFile is the source but no fem files has
            // been chosen yet
            if (elementModelFileName.IsNullOrEmptyOrBlank())
            {
                return ValidationResult.Success;
            }

            var otherFormatFileExtension = Path.GetExtension(OtherFormatFileName);
            var expectedConvertedFileName = GetConvertedFileName(otherFormatFileExtension);

            if (IsOtherFormatSourceSelected)
            {
                // A converted file must be named exactly like the template, for example T7305.FEM
                // for a GDF input with prefix 73.
                return (elementModelFileName != expectedConvertedFileName)
                    ? this.CreateLocalizedValidationResult(LocalizationKeys.ReferencedFemFileDoesNotMatchOtherFormatsTemplate, Severity.Warning)
                    : ValidationResult.Success;
            }
            else if (IsSectionModelSourceSelected)
            {
                return (elementModelFileName == expectedConvertedFileName)
                    ? this.CreateLocalizedValidationResult(LocalizationKeys.ReferencedFemFileIsInWrongLocation, Severity.Warning)
                    : ValidationResult.Success;
            }
            else
            {
                return ValidationResult.Success;
            }
         }

        /// <summary>
        /// Validates the file name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override ValidationResult ValidateFileName(string propertyName, object value)
        {
            // Now make sure OtherFileFormat based file names are assigned. This should ALWAYS be false here as during the parsing of the otherFileFormat,
            // it will create FileName, but it's still an important point to deal with when trying to debug this hard alias.
            // Keep this above the check to see if we're a FEM based file or not, else other file formats will never get here.
            if (this.IsOtherFormatSourceSelected && lastConversionResult == null 
                && !OtherFormatFileName.IsNullOrEmptyOrBlank() 
                && (FileName.IsNullOrEmptyOrBlank() || !File.Exists(GetFullFileName())))
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.OtherFileSourceNotConverted);
            }

            // If this is not a fem file source, no need to check the fem file, instead abort execution of validation here and keep validating the rest as some of it might
            // be related to OtherFileFormatsSource, Wamit conversion file properties being selected instead
            if (!this.IsFemSourceSelected)
            {
                return ValidationResult.Success;
            }

            // Check if path is empty, of if the file does not exist
            if (FileName.IsNullOrEmptyOrBlank() || !File.Exists(GetFullFileName()))
            {
                return ValidationResult.Success;
            }

            // Order matters: the name format is checked first, then that a model is loaded, then
            // that the number in the name matches the loaded top-level superelement.
            if (!IsValidFileNameFormat())
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidFileNameFormat);
            }

            if (Model is null)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.ModelNotLoaded);
            }

            if (!IsValidElementNumberInFileName())
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidElementNumberInFileName);
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Checks whether the file name meets certains criteria
        /// All text has to be before "T{number}.FEM"
        /// </summary>
        private bool IsValidFileNameFormat()
        {
            var elementModel = GetFileName();

            return FileNameRegex.IsMatch(elementModel);
        }

        private bool IsValidElementNumberInFileName()
        {
            var topLevelNumber = GetTopLevelSuperElementNumber();
            if (Model?.TopLevelSuperElement.SuperElementTypeNumber == topLevelNumber)
            {
                return true;
            }

            return false;
        }

        private ValidationResult ValidateSets(string propertyName, object value)
        {
            // Sets are compared only when the list is non-empty and loading has finished, because
            // during loading the model's sets are incomplete.
            if (Sets.Any() && !IsLoading())
            {
                var availableSets = this.GetAvailableSetsInModel();
                // A configured set is unknown unless some available set matches it on both name
                // and number.
                var unknown = this.Sets.Where(s => !availableSets.Any(ss => ss.Name == s.Name && ss.SetNumber == s.Number)).ToList();
                if (unknown.Any())
                {
                    var list = string.Join(", ", unknown.Select(s => s.Name));
                    return this.CreateLocalizedValidationResult(LocalizationKeys.UnknownSets, list);
                }

                var missing = availableSets.Where(
                        s => this.Sets.All(ss => ss.Name != s.Name && ss.Number != s.SetNumber))
                    .ToList();
                if (missing.Any())
                {
                    var list = string.Join(", ", missing);
                    return this.CreateLocalizedValidationResult(LocalizationKeys.MissingSets, list);
                }
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateMassUnit(string propertyName, object value)
        {
            if (Model?.TopLevelSuperElement is null)
            {
                return ValidationResult.Success;
            }
            // A model without units in the file accepts any user unit.
            if (LoadedMassUnit.IsNullOrEmptyOrBlank())
            {
                return ValidationResult.Success;
            }
            if (LoadedMassUnit != MassUnit)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.WrongUnits);
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateLengthUnit(string propertyName, object value)
        {
            if (Model?.TopLevelSuperElement is null)
            {
                return ValidationResult.Success;
            }
            if (LoadedLengthUnit.IsNullOrEmptyOrBlank())
            {
                return ValidationResult.Success;
            }
            if (LoadedLengthUnit != LengthUnit)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.WrongUnits);
            }

            return ValidationResult.Success;
        }

        #endregion

        #region Drag and drop functionality

        void IDropFileHandler.HandleFileDrop(string droppedFilePath, string upperInvariantFileExtension)
        {
            switch (upperInvariantFileExtension)
            {
                case ".FEM":
                    FileName = droppedFilePath;
                    break;

                case ".GDF":
                case ".FDF":
                    SourceType = ElementModelSourceType.OtherFileFormats;
                    OtherFormatFileName = droppedFilePath;
                    break;
            }
        }
        #endregion

        #region Computed properties

        /// <summary>
        /// Gets the element model bounds.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Rect3D Bounds
        {
            get
            {
                // Bounds are computed lazily when the model is present but nothing is cached yet.
                // Without a model, Rect3D.Empty is returned.
                if (!bounds.HasValue && GetModel() != null)
                {
                    bounds = GetModel().GetBoundingBox();
                }
                return bounds ?? Rect3D.Empty;
            }
        }

        /// <summary>
        /// Gets the center of gravity
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Position3D? CenterOfGravity
        {
            get
            {
                if (MassMatrix == null)
                {
                    return null;
                }

                return Convert(MassMatrix.CenterOfGravity);
            }
        }

        /// <summary>
        /// Gets the center of gravity along the X-dimension.
        /// </summary>
        [XmlIgnore]
        public Length? CenterOfGravityX => CenterOfGravity?.X;

        /// <summary>
        /// Gets the center of gravity along the Y-dimension.
        /// </summary>
        [XmlIgnore]
        public Length? CenterOfGravityY => CenterOfGravity?.Y;

        /// <summary>
        /// Gets the center of gravity along the Z-dimension.
        /// </summary>
        [XmlIgnore]
        public Length? CenterOfGravityZ => CenterOfGravity?.Z;

        /// <summary>
        /// Gets the mass matrix.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public MassMatrix MassMatrix
        {
            get
            {
                if (massMatrix == null && GetModel() != null)
                {
                    try
                    {
                        massMatrix = GetModel().GetMassMatrix();
                    }
                    catch (HydroAnalysisException)
                    {
                        return null;
                    }
                }

                return massMatrix;
            }
        }

        /// <summary>
        /// Gets the maximum x-coordinate of the element model.
        /// </summary>
        [XmlIgnore]
        public Length MaximumX => (Bounds.X + Bounds.SizeX) * Length.Metre;

        /// <summary>
        /// Gets the maximum y-coordinate of the element model.
        /// </summary>
        [XmlIgnore]
        public Length MaximumY => (Bounds.Y + Bounds.SizeY) * Length.Metre;

        /// <summary>
        /// Gets the maximum z-coordinate of the element model.
        /// </summary>
        [XmlIgnore]
        public Length MaximumZ => (Bounds.Z + Bounds.SizeZ) * Length.Metre;

        /// <summary>
        /// Gets the minimum x-coordinate of the element model.
        /// </summary>
        [XmlIgnore]
        public Length MinimumX => Bounds.X * Length.Metre;

        /// <summary>
        /// Gets the minimum y-coordinate of the element model.
        /// </summary>
        [XmlIgnore]
        public Length MinimumY => Bounds.Y * Length.Metre;

        /// <summary>
        /// Gets the minimum z-coordinate of the element model.
        /// </summary>
        [XmlIgnore]
        public Length MinimumZ => Bounds.Z * Length.Metre;

        /// <summary>
        /// Gets the size of the element model in the X-direction.
        /// </summary>
        [XmlIgnore]
        public Length SizeX => Bounds.SizeX * Length.Metre;

        /// <summary>
        /// Gets the size of the element model in the Y-direction.
        /// </summary>
        [XmlIgnore]
        public Length SizeY => Bounds.SizeY * Length.Metre;

        /// <summary>
        /// Gets the size of the element model in the Z-direction.
        /// </summary>
        [XmlIgnore]
        public Length SizeZ => Bounds.SizeZ * Length.Metre;

        /// <summary>
        /// Gets the total mass of the element model.
        /// </summary>
        [XmlIgnore]
        public Mass? TotalMass
        {
            get
            {
                if (MassMatrix == null)
                {
                    return null;
                }

                return Convert(MassMatrix.Mass);
            }
        }

        #endregion

        #region Conversion methods

        /// <summary>
        /// Converts a <see cref="Point3D"/> to a <see cref="Position3D"/>.
        /// </summary>
        /// <param name="p">A <see cref="Point3D"/> value.</param>
        /// <returns>A <see cref="Position3D"/> value.</returns>
        public Position3D Convert(Point3D p)
        {
            // The model's coordinates are in metres after scaling, so they are tagged as metres
            // here.
            return p.ToPosition3D(Length.Metre);
        }

        /// <summary>
        /// Converts the specified number to a mass.
        /// </summary>
        public Mass Convert(double mass)
        {
            return mass * Mass.Kilogram;
        }

        /// <summary>
        /// Returns the area unit to use when rendering.
        /// </summary>
        public Area GetAreaUnit()
        {
            var lengthUnit = GetLengthUnit();
            return lengthUnit * lengthUnit;
        }

        /// <summary>
        /// Returns the length unit to use when rendering.
        /// </summary>
        public Length GetLengthUnit()
        {
            // An empty unit string falls back to metre. Non-empty strings are parsed with the
            // invariant culture.
            if (!string.IsNullOrEmpty(LengthUnit))
            {
                return Length.Parse(LengthUnit, CultureInfo.InvariantCulture);
            }
            return Length.Metre;
        }

        /// <summary>
        /// Returns the mass-per-volume unit to use when rendering.
        /// </summary>
        public Density GetMassDensityUnit()
        {
            return GetMassUnit() / GetVolumeUnit();
        }

        /// <summary>
        /// Returns the mass unit to use when rendering.
        /// </summary>
        public Mass GetMassUnit()
        {
            if (!string.IsNullOrEmpty(MassUnit))
            {
                return Mass.Parse(MassUnit, CultureInfo.InvariantCulture);
            }
            return Mass.Kilogram;
        }

        /// <summary>
        /// Returns the volume unit to use when rendering.
        /// </summary>
        public Volume GetVolumeUnit()
        {
            var lengthUnit = GetLengthUnit();
            return lengthUnit * lengthUnit * lengthUnit;
        }

        #endregion

        /// <summary>
        /// Gets a flag indicating whether to ignore sets loading or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool IgnoreSets
        {
            get => ignoreSets;
            set => SetValue(ref ignoreSets, value, nameof(IgnoreSets));
        }

        /// <summary>
        /// Gets a flag indicating whether to output details or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool OutputDetails
        {
            get => outputDetails;
            set => SetValue(ref outputDetails, value, nameof(OutputDetails));
        }

        /// <summary>
        /// Gets a flag indicating whether to export nodes or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ExportNodes
        {
            get => exportNodes;
            set => SetValue(ref exportNodes, value, nameof(ExportNodes));
        }

        /// <summary>
        /// Gets a flag indicating whether to export elements or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ExportElements
        {
            get => exportElements;
            set => SetValue(ref exportElements, value, nameof(ExportElements));
        }

        /// <summary>
        /// Gets a flag indicating whether to show plates or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowPlates
        {
            get => showPlates;
            set => SetValue(ref showPlates, value, nameof(ShowPlates), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show solids or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowSolids
        {
            get => showSolids;
            set => SetValue(ref showSolids, value, nameof(ShowSolids), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show beams or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowBeams
        {
            get => showBeams;
            set => SetValue(ref showBeams, value, nameof(ShowBeams), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show point masses or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowPointMasses
        {
            get => showPointMasses;
            set => SetValue(ref showPointMasses, value, nameof(ShowPointMasses), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show shrinked plates or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(ShowPlates))]
        public bool ShrinkPlates
        {
            get => shrinkPlates;
            set => SetValue(ref shrinkPlates, value, nameof(ShrinkPlates), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show plate edges or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowPlateEdges
        {
            get => showPlateEdges;
            set => SetValue(ref showPlateEdges, value, nameof(ShowPlateEdges), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show shrinked solids or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(ShowSolids))]
        public bool ShrinkSolids
        {
            get => shrinkSolids;
            set => SetValue(ref shrinkSolids, value, nameof(ShrinkSolids), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a flag indicating whether to show solid edges or not.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ShowSolidEdges
        {
            get => showSolidEdges;
            set => SetValue(ref showSolidEdges, value, nameof(ShowSolidEdges), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets or sets the element color scheme.
        /// </summary>
        [DataMember]
        [Scriptable]
        public ColorScheme ElementColorScheme
        {
            get => elementColorScheme;
            set => SetValue(ref elementColorScheme, value, nameof(ElementColorScheme), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets the panel label orientation.
        /// </summary>
        [DataMember]
        [Scriptable]
        public LabelOrientation PanelLabelOrientation
        {
            get => panelLabelOrientation;
            set => SetValue(ref panelLabelOrientation, value, nameof(PanelLabelOrientation), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets the beam label type.
        /// </summary>
        [DataMember]
        [Scriptable]
        public BeamLabelType BeamLabelType
        {
            get => beamLabelType;
            set => SetValue(ref beamLabelType, value, nameof(BeamLabelType), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets the node label type.
        /// </summary>
        [DataMember]
        [Scriptable]
        public NodeLabelType NodeLabelType
        {
            get => nodeLabelType;
            set => SetValue(ref nodeLabelType, value, nameof(NodeLabelType), PropertyChangedFlags.AffectsResults);
        }

        /// <summary>
        /// Gets a value to allow the minimum aspect ratio of the smallest element in mesh.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsSectionModelSourceSelected))]
        [GreaterThanZero]
        public double MinimumAspectRatio
        {
            get => minimumAspectRatio;
            set => SetValue(ref minimumAspectRatio, value, PropertyChangedFlags.AffectsResults, nameof(MinimumAspectRatio));
        }

        /// <summary>
        /// Gets or sets the Distance between the water level and the CG of intact ship (positive downwards).
        /// Used for Hydrostatic shell pressure
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsSectionModelSourceSelected))]
        public Length DZ
        {
            get => dZ;
            set => SetValue(ref dZ, value, PropertyChangedFlags.AffectsResults, nameof(DZ));
        }

        /// <summary>
        /// Gets or sets the angle between the normal vector to the quay wall and the normal to the water surface.
        /// Used for Hydrostatic shell pressure
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsSectionModelSourceSelected))]
        public Angle Trim
        {
            get => trim;
            set => SetValue(ref trim, value, PropertyChangedFlags.AffectsResults, nameof(Trim));
        }

        /// <summary>
        /// Gets or sets Angle between z,x-plane (negative upwards) in a new “heeled” coordinate system from the water level and the CG of the ship.
        /// Used for Hydrostatic shell pressure.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsSectionModelSourceSelected))]
        public Angle Heel
        {
            get => heel;
            set => SetValue(ref heel, value, PropertyChangedFlags.AffectsResults, nameof(Heel));
        }
    }
}
