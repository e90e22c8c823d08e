/*
 * Holds the settings for moving the loads of a parent WasimSolveAnalysis onto a structure model,
 * checks those settings against that solve, and builds the work that runs the transfer. Condition
 * flags read from the parent solve decide which properties are visible or enabled, and the
 * ValidationMethod attributes tie each check to a property. GetExecutionModel pairs each
 * WasimOperationTask with a matching context: first a snapshot context when snapshots are chosen,
 * then the context from GetWasimStruContext. ComputeContextHashCode folds those contexts, and the
 * settings that shape the transfer, into one number. The static constructor registers three
 * commands, and the SestraTask and XtractTask commands both run in the working directory that
 * GetWasimStruContext picks.
 */
namespace GALDALOR.HydroD.Analysis
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using OBBEBEX.One.Graphics;
    using GALDALOR.BRIX.TaskExecution.ExecutionModel;
    using MELVENIX.One.Workflow.CommandModel.ParameterModel;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.HydroD.Core;
    using GALDALOR.HydroD.GraphicsModel;
    using GALDALOR.HydroD.HydroModeling;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.ExecutionModel;
    using GALDALOR.Sesam.Commons.ExecutionModel.Tasks;
    using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
    using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
    using GALDALOR.Sesam.Commons.Quantities;
    using QuantityTypes;

    using System.Runtime.Serialization;
    using GALDALOR.HydroD.Analysis.Wasim;
    using CompartmentModel = GALDALOR.HydroD.HydroModeling.CompartmentModel;
    using MorisonModel = GALDALOR.HydroD.HydroModeling.MorisonModel;

    #endregion Using Directives

    #region Inheritdoc
    #endregion Inheritdoc

    /// <summary>
    /// The RequiredParent attribute names WasimSolveAnalysis as the parent, and
    /// GetWasimSolveAnalysis finds it through GetAncestor. The time step, duration and
    /// prescribed-motion window that every time check uses come from that solve.
    /// </summary>
    [ExecutionRequiresLicence("HydroD", "WIND")]
    [RequiredParent(typeof(WasimSolveAnalysis))]
    public class LoadTransferAnalysis : CompositeExecutableConcept, IInputOutputFileProvider, IRenderable
    {
        /// <summary>
        /// Subfolder of the analysis's physical path. GetWasimStruContext uses it as the working
        /// directory whenever OutputStruFolder is null or empty, so both SestraTask and XtractTask
        /// start there in that case.
        /// </summary>
        public const string FemFolderName = "StruFEM";

        /// <summary>
        /// Every member is one command label or one validation message. LocalizedDefault gives its
        /// default text, and Refuse turns a key into a ValidationResult. The first three keys label
        /// the commands registered in the static constructor.
        /// </summary>
        private enum LocalizationKeys
        {
            [LocalizedDefault("Register Test command Category/Description of the test command.")]
            ExecuteCommand,

            [LocalizedDefault("Run Sestra...")]
            StartSestra,

            [LocalizedDefault("Start XTRACT Database...")]
            StartXtract,

            [LocalizedDefault("Start Time should be greater than or equal to Time Step")]
            StartTimeShouldBeGreaterThanOrEqualToTimeStep,

            /// <summary>
            /// Returned by ValidateEndTime when the window is shorter than one Step. With StartTime
            /// 10, EndTime 14 and Step 5, the span is 4 &lt; 5 and the check refuses. With EndTime
            /// 15 it passes, giving steps at 10 and 15.
            /// </summary>
            [LocalizedDefault("Minimum two time steps are required")]
            MinTwoStepsNeeded,

            [LocalizedDefault("Start Time should be less than End Time")]
            StartTimeShouldBeLessThanEndTime,

            [LocalizedDefault("Load transfer requires that all panel pressures output is selected. Select all panel pressures.")]
            LoadTransferNeedsAllPanelPressuresSelected,

            [LocalizedDefault("End time cannot be larger than the duration of the simulation")]
            EndTimeCantBeLargerThanDuration,

            [LocalizedDefault("XMin should be less than the XMax")]
            XMinGreaterOrEqualToXMax,

            [LocalizedDefault("Path must be absolute")]
            PathMustBeAbsolute,

            [LocalizedDefault("There are either too many or not enough compartment groups in the FEM model compared to the Compartment Model")]
            CompartmentsInFemModelButNotInCompartmentModel,

            [LocalizedDefault("Snapshot list cannot be empty")]
            SnapshotsListEmpty,

            [LocalizedDefault("Sestra Analysis Type must be Quasi Static, if the Frequency Domain Condition has been selected")]
            SestraAnalysisTypeMustBeQuasiStaticWithFrequencyDomainCondition,

            [LocalizedDefault("Sestra Analysis Type must be Quasi Static, since snapshots has been selected as Load Transfer frequency")]
            SestraAnalysisTypeMustBeQuasiStaticWithSnapshots,

            [LocalizedDefault("Value should be larger than zero")]
            ValueShouldBeGreaterThanZero,

            [LocalizedDefault("Step time should be greater than or equal to the HydroD run time step")]
            StepTimeShouldBeGreaterThanOrEqualToWasimStepTime,

            [LocalizedDefault("Step time and start time should be an integer multiple of the HydroD run time step")]
            StepOrStartTimeShouldBeIntegerMultipleOfWasimStepTime,

            [LocalizedDefault("Snapshot time should be greater than or equal to the HydroD run time step")]
            SnapshotTimeShouldBeGreaterThanOrEqualToTimeStep,

            [LocalizedDefault("Snapshot time cannot be greater than the Duration")]
            SnapshotTimeShouldNotBeGreaterThanTheDuration,

            [LocalizedDefault("A finite element model is selected as a structure model, but the G1 file has a mode deformation section without a reference to an external file. The G1 file needs to be updated to include a reference to an H5 file, and Prepare analysis should be run.")]
            LoadG1DoesNotExist,

            [LocalizedDefault("Forced Oscillation cannot be used to execute a Load Transfer analysis without run-time response.")]
            ForcedOscillationsCantBeUsedWithLoadTransfer,

            [LocalizedDefault("At least one hull group in the Structure tab should show an ID.")]
            InvalidElementModel,

            [LocalizedDefault("The alignment point for the StrucFemModel '{0}' is different from the origo of the entire model. The StruFemModel origo should have the same translation as the entire model. If any relative rotation is needed for the FEM model, add it to the model itself.")]
            OnlyTranslationOfSingleElementModel,

            [LocalizedDefault("Load Transfer: Data Preparation and Execute Analysis are both OFF. Change Load Transfer Options to make sure that the analysis will do something.")]
            LoadTransferDataPreparationAndExecuteAnalysisBothOff,

            [LocalizedDefault("Load Transfer: In time-domain, no solve results exist and Execute Analysis is ON. Change Execute Analysis to OFF or rerun solve analysis with this option set.")]
            LoadTransferTimeDomainNoSolveResultsAndExecuteAnalysisOn,

            [LocalizedDefault("Load Transfer: Selected From File and Execute Analysis is selected, but there is no Input File. Provide an Input File or change the option Execute Analysis to OFF.")]
            LoadTransferNoInputFilesDataPreparationOffAndExecuteAnalysisOn,

            [LocalizedDefault("Load Transfer: In time-domain, Execute Analysis is ON but Solve Analysis has not been executed. Run Solve Analysis first or change Execute Analysis option to OFF.")]
            LoadTransferTimeDomainExecuteOnButSolveHasNotExecuted,

            [LocalizedDefault("Load Transfer: In frequency-domain, Execute Analysis is ON but Solve Analysis has not been executed. Run Solve Analysis first or change Execute Analysis option to OFF.")]
            LoadTransferFrequencyDomainExecuteOnButSolveHasNotExecuted,

            [LocalizedDefault("Load Transfer: Data Preparation is ON but no Input File specified. Reexecute Solve Analysis with Prepare for Load Transfer option ON or change the option Prepare for Load Transfer to OFF.")]
            LoadTransferDataPreparationOnButNoSolveInputFile,

            [LocalizedDefault("Start Time should not be before the Prescribed Motion Start Time")]
            StartTimeShouldNotBeBeforePrescribedMotionStartTime,

            [LocalizedDefault("Frequency Low Range should not be before the Prescribed Motion Start Time")]
            MinSnapshotTimeShouldNotBeBeforePrescribedMotionStartTime,

            [LocalizedDefault("End Time should not be later than the Prescribed Motion End Time")]
            EndTimeLargerThanPrescribedEnd
        }

        /// <summary>
        /// Runs once for the type. Each Register call pairs an action with the predicate that
        /// enables it, so all instances share the same three commands.
        /// </summary>
        static LoadTransferAnalysis()
        {
            ConceptAction.Register<LoadTransferAnalysis>(LocalizationKeys.ExecuteCommand, x => x.Execute(), x => x.CanExecute());
            ConceptAction.Register<LoadTransferAnalysis>(LocalizationKeys.StartSestra, x => x.StartSestra(), x => x.CanStartSestra());
            ConceptAction.Register<LoadTransferAnalysis>(LocalizationKeys.StartXtract, x => x.StartXtractDatabase(), x => x.CanStartXtract());
        }

        /// <summary>
        /// Both constructors build the snapshot list with this analysis as its owner, under the
        /// property name Snapshots. ComputeWasimStruHash calls Snapshots.Select with no null check,
        /// so an instance without this list would throw there.
        /// </summary>
        public LoadTransferAnalysis()
        {
            snapshots = new RelationalList<SnapshotItem>(this, nameof(Snapshots));
        }

        /// <summary>
        /// Builds the same owned snapshot list as the parameterless constructor, after the base
        /// constructor has attached the analysis to its parent.
        /// </summary>
        public LoadTransferAnalysis(CompositeConcept parent, string name) : base(parent, name)
        {
            snapshots = new RelationalList<SnapshotItem>(this, nameof(Snapshots));
        }

        /// <summary>
        /// Returns true in every case.
        /// </summary>
        public bool HasSolveExecuted
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Because this is true, IsUsingTimeDomainLoadTransferAndStandalone gives the same answer
        /// as IsUsingTimeDomainLoadTransfer.
        /// </summary>
        public bool IsStandalone => true;

        protected override void Initialize()
        {
        }

        #region Commands

        /// <summary>
        /// The Execute command registered in the static constructor is always enabled. Settings
        /// problems are reported by the validation methods.
        /// </summary>
        public override bool CanExecute() => true;

        /// <summary>
        /// Passes GetSestraActivity as a method, not its result, so SesamProgramStarter decides
        /// when the activity is built.
        /// </summary>
        public IActivity StartSestra()
        {
            return SesamProgramStarter.Start(this, GetSestraActivity);
        }

        /// <summary>
        /// Sestra solves the structure model from its input in the folder the loads were transferred into.
        /// </summary>
        private IActivity GetSestraActivity()
        {
            // Takes its working directory from GetWasimStruContext, so SestraTask runs in
            // OutputStruFolder, or in the StruFEM subfolder when that is empty. It gets
            // SestraTask.InputFileName as its argument.
            var context = new SesamExecutableContext { Name = Name, WorkingDirectory = GetWasimStruContext().WorkingDirectory, Arguments = SestraTask.InputFileName };
            // A faulted task is passed to TraceException with its exception and is not rethrown
            // here.
            return TaskExecutionService.ExecuteTask(this, new SestraTask(), context, null, faulted => TraceException(faulted.Exception));
        }

        /// <summary>
        /// Returns true in every case, so the StartSestra command is never disabled by this
        /// analysis.
        /// </summary>
        public bool CanStartSestra()
        {
            return true;
        }

        public IActivity StartXtractDatabase()
        {
            return SesamProgramStarter.Start(this, GetXtractActivity);
        }

        /// <summary>
        /// Returns true in every case, so the StartXtract command is never disabled by this
        /// analysis.
        /// </summary>
        public bool CanStartXtract()
        {
            return true;
        }

        /// <summary>
        /// Xtract opens in the folder the loads were transferred into, where Sestra writes its results.
        /// </summary>
        private IActivity GetXtractActivity()
        {
            // Uses the same working directory as GetSestraActivity but sets no Arguments.
            var context = new SesamExecutableContext { Name = Name, WorkingDirectory = GetWasimStruContext().WorkingDirectory };
            return TaskExecutionService.ExecuteTask(this, new XtractTask(), context, null, faulted => TraceException(faulted.Exception));
        }

        private int GetStructureModelSuperElementNumber()
        {
            return 0;
        }

        public IElementModelConcept GetStructureElementModel()
        {
            return null;
        }

        public bool IsUsingCombinedElementModel => true;

        /// <summary>
        /// The list object is fixed when the analysis is built, so callers change its contents, not
        /// the reference. It is shown only in snapshots mode, and ValidateSnapshotsList checks its
        /// times.
        /// </summary>
        [Scriptable]
        [VisibleBy(nameof(IsUsingSnapshotsLoadTransfer))]
        [EnableBy(nameof(IsUsingTimeDomainCondition))]
        [ValidationMethod(nameof(ValidateSnapshotsList))]
        public RelationalList<SnapshotItem> Snapshots { get { return snapshots; } }

        /// <summary>
        /// True only with a parent solve in time-domain condition and the FullTimeDomain transfer
        /// type. The time-window validators skip all their checks when this is false.
        /// </summary>
        public bool IsUsingTimeDomainLoadTransfer => IsUsingTimeDomainCondition && TimeDomainLoadTransferType == WasimAnalysisOptions.TimeDomainLoadTransferType.FullTimeDomain;

        public bool IsUsingTimeDomainLoadTransferAndStandalone => IsUsingTimeDomainLoadTransfer && IsStandalone;

        public bool IsUsingQuasiStaticSestraAnalysisType => SestraAnalysisType == WasimAnalysisOptions.SestraAnalysisType.QuasiStatic;

        /// <summary>
        /// The null-conditional compare gives false when there is no parent solve, not an
        /// exception.
        /// </summary>
        public bool IsUsingFrequencyDomainCondition => GetWasimSolveAnalysis()?.IsUsingFrequencyDomainCondition == true;

        /// <summary>
        /// Needs a parent solve. With one present, exactly one of this flag and
        /// IsUsingFrequencyDomainCondition is true; with none, both are false.
        /// </summary>
        public bool IsUsingTimeDomainCondition => GetWasimSolveAnalysis() != null && !IsUsingFrequencyDomainCondition;

        /// <summary>
        /// This flag and the next one form a chain: a specified range needs a pressure reduction
        /// zone, which needs frequency-domain condition. The zone properties are enabled through
        /// these flags.
        /// </summary>
        public bool IsUsingFrequencyDomainConditionAndPressureReductionZone => IsUsingFrequencyDomainCondition && UsePressureReductionZone;

        public bool IsUsingFrequencyDomainConditionAndSpecifyRange => IsUsingFrequencyDomainConditionAndPressureReductionZone && SpecifyRangeForZoneExtension;

        /// <summary>
        /// The counterpart of IsUsingTimeDomainLoadTransfer for the Snapshots type. It also decides
        /// whether GetExecutionModel adds the snapshot step.
        /// </summary>
        public bool IsUsingSnapshotsLoadTransfer => IsUsingTimeDomainCondition && TimeDomainLoadTransferType == WasimAnalysisOptions.TimeDomainLoadTransferType.Snapshots;

        #endregion Commands

        #region Update

        protected override void UpdateCore(CancellationToken ct)
        {

        }

        private static string NormalizePath(string path)
        {
            return null;
        }

        private void MoveResultsFiles(string newDir, string newPrefix, List<Tuple<string, string>> sesamPrefixExtensionList, List<string> extraFileList = null)
        {

        }

        private void MoveLoadTransferFiles(WasimStruContext context)
        {

        }

        private void RenameLoadTransferFiles()
        {

        }

        #endregion Update

        #region IExecutor members

        protected override void ExecutionCompleted(object context)
        {
        }

        protected override bool IsDeleteFilesBeforeExecution() => false;

        /// <summary>
        /// Executing the analysis takes the snapshots of the solve's time series first (when they are the transfer asked
        /// for), then transfers the loads onto the structure model: two Wasim steps, the composite handing context i to
        /// task i. Without Execute Analysis nothing is run.
        /// </summary>
        public override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true)
        {
            // The two composites are filled side by side, so the i-th context belongs to the i-th
            // subtask. Adding to one without the other would hand a step the wrong context.
            var tasks = new CompositeExecutableTask();
            var contexts = new CompositeMessageContext<object>();
            // With ExecuteLoadTransfer off, both composites stay empty but are still returned, and
            // ComputeContextHashCode then yields its seed 17.
            if (ExecuteLoadTransfer)
            {
                if (IsUsingSnapshotsLoadTransfer)
                {
                    // Only snapshots mode adds this pair. Full time-domain and frequency-domain
                    // runs get just the transfer pair below.
                    tasks.AddSubTask(new WasimOperationTask(new WasimCommandSetup(x => { })));
                    contexts.Add(GetWasimSnapshotContext());
                }

                tasks.AddSubTask(new WasimOperationTask(new WasimCommandSetup(x => { })));
                contexts.Add(GetWasimStruContext());
            }

            // Both out parameters are assigned on every path, including the one that leaves the
            // composites empty.
            task = tasks;
            context = contexts;
        }

        public string InputFileName => WasimFileNames.StruInputFile;

        /// <summary>
        /// Passed as Arguments by GetWasimStruContext, so the transfer reads its input from the
        /// analysis folder even when OutputStruFolder sends its work elsewhere.
        /// </summary>
        private string InputFilePath => Path.Combine(GetPhysicalPath(), InputFileName);

        /// <summary>
        /// The snapshots are taken in the load transfer's folder, from its snapshot input.
        /// </summary>
        public WasimSnapshotContext GetWasimSnapshotContext(IParameterContext parameterContext = null)
        {
            // Arguments and SnapshotFileName carry the same file name, relative to
            // WorkingDirectory. GenerateInputFile mirrors DataPreparation, and
            // ExecuteWasimSnapshot mirrors ExecuteLoadTransfer.
            return new WasimSnapshotContext
            {
                Name = Name, WorkingDirectory = GetPhysicalPath(), Arguments = SnapshotsInputFileName, SnapshotFileName = SnapshotsInputFileName,
                UsingTimeDomainSnapshots = IsUsingSnapshotsLoadTransfer, GenerateInputFile = DataPreparation, ExecuteWasimSnapshot = ExecuteLoadTransfer
            };
        }

        private string SnapshotsInputFileName => WasimFileNames.SnapshotsInputFile;

        private void CheckInputData()
        {
        }

        #region Output structure

        /// <summary>
        /// A plain field setter, unlike StruSteps, which goes through SetValue. An empty value
        /// makes GetWasimStruContext fall back to the StruFEM subfolder.
        /// </summary>
        public string OutputStruFolder { get => outputStruFolder; set => outputStruFolder = value; }

        public string GetOutputStruFolderForWorkflow()
        {
            return null;
        }

        public int StruSteps
        {
            get => struSteps;
            set => SetValue(ref struSteps, value, false);
        }

        /// <summary>
        /// The loads are written onto the structure model in the output folder typed, else in the StruFEM folder of the
        /// load transfer's, from the input in the load transfer's folder.
        /// </summary>
        public WasimStruContext GetWasimStruContext(IParameterContext parameterContext = null)
        {
            // Example: with OutputStruFolder empty and physical path P, WorkingDirectory becomes P
            // combined with StruFEM and Arguments becomes P combined with the input file name.
            // With OutputStruFolder set to D, only WorkingDirectory changes, to D.
            return new WasimStruContext
            {
                Name = Name, WorkingDirectory = string.IsNullOrEmpty(OutputStruFolder) ? Path.Combine(GetPhysicalPath(), FemFolderName) : OutputStruFolder,
                Arguments = InputFilePath
            };
        }

        #endregion Output structure

        private List<Tuple<Concept, FemModel, List<string>>> GetFemModelData()
        {
            return null;
        }

        private MassModel GetMassModel()
        {
            return null;
        }

        /// <summary>
        /// Prefix is enabled only when the analysis name is not used as the prefix.
        /// ComputeWasimStruHash picks Name or Prefix by the same flag.
        /// </summary>
        public bool IsPrefixEnabled => !UseAnalysisNameAsPrefix;

        private string GetLoadTransferFilesPrefix()
        {
            return null;
        }

        private string GetLoadTransferFilesDir()
        {
            return null;
        }

        public CompartmentModel GetCompartmentModel()
        {
            return null;
        }

        public MorisonModel GetMorisonModel()
        {
            return null;
        }

        /// <summary>
        /// Finds the parent solve by walking up the concept tree. Every condition flag and
        /// validator reads the solve through this method.
        /// </summary>
        public WasimSolveAnalysis GetWasimSolveAnalysis()
        {
            return this.GetAncestor<WasimSolveAnalysis>();
        }

        public WasimSetupAnalysis GetWasimSetupAnalysis()
        {
            // Propagates a missing parent solve as null instead of throwing.
            return GetWasimSolveAnalysis()?.GetWasimSetupAnalysis();
        }

        /// <summary>
        /// Expects the CompositeMessageContext built by GetExecutionModel. The fold starts at 17
        /// and multiplies by 31 before adding each element. For contexts [snapshot, stru] it gives
        /// (17·31 + h1)·31 + h2, so order counts. Only stru contexts add their settings; any other
        /// context adds just its type name's hash. Long overflow wraps unless checked arithmetic is
        /// on.
        /// </summary>
        protected override long ComputeContextHashCode(object context)
        {
            // The steps that run (the snapshots, the transfer), the transfer with the settings it runs with.
            return ((IEnumerable<object>)context).Aggregate(17L, (hash, c) => hash * 31 + (c is WasimStruContext stru ? ComputeWasimStruHash(stru) : c.GetType().Name.GetHashCode()));
        }

        // The transfer's context names its folders only; the load transfer's own settings decide the rest of its run.
        private long ComputeWasimStruHash(WasimStruContext struContext)
        {
            // Folds every value into one string separated by '|'. A null EndTime adds an empty
            // field. Snapshot times are joined with ';' in list order, so reordering the same
            // times changes the hash. Prefix counts only when UseAnalysisNameAsPrefix is off, and
            // ExtraParameters only when enabled. Zone values count whether or not they are
            // enabled, while StruSteps and ShowStructureModel are not part of it.
            return $"{struContext.WorkingDirectory}|{struContext.Arguments}|{StructureModel.Id}|{DataPreparation}|{TimeDomainLoadTransferType}|{StartTime.Value}|{EndTime?.Value}|{Step.Value}|{string.Join(";", Snapshots.Select(s => s.SnapshotTime.Value))}|{OutputLoadInterfaceFileType}|{PanelPlateOutOfPlaneTolerance.Value}|{PanelToPlateAngularDifference.Value}|{LoadTransferWaterlinePressureType}|{UsePressureReductionZone}|{ZoneExtension.Value}|{SpecifyRangeForZoneExtension}|{ZoneExtensionXMin.Value}|{ZoneExtensionXMax.Value}|{SestraAnalysisType}|{Directory}|{(UseAnalysisNameAsPrefix ? Name : Prefix)}|{OutputFileOperationType}|{(EnableExtraParameters ? ExtraParameters : null)}".GetHashCode();
        }

        #endregion

        #region Dependencies

        protected override IEnumerable<object> GetDependencies()
        {
            yield break;
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
        }

        #endregion Dependencies

        #region Helpers


        public List<double> GetSnapshots(IParameterContext parameterContext = null)
        {
            return null;
        }

        /// <summary>
        /// Checks whether y/x is within a relative tolerance of a whole number, scaled by max(1,
        /// |ratio|). Example: 0.3/0.1 gives 2.9999999999999996, off by about 4e-16 against 3e-9, so
        /// it passes. 0.25/0.1 gives 2.5, off by 0.5, so it fails. An x of 0 gives an infinite or
        /// NaN ratio, and the comparison then yields false.
        /// </summary>
        private static bool IsIntegerMultiple(double y, double x)
        {
            var ratio = y / x;
            return Math.Abs(ratio - Math.Round(ratio)) < 1e-9 * Math.Max(1, Math.Abs(ratio));
        }

        #endregion Helpers

        #region Validation Methods

        /// <summary>
        /// Wraps a key in a localized ValidationResult. Every refusal in the validators goes
        /// through here.
        /// </summary>
        private ValidationResult Refuse(LocalizationKeys key) => this.CreateLocalizedValidationResult(key);

        // The transferred steps lie in the solve's time series: from its first step on, on its time step grid.
        private ValidationResult ValidateStartTime(string propertyName, object value)
        {
            // The solve is fetched before the gate but used only after it. Passing the gate needs
            // IsUsingTimeDomainCondition, which needs a non-null solve. The checks run in order,
            // and the first failing one sets the message.
            var solve = GetWasimSolveAnalysis();
            if (!IsUsingTimeDomainLoadTransfer)
                return ValidationResult.Success;
            // Example with TimeStep 0.1: StartTime 0.05 is refused here, and StartTime 10.05
            // passes here and the next checks but fails the multiple test, because the ratio is
            // 100.5.
            if (StartTime.Value < solve.TimeStep.Value)
                return Refuse(LocalizationKeys.StartTimeShouldBeGreaterThanOrEqualToTimeStep);
            // A null EndTime leaves the window open, so only the lower bounds and the grid test
            // apply.
            if (EndTime != null && StartTime.Value >= EndTime.Value.Value)
                return Refuse(LocalizationKeys.StartTimeShouldBeLessThanEndTime);
            // Under prescribed motions the start may not come before the motion starts, even if it
            // lies on the time step grid.
            if (solve.IsUsingPrescribedMotionsAnalysisType && StartTime.Value < solve.PrescribedMotionsStartTime.Value)
                return Refuse(LocalizationKeys.StartTimeShouldNotBeBeforePrescribedMotionStartTime);
            return IsIntegerMultiple(StartTime.Value, solve.TimeStep.Value) ? ValidationResult.Success : Refuse(LocalizationKeys.StepOrStartTimeShouldBeIntegerMultipleOfWasimStepTime);
        }

        /// <summary>
        /// Uses the same gate as ValidateStartTime, so the solve is non-null past it.
        /// </summary>
        private ValidationResult ValidateSnapshotStep(string propertyName, object value)
        {
            var solve = GetWasimSolveAnalysis();
            if (!IsUsingTimeDomainLoadTransfer)
                return ValidationResult.Success;
            // Zero and negative steps are refused before the grid test, which would divide by
            // Step's ratio otherwise.
            if (Step.Value <= 0)
                return Refuse(LocalizationKeys.ValueShouldBeGreaterThanZero);
            if (Step.Value < solve.TimeStep.Value)
                return Refuse(LocalizationKeys.StepTimeShouldBeGreaterThanOrEqualToWasimStepTime);
            // Example with TimeStep 0.1: Step 0.5 gives ratio 5 and passes, and Step 0.25 gives
            // 2.5 and is refused.
            return IsIntegerMultiple(Step.Value, solve.TimeStep.Value) ? ValidationResult.Success : Refuse(LocalizationKeys.StepOrStartTimeShouldBeIntegerMultipleOfWasimStepTime);
        }

        /// <summary>
        /// A null EndTime passes without checks. Otherwise the end must stay within the solve's
        /// Duration and any prescribed-motion end, and must leave room for at least two steps.
        /// </summary>
        private ValidationResult ValidateEndTime(string propertyName, object value)
        {
            var solve = GetWasimSolveAnalysis();
            if (!IsUsingTimeDomainLoadTransfer || EndTime == null)
                return ValidationResult.Success;
            var end = EndTime.Value.Value;
            // Example: with Duration 3600, an EndTime of 4000 is refused here.
            if (end > solve.Duration.Value)
                return Refuse(LocalizationKeys.EndTimeCantBeLargerThanDuration);
            // A prescribed-motion end is compared only when the solve has one; a null end skips
            // this check.
            if (solve.IsUsingPrescribedMotionsAnalysisType && solve.PrescribedMotionsEndTime != null && end > solve.PrescribedMotionsEndTime.Value.Value)
                return Refuse(LocalizationKeys.EndTimeLargerThanPrescribedEnd);
            return end - StartTime.Value < Step.Value ? Refuse(LocalizationKeys.MinTwoStepsNeeded) : ValidationResult.Success;
        }

        private ValidationResult ValidateStructureModel(string propertyName, object value)
        {
            return ValidationResult.Success;
        }

        private ValidationResult ValidatePressureReductionZoneExtensionRange(string propertyName, object value)
        {
            // Checked only when frequency-domain condition, the pressure reduction zone and a
            // specified range are all on, and equal bounds are refused too. Both XMin and XMax
            // name this method, so either one reports the clash.
            return IsUsingFrequencyDomainConditionAndSpecifyRange && ZoneExtensionXMin.Value >= ZoneExtensionXMax.Value
                ? Refuse(LocalizationKeys.XMinGreaterOrEqualToXMax) : ValidationResult.Success;
        }

        private ValidationResult ValidateDirectory(string propertyName, object value)
        {
            // Null or empty is accepted. Any other value must pass Path.IsPathRooted.
            return !string.IsNullOrEmpty(Directory) && !Path.IsPathRooted(Directory) ? Refuse(LocalizationKeys.PathMustBeAbsolute) : ValidationResult.Success;
        }

        // Each snapshot is a step of the solve's time series.
        private ValidationResult ValidateSnapshotsList(string propertyName, object value)
        {
            // The gate needs IsUsingTimeDomainCondition, so the solve is non-null after it.
            var solve = GetWasimSolveAnalysis();
            if (!IsUsingSnapshotsLoadTransfer)
                return ValidationResult.Success;
            // The empty case must come first, because Min and Max on an empty sequence of doubles
            // throw InvalidOperationException.
            if (Snapshots == null || Snapshots.Count == 0)
                return Refuse(LocalizationKeys.SnapshotsListEmpty);
            var times = Snapshots.Select(snapshot => snapshot.SnapshotTime.Value).ToList();
            // Only the earliest and latest times are checked against TimeStep, Duration and the
            // prescribed-motion start. Example with TimeStep 0.1 and Duration 3600: times [0.05,
            // 50] fail on the minimum, and [10, 4000] fail on the maximum.
            if (times.Min() < solve.TimeStep.Value)
                return Refuse(LocalizationKeys.SnapshotTimeShouldBeGreaterThanOrEqualToTimeStep);
            if (times.Max() > solve.Duration.Value)
                return Refuse(LocalizationKeys.SnapshotTimeShouldNotBeGreaterThanTheDuration);
            return solve.IsUsingPrescribedMotionsAnalysisType && times.Min() < solve.PrescribedMotionsStartTime.Value
                ? Refuse(LocalizationKeys.MinSnapshotTimeShouldNotBeBeforePrescribedMotionStartTime) : ValidationResult.Success;
        }


        // A dynamic structural analysis needs the full time series of loads.
        private ValidationResult ValidateSestraAnalysisType(string propertyName, object value)
        {
            // QuasiStatic passes in every mode. Any other type is refused under frequency-domain
            // condition or snapshots, and accepted only for a full time-domain transfer.
            if (IsUsingQuasiStaticSestraAnalysisType)
                return ValidationResult.Success;
            if (IsUsingFrequencyDomainCondition)
                return Refuse(LocalizationKeys.SestraAnalysisTypeMustBeQuasiStaticWithFrequencyDomainCondition);
            return IsUsingSnapshotsLoadTransfer ? Refuse(LocalizationKeys.SestraAnalysisTypeMustBeQuasiStaticWithSnapshots) : ValidationResult.Success;
        }

        #endregion Validation Methods

        #region Data Validation

        /// <summary>
        /// Stored by a plain setter. It decides whether GetExecutionModel adds any step, and it
        /// feeds ExecuteWasimSnapshot.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateExecuteLoadTransfer))]
        [DataMember]
        public bool ExecuteLoadTransfer { get => executeLoadTransfer; set => executeLoadTransfer = value; }

        private ValidationResult ValidateExecuteLoadTransfer(string propertyName, object value)
        {
            // Refuses only when both switches are off. With either one on, the check moves on.
            if (!DataPreparation && !ExecuteLoadTransfer)
                return Refuse(LocalizationKeys.LoadTransferDataPreparationAndExecuteAnalysisBothOff);
            // Forced oscillations are refused only while ExecuteLoadTransfer is on. A missing
            // parent solve counts as not forced.
            return ExecuteLoadTransfer && GetWasimSolveAnalysis()?.IsUsingForcedOscillationsAnalysisType == true
                ? Refuse(LocalizationKeys.ForcedOscillationsCantBeUsedWithLoadTransfer) : ValidationResult.Success;
        }

        /// <summary>
        /// Has no validation method of its own. ValidateExecuteLoadTransfer reads it, and
        /// GetWasimSnapshotContext passes it as GenerateInputFile.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool DataPreparation { get => dataPreparation; set => dataPreparation = value; }

        #endregion Data Validation

        #region IInputOutputFileProvider Implementation

        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            yield break;
        }

        #endregion IInputOutputFileProvider Implementation

        #region IRenderable Implementation

        /// <inheritdoc cref="IRenderable.Render(IGraphicsFactory, RenderContext, RenderOptions)"/>
        public void Render(GALDALOR.Commons.Graphics.IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
        }

        private void RenderStructureModel(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
        }

        #endregion IRenderable Implementation

        #region Compartments

        internal IEnumerable<int> GetCompartmentLoadCases()
        {
            return null;
        }

        public bool HasCompartments => true;

        /// <summary>
        /// Reads AreaAdjusted whatever was assigned, and the setter throws the value away. The
        /// stored waterline choice is LoadTransferWaterlinePressureType.
        /// </summary>
        public WasimAnalysisOptions.WaterlinePressureType WaterlinePressureType
        {
            get { return WasimAnalysisOptions.WaterlinePressureType.AreaAdjusted; }
            set { }
        }

        #endregion Compartments

        #region Private Fields

        /// <summary>
        /// Assigned only in the constructors.
        /// </summary>
        private RelationalList<SnapshotItem> snapshots;
        private string outputStruFolder;
        private int struSteps;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Required reference. ComputeWasimStruHash reads its Id, so choosing another model changes
        /// the context hash.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateStructureModel))]
        [DataMember]
        [RequiredReference]
        public Reference<IElementModelConcept> StructureModel { get { return structureModel; } set { SetReference(ref structureModel, value, false); } }

        /// <summary>
        /// Time is a value type, as EndTime's Time? shows, so an unset StartTime holds the default
        /// Time. Shown only for a standalone full time-domain transfer.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateStartTime))]
        [DataMember]
        [VisibleBy(nameof(IsUsingTimeDomainLoadTransferAndStandalone))]
        [EnableBy(nameof(IsUsingTimeDomainCondition))]
        public Time StartTime { get { return startTime; } set { startTime = value; } }

        /// <summary>
        /// An auto-property, not backed by the endTime field. Null skips ValidateEndTime and the
        /// end check in ValidateStartTime.
        /// </summary>
        [Scriptable]
        [ValidationMethod(nameof(ValidateEndTime))]
        [DataMember]
        [EnableBy(nameof(IsUsingTimeDomainCondition))]
        [Optional]
        [VisibleBy(nameof(IsUsingTimeDomainLoadTransferAndStandalone))]
        public Time? EndTime { get; set; }

        /// <summary>
        /// Shown for any full time-domain transfer. ValidateSnapshotStep requires it to be
        /// positive, at least the solve's time step, and on that step's grid.
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsUsingTimeDomainCondition))]
        [Scriptable]
        [ValidationMethod(nameof(ValidateSnapshotStep))]
        [VisibleBy(nameof(IsUsingTimeDomainLoadTransfer))]
        public Time Step { get { return step; } set { step = value; } }

        /// <summary>
        /// Chooses between FullTimeDomain and Snapshots. That decides which of the two time-domain
        /// flags holds, and whether the snapshot step runs.
        /// </summary>
        [Scriptable]
        [EnableBy(nameof(IsUsingTimeDomainCondition))]
        [DataMember]
        public WasimAnalysisOptions.TimeDomainLoadTransferType TimeDomainLoadTransferType { get { return timeDomainLoadTransferType; } set { timeDomainLoadTransferType = value; } }

        [DataMember]
        [Scriptable]
        public WasimAnalysisOptions.OutputLoadInterfaceFileType OutputLoadInterfaceFileType { get { return outputLoadInterfaceFileType; } set { SetValue(ref outputLoadInterfaceFileType, value, false); } }


        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        public Fraction PanelPlateOutOfPlaneTolerance { get { return panelPlateOutOfPlaneTolerance; } set { SetValue(ref panelPlateOutOfPlaneTolerance, value, false); } }

        [DataMember]
        [GreaterThanZero]
        [Scriptable]
        public Angle PanelToPlateAngularDifference { get { return panelToPlateAngularDifference; } set { SetValue(ref panelToPlateAngularDifference, value, false); } }

        [Scriptable]
        [EnableBy(nameof(IsUsingFrequencyDomainCondition))]
        [DataMember]
        public WasimAnalysisOptions.LoadTransferWaterlinePressureType LoadTransferWaterlinePressureType { get { return loadTransferWaterlinePressureType; } set { SetValue(ref loadTransferWaterlinePressureType, value, false); } }

        /// <summary>
        /// Gates ZoneExtension and SpecifyRangeForZoneExtension through
        /// IsUsingFrequencyDomainConditionAndPressureReductionZone.
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy(nameof(IsUsingFrequencyDomainCondition))]
        public bool UsePressureReductionZone { get { return usePressureReductionZone; } set { usePressureReductionZone = value; } }

        /// <summary>
        /// The positive-value attribute is keyed to the same flag that enables the property.
        /// </summary>
        [DataMember]
        [EnableBy(nameof(IsUsingFrequencyDomainConditionAndPressureReductionZone))]
        [EnabledAndGreaterThanZero(nameof(IsUsingFrequencyDomainConditionAndPressureReductionZone))]
        [Scriptable]
        public Length ZoneExtension { get { return zoneExtension; } set { SetValue(ref zoneExtension, value, false); } }

        [Scriptable]
        [EnableBy(nameof(IsUsingFrequencyDomainConditionAndPressureReductionZone))]
        [DataMember]
        public bool SpecifyRangeForZoneExtension { get { return specifyRangeForZoneExtension; } set { specifyRangeForZoneExtension = value; } }

        [DataMember]
        [EnableBy(nameof(IsUsingFrequencyDomainConditionAndSpecifyRange))]
        [Scriptable]
        [ValidationMethod(nameof(ValidatePressureReductionZoneExtensionRange))]
        public Length ZoneExtensionXMax { get { return zoneExtensionXMax; } set { zoneExtensionXMax = value; } }

        [DataMember]
        [EnableBy(nameof(IsUsingFrequencyDomainConditionAndSpecifyRange))]
        [Scriptable]
        [ValidationMethod(nameof(ValidatePressureReductionZoneExtensionRange))]
        public Length ZoneExtensionXMin { get { return zoneExtensionXMin; } set { zoneExtensionXMin = value; } }

        /// <summary>
        /// Checked by ValidateDirectory: it may be left empty, but a value must be a rooted path.
        /// </summary>
        [DirectoryPath]
        [DataMember]
        [Scriptable]
        [ValidationMethod(nameof(ValidateDirectory))]
        public string Directory { get { return directory; } set { directory = value; } }

        /// <summary>
        /// Enabled only while UseAnalysisNameAsPrefix is off. Until then the analysis Name takes
        /// its place in the hash.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy(nameof(IsPrefixEnabled))]
        public string Prefix { get { return prefix; } set { SetValue(ref prefix, value, false); } }

        [Scriptable]
        [DataMember]
        public bool UseAnalysisNameAsPrefix { get { return useAnalysisNameAsPrefix; } set { SetValue(ref useAnalysisNameAsPrefix, value, false); } }

        [Scriptable]
        [DataMember]
        public OutputFileOperationType OutputFileOperationType { get { return outputFileOperationType; } set { SetValue(ref outputFileOperationType, value, false); } }

        /// <summary>
        /// Validated against the chosen condition and transfer type by ValidateSestraAnalysisType.
        /// </summary>
        [DataMember]
        [Scriptable]
        [ValidationMethod(nameof(ValidateSestraAnalysisType))]
        public WasimAnalysisOptions.SestraAnalysisType SestraAnalysisType { get { return sestraAnalysisType; } set { sestraAnalysisType = value; } }

        [DataMember]
        [Scriptable]
        public bool EnableExtraParameters { get { return enableExtraParameters; } set { SetValue(ref enableExtraParameters, value, false); } }

        /// <summary>
        /// Shown only while EnableExtraParameters is on. ComputeWasimStruHash ignores its text
        /// while that switch is off.
        /// </summary>
        [DataMember]
        [Scriptable]
        [VisibleBy(nameof(EnableExtraParameters))]
        public string ExtraParameters { get { return extraParameters; } set { SetValue(ref extraParameters, value, false); } }

        [DataMember]
        [Scriptable]
        public bool ShowStructureModel { get { return showStructureModel; } set { SetValue(ref showStructureModel, value, true); } }

        // A new load transfer prepares its input and runs, as the solve's own ExecuteLoadTransfer starts on.
        private bool executeLoadTransfer = true;

        /// <summary>
        /// Starts on, like ExecuteLoadTransfer, so a new analysis passes
        /// ValidateExecuteLoadTransfer's both-off check.
        /// </summary>
        private bool dataPreparation = true;

        /// <summary>
        /// Starts as an empty Reference, so StructureModel is not null before a model is chosen.
        /// </summary>
        private Reference<IElementModelConcept> structureModel = new Reference<IElementModelConcept>();

        private Time startTime;

        private Time? endTime;

        private Time step;

        private WasimAnalysisOptions.TimeDomainLoadTransferType timeDomainLoadTransferType;

        private WasimAnalysisOptions.OutputLoadInterfaceFileType outputLoadInterfaceFileType;

        private Fraction panelPlateOutOfPlaneTolerance;

        private Angle panelToPlateAngularDifference;

        private WasimAnalysisOptions.LoadTransferWaterlinePressureType loadTransferWaterlinePressureType;

        private bool usePressureReductionZone;

        private Length zoneExtension;

        private bool specifyRangeForZoneExtension;

        private Length zoneExtensionXMax;

        private Length zoneExtensionXMin;

        private string directory;

        private string prefix;

        /// <summary>
        /// Starts on, which leaves Prefix disabled and puts Name in the hash until the user changes
        /// it.
        /// </summary>
        private bool useAnalysisNameAsPrefix = true;

        private OutputFileOperationType outputFileOperationType;

        private WasimAnalysisOptions.SestraAnalysisType sestraAnalysisType;

        /// <summary>
        /// Starts on, so ExtraParameters is visible and counted in the hash from the start.
        /// </summary>
        private bool enableExtraParameters = true;

        private string extraParameters;

        private bool showStructureModel = true;

        #endregion Public Properties
    }
}
