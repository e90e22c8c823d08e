using System;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using MELVENIX.One.Workflow.CommandModel.ParameterModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Threading;
using OxyPlot;
using OxyPlot.Series;
using WasimHydroModel = GALDALOR.HydroD.HydroModeling.HydroModel;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using WasimAnalysisOptionsNs = GALDALOR.HydroD.Analysis.Wasim.WasimAnalysisOptions;
using QuantityTypes;
using TraceLevel = System.Diagnostics.TraceLevel;
using GALDALOR.HydroD.Analysis.Wasim.WasimAnalysisOptions;

namespace GALDALOR.HydroD.Analysis
{
    [HideFromAddConceptContextMenu]
    [ExcludeFromPlotDataSource]
    [ExecutionRequiresLicence("HydroD")]
    [RequiredParent(new[] { typeof(WasimRunFolder) })]
    public partial class WasimRun : ExecutableConcept, IInputOutputFileProvider, IPlottable, IPlottableDataSourceProvider, IOpenable, IPlottableSubSource
    {
        static WasimRun()
        {
            ConceptAction.Register<WasimRun>(
                LocalizationKeys.ExecuteCommand,
                x => x.Execute(),
                x => x.CanExecute());

            ConceptAction.Register<WasimRun>(
                LocalizationKeys.SplitFrequency,
                x => x.SplitFrequency(),
                x => x.CanSplitFrequency(), true, null, false);

            ConceptAction.Register<WasimRun>(
                LocalizationKeys.PlotHorizontalMotion,
                (x, a) => x.PlotHorizontalMotion(),
                (x, y) => x.CanPlotHorizontalMotion(y), true, LocalizationKeys.PlotGroup, true, false);

            ConceptAction.Register<WasimRun>(
                LocalizationKeys.PlotVerticalMotion,
                (x, a) => x.PlotVerticalMotion(),
                (x, y) => x.CanPlotVerticalMotion(y), true, LocalizationKeys.PlotGroup, true, false);

            ConceptAction.Register<WasimRun>(
                LocalizationKeys.PlotWaveElevation,
                (x, a) => x.PlotWaveElevation(),
                (x, y) => x.CanPlotWaveElevation(y), true, LocalizationKeys.PlotGroup, true, false);
        }

        /// <summary>
        /// Creates a new run.
        /// </summary>
        public WasimRun()
        {
            frequencyList = new RelationalList<FrequencyPeriodItem>(this, nameof(FrequencyList));
            frequencyList.CollectionChanged += FrequencyListChanged;
        }

        /// <summary>
        /// Creates a new run with the given parent and name.
        /// </summary>
        public WasimRun(CompositeConcept parent, string name) : base(parent, name)
        {
            frequencyList = new RelationalList<FrequencyPeriodItem>(this, nameof(FrequencyList));
            frequencyList.CollectionChanged += FrequencyListChanged;
        }

        internal enum LocalizationKeys
        {
            InvalidMotionControlSpringsSelection,
            InvalidRudderSelection,
            ExecuteCommand,
            SplitFrequency,
            PlotHorizontalMotion,
            PlotVerticalMotion,
            PlotWaveElevation,
            PlotGroup,
            RequiredReference,
        }

        private RelationalList<FrequencyPeriodItem> frequencyList;
        private bool plotVertical = false;
        private bool plotHorizontal = false;
        private bool plotWaveElevation = false;

        private Reference<Rudder> rudder;
        private Reference<MotionControlSprings> motionControlSprings;

        private List<WasimSectionalLoadsResults> sectionalXResults;
        private List<WasimSectionalLoadsResults> sectionalYResults;
        private List<WasimSectionalLoadsResults> sectionalZResults;

        // Direction of the wave in deg
        private Angle waveDirection = 0 * QuantityTypes.Angle.Degree;

        //Set the WasimRunType = local simulation.
        private WasimAnalysisOptionsNs.WasimRunType wasimRunType = WasimAnalysisOptionsNs.WasimRunType.FrequencyDomain;

        /// <summary>
        /// True if local motion control spring should be used, false if not. 
        /// </summary>
        private bool useLocalMotionControl = false;

        /// <summary>
        /// True if motion control spring properties be included. 
        /// </summary>
        private bool enableMotionControlSprings = true;

        private bool enableRudder = true;

        /// <summary>
        /// True if local transient should be used, false if not. 
        /// </summary>
        private bool useLocalLengthOfTransient = false;
        /// <summary>
        /// Local time for the transient period of the simulation.
        /// </summary>
        private Time lengthOfTransient = 10 * 60 * Time.Second;
        /// <summary>
        /// Forced oscillations mode for the analysis.
        /// </summary>
        private WasimAnalysisOptionsNs.ForcedOscillationMode forcedOscillationMode = WasimAnalysisOptionsNs.ForcedOscillationMode.None;

        /// <summary>
        /// Gets if the motion results file exists
        /// </summary>
        public bool MotionResultsFileExists => File.Exists(MotionResultFilePath);
        
        /// <summary>
        /// The path of the motion results file
        /// </summary>
        public string MotionResultFilePath
        {
            get
            {
                var directory = GetRunDirectory();
                var filePath = Path.Combine(directory, "motion.res");
                return filePath;
            }
        }

        /// <summary>
        /// Checks whether a related input file is present.
        /// </summary>
        public bool InputFileExists => File.Exists(GetInputFilePath());

        /// <summary>
        /// Gets the load transfer file name.
        /// </summary>
        public string LoadTransferFileName
        {
            get
            {
                var directory = GetRunDirectory();
                var filePath = Path.Combine(directory, WasimFileNames.LoadTransferFile);
                return filePath;
            }
        }

        /// <summary>
        /// Gets if the load transfer file exists.
        /// </summary>
        public bool LoadTransferFileExists => File.Exists(LoadTransferFileName);
        
        internal bool CanSplitFrequency()
        {
            // Splitting needs an updated frequency run with stored data items and at least three
            // frequencies read from the results.
            if (!IsFrequencyRun)
            {
                return false;
            }
            else if (DataItems.Count == 0)
            {
                return false;
            }
            else if (FrequencyKeepers.Count < 3)
            {
                return false;
            }

            return true;
        }

        internal void SplitFrequency()
        {
            // The unique name is worked out once and the same name is passed to every split, so
            // the helper must tell the runs apart.
            var newRunName = SuggestSplitWasimRunName(Name);
            SplitWasimRunHelper.GetUniqueName("HydroD", newRunName, Parent, out string newName);

            var runFolder = FirstParent<WasimRunFolder>(null, false);

            // FrequencyKeepers reads the results from disk on every access, so each use below
            // reads them again.
            var frequencyValues = FrequencyKeepers.Select(f => f.Frequency.Value).ToList();
            var frequencySections = FrequencyHelper.SortIntoSections(frequencyValues);
            var frequencyGroup = FrequencyHelper.AssignFrequencyGroups(FrequencyKeepers, frequencySections);

            var startIndex = 0;
            // The last section is never split, because every split needs a next section to measure
            // the gap against.
            for (var i = 0; i < frequencySections.Count - 1; i++)
            {
                var frequencySection = frequencySections[i];
                var nextFrequencySection = frequencySections[i + 1];
                // A section with fewer than three frequencies is left in this run.
                if (frequencySection.Count < 3)
                {
                    continue;
                }

                // Spacing used to split the gap between the last frequency of this section and the
                // first of the next into three groups. For example, 0.40 then 0.52 gives (0.52 -
                // 0.40) / 3 = 0.04.
                var perGroup = (nextFrequencySection[0] - frequencySection[frequencySection.Count - 1]) / 3;

                startIndex = FrequencyHelper.FindIndex(FrequencyKeepers, frequencySection[0]);
                var keeperCountWithMax = frequencySection.Count;
                // The range takes one keeper past the end of the section, so each split run also
                // gets the first frequency of the next section.
                var endIndex = startIndex + keeperCountWithMax + 1;
                // When the section ends at the last keeper there is no following keeper to borrow,
                // so the range is clamped to the list end. The count then stays at the section
                // size.
                if (endIndex - 1 > FrequencyKeepers.Count - 1)
                {
                    endIndex = FrequencyKeepers.Count;
                }
                else
                {
                    keeperCountWithMax++;
                }

                var subKeepers = FrequencyKeepers.GetRange(startIndex, endIndex - startIndex);

                int skipNextSectionGroup = 0;

                // Three groups are tried per section, matching the division by 3 above. A group
                // with fewer than three members is split only when enough frequencies remain
                // outside it.
                for (var j = 0; j < 3; j++)
                {
                    var sectionGroup = frequencyGroup.GetRange(startIndex, keeperCountWithMax);
                    var sectionCountOfGroup = sectionGroup.Count(x => x == j);
                    if (sectionCountOfGroup < 3)
                    {
                        // 2 - x > 1 holds only for group 0, so this keeps just the members of
                        // group 0. Each one counts 2 in the sum below.
                        var remainingFrequencyGroup = sectionGroup.Where(x => 2 - x > 1).ToArray();

                        var sumOfRemainingFrequency = remainingFrequencyGroup.Length > 0 ? remainingFrequencyGroup.Sum(x => 2 - x) : 0;

                        // Each skipped group raises the threshold by 2, so later groups in the
                        // same section need more remaining frequencies before they are split.
                        if (sumOfRemainingFrequency - skipNextSectionGroup < 3)
                        {
                            skipNextSectionGroup += 2;
                            continue;
                        }
                    }

                    // startIndex is passed by ref, so the helper can move it forward for the next
                    // group in this section.
                    SplitWasimRunHelper.SplitNewManually(this, runFolder, newName, subKeepers, ref startIndex, keeperCountWithMax, i);
                }
            }
        }

        private string SuggestSplitWasimRunName(string currentName)
        {
            Guard.NotNullOrWhiteSpace(currentName, nameof(currentName));
            return SplitWasimRunHelper.GenerateNewRunName(currentName);
        }
        
        /// <summary>
        /// Invoked if the analysis shall return all ExecutableTask
        /// instances per InputOutputFile which are dependent on the
        /// input file and required to update the Output file.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct)
        {
            WasimLogging.Trace($"Executing wasim run : {Name}");
            var input = GetInputFilePath();

            WasimLogging.Trace(InfoLogFormat("Work directory: {0}", new[] { Path.GetDirectoryName(input) ?? string.Empty }, new[] { Path.GetDirectoryName(input) ?? string.Empty }));
            WasimLogging.Trace(InfoLogFormat("Script name: {0}", new[] { Path.GetFileName(input) ?? string.Empty }, new[] { Path.GetFileName(input) ?? string.Empty }));

            if (File.Exists(input))
            {
                ExecutionTask task = null;

                // The setup callback stores the stopped task, and the result is read from it once
                // Run has returned. If no callback fires, task stays null and the run is reported
                // as terminated.
                var setup = new WasimCommandSetup(x => { task = x.Stop(); });
                setup.Run(this);

                var result = (WasimResultInfo) task?.ExecutionResult;

                if (result == null)
                {
                    TraceLineContext(TraceLevel.Error, input, MessageHandling.ToReader(Messages.Execution.TheTaskTerminated));
                }
                else
                {
                    // Exit codes 0, 2 and 3 all write the database log messages. Code 2 marks the
                    // run as updated and code 3 marks it as interrupted, both through the parent.
                    // Code 255 and any other code only log an error.
                    switch (result.ExitCode)
                    {
                        case 0:
                            DatabaseUpdater.ApplyResults(GetDatabasePath(), result.DatabaseLogMessages);
                            WasimLogging.Trace(InfoLogFormat("TASK COMPLETED", input));
                            break;

                        case 2:
                            DatabaseUpdater.ApplyResults(GetDatabasePath(), result.DatabaseLogMessages);
                            WasimLogging.Trace(InfoLogFormat("TASK PARTIALLY COMPLETED (exit code = 2)"));
                            GetWasimSolveAnalysis().Executed = true;
                            WasimLogging.Warn(InfoLogFormat("TASK PARTIALLY COMPLETED (exit code = 2)"));
                            break;

                        case 3:
                            DatabaseUpdater.ApplyResults(GetDatabasePath(), result.DatabaseLogMessages);
                            WasimLogging.Trace(InfoLogFormat("TASK INTERRUPTED BY USER (exit code = 3)"));
                            GetWasimSolveAnalysis().Executed = false;
                            break;

                        case 255:
                            WasimLogging.Error(InfoLogFormat("TASK FAILED (exit code = 255)"));
                            break;
                        default:
                            WasimLogging.Error(InfoLogFormat("TASK FAILED: Abnormal return code {0}", result.ExitCode));
                            break;
                    }
                }
            }
            else
            {
                WasimLogging.Error($"Wasim input for {Name} missing. WasimSetup.inp must be present.");
            }
        }

        /// <summary>
        /// Files are kept before execution.
        /// </summary>
        protected override bool IsDeleteFilesBeforeExecution()
        {
            // Files are kept so that a re-run can reuse the existing setup input in the run
            // directory.
            return false;
        }

        /// <summary>
        /// Returns whether or not the wave elevation can be plotted.
        /// </summary>
        /// <param name="concepts">The concepts.</param>
        /// <returns>True if it can.</returns>
        private bool CanPlotWaveElevation(IEnumerable<Concept> concepts)
        {
            if (!AreResultsUpToDate)
            {
                return false;
            }

            if (DataItems.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Toggles wave elevation plotting.
        /// </summary>
        public void PlotWaveElevation()
        {
            plotWaveElevation = !plotWaveElevation;
        }

        /// <summary>
        /// Returns wheteher or not the concept is set to be plotted vertically.
        /// </summary>
        /// <param name="concepts">The concepts.</param>
        /// <returns>True if it can.</returns>
        private bool CanPlotVerticalMotion(IEnumerable<Concept> concepts)
        {
            if (!AreResultsUpToDate)
            {
                return false;
            }

            if (DataItems.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Toggles vertical motion plotting.
        /// </summary>
        public void PlotVerticalMotion()
        {
            plotVertical = !plotVertical;
        }

        /// <summary>
        /// Returns wheteher or not the concept is set to be plotted horizontally.
        /// </summary>
        /// <param name="concepts">The concepts.</param>
        /// <returns>True if it can.</returns>
        private bool CanPlotHorizontalMotion(IEnumerable<Concept> concepts)
        {
            if (!AreResultsUpToDate)
            {
                return false;
            }

            if (DataItems.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Toggles horizontal motion plotting.
        /// </summary>
        public void PlotHorizontalMotion()
        {
            plotHorizontal = !plotHorizontal;
        }

        /// <summary>
        /// Gets a readable name and the file name of the files written by the DataSource.
        /// </summary>
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            if (plotHorizontal)
            {
                yield return this.GetRaoDataSource(WasimMotionCategory.Surge);
                yield return this.GetRaoDataSource(WasimMotionCategory.Sway);
                yield return this.GetRaoDataSource(WasimMotionCategory.Yaw);
                yield return this.GetRaoDataSource(WasimMotionCategory.Roll);
                yield return this.GetRaoDataSource(WasimMotionCategory.VesselMotion);
            }

            if (plotVertical)
            {
                yield return this.GetRaoDataSource(WasimMotionCategory.Heave);
                yield return this.GetRaoDataSource(WasimMotionCategory.Pitch);
            }

            if (plotWaveElevation)
            {
                yield return this.GetWaveElevationDataSource();
                // A wave direction of zero adds the zero-imaginary elevation source. Any other
                // direction adds the unit-direction elevation source and the wave direction source
                // instead.
                if (WaveDirection.Value == 0)
                {
                    yield return this.GetWaveElevationDataSourceZeroImag();
                }
                else
                {
                    yield return this.GetWaveElevationDataSourceUnitDir();
                    yield return this.GetWaveDirectionDataSource();
                }
            }
        }

        /// <summary>
        /// Gets a PlotModel.
        /// </summary>
        public PlotModel GetPlotModel()
        {
            return WasimRunHelper.GetPlotModelFromDataSources(this, GetDataSourcesForLoadCrossSectionResults());
        }

        /// <summary>
        /// Gets the wasim response results from the wasim run.
        /// </summary>
        public List<WasimResponseResults> GetWasimResponseResults()
        {
            var results = WasimRunHelper.GetWasimResponseResults(DirectoryPath, HasValidResults, this).ListForAllArrays();
            return results;
        }

        /// <summary>
        /// Task constructor from list of LoadCrossSections object from HydroModel
        /// </summary>
        private IEnumerable<DataSource> GetDataSourcesForLoadCrossSectionResults()
        {
            var loadCrossSections = GetLoadCrossSectionList();
            yield return this.GetLoadCrossSectionResultData(loadCrossSections, LoadCategory.Shear, ForceCategory.ShearX);
            yield return this.GetLoadCrossSectionResultData(loadCrossSections, LoadCategory.Shear, ForceCategory.ShearY);
            yield return this.GetLoadCrossSectionResultData(loadCrossSections, LoadCategory.Shear, ForceCategory.ShearZ);
        }

        /// <summary>
        /// Gets the load cross sections of the hydro model used by this run.
        /// </summary>
        public List<LoadCrossSections> GetLoadCrossSectionList()
        {
            return GetHydroModel().GetChildren().OfType<LoadCrossSections>().ToList();
        }

        /// <summary>
        /// Part of IOpenable.
        /// One of the methods invoked when opening a concept in the ModelTree.
        /// </summary>
        public bool CanOpen()
        {
            // Opening is refused only when the input path is exactly empty; a path to a file that
            // does not exist still passes.
            if (GetInputFilePath() == string.Empty)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Part of IOpenable.
        /// One of the methods invoked when opening a concept in the ModelTree.
        /// </summary>
        public void Open()
        {
            O2dSetup.OpenFile(GetInputFilePath());
        }

        /// <summary>
        /// Gets the loadcrosssection results in the specified position.
        /// </summary>
        /// <param name="sectionalResults">The sectional loads results.</param>
        /// <param name="position">The position.</param>
        private static IEnumerable<PlottableSectionForcesResult> GetResultsPerSection(List<WasimSectionalLoadsResults> sectionalResults, int position)
            => sectionalResults.Select(s => new PlottableSectionForcesResult
            {
                Time = s.Time, ForceX = s.SectionForces[position].SurgeForce, ForceY = s.SectionForces[position].SwayForce,
                ForceZ = s.SectionForces[position].HeaveForce, MomentX = s.SectionForces[position].RollForce,
                MomentY = s.SectionForces[position].PitchForce, MomentZ = s.SectionForces[position].YawForce
            });

        /// <summary>
        /// Get output files present on disk just after execution.
        /// All output files generated should be reported in this function, accesses should be done relative to Work Directory (i.e use GetRelativePath() where needed).
        /// For validation tests, the file path returned can be already relative or even have place holders, they will be resolved later (i.e use GetRelativePathOrOriginal()).
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetOutputFiles()
        {
            // Output files are reported only for global runs; local runs report none.
            if (WasimRunType == WasimRunType.Calmsea)
            {
                yield return GetInputFilePath();
                yield return MotionResultFilePath;
                yield return LoadTransferFileName;
            }
        }

        /// <summary>
        /// Execute WasimRun analysis.
        /// </summary>
        [Scriptable(false)]
        public bool ExecuteWasimRun { get
            {
                // Write-only trigger: reading always gives false, and setting true starts
                // execution.
                return false;
            } set
            {
                if (value)
                {
                    Execute();
                }
            }
        }

        /// <summary>
        /// Returns the <see cref="WasimSolveAnalysis"/>
        /// </summary>
        public WasimSolveAnalysis GetWasimSolveAnalysis()
        {
            return ThrowsIfNull(FirstParent<WasimSolveAnalysis>("Cannot find any parent as WasimSolve for the WasimRun."));
        }

        /// <summary>
        /// Gets the dependencies of the concept HydroD task operation.
        /// </summary>
        protected IEnumerable<object> GetDependencies()
        {
            yield return GetHydroModel();
        }

        /// <summary>
        /// If the task is linked as result to be updated, the owning InputOutputFile is also included in the task.
        /// If upstream Task is not linked as result, then it is considered as dependencie.
        /// </summary>
        /// <param name="upstreamDependency">Upstream Task object that this task is dependant</param>
        /// <param name="propertyName">Name of the upstream Task Owner's property connecting this task</param>
        protected override bool Ignore(object upstreamDependency, string propertyName)
        {
            // The X, Y and Z cross-section tasks are reported as owned by every child concept of
            // the run, so these links are ignored to keep them out of this run's dependencies.
            if (!string.IsNullOrWhiteSpace(propertyName) && propertyName.Contains("LoadCrossSection")) // Needed because X, Y and Z cross section tasks are reported as own by all Wasim run child concepts
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the WasimRun Context for solving.
        /// </summary>
        public WasimSolveContext GetWasimRunContext(bool? overrideExecutionOfRun = null, IParameterContext parameterContext = null)
        {
            var solveAnalysis = GetWasimSolveAnalysis();
            var input = this.CreateSolveInput(solveAnalysis, parameterContext);
            // The run is solved in its own folder, from its input there, where its results are read.
            return new WasimSolveContext(this, input, overrideExecutionOfRun)
            {
                Name = Name, WorkingDirectory = GetRunDirectory(), SolveFileName = InputFileName, Arguments = InputFileName
            };
        }

        /// <summary>
        /// Creates the solve input text describing the settings of this run.
        /// </summary>
        /// <param name="parent">The parent solve analysis.</param>
        /// <param name="parameterContext">The parameter context.</param>
        private string CreateSolveInput(WasimSolveAnalysis parent, IParameterContext parameterContext = null)
        {
            // The order and format of these lines make up the context hash input, so reordering
            // them or changing their format marks every existing run as changed.
            var input = new StringBuilder();
            input.AppendLine(GetInputFilePath());
            input.AppendLine(string.Format("{0}", WasimRunType));
            input.AppendLine(string.Format("{0}", WaveDirection));
            // The local transient length is written only when it is enabled; otherwise the
            // parent's value is written. A change in either one changes the hash and makes the run
            // out of date.
            input.AppendLine(string.Format("{0}", useLocalLengthOfTransient ? lengthOfTransient : parent.LengthOfTransient));
            input.AppendLine(string.Format("{0}", ForcedOscillationMode));
            input.AppendLine(string.Format("{0}", GetRudder()));
            input.AppendLine(string.Format("{0}", GetMotionControlSprings()));
            return input.ToString();
        }

        /// <summary>
        /// Checks that the local input data of this run is valid.
        /// </summary>
        /// <param name="overrideExecutionOfRun">Whether the execution of the run is overridden.</param>
        private void CheckInputData(bool? overrideExecutionOfRun)
        {
            if (LocalParamsHaveErrors)
            {
                throw new NonExecutableException(this, $"Local parameters of {Name} are not valid.");
            }
        }

        /// <summary>
        /// Create execution model
        /// </summary>
        /// <param name="task"></param>
        /// <param name="context"></param>
        /// <param name="throwException"></param>
        protected override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true)
        {
            var wasimSolveAnalysis = GetWasimSolveAnalysis();

            // The override flag is passed in here, but the shown check only looks at the local
            // parameters.
            CheckInputData(wasimSolveAnalysis.OverrideExecutionOfRun);

            this.GetParameterizedDocument();
            context = GetWasimRunContext();

            if (context is WasimSolveContext wasimSolveContext)
            {
                // A task is built only when the context hash check passes. Otherwise this either
                // throws or returns an invalid task, depending on throwException.
                if (CheckHashcode(context, false))
                {
                    task = new WasimOperationTask(new WasimCommandSetup(x => { })) { Context = context };
                }
                else
                {
                    if (throwException)
                    {
                        throw new NonExecutableException(this, "Execution model was not refreshed");
                    }
                    else
                    {
                        task = ModelTool.CreateInvalidTask(this,
                            $"{nameof(GetExecutionModel)} was not able to create a task for {Name} since no task was defined.");
                    }
                }
            }
            else
            {
                task = null;
            }
        }

        /// <summary>
        /// Is invoked whenever this task ends execution. Should be used to perform housekeeping if needed, like compress execution files.
        /// A instance of this class is passed as context
        /// </summary>
        /// <param name="context">A instance of this class that identifies the execution that was completed</param>
        protected override void ExecutionCompleted(object context)
        {
            // Data items are replaced with the sub items, not merged with them, so items from
            // earlier runs are dropped.
            DataItems.Clear();
            DataItems.AddRange(SubDataItems);
        }

        /// <summary>
        /// Computes the context hashcode.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override long ComputeContextHashCode(object context)
        {
            return ComputeWasimRunContextHashCode(context);
        }

        /// <summary>
        /// Computes the context hashcode.
        /// </summary>
        public static long ComputeWasimRunContextHashCode(object context)
        {
            int wasimRunContextHash;
            if (context is WasimSolveContext wasimSolveContext)
            {
                var toHash = new StringBuilder();
                toHash.Append(wasimSolveContext.Input);
                // string.GetHashCode is randomised per process in .NET, so this hash matches only
                // within one session. It is widened from int to long.
                wasimRunContextHash = Tuple.Create(toHash.ToString()).GetHashCode();
            }
            else
            {
                var toHash = new StringBuilder();
                toHash.Append(string.Format("{0}",context));
                wasimRunContextHash = Tuple.Create(toHash.ToString()).GetHashCode();
            }
            return wasimRunContextHash;
        }

        /// <summary>
        /// The relative path to the current WasimSetup folder, which contains the *.wet file.
        /// </summary>
        public string RelativePathToWasimSetup
        {
            get
            {
                var wasimSetup = FirstParent<WasimSolveAnalysis>(null, true);

                // Path of the input relative to the work folder, reduced to its directory. The
                // input file name itself is not included.
                string currentWasimSetupRelativePath = ConceptHelpers.GetRelativePath_min(GetInputFilePath(), wasimSetup.DirectoryPath);

                currentWasimSetupRelativePath = Path.GetDirectoryName(currentWasimSetupRelativePath);

                return currentWasimSetupRelativePath;
            }
        }

        /// <summary>
        /// The absolute path to the current WasimSetup, which contains *.wet file.
        /// </summary>
        public string AbsolutePathToWasimSetup
        {
            get
            {
                return new FileInfo(GetInputFilePath()).DirectoryName;
            }
        }

        /// <summary>
        /// The name of the WasimSetup.inp file.
        /// </summary>
        /// <inheritdoc/>
        public string InputFileName => WasimFileNames.InputFile;

        /// <summary>
        /// A list of items that this instance can get its selectable object from
        /// </summary>
        /// <value>
        /// A list of items that this instance can get its selectable object from.
        /// </value>
        [Browsable(false)]
        public IEnumerable<Rudder> RudderList => GetHydroModel().GetDescendants<Rudder>();

        private WasimHydroModel GetHydroModel()
        {
            // The solve's setup's hydro model, with or without local motion control.
            return FirstParent<WasimSolveAnalysis>().GetHydroD();
        }

        /// <summary>
        /// Rudder for capsizing calculation.
        /// </summary>
        [ItemsSourceProperty(nameof(RudderList))]
        [ValidationMethod(nameof(ValidateRudder))]
        [EnableBy(nameof(EnableRudder))]
        [VisibleBy(nameof(IsUsingLocalRudder))]
        [DataMember]
        [Scriptable(true)]
        public Reference<Rudder> Rudder
        {
            get => rudder;
            // Check runs the reference-analysis-mode requirement with the result of SetProperty.
            set => Check(SetProperty(ref rudder, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// MotionControlSprings for capsizing calculation.
        /// </summary>
        [ValidationMethod(nameof(ValidateMotionControlSprings))]
        [DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(IsUsingLocalSprings))]
        [EnableBy(nameof(EnableMotionControlSprings))]
        public Reference<MotionControlSprings> MotionControlSprings
        {
            get => motionControlSprings;
            set => Check(SetProperty(ref motionControlSprings, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// Returns whether or not the wave direction can be edited.
        /// </summary>
        public bool EnableWaveDirection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether forced oscillations are used.
        /// </summary>
        public bool IsForcedOscillations => WasimRunType == WasimRunType.Calmsea && ForcedOscillationMode > ForcedOscillationMode.None;

        /// <summary>
        /// Returns whether to show wave direction.
        /// </summary>
        public bool IsWaveDirectionVisible => WasimRunType == WasimRunType.FrequencyDomain;

        /// <summary>
        /// Returns true if local transient is visible.
        /// </summary>
        public bool IsLocalLengthOfTransientVisible => WasimRunType == WasimRunType.FrequencyDomain;

        /// <summary>
        /// Returns true if the parent transient is visible.
        /// </summary>
        public bool IsParentLengthOfTransientVisible => WasimRunType == WasimRunType.FrequencyDomain || IsFrequencyRun;

        /// <summary>
        /// Return frequency list.
        /// </summary>
        [VisibleBy(nameof(IsFrequencyRun))]
        [Scriptable(true)]
        public RelationalList<FrequencyPeriodItem> FrequencyList => frequencyList;

        /// <summary>
        /// Frequency list is modified.
        /// </summary>
        private void FrequencyListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(FrequencyList));
        }

        /// <summary>
        /// Gets the length of transient, either the local one or the one of the parent.
        /// </summary>
        public Time GetLengthOfTransient()
        {
            return useLocalLengthOfTransient ? lengthOfTransient : GetWasimSolveAnalysis().LengthOfTransient;
        }

        /// <summary>
        /// Gets if the rudder must be overridden from parent.
        /// </summary>
        public Rudder GetRudder()
        {
            if (WasimRunType == WasimRunType.FrequencyDomain)
            {
                // With local motion control this dereferences rudder.Value, so a null reference
                // throws here. LocalParamsHaveErrors is what reports that case beforehand.
                return useLocalMotionControl ? rudder.Value : GetWasimSolveAnalysis().Rudder;
            }
            // Global runs never pass a rudder or springs to the solver.
            return null;
        }

        /// <summary>
        /// Returns whether rudder is enabled.
        /// </summary>
        public bool IsRudderEnabled { get
            {
                if (WasimRunType == WasimRunType.FrequencyDomain)
                {
                    if (useLocalMotionControl)
                    {
                        return enableRudder;
                    }
                    else
                    {
                        return GetWasimSolveAnalysis().EnableRudder;
                    }
                }
                return false;
            } }

        /// <summary>
        /// Gets if the motion control spring must be overridden from parent.
        /// </summary>
        public MotionControlSprings GetMotionControlSprings()
        {
            if (WasimRunType == WasimRunType.FrequencyDomain)
            {
                // motionControlSprings.Value throws when no local reference is set;
                // LocalParamsHaveErrors flags that case.
                return useLocalMotionControl ? motionControlSprings.Value :
                    GetWasimSolveAnalysis().MotionControlSprings;
            }
            return null;
        }

        /// <summary>
        /// Returns true if motion control spring is enabled.
        /// </summary>
        public bool IsMotionControlSpringEnabled
        {
            get
            {
                if (WasimRunType == WasimRunType.FrequencyDomain)
                {
                    if (useLocalMotionControl)
                    {
                        return enableMotionControlSprings;
                    }
                    else
                    {
                        return GetWasimSolveAnalysis().EnableMotionControlSprings;
                    }
                }
                return false;
            }
        }

        public Location GetLocation()
        {
            var location = FirstParent<WasimSolveAnalysis>()?.GetLocation();
            return location;
        }

        public DepthType? GetDepthType()
        {
            return FirstParent<WasimSolveAnalysis>()?.DepthType;
        }

        public Velocity? GetSimulationVelocity()
        {
            return FirstParent<WasimSolveAnalysis>()?.Velocity;
        }

        /// <summary>
        /// Gets the source value for the parent's LengthOfTransient.
        /// </summary>
        [XmlIgnore]
        [VisibleBy(nameof(IsParentLengthOfTransientVisible))]
        public string ParentLengthOfTransient
        {
            get
            {
                var parent = GetWasimSolveAnalysis();
                return new TimeConverter().ConvertToString(parent.LengthOfTransient);
            }
        }

        /// <summary>
        /// Gets the source value for the parent's MotionControlSprings.
        /// </summary>
        [XmlIgnore]
        [VisibleBy(nameof(UseLocalMotionControl), false)]
        public string ParentMotionControlSprings
        {
            get
            {
                var parent = GetWasimSolveAnalysis();
                return parent.MotionControlSprings.Value?.ToString();
            }
        }

        /// <summary>
        /// Gets the source value for the parent's Rudder.
        /// </summary>
        [XmlIgnore]
        [VisibleBy(nameof(UseLocalMotionControl), false)]
        public string ParentRudder
        {
            get
            {
                var parent = GetWasimSolveAnalysis();
                return parent.Rudder.Value?.ToString();
            }
        }

        /// <summary>
        /// Returns true if local spring is used.
        /// </summary>
        public bool IsUsingLocalSprings => WasimRunType == WasimRunType.FrequencyDomain && useLocalMotionControl && enableMotionControlSprings;
        /// <summary>
        /// Returns true if motion control rudder is used.
        /// </summary>
        public bool IsUsingLocalRudder => WasimRunType == WasimRunType.FrequencyDomain && useLocalMotionControl && enableRudder;

        /// <summary>
        /// Gets all the frequency keepers in this run.
        /// </summary>
        [Scriptable(false)]
        public List<FrequencyKeeper> FrequencyKeepers
        {
            get
            {
                // A new list is built from the result files on each access, so callers should keep
                // the result instead of reading it again.
                return CreateFrequencyKeepers();
            }
        }

        /// <summary>
        /// Creates a new list with frequency keepers.
        /// </summary>
        private List<FrequencyKeeper> CreateFrequencyKeepers()
        {
            return WasimRunHelper.GetWasimResponseResults(DirectoryPath, HasValidResults, this).ListForAllArrays(false).ToKeepers().ToList();
        }


        /// <summary>
        /// Gets the forced oscillations/Hydromechanical coefficient mode.
        /// </summary>
        [VisibleBy(nameof(IsForcedOscillations))]
        [XmlIgnore]
        public string Mode
        {
            get
            {
                // Surge, sway and heave oscillate by a force, roll, pitch and yaw by a moment.
                if (ForcedOscillationMode <= ForcedOscillationMode.Heave)
                {
                    return "Force On Llcs(64)";
                }
                else
                {
                    return "Moment On Llcs(32)";
                }
            }
        }

        /// <summary>
        /// Validate motion control springs.
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">value for the revision</param>
        private ValidationResult ValidateMotionControlSprings(string propertyName, object value)
        {
            return ValidateMotionControlSpringsWithLocalizedMessage(value, MessageHandling.GetResourceString(LocalizationKeys.InvalidMotionControlSpringsSelection));
        }

        /// <summary>
        /// Validate rudder.
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">value for the revision</param>
        private ValidationResult ValidateRudder(string propertyName, object value)
        {
            return ValidateRudderWithLocalizedMessage(value, MessageHandling.GetResourceString(LocalizationKeys.InvalidRudderSelection));
        }

        /// <summary>
        /// Gets the input files for this run.
        /// </summary>
        public IEnumerable<string> GetInputFiles()
        {
            yield return GetInputFilePath();
        }

        /// <summary>
        /// Determines if this is a calmsea run.
        /// </summary>
        public bool IsCalmseaRun
        {
            get
            {
                // Any local override of the wave direction means this is not a calm-sea run, even
                // when the value is zero.
                if (IsLocallyOverridden(nameof(WaveDirection)))
                {
                    return false;
                }
                return WaveDirection.Value == 0;
            }
        }

        /// <summary>
        /// Determines if this is a frequency run.
        /// </summary>
        public bool IsFrequencyRun => WasimRunType == WasimRunType.FrequencyDomain;

        /// <summary>
        /// Gets if local parameters has errors or not.
        /// </summary>
        public bool LocalParamsHaveErrors
        {
            get
            {
                var state = false;
                // Errors are reported only for local runs that have an input path, and only when
                // local motion control is missing its rudder or springs.
                if (!string.IsNullOrWhiteSpace(GetInputFilePath()) && WasimRunType == WasimRunType.FrequencyDomain)
                {
                    state = state || (useLocalMotionControl &&
                                      Rudder.Value == null);
                    state = state || (useLocalMotionControl &&
                                      MotionControlSprings.Value == null);
                }
                return state;
            }
        }

        /// <summary>
        /// Gets the number of X sections in this analysis.
        /// </summary>
        private int NumberOfSectionsX
        {
            get
            {
                var count = 0;
                var crossSections = GetLoadCrossSectionList();
                foreach (var section in crossSections)
                {
                    if (section.SectionPlaneType == SectionPlaneType.YZ)
                    {
                        // The count is the most sections one set in the plane holds. With no sections in
                        // a plane it is 0.
                        count = Math.Max(count, section.GenerateDistinctLoadCrossSections().Count());
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the number of Y sections in this analysis.
        /// </summary>
        private int NumberOfSectionsY
        {
            get
            {
                var count = 0;
                var crossSections = GetLoadCrossSectionList();
                foreach (var section in crossSections)
                {
                    if (section.SectionPlaneType == SectionPlaneType.XZ)
                    {
                        count = Math.Max(count, section.GenerateDistinctLoadCrossSections().Count());
                    }
                }

                return count;
            }
        }
        /// <summary>
        /// Gets the number of Z sections in this analysis.
        /// </summary>
        private int NumberOfSectionsZ
        {
            get
            {
                var count = 0;
                var crossSections = GetLoadCrossSectionList();
                foreach (var section in crossSections)
                {
                    if (section.SectionPlaneType == SectionPlaneType.XY)
                    {
                        count = Math.Max(count, section.GenerateDistinctLoadCrossSections().Count());
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the X cross section result path on disk.
        /// </summary>
        private string XSectionalLoadResultFilePath
        {
            get
            {
                var fileName = Path.Combine(DirectoryPath, WasimFileNames.WasimLoadXResultFileName);

                return fileName;
            }
        }

        /// <summary>
        /// Gets the Y cross section result path on disk.
        /// </summary>
        private string YSectionalLoadResultFilePath
        {
            get
            {
                var fileName = Path.Combine(DirectoryPath, WasimFileNames.WasimLoadYResultFileName);

                return fileName;
            }
        }
        /// <summary>
        /// Gets the Z cross section result path on disk.
        /// </summary>
        private string ZSectionalLoadResultFilePath
        {
            get
            {
                var fileName = Path.Combine(DirectoryPath, WasimFileNames.WasimLoadZResultFileName);

                return fileName;
            }
        }

        /// <summary>
        /// Gets the list of loadcrosssection results.
        /// </summary>
        [XmlIgnore]
        [Scriptable(false)]
        public List<WasimSectionalLoadsResults> SectionalXResultForPlotting
        {
            get => sectionalXResults;
            set => sectionalXResults = value;
        }

        /// <summary>
        /// Gets the list of loadcrosssection results.
        /// </summary>
        [XmlIgnore]
        [Scriptable(false)]
        public List<WasimSectionalLoadsResults> SectionalYResultForPlotting
        {
            get => sectionalYResults;
            set => sectionalYResults = value;
        }
        /// <summary>
        /// Gets the list of loadcrosssection results.
        /// </summary>
        [XmlIgnore]
        [Scriptable(false)]
        public List<WasimSectionalLoadsResults> SectionalZResultForPlotting
        {
            get => sectionalZResults;
            set => sectionalZResults = value;
        }

        /// <summary>
        /// Gets the IPlottableDataSourceProvider parent of this Wasim run.
        /// </summary>
        public IPlottableDataSourceProvider GetPlottableParentSource()
        {
            return GetWasimSolveAnalysis();
        }

        /// <summary>
        /// Gets and sets the <see cref="WasimAnalysisOptionsNs.WasimRunType"/> for the <see cref="WasimRun"/>.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public WasimAnalysisOptionsNs.WasimRunType WasimRunType
        {
            get => wasimRunType;
            set => Check(SetProperty(ref wasimRunType, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// Gets the wave directions.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(IsWaveDirectionVisible))]
        [EnableBy(nameof(EnableWaveDirection))]
        public Angle WaveDirection
        {
            get => waveDirection;
            set => SetProperty(ref waveDirection, value);
        }

        /// <summary>
        /// Gets and sets whether the local motion control spring should be used.
        /// </summary>
        [Scriptable(true)]
        [DataMember]
        public bool UseLocalMotionControl
        {
            get => useLocalMotionControl;
            set => Check(SetProperty(ref useLocalMotionControl, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// Gets and sets whether the <see cref="WasimRun"/> should use local motioncontrol spring.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(UseLocalMotionControl))]
        public bool EnableMotionControlSprings
        {
            get => enableMotionControlSprings;
            set => Check(SetProperty(ref enableMotionControlSprings, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// Gets and sets whether the <see cref="WasimRun"/> should use rudder.
        /// </summary>
        [DataMember]
        [VisibleBy(nameof(UseLocalMotionControl))]
        [Scriptable(true)]
        public bool EnableRudder
        {
            get => enableRudder;
            set => Check(SetProperty(ref enableRudder, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// Gets and sets whether the analysis shoud use local transient time.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [VisibleBy(nameof(IsFrequencyRun))]
        public bool UseLocalLengthOfTransient
        {
            get => useLocalLengthOfTransient;
            set => Check(SetProperty(ref useLocalLengthOfTransient, value), RequiresReferenceAnalysisMode);
        }

        /// <summary>
        /// Gets and sets the local transient period of the simulation.
        /// </summary>
        [EnabledAndGreaterThanZero(nameof(UseLocalLengthOfTransient))]
        [Scriptable(true)]
        [VisibleBy(nameof(IsLocalLengthOfTransientVisible))]
        [DataMember]
        public Time LengthOfTransient
        {
            get => lengthOfTransient;
            set => SetProperty(ref lengthOfTransient, value);
        }

        /// <summary>
        /// Gets the forced oscillation/Hydromechanical coefficient mode.
        /// </summary>
        [Scriptable(true)]
        [VisibleBy(nameof(IsFrequencyRun))]
        [DataMember]
        public WasimAnalysisOptionsNs.ForcedOscillationMode ForcedOscillationMode
        {
            get => forcedOscillationMode;
            set => SetProperty(ref forcedOscillationMode, value);
        }
    }
}
