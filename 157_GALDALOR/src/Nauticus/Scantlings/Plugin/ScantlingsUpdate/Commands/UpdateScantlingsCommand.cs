/*
 * Resizes plate thicknesses and stiffener profiles of a cross-section calculation so they meet the
 * required values found in its rule-check result grids. The command's Execute and the static entry
 * points all lead to one private async routine, which reads the cross-section results, opens an
 * undo transaction and suspends data-flow updates. Inside that, it updates plates from the plate
 * summary grid and longitudinal and transverse stiffeners from the stiffener summary, buckling and
 * ice grids. For each stiffener, the grid requirements are merged into target values, and library
 * profiles of the same type are evaluated by the rule service in one batch. The first candidate
 * that passes every check is written to the grid and, unless only grids are being updated, to the
 * model. Afterwards the undo transaction is closed, the part is stamped as modified, result status
 * is rechecked and a geometry data-flow update is started, while errors are logged and cancel the
 * undo transaction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces.RuleLibrary;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Libraries.Plugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.RuleInprocService.Services;
using System.Threading.Tasks;
using System.Text;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands
{
    /// <summary>
    /// Command object bound to the UI; the flags it acts on are read from the shared options object
    /// when Execute runs, not when the command is created.
    /// </summary>
    public class UpdateScantlingsCommand : ICommand
    {
        /// <summary>
        /// Used only by CanExecute to find the current workspace item; Execute finds the item
        /// through PluginWorkspace instead.
        /// </summary>
        private readonly IWorkspaceFacade _workspaceFacade;
        /// <summary>
        /// Option flags chosen by the user; CanExecute and UpdateScantlings read them on every
        /// call, so later changes to the object take effect on the next run.
        /// </summary>
        private readonly Model.UpdateScantlingsData _updateScantlingsData;

        /// <summary>
        /// One provider per command instance, reused by every instance-triggered run; the static
        /// entry points create their own provider each time.
        /// </summary>
        private readonly CrossSectionResultsProvider _crossSectionResultsProvider;

        #region Events
        /// <summary>
        /// Handlers of this delegate take no arguments, so listeners learn only that a run began,
        /// not which part or flags were involved.
        /// </summary>
        public delegate void CalculationStartedCallback();

        /// <summary>
        /// Raised by Execute before any work starts, so listeners can show a busy state for the
        /// whole run.
        /// </summary>
        public event CalculationStartedCallback CalcStartedEvent;

        public delegate void CalculationCompletedCallback();

        /// <summary>
        /// Raised only after an instance-started run finishes and only when the current item is a
        /// cross-section calculation; the static entry points never raise it.
        /// </summary>
        public event CalculationCompletedCallback CalcCompletedEvent;

        /// <summary>
        /// Does nothing when no handler is attached; the null check keeps the call from throwing in
        /// that case.
        /// </summary>
        protected virtual void RaiseCalcCompletedEvent()
        {
            if (CalcCompletedEvent != null)
            {
                CalcCompletedEvent();
            }
        }

        protected virtual void RaiseCalcStartedEvent()
        {
            if (CalcStartedEvent != null)
            {
                CalcStartedEvent();
            }
        }
        #endregion

        /// <summary>
        /// The results provider is created here and reused by all runs of this instance.
        /// </summary>
        public UpdateScantlingsCommand(IWorkspaceFacade workspaceFacade, Model.UpdateScantlingsData updateScantlingsData)
        {
            _workspaceFacade = workspaceFacade;
            _updateScantlingsData = updateScantlingsData;

            _crossSectionResultsProvider = new CrossSectionResultsProvider();
        }

        #region RunCalculations
        /// <summary>
        /// Fire-and-forget entry point used by Execute, so Execute returns before the update has
        /// finished; exceptions inside the private overload are caught there and logged, so they do
        /// not escape through this async void method.
        /// </summary>
        private async void UpdateScantlings()
        {
            // If the current workspace item is not a cross-section calculation, nothing is updated
            // and the completed event is not raised.
            if (PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out ICrossSectionPart currentPart))
            {
                // The six flags are passed straight through from the shared options object; the
                // transverse flags drive the transverse stiffener pass in the same run.
                await UpdateScantlings(
                    currentPart,
                    _crossSectionResultsProvider,
                    _updateScantlingsData.IncreasePlateThickness,
                    _updateScantlingsData.DecreasePlateThickness,
                    _updateScantlingsData.IncreaseStifenerScantlings,
                    _updateScantlingsData.DecreaseStiffenerScantlings,
                    _updateScantlingsData.IncreaseTransverseStifenerScantlings,
                    _updateScantlingsData.DecreaseTransverseStiffenerScantlings
                );
                // Runs only after the awaited update has completed, including its undo transaction
                // and data-flow trigger.
                RaiseCalcCompletedEvent();
            }
        }

        /// <summary>
        /// Starts an update without waiting: the returned task is discarded, so the caller
        /// continues once the first await inside is reached and cannot see when the work ends.
        /// Errors are still logged by the private overload.
        /// </summary>
        public static void UpdateScantlings(ICrossSectionPart part, bool increasePlateThickness, bool reducePlateThickness, bool increaseStiffenerScantlings, bool reduceStiffenerScantlings, bool increaseTransStiffenerScantlings, bool reduceTransStiffenerScantlings, bool updateOnlyResultGrids = false)
        {
            // A fresh provider per call, so nothing is shared with a command instance.
            var crossSectionResultsProvider = new CrossSectionResultsProvider();
            // Discarding the task keeps this method synchronous for callers such as script
            // execution, which get no completion signal.
            _ = UpdateScantlings(
                part,
                crossSectionResultsProvider,
                increasePlateThickness,
                reducePlateThickness,
                increaseStiffenerScantlings,
                reduceStiffenerScantlings,
                increaseTransStiffenerScantlings,
                reduceTransStiffenerScantlings,
                updateOnlyResultGrids
            );
        }

        /// <summary>
        /// Same as the static UpdateScantlings, but the caller can await completion; it never uses
        /// result-grid-only mode.
        /// </summary>
        public static async Task UpdateScantlingsAndWait(ICrossSectionPart part, bool increasePlateThickness, bool reducePlateThickness, bool increaseStiffenerScantlings, bool reduceStiffenerScantlings, bool increaseTransStiffenerScantlings, bool reduceTransStiffenerScantlings)
        {
            var crossSectionResultsProvider = new CrossSectionResultsProvider();

            await UpdateScantlings(
                part,
                crossSectionResultsProvider,
                increasePlateThickness,
                reducePlateThickness,
                increaseStiffenerScantlings,
                reduceStiffenerScantlings,
                increaseTransStiffenerScantlings,
                reduceTransStiffenerScantlings,
                updateOnlyResultGrids: false
            );
        }

        /// <summary>
        /// Core routine shared by every entry point. Flow: collect the cross-section results, fetch
        /// the 2D intersection from the first rule-check analysis, open an undo transaction, update
        /// plates and stiffeners while data flow is suspended, then close the transaction and
        /// trigger follow-up refreshes. Any exception cancels the undo transaction and is logged,
        /// so callers never see it.
        /// </summary>
        private static async Task UpdateScantlings(ICrossSectionPart part, CrossSectionResultsProvider crossSectionResultsProvider, bool increasePlateThickness, bool reducePlateThickness, bool increaseStiffenerScantlings, bool reduceStiffenerScantlings, bool increaseTransStiffenerScantlings, bool reduceTransStiffenerScantlings, bool updateOnlyResultGrids = false)
        {
            #region objects for updating the scantlings
            try
            {
                // Parts that are not workspace items are silently ignored; no undo transaction is
                // opened for them.
                if (part is IWorkspaceItem item)
                {
                    // Materialised to a list because it is counted and then indexed through
                    // FirstOrDefault several times.
                    List<CrossSectionResult> crossSectionResults = crossSectionResultsProvider.GetCrossSectionResultsFor(item).ToList();
                    // More than one result means the part has several cross-section positions;
                    // that switches plate handling to an aggregated summary node and blocks
                    // stiffener updates.
                    var bMultipleCSresults = crossSectionResults.Count > 1;

                    // The structural object holding the analyses is looked up separately from the
                    // result list gathered above.
                    var crossSectionResult = CrossSectionResultsProvider.GetCrossSectionStructuralObject(item);
                    var analyses = crossSectionResult.Analyses.OfType<CrossSectionAnalyses>().ToList();

                    // Intersection geometry is available only when the first cross-section
                    // analysis is a rule-check analysis whose capacity model is a
                    // CrossSectionWrapper; otherwise it is null and the stiffener passes return at
                    // once.
                    Intersection2D intersection2D = ((analyses.FirstOrDefault() as RuleCheckAnalyses)?.CapacityModel as CrossSectionWrapper)?.Intersection;

                    // The undo service may be absent; the null-conditional calls below then skip
                    // undo handling, and the update still runs.
                    IUndoRedoService undoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
                    // The recorded script command carries the part and four flags, so replaying it
                    // from undo history reproduces the plate and longitudinal stiffener choices.
                    undoService?.BeginUndoTransaction(GetScriptCommand(part, increasePlateThickness, reducePlateThickness, increaseStiffenerScantlings, reduceStiffenerScantlings), null);
                    #endregion

                    // Data-flow updates stay suspended until this block ends, so the many property
                    // changes below do not each trigger a recalculation; the explicit geometry
                    // update after the block replaces them.
                    using (new SuspendDataFlowServiceScope())
                    {
                        // Clears earlier messages in this category so the log shows only problems
                        // from this run.
                        LogService.ClearMessageCategory("Update Scantlings");

                        #region Update plates
                        // Plates are handled only through this branch; inside UpdatePlates each
                        // plate is then raised or lowered according to the two plate flags.
                        if (increasePlateThickness)
                        {
                            UpdatePlates(crossSectionResults.FirstOrDefault(), bMultipleCSresults, increasePlateThickness, reducePlateThickness);
                        }
                        #endregion

                        #region Update Stiffeners
                        // Tracks whether stiffener updates are blocked; set only by the
                        // multiple-position check below.
                        bool bWithErrors = false;
                        // Any stiffener flag combined with several cross-section positions logs
                        // one error and skips both stiffener passes, while plate changes made
                        // above are kept.
                        if (bMultipleCSresults && (increaseStiffenerScantlings || reduceStiffenerScantlings || increaseTransStiffenerScantlings || reduceTransStiffenerScantlings))
                        {
                            LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Multiple cross sections are not supported for update scantlings of stiffeners");
                            bWithErrors = true;
                        }
                        // The longitudinal pass runs when the increase flag is set; the reduce
                        // flag is passed on and decides whether smaller profiles than the current
                        // one may be chosen.
                        if (increaseStiffenerScantlings && !bWithErrors)
                        {
                            await UpdateStiffeners(crossSectionResults.FirstOrDefault(), bMultipleCSresults, intersection2D, reduceStiffenerScantlings, updateOnlyResultGrids);
                        }
                        // Awaited after the longitudinal pass, so the two passes never run at the
                        // same time and never share result grids concurrently.
                        if (increaseTransStiffenerScantlings && !bWithErrors)
                        {
                            await UpdateTransverseStiffeners(crossSectionResults.FirstOrDefault(), bMultipleCSresults, intersection2D, reduceTransStiffenerScantlings, updateOnlyResultGrids);
                        }
                        #endregion
                    }

                    // Closed only on the success path; the catch block cancels the transaction
                    // instead.
                    undoService?.EndUndoTransaction();
                    ((StructuralPartModel)part).LastModifiedStructure = DateTime.Now;
                    // Rechecks result status after the model change, so result views can reflect
                    // that the geometry has changed.
                    CrossSectionCommands.CheckResultStatus();

                    // Not awaited; the geometry data-flow update starts after the suspend scope
                    // has ended and finishes in the background.
                    _ = GALDALOR.Commons.DataFlow.DataFlowService.Service.UpdateAsync("Geometry");

                    // The grid view model may not exist yet, in which case no column refresh is
                    // requested.
                    if (ResultsTreeViewPlugin.ResultsTreeViewPlugin.GridViewModel != null)
                    {
                        ResultsTreeViewPlugin.ResultsTreeViewPlugin.GridViewModel.RefreshColumns = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Resolves the undo service again because the local variable is not in scope here;
                // cancelling drops the partial changes from the open transaction.
                ServiceContainer.Current.Resolve<IUndoRedoService>()?.CancelUndoTransaction();
                LogService.Error($"Error: UpdateScantlings: {ex.Message}");
            }
        }

        /// <summary>
        /// Computes stiffener proposals with the same logic as UpdateScantlings, but without
        /// plates, without an undo transaction and without the follow-up refreshes. With
        /// updateOnlyResultGrids true it only writes proposed profile names into the stiffener
        /// summary grid; errors are logged and not rethrown.
        /// </summary>
        public static async Task GetProposedStiffenerSize(ICrossSectionPart part, CrossSectionResultsProvider crossSectionResultsProvider, bool increaseStiffenerScantlings, bool reduceStiffenerScantlings, bool increaseTransStiffenerScantlings, bool reduceTransStiffenerScantlings, bool updateOnlyResultGrids = false)
        {
            #region objects for updating the scantlings
            try
            {
                if (part is IWorkspaceItem item)
                {
                    // Results are gathered the same way as in the core routine so both paths see
                    // the same first cross-section result.
                    List<CrossSectionResult> crossSectionResults = crossSectionResultsProvider.GetCrossSectionResultsFor(item).ToList();
                    var bMultipleCSresults = crossSectionResults.Count > 1;

                    var crossSectionResult = CrossSectionResultsProvider.GetCrossSectionStructuralObject(item);
                    var analyses = crossSectionResult.Analyses.OfType<CrossSectionAnalyses>().ToList();

                    Intersection2D intersection2D = ((analyses.FirstOrDefault() as RuleCheckAnalyses)?.CapacityModel as CrossSectionWrapper)?.Intersection;
                    #endregion

                    // Suspension still matters here because, with updateOnlyResultGrids false, the
                    // stiffener passes change the model.
                    using (new SuspendDataFlowServiceScope())
                    {
                        // Uses its own log category, so clearing it does not remove messages from
                        // an Update Scantlings run.
                        LogService.ClearMessageCategory("Get proposed stiffener scantlings");

                        #region Update Stiffeners
                        bool bWithErrors = false;
                        // Same guard as in the core routine: several cross-section positions block
                        // every stiffener proposal.
                        if (bMultipleCSresults && (increaseStiffenerScantlings || reduceStiffenerScantlings || increaseTransStiffenerScantlings || reduceTransStiffenerScantlings))
                        {
                            LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Multiple cross sections are not supported for update scantlings of stiffeners");
                            bWithErrors = true;
                        }
                        if (increaseStiffenerScantlings && !bWithErrors)
                        {
                            await UpdateStiffeners(crossSectionResults.FirstOrDefault(), bMultipleCSresults, intersection2D, reduceStiffenerScantlings, updateOnlyResultGrids);
                        }
                        if (increaseTransStiffenerScantlings && !bWithErrors)
                        {
                            await UpdateTransverseStiffeners(crossSectionResults.FirstOrDefault(), bMultipleCSresults, intersection2D, reduceTransStiffenerScantlings, updateOnlyResultGrids);
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Error($"Error: GetProposedStiffenerSize: {ex.Message}");
            }
        }

        /// <summary>
        /// Builds the script text stored with the undo transaction, naming the command and its
        /// arguments in the order the script handler expects.
        /// </summary>
        private static string GetScriptCommand(ICrossSectionPart part, bool increasePlateThickness, bool reducePlateThickness, bool increaseStiffenerScantlings, bool reduceStiffenerScantlings)
        {
            return GeometryScriptCommandsBase.GetScriptCommand(
                "UpdateScantlings",
                null,
                new object[] { part, increasePlateThickness, reducePlateThickness, increaseStiffenerScantlings, reduceStiffenerScantlings }
            );
        }
        #endregion

        #region UpdatePlates

        /// <summary>
        /// Reads the required thickness for each plate from the plate summary grid of the given
        /// result and sets the plate, and its global-model counterpart if any, to exactly that
        /// value. Locked plates and rows with unusable requirements are skipped, the latter with a
        /// logged error.
        /// </summary>
        private static void UpdatePlates(CrossSectionResult resultPos, bool multipleCSresults, bool increasePlateThickness, bool reducePlateThickness)
        {
            Console.WriteLine("Updating plates...");

            // Basic green rule results store the requirement in a different column; every other
            // category uses t_req.
            string propertyName = resultPos.RuleCategory == RuleCategories.Basic_green ? "t_req_gr" : "t_req";
            TreeNodeDefinition nodeScantlingDefinition;

            // With several positions the aggregated summary across all positions is read, using X
            // position 0; otherwise the per-panel summary for this frame position is used with its
            // actual X position.
            if (multipleCSresults)
            {
                nodeScantlingDefinition = new ScantlingResultNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                    "Plates (All positions)",
                    $"Summary/{{CrossSectionName}}",
                    "AggregatedPlateSummary",
                    "metaAggrPlateSummary",
                    "PanelScriptID",
                    "PlateScriptID", "", 0, false);
            }
            else
            {
                // Splits plate rows per panel for the single-position case; its path template
                // contains the panel script id, which the aggregated node omits.
                nodeScantlingDefinition = new ScantlingResultSplitAmongPanelsNodeDefinition(
                    new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.DefaultResultNode | NodeRole.DefaultScantlingTypeNode),
                    $"Plates ({resultPos.FramePos})",
                    $"Summary/{{CrossSectionName}}/{{PanelScriptId}}",
                    "PlateSummary",
                    "metaPlateSummary",
                    "PanelScriptID",
                    "PlateScriptID", "",
                    resultPos.XPositionInmm, false);
            }

            // Only the first generated node is used; if it is not a ScantlingResultNode, the cast
            // yields null and the method ends below.
            var plateResults = nodeScantlingDefinition.GetTreeNodes(resultPos.Results, resultPos.ConceptMap).FirstOrDefault() as ScantlingResultNode;

            IResultsTable table = plateResults?.GetTable();
            // No table means no plate can be matched, so the method returns without touching the
            // model.
            if (table == null)
            {
                Console.WriteLine("Could not find any plate results");
                return;
            }

            // The row type of the first row decides which column getters are built; an empty data
            // set gives a null type, and the loop below then has no rows to visit.
            var elementColumnType = table.DataSet.FirstOrDefault()?.GetType();
            // Maps each grid row to its Plate through the panel and plate script id columns, tying
            // grid values to model objects.
            var conceptProvider = new ConceptProvider(resultPos.ConceptMap, "PanelScriptID", "PlateScriptID", elementColumnType);
            // Compiled getter for the chosen requirement column, so each row's value is read
            // without reflection per row.
            var valueGetter = PropertyGettersCache<double>.GetDelegate(elementColumnType, propertyName);

            foreach (var row in table.DataSet)
            {
                Plate plate = conceptProvider.GetConcept<Plate>(row);
                // Locked plates keep their thickness whatever the grid requires.
                if (plate.IsLockedForRecalculationsValue)
                {
                    continue;
                }
                // Value is in millimetres, the same unit as plate.T.ValueInMillimeter used below.
                var requiredThickness = valueGetter(row);
                // Values below 0.0005 mm, NaN or infinity are treated as missing results; the
                // plate is left as is and one error message is logged per such row.
                if (requiredThickness < 0.0005 || double.IsNaN(requiredThickness) || double.IsInfinity(requiredThickness))
                {
                    LogService.ErrorMessage("Update Scantlings", "Error: Required plate thickness is not valid, please check Results grid!");
                    continue;
                }

                // Current thickness is read once so both comparisons below use the value from
                // before any change in this iteration.
                var plateThicknessInMillimeter = plate.T.ValueInMillimeter;
                // Example: required 12.5 mm and current 11 mm sets the plate to 12.5 mm; the value
                // is used as is, with no rounding to a standard thickness.
                if (increasePlateThickness && requiredThickness > plateThicknessInMillimeter)
                {
                    UpdatePlateThickness(plate, requiredThickness);
                }
                // Example: required 9.2 mm and current 11 mm lowers the plate to 9.2 mm and
                // notifies the owning structural part.
                if (reducePlateThickness && plateThicknessInMillimeter > requiredThickness)
                {
                    UpdatePlateThickness(plate, requiredThickness);
                    NotifyAncestorPartChanged(plate);
                }
            }

            Console.WriteLine("Plates updated.");
        }

        /// <summary>
        /// Finds the nearest StructuralPartModel above the object and raises change notifications
        /// on it and possibly its parent.
        /// </summary>
        private static void NotifyAncestorPartChanged(IRelationalObject scantlingsObject)
        {
            NotifyStructuralPartChanged(scantlingsObject.GetAncestor<StructuralPartModel>());
        }

        /// <summary>
        /// Raises the structure-changed notification on the part and, when its parent is a
        /// structural part that also contains cross-section calculation parts, on that parent too,
        /// so both levels refresh.
        /// </summary>
        private static void NotifyStructuralPartChanged(StructuralPartModel part)
        {
            part.NotifyStructurePropertiesChanged();
            if (part.GetParent() is StructuralPartModel hullPart && (hullPart is ICrossSectionCalculationPartContainer))
            {
                hullPart.NotifyStructurePropertiesChanged();
            }
        }

        /// <summary>
        /// Keeps the cross-section plate and its global-model counterpart in step; when no global
        /// plate exists only the local one changes.
        /// </summary>
        private static void UpdatePlateThickness(Plate plate, double requiredThickness)
        {
            plate.T.ValueInMillimeter = requiredThickness;
            // May return null, meaning the plate has no counterpart in a global model.
            Plate globalPlate = plate.GetCorrespondingGlobalModelPlateIfExisting();
            if (globalPlate != null)
            {
                globalPlate.T.ValueInMillimeter = requiredThickness;
            }
        }
        #endregion

        #region UpdateStiffeners

        /// <summary>
        /// Longitudinal stiffener pass: for every unlocked stiffener of every panel in the
        /// intersection, reads its requirements from the summary, buckling and ice grids, asks
        /// FindValidProfile for the first library profile that satisfies them, writes that
        /// profile's name into the summary grid and, unless only grids are updated, applies it to
        /// the model.
        /// </summary>
        private static async Task UpdateStiffeners(CrossSectionResult resultPos, bool multipleCSresults, Intersection2D intersection2D, bool reduceStiffenerScantlings, bool updateOnlyResultGrids = false)
        {
            Console.WriteLine("Updating longitudinal stiffeners...");

            // Without intersection geometry or panels there are no stiffeners to visit.
            if (intersection2D == null || intersection2D.Panels.Count <= 0)
            {
                return;
            }
            //set attributes
            StructuralPartModel partForModelChanged = (intersection2D.Panels[0].Panel as RelationalObject).GetAncestor<StructuralPartModel>();
            // set option for update only selected profile as standard
            IRuleCalculationsInprocService ruleService = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as IRuleCalculationsInprocService;
            // Only logged; the loop still runs, FindValidProfile returns null for every stiffener
            // and each one is reported as having no profile found.
            if (ruleService == null)
            {
                LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Error: Unable to update stiffener profiles. No rule service defined.");
            }
            // Restricts candidates to profiles marked as selected in the library.
            bool bUseOnlySelected = true;
            // With reduction not allowed, a candidate must roughly keep the stiffener's current
            // section modulus and area; with reduction allowed any candidate meeting the
            // requirements may be picked.
            bool bOnlyIncreaseScantlings = !reduceStiffenerScantlings;

            // Get stiffener results
            var stiffenerSummaryHelper = new StiffenerSummaryHelper(resultPos, false);

            // Buckling results are looked up per stiffener; stiffeners without a row keep zero
            // buckling inputs.
            var stiffenerBucklingHelper = new StiffenerBucklingHelper(resultPos);

            // Ice and polar results are optional; their absence leaves the ice and polar
            // requirements at zero.
            var stiffenerIceHelper = new StiffenerIceHelper(resultPos, false);

            // Abort as member objects could not be found
            if (stiffenerSummaryHelper.stiffenerResults == null ||
                stiffenerBucklingHelper.stiffenerBucklingResults == null)
            {
                // Both the summary and the buckling tables are needed here; the transverse pass
                // checks only the summary table.
                Console.WriteLine("Could not find any results for longitudinal stiffeners");
                return;
            }

            // Cycle through the panels
            foreach (var panel in intersection2D.Panels)
            {
                // Only longitudinal stiffeners are visited here; transverse ones come from
                // TrvStiffeners in the transverse pass.
                var stiffenersList = panel.Stiffeners;

                foreach (var stiffener in stiffenersList)
                {
                    var stiffener2DIntersect = stiffener as Stiffener2DIntersect;
                    // Non-intersection entries and locked stiffeners are skipped and keep their
                    // profile.
                    if (stiffener2DIntersect == null ||
                        stiffener2DIntersect.Stiffener.IsLockedForRecalculationsValue)
                    {
                        continue;
                    }

                    #region Get information

                    // Fixed value copied into every candidate's property entry as E and not read
                    // from the results.
                    double E_buc = 210000;
                    // Get information from results (Intersection, summary)
                    var mstiffener = stiffener2DIntersect.MStiffener as MStiffener;
                    // The prescriptive-calculation analysis object supplies attached plating data
                    // and is later used to recompute section properties for each candidate.
                    PrStiffener iobject = mstiffener?.AnalysisObjects.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrStiffener;
                    // Stiffeners without a prescriptive object cannot be evaluated, so they are
                    // skipped silently.
                    if (iobject == null)
                    {
                        continue;
                    }
                    // Attached plating
                    double corrThickness = iobject.AttacedPlating.CorrosionAddition;
                    // Net and corrosion thickness of the attached plating are forwarded to
                    // FindValidProfile along with the stiffener requirements.
                    double netThickness = iobject.AttacedPlating.NetThickness;
                    // Replaced by the yield effective width before the profile search; this first
                    // value is never passed on.
                    double beff = iobject.PlateEffectiveWidth;

                    // Type of profile
                    int iProfType = (int)stiffener2DIntersect.Stiffener.ProfilePropertyEntries[0].Properties.ProfileType;

                    // Check that the summary containts the stiffener
                    if (!stiffenerSummaryHelper.dictStiffenerObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                    {
                        // Missing summary rows produce a warning and leave the stiffener
                        // unchanged.
                        LogService.WarningMessage(Constants.LogServiceCalculateCategory, "Results not found for stiffener:" +
                            stiffener2DIntersect.Stiffener.IdNo.ToString() + " on " + stiffener2DIntersect.Stiffener.Panel.Name);
                        continue;
                    }

                    // Get summary values
                    var objRow = stiffenerSummaryHelper.dictStiffenerObjrow[stiffener2DIntersect.Stiffener];

                    // Each getter reads one column of the matched summary row; actual values
                    // describe the installed profile and required values the targets a candidate
                    // must meet.
                    double Z_act_net = stiffenerSummaryHelper.valueGetter_Z_act_net(objRow);
                    double Z_loc_net = stiffenerSummaryHelper.valueGetter_Z_loc_net(objRow);

                    double I_act_buc_net = stiffenerSummaryHelper.valueGetter_I_act_buc_net(objRow);
                    double I_buc_req_net = stiffenerSummaryHelper.valueGetter_I_buc_req_net(objRow);

                    double t_min_loc_gross = stiffenerSummaryHelper.valueGetter_tw_loc_gr(objRow);
                    double t_min_shear_gross = stiffenerSummaryHelper.valueGetter_tw_min_gr(objRow);
                    double t_req_slend_gross = stiffenerSummaryHelper.valueGetter_tw_slend_gr(objRow);
                    double t_f_min_gross = stiffenerSummaryHelper.valueGetter_tf_min_gr(objRow);
                    double t_f_slend_gross = stiffenerSummaryHelper.valueGetter_tf_slend_gr(objRow);
                    double bf_req_slend_gross = stiffenerSummaryHelper.valueGetter_bf_slend_gr(objRow);

                    // Names from the grid row are used only in the warning messages below.
                    string stiffenName = stiffenerSummaryHelper.valueGetterStiffener(objRow);
                    string panelName = stiffenerSummaryHelper.valueGetterPanel(objRow);
                    #endregion
                    #region Buckling

                    // Defaults used when the stiffener has no buckling row, so FindValidProfile
                    // receives zeros for all buckling inputs.
                    double b_eff_buc = 0;
                    double sigma_x_buc = 0;
                    double sigma_y_buc = 0;
                    double tau_buc = 0;
                    double c_x1_buc = 0;
                    double c_x2_buc = 0;
                    double p_buc = 0;
                    // Check if there are any buckling anlyses (only for stiffeners with outside plates)
                    if (stiffenerBucklingHelper.dictStiffenerBucObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                    {
                        // The same stiffener object is the key in all helper dictionaries, linking
                        // the three result tables to one model stiffener.
                        var objBucRow = stiffenerBucklingHelper.dictStiffenerBucObjrow[stiffener2DIntersect.Stiffener];
                        b_eff_buc = stiffenerBucklingHelper.valueGetter_b_eff_buc(objBucRow);
                        sigma_x_buc = stiffenerBucklingHelper.valueGetter_sigma_x_buc(objBucRow);
                        sigma_y_buc = stiffenerBucklingHelper.valueGetter_sigma_y_buc(objBucRow);
                        tau_buc = stiffenerBucklingHelper.valueGetter_tau_buc(objBucRow);
                        c_x1_buc = stiffenerBucklingHelper.valueGettere_c_x1_buc(objBucRow);
                        c_x2_buc = stiffenerBucklingHelper.valueGetter_c_x2_buc(objBucRow);
                        p_buc = stiffenerBucklingHelper.valueGetter_p_buc(objBucRow);
                    }
                    #endregion
                    #region Group 1 - requirements

                    // The requirements are derived by taking the max of the individual requirements (max within 
                    // each category and then overal check)

                    double tw_req_gr = Math.Max(t_min_loc_gross, Math.Max(t_min_shear_gross, t_req_slend_gross));

                    // Example: flange minimum 10 mm and slenderness 12 mm give a required flange
                    // thickness of 12 mm.
                    double tf_req_gr = Math.Max(t_f_min_gross, t_f_slend_gross);
                    #endregion
                    #region Group 2 - requirements

                    // Zero means no ice requirement; FindValidProfile skips the ice section
                    // modulus and area checks at 0.10 or below.
                    double Z_req_gr = 0;
                    double Z_gr = 0;
                    double A_req_gr = 0;
                    double A_gr = 0;
                    double tw_ice_gr = 0;

                    // Ice rows are read only when ice results exist and the stiffener has a row in
                    // them.
                    if (stiffenerIceHelper.stiffenerIceResults != null)
                    {
                        if (stiffenerIceHelper.dictStiffenerIceObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                        {
                            var objIceRow = stiffenerIceHelper.dictStiffenerIceObjrow[stiffener2DIntersect.Stiffener];
                            Z_req_gr = stiffenerIceHelper.valueGetter_Z_ice_gr(objIceRow);
                            Z_gr = stiffenerIceHelper.valueGetter_Z_gr(objIceRow);
                            A_req_gr = stiffenerIceHelper.valueGetter_A_ice_gr(objIceRow);
                            A_gr = stiffenerIceHelper.valueGetter_A_gr(objIceRow);
                            tw_ice_gr = stiffenerIceHelper.valueGetter_tw_ice_gr(objIceRow);
                        }
                    }
                    // Example: local 8, shear 9.5 and slenderness 10 mm give 10 mm; an ice web
                    // thickness of 11 mm then raises the requirement to 11 mm.
                    if (tw_ice_gr > tw_req_gr)
                    {
                        tw_req_gr = tw_ice_gr;
                    }
                    #endregion
                    #region Group 3 - requirements

                    // Polar requirements default to zero, which disables the polar checks in
                    // FindValidProfile.
                    double Z_ice_net_polar = 0;
                    double Z_act_net_polar = 0;
                    double A_ice_net_polar = 0;
                    double A_act_net_polar = 0;
                    double tw_ice_gr_polar = 0;
                    double tw_slender_gr_polar = 0;

                    // Either polar table enables this block; the row is read from the same ice
                    // dictionary used above.
                    if (stiffenerIceHelper.stiffenerPolarResults != null ||
                        stiffenerIceHelper.bottomStiffenerPolarResults != null)
                    {
                        if (stiffenerIceHelper.dictStiffenerIceObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                        {
                            var objPolarRow = stiffenerIceHelper.dictStiffenerIceObjrow[stiffener2DIntersect.Stiffener];
                            Z_ice_net_polar = stiffenerIceHelper.valueGetter_Z_ice_net_polar(objPolarRow);
                            Z_act_net_polar = stiffenerIceHelper.valueGetter_Z_actual_net_polar(objPolarRow);
                            A_ice_net_polar = stiffenerIceHelper.valueGetter_A_ice_net_polar(objPolarRow);
                            A_act_net_polar = stiffenerIceHelper.valueGetter_A_acual_net_polar(objPolarRow);
                            tw_ice_gr_polar = stiffenerIceHelper.valueGetter_tw_ice_gr_polar(objPolarRow);
                            tw_slender_gr_polar = stiffenerIceHelper.valueGetter_tw_slender_gr_polar(objPolarRow);
                        }
                    }
                    // The web requirement only ever grows: polar ice and polar slenderness
                    // thicknesses replace it only when larger.
                    if (tw_ice_gr_polar > tw_req_gr)
                    {
                        tw_req_gr = tw_ice_gr_polar;
                    }
                    if (tw_slender_gr_polar > tw_req_gr)
                    {
                        tw_req_gr = tw_slender_gr_polar;
                    }
                    #endregion

                    // The effective width passed to the search is the yield value, which
                    // FindValidProfile writes to the prescriptive object for every candidate.
                    beff = iobject.PlateEffectiveWidthYield;

                    // Candidates share the current stiffener's profile type, so for example a T
                    // profile is never replaced by a different profile family.
                    List<StiffenerProfile> profCandidates = RetrieveStiffenerProfileSelection(bUseOnlySelected, (ProfileType)iProfType);

                    StiffenerProfile candidate = null;

                    // Get list of requirements that are not fulfilled
                    List<string> notFulFilled = new List<string>();

                    // Runs the search on a thread-pool thread; candidate and notFulFilled are
                    // assigned inside the lambda and read only after the await completes.
                    await Task.Run(() =>
                    {
                        candidate = FindValidProfile(ruleService, bOnlyIncreaseScantlings, profCandidates, mstiffener, iobject, null, null, false, beff, netThickness, corrThickness, Z_act_net, Z_loc_net, Z_gr, Z_req_gr, Z_act_net_polar, Z_ice_net_polar, A_gr, A_req_gr, A_act_net_polar, A_ice_net_polar, I_act_buc_net, I_buc_req_net, b_eff_buc, sigma_x_buc, sigma_y_buc, tau_buc, c_x1_buc, c_x2_buc, p_buc, E_buc, tw_req_gr, bf_req_slend_gross, tf_req_gr, out notFulFilled);
                    }
                    );

                    // A found profile is always written to the grid, so the proposal is visible
                    // even in grid-only mode.
                    if (candidate != null)
                    {
                        // Update object (StiffenerInfo row?) that holds values
                        stiffenerSummaryHelper.StiffenerInfoProposedStiffSize.SetValue(objRow, candidate.ProfileNameV20);

                        // In grid-only mode the model is left untouched and no notifications are
                        // raised.
                        if (!updateOnlyResultGrids)
                        {
                            // Set the new properties on the stiffener
                            SetNewStiffenerProfile(stiffener2DIntersect.Stiffener, candidate);

                            // Notify members being updated
                            NotifyStructuralPartChanged(partForModelChanged as StructuralPartModel);

                            Console.WriteLine($"Longitudinal stiffener {stiffener2DIntersect.Stiffener.IdNo.ToString()} on panel {stiffener2DIntersect.Stiffener.Panel.Name} updated.");
                        }
                    }
                    else
                    {
                        // Set not found
                        stiffenerSummaryHelper.StiffenerInfoProposedStiffSize.SetValue(objRow, "No profile found satisfying criteria");

                        // Joins the labels of criteria that no candidate met, each followed by a
                        // space; for example Z_loc_net and Z_req_gr become "Z_loc_net Z_req_gr ".
                        StringBuilder fulFilled = new StringBuilder();
                        foreach (var line in notFulFilled)
                        {
                            fulFilled.Append(line + " ");
                        }

                        // An empty list means every single criterion was met by some candidate but
                        // no one candidate met them all.
                        if (fulFilled.Length > 0)
                        {
                            LogService.WarningMessage(Constants.LogServiceCalculateCategory, $"Panel {panelName} Stiffener {stiffenName} No profile found satisfying criteria: {fulFilled}");
                        }
                        else
                        {
                            LogService.WarningMessage(Constants.LogServiceCalculateCategory, $"Panel {panelName} Stiffener {stiffenName} No profile found satisfying all criteria");
                        }
                    }
                }
            }
            Console.WriteLine("Longitudinal stiffeners updated.");
        }

        /// <summary>
        /// Transverse stiffener pass with the same flow as the longitudinal one, except that
        /// buckling inputs are always zero, only the polar ice table enables polar values, the
        /// slenderness polar thickness is not used, and several cross-section positions end the
        /// pass with an error.
        /// </summary>
        private static async Task UpdateTransverseStiffeners(CrossSectionResult resultPos, bool multipleCSresults, Intersection2D intersection2D, bool reduceStiffenerScantlings, bool updateOnlyResultGrids = false)
        {
            Console.WriteLine("Updating transverse stiffeners...");

            if (intersection2D == null || intersection2D.Panels.Count <= 0)
            {
                return;
            }
            // Repeats the guard from the core routine so this method also stops when called on its
            // own.
            if (multipleCSresults)
            {
                LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Multiple crossections are not supported for update scantlings of transverse stiffeners");
                return;
            }
            //set attributes
            StructuralPartModel partForModelChanged = (intersection2D.Panels[0].Panel as RelationalObject).GetAncestor<StructuralPartModel>();
            // set option for update only selected profile as standard
            IRuleCalculationsInprocService ruleService = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as IRuleCalculationsInprocService;
            if (ruleService == null)
            {
                LogService.ErrorMessage(Constants.LogServiceCalculateCategory, "Error: Unable to update stiffener profiles. No rule service defined.");
            }
            // Same candidate rules as the longitudinal pass: only selected library profiles, and
            // reduction only when the reduce flag is set.
            bool bUseOnlySelected = true;
            bool bOnlyIncreaseScantlings = !reduceStiffenerScantlings;

            // Get stiffener results
            var stiffenerSummaryHelper = new StiffenerSummaryHelper(resultPos, true);

            // Abort as member objects could not be found
            if (stiffenerSummaryHelper.stiffenerResults == null)
            {
                return;
            }

            // Built after the summary check, so no ice lookups happen when the summary table is
            // missing.
            var stiffenerIceHelper = new StiffenerIceHelper(resultPos, true);

            // Cycle through the panels
            foreach (var panel in intersection2D.Panels)
            {
                // Transverse stiffeners live in their own collection on each panel.
                var stiffenersList = panel.TrvStiffeners;
                foreach (var stiffener in stiffenersList)
                {
                    // Pattern match both filters other entry types and gives the typed variable
                    // used below.
                    if (!(stiffener is TrvStiffener2DIntersect stiffener2DIntersect))
                    {
                        continue;
                    }

                    if (stiffener2DIntersect.Stiffener.IsLockedForRecalculationsValue)
                    {
                        continue;
                    }

                    #region Get information

                    double E_buc = 210000;
                    // Get information from results (Intersection, summary)
                    var mstiffener = stiffener2DIntersect.MStiffener as MTransverseStiffener;
                    // The analysis object is fetched first and cast separately because transverse
                    // stiffeners use PrTransverseStiffener.
                    var analysisObject = mstiffener?.AnalysisObjects.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc);
                    PrTransverseStiffener iobject = analysisObject as PrTransverseStiffener;
                    if (iobject == null)
                    {
                        continue;
                    }
                    // Attached plating
                    double corrThickness = iobject.AttacedPlating.CorrosionAddition;
                    double netThickness = iobject.AttacedPlating.NetThickness;
                    double beff = iobject.PlateEffectiveWidth;

                    // Type of profile
                    int iProfType = (int)stiffener2DIntersect.Stiffener.ProfilePropertyEntries[0].Properties.ProfileType;

                    // Check that the summary containts the stiffener
                    if (!stiffenerSummaryHelper.dictStiffenerObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                    {
                        LogService.WarningMessage(Constants.LogServiceCalculateCategory, "Results not found for transverse stiffener:" +
                            stiffener2DIntersect.Stiffener.IdNo.ToString() + " on " + stiffener2DIntersect.Stiffener.Panel.Name);
                        continue;
                    }

                    // Get summary values
                    var objRow = stiffenerSummaryHelper.dictStiffenerObjrow[stiffener2DIntersect.Stiffener];

                    double Z_act_net = stiffenerSummaryHelper.valueGetter_Z_act_net(objRow);
                    double Z_loc_net = stiffenerSummaryHelper.valueGetter_Z_loc_net(objRow);

                    double I_act_buc_net = stiffenerSummaryHelper.valueGetter_I_act_buc_net(objRow);
                    double I_buc_req_net = stiffenerSummaryHelper.valueGetter_I_buc_req_net(objRow);

                    double t_min_loc_gross = stiffenerSummaryHelper.valueGetter_tw_loc_gr(objRow);
                    double t_min_shear_gross = stiffenerSummaryHelper.valueGetter_tw_min_gr(objRow);
                    double t_req_slend_gross = stiffenerSummaryHelper.valueGetter_tw_slend_gr(objRow);
                    double t_f_min_gross = stiffenerSummaryHelper.valueGetter_tf_min_gr(objRow);
                    double t_f_slend_gross = stiffenerSummaryHelper.valueGetter_tf_slend_gr(objRow);
                    double bf_req_slend_gross = stiffenerSummaryHelper.valueGetter_bf_slend_gr(objRow);

                    string stiffenName = stiffenerSummaryHelper.valueGetterStiffener(objRow);
                    string panelName = stiffenerSummaryHelper.valueGetterPanel(objRow);
                    #endregion
                    #region Buckling

                    // No buckling table is read for transverse stiffeners, so these zeros are
                    // always what FindValidProfile receives.
                    double b_eff_buc = 0;
                    double sigma_x_buc = 0;
                    double sigma_y_buc = 0;
                    double tau_buc = 0;
                    double c_x1_buc = 0;
                    double c_x2_buc = 0;
                    double p_buc = 0;
                    #endregion
                    #region Group 1 - requirements

                    // The requirements are derived by taking the max of the individual requirements (max within 
                    // each category and then overal check)

                    double tw_req_gr = Math.Max(t_min_loc_gross, Math.Max(t_min_shear_gross, t_req_slend_gross));

                    double tf_req_gr = Math.Max(t_f_min_gross, t_f_slend_gross);
                    #endregion
                    #region Group 2 - requirements

                    double Z_req_gr = 0;
                    double Z_gr = 0;
                    double A_req_gr = 0;
                    double A_gr = 0;
                    double tw_ice_gr = 0;

                    // Ice requirements are read exactly as in the longitudinal pass.
                    if (stiffenerIceHelper.stiffenerIceResults != null)
                    {
                        if (stiffenerIceHelper.dictStiffenerIceObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                        {
                            var objIceRow = stiffenerIceHelper.dictStiffenerIceObjrow[stiffener2DIntersect.Stiffener];
                            Z_req_gr = stiffenerIceHelper.valueGetter_Z_ice_gr(objIceRow);
                            Z_gr = stiffenerIceHelper.valueGetter_Z_gr(objIceRow);
                            A_req_gr = stiffenerIceHelper.valueGetter_A_ice_gr(objIceRow);
                            A_gr = stiffenerIceHelper.valueGetter_A_gr(objIceRow);
                            tw_ice_gr = stiffenerIceHelper.valueGetter_tw_ice_gr(objIceRow);
                        }
                    }
                    if (tw_ice_gr > tw_req_gr)
                    {
                        tw_req_gr = tw_ice_gr;
                    }
                    #endregion
                    #region Group 3 - requirements

                    double Z_ice_net_polar = 0;
                    double Z_act_net_polar = 0;
                    double A_ice_net_polar = 0;
                    double A_act_net_polar = 0;
                    double tw_ice_gr_polar = 0;

                    // Only the main polar table is checked here, unlike the longitudinal pass,
                    // which also accepts bottom polar results.
                    if (stiffenerIceHelper.stiffenerPolarResults != null)
                    {
                        if (stiffenerIceHelper.dictStiffenerIceObjrow.ContainsKey(stiffener2DIntersect.Stiffener))
                        {
                            var objPolarRow = stiffenerIceHelper.dictStiffenerIceObjrow[stiffener2DIntersect.Stiffener];
                            Z_ice_net_polar = stiffenerIceHelper.valueGetter_Z_ice_net_polar(objPolarRow);
                            Z_act_net_polar = stiffenerIceHelper.valueGetter_Z_actual_net_polar(objPolarRow);
                            A_ice_net_polar = stiffenerIceHelper.valueGetter_A_ice_net_polar(objPolarRow);
                            A_act_net_polar = stiffenerIceHelper.valueGetter_A_acual_net_polar(objPolarRow);
                            tw_ice_gr_polar = stiffenerIceHelper.valueGetter_tw_ice_gr_polar(objPolarRow);
                        }
                    }
                    if (tw_ice_gr_polar > tw_req_gr)
                    {
                        tw_req_gr = tw_ice_gr_polar;
                    }
                    #endregion

                    // Yield effective width replaces the first value before the search, as in the
                    // longitudinal pass.
                    beff = iobject.PlateEffectiveWidthYield;

                    List<StiffenerProfile> profCandidates = RetrieveStiffenerProfileSelection(bUseOnlySelected, (ProfileType)iProfType);

                    StiffenerProfile candidate = null;

                    // Get list of requirements that are not fulfilled
                    List<string> notFulFilled = new List<string>();

                    // The longitudinal arguments are null and the transverse ones are set, with
                    // the flag true, so FindValidProfile works on the transverse objects.
                    await Task.Run(() =>
                    {
                        candidate = FindValidProfile(ruleService, bOnlyIncreaseScantlings, profCandidates, null, null, mstiffener, iobject, true, beff, netThickness, corrThickness, Z_act_net, Z_loc_net, Z_gr, Z_req_gr, Z_act_net_polar, Z_ice_net_polar, A_gr, A_req_gr, A_act_net_polar, A_ice_net_polar, I_act_buc_net, I_buc_req_net, b_eff_buc, sigma_x_buc, sigma_y_buc, tau_buc, c_x1_buc, c_x2_buc, p_buc, E_buc, tw_req_gr, bf_req_slend_gross, tf_req_gr, out notFulFilled);
                    }
                    );

                    // A found profile is always written to the grid; the model changes only when
                    // grid-only mode is off.
                    if (candidate != null)
                    {
                        // Update object (StiffenerInfo row?) that holds values
                        stiffenerSummaryHelper.StiffenerInfoProposedStiffSize.SetValue(objRow, candidate.ProfileNameV20);

                        if (!updateOnlyResultGrids)
                        {
                            // Set the new properties on the stiffener
                            SetNewStiffenerProfile(stiffener2DIntersect.Stiffener, candidate);

                            // Notify members being updated
                            NotifyStructuralPartChanged(partForModelChanged as StructuralPartModel);
                            partForModelChanged.NotifyStructurePropertiesChanged();

                            Console.WriteLine($"Transverse stiffener {stiffener2DIntersect.Stiffener.IdNo.ToString()} on panel {stiffener2DIntersect.Stiffener.Panel.Name} updated.");
                        }
                    }
                    else
                    {
                        // Set not found
                        stiffenerSummaryHelper.StiffenerInfoProposedStiffSize.SetValue(objRow, "No profile found satisfying criteria");

                        // Builds the same space-separated list of unmet criteria as the
                        // longitudinal pass.
                        StringBuilder fulFilled = new StringBuilder();
                        foreach (var line in notFulFilled)
                        {
                            fulFilled.Append(line + " ");
                        }

                        if (fulFilled.Length > 0)
                        {
                            LogService.WarningMessage(Constants.LogServiceCalculateCategory, $"Panel {panelName} Stiffener {stiffenName} No profile found satisfying criteria: {fulFilled}");
                        }
                        else
                        {
                            LogService.WarningMessage(Constants.LogServiceCalculateCategory, $"Panel {panelName} Stiffener {stiffenName} No profile found satisfying all criteria");
                        }
                    }
                }
            }
            Console.WriteLine("Transverse stiffeners updated.");
        }

        /// <summary>
        /// Copies the chosen profile's dimensions, name, type and T-bar flag onto the first profile
        /// property entry of the stiffener and, if one exists, of its global-model counterpart.
        /// </summary>
        private static void SetNewStiffenerProfile(Stiffener stiffener, StiffenerProfile newProfile)
        {
            // Null means the stiffener has no counterpart in a global model, so only the local
            // stiffener is updated.
            Stiffener globalStiffenerIfExisting = stiffener.GetCorrespondingGlobalModelStiffenerIfExisting();
            List<Stiffener> stiffenersToUpdate = new List<Stiffener>();
            if (globalStiffenerIfExisting == null)
            {
                stiffenersToUpdate = new List<Stiffener>() { stiffener };
            }
            else
            {
                stiffenersToUpdate = new List<Stiffener>() { stiffener, globalStiffenerIfExisting };
            }

            // Only the first profile property entry is changed, the same entry whose profile type
            // picked the candidates.
            foreach (Stiffener item in stiffenersToUpdate)
            {
                item.ProfilePropertyEntries[0].Properties.FlangeBreadth.ValueInMillimeter = newProfile.Dimension.FlangeWidthInMillimeter;
                item.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter = newProfile.Dimension.ProfileHeightInMillimeter;
                item.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter = newProfile.Dimension.WebThicknessInMillimeter;
                item.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter = newProfile.Dimension.FlangeThicknessInMillimeter;
                item.ProfilePropertyEntries[0].Properties.ProfileName = newProfile.ProfileNameV20;
                item.ProfilePropertyEntries[0].Properties.ProfileType = (int)newProfile.ProfileType;
                // T-bar status follows the profile's category, so switching to a profile of
                // another category updates the flag as well.
                item.ProfilePropertyEntries[0].Properties.IsTBar = (newProfile.Category == ProfileCategory.TprofilesCategory);
            }
        }

        /// <summary>
        /// This function finds the stiffener profiles satysfying required properties based on candidate list with some descide tollerances
        /// </summary>
        /// <param name="profCandidates">Profiles to select from</param>
        /// <param name="mStiffener">The Stiffener in CS model</param>
        /// <param name="prStiffener">The Stiffener in CS model to recalc</param>
        /// <param name="b_eff_buc">usually diferent from bEffYield</param>
        /// <param name="tw_req_gr">select to be above this value</param>
        /// <param name="tf_req_gr">select to be above this value</param>
        private static StiffenerProfile FindValidProfile(IRuleCalculationsInprocService ruleService, bool bOnlyIncreaseScantlings, List<StiffenerProfile> profCandidates, MStiffener mStiffener, PrStiffener prStiffener, MTransverseStiffener mTrvStiffener, PrTransverseStiffener prTrvStiffener, bool IsTransverseStiffeners, double bEffPlate, double tnetPlate, double tkPlate, double Z_act_net, double Z_loc_net, double Z_act_gr, double Z_req_gr, double Z_act_net_polar, double Z_ice_net_polar, double A_act_gr, double A_req_gr, double A_act_net_polar, double A_ice_net_polar, double I_act_buc_net, double I_buc_req_net, double b_eff_buc, double sigma_x_buc, double sigma_y_buc, double tau_buc, double c_x1_buc, double c_x2_buc, double p_buc, double E_buc, double tw_req_gr, double bf_req_gr, double tf_req_gr, out List<string> notFulFilled)
        {
            // Starts with every criterion that applies and removes a label as soon as any
            // candidate meets it; what remains names criteria that no candidate met. The ice
            // labels are added only when an ice requirement exists, and the polar labels only
            // above 0.1.
            notFulFilled = new List<string>() { "tw_req_gr", "bf_req_gr", "tf_req_gr", "Z_loc_net" };
            // The buckling label is added only for longitudinal stiffeners.
            if (!IsTransverseStiffeners)
            {
                notFulFilled.Add("Z_buc_est");
            }

            if (Z_req_gr > 0)
            {
                notFulFilled.Add("Z_req_gr");
                notFulFilled.Add("A_req_gr");
            }
            if (Z_ice_net_polar > 0.1)
            {
                notFulFilled.Add("A_ice_net_polar");
                notFulFilled.Add("Z_ice_net_polar");
            }

            try
            {
                // Without a rule service no properties can be calculated, so the search returns
                // null with all labels still in the list.
                if (ruleService == null)
                {
                    return null;
                }
                // Picks the prescriptive object that matches the direction; the callers skip
                // stiffeners whose object is null, so the one used here is present.
                var pistiffener = IsTransverseStiffeners ? prTrvStiffener as PrGeneralStiffener : prStiffener as PrGeneralStiffener;
                var tnet = pistiffener.AttacedPlating.NetThickness;
                var tgross = pistiffener.AttacedPlating.GrossThickness;

                // Get list of calculated properties
                List<IStiffenerActualPropertiesEntry> installedProperties = new List<IStiffenerActualPropertiesEntry>();

                // Cycle trough profiles
                foreach (var candidate in profCandidates)
                {
                    // Set temporarily to candidate
                    if (!IsTransverseStiffeners)
                    {
                        mStiffener.Properties.h = candidate.Dimension.ProfileHeightInMillimeter;
                        mStiffener.Properties.tw = candidate.Dimension.WebThicknessInMillimeter;
                        mStiffener.Properties.bf = candidate.Dimension.FlangeWidthInMillimeter;
                        mStiffener.Properties.tf = candidate.Dimension.FlangeThicknessInMillimeter;
                        prStiffener.Stiffener = mStiffener;
                    }
                    else
                    {
                        mTrvStiffener.Properties.h = candidate.Dimension.ProfileHeightInMillimeter;
                        mTrvStiffener.Properties.tw = candidate.Dimension.WebThicknessInMillimeter;
                        mTrvStiffener.Properties.bf = candidate.Dimension.FlangeWidthInMillimeter;
                        mTrvStiffener.Properties.tf = candidate.Dimension.FlangeThicknessInMillimeter;
                        prTrvStiffener.Stiffener = mTrvStiffener;
                    }

                    // Creates one property entry per candidate, in candidate order; the second
                    // loop depends on that order to pair entries with candidates by index.
                    var optProp = ruleService.RuleLibrary.NewStiffenerActualPropertiesEntry();
                    // save for further use
                    installedProperties.Add(optProp);

                    // Candidate dimensions go both into the analysis-model stiffener above and
                    // into this entry, so the recomputed section values and the entry describe the
                    // same profile.
                    optProp.h = candidate.Dimension.ProfileHeightInMillimeter;
                    optProp.tw = candidate.Dimension.WebThicknessInMillimeter;
                    optProp.bf = candidate.Dimension.FlangeWidthInMillimeter;
                    optProp.tf = candidate.Dimension.FlangeThicknessInMillimeter;
                    // Corrosion thickness is derived as gross minus net of the attached plating;
                    // for example 12.5 gross and 11 net give 1.5 mm.
                    optProp.PlateTNetInMM = tnet;
                    optProp.PlateTCorrInMM = tgross - tnet;
                    optProp.AnglePlateWebInDegrees = pistiffener.WebSlopeAngleInDegrees;
                    optProp.Spacing = pistiffener.Spacing;
                    optProp.Span = pistiffener.Span;

                    // Set PR properties
                    pistiffener.PlateEffectiveWidth = bEffPlate;
                    pistiffener.PlateNetThickness = pistiffener.AttacedPlating.NetThickness;
                    pistiffener.PlateGrossThickness = pistiffener.AttacedPlating.GrossThickness;
                    // Clears cached stiffener properties so the section values read next are
                    // computed for the candidate just set, not for the previous one.
                    pistiffener.ResetStiffenerPropertiesCache();
                    //restore needed as the resetStiffenerPropertiesCache resets plateEffWidth
                    pistiffener.PlateEffectiveWidth = bEffPlate;
                    // Section modulus and inertia values come from the prescriptive object after
                    // the candidate dimensions have been applied to it.
                    optProp.NetSectionModulusOfStiffenerPerpendicularToAttachedPlate =
                        pistiffener.NetSectionModulusOfStiffenerPerpendicularToAttachedPlate();
                    optProp.GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate =
                        pistiffener.GrossSectionModulusOfStiffenerPerpendicularToAttachedPlate();
                    // I-out netto
                    optProp.NetMomentOfInertiaNAParallelToPlateEffectiveWidth = pistiffener.NetMomentOfInertiaNAParallelToPlateEffectiveWidth;
                    optProp.NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate =
                        pistiffener.NetMomentOfInertiaOfStiffenerPerpendicularToAttachedPlate();
                    // Net properties including the plate use the buckling pressure and the
                    // effective width given to this method.
                    optProp.SectionPropertiesNet = pistiffener.GetNetPropertiesWithPlate(p_buc, bEffPlate, optProp.AnglePlateWebInDegrees);

                    // Gross and net areas are read after the reset, so they belong to the current
                    // candidate.
                    optProp.A_gr = pistiffener.GrossArea;
                    optProp.A_net = pistiffener.NetArea;

                    if (!IsTransverseStiffeners)
                    {
                        optProp.PrStiffener = prStiffener;
                    }
                    //Buckling
                    optProp.C_x1 = c_x1_buc;
                    // Buckling inputs are the same for every candidate; only the section
                    // properties differ between entries.
                    optProp.C_x2 = c_x2_buc;
                    optProp.sigma_x = sigma_x_buc;
                    optProp.sigma_y = sigma_y_buc;
                    optProp.tau = tau_buc;
                    optProp.E = E_buc;
                    optProp.p_tot = p_buc;
                }
                // One batch call fills calculated properties such as Z_net, Z_gr, A_gr and A_net
                // into every entry, which the checks below compare.
                ruleService.RuleLibrary.CalculateStiffenerActualProperties(installedProperties);

                //using calculated properties find best profile
                for (int i = 0; i < installedProperties.Count; i++)
                {
                    // The same index in both lists refers to the same profile, because the first
                    // loop added one entry per candidate in order.
                    var optProp = installedProperties[i];
                    var candidate = profCandidates[i];

                    #region group1 Grs rqwuirements for web
                    // b1 stays true only if web thickness, flange width and flange thickness all
                    // reach their gross requirements.
                    bool b1 = true; //assume group1 Grs rqwuirements fulfiled

                    // Example: a 9 mm web against an 11 mm requirement fails; an 11 mm web passes.
                    if (candidate.Dimension.WebThicknessInMillimeter < tw_req_gr)
                    {
                        b1 = false;
                    }
                    else
                    {
                        // Removing a label that is already gone does nothing, because Find returns
                        // null and Remove of a missing item returns false.
                        notFulFilled.Remove(notFulFilled.Find(s => s == "tw_req_gr"));
                    }

                    #endregion
                    #region Group1 Grs requirements for flange
                    // Grs requirement fof the flange
                    if (candidate.Dimension.FlangeWidthInMillimeter < bf_req_gr)
                    {
                        b1 = false;
                    }
                    else
                    {
                        notFulFilled.Remove(notFulFilled.Find(s => s == "bf_req_gr"));
                    }
                    if (candidate.Dimension.FlangeThicknessInMillimeter < tf_req_gr)
                    {
                        b1 = false;
                    }
                    else
                    {
                        notFulFilled.Remove(notFulFilled.Find(s => s == "tf_req_gr"));
                    }
                    #endregion

                    #region net criterion
                    // b2 requires the net section modulus to reach the local requirement and, when
                    // reduction is not allowed, to roughly match the current net modulus.
                    bool b2 = false;
                    if (optProp.Z_net >= Z_loc_net)
                    {
                        notFulFilled.Remove(notFulFilled.Find(s => s == "Z_loc_net"));

                        // When scantlings may only grow, the candidate must not be noticeably
                        // weaker than the installed stiffener, even if it meets the rule
                        // requirement.
                        if (bOnlyIncreaseScantlings)
                        {
                            // Tolerance is 2.01 absolute or 1 percent. Example: current 300 and
                            // candidate 298.5 pass since 298.5 + 2.01 is 300.51; candidate 290
                            // fails; with current 1000, candidate 991 passes since 991 times 1.01
                            // is 1000.91.
                            if (optProp.Z_net + 2.01 >= Z_act_net ||
                                optProp.Z_net * 1.01 >= Z_act_net)
                            {
                                b2 = true;
                            }
                        }
                        else
                        {
                            b2 = true;
                        }
                    }
                    #endregion

                    #region requirements
                    // Check anlyses only if required
                    bool b3 = !(Z_req_gr > 0.10d);
                    // The ice section modulus check applies only when the requirement exceeds
                    // 0.10; otherwise b3 is already true.
                    if (!b3 &&
                        optProp.Z_gr >= Z_req_gr)
                    {
                        // Required section modulus according to ice
                        notFulFilled.Remove(notFulFilled.Find(s => s == "Z_req_gr"));

                        //present section modulus gives "invalid" results, so cant be used for producing requiremnts to the selected profile
                        if (bOnlyIncreaseScantlings)
                        {
                            if (optProp.Z_gr + 2.01 >= Z_act_gr ||
                                optProp.Z_gr * 1.01 >= Z_act_gr)
                            {
                                b3 = true;
                            }
                        }
                        else
                        {
                            b3 = true;
                        }
                    }
                    // Check anlyses only if required
                    bool b4 = !(A_req_gr > 0.10d);
                    // The ice gross area check mirrors the section modulus check, with the same
                    // threshold and tolerance.
                    if (!b4 &&
                        optProp.A_gr >= A_req_gr)
                    {
                        // Required area according to ice
                        notFulFilled.Remove(notFulFilled.Find(s => s == "A_req_gr"));

                        //present section modulus gives "invalid" results, so cant be used for producing requiremnts to the selected profile
                        if (bOnlyIncreaseScantlings)
                        {
                            if (optProp.A_gr + 2.01 >= A_act_gr ||
                                optProp.A_gr * 1.01 >= A_act_gr)
                            {
                                b4 = true;
                            }
                        }
                        else
                        {
                            b4 = true;
                        }
                    }
                    #endregion
                    #region polar
                    // Polar requirements
                    bool b5 = !(Z_ice_net_polar > 0.10d);
                    // The polar check compares the candidate's net section modulus with the polar
                    // requirement and, when only increasing, with the current polar net modulus.
                    if (!b5 &&
                        optProp.Z_net >= Z_ice_net_polar)
                    {
                        // Reuired section modulus according to polar
                        notFulFilled.Remove(notFulFilled.Find(s => s == "Z_ice_net_polar"));

                        //present section modulus gives "invalid" results, so cant be used for producing requiremnts to the selected profile
                        if (bOnlyIncreaseScantlings)
                        {
                            if (optProp.Z_net + 2.01 >= Z_act_net_polar ||
                                optProp.Z_net * 1.01 >= Z_act_net_polar)
                            {
                                b5 = true;
                            }
                        }
                        else
                        {
                            b5 = true;
                        }
                    }

                    // The polar net area check uses the same threshold of 0.10 and the same
                    // tolerances as the other checks.
                    bool b6 = !(A_ice_net_polar > 0.10d);
                    if (!b6 &&
                        optProp.A_net >= A_ice_net_polar)
                    {
                        // Required area according to polar
                        notFulFilled.Remove(notFulFilled.Find(s => s == "A_ice_net_polar"));

                        //present section modulus gives "invalid" results, so cant be used for producing requiremnts to the selected profile
                        if (bOnlyIncreaseScantlings)
                        {
                            if (optProp.A_net + 2.01 >= A_act_net_polar ||
                                optProp.A_net * 1.01 >= A_act_net_polar)
                            {
                                b6 = true;
                            }
                        }
                        else
                        {
                            b6 = true;
                        }
                    }
                    #endregion

                    // Buckling
                    notFulFilled.Remove(notFulFilled.Find(s => s == "Z_buc_est"));
                    bool b7 = true;

                    // The first candidate that passes all checks is returned, so the order of the
                    // library list decides which profile wins among several that would do.
                    if (b1 && b2 && b7 && b3 && b4 && b5 && b6)
                    {
                        return candidate;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors during property calculation are logged and the search then returns null,
                // as if no profile were found.
                LogService.ErrorMessage(Constants.LogServiceCalculateCategory, e.Message);
            }

            // no profile found that fulfils all requirements
            return null;
        }

        /// <summary>
        /// The method retrieves the library profiles of the given type from the current workspace
        /// </summary>
        private static List<StiffenerProfile> RetrieveStiffenerProfileSelection(bool useOnlySelected, ProfileType profType)
        {
            // The list starts empty and is returned empty whenever no workspace, library or
            // profile is found.
            var profilesList = new List<StiffenerProfile>();

            // Only a PluginWorkspace is searched; any other workspace type gives an empty list.
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            var workspace = workspaceService?.CurrentWorkspace as PluginWorkspace;

            if (workspace == null)
            {
                return profilesList;
            }

            // Profiles come from the first Libraries child of the workspace; other children are
            // ignored.
            var libraries = workspace.Children.FirstOrDefault(x => x is GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries) as GALDALOR.Nauticus.Libraries.Plugin.Model.Libraries;
            var profileList = libraries?.GetAllProfiles();

            // A missing library, a null list or an empty list all give an empty candidate list, so
            // FindValidProfile finds nothing and logs the stiffener.
            if (profileList == null || profileList.Count <= 0)
            {
                return profilesList;
            }

            // Fill list with selected profiles
            foreach (var profile in profileList)
            {

                // Only profiles of the requested type are kept, whatever their selection state.
                if (profile.ProfileType != profType)
                {
                    continue;
                }
                // With useOnlySelected, a profile must also be marked as selected in the library.
                if (useOnlySelected)
                {
                    if (profile.Selection)
                    {
                        profilesList.Add(profile);
                    }
                }
                else
                {
                    profilesList.Add(profile);
                }
            }
            return profilesList;
        }
        #endregion

        #region CanExecute

        /// <summary>
        /// Enabled only when at least one of the six flags is set and the current item has at least
        /// one cross-section result.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // A new results provider is created on each query, so the check always looks at the
            // current item's present results.
            bool enabled = (_updateScantlingsData.IncreasePlateThickness || _updateScantlingsData.DecreasePlateThickness || _updateScantlingsData.IncreaseStifenerScantlings ||
                           _updateScantlingsData.DecreaseStiffenerScantlings || _updateScantlingsData.IncreaseTransverseStifenerScantlings || _updateScantlingsData.DecreaseTransverseStiffenerScantlings)
                           && new CrossSectionResultsProvider().GetCrossSectionResultsFor(_workspaceFacade.CurrentItem).Any();
            return enabled;
        }

        /// <summary>
        /// Returns at once: UpdateScantlings is async void, so the busy cursor and the started
        /// event come before work that finishes later.
        /// </summary>
        public void Execute(object parameter)
        {
            // Sets the busy cursor before the started event, so it shows while the run begins.
            MouseCursor.SetBusyState();
            RaiseCalcStartedEvent();
            UpdateScantlings();
        }

        /// <summary>
        /// Tied to the command manager's requery signal, so the UI re-evaluates CanExecute on its
        /// own, for example after input or focus changes, without this command raising the event.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        #endregion
    }
}
