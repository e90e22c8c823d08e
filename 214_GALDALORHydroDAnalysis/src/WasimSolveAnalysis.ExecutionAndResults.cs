using MELVENIX.One.Workflow.CommandModel.ParameterModel;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using MELVENIX.One.Workflow.CommandModel.ExecutableCommands;
using OBBEBEX.Sigma.ConceptCore.ConceptModel;
using GALDALOR.Commons.Mathematics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.ExecutionModel.Tasks;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using OxyPlot;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.Analysis
{
	/// <summary>
	/// The WasimSolveAnalysis concept is an executable concept within the Sesam workbench and represents the core
	/// analysis set-up and hence can be thought of as a relatively important concept. In general it holds all input
	/// that is valid for a given analysis and which will be used to create the appropriate input files for the core
	/// solver wasim, namely wasim.in and Resp.inp.
	/// <para/>
	/// All options on the user interface with respect to wasim are in this concept and hence also a large amount of
	/// methods and properties.
	/// <remarks>
	/// <para/>
	/// Notes:
	/// <list type="bullet">
	///     <item>
	///         <description>Do not change the default values of any properties that are scriptable and and result of the
	///         chosen analysis type. This will enable backwards compatibility for xml files created in an earlier version
	///         of the concept.</description>
	///     </item>
	///     <item>
	///         <description>Be aware of properties with same name, one on each side of concept inheritance</description>
	///     </item>
	/// </list>
	/// </remarks>
	/// </summary>
	public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand, IInputOutputFileProvider, IPlottable, IPlottableDataSourceProvider, IOpenable
	{
		/// <summary>
		/// Filename (absolute path) of the auxiliary-forces file (e.g. <c>*.hydro-all</c>).
		/// </summary>
		[RequiredIf("IsUsingAuxiliaryForcesAndBladedFormat")]
		[DataMember]
		[FilterProperty("BladedForceFileNameFilter")]
		[VisibleBy("IsUsingAuxiliaryForcesAndBladedFormatAndStandalone")]
		[InputFilePath]
		[Scriptable]
		public string BladedForceFileName { get; set; }

		/// <summary>
		/// True even when motion isn't Bladed (e.g. WASIM motion + Bladed forces pipeline).
		/// </summary>
		public bool IsUsingBladedForceAndNotBladedMotion => true;

		/// <summary>
		/// Filename (absolute path) of the spatial pressure-data source file for pressure
		/// reconstruction (e.g. *.wasim-reconstructed).
		/// </summary>
		[VisibleBy("IsUsingPressureReconstructionFromFile")]
		[RequiredIf("IsUsingPressureReconstructionFromFile")]
		[Scriptable]
		[FilterProperty("PressureReconstructionFileNameFilter")]
		[InputFilePath]
		public string PressureReconstructionSourceFile { get; set; }

		/// <summary>
		/// Used to describe which file name filter should be used when selecting
		/// the body ID file.
		/// </summary>
		[XmlIgnore]
		public string FileNameFilter { get; }

		/// <summary>
		/// Whether this type of analysis is non-linear or not.
		/// </summary>
		[XmlIgnore]
		public bool IsNonlinearAnalysisType => AlgorithmAnalysisType == WasimAnalysisOptions.AlgorithmAnalysisType.NonLinear;

		/// <summary>
		/// File name filter for selecting hydro-all files.
		/// </summary>
		public string BladedForceFileNameFilter { get; }

		/// <summary>
		/// File name filter for selecting bladed-motion files.
		/// </summary>
		public string BladedMotionFileNameFilter { get; }

		/// <summary>
		/// File name filter for selecting wasim-motion result.
		/// </summary>
		public string WasimMotionFileNameFilter { get; }

		/// <summary>
		/// <see cref="PressureReconstructionFileNameFilter"/> is a file name filter for files of interest, for example .wasim-body.
		/// </summary>
		/// <returns>filter string</returns>
		public string PressureReconstructionFileNameFilter { get; }

		/// <summary>
		/// Project path relative path to the analysis.
		/// </summary>
		public string RelativePathToWasimSetup
		{
			get;
		}

		/// <summary>
		/// Absolute path to the wasim setup.
		/// </summary>
		/// <returns>property value</returns>
		public string AbsolutePathToWasimSetup
		{
			get;
		}

		/// <summary>
		/// <see cref="GetFemModelData"/> returns a list of model data tuples, each consisting of
		/// <list type="bullet">
		///     <item>
		///         <description>
		/// Concept, typically HydroModel. Serves to identify local/global and generic/specific.</description>
		///     </item>
		///     <item>
		///         <description>FemModel, which is the filtered version where this analysis is concerned</description>
		///     </item>
		///     <item>
		///         <description>List of load cases, i.e. case names as strings.</description>
		///     </item>
		/// </list>
		/// </summary>
		public List<Tuple<global::GALDALOR.Sesam.Commons.ConceptCore.Concept, GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts.FemModel, List<string>>> GetFemModelData()
		{
			return null;
		}

		/// <summary>
		/// <see cref="GetMassModel"/> returns the mass model of this analysis.
		/// </summary>
		public MassModel GetMassModel()
		{
			return null;
		}

		/// <summary>
		/// Checks for input errors.
		/// </summary>
		public void CheckInputData()
		{
		}

		/// <summary>
		/// Returns the mass matrix of the selected loads for this analysis.
		/// </summary>
		/// <returns>Mass matrix as 6x6 matrix</returns>
		public Matrix GetMassMatrix()
		{
			return null;
		}

		/// <summary>
		/// Returns a list of the GALDALOR.HydroD.HydroModeling.LoadCrossSections that are of
		/// interest to the load calculations for this analysis.
		/// </summary>
		/// <returns>A list of GALDALOR.HydroD.HydroModeling.LoadCrossSections objects</returns>
		public List<LoadCrossSections> GetLoadCrossSectionList()
		{
			return null;
		}

		/// <summary>
		/// Returns true if any of the children of this concept is a morison model.
		/// </summary>
		/// <returns>true if any of the children of this concept is a morison model.</returns>
		public bool HasMorisonModel => true;

		/// <remarks>
		/// Just checks if any Compartments exist.
		/// </remarks>
		public bool HasCompartments => true;

		/// <remarks>
		/// Checks if compartments contains any compartment loads.
		/// </remarks>
		/// <returns>True if compartments contains any compartment loads.</returns>
		public bool HasCompartmentLoads => true;

		/// <summary>
		/// Get a compartment model object
		/// </summary>
		/// <returns></returns>
		public CompartmentModel GetCompartmentModel()
		{
			return null;
		}

		/// <summary>
		/// <see cref="GetWasimSetupAnalysis"/> gets and returns the current WasimSetupAnalysis!
		/// </summary>
		/// <returns>WasimSetupAnalysis, the parent</returns>
		public WasimSetupAnalysis GetWasimSetupAnalysis()
		{
			return WasimSetupAnalysis.Value;
		}

		/// <summary>
		/// <see cref="DatabaseUnits"/> returns the units of all model parameters from the HydroModel
		/// in the analysis.
		/// </summary>
		/// <returns><see cref="DatabaseUnits"/> Input units that Sesam uses to store the model. </returns>
		public DatabaseUnits DatabaseUnits
		{
			get;
		}

		/// <summary>
		/// Gets the Length Scalar Unit
		/// </summary>
		/// <returns>Length unit from UnitSystemManager stored in ContextSettings</returns>
		private Length LengthUnit
		{
			get;
		}

		/// <summary>
		/// Gets the mass unit from <see cref="DatabaseUnits"/>
		/// </summary>
		/// <returns>unit for mass</returns>
		private static Mass MassUnit => Mass.Kilogram;

		/// <summary>
		/// <see cref="GetWasimResponseResults"/> starts a WasimResponse Instance and return the
		/// WasimResponseResults <see cref="WasimResponseResults"/> object!
		/// </summary>
		/// <returns>List of WasimReponseResults, which represent the response results</returns>
		private List<WasimResponseResults> GetWasimResponseResults()
		{
			return null;
		}

		/// <summary>
		/// <see cref="MotionResultFilePath"/> returns path to the Result files!
		/// </summary>
		/// <returns>string, absolute path</returns>
		public string MotionResultFilePath
		{
			get;
		}

		/// <summary>
		/// <see cref="MotionResultFilesExistForAllRuns"/> returns whether response result files
		/// exist or not for all runs.
		/// </summary>
		/// <returns>Results exist or not</returns>
		private bool MotionResultFilesExistForAllRuns => true;

		/// <summary>
		/// <see cref="InputFilesExistForAllRuns"/> returns whether input files exist or not for all runs.
		/// </summary>
		/// <returns>files exist or not</returns>
		private bool InputFilesExistForAllRuns => true;

		/// <summary>
		/// <see cref="LoadTransferFilesExistForAllRuns"/> returns whether response result files
		/// exist or not for all runs.
		/// </summary>
		/// <returns>Results exist or not</returns>
		private bool LoadTransferFilesExistForAllRuns => true;

		/// <summary>
		/// Get a list oF input files for WASIM Solve without RESP. Derived classes may get additional files.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<string> GetInputFiles()
		{
			return null;
		}

		/// <summary>
		/// Get a list of output files for WASIM Solve without RESP. Derived classes may get additional files.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<string> GetOutputFiles()
		{
			return null;
		}

		/// <summary>
		/// Loads and loops through the list of AdditionalContents in the HydroModel object
		/// listing the compartment additionalContents for this analysis.
		/// </summary>
		public CompartmentContents GetCompartmentContents()
		{
			return null;
		}

		/// <summary>
		/// Get a damage case object
		/// </summary>
		/// <returns></returns>
		public DamageCases GetDamageCases()
		{
			return null;
		}

		/// <summary>
		/// Private method for returning if we should sort the compartments into the different damage cases or not.
		/// </summary>
		/// <returns>True if we should sort them, false if not.</returns>
		private bool HasDamagedCompartments => true;

		/// <summary>
		/// Returns a list of defined PressurePanel defined in the model.
		/// </summary>
		/// <returns>List of PressurePanels</returns>
		public List<PressurePanel> GetPressurePanels()
		{
			return null;
		}

		/// <summary>
		/// <see cref="Ignore"/> controls and specifies which dependencies are handled/ignored by the
		/// dependency handler.
		/// </summary>
		/// <param name="upstreamDependency">upstream dependency</param>
		/// <param name="propertyName">name of the property</param>
		/// <returns>True if that dependency is to be ignored.</returns>
		protected override bool Ignore(object upstreamDependency, string propertyName)
		{
			return false;
		}

		/// <summary>
		/// Getter returns the upstream dependent concepts used to update ready state of the analysis in
		/// the dependency handler. <see cref="GetDependencies"/>
		/// </summary>
		/// <returns></returns>
		protected override IEnumerable<object> GetDependencies()
		{
			return new object[] { WasimSetupAnalysis.Value, IrregularTimeCondition.Value, FrequencyDomainCondition.Value, RegularWaveSet.Value,
				MotionControlSprings.Value, Rudder.Value, PressureReconstructionSourceAnalysis.Value }.Where(dependency => dependency != null);
		}

		/// <summary>
		/// This is used to check there are no duplicate values in
		/// additional Periods and Headings.
		/// </summary>
		private bool IsDuplicateAdditionalPeriods => true;

		/// <summary>
		/// <see cref="WaterlinePressureType"/> is a wasim option and hence for waveforce analysis only.
		/// </summary>
		/// <returns>property value</returns>
		public WasimAnalysisOptions.WaterlinePressureType WaterlinePressureType
		{
			// The default of ConstantPressureCentroid is what older saved analyses without this
			// value will load as, so changing it changes the meaning of those files.
			get;
			set;
		} = WasimAnalysisOptions.WaterlinePressureType.ConstantPressureCentroid;

		// When true, the zone extension settings below apply to the waterline pressure treatment
		// chosen in WaterlinePressureType; when false they are kept but have no role.
		public bool UsePressureReductionZone
		{
			get;
			set;
		}

		// Length is a QuantityTypes quantity, so the value carries its own unit and is converted
		// on use rather than assumed to be in the database length unit.
		public Length ZoneExtension
		{
			get;
			set;
		}

		// Selects whether the zone extension is limited to the x interval given by
		// ZoneExtensionXMin and ZoneExtensionXMax.
		public bool SpecifyRangeForZoneExtension
		{
			get;
			set;
		}

		// Read together with ZoneExtensionXMin only when SpecifyRangeForZoneExtension is true; the
		// shown setters enforce no ordering, so XMax can be set below XMin.
		public Length ZoneExtensionXMax
		{
			get;
			set;
		}

		// Lower x bound of the zone extension range; a Length, so compare it with
		// ZoneExtensionXMax as quantities, not as raw numbers.
		public Length ZoneExtensionXMin
		{
			get;
			set;
		}

		/// <summary>
		/// <see cref="ExecuteLoadTransfer"/> if True the Load transfer command will be added to the database file.
		/// </summary>
		/// <returns>property value</returns>
		public bool ExecuteLoadTransfer
		{
			// Defaults to true, so a new analysis adds the load transfer command unless the user
			// turns it off.
			get;
			set;
		} = true;

		/// <summary>
		/// <see cref="GetCommand"/> gets a correct command (either time or frequency) depending on the analysis type. In time mode,
		/// all lower level stuff will be added as fixed commands (WasimSolveCommand) with relative paths working on the engine directory.
		/// In frequency mode, the lower level commands must be created as child commands to match input road, output road and for parameter context.
		/// </summary>
		/// <returns></returns>
		public IExecutableCommand GetCommand()
		{
			return null;
		}

		/// <summary>
		/// Gets command input...
		/// </summary>
		/// <returns></returns>
		public object GetCommandInput()
		{
			return null;
		}

		/// <summary>
		/// <see cref="UpdateCore"/> is an overide of the base implementation.
		/// </summary>
		/// <exception cref="AnalysisException">Should be thrown when the wave loads are not in place (and other results).</exception>
		protected override void UpdateCore(CancellationToken ct)
		{
		}

		/// <summary>
		/// <see cref="GetExecutionModel"/> gets necessary components and assemble the execution model for
		/// running external commands for this analysis.
		/// </summary>
		/// <param name="task">Output parameter containing the relevant executable task.</param>
		/// <param name="context">Output parameter containing the necessary context information.</param>
		/// <param name="throwException">Should an exception be thrown if the execution model is not up to date? This
		/// forces the user to run Update before retrieving the execution model. Defaults to true.</param>
		public override void GetExecutionModel(out IExecutableTask task, out object context, bool throwException = true)
		{
			// A frequency-domain solve runs each of its runs (its own task on its own context), then Fourier over their
			// results; any other solve is its one run. The composite hands context i to task i; each solve writes its
			// result files under the analysis's prefix, to its result directory. A restart solves only the runs that
			// its last solve left without results.
			var tasks = new CompositeExecutableTask();
			var contexts = new CompositeMessageContext<object>();
			if (IsFrequencyDomainAnalysis)
			{
				foreach (var run in this.GetDescendants<WasimRun>().Where(run => !RestartMode || !run.MotionResultsFileExists))
				{
					run.GetRunExecutionModel(out var runTask, out var runContext, throwException);
					tasks.AddSubTask(runTask);
					contexts.Add(runContext);
				}

				if (ExecuteWasimFourier)
				{
					tasks.AddSubTask(new WasimOperationTask(new WasimCommandSetup(x => { })));
					contexts.Add(GetWasimFourierContext());
				}
			}
			else
			{
				tasks.AddSubTask(new WasimOperationTask(new WasimCommandSetup(x => { })));
				contexts.Add(GetWasimSolveContext());
			}

			foreach (var solveContext in contexts.OfType<WasimSolveContext>())
				solveContext.SetOutputFileSettings(GlobalResponseFilesPrefix, GlobalResponseFilesPrefix, GetGlobalResponseFilesDir(), OutputFileOperationType.ToString());
			task = tasks;
			context = contexts;
		}

		/// <summary>
		/// <see cref="GetExecutionModelTimeDomain"/> gets execution model for Wasim Solve in Time domain.
		/// </summary>
		/// <returns>CompositeExecutableCommand.</returns>
		private IExecutableCommand GetExecutionModelTimeDomain()
		{
			return null;
		}

		/// <summary>
		/// <see cref="GetExecutionModelFrequencyDomain"/> gets execution model for Wasim Solve in frequency domain.
		/// </summary>
		/// <returns>CompositeExecutableCommand</returns>
		private IExecutableCommand GetExecutionModelFrequencyDomain()
		{
			return null;
		}

		/// <summary>
		/// <see cref="AddWasimSolveCommandsForFrequencyDomain"/> adds the WasimSolveCommands for a batch of combined runs.
		/// Note that for frequency since the input files written are different for each run, the input file must be created
		/// as an input for the CreateDirectoryCommand and then copied in as engine input.
		/// Path to executable is created after the updates are done, as the UnitSystemManager can not be access at the time
		/// of createing the installation path string.
		/// </summary>
		/// <returns>IEnumerable of command</returns>
		private IEnumerable<IExecutableCommand> AddWasimSolveCommandsForFrequencyDomain()
		{
			return null;
		}

		/// <summary>
		/// Adds any CalmSea command to the composite command
		/// </summary>
		private IExecutableCommand AddCalmSeaCommand()
		{
			return null;
		}

		/// <summary>
		/// Adds the commands for the frequency runs.
		/// </summary>
		private IExecutableCommand AddFrequencyRunsCommands()
		{
			return null;
		}

		/// <summary>
		/// <see cref="AddLoadTransferCommands"/> adds 1 or more load transfer commands depending on the position of
		/// the boundaries.
		/// </summary>
		/// <returns></returns>
		private IExecutableCommand AddLoadTransferCommands(List<LoadTransferAnalysis> loadTransferAnalyses, bool snapshot = false)
		{
			return null;
		}

		/// <summary>
		/// <see cref="ExecutionCompleted"/> is an overide of the base implementation.
		/// </summary>
		/// <param name="context"></param>
		protected override void ExecutionCompleted(object context)
		{
		}

		/// <summary>
		/// Stores any listed section results.
		/// </summary>
		private void StoreSectionalResults()
		{
		}

		/// <summary>
		/// <see cref="GetAreResultsUpToDate"/> is an overide of the base implementation.
		/// Hash keys are computed from all the input relevant for a completed run, e.g., environment,
		/// hydro model and wasim solve, and must remain unchanged while a run is completed w/ output up to date
		/// on disk.
		/// </summary>
		/// <returns></returns>
		protected override bool GetAreResultsUpToDate()
		{
			return true;
		}

		/// <summary>
		/// Computes a hash key of the wasim solve input, used to see whether it differs from the last run.
		/// </summary>
		/// <returns>Returns the hash key of the input.</returns>
		protected override long ComputeInputHashCode()
		{
			// The value returned here is compared with the stored value from the last run, so any
			// input that affects results must feed into it.
			return 0L;
		}

		/// <summary>
		/// <see cref="ComputeContextHashCode"/> computes LongHashCode of current wasim context to store hashcode for use in
		/// later check if rerun is necessary.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		protected override long ComputeContextHashCode(object context)
		{
			// Stored after a run and compared later to decide whether a rerun is needed; equal
			// values mean the context is treated as unchanged.
			return 0L;
		}

		/// <summary>
		/// Compute hash code for wasim solve in frequency domain using relevant context and properties of this analysis.
		/// </summary>
		/// <param name="includeRunGenerationProperties"></param>
		/// <param name="includeFourierProperties">if true include fourrier properties</param>
		/// <returns></returns>
		public long ComputeContextHashCodeFrequencyDomain(bool includeRunGenerationProperties = true, bool includeFourierProperties = true)
		{
			// The two flags let callers leave out the run generation or Fourier inputs, so a hash
			// taken with a flag off will not match one taken with it on.
			return 0L;
		}

		/// <summary>
		/// Compute hash code for current WasimSolveContext for this analysis.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public long ComputeWasimSolveContextHashCode(WasimSolveContext context)
		{
			return 0L;
		}

		/// <summary>
		/// Compute a hash key for input relevant for the Fourier analysis.
		/// </summary>
		/// <returns></returns>
		public long ComputeFourierContextHashCode()
		{
			return 0L;
		}

		/// <summary>
		/// Compute a hash key for properties that are used in generation of frequencies for batch run as shown in
		/// DirectionAndFrequencyForm
		/// </summary>
		/// <returns></returns>
		private long ComputeHashForFrequencies()
		{
			return 0L;
		}

		/// <summary>
		/// Computes a hash key for all directions.
		/// </summary>
		/// <returns></returns>
		private long ComputeHashForDirections()
		{
			return 0L;
		}

		/// <summary>
		/// Computes hash keys for all string properties of interest by
		/// computing the hash key of the UTF encoding of each string.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static int ComputeHashForString(string s)
		{
			// Returns an int while the hash methods above return long; callers widen it when
			// combining it into a long hash.
			return 0;
		}

		/// <summary>
		/// <see cref="IsDeleteFilesBeforeExecution"/> will return whether to delete files before execution
		/// </summary>
		/// <returns></returns>
		protected override bool IsDeleteFilesBeforeExecution()
		{
			// Returning false keeps files from earlier runs in place when execution starts.
			return false;
		}

		/// <summary>
		/// <see cref="GetWasimSolveContext"/> gets the current hydrostatic context
		/// </summary>
		/// <param name="parameterContext">parameter context</param>
		/// <returns></returns>
		public WasimSolveContext GetWasimSolveContext(IParameterContext parameterContext = null)
		{
			// The solve is its own run: its input in its folder.
			return new WasimSolveContext(this, CreateSolveInput(parameterContext), null)
			{
				Name = Name, WorkingDirectory = DirectoryPath, SolveFileName = InputFileName, Arguments = InputFileName
			};
		}

		/// <summary>
		/// <see cref="CreateSolveInput"/> creates a new input file with updates,
		/// if using frequencyDirection table.
		/// </summary>
		/// <param name="parameterContext">parameter context</param>
		/// <returns></returns>
		private string CreateSolveInput(IParameterContext parameterContext = null)
		{
			return null;
		}

		/// <summary>
		/// <see cref="GetWasimFourierContext"/> gets a WasimFourierContext for this analysis.
		/// </summary>
		/// <param name="executeWasimFourierOnly"></param>
		/// <param name="parameterContext"></param>
		/// <returns></returns>
		public WasimFourierContext GetWasimFourierContext(bool executeWasimFourierOnly = false, IParameterContext parameterContext = null)
		{
			// Fourier works in the solve's folder over its runs' inputs (run alone, whether or not the solve runs it).
			return new WasimFourierContext
			{
				Name = Name, WorkingDirectory = DirectoryPath, Arguments = WasimFourierInputFileName,
				FourierInputFileName = WasimFourierInputFileName, FourierRunsInputFileName = WasimFourierRunsInputFileName,
				WasimRunsInputPaths = this.GetDescendants<WasimRun>().Select(run => run.GetInputFilePath()).ToList(),
				ExecuteWasimFourier = ExecuteWasimFourier || executeWasimFourierOnly
			};
		}

		/// <summary>
		/// <see cref="CanOpen"/> method <see cref="IOpenable.CanOpen"/> always true for this concept
		/// </summary>
		/// <returns></returns>
		public bool CanOpen()
		{
			// Always returns true, so Open is offered for every analysis of this type.
			return true;
		}

		/// <summary>
		/// <see cref="Open"/> method <see cref="IOpenable.Open"/> preprocess if not already
		/// </summary>
		public void Open()
		{
		}

		/// <summary>
		/// <see cref="CanPlotWaveElevation"/> see source code, this is switchable in HydroSettings
		/// </summary>
		/// <param name="concepts"></param>
		/// <returns></returns>
		private bool CanPlotWaveElevation(IEnumerable<Concept> concepts)
		{
			return true;
		}

		/// <summary>
		/// <see cref="PlotWaveElevation"/> invokes a dialog allowing the selection of result type.
		/// </summary>
		private void PlotWaveElevation()
		{
		}

		/// <summary>
		/// <see cref="CanPlotVerticalMotion"/> see souce code, this is switchable in HydroSettings
		/// </summary>
		/// <param name="concepts"></param>
		/// <returns></returns>
		private bool CanPlotVerticalMotion(IEnumerable<Concept> concepts)
		{
			return true;
		}

		/// <summary>
		/// <see cref="PlotVerticalMotion"/> invokes a dialog allowing the selection of result type.
		/// </summary>
		private void PlotVerticalMotion()
		{
		}

		/// <summary>
		/// <see cref="CanPlotHorizontalMotion"/> - see source code, this switchable in HydroSettings.
		/// </summary>
		/// <param name="concepts"></param>
		/// <returns></returns>
		private bool CanPlotHorizontalMotion(IEnumerable<Concept> concepts)
		{
			return true;
		}

		/// <summary>
		/// <see cref="PlotHorizontalMotion"/> invokes a dialog allowing for selection of results type.
		/// </summary>
		private void PlotHorizontalMotion()
		{
		}

		/// <summary>
		/// <see cref="GetPlottableDataSources"/> Gets a list of the plottable
		/// data sources related to this analysis.
		/// </summary>
		/// <returns>Enumerable list of plottable data sources</returns>
		public IEnumerable<DataSource> GetPlottableDataSources()
		{
			// Its sectional loads, then its runs' sources (a run's are offered through its solve); none before it has run.
			return GetDataSourcesForLoadCrossSectionResults().Concat(this.GetDescendants<WasimRun>().SelectMany(run => run.GetPlottableDataSources()));
		}

		/// <summary>
		/// Retrieves load cross sectional results related to this analysis
		/// </summary>
		/// <returns></returns>
		private IEnumerable<DataSource> GetDataSourcesForLoadCrossSectionResults()
		{
			// One source per section along each axis the solve holds sectional loads for: the section's loads over time.
			var axes = new[] { ("X", SectionalXResultForPlotting), ("Y", SectionalYResultForPlotting), ("Z", SectionalZResultForPlotting) };
			foreach (var (axis, results) in axes.Where(a => a.Item2?.Count > 0))
				for (int i = 0; i < results[0].SectionForces.Count; i++)
					yield return new DataSource { Name = $"Section{axis}{i + 1}", Title = $"{this.Name} section {axis}{i + 1}", Items = GetResultsPerSection(results, i).ToList(), CanPlot = true };
		}

		/// <summary>
		/// Gets a list of the sectionalResults for a given position.
		/// </summary>
		/// <param name="sectionalResults"></param>
		/// <param name="position"></param>
		/// <returns>Returns a list of the results for a given position.</returns>
		private static IEnumerable<PlottableSectionForcesResult> GetResultsPerSection(List<WasimSectionalLoadsResults> sectionalResults, int position)
			=> sectionalResults.Select(s => new PlottableSectionForcesResult
			{
				Time = s.Time, ForceX = s.SectionForces[position].SurgeForce, ForceY = s.SectionForces[position].SwayForce,
				ForceZ = s.SectionForces[position].HeaveForce, MomentX = s.SectionForces[position].RollForce,
				MomentY = s.SectionForces[position].PitchForce, MomentZ = s.SectionForces[position].YawForce
			});

		/// <summary>
		/// <see cref="IPlottableDataSourceProvider.HasSubSource"/> Tells whether this concept has subsources or not.
		/// </summary>
		public bool HasSubSource => true;

		/// <summary>
		/// Return a motion plot model based on a selection of motion components to plot.
		/// </summary>
		/// <returns></returns>
		public PlotModel GetPlotModel()
		{
			return null;
		}

		/// <summary>
		/// <see cref="MotionResultsFileExists"/> returns true if the motion result files exists on disk.
		/// </summary>
		/// <returns></returns>
		private bool MotionResultsFileExists => true;

		// Section counts pair with the X, Y and Z sectional result file paths and plotting lists
		// below, one axis each.
		private int NumberOfSectionsX
		{
			get;
		}

		private int NumberOfSectionsY
		{
			get;
		}

		private int NumberOfSectionsZ
		{
			get;
		}

		private string XSectionalLoadResultFilePath
		{
			get;
		}

		private string YSectionalLoadResultFilePath
		{
			get;
		}

		private string ZSectionalLoadResultFilePath
		{
			get;
		}

		/// <summary>
		/// <see cref="SectionalXResultForPlotting"/>just holds WasimSectionalLoadsResults with forces, i.e.
		/// </summary>
		/// <returns>property value</returns>
		[Scriptable(false)]
		[XmlIgnore]
		public List<WasimSectionalLoadsResults> SectionalXResultForPlotting
		{
			// Marked XmlIgnore and not scriptable, so these plotting results are never saved with
			// the analysis and must be rebuilt after a project is reloaded.
			get;
			set;
		}

		/// <summary>
		/// <see cref="SectionalYResultForPlotting"/>just holds WasimSectionalLoadsResults with forces, i.e.
		/// </summary>
		/// <returns>property value</returns>
		[Scriptable(false)]
		[XmlIgnore]
		public List<WasimSectionalLoadsResults> SectionalYResultForPlotting
		{
			get;
			set;
		}

		/// <summary>
		/// <see cref="SectionalZResultForPlotting"/>just holds WasimSectionalLoadsResults with forces, i.e.
		/// </summary>
		/// <returns>property value</returns>
		[Scriptable(false)]
		[XmlIgnore]
		public List<WasimSectionalLoadsResults> SectionalZResultForPlotting
		{
			get;
			set;
		}

		/// <summary>
		/// Initiates a PostrespNewDatabase instance.
		/// </summary>
		internal void StartPostrespNewDatabase(IEnumerable<Concept> concepts)
		{
			SesamProgramStarter.Start(this, () => GetPostrespActivity(true, concepts.OfType<WasimSolveAnalysis>().ToList()));
		}

		/// <summary>
		/// Checks to see if any WasimSolve analysis in the batch is able to post process the result.
		/// </summary>
		/// <param name="concepts">List of concepts in the batch</param>
		/// <returns>True if we can start the post processing</returns>
		private bool CanStartPostrespNewDatabase(IEnumerable<Concept> concepts)
		{
			return true;
		}

		/// <summary>
		/// Initiates a PostrespOldDatabase instance.
		/// </summary>
		internal void StartPostrespOldDatabase(IEnumerable<Concept> concepts)
		{
			SesamProgramStarter.Start(this, () => GetPostrespActivity(false, concepts.OfType<WasimSolveAnalysis>().ToList()));
		}

		// The folder of the first solve selected (else this one's).
		private string GetPostrespWorkingDirectory(IReadOnlyCollection<Concept> conceptList)
		{
			return (conceptList.OfType<WasimSolveAnalysis>().FirstOrDefault() ?? this).DirectoryPath;
		}

		/// <summary>
		/// Checks to see if any WasimSolve analysis in the batch is able to post process the result.
		/// </summary>
		/// <param name="concepts">List of concepts in the batch</param>
		/// <returns>True if we can start the post processing</returns>
		private bool CanStartPostrespOldDatabase(IEnumerable<Concept> concepts)
		{
			return true;
		}

		/// <summary>
		/// The list of WasimSolveAnalysis defined in the concept that the
		/// postrep database is created for.
		/// </summary>
		[XmlArray]
		[DataMember]
		[XmlArrayItem("Reference")]
		public ReferentialList<WasimSolveAnalysis> PostrespDatabaseIsCreatedFor
		{
			// Serialized as an XmlArray of "Reference" items, so entries are stored as references
			// to other analyses rather than as copies of them.
			get;
			set;
		}

		/// <summary>
		/// Merges old results with results from other runs.
		/// </summary>
		/// <param name="wasimSolves"></param>
		/// <param name="fileName"></param>
		private void MergeResults(List<WasimSolveAnalysis> wasimSolves, string fileName)
		{
		}

		private string PostrespReadFormat
		{
			get;
		}

		/// <summary>
		/// The method that is invoked when we start the post resp of multiple wasim solves.
		/// </summary>
		/// <param name="newDatabase">true if the command should use the command line arguments to create a new database, false if not.</param>
		/// <param name="analyses">Analyses that the command should be created from.</param>
		private void GetPostrespActivity(bool newDatabase, List<WasimSolveAnalysis> analyses)
		{
			// Postresp makes its database in the working directory (running its start journal there) or opens the one there.
			var context = new SesamExecutableContext
			{
				Name = Name, WorkingDirectory = GetPostrespWorkingDirectory(analyses),
				Arguments = newDatabase ? PostrespTask.ArgumentNewDatabase : PostrespTask.ArgumentOldDatabase
			};
			TaskExecutionService.ExecuteTask(this, new PostrespTask(), context, null, faulted => TraceException(faulted.Exception));
		}

		/// <summary>
		/// Creates a new entire postresp journal file in a single text format.
		/// </summary>
		/// <param name="analyses">Analyses that the post resp will work on</param>
		/// <param name="workingDirectory">The input and output directory to the post resp activity</param>
		/// <returns></returns>
		private StringBuilder GetJournalFileContent(List<WasimSolveAnalysis> analyses, string workingDirectory)
		{
			return null;
		}

		/// <summary>
		/// Invokes the XtractPostprocessing activity
		/// </summary>
		public IActivity StartXtractDatabase()
		{
			return SesamProgramStarter.Start(this, GetXtractActivity);
		}

		/// <summary>
		/// Gets the activity that will be started when we go to the XTract gui
		/// </summary>
		/// <returns>XtractPostprocessingActivity</returns>
		private IActivity GetXtractActivity()
		{
			// Xtract opens in the solve's folder.
			var context = new SesamExecutableContext { Name = Name, WorkingDirectory = DirectoryPath };
			return TaskExecutionService.ExecuteTask(this, new XtractTask(), context, null, faulted => TraceException(faulted.Exception));
		}

		/// <summary>
		/// If we can start the XTract program.
		/// </summary>
		/// <returns>True if we can.</returns>
		public bool CanStartXtract()
		{
			return true;
		}
	}
}
