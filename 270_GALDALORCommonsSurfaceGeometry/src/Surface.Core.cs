using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// The core of Surface: its curve references, faces, edges and vertices, and the members the
    /// other pieces of the class build on.
    /// </summary>
    public partial class Surface
    {
        /// <summary>The outside of a hull surface on the port side: away from the centre plane.</summary>
        public static readonly Vector3D DefaultHullOutside = new Vector3D(0, 1, 0);

        private static readonly bool _isDebugLogEnabled = LogService.Log.IsDebugEnabled;

        private string name;
        private string displayName;
        [NonSerialized]
        private HashSet<EnumSurfaceFunctionType> _subFunctionTypes = new HashSet<EnumSurfaceFunctionType>();
        private readonly List<TransformedSurface> _surfacesToCombine = new List<TransformedSurface>();
        private SurfacePrepareOptions _prepareOptions = new SurfacePrepareOptions(24, 24, true, true, true);

        public List<CurveReference> CurveReferences { get; } = new List<CurveReference>();

        /// <summary>
        /// One surface covering overlapping surfaces of one plane: built from all their curves, keeping the faces
        /// that lie on one of them. Null when no face is left.
        /// </summary>
        public static Surface Join(IEnumerable<Surface> surfaces)
        {
            var sources = surfaces.Where(s => s != null).ToList();
            var joined = new Surface();
            joined.AddCurves(sources.SelectMany(s => s.CurveReferences.Select(c => c.Curve)).Distinct().ToList());
            joined.PrepareOptions = new SurfacePrepareOptions(0, 0, false, true, false, false);
            joined.Prepare();
            foreach (var face in joined.Faces.ToList())
            {
                if (!face.TryGetAnyInteriorPoint(out var point) || !sources.Any(s => s.IsPointOnSurface(point, false)))
                    joined.DeleteFace(face);
            }
            return joined.Faces.Count > 0 ? joined : null;
        }
        public List<Face> Faces { get; } = new List<Face>();
        public List<Edge> Edges { get; } = new List<Edge>();
        public VertexCollection Vertices { get; } = new VertexCollection();

        /// <summary>The surfaces this surface is combined from, each with its transformation.</summary>
        public List<TransformedSurface> SurfacesToCombine => _surfacesToCombine;

        /// <summary>Warnings collected while the surface is built.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<GeometryError> Messages { get; } = new List<GeometryError>();

        public bool IsWaterTight { get; set; } = true;

        public void AddSurfaceToCombine(TransformedSurface surface)
        {
            _surfacesToCombine.Add(surface);
        }

        public Edge CreateEdge()
        {
            var edge = new Edge();
            Edges.Add(edge);
            return edge;
        }

        /// <summary>
        /// Rebuilds the vertex references of every curve reference from its curve points and
        /// intersection references, with vertices shared between the curves. The old references
        /// and the curves' old edges are dropped from their vertices first, so that the edges
        /// made afterwards start from clean vertices.
        /// </summary>
        public void UpdateVertexReferences()
        {
            foreach (CurveReference cRef in CurveReferences)
            {
                foreach (Edge edge in cRef.Edges)
                {
                    edge.Start?.RemoveEdge(edge);
                    edge.End?.RemoveEdge(edge);
                }
                cRef.Edges.Clear();
                foreach (VertexReference vRef in cRef.VertexReferences)
                {
                    vRef.Vertex?.VertexReferences.Remove(vRef);
                }
                cRef.VertexReferences.Clear();
            }
            foreach (CurveReference cRef in CurveReferences)
            {
                cRef.UpdateVertexReferences();
            }
        }

        /// <summary>A new face of this surface without edges.</summary>
        public Face CreateFace(string name = null)
        {
            var face = new Face { Surface = this, Name = name ?? Name + ".Face" + Faces.Count };
            Faces.Add(face);
            return face;
        }

        /// <summary>
        /// A new face on the edges, which must be in loop order; it takes over the outside of
        /// the face it is a part of, when one is given.
        /// </summary>
        private Face CreateFaceAndSetProperties(List<Edge> edges, List<CurveReference> curves, Face largerFace)
        {
            var face = CreateFace();
            foreach (Edge edge in edges)
            {
                face.AddEdge(edge);
            }
            face.CreateCoEdges();
            if (largerFace != null)
            {
                face.SetFaceAsSubPartOfLargerFace(largerFace);
            }
            return face;
        }

        /// <summary>
        /// The edges can bound a face when they close a loop: every vertex of them is shared by
        /// exactly two of the edges. A plane face needs three edges, a curved one two. allCurves
        /// are the curve references the edges lie on.
        /// </summary>
        private bool FaceCandidateValidatedNew(List<Edge> edges, bool isFacePlane, out List<CurveReference> allCurves)
        {
            allCurves = edges.Select(e => e.CurveReference).Where(c => c != null).Distinct().ToList();
            if (edges.Count < (isFacePlane ? 3 : 2) || edges.Any(e => e.Start == null || e.End == null))
            {
                return edges.Count == 1 && edges[0].Start == edges[0].End;
            }
            var vertexUse = new Dictionary<Vertex, int>();
            foreach (Edge edge in edges)
            {
                vertexUse[edge.Start] = vertexUse.TryGetValue(edge.Start, out int n) ? n + 1 : 1;
                vertexUse[edge.End] = vertexUse.TryGetValue(edge.End, out n) ? n + 1 : 1;
            }
            return vertexUse.Values.All(n => n == 2);
        }

        /// <summary>
        /// The edges in loop order, grouped into runs that lie on one curve; a run at the end of
        /// the loop that goes on into the first run is joined with it.
        /// </summary>
        private static List<List<Edge>> GroupEdgesByCurve(List<Edge> edges)
        {
            var groups = new List<List<Edge>>();
            foreach (Edge edge in edges)
            {
                if (groups.Count > 0 && groups[groups.Count - 1][0].CurveReference == edge.CurveReference)
                {
                    groups[groups.Count - 1].Add(edge);
                }
                else
                {
                    groups.Add(new List<Edge> { edge });
                }
            }
            if (groups.Count > 1 && groups[0][0].CurveReference == groups[groups.Count - 1][0].CurveReference)
            {
                groups[groups.Count - 1].AddRange(groups[0]);
                groups.RemoveAt(0);
            }
            return groups;
        }

        /// <summary>True when the edges of a face lie on exactly n curves.</summary>
        private static bool IsFaceNCurvesFace(List<Edge> edges, int n)
        {
            return edges.Count > n && GroupEdgesByCurve(edges.ToConnectedLoop()).Count == n;
        }

        /// <summary>
        /// A sliver triangle is a face of one short edge and two runs of edges, each on one
        /// curve, meeting at its tip. The runs are returned in loop order after the short edge.
        /// </summary>
        internal static bool AreEdgesFormingSliverTriangle(List<Edge> edges, out List<List<Edge>> results)
        {
            results = new List<List<Edge>>();
            var groups = GroupEdgesByCurve(edges.ToConnectedLoop());
            if (edges.Count <= 3 || groups.Count != 3)
            {
                return false;
            }
            int single = groups.FindIndex(g => g.Count == 1);
            if (single < 0)
            {
                return false;
            }
            results.Add(groups[(single + 1) % 3]);
            results.Add(groups[(single + 2) % 3]);
            return true;
        }

        /// <summary>True when the curve shares a vertex with another curve of the surface.</summary>
        private bool IsCurveIntersectingOtherSurfaceCurves(CurveReference curveReference)
        {
            return curveReference.VertexReferences.Any(vr => vr.Vertex != null &&
                vr.Vertex.VertexReferences.Any(other => other.CurveReference != null && other.CurveReference != curveReference && CurveReferences.Contains(other.CurveReference)));
        }

        /// <summary>Gives the faces of this surface the geometry of the old faces they were split from or are equal to.</summary>
        public Dictionary<Face, List<Face>> MapFacesGeometryWithFaceGroups(IEnumerable<Face> oldFaces, Dictionary<string, List<string>> newCurveNamesMap, bool allowCreateGeometry, GALDALOR.Commons.RefGeometry.RefTopology refTopology)
        {
            return SurfaceHelper.MapFacesGeometryWithFaceGroups(this, oldFaces, newCurveNamesMap, allowCreateGeometry, refTopology);
        }

        public virtual void Clear()
        {
            CurveReferences.Clear();
            Faces.Clear();
            Edges.Clear();
            Vertices.Clear();
            _surfacesToCombine.Clear();
            Messages.Clear();
            _boundingBox = null;
        }

        /// <summary>
        /// Intersection curves this kind of surface knows without computing them; null or empty
        /// when they have to be found from the geometry.
        /// </summary>
        protected virtual List<Curve> GetIntersectionCurvesTypeSpecific(Surface intersectionSurface)
        {
            return null;
        }

        /// <summary>
        /// The curves where this surface meets the other one. With useKnownCurves the curves the
        /// surface type already holds are returned when there are any; otherwise the faces are
        /// intersected, and curves the two surfaces share along their boundaries are added.
        /// </summary>
        public List<Curve> GetIntersectionCurves(Surface intersectionSurface, bool useKnownCurves = true)
        {
            if (intersectionSurface == null)
            {
                return new List<Curve>();
            }
            if (useKnownCurves)
            {
                var known = GetIntersectionCurvesTypeSpecific(intersectionSurface);
                if (known != null && known.Count > 0)
                {
                    return known;
                }
            }
            var entries = IntersectFacetSurfaceSurface(Name + "_" + intersectionSurface.Name, intersectionSurface, EnumSortCriterion.Undefined, false);
            var curves = entries.Select(e => e.Curve).Where(c => c != null && c.CurvePoints.Count > 1).ToList();
            curves.ForEach(c => c.CreateCurveSegments());
            curves.AddRange(FindOverlappingCurves(intersectionSurface).Where(o => !curves.Any(c => c.IsEqualTo(o))));
            return curves;
        }

        /// <summary>The curves this surface shares with the other one (the same curve objects).</summary>
        public bool IsIntersectionCurveAlreadyDefined(Surface otherSurface, ref List<Curve> curves)
        {
            curves = CurveReferences.Select(cr => cr.Curve).Where(c => otherSurface != null && otherSurface.ContainsCurve(c)).ToList();
            return curves.Count > 0;
        }

        public virtual Surface CreateCopy(GeometryPart part, string name, TransformationInfo transInfo)
        {
            if (SurfacesToCombine.Count > 0)
            {
                return CreateCopyCombined(part, name);
            }
            return CreateCopyFlattened(part, name, transInfo);
        }

        public Surface CreateCopy(TransformationInfo transInfo)
        {
            return CreateCopy(null, Name, transInfo);
        }

        public Surface CreateCopy(GeometryPart part = null, string name = null)
        {
            return CreateCopy(part, name ?? Name, new TransformationInfo());
        }

        /// <summary>
        /// A plain surface holding a copy of this surface's curves, edges and faces; a combined
        /// surface is copied as the geometry it is combined into.
        /// </summary>
        public Surface CreateCopyFlattened(GeometryPart part, string name, TransformationInfo transInfo)
        {
            var copy = new Surface { Name = name, DisplayName = DisplayName, GeometryPart = part };
            part?.Surfaces.Add(copy);
            copy.CopyFrom(this, transInfo);
            return copy;
        }

        /// <summary>
        /// Makes this surface a copy of surfToCopy with transInfo applied: its properties, curve
        /// references (with their vertices and edges) and faces. A curve globalMapping already
        /// holds a copy of is used instead of a new copy; mapping gets every original and copy.
        /// </summary>
        public void CopyFrom(Surface surfToCopy, TransformationInfo transInfo, ICopyMappings globalMapping = null, ICopyMappings mapping = null)
        {
            if (surfToCopy == null)
            {
                return;
            }
            transInfo ??= new TransformationInfo();
            mapping ??= new CopyMapping();
            CopyPropertiesFrom(surfToCopy, transInfo, true);

            foreach (CurveReference cRef in surfToCopy.CurveReferences)
            {
                CurveReference newRef;
                if (globalMapping != null && globalMapping.TryGetCopy(cRef.Curve, out Curve mappedCurve))
                {
                    newRef = AddCurve(mappedCurve);
                    newRef.OnBoundary = cRef.OnBoundary;
                }
                else
                {
                    newRef = cRef.CreateCopy(this, transInfo);
                }
                mapping.AddNewMapping(cRef, newRef);
                mapping.AddNewMapping(cRef.Curve, newRef.Curve);
            }
            foreach (CurveReference cRef in surfToCopy.CurveReferences)
            {
                if (mapping.TryGetCopy(cRef, out CurveReference newRef))
                {
                    newRef.CopyVerticesAndEdgesFrom(cRef, transInfo, mapping);
                }
            }
            foreach (Face face in surfToCopy.Faces)
            {
                var newFace = new Face { Name = face.Name, Surface = this };
                newFace.CopyFrom(face, mapping);
                newFace.CopyGeometryFrom(face, transInfo, mapping);
                Faces.Add(newFace);
                mapping.AddNewMapping(face, newFace);
            }
            _boundingBox = null;
        }

        /// <summary>
        /// Takes over the function types, outside (transformed), watertightness and rule
        /// parameters of the other surface; a copy also takes its reference flag and preparation
        /// options.
        /// </summary>
        protected void CopyPropertiesFrom(Surface source, TransformationInfo transInfo, bool isCopy)
        {
            FunctionType = source.FunctionType;
            FunctionTypeLevel2 = source.FunctionTypeLevel2;
            UpdateSubFunctionTypes(source.SubFunctionTypes);
            Outside = transInfo.TransformRelativeVector(source.Outside);
            IsWaterTight = source.IsWaterTight;
            RuleParameters = source.RuleParameters;
            if (isCopy)
            {
                IsReferenceSurface = source.IsReferenceSurface;
                _prepareOptions = source._prepareOptions.CreateCopy();
            }
        }

        /// <summary>The outward normal of the surface at a point on it; zero when no face holds the point.</summary>
        public Vector3D GetSurfaceNormal(Point3D point)
        {
            Face face = Faces.FirstOrDefault(f => f.BoundingBox.Includes(point, Tolerance.Snap) && SurfaceHelper.IsPointOnFace(point, f))
                        ?? Faces.Where(f => f.BoundingBox.Includes(point, Tolerance.Snap)).FirstOrDefault();
            if (face == null)
            {
                return new Vector3D();
            }
            Vector3D normal = face.IsPlane || face.Geometry != null ? face.GetNormalAtPoint(point) : face.GetSurfaceNormal(true);
            return face.GetOutsideNormal(normal);
        }

        /// <summary>The surface normal at a point of a curve, on the incoming and the outgoing side.</summary>
        public void GetSurfaceNormalOnCurvePoint(CurvePoint point, Curve curve, out Vector3D normalIn, out Vector3D normalOut)
        {
            normalIn = GetSurfaceNormal(point.Point3D);
            normalOut = normalIn;
            if (curve != null && ContainsCurve(curve, out CurveReference cRef))
            {
                Vertex vertex = cRef.VertexReferences.FirstOrDefault(vr => vr.Point.DistanceToSquared(point) < Tolerance.SnapSquared)?.Vertex;
                if (vertex != null)
                {
                    cRef.GetSurfaceNormal(vertex, out Vector3D cIn, out Vector3D cOut);
                    if (cIn.LengthSquared > 0 && cOut.LengthSquared > 0)
                    {
                        normalIn = cIn;
                        normalOut = cOut;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the surface normals on every point of the curve; with a plane they are turned into
        /// the plane.
        /// </summary>
        public void SetSurfaceNormalOnCurve(Curve curve, PlaneObject plane)
        {
            foreach (CurvePoint cp in curve.CurvePoints)
            {
                GetSurfaceNormalOnCurvePoint(cp, curve, out Vector3D normalIn, out Vector3D normalOut);
                cp.SurfaceNormalIn = ProjectToPlane(normalIn, plane);
                cp.SurfaceNormalOut = ProjectToPlane(normalOut, plane);
            }
        }

        public void SetSurfaceNormalOnCurve(SurfaceNormalsOnCurveReference normals, PlaneObject plane)
        {
            foreach (SurfaceNormalOnCurvePoint normal in normals)
            {
                if (normal.Point == null)
                {
                    continue;
                }
                GetSurfaceNormalOnCurvePoint(normal.Point, normal.VertexReference.CurveReference?.Curve, out Vector3D normalIn, out Vector3D normalOut);
                normal.SurfaceNormalIn = ProjectToPlane(normalIn, plane);
                normal.SurfaceNormalOut = ProjectToPlane(normalOut, plane);
            }
        }

        private static Vector3D ProjectToPlane(Vector3D vector, PlaneObject plane)
        {
            if (plane == null)
            {
                return vector;
            }
            Vector3D n = plane.GetNormal();
            n.Normalize();
            return vector - Vector3D.DotProduct(vector, n) * n;
        }

        /// <summary>
        /// Builds the geometry of every face from its edges, sampled countU by countV. Whether it
        /// may be dropped again afterwards is the caller's choice.
        /// </summary>
        public void CreateSurfaceGeometry(int countU, int countV, bool surfaceFaceCanBeDeleted = false)
        {
            foreach (Face face in Faces)
            {
                if (_prepareOptions.MapNurbsSurfaces && face.Geometry is SurfaceTrimmedPatch)
                {
                    continue;
                }
                face.CreateGeometry(countU, countV);
            }
        }

        private bool DoCreateFaceGeometry()
        {
            return _prepareOptions.GenerateFaceGeometry;
        }

        private void CleanupVertices()
        {
            Vertices.RemoveUnreferencedVertices();
        }

        /// <summary>Splits every closed curve of the surface in two at its middle point.</summary>
        private void SplitClosedCurves()
        {
            foreach (CurveReference cRef in CurveReferences.Where(c => c.Curve.CurvePoints.Count > 2 && c.Curve.IsClosedCurve()).ToList())
            {
                var pieces = cRef.Curve.Split(cRef.Curve.CurvePoints[cRef.Curve.CurvePoints.Count / 2].Point3D);
                if (pieces == null || pieces.Count < 2)
                {
                    continue;
                }
                RemoveCurve(cRef);
                foreach (Curve piece in pieces)
                {
                    AddCurve(piece);
                }
            }
        }

        /// <summary>
        /// Gets curves read from an ACIS model ready for topology: curves with fewer than two
        /// points are dropped, the others get their segments.
        /// </summary>
        public void PreProcessAcisCurveReferences()
        {
            foreach (CurveReference cRef in CurveReferences.Where(c => c.Curve == null || c.Curve.CurvePoints.Count < 2).ToList())
            {
                CurveReferences.Remove(cRef);
            }
            foreach (CurveReference cRef in CurveReferences.Where(c => c.Curve.Segments.Count == 0))
            {
                cRef.Curve.CreateCurveSegments();
            }
        }

        /// <summary>A plane of one of the planar faces with a constant coordinate, for a surface that is no plane.</summary>
        private PlaneObject GetSomeProjectionPlane()
        {
            return GetAllCoordinatePlanesInSurface().FirstOrDefault();
        }

        /// <summary>
        /// The outside from the function type: decks, bottoms and stool tops look up, sides and
        /// longitudinal bulkheads outboard, transverse bulkheads forward; zero when the type does
        /// not tell.
        /// </summary>
        protected Vector3D OutsideVectorFromFunctionType()
        {
            return OutsideVectorFromFunctionType_January2018Version();
        }

        private Vector3D OutsideVectorFromFunctionType_January2018Version()
        {
            switch (FunctionType)
            {
                case EnumSurfaceFunctionType.GBOTTOM:
                    return new Vector3D(0, 0, -1);
                case EnumSurfaceFunctionType.STRDECK:
                case EnumSurfaceFunctionType.INNERBOTT:
                case EnumSurfaceFunctionType.HOPPERTANKTOP:
                case EnumSurfaceFunctionType.INNERDECK:
                case EnumSurfaceFunctionType.TWEENDECK:
                case EnumSurfaceFunctionType.WEATHERDECK:
                case EnumSurfaceFunctionType.FCLE_DECK:
                case EnumSurfaceFunctionType.LSTOOLTOP_LBHD:
                case EnumSurfaceFunctionType.LSTOOLTOP_TBHD:
                case EnumSurfaceFunctionType.HOUSE_DECK:
                case EnumSurfaceFunctionType.HOUSE_TOP:
                case EnumSurfaceFunctionType.SUPER_DECK:
                case EnumSurfaceFunctionType.SUPER_TOP:
                case EnumSurfaceFunctionType.ACCOM_DECK:
                case EnumSurfaceFunctionType.PLATFORM:
                case EnumSurfaceFunctionType.WETDECK:
                    return new Vector3D(0, 0, 1);
                case EnumSurfaceFunctionType.SIDE:
                case EnumSurfaceFunctionType.SHEER:
                case EnumSurfaceFunctionType.LONGBHD:
                case EnumSurfaceFunctionType.INNERSIDE:
                case EnumSurfaceFunctionType.HSIDECOAMING:
                case EnumSurfaceFunctionType.HOUSE_SIDE:
                case EnumSurfaceFunctionType.SUPER_SIDE:
                    return new Vector3D(0, 1, 0);
                case EnumSurfaceFunctionType.TRANSVBHD:
                case EnumSurfaceFunctionType.HENDCOAMING:
                case EnumSurfaceFunctionType.HOUSE_FRONT:
                case EnumSurfaceFunctionType.SUPER_FRONT:
                    return new Vector3D(1, 0, 0);
                case EnumSurfaceFunctionType.HOUSE_AFT:
                case EnumSurfaceFunctionType.SUPER_AFT:
                    return new Vector3D(-1, 0, 0);
                default:
                    return new Vector3D(0, 0, 0);
            }
        }

        /// <summary>
        /// One stretch where an existing curve runs along a new curve: the existing curve and the
        /// ends of the overlap on it (null when the whole curve is meant).
        /// </summary>
        internal class OverlapInfo
        {
            public OverlapInfo(Curve curve, Point3D? overlapStart, Point3D? overlapEnd)
            {
                Curve = curve;
                OverlapStart = overlapStart;
                OverlapEnd = overlapEnd;
            }

            public Curve Curve { get; set; }
            public Point3D? OverlapStart { get; set; }
            public Point3D? OverlapEnd { get; set; }

            public bool IsOverlapIntervalDefined() => OverlapStart.HasValue && OverlapEnd.HasValue;
        }

        /// <summary>
        /// An existing curve of the surface that a new curve overlaps, with each overlap stretch.
        /// </summary>
        internal class OverlappingCurve
        {
            public OverlappingCurve(CurveReference curveRef, Point3D? overlapStart, Point3D? overlapEnd)
            {
                CurveRef = curveRef;
                Overlaps = new List<OverlapInfo> { new OverlapInfo(curveRef.Curve, overlapStart, overlapEnd) };
            }

            public OverlappingCurve(CurveReference curveRef, List<Tuple<Point3D, Point3D>> overlaps)
            {
                CurveRef = curveRef;
                Overlaps = overlaps.Select(o => new OverlapInfo(curveRef.Curve, o.Item1, o.Item2)).ToList();
            }

            public CurveReference CurveRef { get; set; }
            public Curve Curve => CurveRef.Curve;
            public List<OverlapInfo> Overlaps { get; }

            public bool IsOverlapIntervalDefined() => Overlaps.Any(o => o.IsOverlapIntervalDefined());
        }
    }
}
