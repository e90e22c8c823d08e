using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Xml. Serialization;
using System.Runtime.Serialization;
using System.IO;
using System.ComponentModel.DataAnnotations;
using OBBEBEX.One.TaskExecution.ExecutionModel;
using GALDALOR.HydroD.Analysis.SimoWasimCommon;
using GALDALOR.HydroD.Analysis.SimoTemplate;
using GALDALOR.HydroD.Analysis.Validation;
using GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.HydroD.Analysis.Workflow;
using GALDALOR.HydroD.Core;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.One.Graphics;
using GALDALOR.Sesam.Commons.Graphics;
using GALDALOR.Sesam.Commons.Graphics.Model;
using GALDALOR.Sesam.Commons.Graphics.Model.Factory;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;
using GALDALOR.HydroD.Core.ModelVisualization;
using GALDALOR.HydroD.Core.ModelVisualization.VisualElements;
using GALDALOR.HydroD.Core.ModelVisualization.VisualLayers;
using GALDALOR.HydroD.Core.ModelVisualization.VisualLayers.Interfaces;
using GALDALOR.HydroD.Core.ModelVisualization.VisualProperties;
using GALDALOR.HydroD.HydroModelCheckers;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.HydroD.HydroModeling.ModelConverters;
using GALDALOR.HydroD.HydroModeling.StaticStability;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using GALDALOR.Sesam.Commons.ConceptCore.Scripting.Interpretation;
using GALDALOR.Sesam.Commons.ConceptCore.Validation;
using OBBEBEX.Sesam.Commons.IO;
using OBBEBEX.Sesam.Commons.IO.NET;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ModelCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.Quantities.Serialization;
using GALDALOR.Sesam.Commons.Reporting;
using GALDALOR.Sesam.Commons.Scripting.Interpretation;
using GALDALOR.Sesam.Commons.Scripting.Generation;
using GALDALOR.Sesam.Telemetry.Logger;
using LinqStatistics;
using GALDALOR.HydroD.Analysis.Resources;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.Post.Utilities;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess;
using OBBEBEX.Sesam.Quantities;
using GALDALOR.HydroD.Analysis.Postrsp;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess.HydroD;
using GALDALOR.Sesam.Commons.Hydro.Horizon.Model;
using GALDALOR.Sesam.Commons.Hydro.Resources;
using PropertyTools.DataAnnotations;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess.HydroD.Databases.Manage;
using Q = OBBEBEX.One.Quantities.QuantityUnits;
using GALDALOR.Sesam.Commons.Hydro.Horizon.Wasim;
using Wasim = GALDALOR.HydroD.Analysis.Wasim;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Config;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.HydroD.Analysis.Wamit;
using GALDALOR.HydroD.Analysis.SimaFlex;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.Databases;
using GALDALOR.HydroD.Analysis.Mechanical;
using GALDALOR.HydroD.Analysis.Wasim.LoadsAndEnvelopes;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel.Executables;
using GALDALOR.Sesam.Commons.Hydro.Model.Registrations;
using MELVENIX.Sesam.Commons.HydroCommands;
using GALDALOR.Sesam.Commons.Hydro.Application;
using GALDALOR.HydroD.GraphicsModel;
using PlaceholderChecker = GALDALOR.Sesam.Commons.Hydro.StabilityRules.PlaceholderChecker;
using CommandPlaceholderDictionary = GALDALOR.Sesam.Commons.Hydro.StabilityRules.CommandPlaceholderDictionary;
using StandardCommandTemplateParser = GALDALOR.Sesam.Commons.Hydro.StabilityRules.StandardCommandTemplateParser;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess.HydroD.Databases;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess.OpenCloseMode;
using OBBEBEX.One.Workflow.CommandModel;
using System.Collections.Generic;
using static GALDALOR.HydroD.HydroModeling.HydroModelingModel;
using GALDALOR.HydroD.GraphicsModel.Data;
using Graphics=GALDALOR.HydroD.GraphicsModel.Data;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess.OpenCloseMode.IO;
using GALDALOR.Sesam.Commons.Hydro.ResultsAccess.HydroD.Databases.Manage.Response;
namespace GALDALOR.HydroD.Analysis {
	/// <summary>
	/// Models a Wasim-solve analysis, which calculates the motions and loads on the hull in waves
	/// </summary>
	[AllowSubFolder]
	[ExecutionRequiresLicence(new[] { "HydroD", "WIND" })]
	[RequiredParent(typeof(AnalysesFolder), typeof(CompositeActivity))]
	public partial class WasimSolveAnalysis : CompositeExecutableConcept, IExecutableByCommand
	{
		// Runs once per type before first use, so each command is registered with ConceptAction
		// exactly once, however many analyses exist.
		static WasimSolveAnalysis()
		{
			// The enable predicates here only guard against a null target; whether a run is
			// actually possible is left to the action itself.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.ExecuteCommand, analysis => analysis.ExecuteAsync(), analysis => analysis != null, configure: true);
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.ExecuteCommandWasimFourier, analysis => analysis.ExecuteOnlyWasimFourierAsync(), analysis => analysis != null, configure: true);
			// Restart is offered only when the analysis has input and a previous activity to
			// continue from; a fresh analysis with input but no OldActivity cannot be restarted.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.RestartCommand, analysis => analysis.RestartAsync(), analysis => analysis is { Input.HasValue: true, OldActivity: not null }, configure:true);
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.StartXtractDatabase, analysis => XtractDatabaseHelper.StartXtract(analysis), analysis => analysis != null, configure: true);
			// Opening a new result database needs existing input; the multi-select form passes the
			// whole selection on, so several concepts can feed one database.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.StartPostrespNewDatabase, (analysis, selectedConcepts) => PostrespDatabaseHelper.StartPostrespDatabase(analysis, selectedConcepts, isNew:true), (analysis, selectedConcepts) => analysis is { Input.HasValue: true }, configure: true, multiSelect:true);
			// This action ignores the analysis that was clicked and works on the load transfer
			// analyses found in the selection. Each one opens its existing database separately
			// (isNew false).
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.StartPostrespOldDatabase, (analysis, selectedConcepts) => {
				var loadTransferAnalysis = LoadTransferHelper.GetLoadTransferAnalyses(selectedConcepts);
				// An empty result list simply does nothing, but the predicate below already hides
				// the command in that case.
				loadTransferAnalysis.ForEach(loadTransfer => PostrespDatabaseHelper.StartPostrespDatabase(loadTransfer, selectedConcepts, isNew:false));
			}, (analysis, concepts) => LoadTransferHelper.HasLoadTransferAnalyses(concepts), configure: true, multiSelect:true);
			// Unlike the other commands, this one is registered with configure false; CreateRuns
			// receives true as its argument.
			ConceptAction.Register<WasimSolveAnalysis>(LocalizationKeys.CreateRuns, analysis => analysis.CreateRuns(true), analysis => analysis != null, configure: false);
			RegisterPlotActions();
		}

		private static void RegisterPlotActions()
		{
		}


		// Both constructors call AssignDefaultValues so that an analysis made by the parameterless
		// path and one made with a parent and name start from the same defaults.
		public WasimSolveAnalysis()
		{
			AssignDefaultValues();
		}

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

		public bool ExecuteWasimFourier
		{
			get => true;
			set
			{
			}
		}

		public string InputFileName { get => null;  }
		public string LoadTransferFileName { get => null;  }
		public string MorisonLoadTransferFileName { get => null;  }

		private string FourierLoadG1FileName { get => null;  }

		public string InputFilePath { get => null;  }
		public string LoadTransferFilePath { get => null;  }
		public string MorisonLoadTransferFilePath { get => null;  }

		public string GetLoadTransferFilePath()
		{
			return null;
		}

		public string FourierLoadG1FilePath { get => null;  }

		public string WasimFourierInputFileName { get => null; }

		public string WasimFourierRunsInputFileName { get => null; }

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

		public bool Restart()
		{
			return true;
		}

		public IActivity RestartAsync()
		{
			return null;
		}

		private void RestartCompleted(object context)
		{
		}

		public IActivity ExecuteAsync()
		{
			return null;
		}

		public IActivity ExecuteOnlyWasimFourierAsync()
		{
			return null;
		}

		public bool ExecuteOnlyWasimFourier()
		{
			return true;
		}

		public bool CanExecuteWasimFourierOnly()
		{
			return true;
		}

		public override bool ShouldCleanOutputDirectory()
		{
			return true;
		}

		// XmlIgnore keeps this flag out of XML serialization, so it is not restored when a
		// workspace is loaded.
		[XmlIgnore] public bool RestartMode
		{
			get => true;
			set
			{
			}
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

		private string GlobalResponseFilesPrefix { get => null;  }

		private string GetGlobalResponseFilesDir()
		{
			return null;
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

		// The spring reference is shown, and required, only while EnableMotionControlSprings is
		// on; with it off, an empty reference is not a validation error.
		[Scriptable]
		[DataMember]
		[ValidationMethod("ValidateMotionControlSprings")]
		[RequiredReference(nameof(EnableMotionControlSprings))]
		[VisibleBy(nameof(EnableMotionControlSprings))]
		public Reference<MotionControlSprings> MotionControlSprings
		{
			get => null;
			set
			{
			}
		}

		// The selectable rudders come from RudderList. The reference is shown and required only
		// while EnableRudder is on.
		[Scriptable]
		[DataMember]
		[ValidationMethod("ValidateRudder")]
		[RequiredReference(nameof(EnableRudder))]
		[VisibleBy(nameof(EnableRudder))]
		[ItemsSourceProperty(nameof(RudderList))]
		public Reference<Rudder> Rudder
		{
			get => null;
			set
			{
			}
		}

		// Hidden from the property grid; it only supplies the choices for Rudder.
		[System.ComponentModel.Browsable(false)]
		public IEnumerable<Rudder> RudderList
		=> null;

		// Validated through ValidateWasimSetupAnalysis; unlike the wave inputs, no Enable or
		// Visible flag applies, so it is always shown.
		[DataMember]
		[ValidationMethod(nameof(ValidateWasimSetupAnalysis))]
		[Scriptable]
		public Reference<WasimSetupAnalysis> WasimSetupAnalysis
		{
			get => null;
			set
			{
			}
		}

		public void OnWasimSetupAnalysisChanged(Reference<WasimSetupAnalysis> oldValue, Reference<WasimSetupAnalysis> newValue)
		{
		}

		// Shown only when the irregular time condition properties are visible, and locked while
		// the forced oscillations analysis type is in use; required only when
		// IsUsingIrregularTimeCondition holds.
		[Scriptable]
		[VisibleBy(nameof(AreIrregularTimeConditionPropertiesVisible))]
		[EnableBy(nameof(IsUsingForcedOscillationsAnalysisType), false)]
		[RequiredReference(nameof(IsUsingIrregularTimeCondition))]
		[ValidationMethod("ValidateIrregularTimeCondition")]
		[DataMember]
		public Reference<IrregularTimeCondition> IrregularTimeCondition
		{
			get => null;
			set
			{
			}
		}

		// Visible, enabled and required follow different flags: visibility depends on
		// AreFrequencyDomainConditionPropertiesVisible, while editing and the requirement both
		// depend on IsUsingFrequencyDomainCondition.
		[Scriptable]
		[VisibleBy(nameof(AreFrequencyDomainConditionPropertiesVisible))]
		[DataMember]
		[RequiredReference(nameof(IsUsingFrequencyDomainCondition))]
		[ValidationMethod(nameof(ValidateFrequencyDomainCondition))]
		[EnableBy(nameof(IsUsingFrequencyDomainCondition))]
		public Reference<FrequencyDomainCondition> FrequencyDomainCondition
		{
			get => null;
			set
			{ 
			}
		}

		private bool IsFrequencyDomainConditionInvalid => true;


		// Shown only for a regular wave set on a standalone analysis and locked under forced
		// oscillations; required only when IsRegularWaveSetEnabled holds.
		[Scriptable]
		[VisibleBy(nameof(IsUsingRegularWaveSetAndStandalone))]
		[EnableBy(nameof(IsUsingForcedOscillationsAnalysisType), false)]
		[RequiredReference(nameof(IsRegularWaveSetEnabled))]
		[ValidationMethod(nameof(ValidateRegularWaveSet))]
		[DataMember]
		public Reference<RegularWaveSet> RegularWaveSet
		{
			get => null;
			set
			{
			}
		}
	}
}
