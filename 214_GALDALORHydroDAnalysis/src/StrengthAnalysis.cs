/*
 * Sets up and runs a hull strength analysis of a hydro model. It gathers shear force and bending
 * moment results at load cross sections for either one loading condition or a set of loading
 * conditions, each set optionally combined with damage cases. GetExecutionModel pairs one
 * StrengthAnalysisContext with one StrengthAnalysisTask per load case. ExecutionCompleted turns
 * every context into a named result set, adds range limits and extremes through
 * UpdateExtremeResults, and writes the list to a JSON file. LoadResultsFromFile reads that file
 * back into LoadResults, the shared state that the data source, results and output file members
 * read, and UpdateCore recomputes the extremes on it.
 */
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Stability;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;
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
    /// LoadResults is null until a run completes or a results file is read, and every provider
    /// member treats null as having no results.
    /// </summary>
    [ExecutionRequiresLicence("HydroD")]
    [ConceptIndex(23)]
    [RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
    public class StrengthAnalysis : ExecutableConcept, IDataSourceProvider, IPlottableDataSourceProvider, IInputOutputFileProvider, IResultsProvider, ITabDataSourcesMap
    {
        /// <summary>
        /// Set by ExecutionCompleted and LoadResultsFromFile and cleared by
        /// OnReferenceStateChanged, so it mirrors the results file rather than the saved concept.
        /// </summary>
        private List<StrengthAnalysisResults> loadResults;
        /// <summary>
        /// Created on first access by the StrengthAnalysisRanges getter and owned by this concept.
        /// </summary>
        private RelationalList<StrengthAnalysisRange> strengthAnalysisRanges;
        private LoadCaseDefinition loadCaseDefinition;
        private StrengthAnalysisRangeAxis strengthAnalysisRangeAxis;

        /// <summary>
        /// GetDataSourcesByTab parses the tab id against these names, so the tab id must equal
        /// "Loads".
        /// </summary>
        public enum Tabs
        {
            Loads
        }

        /// <summary>
        /// Keys for the command, exception and extreme result texts, resolved through Register,
        /// ConceptException and GetLocalizedString.
        /// </summary>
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
            // Registered once per type in the static constructor, so the Execute command exists
            // before any instance and is enabled only while CanExecute returns true.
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
            private set => loadResults = value;
        }

        #region Properties

        /// <summary>
        /// Used only when LoadCaseDefinition is LoadingCondition, chosen from the LoadingCondition
        /// descendants of the selected hydro model.
        /// </summary>
        [DataMember]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [EnableBy(nameof(LoadCaseDefinitionIsLoadingCondition))]
        [ItemsSourceProperty(nameof(LoadingConditionList))]
        [LoadingConditionValidation]
        [RequiredReference(nameof(LoadCaseDefinition), LoadCaseDefinition.LoadingCondition)]
        [Scriptable(true)]
		public Reference<HydroD.HydroModeling.LoadingCondition> LoadingCondition { get; set; }

        /// <summary>
        /// Used only when LoadCaseDefinition is LoadingConditions, and then every condition it
        /// returns is run, once per damage case.
        /// </summary>
        [DataMember]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [EnableBy(nameof(LoadCaseDefinitionIsLoadingConditions))]
        [ItemsSourceProperty(nameof(LoadingConditionsList))]
        [LoadingConditionsValidation]
        [RequiredReference(nameof(LoadCaseDefinition), LoadCaseDefinition.LoadingConditions)]
        [Scriptable(true)]
        public Reference<HydroD.HydroModeling.LoadingConditions> LoadingConditions { get; set; }

        /// <summary>
        /// Optional; read only in LoadingConditions mode, where a null reference gives one intact
        /// run per loading condition.
        /// </summary>
        [DataMember]
        [ValidParent(nameof(HydroModel))]
        [DependsOn(nameof(HydroModel))]
        [EnableBy(nameof(HasSpecifiedHydroModel))]
        [ItemsSourceProperty(nameof(DamageCasesList))]
        [DamageCasesValidation]
        [Scriptable(true)]
        public Reference<DamageCases> DamageCases { get; set; }

        /// <summary>
        /// Each range gives the shear force and bending moment limits for the sections at its
        /// position, matched in UpdateExtremeResults within 1e-6 m along the chosen axis.
        /// </summary>
        [NoDuplicatePositionsValidation]
        [Scriptable(true)]
        public RelationalList<StrengthAnalysisRange> StrengthAnalysisRanges => strengthAnalysisRanges ??= new RelationalList<StrengthAnalysisRange>(this, nameof(StrengthAnalysisRanges));

        [DataMember]
        [LoadCrossSectionsDefinedValidation]
        [RequiredReference]
        [Scriptable(true)]
        public Reference<HydroD.HydroModeling.HydroModel> HydroModel { get; set; }

        /// <summary>
        /// Null rather than empty when no hydro model is selected.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<HydroD.HydroModeling.DamageCases> DamageCasesList => HydroModel.Value?.GetDescendants<HydroD.HydroModeling.DamageCases>();

        public bool HasSpecifiedHydroModel => HydroModel.Value != null;

        public bool LoadCaseDefinitionIsLoadingCondition => LoadCaseDefinition == LoadCaseDefinition.LoadingCondition;

        public bool LoadCaseDefinitionIsLoadingConditions => LoadCaseDefinition == LoadCaseDefinition.LoadingConditions;

        [Browsable(false)]
        public IEnumerable<HydroD.HydroModeling.LoadingCondition> LoadingConditionList
        {
            get
            {
                // Null, not an empty sequence, when no hydro model is selected.
                if (HydroModel.Value == null)
                {
                    return null;
                }

                return HydroModel.Value.GetDescendants<HydroD.HydroModeling.LoadingCondition>();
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

                return HydroModel.Value.GetDescendants<HydroD.HydroModeling.LoadingConditions>();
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
        /// <summary>
        /// One data source per result set, named by its ResultSetId, titled by its load case name
        /// and listing its section results.
        /// </summary>
        public IEnumerable<DataSource> GetDataSources()
        {
            foreach (var results in LoadResults ?? Enumerable.Empty<StrengthAnalysisResults>())
            {
                yield return new DataSource { Name = results.Name, Title = results.InformationalName, Items = results.LoadCrossSectionResults };
            }
        }
        
        /// <summary>
        /// Returns null for any tab other than Loads and when no result set has that title; with
        /// several sets sharing a load case name the first one wins.
        /// </summary>
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            // The loads of the result set shown (titled by its load case) on the Loads tab.
            return Enum.TryParse(tabId, out Tabs tab) && tab == Tabs.Loads ? GetDataSources().FirstOrDefault(d => d.Title == resultSet) : null;
        }

        #endregion IDataSourceProvider

        #region IPlottableDataSourceProvider

        /// <summary>
        /// Yields the same sources as GetDataSources.
        /// </summary>
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            var sources = GetDataSources();
            foreach (var dataSource in sources ?? Enumerable.Empty<DataSource>())
            {
                yield return dataSource;
            }
        }

        #endregion

        #region ResultsProvider

        /// <summary>
        /// Each result set is labelled with its load case name, and the sequence is empty while no
        /// results are held.
        /// </summary>
        IEnumerable<ResultSet> IResultsProvider.GetResults()
        {
            return LoadResults?.Select(lcr => new ResultSet(lcr, lcr.InformationalName)) ?? Enumerable.Empty<ResultSet>();
        }

        #endregion ResultsProvider

        #region IInputOutputFileProvider

        public IEnumerable<string> GetInputFiles()
        {
            // The analysis reads no input files.
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            // The results file is reported only once results are held; note that
            // GetResultsFilePath creates the folder as a side effect.
            if (LoadResults == null)
            {
                yield break;
            }
            yield return GetResultsFilePath();
        }
        #endregion IInputOutputFileProvider

        /// <summary>
        /// Dependencies are other objects (hydrostatic model, cross sections definition) that change the value of the strength analysis.
        /// </summary>
        /// <returns></returns>
        protected new IEnumerable<Object> GetDependencies()
        {
            // Yields the selected model, the loading condition or conditions of the active mode,
            // the damage cases and the axis, in that order.
            yield return HydroModel.Value;
            if (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition)
            {
                yield return LoadingCondition.Value;
            }
            else if (LoadCaseDefinition == LoadCaseDefinition.LoadingConditions)
            {
                yield return LoadingConditions.Value;
            }
            yield return DamageCases.Value;
            yield return StrengthAnalysisRangeAxis;
            // Range values count only with a custom axis.
            if (StrengthAnalysisRangeAxis == StrengthAnalysisRangeAxis.Custom)
            {
                foreach (var range in StrengthAnalysisRanges)
                {
                    yield return range.Position;
                    yield return range.MinShearForce;
                    yield return range.MaxShearForce;
                    yield return range.MinBendingMoment;
                    yield return range.MaxBendingMoment;
                }
            }
        }

        /// <summary>
        /// Builds one composite task and one composite context; every subtask is added together
        /// with its context, so context n belongs to subtask n.
        /// </summary>
        protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException=true)
        {
            var compositeTask = new CompositeExecutableTask();
            var compositeContext = new CompositeMessageContext<StrengthAnalysisContext>();
            task = compositeTask;
            context = compositeContext;

            // When the analysis cannot run, the task has no subtasks.
            if (!CanExecute())
            {
                if (throwException)
                {
                    throw new ConceptException(this, LocalizationKeys.NoLoadingConditionDefined);
                }
                return;
            }

            // A single loading condition builds one intact subtask with no damage case.
            if (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition)
            {
                BuildExecutionModel(compositeTask, compositeContext, LoadingCondition.Value);
            }
            else if (LoadCaseDefinition == LoadCaseDefinition.LoadingConditions)
            {
                // A missing damage case list becomes a single null entry, giving intact runs.
                // Damage cases form the outer loop, so cases A and B with conditions LC1 and LC2
                // give the order A_LC1, A_LC2, B_LC1, B_LC2.
                foreach (DamageCase dc in DamageCases.Value?.GetDamageCases() ?? new DamageCase[] { null })
                {
                    foreach (HydroD.HydroModeling.LoadingCondition lc in LoadingConditions.Value.GetLoadingConditions())
                    {
                        BuildExecutionModel(compositeTask, compositeContext, lc, dc);
                    }
                }
            }
        }

        /// <summary>
        /// For damage case "Flooded" and loading condition "Full" the ResultSetId is
        /// "Flooded_Full"; with no damage case it is "Full". The cross sections are the direct
        /// LoadCrossSections children of the hydro model.
        /// </summary>
        private void BuildExecutionModel(CompositeExecutableTask compositeTask, CompositeMessageContext<StrengthAnalysisContext> compositeContext, HydroD.HydroModeling.LoadingCondition lc, DamageCase dc = null)
        {
            // Result set per damage case and loading condition, the damage case part dropped when there is no case
            // or its name is blank.
            var context = new StrengthAnalysisContext
            {
                LoadCase = lc.CreateLoadCase(true, dc),
                LoadingCondition = lc,
                DamageCase = dc,
                CrossSections = HydroModel.Value.GetChildren().OfType<LoadCrossSections>().ToList(),
                ResultSetId = $"{(dc != null && !string.IsNullOrWhiteSpace(dc.Name) ? $"{dc.Name}_" : "")}{lc.Name}"
            };

            compositeContext.Add(context);
            compositeTask.AddSubTask(new StrengthAnalysisTask());
        }

        /// <summary>
        /// Creates the concept's folder on every call, also when only reading. A concept named
        /// "SA1" gives "SA1.strength.json" there.
        /// </summary>
        private string GetResultsFilePath()
        {
            Directory.CreateDirectory(GetPhysicalPath());
            return Path.Combine(GetPhysicalPath(), Name + ".strength.json");
        }

        /// <summary>
        /// Gives each section the limits of the range at its position (along the range axis) and each result set its extreme
        /// shear forces and bending moments, and the largest of them relative to their limits (above 1 where a limit is exceeded).
        /// </summary>
        private void UpdateExtremeResults(IEnumerable<StrengthAnalysisResults> loadCaseResults)
        {
            foreach (var results in loadCaseResults)
            {
                var sections = results.LoadCrossSectionResults;
                foreach (var r in sections)
                {
                    // The range axis picks the section coordinate to match; any other axis value,
                    // Custom included, uses r.Position.
                    var position = StrengthAnalysisRangeAxis switch { StrengthAnalysisRangeAxis.AxisX => r.PositionX, StrengthAnalysisRangeAxis.AxisY => r.PositionY, StrengthAnalysisRangeAxis.AxisZ => r.PositionZ, _ => r.Position };
                    // Positions are compared in metres, and the first range within 1e-6 m is used.
                    var range = StrengthAnalysisRanges.FirstOrDefault(x => Math.Abs(x.Position.ConvertTo(Length.Metre) - position.ConvertTo(Length.Metre)) < 1e-6);
                    (r.MinShearForce, r.MaxShearForce, r.MinBendingMoment, r.MaxBendingMoment) = range == null ? default : (range.MinShearForce, range.MaxShearForce, range.MinBendingMoment, range.MaxBendingMoment);
                }
                // First would throw on an empty list, so a result set with no sections gets no new
                // extremes and keeps any extreme lists it already had.
                if (sections.Count == 0)
                    continue;
                // Orders the sections by the given value and takes the first, the smallest or
                // largest. OrderBy is stable, so on ties the earliest section wins, and the result
                // carries that section's coordinates and value.
                T Extreme<T, TValue>(LocalizationKeys key, Func<LoadCrossSectionResult, TValue> value, bool max) where T : StrengthAnalysisExtremeResult<TValue>, new() where TValue : IQuantity
                {
                    var r = (max ? sections.OrderByDescending(value) : sections.OrderBy(value)).First();
                    return new T { Description = this.GetLocalizedString(key), X = r.PositionX, Y = r.PositionY, Z = r.PositionZ, Value = value(r) };
                }
                // The load over its limit of the same sign (0 where the section has no such limit).
                double Relative(double load, double limit) => limit != 0 && Math.Sign(load) == Math.Sign(limit) ? load / limit : 0;
                results.ExtremeShearForceResults = new List<StrengthAnalysisExtremeShearForceResult> { Extreme<StrengthAnalysisExtremeShearForceResult, Force>(LocalizationKeys.ShearForceMinimum, r => r.TotalForceZ, false), Extreme<StrengthAnalysisExtremeShearForceResult, Force>(LocalizationKeys.ShearForceMaximum, r => r.TotalForceZ, true) };
                results.ExtremeBendingMomentResults = new List<StrengthAnalysisExtremeBendingMomentResult> { Extreme<StrengthAnalysisExtremeBendingMomentResult, Torque>(LocalizationKeys.BendingMomentMinimum, r => r.TotalMomentY, false), Extreme<StrengthAnalysisExtremeBendingMomentResult, Torque>(LocalizationKeys.BendingMomentMaximum, r => r.TotalMomentY, true) };
                // All four entries take the maximum ratio. A shear force of -8 MN with a minimum
                // limit of -10 MN gives 0.8, while +5 MN against that same limit has the opposite
                // sign and gives 0.
                results.ExtremeRelativeResults = new List<StrengthAnalysisExtremeRelativeResult>
                {
                    Extreme<StrengthAnalysisExtremeRelativeResult, Fraction>(LocalizationKeys.MaximumRelativeNegativeShearForce, r => Relative(r.TotalForceZ.ConvertTo(Force.Newton), r.MinShearForce.ConvertTo(Force.Newton)), true),
                    Extreme<StrengthAnalysisExtremeRelativeResult, Fraction>(LocalizationKeys.MaximumRelativePositiveShearForce, r => Relative(r.TotalForceZ.ConvertTo(Force.Newton), r.MaxShearForce.ConvertTo(Force.Newton)), true),
                    Extreme<StrengthAnalysisExtremeRelativeResult, Fraction>(LocalizationKeys.MaximumRelativeNegativeBendingMoment, r => Relative(r.TotalMomentY.ConvertTo(Torque.NewtonMetre), r.MinBendingMoment.ConvertTo(Torque.NewtonMetre)), true),
                    Extreme<StrengthAnalysisExtremeRelativeResult, Fraction>(LocalizationKeys.MaximumRelativePositiveBendingMoment, r => Relative(r.TotalMomentY.ConvertTo(Torque.NewtonMetre), r.MaxBendingMoment.ConvertTo(Torque.NewtonMetre)), true)
                };
            }
        }

        public override bool CanExecute()
        {
            // In LoadingConditions mode the damage cases may be unset, and any other
            // LoadCaseDefinition value cannot run.
            return HydroModel.Value != null && (LoadCaseDefinition == LoadCaseDefinition.LoadingCondition ? LoadingCondition.Value != null
                : LoadCaseDefinition == LoadCaseDefinition.LoadingConditions && LoadingConditions.Value != null);
        }

        /// <summary>
        /// Drops the results held in memory and reloads them from the file, so results written
        /// earlier come back if the file still exists.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            LoadResults = null;
            LoadResultsFromFile();
        }

        private bool IsRelevantLoadCrossSections(object changeable)
        {
            return true;
        }

        protected override long ComputeContextHashCode(object context)
        {
            // The load cases and sections of the run (the order of the loading conditions and damage cases counts).
            return ((IEnumerable<StrengthAnalysisContext>)context).Aggregate(17L, (hash, c) => hash * 31
                + $"{c.ResultSetId}|{c.LoadCase.WaterlineZ.Value}|{string.Join(";", c.CrossSections.SelectMany(s => s.GenerateDistinctLoadCrossSections()).Select(p => p.X.Value))}".GetHashCode());
        }

        /// <summary>
        /// Recomputes limits and extremes on the held results, so a run must have completed or a
        /// results file must have been read first.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct)
        {
            var loadCaseResults = LoadResults;
            if (loadCaseResults == null)
            {
                throw new ConceptException(this, LocalizationKeys.ExecutionFaulted);
            }
            UpdateExtremeResults(loadCaseResults);
        }

        protected override void ExecutionCompleted(object context)
        {
            if (context is CompositeMessageContext<StrengthAnalysisContext> compositeContext)
            {
                // Every subcontext becomes one result set, all of them kept in the results file.
                LoadResults = compositeContext.Select(c => { c.Results.Name = c.ResultSetId; c.Results.InformationalName = c.LoadCase.Name; return c.Results; }).ToList();
                // The extremes are computed before writing, so the results file stores them along
                // with the section results.
                UpdateExtremeResults(LoadResults);
                // File.Create replaces any earlier results file, and the stream is disposed when
                // the block ends.
                using var stream = File.Create(GetResultsFilePath());
                System.Text.Json.JsonSerializer.Serialize(stream, LoadResults, MaximumKgAnalysis.ResultsFileOptions);
            }
            else
            {
                // Any other context type is reported with the expected and found type names
                // instead of writing results.
                throw new InvalidOperationException(string.Format(
                    "Hull girder results were not generated because of internal error. Invalid context: expecting {0}, found {1}. Execution object type: {2}.",
                    nameof(CompositeMessageContext<StrengthAnalysisContext>),
                    context.GetType().Name,
                    this.GetType().Name));
            }
        }

        /// <summary>
        /// Reads with the same serializer options that ExecutionCompleted writes with, and a
        /// missing file leaves LoadResults null so the providers show nothing.
        /// </summary>
        protected override void LoadResultsFromFile()
        {
            var htdgPath = GetResultsFilePath();
            if (File.Exists(htdgPath))
            {
                using var stream = File.OpenRead(htdgPath);
                LoadResults = System.Text.Json.JsonSerializer.Deserialize<List<StrengthAnalysisResults>>(stream, MaximumKgAnalysis.ResultsFileOptions);
            }
            else
            {
                LoadResults = null;
            }
        }
    }
}
