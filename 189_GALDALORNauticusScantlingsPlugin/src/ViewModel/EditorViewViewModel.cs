/*
 * Drives the 2D drawing for the scantlings editor. It registers as a data-flow target and
 * subscribes to event-aggregator messages in the constructor, then turns incoming notifications
 * into redraws on the UI dispatcher. In PerformAction, figures from panels whose projection
 * belongs to _scantlingsProjections are collected into _targetGraphicsPrimitives, and
 * GeneratePrimitives is then queued to rebuild them. Both methods lock that list. While
 * GeneratePrimitives redraws, two flags switch off selection handling and are restored in a
 * finally block. Display settings such as node size, font size, legend corner and minimum
 * scantlings distance are read in the constructor and read again whenever preferences change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel;
using GALDALOR.Obrezo.Scantlings.Plugin.Helpers;
using GALDALOR.Obrezo.HullGeometry.Figures;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.Properties;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Commands;
using GALDALOR.Commons.StructuralModelConcept;
using DynamicGeometry;
using Point = System.Windows.Point;
using Settings = GALDALOR.Nauticus.Scantlings.Plugin.Properties.Settings;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class EditorViewViewModel : Observable, IDataFlowTarget, IDataFlowObject, IViewCaseProvider, IProjection2DProvider
    {
        #region Fields

        /// <summary>
        /// UI dispatcher used in three ways: Invoke blocks for compartment regeneration,
        /// BeginInvoke queues primitive generation, and Background-priority BeginInvoke runs the
        /// startup zoom.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private CustomDragger _customDragger;
        private UvNodeCreator _nodeCreator;
        private UvNodePicker _uvNodePicker;
        private ObjectPicker _objectPicker;
        private StiffenerPicker _stiffenerPicker;
        private AddScantlingsItemBehavior _addScantlingItem;
        private AddTrvStiffenerBehavior _addTrvStiffener;
        private AddDetailedCutOutBehavior _addDetailedCutOut;
        private CopyTrvStiffenerBehavior _copyTrvStiffener;
        private AddGirderStringerBehavior _girderStringerCreator;
        private CoordinatePickerBehavior _coordinatePickerBehavior;
        /// <summary>
        /// Filled in PerformAction and consumed in GeneratePrimitives. Both lock this list, so
        /// filling and generating never interleave.
        /// </summary>
        private readonly List<FigureBaseNH> _targetGraphicsPrimitives = new List<FigureBaseNH>();

        private bool _isAddNode;
        private bool _isChooseNode;
        private bool _isChooseStiffener;
        private bool _isChooseObject;
        private bool _isAddPlate;
        private bool _isAddStiffener;
        private bool _isAddGirderStringer;
        private bool _isChooseGridLine;
        private bool _isSelectionMenuVisible = true;
        private bool _alternativeCompartmentView; //Switch in GUI for displaying trv bulkhead, false: aft/fore, true: as cross section.
        private bool _isGlobal3DModel;
        private bool _copyStiffener;
        private bool _isAddDetailedCutOut;
        /// <summary>
        /// These two flags are set to false while GeneratePrimitives redraws, and its finally block
        /// sets them back to true even when drawing throws.
        /// </summary>
        private bool _actOnSelectionChangedEvents = true;
        private bool _actOnDrawingSelectionChangedEvents = true;
        private readonly GeometryDraw2DHelper _geometryDraw2DHelper;
        private readonly ScantlingDraw2DHelper _scantlingDraw2DHelper;
        private IWorkspaceItem _currentWorkspaceItem;
        private readonly CompartmentDraw2DHelper _compartmentDraw2DHelper;
        private bool _isGeneralCrossSection;
        /// <summary>
        /// Projection filter for panel intersections in PerformAction. GetCurrentProjection returns
        /// its first entry, or null when the list is null or empty.
        /// </summary>
        private List<Projection2D> _scantlingsProjections;
        private readonly DrawingManager _drawingManager;
        private Cell2D _enclosedAreaCell;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWorkspaceService _workspaceService;
        public MultiuserChanged CallMultiUserChanged;
        public List<UVSegment> SelectedSegments;
        
        #endregion

        #region Interface

        public DynamicGeometry.DrawingHost DrawingHost { get; }

        public System.Windows.VerticalAlignment LegendVerticalAlignment { get; private set; }

        public System.Windows.HorizontalAlignment LegendHorizontalAlignment { get; private set; }

        public bool IsSelectionMenuVisible
        {
            get
            {
                return this._isSelectionMenuVisible;
            }
            set
            {
                // Returning early on an unchanged value keeps the binding from getting a redundant
                // PropertyChanged notification.
                if (this._isSelectionMenuVisible == value) return;
                this._isSelectionMenuVisible = value;
                this.RaisePropertyChanged("IsSelectionMenuVisible");
            }
        }

        public bool ShowIntersectionControl => !IsGeneralCrossSection;

        public IntersectionViewModel IntersectionViewModel { get; set; }

        public ColorPlotLegendViewModel ColorPlotLegendViewModel
        {
            get
            {
                return _drawingManager.ColorPlotLegendViewModel;
            }
        }

        public ProfilePlotLegendViewModel ProfilePlotLegendViewModel
        {
            get
            {
                return _drawingManager.ProfilePlotLegendViewModel;
            }
        }
        
        /// <summary>
        /// Throws on a null message. Otherwise it replaces the 2D background brush and, when a
        /// drawing exists, picks a contrasting text colour for it.
        /// </summary>
        private void OnViewBackgroundColorChanged(ViewBackgroundColorChanged obj)
        {
            if (obj == null || obj.Color == null)
            {
                throw new ArgumentNullException();
            }
            Background2D = new SolidColorBrush(obj.Color);
            if (DrawingHost.CurrentDrawing != null)
            {
                // Text turns white on a dark background and black otherwise, so labels stay
                // readable after the background changes.
                DrawingHost.CurrentDrawing.StyleManager.TextColor = obj.Color.IsDark() ? System.Windows.Media.Colors.White : System.Windows.Media.Colors.Black;
            }
        }

        /// <summary>
        /// Reapplies every display preference at runtime. It reads the same settings as the
        /// constructor, and it also refreshes both legends, revalidates stiffener spacing and
        /// redraws the validation graphics.
        /// </summary>
        private void PreferencesChanged(PreferencesChangedMessage obj)
        {
            if (_coordinatePickerBehavior != null)
            {
                _coordinatePickerBehavior.UseReferencesToYZGrid = Settings.Default.UseReferencesToYZGrid;
            }

            GrUVNode.PointSize = Settings.Default.UVNodeSize;
            GrCutOut2D.CutoutBreadthInPixels = Settings.Default.UVNodeSize;

            StyleManager.DefaultFontSizeText = Settings.Default.FontSizeText;
            if (DrawingHost.CurrentDrawing != null)
            {
                DrawingHost.CurrentDrawing.StyleManager.FontSizeText = Settings.Default.FontSizeText;
            }

            var loc = Settings.Default.LegendLocation;
            // The legend corner comes from substring checks, which are case-sensitive. "TopLeft"
            // gives Top and Left, "BottomRight" gives Bottom and Right, and any text without "Top"
            // or "Left" falls back to Bottom and Right.
            LegendVerticalAlignment = loc.Contains("Top") ? System.Windows.VerticalAlignment.Top : System.Windows.VerticalAlignment.Bottom;
            LegendHorizontalAlignment = loc.Contains("Left") ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;

            RaisePropertyChanged(nameof(LegendVerticalAlignment));
            RaisePropertyChanged(nameof(LegendHorizontalAlignment));

            // UpdateResult2DLegend is published only when a legend view model reports a change, so
            // an unchanged percent or verify legend triggers no recolouring.
            if (_drawingManager.ColorPlotLegendViewModel.LegendPercentVM.UpdateFromSettings())
            {
                _eventAggregator.Publish(new UpdateResult2DLegend { CurrentElementColorCase = ElementColorCase.PercentModel });
            }

            if (_drawingManager.ColorPlotLegendViewModel.LegendVerifyModelVM.UpdateNumberOfEntries(Settings.Default.LegendNumberOFEntries))
            {
                _eventAggregator.Publish(new UpdateResult2DLegend { CurrentElementColorCase = ElementColorCase.VerifyModel });
            }
            _drawingManager.ColorPlotLegendViewModel.UpdateFromSettings();
            _drawingManager.ProfilePlotLegendViewModel.UpdateFromSettings();

            // The length expression from settings is converted to millimetres. The new minimum is
            // then applied to the longitudinal stiffeners of every panel of the current structural
            // object before the validation graphics are refreshed.
            var so = new LengthParameter { Expression = Settings.Default.ScantlingsMinimumDistance };
            DisplayOptions.MinScantlingsDistanceMm = so.ValueInMillimeter;

            if (_scantlingDraw2DHelper.CurrentStructuralObject != null)
            {
                foreach (var panel in _scantlingDraw2DHelper.CurrentStructuralObject.Panels)
                {
                    panel.ValidateLongitudinalStiffenersAgainstDistance(DisplayOptions.MinScantlingsDistanceMm);
                }
            }
            _drawingManager.UpdateValidationGraphics();
        }

        /// <summary>
        /// For a transverse bulkhead part, builds a fresh YZ projection at the part's XStart in
        /// metres and reports trvBulkhead as true. Any other current item gets the first stored
        /// scantlings projection, or null.
        /// </summary>
        public Projection2D GetCurrentProjection(out bool trvBulkhead)
        {
            trvBulkhead = false;

            if (PluginWorkspace.CurrentInstance().CurrentItem is TransverseBulkheadPart)
            {
                var trvPart = PluginWorkspace.CurrentInstance().CurrentItem as TransverseBulkheadPart;

                trvBulkhead = true;

                var proj = new Projection2D();

                // Fore
                proj.SetProjection(EnumProjection.YZ, trvPart.XStart.ValueInMeter);

                return proj;
            }

            return _scantlingsProjections?.FirstOrDefault();
        }

        public IEnumerable<Panel> GetProjectedPanels()
        {
            // ToList hands callers a snapshot, so later changes to the helper's collection do not
            // affect the enumeration.
            return _scantlingDraw2DHelper.CurrentProjectedPanels.ToList();
        }

        public SelectionAndViewViewModel SelectAndViewViewModel { get; }

        private Commands _addModeReceiver;

        private Brush _background2D;

        private EditStiffenerPositionViewModel _editPositionReceiver;
        private string _coordinates;
        private object _lastSelectedModel;
        private const string _undefinedPosition = "none";

        public event CursorChangedDelegate CursorChanged;

        private void CompartmentsRegenerated(CompartmentsRegenerated obj)
        {
            // Invoke blocks the publishing thread until the compartment update has finished on the
            // dispatcher thread.
            _dispatcher.Invoke(new CompartmentsRegeneratedDelegate(CompartmentsRegeneratedDo), obj);
        }

        private void CompartmentsRegeneratedDo(CompartmentsRegenerated obj)
        {
            // A static flag on the message type lets publishers silence every UI refresh for
            // regenerated compartments.
            if (GALDALOR.Commons.Plugin.Messages.CompartmentsRegenerated.SuppressUIUpdates)
            {
                return;
            }
            if (obj?.TagPart == null)
            {
                throw new ArgumentNullException();
            }
            // Only cross-section parts are redrawn here; other tagged parts are ignored without
            // error.
            if (!(obj.TagPart is CrossSectionPart crossSectionPart))
            {
                return;
            }
            _compartmentDraw2DHelper.UpdateCompartmentsForIntersection(crossSectionPart);


            // The old compartment figures are removed before the cross-section key is set and the
            // new cells are drawn, so the drawing holds only the regenerated set.
            _drawingManager.RemoveCompartments();
            SetCurrentCrossSectionKey(crossSectionPart);
            TryToDrawCompartments();
        }

        private void TryToDrawCompartments()
        {
            // Bulkhead cells are drawn the cross-section way only when the toggle is on and the
            // current item is a transverse bulkhead part.
            var cells = _compartmentDraw2DHelper.Get2DCells(AlternativeCompartmentView && _currentWorkspaceItem is ITransverseBulkheadPart);
            if (CurrentViewCase == PanelViewModeEnum.View2D)
            {
                // CellFigures is replaced only in the 2D view case and only when DrawCompartments
                // reports success. Otherwise the helper keeps its previous figures.
                if (_drawingManager.DrawCompartments(cells))
                {
                    _compartmentDraw2DHelper.CellFigures = _drawingManager.GetCellFigures();
                }
            }
        }

        #endregion

        public string Coordinates
        {
            get { return _coordinates; }
            set
            {
                _coordinates = value;
                this.RaisePropertyChanged("Coordinates");
            }
        }

        /// <summary>
        /// Falls back to the workspace's current item while no item has been stored locally.
        /// </summary>
        public IWorkspaceItem CurrentWorkspaceItem => _currentWorkspaceItem ?? Workspace.CurrentItem;
        /// <summary>
        /// Null when the current workspace is not a PluginWorkspace.
        /// </summary>
        public PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;

        public IDataFlowEntry DataFlowEntry { get; set; }

        #region Private functions

        /// <summary>
        /// DataFlowEntry has no initializer, so it is still null here and registration under
        /// "Geometry"/"GeometryView2D" always takes place.
        /// </summary>
        public EditorViewViewModel(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
            if (this.DataFlowEntry == null)
            {
                DataFlowService.Service.Register("Geometry", "GeometryView2D", this);
            }

            StyleManager.DefaultFontSizeText = Settings.Default.FontSizeText;

            DrawingHost = new DynamicGeometry.DrawingHost
            {
                ShowGridLines = false
            };

            IntersectionViewModel = new IntersectionViewModel();

            // The initial background is copied channel by channel from the viewer's bottom colour.
            // A later ViewBackgroundColorChanged message replaces it.
            Background2D = new SolidColorBrush(System.Windows.Media.Color.FromArgb(DisplayOptions.ViewerBottomColor.A, DisplayOptions.ViewerBottomColor.R, DisplayOptions.ViewerBottomColor.G, DisplayOptions.ViewerBottomColor.B));
            _lastSelectedModel = null;

            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            // Subscriptions are made only when an aggregator is resolved. Without one, none of the
            // message handlers are ever called.
            if (_eventAggregator != null)
            {
                this._eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                this._eventAggregator.Subscribe<SelectionChanging>(SelectionChanging);
                this._eventAggregator.Subscribe<Graphics2DModelChanged>(Graphics2DModelChanged);
                this._eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
                this._eventAggregator.Subscribe<CrossSectionChanged>(CrossSectionChanged);
                this._eventAggregator.Subscribe<CompartmentChanged>(CompartmentChanged);
                this._eventAggregator.Subscribe<VisibilityFilterChanged>(VisibilityFilterChanged);
                this._eventAggregator.Subscribe<CompartmentsRegenerated>(CompartmentsRegenerated);
                this._eventAggregator.Subscribe<ViewBackgroundColorChanged>(OnViewBackgroundColorChanged);
                this._eventAggregator.Subscribe<PreferencesChangedMessage>(PreferencesChanged);
                this._eventAggregator.Subscribe<FillStyleChanged>(FillStyleChanged);
                this._eventAggregator.Subscribe<CrossSectionAnalysisCompleted>(OnCrossSectionAnalysisCompleted);
                this._eventAggregator.Subscribe<TrvBulkheadAnalysisCompleted>(OnTrvBulkheadAnalysisCompleted);
                this._eventAggregator.Subscribe<GeneralCrossSectionShowEnclosedArea>(OnGeneralCrossSectionShowEnclosedArea);
                this._eventAggregator.Subscribe<GeneralCrossSectionHideEnclosedArea>(OnGeneralCrossSectionHideEnclosedArea);
            }
            var visibilityFilter = ServiceContainer.Current.Resolve<ISelectionAndVisibilityFiltersService>();

            _drawingManager = new DrawingManager(_dispatcher, this, _eventAggregator, visibilityFilter);
            _geometryDraw2DHelper = new GeometryDraw2DHelper();
            _scantlingDraw2DHelper = new ScantlingDraw2DHelper();
            _compartmentDraw2DHelper = new CompartmentDraw2DHelper();

            SelectAndViewViewModel = new SelectionAndViewViewModel(Workspace, this, _eventAggregator, visibilityFilter);

            // The constructor applies the same distance, node-size and legend settings as
            // PreferencesChanged, but it does not refresh legend view models or revalidate panels.
            var sp = new LengthParameter { Expression = Settings.Default.ScantlingsMinimumDistance };
            DisplayOptions.MinScantlingsDistanceMm = sp.ValueInMillimeter;

            GrUVNode.PointSize = Settings.Default.UVNodeSize;

            GrCutOut2D.CutoutBreadthInPixels = Settings.Default.UVNodeSize;

            var loc = Settings.Default.LegendLocation;
            LegendVerticalAlignment = loc.Contains("Top") ? System.Windows.VerticalAlignment.Top : System.Windows.VerticalAlignment.Bottom;
            LegendHorizontalAlignment = loc.Contains("Left") ? System.Windows.HorizontalAlignment.Left : System.Windows.HorizontalAlignment.Right;
        }

        public void AddReference(IDataFlowSource source)
        {
            DataFlowEntry?.AddReference(source);
        }

        /// <summary>
        /// Given the array of signalized elements, performs the actions for displaying the information on the visual element
        /// </summary>
        /// <param name="sourceArray"></param>
        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            // mngr is null when the service is not a WorkspaceService, and in that case the
            // cross-section notification at the end is skipped.
            var mngr = this._workspaceService as WorkspaceService;
            List<SurfaceConceptBase> surfaces = sourceArray.OfType<SurfaceConceptBase>().ToList();
            List<StructuralObject> structuralObjects = sourceArray.OfType<StructuralObject>().ToList();

            foreach (StructuralObject structObj in structuralObjects)
            {
                // The list is cleared once for each structural object that has
                // PanelsFromPerformAction. With two such objects, only the second object's figures
                // remain after the loop.
                if (structObj.PanelsFromPerformAction != null)
                {
                    lock (_targetGraphicsPrimitives)
                    {
                        _targetGraphicsPrimitives.Clear();
                        foreach (var panel in structObj.PanelsFromPerformAction)
                        {
                            // Only intersections whose projection is in the current scantlings
                            // projections are kept, so panels cut by other sections contribute no
                            // figures.
                            var projections = panel.PanelIntersectionList.Where(pi => pi.Projection2D.IsInCollection(this._scantlingsProjections));
                            this._targetGraphicsPrimitives.AddRange(projections.Select(proj => proj.Model2DGrafic as FigureBaseNH));
                        }
                    }
                    CalculationRibbonViewModel.CheckResultStatus();
                }

            }            
            // Generation is only queued, so the CrossSectionChanged notification below can run
            // before the primitives are rebuilt.
            this._dispatcher.BeginInvoke(new GeneratePrimitivesDelegate(GeneratePrimitives), surfaces);

            // The workspace is notified only if the signalled sources included at least one
            // surface or structural object.
            if (surfaces.Any() || structuralObjects.Any())
            {
                mngr?.CrossSectionChanged(_currentWorkspaceItem as ICrossSectionPart);
            }
        }

        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {
        }

        /// <summary>
        /// With surfaces present, it refreshes the selection and tries an incremental 2D update,
        /// falling back to a full Draw2D(false, false) when that update returns false. With no
        /// surfaces, it prepares projections and regenerates only the stored target primitives.
        /// </summary>
        public void GeneratePrimitives(List<SurfaceConceptBase> surfaces)
        {
            try
            {
                _actOnDrawingSelectionChangedEvents = false;
                _actOnSelectionChangedEvents = false;

                if (surfaces.Any())
                {
                    this._scantlingDraw2DHelper.SetSelection(this.Workspace, this._scantlingDraw2DHelper.CurrentStructuralPart);
                    if (!this.TryUpdate2D())
                    {
                        this.Draw2D(false, false);
                    }
                }
                else
                {
                    PrepareProjectionsAndUpdateIntersectionViewModelDictionary();

                    lock (_targetGraphicsPrimitives)
                    {
                        foreach (var graph in _targetGraphicsPrimitives)
                        {
                            graph.Generate();
                        }
                    }
                }
                
                _drawingManager.UpdateVisibility(Workspace.FilterContext, _geometryDraw2DHelper.CurrentSelectedGeometryObject);
                _drawingManager.UpdateValidationGraphics();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                LogService.Error(ex, true, false);
            }
            finally
            {
                _actOnSelectionChangedEvents = true;
                _actOnDrawingSelectionChangedEvents = true;
            }
        }

        /// <summary>
        /// Recalculates the drawing and queues a zoom-to-extents at Background priority. General
        /// cross sections use margins of 5, and all other items use 22 with the first argument set
        /// to true.
        /// </summary>
        private void DrawingHostSetStartupSettings()
        {
            this.DrawingHost.DrawingControl.Drawing.Recalculate();

            var crossSectionItem = _currentWorkspaceItem as ICrossSectionPart;
            if (crossSectionItem != null && crossSectionItem.IsGeneralCrossSection)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        DrawingHost.DrawingControl.Drawing.CoordinateSystem.ZoomExtend(false, 5, 5);
                    }));
                }
            }
            else
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                    {
                        DrawingHost.DrawingControl.Drawing.CoordinateSystem.ZoomExtend(true, 22, 22);
                    }));
                }
            }
            
            // This runs right away, before the queued zoom, so the action history is empty when
            // the zoom executes.
            this.DrawingHost.CurrentDrawing.ActionManager.Clear();
        }

        /// <summary>
        /// When the item that is losing selection is the one shown here and provides view state,
        /// the current 2D viewport is stored on its model view. The coordinates are boxed into an
        /// object array.
        /// </summary>
        public void SelectionChanging(SelectionChanging e)
        {
            if (_currentWorkspaceItem == e.Item)
            {
                if (e.Item is IViewStateProvider)
                {
                    var currentModelView = (_currentWorkspaceItem as IViewStateProvider)?.ViewContext?.GetCurrentModelView();
                    if (currentModelView != null)
                    {
                        var pos = DrawingHost.DrawingControl.Drawing.CoordinateSystem.GetPositionCoordinates();
                        currentModelView.LastViewport2D = Array.ConvertAll(pos, p => (object)p);
                    }
                }
            }
        }

        #endregion
    }
}
