/*
 * Gives a Wasim solve analysis its menu actions, file paths, execution paths and referenced
 * inputs. The static constructor registers each action with a predicate that decides when the
 * action is offered. Execute, restart and Fourier-only runs all follow the same steps: record the
 * call in the script, demand the licence, set RestartMode, build a task and context, call
 * ExecutionStarting, and run. Restart and ExecuteOnlyWasimFourier run in the foreground and return
 * a bool, while StartExecution hands the task to the task service and returns an activity. After a
 * whole-model run completes, RestartMode is cleared, the results are taken up, Executed is set and
 * the model hash is stored.
 */
using MELVENIX.One.Workflow.CommandModel.ExecutableCommands;
using GALDALOR.BRIX.TaskExecution.ExecutionModel;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Xml. Serialization;
using System.Runtime.Serialization;
using System.IO;
using System.ComponentModel.DataAnnotations;
using GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.HydroD.Core;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Graphics;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using PropertyTools.DataAnnotations;
using Wasim = GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.HydroD.GraphicsModel;
using System.Collections.Generic;
namespace GALDALOR.HydroD.Analysis {
	/// <summary>
	/// Models a Wasim-solve analysis, which calculates the motions and loads on the hull in waves
	/// </summary>
	[AllowSubFolder]
	[ExecutionRequiresLicence(new[] { "HydroD", "WIND" })]
	[RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
	public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand
	{
		// Runs once for the type before first use, so every analysis shares one set of registered
		// actions; each lambda pair gives the action and the test for when it is available.
		static WasimSolveAnalysis()
		{
			// These entries test only for a non-null analysis, so running and Fourier-only running
			// are offered whenever an analysis is selected.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.ExecuteCommand, analysis => analysis.ExecuteAsync(), analysis => analysis != null);
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.ExecuteCommandWasimFourier, analysis => analysis.ExecuteOnlyWasimFourierAsync(), analysis => analysis != null);
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.RestartCommand, analysis => analysis.RestartAsync(), analysis => analysis.CanRestart());
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.StartXtractDatabase, analysis => XtractDatabaseHelper.StartXtract(analysis), analysis => analysis != null);
			// With multipleSelection the action gets the whole selection; the new-database entry
			// is offered when the clicked analysis reports its solve input file exists.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.StartPostrespNewDatabase, (analysis, selectedConcepts) => PostrespDatabaseHelper.StartPostrespDatabase(analysis, selectedConcepts, isNew:true), (analysis, selectedConcepts) => analysis.WasimSolveInputFileExists, multipleSelection: true);
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.StartPostrespOldDatabase, (analysis, selectedConcepts) => {
				// For an old database the action ignores the clicked analysis and runs once per
				// load transfer analysis found in the selection; it is offered only when the
				// selection holds at least one.
				var loadTransferAnalysis = LoadTransferHelper.GetLoadTransferAnalyses(selectedConcepts);
				loadTransferAnalysis.ForEach(loadTransfer => PostrespDatabaseHelper.StartPostrespDatabase(loadTransfer, selectedConcepts, isNew:false));
			}, (analysis, concepts) => LoadTransferHelper.HasLoadTransferAnalyses(concepts), multipleSelection: true);
			// CreateRuns receives true as its argument.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.CreateRuns, analysis => analysis.CreateRuns(true), analysis => analysis != null);
			RegisterPlotActions();
		}

		private static void RegisterPlotActions()
		{
		}


		public WasimSolveAnalysis()
		{
			AssignDefaultValues();
		}

		// The base constructor attaches parent and name first, so AssignDefaultValues runs on an
		// analysis that already has both.
		public WasimSolveAnalysis(CompositeConcept parent, string name) : base(parent, name)
		{
			AssignDefaultValues();
		}

		public bool IsStandalone => true;

		private void AssignDefaultValues()
		{
		}

		protected override void Initialize()
		{
		}

		// Starts true, so Fourier follows the runs unless it is switched off.
		private bool executeWasimFourier = true;

		// Whether Fourier runs over the results of a frequency-domain solve's runs once they are solved.
		public bool ExecuteWasimFourier
		{
			get => executeWasimFourier;
			set => executeWasimFourier = value;
		}

		// The solve's files in its folder (a frequency-domain solve's runs keep theirs in their own folders).
		public string InputFileName { get => WasimFileNames.InputFile;  }
		public string LoadTransferFileName { get => WasimFileNames.LoadTransferFile;  }
		public string MorisonLoadTransferFileName { get => WasimFileNames.MorisonLoadTransferFile;  }

		private string FourierLoadG1FileName { get => WasimFileNames.FourierLoadG1File;  }

		// Each path joins DirectoryPath with a fixed name from WasimFileNames, so moving the
		// analysis folder moves all of these together.
		public string InputFilePath { get => Path.Combine(DirectoryPath, InputFileName);  }
		public string LoadTransferFilePath { get => Path.Combine(DirectoryPath, LoadTransferFileName);  }
		public string MorisonLoadTransferFilePath { get => Path.Combine(DirectoryPath, MorisonLoadTransferFileName);  }

		// The loads a load transfer takes: Fourier's of a frequency-domain solve, else the solve's own (its Morison ones
		// when it computes only those).
		public string GetLoadTransferFilePath()
		{
			// The frequency-domain test comes first, so a frequency-domain solve gets the Fourier
			// G1 path even when its load type is MorisonLoadsOnly; a time-domain solve with any
			// other load type gets LoadTransferFilePath.
			return IsFrequencyDomainAnalysis ? FourierLoadG1FilePath
				: LoadCalculationType == WasimAnalysisOptions.LoadCalculationType.MorisonLoadsOnly ? MorisonLoadTransferFilePath : LoadTransferFilePath;
		}

		public string FourierLoadG1FilePath { get => Path.Combine(DirectoryPath, FourierLoadG1FileName);  }

		public string WasimFourierInputFileName { get => WasimFileNames.FourierInputFile; }

		public string WasimFourierRunsInputFileName { get => WasimFileNames.FourierRunsInputFile; }

		public override bool CanExecute()
		{
			return true;
		}

		public bool CanRestart()
		{
			return true;
		}

		public bool CanExecuteFourier
		{
			get => true;
		}

		public bool WasimRunsExists => true;

		public bool WasimSolveInputFileExists => true;

		public bool CanExecuteLoadTransfer => true;

		public bool LoadTransferAnalysisExists => true;

		public bool IsInActiveStatus()
		{
			return true;
		}

		// The restart in the foreground, as the script replays it: the solve run in restart mode behind its licence check.
		public bool Restart()
		{
			// The undo scope is completed before the run starts, so the recorded script call does
			// not depend on whether the run below succeeds.
			using (var undoScope = this.BeginUndoScope(this.GetScriptBuilder().InvokeMethod(null, this, nameof(Restart))))
			{
				undoScope.Complete();
			}

			try
			{
				// The demand sits inside the try, so if it throws, the catch traces the exception
				// and Restart returns false instead of propagating it.
				ExecutionRequiresLicenceAttribute.Demand(this);
				// Set before the model is built and run; both the catch and RestartCompleted clear
				// it again, so the flag does not outlive this call.
				RestartMode = true;
				GetExecutionModel(out var task, out var context);
				ExecutionStarting(context);
				// Runs synchronously; RestartCompleted is reached only if Execute returns without
				// throwing.
				task.Execute(new Scope(task, context), context);
				RestartCompleted(context);
				return true;
			}
			catch (Exception e)
			{
				RestartMode = false;
				this.TraceException(e);
				return false;
			}
		}

		public IActivity RestartAsync()
		{
			// Passes restart true and onlyWasimFourier false, so the whole model runs in restart
			// mode and the script records Restart.
			return StartExecution(false, true);
		}

		// A restart leaves restart mode, then completes as a run does: the results taken up and the run recorded.
		private void RestartCompleted(object context)
		{
			// The flag is cleared before the results are taken up; the hash is stored after
			// Executed is set and reflects the execution model at completion.
			RestartMode = false;
			ExecutionCompleted(context);
			Executed = true;
			ExecutionModelHashCode = ComputeExecutionModelHashCode();
			RequestUpdate();
		}

		public IActivity ExecuteAsync()
		{
			return StartExecution(false);
		}

		public IActivity ExecuteOnlyWasimFourierAsync()
		{
			return StartExecution(true);
		}

		// Runs in the background behind the licence check as Execute runs in the foreground: recorded in the script, the
		// model (the whole solve, in restart mode for a restart, or Fourier alone over the results the runs hold) is
		// started, and once it has run the analysis takes up its results.
		private IActivity StartExecution(bool onlyWasimFourier, bool restart = false)
		{
			// Restart is tested before onlyWasimFourier: (false, true) records Restart, (true,
			// false) records ExecuteOnlyWasimFourier, and (false, false) records Execute.
			using (var undoScope = this.BeginUndoScope(this.GetScriptBuilder().InvokeMethod(null, this, restart ? nameof(Restart) : onlyWasimFourier ? nameof(ExecuteOnlyWasimFourier) : nameof(Execute))))
			{
				undoScope.Complete();
			}

			try
			{
				ExecutionRequiresLicenceAttribute.Demand(this);
				// Assigning the argument also clears a flag left on from earlier when an ordinary
				// run starts.
				RestartMode = restart;
				IExecutableTask task;
				object context;
				if (onlyWasimFourier)
				{
					// The Fourier-only path skips GetExecutionModel: it uses an operation task
					// whose command setup does nothing, together with the Fourier context from
					// GetWasimFourierContext(true).
					task = new WasimOperationTask(new WasimCommandSetup(x => { }));
					context = GetWasimFourierContext(true);
				}
				else
				{
					GetExecutionModel(out task, out context);
				}

				ExecutionStarting(context);
				// The success callback repeats RestartCompleted's steps but passes the object the
				// task service gives it; the fault callback only clears the flag and traces,
				// leaving Executed and the hash as they were.
				return TaskExecutionService.ExecuteTask(this, task, context, completed =>
				{
					RestartMode = false;
					ExecutionCompleted(completed);
					Executed = true;
					ExecutionModelHashCode = ComputeExecutionModelHashCode();
					RequestUpdate();
				}, faulted =>
				{
					RestartMode = false;
					this.TraceException(faulted.Exception);
				});
			}
			catch (Exception e)
			{
				RestartMode = false;
				this.TraceException(e);
				// A failure before the task is handed over, such as a refused licence, yields null
				// rather than an activity, so callers of ExecuteAsync, RestartAsync and
				// ExecuteOnlyWasimFourierAsync can receive null.
				return null;
			}
		}

		// Fourier alone over the results the runs hold, in the foreground, as the script replays it.
		public bool ExecuteOnlyWasimFourier()
		{
			using (var undoScope = this.BeginUndoScope(this.GetScriptBuilder().InvokeMethod(null, this, nameof(ExecuteOnlyWasimFourier))))
			{
				undoScope.Complete();
			}

			try
			{
				ExecutionRequiresLicenceAttribute.Demand(this);
				// Unlike Restart, this path leaves RestartMode, Executed and the stored hash
				// untouched; it only starts and completes the Fourier execution.
				var context = GetWasimFourierContext(true);
				var task = new WasimOperationTask(new WasimCommandSetup(x => { }));
				ExecutionStarting(context);
				task.Execute(new Scope(task, context), context);
				ExecutionCompleted(context);
				return true;
			}
			catch (Exception e)
			{
				this.TraceException(e);
				return false;
			}
		}

		public bool CanExecuteWasimFourierOnly()
		{
			return true;
		}

		public override bool ShouldCleanOutputDirectory()
		{
			return true;
		}

		private bool restartMode;

		// Set while a restart runs: the solve continues from where its last run stopped (see GetExecutionModel).
		// XmlIgnore keeps this flag out of XML serialization, so it is not restored when a
		// workspace is loaded.
		[XmlIgnore] public bool RestartMode
		{
			get => restartMode;
			set => restartMode = value;
		}

		public static bool AreSameCondition(List<WasimSolveAnalysis> analyses)
		{
			return true;
		}

		public static bool AreSameVelocity(List<WasimSolveAnalysis> analyses)
		{
			return true;
		}

		public static bool AreDistinctVelocity(List<WasimSolveAnalysis> analyses)
		{
			return true;
		}

		public OffBodyPoints GetOffbodyPointsConcept()
		{
			return null;
		}

		public BodyMotionPoints GetBodyMotionPoints()
		{
			return null;
		}

		public bool HasSpecifiedOffbodyPoints { get => true;  }

		public bool HasSpecifiedWaveElevationPoints { get => true;  }

		public bool IsOutputResultFiles => true;

		public bool IsPrefixEnabled => true;

		// The result files are named after the analysis, or with the prefix typed,
		private string GlobalResponseFilesPrefix { get => UseAnalysisNameAsPrefix ? Name : Prefix;  }

		// and go to the directory typed, else stay in the analysis's folder.
		private string GetGlobalResponseFilesDir()
		{
			return string.IsNullOrEmpty(Directory) ? DirectoryPath : Directory;
		}

		private void MoveGlobalResponseFiles(WasimSolveContext context)
		{
		}

		private void MoveFile(FileInfo originalFile, FileInfo targetFile)
		{
		}

		private string OriginalGlobalResponsePrefix { get => null;  }


		private FileInfo GlobalResponseFileInfo { get => null;  }

		private FileInfo OriginalGlobalResponseFileInfo { get => null;  }

		// Shown and required only when EnableMotionControlSprings is on; its validator is named by
		// a string rather than nameof, so renaming that method would not be caught at compile
		// time.
		[Scriptable]
		[DataMember]
		[ValidationMethod("ValidateMotionControlSprings")]
		[RequiredReference(nameof(EnableMotionControlSprings))]
		[VisibleBy(nameof(EnableMotionControlSprings))]
		public Reference<MotionControlSprings> MotionControlSprings
		{
			get => motionControlSprings;
			set => SetReference(ref motionControlSprings, value, false);
		}

		// Offered and required only when EnableRudder is on, with its choices taken from
		// RudderList.
		[Scriptable]
		[DataMember]
		[ValidationMethod("ValidateRudder")]
		[RequiredReference(nameof(EnableRudder))]
		[VisibleBy(nameof(EnableRudder))]
		[ItemsSourceProperty(nameof(RudderList))]
		public Reference<Rudder> Rudder
		{
			get => rudder;
			set => SetReference(ref rudder, value, false);
		}

		[System.ComponentModel.Browsable(false)]
		public IEnumerable<Rudder> RudderList
		=> GetWasimSetupAnalysis()?.GetHydroModel()?.GetDescendants<Rudder>() ?? Enumerable.Empty<Rudder>();

		// Every reference in this class is assigned through SetReference with the same false
		// argument.
		[DataMember]
		[ValidationMethod(nameof(ValidateWasimSetupAnalysis))]
		[Scriptable]
		public Reference<WasimSetupAnalysis> WasimSetupAnalysis
		{
			get => wasimSetupAnalysis;
			set => SetReference(ref wasimSetupAnalysis, value, false);
		}

		public void OnWasimSetupAnalysisChanged(Reference<WasimSetupAnalysis> oldValue, Reference<WasimSetupAnalysis> newValue)
		{
		}

		// EnableBy with false disables this reference while IsUsingForcedOscillationsAnalysisType
		// is true; it is required only when IsUsingIrregularTimeCondition holds.
		[Scriptable]
		[VisibleBy(nameof(AreIrregularTimeConditionPropertiesVisible))]
		[EnableBy(nameof(IsUsingForcedOscillationsAnalysisType), false)]
		[RequiredReference(nameof(IsUsingIrregularTimeCondition))]
		[ValidationMethod("ValidateIrregularTimeCondition")]
		[DataMember]
		public Reference<IrregularTimeCondition> IrregularTimeCondition
		{
			get => irregularTimeCondition;
			set => SetReference(ref irregularTimeCondition, value, false);
		}

		// Both required and enabled through IsUsingFrequencyDomainCondition, and visible only when
		// AreFrequencyDomainConditionPropertiesVisible holds.
		[Scriptable]
		[VisibleBy(nameof(AreFrequencyDomainConditionPropertiesVisible))]
		[DataMember]
		[RequiredReference(nameof(IsUsingFrequencyDomainCondition))]
		[ValidationMethod(nameof(ValidateFrequencyDomainCondition))]
		[EnableBy(nameof(IsUsingFrequencyDomainCondition))]
		public Reference<FrequencyDomainCondition> FrequencyDomainCondition
		{
			get => frequencyDomainCondition;
			set => SetReference(ref frequencyDomainCondition, value, false);
		}

		private bool IsFrequencyDomainConditionInvalid => true;


		// Visible under IsUsingRegularWaveSetAndStandalone, disabled during forced oscillations
		// like the irregular time condition, and required when IsRegularWaveSetEnabled holds.
		[Scriptable]
		[VisibleBy(nameof(IsUsingRegularWaveSetAndStandalone))]
		[EnableBy(nameof(IsUsingForcedOscillationsAnalysisType), false)]
		[RequiredReference(nameof(IsRegularWaveSetEnabled))]
		[ValidationMethod(nameof(ValidateRegularWaveSet))]
		[DataMember]
		public Reference<RegularWaveSet> RegularWaveSet
		{
			get => regularWaveSet;
			set => SetReference(ref regularWaveSet, value, false);
		}
	}
}
