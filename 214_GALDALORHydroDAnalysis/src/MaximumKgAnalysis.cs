#nullable enable
using OBBEBEX.One.Graphics;
using OBBEBEX.One.TaskExecution;
using OBBEBEX.One.TaskExecution.ExecutionModel;
using OBBEBEX.One.Workflow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Resources;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.Graphics;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Telemetry.Logger;
using QuantityTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DamageCase = GALDALOR.HydroD.HydroModeling.DamageCase;
using Task = OBBEBEX.One.TaskExecution.Task;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Maximum kg analysis
    /// </summary>
    [ConceptIndex(13)]
    [ExecutionRequiresLicence("HydroD")]
    [RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
    public class MaximumKgAnalysis : ExecutableConcept, IInputOutputFileProvider, IPlottableDataSourceProvider, ITabDataSourcesMap
    {
        private List<MaximumKgResults> results = [];
        private Reference<StabilityRule>? damageStabilityRule;
        private Reference<HydroModel>? hydroModel;
        private Reference<Location>? location;
        private Fraction balancingTolerance;
        private Angle heelAngle;
        private Angle trimAngle;
        private Length vcgTolerance;
        private Reference<HeelAngles>? heelAngles;
        private Reference<HeelingForceModel>? heelingForceModel;
        private Reference<HeelAngles>? heelingForceAngles;
        private Reference<StabilityRule>? intactStabilityRule;
        private bool includeDamageCases;
        private Reference<DamageCases>? damageCases;
        private bool freeTrim;
        private bool parallelizeTasks;
        private bool plateThicknessCorrection;

        static MaximumKgAnalysis()
        {
            ConceptAction.Register<MaximumKgAnalysis>(LocalizationKeys.ExecuteCommand, x => x.ExecuteConcept(), x => x.CanExecute(), true, null, true);
        }

        #region Constructors

        /// <inheritdoc />
        public MaximumKgAnalysis()
        {
        }

        /// <inheritdoc />
        public MaximumKgAnalysis(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public List<MaximumKgAnalysisResults> MinimumResults { get; private set; } = [];

        /// <summary>
        /// Gets the maximum kg results for the intact and damaged cases
        /// </summary>
        [XmlIgnore]
        public List<MaximumKgResults> Results
        {
            get => results;
            private set => results = value;
        }

        /// <summary>
        /// Lists results that have at least one lost criterion.
        /// </summary>
        [XmlIgnore]
        public List<MaximumKgResults> GeneralResults => Results.Where(r =>
            r.StabilityCriterionResults.Any(cr => cr.SurvivalState == SurvivalState.Lost)).ToList();

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<StabilityRule> IntactStabilityRuleList => HydroModel?.Value.StabilityRules.Where(r => r.IntactMaximumKgCriteria.Count > 0) ?? [];

        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<StabilityRule> DamageStabilityRuleList => HydroModel?.Value.StabilityRules.Where(r => r.DamageMaximumKgCriteria.Count > 0) ?? [];

        [Browsable(false)]
        public IEnumerable<DamageCases> DamageCasesList => HydroModel?.Value.AnalysisSetup.TrackedChildren.OfType<DamageCases>() ?? [];

        [Browsable(false)]
        public IEnumerable<HeelingForceModel> HeelingForceModelList => HydroModel?.Value.AnalysisSetup.TrackedChildren.OfType<HeelingForceModel>() ?? [];

        [RequiredReference]
        [DataMember]
        [Scriptable]
        public Reference<HydroModel>? HydroModel
        {
            get => hydroModel;
            set
            {
                var oldValue = hydroModel;
                SetProperty(ref hydroModel, value);
                OnHydroModelChanged(oldValue, hydroModel);
            }
        }

        /// <summary>
        /// Results without a damage case count as intact, and all the others as damage results.
        /// </summary>
        [XmlIgnore]
        public List<MaximumKgResults> IntactResults => Results.Where(r => r.LoadCase.DamageCase == null).ToList();

        [XmlIgnore]
        public List<MaximumKgResults> DamageResults => Results.Where(r => r.LoadCase.DamageCase != null).ToList();

        /// <summary>
        /// Gets the results related to the critical criterion for each damage case.
        /// </summary>
        [XmlIgnore]
        public List<MaximumKgResults.StabilityCriterionResult> CriticalDamageCaseResults => DamageResults.SelectMany(r => r.StabilityCriterionResults).Where(cr => cr.SurvivalState == SurvivalState.Lost).Where(cr => cr.IsCriticalCriterion).ToList();

        [ItemsSourceProperty(nameof(IntactStabilityRuleList))]
        [RequiredReference]
        [DataMember]
        [Scriptable]
        public Reference<StabilityRule>? IntactStabilityRule { get => intactStabilityRule; set => SetProperty(ref intactStabilityRule, value); }

        [ItemsSourceProperty(nameof(DamageStabilityRuleList))]
        [RequiredReference(nameof(IncludeDamageCases))]
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IncludeDamageCases))]
        public Reference<StabilityRule>? DamageStabilityRule { get => damageStabilityRule; set => SetProperty(ref damageStabilityRule, value); }

        [NoDuplicatesValidation]
        [Scriptable]
        public ScriptableList<Length> Waterlines { get; } = [];

        [RequiredReference]
        [DataMember]
        [Scriptable]
        public Reference<Location>? Location { get => location; set => SetProperty(ref location, value); }

        [ValidNumber]
        [DataMember]
        [Scriptable]
        [GreaterThanZero]
        public Fraction BalancingTolerance
        {
            get => balancingTolerance;
            set => SetProperty(ref balancingTolerance, value);
        }

        [ValidNumber]
        [DataMember]
        [Scriptable]
        public Angle HeelAngle { get => heelAngle; set => SetProperty(ref heelAngle, value); }

        [ValidNumber]
        [DataMember]
        [Scriptable]
        public Angle TrimAngle { get => trimAngle; set => SetProperty(ref trimAngle, value); }

        [ValidNumber]
        [DataMember]
        [Scriptable]
        [GreaterThanZero]
        public Length VcgTolerance { get => vcgTolerance; set => SetProperty(ref vcgTolerance, value); }

        [ValidationMethod(nameof(ValidateHeelAngles))]
        [RequiredReference]
        [DataMember]
        [Scriptable]
        public Reference<HeelAngles>? HeelAngles { get => heelAngles; set => SetProperty(ref heelAngles, value); }

        [HeelingForceModelValidation]
        [ItemsSourceProperty(nameof(HeelingForceModelList))]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        [ValidParent(nameof(HydroModel))]
        [DataMember]
        [Scriptable]
        [DependsOn(nameof(HydroModel))]
        public Reference<HeelingForceModel>? HeelingForceModel
        {
            get => heelingForceModel;
            set => SetProperty(ref heelingForceModel, value);
        }

        [EnableBy(nameof(HasSpecifiedHeelingForceModel))]
        [DataMember]
        [Scriptable]
        [DependsOn(nameof(HeelingForceModel))]
        public Reference<HeelAngles>? HeelingForceAngles
        {
            get => heelingForceAngles;
            set => SetProperty(ref heelingForceAngles, value);
        }

        /// <summary>
        /// True if the heeling force angles cover the positive part of the gz-curves.
        /// Only critical points in the positive part of the gz curve are used in the analysis.
        /// Use this to show a warning in the UI. Note that it is not an anaysis requirement.
        /// </summary>
        [Browsable(false)]
        public bool IsHeelingForceAnglesCoverGzCurve
        {
            // Returns true when there is no heeling force model or no force angles, so no warning
            // appears. Max throws if HeelingForceAngles has no heel values.
            get
            {
                if (HeelingForceModel is null || HeelingForceAngles is null)
                {
                    return true;
                }
                var maxForceAngle = HeelingForceAngles.Value.HeelValues.Max();
                var forceModel = HeelingForceModel.Value;
                return forceModel switch
                {
                    ThrusterForce t => t.Eq1ForceLeverRange?.Max <= maxForceAngle,
                    UserDefinedWindHeelingMoments u => ProjectedAreaCriterion.IsGzCriticalPointInRange(Angle.Zero, maxForceAngle,
                        u.TabulatedUserSpecifiedForceValues.Where(t => t.Area > Area.Zero && t.Level > Length.Zero).Select(t => t.Level).ToList()),
                    ProjectedAreaWindHeelingMoments p => ProjectedAreaCriterion.IsGzCriticalPointInRange(Angle.Zero, maxForceAngle, p.ApplicationPoints),
                    ShapeCoefficientWindHeelingMoments s => s.ShapeCoefficients.Min(
                        s => ProjectedAreaCriterion.IsGzCriticalPointInRange(Angle.Zero, maxForceAngle, s.ApplicationPoints)),
                    _ => throw new ArgumentOutOfRangeException($"Unexpected heeling force model: {forceModel?.GetType()}")
                };
            }
        }

        [Scriptable]
        [DataMember]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        public bool IncludeDamageCases
        {
            get => includeDamageCases;
            set => SetProperty(ref includeDamageCases, value);
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool HasSpecifiedHydroModel => HydroModel is not null;

        [Browsable(false)]
        [XmlIgnore]
        public bool HasSpecifiedHeelingForceModel => HeelingForceModel is not null;

        [NoDuplicatesValidation]
        [Scriptable]
        public ScriptableList<Angle> AzimuthAngles { get; } = [];

        [EnableBy(nameof(IncludeDamageCases))]
        [ItemsSourceProperty(nameof(DamageCasesList))]
        [ValidParent(nameof(HydroModel))]
        [RequiredReference(nameof(IncludeDamageCases))]
        [RequiredAncestorDefinedIn(nameof(HydroModel))]
        [DamageCasesValidation]
        [DataMember]
        [Scriptable]
        [DependsOn(nameof(HydroModel))]
        public Reference<DamageCases>? DamageCases { get => damageCases; set => SetProperty(ref damageCases, value); }

        [Scriptable]
        [DataMember]
        public bool FreeTrim { get => freeTrim; set => SetProperty(ref freeTrim, value); }

        [DataMember]
        [Scriptable]
        public bool ParallelizeTasks { get => parallelizeTasks; set => SetProperty(ref parallelizeTasks, value); }

        [DataMember]
        [Scriptable]
        public bool PlateThicknessCorrection { get => plateThicknessCorrection; set => SetProperty(ref plateThicknessCorrection, value); }

        /// <summary>
        /// Gets the stability rule reference
        /// </summary>
        public string IntactStabilityRuleReference => GetReferenceGetterName(nameof(IntactStabilityRule));

        /// <summary>
        /// Gets the stability rule reference for damaged condition
        /// </summary>
        [EnableBy(nameof(IncludeDamageCases))]
        public string DamageStabilityRuleReference => GetReferenceGetterName(nameof(DamageStabilityRule));

        #endregion

        #region EventHandlers

        /// <inheritdoc/>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
        }

        #endregion

        #region Methods
        private bool HasDamagedCompartments => DamageCases != null && DamageCases.Value.TrackedChildren.OfType<Compartment>().Any();

        /// <summary>
        /// Validates the heel angles
        /// </summary>
        protected ValidationResult? ValidateHeelAngles(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        /// <summary>
        /// Determines whether a plot wizard model can be created
        /// </summary>
        public bool CanCreatePlotWizardModel()
        {
            return CanExecute();
        }

        /// <summary>
        /// Determines whether a change of an upstream dependency is ignored
        /// </summary>
        /// <param name="upstreamDependency">The modified object</param>
        /// <param name="propertyName">Name of the property that is changed</param>
        /// <returns>True if the specified object or the change should be ignored</returns>
        protected override bool Ignore(object upstreamDependency, string propertyName) => upstreamDependency is not Location_Server && upstreamDependency is not Medium
                                    && upstreamDependency is not DamageCases_Server && upstreamDependency is not HeelingForceModel_Server && UpdateState == UpdateState.Updated;

        /// <inheritdoc />
        public override bool CanExecute() => true;

        /// <inheritdoc />
        protected override IEnumerable<object> GetDependencies()
        {
            // Every heeling force model in the analysis setup is a dependency, not just the
            // selected one, so editing any of them affects this analysis.
            if (HydroModel is not null)
            {
                yield return HydroModel.Value;
                yield return HydroModel.Value.Commons;
                yield return HydroModel.Value.Hull;
                foreach (var thrusterForce in HydroModel.Value.AnalysisSetup.TrackedChildren.OfType<ThrusterForce>())
                {
                    yield return thrusterForce;
                }
                foreach (var shapeCoefficientMoments in HydroModel.Value.AnalysisSetup.TrackedChildren.OfType<ShapeCoefficientWindHeelingMoments>())
                {
                    yield return shapeCoefficientMoments;
                }
                foreach (var projectedAreaMoments in HydroModel.Value.AnalysisSetup.TrackedChildren.OfType<ProjectedAreaWindHeelingMoments>())
                {
                    yield return projectedAreaMoments;
                }
                foreach (var userDefinedMoments in HydroModel.Value.AnalysisSetup.TrackedChildren.OfType<UserDefinedWindHeelingMoments>())
                {
                    yield return userDefinedMoments;
                }
            }

            if (DamageCases is not null)
            {
                yield return DamageCases.Value;
            }

            if (Location is not null)
            {
                yield return Location.Value;
            }

            if (IntactStabilityRule is not null)
            {
                yield return IntactStabilityRule.Value;
            }

            if (DamageStabilityRule is not null)
            {
                yield return DamageStabilityRule.Value;
            }

            if (HeelingForceModel is not null)
            {
                yield return HeelingForceModel.Value;
            }

            if (HeelAngles is not null)
            {
                yield return HeelAngles.Value;
            }

            if (HeelingForceAngles is not null)
            {
                yield return HeelingForceAngles.Value;
            }
        }

        /// <summary>
        /// Gets the data sources for the analysis result
        /// </summary>
        /// <param name="tabId">The active analysis results tab</param>
        /// <param name="resultSet">A string indicating the result set type</param>
        /// <param name="subResultSetTitle">The name of the sub-result set currently displayed on the active tab, e.g. ROLL.</param>
        /// <returns></returns>
        public DataSource? GetDataSourcesByTab(string tabId, string? resultSet, string subResultSetTitle)
        {
            DataSource? plotData = null;

            // An unknown tab id, or CriticalDamageCases, returns null.
            if (Enum.TryParse(tabId, out Tabs tab))
            {
                switch (tab)
                {
                    case Tabs.GeneralStability:
                        plotData = CreateMaximumKgDataSource(LocalizationKeys.GeneralResults, GeneralResults);
                        break;
                    case Tabs.IntactStability:
                        plotData = CreateMaximumKgDataSource(LocalizationKeys.IntactResults, IntactResults);
                        break;
                    case Tabs.DamageStability:
                        plotData = CreateMaximumKgDataSource(LocalizationKeys.DamageResults, DamageResults);
                        break;
                }
            }

            // Workaround to be able to select the correct entry, LoadCase.Name + BaseName does not work, must be the same as DataSource.BaseName
            if (plotData != null)
            {
                // The base name must equal the displayed sub-result set title, or the matching
                // entry cannot be selected.
                plotData.BaseName = subResultSetTitle;
            }

            return plotData;
        }

        /// <summary>
        /// Gets the data sources
        /// </summary>
        /// <returns> An enumeration of data sources</returns>
        public IEnumerable<DataSource> GetDataSources()
        {
            yield return CreateMaximumKgDataSource(LocalizationKeys.GeneralResults, GeneralResults);
            yield return CreateMaximumKgDataSource(LocalizationKeys.IntactResults, IntactResults);
            yield return CreateMaximumKgDataSource(LocalizationKeys.DamageResults, DamageResults);
        }

        /// <inheritdoc/>
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            return GetDataSources().Where(d => d.DataSourceType != DataSourceType.Summary);
        }

        /// <inheritdoc/>
        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            yield return GetResultsFilePath();
        }

        /// <inheritdoc />
        public IEnumerable<string> GetArchiveFiles()
        {
            return [];
        }

        /// <summary>
        /// Loads results from a file
        /// </summary>
        protected override void LoadResultsFromFile()
        {
            var resultsFilePath = GetResultsFilePath();
            Results = MaximumKgAnalysisContextHashService.DeserializeAndRehash<List<MaximumKgResults>>(resultsFilePath);
        }

        /// <summary>
        /// Creates a failure file for stability exceptions.
        /// </summary>
        /// <param name="args">The fault information.</param>
        protected override void ExecutionFaulted(FaultedEventArgs args)
        {
            base.ExecutionFaulted(args);

            if (args.Exception is not StabilityException)
            {
                return;
            }

            // A failure file is written only for stability exceptions whose task already produced
            // a context, since the file path comes from that context's lis file.
            var context = args.Context is Task<MaximumKgAnalysisContext> task && task.HasResult ? task.Result : null;

            if (context is null)
            {
                return;
            }
            var exceptionContent = args.Exception.Message ?? string.Empty;
            var innerEx = args.Exception.InnerException;
            // The outer message comes first without a stack trace. Each inner exception then adds
            // its message and stack trace on separate lines.
            while (innerEx != null)
            {
                exceptionContent += innerEx.Message + System.Environment.NewLine + innerEx.StackTrace + System.Environment.NewLine;
                innerEx = innerEx.InnerException;
            }
            var exceptionPath = context.LisFilePath + ".exception.txt";
            Tools.FileTools.CreateFailureFile(exceptionPath, exceptionContent);
        }

        /// <inheritdoc/>
        protected override void UpdateCore(System.Threading.CancellationToken ct)
        {
            GetAnalysisStopWatch().Restart();
            LogEnter();

            Validate(null, false);

            LogExit();
        }

        /// <inheritdoc />
        protected override long ComputeContextHashCode(object context) => GetAnalysisInputs().ComputeHash();

        /// <inheritdoc />
        protected override void ExecutionCompleted(object context) => WriteResults(((Task)context).Result<List<MaximumKgAnalysisAggregationTask.Context>>());

        /// <summary>
        /// Builds the task graph: one execution task per resolvable load case, run in parallel,
        /// followed by a progress task.
        /// </summary>
        protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true)
        {
            LogEnter();

            Validate(null, throwException);

            var aggregationContexts = new List<MaximumKgAnalysisAggregationTask.Context>();

            // Runs once per load case. Intact cases run the full aggregation task and append their
            // output path to the shared aggregationContexts list. Damage cases instead aggregate
            // minimum wind heel results into the global metadata output paths.
            var createMaximumKgResultFromContext = async (MaximumKgAnalysisContext context) =>
            {
                // Want to save the result in max kg results and be able to inspect the logging from both the intact analysis and the 
                // damage cases. Also needed this while implementing the Load criterion result, it takes the approach that it first calculates
                // the intact load case and then uses the information about the center of gravity, and gzcurve for angle of down flooding
                var localGenericResults = new List<MaximumKgResults>();
                MaximumKgAnalysisAggregationTask.Context localAggregationContext;

                if (context.LoadCase.LoadCase.DamageCase == null)
                {
                    context.Destination.Append(MaximumKgAnalysisContextCache.Get(context, checkExpiry: false).OutputPath);
                    // The last argument is true only when damage cases are excluded. It tells this
                    // intact aggregation whether it is the final aggregation step.
                    localAggregationContext = new MaximumKgAnalysisAggregationTask.Context(context, [], aggregationContexts, !IncludeDamageCases);
                    await GetExecutionTask(localAggregationContext).ExecuteAsync<MaximumKgResults>();
                }
                else
                {
                    // localGenericResults is created empty just above and nothing fills it, so
                    // this query yields nothing and the lambda always returns an empty list.
                    var minimumResults = localGenericResults.SelectMany(r =>
                        r.StabilityCriterionResults.Where(cr => cr.SurvivalState == SurvivalState.Lost)
                            .SelectMany(cr => cr.FindAzimuthsAndWindHeelAnglesForMinWaterlineZMap()));

                    var globalMetaDataContext = Parent.Get<AnalysisContext>().MetaDataContext;
                    var globalDestinations = globalMetaDataContext.OutputPath;

                    // Create context for aggregation of minimum wind heel cases
                    localAggregationContext = new MaximumKgAnalysisAggregationTask.Context(context, minimumResults, globalDestinations.ToList(), true);
                    Destinations.AddHierarchyInformationToAggregationTasks(localAggregationContext, "Minimum_", globalMetaDataContext);
                    // Links the minimum-results aggregation to the exchange names of every intact
                    // aggregation context collected so far. Those entries exist only if the intact
                    // tasks have already run when this line executes.
                    localAggregationContext.WriteToGlobalMetaData.AddRange(aggregationContexts.Select(global => global.MetaDataContext.ExchangeName));

                    await localAggregationContext.ExecuteAsync(MaximumKgAnalysisAggregationTask.MinimumResultsAggregationTask);
                }
                return localGenericResults;
            };

            // Builds one load case per waterline and azimuth pair. With 3 waterlines and 4
            // azimuths that is 12 intact load cases. An empty Waterlines or AzimuthAngles list
            // gives no intact tasks.
            var intactLoadCases = Waterlines.SelectMany(zwl => GetLoadCases(zwl, null)).ToList();
            // Damage load cases multiply by the number of damage cases. For example, 3 waterlines
            // × 2 damage cases × 4 azimuths gives 24. They are created only when damage cases are
            // included and the referenced DamageCases contains at least one Compartment.
            var damageLoadCases = IncludeDamageCases && HasDamagedCompartments
                ? Waterlines.SelectMany(zwl => DamageCases!.Value.DamageCaseTrack.SelectMany(dc => GetLoadCases(zwl, dc.Value))).ToList()
                : new List<MaxiumKgAnalysisLoadCase>();

            var executionTasks = new List<IExecutableTask>();
            var totalLoadCasesCount = intactLoadCases.Count + damageLoadCases.Count;
            // The progress text scales the fractional progress back to a case count. With 36 cases
            // and progress 0.5 it shows 18 of 36. Both counts include load cases whose context
            // later resolves to null and gets no task.
            var progressTask = GetExecutionTask<MaximumKgResults>(
                new ProgressContext(t1 => Task.Run(() => StatusText = Localization.Get(LocalizationKeys.ExecutionProgress, Math.Round(t1.Progress * totalLoadCasesCount), totalLoadCasesCount)),
                executionTasks));

            // Load cases with no matching intact load case give a null context and are dropped
            // here, unless throwException makes the lookup throw first.
            var tasks = intactLoadCases
                .Select(lc => GetAnalysisContext(lc, throwException))
                .Where(c => c is not null)
                .Select(c => GetExecutionTask(c!, createMaximumKgResultFromContext))
                .ToArray();

            var damageTasks = damageLoadCases
                .Select(lc => GetAnalysisContext(lc, throwException))
                .Where(c => c is not null)
                .Select(c => GetExecutionTask(c!, createMaximumKgResultFromContext))
                .ToArray();

            executionTasks.AddRange(tasks);
            executionTasks.AddRange(damageTasks);
            // Intact tasks are added before damage tasks. The progress task runs serially after
            // all analysis tasks, and the stopwatch stops when the serial chain completes.
            var parallelizingTasks = executionTasks.Parallelize();
            task = Task.Serial([.. parallelizingTasks, progressTask], cc => GetAnalysisStopWatch().Stop());
            // The context handed to ExecutionCompleted is the shared aggregation list that the
            // tasks fill while they run, not a list of results.
            context = aggregationContexts;
            LogExit();
        }

        /// <summary>
        /// Moves the collection-changed subscription from the old hydrostatics to the new one, so
        /// the old model no longer triggers invalidation.
        /// </summary>
        private void OnHydroModelChanged(Reference<HydroModel>? oldValue, Reference<HydroModel>? value)
        {
            if (oldValue?.Value != null)
            {
                oldValue.Value.Commons.Hydrostatics.WithChildrenCollectionChanged -= InvalidateIfNecessary;
            }
            if (value?.Value != null)
            {
                value.Value.Commons.Hydrostatics.WithChildrenCollectionChanged += InvalidateIfNecessary;
            }
        }

        private void InvalidateIfNecessary(object? sender, NotifyCollectionChangedEventArgs args)
        {
            // Only additions of drill condition definitions that contain drill conditions mark
            // this analysis for update. Removals and other changes are ignored.
            if (args.NewItems is not null && args.Action == NotifyCollectionChangedAction.Add && args.NewItems.OfType<DrillConditionsDefinition>().Any(drillCondition => drillCondition.DrillConditions.Any()))
            {
                MarkForUpdate(true);
            }
        }

        public IEnumerable<MaxiumKgAnalysisLoadCase> GetLoadCases(Length zwl, DamageCase? damageCase = null)
        {
            foreach (var azimuth in AzimuthAngles)
            {
                // The damage case may be null for intact cases, despite the non-nullable property.
                // Location and HydroModel must be set before enumerating.
                yield return new MaxiumKgAnalysisLoadCase
                {
                    Location = Location!.Value,
                    HydroModel = HydroModel!.Value,
                    DamageCase = damageCase!,
                    Azimuth = azimuth,
                    WaterlineZ = zwl,
                    Heel = HeelAngle,
                    Trim = TrimAngle,
                    Tolerance = BalancingTolerance,
                    PlateThicknessCorrection = PlateThicknessCorrection,
                };
            }
        }
        private DataSource CreateMaximumKgDataSource(LocalizationKeys localizationKey, List<MaximumKgResults> analysisResults)
        {
            // Wrap it up
            using var bytePlotData = new MemoryStream();

            var table = new MaximumKgTable();

            // With no results the table still gets one all-zero placeholder row, so the view
            // always has a table to show.
            if (analysisResults.Count > 0)
            {
                table.Title = $"{Name} {Localization.Get(localizationKey)}";

                var id = 1;

                // Only results with at least one lost criterion are listed, and each row uses the
                // first lost criterion of its result.
                var results = analysisResults.Where(r => r.StabilityCriterionResults.Any(r => r.SurvivalState == SurvivalState.Lost));

                foreach (var maximumKgResultse in results)
                {
                    var stabilityCriterionResult = maximumKgResultse.StabilityCriterionResults.First(r => r.SurvivalState == SurvivalState.Lost);

                    // Angle.MaxValue marks a result that has no down-flooding angle. It is cleared
                    // so the row shows zero. This changes the stored result object itself.
                    if (stabilityCriterionResult.AngleOfDownFlooding is not null && stabilityCriterionResult.AngleOfDownFlooding == Angle.MaxValue)
                    {
                        stabilityCriterionResult.AngleOfDownFlooding = null;
                    }
                    var r = new MaximumKgTableRow
                    {
                        LoadCaseName = "Rule Loadcase " + id++,
                        WaterlineZ = stabilityCriterionResult.WaterlineZ,
                        AngleOfDownflooding =
                            stabilityCriterionResult.AngleOfDownFlooding ?? Angle.Zero,
                        MaxKg = stabilityCriterionResult.MaxKg ?? Length.Zero,
                    };

                    table.Rows.Add(r);
                }
            }
            else
            {
                table.Title = $"{Name} {Localization.Get(LocalizationKeys.GeneralResults)}";
                var r = new MaximumKgTableRow
                {
                    LoadCaseName = "Rule Loadcase",
                    WaterlineZ = Length.Zero,
                    AngleOfDownflooding = Angle.Zero,
                    MaxKg = Length.Zero,
                };
                table.Rows.Add(r);
            }

            SesamGraphicsWriter.WriteTable(table, bytePlotData);

            var bytePlotBlob = bytePlotData.ToArray();
            // Every table source is tagged as Summary and placed on the GeneralStability tab,
            // whichever list it was built from. GetPlottableDataSources therefore filters all of
            // them out.
            var dataSource = new DataSource("Maximum Kg results table", "MaximumKgTable", bytePlotBlob) { Title = Name + " - " + Localization.Get(localizationKey), DataSourceType = DataSourceType.Summary, Tab = nameof(Tabs.GeneralStability) };
            return dataSource;
        }

        private string? GetResultId(DamageCase? dc, Length zwl)
        {
            if (dc is not null)
            {
                // Damaged ids combine drill condition, name and the waterline in metric length.
                // Intact ids use only the waterline.
                return $"{dc.DeclaredDrillCondition}_{dc.Name}_{zwl.GetInUnit(UnitSystem.Metric.Length)}";
            }

            return zwl.GetInUnit(UnitSystem.Metric.Length).ToString();
        }

        MaximumKgAnalysisContext? GetAnalysisContext(MaxiumKgAnalysisLoadCase maxiumKgLoadCase, bool throwException)
        {
            // Only the intact load case is checked here, even for damage load cases. The damage
            // lookup happens later in GetStabilityAnalysisContext with throwing enabled.
            if (maxiumKgLoadCase.GetIntactLoadCase(throwException) is null)
            {
                return null;
            }

            var angles = GetAnalysisAngles();
            var windHeelingAngles = GetWindHeelingAngles();

            var workingDirectory = GetWorkingDirectory();
            var stabilityAnalysisContext = GetStabilityAnalysisContext(maxiumKgLoadCase, angles, windHeelingAngles);
            var analysisInputs = GetAnalysisInputs();

            var lisFilePath = GetLisFileName();

            var context = new MaximumKgAnalysisContext(lisFilePath, workingDirectory, stabilityAnalysisContext, AnalysisType.MaximumKgAnalysis, analysisInputs);

            context.TemporaryDirectory = Tools.FileTools.TemporaryWorkingDirectory();

            return context;
        }

        private StabilityAnalysisContext GetStabilityAnalysisContext(MaxiumKgAnalysisLoadCase maximumKgLoadCase, List<Angle> angles, List<Angle> windHeelingAngles)
        {
            // The HydroModel and compartment casts to DirPath and FilePath rely on conversion
            // operators not shown here. GetLoadCase(true) throws when no matching load case
            // exists.
            var context = new StabilityAnalysisContext(StabilityAnalysisType.LoadCriterion, maximumKgLoadCase.HydroModel as DirPath?, maximumKgLoadCase.GetLoadCase(true));

            context.SetAngles(angles);
            context.WindHeelingAngles = windHeelingAngles;
            context.WaterLineGridFile = maximumKgLoadCase.HydroModel?.Grids.WLines3 as FilePath?;

            context.DamageAnalysis = maximumKgLoadCase.DamageCase is not null;
            // The balancing iteration count is fixed at 50.
            context.NumberOfIterations = 50;

            context.DamageCaseCompartmentFilePath = maximumKgLoadCase.DamageCase?.Compartments as FilePath?;

            context.LargeAngleStabilityAngles = Tools.GetLargeAngleStabilityAngles(HydroModel!.Value.AnalysisSetup.IntactLargeAngleStabilityAngle,
                HydroModel.Value.AnalysisSetup.DamageLargeAngleStabilityAngle);

            context.Tolerance = maximumKgLoadCase.Tolerance;

            context.ExecuteProgressEstimator = true;
            context.Location = maximumKgLoadCase.Location;
            // Uses the balancing method of the first stability analysis model. An empty model list
            // throws.
            context.BalancingMethod = HydroModel.Value.SolverModels.StabilityAnalysisModel[0].BalancingMethod;
            GeneralAnalysisContext.SetConverganceSettingsFromHydroModel(HydroModel.Value, context);
            return context;
        }

        private string GetResultsFilePath(string ext = ".json")
        {
            var task = new MaximumKgAnalysisContext($"{GetLisFileName()}.{Foldering.DisplayName}", GetWorkingDirectory());

            // Be backwards compatible and keep the json file in top dir
            return !NamingScheme.StructuredResultsFolderNames.IsDisabled() ? Path.Combine(task.TemporaryResultsDirectoryPath, task.ContextHashCode.ToString("x8") + ext) : task.ContextFilePath;
        }

        void WriteResults(List<MaximumKgAnalysisAggregationTask.Context> aggregationContexts)
        {
            LogEnter();

            // Index 0 must hold the general results aggregation and index 1 the minimum results
            // aggregation. Fewer than two entries throws here.
            var aggregatedResults = MaximumKgAnalysisContextHashService.DeserializeAndRehash<List<MaximumKgResults>>(aggregationContexts[0].ContextFilePath);
            var aggregatedMinimumResults = MaximumKgAnalysisContextHashService.DeserializeAndRehash<List<MaximumKgAnalysisResults>>(aggregationContexts[1].ContextFilePath);

            var minimumResults = aggregatedMinimumResults.OrderBy(r => r.Azimuth).ToList();
            MinimumResults = minimumResults;

            // Intact results (null damage case) sort before damaged ones by drill condition, then
            // by damage case name, then by waterline.
            var analysisResults = aggregatedResults.OrderBy(ar => ar.LoadCase.DamageCase?.DeclaredDrillCondition).ThenBy(ar => ar.LoadCase.DamageCase?.Name).ThenBy(ar => ar.LoadCase.WaterlineZ).ToList();

            Results = analysisResults;
            MarkForSave();


            var path = GetResultsFilePath();
            MergeResults(path);

            // Touching the timestamp after merging marks the results path as freshly written.
            Directory.SetLastWriteTimeUtc(path, DateTime.UtcNow);
            LogExit();
        }

        private static void WriteCriterionResults(LisWriter lisWriter, IEnumerable<MaximumKgAnalysisResults.CriterionResult> criterionResults)
        {
            foreach (var critResult in criterionResults)
            {
                lisWriter.BeginLocation(critResult.Azimuth, critResult.WaterlineZ)
                    .WriteOutputLine("drill case", critResult.DeclaredDrillCode ?? string.Empty)
                    .WriteOutputLine("criterion name", critResult.CriterionType.ToString())
                    .WriteOutputLine("rule name", critResult.RuleName, LisWriter.AlignRight)
                    .WriteOutputLine("map name", critResult.MapName, LisWriter.AlignRight)
                    .WriteOutputLine("heel", critResult.Heel, LisWriter.AlignRight)
                    .WriteOutputLine("trim", critResult.Trim, LisWriter.AlignRight)
                    .WriteOutputLine("center of gravity", critResult.CenterOfGravityZ, LisWriter.AlignRight)
                    .WriteOutputLine("condition", critResult.ConditionType.ToString(), LisWriter.AlignRight);

                if (critResult.WindHeel is not null)
                {
                    lisWriter.WriteOutputLine("windheel", critResult.WindHeel, LisWriter.AlignRight);
                }

                if (critResult.AngleOfDownFlooding is not null)
                {
                    lisWriter.WriteOutputLine("angle of down flooding", critResult.AngleOfDownFlooding, LisWriter.AlignRight);
                }
                else
                {
                    lisWriter.WriteOutputLine("angle of down flooding", "n/a", LisWriter.AlignRight);
                }

                lisWriter.WriteOutputLine("survival state", critResult.SurvivalState.ToString())
                    .WriteOutputLine("maximum Kg", critResult.MaximumKg, LisWriter.AlignRight);

                if (critResult.ActualKg is not null)
                {
                    lisWriter.WriteOutputLine("actual Kg", critResult.ActualKg, LisWriter.AlignRight);
                }
                else
                {
                    lisWriter.WriteOutputLine("actual Kg", "n/a", LisWriter.AlignRight);
                }

                if (critResult.Draft is not null)
                {
                    lisWriter.WriteOutputLine("draft", critResult.Draft, LisWriter.AlignRight);
                }

                lisWriter.Outdent().Outdent()
                    .EndLocation();
            }
        }
        private static void WriteAggregatedCriterionResults(LisWriter lisWriter, IEnumerable<MaximumKgAnalysisResults.CriterionResult> criterionResults)
        {
            using (lisWriter.BeginTable("Criterion results"))
            {
                lisWriter.WriteHeaderLine("Case No.",
                    "Drill case",
                    "Load case name",
                    "Map name",
                    "down fl. angle",
                    "Condition check",
                    "Survival state",
                    "Act Kg",
                    "Max Kg");

                foreach (var critResult in criterionResults)
                {
                    // A 360 degree down-flooding angle is treated as absent and cleared on the
                    // result object before the row is written.
                    if (critResult.AngleOfDownFlooding != null && critResult.AngleOfDownFlooding.Value.Degrees == 360)
                    {
                        critResult.AngleOfDownFlooding = null;
                    }
                    lisWriter.WriteRowLine(critResult.CaseNumber.ToString().ToPadLeft(8),
                        (critResult.DeclaredDrillCode ?? string.Empty).ToPadLeft(15),
                        (critResult.ActualDrillCode + "_" + critResult.WaterlineZ.ToString(UnitSystem.Metric.Length)).ToPadLeft(25),
                        critResult.MapName.ToPadLeft(30),
                        (critResult.AngleOfDownFlooding is null || critResult.AngleOfDownFlooding?.Degrees == Angle.MinValue.Degrees ? "n/a" : critResult.AngleOfDownFlooding?.ToString(UnitSystem.Metric.Angle)).ToPadLeft(20),
                        critResult.ConditionType.ToString().ToPadLeft(20),
                        critResult.SurvivalState.ToString().ToPadLeft(20),
                        (critResult.ActualKg is null || critResult.ActualKg == Length.MinConstValue.Metres ? "n/a" : Math.Round((double)critResult.ActualKg, 2).ToString()).ToPadLeft(20),
                        Math.Round(critResult.MaximumKg, 2).ToString().ToPadLeft(20));
                }
            }
        }

        string GetLisFileName() => Parent.GetResourcePath(Foldering.DisplayName + Extension.Lis);

        CriterionParameterValues GetCriterionParameterValues(bool damaged)
        {
            var parameterValues = new CriterionParameterValues();

            if (damaged)
            {
                // A missing rule leaves the parameter values empty.
                DamageStabilityRule?.Value?.AddMaximumKgParameterValuesToCriterionParameters(parameterValues);
            }
            else
            {
                IntactStabilityRule?.Value?.AddMaximumKgParameterValuesToCriterionParameters(parameterValues);
            }

            return parameterValues;
        }

        #endregion

        internal enum LocalizationKeys
        {
            ErrorInAngleInterval,
            RightingArmExecutionProgress,
            HeelingMomentExecutionProgress,
            ExecutionProgress,
            ExecutionCompleted,
            IntactResults,
            DamageResults,
            ExecuteCommand,
            IntactRuleNotSet,
            DamagedRuleNotSet,
            DamagedCaseNotSet,
            MinimumCurve,
            ExecutionStarted,
            InvalidLoadCase,
            CriticalCriterion,
            CriticalDamageCase,
            LocationNotSet,
            HydroModelNotSet,
            IntactCriterionResults,
            DamageCriterionResults,
            GeneralResults,
            HeelingForceAnglesDoNotCoverGzCurveRange
        }

        public enum Tabs
        {
            GeneralStability,
            IntactStability,
            DamageStability,
            CriticalDamageCases,
        }

        public class MaxiumKgAnalysisLoadCase
        {
            private Angle azimuth;
            private Length waterlineZ;
            private Angle heel;
            private Angle trim;
            private Fraction tolerance;
            private bool platethicknesscorrection;

            public Location Location { get; set; }
            public HydroModel HydroModel { get; set; }
            public DamageCase DamageCase { get; set; }
            public Angle Azimuth
            {
                get => azimuth;
                set => azimuth = value;
            }

            public Length WaterlineZ
            {
                get => waterlineZ;
                set => waterlineZ = value;
            }

            public Angle Heel
            {
                get => heel;
                set => heel = value;
            }

            public Angle Trim
            {
                get => trim;
                set => trim = value;
            }

            public Fraction Tolerance
            {
                get => tolerance;
                set => tolerance = value;
            }

            public bool PlateThicknessCorrection
            {
                get => platethicknesscorrection;
                set => platethicknesscorrection = value;
            }

            public string Id => $"{GetNamePostFix()}";
            public string Name => $"{Location.Name} azi {Azimuth.Degrees} wl {WaterlineZ}{GetNamePostFix()}";
            public string InformationalName => $"Location: {Location.Name}, Trim: {Trim}, Heel: {Heel}, Tolerance: {Tolerance}, Waterline: {WaterlineZ}, Azimuth: {Azimuth}{GetNamePostFix()}";

            /// <summary>
            /// Maximum kg analysis cases
            /// </summary>
            /// <returns></returns>
            public LoadCase? GetLoadCase(bool throwException)
            {
                // Single throws unless the analysis setup has exactly one
                // StabilityCriterionLoadCases.
                var criterionLoadCases = HydroModel.AnalysisSetup.TrackedChildren.OfType<StabilityCriterionLoadCases>().Single();

                // Matches enabled maximum kg load cases by drill conditions, by a water depth of
                // the location, by waterline name (the waterline's ToString text) and by azimuth
                // value. SingleOrDefault throws if more than one load case matches.
                var loadCase =
                    criterionLoadCases.TrackedChildren.OfType<MaximumKgLoadCase>()
                        .Where(c => c.Enabled)
                        .SelectMany(c => c.MaximumKgLoadCaseTrack.Select(r => r.Value))
                        .SingleOrDefault(
                            lc =>
                                lc.LoadCase.DeclaredDrillCondition == DamageCase?.DeclaredDrillCondition &&
                                lc.LoadCase.ActualDrillCondition == DamageCase?.ActualDrillCondition &&
                                Location.WaterDepths.Any(wd => Equals(wd.WaterDepth, lc.LoadCase.WaterDepth)) &&
                                lc.LoadCase.WaterlineName == WaterlineZ.ToString() &&
                                lc.LoadCase.Azimuth.Value == Azimuth.Value)?.LoadCase;

                if (loadCase is null && throwException)
                {
                    var msg = Localization.Get(
                        LocalizationKeys.InvalidLoadCase, DamageCase, WaterlineZ, Azimuth);
                    throw new InvalidExecutionModelException(msg);
                }

                return loadCase;
            }
            /// <summary>
            /// Gets the load case for the intact condition
            /// </summary>
            /// <returns></returns>
            public LoadCase? GetIntactLoadCase(bool throwException)
            {
                var criterionLoadCases = HydroModel.AnalysisSetup.TrackedChildren.OfType<StabilityCriterionLoadCases>().Single();

                // Same matching as GetLoadCase, except both drill conditions must be null, so the
                // damage case is ignored.
                var loadCase = criterionLoadCases.TrackedChildren.OfType<MaximumKgLoadCase>()
                        .Where(c => c.Enabled)
                        .SelectMany(c => c.MaximumKgLoadCaseTrack.Select(r => r.Value))
                        .SingleOrDefault(
                            lc =>
                                lc.LoadCase.DeclaredDrillCondition == null &&
                                lc.LoadCase.ActualDrillCondition == null &&
                                Location.WaterDepths.Any(wd => Equals(wd.WaterDepth, lc.LoadCase.WaterDepth)) &&
                                lc.LoadCase.WaterlineName == WaterlineZ.ToString() &&
                                lc.LoadCase.Azimuth.Value == Azimuth.Value)?.LoadCase;

                if (loadCase is null && throwException)
                {
                    var msg = Localization.Get(
                        LocalizationKeys.InvalidLoadCase, DamageCase, WaterlineZ, Azimuth);
                    throw new InvalidExecutionModelException(msg);
                }

                return loadCase;
            }

            /// <summary>
            /// Intact cases get the fixed suffix "_ARD0_ARA0". Damaged cases get their declared
            /// drill condition and name.
            /// </summary>
            private string GetNamePostFix() => DamageCase == null ? "_ARD0_ARA0" : $"_{DamageCase?.DeclaredDrillCondition}_{DamageCase?.Name}";
        }
    }
}
