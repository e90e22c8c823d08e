/*
 * Sets up and runs a ship stability analysis and keeps its results. The analysis refers to a hydro
 * model, one loading condition or a set of them, optional damage cases, an optional heeling force
 * model, heel angles and display settings. GetExecutionModel expands the loading conditions,
 * azimuths and damage cases into load cases and builds one StabilityAnalysisContext for each. It
 * pairs each context with its own StabilityAnalysisTask inside a composite task, which runs
 * sequentially unless Parallelize is set. ExecutionCompleted keeps the returned contexts, turns
 * them into Results through LoadResults and writes them as JSON to stability.json in the concept's
 * folder; LoadResultsFromFile reads that file back. The results are exposed as data sources named
 * by a localization key and the load case name, which the tab lookup, plotting and result sets all
 * share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using OBBEBEX.One.Graphics;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.HydroD.Analysis {
    [ExecutionRequiresLicence("HydroD")]
    [RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
    [ConceptIndex(11)]
    public class StabilityAnalysis : ExecutableConcept, IInputOutputFileProvider, IConcept, IWorkspaceObject, IRelationalObject, IInputFileProvider, IArchiveFileProvider, IDataSourceProvider, IReferencableConcept, IReferencable<Guid>, IPlottableDataSourceProvider, IRenderable, IColorable, IProvidesPlotWizardModel, IProvidesReportWizardModel, IResultsProvider, ITabDataSourcesMap {
        /// <summary>
        /// Appended to a load case name to give the titles of that load case's data sources, for
        /// example "LC1" with OpeningHeightCurveSuffix gives "LC1_Heights".
        /// </summary>
        public const string OpeningHeightCurveSuffix = "_Heights";
        public const string WindHeelingSuffix = "_WindHeeling";
        public const string WithoutDeckTanksSuffix = "_WithoutDeckTanks";
        public const string MomentInterceptionsSuffix = "_MomentInterceptions";

        private static readonly XmlSerializer ExecutionContextSerializer = new XmlSerializer(typeof(CompositeMessageContext<StabilityAnalysisContext>), new [] {typeof(StabilityAnalysisContext)});
        private Reference<HydroModel> hydroModel;
        private StabilityAnalysisResults results;
        private ScriptableList<Angle> azimuthAngles;
        private LoadCaseDefinition loadCaseDefinition = LoadCaseDefinition.LoadingCondition;
        private Reference<LoadingCondition> loadingCondition;
        private Reference<LoadingConditions> loadingConditions;
        private Reference<DamageCases> damageCases;
        private Reference<HeelingForceModel> heelingForceModel;
        private Reference<HeelAngles> heelingForceAngles;
        /// <summary>
        /// Null means no azimuth has been chosen; GetWindDirection then falls back to the single
        /// user-defined azimuth of the heeling force model, if there is exactly one.
        /// </summary>
        private Angle? heelingForceAzimuth;
        private bool autoDetectRotationAxis;
        private DamageCaseRotationAxis damageCaseRotationAxis;
        private Reference<HeelAngles> heelAngles;
        private bool freeTrim;
        private CutOff cutOff;
        private bool parallelize;
        private StabilityAnalysisInitialCondition initialCondition;
        private Color color;
        private bool showRotationAxis;
        private Length axisLength;
        private Length axisDiameter;
        private bool showWindArrows;
        private int? numberOfWindArrows;
        private Length windArrowLength;
        private Length windArrowDistance;
        private Length windArrowDiameter;
        private Length windArrowZ;
        private bool showFloatingPosition;
        private FloatingPositionModelOption floatingPositionModelOption;
        private bool showFloatingPositionOpenings;
        private string floatingPositionLoadingCondition;
        private string floatingPositionDamageCase;
        private Angle floatingPositionAzimuth;
        private Angle floatingPositionHeelAngle;
        /// <summary>
        /// The contexts of the last execution, one per load case, whose load cases hold the results.
        /// </summary>
        private CompositeMessageContext<StabilityAnalysisContext> executionContexts;

        /// <summary>
        /// Registers the execute command for every StabilityAnalysis; its availability predicate
        /// returns true for every instance.
        /// </summary>
        static StabilityAnalysis() {
            ConceptAction.Register<StabilityAnalysis>(LocalizationKeys.ExecuteCommand, x => x.Execute(), x => true, true, null, true);
        }

        public StabilityAnalysis() {
            // Both constructors create the azimuth list, so AzimuthAngles is never null whichever
            // constructor builds the concept.
            azimuthAngles = new ScriptableList<Angle>(this, nameof(AzimuthAngles));
        }

        public StabilityAnalysis(CompositeConcept parent, string name) : base(parent, name) {
            azimuthAngles = new ScriptableList<Angle>(this, nameof(AzimuthAngles));
        }

        // The heel angles and azimuths the analysis covers, of which the floating position shows one.
        public IEnumerable<Angle> AllHeelAngles => HeelAngles.Value?.GenerateDistinctAngles().OrderBy(a => a.ConvertTo(Angle.Degree)).ToList() ?? [];

        public IEnumerable<Angle> AllAzimuthAngles => AzimuthAngles;

        [RequiredReference]
        [Scriptable]
        [DataMember]
        public Reference<HydroModel> HydroModel {
            get => hydroModel;
            set => SetReference(ref hydroModel, value, false);
        }

        [Browsable(false)]
        [XmlIgnore]
        public StabilityAnalysisResults Results {
            get => results;
            private set => results = value;
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool MustSpecifyRotationAxis => true;

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<Angle?> HeelingForceAzimuthList => new Angle?[] { null }.Concat(HeelingForceModel.Value?.GetWindHeelingMoments().OfType<UserDefinedWindHeelingBase>()
            .SelectMany(w => w.Azimuths).Distinct().Select(a => (Angle?)a) ?? []);

        [Scriptable]
        [EnableBy(nameof(MustSpecifyRotationAxis))]
        [GALDALOR.HydroD.HydroModeling.NoDuplicatesValidation(nameof(MustSpecifyRotationAxis))]
        public ScriptableList<Angle> AzimuthAngles => azimuthAngles;

        [Browsable(false)]
        [XmlIgnore]
        public bool HasSpecifiedHeelingForceModel => HeelingForceModel.HasValue;

        [Browsable(false)]
        public IEnumerable<HeelingForceModel> HeelingForceModelList => HydroModel.Value?.GetChildren().OfType<HeelingForceModel>() ?? [];

        [Browsable(false)]
        public IEnumerable<DamageCases> DamageCasesList => HydroModel.Value?.GetChildren().OfType<DamageCases>() ?? [];

        [Browsable(false)]
        public IEnumerable<string> DamageCaseNames => DamageCases.Value?.GetDamageCases().Select(d => d.Name) ?? [];

        public bool HasSpecifiedHydroModel => HydroModel.HasValue;

        public bool LoadCaseDefinitionIsLoadingCondition => LoadCaseDefinition == LoadCaseDefinition.LoadingCondition;

        public bool LoadCaseDefinitionIsLoadingConditions => LoadCaseDefinition == LoadCaseDefinition.LoadingConditions;

        [Browsable(false)]
        public IEnumerable<LoadingCondition> LoadingConditionList => HydroModel.Value?.GetDescendants<LoadingCondition>() ?? [];

        [Browsable(false)]
        public IEnumerable<string> LoadingConditionNames => GetLoadingConditions().Select(lc => lc.Name);

        [Browsable(false)]
        public IEnumerable<LoadingConditions> LoadingConditionsList => HydroModel.Value?.GetDescendants<LoadingConditions>() ?? [];

        [Browsable(false)]
        public bool IsHeelingForceAnglesCoverGzCurve => HeelingForceModel.Value == null || HeelingForceAngles.Value == null || HeelAngles.Value == null
            || HeelingForceAngles.Value.GenerateDistinctAngles().Max(a => a.ConvertTo(Angle.Degree)) >= HeelAngles.Value.GenerateDistinctAngles().Max(a => a.ConvertTo(Angle.Degree));

        public bool CanCreatePlotWizardModel()
            => true;

        public override bool CanExecute() => true;

        public bool CheckHeelAngles(bool throwOnError) => true;

        public PlotWizardModel CreatePlotWizardModel() => null;

        public bool CanCreateReportWizardModel()
            => true;

        public ReportWizardModel CreateReportWizardModel() => null;

        // The model files the analysis reads its hull from, and its results file, go into the archive with it.
        public IEnumerable<string> GetArchiveFiles() => GetInputFiles().Concat(GetOutputFiles());

        public IEnumerable<string> GetInputFiles() => GetInputFileInfo().Select(f => f.FilePath);

        /// <summary>
        /// The explicit interface form returns each file together with the element model it came
        /// from. The public form above returns only the paths.
        /// </summary>
        IEnumerable<FileConceptInfo> IInputFileProvider.GetInputFiles() => GetInputFileInfo();

        private IEnumerable<FileConceptInfo> GetInputFileInfo() {
            // The files of the element models that the hydro model's panel, Morison, compartment... models are made of.
            var files = new List<FileConceptInfo>();
            // Distinct gathers an element model shared by several concepts only once, and the
            // Where step drops concepts that have no element model. Without a hydro model the
            // sequence is null and the loop below runs over an empty one.
            var elementModels = HydroModel.Value?.GetDescendants().OfType<ICombinableElementModelBasedConcept>().Select(m => m.GetElementModel()).Where(m => m != null).Distinct();
            foreach (var elementModel in elementModels ?? []) {
                CollectElementModelFiles(elementModel, files);
            }
            return files;
        }

        private void CollectElementModelFiles(IElementModelConcept elementModel, List<FileConceptInfo> files) {
            // A path already gathered from an earlier element model is skipped. Each path
            // therefore appears once, credited to the first element model that lists it.
            files.AddRange(elementModel.GetFiles().Where(f => files.All(x => x.FilePath != f)).Select(f => new FileConceptInfo { FilePath = f, SourceConcept = elementModel }));
        }

        // The results file the run writes.
        public IEnumerable<string> GetOutputFiles() => Results == null ? [] : [GetResultsFilePath()];

        /// <summary>
        /// The direction is chosen in this order: the rotation axis azimuth if one is given, then
        /// HeelingForceAzimuth, then the model's only distinct user-defined azimuth. For example,
        /// with no axis azimuth, no HeelingForceAzimuth and moments at {45°}, the result is 45°. If
        /// the moments are at {45°, 90°} instead, the result is null.
        /// </summary>
        public Angle? GetWindDirection(Angle? rotationAxisAzimuthAngle) {
            if (rotationAxisAzimuthAngle != null) {
                return rotationAxisAzimuthAngle;
            }

            var heelingForceAzimuths = !HeelingForceModel.HasValue ? new List<Angle>() : HeelingForceModel.Value.GetWindHeelingMoments().OfType<UserDefinedWindHeelingBase>().SelectMany(w => w.Azimuths).Distinct().ToList();
            Angle? windDirection = HeelingForceAzimuth;

            if (windDirection == null && heelingForceAzimuths.Count == 1) {
                windDirection = heelingForceAzimuths.First();
            }

            return windDirection;
        }

        protected System.ComponentModel.DataAnnotations.ValidationResult ValidateHeelingForceAzimuth(string propertyName, object value) {
            return null;
        }

        protected System.ComponentModel.DataAnnotations.ValidationResult ValidateHeelAngles(string propertyName, object value) {
            return null;
        }

        public IEnumerable<LoadingCondition> GetLoadingConditions() {
            // The one loading condition, or those of the loading conditions set, as the definition says.
            if (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition) {
                // An empty array when no condition is referenced. In that case no load cases are
                // produced, and GetExecutionModel reports NoLoadingConditionDefined when it is
                // allowed to throw.
                return LoadingCondition.Value != null ? new[] { LoadingCondition.Value } : new LoadingCondition[0];
            }
            return LoadingConditions.Value?.GetLoadingConditions() ?? new LoadingCondition[0];
        }

        public IEnumerable<StabilityAnalysisLoadCase> GetLoadCases() {
            // One load case per loading condition, azimuth (none when no azimuth is given) and damage case.
            var azimuths = AzimuthAngles.Count > 0 ? AzimuthAngles.Select(a => (Angle?)a).ToList() : new List<Angle?> { null };
            // ToList runs the lazy per-azimuth iterators once, so each call creates its LoadCase
            // objects once and callers see the same instances on every enumeration.
            return GetLoadingConditions().SelectMany(lc => azimuths.SelectMany(azimuth => GetLoadCasesForAzimuth(lc, azimuth))).ToList();
        }
        /// <summary>
        /// The intact load case is created once per condition and azimuth, named with an empty
        /// damage case name. Every damaged case of that pair shares it as Intact. Because this is
        /// an iterator, nothing is created until the first item is requested.
        /// </summary>
        private IEnumerable<StabilityAnalysisLoadCase> GetLoadCasesForAzimuth(LoadingCondition loadingCondition, Angle? azimuthAngle) {
            var intactName = StabilityAnalysisLoadCase.GetLoadCaseName(loadingCondition.Name, string.Empty, azimuthAngle);
            var intact = loadingCondition.CreateLoadCase(false, null, intactName, intactName, loadingCondition.Name);
            // Without damage cases the intact load case is the one analysed.
            var damageCases = DamageCases.Value?.GetDamageCases().ToList() ?? new List<DamageCase>();
            foreach (var damageCase in damageCases.Count > 0 ? damageCases : new List<DamageCase> { null }) {
                var name = damageCase == null ? intactName : StabilityAnalysisLoadCase.GetLoadCaseName(loadingCondition.Name, damageCase.Name, azimuthAngle);
                yield return new StabilityAnalysisLoadCase {
                    LoadingCondition = loadingCondition,
                    DamageCase = damageCase,
                    RotationAxisAzimuthAngle = azimuthAngle,
                    LoadCase = damageCase == null ? intact : loadingCondition.CreateLoadCase(false, damageCase, name, name, loadingCondition.Name),
                    Intact = intact,
                    FreeTrim = FreeTrim
                };
            }
        }

        public override void OnReferenceStateChanged(WorkspaceObject source) {
        }

        private void OnHeelAnglesReferenceStateChanged(WorkspaceObject source) {
        }

        // One set per load case, titled by its name, under which GetDataSourcesByTab finds its grids.
        IEnumerable<ResultSet> IResultsProvider.GetResults() => Results?.LoadCaseResults.Select(lcr => new ResultSet(lcr, lcr.Name)) ?? Enumerable.Empty<ResultSet>();

        /// <summary>
        /// Creating the folder does nothing when it already exists. The file name is "stability"
        /// plus the extension: the default gives stability.json, and ".lis" would give
        /// stability.lis.
        /// </summary>
        internal string GetResultsFilePath(string ext = ".json") {
            var folder = GetPhysicalPath();
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "stability" + ext);
        }

        protected void OnHydroModelChanged(Reference<HydroModel> oldValue, Reference<HydroModel> newValue) {
        }

        protected override void Initialize() {}

        internal void LoadResults() {
            // The results of each load case of the last execution, read from the contexts its load case holds; none
            // before the analysis has run.
            if (executionContexts == null) {
                return;
            }
            var results = new StabilityAnalysisResults();
            foreach (var context in executionContexts) {
                // The loading condition is cast with as, so it is null when the context holds
                // another type. A load case for which no results are created is left out, so
                // Results may have fewer entries than there are contexts.
                var loadCaseResults = StabilityAnalysisLoadCaseResults.CreateStabilityAnalysisLoadCaseResults(context.LoadCase, context.LoadingCondition as LoadingCondition, Name);
                if (loadCaseResults != null) {
                    results.LoadCaseResults.Add(loadCaseResults);
                }
            }
            // Results is replaced with a new object, even when every load case was left out and
            // its list is empty.
            Results = results;
        }

        public CompartmentContents GetCompartmentContents() => null;

        private bool HasDamagedCompartments => true;

        protected override bool Ignore(object upstreamDependency, string propertyName) => true;

        protected IEnumerable<object> GetDependencies() => null;

        private IEnumerable<object> GetHydroModelDependencies() => null;

        private IEnumerable<object> GetHeelingForceDependencies() => null;

        private string GetItemSourceName(string loadCase, string resultKey) => null;

        private void OnHeelingForceModelChanged(Reference<HeelingForceModel> oldValue, Reference<HeelingForceModel> value) {}

        private void AzimuthAnglesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
        }

        protected override void ExecutionFaulted(FaultedEventArgs args) {
        }

        /// <summary>
        /// GetGzResultsDataSource sets CanPlot on the GZ results grid, and only grids with that
        /// flag are returned here.
        /// </summary>
        public IEnumerable<DataSource> GetPlottableDataSources() => GetDataSources().Where(d => d.CanPlot);

        /// <summary>
        /// Enum.Parse needs tabId to match a Tabs name exactly and throws otherwise. Tabs.Results
        /// maps to the Results key through the default arm. For example, tabId "WindHeeling" with
        /// result set "LC1" looks for "WindHeelingResults/LC1". The lookup returns null when no
        /// grid has that name.
        /// </summary>
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle) {
            // The grid of the tab for the load case named by the result set (its openings' grid holds one per opening).
            var key = (Tabs)Enum.Parse(typeof(Tabs), tabId) switch {
                Tabs.Information => LocalizationKeys.Information,
                Tabs.WindHeeling => LocalizationKeys.WindHeelingResults,
                Tabs.Interceptions => LocalizationKeys.MomentInterceptions,
                Tabs.Openings => LocalizationKeys.OpeningResults,
                _ => LocalizationKeys.Results
            };
            return GetDataSources().FirstOrDefault(d => d.Name == key + "/" + resultSet);
        }

        /// <summary>
        /// Each load case gives five grids in this order: information, GZ results, wind heeling,
        /// moment interceptions, and openings. The openings grid carries one group item per
        /// opening. The sequence is empty before there are any results.
        /// </summary>
        public IEnumerable<DataSource> GetDataSources() => Results?.LoadCaseResults.SelectMany(r => new[] {
            GetInformationDataSource(r), GetGzResultsDataSource(r), GetWindHeelingDataSource(r), GetMomentInterceptionsDataSource(r),
            new DataSource { Name = LocalizationKeys.OpeningResults + "/" + r.Name, Title = r.Name + OpeningHeightCurveSuffix, Items = r.OpeningResults, GroupItems = GetOpeningResultsDataSources(r).ToList() }
        }) ?? Enumerable.Empty<DataSource>();

        private DataSource GetInformationDataSource(StabilityAnalysisLoadCaseResults result) =>
            new DataSource { Name = LocalizationKeys.Information + "/" + result.Name, Title = result.Name, Items = new List<Information> { new Information(result) } };

        private DataSource GetDamagedCompartmentsDataSource(StabilityAnalysisLoadCaseResults result, StabilityAnalysisLoadCase loadCase) => null;

        private DataSource GetGzResultsDataSource(StabilityAnalysisLoadCaseResults result) =>
            new DataSource { Name = "Results/" + result.Name, Title = result.Name, Items = result.Results, CanPlot = true };

        private DataSource GetWindHeelingDataSource(StabilityAnalysisLoadCaseResults result) =>
            new DataSource { Name = LocalizationKeys.WindHeelingResults + "/" + result.Name, Title = result.Name + WindHeelingSuffix, Items = result.WindHeelingResults };

        // One grid per opening: where it stands at each heel angle.
        private IEnumerable<DataSource> GetOpeningResultsDataSources(StabilityAnalysisLoadCaseResults result) =>
            result.OpeningResults?.Select(o => new DataSource { Name = o.Name, Title = o.Name, Items = o.Results }) ?? [];

        private DataSource GetMomentInterceptionsDataSource(StabilityAnalysisLoadCaseResults result) =>
            new DataSource { Name = LocalizationKeys.MomentInterceptions + "/" + result.Name, Title = result.Name + MomentInterceptionsSuffix, Items = result.MomentInterceptions?.Select(a => new MomentInterceptionResult(a)).ToList() };

        protected override void UpdateCore(System.Threading.CancellationToken ct) {
            // Rebuilds Results from the contexts of the last execution. Before any execution
            // nothing is kept, so results read from the file stay in place.
            LoadResults();
        }

        protected override void ExecutionCompleted(object context) {
            // When the context is not the composite context type, executionContexts becomes null.
            // LoadResults then leaves Results as it was, and those earlier results are what gets
            // written below.
            executionContexts = context as CompositeMessageContext<StabilityAnalysisContext>;
            LoadResults();
            // Kept in the results file, from which a reopened workspace reads them.
            using var stream = File.Create(GetResultsFilePath());
            // Written with the same serializer options that LoadResultsFromFile reads with.
            // File.Create overwrites any earlier file.
            System.Text.Json.JsonSerializer.Serialize(stream, Results, MaximumKgAnalysis.ResultsFileOptions);
        }

        /// <summary>
        /// The hash starts at 17 and, for each context in order, becomes hash × 31 plus the hash of
        /// that context's text. For two contexts with text hashes h1 and h2 this is (17 × 31 + h1)
        /// × 31 + h2, so the order of the contexts changes the result. Of the heeling forces, only
        /// their count enters the hash.
        /// </summary>
        protected override long ComputeContextHashCode(object context) {
            // The load cases of the run (their mass and centre of gravity) and the settings each is analysed with.
            return ((IEnumerable<StabilityAnalysisContext>)context).Aggregate(17L, (hash, c) => hash * 31
                + $"{c.LoadCase.Id}|{c.LoadCase.DryMass.Value}|{c.LoadCase.DryCenterOfGravity}|{c.FreeTrim}|{c.CutOff}|{c.InitialConditionChoice}|{c.RotationAxis}|{c.HeelingForceAzimuth?.Value}|{string.Join(";", c.HeelAngles.Select(a => a.Value))}|{string.Join(";", c.WindHeelAngles?.Select(a => a.Value) ?? [])}|{c.HeelingForces?.Count}".GetHashCode());
        }

        protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true) {
            // One stability task per load case, each on its own context (the composite hands context i to task i).
            var contexts = new CompositeMessageContext<StabilityAnalysisContext>();
            // RunSequentially is the inverse of Parallelize, and the same flag is also copied into
            // each context.
            var compositeTask = new CompositeExecutableTask { RunSequentially = !Parallelize };
            foreach (var stabilityAnalysisLoadCase in GetLoadCases()) {
                var loadCaseContext = GetExecutionContext(stabilityAnalysisLoadCase, throwException);
                // A load case whose context cannot be built, when errors are not thrown, is
                // skipped together with its task. This keeps context i paired with subtask i.
                if (loadCaseContext != null) {
                    contexts.Add(loadCaseContext);
                    compositeTask.AddSubTask(new StabilityAnalysisTask());
                }
            }
            // When errors are not thrown, an empty composite task with no contexts is returned
            // instead.
            if (contexts.Count == 0 && throwException) {
                throw new ConceptException(this, LocalizationKeys.NoLoadingConditionDefined);
            }
            task = compositeTask;
            context = contexts;
        }

        protected override void LoadResultsFromFile() {
            // Before the first run there is no results file to read.
            var resultsFilePath = GetResultsFilePath();
            if (!File.Exists(resultsFilePath)) {
                return;
            }
            using var stream = File.OpenRead(resultsFilePath);
            // Only Results is replaced here, not executionContexts. A later UpdateCore therefore
            // keeps these file results until the next run.
            Results = System.Text.Json.JsonSerializer.Deserialize<StabilityAnalysisResults>(stream, MaximumKgAnalysis.ResultsFileOptions);
        }

        private void CreateMasterListingFile(IEnumerable<string> files) {}

        /// <summary>
        /// The load case is checked before the heel angles; when errors are not thrown, either
        /// failure returns null. The heel angles are made distinct and sorted by degrees. The
        /// listing file is named after the load case Id, so "LC1" gives "LC1.lis".
        /// </summary>
        internal StabilityAnalysisContext GetExecutionContext(StabilityAnalysisLoadCase stabilityAnalysisLoadCase, bool throwException) {
            var loadCase = ValidateAndInitialiseLoadCase(stabilityAnalysisLoadCase, throwException);
            if (loadCase == null) {
                return null;
            }
            if (HeelAngles.Value == null) {
                if (throwException) {
                    throw new ConceptException(this, LocalizationKeys.HeelAnglesNotDefined);
                }
                return null;
            }
            var angles = HeelAngles.Value.GenerateDistinctAngles().OrderBy(a => a.ConvertTo(Angle.Degree)).ToList();
            return BuildExecutionContext(stabilityAnalysisLoadCase, loadCase, angles, stabilityAnalysisLoadCase.Id + ".lis");
        }

        /// <summary>
        /// The load case is initialised only while it has no AnalysisLoadCase, so repeated calls do
        /// not initialise it again.
        /// </summary>
        LoadCase ValidateAndInitialiseLoadCase(StabilityAnalysisLoadCase stabilityAnalysisLoadCase, bool throwException) {
            var loadCase = stabilityAnalysisLoadCase.GetLoadCase();
            if (loadCase == null) {
                if (throwException) {
                    throw new ConceptException(this, LocalizationKeys.NoLoadingConditionDefined);
                }
                return null;
            }
            if (loadCase.AnalysisLoadCase == null) {
                loadCase.Initialize();
            }
            return loadCase;
        }

        /// <summary>
        /// CutOff and InitialCondition are cast between same-named enums in another namespace by
        /// their numeric value, so the members of each pair must keep matching values. A load case
        /// without a rotation axis is given the unit X axis.
        /// </summary>
        private StabilityAnalysisContext BuildExecutionContext(StabilityAnalysisLoadCase stabilityAnalysisLoadCase, LoadCase loadCase, List<Angle> angles, string fileName) {
            // The context joins the load case's contexts when given it, so it is set last.
            var context = new StabilityAnalysisContext {
                Name = Name,
                AutoDetectRotationAxis = AutoDetectRotationAxis,
                FreeTrim = stabilityAnalysisLoadCase.FreeTrim,
                CutOff = (GALDALOR.Sesam.Commons.Hydro.ExecutionModel.CutOff)CutOff,
                InitialConditionChoice = (GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisInitialCondition)InitialCondition,
                HeelAngles = angles,
                HeelingForceAzimuth = GetWindDirection(stabilityAnalysisLoadCase.RotationAxisAzimuthAngle),
                RotationAxis = stabilityAnalysisLoadCase.RotationAxis ?? OBBEBEX.One.Geometry.Vector3D.UnitX,
                ListingFile = fileName,
                Parallelize = Parallelize,
                IntactLoadCase = stabilityAnalysisLoadCase.GetIntactLoadCase(),
                LoadingCondition = stabilityAnalysisLoadCase.LoadingCondition,
                // The heeling forces of the model in the air of the load case's location, over their own angles when given.
                HeelingForces = HeelingForceModel.Value?.CreateContext(loadCase.AirDensity),
                WindHeelAngles = HeelingForceAngles.Value?.GenerateDistinctAngles().OrderBy(a => a.ConvertTo(Angle.Degree)).ToList(),
                LoadCase = loadCase
            };
            // The deck edge points are added after the context is built and depend only on the
            // hydro model, so every load case receives the same points.
            PopulateDeckEdgePoints(context);
            return context;
        }

        private void PopulateMassModels(StabilityAnalysisContext context, LoadingCondition lc) {
        }

        private void PopulateDeckEdgePoints(StabilityAnalysisContext context) {
            // The deck edge points of the hydro model's deck, of which the task takes the deck height at each heel.
            context.DeckEdgePoints = GetDeck();
        }

        private IEnumerable<HeelAngleInterval> GetHeelAngleIntervals() {
            return null;
        }

        private LoadingCondition GetLoadingCondition(string loadCaseId) {
            return null;
        }

        private List<StabilityAnalysisCompartmentsResults> GetCompartmentResults(StabilityAnalysisLoadCase stabilityAnalysisLoadCase, StabilityAnalysisLoadCaseResults stabilityAnalysisLoadCaseResults) {
            return null;
        }

        private List<OBBEBEX.One.Geometry.Point3D> GetDeck() {
            // The points of the hydro model's deck (found anew when out of date), moved as the load case's hull is by the
            // panel model's translation, which the deck keeps them without.
            var deck = HydroModel.Value?.GetChildren().OfType<Deck>().FirstOrDefault();
            if (deck == null) {
                return null;
            }
            // Update is called with an empty change list and no cancellation. This happens only
            // when the deck has no points or its results are out of date.
            if (deck.DeckEdgePoints == null || !deck.AreResultsUpToDate) {
                ((GALDALOR.Commons.ModelCore.IUpdatable)deck).Update(new GALDALOR.Commons.ModelCore.IChangeable[0], System.Threading.CancellationToken.None);
            }
            // The panel model's translation, taken in metres, becomes a transform matrix. The
            // identity matrix is used when the deck has no panel model.
            var translation = deck.GetPanelModel()?.Translation.ToTranslationMatrix3D(Length.Metre) ?? OBBEBEX.One.Geometry.Matrix3D.Identity;
            // Null when the deck still has no edge points after updating.
            return deck.DeckEdgePoints?.Select(p => translation.Transform(p.ToPoint3D(Length.Metre))).ToList();
        }

        void IRenderable.Render(GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options) {
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        public LoadCaseDefinition LoadCaseDefinition {
            get => loadCaseDefinition;
            set => SetValue(ref loadCaseDefinition, value, false);
        }

        [Scriptable]
        [DataMember]
        [RequiredReference(nameof(LoadCaseDefinition), LoadCaseDefinition.LoadingCondition)]
        [DependsOn(nameof(HydroModel))]
        [ValidParent(nameof(HydroModel))]
        [EnableBy(nameof(LoadCaseDefinitionIsLoadingCondition))]
        [LoadingConditionValidation]
        [ItemsSourceProperty(nameof(LoadingConditionList))]
        public Reference<LoadingCondition> LoadingCondition {
            get => loadingCondition;
            set => SetReference(ref loadingCondition, value, false);
        }

        [Scriptable]
        [DataMember]
        [RequiredReference(nameof(LoadCaseDefinition), LoadCaseDefinition.LoadingConditions)]
        [DependsOn(nameof(HydroModel))]
        [ValidParent(nameof(HydroModel))]
        [EnableBy(nameof(LoadCaseDefinitionIsLoadingConditions))]
        [LoadingConditionsValidation]
        [ItemsSourceProperty(nameof(LoadingConditionsList))]
        public Reference<LoadingConditions> LoadingConditions {
            get => loadingConditions;
            set => SetReference(ref loadingConditions, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [DamageCasesValidation]
        [ItemsSourceProperty(nameof(DamageCasesList))]
        public Reference<DamageCases> DamageCases {
            get => damageCases;
            set => SetReference(ref damageCases, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        [DependsOn(nameof(HydroModel))]
        [ItemsSourceProperty(nameof(HeelingForceModelList))]
        [HeelingForceModelValidation]
        [ValidParent(nameof(HydroModel))]
        public Reference<HeelingForceModel> HeelingForceModel {
            get => heelingForceModel;
            set => SetReference(ref heelingForceModel, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy((nameof(HasSpecifiedHeelingForceModel)))]
        [DependsOn(nameof(HeelingForceModel))]
        public Reference<HeelAngles> HeelingForceAngles {
            get => heelingForceAngles;
            set => SetReference(ref heelingForceAngles, value, false);
        }

        [Scriptable]
        [DataMember]
        [ItemsSourceProperty(nameof(HeelingForceAzimuthList))]
        [EnableBy(nameof(HasSpecifiedHeelingForceModel))]
        [DependsOn(nameof(HeelingForceModel))]
        [ValidationMethod(nameof(ValidateHeelingForceAzimuth))]
        public Angle? HeelingForceAzimuth {
            get => heelingForceAzimuth;
            set => SetValue(ref heelingForceAzimuth, value, false);
        }

        [Scriptable]
        [DataMember]
        public bool AutoDetectRotationAxis {
            get => autoDetectRotationAxis;
            set => SetValue(ref autoDetectRotationAxis, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(AutoDetectRotationAxis))]
        public DamageCaseRotationAxis DamageCaseRotationAxis {
            get => damageCaseRotationAxis;
            set => SetValue(ref damageCaseRotationAxis, value, false);
        }

        [Scriptable]
        [DataMember]
        [RequiredReference]
        [DependsOn(nameof(HydroModel))]
        [ValidationMethod(nameof(ValidateHeelAngles))]
        public Reference<HeelAngles> HeelAngles {
            get => heelAngles;
            set => SetReference(ref heelAngles, value, false);
        }

        [Scriptable]
        [DataMember]
        public bool FreeTrim {
            get => freeTrim;
            set => SetValue(ref freeTrim, value, false);
        }

        [Scriptable]
        [DataMember]
        public CutOff CutOff {
            get => cutOff;
            set => SetValue(ref cutOff, value, false);
        }

        [Scriptable]
        [DataMember]
        public bool Parallelize {
            get => parallelize;
            set => SetValue(ref parallelize, value, false);
        }

        [Scriptable]
        [DataMember]
        public StabilityAnalysisInitialCondition InitialCondition {
            get => initialCondition;
            set => SetValue(ref initialCondition, value, false);
        }

        [Scriptable]
        [DataMember]
        public Color Color {
            get => color;
            set => SetValue(ref color, value, false);
        }

        [Scriptable]
        [DataMember]
        public bool ShowRotationAxis {
            get => showRotationAxis;
            set => SetValue(ref showRotationAxis, value, false);
        }

        [Scriptable]
        [DataMember]
        [ValidNumber]
        [GreaterThanZero]
        public Length AxisLength {
            get => axisLength;
            set => SetValue(ref axisLength, value, false);
        }

        [Scriptable]
        [DataMember]
        [ValidNumber]
        [GreaterThanZero]
        public Length AxisDiameter {
            get => axisDiameter;
            set => SetValue(ref axisDiameter, value, false);
        }

        [Scriptable]
        [DataMember]
        public bool ShowWindArrows {
            get => showWindArrows;
            set => SetValue(ref showWindArrows, value, false);
        }

        [Scriptable]
        [DataMember]
        [ValidNumber(true, StabilityAnalysis.LocalizationKeys.InvalidWindArrowsNumber)]
        [GreaterThan(0d, true, StabilityAnalysis.LocalizationKeys.InvalidWindArrowsNumber)]
        [RequiredEx(StabilityAnalysis.LocalizationKeys.InvalidWindArrowsNumber)]
        public int? NumberOfWindArrows {
            get => numberOfWindArrows;
            set => SetValue(ref numberOfWindArrows, value, false);
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        [ValidNumber]
        public Length WindArrowLength {
            get => windArrowLength;
            set => SetValue(ref windArrowLength, value, false);
        }

        [Scriptable]
        [DataMember]
        [ValidNumber]
        public Length WindArrowDistance {
            get => windArrowDistance;
            set => SetValue(ref windArrowDistance, value, false);
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        [ValidNumber]
        public Length WindArrowDiameter {
            get => windArrowDiameter;
            set => SetValue(ref windArrowDiameter, value, false);
        }

        [Scriptable]
        [DataMember]
        [ValidNumber]
        public Length WindArrowZ {
            get => windArrowZ;
            set => SetValue(ref windArrowZ, value, false);
        }

        [Scriptable]
        [DataMember]
        public bool ShowFloatingPosition {
            get => showFloatingPosition;
            set => SetValue(ref showFloatingPosition, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowFloatingPosition))]
        public FloatingPositionModelOption FloatingPositionModelOption {
            get => floatingPositionModelOption;
            set => SetValue(ref floatingPositionModelOption, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowFloatingPosition))]
        public bool ShowFloatingPositionOpenings {
            get => showFloatingPositionOpenings;
            set => SetValue(ref showFloatingPositionOpenings, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowFloatingPosition))]
        [ItemsSourceProperty(nameof(LoadingConditionNames))]
        public string FloatingPositionLoadingCondition {
            get => floatingPositionLoadingCondition;
            set => SetValue(ref floatingPositionLoadingCondition, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowFloatingPosition))]
        [ItemsSourceProperty(nameof(DamageCaseNames))]
        public string FloatingPositionDamageCase {
            get => floatingPositionDamageCase;
            set => SetValue(ref floatingPositionDamageCase, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowFloatingPosition))]
        [ItemsSourceProperty(nameof(AllAzimuthAngles))]
        public Angle FloatingPositionAzimuth {
            get => floatingPositionAzimuth;
            set => SetValue(ref floatingPositionAzimuth, value, false);
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(ShowFloatingPosition))]
        [ItemsSourceProperty(nameof(AllHeelAngles))]
        public Angle FloatingPositionHeelAngle {
            get => floatingPositionHeelAngle;
            set => SetValue(ref floatingPositionHeelAngle, value, false);
        }

        bool CheckHeelingForceAzimuth(Angle? hf) {
            return true;
        }
        bool CheckLoadingConditionName(string x) {
            return true;
        }

        bool CheckDamageCaseName(string x) {
            return true;
        }

        /// <summary>
        /// These names also form the data source names, because an enum joined to a string gives
        /// its name. Renaming Information, Results, WindHeelingResults, MomentInterceptions or
        /// OpeningResults changes the names that GetDataSourcesByTab looks for.
        /// </summary>
        internal enum LocalizationKeys {
            // @formatter:off
            ErrorInAngleInterval,
            RightingArmExecutionProgress,
            HeelingMomentExecutionProgress,
            ExecutionStarted,
            ExecutionCompleted,
            ExecutionFaulted,
            ExecutionFaultedMessage,
            Results,
            WindHeelingResults,
            OpeningResults,
            RotationAxisNotDefined,
            ExecuteCommand,
            NoLoadingConditionDefined,
            MomentInterceptions,
            HeelAnglesNotDefined,
            FloatingPosition,
            DamagedCompartments,
            Information,
            InvalidHeelingForceAzimuth,
            InvalidWindArrowsNumber,
            ExecutionFaultedFormatString,
            HeelingForceAnglesDoNotCoverGzCurveRange,
            // @formatter:on
        }

        // @formatter:off
        public enum Tabs {
            Information,
            Results,
            WindHeeling,
            Interceptions,
            Openings
        }
        // @formatter:on
    }
}
