using OBBEBEX.One.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Message;
using GALDALOR.HydroD.Analysis.Stability;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.HydroD.JobExecution;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Concept that runs a hull strength analysis on a hydro model for one loading condition or a
    /// set of them, optionally across damage cases, and loads shear force, bending moment and
    /// torque results per cross-section position.
    /// </summary>
    [ExecutionRequiresLicence("HydroD")]
    [ConceptIndex(23)]
    [RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
    public class StrengthAnalysis : ExecutableConcept, IDataSourceProvider, IPlottableDataSourceProvider, IInputOutputFileProvider, IResultsProvider, ITabDataSourcesMap
    {
        private List<StrengthAnalysisResults> loadResults;
        private RelationalList<StrengthAnalysisRange> strengthAnalysisRanges = new RelationalList<StrengthAnalysisRange>();
        private LoadCaseDefinition loadCaseDefinition;
        private StrengthAnalysisRangeAxis strengthAnalysisRangeAxis;

        public enum Tabs
        {
            Loads
        }

        private enum LocalizationKeys
        {
            ExecuteCommand,
            NoLoadingConditionDefined,
            NoLoadCrossSectionsDefined,
            ExecutionStarted,
            ExecutionCompleted,
            ExecutionFaulted,
            CustomizedMinMaxValues,
            ExtremeShearForceResults,
            ExtremeBendingMomentResults,
            ExtremeRelativeResults,
            ShearForceMinimum,
            ShearForceMaximum,
            BendingMomentMinimum,
            BendingMomentMaximum,
            MaximumRelativeNegativeShearForce,
            MaximumRelativePositiveShearForce,
            MaximumRelativeNegativeBendingMoment,
            MaximumRelativePositiveBendingMoment
        }

        static StrengthAnalysis()
        {
            // Registers the execute command once per type, and ties its availability to
            // CanExecute.
            ConceptAction.Register<StrengthAnalysis>(LocalizationKeys.ExecuteCommand, x => x.Execute(), x => x.CanExecute(), true, null, true);
        }

        public StrengthAnalysis()
        {
        }

        public StrengthAnalysis(CompositeConcept parent, string name) : base(parent, name)
        {            
        }

        [Browsable(false)]
        [XmlIgnore]
        public List<StrengthAnalysisResults> LoadResults
        {

            get => loadResults;
            // Detaches the change handler from the old results before replacing them, so discarded
            // results no longer raise events on this concept.
            private set
            {
                if (loadResults != null)
                {
                    foreach (var r in loadResults)
                    {
                        r.PropertyChanged -= OnResultPropertyChanged;
                    }
                }
                loadResults = value;
                // A null value leaves Result as it is, while an empty list marks results
                // Unavailable. Callers that clear results with null must reset Result themselves,
                // as OnReferenceStateChanged does.
                if (loadResults != null)
                {
                    if (loadResults.Count > 0)
                    {
                        Result = Status.ResultValue.Available;
                        foreach (var r in loadResults)
                        {
                            r.PropertyChanged += OnResultPropertyChanged;
                        }
                    }
                    else
                    {
                        Result = Status.ResultValue.Unavailable;
                    }
                }
            }
        }

        #region Properties

        [DataMember]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [EnableBy(nameof(LoadCaseDefinitionIsLoadingCondition))]
        [ItemsSourceProperty(nameof(LoadingConditionList))]
        [LoadingConditionValidation]
        [RequiredReference(nameof(LoadCaseDefinition), LoadCaseDefinition.LoadingCondition)]
        [Scriptable(true)]
		public Reference<HydroD.HydroModeling.LoadingCondition> LoadingCondition { get; set; }

        [DataMember]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [EnableBy(nameof(LoadCaseDefinitionIsLoadingConditions))]
        [ItemsSourceProperty(nameof(LoadingConditionsList))]
        [LoadingConditionsValidation]
        [RequiredReference(nameof(LoadCaseDefinition), LoadCaseDefinition.LoadingConditions)]
        [Scriptable(true)]
        public Reference<HydroD.HydroModeling.LoadingConditions> LoadingConditions { get; set; }

        [DataMember]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        [ItemsSourceProperty(nameof(DamageCasesList))]
        [DamageCasesValidation]
        [Scriptable(true)]
        public Reference<DamageCases> DamageCases { get; set; }

        [NoDuplicatePositionsValidation]
        [Scriptable(true)]
        public RelationalList<StrengthAnalysisRange> StrengthAnalysisRanges => strengthAnalysisRanges;

        [DataMember]
        [LoadCrossSectionsDefinedValidation]
        [RequiredReference]
        [Scriptable(true)]
        public Reference<HydroD.HydroModeling.HydroModel> HydroModel { get; set; }

        [Browsable(false)]
        public IEnumerable<HydroD.HydroModeling.DamageCases> DamageCasesList => HydroModel.Value?.DamageCasesFolder.DamageCasesList;

        public bool HasSpecifiedHydroModel => HydroModel.Value != null;

        public bool LoadCaseDefinitionIsLoadingCondition => LoadCaseDefinition == LoadCaseDefinition.LoadingCondition;

        public bool LoadCaseDefinitionIsLoadingConditions => LoadCaseDefinition == LoadCaseDefinition.LoadingConditions;

        [Browsable(false)]
        public IEnumerable<HydroD.HydroModeling.LoadingCondition> LoadingConditionList
        {
            get
            {
                // Returns null, not an empty sequence, when no hydro model is set. Consumers of
                // the items source must accept null.
                if (HydroModel.Value == null)
                {
                    return null;
                }

                // Flattens every loading condition across all hydrostatic analyses and their
                // loading periods.
                return HydroModel.Value.HydrostaticAnalysesFolder.SelectMany(ad => ad.LoadingPeriodList).SelectMany(lp => lp.LoadingConditionList);
            }
        }

        [Browsable(false)]
        public IEnumerable<HydroD.HydroModeling.LoadingConditions> LoadingConditionsList
        {
            get
            {
                if (HydroModel.Value == null)
                {
                    return null;
                }

                return HydroModel.Value.HydrostaticAnalysesFolder.SelectMany(ad => ad.LoadingPeriodList).SelectMany(lp => lp.LoadingConditionsList);
            }
        }

        [EnableBy(nameof(HasSpecifiedHydroModel))]
        [DataMember]
        [Scriptable(true)]
        public LoadCaseDefinition LoadCaseDefinition
        {
            get => loadCaseDefinition;
            set => loadCaseDefinition = value;
        }

        [DataMember]
        [Scriptable(true)]
        public StrengthAnalysisRangeAxis StrengthAnalysisRangeAxis
        {
            get => strengthAnalysisRangeAxis;
            set => strengthAnalysisRangeAxis = value;
        }

        #endregion Properties

        #region IDataSourceProvider
        public IEnumerable<DataSource> GetDataSources()
        {
            // Yields nothing when no results have been loaded.
            foreach (var results in LoadResults ?? Enumerable.Empty<StrengthAnalysisResults>())
            {
                foreach (var dataSource in LoadCaseAnalysisDataSourceHelper.AugmentDataSources(results.DataSources, results))
                {
                    yield return dataSource;
                }
            }
        }
        
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            return null;
        }

        #endregion IDataSourceProvider

        #region IPlottableDataSourceProvider

        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            var sources = LoadResults?.SelectMany(r => r.GetPlottableDataSources());
            foreach (var dataSource in sources ?? Enumerable.Empty<DataSource>())
            {
                yield return dataSource;
            }
        }

        #endregion

        #region ResultsProvider

        IEnumerable<ResultSet> IResultsProvider.GetResults()
        {
            return LoadResults?.Select(lcr => new ResultSet(lcr, lcr.DataSources)) ?? Enumerable.Empty<ResultSet>();
        }

        #endregion ResultsProvider

        #region IInputOutputFileProvider

        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            if (LoadResults == null)
            {
                yield break;
            }
            foreach (var results in LoadResults)
            {
                yield return GetResultsFilePath(results);
            }
        }
        #endregion IInputOutputFileProvider

        /// <summary>
        /// Dependencies are other objects (hydrostatic model, cross sections definition) that change the value of the strength analysis.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<Object> GetDependencies()
        {
            yield return HydroModel.Value;
            if (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition)
            {
                yield return LoadingCondition.Value;
            }
            else if (LoadCaseDefinition == LoadCaseDefinition.LoadingConditions)
            {
                yield return LoadingConditions.Value;
            }
            // May yield null when no damage cases are selected.
            yield return DamageCases.Value;
            yield return StrengthAnalysisRangeAxis;
            if (StrengthAnalysisRangeAxis == StrengthAnalysisRangeAxis.Custom)
            {
                foreach (var range in StrengthAnalysisRanges)
                {
                    yield return range.Position;
                    yield return range.CustomMinShearForce;
                    yield return range.CustomMaxShearForce;
                    yield return range.CustomMinBendingMoment;
                    yield return range.CustomMaxBendingMoment;
                    yield return range.CustomMinStillWaterTorque;
                    yield return range.CustomMaxStillWaterTorque;
                }
            }
        }

        protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException=true)
        {
            task = null;
            context = null;

            // When the analysis cannot run, task and context stay null and nothing is built.
            if (!CanExecute(throwException))
            {
                return;
            }

            var compositeTask = new CompositeMessageTask();
            var compositeContext = new CompositeMessageContext<StrengthAnalysisContext>();

            // A single loading condition builds one intact subtask with no damage case and no
            // per-damage-case tab grouping.
            if (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition)
            {
                var lc = LoadingCondition.Value;
                BuildExecutionModel(compositeTask, compositeContext, lc);
            }
            else if (LoadCaseDefinition == LoadCaseDefinition.LoadingConditions)
            {
                var lcs = LoadingConditions.Value;

                var lcsExecutionContexts = new List<StrengthAnalysisContext>();
                var lcsDataSources = new List<DataSource>();

                var dcs = DamageCases.Value;
                // With no damage cases selected, the sequence holds a single null, so the loop
                // still runs once and produces intact-only results.
                foreach (DamageCase dc in dcs?.DamageCaseList ?? new DamageCase[] { null })
                {
                    var intactExecutionContexts = new List<StrengthAnalysisContext>();
                    var intactDataSources = new List<DataSource>();

                    var dcExecutionContexts = new List<StrengthAnalysisContext>();
                    var dcDataSources = new List<DataSource>();

                    foreach (HydroD.HydroModeling.LoadingCondition lc in lcs.LoadingConditionList)
                    {
                        var htdgDir = GetResultsDirectory();
                        // Result file name per damage case and loading condition, for example
                        // FileNameWithoutExtension + "_DC1" + "_lc-" + "12" + "_" + FileExtension.
                        // The damage case part is dropped when there is no case or its name is
                        // blank. The load group id is formatted invariantly so the name does not
                        // depend on the culture.
                        var htdgFile = string.Concat(StrengthAnalysisResults.FileNameWithoutExtension,
                                (dc != null && !string.IsNullOrWhiteSpace(dc.Name) ? "_" + dc.Name : null),
                                "_lc-",
                                lc.LoadGroup.Id.ToString(CultureInfo.InvariantCulture),
                                "_",
                                StrengthAnalysisResults.FileExtension);

                        var htdgPath = Path.Combine(htdgDir, htdgFile);
                        var strengthAnalysisContext = default(StrengthAnalysisContext);

                        var intactTask = StrengthAnalysisTask.CreateIntactStabilityTask(htdgPath, lc, LoadingConditionsTask.CreateDamageCase(dc),
                            StrengthAnalysisRanges.Select(c => c.Position).ToNewList(),
                            StrengthAnalysisRanges.Select(c => c.CustomMinShearForce).ToNewList(),
                            StrengthAnalysisRanges.Select(c => c.CustomMaxShearForce).ToNewList(),
                            StrengthAnalysisRanges.Select(c => c.CustomMinBendingMoment).ToNewList(),
                            StrengthAnalysisRanges.Select(c => c.CustomMaxBendingMoment).ToNewList(),
                            StrengthAnalysisRanges.Select(c => c.CustomMinStillWaterTorque).ToNewList(),
                            StrengthAnalysisRanges.Select(c => c.CustomMaxStillWaterTorque).ToNewList(),
                            out strengthAnalysisContext);

                        intactTask.Settings.SetStrengthAnalysisRangeAxis(StrengthAnalysisRangeAxis);

                        intactExecutionContexts.Add(strengthAnalysisContext);
                        // Built from every intact context collected so far for this damage case,
                        // including the one just added.
                        var intactPlottableDataSources = intactExecutionContexts.SelectMany(c => c.DataSources).ToList();
                        intactDataSources.AddRange(LoadingConditionsTask.CreateTabData(intactPlottableDataSources));

                        var intactTabsDataSources = new TabbedPlottableObjectSources(strengthAnalysisContext, "LoadCrossSection", intactPlottableDataSources);
                        intactDataSources.AddRange(intactTabsDataSources.DataSources);

                        compositeContext.AddSubcontext(strengthAnalysisContext);
                        compositeTask.AddSubtask(intactTask);
                    }

                    // The intact contexts of this damage case become its contexts and are also
                    // added to the overall list for the loading conditions.
                    dcExecutionContexts.AddRange(intactExecutionContexts);
                    dcDataSources.Add(new DataSource("Strength analysis", "Intact", "Intact", intactDataSources));

                    lcsExecutionContexts.AddRange(dcExecutionContexts);

                    var dcContext = new StrengthAnalysisContext(dcExecutionContexts);
                    var dcPlottableDataSources = dcExecutionContexts.SelectMany(c => c.DataSources).ToList();
                    dcDataSources.AddRange(LoadingConditionsTask.CreateTabData(dcPlottableDataSources));

                    var dcTabsDataSources = new TabbedPlottableObjectSources(dcContext, "LoadCrossSection", dcPlottableDataSources);
                    dcDataSources.AddRange(dcTabsDataSources.DataSources);
                    // Grouped under the damage case name, or under a generic title when running
                    // without damage cases.
                    lcsDataSources.Add(new DataSource("Strength analysis", dc?.Name ?? "Analysis results", null, dcDataSources));
                }

                var dataSources = new List<DataSource>()
                {
                    new DataSource("Strength analysis", "Load cases", "Load cases", lcsDataSources)
                };

                // Adds one set of tabs for each cross-section position.
                foreach (var range in StrengthAnalysisRanges)
                {
                    var tabs = LoadingConditionsTask.CreateTabs(range.Position);
                    compositeContext.AddTabs(tabs);
                }

                compositeContext.AddTabData(dataSources);
            }

            // Builds the extreme-value tables for every range, keyed by the range object itself.
            // Every range therefore needs to be a distinct instance, or ToDictionary throws.
            compositeContext.AddTabData(StrengthAnalysisRanges.Select(range =>
           {
               var dataSources = new List<DataSource>
               {
                   new DataSource(ExtremeLoadCasesTableDataTask.ExtremeResultsTitle, LocalizedString.Get(LocalizationKeys.ExtremeShearForceResults), LocalizedString.Get(LocalizationKeys.ExtremeShearForceResults), new ExtremeLoadCasesTableDataTask(range).SelfCheckedDataSources),
                   new DataSource(ExtremeLoadCasesTableDataTask.ExtremeResultsTitle, LocalizedString.Get(LocalizationKeys.ExtremeBendingMomentResults), LocalizedString.Get(LocalizationKeys.ExtremeBendingMomentResults), new ExtremeLoadCasesTableDataTask(range).SelfCheckedDataSources),
                   new DataSource(ExtremeLoadCasesTableDataTask.ExtremeResultsTitle, LocalizedString.Get(LocalizationKeys.ExtremeRelativeResults), LocalizedString.Get(LocalizationKeys.ExtremeRelativeResults), new ExtremeLoadCasesTableDataTask(range).SelfCheckedDataSources)
               };

               dataSources.AddRange(new ExtremeLoadCasesTableDataTask(range).SelfCheckedDataSources);
               return new KeyValuePair<object, IList<DataSource>>(range, dataSources);
           }).ToDictionary(x => x.Key, x => x.Value));

            var outputFolder = GetResultsDirectory();
            // Expected outputs are the file of every loaded result plus the main results file, so
            // existing result files are also tracked when the analysis runs again.
            var outputFiles = (LoadResults ?? Enumerable.Empty<StrengthAnalysisResults>()).Select(GetResultsFilePath).Concat(new[] { GetResultsFilePath() }).ToArray();

            // Reached only after CanExecute passed, so the hydro model is assumed to be set here.
            var hydroFile = HydroModel.Value.HydroDataFilePath;

            task = new StrengthAnalysisTask(outputFolder, outputFiles, hydroFile, LoadCaseDefinition, compositeTask);
            context = compositeContext;
        }

        /// <summary>
        /// Builds and registers a single strength subtask and its context for one loading
        /// condition. The damage case is optional.
        /// </summary>
        private void BuildExecutionModel(CompositeMessageTask compositeTask, CompositeMessageContext<StrengthAnalysisContext> compositeContext, HydroD.HydroModeling.LoadingCondition lc, DamageCase dc = null)
        {
            var htdgDir = GetResultsDirectory();
            // Same naming scheme as the multi-condition branch. Here the load group id uses the
            // current culture, and an empty string stands in when there is no damage case name.
            var htdgFile = $"{StrengthAnalysisResults.FileNameWithoutExtension}{(dc != null && !string.IsNullOrWhiteSpace(dc.Name) ? $"_{dc.Name}" : "")}_lc-{lc.LoadGroup.Id}_{StrengthAnalysisResults.FileExtension}";
            var htdgPath = Path.Combine(htdgDir, htdgFile);
            
            var task = StrengthAnalysisTask.CreateIntactStabilityTask(htdgPath, lc, LoadingConditionsTask.CreateDamageCase(dc),
                StrengthAnalysisRanges.Select(c => c.Position).ToNewList(),
                StrengthAnalysisRanges.Select(c => c.CustomMinShearForce).ToNewList(),
                StrengthAnalysisRanges.Select(c => c.CustomMaxShearForce).ToNewList(),
                StrengthAnalysisRanges.Select(c => c.CustomMinBendingMoment).ToNewList(),
                StrengthAnalysisRanges.Select(c => c.CustomMaxBendingMoment).ToNewList(),
                StrengthAnalysisRanges.Select(c => c.CustomMinStillWaterTorque).ToNewList(),
                StrengthAnalysisRanges.Select(c => c.CustomMaxStillWaterTorque).ToNewList(),
                out StrengthAnalysisContext context);

            task.Settings.SetStrengthAnalysisRangeAxis(StrengthAnalysisRangeAxis);

            compositeContext.AddSubcontext(context);
            compositeTask.AddSubtask(task);
        }

        private string GetResultsFilePath(StrengthAnalysisResults resultSet)
        {
            return GetResultsDirectory().CombineWith(resultSet.FilePath);
        }

        private string GetResultsFilePath()
        {
            var filename = base.FileName;
            // Appends the results extension only if the concept file name does not already end
            // with it, so the extension is never doubled.
            if (!filename.EndsWith(StrengthAnalysisResults.FileExtension))
            {
                filename += StrengthAnalysisResults.FileExtension;
            }

            return GetResultsDirectory().CombineWith(filename);
        }

        private void UpdateExtremeResults(IEnumerable<StrengthAnalysisResults> loadCaseResults)
        {
        }

        public override bool CanExecute()
        {
            bool result;
            return IsCommonCanExecute(out result) && result;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            // Clears results, execution state and Result before reloading from disk. The setter
            // alone does not reset Result when given null.
            LoadResults = null;
            ExecutionStarted = false;
            // The range change handler is detached while outputs are reset and reloaded, so that
            // reload does not trigger another reset. Removing it before adding it back keeps at
            // most one subscription.
            StrengthAnalysisRanges.ChildChanged -= OnStrengthAnalysisRangeChanged;
            Result = null;

            ResetAnalysisOutputs();
            LoadResultsFromFile();

            StrengthAnalysisRanges.ChildChanged += OnStrengthAnalysisRangeChanged;
        }

        private void OnStrengthAnalysisRangeChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Notifications without a sender are ignored.
            if (sender == null)
            {
                return;
            }

            ResetAnalysisOutputs();

            // Stores the current hash after a range edit, so the tracker sees the new range
            // settings.
            DependencyTracker.SetDependencyHash(DependencyHash);
        }

        private bool IsRelevantLoadCrossSections(object changeable)
        {
            return true;
        }

        private void OnHydroModelChanged(Reference<HydroD.HydroModeling.HydroModel> oldValue, Reference<HydroD.HydroModeling.HydroModel> newValue)
        {
            // Moves dependency tracking from the old hydro model to the new one.
            DependencyTracker.RemoveDependency(oldValue.Value, newValue.Value);
            DependencyTracker.SetDependencyHash(newValue.Value);
        }

        protected override long ComputeContextHashCode(object context)
        {
            long hashCode;
            if (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition)
            {
                // Sums of ids are used, so the hash does not depend on the order of the loading
                // conditions or damage cases.
                hashCode = LoadingCondition.Value.Id;
            }
            else if (LoadCaseDefinition == LoadCaseDefinition.LoadingConditions)
            {
                hashCode = LoadingConditions.Value.LoadingConditionList.Aggregate(0L, (current, lc) => current + lc.Id);
            }
            else
            {
                hashCode = 0;
            }

            var damageCasesHash = DamageCases.Value?.DamageCaseList.Aggregate(0L, (current, dc) => current + dc.Id) ?? 0L;
            // Combines the two values with a multiplier, for example a loading condition sum of 10
            // and a damage case sum of 5 give 10*1969+5 = 19695. Long arithmetic wraps on overflow
            // in the default unchecked context.
            hashCode = hashCode * 1969 + damageCasesHash;
            
            foreach (var range in StrengthAnalysisRanges)
            {
                int id;
                // A position linked to another concept adds that concept's id, so re-linking a
                // position changes the hash even when its value stays the same. Unlinked positions
                // add 0.
                if (range.Position.Quantity is LinkedQuantity lq)
                {
                    id = (lq.LinkTarget == null) ? 0 : ((HydroConcept)lq.LinkTarget).Id;
                }
                else
                {
                    id = 0;
                }

                hashCode += id;
                // Each range value is folded in with its own multiplier, so the order of the
                // ranges and of the fields affects the hash.
                hashCode = (hashCode * 611) + range.Position.Value.GetHashCode();
                hashCode = (hashCode * 601) + range.CustomMinShearForce.Value.GetHashCode();
                hashCode = (hashCode * 599) + range.CustomMaxShearForce.Value.GetHashCode();
                hashCode = (hashCode * 601) + range.CustomMinBendingMoment.Value.GetHashCode();
                hashCode = (hashCode * 599) + range.CustomMaxBendingMoment.Value.GetHashCode();
                hashCode = (hashCode * 601) + range.CustomMinStillWaterTorque.Value.GetHashCode();
                hashCode = (hashCode * 599) + range.CustomMaxStillWaterTorque.Value.GetHashCode();
            }

            hashCode = (hashCode * 593) + StrengthAnalysisRangeAxis.GetHashCode();

            if (HydroModel.Value != null)
            {
                var hydrodynamicLoadsAnalysesFolder = HydroModel.Value.HydrodynamicLoadsAnalysesFolder;
                // The aggregate is seeded with the running hash, so this step adds that hash once
                // more plus the frequency ids. For example, h = 100 with frequency ids 1 and 2
                // gives 100 + (100+1+2) = 203. A missing folder adds 0.
                hashCode += hydrodynamicLoadsAnalysesFolder?.FrequencyList.Aggregate(
                                    hashCode,
                                    (accumulator, frequency) => accumulator + frequency.Id) ?? 0;


                var draughtPerturbationsAnalysesFolder = HydroModel.Value.DraughtPerturbationsAnalysesFolder;
                hashCode += draughtPerturbationsAnalysesFolder?.FrequencyList.Aggregate(
                                    hashCode,
                                    (accumulator, frequency) => accumulator + frequency.Id) ?? 0;
            }

            return hashCode;
        }

        protected override void UpdateCore(CancellationToken ct)
        {
            // Fails when results were never loaded. A null value here means the execution produced
            // nothing to read.
            var loadCaseResults = LoadResults;
            if (loadCaseResults == null)
            {
                throw new StructureException(Messages.EXECUTION_GENERIC_FAILED);
            }
            UpdateExtremeResults(loadCaseResults);
        }

        protected override void ExecutionCompleted(object context)
        {
            // Only a composite context of strength contexts can be turned into results. Any other
            // context is reported as a failed start.
            if (context is CompositeMessageContext<StrengthAnalysisContext> compositeContext)
            {
                var stabilityResults = new List<StrengthAnalysisResults>();
                foreach (var subcontext in compositeContext.SubContexts)
                {
                    // Every subcontext becomes one result object, backed by its own file in the
                    // results directory.
                    var htdgPath = GetResultsDirectory().CombineWith(subcontext.FilePath);
                    var result = new StrengthAnalysisResults(htdgPath);
                    var htdgRelativePath = RelativeProjectPath(htdgPath);
                    foreach (var datasource in subcontext.DataSources)
                    {
                        // Tab-only data sources exist just for display and are not stored in the
                        // results.
                        if (!datasource.IsTabDataSource)
                        {
                            // Stores the project-relative path, so the results stay valid when the
                            // project folder moves.
                            result.AddResult(new[] { datasource.Path }, datasource.Title, datasource.Role, htdgRelativePath);
                        }
                    }
                    stabilityResults.Add(result);
                }

                LoadResults = stabilityResults;
            }
            else
            {
                JobExecutionException.ThrowAsFailedStart(
                    "Hull girder results were not generated because of internal error. Invalid context: expecting {0}, found {1}. Execution object type: {2}.",
                    nameof(CompositeMessageContext<StrengthAnalysisContext>),
                    context.GetType().Name,
                    this.GetType().Name);
            }
        }

        protected override void LoadResultsFromFile()
        {
            // Results are read back from the main results file, not from the files of each
            // subtask.
            var htdgPath = GetResultsFilePath();
            if (FileExists(htdgPath))
            {
                var baseDirectory = System.IO.Path.GetDirectoryName(htdgPath);
                var results = new List<StrengthAnalysisResults>();
                foreach (var asset in new AnalysisResultReader().Read(htdgPath))
                {
                    // Only load case, stress and busy-berth assets are turned into results. Other
                    // assets in the file are skipped.
                    if (asset.Name != AnalysisAssets.LoadCaseResultsAssetName &&
                        asset.Name != AnalysisAssets.LoadCaseResultsStressAssetName &&
                        asset.Name != AnalysisAssets.BusyBerthResultsAssetName)
                    {
                        continue;
                    }

                    results.Add(new StrengthAnalysisResults(asset.Content));
                }
                // A file with no matching assets gives an empty list, which marks results
                // Unavailable. A missing file sets null, which leaves Result unchanged.
                LoadResults = results.ToList();
            }
            else
            {
                LoadResults = null;
            }
        }
    }
}
