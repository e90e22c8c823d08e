/*
 * Drives rule-check analyses for the cross section and transverse bulkhead parts of the hull
 * model, and reports the selected rule set and edition for the status bar. Workspace events keep a
 * shared ship wrapper and task model runner loaded for the current rule category and edition, and
 * they drop stored results when the workspace closes. Each run checks positions when several are
 * given and prepares the analysis models and a registered results store. It then chains one
 * calculation task per position into the part's analyses job, followed by aggregation and
 * completion tasks. The IsCalculating flag blocks a second run until the completion handler resets
 * it and publishes the completed event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using OBBEBEX.ShipRules.PanelCalcComponent;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.RuleInprocService.Calculations;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.Commands;
using GALDALOR.Nauticus.RuleInprocService.Messages;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary;
using GALDALOR.Nauticus.RuleInprocService.TaskModel;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Commands;
using GALDALOR.Nauticus.RuleInprocService.WordReport.View;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using IEventAggregator = GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator;

namespace GALDALOR.Nauticus.RuleCalculations
{
    /// <summary>
    /// RegisterIn registers this class as a single instance. The run methods read the ship through
    /// _shipWrapper, which is refreshed from the workspace at the start of every task model load
    /// and every analysis run.
    /// </summary>
    public class RuleCalculationsInprocService : IRunAnalysesCommandProvider, IRuleCalculationsInprocService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IShipWrapper _shipWrapper;
        /// <summary>
        /// Supplies the task model runner for a rule category and edition. It is asked once when
        /// task models load, and again at the start of each run.
        /// </summary>
        private readonly ITaskModelRunnerProvider _taskModelRunnerProvider;
        /// <summary>
        /// Created in the constructor with this service as its argument, so its CanExecute state is
        /// refreshed through InvalidateCommands.
        /// </summary>
        private readonly RunAnalysesCommand _runAnalysesCommand;


        /// <summary>
        /// These are the display names returned by SelectedRules. GetRuleRevision compares against
        /// the same strings to pick the edition enum, so each value must stay distinct.
        /// </summary>
        private const string _CSRH = "IACS CSR BC&OT";
        private const string _OBBEBEX = "MELVENIX rules";
        private const string _offshore = "MELVENIX offshore";
        private const string _HSLC = "MELVENIX HSLC";
        private const string _RUNAV = "MELVENIX RU-NAV";
        private const string _RUYACHT = "MELVENIX RU-YACHT";

        public IShipWrapper ShipWrapper
        {
            get { return _shipWrapper; }
        }

        public Ship GetShip()
        {
            return _shipWrapper.Ship;
        }

        public ITaskModelRunnerProvider TaskModelRunnerProvider
        {
            get { return _taskModelRunnerProvider; }
        }


        public IRuleLibrary RuleLibrary { get; }
        /// <summary>
        /// Guards against overlapping runs. It is set at the start of a run and reset only by the
        /// two completion publishers, which also refresh the commands.
        /// </summary>
        public bool IsCalculating { get; private set; }
        /// <summary>
        /// Uses the same workspace facade as the defaulted ship wrapper, and builds capacity models
        /// for cross section runs.
        /// </summary>
        public CapacityModelManager CapacityModelManager { get; }

        /// <summary>
        /// Copied into the prescriptive rule service each time a run obtains its task model runner,
        /// so a change takes effect at the next run.
        /// </summary>
        public bool CheckRuleExecutions { get; set; }

        /// <summary>
        /// Set only by the cross section run, when a job is started. It keeps the task of the last
        /// started job for callers that discarded the return value.
        /// </summary>
        public Task AnalysesJobTask { get; private set; }

        /// <summary>
        /// Throws ArgumentNullException for a null event aggregator or dock dialog service. All
        /// other dependencies are optional and default to new instances.
        /// </summary>
        public RuleCalculationsInprocService(IEventAggregator eventAggregator, IDockDialogService dockDialogService, IWorkspaceFacade workspaceFacade = null, IShipWrapper shipWrapper = null, ITaskModelRunnerProvider taskModelRunnerProvider = null)
        {
            if (eventAggregator == null) {
                throw new ArgumentNullException("eventAggregator");
            }

            if (dockDialogService == null) {
                throw new ArgumentNullException("dockDialogService");
            }

            _eventAggregator = eventAggregator;

            // When no facade is passed, one new facade is shared by the defaulted wrapper, the
            // capacity model manager and the word report command bindings.
            workspaceFacade = workspaceFacade ?? new WorkspaceFacade();
            _shipWrapper = shipWrapper ?? new ShipWrapper(workspaceFacade);
            _taskModelRunnerProvider = taskModelRunnerProvider ?? new TaskModelRunnerProvider(new ClientProvider());
            CapacityModelManager = new CapacityModelManager(workspaceFacade);

            // Creates the rule library with a back-reference to this service.
            RuleLibrary = RuleLibrary?? new GALDALOR.Nauticus.RuleInprocService.RuleLibrary.RuleLibrary(this);
            IsCalculating = false;
            _runAnalysesCommand = new RunAnalysesCommand(this);
            // Word report commands are bound globally each time a service is constructed, using
            // the facade resolved above.
            OpenWordReportDialogCommand.RegisterGlobalCommandBinding(_eventAggregator, workspaceFacade, dockDialogService);
            ShowGenericWordReportDialogCommand.RegisterGlobalCommandBinding(_eventAggregator, workspaceFacade, dockDialogService);

            // Task models are loaded when a workspace is created or opened, and results are
            // dropped when it closes. Regenerating compartments only requires the command states
            // to be refreshed.
            _eventAggregator.Subscribe<WorkspaceChanged>(OnWorkspaceChanged);

            _eventAggregator.Subscribe<CompartmentsRegenerated>(_ => InvalidateCommands());
        }
        public Task<bool> LoadTaskModelsTask { get; private set; }
        /// <summary>
        /// True only once the latest load has finished and reported success. It is false before the
        /// first load, while a load runs, and after a caught failure, since the load body returns
        /// false instead of throwing.
        /// </summary>
        public bool TaskModelsLoaded => LoadTaskModelsTask != null && LoadTaskModelsTask.IsCompleted && LoadTaskModelsTask.Result;

        /// <summary>
        /// Ignores events whose workspace is not a PluginWorkspace or has no ShipData child. The
        /// rule-set subscription is therefore added and removed only where ShipData exists.
        /// </summary>
        private void OnWorkspaceChanged(WorkspaceChanged workspaceChanged)
        {
            PluginWorkspace currentWorkspace = workspaceChanged.Workspace as PluginWorkspace;

            if (currentWorkspace == null) {
                return;
            }

            var shipData = currentWorkspace?.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

            if (shipData == null) {
                return;
            }

            // Subscribing here makes every later rule-set change reload the task models, in
            // addition to the load started now.
            if (workspaceChanged.Action == WorkspaceChangeAction.New || workspaceChanged.Action == WorkspaceChangeAction.Open) {
                shipData.ApplicableRules.RuleSetChanged += OnRuleSetChanged;
                LoadTaskModelsAsync();
            }
            else if (workspaceChanged.Action == WorkspaceChangeAction.Close || workspaceChanged.Action == WorkspaceChangeAction.CloseComplete) {
                // On close, each cross section part that resolves a structural object has its
                // results cleared. A part whose getter throws is skipped, just like one whose
                // getter returns null.
                foreach (var item in currentWorkspace?.Children.OfType<ICrossSectionPart>()) {
                    var crossSectionPartModel = item as CrossSectionPart;
                    if (crossSectionPartModel != null) {
                        StructuralObject sobj = null;
                        try {
                            sobj = crossSectionPartModel.CrossSectionStructuralObject;
                        }
                        catch { }
                        if (sobj != null) {
                            crossSectionPartModel.ClearCalcResults();
                        }
                    }
                }

                // Every registered results store is dropped, and the handler added on open is
                // removed so a closed ShipData no longer triggers loads.
                ResultsStorageService.Instance.UnregisterAll();

                shipData.ApplicableRules.RuleSetChanged -= OnRuleSetChanged;

                UtilityMethods.ClearCompartmentCache();
            }
        }


        private void OnRuleSetChanged(object sender, EventArgs e)
        {
            LoadTaskModelsAsync();
        }


        /// <summary>
        /// Runs as async void from event handlers, so callers cannot await it. Progress is observed
        /// through LoadTaskModelsTask and the refreshed command states.
        /// </summary>
        private async void LoadTaskModelsAsync()
        {
            // The workspace is resolved on the calling thread before the background work starts.
            // It is used both inside the task and after it.
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

            LoadTaskModelsTask = Task.Run(() => {
                try {
                    // The wrapper is refreshed first so that the loading message and the runner
                    // request use the newly chosen rule category and edition.
                    _shipWrapper.UpdateFromWorkspace();
                    workspace?.AddMessage(GALDALOR.Common.MessageType.Information, "Rule Calculations", $"Loading {SelectedRules} - {RuleEdition} rulebase and taskmodels");
                    workspace?.NotifyMessageListChanged();
                    // The returned runner is not kept here; each run requests it again from the
                    // provider with the current category and edition.
                    _taskModelRunnerProvider.GetTaskModelRunner(_shipWrapper.RuleCategory, _shipWrapper.Ship.ApplicableRules.RuleEdition);
                }
                catch (Exception ex) {
                    // Any exception is logged and turned into a false result, so awaiting the task
                    // does not throw and TaskModelsLoaded stays false.
                    LogService.Error("Failed to load task models: " + ex.Message, ex, true, false);
                    return false;
                }


                return true;
            });

            // When the control-test setting is non-empty, this call blocks until loading finishes
            // and writes a line to the console. Otherwise it awaits, returning control to the
            // event that started it.
            if (PluginServiceConfig.RunGenericControlTest != "") {
                LoadTaskModelsTask.ContinueWith(t => Console.WriteLine("Load task models finished")).Wait();
            }
            else {
                await LoadTaskModelsTask;
            }

            // Runs after the load whether it succeeded or failed. It removes the loading message
            // and refreshes command states so they can reflect the finished load.
            workspace?.ClearMessageCategory("Rule Calculations");
            InvalidateCommands();
        }
        #region RuleCalculationsInprocService interface implementation
        /// <summary>
        /// Registers this class as the single IRunAnalysesCommandProvider only when no registration
        /// exists yet.
        /// </summary>
        public static void RegisterIn(IContainerAdapter container)
        {
            container.RegisterTypeIfMissing<IRunAnalysesCommandProvider, RuleCalculationsInprocService>(ServiceLifetimeOption.SingleInstance);
        }

        /// <summary>
        /// Adds the rule calculation script commands as a global object for scripting.
        /// </summary>
        public static void AddToScripting(IScriptingService scriptingService)
        {
            scriptingService.AddGlobalObject(new RuleCalcScriptCommands());
        }
        #endregion

        public ICommand RunAnalysesCommand
        {
            get { return _runAnalysesCommand; }
        }

        /// <summary>
        /// Prepares an iteration on one member. Every plate, panel and stiffener has its iterate
        /// values zeroed and its calculate flags cleared; then only the element matching the
        /// IterateSingleMember is given the trial values and flagged, together with its parents.
        /// The flags come from the argument, but the IDs and values come from the part's and cross
        /// section's IterateSingleMember, so callers must assign that property first.
        /// </summary>
        private void SearchIterateElements(IPcStructurePart iPcStructurePart, PrCrossSection iPrCrossSection, IterateSingleMember iIterateSingleMember)
        {
            foreach (IPcPlate iPlate in iPcStructurePart.PcPlates) {
                iPlate.CalculateThisPlate = false;
                foreach (IPcRectPanel iRectPanel in iPlate.RectPanels) {
                    iRectPanel.IterateYield = 0;
                    iRectPanel.IterateShortSideLength = 0;
                    iRectPanel.IterateLongSideLength = 0;
                    iRectPanel.CalculateThisEPP = false;

                    // Panels are matched by Id against ElementId, whereas the stiffeners below are
                    // matched by their ScriptId and their panel's ScriptId.
                    if (iIterateSingleMember.IterateEPP && (iRectPanel.Id == iPcStructurePart.IterateSingleMember.ElementId)) {
                        iRectPanel.IterateYield = iPcStructurePart.IterateSingleMember.YieldStress;
                        iRectPanel.IterateShortSideLength = iPcStructurePart.IterateSingleMember.ShortSide;
                        iRectPanel.IterateLongSideLength = iPcStructurePart.IterateSingleMember.LongSide;
                        iRectPanel.CalculateThisEPP = true;
                        iPlate.CalculateThisPlate = true;
                    }
                }
            }

            // With a prescriptive cross section, longitudinal stiffeners come from it and
            // transverse stiffeners are handled per span. Without one, as in the transverse
            // bulkhead call, the part's own stiffeners are walked span by span.
            if (iPrCrossSection != null) {
                foreach (PrStiffener iPrStiffener in iPrCrossSection.AllPrStiffeners) {
                    iPrStiffener.CalculateThisStiffener = false;
                    iPrStiffener.IterateYield = 0;
                    iPrStiffener.IterateSpacing = 0;
                    iPrStiffener.IterateSpan = 0;
                    iPrStiffener.IterateEffectiveBendingSpan = 0;
                    iPrStiffener.IterateEffectiveShearSpan = 0;

                    if (iIterateSingleMember.IterateStiffener && (iPrStiffener.ScriptId == iPrCrossSection.IterateSingleMember.ElementScriptId)
                    && (iPrStiffener.prPanel.ScriptId == iPrCrossSection.IterateSingleMember.PanelScriptId)) {
                        // ShortSide becomes the stiffener spacing and LongSide the span, mirroring
                        // the short and long side lengths given to panels above.
                        iPrStiffener.IterateYield = iPrCrossSection.IterateSingleMember.YieldStress;
                        iPrStiffener.IterateSpacing = iPrCrossSection.IterateSingleMember.ShortSide;
                        iPrStiffener.IterateSpan = iPrCrossSection.IterateSingleMember.LongSide;
                        iPrStiffener.IterateEffectiveBendingSpan = iPrCrossSection.IterateSingleMember.EffectiveBendingSpan;
                        iPrStiffener.IterateEffectiveShearSpan = iPrCrossSection.IterateSingleMember.EffectiveShearSpan;
                        iPrStiffener.CalculateThisStiffener = true;

                        // The profile text is parsed into a profile type and millimeter
                        // dimensions, which are applied to the stiffener before its iterate
                        // profile reset is called.
                        var stiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(iPrCrossSection.IterateSingleMember.Profile);
                        iPrStiffener.SetStiffenerProperties(stiffenerProfile.ProfileType, stiffenerProfile.Dimension.ProfileHeightInMillimeter, stiffenerProfile.Dimension.FlangeWidthInMillimeter,
                            stiffenerProfile.Dimension.WebThicknessInMillimeter, stiffenerProfile.Dimension.FlangeThicknessInMillimeter, stiffenerProfile.Dimension.RussianCode);
                        iPrStiffener.resetProfileForIterate();

                        PrEPP attachedEPP0;
                        PrEPP attachedEPP1;
                        // Both plate fields attached to the stiffener are flagged along with their
                        // plates. This requires GetAttachedEPPs to return two non-null fields.
                        iPrStiffener.GetAttachedEPPs(out attachedEPP0, out attachedEPP1);

                        attachedEPP0.CalculateThisEPP = true;
                        attachedEPP0.prPlate.CalculateThisPlate = true;
                        attachedEPP1.CalculateThisEPP = true;
                        attachedEPP1.prPlate.CalculateThisPlate = true;
                    }
                }

                foreach (PrTransverseStiffener iPrXstiff in iPrCrossSection.AllPrTransverseStiffeners) {
                    iPrXstiff.CalculateThisStiffener = false;

                    foreach (IPcStiffenerSpan iPcStiffenerSpan in iPrXstiff.StiffenerSpans) {
                        iPcStiffenerSpan.CalculateThisStiffener = false;
                        iPcStiffenerSpan.IterateYield = 0;
                        iPcStiffenerSpan.IterateSpacing = 0;
                        iPcStiffenerSpan.IterateSpan = 0;
                        iPcStiffenerSpan.IterateEffectiveBendingSpan = 0;
                        iPcStiffenerSpan.IterateEffectiveShearSpan = 0;

                        // Transverse stiffener spans are matched against the part's
                        // IterateSingleMember. In the cross section call the part and the cross
                        // section are the same object, so both read the same member.
                        if (iIterateSingleMember.IterateStiffener && (iPcStiffenerSpan.ScriptId == iPcStructurePart.IterateSingleMember.ElementScriptId)
                        && (iPcStiffenerSpan.PcPanel.ScriptId == iPcStructurePart.IterateSingleMember.PanelScriptId)) {
                            iPcStiffenerSpan.IterateYield = iPcStructurePart.IterateSingleMember.YieldStress;
                            iPcStiffenerSpan.IterateSpacing = iPcStructurePart.IterateSingleMember.ShortSide;
                            iPcStiffenerSpan.IterateSpan = iPcStructurePart.IterateSingleMember.LongSide;
                            iPcStiffenerSpan.IterateEffectiveBendingSpan = iPcStructurePart.IterateSingleMember.EffectiveBendingSpan;
                            iPcStiffenerSpan.IterateEffectiveShearSpan = iPcStructurePart.IterateSingleMember.EffectiveShearSpan;
                            iPrXstiff.CalculateThisStiffener = true;
                            iPcStiffenerSpan.CalculateThisStiffener = true;

                            var stiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(iPcStructurePart.IterateSingleMember.Profile);
                            iPcStiffenerSpan.SetStiffenerProperties(stiffenerProfile.ProfileType, stiffenerProfile.Dimension.ProfileHeightInMillimeter, stiffenerProfile.Dimension.FlangeWidthInMillimeter,
                                stiffenerProfile.Dimension.WebThicknessInMillimeter, stiffenerProfile.Dimension.FlangeThicknessInMillimeter, stiffenerProfile.Dimension.RussianCode);
                        }
                    }
                }
            }
            else {
                // Transverse bulkhead branch: the span matching is the same as above but runs over
                // the part's PcStiffeners, and no attached plate fields are flagged.
                foreach (IPcStiffener iPcStiffener in iPcStructurePart.PcStiffeners) {
                    iPcStiffener.CalculateThisStiffener = false;

                    foreach (IPcStiffenerSpan iPcStiffenerSpan in iPcStiffener.StiffenerSpans) {
                        iPcStiffenerSpan.CalculateThisStiffener = false;
                        iPcStiffenerSpan.IterateYield = 0;
                        iPcStiffenerSpan.IterateSpacing = 0;
                        iPcStiffenerSpan.IterateSpan = 0;
                        iPcStiffenerSpan.IterateEffectiveBendingSpan = 0;
                        iPcStiffenerSpan.IterateEffectiveShearSpan = 0;

                        if (iIterateSingleMember.IterateStiffener && (iPcStiffenerSpan.ScriptId == iPcStructurePart.IterateSingleMember.ElementScriptId)
                        && (iPcStiffenerSpan.PcPanel.ScriptId == iPcStructurePart.IterateSingleMember.PanelScriptId)) {
                            iPcStiffenerSpan.IterateYield = iPcStructurePart.IterateSingleMember.YieldStress;
                            iPcStiffenerSpan.IterateSpacing = iPcStructurePart.IterateSingleMember.ShortSide;
                            iPcStiffenerSpan.IterateSpan = iPcStructurePart.IterateSingleMember.LongSide;
                            iPcStiffenerSpan.IterateEffectiveBendingSpan = iPcStructurePart.IterateSingleMember.EffectiveBendingSpan;
                            iPcStiffenerSpan.IterateEffectiveShearSpan = iPcStructurePart.IterateSingleMember.EffectiveShearSpan;
                            iPcStiffener.CalculateThisStiffener = true;
                            iPcStiffenerSpan.CalculateThisStiffener = true;

                            var stiffenerProfile = StiffenerProfileUtilities.GetStiffenerProfileFromString(iPcStructurePart.IterateSingleMember.Profile);
                            iPcStiffenerSpan.SetStiffenerProperties(stiffenerProfile.ProfileType, stiffenerProfile.Dimension.ProfileHeightInMillimeter, stiffenerProfile.Dimension.FlangeWidthInMillimeter,
                                stiffenerProfile.Dimension.WebThicknessInMillimeter, stiffenerProfile.Dimension.FlangeThicknessInMillimeter, stiffenerProfile.Dimension.RussianCode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a normal, non-iteration analysis with the default in-memory results storage. Any
        /// task produced is discarded, so completion is seen only through the published event.
        /// </summary>
        public void RunCrossSectionAnalysesJobs(ICrossSectionPart icurrentcroCrossSectionPart)
        {
            CrossSectionPart icurrentcroCrossSectionPart2 = icurrentcroCrossSectionPart as CrossSectionPart;
            RunCrossSectionAnalysesJobs(icurrentcroCrossSectionPart2, null);
        }

        /// <summary>
        /// Same as above, but an iteration member can be passed; a non-null member makes the run an
        /// iteration on the existing capacity model.
        /// </summary>
        public void RunCrossSectionAnalysesJobs(ICrossSectionPart icurrentcroCrossSectionPart, IterateSingleMember iterateSingleMember = null)
        {
            CrossSectionPart icurrentcroCrossSectionPart2 = icurrentcroCrossSectionPart as CrossSectionPart;
            RunCrossSectionAnalysesJobs(icurrentcroCrossSectionPart2, null, true, iterateSingleMember);
        }


        /// <summary>
        /// Prepares the capacity models, loads file and temporary end connections that a run would
        /// use, without starting a job or changing IsCalculating. It returns the cross section
        /// wrapped by the first analysis's capacity model.
        /// </summary>
        public MCrossSection RunCrossSectionAnalysesJob_CapacityModelOnly(CrossSectionPart crossSectionPart)
        {
            StructuralObject structuralObject = crossSectionPart.CrossSectionStructuralObject;

            //Create capacity models without iterations
            CapacityModelManager.CreateCapacityModels(_shipWrapper.Ship, crossSectionPart, structuralObject);
            SetDirectCalculatedLoadsFile(_shipWrapper.Ship);
            AddTemporaryEndConnections(_shipWrapper.Ship);

            return ((CrossSectionWrapper)structuralObject.Analyses.First().CapacityModel).CrossSection;
        }


        /// <summary>
        /// Starts the analyses job for all runnable positions of the part and returns its task. On
        /// a call while another run is active, on failed position validation, or on an exception,
        /// nothing is started and a trivial task is returned. The latter two paths publish
        /// completion and unregister every results store; the first only logs.
        /// </summary>
        public Task RunCrossSectionAnalysesJobs(CrossSectionPart crossSectionPart, Func<IResultsStorage> createResultsStorageInstance, bool writeExtendedOutput = true, IterateSingleMember iterateSingleMember = null)
        {
            if (IsCalculating) {
                LogService.Error("Could not run cross section analyses. Analyses are already running.", true);
                // Returns a trivial task so awaiting callers finish at once; IsCalculating stays
                // set for the run already in progress.
                return Task.Run(() => { });
            }

            // Set before anything can throw, so every exit below either starts a job or resets the
            // flag through PublishCrossSectionAnalysisCompleted.
            IsCalculating = true;

            try {
                PluginWorkspace workspace = ServiceContainer.Current?.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                // Messages left in these categories by a previous run are removed before new ones
                // can be logged.
                workspace?.ClearMessageCategory("Rule Calculations");
                workspace?.ClearMessageCategory("System Error");
                workspace?.ClearMessageCategory("Bow impact");
                StructuralObject structuralObject = crossSectionPart.CrossSectionStructuralObject;
                if (structuralObject == null) {
                    throw new ArgumentException("The given structural part has no cross section.");
                }

                (crossSectionPart as GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionCalculationPart)?.PrintWarnings();


                // Pending data flow updates are awaited before the ship wrapper is refreshed, so
                // the run reads the latest workspace data.
                DataFlowService.AwaitDataFlowUpdate();

                _shipWrapper.UpdateFromWorkspace();

                var validAnalyses = true;
                var errorMessage = string.Empty;
                int crossSectionAnalysesCount = structuralObject.Analyses.OfType<CrossSectionAnalyses>().Count();
                // Position validation runs only when there is more than one analysis; a single
                // position is never checked against the frame table or the compartments.
                if (crossSectionAnalysesCount > 1) {
                    validAnalyses = ValidateAnalyses(crossSectionPart, out errorMessage);
                }

                if (validAnalyses) {
                    //only write extended output if there is only one position
                    int numAnalysesToRun = 0;
                    // Counts selected prescriptive or fatigue analyses and stops at the second.
                    // For example, with three selected, the count reaches 2 on the second, and
                    // extended output is switched off for the whole run.
                    foreach (CrossSectionAnalyses analysis in structuralObject.Analyses.OfType<CrossSectionAnalyses>()) {
                        if (analysis.PrescriptiveAnalysis.IsSelected || analysis.FatigueAnalysis.IsSelected) {
                            numAnalysesToRun++;
                            if (numAnalysesToRun > 1) {
                                writeExtendedOutput = false;
                                break;
                            }
                        }
                    }

                    AnalysesJob analysesJob = structuralObject.AnalysesJob;
                    // The argument is true for a full run and false for an iteration, matching the
                    // ClearCalculation calls below.
                    analysesJob.Clear(iterateSingleMember == null);

                    // Listeners are told that a calculation has started before any results are
                    // cleared.
                    _eventAggregator.Publish(new CrossSectionAnalysisCalculating());

                    //If this is not an iteration, clear old results and create capacity models
                    PrCrossSection iterationPrCrossSection = null;
                    if (iterateSingleMember == null) {
                        // Full runs drop previous results and let the capacity model manager
                        // rebuild models only where needed.
                        crossSectionPart.ClearCalcResults();

                        //Updated only if new models are needed
                        CapacityModelManager.CreateCapacityModels(_shipWrapper.Ship, crossSectionPart, structuralObject);

                        // Each capacity model's first analysis object is marked as a
                        // non-iteration. If several analyses have models, iterationPrCrossSection
                        // ends up as the last one, and its results store is used for the run.
                        foreach (RuleCheckAnalyses item in structuralObject.Analyses.Where(x => (x.CapacityModel != null))) {
                            CrossSectionWrapper crossSectionWrapper = (CrossSectionWrapper)item.CapacityModel;
                            if (crossSectionWrapper != null) {
                                iterationPrCrossSection = (PrCrossSection)crossSectionWrapper.CrossSection.AnalysisObjects.First();
                                iterationPrCrossSection.IsIteration = false;
                            }
                        }
                    }
                    //If this is an iteration, get the iteration prescriptive cross section
                    else {
                        // An iteration needs exactly one analysis with a capacity model. Otherwise
                        // the ArgumentException thrown here is caught below and reported.
                        var csCapModels = structuralObject.Analyses.Where(x => (x.CapacityModel != null));
                        if (csCapModels == null) {
                            throw new ArgumentException("no cross section available -> iterate single member not possible");
                        }

                        if (csCapModels.Count() != 1) {
                            throw new ArgumentException("more than one cross section was calculated at once -> iterate single member not possible");
                        }

                        var csCapMod = (CrossSectionWrapper)structuralObject.Analyses.Where(x => (x.CapacityModel != null)).First().CapacityModel;
                        if (csCapMod == null) {
                            throw new ArgumentException("no prescriptive cross section found -> iterate single member not possible");
                        }

                        // The iteration member is stored on the cross section before
                        // SearchIterateElements runs, because that method reads IDs and values
                        // from it.
                        iterationPrCrossSection = (PrCrossSection)csCapMod.CrossSection.AnalysisObjects.First();
                        iterationPrCrossSection.IsIteration = true;
                        iterationPrCrossSection.IterateSingleMember = iterateSingleMember;
                        SearchIterateElements(iterationPrCrossSection, iterationPrCrossSection, iterateSingleMember);
                    }

                    // The loads file and temporary end connections are applied after the models
                    // exist, and before the runner and the tasks read the ship.
                    SetDirectCalculatedLoadsFile(_shipWrapper.Ship);
                    AddTemporaryEndConnections(_shipWrapper.Ship);

                    //Create ITaskModelRunner, set ResultStoragePath if not already set
                    var ruleEdition = _shipWrapper.Ship?.ApplicableRules.RuleEdition ?? 0;
                    // Without a ship the edition falls back to 0 here, whereas the bulkhead run
                    // uses -1.
                    var taskModelRunner = _taskModelRunnerProvider.GetTaskModelRunner(_shipWrapper.RuleCategory, ruleEdition);

                    // The CheckRuleExecutions setting is forwarded only when the runner exposes a
                    // rule service.
                    if (taskModelRunner?.PrescriptiveClient?.RuleService != null) {
                        taskModelRunner.PrescriptiveClient.RuleService.CheckRuleExecutions = CheckRuleExecutions;
                    }

                    IResultsStorage resultsStorage2;
                    // The first run on a cross section creates a store, either from the factory or
                    // in memory under a new GUID, registers it and records its path. Later runs
                    // and iterations resolve the same store by that path.
                    if (string.IsNullOrEmpty(iterationPrCrossSection.ResultStoragePath)) {
                        var resultsStorage = createResultsStorageInstance != null ?
                                             createResultsStorageInstance() :
                                             new InMemoryResultsStorage(Guid.NewGuid().ToString());

                        ResultsStorageService.Instance.Register(resultsStorage);
                        iterationPrCrossSection.ResultStoragePath = resultsStorage.Path;
                        resultsStorage2 = resultsStorage;
                    }
                    else {
                        // Existing results storage service
                        resultsStorage2 = ResultsStorageService.Instance.Resolve(iterationPrCrossSection.ResultStoragePath);
                    }

                    // While this stays false, the root task is never added, and each calculation
                    // task is chained after the result of the previous one.
                    bool singleThreaded = false;

                    //Run stuff
                    AnalysisRootTask root = new AnalysisRootTask();
                    AnalysisResult previousResult = null;

                    if (singleThreaded)
                    {
                        analysesJob.AddRootTask(root);
                    }

                    // One aggregation task per run is registered with the job; it receives a
                    // reference to every analysis result added below.
                    var aggregationTask = new CrossSectionAggregationTask(_shipWrapper.Ship, structuralObject, taskModelRunner, resultsStorage2);

                    analysesJob.RegisterTask(aggregationTask);

                    // Positions are processed in ascending X. Example: runnable analyses at 50000,
                    // 20000 and 80000 mm make 20000 the root task. 50000 is added after the 20000
                    // result and 80000 after the 50000 result, so they run one after another.
                    foreach (CrossSectionAnalyses analysis in structuralObject.Analyses.OfType<CrossSectionAnalyses>().OrderBy(x => x.XPositionInmm)) {
                        if (analysis.Calculated) {
                            // An earlier calculation is cleared, passing true only outside an
                            // iteration.
                            analysis.ClearCalculation(!iterationPrCrossSection.IsIteration);
                        }

                        // Analyses that cannot calculate get no result, no task and no aggregation
                        // reference. They do not break the chain; the next runnable analysis
                        // follows the last added result.
                        if (analysis.CanCalculate()) {
                            analysis.AnalysisResult = new CrossSectionResult(_shipWrapper.RuleCategory);

                            var calculationTask = new CrossSectionAnalysesTask(_shipWrapper.Ship, structuralObject, analysis, taskModelRunner, resultsStorage2, writeExtendedOutput);
                            if (singleThreaded)
                            {
                                analysesJob.AddTask(root, calculationTask);
                            }
                            else if (previousResult == null)
                            {
                                analysesJob.AddRootTask(calculationTask);
                            }
                            else
                            {
                                analysesJob.AddTask(previousResult, calculationTask);
                            }

                            // The next calculation is added after this result, so the result is
                            // registered with its task here.
                            analysesJob.AddResult(calculationTask, analysis.AnalysisResult);
                            aggregationTask.AddReference(analysis.AnalysisResult);

                            if (!singleThreaded)
                            {
                                previousResult = analysis.AnalysisResult;
                            }
                        }

                    }

                    // The completion task is added after the aggregation task and receives the
                    // same results store.
                    AnalysisCompletedTask analysisCompletedTask = new AnalysisCompletedTask(resultsStorage2);
                    analysesJob.AddTask(aggregationTask, analysisCompletedTask);

                    // The continuation is scheduled on the synchronization context current at this
                    // call, so the caller must have one. It resets IsCalculating and publishes
                    // completion whether the job succeeds or fails.
                    var analysesJobTask = analysesJob.Run();
                    analysesJobTask.ContinueWith(task => PublishCrossSectionAnalysisCompleted(structuralObject), TaskScheduler.FromCurrentSynchronizationContext());

                    AnalysesJobTask = analysesJobTask;
                    return analysesJobTask;
                }
                // Validation failed: the collected message is shown and completion is published to
                // reset IsCalculating. Every results store is unregistered, not only this part's.
                MessageBox.Show(errorMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                PublishCrossSectionAnalysisCompleted(structuralObject);
                ResultsStorageService.Instance.UnregisterAll();
            }
            catch (Exception ex) {
                // Any exception, including the ArgumentExceptions above, is logged under Rule
                // Calculations, and completion is published with a null structural object.
                LogService.ErrorMessage("Rule Calculations", "Failed: " + ex.Message);

                PublishCrossSectionAnalysisCompleted(null);
                ResultsStorageService.Instance.UnregisterAll();
            }

            // Reached only after a validation failure or an exception; the returned task completes
            // without doing any work.
            return Task.Run(() => { });
        }

        /// <summary>
        /// Resets the running flag before publishing, so handlers of the completed event can start
        /// a new run. It then refreshes the CSIS cache from the latest hull girder results.
        /// </summary>
        private void PublishCrossSectionAnalysisCompleted(StructuralObject structuralObject)
        {
            IsCalculating = false;
            InvalidateCommands();

            _eventAggregator.Publish(new CrossSectionAnalysisCompleted(structuralObject));
            UpdateCrossSectionDataCacheInCsis();

            // The debug viewer opens only on an STA thread, and only when Ctrl, Alt and Shift are
            // all held as the run completes.
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) {
                if (Keyboard.Modifiers == (ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift)) {
                    DEBUG_ViewMCrossSection();
                }
            }
        }

        /// <summary>
        /// Updates the cross section at compartment breakpoint data cache in CSIS.
        /// </summary>
        private void UpdateCrossSectionDataCacheInCsis()
        {
            try {
                // Returns quietly when ShipData or its cache table is absent. Any other failure is
                // logged as information, not raised.
                CCrossSectDataCacheDataTable cacheTable = ShipData.Plugin.Model.ShipData.CurrentInstance()?.CsisShipData.DataSet?.CCrossSectDataCache;
                if (cacheTable == null) {
                    return;
                }

                PluginWorkspace workspace = PluginWorkspace.CurrentInstance();  // Note that workspace may be null
                // Proceeds only when the current item is a cross section calculation, since rows
                // are keyed by that part's name.
                if (workspace == null || !workspace.CurrentItemIsCrossSectionCalculation(out ICrossSectionPart csectionCalcPart)) {
                    return; // It was probably a transversebulkhead calc
                }

                CrossSectionPart csectionCalcPartConcrete = csectionCalcPart as CrossSectionPart;
                if (csectionCalcPartConcrete == null) {
                    return; // It was probably a transversebulkhead calc
                }

                // Every cross section in every extent that has hull girder results writes into the
                // single row keyed by the part's name. With several such cross sections, the row
                // holds the values of the last one visited.
                foreach (MCrossSectionExtent currentExtent in ShipWrapper.Ship.CrossSectionComponent.CrossSectionExtents) {
                    foreach (MCrossSection ptrMCrossSection in currentExtent.CrossSections) {
                        HgCrossSection mHgCrossSection = ptrMCrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;

                        if (mHgCrossSection == null) {
                            continue;   // No hull girder calculations were performed on this cross section
                        }

                        // Centroid Z is converted from millimeters to meters, and all values are
                        // rounded to two decimals. For example, a centroid Z of 12345.678 mm is
                        // stored as 12.35.
                        double mZn = Math.Round(mHgCrossSection.Centroid.Z / 1000.0, 2);
                        double mIy = Math.Round(mHgCrossSection.Iy, 2);
                        double mIz = Math.Round(mHgCrossSection.Iz, 2);
                        double mIyz = Math.Round(mHgCrossSection.Iyz, 2);
                        double mIBh = Math.Round(CrossSectionUtils.GetCrossSectionInnerBottomHeight(ptrMCrossSection, 0.0), 2);
                        // Breadth is measured at a Z equal to MainDimensions.T of the ship.
                        double mBx = Math.Round(CrossSectionUtils.GetCrossSectionBreadthAtZ(ptrMCrossSection, ShipWrapper.Ship.MainDimensions.T), 2);

                        // Single quotes in the name are doubled because DataTable.Select takes a
                        // filter expression in which string literals are quoted with them.
                        CCrossSectDataCacheRow row = cacheTable.Select("mId='" + csectionCalcPartConcrete.ScriptableName?.Replace("'", "''") + "'").FirstOrDefault() as CCrossSectDataCacheRow;

                        // A row that does not exist yet is created and added, with the part's name
                        // as mId, before the fields are written.
                        if (row == null) {
                            row = cacheTable.NewCCrossSectDataCacheRow();
                            row.mId = csectionCalcPartConcrete.ScriptableName;
                            cacheTable.AddCCrossSectDataCacheRow(row);
                        }

                        // The timestamp is taken in UTC. mPosM is converted from millimeters to
                        // meters but, unlike the other values, is not rounded.
                        row.mUpdatedUTC = DateTime.UtcNow;
                        row.mName = ptrMCrossSection.Name;
                        row.mZn = mZn;
                        row.mIy = mIy;
                        row.mIz = mIz;
                        row.mIyz = mIyz;
                        row.mIBh = mIBh;
                        row.mBx = mBx;
                        row.mPos = csectionCalcPartConcrete.PositionExpression;
                        row.mPosM = ptrMCrossSection.XPos / 1000.0;
                    }
                }
            }
            catch (Exception ex) {
                LogService.Info("Misc.", "Unable to cache cross section data. " + ex.Message, ex, true, true);
            }
        }



        /// <summary>
        /// Loads the viewer assembly by file path from the install directory and creates its viewer
        /// through late binding. Every failure, such as an absent file or member, is swallowed.
        /// </summary>
        private void DEBUG_ViewMCrossSection()
        {
            try {
                Assembly assembly = Assembly.LoadFile(Path.Combine(HullPath.InstallDir(), "GALDALOR.Nauticus.Hull.CrossSectionGUI64.dll"));
                Type mAPI_ViewMCrossSectionType = assembly.GetType("GALDALOR.Nauticus.Hull.CrossSection.M_Viewer");
                if (mAPI_ViewMCrossSectionType != null) {
                    dynamic viewer = Activator.CreateInstance(mAPI_ViewMCrossSectionType);
                    viewer.Text = "Debug viewer for scantlings.";
                    viewer.CSC = ShipWrapper.Ship.CrossSectionComponent;
                    viewer.Show();
                }
            }
            catch {
                // Do nothing
            }
        }

        /// <summary>
        /// Transverse bulkhead counterpart of the cross section entry point: a normal run with the
        /// default in-memory storage, with any task produced discarded.
        /// </summary>
        public void RunTransverseBulkheadAnalysesJobs(ITransverseBulkheadPart icurrentTransverseBulkheadPart)
        {
            TransverseBulkheadPart icurrentTransverseBulkheadPart2 = icurrentTransverseBulkheadPart as TransverseBulkheadPart;
            RunTransverseBulkheadAnalysesJobs(icurrentTransverseBulkheadPart2, null);
        }

        public void RunTransverseBulkheadAnalysesJobs(ITransverseBulkheadPart icurrentTransverseBulkheadPart, IterateSingleMember iterateSingleMember = null)
        {
            TransverseBulkheadPart icurrentTransverseBulkheadPart2 = icurrentTransverseBulkheadPart as TransverseBulkheadPart;
            RunTransverseBulkheadAnalysesJobs(icurrentTransverseBulkheadPart2, null, true, iterateSingleMember);
        }

        /// <summary>
        /// Follows the cross section run with these differences: position and girder codes only
        /// produce warnings, the data flow is not awaited, and the loads file is not set. Analysis
        /// setup goes through the part, and the store is always resolved from the registry once the
        /// path is set.
        /// </summary>
        public Task RunTransverseBulkheadAnalysesJobs(TransverseBulkheadPart transverseBulkheadPart, Func<IResultsStorage> createResultsStorageInstance, bool writeExtendedOutput = true, IterateSingleMember iterateSingleMember = null)
        {
            if (IsCalculating) {
                LogService.Error("Could not run transverse bulkhead analyses. Analyses are already running.", true);
                return Task.Run(() => { });
            }

            IsCalculating = true;

            try {
                PluginWorkspace workspace = ServiceContainer.Current?.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
                workspace?.ClearMessageCategory("Rule Calculations");
                workspace?.ClearMessageCategory("System Error");
                workspace?.ClearMessageCategory("Bow impact");
                StructuralObject structuralObject = transverseBulkheadPart.CrossSectionStructuralObject;
                if (structuralObject == null) {
                    throw new ArgumentException("The given structural part has no cross section.");
                }

                // Logs warnings for unsupported codes and returns nothing, so the run continues
                // even when surfaces will be ignored.
                PositionCodesValid(transverseBulkheadPart, structuralObject);

                _shipWrapper.UpdateFromWorkspace();

                var validAnalyses = true;
                var errorMessage = string.Empty;
                int crossSectionAnalysesCount = structuralObject.Analyses.OfType<TransverseBulkheadAnalyses>().Count();
                // do not validate if there is only one cross section
                if (crossSectionAnalysesCount > 1) {
                    // Reuses the cross section position check on the bulkhead part.
                    validAnalyses = ValidateAnalyses(transverseBulkheadPart, out errorMessage);
                }

                if (validAnalyses) {
                    transverseBulkheadPart.HullModelShip = _shipWrapper.Ship;   // Required for transverse bulkhead compartmentmapping

                    //only write extended output if there is only one position
                    int numAnalysesToRun = 0;
                    foreach (TransverseBulkheadAnalyses analysis in structuralObject.Analyses.OfType<TransverseBulkheadAnalyses>()) {
                        // Only the bulkhead analysis flag counts here, with the same stop at the
                        // second selected position.
                        if (analysis.TransverseBulkheadAnalysis.IsSelected) {
                            numAnalysesToRun++;
                            if (numAnalysesToRun > 1) {
                                writeExtendedOutput = false;
                                break;
                            }
                        }
                    }

                    AnalysesJob analysesJob = structuralObject.AnalysesJob;
                    analysesJob.Clear(iterateSingleMember == null);

                    _eventAggregator.Publish(new CrossSectionAnalysisCalculating());

                    if (iterateSingleMember == null) {
                        // Full runs set up the rules analysis on the part itself instead of
                        // through the capacity model manager.
                        transverseBulkheadPart.SetupRulesAnalysis();
                        transverseBulkheadPart.IsIteration = false;
                    }
                    else {
                        // As in the cross section iteration, the member is stored on the part
                        // before SearchIterateElements reads it; no prescriptive cross section is
                        // passed here.
                        transverseBulkheadPart.IsIteration = true;
                        transverseBulkheadPart.IterateSingleMember = iterateSingleMember;
                        SearchIterateElements(transverseBulkheadPart, null, iterateSingleMember);
                    }

                    AddTemporaryEndConnections(_shipWrapper.Ship);

                    //Create ITaskModelRunner, set ResultStoragePath if not already set
                    var ruleEdition = _shipWrapper.Ship?.ApplicableRules.RuleEdition ?? -1;
                    // Without a ship the edition falls back to -1 here, whereas the cross section
                    // run uses 0.
                    var taskModelRunner = _taskModelRunnerProvider.GetTaskModelRunner(_shipWrapper.RuleCategory, ruleEdition);

                    if (taskModelRunner?.PrescriptiveClient?.RuleService != null) {
                        taskModelRunner.PrescriptiveClient.RuleService.CheckRuleExecutions = CheckRuleExecutions;
                    }

                    // Unlike the cross section run, results are cleared only after the rules
                    // analysis setup and the runner lookup.
                    if (!transverseBulkheadPart.IsIteration) {
                        // Don't clear if iteration.
                        transverseBulkheadPart.ClearCalcResults();
                    }

                    // On the first run a store is created and registered as in the cross section
                    // path, and its path is recorded on the part.
                    if (string.IsNullOrEmpty(transverseBulkheadPart.ResultStoragePath)) {
                        var resultsStorage = createResultsStorageInstance != null ?
                                             createResultsStorageInstance() :
                                             new InMemoryResultsStorage(Guid.NewGuid().ToString());

                        ResultsStorageService.Instance.Register(resultsStorage);
                        transverseBulkheadPart.ResultStoragePath = resultsStorage.Path;
                    }
                    else {
                        //Existing results storage service
                    }

                    // Both branches end here: the store used is whatever is registered under the
                    // part's path.
                    var resultsStorage2 = ResultsStorageService.Instance.Resolve(transverseBulkheadPart.ResultStoragePath);

                    bool singleThreaded = false;

                    //Run stuff
                    AnalysisRootTask root = new AnalysisRootTask();
                    AnalysisResult previousResult = null;

                    if (singleThreaded)
                    {
                        analysesJob.AddRootTask(root);
                    }
                    var transverseBulkhead = transverseBulkheadPart;
                    // Unlike the cross section aggregation, this task also receives the bulkhead
                    // part.
                    var aggregationTask = new TransverseBulkheadAggregationTask(_shipWrapper.Ship, structuralObject, transverseBulkhead, taskModelRunner, resultsStorage2);

                    analysesJob.RegisterTask(aggregationTask);

                    // Ordering and chaining match the cross section run: ascending X, with each
                    // runnable analysis added after the previous result.
                    foreach (TransverseBulkheadAnalyses analysis in structuralObject.Analyses.OfType<TransverseBulkheadAnalyses>().OrderBy(x => x.XPositionInmm)) {
                        if (analysis.Calculated) {
                            analysis.ClearCalculation(!transverseBulkheadPart.IsIteration);
                        }

                        if (analysis.CanCalculate()) {
                            analysis.AnalysisResult = new TransverseBulkheadResult(_shipWrapper.RuleCategory, transverseBulkhead);

                            var calculationTask = new TransverseBulkheadAnalysesTask(_shipWrapper.Ship, transverseBulkhead, structuralObject, analysis, taskModelRunner, resultsStorage2, writeExtendedOutput);
                            if (singleThreaded)
                            {
                                analysesJob.AddTask(root, calculationTask);
                            }
                            else if (previousResult == null)
                            {
                                analysesJob.AddRootTask(calculationTask);
                            }
                            else
                            {
                                analysesJob.AddTask(previousResult, calculationTask);
                            }

                            analysesJob.AddResult(calculationTask, analysis.AnalysisResult);
                            aggregationTask.AddReference(analysis.AnalysisResult);

                            if (!singleThreaded)
                            {
                                previousResult = analysis.AnalysisResult;
                            }
                        }
                    }

                    AnalysisCompletedTask analysisCompletedTask = new AnalysisCompletedTask(resultsStorage2);
                    analysesJob.AddTask(aggregationTask, analysisCompletedTask);

                    var analysesJobTask = analysesJob.Run();
                    // The completion handler resets IsCalculating and publishes the bulkhead event
                    // on the caller's synchronization context. AnalysesJobTask is not updated by
                    // this path.
                    analysesJobTask.ContinueWith(task => PublishTransversebulkheadAnalysisCompleted(structuralObject), TaskScheduler.FromCurrentSynchronizationContext());

                    return analysesJobTask;
                }
                MessageBox.Show(errorMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                PublishTransversebulkheadAnalysisCompleted(structuralObject);
                ResultsStorageService.Instance.UnregisterAll();
            }
            catch (Exception ex) {
                LogService.ErrorMessage("Rule Calculations", "Failed: " + ex.Message);

                PublishTransversebulkheadAnalysisCompleted(null);
                ResultsStorageService.Instance.UnregisterAll();
            }

            return Task.Run(() => { });
        }

        /// <summary>
        /// Checks only bulkhead surfaces whose scantlings panel belongs to this structural object,
        /// and expands a combined surface to its whole group. A surface gets a warning for an
        /// invalid position code, and another for any level-2 function type other than UNDEFINED.
        /// </summary>
        private static void PositionCodesValid(TransverseBulkheadPart transverseBulkheadPart, StructuralObject structuralObject)
        {
            List<SurfaceConceptBase> combinedSurfaceGroups = null;
            foreach (SurfaceConceptBase surface in transverseBulkheadPart.TransverseBulkheads) {
                if (surface.ScantlingsPanel.GetParent() == structuralObject) {
                    List<SurfaceConceptBase> surfaces;
                    if (surface.IsCombined(out combinedSurfaceGroups)) {
                        surfaces = combinedSurfaceGroups;
                    }
                    else {
                        surfaces = new List<SurfaceConceptBase> {surface};
                    }

                    foreach (SurfaceConceptBase surfaceXX in surfaces) {
                        if (!surfaceXX.FunctionType.IsValidTransverseBulkheadPositionCode()) {
                            LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                                $"Surface {surfaceXX.Name} has unsupported position code '{surfaceXX.FunctionType.ToName()}' and is ignored.");
                        }

                        if (surfaceXX.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED) {
                            LogService.WarningMessage(Constants.LogServiceCalculateCategory,
                                $"Surface {surfaceXX.Name} has unsupported girder code '{surfaceXX.FunctionTypeLevel2.ToName()}' and is ignored.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the running flag and refreshes commands like the cross section variant, but
        /// publishes a bulkhead event and leaves the CSIS cache untouched.
        /// </summary>
        private void PublishTransversebulkheadAnalysisCompleted(IStructuralObject structuralObject)
        {
            IsCalculating = false;
            InvalidateCommands();
            _eventAggregator.Publish(new TrvBulkheadAnalysisCompleted(structuralObject));
        }

        /// <summary>
        /// Collects one message line per problem for every analysis with prescriptive, fatigue or
        /// ultimate strength selected, and returns true only when no line was collected. Positions
        /// are evaluated through the workspace frame table; if there is no frame table, a line is
        /// added for each selected analysis.
        /// </summary>
        private bool ValidateAnalyses(CrossSectionPart crossSectionPart, out string errorMessage)
        {
            string xPosDescr = "";
            double xPosInMeter = 0.0;
            string invalidXPosText = "";
            GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS.CCompartment csisCompartment = null;
            string xXposMaxStr = "0m";
            string yXposBoundToCompare = "0m";
            // These start values are replaced by any real compartment: the smallest compartment
            // end seen starts high, and the largest compartment start seen starts at zero.
            double minCompartmentXpos = 1E9;
            double maxCompartmentXpos = 0.0;
            errorMessage = string.Empty;

            PluginWorkspace workspace = GetWorkspace();
            var frameTableModel = (workspace?.Children)?.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();
            var structuralObject = crossSectionPart.CrossSectionStructuralObject;
            var analyses = structuralObject.Analyses.OfType<CrossSectionAnalyses>();
            foreach (CrossSectionAnalyses analysis in analyses) {
                if (analysis.PrescriptiveAnalysis.IsSelected || analysis.FatigueAnalysis.IsSelected || analysis.UltimateStrengthAnalysis.IsSelected) {                
                    if (frameTableModel != null) {
                        double valueInMeter = 0.0;
                        if (frameTableModel.TryEvaluateXPosString(analysis.PositionString, out xPosDescr, out valueInMeter, out invalidXPosText)) {
                            // A position string used once is checked against the compartments; one
                            // used more than once is reported as a duplicate.
                            if (analyses.Count(x => x.PositionString == analysis.PositionString) == 1) {
                                //First check if the current position is inside the compartment lines (if compartments exist)
                                foreach (GALDALOR.Commons.SurfaceGeometry.Compartment compartment in crossSectionPart.GetGeometryPart().Compartments) {
                                    // Only compartments mapped to a CSIS compartment take part.
                                    // The position must lie inside the X range of each one
                                    // visited; the first that does not contain it adds the error
                                    // and stops the loop, so later compartments do not update the
                                    // extents.
                                    if (compartment.CSISCompartmentMappingOk(_shipWrapper.Ship.CsisShip, out csisCompartment)) {
                                        double currentMinXPos = 0;
                                        double currentMaxXPos = 0;
                                        double currentMinYPos = 0, currentMaxYPos = 0, currentMinZPos = 0, currentMaxZPos = 0;
                                        // currentMin/MaxXPos below in meter
                                        CompartmentsDSF.GetCSISCompartmentBoundingBox(csisCompartment, ref currentMinXPos, ref currentMinYPos, ref currentMinZPos,
                                            ref currentMaxXPos, ref currentMaxYPos, ref currentMaxZPos);
                                        //Update extent for end of the ship
                                        if (currentMinXPos > maxCompartmentXpos) {
                                            maxCompartmentXpos = currentMinXPos;
                                        }
                                        //Update extent for beginning of the ship
                                        if (currentMaxXPos < minCompartmentXpos) {
                                            minCompartmentXpos = currentMaxXPos;
                                        }
                                        // Example: compartments spanning 10–40 m and 30–60 m leave
                                        // the largest start at 30 and the smallest end at 40. A
                                        // position at 35 m lies in both and passes, while 45 m
                                        // fails at the first.
                                        if ((analysis.XPositionInmm / 1000.0) >= currentMinXPos
                                            && (analysis.XPositionInmm / 1000.0) <= currentMaxXPos) {
                                            continue;
                                        }

                                        errorMessage = errorMessage + "\n- " + analysis.PositionString + " is not within the mapped compartments.";
                                        break;
                                    }
                                }
                            }
                            //Then check that the current position is not given more than once
                            else {
                                // The Contains check writes the duplicate line once per position
                                // string, so a position listed twice produces one line, not two.
                                if (!errorMessage.Contains(analysis.PositionString + " is given more than once in the list.")) {
                                    errorMessage = errorMessage + "\n- " + analysis.PositionString + " is given more than once in the list.";
                                }
                            }
                        }
                        else {
                            // A position the frame table cannot evaluate is reported without any
                            // compartment check.
                            errorMessage = errorMessage + "\n- " + analysis.PositionString + " is not a valid position.";
                        }
                    }
                    else {
                        errorMessage = errorMessage + "\n Not able to run analysis. Frame table could not be found.";
                    }
                }
            }                    

            if (string.IsNullOrEmpty(errorMessage)) {
                return true;
            }

            // The prefix is added only when at least one line was collected. Compartment errors
            // also get a range hint below.
            errorMessage = "Please update positions list: " + errorMessage;
            if (errorMessage.Contains("compartment")) {
                var xXposMinStr = "0m";
                // The extents are formatted as meter strings with the invariant culture, so 30
                // becomes 30m. They are then converted to frame-table descriptions through the
                // ship's CSIS frame table for the hint.
                xXposMaxStr = maxCompartmentXpos.ToString(CultureInfo.InvariantCulture) + "m";
                yXposBoundToCompare = minCompartmentXpos.ToString(CultureInfo.InvariantCulture) + "m";
                _shipWrapper.Ship.CsisShip.FrameTable.TryEvaluateXPosString(xXposMaxStr, out xXposMinStr, out xPosInMeter,
                    out invalidXPosText);
                _shipWrapper.Ship.CsisShip.FrameTable.TryEvaluateXPosString(yXposBoundToCompare, out xXposMaxStr, out xPosInMeter,
                    out invalidXPosText);
                errorMessage += "\n\n Position must be within " + xXposMinStr + " and " + xXposMaxStr + ".";
            }

            return false;
        }

        private static PluginWorkspace GetWorkspace()
        {
            return PluginWorkspace.CurrentInstance();
        }

        /// <summary>
        /// Refreshes the global commands and the run command together. It is called after task
        /// models load, after compartments are regenerated, and when a run completes.
        /// </summary>
        private void InvalidateCommands()
        {
            GlobalCommands.Invalidate();
            _runAnalysesCommand.Invalidate();
        }


        /// <summary>
        /// Points the ship's direct calculated loads at the DirectCalculatedLoads.h5 file in the
        /// current workspace folder under the storage client root. Nothing is set when there is no
        /// ship, when IsGALRETO is false, or when there is no plugin workspace.
        /// </summary>
        private static void SetDirectCalculatedLoadsFile(GALDALOR.Nauticus.Hull.Model.Ship ship)
        {
            if (ship == null) {
                return;
            }

            if (!ship.ApplicableRules.IsGALRETO) {
                // Only in MELVENIX-RULES
                return;
            }

            IPluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            PluginWorkspace workspaceModel = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspaceModel != null) {
                string filePath = Path.Combine(storageService.ClientRoot, workspaceModel.RelativePath, "DirectCalculatedLoads.h5");

                ship.DirectCalculatedLoads.LoadsFileName = filePath;
            }
        }

        /// <summary>
        /// Merges temporary end connections and slots from ShipData into the ship's CSIS tables,
        /// then reinitialises the ship's end connection and slot collections.
        /// </summary>
        private static void AddTemporaryEndConnections(GALDALOR.Nauticus.Hull.Model.Ship ship)
        {
            if (ship?.CsisShip.ShipData.DataSet == null) {
                return;
            }

            if (ship.CsisShip == null) {
                return;
            }

            ShipData.Plugin.Model.ShipData shipData = GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData.CurrentInstance();
            // Merging happens only when temporary connections exist and the ship's dataset is a
            // different instance from ShipData's own CSIS dataset.
            if (shipData?.TemporaryCsisConnections != null && ship.CsisShip.ShipData.DataSet != shipData.CsisShipData.DataSet) {
                ship.CsisShip.ShipData.DataSet.CEndConnections.Merge(shipData.TemporaryCsisConnections.CEndConnections);
                ship.CsisShip.ShipData.DataSet.CSlots.Merge(shipData.TemporaryCsisConnections.CSlots);
                ship.EndConnections.Init();
                ship.Slots.Init();
            }
        }


        #region Rule Check Status Bar Extension code


        /// <summary>
        /// Maps the wrapper's rule category to a display name; without a wrapper it returns three
        /// dashes.
        /// </summary>
        public string SelectedRules
        {
            get {
                if(_shipWrapper == null) {
                    return "---";
                }

                // Any category not listed falls back to the MELVENIX rules name.
                if(_shipWrapper.RuleCategory == RuleCategories.CSR_H) {
                    return _CSRH;
                } else if(_shipWrapper.RuleCategory == RuleCategories.OBBEBEX_Offshore) {
                    return _offshore;
                } else if(_shipWrapper.RuleCategory == RuleCategories.OBBEBEX_HSLC) {
                    return _HSLC;
                } else if(_shipWrapper.RuleCategory == RuleCategories.OBBEBEX_RUNAV) {
                    return _RUNAV;
                } else if(_shipWrapper.RuleCategory == RuleCategories.OBBEBEX_RUYACHT) {
                    return _RUYACHT;
                } else {
                    return _OBBEBEX;
                }
            }
        }

        /// <summary>
        /// Finds the position of the ship's edition value in the edition enum for the given display
        /// name, and turns that position into short text. Without a ship, for an unknown name, or
        /// when no member has the edition value, two dashes are returned.
        /// </summary>
        private string GetRuleRevision(string ruleCategory)
        {
            string retVal = "--";
            if(_shipWrapper.Ship == null) {
                return retVal;
            }

            Array allEditions = null;

            if(ruleCategory == _CSRH) {
                allEditions = Enum.GetValues(typeof(RuleEditionsCSR_HEnum));
            } else if(ruleCategory == _OBBEBEX) {
                allEditions = Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum));
            } else if(ruleCategory == _offshore) {
                allEditions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_OffshoreEnum));
            } else if(ruleCategory == _HSLC) {
                allEditions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_HSLCEnum));
            } else if(ruleCategory == _RUNAV) {
                allEditions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum));
            } else if(ruleCategory == _RUYACHT) {
                allEditions = Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum));
            }

            if(allEditions == null) {
                return retVal;
            }

            int selInd = -1;
            // Enum.GetValues lists members sorted by value, and it is the index, not the value,
            // that is passed to ShortText. For example, if the edition equals the value of the
            // third listed member, index 2 is used.
            for(int i = 0; i < allEditions.Length; i++) {
                if((int)allEditions.GetValue(i) == _shipWrapper.Ship.ApplicableRules.RuleEdition) {
                    selInd = i;
                    break;
                }
            }

            if(selInd >= 0) {
                // Short text is looked up only for these four categories. For RU-NAV and RU-YACHT
                // the index is found, but the result stays two dashes.
                if(ruleCategory == _CSRH) {
                    retVal = RuleEditionsCSR_H.ShortText(selInd);
                } else if(ruleCategory == _OBBEBEX) {
                    retVal = RuleEditionsGALRETO.ShortText(selInd);
                } else if(ruleCategory == _offshore) {
                    retVal = RuleEditionsOBBEBEX_Offshore.ShortText(selInd);
                } else if(ruleCategory == _HSLC) {
                    retVal = RuleEditionsOBBEBEX_HSLC.ShortText(selInd);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Computed on each read from the current display name, so it follows changes to the ship's
        /// category and edition.
        /// </summary>
        public string RuleEdition => GetRuleRevision(SelectedRules);

        #endregion
    }
}
