/*
 * Builds the drawable scene for a super-element model. UpdateModel clears the child Models list,
 * sets colour-map value ranges and walks the top-level hierarchy nodes through AddSuperElement.
 * That method composes each super element's transform and appends geometry for beams, nodes,
 * plates, point masses, solids, set surfaces and unstructured data, plus text-label models and
 * hydro-pressure arrows. Visibility flags fall back to shared style defaults until set locally.
 * NodeModel.PositionsForNodesWithBeams is filled by SetupBeamNodePositions while beams are added
 * and read by AddBeamNodeLabels, so those labels are built only after every super element is done.
 * Selection calls go to the first selection handler whose Prefer returns non-null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    /// <summary>
    /// Children are rebuilt from Model on every UpdateModel call, and Model is dereferenced there
    /// without a null check, so it must be assigned before the first update.
    /// </summary>
    public class ElementModel : CompositeModel, ISelectionHost
    {
        /// <summary>
        /// Null means no local override, so the getter reads BeamsStyle.Default. A change to that
        /// shared default then reaches every instance whose field is still null, while assigning
        /// the property pins this instance to its own value.
        /// </summary>
        private bool? _showBeams;

        public bool ShowBeams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showBeams ?? BeamsStyle.Default.ShowBeams;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showBeams = value;
        }

        /// <summary>
        /// Follows the same override-or-shared-default rule as _showBeams, with
        /// BeamsStyle.Default.ShowAsWireframe as the fallback.
        /// </summary>
        private bool? _showBeamsAsWireframe;

        public bool ShowBeamsAsWireframe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showBeamsAsWireframe ?? BeamsStyle.Default.ShowAsWireframe;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showBeamsAsWireframe = value;
        }

        private bool? _showHydroPressureArrows;

        public bool ShowHydroPressureArrows
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showHydroPressureArrows ?? HydroPressureArrowStyle.Default.ShowHydroPressureArrows;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showHydroPressureArrows = value;
        }

        /// <summary>
        /// When this resolves to false, AddSuperElement skips AddNodes and the beam handler fill,
        /// but AddNodeLabels still runs, so node labels can appear without node points.
        /// </summary>
        private bool? _showNodes;

        public bool ShowNodes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showNodes ?? NodeStyle.Default.ShowNodes;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showNodes = value;
        }

        private bool? _showBeamNodeLabels;

        public bool ShowBeamNodeLabels
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showBeamNodeLabels ?? BeamNodeLabelStyle.Default.ShowLabels;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showBeamNodeLabels = value;
        }

        private bool? _showPlates;

        public bool ShowPlates
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showPlates ?? PanelsStyle.Default.ShowPlates;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showPlates = value;
        }

        private bool? _showPointMasses;

        public bool ShowPointMasses
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showPointMasses ?? PointMassesStyle.Default.ShowPointMasses;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showPointMasses = value;
        }

        private bool? _showSolids;

        public bool ShowSolids
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showSolids ?? PanelsStyle.Default.ShowSolids;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showSolids = value;
        }

        /// <summary>
        /// AddSuperElement reads SolidStyle.ShowSetSurfaces for every super element without a null
        /// check, and copies ShowVolumes, Fill, Outline, StyleSelector and Colorisation from it
        /// into the per-call solid styles, so this must be non-null before UpdateModel.
        /// </summary>
        public PanelStyle SolidStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// AddSuperElement passes this list to
        /// SymmetryTransformBehavior.Default.TransformForElement and applies only the first matrix
        /// returned, or identity when none is.
        /// </summary>
        public List<Matrix3D> Transforms { [MethodImpl(MethodImplOptions.NoInlining)] get; } = new List<Matrix3D>();

        /// <summary>
        /// The default accepts every element. It is combined with ExcludedElementNumbers wherever
        /// beams, labels, panels, point masses, solids and hydro-pressure panels are gathered.
        /// </summary>
        public Func<SuperElementHierarchyNode, SuperElement, Element, bool> ElementFilter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = (hn, se, e) => true;

        private bool? _showSets;

        public bool ShowSets
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _showSets ?? SetStyle.Default.ShowSets;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _showSets = value;
        }

        /// <summary>
        /// Read only by GetBeamsUsingBeamsForNodesFilter. The default accepts every beam.
        /// </summary>
        public Func<SuperElementHierarchyNode, SuperElement, Element, bool> BeamsForNodesFilter { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = (hn, se, e) => true;

        /// <summary>
        /// Order matters: SelectPart, SelectPoint, HighlightPoint and FindPartModel act on the
        /// first handler that accepts the hit model and ignore the rest.
        /// </summary>
        private IEnumerable<ISelectionHandler> _selectionHandlers = new List<ISelectionHandler>();

        public IEnumerable<ISelectionHandler> SelectionHandlers
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _selectionHandlers;
        }

        public HydroPressureArrowStyle HydroPressureArrowStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public double LineThicknessScaling { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Passed to HydroPressurePanel.ComputePressures when arrow lengths are computed.
        /// </summary>
        public int LoadCase { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        private int? _dummyHydroPressureLoadCase;

        /// <summary>
        /// When non-null, AddHydroPressureArrows turns the nonzero pressures of LoadCase into NaN
        /// on panels that carry any nonzero pressure for this second case.
        /// </summary>
        public int? DummyHydroPressureLoadCase { [MethodImpl(MethodImplOptions.NoInlining)] get => _dummyHydroPressureLoadCase; [MethodImpl(MethodImplOptions.NoInlining)] private set => _dummyHydroPressureLoadCase = value; }
        
        /// <summary>
        /// Both values are always written together, so calling this without the second argument
        /// clears any dummy case set earlier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLoadCase(int loadCase, int? dummyHydroPressureLoadCase = null)
        {
            LoadCase = loadCase;
            DummyHydroPressureLoadCase = dummyHydroPressureLoadCase;
        }

        /// <summary>
        /// There is no backing field. Reads and writes go straight to NodeStyle.Default, so setting
        /// this on one instance changes the behaviour of every model that uses the shared node
        /// style.
        /// </summary>
        public bool ShowOnlyNodesConnectedToBeams
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => NodeStyle.Default.ShowOnlyNodesConnectedToBeams;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => NodeStyle.Default.ShowOnlyNodesConnectedToBeams = value;
        }

        /// <summary>
        /// Checked with List.Contains for each candidate, which is a linear scan per lookup. The
        /// same list is also tested against node numbers in AddNodes, AddNodeLabels and
        /// AddBeamNodeLabels, so a number here hides both an element and a node with that number.
        /// </summary>
        public List<int> ExcludedElementNumbers { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; } = new List<int>();

        public SuperElementModel Model { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public NodeStyle NodeStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public BeamStyle BeamStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// PlateStyle and PointMassStyle are the instance values passed to AddPanels and
        /// AddPointMasses, and those methods add nothing when they are null.
        /// </summary>
        public PanelStyle PlateStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public PointMassStyle PointMassStyle { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>
        /// Mirrors the existing transforms. For example, with one transform T and both flags set,
        /// the YZ pass adds T*X, giving 2. The XZ pass then adds T*Y and T*X*Y, giving 4. An empty
        /// list stays empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddSymmetryTransforms(bool symmetryYZ, bool symmetryXZ)
        {
            // The count is captured first so the copies appended by the YZ loop are not mirrored
            // again in the same pass.
            var numTransformsBeforeSymmetryTransforms = Transforms.Count;
            if (symmetryYZ)
            {
                for (var transformNo = 0; transformNo < numTransformsBeforeSymmetryTransforms; ++transformNo)
                {
                    Transforms.Add(Transforms[transformNo] * Constants.TransformationMatrixXSymmetry);
                }
            }

            if (symmetryXZ)
            {
                // This is recounted after the YZ pass so the XZ mirror also applies to the YZ
                // copies.
                var numElements = Transforms.Count;
                for (var transformNo = 0; transformNo < numElements; ++transformNo)
                {
                    Transforms.Add(Transforms[transformNo] * Constants.TransformationMatrixYSymmetry);
                }
            }
        }

        /// <summary>
        /// Returns the first handler assignable to T in list order, or default (null for reference
        /// types) when none matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetSelectionHandler<T>()
            where T : ISelectionHandler
        {
            foreach (var selectionHandler in _selectionHandlers)
            {
                if (selectionHandler is T handler)
                    return handler;
            }

            return default;
        }

        /// <summary>
        /// Does nothing when the hit has no model. Otherwise the manager receives the first handler
        /// whose Prefer accepts the hit model. If no handler accepts it, nothing is selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectPart(PointHitTestResult hitTestResult, SelectionModifier modifier, ISelectionManager selectionManager)
        {
            var geometryModel = hitTestResult.Model;
            if (geometryModel == null)
                return;

            foreach (var selectionHandler in _selectionHandlers)
            {
                if (selectionHandler.Prefer(geometryModel) == null) continue;
                selectionManager.SelectPart(selectionHandler, hitTestResult, modifier);
                break;
            }
        }

        /// <summary>
        /// Unlike SelectPart, hitModel is passed to Prefer without a null check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectPoint(Point3D hitPoint, Model hitModel, ISelectionManager selectionManager)
        {
            foreach (var selectionHandler in _selectionHandlers)
            {
                if (selectionHandler.Prefer(hitModel) == null) continue;
                selectionManager.SelectPoint(selectionHandler, hitPoint, hitModel);
                break;
            }
        }

        /// <summary>
        /// Returns whatever the manager produces for the first accepting handler, or null when no
        /// handler accepts the model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Model HighlightPoint(Point3D hitPoint, Model hitModel, ISelectionManager selectionManager)
        {
            foreach (var selectionHandler in _selectionHandlers)
            {
                if (selectionHandler.Prefer(hitModel) == null) continue;
                return selectionManager.HighlightPoint(selectionHandler, hitPoint, hitModel);
            }

            return null;
        }

        /// <summary>
        /// Unlike the select methods, which stop at one handler, this clears every handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearSelection()
        {
            foreach (var handler in _selectionHandlers)
            {
                handler.ClearSelection();
            }
        }

        /// <summary>
        /// Returns the first Prefer result that is a T. A handler whose Prefer returns a non-null
        /// model of another type is skipped here, whereas the select methods would stop at it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal T FindPartModel<T>(Model geometryModel)
            where T : Model
        {
            foreach (var handler in _selectionHandlers)
            {
                if (handler.Prefer(geometryModel) is T prefer)
                    return prefer;
            }

            return null;
        }

        /// <summary>
        /// changedProperties is not consulted, so every change triggers a full rebuild.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void UpdateModel(IEnumerable<string> changedProperties)
        {
            Models.Clear();

            // Colour-map ranges are updated before any super element is added, so the ranges are
            // in place when geometry is built from these styles.
            InitializeColorMaps();

            // All top-level nodes accumulate their transforms in a separate pass before
            // AddSuperElement starts reading hn.Result.
            foreach (var hierarchyNode in Model.TopLevelNodes)
            {
                hierarchyNode.AccumulatePreProcessingTransforms();
            }

            foreach (var hn in Model.TopLevelNodes)
            {
                // Each top-level node starts from identity. AddSuperElement prepends the property,
                // hierarchy and symmetry transforms itself.
                AddSuperElement(hn, hn.SuperElement, Matrix3D.Identity);
            }

            // Beam-node labels cover all super elements, so they are added once after all are registered.
            if (ShowNodes && ShowOnlyNodesConnectedToBeams)
                AddBeamNodeLabels(NodeStyle.Default);

        }

        /// <summary>
        /// Splits a sequence into arrays of itemsPerChunk items, with the last one shrunk to fit.
        /// For example, 2500 items in chunks of 1000 give arrays of 1000, 1000 and 500. An empty
        /// input yields no chunks, and a size of zero with a non-empty input throws on the first
        /// write to chunk[0].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<IEnumerable<T>> ChunkifyList<T>(IEnumerable<T> items, int itemsPerChunk)
        {
            using (var e = items.GetEnumerator())
                while (e.MoveNext())
                {
                    var chunk = new T[itemsPerChunk];
                    var offs = 0;

                    // The outer MoveNext has already fetched the first item. The size test runs
                    // before the next MoveNext, so no item is pulled and lost at a chunk boundary.
                    do
                        chunk[offs] = e.Current;
                    while (++offs != itemsPerChunk && e.MoveNext());

                    if (offs != itemsPerChunk)
                        Array.Resize(ref chunk, offs);

                    yield return chunk;
                }
        }

        /// <summary>
        /// Keeps every step-th item, with step = ceil(count / max). For example, 250 items with max
        /// 100 give step 3 and keep indices 0, 3, …, 249, which is 84 items. With count at or below
        /// max, step is 1 and every item is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<T> SparsifyList<T>(List<T> items, int max)
        {
            if (items.Count == 0)
                yield break;

            var step = Math.Ceiling((double)items.Count / max);
            for (var i = 0; i < items.Count; i++)
            {
                if (i % step == 0)
                {
                    if (i < items.Count)
                        yield return items[i];
                }
            }
        }

        /// <summary>
        /// For beams and plates, a null result value is recorded as 0. Values 5, null and 12
        /// therefore give the range 0 to 12. Set colours are assigned only when
        /// SetStyle.Default.ShowSets is true, and the instance ShowSets override plays no part
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeColorMaps()
        {
            List<double> extremes;

            if (BeamStyle.Default.Colorisation != null)
            {
                extremes = new List<double>();
                var beamStyle = BeamStyle.Default;

                foreach (var beam in Model.Beams)
                {
                    var value = beamStyle.Colorisation.GetValue(beam.BeamResult);
                    extremes.Add(value ?? 0);
                }
                // With no beams, UpdateValueRange is not called and the colorisation keeps its
                // previous range.
                if (extremes.Count > 0)
                    beamStyle.Colorisation.UpdateValueRange(extremes.Min(), extremes.Max());
            }

            if (PanelsStyle.Default.Colorisation != null)
            {
                extremes = new List<double>();
                var panelStyle = PanelsStyle.Default;

                foreach (var plate in Model.Elements.OfType<Plate>())
                {
                    var value = panelStyle.Colorisation.GetValue(plate.GetResult());
                    extremes.Add(value ?? 0);
                }
                if (extremes.Count > 0)
                    panelStyle.Colorisation.UpdateValueRange(extremes.Min(), extremes.Max());
            }

            if (SetStyle.Default.ShowSets)
            {
                foreach (var set in Model.Sets)
                {
                    set.Colorization = SetStyle.Default.ColorSource.GetColor(set);
                }
            }
        }

        /// <summary>
        /// The beam filter is lazy and is enumerated when Geometry consumes it. Labels and
        /// hydro-pressure arrows for the same super element are added here too. AddPanels,
        /// AddPointMasses and the solid branch call AddHydroPressureArrows as well, each call
        /// appending to the shared arrow model.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBeams(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, BeamStyle style, bool showBeamAsWireFrame)
        {
            var beams = GetElementsOfType<Beam>(hn, se).ToList();
            var filteredBeams = beams.Where(e => !ExcludedElementNumbers.Contains(e.ElementNumber) && ElementFilter(hn, se, e));

            var pipes = new Geometry(filteredBeams, style, hydroPressureArrowStyle: HydroPressureArrowStyle.Default, nodePositions: se.NodePositions, transform: transform);
            pipes.ComputeMaterialStyles(se.MaterialLibrary);

            var visual = new GeometryModel(pipes.GetGeometry());
            // AddSuperElement always passes false, so this z offset of 0.01 applies only to other
            // callers.
            if (showBeamAsWireFrame)
                visual.Transform = Matrix3D.CreateTranslation(0, 0, 0.01);

            Models.Add(visual);

            // Beam end-node positions are registered only in solid mode. AddBeamNodeLabels later
            // reads them in UpdateModel.
            if (!showBeamAsWireFrame)
                SetupBeamNodePositions(hn, se, transform);

            AddElementLabels<Beam>(hn, se, transform, BeamStyle.Default);
            AddHydroPressureArrows(hn, se, transform, HydroPressureArrowStyle.Default);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetupBeamNodePositions(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform)
        {
            // Collects both end nodes of every visible beam, with positions taken from the super
            // element's own node list and transformed into place.
            var f = from be in GetElementsOfType<Beam>(hn, se)
                where !ExcludedElementNumbers.Contains(be.ElementNumber) && ElementFilter(hn, se, be)
                from nn in new[] { be.EndNode1Index, be.EndNode2Index }
                select (Key: nn, Value: transform * se.NodePositions[nn]);

            // Distinct removes identical node-position pairs, and grouping by node number keeps
            // the first position. A node shared by two visible beams therefore yields one entry.
            var d = f.Select(c => new { nodeNumber = c.Key, point = c.Value })
                .Distinct().GroupBy(k => k.nodeNumber)
                .Select(c => new KeyValuePair<long, Point3D>(c.Key, c.First().point));

            foreach (var kvp in d)
            {
                // The indexer overwrites, so when the same node number appears in several super
                // elements, the last one processed supplies the position.
                NodeModel.PositionsForNodesWithBeams[kvp.Key] = kvp.Value;
            }
        }

        /// <summary>
        /// Draws the beams as lines in one colour. Nothing is added when TubularColor is null, and
        /// no hydro-pressure arrow style is given to this Geometry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBeamsAsWireframe(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, BeamStyle style)
        {
            if (style.TubularColor == null) return;

            var filteredBeams = from b in GetElementsOfType<Beam>(hn, se)
                where !ExcludedElementNumbers.Contains(b.ElementNumber) && ElementFilter(hn, se, b)
                select b;

            var frame = new Geometry(filteredBeams, style, nodePositions: se.NodePositions, transform: transform);

            var materialStyle = Style.SingleStyle(style.TubularColor);
            // The same single style computes its material library from frame.MaterialLibrary once
            // per group and then styles that group.
            foreach (var group in frame.Groups)
            {
                materialStyle.ComputeMaterialLibrary(frame.MaterialLibrary);
                materialStyle.ComputeMaterialStyle(group);
            }

            var visual = new LinesModel(frame.GetGeometry());
            visual.StyleSelector = materialStyle;
            Models.Add(visual);
        }

        /// <summary>
        /// Adds nothing when the element style or its label style is null. UseBillboards chooses
        /// between the billboard path and the oriented path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddElementLabels<T>(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, ElementStyle style)
            where T : Element
        {
            if (style?.ELementLabelStyle == null) return;

            if (style.ELementLabelStyle.UseBillboards)
                AddElementLabelsBillboard<T>(hn, se, transform, style);
            else
                AddElementLabelsOriented<T>(hn, se, transform, style);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddElementLabelsBillboard<T>(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, ElementStyle style)
            where T : Element
        {
            // Without a NameSelector no labels are made. An element whose selector returns null is
            // skipped individually.
            if (style.ELementLabelStyle.NameSelector == null) return;

            // Node positions are transformed once per call and reused for every element's label
            // and facing points.
            var nodePositions = se.NodePositions.Select(o => (Point)transform.Transform(o)).ToList();

            var labelItems = new List<BillboardTextItem>();
            foreach (var b in GetElementsOfType<T>(hn, se))
            {
                if (ExcludedElementNumbers.Contains(b.ElementNumber)) continue;
                if (!ElementFilter(hn, se, b)) continue;

                var name = style.ELementLabelStyle.NameSelector(b);
                if (name == null) continue;

                // Both points are already in transformed space, so the text models get the
                // identity transform.
                var facingPosition = b.GetBillboardOrigin(nodePositions, se.Properties);
                var labelPosition = b.GetLabelPosition(nodePositions, se.Properties);

                var textItem = new BillboardTextItem() 
                {
                    Position = labelPosition,
                    FacingPosition = facingPosition,
                    Text = name
                };

                labelItems.Add(textItem);
            }

            AddTextItems(labelItems, Matrix3D.Identity, style.ELementLabelStyle);
        }

        /// <summary>
        /// CreateOrientedTextItemFor may return null, and such elements are skipped. The super
        /// element's material library is taken only when the first item is produced, and each item
        /// prepares its memory views against it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddElementLabelsOriented<T>(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, ElementStyle style)
            where T : Element
        {
            var labelItems = new List<OrientedTextItem>();
            MaterialLibrary materialLibrary = null;
            var nodePositions = se.NodePositions.Select(o => (Point)transform.Transform(o)).ToList();

            foreach (var b in GetElementsOfType<T>(hn, se))
            {
                if (ExcludedElementNumbers.Contains(b.ElementNumber)) continue;
                if (!ElementFilter(hn, se, b)) continue;

                var textItem = style.ELementLabelStyle.CreateOrientedTextItemFor(b, nodePositions, se.Properties);

                if (textItem != null)
                {
                    labelItems.Add(textItem);
                    materialLibrary ??= se.MaterialLibrary;
                    textItem.PrepareMemoryViews(materialLibrary);
                }
            }

            AddTextItems(labelItems, Matrix3D.Identity, style.ELementLabelStyle);
        }

        /// <summary>
        /// Produces one text model per chunk of at most labelsPerModel items, so 2500 labels become
        /// three models. Nulls are dropped, and font and colour are read from the style for each
        /// chunk. The given transform is multiplied after the model's initial transform.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddTextItems(List<BillboardTextItem> labelItems, Matrix3D transform, LabelStyle style, int labelsPerModel = 1000)
        {
            foreach (var chunk in ChunkifyList(labelItems, labelsPerModel))
            {
                var actualChunk = chunk.Where(c => c != null);
                var visual = new BillboardTextModel { Items = actualChunk, Font = style.GetFont(), TextColor = style.GetColor() };
                visual.Transform = visual.Transform * transform;
                Models.Add(visual);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddTextItems(List<OrientedTextItem> labelItems, Matrix3D transform, LabelStyle style, int labelsPerModel = 1000)
        {
            foreach (var chunk in ChunkifyList(labelItems, labelsPerModel))
            {
                var actualChunk = chunk.Where(c => c != null);
                var visual = new OrientedTextModel { Items = actualChunk, Font = style.GetFont(), TextColor = style.GetColor() };
                visual.Transform = visual.Transform * transform;
                Models.Add(visual);
            }
        }

        /// <summary>
        /// Arrows are appended to style.HydroPressureArrowModel rather than to this model's Models,
        /// and nothing happens when that model is null. The denominator is max − min when max
        /// exceeds min and 1 otherwise. For example, min 2 and max 10 give 8, while min = max = 5
        /// gives 1, so zero is never used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddHydroPressureArrows(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, HydroPressureArrowStyle style)
        {
            if (style.HydroPressureArrowModel != null)
            {
                var denominator = (style.MaxHydroPressure > style.MinHydroPressure) ? style.MaxHydroPressure - style.MinHydroPressure : 1.0;

                var arrows = new List<Geometry>();
                foreach (var element in GetElementsOfType<HydroPressurePanel>(hn, se))
                {
                    if (ExcludedElementNumbers.Contains(element.ElementNumber) || !ElementFilter(hn, se, element)) continue;

                    var normalizedPressures = element.ComputePressures(se.NodePositions, LoadCase).ToList();
                    if (DummyHydroPressureLoadCase != null)
                    {
                        // The zero array is passed to the dummy-case computation and also serves
                        // as the all-zero sequence it is compared against.
                        var zero = new double[element.PanelCornerNodesIndex.Length];
                        var dummyPressures = element.ComputePressures(se.NodePositions, DummyHydroPressureLoadCase.Value, zero).ToList();
                        if (!dummyPressures.SequenceEqual(zero))
                        {
                            // double.Epsilon is the smallest positive double, so any nonzero dummy
                            // pressure counts.
                            var hasDummyPressure = dummyPressures.Aggregate(false, 
                                (accumulated, next) => accumulated || (Math.Abs(next) > double.Epsilon));
                            if (hasDummyPressure)
                                normalizedPressures = normalizedPressures.Select(p => {
                                    return Math.Abs(p) > double.Epsilon ? double.NaN : p;
                                }).ToList();
                        }
                    }

                    arrows.Add(new Geometry(new[] { element }, new ArrowStyle
                    {
                        Origins = (pv, feIndex) => (pv.GetCornerPoints(element, feIndex)),
                        HydroPressures = normalizedPressures,
                        HydroPressureScalingInverse = denominator,
                        FaceIndex = -1,
                        UseCorners = true,
                    }, hydroPressureArrowStyle: HydroPressureArrowStyle.Default, nodePositions: se.NodePositions, transform: transform));
                }

                foreach (var arrow in arrows)
                {
                    arrow.ComputeMaterialStyles(se.MaterialLibrary);
                    var geometry = arrow.GetGeometry();
                    // Arrows whose geometry has no positions are not added.
                    if (geometry.PositionCount > 0)
                    {
                        var hydroPressureArrowModel = new GeometryModel(geometry) { Style = ArrowStyle.Default };
                        style.HydroPressureArrowModel.Models.Add(hydroPressureArrowModel);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddBeamNodeLabels(NodeStyle style)
        {
            // Skipped when the node style or its label style is null. Each entry's key, cast to
            // int, is checked against ExcludedElementNumbers and used as the label text.
            if (style?.NodeLabelStyle == null) return;

            var labelItems = new List<BillboardTextItem>();
            // Reads the positions registered by SetupBeamNodePositions, which are already
            // transformed. For that reason the identity transform is used below.
            foreach (var node in NodeModel.PositionsForNodesWithBeams)
            {
                if (ExcludedElementNumbers.Contains((int) node.Key)) continue;

                var name = $"{node.Key}";

                var textItem = new BillboardTextItem
                {
                    FacingPosition = node.Value,
                    Position = node.Value,
                    Text = name,
                };

                labelItems.Add(textItem);
            }

            AddTextItems(labelItems, Matrix3D.Identity, style.NodeLabelStyle);
        }

        /// <summary>
        /// Nodes are numbered from 1, so the first position is labelled "1". The raw positions are
        /// passed with the super element's transform, unlike the beam-node labels. AddSuperElement
        /// calls this whether or not ShowNodes is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddNodeLabels(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, NodeStyle style)
        {
            if (style?.NodeLabelStyle == null) return;

            var labelItems = new List<BillboardTextItem>();
            foreach (var node in se.NodePositions.Select((p, r) => (Index: r + 1, Position: p)))
            {
                if (ExcludedElementNumbers.Contains(node.Index)) continue;
                if (!hn.Result.NodeFilter(node.Index)) continue;

                var textItem = new BillboardTextItem
                {
                    FacingPosition = node.Position,
                    Position = node.Position,
                    Text = node.Index.ToString(),
                };

                labelItems.Add(textItem);
            }

            AddTextItems(labelItems, transform, style.NodeLabelStyle);
        }

        /// <summary>
        /// Returns without drawing when NodeStyle.Default is null or in beam-connected mode. A node
        /// is kept when it is not excluded and passes the node filter or either the beam or plate
        /// element filter for its number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddNodes(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform)
        {
            if (NodeStyle.Default == null) return;

            var nodePositions = se.NodePositions.Select((p, r) => (Index: r + 1, Position: p));

            // In beam-connected mode no node points are drawn. Labels for the registered beam
            // nodes are added once in UpdateModel.
            if (ShowOnlyNodesConnectedToBeams)
            {
                return;
            }

            var nodes = nodePositions.Where(n => !ExcludedElementNumbers.Contains(n.Index) 
                                                 && (hn.Result.NodeFilter(n.Index)
                                                 || hn.Result.ElementFilter(ElementType.Beams, n.Index)
                                                 || hn.Result.ElementFilter(ElementType.Plates, n.Index))
                                                 ).ToList();

            var offsetNodes = nodes.Select(n => (transform * n.Position, n.Index));
            // Positions are turned into vectors from the origin for PointsWithNormals.
            var points = offsetNodes.Select(n => n.Item1 - Point3D.Origin).ToArray();
            var indices = offsetNodes.Select(n => n.Index).ToArray();

            void SetModelProperties(GeometryModel model, int[] inds)
            {
                // The points are shifted by 0.01 in negative z.
                model.Transform = model.Transform * Matrix3D.CreateTranslation(Point3D.Origin - new Point3D(0, 0, 0.01));
                model.Style = NodeStyle.Default;
                // The feature index is mapped through inds to a node number, so each point gets
                // the style NodeStyle.Default chooses for that node.
                model.StyleSelector =
                    (pv, featureIndex) => NodeStyle.Default.GetNodeStyle(inds[featureIndex]);
            }

            void AddPointsChunk(IEnumerable<int> inds)
            {
                // ChunkifyList with points.Length wraps all points into one array. An empty point
                // set yields no chunk.
                var visual = new GeometryModel(PointsWithNormals.Create(ChunkifyList(points, points.Length), true));
                SetModelProperties(visual, inds.ToArray());
                Models.Add(visual);

                // Registers the same points and node numbers with NodeModel.
                NodeModel.AddChunk(points, inds.ToArray());
            }

            AddPointsChunk(indices);
        }

        /// <summary>
        /// Outside beam-connected mode, this adds the beam-node labels and returns. Otherwise it
        /// draws the super element's nodes, numbered from 1, that are not an end node of any beam
        /// in the handler's Elements.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddNodesWithNoBeams(SuperElement se, Matrix3D transform, BeamSelectionHandler selectionHandler)
        {
            if (NodeStyle.Default == null) return;
            if (!ShowOnlyNodesConnectedToBeams)
            {
                AddBeamNodeLabels(NodeStyle.Default);
                return;
            }

            var nodesWithBeams = selectionHandler.Elements.Select(e => new[] { e.EndNode1Index, e.EndNode2Index }).SelectMany(x => x).Distinct();

            var nodes = se.NodePositions.Select((p, r) => (Index: r + 1, Position: transform * p)).Where(np => !nodesWithBeams.Contains(np.Index));

            var points = nodes.Select(n => n.Position - Point3D.Origin);
            var indices = nodes.Select(n => n.Index).ToArray();

            void AddPointsChunk(PointsWithNormals chunk, int[] inds)
            {
                GridPatch GetPointsForNodePatch(int nodeNumber, bool isBad)
                {
                    // The points sequence is in the same order as inds, so the node number's slot
                    // in inds locates its position.
                    var nodePoints = new List<Point3D> { points.ElementAt(Array.IndexOf(inds, nodeNumber)) };
                    var patch = new GridPatch(nodePoints, 1);
                    return patch;
                }

                var visual = new GeometryModel
                {
                    Style = NodeStyle.Default.NodePositionStyle,
                    Geometry = chunk,
                    Transform = Matrix3D.CreateTranslation(Point3D.Origin - new Point3D(0, 0, 0.01))
                };

                Models.Add(visual);

                var decorations = new GeometryModel
                {
                    Style = NodeStyle.Default.NodePositionStyle,
                    Transform = visual.Transform,
                    Decorations = DecorationSet.Create(GetPointsForNodePatch, isVisible: o => inds.Contains(o)),
                };

                Models.Add(decorations);

                NodeModel.AddChunk(points.ToArray(), inds);
            }

            var chunk = PointsWithNormals.Create(new[] { points.ToArray() }, true);
            AddPointsChunk(chunk, indices);
        }

        /// <summary>
        /// Adds nothing when the style is null or when no element survives the exclusion list and
        /// ElementFilter, including the labels and arrows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPanels<T>(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, PanelStyle style)
            where T : Element
        {
            if (style == null) return;

            var elements = GetElementsOfType<T>(hn, se).ToList();
            var viewElements = elements.Where(v => !ExcludedElementNumbers.Contains(v.ElementNumber) && ElementFilter(hn, se, v)).ToList();
            if (viewElements.Count == 0)
                return;

            var geometry = new Geometry(viewElements, style, hydroPressureArrowStyle: HydroPressureArrowStyle.Default, nodePositions: se.NodePositions, transform: transform);

            geometry.ComputeMaterialStyles(se.MaterialLibrary);

            var visual = new GeometryModel(geometry.GetGeometry());

            Models.Add(visual);

            AddElementLabels<T>(hn, se, transform, style);
            AddHydroPressureArrows(hn, se, transform, HydroPressureArrowStyle.Default);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPointMasses(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform, PointMassStyle style)
        {
            if (style == null) return;

            var elements = GetElementsOfType<PointMass>(hn, se).ToList();
            var viewElements = elements.Where(v => !ExcludedElementNumbers.Contains(v.ElementNumber) && ElementFilter(hn, se, v)).ToList();
            if (viewElements.Count == 0)
                return;

            // The node positions and transform are passed positionally here, and no hydro-pressure
            // arrow style is given.
            var geometry = new Geometry(viewElements, style, se.NodePositions, transform);
            geometry.ComputeMaterialStyles(se.MaterialLibrary);

            var visual = new GeometryModel(geometry.GetGeometry());
            
            Models.Add(visual);

            AddElementLabels<PointMass>(hn, se, transform, style);
            AddHydroPressureArrows(hn, se, transform, HydroPressureArrowStyle.Default);
        }

        /// <summary>
        /// The transform is composed as properties, then hierarchy result, then incoming transform,
        /// and the symmetry matrix is multiplied in front. If no symmetry matrix is returned, the
        /// default matrix is replaced by identity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddSuperElement(SuperElementHierarchyNode hn, SuperElement se, Matrix3D transform)
        {
            transform = se.Properties.ComputeTransformForProperties() * hn.Result.Transform * transform;
            var transf = SymmetryTransformBehavior.Default.TransformForElement(Transforms).FirstOrDefault();
            var symmetryTransform = transf == default(Matrix3D) ? Matrix3D.Identity : transf;
            transform = symmetryTransform * transform;

            // Beams are added before nodes, so SetupBeamNodePositions has filled the shared
            // positions by the time UpdateModel builds beam-node labels.
            if (ShowBeams || ShowBeamsAsWireframe)
            {
                if (ShowBeams)
                    AddBeams(hn, se, transform, BeamStyle.Default, false);

                if (ShowBeamsAsWireframe)
                    AddBeamsAsWireframe(hn, se, transform, BeamStyle.Default);
            }

            if (ShowNodes)
            {
                var selectionHandler = GetSelectionHandler<BeamSelectionHandler>();
                if (selectionHandler != null)
                {
                    var beams = GetElementsOfType<Beam>(hn, se).ToList();
                    var filteredBeams = beams.Where(e => !ExcludedElementNumbers.Contains(e.ElementNumber) && ElementFilter(hn, se, e));
                    // AddRange appends, so the handler's Elements accumulates the visible beams of
                    // each super element processed.
                    selectionHandler.Elements.AddRange(filteredBeams);
                }
                AddNodes(hn, se, transform);
            }
            AddNodeLabels(hn, se, transform, NodeStyle.Default);

            if (ShowPlates)
                AddPanels<Plate>(hn, se, transform, PlateStyle);

            if (ShowPointMasses)
                AddPointMasses(hn, se, transform, PointMassStyle);

            // Each solid is replaced by its ExtrudedSolids, and the exclusion and filter checks
            // apply to these expanded items.
            static IEnumerable<Solid> quadHexaSolids(Solid solid) => solid.ExtrudedSolids;

            var quadHexaSolidsList = GetElementsOfType<Solid>(hn, se).SelectMany(quadHexaSolids).ToList();
            var quadHexaItems = quadHexaSolidsList.Where(v => !ExcludedElementNumbers.Contains(v.ElementNumber) && ElementFilter(hn, se, v)).ToList();

            // Returns two entries, read at faceIndex*4 and faceIndex*3. For example, face 2 reads
            // indices[8] and indices[6].
            object[] funcHelper(int[] indices, int faceIndex) => new object[] { indices[faceIndex * 4 + 0], indices[faceIndex * 3 + 0] };

            // At most 100 distinct corner indices are sampled. Origins returns the first
            // selectedCornerIndices[i]+1 corners when that index is visible under
            // NodeStyle.Default, and null otherwise.
            if (ShowSolids && quadHexaItems.Count > 0)
            {
                const int samplesPerSolid = 100;
                var candidateCornerIndices = quadHexaItems.Select(s => s.PositionIndices).SelectMany(i => i.SelectMany(o => o)).Distinct().ToList();
                var selectedCornerIndices = SparsifyList(candidateCornerIndices, samplesPerSolid).ToList();

                var style = new SolidStyle
                {
                    ShowVolumes = SolidStyle.ShowVolumes,
                    Fill = SolidStyle.Fill,
                    Outline = SolidStyle.Outline,
                    ShowOrigins = true,
                    Origins = (pv, i) =>
                        NodeStyle.Default != null && NodeStyle.Default.VisibilityBehavior.IsVisible(selectedCornerIndices[i]) ? pv.PositionCorners.Take(selectedCornerIndices[i] + 1).ToArray() : null
                };

                var quadHexaGeometry = new Geometry(quadHexaItems, style, hydroPressureArrowStyle: HydroPressureArrowStyle.Default, nodePositions: se.NodePositions, transform: transform);

                quadHexaGeometry.ComputeMaterialStyles(se.MaterialLibrary);

                var quadHexaResultGeometry = new GeometryModel(quadHexaGeometry.GetGeometry());

                Models.Add(quadHexaResultGeometry);

                AddElementLabels<Solid>(hn, se, transform, SolidStyle);
                AddHydroPressureArrows(hn, se, transform, HydroPressureArrowStyle.Default);
            }

            // This runs regardless of ShowSolids. It builds one model per set with faces, coloured
            // by set.Colorization, over all quad-hexa items. Corner samples are drawn from the
            // element indices of all sets together.
            if (SolidStyle.ShowSetSurfaces)
            {
                const int samplesPerSet = 100;
                var setItems = Model.Sets;

                var candidateCornerIndices = setItems.Select(s => s.ElementIndices).SelectMany(i => i.SelectMany(o => o)).Distinct().ToList();

                var selectedCornerIndices = SparsifyList(candidateCornerIndices, samplesPerSet).ToList();

                foreach (var set in setItems)
                {
                    if (set.FaceIndices.Length == 0)
                        continue;

                    var style = new SolidStyle
                    {
                        ShowVolumes = SolidStyle.ShowVolumes,
                        Fill = SolidStyle.Fill,
                        Outline = SolidStyle.Outline,
                        Colorisation = null,
                        StyleSelector = SolidStyle.StyleSelector,
                        Color = set.Colorization,
                        User = set.Colorization,
                        ShowOrigins = true,
                        Origins = (pv, i) =>
                            NodeStyle.Default != null && NodeStyle.Default.VisibilityBehavior.IsVisible(selectedCornerIndices[i]) ? funcHelper(pv.PositionCorners, (int)set.FaceIndices[i]) : null,
                    };

                    // Colorisation is cleared in the initializer, then the colorizer is set up
                    // from SolidStyle's colorisation.
                    style.InitializeColorizer(SolidStyle.Colorisation);

                    var geometry = new Geometry(quadHexaItems, style, hydroPressureArrowStyle: HydroPressureArrowStyle.Default, nodePositions: se.NodePositions, transform: transform);

                    geometry.ComputeMaterialStyles(se.MaterialLibrary);

                    var setModel = new GeometryModel(geometry.GetGeometry());

                    setModel.Style = style;

                    // The face index is mapped through the set's FaceIndices before the style
                    // selector is asked for a style.
                    setModel.StyleSelector =
                        (pointvisual, faceIndex) => style.StyleSelector(pointvisual, (int)set.FaceIndices[faceIndex]);

                    Models.Add(setModel);
                }
            }

            // Unstructured model
            {
                // The unstructured data gets the composed transform directly on its model instead
                // of through Geometry.
                var unstructuredModel = se.Element;
                if (unstructuredModel != null)
                {
                    var model = new UnstructuredModel();
                    model.Update(unstructuredModel);
                    model.Transform = transform;
                    Models.Add(model);
                }
            }
        }

        /// <summary>
        /// The hierarchy filter is evaluated once over the whole collection. When it fails, nothing
        /// is yielded. When it passes, every element of the type is yielded without per-element
        /// checks. Being an iterator, it runs only on enumeration and calls ElementsOfType twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<T> GetElementsOfType<T>(SuperElementHierarchyNode hn, SuperElement se) where T : Element
        {
            if (!hn.Result.ElementFilterHierarchy(se.ElementsOfType<T>()))
                yield break;

            foreach (var b in se.ElementsOfType<T>())
            {
                yield return b;
            }
        }

        /// <summary>
        /// Lazily yields the beams that pass both the hierarchy gate and BeamsForNodesFilter.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IEnumerable<Beam> GetBeamsUsingBeamsForNodesFilter(SuperElementHierarchyNode hn, SuperElement se)
        {
            var f = GetElementsOfType<Beam>(hn, se).Where(g => BeamsForNodesFilter(hn, se, g));

            foreach (var b in f)
            {
                yield return b;
            }
        }
    }
}
