using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.RefGeometry
{
    /// <summary>
    /// RefFaces is a concept that makes it easier to mend gaps. Each RefFace points to one or more geometry faces,
    /// and has it's own RefWire that contains the edges that forms the boundaries of the face. It is the list of Edges, which is created
    /// from the seams that defines the boundaries of the face, and two faces that shares the same edges must be connected(towards each other)
    /// </summary>
    [Serializable]
    public class RefFace
    {
        [NonSerialized]
        private readonly List<Face> _faces = new List<Face>();

        public RefFace()
        {
            Boundary = new RefWire {Face = this};
            // A read-only view over the live list, so faces added later through AddFace show up in
            // Faces.
            Faces = _faces.AsReadOnly();
        }

        public RefFace(Face geometryFace) : this()
        {
            AddFace(geometryFace);
        }

        public int Id { get; set; }

        public List<RefEdge> RefEdges { get; } = new List<RefEdge>();

        public List<RefCell3D> Cells { get; } = new List<RefCell3D>();

        public List<RefCoFace> CoFaces { get; } = new List<RefCoFace>();

        /// <summary>
        ///     This is the 3D geomtric surface Face. The other surface is one of the other RefFaces RefEdges.
        /// </summary>
        public SurfaceTrimmedPatch Patch { get; set; }

        public bool IsPlane => Faces.All(f => f.IsPlane);

        /// <summary>
        /// True for RefFace if face.Geometry (surface/nurbs-surface) is defined by the reversed sequence of trimmingloops defining the face,
        /// compared to more direct standard way. Used at writing the hull when NURB-surface is used.
        /// </summary>
        public bool IsReversed { get; set; } = false;

        /// <summary>
        /// True for RefFace when the construct is a Cut/Cutout and not a ordinary shell wall.
        /// </summary>
        public bool IsCutCutoutFace
        {
            // An empty face list counts as not being a cut.
            get { return Faces != null && Faces.Count > 0 && Faces.All(f => f.IsCutOutFace); }
            set
            {
                foreach (Face face in Faces)
                    face.IsCutOutFace = value;
            }
        }

        public ReadOnlyCollection<Face> Faces { get; }
        public double AngleSum { get; set; }
        public RefWire Boundary { get; }

        /// <summary>
        /// The geometrical surface for this face.
        /// </summary>
        public SurfacePatch Geometry => Faces.FirstOrDefault()?.Geometry;

        public BoundingBox GetBoundingBox()
        {
            var b = new BoundingBox();
            // Reset clears the box before the loop endpoints are added. Only co-edge start and end
            // points are included, not the points between them.
            b.Reset();
            UpdateBoundingBox(b);
            return b;
        }

        public void UpdateBoundingBox(BoundingBox bb)
        {
            foreach (RefCoEdge e in Boundary.CoEdges)
            {
                CurvePoint p1 = e.GetStartPoint();
                bb.Update(p1.X, p1.Y, p1.Z);
                CurvePoint p2 = e.GetEndPoint();
                bb.Update(p2.X, p2.Y, p2.Z);
            }
        }

        /// <summary>
        /// Add face to this face (only valid when refEdges are created) for traticonal csite creation. 
        /// </summary>
        /// <param name="face"></param>
        public void AddFace(Face face)
        {
            _faces.Add(face);
            face.RefFace = this;
        }

        public void InsertLooseRefCoEdges(List<Tuple<RefEdge, Edge>> looseEdges)
        {
            // Holds the co-edges inserted by this call, so a later loose edge can attach to the
            // far end of one inserted earlier, not only to the original boundary.
            var newEdges = new List<RefCoEdge>();
            bool insertedAtLeastOne;

            // Repeat until no more edges have been inserted in a loop. That way edges that needs edges to be inserted when added
            // will have a chance to insert it's parent edges first.
            do
            {
                insertedAtLeastOne = false;

                // Walks the list from the end because matched entries are removed inside the loop.
                // Removing at or after index i leaves the indices still to visit unchanged.
                for (int i = looseEdges.Count - 1; i >= 0; i--)
                {
                    Tuple<RefEdge, Edge> a = looseEdges[i];

                    RefCoEdge insertNextTo = FindCoEdgeInsertionPoint(a.Item1, newEdges);
                    if (insertNextTo != null)
                    {
                        var newCoEdge = new RefCoEdge
                                        {
                                            SurfaceEdge = a.Item2,
                                            SurfaceFace = Faces[0],
                                            Edge = a.Item1,
                                            StartPoint = null,
                                            EndPoint = null,
                                            Reverse = false
                                        };
                        newEdges.Add(newCoEdge);
                        // Both co-edges go in at the same position right after insertNextTo. The
                        // second insert pushes the first one further along, so the loop runs out
                        // along the loose edge and back again. SetCoEdgesDirection then decides
                        // which of the pair is reversed.
                        Boundary.InsertCoEdge(Boundary.CoEdges.IndexOf(insertNextTo) + 1, newCoEdge);
                        newCoEdge.Edge.CoEdges.Add(newCoEdge);

                        newCoEdge = new RefCoEdge
                                    {
                                        SurfaceEdge = a.Item2,
                                        SurfaceFace = Faces[0],
                                        Edge = a.Item1,
                                        StartPoint = null,
                                        EndPoint = null,
                                        Reverse = false
                                    };

                        Boundary.InsertCoEdge(Boundary.CoEdges.IndexOf(insertNextTo) + 1, newCoEdge);
                        newCoEdge.Edge.CoEdges.Add(newCoEdge);

                        // Next, Prev and Reverse must be refreshed after each insertion, because
                        // FindCoEdgeInsertionPoint reads End, which depends on them.
                        SetCoEdgesDirection();

                        insertedAtLeastOne = true;

                        // Remove from list to not potentially scan it next time, and stop wasting time
                        looseEdges.Remove(a);
                    }
                }
            } while (insertedAtLeastOne);
        }

        /// <summary>
        /// Returns the first co-edge whose End is a vertex of the new edge. The existing boundary
        /// is searched before the co-edges added in this call, and null means the edge does not
        /// touch the loop yet.
        /// </summary>
        private RefCoEdge FindCoEdgeInsertionPoint(RefEdge edgeToAdd, List<RefCoEdge> edgesAddedEarlier)
        {
            foreach (RefCoEdge boundaryCoEdge in Boundary.CoEdges)
            {
                RefVertex boundaryCoEdgeEnd = boundaryCoEdge.End;

                if (edgeToAdd.Vertex1 == boundaryCoEdgeEnd || edgeToAdd.Vertex2 == boundaryCoEdgeEnd)
                    return boundaryCoEdge;
            }

            foreach (RefCoEdge newCoEdge in edgesAddedEarlier)
            {
                RefVertex endVertex = newCoEdge.End;

                if (edgeToAdd.Vertex1 == endVertex || edgeToAdd.Vertex2 == endVertex)
                    return newCoEdge;
            }

            return null;
        }

        public void CreateRefCoEdges(Face face, bool evaluateNormalAndEdgeOrder = true)
        {
            face.RefFace = this;

            // Rebuilds the loop from scratch. Only edges carrying a co-edge that belongs to this
            // surface face are copied, and the others are skipped.
            Boundary.CoEdges.Clear();

            if (face.Edges.Count <= 0)
                return;

            foreach (Edge edge in face.Edges)
            {
                RefCoEdge refCoEdge = edge.CoEdges.FirstOrDefault(ce => ce.SurfaceFace == face);
                if (refCoEdge != null)
                {
                    refCoEdge.Edge.Faces.Add(this);
                    var refCoEdge1 = new RefCoEdge(refCoEdge) {Reverse = false};
                    Boundary.AddCoEdge(refCoEdge1);
                    refCoEdge1.Edge.CoEdges.Add(refCoEdge1);
                }
            }

            SetCoEdgesDirection();

            if (evaluateNormalAndEdgeOrder)
                IsReversed = !IsNormalConsistentWithEdgeOrder();
        }

        public void CreateRefCoEdges()
        {
            Boundary.CoEdges.Clear();

            if (RefEdges.Count <= 0)
                return;

            // Co-edges follow the order of RefEdges, so RefEdges must already be in loop order for
            // SetCoEdgesDirection to link them.
            foreach (RefEdge refEdge in RefEdges)
            {
                var refCoEdge = new RefCoEdge {Edge = refEdge};
                Boundary.AddCoEdge(refCoEdge);
                refCoEdge.Edge.CoEdges.Add(refCoEdge);
            }

            SetCoEdgesDirection();

            IsReversed = !IsNormalConsistentWithEdgeOrder();
        }

        /// <summary>
        /// Set direction on RefCoEdges in a refFace-boundary loop. Invoked after edges and refCoEdges has been created (both newly and after edge-update).
        /// CoEdge.Reverse is typically updated in this function.
        /// </summary>
        public void SetCoEdgesDirection()
        {
            // Requires at least two co-edges. With one or none the loop body never runs and Next
            // and Prev stay unset. Reverse is only ever set to true here, so callers create
            // co-edges with Reverse false before calling.
            for (int i = 0; i < Boundary.CoEdges.Count - 1; i++)
            {
                // The first pair fixes the orientation of the loop, so all four ways the two ends
                // can meet are checked. Later pairs only need to flip the next co-edge, because
                // the current one is already oriented.
                if (i == 0)
                {
                    if (Boundary.CoEdges[i].End == Boundary.CoEdges[i + 1].End)
                        Boundary.CoEdges[i + 1].Reverse = true;
                    else if (Boundary.CoEdges[i].Start == Boundary.CoEdges[i + 1].Start)
                        Boundary.CoEdges[i].Reverse = true;
                    else if (Boundary.CoEdges[i].Start == Boundary.CoEdges[i + 1].End)
                    {
                        Boundary.CoEdges[i].Reverse = true;
                        Boundary.CoEdges[i + 1].Reverse = true;
                    }

                    // Closes the ring: the first co-edge's Prev is the last one, and the last
                    // one's Next is the first.
                    Boundary.CoEdges[0].Prev = Boundary.CoEdges[Boundary.CoEdges.Count - 1];
                    Boundary.CoEdges[1].Prev = Boundary.CoEdges[0];

                    Boundary.CoEdges[0].Next = Boundary.CoEdges[1];

                    Boundary.CoEdges[Boundary.CoEdges.Count - 1].Next = Boundary.CoEdges[0];
                }
                else
                {
                    if (Boundary.CoEdges[i].End == Boundary.CoEdges[i + 1].End)
                        Boundary.CoEdges[i + 1].Reverse = true;

                    Boundary.CoEdges[i + 1].Prev = Boundary.CoEdges[i];
                    Boundary.CoEdges[i].Next = Boundary.CoEdges[i + 1];
                }
            }
        }

        /// <summary>
        /// Clear associated face geometry
        /// </summary>
        public void ClearFaceGeometry()
        {
            foreach (Face face in Faces)
                face.Geometry = null;
        }

        public bool IsNormalConsistentWithPlaneBoundaryDirection()
        {
            if (Geometry == null)
                return false;

            if (Boundary.CoEdges.Count == 0)
                return false;

            Face geometryFace = Geometry.Face;
            Vector3D surfaceNormal = geometryFace.Geometry.GetNormal(geometryFace.Geometry.UMid,
                                                                     geometryFace.Geometry.VMid, false);

            // An undefined normal is only logged. The dot product with a zero normal is 0, so the
            // method then returns false.
            if (surfaceNormal == Vector3D.Zero || surfaceNormal.HasNaNComponent())
            {
                LogService.Debug($"In RefFace.IsNormalConsistentWithEdgeOrder(), Undefined surface normal occured.\r\nFace: {Faces.FirstOrDefault()?.Name}");
            }

            var sumDirections = new Vector3D();
            RefCoEdge coEdge1 = Boundary.CoEdges[0];

            List<Vector3D> lineDirectionVectors = GetDirectionVectors(coEdge1, out List<CurvePoint> pointList);
            if (lineDirectionVectors.Count == 0)
                return false;

            // The turning sum starts from the last tangent of the first co-edge, so the first turn
            // measured is the corner into the second co-edge.
            var lineDirection1 = lineDirectionVectors[lineDirectionVectors.Count - 1];

            // Takes Count steps along Next, which comes back round to the first co-edge and also
            // measures the closing corner. A null Next, as with a single co-edge, stops the walk
            // early.
            for (int i = 0; i < Boundary.CoEdges.Count; i++)
            {
                RefCoEdge coEdge2 = coEdge1.Next;
                if (coEdge2 == null)
                    break;

                lineDirectionVectors = GetDirectionVectors(coEdge2, out pointList);
                if (lineDirectionVectors.Count == 0)
                    return false;

                foreach (Vector3D lineDirection2 in lineDirectionVectors)
                {
                    // The cross product of consecutive tangents is weighted by their turning angle
                    // and summed over the loop. For a square traced counter-clockwise in the XY
                    // plane, each corner adds +Z × (π/2), so the sum points along +Z. A normal
                    // along +Z then gives a positive dot product, and the method returns true.
                    Vector3D newDirection = Vector3D.CrossProduct(lineDirection1, lineDirection2);

                    double dirAngle = Math.Abs(Vector3D.AngleBetween(lineDirection1, lineDirection2));
                    newDirection = newDirection * dirAngle;

                    // Near-straight steps whose weighted cross product is within snap tolerance
                    // are dropped, so noise does not add to the sum.
                    if (newDirection.LengthSquared > Tolerance.SnapSquared)
                        sumDirections += newDirection;
                    coEdge1 = coEdge2;
                    lineDirection1 = lineDirection2;
                }
            }

            // The normal is sampled once at the middle of the parameter range, which is enough for
            // a plane.
            return Vector3D.DotProduct(surfaceNormal, sumDirections) > 0;
        }

        private static List<Vector3D> GetDirectionVectors(RefCoEdge coEdge, out List<CurvePoint> pointList)
        {
            pointList = new List<CurvePoint>();
            var directions = new List<Vector3D>();
            // Edges with fewer than two mesh points are sampled at a fixed four points.
            int meshPoints = coEdge.SurfaceEdge.GetNumberOfMeshPoints();
            if (meshPoints > 1)
            {
                coEdge.SurfaceEdge.GetGeometry(pointList, directions, null, coEdge.GetStartPoint(),
                                               coEdge.GetEndPoint(), meshPoints, false, true, false);
            }
            else
                coEdge.SurfaceEdge.GetGeometry(pointList, directions, null, coEdge.GetStartPoint(),
                                               coEdge.GetEndPoint(), 4, false);
            return directions;
        }

        /// <summary>
        /// Determine if EdgeOrder and Normal are consistent in a loop
        /// </summary>
        public bool IsNormalConsistentWithEdgeOrder()
        {
            if (Geometry == null)
                return false;

            if (Boundary.CoEdges.Count == 0)
                return false;

            // Planes use a single normal. Curved faces instead compare each turn with the surface
            // normal at the matching edge point.
            if (Geometry.Face.IsPlane)
            {
                return IsNormalConsistentWithPlaneBoundaryDirection();
            }

            double sumAngles = 0;
            RefCoEdge coEdge1 = Boundary.CoEdges[0];

            List<Vector3D> lineDirectionVectors = GetDirectionVectors(coEdge1, out List<CurvePoint> pointList1);
            if (lineDirectionVectors.Count == 0)
                return false;

            var lineDirection1 = lineDirectionVectors[lineDirectionVectors.Count - 1];

            for (int i = 0; i < Boundary.CoEdges.Count; i++)
            {
                RefCoEdge coEdge2 = coEdge1.Next;
                if (coEdge2 == null)
                    break;

                lineDirectionVectors = GetDirectionVectors(coEdge2, out List<CurvePoint> pointList);
                if (lineDirectionVectors.Count == 0)
                    return false;

                // Normals are taken at the same points the tangents came from, so index j of both
                // lists refers to one location.
                var surfaceNormalVectors = GetSurfaceNormalVectors(coEdge2, pointList);

                for (int j = 0; j < lineDirectionVectors.Count; j++)
                {
                    Vector3D lineDirection2 = lineDirectionVectors[j];
                    Vector3D newDirection = Vector3D.CrossProduct(lineDirection1, lineDirection2);

                    double dirAngle = Math.Abs(Vector3D.AngleBetween(lineDirection1, lineDirection2));
                    newDirection = newDirection * dirAngle;

                    // The Count check guards against fewer normals than tangents.
                    if (newDirection.LengthSquared > Tolerance.SnapSquared && surfaceNormalVectors.Count > j)
                    {
                        double angle = Vector3D.DotProduct(surfaceNormalVectors[j], newDirection);
                        // NaN contributions are logged and skipped so that one bad sample does not
                        // turn the whole sum into NaN.
                        if (double.IsNaN(angle))
                            LogService.Debug($"In RefFace.IsNormalConsistentWithEdgeOrder(), NaN surface normal occured.\r\nFace: {Faces.FirstOrDefault()?.Name}\r\nPoint: {pointList[j]}");
                        else
                            sumAngles += angle;
                    }

                    coEdge1 = coEdge2;
                    lineDirection1 = lineDirection2;
                }
            }

            return sumAngles > 0;
        }

        private List<Vector3D> GetSurfaceNormalVectors(RefCoEdge coEdge1, List<CurvePoint> pointList)
        {
            // Pre-sized with Undefined so each parallel iteration only assigns its own index. The
            // list never grows while the parallel loop runs.
            var normals = pointList.Select(p => Vector3D.Undefined).ToList();

            Parallel.For(0, pointList.Count, i =>
            {
                normals[i] = coEdge1.Wire.Face.Geometry.GetNormal(pointList[i].Point3D, coEdge1.SurfaceEdge);
            });
            return normals;
        }


        private bool ShouldReverseDirectionVectors(RefCoEdge coEdge)
        {
            // Returns whether the edge's Vertex1 is farther than Vertex2 from the surface edge's
            // start, or from its end when the co-edge is reversed.
            if (!coEdge.Reverse)
            {
                if ((coEdge.SurfaceEdge.Start.Point.Point3D - coEdge.Edge.Vertex1.Vertex.Point.Point3D).LengthSquared <
                    (coEdge.SurfaceEdge.Start.Point.Point3D - coEdge.Edge.Vertex2.Vertex.Point.Point3D).LengthSquared)
                    return false;
                return true;
            }

            if ((coEdge.SurfaceEdge.End.Point.Point3D - coEdge.Edge.Vertex1.Vertex.Point.Point3D).LengthSquared <
                (coEdge.SurfaceEdge.End.Point.Point3D - coEdge.Edge.Vertex2.Vertex.Point.Point3D).LengthSquared)
                return false;
            return true;
        }

        /// <summary>
        /// Checks one direction only: true when every RefEdge here also belongs to refFace. A face
        /// with no RefEdges is therefore equal to any face.
        /// </summary>
        public bool Equals(RefFace refFace)
        {
            foreach (RefEdge refEdge in RefEdges)
            {
                if (!refFace.RefEdges.Contains(refEdge))
                    return false;
            }

            return true;
        }

        public List<Tuple<RefEdge, RefFace>> FindNeighbourFacesByEdge()
        {
            var neighbours = new List<Tuple<RefEdge, RefFace>>();

            foreach (RefEdge edge in RefEdges)
            {
                // The neighbour is null when the edge belongs to this face alone. Only the first
                // other face is reported.
                RefFace neighbour = edge.Faces.FirstOrDefault(f => f != this);
                neighbours.Add(new Tuple<RefEdge, RefFace>(edge, neighbour));
            }

            return neighbours;
        }

        /// <summary>
        /// Return representation name for construct.
        /// </summary>
        /// <returns>Name of the refFace based on actual facename(FaceNameA) or names (concatenated with "/")</returns>
        public override string ToString()
        {
            // With three or more faces this falls back to the type name.
            if (Faces != null)
            {
                if (Faces.Count == 1)
                    return Faces[0].Name;
                if (Faces.Count == 2)
                    return Faces[0].Name + "/" + Faces[1].Name;
            }

            return base.ToString();
        }
    }

    public static class RefFaceEnumerableExtensions
    {
        public static BoundingBox GetBoundingBox(this IEnumerable<RefFace> faces)
        {
            var b = new BoundingBox();
            b.Reset();

            foreach (RefFace refFace in faces)
            {
                refFace.UpdateBoundingBox(b);
            }

            return b;
        }


        /// <summary>
        /// Determines if a point is located in a collection of RefFaces port by tracing a line from the points and count the number of
        /// intesections. One intesection or an odd number signifies in, while zero or an even number signifies outside.
        /// </summary>
        /// <param name="faces">RefFaces inclosing the point</param>
        /// <param name="point">The point(x,y,x) to test</param>
        /// <param name="acceptPointOnBoundaryLoop">If true, the point is also accepted if it is on the edge</param>
        public static bool IsPointInFaceGroup(this IEnumerable<RefFace> faces, Point3D point,
                                              bool acceptPointOnBoundaryLoop = false)
        {
            List<RefFace> refFaces = faces?.ToList();
            if (refFaces == null || refFaces.Count <= 0)
                return false;

            // A bounding box with a 0.5 margin rejects far points cheaply before the curve-loop
            // test.
            BoundingBox bb = GetBoundingBox(refFaces);
            if (!bb.Includes(point, 0.5))
                return false;

            // Create curve loop
            List<Curve> loopCurves = GetEdgesOnBoundary(refFaces).Select(e => e.Edges[0].CreateCurveFromEdge()).ToList();
            var surface = new Surface();
            foreach (RefFace refFace in refFaces)
            {
                surface.Faces.Add(refFace.Faces[0]);

                // Neighbouring faces are added so the test surface covers the whole area around
                // the loop.
                surface.Faces.AddRange(refFace.Faces[0].FindNeighbourFaces());

                surface.Edges.AddRange(surface.Faces.SelectMany(f => f.Edges));
            }

            return surface.IsPointWithinCurveLoop(point, loopCurves, acceptPointOnBoundaryLoop);
        }

        /// <summary>
        /// Enumerates all RefEdges that is located on the boundary of a set of RefFaces
        /// </summary>
        /// <param name="faces">A set of RefFaces for which the boundary is determined as edges that has only one associated face or the given faces</param>
        /// <returns>A set of RefEdges that has one or more connection to a the faces but not the faces themselves</returns>
        public static IEnumerable<RefEdge> GetEdgesOnBoundary(this ICollection<RefFace> faces)
        {
            var faceSet = new HashSet<RefFace>(faces);

            // An edge is on the boundary when it has a single face or touches a face outside the
            // set. Edges shared only by faces inside the set are excluded.
            return faces.SelectMany(f => f.RefEdges).Where(e => e.Faces.Count == 1 || e.Faces.Any(ff => !faceSet.Contains(ff)));
        }

        /// <summary>
        /// Determines which seams or limits that are located within the set of RefFaces in a face group.
        /// </summary>
        /// <param name="faceGroup">The face group which seams or limits shiuld be evaluated within</param>
        /// <param name="applicableSeams">The set of seams that are applicable to filter out the result</param>
        /// <param name="seamsInGroup">All seams in the group that are located in the given applicable seam set</param>
        /// <param name="limitsInGroup">All limits in the group that are located in the given applicable seam set</param>
        /// <param name="allowInternalLimits">Whether limits located internally in a group of faces should be considered or only at the boundary</param>
        /// <param name="boundarySeamsOnly">True if only seams on boundary should be returned</param>
        public static void GetSeamAndLimitsInFaceGroup(this IReadOnlyCollection<RefFace> faceGroup, HashSet<string> applicableSeams, out IEnumerable<string> seamsInGroup, out IEnumerable<string> limitsInGroup, bool allowInternalLimits = false, bool boundarySeamsOnly = false)
        {
            // A null group gives two empty sets instead of throwing.
            if (faceGroup == null)
            {
                seamsInGroup = new HashSet<string>();
                limitsInGroup = new HashSet<string>();
                return;
            }

            IEnumerable<RefEdge> edges =
                boundarySeamsOnly ?
                faceGroup.SelectMany(f => f.RefEdges).Where(re => re.Faces.Count == 1 || re.Faces.Any(ff => !faceGroup.Contains(ff))) :
                faceGroup.SelectMany(f => f.RefEdges);

            // Seams are read from the first Edge of each RefEdge only. A null applicableSeams
            // means no filtering.
            seamsInGroup = new HashSet<string>(edges.Select(re => re.Edges.FirstOrDefault()).Where(e => e != null).SelectMany(e => e.Curve.SeamNames).Where(n => applicableSeams == null || applicableSeams.Contains(n)));
            // Limits ignore boundarySeamsOnly and read every Edge of each RefEdge. Without
            // allowInternalLimits, only edges with a single face count.
            limitsInGroup = new HashSet<string>(faceGroup.SelectMany(f => f.RefEdges).Where(e => e != null && (allowInternalLimits || e.Faces.Count == 1)).SelectMany(f => f.Edges).SelectMany(e => e.Curve.LimitNames).Where(n => applicableSeams == null || applicableSeams.Contains(n)));
        }
    }
}
