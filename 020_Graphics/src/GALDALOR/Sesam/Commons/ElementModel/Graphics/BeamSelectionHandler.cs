/*
 * Tracks beam selection: the outer handler collects node positions with their indices, per-beam
 * triangle indices and part meshes, and two nested classes act on hits. Part selection moves part
 * meshes between selected and unselected lists, rewrites each mesh's Indices and may send a node
 * index through the factory's event provider. Point selection shows a cursor cube on a hit mesh
 * vertex and keeps a hidden cube whose position is the selected point. Parts, nodes and beam
 * indices are filled through the internal Add methods before hits are handled, because hit
 * handling reads them back.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    public class BeamSelectionHandler : ISelectionHandler
    {
        /// <summary>
        /// Nested part selection; it gets each part mesh through AddPart and reads nodeIndices and
        /// BeamTriangleIndices back through its handler reference.
        /// </summary>
        private readonly PartSelectionBeam partSelection;

        /// <summary>
        /// Nested point selection; it uses the same factory to create the cursor and selected
        /// cubes.
        /// </summary>
        private readonly PointSelectionBeam pointSelection;

        /// <summary>
        /// In this outer class it is used only to draw node cubes; both nested selections get the
        /// same instance.
        /// </summary>
        private readonly IGraphicsFactory factory;

        /// <summary>
        /// A set, so a node shared by several beams is stored once; duplicates passed to
        /// AddBeamNode are dropped here and not appended to nodeIndices.
        /// </summary>
        private readonly HashSet<Point3D> nodePositions = new HashSet<Point3D>();

        /// <summary>
        /// Filled in step with nodePositions, so the two stay aligned.
        /// </summary>
        private readonly List<int> nodeIndices = new List<int>();

        /// <summary>
        /// Keyed by beam index, each value holding that beam's triangle indices already shifted by
        /// the offset given to AddBeamTriangleIndices; GetSelectedBeamIndicies reads it by position
        /// in enumeration order, not by key.
        /// </summary>
        private readonly IDictionary<int, IList<int>> beamTriangleIndices = new Dictionary<int, IList<int>>();

        /// <summary>
        /// Both nested selections get this handler, so they can reach the node and beam tables
        /// filled through the internal Add methods.
        /// </summary>
        public BeamSelectionHandler(ElementModel elementModel, IGraphicsFactory factory)
        {
            this.factory = factory;
            partSelection = new PartSelectionBeam(elementModel, factory, this);
            pointSelection = new PointSelectionBeam(elementModel, factory, this);
        }

        /// <summary>
        /// Clears point and part selection together; the node and beam tables are kept.
        /// </summary>
        public void ClearSelection()
        {
            partSelection.ClearSelection();
            pointSelection.ClearSelection();
        }

        public IPartSelection PartSelection
        {
            get { return partSelection; }
        }

        public IPointSelection PointSelection
        {
            get { return pointSelection; }
        }

        /// <summary>
        /// Only the first index given for a position is kept: AddBeamNode(p, 3) then AddBeamNode(p,
        /// 8) stores 3.
        /// </summary>
        internal void AddBeamNode(Point3D point, int nodeIdx)
        {
            if (nodePositions.Add(point))
            {
                nodeIndices.Add(nodeIdx);
            }
        }

        /// <summary>
        /// Forwards to part selection, which registers the mesh as unselected with its distinct,
        /// sorted vertex indices.
        /// </summary>
        internal void AddPart(MeshGeometryModel model, IList<int> triangleIndices)
        {
            partSelection.AddPart(model, triangleIndices);
        }

        /// <summary>
        /// Shifts every index by offset and replaces any earlier entry for the beam; indices [0, 1,
        /// 2] with offset 10 are stored as [10, 11, 12].
        /// </summary>
        internal void AddBeamTriangleIndices(int beamIdx, IList<int> indices, int offset)
        {
            beamTriangleIndices[beamIdx] = indices.Select(i => i + offset).ToList();
        }

        /// <summary>
        /// Creates a visible cube reaching 0.2 from every stored node position, 0.4 wide in all;
        /// this class does not keep the created models.
        /// </summary>
        internal void DrawAllSelectionNodes()
        {
            foreach (var node in nodePositions)
            {
                var nodeModel = factory.CreateCuboidFromRect(PointSelectionBeam.GetCuboidModelRectangle(node, 0.2), true);
                nodeModel.FormVisibility = true;
            }
        }

        /// <summary>
        /// Pairs each node position with the index stored at the same position in nodeIndices,
        /// found by listing the set and taking the node's place in that list; the label text is
        /// that index as a string.
        /// </summary>
        internal List<BillboardTextItem> GetNodeLabelItems()
        {
            var l = (from node in nodePositions
                     let v =
                         nodeIndices[nodePositions.ToList().IndexOf(node)]
                             .ToString()
                     select new BillboardTextItem(node, v)).ToList();
            return l;
        }

        internal IDictionary<int, IList<int>> BeamTriangleIndices
        {
            get { return beamTriangleIndices; }
        }

        /// <summary>
        /// Shows a cursor cube on a hit mesh vertex and keeps a hidden cube at the selected point,
        /// whose position GetSelectedPoint reports.
        /// </summary>
        private class PointSelectionBeam : IPointSelection
        {
            private readonly BeamSelectionHandler handler;

            private readonly IGraphicsFactory factory;

            /// <summary>
            /// Visible cursor cube, 0.4 wide, created on the first vertex hit and hidden by
            /// ClearSelection.
            /// </summary>
            private CuboidModel pointModel;
            /// <summary>
            /// Hidden cube that marks the selected point; null means nothing is selected.
            /// </summary>
            private CuboidModel selectedCuboidModel;

            public PointSelectionBeam(ElementModel host, IGraphicsFactory factory, BeamSelectionHandler handler)
            {
                this.factory = factory;
                this.handler = handler;
            }

            /// <summary>
            /// Only a hit point equal to one of the hit mesh's vertices counts; any other point or
            /// model type gives null.
            /// </summary>
            public Model GetNearestPointModel(Point3D hitPoint, Model hitModel, bool select = false)
            {
                if (hitModel is MeshGeometryModel && ((MeshGeometryModel)hitModel).Vertices.Contains(hitPoint))
                {
                    return GetPointModel(hitPoint, select);
                }

                return null;
            }

            /// <summary>
            /// Builds a zero-size rectangle at the selected cube's Position and returns its
            /// midpoint, so Position (1, 2, 3) gives (1, 2, 3); null when nothing is selected.
            /// </summary>
            public Point3D GetSelectedPoint()
            {
                if (selectedCuboidModel != null)
                {
                    var rectangle = GetCuboidModelRectangle(selectedCuboidModel.Position);
                    return (rectangle.MaxPoint + rectangle.MinPoint) * 0.5;
                }

                return null;
            }

            public object GetSelectedInformation()
            {
                return GetSelectedPoint();
            }

            /// <summary>
            /// Hides the cursor and drops both cube references, so the next vertex hit creates new
            /// cubes.
            /// </summary>
            public void ClearSelection()
            {
                if (pointModel != null)
                {
                    pointModel.FormVisibility = false;
                }

                pointModel = null;
                selectedCuboidModel = null;
            }

            /// <summary>
            /// Box centred on point that reaches delta along each axis; delta 0.2 at (1, 1, 1)
            /// gives corners (0.8, 0.8, 0.8) and (1.2, 1.2, 1.2), a 0.4 cube like the cursor.
            /// </summary>
            internal static Rect3D GetCuboidModelRectangle(Point3D point, double delta = 0.0)
            {
                return new Rect3D(point - new Point3D(delta, delta, delta), point + new Point3D(delta, delta, delta));
            }

            /// <summary>
            /// The first call creates the hidden selected cube around point; later calls only move
            /// it.
            /// </summary>
            private void SetSelectedCuboid(Point3D point)
            {
                if (selectedCuboidModel == null)
                {
                    selectedCuboidModel = factory.CreateCuboidFromRect(GetCuboidModelRectangle(point, 0.2), true);
                    selectedCuboidModel.FormVisibility = false;
                }
                else
                {
                    selectedCuboidModel.Position = point;
                }
            }

            /// <summary>
            /// The first call creates the cursor cube; a first call without select also creates the
            /// hidden selected cube and returns null. Calls with select also place the hidden selected
            /// cube; later calls with select move the cursor, while later calls without select leave it
            /// where it was.
            /// </summary>
            private Model GetPointModel(Point3D point, bool select = false)
            {
                // Cursor material: the selection colour as diffuse, with the other channels
                // transparent.
                var matColor = new MaterialColors
                {
                    DiffuseColor = (Color)ViewModelConstants.SelectionColor,
                    AmbientColor = Colors.Transparent,
                    ReflectiveColor = Colors.Transparent,
                    EmissiveColor = Colors.Transparent
                };
                if (pointModel == null && select)
                {
                    pointModel = factory.CreateCuboid(point, 0.4, 0.4, 0.4, matColor);
                    pointModel.FormVisibility = true;
                    SetSelectedCuboid(point);
                    return pointModel;
                }

                if (pointModel == null && !select)
                {
                    pointModel = factory.CreateCuboid(point, 0.4, 0.4, 0.4, matColor);
                    pointModel.FormVisibility = true;
                    selectedCuboidModel = factory.CreateCuboidFromRect(GetCuboidModelRectangle(point, 0.2), true);
                    selectedCuboidModel.FormVisibility = false;
                    return null;
                }

                // Both cubes exist here, so a select moves the cursor to the new vertex and moves
                // the hidden cube with it.
                if (select)
                {
                    pointModel.Position = point;
                    pointModel.FormVisibility = true;
                    SetSelectedCuboid(point);
                    return pointModel;
                }

                // A hover without select leaves the cursor where it was and only makes it visible
                // again.
                if (!select)
                {
                    pointModel.FormVisibility = true;
                    return pointModel;
                }

                return null;
            }
        }

        /// <summary>
        /// Tracks which beam part meshes are selected and rewrites each mesh's Indices as hits add,
        /// remove, toggle or intersect a beam's triangle indices.
        /// </summary>
        private class PartSelectionBeam : IPartSelection
        {
            private readonly IGraphicsFactory factory;
            private readonly BeamSelectionHandler handler;
            /// <summary>
            /// Hits move parts between this list and the unselected one; GetSelectedPartModels
            /// hands this list out directly.
            /// </summary>
            private readonly IList<MeshGeometryModel> selectedParts = new List<MeshGeometryModel>();
            private readonly IList<MeshGeometryModel> unselectedParts = new List<MeshGeometryModel>();
            /// <summary>
            /// Current indices of each part as an ascending set; AddPart seeds it and
            /// AddToModelIndicesMap replaces it after each change.
            /// </summary>
            private readonly Dictionary<MeshGeometryModel, IEnumerable<int>> modelIndicesMap = new Dictionary<MeshGeometryModel, IEnumerable<int>>();
            /// <summary>
            /// Distinct, ascending vertex indices of each part in registration order; a part's
            /// position in this list is its beam index.
            /// </summary>
            private readonly IList<IEnumerable<int>> allPartsVerticesIndices = new List<IEnumerable<int>>();

            private IList<MeshGeometryModel> SelectedParts
            {
                get { return selectedParts; }
            }

            private IList<MeshGeometryModel> UnselectedParts
            {
                get { return unselectedParts; }
            }

            private Dictionary<MeshGeometryModel, IEnumerable<int>> ModelIndicesMap
            {
                get { return modelIndicesMap; }
            }

            private IList<IEnumerable<int>> AllPartsVerticesIndices
            {
                get { return allPartsVerticesIndices; }
            }

            public PartSelectionBeam(ElementModel host, IGraphicsFactory factory, BeamSelectionHandler handler)
            {
                this.factory = factory;
                this.handler = handler;
            }

            /// <summary>
            /// Add on an already selected part stops at the first guard; None, Add and Intersection
            /// also stop when the part is not in the unselected list, and only then is the beam
            /// chosen from the hit vertices.
            /// </summary>
            public void HandleHits(PointHitTestResult hitTestResult, SelectionModifier modifier)
            {
                if (modifier == SelectionModifier.Add && SelectedParts.Contains(hitTestResult.HitModel))
                {
                    return; // only unselected model part can be selected
                }

                if (modifier != SelectionModifier.Subtract && modifier != SelectionModifier.Toggle && !UnselectedParts.Contains(hitTestResult.HitModel))
                {
                    return; // only selected model part can be unselected
                }

                var selectedBeamIndex = GetSelectedBeamIndex(hitTestResult.HitInfo.Positions);
                var hitModel = hitTestResult.HitModel as MeshGeometryModel;
                AdjustBeamVertexIndices(hitModel, selectedBeamIndex, modifier);
            }

            /// <summary>
            /// Returns the keys of the selected beams as an array, in the order of the selected
            /// list.
            /// </summary>
            public object GetSelectedInformation()
            {
                var beamIndicies = GetSelectedBeamIndicies();
                if (beamIndicies == null)
                {
                    return null;
                }

                return beamIndicies.ToArray();
            }

            /// <summary>
            /// Returns the list itself, so callers see later selection changes.
            /// </summary>
            public IEnumerable<Model> GetSelectedPartModels()
            {
                return SelectedParts;
            }

            /// <summary>
            /// Every part with a map entry goes back to unselected, then the map and vertex lists
            /// are emptied, so hits find no registered vertices until AddPart runs again.
            /// </summary>
            public void ClearSelection()
            {
                UnselectedParts.Clear();
                SelectedParts.Clear();
                foreach (var model in ModelIndicesMap.Keys)
                {
                    UnselectedParts.Add(model);
                }
                ModelIndicesMap.Clear();
                AllPartsVerticesIndices.Clear();
            }

            /// <summary>
            /// Triangle indices [2, 0, 1, 2, 3, 1] register vertices [0, 1, 2, 3] at the next beam
            /// position; adding the same model twice makes Dictionary.Add throw.
            /// </summary>
            internal void AddPart(MeshGeometryModel model, IList<int> triangleIndices)
            {
                UnselectedParts.Add(model);
                var vertices = triangleIndices.Distinct().OrderBy(i => i).ToList();
                AllPartsVerticesIndices.Add(vertices);
                ModelIndicesMap.Add(model, new SortedSet<int>(vertices));
            }

            /// <summary>
            /// Here we need get selected beam index, the vertexIndices contains the combinations of indices that belong to different beams.
            /// I just check the intercept of these indices, return which compare with indies is bigger (says large subset)
            /// </summary>
            /// <param name="vertexIndices">
            /// Thesse are vertices indices for each triangle in mesh model, there could be overlap cause of Demalunation.
            /// It split each triangle to pair vertices(pair is just order)(just like linear)
            /// </param>
            private int GetSelectedBeamIndex(IReadOnlyCollection<int> vertexIndices)
            {
                // Each hit vertex votes for every part that holds it; the part holding the most
                // hit vertices wins and the earliest registered breaks ties. First throws
                // when no part holds any hit vertex.
                var l = new List<Tuple<int, int>>();
                foreach (var vertex in vertexIndices)
                {
                    foreach (var plist in AllPartsVerticesIndices)
                    {
                        foreach (var index in plist)
                        {
                            if (vertex == index)
                            {
                                // The grouping below uses only the part position in Item2.
                                l.Add(new Tuple<int, int>(plist.Count(), AllPartsVerticesIndices.IndexOf(plist)));
                            }
                        }
                    }
                }

                // Hits {4, 5, 6} with part 0 holding 0 to 5 and part 1 holding 5 to 9 give part 0
                // two votes (4, 5) and part 1 two votes (5, 6); the tie goes to position 0.
                var max = l.GroupBy(c => c.Item2).OrderByDescending(g => g.Count()).ThenBy(g => g.Key).First();
                return max.Key;
            }

            /// <summary>
            /// Returns the first registered part whose vertex list holds the model's current
            /// indices as one contiguous run; list [0, 1, 2, 3] with map entry {1, 2} matches.
            /// Throws when no part matches.
            /// </summary>
            private int GetSelectedBeamIndex(MeshGeometryModel selectedPart)
            {
                var i = 0;
                foreach (var plist in AllPartsVerticesIndices)
                {
                    if (plist.ToList().SubListIndex(ModelIndicesMap[selectedPart].ToArray()) > -1)
                    {
                        return i;
                    }
                    i++;
                }

                throw new Exception("Invalid sub collection of elements");
            }

            /// <summary>
            /// Looks up the registered vertex list at the beam position and applies the modifier
            /// with it.
            /// </summary>
            private void AdjustBeamVertexIndices(MeshGeometryModel model, int selectedBeamIndex,
                SelectionModifier modifier)
            {
                AdjustBeamVertexIndices(model, AllPartsVerticesIndices[selectedBeamIndex].ToList(), modifier);
            }

            /// <summary>
            /// Works on a copy of the model's current indices, changes that copy and the model's
            /// list membership for the modifier, then passes it to AdjustModelVertexIndicesImpl to
            /// store and publish.
            /// </summary>
            private void AdjustBeamVertexIndices(MeshGeometryModel model, IList<int> beamTriangleIndices,
                SelectionModifier modifier)
            {
                var indices = ModelIndicesMap[model].ToList();

                switch (modifier)
                {
                    // None makes the hit part the only selection: every other selected part goes
                    // back to unselected with the indices of its map entry restored to its mesh.
                    case SelectionModifier.None:
                        // Taking the hit part out of both lists first keeps it out of the loop
                        // that unselects the rest.
                        UnselectedParts.Remove(model);
                        SelectedParts.Remove(model);
                        foreach (var partModel in SelectedParts.ToList())
                        {
                            SelectedParts.Remove(partModel);
                            UnselectedParts.Add(partModel);
                            partModel.Indices = ModelIndicesMap[partModel].ToList();
                        }

                        SelectedParts.Add(model);
                        break;
                    // Indices [0, 1] with beam [1, 2] become [0, 1, 2].
                    case SelectionModifier.Add:
                        UnselectedParts.Remove(model);
                        SelectedParts.Add(model);
                        foreach (var i in beamTriangleIndices)
                        {
                            // Indices not yet present are appended; the list is sorted afterwards
                            // to stay ascending.
                            if (indices.Contains(i))
                            {
                                continue;
                            }

                            indices.Add(i);
                        }

                        indices.Sort();
                        break;
                    case SelectionModifier.Subtract:
                        UnselectedParts.Remove(model);
                        SelectedParts.Remove(model);
                        // Removing a whole beam empties its entry and the indices passed to the
                        // model index update below.
                        if (modifier == SelectionModifier.Subtract && beamTriangleIndices.Count == indices.Count)
                        {
                            ModelIndicesMap[model] = Array.Empty<int>();
                            indices.Clear();
                            break;
                        }

                        // Otherwise each beam index that is held is removed: indices [0, 1, 2, 3,
                        // 4, 5] with beam [3, 4, 5, 6] leave [0, 1, 2].
                        foreach (var i in beamTriangleIndices)
                        {
                            if (!indices.Contains(i))
                            {
                                continue;
                            }

                            indices.Remove(i);
                        }

                        break;
                    // Flips the part between the lists: an unselected part gains every beam index,
                    // and a selected part loses the beam indices it holds.
                    case SelectionModifier.Toggle:
                        if (UnselectedParts.Contains(model))
                        {
                            UnselectedParts.Remove(model);
                            SelectedParts.Add(model);
                            indices.AddRange(beamTriangleIndices);
                        }
                        else if (SelectedParts.Contains(model))
                        {
                            SelectedParts.Remove(model);
                            UnselectedParts.Add(model);
                            foreach (var i in beamTriangleIndices)
                            {
                                if (!indices.Contains(i))
                                {
                                    continue;
                                }

                                indices.Remove(i);
                            }
                        }

                        break;
                    case SelectionModifier.Intersection:
                        UnselectedParts.Remove(model);
                        SelectedParts.Add(model);
                        // Keeps only indices that are also in the beam: [0, 1, 2] with beam [1, 2,
                        // 5] leaves [1, 2].
                        foreach (var i in indices.ToList())
                        {
                            if (!beamTriangleIndices.Contains(i))
                            {
                                indices.Remove(i);
                            }
                        }
                        // A part left with no indices goes back into the unselected list
                        // and leaves the selected list.
                        if (modifier == SelectionModifier.Intersection && indices.Count == 0)
                        {
                            SelectedParts.Remove(model);
                            UnselectedParts.Add(model);
                        }

                        break;
                }

                AdjustModelVertexIndicesImpl(model, indices);
            }

            /// <summary>
            /// Picks the largest index that is also a node index, then publishes it with the part's
            /// selection state; if none matches, nodeIndex stays -1 and nothing is published.
            /// </summary>
            private void AdjustModelVertexIndicesImpl(MeshGeometryModel model, IList<int> indices)
            {
                var nodes = handler.nodeIndices;
                var nodeIndex = -1;
                // With nodeIndices [0, 7, 12] and indices [3, 7, 12, 13], the loop ends with
                // nodeIndex 12.
                foreach (var index in indices)
                {
                    // FirstOrDefault gives 0 when index is absent, so the Contains check decides
                    // whether the index counts.
                    var node = nodes.FirstOrDefault(n => n == index);
                    if (nodes.Contains(index) && node >= nodeIndex)
                    {
                        nodeIndex = node;
                    }
                }
                // result is true only when the new indices equal the stored set in ascending order
                // and the part is selected; then the mesh and the map stay unchanged.
                var currentIndices = ModelIndicesMap[model];
                var result = currentIndices.SequenceEqual(indices) &&
                             SelectedParts.Contains(model);

                if (!result)
                {
                    model.Indices = indices;
                    AddToModelIndicesMap(model, indices);
                }

                if (nodes.Contains(nodeIndex))
                {
                    // The IndexOf lookup returns nodeIndex itself, so the event carries that node
                    // index and whether the part is now selected.
                    factory.EventProvider.OnNext(new
                        SelectionObject<int>
                        {
                            SelectedObject = handler.nodeIndices[nodes.IndexOf(nodeIndex)],
                            IsSelected = SelectedParts.Contains(model)
                        });
                }
            }

            /// <summary>
            /// Stores an ascending copy of indices, replacing any entry the model already had.
            /// </summary>
            private void AddToModelIndicesMap(MeshGeometryModel model, IList<int> indices)
            {
                if (ModelIndicesMap.ContainsKey(model))
                {
                    ModelIndicesMap[model] = new SortedSet<int>(indices);
                }
                else
                {
                    ModelIndicesMap.Add(model, new SortedSet<int>(indices));
                }
            }

            /// <summary>
            /// Maps each selected part to its registered position, then takes the key of the
            /// BeamTriangleIndices entry at that position in enumeration order; a part at position
            /// 2 reports the third key.
            /// </summary>
            private IList<int> GetSelectedBeamIndicies()
            {
                IList<int> beamIndicies = new List<int>();
                foreach (var part in SelectedParts)
                {
                    var index = GetSelectedBeamIndex(part);
                    var element = handler.BeamTriangleIndices.ElementAt(index);
                    beamIndicies.Add(element.Key);
                }

                return beamIndicies;
            }
        }
    }

}
