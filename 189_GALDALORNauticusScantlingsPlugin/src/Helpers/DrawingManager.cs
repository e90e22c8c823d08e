/*
 * Keeps one 2D drawing in step with a structural model. OpenDrawing clears the canvas and then
 * builds geometry, scantlings, compartment, bitmap and annotation figures through deserializers,
 * keeping the results in three figure lists that later calls search and edit. Adding or removing
 * plates, stiffeners and cut-outs changes those lists and the drawing together. Visibility filters
 * first rebuild the lists from the drawing's current figures and then toggle figures by filter
 * category. Messages subscribed in the constructor drive colour plots, node marking, analysis
 * results and water-line toggles, while the settings section caches one applied colour coding per
 * view mode and stores or restores it, with filter entries, on the current item's model view.
 */
using GALDALOR.Obrezo.HullGeometry.Figures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using DynamicGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.HullGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.HullGeometry.Serialization;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot;
using GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using EnumProjectionExtensions = GALDALOR.Commons.SurfaceGeometry.EnumProjectionExtensions;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Owns the figure lists and the helper objects for a single open drawing at a time; most
    /// members expect OpenDrawing to have set the drawing and the deserializers first.
    /// </summary>
    public class DrawingManager
    {
        private Grid2DHelper _gridManager;
        /// <summary>
        /// Created lazily on first access; Close sets the field to null, so the next access after a
        /// reopen builds a fresh helper, and UpdateDrawing refuses to run until this helper reports
        /// it is initialized.
        /// </summary>
        public Grid2DHelper GridManager
        {
            get { return _gridManager ?? (_gridManager = new Grid2DHelper()); }
        }
        /// <summary>
        /// Figures that trace the surface geometry (nodes on surfaces, segments, curves, symbols);
        /// replaced wholesale by OpenDrawing and TryUpdateFigures and set to null by Close.
        /// </summary>
        private List<IFigure> _geometryFigures = new List<IFigure>();
        /// <summary>
        /// Figures for plates, stiffeners, cut-outs, seams, EPPs and related results; incremental
        /// add and remove calls edit this list in step with the drawing so later lookups by model
        /// object find the current figure.
        /// </summary>
        private List<IFigure> _scantlingsFigures = new List<IFigure>();
        /// <summary>
        /// Compartment cell figures; replaced by DrawCompartments, OpenDrawing and
        /// TryUpdateFigures, and emptied by RemoveCompartments.
        /// </summary>
        private List<IFigure> _compartmentsFigures = new List<IFigure>();
        /// <summary>
        /// The drawing currently shown; OpenDrawing detaches the size handler from the previous
        /// drawing before replacing it, so at most one drawing carries this instance's SizeChanged
        /// subscription.
        /// </summary>
        private Drawing _drawing;
        private PluginWorkspace _workspace;
        /// <summary>
        /// Deserializers are recreated on every OpenDrawing, so no figure state carries over
        /// between drawings through them.
        /// </summary>
        private CurveDeserializer _curveDeserializer;
        private CompartmentDeserializer _compartmentDeserializer;
        private ScantlingsDeserializer _scantlingsDeserializer;

        /// <summary>
        /// Legend view models are created once and shared with their handlers, so the same legend
        /// objects stay valid across drawings.
        /// </summary>
        private readonly ProfilePlotLegendViewModel _profilePlotLegendViewModel;
        private readonly ProfilePlot2DHandler _profilePlotHandler;

        private readonly ColorPlotLegendViewModel _colorPlotLegendViewModel;
        private readonly ColorPlot2DHandler _colorPlotHandler;

        private readonly IEventAggregator _eventAggregator;
        private readonly System.Windows.Threading.Dispatcher _dispatcher;
        private readonly EditorViewViewModel _editorViewModel;

        /// <summary>
        /// Annotation figures; each has a Prepare method that first removes the previous instance
        /// and a Clean method that removes it and clears the field.
        /// </summary>
        private GrLabelRectangle _LabelRectangle;
        private GrCoordinateCross _coordinateCross;
        private GrDimensionLines _dimensionLines;

        /// <summary>
        /// Builds both plot handlers around their legend view models and registers every message
        /// handler with the aggregator for the lifetime of this instance.
        /// </summary>
        public DrawingManager(System.Windows.Threading.Dispatcher dispatcher, EditorViewViewModel editorViewModel,
            IEventAggregator eventAggregator, ISelectionAndVisibilityFilters selectionAndVisibilityFilters)
        {
            _dispatcher = dispatcher;
            _editorViewModel = editorViewModel;

            _profilePlotLegendViewModel = new ProfilePlotLegendViewModel();
            _profilePlotHandler = new ProfilePlot2DHandler(_profilePlotLegendViewModel);

            _colorPlotLegendViewModel = new ColorPlotLegendViewModel();
            _colorPlotHandler = new ColorPlot2DHandler(dispatcher, _colorPlotLegendViewModel, selectionAndVisibilityFilters);

            _eventAggregator = eventAggregator;
            // These handlers run for whichever drawing is open when a message arrives, and several
            // of them read _drawing or the figure lists directly.
            _eventAggregator.Subscribe<ColorPlotDataChanged>(OnColorPlotDataChanged);
            _eventAggregator.Subscribe<ColorPlotLegendChanged>(OnColorPlotLegendChanged);
            _eventAggregator.Subscribe<UpdateResult2DLegend>(OnUpdateResult2DLegend);
            _eventAggregator.Subscribe<NodeMarkModeChanged>(NodeMarkModeChanged);
            _eventAggregator.Subscribe<CrossSectionAnalysisCompleted>(OnCrossSectionAnalysisCompleted);
            _eventAggregator.Subscribe<TrvBulkheadAnalysisCompleted>(OnTrvBulkheadAnalysisCompleted);
            _eventAggregator.Subscribe<GwrnReportPlotZoomToFit>(OnGwrnReportPlotZoomToFit);
            _eventAggregator.Subscribe<ShowWaterLinesCommand>(OnShowWaterLinesCommand);
            _eventAggregator.Subscribe<ShowIceLinesCommand>(OnShowIceLinesCommand);
        }

        /// <summary>
        /// Does nothing until a drawing has been opened or after Close, since the action manager
        /// belongs to the drawing.
        /// </summary>
        public void ClearActionManager()
        {
            if (_drawing == null)
                return;
            _drawing.ActionManager.Clear();
        }

        public ProfilePlotLegendViewModel ProfilePlotLegendViewModel
        {
            get { return _profilePlotLegendViewModel; }
        }

        public ColorPlotLegendViewModel ColorPlotLegendViewModel
        {
            get { return _colorPlotLegendViewModel; }
        }

        /// <summary>
        /// Replaces the compartment deserializer and the compartment list with the newly plotted
        /// figures; returns false, plotting nothing, when no drawing is open.
        /// </summary>
        public bool DrawCompartments(IList<ColorCell2D> cells)
        {
            if (_drawing == null)
                return false;

            _compartmentDeserializer = new CompartmentDeserializer();
            _compartmentsFigures = _compartmentDeserializer.Plot(cells, _drawing);

            return true;
        }

        /// <summary>
        /// Removes every GrCell2D found on the drawing, not only those held in the compartment
        /// list, and then empties that list.
        /// </summary>
        public void RemoveCompartments()
        {
            if (_drawing == null)
                return;

            var cellFigures = _drawing.Figures.OfType<GrCell2D>().Select(x => (IFigure)x).ToList();

            // With no compartment deserializer (never plotted, or after Close) nothing is removed
            // even though cell figures may have been found.
            if (_compartmentDeserializer == null)
                return;

            _compartmentDeserializer.RemoveFiguresFromDrawing(cellFigures);
            _compartmentsFigures = new List<IFigure>();
        }

        /// <summary>
        /// Builds the label rectangle for the given panels; the previous rectangle is always
        /// removed first, so at most one exists, and null panels or projection leave none.
        /// </summary>
        void PrepareLabelRectangle(HashSet<Panel> panelsSelected, Projection2D projection2D, Drawing drawing)
        {
            CleanLabelRectangle();
            if (panelsSelected == null || projection2D == null)
                return;

            // The figure is given its drawing before Prepare so it can compute against it, and is
            // added to the figure list only after preparation.
            _LabelRectangle = new GrLabelRectangle { Drawing = drawing };
            _LabelRectangle.Prepare(panelsSelected, projection2D);
            drawing.Figures.Add(_LabelRectangle);
        }

        private void CleanLabelRectangle()
        {
            _LabelRectangle?.Remove();
            _LabelRectangle = null;
        }

        /// <summary>
        /// Builds the coordinate cross over the bounding box of all panels in view; like the label
        /// rectangle, any previous cross is removed first and null input leaves none.
        /// </summary>
        void PrepareCoordinateCross(HashSet<Panel> panelsInView, Projection2D projection2D, Drawing drawing)
        {
            CleanCoordinateCross();
            if (panelsInView == null || projection2D == null)
                return;

            _coordinateCross = new GrCoordinateCross { Drawing = drawing };
            var boundingBox = panelsInView.GetBoundingBox();
            _coordinateCross.Prepare(panelsInView, boundingBox, projection2D);
            drawing.Figures.Add(_coordinateCross);
        }

        private void CleanCoordinateCross()
        {
            _coordinateCross?.Remove();
            _coordinateCross = null;
        }

        /// <summary>
        /// Builds dimension lines, water lines and ice-region lines over the panels' bounding box,
        /// replacing any earlier set; null panels or projection leave none.
        /// </summary>
        void PrepareDimensionLines(HashSet<Panel> panelsInView, Projection2D projection2D, Drawing drawing)
        {
            CleanDimensionLines();
            if (panelsInView == null || projection2D == null)
                return;

            _dimensionLines = new GrDimensionLines { Drawing = drawing };

            var boundingBox = panelsInView.GetBoundingBox();
            // The null-coalescing false means no active workspace instance simply skips the box
            // adjustment rather than failing.
            if ((PluginWorkspace.CurrentInstance()?.CurrentItemIsCrossSectionCalculation(out var crossSectionPart) ?? false) &&
                crossSectionPart is CrossSectionPart crossSectionPartCrossSection)
            {
                // For a cross-section calculation the box is flattened to the section's X position
                // while keeping its Y and Z extent; for example a box spanning X 10 to 50 with the
                // section at X 30 becomes a box from X 30 to X 30.
                var minPoint3D = new Point3D(crossSectionPartCrossSection.XPositionInMeter, boundingBox.MinPoint.Y, boundingBox.MinPoint.Z);
                var maxPoint3D = new Point3D(crossSectionPartCrossSection.XPositionInMeter, boundingBox.MaxPoint.Y, boundingBox.MaxPoint.Z);
                boundingBox = new BoundingBox(new[] { minPoint3D, maxPoint3D });
            }

            // Standard lines and regions are set from the box before water and ice lines are
            // prepared, and the last two also receive the panels, projection and drawing.
            _dimensionLines.SetStandardLines(boundingBox);
            _dimensionLines.SetStandardRegions(boundingBox);
            _dimensionLines.PrepareWaterLines(panelsInView, boundingBox, projection2D, drawing);
            _dimensionLines.PrepareIceRegionLines(panelsInView, boundingBox, projection2D, drawing);
        }

        private void CleanDimensionLines()
        {
            _dimensionLines?.Remove();
            _dimensionLines = null;
        }

        /// <summary>
        /// Resets the drawing and repopulates it: clears old figures, sets the grid, collects nodes
        /// and curves, builds geometry and scantlings figures, results, annotations, compartments
        /// and bitmaps, then restores the view-case settings for the current item and reattaches
        /// the size handler last.
        /// </summary>
        public void OpenDrawing(PluginWorkspace workspace, Drawing drawing, List<GeometryConceptIntersection2D> crossSectionProjections,
            List<Projection2D> scantlingsProjections, IList<ColorCell2D> cells, List<MappedBitmap> attachments, StructuralObject structuralObject,
            HashSet<Panel> panelsInView, Panel currentSelectedPanel, IDataFlowTarget target)
        {
            // Detaching from the old drawing first keeps a replaced drawing from still calling
            // Drawing_SizeChanged.
            if (_drawing != null)
                _drawing.SizeChanged -= Drawing_SizeChanged;

            _drawing = drawing;
            _workspace = workspace;
            // Every figure except the coordinate grid and guide points is removed before the style
            // cache is cleared, so the new figures start from fresh styles.
            Actions.RemoveMany(drawing, drawing.Figures.Where(f => f != drawing.CoordinateGrid && !f.IsGuidePoint()));
            StyleCache.Clear();

            // The grid comes from the first cross-section projection if there is one, otherwise
            // from the first scantlings projection.
            HandleGridForDrawIntersection(crossSectionProjections, scantlingsProjections, _drawing, _workspace);

            List<List<UVNode>> uvNodesListList = new List<List<UVNode>>();
            List<GraphicsTrackableCurve> referenceCurves = new List<GraphicsTrackableCurve>();
            List<IGeneralPanel> mirroredPanels = new List<IGeneralPanel>();

            // flipX comes out true only when every cross-section projection is along X; the three
            // lists are filled for the curve and compartment deserializers below.
            HandleCurvesAndNodesForDrawIntersection(crossSectionProjections, out var flipX, uvNodesListList, mirroredPanels, referenceCurves);
            // A general cross-section part never flips X, whatever the projections say.
            if (workspace.CurrentItem is ICrossSectionPart crossSectionPart && crossSectionPart.IsGeneralCrossSection)
                flipX = false;

            _curveDeserializer = new CurveDeserializer();
            _geometryFigures = _curveDeserializer.OpenDrawing(drawing, uvNodesListList, referenceCurves, mirroredPanels, target as IViewCaseProvider,
                target as IProjection2DProvider, true);

            // The flip is applied to the coordinate system only after the curve figures are
            // created.
            _drawing.CoordinateSystem.IsFlipX = flipX;

            // The scantlings deserializer must exist before the EPP and span-result updates below,
            // which call it.
            _scantlingsDeserializer = new ScantlingsDeserializer();
            _scantlingsFigures = _scantlingsDeserializer.OpenDrawing(_drawing, structuralObject, panelsInView, target, scantlingsProjections);

            // EPP and span results are refreshed at open only when the deserializer reports it can
            // create them; the same updates run again when an analysis-completed message arrives.
            if (_scantlingsDeserializer.CanCreateEpps())
            {
                UpdateEppsAndVisibility();
                UpdateTrvSpanResultsAndVisibility_TrvStiffOnCrossSection();
            }

            if (_scantlingsDeserializer.CanCreateTransverseBulkheadEpps())
            {
                UpdateTrvEppsAndVisibility();
                UpdateTrvSpanResultsAndVisibility();
            }

            // Label rectangle and coordinate cross are shown only when there is a structural
            // object whose parent part is not a cross-section part.
            var showCrossSetectionFigures = structuralObject != null && !(structuralObject.ParentPart is ICrossSectionPart);

            // scantlingsProjections must not be null here; an empty list yields a null projection,
            // which the Prepare methods below treat as "nothing to draw".
            var projection2D = scantlingsProjections.FirstOrDefault();

            if (panelsInView != null && panelsInView.Any() && showCrossSetectionFigures)
            {
                // The label rectangle covers only the currently selected panel, while the
                // coordinate cross spans all panels in view.
                PrepareLabelRectangle(new HashSet<Panel> { currentSelectedPanel }, projection2D, _drawing);
                PrepareCoordinateCross(panelsInView, projection2D, _drawing);
            }
            else
            {
                CleanLabelRectangle();
                CleanCoordinateCross();
            }

            // Dimension and water lines make sense only in X or Y projections; any other
            // projection, or none, removes them.
            if (projection2D != null && (projection2D.Projection.IsX() || projection2D.Projection.IsY()))
                PrepareDimensionLines(panelsInView, projection2D, _drawing);
            else
                CleanDimensionLines();

            // Compartment figures are rebuilt only when cells are given; otherwise the list from
            // Close or from the previous drawing stays as it is.
            if (!cells.IsEmpty())
            {
                _compartmentDeserializer = new CompartmentDeserializer();
                _compartmentsFigures = _compartmentDeserializer.OpenDrawing(drawing, uvNodesListList, referenceCurves, mirroredPanels, cells);
            }

            // This call is async void, so it returns before images load and the bitmap figures
            // appear later on the same drawing.
            HandleBitmapsForDrawIntersection(drawing, attachments);

            _profilePlotHandler.Initialize(_drawing, _scantlingsFigures);

            // The recycle bin stops recording here; holding Control while the drawing opens also
            // empties it.
            drawing.StopRecycleBin();
            if (Keyboard.Modifiers == ModifierKeys.Control)
                drawing.EmptyRecycleBin();

            // Colour plots are reset before settings are restored so no plot from the previous
            // drawing survives.
            _colorPlotHandler.ResetAll();

            // When the item has no stored settings for its selected 2D view mode, a default
            // colour-coding message with no values is published; this instance handles it through
            // its own ColorPlotDataChanged subscription.
            if (!RestoreSettings(GetCurrentItem()))
            {
                _eventAggregator.Publish(new ColorPlotDataChanged((Dictionary<Guid, double>)null)
                {
                    ElementColorCase = ElementColorCase.ElementColor,
                    VerificationColorCase = VerificationColorCase.Default
                });
            }

            // Attached last so that size changes during population do not trigger legend replots.
            _drawing.SizeChanged += Drawing_SizeChanged;
        }

        /// <summary>
        /// Drops all per-drawing state; the figure lists become null, so list-based members expect
        /// OpenDrawing again before use.
        /// </summary>
        public void Close()
        {
            if (_drawing != null)
                _drawing.SizeChanged -= Drawing_SizeChanged;
            _gridManager = null;
            _drawing = null;
            _workspace = null;
            _curveDeserializer = null;
            _compartmentDeserializer = null;
            _scantlingsDeserializer = null;
            _geometryFigures = null;
            _scantlingsFigures = null;
            _compartmentsFigures = null;
            StyleCache.Clear();
            // Only the label rectangle is removed here; the coordinate cross and dimension lines
            // are cleaned by the next OpenDrawing, which either prepares or cleans each of them.
            CleanLabelRectangle();
        }

        /// <summary>
        /// Returns the live compartment list, not a copy; it is null after Close.
        /// </summary>
        public List<IFigure> GetCellFigures()
        {
            return _compartmentsFigures;
        }

        /// <summary>
        /// Refreshes existing figures after a geometry change; it returns false without doing
        /// anything when no drawing or workspace is set or the grid helper is not initialized.
        /// </summary>
        public bool UpdateDrawing(GeometryPartConceptModel geomPart, HashSet<Panel> panelsInView)
        {
            if (_drawing == null || _workspace == null || !GridManager.IsInitialized())
                return false;
            // Both updates run whatever the first one returns, and the result is true if either
            // reports a change.
            bool ok1 = CurveDeserializer.UpdateDrawing(_drawing, _geometryFigures, geomPart);
            bool ok2 = _scantlingsDeserializer.UpdateDrawing(_drawing, _scantlingsFigures, panelsInView);
            return ok1 || ok2;
        }

        /// <summary>
        /// Additions are handled before removals; null or empty lists are skipped.
        /// </summary>
        public void UpdateDrawing(List<object> itemsAdded, List<object> itemsRemoved)
        {
            if (itemsAdded != null && itemsAdded.Any())
                HandleObjectsAdded(itemsAdded);
            if (itemsRemoved != null && itemsRemoved.Any())
                HandleObjectsRemoved(itemsRemoved);
        }

        /// <summary>
        /// False before any OpenDrawing and after Close, because the deserializer is null then.
        /// </summary>
        public bool AreScantlingsProjectionsSet()
        {
            return _scantlingsDeserializer != null && _scantlingsDeserializer.AreProjectionsSet();
        }

        /// <summary>
        /// Silently ignored when no scantlings deserializer exists.
        /// </summary>
        public void UpdateSelectedProjections(List<Projection2D> drawingSelectedProjections)
        {
            _scantlingsDeserializer?.UpdateSelectedProjections(drawingSelectedProjections);
        }

        /// <summary>
        /// Sorts added model objects by type and adds figures for each kind, appending every
        /// returned figure to the scantlings list so later removals can find it.
        /// </summary>
        private void HandleObjectsAdded(List<object> itemsAdded)
        {
            // Plates of added strakes go straight to the deserializer, without the sister-profile
            // replacement that AddPlates performs for directly added plates.
            var plateStrakes = itemsAdded.OfType<PlateStrake>().ToList();
            if (plateStrakes.Count > 0)
            {
                List<Plate> plates = new List<Plate>();
                foreach (var strake in plateStrakes)
                {
                    plates.AddRange(strake.Plates);
                }

                var strakePlateFigures = _scantlingsDeserializer.AddPlates(plates);
                if (strakePlateFigures != null)
                {
                    _scantlingsFigures.AddRange(strakePlateFigures);
                }
            }

            var platesAdded = itemsAdded.OfType<Plate>().ToList();
            if (platesAdded.Count > 0)
            {
                AddPlates(platesAdded);
            }

            var stiffAdded = itemsAdded.OfType<Stiffener>().ToList();
            if (stiffAdded.Count > 0)
            {
                var stiffenerFigure = _scantlingsDeserializer.AddStiffeners(stiffAdded);
                if (stiffenerFigure != null)
                {
                    _scantlingsFigures.AddRange(stiffenerFigure);
                }
            }

            // For simplified cut-outs bound to a reference segment, that segment's figure is
            // refreshed before the cut-out figures are added.
            var cutOutAdded = itemsAdded.OfType<CutOut>().ToList();
            if (cutOutAdded.Count > 0)
            {
                foreach (var simplifiedCutout in cutOutAdded.OfType<SimplifiedCutout>())
                {
                    if (simplifiedCutout.ReferenceSegment.HasValue)
                    {
                        var segment = _geometryFigures.OfType<IGrUVSegment>().FirstOrDefault(s => s.Segment == simplifiedCutout.ReferenceSegment.Value);
                        segment?.Update();
                    }
                }

                var cutOutFigures = _scantlingsDeserializer.AddCutouts(cutOutAdded);
                if (cutOutFigures != null)
                {
                    _scantlingsFigures.AddRange(cutOutFigures);
                }
            }
        }

        /// <summary>
        /// Removes figures by model type; strakes are expanded into their plates and handled like
        /// directly removed plates.
        /// </summary>
        private void HandleObjectsRemoved(List<object> itemsRemoved)
        {
            var plateStrakes = itemsRemoved.OfType<PlateStrake>().ToList();
            if (plateStrakes.Count > 0)
            {
                var plates = plateStrakes.SelectMany(s => s.Plates).ToList();
                RemovePlates(plates);
            }

            var platesRemove = itemsRemoved.OfType<Plate>().ToList();
            if (platesRemove.Count > 0)
            {
                RemovePlates(platesRemove);
            }

            var stiffRemove = itemsRemoved.OfType<Stiffener>().ToList();
            if (stiffRemove.Count > 0)
            {
                RemoveStiffeners(stiffRemove);
            }

            var cutOutRemove = itemsRemoved.OfType<CutOut>().ToList();
            if (cutOutRemove.Count > 0)
            {
                RemoveCutOuts(cutOutRemove);
            }
        }

        /// <summary>
        /// Adds plate figures and, for each new plate profile, removes the existing profiles of
        /// every plate in the same parent group, so each group is drawn only from the new figures.
        /// </summary>
        private void AddPlates(List<Plate> plates)
        {
            var plateFigures = _scantlingsDeserializer.AddPlates(plates);
            if (plateFigures != null)
            {
                // Toggle for fix of label rendering problem
                List<IFigure> plateFiguresOnLongitudinalStrakesToRemove = new List<IFigure>();
                foreach (var plateFigure in plateFigures)
                {
                    if (plateFigure is GrPlateProfile plateProfile)
                    {
                        // The group includes the new figure's own plate, so an older profile for
                        // that same plate is dropped as well.
                        foreach (var sisterPlate in plateProfile.Plate.Plate.ParentGroup.Plates)
                        {
                            var sisterProfile = _scantlingsFigures.OfType<GrPlateProfile>().FirstOrDefault(f => f.Plate.Plate == sisterPlate);
                            if (sisterProfile != null)
                            {
                                _scantlingsFigures.Remove(sisterProfile);
                                plateFiguresOnLongitudinalStrakesToRemove.Add(sisterProfile);
                            }
                        }
                    }
                }

                // The new figures join the list before the collected old profiles are taken off
                // the drawing in one batch.
                _scantlingsFigures.AddRange(plateFigures);
                Actions.RemoveMany(_drawing, plateFiguresOnLongitudinalStrakesToRemove);
            }
        }

        /// <summary>
        /// Removes the figures of the given plates and then redraws all plates of each affected
        /// panel, then updates the stiffeners on those panels.
        /// </summary>
        private void RemovePlates(List<Plate> plates)
        {
            if (plates.Count > 0)
            {
                var parentPanelsToUpdate = new List<Panel>();
                var plateFiguresToRemove = new List<IFigure>();

                // First pass: a plate is matched by its profile figure, or else by its transverse
                // plate figure; plates with neither are skipped, and their panels are not redrawn.
                foreach (var plate in plates)
                {
                    var plateFigure = _scantlingsFigures.OfType<GrPlateProfile>().FirstOrDefault(f => f.Plate.Plate == plate);
                    if (plateFigure != null)
                    {
                        // Each parent panel is recorded once, and each matched figure adds itself
                        // and its sub-figures to the removal list through AddToFigureList.
                        if (!parentPanelsToUpdate.Contains(plate.ParentGroup.ParentPanel))
                            parentPanelsToUpdate.Add(plate.ParentGroup.ParentPanel);
                        plateFigure.AddToFigureList(plateFiguresToRemove);
                        _scantlingsFigures.Remove(plateFigure);
                    }
                    else
                    {
                        var trvPlateFigure = _scantlingsFigures.OfType<GrTrvPlate>().FirstOrDefault(f => f.TrvPlate.Plate == plate);
                        if (trvPlateFigure != null)
                        {
                            if (!parentPanelsToUpdate.Contains(plate.ParentGroup.ParentPanel))
                                parentPanelsToUpdate.Add(plate.ParentGroup.ParentPanel);
                            trvPlateFigure.AddToFigureList(plateFiguresToRemove);
                            _scantlingsFigures.Remove(trvPlateFigure);
                        }
                    }
                }

                /*  Fix for 10174 - Fixed 2D label is retained after updating fill to Blank/Gross/Net. 
                    Plates from the panels with updated figures shall be re-created in the updated strake in drawing.
                    No need to re-create plate profiles from the panels out of updated strake in drawing. */
                var platesToRecreate = new List<Plate>();

                // Second pass: for every plate in each affected panel's valid groups, its
                // remaining figure is also removed and the plate is queued for recreation; for
                // example, removing B from a panel holding A, B and C also drops and re-queues A
                // and C.
                foreach (var panel in parentPanelsToUpdate)
                {
                    var panelPlates = panel.GetAllValidPlateGroups();
                    foreach (var panelPlateParentGroup in panelPlates)
                    {
                        foreach (var plate in panelPlateParentGroup.Plates)
                        {
                            var plateFigure = _scantlingsFigures.OfType<GrPlateProfile>().FirstOrDefault(f => f.Plate.Plate == plate);
                            if (plateFigure != null)
                            {
                                plateFigure.AddToFigureList(plateFiguresToRemove);
                                _scantlingsFigures.Remove(plateFigure);
                                // Plates from the panels with updated figures shall be re-created in the drawing
                                platesToRecreate.Add(plate);
                            }
                            else
                            {
                                // If parent panel does not have grProfile it hintd to the update of transverse strake with spans, and profiles for plates shall be removed from drawing
                                var trvPlate = _scantlingsFigures.OfType<GrTrvPlate>().FirstOrDefault(f => f.TrvPlate.Plate == plate);

                                if (trvPlate != null)
                                {
                                    trvPlate.AddToFigureList(plateFiguresToRemove);
                                    _scantlingsFigures.Remove(trvPlate);

                                    // Plates from the panels with updated figures shall be re-created in the drawing
                                    platesToRecreate.Add(plate);
                                }
                                else
                                {
                                    // A plate with no figure of either kind queues every plate of
                                    // its group.
                                    platesToRecreate.AddRange(panelPlateParentGroup.Plates);
                                }
                            }
                        }
                    }
                }

                // All collected figures leave the drawing in one call before any plate is
                // recreated, so old and new figures never exist side by side.
                Actions.RemoveMany(_drawing, plateFiguresToRemove);

                foreach (var panelToUpdate in parentPanelsToUpdate)
                {
                    // Recreation is done per panel, passing only the queued plates whose Panel is
                    // that panel.
                    var platesForPanel = platesToRecreate.Where(p => p.Panel == panelToUpdate).ToList();
                    var refreshedPlateFigures = _scantlingsDeserializer.AddPlates(platesForPanel);
                    if (refreshedPlateFigures != null)
                    {
                        _scantlingsFigures.AddRange(refreshedPlateFigures);
                    }
                }

                _scantlingsDeserializer.UpdateStiffenersOnPanels(parentPanelsToUpdate);
            }
        }

        /// <summary>
        /// For each stiffener, gathers its figures and tells the deserializer to drop them from its
        /// own lists; then removes all of them from the scantlings list and from the drawing in one
        /// batch.
        /// </summary>
        private void RemoveStiffeners(IReadOnlyCollection<Stiffener> stiffeners)
        {
            if (stiffeners.Count > 0)
            {
                var stiffenerFiguresToRemove = new List<IFigure>();
                foreach (var stiffener in stiffeners)
                {
                    var stiffenerFigures = GetStiffenerFigures(stiffener);
                    _scantlingsDeserializer.RemoveStiffenerFromLocalLists(stiffener, stiffenerFigures);
                    stiffenerFiguresToRemove.AddRange(stiffenerFigures);
                }

                foreach (var figure in stiffenerFiguresToRemove)
                {
                    _scantlingsFigures.Remove(figure);
                }

                Actions.RemoveMany(_drawing, stiffenerFiguresToRemove);
            }
        }

        /// <summary>
        /// Finds the figures drawn for a stiffener: for longitudinal stiffeners the single matching
        /// GrStiffener2D; for transverse stiffeners the figures of every stiffener in the same
        /// parent group. Any other type returns an empty list.
        /// </summary>
        private ICollection<IFigure> GetStiffenerFigures(Stiffener modelStiffener)
        {
            var stiffenerFiguresToRemove = new List<IFigure>();
            if (modelStiffener.Type == StiffenerType.Longitudinal)
            {
                var stiffTableObject = _scantlingsFigures.OfType<GrStiffener2D>().FirstOrDefault(f => f.Stiffener.Stiffener == modelStiffener);
                stiffTableObject?.AddToFigureList(stiffenerFiguresToRemove);
            }
            else if (modelStiffener.Type == StiffenerType.Transverse)
            {
                // Transverse stiffener figures are matched by parent group, so sibling stiffeners
                // in that group are collected too.
                var trvStiffeners = _scantlingsFigures.OfType<GrTrvStiffener>()
                    .Where(s => s.Stiffener.Stiffener.ParentGroup == modelStiffener.ParentGroup)
                    .Select(s => s)
                    .ToList();
                if (trvStiffeners.Any())
                {
                    foreach (var trvStiffener in trvStiffeners)
                    {
                        trvStiffener?.AddToFigureList(stiffenerFiguresToRemove);
                    }
                }
                else
                {
                    // Without transverse stiffener figures, the plate-stiffener elements of the
                    // group and the node figures whose node belongs to this stiffener are
                    // collected instead.
                    var trvPlateStiffenerElementList = _scantlingsFigures.OfType<TrvPlateStiffenerElement>()
                        .Where(s => s.TrvPlateStiffener.Stiffener.ParentGroup == modelStiffener.ParentGroup)
                        .Select(s => s)
                        .ToList();
                    foreach (var element in trvPlateStiffenerElementList)
                    {
                        element?.AddToFigureList(stiffenerFiguresToRemove);
                    }

                    var nodes = _scantlingsFigures.OfType<GrUVNode>()
                        .Where(s => s.Node.GetAncestor<Stiffener>() == modelStiffener)
                        .Select(s => s).ToList();
                    stiffenerFiguresToRemove.AddRange(nodes);
                }
            }

            return stiffenerFiguresToRemove;
        }

        /// <summary>
        /// Removes at most one GrCut2D-style figure per cut-out and refreshes the reference
        /// segments of simplified cut-outs; cut-outs without a figure are skipped.
        /// </summary>
        private void RemoveCutOuts(List<CutOut> cutouts)
        {
            if (cutouts.Any())
            {
                var cutOutFiguresToRemove = new List<IFigure>();
                foreach (var cutOut in cutouts)
                {
                    var cutOutFigures = _scantlingsFigures.OfType<GrCutOut2D>().FirstOrDefault(f => f.CutOut.CutOut == cutOut);
                    if (cutOutFigures != null)
                    {
                        cutOutFiguresToRemove.Add(cutOutFigures);
                        _scantlingsFigures.Remove(cutOutFigures);
                    }
                }

                // Segments are updated after the cut-out figures have left the scantlings list but
                // before they leave the drawing.
                foreach (var cutout in cutouts.OfType<SimplifiedCutout>())
                {
                    if (cutout.ReferenceSegment.HasValue)
                    {
                        var segment = _geometryFigures.OfType<IGrUVSegment>().FirstOrDefault(s => s.Segment == cutout.ReferenceSegment.Value);
                        segment?.Update();
                    }
                }

                Actions.RemoveMany(_drawing, cutOutFiguresToRemove);
            }
        }

        /// <summary>
        /// Shows node labels for the panel that owns the selection; nodes and segments use their
        /// parent panel, and anything else, including null, hides all labels.
        /// </summary>
        public void DisplayNodes(Drawing currentDrawing, object currentSelectedGeometryObject)
        {
            if (currentDrawing == null)
                return;

            // The 3D-base case is tested first, so it wins for an object that matches more than
            // one case.
            if (currentSelectedGeometryObject is GeneralPanel3DBase)
            {
                DisplayNodesForGeneralPanel3DBase(currentDrawing, currentSelectedGeometryObject);
            }
            else if (currentSelectedGeometryObject is GeneralPanel)
            {
                DisplayNodesForGeneralPanel(currentDrawing, currentSelectedGeometryObject);
            }
            else if (currentSelectedGeometryObject is UVNode node)
            {
                DisplayNodesForGeneralPanel(currentDrawing, node.ParentPanel);
            }
            else if (currentSelectedGeometryObject is UVSegment segment)
            {
                DisplayNodesForGeneralPanel(currentDrawing, segment.ParentPanel);
            }
            else
            {
                DisplayNodesForNoSelection(currentDrawing);
            }
        }

        /// <summary>
        /// For each node figure, a node counts as selected when its GeneralPanel3DBase ancestor is
        /// the selection; its label index is its position in the first sub-panel whose node list
        /// contains it, or -1.
        /// </summary>
        private static void DisplayNodesForGeneralPanel3DBase(Drawing currentDrawing, object currentSelectedGeometryObject)
        {
            var generalPanel3DBase = currentSelectedGeometryObject as GeneralPanel3DBase;
            if (generalPanel3DBase != null)
            {
                foreach (var figure in currentDrawing.Figures.OfType<FigureBase>())
                {
                    if (figure is GrUVNode grUvNode)
                    {
                        var node = grUvNode.Node;
                        var isSelected = node != null && node.GetAncestor<GeneralPanel3DBase>(false) == generalPanel3DBase;
                        var generalPanelContainingNode = isSelected ? generalPanel3DBase.GeneralPanels.FirstOrDefault(p => p.UVNodes.Contains(node)) : null;
                        var index = generalPanelContainingNode == null ? -1 : generalPanelContainingNode.UVNodes.IndexOf(node);
                        HighlightNodeOn(grUvNode, isSelected, index);
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes validation graphics on longitudinal and transverse stiffener figures and on
        /// geometry node figures; empty or null lists are skipped.
        /// </summary>
        public void UpdateValidationGraphics()
        {
            if (_scantlingsFigures != null && _scantlingsFigures.Count > 0)
            {
                foreach (var grStiffener in _scantlingsFigures.OfType<GrStiffener2D>())
                {
                    grStiffener.UpdateValidationGraphics();
                }
                foreach (var trvStiffener in _scantlingsFigures.OfType<GrTrvStiffener>())
                {
                    trvStiffener.UpdateValidationGraphics();
                }
            }

            if (_geometryFigures != null && _geometryFigures.Count > 0)
            {
                foreach (var node in _geometryFigures.OfType<GrUVNode>())
                {
                    node.UpdateValidationGraphics();
                }
            }
        }
        /// <summary>
        /// Same as the 3D-base case, but with the GeneralPanel ancestor, and the index taken from
        /// that panel's own node list; the figures are copied to an array before iterating.
        /// </summary>
        private static void DisplayNodesForGeneralPanel(Drawing currentDrawing, object currentSelectedGeometryObject)
        {
            var generalPanel = currentSelectedGeometryObject as GeneralPanel;
            if (generalPanel != null)
            {
                var grUvNodes = currentDrawing.Figures.OfType<GrUVNode>().ToArray();
                foreach (var grUvNode in grUvNodes)
                {
                    var node = grUvNode.Node;
                    var isSelected = node != null && node.GetAncestor<GeneralPanel>(false) == generalPanel;
                    var index = isSelected ? generalPanel.UVNodes.IndexOf(node) : -1;
                    HighlightNodeOn(grUvNode, isSelected, index);
                }
            }
        }

        /// <summary>
        /// Hides every node label by marking each node as unselected.
        /// </summary>
        private static void DisplayNodesForNoSelection(Drawing currentDrawing)
        {
            foreach (var grUvNode in currentDrawing.Figures.OfType<GrUVNode>())
            {
                HighlightNodeOn(grUvNode, false, -1);
            }
        }

        /// <summary>
        /// Label visibility follows isSelected; the label text is set only for a non-negative
        /// index, for example the third node gets "2", so hidden labels keep their previous text.
        /// </summary>
        private static void HighlightNodeOn(GrUVNode grUvNode, bool isSelected, int index)
        {
            if (grUvNode.Node != null)
            {
                if (grUvNode.NodeLabel != null)
                    grUvNode.NodeLabel.Visible = isSelected;

                if (index > -1)
                {
                    grUvNode.SetLabel(index.ToString(CultureInfo.InvariantCulture), grUvNode.Drawing);
                }
            }
        }

        /// <summary>
        /// Rebuilds the figure lists once from the drawing and then applies each filter entry
        /// without rebuilding again; does nothing when no drawing is open.
        /// </summary>
        public void UpdateVisibility(ViewFilterContext context, object currentSelectedGeometryObject)
        {
            if (!TryUpdateFigures())
                return;

            foreach (var entry in context.Entries)
            {
                UpdateVisibility(entry, currentSelectedGeometryObject, false);
            }
        }

        /// <summary>
        /// Applies one filter entry to the figures of its category; updateFigures rebuilds the
        /// lists first and stops when no drawing is open.
        /// </summary>
        private void UpdateVisibility(ViewFilterEntry entry, object currentSelectedObject, bool updateFigures)
        {
            if (updateFigures && !TryUpdateFigures())
                return;

            switch (entry.ItemType)
            {
                case SelectionFilterEnum.Node:
                    // Nodes in either list are handled here except those under a plate seam or a
                    // stiffener, which belong to the plate-seam and plate-stiffener categories
                    // below.
                    foreach (var grI in (_geometryFigures.Concat(_scantlingsFigures)).OfType<GrUVNode>())
                    {
                        if ((grI.Node?.ParentPanel)?.GetAncestor<PlateSeam>() == null)
                        {
                            if ((grI.Node?.ParentPanel)?.GetAncestor<Stiffener>() == null)
                            {
                                UpdateVisibility(entry, (IFigure)grI);
                                if (!entry.Visible)
                                {
                                    if (grI.NodeLabel != null)
                                        grI.NodeLabel.Visible = entry.Visible;
                                    if (grI.Visible)
                                        grI.RecalculateAndUpdateVisual();
                                }
                            }
                        }
                    }
                    // After the node figures are toggled, a visible entry either shows labels for
                    // the current selection or hides them all, depending on the label mode; a
                    // hidden entry changes no further labels.
                    if (entry.Visible && LabelVisisbilityHelper.IsVisible(entry.LabelVisisbilityMode))
                    {
                        DisplayNodes(_drawing, currentSelectedObject);
                    }
                    else if (entry.Visible && !LabelVisisbilityHelper.IsVisible(entry.LabelVisisbilityMode))
                    {
                        DisplayNodesForNoSelection(_drawing);
                    }

                    break;

                case SelectionFilterEnum.Plate:
                    foreach (var grI in _scantlingsFigures.OfType<GrPlateProfile>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    break;

                case SelectionFilterEnum.Stiffener:
                    foreach (var grI in _scantlingsFigures.OfType<GrStiffener2D>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    break;

                case SelectionFilterEnum.TrvStiffener:
                    // Entries are cloned before being passed or changed so the shared entry in the
                    // filter context is not altered.
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvStiffener>()) // for stiffeners
                    {
                        UpdateVisibilityGrTrvStiffener_ConsdieringShowSpanMode(ViewFilterEntry.Clone(entry), grI);
                    }

                    // Span figures are shown and selectable only when the filter allows it and the
                    // static ShowSpans flag is on, and they are always forced to recalculate.
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvStiffenerSpan>()) // for stiffeners
                    {
                        var tmpEntry = ViewFilterEntry.Clone(entry);
                        tmpEntry.Visible = tmpEntry.Visible && TrvStiffener2DIntersect.ShowSpans;
                        tmpEntry.Selectable = tmpEntry.Selectable && TrvStiffener2DIntersect.ShowSpans;
                        UpdateVisibility(tmpEntry, grI, true);
                    }

                    break;

                case SelectionFilterEnum.CutOut:
                    foreach (var grI in _scantlingsFigures.OfType<GrCutOut2D>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    break;

                case SelectionFilterEnum.Segment:
                    // Segments in both lists follow the entry; plain polylines and Béziers in the
                    // geometry list follow it too, except segments, profile-plot rectangles and
                    // GrPolyLine figures.
                    foreach (var grI in (_geometryFigures.Concat(_scantlingsFigures)).OfType<IGrUVSegment>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    foreach (var grI in _geometryFigures.OfType<Polyline>())
                    {
                        if (!(grI is IGrUVSegment) && !(grI is GrProfilePlotRectangle) && !(grI is GrPolyLine))
                        {
                            UpdateVisibility(entry, grI);
                        }
                    }

                    foreach (var grI in _geometryFigures.OfType<Bezier>())
                    {
                        if (!(grI is IGrUVSegment))
                        {
                            UpdateVisibility(entry, grI);
                        }
                    }

                    //Don't update polyline and Bezier figures, so they are not highlighted on hover.
                    foreach (var grI in _scantlingsFigures.OfType<CustomScantlingsPolyline>())
                    {
                        grI.Visible = false;
                    }

                    foreach (var grI in _scantlingsFigures.OfType<CustomScantlingsBezier>())
                    {
                        grI.Visible = false;
                    }

                    break;

                case SelectionFilterEnum.Compartment:
                    foreach (var grI in _compartmentsFigures)
                    {
                        UpdateVisibility(entry, grI);
                    }

                    break;

                case SelectionFilterEnum.GirderLike:
                    // Only polylines tagged with a general panel whose node surface is a girder or
                    // stringer web, a flange, or a long girder belong to this category.
                    foreach (var grI in _geometryFigures.OfType<Polyline>())
                    {
                        var panel = grI.Tag as GeneralPanel;
                        if (panel != null)
                        {
                            var webPanel = panel.NodeSurface as GirderStringerWebPanel;
                            var flangePanel = panel.NodeSurface as GirderStringerFlangePanel;
                            var longGirder = panel.NodeSurface as LongGirder3D;

                            if (webPanel != null || flangePanel != null || longGirder != null)
                            {
                                UpdateVisibility(entry, (IFigure)grI);
                            }
                        }
                    }

                    break;

                case SelectionFilterEnum.Epp:
                    foreach (var grI in _scantlingsFigures.OfType<GrEppPlateIntersection2D>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    break;

                case SelectionFilterEnum.Result:
                    // Results are not ordinary figures; both plot handlers switch their own output
                    // on or off.
                    _profilePlotHandler.SetVisibility(entry.Visible);
                    _colorPlotHandler.SetResultVisibility(entry.Visible);
                    break;

                case SelectionFilterEnum.VerifyModel:
                    // The colour-plot handler receives both figure lists because verify-model
                    // colouring spans geometry and scantlings figures.
                    _colorPlotHandler.SetVerifyModelVisibility(entry.Visible, _scantlingsFigures, _geometryFigures);
                    break;

                case SelectionFilterEnum.TrvBulkPlate:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvPlate>())
                    {
                        UpdateVisibility(entry, grI);
                    }

                    break;

                case SelectionFilterEnum.TrvBulkPlateSeam:
                    foreach (var grI in _scantlingsFigures.OfType<GrPlateSeam>())
                    {
                        UpdateVisibility(entry, grI);
                        // Seam symbols follow the seam figure's resulting visibility.
                        grI.UpdateSymbolVisibility(grI.Visible);
                    }

                    // Nodes under a plate seam are handled here, with the same label hiding as in
                    // the node case.
                    foreach (var grI in _scantlingsFigures.OfType<GrUVNode>().Where(c => c.Node?.ParentPanel?.GetAncestor<PlateSeam>() != null))
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                        if (!entry.Visible)
                        {
                            if (grI.NodeLabel != null)
                                grI.NodeLabel.Visible = entry.Visible;
                            if (grI.Visible)
                                grI.RecalculateAndUpdateVisual();
                        }
                    }

                    break;

                case SelectionFilterEnum.TrvSurfaceGeometry:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvSurfaceGeometry>())
                    {
                        UpdateVisibility(entry, grI, true);
                    }

                    break;

                case SelectionFilterEnum.TrvSurfaceScantlings:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvSurfaceScantlings>())
                    {
                        UpdateVisibility(entry, grI, true);
                    }

                    break;

                case SelectionFilterEnum.TrvBulkPlateStiffener:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvPlateStiffener>())
                    {
                        var tmpEntry = ViewFilterEntry.Clone(entry);
                        // Stiffeners and their spans are mutually exclusive: stiffeners appear
                        // only while ShowSpans is off and spans only while it is on, each also
                        // limited by the entry.
                        tmpEntry.Visible = tmpEntry.Visible && !TrvPlateStiffener2DIntersect.ShowSpans;
                        tmpEntry.Selectable = tmpEntry.Selectable && !TrvPlateStiffener2DIntersect.ShowSpans;
                        UpdateVisibility(tmpEntry, grI, true);
                    }

                    foreach (var grI in _scantlingsFigures.OfType<GrTrvPlateStiffenerSpan>())
                    {
                        var tmpEntry = ViewFilterEntry.Clone(entry);
                        tmpEntry.Visible = tmpEntry.Visible && TrvPlateStiffener2DIntersect.ShowSpans;
                        tmpEntry.Selectable = tmpEntry.Selectable && TrvPlateStiffener2DIntersect.ShowSpans;
                        UpdateVisibility(tmpEntry, grI, true);
                    }

                    // Nodes under a stiffener follow this category, with the same label hiding as
                    // in the node case.
                    foreach (var grI in _scantlingsFigures.OfType<GrUVNode>().Where(c => c.Node.GetAncestor<Stiffener>() != null))
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                        if (!entry.Visible)
                        {
                            if (grI.NodeLabel != null)
                                grI.NodeLabel.Visible = entry.Visible;
                            if (grI.Visible)
                                grI.RecalculateAndUpdateVisual();
                        }
                    }

                    break;

                case SelectionFilterEnum.TrvBulkEpp:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvEppPlateIntersection>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    break;

                case SelectionFilterEnum.Connections:
                    foreach (var grI in _scantlingsFigures.OfType<GrConnection>())
                    {
                        UpdateVisibility(entry, grI);
                    }

                    break;

                case SelectionFilterEnum.PlateCellStiffenerSpanPlateIntersection:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvPlateStiffenerSpanPlateIntersection>())
                    {
                        UpdateVisibility(entry, (IFigure)grI);
                    }

                    break;

                case SelectionFilterEnum.PlateStiffenerSpanPlateIntersection:
                    foreach (var grI in _scantlingsFigures.OfType<GrTrvStiffenerSpanPlateIntersection>())
                    {
                        UpdateVisibility(entry, (IFigure)grI, true);
                    }

                    break;
            }
        }

        /// <summary>
        /// Public single-entry path: always rebuilds the lists, then reapplies the current view
        /// case's colour coding unless the entry is Result or VerifyModel, which the plot handlers
        /// handle directly.
        /// </summary>
        public void UpdateVisibility(ViewFilterEntry entry, object currentSelectedObject)
        {
            UpdateVisibility(entry, currentSelectedObject, true);
            if (entry.ItemType != SelectionFilterEnum.Result && entry.ItemType != SelectionFilterEnum.VerifyModel)
            {
                ReApplyColorCoding(_editorViewModel.CurrentViewCase);
            }
        }

        /// <summary>
        /// Changes visibility only when it differs from the entry or when forced, and recalculates
        /// only figures that end up visible; label visibility is updated every time, becoming
        /// Invisible for hidden figures.
        /// </summary>
        private static void UpdateVisibility(ViewFilterEntry entry, IFigure figure, bool force = false)
        {
            if (figure.Visible != entry.Visible || force)
            {
                figure.Visible = entry.Visible;
                if (figure.Visible)
                    figure.RecalculateAndUpdateVisual();
            }

            (figure as ILabelDisplay)?.UpdateLabelVisibility(!figure.Visible
                ? LabelVisisbilityMode.Invisible
                : entry.LabelVisisbilityMode);
        }

        /// <summary>
        /// The figure's own span mode decides its final visibility, so the label mode is applied
        /// only after that decision.
        /// </summary>
        private static void UpdateVisibilityGrTrvStiffener_ConsdieringShowSpanMode(ViewFilterEntry entry, GrTrvStiffener figure)
        {
            var visible = entry.Visible;
            // The label visibility is governed outside, should not depend on other visibility. Except stiffener beeing invisible.
            figure.SetVisibility_ConsideringShowSpanMode(visible);
            if (figure.Visible)
                figure.RecalculateAndUpdateVisual();

            figure.UpdateLabelVisibility(!figure.Visible ? LabelVisisbilityMode.Invisible : entry.LabelVisisbilityMode);
        }

        /// <summary>
        /// Rebuilds all three lists from the figures currently on the drawing; figures held only in
        /// the old lists are dropped, and false is returned, leaving the lists unchanged, when no
        /// drawing is open.
        /// </summary>
        private bool TryUpdateFigures()
        {
            if (_drawing == null)
                return false;

            _geometryFigures = new List<IFigure>();
            // Node figures are split by their parent panel: panels with a node surface go to
            // geometry and panels without one go to scantlings; nodes with no node or no parent
            // panel go to neither.
            _geometryFigures.AddRange(_drawing.Figures.OfType<GrUVNode>().Where(n => n.Node?.ParentPanel?.NodeSurface != null));
            _geometryFigures.AddRange(_drawing.Figures.OfType<IGrUVSegment>());
            _geometryFigures.AddRange(_drawing.Figures.OfType<Polyline>().Where(IsNotSegmentOrCustomScantlingsOrLabelPolyline));
            _geometryFigures.AddRange(_drawing.Figures.OfType<Bezier>().Where(IsNotSegmentOrCustomScantlingsOrLabelPolyline));
            _geometryFigures.AddRange(_drawing.Figures.OfType<GrSymbolBase>());
            _geometryFigures.AddRange(_drawing.Figures.OfType<IGrGraphicsTrackableCurve>());
            // GrTrvSurface figures are put in both lists.
            _geometryFigures.AddRange(_drawing.Figures.OfType<GrTrvSurface>());

            _scantlingsFigures = new List<IFigure>();
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrUVNode>().Where(n => n.Node?.ParentPanel != null && n.Node.ParentPanel.NodeSurface == null));
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<CustomScantlingsPolyline>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<CustomScantlingsBezier>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrPlateProfile>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrStiffener2D>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvStiffener>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvStiffenerSpan>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrPlateSeam>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrCutOut2D>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrEppPlateIntersection2D>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<DynamicGeometry.Label>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<DynamicGeometry.Polygon>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvPlate>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvSurface>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvPlateStiffener>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvPlateStiffenerSpan>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrConnection>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvPlateStiffenerSpanPlateIntersection>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvStiffenerSpanPlateIntersection>());
            _scantlingsFigures.AddRange(_drawing.Figures.OfType<GrTrvEppPlateIntersection>());

            _compartmentsFigures = _drawing.Figures.OfType<GrCell2D>().ToList<IFigure>();

            return true;
        }

        /// <summary>
        /// Keeps the geometry list free of segments, which are added separately, and of custom
        /// scantlings and label polylines.
        /// </summary>
        private static bool IsNotSegmentOrCustomScantlingsOrLabelPolyline(IFigure f)
        {
            return !(f is IGrUVSegment) && !(f is CustomScantlingsPolyline) && !(f is LabelPolyline);
        }

        /// <summary>
        /// Gathers input for the curve deserializer from the cross-section projections: node lists
        /// of panels drawn through nodes, transformed panels as mirrored panels, and reference
        /// curves.
        /// </summary>
        private static void HandleCurvesAndNodesForDrawIntersection(List<GeometryConceptIntersection2D> crossSectionProjections, out bool flipX,
            List<List<UVNode>> uvNodesListList, List<IGeneralPanel> mirroredPanels, List<GraphicsTrackableCurve> referenceCurves)
        {
            // flipX starts true and becomes false as soon as any projection is not along X; for
            // example projections along X and Z give false. A null list leaves it true and the
            // lists untouched.
            flipX = true;
            if (crossSectionProjections != null)
            {
                foreach (var intersection in crossSectionProjections)
                {
                    var projection = intersection.Projection;
                    if (projection != null && !projection.Projection.IsX())
                    {
                        flipX = false;
                    }
                    if (intersection.GeneralPanelIntersections.Count > 0)
                    {
                        foreach (var panel in intersection.GeneralPanelIntersections)
                        {
                            // A panel drawn through nodes contributes its UVNode points; otherwise
                            // a transformed panel is recorded as mirrored, and any other panel
                            // contributes nothing here.
                            if (panel.UseNodesIn2DGraphics())
                            {
                                uvNodesListList.Add(panel.Point2Ds.OfType<UVNode>().ToList());
                            }
                            else if (panel.GeneralPanel is GeneralPanelTransformed)
                            {
                                mirroredPanels.Add(panel.GeneralPanel);
                            }
                        }
                    }

                    if (intersection.ReferenceCurves?.Count > 0)
                    {
                        referenceCurves.AddRange(intersection.ReferenceCurves);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the drawing grid from frame tables using the first cross-section projection and its
        /// projection value, or else the first scantlings projection; with neither, the grid is
        /// left as it is.
        /// </summary>
        private void HandleGridForDrawIntersection(IReadOnlyList<GeometryConceptIntersection2D> crossSectionProjections,
            IReadOnlyList<Projection2D> scantlingsProjections, Drawing drawing, PluginWorkspace workspace)
        {
            if (crossSectionProjections != null && crossSectionProjections.Count > 0)
            {
                var intersection = crossSectionProjections[0];
                GridManager.SetDrawingGridFromFrameTables(workspace, drawing, intersection.Projection, intersection.ProjectionValue);
            }
            else if (scantlingsProjections != null && scantlingsProjections.Count > 0)
            {
                GridManager.SetDrawingGridFromFrameTables(workspace, drawing, scantlingsProjections[0]);
            }
        }

        /// <summary>
        /// Loads attachment images on a worker thread and adds their figures only if the current 2D
        /// item is still the same once loading finishes, so switching items meanwhile discards the
        /// result.
        /// </summary>
        private async void HandleBitmapsForDrawIntersection(Drawing drawing, List<MappedBitmap> attachments)
        {
            if (attachments != null && attachments.Count > 0)
            {
                IWorkspaceItem currentItemBeforeTask = GetCurrentItem();
                List<BitmapImage> loadList = new List<BitmapImage>();
                // The loaded list matches the attachment order, so index i pairs each image with
                // its attachment below.
                await GetListOfLoadedAttachmentsAsync(attachments, loadList);
                if (currentItemBeforeTask == GetCurrentItem())
                {
                    for (int i = 0; i < loadList.Count; i++)
                    {
                        BitmapImage image = loadList[i];
                        MappedBitmap attachment = attachments[i];
                        // The two checks are independent: a vector image with a PDF canvas gets a
                        // vector figure, and a bitmap gets a bitmap figure with a select icon that
                        // depends on it.
                        if (attachment.IsVectorImage() && attachment.PDFCanvas != null)
                        {
                            var element = new GrVectorImage2D(drawing, attachment.PDFCanvas, attachment.Map, true);
                            Actions.AddFigureAndDependencies(drawing, element);
                        }

                        if (attachment.IsBitmap())
                        {
                            var element = new GrBitmap(image, attachment.Map);
                            var element2 = new GrBitmapSelectIcon();
                            element2.Dependencies.Add(element);
                            Actions.AddFigureAndDependencies(drawing, element2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills loadList on the thread pool in attachment order; the returned 0 carries no
        /// information, and results come back only through loadList.
        /// </summary>
        private Task<int> GetListOfLoadedAttachmentsAsync(List<MappedBitmap> attachments, List<BitmapImage> loadList)
        {
            return Task.Run(() =>
            {
                loadList.AddRange(attachments.Select(att => GrBitmap.CreateBitmapImage(att.ImageStream)));
                return 0;
            });
        }

        /// <summary>
        /// Marks a single node figure, or unmarks every marked node on the drawing; in both cases
        /// the message's node must have a figure, otherwise nothing happens.
        /// </summary>
        private void NodeMarkModeChanged(NodeMarkModeChanged message)
        {
            if (message?.Node is UVNode node)
            {
                var grNode = _drawing.Figures.OfType<GrUVNode>().FirstOrDefault(g => g.Node == node);
                if (grNode == null)
                    return;
                switch (message.Mode)
                {
                    case NodeMarkMode.Mark:
                        grNode.MarkNode();
                        break;
                    case NodeMarkMode.Unmark:
                        // Unmark All
                        foreach (var n in _drawing.Figures.OfType<GrUVNode>().Where(n => n.CurrentlyMarked))
                        {
                            n.UnmarkNode();
                        }

                        break;
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Sizes the verify-model legend from the canvas height when a canvas exists, then hands
        /// both figure lists and the message to the colour-plot handler.
        /// </summary>
        private void UpdateColorPlotAndLegend(ColorPlotDataChanged colorPlotDataChanged)
        {
            if (_drawing?.Canvas != null)
                _colorPlotLegendViewModel.LegendVerifyModelVM.SetMaxHeightFromWindow(_drawing.Canvas.ActualHeight);
            _colorPlotHandler.UpdateData(_scantlingsFigures, _geometryFigures, colorPlotDataChanged);
        }

        /// <summary>
        /// Reapplies the coding cached for a view mode; modes with no cached coding are left
        /// untouched.
        /// </summary>
        private void OnColorPlotDataChanged(PanelViewModeEnum newViewMode)
        {
            var colorCoding = GetColorCoding(newViewMode);
            if (colorCoding != null)
                OnColorPlotDataChanged(colorCoding, newViewMode);
        }

        /// <summary>
        /// Messages from the aggregator are applied against the editor's current view case.
        /// </summary>
        private void OnColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged)
        {
            OnColorPlotDataChanged(colorPlotDataChanged, CurrentSelectedMode);
        }

        /// <summary>
        /// Routes a colour-coding change: result codings plot only in Results mode; stress,
        /// buckling and minimum-thickness codings received outside Results are only stored for
        /// Results; all others plot now and are stored for the current mode.
        /// </summary>
        private void OnColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged, PanelViewModeEnum viewMode)
        {
            try
            {
                if (colorPlotDataChanged.ElementColorCase == ElementColorCase.Results) // The result viewmode has changed
                {
                    if (viewMode == PanelViewModeEnum.Results)
                    {
                        UpdateColorPlotAndLegend(colorPlotDataChanged);
                    }

                    // Storing null for Results records the default Results coding whether or not
                    // it was plotted.
                    StoreViewCaseDependentSettings(PanelViewModeEnum.Results, null);
                }
                else if (viewMode != PanelViewModeEnum.Results &&
                    (colorPlotDataChanged.ElementColorCase == ElementColorCase.Stress ||
                     colorPlotDataChanged.ElementColorCase == ElementColorCase.Buckling ||
                     colorPlotDataChanged.ElementColorCase == ElementColorCase.MinimumPlateThickness))
                {
                    // Detailed and non-detailed result codings may be stored or ignored depending
                    // on which result filters the stored Results settings show.
                    if (!IgnoreResultColorPlotDataChanged(colorPlotDataChanged))
                        StoreViewCaseDependentSettings(PanelViewModeEnum.Results, colorPlotDataChanged);
                }
                else
                {
                    UpdateColorPlotAndLegend(colorPlotDataChanged);
                    // A Default verification case is stored as null, which records the plain
                    // default coding for that mode instead of the message.
                    StoreViewCaseDependentSettings(
                        viewMode,
                        colorPlotDataChanged.VerificationColorCase == VerificationColorCase.Default ? null : colorPlotDataChanged); // Not store color codes reset by load
                }
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to update color plot. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// A change to the reversed setting needs a full replot; any other legend change only
        /// updates highlighting.
        /// </summary>
        private void OnColorPlotLegendChanged(ColorPlotLegendChanged colorPlotHighlightChanged)
        {
            try
            {
                if (colorPlotHighlightChanged.IsReversedChanged())
                {
                    _colorPlotHandler.PlotData();
                }
                else
                {
                    _colorPlotHandler.PerformHighLighting(colorPlotHighlightChanged.HighlightColor, colorPlotHighlightChanged.IsEnabled);
                }
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to update color plot. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Queued at background priority so the zoom runs after higher-priority dispatcher work
        /// already pending.
        /// </summary>
        private void OnGwrnReportPlotZoomToFit(GwrnReportPlotZoomToFit gwrnReportPlotZoomToFit)
        {
            _dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => { _drawing.CoordinateSystem.ZoomExtend(true, 22d, 22d); }));
        }

        /// <summary>
        /// For verify-model colouring the legend's height limit is refreshed from the canvas before
        /// replotting; the replot itself happens for every colour case.
        /// </summary>
        private void OnUpdateResult2DLegend(UpdateResult2DLegend obj)
        {
            try
            {
                if (obj.CurrentElementColorCase == ElementColorCase.VerifyModel)
                {
                    if (_drawing != null)
                        _colorPlotLegendViewModel.LegendVerifyModelVM.SetMaxHeightFromWindow(_drawing.Canvas.ActualHeight);
                }

                _colorPlotHandler.PlotData();
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to update 2D legend. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Takes all three flags from the message's drawing and applies them together; ignored when
        /// no dimension lines exist.
        /// </summary>
        private void OnShowWaterLinesCommand(ShowWaterLinesCommand obj)
        {
            if (_dimensionLines == null)
                return;
            try
            {
                SetWaterLineVisibility(obj.Drawing.WaterLinesVisible, obj.Drawing.IceWaterLinesVisible, obj.Drawing.IceRegionsVisible);
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Could not toggle water lines visibility. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Same handling as for water lines, since ice lines share the same three flags.
        /// </summary>
        private void OnShowIceLinesCommand(ShowIceLinesCommand obj)
        {
            if (_dimensionLines == null)
                return;
            try
            {
                SetWaterLineVisibility(obj.Drawing.WaterLinesVisible, obj.Drawing.IceWaterLinesVisible, obj.Drawing.IceRegionsVisible);
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Could not toggle water lines visibility. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Hides all three line groups and reports their previous state so the caller can restore
        /// it with SetWaterLineVisibility; without dimension lines every state is reported as
        /// false.
        /// </summary>
        public void HideWaterLines(out bool wasWaterLinesVisible, out bool wasIceWaterLinesVisible, out bool wasIceRegionsVisible)
        {
            if (_dimensionLines == null)
            {
                wasWaterLinesVisible = wasIceWaterLinesVisible = wasIceRegionsVisible = false;
                return;
            }

            wasWaterLinesVisible = _dimensionLines.GeneralVisible;
            wasIceWaterLinesVisible = _dimensionLines.IceVisible;
            wasIceRegionsVisible = _dimensionLines.IceRegionsVisible;

            SetWaterLineVisibility(false, false, false);
        }

        /// <summary>
        /// Mixed waterlines are recomputed from the new flags before visuals are refreshed, so the
        /// redraw sees the updated set.
        /// </summary>
        public void SetWaterLineVisibility(bool waterLinesVisible, bool iceWaterLinesVisible, bool iceRegionsVisible)
        {
            if (_dimensionLines == null)
                return;

            _dimensionLines.GeneralVisible = waterLinesVisible;
            _dimensionLines.IceVisible = iceWaterLinesVisible;
            _dimensionLines.IceRegionsVisible = iceRegionsVisible;

            _dimensionLines.UpdateMixedWaterlines();
            _dimensionLines.UpdateVisuals();
        }

        /// <summary>
        /// Replots only when the legend reports that its height limit actually changed.
        /// </summary>
        private void Drawing_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            try
            {
                if (_colorPlotLegendViewModel.LegendVerifyModelVM.SetMaxHeightFromWindow(_drawing.Canvas.ActualHeight))
                {
                    _colorPlotHandler.PlotData();
                }
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Fail to update 2D legend. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Null when no drawing or behavior is set.
        /// </summary>
        public ISnapableFigure SnappedFigure
        {
            get { return _drawing?.Behavior?.SnappedFigure; }
        }

        /// <summary>
        /// Applies only to plate profile figures currently in the scantlings list.
        /// </summary>
        public void UpdatePlateIsFilled(bool isFilled)
        {
            foreach (var scantlingsFigure in _scantlingsFigures.OfType<GrPlateProfile>())
            {
                scantlingsFigure.IsFilled = isFilled;
            }
        }

        /// <summary>
        /// Turns span display off so stiffeners rather than spans show, refreshes EPP and span
        /// results, and switches to the Results view; failures are logged as warnings.
        /// </summary>
        private void OnCrossSectionAnalysisCompleted(CrossSectionAnalysisCompleted crossSectionAnalysisCompleted)
        {
            try
            {
                TrvStiffener2DIntersect.ShowSpans = false;
                UpdateEppsAndVisibility();
                UpdateTrvSpanResultsAndVisibility_TrvStiffOnCrossSection();
                SwitchToResultViewCase();
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Warning("EPP graphics", ex.Message, ex);
            }
        }

        /// <summary>
        /// Bulkhead counterpart: turns plate-stiffener span display off, refreshes transverse EPPs
        /// and span results, then switches to Results.
        /// </summary>
        private void OnTrvBulkheadAnalysisCompleted(TrvBulkheadAnalysisCompleted trvBulkheadAnalysisCompleted)
        {
            try
            {
                TrvPlateStiffener2DIntersect.ShowSpans = false;
                UpdateTrvEppsAndVisibility();
                UpdateTrvSpanResultsAndVisibility();
                SwitchToResultViewCase();
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Warning("EPP graphics", ex.Message, ex);
            }
        }

        /// <summary>
        /// Rebuilds EPP figures with false as the last argument, whereas the transverse variant
        /// passes true; filter visibility is applied only when the Epp entry exists and is visible.
        /// </summary>
        private void UpdateEppsAndVisibility()
        {
            _scantlingsDeserializer.UpdateEpps(_drawing, _scantlingsFigures, false);
            var eppVisEntry = _workspace?.FilterContext.Get(SelectionFilterEnum.Epp);
            if (eppVisEntry != null && eppVisEntry.Visible)
            {
                foreach (var fig in _scantlingsFigures.OfType<GrEppPlateIntersection2D>())
                {
                    UpdateVisibility(eppVisEntry, fig);
                }
            }
        }

        /// <summary>
        /// Applies the TrvBulkEpp entry whenever it exists, so transverse EPP figures are hidden as
        /// well as shown by it.
        /// </summary>
        private void UpdateTrvEppsAndVisibility()
        {
            _scantlingsDeserializer.UpdateEpps(_drawing, _scantlingsFigures, true);
            var eppVisEntry = _workspace?.FilterContext.Get(SelectionFilterEnum.TrvBulkEpp);
            if (eppVisEntry != null)
            {
                foreach (var fig in _scantlingsFigures.OfType<GrTrvEppPlateIntersection>())
                {
                    UpdateVisibility(eppVisEntry, fig);
                }
            }
        }

        /// <summary>
        /// Both span-result methods make the same deserializer call and differ only in the filter
        /// category and figure type they apply visibility to.
        /// </summary>
        private void UpdateTrvSpanResultsAndVisibility()
        {
            _scantlingsDeserializer.UpdateStiffenerSpanResults(_drawing, _scantlingsFigures, true);
            var eppVisEntry = _workspace?.FilterContext.Get(SelectionFilterEnum.PlateCellStiffenerSpanPlateIntersection);
            if (eppVisEntry != null)
            {
                foreach (var fig in _scantlingsFigures.OfType<GrTrvPlateStiffenerSpanPlateIntersection>())
                {
                    UpdateVisibility(eppVisEntry, fig);
                }
            }
        }

        private void UpdateTrvSpanResultsAndVisibility_TrvStiffOnCrossSection()
        {
            _scantlingsDeserializer.UpdateStiffenerSpanResults(_drawing, _scantlingsFigures, true);
            var eppVisEntry = _workspace?.FilterContext.Get(SelectionFilterEnum.PlateStiffenerSpanPlateIntersection);
            if (eppVisEntry != null)
            {
                foreach (var fig in _scantlingsFigures.OfType<GrTrvStiffenerSpanPlateIntersection>())
                {
                    UpdateVisibility(eppVisEntry, fig);
                }
            }
        }

        /// <summary>
        /// Saves the current mode's filter entries on the model view before switching, so they can
        /// be restored later; nothing happens without a workspace or when Results is already
        /// active.
        /// </summary>
        private void SwitchToResultViewCase()
        {
            if (_workspace == null || CurrentSelectedMode == PanelViewModeEnum.Results)
                return;
            StoreViewCaseFilterSettings(GetCurrentItem(), CurrentSelectedMode, CurrentViewFilterEntries);
            _editorViewModel.SetNewViewCase(PanelViewModeEnum.Results);
        }

        private PanelViewModeEnum CurrentSelectedMode
        {
            get { return _editorViewModel.CurrentViewCase; }
        }

        private List<ViewFilterEntry> CurrentViewFilterEntries
        {
            get { return _workspace?.FilterContext?.Entries; }
        }

        /// <summary>
        /// Holds the colour coding last applied for one view mode; the cache keeps one instance per
        /// view mode.
        /// </summary>
        private class SettingsForViewCase2d
        {
            public ColorPlotDataChanged AppliedColorCoding;
        }

        #region Settings logic

        /// <summary>
        /// Copies the cached colour codings to the item's model view, records the selected 2D mode,
        /// and stores the current filter entries for it; items without a model view are ignored.
        /// </summary>
        public void StoreSettings(object currentItem, PanelViewModeEnum currentSelectedMode)
        {
            var modelView = GetModelView(currentItem);
            if (modelView != null)
            {
                StoreSettingsForAllViewCases(currentItem);
                modelView.SelectedPanelViewMode2d = currentSelectedMode;
                modelView.StoreSettingsForSelectedViewCase2d(currentSelectedMode, CurrentViewFilterEntries);
            }
        }

        /// <summary>
        /// Loads the cached colour codings from the item's model view; then it either restores the
        /// selected mode's filters and colouring and returns true, or rebuilds the filter context
        /// for the current mode and returns false.
        /// </summary>
        private bool RestoreSettings(IWorkspaceItem nextItem)
        {
            bool restored = false;
            if (nextItem != null)
            {
                var modelView = GetModelView(nextItem);
                if (modelView != null)
                {
                    RestoreSettingsForAllViewCases(nextItem);
                    if (modelView.SettingsForSelectedViewCaseAreStored2d(modelView.SelectedPanelViewMode2d))
                    {
                        modelView.RestoreSettingsForSelectedViewCase2d(modelView.SelectedPanelViewMode2d, out var viewFilterEntriesHaveBeenStored,
                            out var viewFilterEntries);
                        RestoreFilterSettings(viewFilterEntriesHaveBeenStored, viewFilterEntries, nextItem, modelView.SelectedPanelViewMode2d);
                        ReApplyColorCoding(modelView.SelectedPanelViewMode2d);
                        // Selectable modes are reset to the item's supported modes only on the
                        // restored path.
                        _workspace?.SelectionContext?.SetSelectableModes(nextItem.SupportedModes);
                        restored = true;
                    }
                    else
                    {
                        _workspace?.UpdateFilterContext(CurrentSelectedMode, nextItem);
                        PublishViewModeChanged(CurrentSelectedMode);
                    }
                }
            }
            return restored;
        }

        /// <summary>
        /// Resets the model view to default settings and always drops the in-memory cache, even
        /// when the item has no model view.
        /// </summary>
        public void ClearSettings(object currentItem)
        {
            var modelView = GetModelView(currentItem);
            if (modelView != null)
            {
                modelView.CreateDefaultSettingsForAllViewCase2d();
            }

            SettingsForAllViewCases = null;
        }

        /// <summary>
        /// Only items exposing a 3D model facade have a model view; any other object, or null,
        /// yields null.
        /// </summary>
        private static ModelView GetModelView(object workspaceItem)
        {
            var m3Df = workspaceItem as IModel3DFacade;
            return m3Df?.ViewContext?.GetCurrentModelView();
        }

        /// <summary>
        /// Switches stored settings to another view mode; returns false without changes for
        /// Default, for an unchanged mode, or without a model view. Otherwise colour coding is
        /// reapplied even if the filter restore reports false.
        /// </summary>
        public bool RestoreViewCaseSettingsAndReApplyColorCoding(IWorkspaceItem currentItem, PanelViewModeEnum currentPanelViewMode, PanelViewModeEnum nextPanelViewMode)
        {
            if (nextPanelViewMode == PanelViewModeEnum.Default || currentPanelViewMode == nextPanelViewMode)
                return false;
            var modelView = GetModelView(currentItem);
            if (modelView == null)
                return false;
            modelView.RestoreSettingsForSelectedViewCase2d(nextPanelViewMode, out var viewFilterEntriesHaveBeenStored,
                out var viewFilterEntries);
            var success = RestoreFilterSettings(viewFilterEntriesHaveBeenStored, viewFilterEntries, currentItem, nextPanelViewMode);
            ReApplyColorCoding(nextPanelViewMode);
            return success;
        }

        /// <summary>
        /// Default mode is never stored; items without a model view are ignored.
        /// </summary>
        public static void StoreViewCaseFilterSettings(object currentItem, PanelViewModeEnum currentPanelViewMode, List<ViewFilterEntry> currentFilterContext)
        {
            if (currentPanelViewMode == PanelViewModeEnum.Default)
                return;
            var modelView = GetModelView(currentItem);
            modelView?.StoreSettingsForSelectedViewCase2d(currentPanelViewMode, currentFilterContext);
        }

        /// <summary>
        /// Three outcomes: nothing stored rebuilds the filter context, notifies the view and
        /// returns false; stored non-empty entries replace the workspace entries, notify and return
        /// true; stored but empty entries return false with no notification.
        /// </summary>
        private bool RestoreFilterSettings(bool viewFilterEntriesHaveBeenStored, List<ViewFilterEntry> viewFilterEntries, IWorkspaceItem nextItem, PanelViewModeEnum nextPanelViewMode)
        {
            if (!viewFilterEntriesHaveBeenStored)
            {
                _workspace?.UpdateFilterContext(nextPanelViewMode, nextItem);
                PublishViewModeChanged(nextPanelViewMode);
                return false;
            }
            if (viewFilterEntries != null && viewFilterEntries.Count > 0)
            {
                // The replacement needs an existing entry list on the workspace; without one the
                // stored entries are not applied.
                if (CurrentViewFilterEntries == null)
                    return false;
                _workspace.FilterContext.Entries = viewFilterEntries;
                PublishViewModeChanged(nextPanelViewMode);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lets the editor view model update the selected view mode after settings change.
        /// </summary>
        private void PublishViewModeChanged(PanelViewModeEnum nextPanelViewMode)
        {
            // Publish for view to set radio button etc.
            _editorViewModel.OnSettingsRestored(nextPanelViewMode);
        }

        /// <summary>
        /// Writes each cached coding to the model view, using list position i as the view mode,
        /// which matches the cache being built with one entry per enum value in order.
        /// </summary>
        private void StoreSettingsForAllViewCases(object currentItem)
        {
            var modelView = GetModelView(currentItem);
            if (modelView == null)
                return;
            if (SettingsForAllViewCases == null)
                return;
            for (int i = 0; i < SettingsForAllViewCases.Count; i++)
            {
                modelView.StoreSettingsForViewCase2d((PanelViewModeEnum)i, SettingsForAllViewCases[i].AppliedColorCoding);
            }
        }

        /// <summary>
        /// Walks every view mode and copies into the cache only stored codings that are
        /// ColorPlotDataChanged messages; other stored values are skipped.
        /// </summary>
        private void RestoreSettingsForAllViewCases(object nextItem)
        {
            var modelView = GetModelView(nextItem);
            if (modelView?.SettingsForAllViewCases2d == null)
                return;
            object colorCoding = null;
            foreach (var value in Enum.GetValues(typeof(PanelViewModeEnum)))
            {
                modelView.RestoreSettingsForViewCase2d((PanelViewModeEnum)value, out colorCoding);
                if (colorCoding is ColorPlotDataChanged)
                {
                    StoreViewCaseDependentSettings((PanelViewModeEnum)value, (ColorPlotDataChanged)colorCoding);
                }
            }
        }

        /// <summary>
        /// Reapplies the coding cached for the given mode; nothing happens when none is cached.
        /// </summary>
        private void ReApplyColorCoding(PanelViewModeEnum newViewMode)
        {
            OnColorPlotDataChanged(newViewMode);
        }

        /// <summary>
        /// Indexed by the integer value of the view mode; null until the first store and after
        /// ClearSettings.
        /// </summary>
        private List<SettingsForViewCase2d> SettingsForAllViewCases { get; set; }

        /// <summary>
        /// Records the coding for a view mode in the cache, creating it with one empty entry per
        /// enum value on first use; Default mode is never stored.
        /// </summary>
        private void StoreViewCaseDependentSettings(PanelViewModeEnum panelViewMode, ColorPlotDataChanged colorPlotDataChanged)
        {
            if (panelViewMode == PanelViewModeEnum.Default)
                return;
            if (SettingsForAllViewCases == null)
            {
                SettingsForAllViewCases = new List<SettingsForViewCase2d>();
                foreach (var value in Enum.GetValues(typeof(PanelViewModeEnum)))
                {
                    SettingsForAllViewCases.Add(new SettingsForViewCase2d());
                }
            }

            // A null coding stores a default: ElementColorCase.Results for the Results mode,
            // ElementColor for every other mode.
            if (colorPlotDataChanged == null)
            {
                SettingsForAllViewCases[(int)panelViewMode].AppliedColorCoding = new ColorPlotDataChanged((Dictionary<Guid, double>)null)
                {
                    ElementColorCase = panelViewMode == PanelViewModeEnum.Results ? ElementColorCase.Results : ElementColorCase.ElementColor
                };
            }
            else
            {
                SettingsForAllViewCases[(int)panelViewMode].AppliedColorCoding = colorPlotDataChanged;
            }
        }

        /// <summary>
        /// Returns null when the cache does not exist or the mode's integer value is past its end.
        /// </summary>
        private ColorPlotDataChanged GetColorCoding(PanelViewModeEnum panelViewMode)
        {
            if (SettingsForAllViewCases == null)
                return null;
            var idx = (int)panelViewMode;
            if (SettingsForAllViewCases.Count <= idx)
                return null;
            return SettingsForAllViewCases[idx].AppliedColorCoding;
        }

        /// <summary>
        /// Decides whether a result coding received outside Results mode should not be stored; this
        /// applies only when Results settings are stored for the current item, and otherwise the
        /// answer is false.
        /// </summary>
        private bool IgnoreResultColorPlotDataChanged(ColorPlotDataChanged colorPlotDataChanged)
        {
            IWorkspaceItem currentItem = GetCurrentItem();
            if (currentItem != null)
            {
                ModelView currentModelView = GetModelView(currentItem);
                if (currentModelView != null && currentModelView.SettingsForSelectedViewCaseAreStored2d(PanelViewModeEnum.Results))
                {
                    List<ViewFilterEntry> resultViewSettings = currentModelView.SettingsForAllViewCases2d[(int)PanelViewModeEnum.Results].ViewFilterEntries;
                    // If the stored Results filters show any of the four detailed-result
                    // categories, non-detailed codings are ignored; otherwise detailed ones are.
                    // For example, with Epp visible, a non-detailed coding returns true and is not
                    // stored.
                    if (ViewFilterContext.Get(resultViewSettings, SelectionFilterEnum.Epp).Visible)
                        return !colorPlotDataChanged.IsDetailedResultPlot;
                    if (ViewFilterContext.Get(resultViewSettings, SelectionFilterEnum.TrvBulkEpp).Visible)
                        return !colorPlotDataChanged.IsDetailedResultPlot;
                    if (ViewFilterContext.Get(resultViewSettings, SelectionFilterEnum.PlateCellStiffenerSpanPlateIntersection).Visible)
                        return !colorPlotDataChanged.IsDetailedResultPlot;
                    if (ViewFilterContext.Get(resultViewSettings, SelectionFilterEnum.PlateStiffenerSpanPlateIntersection).Visible)
                        return !colorPlotDataChanged.IsDetailedResultPlot;
                    return colorPlotDataChanged.IsDetailedResultPlot;
                }
            }
            return false;
        }

        /// <summary>
        /// Null when no workspace is set, which callers treat as "no current item".
        /// </summary>
        private IWorkspaceItem GetCurrentItem()
        {
            return _workspace?.GetCurrentItem2d();
        }

        #endregion Settings logic
    }
}
