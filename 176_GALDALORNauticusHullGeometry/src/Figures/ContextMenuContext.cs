/*
 * Captures one right-click selection in a hull-geometry drawing and answers the questions that
 * context menu commands ask about it. The constructor checks its required arguments and stores the
 * workspace and drawing. It then sorts the clicked figures once into typed lists, and the
 * selection properties are computed from those lists each time they are read. Most "single" and
 * "multiple" predicates compare one typed list's count with the total figure count, so they hold
 * only when the whole selection is of that one kind. View mode and projection come from optional
 * providers, and two settable callbacks let the menu owner refresh the selection or move nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// Holds no reference to the figures beyond the lists below. The lists are filled only during
    /// construction and emptied by DeselectItems.
    /// </summary>
    public class ContextMenuContext
    {
        private readonly IViewCaseProvider _viewCaseProvider;
        private readonly IProjection2DProvider _projection2DProvider;
        /// <summary>
        /// Every figure passed in, in its original order. Its count is the denominator for the
        /// "only this kind selected" checks below.
        /// </summary>
        private readonly List<IFigure> _selectedFigures = new List<IFigure>();
        /// <summary>
        /// Holds the UVNode objects behind GrUVNode figures, not the figures themselves. A GrUVNode
        /// whose Node is null is left out.
        /// </summary>
        private readonly List<UVNode> _selectedNodes = new List<UVNode>();
        private readonly List<UVSegment> _selectedSegments = new List<UVSegment>();
        private readonly List<GraphicsTrackableCurve> _selectedReferenceCurves = new List<GraphicsTrackableCurve>();
        /// <summary>
        /// Exposed as a mutable list, unlike the other selections, so callers can change it
        /// directly. DeselectItems empties it.
        /// </summary>
        public List<GrCell2D> SelectedCompartments { get; } = new List<GrCell2D>();
        private readonly List<GrStiffener2D> _selectedStiffeners = new List<GrStiffener2D>();
        private readonly List<GrTrvStiffener> _selectedTrvStiffeners = new List<GrTrvStiffener>();
        private readonly List<GrTrvStiffenerSpan> _selectedTrvStiffenersSpan = new List<GrTrvStiffenerSpan>();
        private readonly List<GrTrvPlate> _selectedTrvPlates = new List<GrTrvPlate>();
        /// <summary>
        /// Can hold more entries than there are selected figures, because a GrTrvSurfaceScantlings
        /// figure contributes all of its siblings.
        /// </summary>
        private readonly List<GrTrvSurface> _selectedTrvSurfaces = new List<GrTrvSurface>();
        private readonly List<GrTrvPlateStiffener> _selectedTrvPlateStiffeners = new List<GrTrvPlateStiffener>();
        private readonly List<GrTrvPlateStiffenerSpan> _selectedTrvPlateStiffenersSpan = new List<GrTrvPlateStiffenerSpan>();
        private readonly List<GrConnection> _selectedConnections = new List<GrConnection>();
        private readonly List<IGrUVSegment> _selectedGrSegments = new List<IGrUVSegment>();
        private readonly List<GrPlateProfile> _selectedPlates = new List<GrPlateProfile>();
        private readonly List<GrPlateSeam> _selectedPlateSeams = new List<GrPlateSeam>();
        private readonly List<GrCutOut2D> _selectedCutOuts = new List<GrCutOut2D>();
        
        /// <summary>
        /// The figures, drawing and workspace arguments are required. The view-case provider,
        /// projection provider, undo/redo service and clicked compartment may be null, and every
        /// property that reads them copes with null.
        /// </summary>
        public ContextMenuContext(IEnumerable<IFigure> figures, IUndoRedoService undoRedoService, Drawing drawing, PluginWorkspace workspace, GrCell2D clickedCompartment, IViewCaseProvider viewCaseProvider, IProjection2DProvider projection2DProvider)
        {
            if (figures == null) throw new ArgumentNullException(nameof(figures));
            if (drawing == null) throw new ArgumentNullException(nameof(drawing));
            if (workspace == null) throw new ArgumentNullException(nameof(workspace));
            _viewCaseProvider = viewCaseProvider;
            _projection2DProvider = projection2DProvider;
            UndoRedoService = undoRedoService;
            Drawing = drawing;
            Workspace = workspace;
            // The first workspace child that implements IDeletable, or null when no child does.
            Deletable = Workspace.Children.FirstOrDefault(child => child is IDeletable) as IDeletable;
            // Starts as true and is switched off inside InitializeSelectedFigures only when at
            // least one figure was passed. An empty sequence therefore leaves NothingSelected
            // true.
            NothingSelected = true;
            InitializeSelectedFigures(figures);
            ClickedCompartment = clickedCompartment;
            // Both flags use exact category-string comparisons. A null CurrentItem gives null on
            // the left side, so both flags become false.
            IsTransverseBulkhead = Workspace.CurrentItem?.Category == "TransverseBulkheads";
            IsGeneralCrossSection = Workspace.CurrentItem?.Category == "GeneralCrossSections";
        }

        /// <summary>
        /// Falls back to the enum's default value when no view-case provider was given.
        /// </summary>
        public PanelViewModeEnum PanelViewMode => _viewCaseProvider?.ViewCase ?? default(PanelViewModeEnum);

        public Projection2D Projection2D => _projection2DProvider?.Projection2D;

        /// <summary>
        /// These comparisons on a nullable value are false when the provider is missing. Without a
        /// provider, no view mode counts as current.
        /// </summary>
        public bool IsCurrentViewModeCompartments => _viewCaseProvider?.ViewCase == PanelViewModeEnum.Compartments;

        public bool IsCurrentViewModeScantlings => _viewCaseProvider?.ViewCase == PanelViewModeEnum.Scantlings;

        public bool IsCurrentViewModeResults => _viewCaseProvider?.ViewCase == PanelViewModeEnum.Results;

        public IDeletable Deletable { get; }

        /// <summary>
        /// Sorts figures by runtime type. The type checks are independent rather than else-if, so a
        /// figure matching several types is added to every matching list.
        /// </summary>
        private void InitializeSelectedFigures(IEnumerable<IFigure> figures)
        {
            if (figures == null)
                return;

            // Copies the figures first, so the sequence is enumerated once and the Any and foreach
            // below work on the stored list.
            _selectedFigures.AddRange(figures);

            if (!_selectedFigures.Any())
                return;

            // Always sets false here, because the empty case already returned above.
            NothingSelected = !_selectedFigures.Any();

            foreach (var selectedFigure in _selectedFigures)
            {
                var contextCompartment = selectedFigure as GrCell2D;
                if (contextCompartment != null)
                {
                    SelectedCompartments.Add(contextCompartment);
                }
                var nodeFigure = selectedFigure as GrUVNode;
                if (nodeFigure?.Node != null)
                {
                    _selectedNodes.Add(nodeFigure.Node);
                }

                var stiffener = selectedFigure as GrStiffener2D;
                if (stiffener != null)
                {
                    _selectedStiffeners.Add(stiffener);
                }
             
                var trvStiffener = selectedFigure as GrTrvStiffener;
                if (trvStiffener != null)
                {
                    _selectedTrvStiffeners.Add(trvStiffener);
                }
                
                var trvStiffenerSpan = selectedFigure as GrTrvStiffenerSpan;
                if (trvStiffenerSpan != null)
                {
                    _selectedTrvStiffenersSpan.Add(trvStiffenerSpan);
                }
                
                var trvPlate = selectedFigure as GrTrvPlate;
                if (trvPlate != null)
                {
                    _selectedTrvPlates.Add(trvPlate);
                }           
                
                var trvSurfaceGeometry = selectedFigure as GrTrvSurfaceGeometry;
                if (trvSurfaceGeometry != null)
                {
                    _selectedTrvSurfaces.Add(trvSurfaceGeometry);
                }
                
                var trvSurfaceScantlings  = selectedFigure as GrTrvSurfaceScantlings;
                if (trvSurfaceScantlings != null)
                {
                    // Adds the whole sibling group instead of the clicked figure, so one click on
                    // a scantlings surface selects all related surfaces.
                    _selectedTrvSurfaces.AddRange(trvSurfaceScantlings.GetSiblings());
                }

                var trvPlateStiffener = selectedFigure as GrTrvPlateStiffener;
                if (trvPlateStiffener != null)
                {
                    _selectedTrvPlateStiffeners.Add(trvPlateStiffener);
                }

                var trvPlateStiffenerSpan = selectedFigure as GrTrvPlateStiffenerSpan;
                if (trvPlateStiffenerSpan != null)
                {
                    _selectedTrvPlateStiffenersSpan.Add(trvPlateStiffenerSpan);
                }

                var connection = selectedFigure as GrConnection;
                if (connection != null)
                {
                    _selectedConnections.Add(connection);
                }

                var plate = selectedFigure as GrPlateProfile;
                if (plate != null)
                {
                    _selectedPlates.Add(plate);
                }

                var plateSeam = selectedFigure as GrPlateSeam;
                if (plateSeam != null)
                {
                    _selectedPlateSeams.Add(plateSeam);
                }
                
                var cutOut2D = selectedFigure as GrCutOut2D;
                if (cutOut2D != null)
                {
                    _selectedCutOuts.Add(cutOut2D);
                }

                var grSegment = selectedFigure as IGrUVSegment;
                if (grSegment != null)
                {
                    // The segment and its graphics figure are stored in two parallel lists.
                    // SelectedSegments serves geometry checks and SelectedGrSegments returns the
                    // figures.
                    _selectedSegments.Add(grSegment.Segment);
                    _selectedGrSegments.Add(grSegment);
                }

                var grReferenceCurve = selectedFigure as IGrGraphicsTrackableCurveSegment;
                if (grReferenceCurve != null)
                {
                    // Stores the underlying reference curve rather than the clicked figure. The
                    // panel check in AreReferenceCurvesOnSamePanelSelected works on these curves.
                    _selectedReferenceCurves.Add(grReferenceCurve.ReferenceCurveFigure.ReferenceCurve);
                }
            }
        }

        public bool AreMultipleSegmentsSelected => _selectedSegments.Count > 1 && OnlyGeometrySelected;

        /// <summary>
        /// Compared with AreMultipleSegmentsSelected, this also requires every segment to have a 3D
        /// parent panel.
        /// </summary>
        public bool AreMultipleGeometrySegmentsSelected => _selectedSegments.Count > 1 && OnlyGeometrySelected && _selectedSegments.All(s => s.ParentPanel3D != null);

        /// <summary>
        /// Does not check OnlyGeometrySelected, so other figures may be selected too. A segment
        /// without a 3D parent panel does not count as outer shell.
        /// </summary>
        public bool AreSegmentsOuterShell => _selectedSegments.Count > 0 && _selectedSegments.All(s => s.ParentPanel3D != null && s.ParentPanel3D.IsOuterShell());

        /// <summary>
        /// Read-only view of the same list, so callers cannot change the selection except through
        /// DeselectItems.
        /// </summary>
        public IReadOnlyCollection<IFigure> SelectedFigures => _selectedFigures;

        /// <summary>
        /// True when every figure is a node or a segment. For example, 2 segments and 1 node out of
        /// 3 figures gives 2 + 1 = 3, which is true. Adding a plate makes 3 ≠ 4, which is false. An
        /// empty selection gives 0 == 0, which is true.
        /// </summary>
        private bool OnlyGeometrySelected => SelectedSegments.Count + SelectedNodes.Count == SelectedFigures.Count;

        public bool IsSingleNodeSelected => _selectedNodes.Count == 1 && OnlyGeometrySelected;

        public bool IsSingleGeometryNodeSelected => _selectedNodes.Count == 1 && OnlyGeometrySelected && _selectedNodes[0].ParentPanel3D != null;

        public bool AreMultipleNodesSelected => SelectedNodes.Count > 1 && OnlyGeometrySelected;

        public bool AreMultipleGeometryNodesSelected => SelectedNodes.Count > 1 && OnlyGeometrySelected && SelectedNodes.All(n => n.ParentPanel3D != null);

        /// <summary>
        /// Uses First, so it throws on an empty selection. Read it only after a check such as
        /// IsSingleNodeSelected has passed.
        /// </summary>
        public UVNode SelectedNode => _selectedNodes.First();

        public IReadOnlyCollection<UVNode> SelectedNodes => _selectedNodes;

        public IReadOnlyCollection<GrTrvSurface> SelectedTrvSurfaces => _selectedTrvSurfaces;

        /// <summary>
        /// Returns null when no surface is selected, unlike SelectedNode and SelectedSegment, which
        /// throw.
        /// </summary>
        public GrTrvSurface SelectedTrvSurface => _selectedTrvSurfaces.FirstOrDefault();

        public bool AreMultipleTrvSurfacesSelected => _selectedTrvSurfaces.Count > 1;

        public bool IsSingleTrvSurfacesSelected => _selectedTrvSurfaces.Count == 1;
        
        /// <summary>
        /// Beyond being the only geometry figure, the segment must have a start node whose parent
        /// panel lists this segment among its UVSegments. The &amp;&amp; chain stops before
        /// dereferencing a missing start node or panel.
        /// </summary>
        public bool IsSingleSegmentSelected => OnlyGeometrySelected && SelectedSegments.Count == 1 && SelectedSegment.StartNode.HasValue && SelectedSegment.StartNode.Value.ParentPanel != null && SelectedSegment.StartNode.Value.ParentPanel.UVSegments.Contains(SelectedSegment);

        /// <summary>
        /// The same test as IsSingleSegmentSelected, plus a 3D parent panel on the segment.
        /// </summary>
        public bool IsSingleGeometrySegmentSelected => OnlyGeometrySelected && SelectedSegments.Count == 1 && SelectedSegment.StartNode.HasValue && SelectedSegment.StartNode.Value.ParentPanel != null && SelectedSegment.StartNode.Value.ParentPanel.UVSegments.Contains(SelectedSegment) && SelectedSegment.ParentPanel3D != null;       
        
        /// <summary>
        /// Requires exactly one figure in total, and that figure must have produced a reference
        /// curve.
        /// </summary>
        public bool IsSingleGraphicsTrackableSegmentSelected => SelectedFigures.Count == 1 && SelectedReferenceCurves.Count == 1;
        
        /// <summary>
        /// The opening checks require cut-outs to be the whole selection. For example, 2 cut-outs
        /// plus 1 plate gives 2 ≠ 3, which is false.
        /// </summary>
        public bool AreMultipleOpeningsSelected => _selectedCutOuts != null && _selectedCutOuts.Count > 1 && SelectedFigures.Count == _selectedCutOuts.Count;

        public bool IsSingleOpeningSelected => _selectedCutOuts != null && _selectedCutOuts.Count == 1 && SelectedFigures.Count == _selectedCutOuts.Count;

        /// <summary>
        /// Unlike the two checks above, this ignores other selected figures. One simplified cut-out
        /// anywhere in a mixed selection is enough.
        /// </summary>
        public bool IsAnySimplifiedOpeningsSelected => _selectedCutOuts != null && _selectedCutOuts.Any(b => b.IsSimplified());

        public UVSegment SelectedSegment => _selectedSegments.First();

        public GraphicsTrackableCurve SelectedGraphicsTrackableCurve => _selectedReferenceCurves.First();

        public IReadOnlyCollection<UVSegment> SelectedSegments => _selectedSegments;

        public IReadOnlyCollection<IFigure> SelectedGrSegments => _selectedGrSegments;

        public IReadOnlyCollection<GraphicsTrackableCurve> SelectedReferenceCurves => _selectedReferenceCurves;

        /// <summary>
        /// The is-var pattern always matches, so surface is the first curve's panel and may be
        /// null. Every curve must share that panel. Beyond that, either the figures are exactly the
        /// curves, or every figure is a FigureBase whose Tag resolves to the same panel.
        /// </summary>
        public bool AreReferenceCurvesOnSamePanelSelected => SelectedReferenceCurves.Count > 1 && GetGeneralPanelTag(SelectedReferenceCurves.First().TagForGraphicModel) is var surface &&
                                                             SelectedReferenceCurves.TrueForAll(n => GetGeneralPanelTag(n.TagForGraphicModel) == surface) &&
                                                             (SelectedFigures.Count == SelectedReferenceCurves.Count || 
                                                              SelectedFigures.All(f => f is FigureBase figureBase && GetGeneralPanelTag(figureBase.Tag) == surface));

        /// <summary>
        /// Resolves the GeneralPanel3DBase found in a tag object through the shared selection
        /// helper. Whatever it returns for tags without a panel is compared as-is above.
        /// </summary>
        private static GeneralPanel3DBase GetGeneralPanelTag(object obj)
        {
            return SelectionHelper.GetObjectOfTypeInSelection<GeneralPanel3DBase>(obj);
        }

        /// <summary>
        /// Requires only segments to be selected, at least two of them, all with the same
        /// ParentPanel as the first.
        /// </summary>
        public bool AreSegmentsOnSamePanelSelected => SelectedFigures.Count == SelectedSegments.Count && SelectedSegments.Count > 1 && SelectedSegments.TrueForAll(n => n.ParentPanel == SelectedSegments.First().ParentPanel);

        /// <summary>
        /// Also requires the segment count to equal the panel's UVSegments count. A null
        /// ParentPanel makes the right side null, so the comparison is false.
        /// </summary>
        public bool AreAllSegmentsOnPanelSelected => SelectedSegments.Any() &&  SelectedFigures.Count == SelectedSegments.Count && SelectedSegments.TrueForAll(n => n.ParentPanel == SelectedSegments.First().ParentPanel) &&  SelectedSegments.Count == (SelectedSegments.First().ParentPanel?.UVSegments.Count);

        /// <summary>
        /// True when the selection consists only of plates, transverse plates, stiffeners,
        /// transverse stiffeners, transverse plate stiffeners, plate seams and cut-outs, and at
        /// least two of these kinds occur. For example, 2 plates and 1 stiffener out of 3 figures
        /// give count 3 and typesCount 2, which is true. 2 plates and 1 node give 2 ≠ 3, which is
        /// false.
        /// </summary>
        public bool IsMixedSelected
        {
            get
            {
                // A single figure can never be of two kinds, so this returns early.
                if (SelectedFigures.Count <= 1)
                    return false;

                var count = 0;
                var typesCount = 0;

                if (_selectedPlates.Count>0)
                {
                    count += _selectedPlates.Count;
                    typesCount++;
                }
                if (_selectedTrvPlates.Count > 0)
                {
                    count += _selectedTrvPlates.Count;
                    typesCount++;
                }

                if (_selectedStiffeners.Count>0)
                {
                    count += _selectedStiffeners.Count;
                    typesCount++;
                }

                if (_selectedTrvStiffeners.Count>0)
                {
                    count += _selectedTrvStiffeners.Count;
                    typesCount++;
                }

                if (_selectedTrvPlateStiffeners.Count > 0)
                {
                    count += _selectedTrvPlateStiffeners.Count;
                    typesCount++;
                }

                if(_selectedPlateSeams.Count>0)
                {
                    count += _selectedPlateSeams.Count;
                    typesCount++;
                }
                
                if(_selectedCutOuts.Count>0)
                {
                    count += _selectedCutOuts.Count;
                    typesCount++;
                }

                // A figure counted in two lists inflates count. The equality therefore assumes the
                // listed kinds do not overlap.
                return (count == SelectedFigures.Count && typesCount > 1);
            }
        }

        public bool IsSinglePlateSelected => _selectedPlates.Count == 1 && SelectedFigures.Count == 1;

        public bool AreMultiplePlatesSelected => _selectedPlates.Count > 1 && SelectedFigures.Count == _selectedPlates.Count;
        
        public bool IsSingleTrvPlateSelected => _selectedTrvPlates.Count == 1 && SelectedFigures.Count == 1;

        public bool AreMultipleTrvPlatesSelected => _selectedTrvPlates.Count > 1 && SelectedFigures.Count == _selectedTrvPlates.Count;


        /// <summary>
        /// Throws on an empty selection because it uses First. Check IsSinglePlateSelected or
        /// AreMultiplePlatesSelected first.
        /// </summary>
        public GrPlateProfile SelectedPlate => _selectedPlates.First();

        public IReadOnlyCollection<GrPlateProfile> SelectedPlates => _selectedPlates;


        public List<GrCutOut2D> SelectecCutOut => _selectedCutOuts;
        

        public List<GrPlateSeam> SelectedPlateSeams => _selectedPlateSeams;

        public bool IsSinglePlateSeamSelected => SelectedPlateSeams.Count == 1 && SelectedFigures.Count == 1;

        public bool AreMultiplePlateSeamSelected => SelectedPlateSeams.Count > 1 && SelectedPlateSeams.Count == SelectedFigures.Count;

        /// <summary>
        /// Also true for an empty selection, because 0 == 0.
        /// </summary>
        public bool AreOnlyPlateSeamsSelected => SelectedPlateSeams.Count == SelectedFigures.Count;
        
        /// <summary>
        /// The null-conditional chain makes a seam with any missing link fail the path test instead
        /// of throwing.
        /// </summary>
        public bool AreOnlySeamsWithGeneralUVPathSelected => SelectedPlateSeams.Count > 0 && SelectedPlateSeams.All(s => s?.TrvPlateSeam2DIntersect?.Seam?.Path is GeneralUVPath);

        /// <summary>
        /// Either kind counts as the single stiffener. Only one of SelectedStiffener and
        /// SelectedTrvStiffener will then be non-null.
        /// </summary>
        public bool IsSingleStiffenerSelected => (_selectedStiffeners.Count == 1 && SelectedFigures.Count == 1) ||
                                                 (_selectedTrvStiffeners.Count == 1 && SelectedFigures.Count == 1);

        public bool IsSingleTrvPlateStiffenerSelected => _selectedTrvPlateStiffeners.Count == 1 && SelectedFigures.Count == 1;

        public bool IsSingleTrvStiffenerSpanSelected => _selectedTrvStiffenersSpan.Count == 1 && SelectedFigures.Count == 1;

        public bool IsSingleTrvPlateStiffenerSpanSelected => _selectedTrvPlateStiffenersSpan.Count == 1 &&  SelectedFigures.Count == 1;

        public bool AreMultipleStiffenersSelected => (_selectedStiffeners.Count > 1 && _selectedStiffeners.Count == SelectedFigures.Count) ||
                                                     (_selectedTrvStiffeners.Count > 1 && _selectedTrvStiffeners.Count == SelectedFigures.Count);

        public bool AreMultipleTrvPlateStiffenersSelected => _selectedTrvPlateStiffeners.Count > 1 && _selectedTrvPlateStiffeners.Count == SelectedFigures.Count;

        /// <summary>
        /// Checks the figures' runtime type directly rather than comparing counts, so span or other
        /// figures make it false.
        /// </summary>
        public bool AreOnlyTrvPlateStiffenersSelected => _selectedTrvPlateStiffeners.Count > 0 && SelectedFigures.All(b => b is GrTrvPlateStiffener);

        public bool AreOnlyTrvPlateStiffenersWithGeneralUVPathSelected => _selectedTrvPlateStiffeners.Count >0 && _selectedTrvPlateStiffeners.All(s=> s?.TrvPlateStiffener?.Stiffener?.Path is GeneralUVPath);

        public bool AreMultipleTrvStiffenersSpanSelected => _selectedTrvStiffenersSpan.Count > 1 && _selectedTrvStiffenersSpan.Count == SelectedFigures.Count;

        public bool AreMultipleTrvPlateStiffenersSpanSelected => _selectedTrvPlateStiffenersSpan.Count > 1 && _selectedTrvPlateStiffenersSpan.Count == SelectedFigures.Count;

        /// <summary>
        /// True when the figures are made up only of transverse plate stiffeners, plate seams and
        /// cut-outs, and there is at least one. It compares counts only and does not inspect paths.
        /// </summary>
        public bool AreOnlyScantlingsWithGeneralUVPathSelected
        {
            get
            {
                var count = _selectedTrvPlateStiffeners.Count + _selectedPlateSeams.Count + _selectedCutOuts.Count;
                return count == _selectedFigures.Count && count > 0;
            }
        }

        /// <summary>
        /// These single-item accessors use FirstOrDefault and return null when their list is empty.
        /// </summary>
        public GrStiffener2D SelectedStiffener => _selectedStiffeners.FirstOrDefault();

        public GrTrvStiffener SelectedTrvStiffener => _selectedTrvStiffeners.FirstOrDefault();

        public GrTrvStiffenerSpan SelectedTrvStiffenersSpan => _selectedTrvStiffenersSpan.FirstOrDefault();

        public GrTrvPlate SelectedTrvPlate => _selectedTrvPlates.FirstOrDefault();

        public GrTrvPlateStiffener SelectedTrvPlateStiffener => _selectedTrvPlateStiffeners.FirstOrDefault();

        public GrTrvPlateStiffenerSpan SelectedTrvPlateStiffenerSpan => _selectedTrvPlateStiffenersSpan.FirstOrDefault();

        public IReadOnlyCollection<GrStiffener2D> SelectedStiffeners => _selectedStiffeners;

        public IReadOnlyCollection<GrTrvStiffener> SelectedTrvStiffeners => _selectedTrvStiffeners;

        public IReadOnlyCollection<GrTrvPlate> SelectedTrvPlates => _selectedTrvPlates;

        public IReadOnlyCollection<GrTrvPlateStiffener> SelectedTrvPlateStiffeners => _selectedTrvPlateStiffeners;

        public IReadOnlyCollection<GrTrvPlateStiffenerSpan> SelectedTrvPlateStiffenersSpan => _selectedTrvPlateStiffenersSpan;

        public IUndoRedoService UndoRedoService { get; private set; }
        public Drawing Drawing { get; private set; }
        public PluginWorkspace Workspace { get; }

        /// <summary>
        /// Set by the menu owner after construction. UpdateSelection does nothing while it is null.
        /// </summary>
        public Action UpdateSelectionCallback { get; set; }
        /// <summary>
        /// Receives the nodes to move and whether master/slave connections should be released.
        /// Callers can test CanInvokeNodesMoved before offering the command.
        /// </summary>
        public Action<IEnumerable<GrUVNode>, bool> MoveNodesCallback { get; set; }

        /// <summary>
        /// Derived from the compartment passed to the constructor, not from the selected figures.
        /// </summary>
        public bool IsCompartmentToBeSelected => ClickedCompartment != null;
        public GrCell2D ClickedCompartment { get; }

        /// <summary>
        /// Resets the lists that most predicates read and sets NothingSelected. The figure count
        /// drops to zero, so count-equality checks on the lists cleared here no longer hold.
        /// </summary>
        public void DeselectItems()
        {
            _selectedNodes.Clear();
            _selectedFigures.Clear();
            _selectedSegments.Clear();
            _selectedGrSegments.Clear();
            _selectedReferenceCurves.Clear();
            _selectedStiffeners.Clear();
            _selectedTrvStiffeners.Clear();
            _selectedPlates.Clear();
            _selectedPlateSeams.Clear();
            _selectedTrvPlates.Clear();
            _selectedTrvSurfaces.Clear();
            _selectedTrvPlateStiffeners.Clear();
            SelectedCompartments.Clear();
            NothingSelected = true;
        }

        internal void UpdateSelection()
        {
            UpdateSelectionCallback?.Invoke();
        }

        internal bool CanInvokeNodesMoved => MoveNodesCallback != null;
        
        public bool NothingSelected { get; private set; }

        internal void InvokeNodesMoved(IEnumerable<GrUVNode> xNodes, bool releaseMasterSlaveConnection)
        {
            MoveNodesCallback?.Invoke(xNodes, releaseMasterSlaveConnection);
        }

        public bool IsGeneralCrossSection { get; }
        public bool IsTransverseBulkhead { get; }
        /// <summary>
        /// Combines the bulkhead category with the static TrvPlateStiffener2DIntersect.ShowSpans
        /// flag. The result can change between reads without anything in this object changing.
        /// </summary>
        public bool IsSpanSelectionMode => IsTransverseBulkhead && TrvPlateStiffener2DIntersect.ShowSpans;
        public bool IsGlobalModel => Workspace.CurrentItemIsGlobalModel();

        /// <summary>
        /// Transverse bulkhead parts are excluded even when the workspace reports a cross-section
        /// calculation.
        /// </summary>
        public bool IsCrossSection => !(Workspace.CurrentItem is ITransverseBulkheadPart) &&
                                      Workspace.CurrentItemIsCrossSectionCalculation(out _);

        /// <summary>
        /// Short-circuiting means crossSectionPart is read only after
        /// CurrentItemIsCrossSectionCalculation has returned true and set it.
        /// </summary>
        public bool IsCrossSectionAndUseGen2Connections => !(Workspace.CurrentItem is ITransverseBulkheadPart) &&
                                                           Workspace.CurrentItemIsCrossSectionCalculation(out var crossSectionPart) && 
                                                           crossSectionPart.UseGen2ConnectionsOnLongitudinalStiffeners;
        
    }}
