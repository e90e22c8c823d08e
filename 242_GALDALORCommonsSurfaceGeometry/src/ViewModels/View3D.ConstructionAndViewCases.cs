/*
 * Keeps a 3D view model in step with the workspace by building its context menus, subscribing to
 * workspace messages and applying view cases to the scene graph. The constructor stores the
 * injected services, creates the working set, cut planes and colour-code commands, and subscribes
 * to messages. The message handlers then either patch graphics directly or start a full model
 * update, sometimes on the dispatcher. currentItem, updateAll, DisplayContext, workingSet and
 * localSelectionContext are shared between handlers, and updateAll is set just before a model
 * update is started. The constructor and several handlers catch exceptions and write them to the
 * console or debug log instead of passing them on.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.GraphicsModel;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using Action = System.Action;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using Colors = System.Windows.Media.Colors;
using Quaternion = OBBEBEX.One.Geometry.Quaternion;
using CompartmentsRegeneratedMessage = GALDALOR.Commons.Plugin.Messages.CompartmentsRegenerated;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    public partial class View3D : GALDALOR.Commons.Plugin.Model.Observable, IDataFlowTarget, IMultiSelectViewModel
    {
        /// <summary>
        /// The context-menu builders below append straight to this menu's Items, so it must be
        /// non-null before either of them runs.
        /// </summary>
        public ContextMenu ContextMenu
        {
            get { return _contextMenu; }
            set { _contextMenu = value; }
        }

        public string CurrentCategory { get => currentCategory; set => currentCategory = value; }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string currentCategory = string.Empty;

        private bool _toggleHoveringEnabled = true;

        /// <summary>
        /// Adds New, Edit and Undo map only when the help context is "5" and the selected view case
        /// is "Compartments". In any other case the menu is left unchanged.
        /// </summary>
        private void AddCompartmentsContextMenuItems()
        {
            if (Workspace.SelectionContext.CurrentHelpContext == "5" &&
                SelectedViewCaseDisplayName == "Compartments")
            {
                // None of these items sets Visibility, so each keeps the MenuItem default of
                // Visible. The trailing separator is therefore added whenever the three items are
                // added.
                var menuItems = new List<MenuItem>
                {
                    new MenuItem
                    {
                        // If VisualizationView is not an IInputElement, the "as" cast yields null
                        // and WPF routes the command to the element with keyboard focus.
                        Header = "New",
                        Command = GlobalCommands.CreateCompartments,
                        CommandTarget = VisualizationView as IInputElement,
                    },
                    new MenuItem
                    {
                        Header = "Edit",
                        Command = GlobalCommands.EditCompartments,
                        CommandTarget = VisualizationView as IInputElement,
                    },
                    new MenuItem
                    {
                        Header = "Undo map",
                        Command = GlobalCommands.UndoMapCompartments,
                        CommandTarget = VisualizationView as IInputElement,
                    }
                };
                // The items are appended before the separator check, so the separator always
                // follows them.
                menuItems.ForEach((MenuItem i) => { ContextMenu.Items.Add(i); });
                if (menuItems.Any((MenuItem i) => i.Visibility == Visibility.Visible))
                {
                    ContextMenu.Items.Add(new Separator());
                }
            }
        }

        /// <summary>
        /// Does nothing in the Compartments view case. Each item's Visibility is computed once,
        /// from the Commands.CanShow* checks, while the list is built, so the menu reflects the
        /// state at that moment.
        /// </summary>
        private void AddModellingContextMenuItems()
        {
            if (SelectedViewCaseDisplayName == "Compartments")
                return;

            var menuItems = new List<MenuItem>
            {
                new MenuItem { 
                    // Split uses the same visibility check as Explode, CanShowExplodeSurfaces.
                    Header = "Split",
                    Command = Commands.SplitSurfacesCommand, 
                    CommandTarget = VisualizationView as IInputElement,
                    Visibility = Commands.CanShowExplodeSurfaces() ? Visibility.Visible : Visibility.Collapsed,
                    ToolTip = "Splits the selected panels at intersecting geometry."
                },
                new MenuItem { 
                    Header = "Assign to new panel",
                    Command = Commands.JoinSurfacesCommand,
                    CommandTarget = VisualizationView as IInputElement,
                    ToolTip = "Creates a new panel based on the selected surfaces",
                    Visibility = Commands.CanShowCombineSurfaces() ? Visibility.Visible : Visibility.Collapsed },
                new MenuItem {
                    Header = "Dissolve panel",
                    Command = Commands.DissolveCombinedSurfacesCommand,
                    CommandTarget = VisualizationView as IInputElement,
                    Visibility = Commands.CanShowDissolveCombinedSurfaces() ? Visibility.Visible : Visibility.Collapsed,
                    ToolTip = "Dissolves the selected panels into one panel for each sub-surface - if any"
                },
                new MenuItem
                {
                    Header = "Explode",
                    Command = Commands.ExplodeSurfacesCommand,
                    CommandTarget = VisualizationView as IInputElement,
                    Visibility = Commands.CanShowExplodeSurfaces() ? Visibility.Visible : Visibility.Collapsed,
                    ToolTip = "Intersects the selected geometry with other existing geometry and creates one panel for each closed region found"
                },
                new MenuItem
                {
                    Header = "Split/trim",
                    Command = GlobalCommands.SplitScantlings,
                    CommandTarget = VisualizationView as IInputElement,
                    Visibility = Commands.CanShowSplitScantlings() ? Visibility.Visible : Visibility.Collapsed,
                    ToolTip = "Splits the selected structure at a plane or intersecting object.",
                },

            };
            // Collapsed items are still added to Items, but separators go on both sides only when
            // at least one item is visible. For example, if all five CanShow checks return false,
            // five hidden items are added and no separators.
            if (menuItems.Any((MenuItem i) => i.Visibility == Visibility.Visible))
            {
                ContextMenu.Items.Add(new Separator());
            }
            menuItems.ForEach((MenuItem i) => { ContextMenu.Items.Add(i); });
            if (menuItems.Any((MenuItem i) => i.Visibility == Visibility.Visible))
            {
                ContextMenu.Items.Add(new Separator());
            }
        }

        private IWorkspaceItem currentItem { get; set; }
        private ModelView currentModelView { get; set; }
        /// <summary>
        /// Set immediately before UpdateModels or UpdateModelsCore is called, so that the update
        /// sees the value chosen by the calling handler.
        /// </summary>
        private bool updateAll { get; set; }
        private bool isUpdating { get; set; }

        /// <summary>
        /// Starts null and is later assigned from Workspace.DisplayContext in ModifiedCrossSection.
        /// UpdateViewCases tolerates null through "?.", but UpdateViewCaseGraphics and
        /// RefreshCompartmentsViewCase dereference it directly.
        /// </summary>
        public DisplayContext DisplayContext { get; set; } = null;

        /// <summary>
        /// UpdateViewCases replaces this with a new collection when view cases exist and clears it
        /// in place when there are none. That is why it raises PropertyChanged explicitly.
        /// </summary>
        public ObservableCollection<string> ViewCases { private set; get; } = new ObservableCollection<string>();

        public event EventHandler<RequestRedrawEventArgs> RequestRedraw;

        public event EventHandler<EventArgs> RequestFitCamera;

        /// <summary>
        /// Set to null in the constructor and assigned elsewhere. ModifiedCrossSection passes it to
        /// ForceUpdateVisibility.
        /// </summary>
        public CompositeModel Root { get; private set; }


        public SolidColorBrush Background { get; set; }

        public OBBEBEX.One.Graphics.Desktop.C3DC.VisualizationView VisualizationView { get; internal set; }

        /// <summary>
        /// Delegates to VisualizationView with no null check, so VisualizationView must be assigned
        /// before SelectionManager is read.
        /// </summary>
        public ISelectionManager SelectionManager => VisualizationView.SelectionManager;

        /// <summary>
        /// Reset whenever the selection is cleared for a compartment refresh, and on every
        /// cross-section modification.
        /// </summary>
        private readonly SelectionContext localSelectionContext = new SelectionContext();

        /// <summary>
        /// Returns the current and casted workspace.
        /// </summary>
        protected PluginWorkspace Workspace => workspaceService.CurrentWorkspace as PluginWorkspace;


        private bool selectionContextEnabled = true;
        private readonly List<List<Primitive3D>> _listTargetGraphicsPrimitives = new List<List<Primitive3D>>();

        /// <summary>
        /// True only when the workspace selection list exists and holds at least one object.
        /// </summary>
        public bool SelectionAvailable => Workspace.SelectionContext.SelectedObjects != null && Workspace.SelectionContext.SelectedObjects.Count > 0;

        /// <summary>
        /// Delegates to the working set that the constructor creates.
        /// </summary>
        public bool IsVisibleModelActive => workingSet.IsVisibleModelActive;

        /// <summary>
        /// Only ever turns face mode off, never on. For example, a view case named "Loads" sets
        /// IsFaceModeActive to false, while "Scantlings" leaves it as it is.
        /// </summary>
        private void UpdateFaceSelectionModeStatus(string viewCaseName)
        {
            if (viewCaseName != nameof(Geometry) &&
                viewCaseName != "CellTopology" &&
                viewCaseName != "Compartments" &&
                viewCaseName != "Scantlings")
                IsFaceModeActive = false;
        }

        public bool IsDrawingVisible { get; set; } = true;
        /// <summary>
        /// The setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public string WorkspaceName
        {
            get { return _workspaceName; }
            set
            {
                _workspaceName = value;
                RaisePropertyChanged(nameof(WorkspaceName));
            }
        }

        /// <summary>
        /// Like WorkspaceName, this notifies on every assignment, including unchanged values.
        /// </summary>
        public string WorkspaceDate
        {
            get { return _workspaceDate; }
            set
            {
                _workspaceDate = value;
                RaisePropertyChanged(nameof(WorkspaceDate));
            }
        }
        
        /// <summary>
        /// Cut planes and colour-code commands are created outside the try block, so a failure
        /// there propagates to the caller. A failure inside the try block is only written to the
        /// console, and the instance is still constructed, possibly without a working set or
        /// message subscriptions.
        /// </summary>
        public View3D(IGraphicsFactory graphicsFactory, IEventAggregator eventAggregator, IWorkspaceService workspaceService, IDispatcherService dispatcherService, ICuttingPlanesService cuttingPlanesService, IPreferencesService preferencesService)
        {
            DisplayContext = null;

            this.graphicsFactory = graphicsFactory;
            this.eventAggregator = eventAggregator;
            this.workspaceService = workspaceService;
            this.dispatcherService = dispatcherService;
            this.cuttingPlanesService = cuttingPlanesService;
            this.preferencesService = preferencesService;
            // The resolved service is cast to the concrete PluginService, so an implementation of
            // another type yields null here. CompartmentsRegenerated later reads
            // pluginService.CurrentCategory.
            pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;

            DisplayOptions.ShowTopology = true;
            CutPlanes = new CutPlanes(this.graphicsFactory);
            
            ColorCodeCommandsParent = CreateColorCodeCommandsParent();
            ColorCodeCommands = CreateColorCodeCommands();

            try
            {
                if (DataFlowEntry == null)
                {
                    // Registers this instance as a data-flow target only when it has no data-flow
                    // entry yet.
                    DataFlowService.Service.Register(nameof(Geometry), "GeometryView3D", this);
                }

                LabelTimer();
                
                // Starts as the literal text "null", not a null reference. ModifiedCrossSection
                // replaces it with the workspace file name when one is set.
                WorkspaceName = "null";

                Background = new SolidColorBrush(Colors.WhiteSmoke);

                Root = null;
                workingSet = new WorkingSet();

                // Without an event aggregator no subscriptions are made, so none of the message
                // handlers below are ever called.
                if (this.eventAggregator != null)
                {
                    this.eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                    this.eventAggregator.Subscribe<CompartmentsRegenerated>(CompartmentsRegenerated);
                    this.eventAggregator.Subscribe<CompartmentChanged>(CompartmentChanged);
                    this.eventAggregator.Subscribe<CuttingPlanesUpdatedMessage>(HandleCuttingPlaneRequest);
                    this.eventAggregator.Subscribe<CalculationResultsChanged>(CalculationResultsChanged);
                    this.eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                    this.eventAggregator.Subscribe<PreferencesChangedMessage>(HandlePreferencesChanged);
                    this.eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
                    this.eventAggregator.Subscribe<DrawingCheckResultChanged>(DrawingCheckResultChanged);
                    this.eventAggregator.Subscribe<CrossSectionAnalysisCompleted>(CrossSectionAnalysisCompleted);
                    this.eventAggregator.Subscribe<TrvBulkheadAnalysisCompleted>(TrvBulkheadAnalysisCompleted);
                    this.eventAggregator.Subscribe<ImportModelCompleted>(ImportResultsCompleted);
                    this.eventAggregator.Subscribe<VisibilityFilterChanged>(OnVisibilityFilterChanged);
                    this.eventAggregator.Subscribe<ColorPlotDataChanged>(OnColorPlotDataChanged);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " View3d error");
            }
        }

        /// <summary>
        /// Rebuilds the display-name list from DisplayContext. If a view case is selected but its
        /// name is no longer in the list, the selection falls back to the first entry. For example,
        /// names ["Geometry", "Compartments"] with "Scantlings" selected give "Geometry".
        /// </summary>
        private void UpdateViewCases()
        {
            try
            {
                if (DisplayContext?.ViewCases.Count > 0)
                {
                    ViewCases = new ObservableCollection<string>(DisplayContext.ViewCases.Select(v => v.DisplayName));
                    if (DisplayContext.SelectedViewCase != null && !ViewCases.Contains(SelectedViewCaseDisplayName))
                    {
                        SelectedViewCaseDisplayName = ViewCases.First();
                    }
                }
                else
                {
                    ViewCases.Clear();
                }

                // Both notifications are raised on every path, so bindings pick up the new
                // collection instance and any fallback selection.
                RaisePropertyChanged(nameof(ViewCases));
                RaisePropertyChanged(nameof(SelectedViewCaseDisplayName));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless DisplayContext has view cases and one of them is selected. With
        /// force it also republishes the view-case change and recomputes visibility before
        /// post-processing.
        /// </summary>
        private void UpdateViewCaseGraphics(CompositeModel root, bool force = false)
        {
            try
            {
                if (DisplayContext.ViewCases.Count > 0 && DisplayContext.SelectedViewCase != null)
                {
                    SwitchViewCase(DisplayContext.SelectedViewCase, root, force);

                    if (force)
                    {
                        // Make sure the visualization knows the view case has changed (can be
                        // out of sync for some reasons) - important for display properties
                        PublishViewcaseChanged(DisplayContext.SelectedViewCase);

                        // Now the local display properties are correct so that the visibility
                        // filtering is computed correctly
                        ForceUpdateVisibility(root);
                    }

                    // Post-processing runs on both forced and unforced updates, queued through the
                    // dispatcher helper.
                    PostProcessUpdateInDispatcher(root);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns at once while the static SuppressUIUpdates flag is set. A
        /// GeometryPartConceptModel that is not part of the individual graphics root gets its
        /// compartment graphics rebuilt in place, and then the method returns. Every other message
        /// leads to a full regeneration on the dispatcher.
        /// </summary>
        public void CompartmentsRegenerated(object tagPartRegenerated)
        {
            if (CompartmentsRegeneratedMessage.SuppressUIUpdates)
                return;

            // The parameter is typed object, so a message of another type, or a tag that is not a
            // GeometryPartConceptModel, gives null and takes the full-regeneration path.
            var updatedConceptModel = (tagPartRegenerated as CompartmentsRegeneratedMessage)?.TagPart as GeometryPartConceptModel;

            if (updatedConceptModel != null &&
                !IncludeIn3DGraphics(pluginService.CurrentCategory.IndividualGraphicsRoot, updatedConceptModel as IWorkspaceItem))
            {
                var modelFacade = updatedConceptModel as IModel3DFacade;
                var factory = GetFactory();
                var graphicsModel = modelFacade?.GraphicModel;
                // An existing graphic model is reused, and one is built from the workspace view
                // cases only when it is missing.
                if (graphicsModel is null)
                    graphicsModel = modelFacade?.Get3DGraphics(this, factory, Workspace.DisplayContext.ViewCases);

                if (graphicsModel != null)
                {
                    graphicsModel.Tag = updatedConceptModel as IWorkspaceItem;
                    updatedConceptModel.GetCompartmentGraphics(
                        modelFacade.GraphicModel as GGeometryPart,
                        factory,
                        Workspace.DisplayContext.ViewCases
                    );
                }
                return;
            }

            // Marshalled through the dispatcher service because the full regeneration rebuilds
            // scene graphics and colour coding.
            dispatcherService.Invoke(CompartmentsRegeneratedCore);
        }

        /// <summary>
        /// Acts only while the Compartments view case is selected. A Compartment selection
        /// refreshes that compartment and its mirror, if any, then selects it. Any other selection
        /// value refreshes every compartment graphic, shows everything, and then hides again the
        /// compartments that were hidden before.
        /// </summary>
        public void CompartmentChanged(CompartmentChanged message)
        {
            if (SelectedViewCaseDisplayName == "Compartments")
            {
                try
                {
                    var selected = message.Selected;

                    if (selected is Compartment comp)
                    {
                        var graphicsCompartment = GetObjectsIn3DOfType<GrCompartment>()
                            .FirstOrDefault(c => c._compartment == comp);

                        if (graphicsCompartment != null)
                        {
                            // A capacity of two covers the selected compartment plus its optional
                            // mirrored counterpart.
                            var compartmentsToBeRefreshed = new List<GrCompartment>(2);
                            compartmentsToBeRefreshed.Add(graphicsCompartment);

                            var mirrComp = comp.GeometryPart.GetMirroredCompartment(comp);

                            if (mirrComp != null)
                            {
                                var mirrGrComp = GetObjectsIn3DOfType<GrCompartment>()
                                    .FirstOrDefault(c => c._compartment == mirrComp);
                                if (mirrGrComp != null)
                                {
                                    compartmentsToBeRefreshed.Add(mirrGrComp);
                                }
                            }

                            RefreshCompartmentsViewCase(compartmentsToBeRefreshed);
                            // Selection happens after the refresh because
                            // RefreshCompartmentsViewCase clears any existing selection.
                            SelectionManager.Select(graphicsCompartment);
                        }
                    }
                    else
                    {
                        // Hidden compartments are captured before ShowAll, because after that call
                        // the working set no longer marks them as hidden.
                        var hiddenCompartments = workingSet.GetHiddenCompartments().ToList();
                        RefreshCompartmentsViewCase(GetObjectsIn3DOfType<GrCompartment>());
                        workingSet.ShowAll();
                        workingSet.RemoveSelectionFromVisibleModel(hiddenCompartments.Cast<object>().ToList());
                    }
                }
                catch (Exception e)
                {
                    // Failures here go to the debug log rather than the console.
                    LogService.Debug(e.ToString());
                }
            }
        }

        /// <summary>
        /// Null or empty input is a no-op. Otherwise it clears the current selection first, then
        /// applies the selected view case to each compartment after recomputing its view-case data
        /// from the compartment type. Colour coding is reset and one redraw is requested for the
        /// whole batch.
        /// </summary>
        private void RefreshCompartmentsViewCase(IEnumerable<GrCompartment> compartments)
        {
            if (compartments == null)
                return;
            var compartmentList = compartments.ToList();
            if (!compartmentList.Any())
                return;

            if (SelectionManager.GetSelectedModels().Any())
            {
                SelectionManager.ClearSelection();
                localSelectionContext.Reset();
            }

            foreach (var compartment in compartmentList)
            {
                compartment.UpdateViewCaseFromCompartmentType(DisplayContext.SelectedViewCase.Index);
                SwitchViewCase(DisplayContext.SelectedViewCase, compartment, false);
            }

            ResetColorCoding(DisplayContext.SelectedViewCase);
            RaiseRedrawRequest();
        }


        /// <summary>
        /// Runs a full model update with updateAll set. Colour coding is then reset and a redraw
        /// requested, but only when the selected view case is Compartments or CellTopology.
        /// </summary>
        private void CompartmentsRegeneratedCore()
        {
            updateAll = true;
            UpdateModelsCore(false, true, false);

            if (DisplayContext?.ViewCases?.Count > 0 && (
                DisplayContext?.SelectedViewCase?.DisplayName == "Compartments" ||
                DisplayContext?.SelectedViewCase?.DisplayName == "CellTopology"
            ))
                {
                    ResetColorCoding(DisplayContext.SelectedViewCase);
                    RaiseRedrawRequest();
                }
            }


        /// <summary>
        /// Delete detaches the part's graphic model from Root and then destroys it. Create and
        /// BulkheadCommand go through ModifiedCrossSection. Any other action is ignored.
        /// </summary>
        public void CrossSectionChanged(CrossSectionChanged crossSectionChanged)
        {
            try
            {
                if (crossSectionChanged.Action == CrossSectionChangeAction.Delete)
                {
                    if (crossSectionChanged.CrossSectionPart is IModel3DFacade changedModel)
                    {
                        if (changedModel.GraphicModel != null)
                        {
                            RemoveFromRoot(changedModel.GraphicModel);
                        }
                        // GraphicModel is checked again after RemoveFromRoot before the model is
                        // destroyed.
                        if(changedModel.GraphicModel != null)
                        {
                            changedModel.DestroyGraphicModel();
                        }
                    }
                }
                else if (crossSectionChanged.Action == CrossSectionChangeAction.Create || crossSectionChanged.Action == CrossSectionChangeAction.BulkheadCommand)
                {

                    ModifiedCrossSection(crossSectionChanged);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " cross section changed view3d error");
            }
        }

        /// <summary>
        /// Returns without effect when there is no current workspace. Otherwise it drops detached
        /// objects from the working set and resets the local selection, then updates either the
        /// models or only the view-case list.
        /// </summary>
        private void ModifiedCrossSection(CrossSectionChanged csChanged)
        {
            try
            {
                if (Workspace == null)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(Workspace.FileName))
                {
                    WorkspaceName = Workspace.FileName;
                }

                workingSet.RemoveDetachedObjectsFromWorkingSet();
                localSelectionContext.Reset();

                if (currentItem is GeometryPartConceptModel ||
                    currentItem?.ModelFacade is IModel3DFacade)
                {
                    // A full update is requested only for the existing-editing and
                    // bulkhead-editing modes; any other mode sets updateAll to false. For example,
                    // BulkheadEditingMode gives true.
                    updateAll = csChanged.Mode == CrossSectionChangeMode.ExistingEditingMode
                                || csChanged.Mode == CrossSectionChangeMode.BulkheadEditingMode;
                    UpdateModels(false);
                    // Make sure the models are made visible again
                    ForceUpdateVisibility(Root);
                }
                else
                {
                    // When the current item is not a 3D model, the view cases are reset and their
                    // name list rebuilt instead of updating the models.
                    ResetViewCases(false);
                    UpdateViewCases();
                }
                // Assigned after the updates above, so UpdateModels and UpdateViewCases in this
                // call still see the DisplayContext held before this line.
                DisplayContext = Workspace.DisplayContext;
                RaiseRedrawRequest();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + " cross section changed view3d error");
            }
        }

        private List<LegendItem> _currentSelectedLegendItems = new List<LegendItem>();
        /// <summary>
        /// Legend paging starts at page 1 of 1.
        /// </summary>
        private int _actualLegendPage = 1;
        private int _actualNoOfLegendPages = 1;
        
        private List<OBBEBEX.One.Graphics.Model> previewModels = new List<OBBEBEX.One.Graphics.Model>();

        private bool _isMenuVisible = true;
        private bool _areBoundariesVisible = true;
        private List<Primitive3D> _highlightedPrimitivesOfCombinedSurface = new List<Primitive3D>();

        private bool _isDrawingControlVisible = true;
    }
}
