/*
 * Abstract base for scene nodes that turn reference geometry into child models and keep
 * per-view-case appearance, hover and selectability state for them. Subclasses fill the view-case
 * array through CreateViewCaseValues and Generate, and AssignViewCaseMaterial later pushes the
 * chosen entry's materials and line color onto the children. Static helpers build single line
 * models from face edges or triangle meshes, place text labels from a bounding box and a normal,
 * and format tooltip numbers. When given a target, the node registers in a data-flow graph and
 * links itself to that target; NotifyChanged forwards changes through its DataFlowEntry. Hover
 * styling stores original materials and colors in two dictionaries so they can be put back on
 * mouse exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Helper;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using Color = OBBEBEX.One.Graphics.Color;
using Colors = OBBEBEX.One.Graphics.Colors;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics
{
    public abstract class Primitive3D : CompositeModel, IDataFlowSource, IDataFlowTarget
    {
        public static readonly Color DefaultHoverColor = Colors.Violet;
        public static readonly Color LineColorOfAdditionalPickableModels = Colors.Black;

        /// <summary>
        /// Indexed by view-case position; each entry holds visibility, front and back material,
        /// line color and label. Only ResizeViewCaseValues creates it. Every index-based accessor
        /// below assumes it is non-null and long enough, otherwise the array access throws.
        /// </summary>
        protected ViewCaseValue[] _viewCaseValues;
        /// <summary>
        /// Kept from the constructor so that materials made later, such as the hover material and
        /// the AssignMeshColor materials, come from the same factory as the base model.
        /// </summary>
        protected IGraphicsFactory _factory;
        // List<element indice>
        public List<LineModel> InvisibleLines { get; set; } = new List<LineModel>();
        // List<mesh indice>
        public List<MeshGeometryModel> InvisibleMesh { get; set; } = new List<MeshGeometryModel>();

        //hover
        private ColorMaterial _colorMaterial;
        /// <summary>
        /// Front and back materials of each mesh, captured on the first hover-in and restored on
        /// hover-out. AssignStandardHoverStyleMesh clears it after restoring, so the next hover
        /// captures fresh values.
        /// </summary>
        private readonly Dictionary<MeshGeometryModel, Material[]> _originalMeshMaterial = new Dictionary<MeshGeometryModel, Material[]>();
        /// <summary>
        /// Color of each line model before its first hover-in, restored and then cleared on
        /// hover-out in the same way as the mesh map.
        /// </summary>
        private readonly Dictionary<LineModel, Color> _originalLineColor = new Dictionary<LineModel, Color>();

        public const double LineThicknessOfAdditionalPickableModels = 2.0;
        public abstract void Generate(ICollection<IViewCase> viewCases);
        protected abstract void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory);
        public bool RegenOnViewcaseChanged { get; set; }

        public virtual bool IsResultVisible(OBBEBEX.One.Graphics.Model child)
        {
            return false;
        }

        public bool TemporaryVisible { get; private set; }

        /// <summary>
        /// Showing the node temporarily also drops it from the bounds calculation. Hiding it again
        /// does not set IncludeInBounds back, so a caller that wants it counted again must restore
        /// that flag itself.
        /// </summary>
        public void SetTemporaryVisible(bool visible)
        {
            TemporaryVisible = visible;
            if (visible)
            {
                IncludeInBounds = false;
            }
        }

        public IDataFlowEntry DataFlowEntry { get; set; }
        public ViewCaseValue[] ViewCaseValues
        {
            get { return _viewCaseValues; }
            set { _viewCaseValues = value; }
        }

        /// <summary>
        /// With a null target the node stays outside the data-flow graph: nothing is registered and
        /// no reference is added. Otherwise it registers under the "Geometry" category with the
        /// given name and then adds itself as a source of the target.
        /// </summary>
        protected Primitive3D(IDataFlowTarget target, string dataFlowName, IGraphicsFactory factory) : base(factory)
        {

            this._factory = factory;
            RegenOnViewcaseChanged = false;

            if (target == null)
                return;

            DataFlowService.Service.Register("Geometry", dataFlowName, this);
            target.AddReference(this);
        }

        public virtual void UpdateLabels(int iViewCase)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void ResizeViewCaseValues(int numViewCases)
        {
            // Only grows. When the array is missing or too short, it is replaced wholesale by
            // fresh invisible entries, so values set earlier are lost. When it is already long
            // enough, it is kept as is, including any entries past numViewCases. Example: length 3
            // with a request for 5 gives five new entries; a request for 2 leaves all three old
            // entries untouched.
            if (_viewCaseValues == null || _viewCaseValues.Length < numViewCases)
            {
                _viewCaseValues = Enumerable.Range(0, numViewCases).Select(i => new ViewCaseValue {Visible = false}).ToArray();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void SetViewCaseVisible(int index, bool visible)
        {
            _viewCaseValues[index].Visible = visible;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void SetViewCaseValue(int index, Material material, Material backMaterial, Color lineColor)
        {
            // Assigning an appearance also marks the view case visible, so callers need not call
            // SetViewCaseVisible separately.
            _viewCaseValues[index].Visible = true;
            _viewCaseValues[index].Material = material;
            _viewCaseValues[index].BackMaterial = backMaterial;
            _viewCaseValues[index].LineColor = lineColor;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void SetViewCaseLabel(int index, string label, bool visible)
        {
            _viewCaseValues[index].LabelVisible = visible;
            _viewCaseValues[index].Label = label;

        }

        /// <summary>
        /// Reads the entry written by SetViewCaseValue; an index beyond the array throws.
        /// </summary>
        public virtual Material GetResultMaterial(int index)
        {
            return _viewCaseValues[index].Material;
        }

        public virtual Material GetResultBackMaterial(int index)
        {
            return _viewCaseValues[index].BackMaterial;
        }

        public virtual Color GetResultLineColor(int index)
        {
            return _viewCaseValues[index].LineColor;
        }

        /// <summary>
        /// Null sources are ignored, and when no DataFlowEntry is attached the call does nothing.
        /// </summary>
        public void AddReference(IDataFlowSource source)
        {
            if (source != null)
            {
                DataFlowEntry?.AddReference(source);
            }
        }

        /// <summary>
        /// The source array is not passed on; subclasses react through OnPerformAction, which does
        /// nothing in this class.
        /// </summary>
        public void PerformAction(IDataFlowSource[] sourceArray)
        {
            OnPerformAction();
        }

        public virtual void PerformActionOnException(IDataFlowSource[] sourceArray)
        {

        }

        protected virtual void OnPerformAction()
        {

        }

        /// <summary>
        /// No-op when DataFlowEntry is null, for example when the constructor received no target.
        /// </summary>
        public void NotifyChanged()
        {
            DataFlowEntry?.NotifyChanged(this);
        }

        /// <summary>
        /// Runs six filtered passes over the same faces. Each pass adds at most one line model,
        /// colored by how many co-edges an edge has: exactly 0, 1, 2, 3 and 4, then -4 for four or
        /// more. The first three passes tag their model with a fixed string; the others use the
        /// caller's tag. Because -4 also matches exactly four, an edge with four co-edges is drawn
        /// by both the yellow pass and the green pass.
        /// </summary>
        public static void CreateLinesBoundaryEdgesColorFromParentCount(IGraphicsFactory factory, CompositeModel model, List<RefFace> faces, bool isSelectable = true, object tag = null, double moveFractionTowardsBbCentre = 0.0)
        {
            CreateLinesBoundaryEdges(factory, model, faces, isSelectable, "CoEdgeNr0", moveFractionTowardsBbCentre, 0);
            CreateLinesBoundaryEdges(factory, model, faces, isSelectable, "CoEdgeNr1", moveFractionTowardsBbCentre, 1);
            CreateLinesBoundaryEdges(factory, model, faces, isSelectable, "CoEdgeNr2", moveFractionTowardsBbCentre, 2);
            CreateLinesBoundaryEdges(factory, model, faces, isSelectable, tag, moveFractionTowardsBbCentre, 3);
            CreateLinesBoundaryEdges(factory, model, faces, isSelectable, tag, moveFractionTowardsBbCentre, 4);
            CreateLinesBoundaryEdges(factory, model, faces, isSelectable, tag, moveFractionTowardsBbCentre, -4);
        }

        /// <summary>
        /// Here a boundary edge is one owned by exactly one face and carrying no seam names.
        /// </summary>
        protected static void CreateLinesBoundaryEdgesOfFaceList(IGraphicsFactory factory, CompositeModel model, List<RefFace> faces, bool isSelectable = true, object tag = null, Color? defaultColor = null, double? defaultLineThickness = null)
        {
            CreateLinesBoundaryOrInternalEdgesOfFaceList(factory, model, faces, isSelectable, tag, defaultColor, defaultLineThickness, true);
        }

        /// <summary>
        /// Here an internal edge is any edge whose face count is not one.
        /// </summary>
        protected static void CreateLinesInternalEdgesOfFaceList(IGraphicsFactory factory, CompositeModel model, List<RefFace> faces, bool isSelectable = true, object tag = null, Color? defaultColor = null, double? defaultLineThickness = null)
        {
            CreateLinesBoundaryOrInternalEdgesOfFaceList(factory, model, faces, isSelectable, tag, defaultColor, defaultLineThickness, false);
        }

        /// <summary>
        /// Collects every qualifying edge of every face into one vertex list and one index list,
        /// then adds a single line model. Edges are not deduplicated, so an internal edge shared by
        /// two listed faces contributes its points twice.
        /// </summary>
        private static void CreateLinesBoundaryOrInternalEdgesOfFaceList(IGraphicsFactory factory, CompositeModel model, List<RefFace> faces, bool isSelectable, object tag, Color? defaultColor, double? defaultLineThickness, bool boundary)
        {
            List<Point3D> vertices = new List<Point3D>();
            List<int> indices = new List<int>(); // 2 vertex indexes for each line (because they are defined by 2 points)

            foreach (RefFace face in faces)
            {
                foreach (RefCoEdge coEdge in face.Boundary.CoEdges)
                {
                    RefEdge foundEdge = coEdge.Edge;

                    if (boundary)
                    {
                        if (foundEdge.Faces.Count != 1)
                            continue;
                        if (foundEdge.Curve.SeamNames.Count > 0) // exclude seam from boundary edges
                            continue;
                    }
                    else
                    {
                        if (foundEdge.Faces.Count == 1)
                            continue;
                    }

                    var points = GetListPoints(foundEdge);

                    // Each edge's polyline is appended after the vertices already collected, so
                    // its segment indices are offset by the current count. Example: a first edge
                    // with 3 points gives the pairs (0,1) and (1,2); a second edge then starts at
                    // offset 3.
                    int offset = vertices.Count;

                    for (int i = 1; i < points.Count; i++)
                    {
                        indices.Add(offset + i - 1);
                        indices.Add(offset + i);
                    }

                    vertices.AddRange(points);
                }
            }

            // When no edge qualifies, no model is added at all.
            if (vertices.Count <= 0)
                return;

            // Null arguments fall back to the display options' boundary curve color and thickness.
            Color lineColor = defaultColor ?? DisplayOptions.BoundaryCurveLineColor;
            double lineThickness = defaultLineThickness ?? DisplayOptions.BoundaryCurveLineThickness;

            LineGeometry lineGeometry = GeometryHelper.CreateLineGeometry(factory, vertices, indices);

            model.Add(GeometryHelper.CreateLineModel(factory, lineGeometry, isSelectable, tag, string.Empty, lineColor, lineThickness));
        }

        // move some percentace (moveFractionTowardsBbCentre) towards the centre of the edge bounding box
        // the color depends on IRefEdge.CoEdges.Count (color represents number of/boundary count)
        protected static void CreateLinesBoundaryEdges(IGraphicsFactory factory, CompositeModel model, List<RefFace> faces, bool isSelectable = true, object tag = null, double moveFractionTowardsBbCentre = 0.0, int parentCount = -1, Point3D? centre = null, Color? defaultColor = null, double? defaultLineThickness = null)
        {
            // Builds one line model from face edges using one of three filters. With a centre,
            // edges lying between two shown faces at nearly opposite sort angles are skipped.
            // Without a centre, a parentCount of -1 keeps all edges; zero or above keeps edges
            // with exactly that many co-edges; below -1 keeps edges with at least its absolute
            // value. Points can also be pulled by moveFractionTowardsBbCentre toward either the
            // given centre or each face's bounding-box centre.
            List<Point3D> vertices = new List<Point3D>();
            List<int> indices = new List<int>(); // 2 vertex indexes for each line (because they are defined by 2 points)				

            BoundingBox bb = null;
            List<RefEdge> edgesAlreadyCreated = new List<RefEdge>(); // Can add an edge to the edge list multiple times, because it has possibly two boundaryEdges objects, that contains the same edge reference. Therefore check if already created for external round-edges on face boundary.
            // Filled only when a centre is given. The first graphic face of each ref face is what
            // co-edges are compared against in the skip test below.
            List<Face> surfaceFaces = new List<Face>();
            if (centre != null)
            {
                // Get face graphics from ref faces to check if ref edge are graphically boundary edges between two selected surfaces, which shall be hidden
                surfaceFaces.AddRange(faces.Select(f => f.Faces[0]).ToList());
            }

            #region faces
            foreach (RefFace face in faces)
            {
                // Edges to draw for this face. Without a centre, bb is refreshed per face and
                // serves as the offset target; with a centre, bb stays null and is not used.
                var refedgelist = new List<RefEdge>();
                
                //round patch point to the middle?
                if (centre == null)
                    bb = face.GetBoundingBox();

                //faces, boundary
                if (moveFractionTowardsBbCentre > Tolerance.Default && centre == null)
                {
                    // a round surface with no but a connection to it self
                    refedgelist.AddRange(face.Boundary.CoEdges.Select(e => e.Edge).ToList());
                }
                else
                {
                    // This branch deduplicates through a List, so the Contains check is a linear
                    // search. It is bypassed when points are offset toward each face's own box
                    // centre, because each face then needs its own shifted copy of a shared edge.
                    foreach (var item in face.Boundary.CoEdges)
                    {
                        if (!edgesAlreadyCreated.Contains(item.Edge))
                        {
                            refedgelist.Add(item.Edge);
                        }
                    }                    
                    edgesAlreadyCreated.AddRange(refedgelist);
                }

                #region refedgelist
                foreach (RefEdge foundEdge in refedgelist)
                {
                    if (centre != null)
                    {
                        // Check if edge is bordered by graphical shown faces
                        List<RefCoEdge> coedges = foundEdge.CoEdges.FindAll(e => surfaceFaces.Contains(e.SurfaceFace));
                        // Exactly two co-edges on shown faces means the edge sits between two
                        // displayed surfaces. Sort angles that differ by about π (within 0.15)
                        // mark the edge as lying between them, and it is skipped. Example: angles
                        // 0.1 and 3.2 give |π − 3.1| ≈ 0.04, so it is skipped; 0.1 and 2.0 give
                        // about 1.24, so it is drawn. Edges with other counts are drawn, and
                        // parentCount is not applied in this mode.
                        if (coedges.Count == 2)
                        {
                            double diff = System.Math.Abs(Math.PI - System.Math.Abs(coedges[0].SortAngle - coedges[1].SortAngle));
                            if (diff < 0.15)
                            {
                                // Edge between the two surfaces, skip drawing
                                continue;
                            }
                        }
                    }
                    else if (parentCount > -1)
                    {
                        // Zero or a positive value keeps only edges with exactly that many
                        // co-edges. A value below -1 keeps edges with at least its absolute value.
                        // For -4, a count of 3 gives -3 > -4 and is skipped, while counts of 4 or
                        // 5 give -4 or -5 and are kept.
                        if (foundEdge.CoEdges.Count != parentCount)
                            continue;
                    }
                    else if (parentCount < -1) 
                    {
                        // negative number indicates that the number of coedge shall be equal to or higher, not exact as usual positive number
                        if ((foundEdge.CoEdges.Count * -1) > parentCount) // a face has 2 coedges with curve and surface
                            continue;
                    }

                    List<Point3D> lst = GetListPoints(foundEdge);

                    List<Point3D> lst2;
                    // Offsetting happens only above the tolerance, so a zero fraction leaves the
                    // points exactly as GetListPoints returned them.
                    if (moveFractionTowardsBbCentre > Tolerance.Default)
                    {                        
                        if (centre != null)
                            lst2 = OffsetPointsTowardsCentre(lst, (Point3D)centre, moveFractionTowardsBbCentre);
                        else
                            lst2 = OffsetPointsTowardsCentreBB(lst, bb, moveFractionTowardsBbCentre);
                    }
                    else
                    {
                        lst2 = lst;
                    }

                    int TopVertexCount = vertices.Count;
                    for (int i = 1; i < lst2.Count; i++)
                    {
                        indices.Add(TopVertexCount + i - 1);
                        indices.Add(TopVertexCount + i);
                    }

                    vertices.AddRange(lst2);
                }
                #endregion
            }
            #endregion

            if (vertices.Count <= 0)
                return;

            // Fallbacks are the display-option color and a thickness of 1.0, unlike the face-list
            // variant, which falls back to the display-option thickness.
            Color lineColor = defaultColor ?? DisplayOptions.BoundaryCurveLineColor;
            double lineThickness = defaultLineThickness ?? 1.0;

            // The fixed colors below apply whenever either default is missing, and they then
            // replace even a supplied color. With a centre, the line becomes translucent light
            // grey. Otherwise, a parentCount other than -1 picks the color; for example, 3 gives
            // blue at thickness 2. With -1 and no centre, the fallbacks stay.
            if (!defaultColor.HasValue || !defaultLineThickness.HasValue)
            {
                //rounded surface (centre != null)
                //coedge in edge/curve count: red = 1, 4 = yelloy, 3 = blue 

                if (centre != null)
                {
                    // Grey cascade lines set to much more transparent
                    lineColor = Color.FromArgb(150, 200, 200, 200); // not using defaultColor.    
                }
                else if (parentCount != -1)
                {
                    switch (parentCount)
                    {
                        case 0: // contour on mirror plane where y near 0
                        case 1:
                            lineColor = Colors.Red;
                            lineThickness = 2.0;
                            break;
                        case 2:
                            lineColor = Colors.Black;
                            break;
                        case 3:
                            lineColor = Colors.Blue;
                            lineThickness = 2.0;
                            break;
                        case 4:
                            lineColor = Colors.Yellow;
                            lineThickness = 2.0;
                            break;
                        // Any other count, including the -4 "four or more" pass, is drawn green at
                        // thickness 2.
                        default:
                            lineColor = Colors.Green;
                            lineThickness = 2.0;
                            break;
                    }
                }
            }

            LineGeometry lineGeometry = GeometryHelper.CreateLineGeometry(factory, vertices, indices);

            model.Add(GeometryHelper.CreateLineModel(factory, lineGeometry, isSelectable, tag, string.Empty, lineColor, lineThickness));           
        }

        /// <summary>
        /// Samples an edge as a polyline using its first underlying edge. A straight edge gives
        /// just its two end vertices. A curved edge with a parameter length under 3 that already
        /// has mesh points reuses those. Otherwise the curve is sampled with one point per 0.1 of
        /// parameter length plus one, capped at 150. Example: length 2.5 without mesh points gives
        /// 26 points, length 5 gives 51, and length 20 gives 201, clamped to 150.
        /// </summary>
        private static List<Point3D> GetListPoints(RefEdge foundEdge)
        {
            List<Point3D> lst;
            if (foundEdge.Edges[0].IsEdgeStraight())
            {
                lst = new List<Point3D>();
                lst.Add(foundEdge.Vertex1.Point.Point3D);
                lst.Add(foundEdge.Vertex2.Point.Point3D);
            }
            else
            {
                var length = foundEdge.Edges[0].GetTParameterLength();
                if (length < 3 && foundEdge.Edges[0].GetNumberOfMeshPoints() > 0)
                {
                    lst = foundEdge.Edges[0].GetMeshLineGeometry().Points.Select(point => point.Point).ToList();
                }
                else
                {
                    // One more vertex per every 100mm
                    int noVertex = (int)(length / 0.1) + 1;
                    if ((length < 4) && (noVertex > 70))
                        noVertex = 70;
                    else
                    {
                        if (noVertex > 150)
                            noVertex = 150;
                    }

                    List<CurvePoint> castGeomPoints = new List<CurvePoint>();
                    foundEdge.Edges[0].GetGeometry(castGeomPoints, noVertex, false, true, false);

                    lst = castGeomPoints.Select(point => point.Point3D).ToList();
                }
            }

            return lst;
        }

        public static List<Point3D> OffsetPointsTowardsCentreBB(List<Point3D> originalPoints, BoundingBox bb, double factor)
        {
            // The centre is the midpoint of the box on each axis; the points are then moved toward
            // it by the factor.
            Point3D centre = new Point3D((bb.MinPoint.X + bb.MaxPoint.X) / 2, (bb.MinPoint.Y + bb.MaxPoint.Y) / 2, (bb.MinPoint.Z + bb.MaxPoint.Z) / 2);
            return OffsetPointsTowardsCentre(originalPoints, centre, factor);
        }

        protected static List<Point3D> OffsetPointsTowardsCentre(List<Point3D> originalPoints, Point3D centre, double factor)
        {
            List<Point3D> new2 = new List<Point3D>();
          
            foreach (var pos in originalPoints)
            {
                new2.Add(OffsetPointAgainstCentre(pos, centre, factor));
            }

            return new2;
        }

        /// <summary>
        /// Moves p toward centre by a fraction of the distance: p + (centre − p)·factor. Example: p
        /// (0,0,0), centre (10,0,0) and factor 0.1 give (1,0,0). A factor of 0 leaves p unchanged,
        /// 1 lands on the centre, and a negative factor moves away from it.
        /// </summary>
        public static Point3D OffsetPointAgainstCentre(Point3D p, Point3D centre, double factor)
        {
            double xo = centre.X - p.X;
            double yo = centre.Y - p.Y;
            double zo = centre.Z - p.Z;

            return new Point3D(p.X + xo * factor, p.Y + yo * factor, p.Z + zo * factor);
        }

        #region Edges of the Mesh indices visualization

        /// <summary>
        /// Draws the outline of a triangle mesh whose indices come in groups of three. Each
        /// triangle's indices are sorted and split into three sorted pairs, so a shared edge gives
        /// the same tuple whichever triangle lists it. Pairs occurring exactly once are boundary
        /// edges. Example: triangles (0,1,2) and (2,1,3) share (1,2), which is dropped, leaving
        /// (0,1), (0,2), (1,3) and (2,3). Unlike the face-based overloads, a model is added even
        /// when no edge is found.
        /// </summary>
        protected void CreateLinesBoundaryEdges(IGraphicsFactory factory, CompositeModel model, List<int> indices, List<Point3D> points, bool isSelectable = true, object tag = null, Color? defaultColor = null, double? lineThickness = null)
        {
            // Edges which only occur once are boundary edges, not mesh connections, needed for planar edges
            var boundaryedges = indices.Select((indice, index) => new { TriangleIndex = index / 3, Indice = indice })
                .GroupBy(triangle => triangle.TriangleIndex)
                .Select(triangleGroup => triangleGroup.Select(triangle => triangle.Indice).OrderBy(i => i).ToArray())
                .SelectMany(triangle => new[]
                {
                    new Tuple<int,int>(triangle[0], triangle[1]),
                    new Tuple<int,int>(triangle[0], triangle[2]),
                    new Tuple<int,int>(triangle[1], triangle[2])
                }, (triangle, edge) => edge)
                .GroupBy(edge => edge)
                .Where(edgeGroup => edgeGroup.Count() == 1)
                .Select(edgeGroup => edgeGroup.Key);   

            List<Point3D> lineVertices = new List<Point3D>();
            List<int> lineMeshIndexes = new List<int>();
            // Maps a mesh vertex index to its position in lineVertices, so a vertex shared by
            // several boundary edges is copied only once.
            Dictionary<int, int> edgeIndexToLineIndex = new Dictionary<int, int>(indices.Count);

            // Returns the line-vertex index for mesh index i, appending points[i] the first time
            // that index is seen.
            int CheckAndAddVertex(int i)
            {
                int index;
                if (!edgeIndexToLineIndex.TryGetValue(i, out index))
                {
                    lineVertices.Add(points[i]);
                    index = lineVertices.Count - 1;
                    edgeIndexToLineIndex.Add(i, index);
                }

                return index;
            }

            foreach (var edge in boundaryedges)
            {
                List<int> tmpLineMeshIndexes = new List<int>();
                tmpLineMeshIndexes.Add(CheckAndAddVertex(edge.Item1));
                tmpLineMeshIndexes.Add(CheckAndAddVertex(edge.Item2));

                lineMeshIndexes.AddRange(tmpLineMeshIndexes);
            }

            LineGeometry lineGeometry = GeometryHelper.CreateLineGeometry(factory, lineVertices, lineMeshIndexes);

            model.Add(GeometryHelper.CreateLineModel(factory, lineGeometry, isSelectable, tag, string.Empty, defaultColor, lineThickness));
        }
        #endregion

        /// <summary>
        /// True when any of the other faces lists the same edge, compared with ==; an empty
        /// collection gives false.
        /// </summary>
        protected static bool HasCommonEdge(RefEdge refEdge, IEnumerable<RefFace> otherFaces) => otherFaces.SelectMany(otherFace => otherFace.RefEdges).Any(otherEdge => otherEdge == refEdge);

        #region Orientated text helpers

        /// <summary>
        /// Sums the normals, normalises the sum, then flips it so that Z is not negative. A nearly
        /// horizontal result (|Z| &lt; 0.1) is also flipped to a non-negative Y. Example:
        /// (0,-1,0.05) keeps its sign for Z but has Y &lt; 0, so it becomes roughly (0,1,-0.05). An
        /// empty list returns the zero vector, for which CreateTextModel makes no label.
        /// </summary>
        protected Vector3D GetNormalAverage(List<Vector3D> normals)
        {
            if (normals.Count <= 0)
                return Vector3D.Zero;

            Vector3D averageNormal = new Vector3D();
            foreach(var normal in normals)
            {
                averageNormal += normal;
            }

            averageNormal = averageNormal.Normalized();

            if (averageNormal.Z < 0)
                averageNormal *= -1;
            else if(Math.Abs(averageNormal.Z) < 0.1 && averageNormal.Y < 0)
                averageNormal *= -1;
            return averageNormal;
        }

        /// <summary>
        /// Takes the cross product of the text direction and the normal and orients it. When |Z| ≥
        /// 0.1, a negative Z is flipped. For a nearly horizontal result the Y sign decides instead:
        /// Y ≥ 0 for the first side, and Y ≤ 0 when otherSide is set.
        /// </summary>
        private static Vector3D GetUpDirection(Vector3D direction, Vector3D normal, bool otherSide)
        {
            Vector3D downdirection = Vector3D.CrossProduct(direction,normal);

            if (Math.Abs(downdirection.Z) < 0.1)
            {
                if (otherSide)
                {                
                    if (downdirection.Y > 0)
                        downdirection *= -1;
                }
                else
                {
                    if (downdirection.Y < 0)
                        downdirection *= -1;
                }
            }
            else if (downdirection.Z < 0)
                downdirection *= -1;
            return downdirection;
        }

        /// <summary>
        /// Picks the unit axis of the box's longest extent. Ties on the largest extent fall to Z;
        /// for example, a box 2 by 2 by 1 gives the Z axis. For a nearly horizontal normal, the
        /// axis is reversed on the first side only, so the two labels of CreateTextModel run in
        /// opposite directions.
        /// </summary>
        private static Vector3D GetDirectionfromBb(IBoundingBox bb, Vector3D normal, bool oppositeSide)
        {
            Vector3D direction;
            var x = bb.MaxPoint.X - bb.MinPoint.X;
            var y = bb.MaxPoint.Y - bb.MinPoint.Y;
            var z = bb.MaxPoint.Z - bb.MinPoint.Z;
            if (x > y && x > z)
            {
                direction = new Vector3D(1, 0, 0);
            }
            else if (y > x && y > z)
            {
                direction = new Vector3D(0, 1, 0);
            }
            else
            {
                direction = new Vector3D(0, 0, 1);
            }

            if (Math.Abs(normal.Z) < 0.1 && !oppositeSide)
            {
                direction *=  -1;
            }

            return direction;
        }

        #endregion

        #region Easy-To-Use TextItem Methods

        /// <summary>
        /// A color is dark when every RGB channel is at most 63; alpha is ignored. Example:
        /// (60,60,60) is dark, while (60,60,64) is not.
        /// </summary>
        public static bool IsDark(Color color)
        {
            return color.R <= 63 && color.G <= 63 && color.B <= 63;
        }

        public static Color GetLabelForegroundColor()
        {
            return IsDarkMode() ? Colors.White : Colors.Black;
        }    

        /// <summary>
        /// Dark mode is inferred from the viewer's bottom background color; labels then switch to
        /// white text.
        /// </summary>
        public static bool IsDarkMode() {
            return IsDark(DisplayOptions.ViewerBottomColor);
        }

        protected static OBBEBEX.One.Graphics.Model CreateBillboardTextModel(IGraphicsFactory factory, Point3D labelPoint, string label, string tag = null)
        {
            Color foregroundColor = GetLabelForegroundColor();            
            
            List<BillboardTextItem> Items = new List<BillboardTextItem>();

            BillboardTextItem billboardTextItem = new BillboardTextItem(label, labelPoint, 15, 15); // approx 15px

            Items.Add(billboardTextItem);

            // The pin takes the same color as the text, over a transparent background.
            return new BillboardTextModel(factory)
            {
                Background = Colors.Transparent,
                Foreground = foregroundColor,
                Items = Items,
                Tag = tag,
                Name = "EppLabel",
                PinColor = foregroundColor,
                IsFlipped = false
            };
        }

        /// <summary>
        /// Returns null when the normal is undefined or zero. An oriented label is a pair: the
        /// first sits 0.15 along the normal from the box centre, and the second sits at −0.15 with
        /// its direction and up vector computed for the opposite side, so one label lies on each
        /// side of the surface. A non-oriented label becomes a billboard at the plain box centre.
        /// </summary>
        protected static OBBEBEX.One.Graphics.Model CreateTextModel(IGraphicsFactory factory, IBoundingBox boundingBox, Vector3D averageNormal, string label, bool useOrientedTextLabel = false, string tag = null)
        {
            if (Vector3D.IsUndefined(averageNormal) || averageNormal.Equals(Vector3D.Zero))
                return null;

            if (tag == null)
                tag = "Label";

            double normalDistance = 0.15;

            if(!useOrientedTextLabel)
                normalDistance = 0;

            Point3D labelPoint = new Point3D(averageNormal.X * normalDistance + (boundingBox.MinPoint.X + boundingBox.MaxPoint.X) / 2, averageNormal.Y * normalDistance + (boundingBox.MinPoint.Y + boundingBox.MaxPoint.Y) / 2,
                averageNormal.Z * normalDistance + (boundingBox.MinPoint.Z + boundingBox.MaxPoint.Z) / 2);
           
            if (useOrientedTextLabel)
            {   
                Color foregroundColor = GetLabelForegroundColor();
                
                List<OrientedTextItem> Items = new List<OrientedTextItem>();

                var direction = GetDirectionfromBb(boundingBox,averageNormal, false);
                Vector3D upDirection = GetUpDirection(direction, averageNormal, false);
                var orienteditem1 = new OrientedTextItem(label, labelPoint, direction, upDirection);
                Items.Add(orienteditem1);

                // Negating the distance mirrors the second label point through the box centre
                // along the normal.
                normalDistance = -1*normalDistance;
                Point3D labelPoint2 = new Point3D(averageNormal.X * normalDistance + (boundingBox.MinPoint.X + boundingBox.MaxPoint.X) / 2, averageNormal.Y * normalDistance + (boundingBox.MinPoint.Y + boundingBox.MaxPoint.Y) / 2,
                    averageNormal.Z * normalDistance + (boundingBox.MinPoint.Z + boundingBox.MaxPoint.Z) / 2);
                
                var direction2 = GetDirectionfromBb(boundingBox,averageNormal, true);
                var upDirection2 = GetUpDirection(direction2, averageNormal, true);
                var orienteditem2 = new OrientedTextItem(label, labelPoint2, direction2, upDirection2);
                Items.Add(orienteditem2);

                return new OrientedTextModel(factory)
                {
                    Background = Colors.Transparent,
                    Foreground = foregroundColor,
                    Items = Items,
                    Tag = tag,
                    Name = "EppLabel",
                    PinColor = foregroundColor,
                    IsFlipped = false,
                    Size = 0.3,
                };
            }
            else
            {
                return CreateBillboardTextModel(factory, labelPoint, label, tag);
            }
        }

        #endregion

        #region for single element label tooltip
        public virtual bool IsPartOfCombined(out IList<object> others)
        {
            others = null;
            return false;
        }

        /// <summary>
        /// The base visibility updates change nothing and return false.
        /// </summary>
        public virtual bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            return false;
        }

        public virtual bool UpdateCoordinatesVisibility(bool isVisible, string currentViewCase)
        {
            return false;
        }

        public virtual bool UpdateObjectNameVisibility(bool isVisible, string currentViewCase)
        {
            return false;
        }

        public virtual bool UpdateNormalVectorVisibility(bool isVisible, string currentViewCase)
        {
            return false;
        }

        public virtual bool UpdateLooseEdgeVisibility(bool isVisible)
        {
            return false;
        }

        public virtual string GetTooltipText()
        {
            return string.Empty;
        }

        public virtual string GetTooltipText(Primitive3D child)
        {
            return string.Empty;
        }

        /// <summary>
        /// The metre value is passed to the frame-table lookup in millimetres.
        /// </summary>
        public static string GetFrameNoLabeltext(double xValueInMeter)
        {
            return MeterToFrameConverter.FrameTable.GetFrameNoAtPos(xValueInMeter * 1000);
        }

        /// <summary>
        /// Converts metres to millimetres with one decimal and a culture-independent dot: 1.23456
        /// gives "1234.6".
        /// </summary>
        protected static string GetDoubleValueLabeltext(double valueInMeter)
        {
            return (valueInMeter * 1000).ToString("F1", System.Globalization.CultureInfo.InvariantCulture); // valid for xy
        }

        /// <summary>
        /// Same conversion with two decimals: 1.23456 gives "1234.56".
        /// </summary>
        protected static string GetDoubleValueLabeltextTwoDecimals(double valueInMeter)
        {
            return (valueInMeter * 1000).ToString("F2", System.Globalization.CultureInfo.InvariantCulture); // valid for xy
        }

        /// <summary>
        /// Three lines: the X bounds as frame labels, then the Y and Z bounds in millimetres.
        /// </summary>
        protected static string GetBoundingBoxTooltip(IBoundingBox boundingBox)
        {
            return "Xmin, Xmax: " + GetFrameNoLabeltext(boundingBox.MinPoint.X) + ", " + GetFrameNoLabeltext(boundingBox.MaxPoint.X) +
                   "\nYmin, Ymax: " + GetDoubleValueLabeltext(boundingBox.MinPoint.Y) + ", " + GetDoubleValueLabeltext(boundingBox.MaxPoint.Y) +
                   "\nZmin, Zmax: " + GetDoubleValueLabeltext(boundingBox.MinPoint.Z) + ", " + GetDoubleValueLabeltext(boundingBox.MaxPoint.Z);
        }

        #endregion

        #region Hover - different for triangles / mesh models vs. line models

        /// <summary>
        /// Only direct mesh children are restyled. On hover-out the originals are restored first
        /// and then the stored map is cleared, so the next hover-in captures the materials current
        /// at that time.
        /// </summary>
        protected void AssignStandardHoverStyleMesh(bool isMouseOver, bool isSelected)
        {
            foreach (var child in Children)
            {
                //mesh and triangle model (triangles have a 's' for legacy reason)
                if (child is MeshGeometryModel geometryModel)
                {
                    AssignStandardHoverStyleMeshChild(geometryModel, isMouseOver);
                }
            }

            if (!isMouseOver)
                _originalMeshMaterial.Clear();
                
        }

        /// <summary>
        /// The hover material is created once and shared by all meshes of this node. The original
        /// pair is stored only on the first hover-in, so repeated hover-in calls do not record the
        /// hover material as the original. A hover-out for a mesh that was never hovered leaves it
        /// unchanged. Calling this method directly does not clear the stored map.
        /// </summary>
        public void AssignStandardHoverStyleMeshChild(MeshGeometryModel geometryModel, bool isMouseOver)
        {
            if (_colorMaterial == null)
            {
                _colorMaterial = new ColorMaterial(_factory) { Color = DefaultHoverColor };
            }

            if (isMouseOver)
            {
                if (!_originalMeshMaterial.ContainsKey(geometryModel))
                {
                    _originalMeshMaterial[geometryModel] = new[]{geometryModel.Material, geometryModel.BackMaterial};
                }
                geometryModel.Material = _colorMaterial;
                geometryModel.BackMaterial = _colorMaterial;
            }
            else
            {
                if (_originalMeshMaterial.ContainsKey(geometryModel))
                {
                    geometryModel.Material = _originalMeshMaterial[geometryModel][0];
                    geometryModel.BackMaterial = _originalMeshMaterial[geometryModel][1];
                }            
            }  
        }

        /// <summary>
        /// Only direct line children are restyled; the stored colors are cleared after a hover-out
        /// restores them.
        /// </summary>
        protected void AssignStandardHoverStyleLine(bool isMouseOver, bool isSelected, double? lineThickness)
        {            
            foreach (var child in Children)
            {
                if (child is LineModel lineModel)
                {
                    AssignStandardHoverStyleLineModel(lineModel, isMouseOver, isSelected, lineThickness);
                }
            }

            if (!isMouseOver)
                _originalLineColor.Clear();
        }

        /// <summary>
        /// Hover-in doubles the given thickness, or uses 10 when none is given. Hover-out restores
        /// the stored color and sets the thickness to the given value, or to 0.0 when none is
        /// given. For a selected line the color is left alone in both directions and only the
        /// thickness changes.
        /// </summary>
        private void AssignStandardHoverStyleLineModel(LineModel lineModel, bool isMouseOver, bool isSelected, double? lineThickness)
        {
            if (isMouseOver)
            {
                if (!_originalLineColor.ContainsKey(lineModel))
                {
                    _originalLineColor[lineModel] = lineModel.Color;
                }
                AssignStyleLineModel(lineModel, DefaultHoverColor, lineThickness.HasValue ? lineThickness * 2 : 10, isSelected);
            }
            else
            {
                Color color;

                if (_originalLineColor.TryGetValue(lineModel, out color))
                {
                    AssignStyleLineModel(lineModel, color, lineThickness ?? 0.0, isSelected);
                }
            }            
        }

        /// <summary>
        /// Only direct point children are restyled. Selected points keep their color but still take
        /// the new size.
        /// </summary>
        protected void AssignStylePoint(Color color, double size, bool isSelected)
        {
            foreach (var child in Children)
            {
                if (child is PointModel)
                {
                    if (!isSelected)
                    {
                        (child as PointModel).Color = color;
                    }

                    (child as PointModel).Size = size;
                }
            }
        }

        public virtual void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {

        }

        #endregion

        #region TOP/Bottom edges
        /// <summary>
        /// Written by the static helpers below on GCurve and GEdge children, not on this node
        /// itself.
        /// </summary>
        public bool HasAdditionalPickableModels { get; private set; }

        public virtual void EnableAdditionalPickableModels(bool enable)
        {

        }

        /// <summary>
        /// Enabling draws the curve in black at thickness 2.0 and makes it and its children
        /// selectable. Disabling applies the given color and thickness, falling back to the curve's
        /// own color and thickness (0 when it has none), and makes it unselectable.
        /// </summary>
        private static void EnabableAdditionPickableLineModels(GCurve gCurve, bool enable, Color? defaultcolor, double? defaultLineThickness)
        {
            gCurve.HasAdditionalPickableModels = enable;
            
            if (enable)
            {
                gCurve.AssignStyleLine(LineColorOfAdditionalPickableModels, LineThicknessOfAdditionalPickableModels, false);
            }
            else
            {
                gCurve.AssignStyleLine(defaultcolor ?? gCurve.Color, defaultLineThickness ?? gCurve.LineThickness.GetValueOrDefault(), false);
            }

            gCurve.SetSelectabilityIncludingChildren(enable);
        }

        /// <summary>
        /// Same switch for GEdge children: black at 2.0 and selectable when enabled, the defaults
        /// or the edge's own style and unselectable when disabled.
        /// </summary>
        private static void EnabableAdditionPickableLineModels(GEdge gEdge, bool enable, Color? defaultcolor, double? defaultLineThickness)
        {
            gEdge.HasAdditionalPickableModels = enable;

            if (enable)
            {
                gEdge.AssignStyleLine(LineColorOfAdditionalPickableModels, LineThicknessOfAdditionalPickableModels, false);
            }
            else
            {
                gEdge.AssignStyleLine(defaultcolor ?? gEdge.Color, defaultLineThickness ?? gEdge.LineThickness.GetValueOrDefault(), false);
            }

            gEdge.SetSelectabilityIncludingChildren(enable);
        }

        /// <summary>
        /// Does nothing while the node is hidden; otherwise only direct GCurve and GEdge children
        /// are switched.
        /// </summary>
        protected void EnableAdditionalPickableCurvesAndEdges(bool enable, Color? defaultcolor = null, double? defaultLineThickness = null)
        {
            if (!IsVisible)
            {
                return;
            }

            foreach (var child in Children)
            {
                if (child is GCurve)
                {
                    EnabableAdditionPickableLineModels(child as GCurve, enable, defaultcolor, defaultLineThickness);
                }

                if (child is GEdge)
                {
                    EnabableAdditionPickableLineModels(child as GEdge, enable, defaultcolor, defaultLineThickness);
                }
            }
        }
        #endregion

        /// <summary>
        /// Requires the view-case array to cover the index. Mesh materials go to direct mesh
        /// children only, while the line color also descends into Primitive3D children.
        /// </summary>
        public virtual void AssignViewCaseMaterial(int viewCaseValue)
        {
            AssignMeshMaterial(GetResultMaterial(viewCaseValue), GetResultBackMaterial(viewCaseValue));
            AssignLineColor(GetResultLineColor(viewCaseValue));
        }

        public void AssignMeshMaterial(Material material, Material backmaterial)
        {            
            foreach (var child in Children)
            {
                if (child is MeshGeometryModel)
                {
                    var mm = child as MeshGeometryModel;
                    mm.Material = material;
                    mm.BackMaterial = backmaterial;
                }
            }
        }
    
        //called as initial process when a view filter entry is applied
        //recursively called down through the tree for subsequent
        public virtual bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            return false;
        }

        public virtual void SetVisibility(bool isVisible)
        {
            SetVisibilityIncludingChildren(isVisible);
        }

        public virtual void OverrideColorPlotProperties(IColorPlotDataChanged colorPlot, Color currentColor, Color defaultColor, List<IColorCodeToApply> parentReferences)
        {
            // Zero alpha hides the node. A color different from the default keeps it visible and
            // updates children with visible set to true. Otherwise a temporarily visible node is
            // hidden, and any other node except a GCurve updates its children with visible set to
            // false. A red channel above 120 is passed on as the root-cause flag; for example,
            // alpha 255 with red 200 is a candidate.
            bool visible = currentColor.A > 0;
            bool sameColor = currentColor != defaultColor;
            bool rootCauseCandidate = currentColor.R > 120;

            if (!visible)
            {
                SetVisibility(false);
                return;
            }

            if (visible && sameColor)
            {
                CheckValidParentReferenceAndUpdateChildrenVisible(parentReferences, true, rootCauseCandidate);
                return;
            }

            if (visible && TemporaryVisible)
            {
                SetVisibility(false);
                return;
            }

            //curve color should depend on child color code
            if (visible && !(this is GCurve))
            {
                CheckValidParentReferenceAndUpdateChildrenVisible(parentReferences, false, rootCauseCandidate);
                return;
            }
        }

        protected virtual void CheckValidParentReferenceAndUpdateChildrenVisible(List<IColorCodeToApply> parentReferences, bool visible, bool rootCause)
        {
        }

        public virtual void SetSelectability(bool isSelectable)
        {
            SetSelectabilityIncludingChildren(isSelectable);
        }

        protected void SetSelectabilityExcludeLineModels(bool isSelectable)
        {
            SetSelectabilityExcludeTypes(isSelectable, new List<Type>{ typeof(LineModel)});
        }

        /// <summary>
        /// Child types are compared exactly with GetType, so a subclass of an excluded type is not
        /// excluded. Primitive3D children are handled recursively with the same exclusions, other
        /// composite children set all of their own children, and the node itself is set last.
        /// </summary>
        private void SetSelectabilityExcludeTypes(bool isSelectable, List<Type> types)
        {
            foreach (var child in Children)
            {              
                if (!types.Contains(child.GetType()))
                {
                    if (child is Primitive3D primitve3D)
                    {
                        primitve3D.SetSelectabilityExcludeTypes(isSelectable, types);
                    }
                    else if(child is CompositeModel compositeModel)
                    {
                        compositeModel.SetSelectabilityIncludingChildren(isSelectable);
                    }
                    else
                    {
                        child.IsSelectable = isSelectable;
                    }
                }
            }
            IsSelectable = isSelectable;
        }

        public void AssignMeshColor(Color color, Color backcolor)
        {
            // Each call builds two new materials instead of reusing the hover material.
            var material = new ColorMaterial(_factory) { Color = color };
            var backmaterial = new ColorMaterial(_factory) { Color = backcolor };

            AssignMeshMaterial(material, backmaterial);
        }

        /// <summary>
        /// Recurses into Primitive3D children so nested line models get the color too, each through
        /// the overridable AssignLineColorTypeSpecific.
        /// </summary>
        public void AssignLineColor(Color color)
        {
            foreach (var child in Children)
            {
                if (child is LineModel)
                {
                    AssignLineColorTypeSpecific(child as LineModel, color);
                }

                //recursively
                if(child is Primitive3D primitve3D)
                {
                    primitve3D.AssignLineColor(color);
                }
            }
        }

        /// <summary>
        /// Affects direct line children only, unlike AssignLineColor, which recurses.
        /// </summary>
        public void AssignStyleLine(Color color, double? thickness, bool isSelected = false)
        {            
            foreach (var child in Children)
            {
                if (child is LineModel lineModel)
                {
                    AssignStyleLineModel(lineModel, color, thickness, isSelected);
                }             
            }
        }

        /// <summary>
        /// A selected line keeps its color, and a null thickness leaves the current thickness
        /// unchanged.
        /// </summary>
        public void AssignStyleLineModel(LineModel lineModel, Color color, double? thickness, bool isSelected)
        {
            if (!isSelected)
            {
                AssignLineColorTypeSpecific(lineModel, color);
            }

            if (thickness != null)
            {
                lineModel.Thickness = (double) thickness;
            }

        }

        public virtual void AssignLineColorTypeSpecific(LineModel lineModel, Color color)
        {
            lineModel.Color = color;
        }

        /// <summary>
        /// Adds one point child per control point in orange and one per trim point in olive drab,
        /// both of size 6. Each point is generated for the view cases before it is added, and null
        /// lists are skipped.
        /// </summary>
        protected static void GenerateErrorInfo(IGraphicsFactory factory, Primitive3D parent, ICollection<IViewCase> viewCases, ErrorInfo errorInfo,  List<Object> tags = null)
        {
            if (errorInfo.ControlPoints != null)
            {
                foreach (Point3D controlPoint in errorInfo.ControlPoints)
                {
                    GPointErrorInfo gPoint = new GPointErrorInfo(parent, factory, errorInfo, controlPoint, Colors.Orange, 6);
                    gPoint.Generate(viewCases);
                    parent.Add(gPoint);
                }
            }

            if (errorInfo.TrimPoints != null)
            {
                foreach (Point3D trimPoint in errorInfo.TrimPoints)
                {
                    GPointErrorInfo gPoint = new GPointErrorInfo(parent, factory, errorInfo, trimPoint, Colors.OliveDrab, 6);
                    gPoint.Generate(viewCases);
                    parent.Add(gPoint);
                }
            }
        }

        /// <summary>
        /// The base returns null, not an empty list.
        /// </summary>
        public virtual List<Primitive3D> GetRelatedPrimitives() 
        {
            return null;
        }

        /// <summary>
        /// Looks at direct children only, filtered to type T.
        /// </summary>
        public List<Primitive3D> GetRelatedPrimitives<T>() where T : Primitive3D
        {
            return Children.Where(c => c is T).OfType<Primitive3D>().ToList();
        }
    }
}
