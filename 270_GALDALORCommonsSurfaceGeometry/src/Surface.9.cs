/*
 * Classifies a surface against the Y = 0 centre line from its bounding boxes (negative Y is
 * starboard, positive Y is port), tests overlap and equality between two surfaces, and runs the
 * preparation pipeline that rebuilds edges, faces and face geometry. Overlap testing is a cascade:
 * a bounding-box rejection, an equality test, a pass over crossing boundary edges, a pass that
 * probes near edge ends, and finally single-point probes. The first edge pass records the
 * intersecting edge pairs that the second pass consumes, and both passes write the shared
 * connection flag. Most boundary checks rely on GetBoundaryWire, the loop of edges that belong to
 * exactly one face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using log4net;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        /// An Outside vector longer than the snap tolerance is treated as already set and is kept.
        /// Otherwise a unit axis is chosen from the box orientation, or DefaultHullOutside is used,
        /// and its Y is mirrored for starboard surfaces. Example: orientation Y on a surface lying
        /// wholly below Y = 0 gives (0, -1, 0).
        /// </summary>
        public void SetOutsideAutomaticallyUsingBoundingBox()
        {
            if (Outside.LengthSquared > Tolerance.Snap)
                return;

            var orientation = BoundingBox.GetGeometryOrientation();
            if (orientation == EnumProjection.X)
            {
                Outside = new Vector3D(1, 0, 0);
            }
            else if (orientation == EnumProjection.Y)
            {
                Outside = new Vector3D(0, 1, 0);
            }
            else if (orientation == EnumProjection.Z)
            {
                Outside = new Vector3D(0, 0, 1);
            }
            else
            {
                Outside = DefaultHullOutside;
            }

            // Negating only Y mirrors the vector across the centre plane, so X and Z axes keep
            // their sign and only a Y-axis or hull default vector actually changes.
            if (IsAtStarBoardSide())
            {
                Outside = new Vector3D(Outside.X, -Outside.Y, Outside.Z);
            }
        }

        /// <summary>
        /// True at once when the whole box lies below -Snap1D. Otherwise, unless
        /// allowSomeFacesInCentreLine is set, any face lying flat in the centre band makes the
        /// result false. A box whose top touches the centre line within Snap1D and whose bottom
        /// reaches below -Snap1D still counts as starboard; e.g. max Y 0.0005 and min Y -2 with
        /// Snap1D 0.001 gives true.
        /// </summary>
        public virtual bool IsAtStarBoardSide(bool allowSomeFacesInCentreLine = false)
        {
            if (BoundingBox.MaxPoint.Y < -Tolerance.Snap1D)
                return true;

            if (!allowSomeFacesInCentreLine)
            {
                if (IsPartlyInCentreLine())
                    return false;
            }

            // Reaching here means max Y is already at least -Snap1D, so this branch only accepts a
            // top that sits inside the tolerance band.
            if (BoundingBox.MaxPoint.Y < Tolerance.Snap1D)
                return BoundingBox.MinPoint.Y < -Tolerance.Snap1D;

            return false;
        }

        /// <summary>
        /// True when any face's box has its whole Y range strictly inside (-tolerance, tolerance),
        /// i.e. the face lies in the centre plane. A surface with no faces gives false.
        /// </summary>
        private bool IsPartlyInCentreLine(double? tolerance = null)
        {
            if (tolerance == null)
                tolerance = Tolerance.Snap1D;
            foreach (Face face in Faces)
            {
                if (face.BoundingBox.MaxPoint.Y < tolerance &&
                    face.BoundingBox.MinPoint.Y > -tolerance)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror image of IsAtStarBoardSide for positive Y: a box fully above Snap1D is port; a
        /// box whose bottom touches the centre line and whose top rises above Snap1D is also port,
        /// unless a face lies flat in the centre band and that is not allowed.
        /// </summary>
        public bool IsAtPortSide(bool allowSomeFacesInCentreLine = false)
        {
            if (BoundingBox.MinPoint.Y > Tolerance.Snap1D)
                return true;

            if (!allowSomeFacesInCentreLine)
            {
                if (IsPartlyInCentreLine())
                    return false;
            }

            if (BoundingBox.MinPoint.Y > -Tolerance.Snap1D)
                return BoundingBox.MaxPoint.Y > Tolerance.Snap1D;

            return false;
        }

        /// <summary>
        /// True only when the box extends beyond the tolerance on both sides of Y = 0; a box that
        /// merely touches the centre line gives false.
        /// </summary>
        public bool IsCrossingCentreLine()
        {
            if (BoundingBox.MaxPoint.Y > Tolerance.Snap1D)
                return BoundingBox.MinPoint.Y < -Tolerance.Snap1D;

            return false;
        }

        /// <summary>
        /// First requires the X, Y and Z extents of the two boxes to agree within Snap1D; only
        /// sizes are compared, not X or Z positions. Then the outer Y face of this box must mirror
        /// the opposite outer Y face of the other. Example: this Y from 1 to 3 and other from -3 to
        /// -1 both have extent 2; since |3| &gt; |1|, 3 is compared with |-3| and the result is
        /// true.
        /// </summary>
        public bool IsSymmetricWithOtherSurfaceAroundCentreLine(Surface otherSurface)
        {
            if (Math.Abs(BoundingBox.MaxPoint.Y - BoundingBox.MinPoint.Y - (otherSurface.BoundingBox.MaxPoint.Y - otherSurface.BoundingBox.MinPoint.Y))
                > Tolerance.Snap1D)
            {
                return false;
            }

            if (Math.Abs(BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X -
                 (otherSurface.BoundingBox.MaxPoint.X - otherSurface.BoundingBox.MinPoint.X))
                > Tolerance.Snap1D)
            {
                return false;
            }

            if (Math.Abs(BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z -
                        (otherSurface.BoundingBox.MaxPoint.Z -
                         otherSurface.BoundingBox.MinPoint.Z))
                > Tolerance.Snap1D)
            {
                return false;
            }

            // Picks which side of this box lies farther from the centre line, so the far face of
            // this box is matched against the far face on the other side.
            if (Math.Abs(BoundingBox.MaxPoint.Y) > Math.Abs(BoundingBox.MinPoint.Y))
            {
                if (Math.Abs(Math.Abs(BoundingBox.MaxPoint.Y) - Math.Abs(otherSurface.BoundingBox.MinPoint.Y)) < Tolerance.Snap1D)
                    return true;
            }
            else if (Math.Abs(Math.Abs(otherSurface.BoundingBox.MaxPoint.Y) - Math.Abs(BoundingBox.MinPoint.Y)) < Tolerance.Snap1D)
                return true;

            return false;
        }

        /// <summary>
        /// A surface with neither faces nor curve references gives false. Otherwise true when the
        /// box lies wholly inside the ±tolerance band, when it reaches below -tolerance, or when
        /// some face lies flat in the centre band.
        /// </summary>
        public bool IsInCentreLineOrPartlyOnStarboardSide(double? tolerance = null)
        {
            if (Faces.Count <= 0 && CurveReferences.Count <= 0)
                return false;

            if (tolerance == null)
                tolerance = Tolerance.Snap1D;

            BoundingBox bb = GetBoundingBox();
            if (Math.Abs(bb.MaxPoint.Y) < tolerance && Math.Abs(bb.MinPoint.Y) < tolerance)
                return true;
            else if (bb.MinPoint.Y < -tolerance)
                return true;
            return IsPartlyInCentreLine(tolerance);
        }
        /// <summary>
        /// Same empty check and band test as IsInCentreLineOrPartlyOnStarboardSide, but a box
        /// reaching into negative Y alone does not count.
        /// </summary>
        public bool IsPartlyOrCompletelyInCentreLine(double? tolerance = null)
        {
            if (Faces.Count <= 0 && CurveReferences.Count <= 0)
                return false;

            if (tolerance == null)
                tolerance = Tolerance.Snap1D;

            BoundingBox bb = GetBoundingBox();
            if (Math.Abs(bb.MaxPoint.Y) < tolerance && Math.Abs(bb.MinPoint.Y) < tolerance)
                return true;

            return IsPartlyInCentreLine(tolerance);
        }

        /// <summary>
        /// True only when the box bottom goes below -tolerance; a surface lying flat in the centre
        /// plane gives false.
        /// </summary>
        public bool IsPartlyOrEntirelyOnStarboardSide(double? tolerance = null)
        {
            if (Faces.Count <= 0 && CurveReferences.Count <= 0)
                return false;

            if (tolerance == null)
                tolerance = Tolerance.Snap1D;
            BoundingBox bb = GetBoundingBox();

            if (bb.MinPoint.Y < -tolerance)
                return true;
            return false;
        }

        /// <summary>
        /// Compares with ==; derived types can override this with a geometric comparison.
        /// </summary>
        public virtual bool IsGeometryEqual(Surface otherSurface)
        {
            return this == otherSurface;
        }

        /// <summary>
        /// connection is cleared first so that every return path leaves it defined. Null input, or
        /// a surface without edges or faces, is never overlapping. The checks then run in order of
        /// increasing cost, and the first one that proves overlap returns.
        /// </summary>
        public bool IsOverlapping(Surface otherSurface, out bool connection)
        {
            connection = false;

            if (otherSurface == null || Edges.Count <= 0 || otherSurface.Edges.Count <= 0 ||
                Faces.Count <= 0 || otherSurface.Faces.Count <= 0)
            {
                return false;
            }

            // Cheapest check first: reject pairs whose AABBs don't even touch
            if (!this.BoundingBox.IsOverlappingOrTouching(otherSurface.BoundingBox, Tolerance.Snap))
                return false;

            if (AreSurfacesEqual(this, otherSurface))
                return true;

            // This pass also records every boundary edge pair with at least one intersection,
            // which the endpoint pass below consumes.
            if (IsOverlapping_ByEvaluatingBoundaryEdgeIntersections(otherSurface, ref connection, out List<Tuple<Edge, Edge, List<Point3D>>> edgeIntersectionToEvaluate))
                return true;

            // inconclusive is set when a probe point lands on a face boundary rather than strictly
            // inside a face.
            if (IsOverlapping_ByEvaluatingIntersectionsOnEdgeEndPoints(ref connection, out bool inconclusive, edgeIntersectionToEvaluate))
                return true;
            // With no boundary contact, one surface can only overlap the other by lying wholly
            // inside it, so testing one vertex of each surface against the other covers
            // containment in both directions.
            if (!connection)
            {
                // Vertex-seed checks are only meaningful when no boundary connection was found.
                var seedPoint = Edges[0].Start.Point.Point3D;
                if (otherSurface.IsPointOnSurface(seedPoint, false))
                    return true;

                var otherSeedPoint = otherSurface.Edges[0].Start.Point.Point3D;
                if (this.IsPointOnSurface(otherSeedPoint, false))
                    return true;
            }
            else if (inconclusive)
            {
                // The boundaries touch but the probes could not decide, so an interior point of
                // each surface's first face is tested against the other surface.
                if (Faces[0].TryGetAnyInteriorPoint(out Point3D pointOnFace1, true) &&
                    otherSurface.IsPointOnSurface(pointOnFace1, false))
                {
                    return true;
                }

                if (otherSurface.Faces[0].TryGetAnyInteriorPoint(out Point3D pointOnFace2, true) &&
                    this.IsPointOnSurface(pointOnFace2, false))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Intersects every boundary edge of this surface with every boundary edge of the other, so
        /// the cost is the product of the two wire lengths. A real crossing of coplanar boundaries,
        /// away from both edges' end points, means the two regions overlap and returns true. Every
        /// pair that intersects is recorded, whether or not it crossed at an angle.
        /// </summary>
        private bool IsOverlapping_ByEvaluatingBoundaryEdgeIntersections(Surface otherSurface, ref bool connection, out List<Tuple<Edge, Edge, List<Point3D>>> edgeIntersectionToEvaluate)
        {
            edgeIntersectionToEvaluate = new List<Tuple<Edge, Edge, List<Point3D>>>();
            List<Edge> wireThis = this.GetBoundaryWire();
            List<Edge> wireOther = otherSurface.GetBoundaryWire();

            foreach (var edgeThis in wireThis)
            {
                foreach (var edgeOther in wireOther)
                {
                    List<Point3D> intersections = edgeThis.Intersect(edgeOther, Tolerance.Intersect, 1);
                    foreach (var intersection in intersections)
                    {
                        Vector3D dirThis = edgeThis.GetDirection(new CurvePoint(intersection), false);
                        Vector3D dirOther = edgeOther.GetDirection(new CurvePoint(intersection), false);
                        double angle = Vector3D.AngleBetween(dirThis, dirOther);
                        // Collinear edges, at angles near 0 or 180 degrees, only run along one
                        // another and are left to the endpoint pass, so only crossings at a real
                        // angle are judged here.
                        if (angle > Tolerance.AngleInsertVertex && angle < 180 - Tolerance.AngleInsertVertex)
                        {
                            if (EdgesHaveMatchingPlanarFaces(edgeThis, edgeOther, otherSurface))
                            {
                                connection = true;
                                bool isStartPoint1 = edgeThis.GetStartPoint().DistanceToSquared(intersection) < Tolerance.Default;
                                bool isEndPoint1 = edgeThis.GetEndPoint().DistanceToSquared(intersection) < Tolerance.Default;
                                bool isStartPoint2 = edgeOther.GetStartPoint().DistanceToSquared(intersection) < Tolerance.Default;
                                bool isEndPoint2 = edgeOther.GetEndPoint().DistanceToSquared(intersection) < Tolerance.Default;

                                // An intersection counts as interior to an edge only when it is
                                // farther than the squared tolerance from both of that edge's end
                                // points.
                                bool pointAtIntersection = !isStartPoint1 && !isEndPoint1;
                                bool pointAtIntersection2 = !isStartPoint2 && !isEndPoint2;
                                if (pointAtIntersection && pointAtIntersection2)
                                    return true;
                            }
                        }
                    }

                    if (intersections.Count > 0)
                    {
                        edgeIntersectionToEvaluate.Add(new Tuple<Edge, Edge, List<Point3D>>(edgeThis, edgeOther, intersections));
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs over the recorded pairs. Any intersection sets connection, and one that is interior
        /// to both edges returns true. When an intersection sits on an edge end, a point on that
        /// edge at parameter 0.1 (near its start) or 0.9 (near its end) is tested against the faces
        /// of the other edge. Inside a face means overlap; on a face boundary marks inconclusive.
        /// An edge without faces ends the pass with connection cleared.
        /// </summary>
        private bool IsOverlapping_ByEvaluatingIntersectionsOnEdgeEndPoints(ref bool connection, out bool inconclusive, List<Tuple<Edge, Edge, List<Point3D>>> edgeIntersectionToEvaluate)
        {
            inconclusive = false;
            foreach (var (edge1This, edgeOther, intersections) in edgeIntersectionToEvaluate)
            {
                foreach (var intersection in intersections)
                {
                    connection = true;
                    bool isStartPoint1 = edge1This.GetStartPoint().DistanceToSquared(intersection) < Tolerance.Default;
                    bool isEndPoint1 = edge1This.GetEndPoint().DistanceToSquared(intersection) < Tolerance.Default;
                    bool isStartPoint2 = edgeOther.GetStartPoint().DistanceToSquared(intersection) < Tolerance.Default;
                    bool isEndPoint2 = edgeOther.GetEndPoint().DistanceToSquared(intersection) < Tolerance.Default;

                    bool pointAtIntersection = !isStartPoint1 && !isEndPoint1;
                    bool pointAtIntersection2 = !isStartPoint2 && !isEndPoint2;
                    if (pointAtIntersection && pointAtIntersection2)
                        return true;

                    List<Face> faces1 = edge1This.Faces.ToList();
                    List<Face> faces2 = edgeOther.Faces.ToList();
                    // Without faces on both edges no probe can be judged, so the pass stops and
                    // clears the contact it just set.
                    if (faces1.Count <= 0 || faces2.Count <= 0)
                    {
                        connection = false;
                        return false;
                    }

                    // onBoundary is written through the lambda's out parameter, so after Any it
                    // holds the value from the last face tested.
                    Point3D? onBoundary = null;
                    // Only one end of each edge is probed: when an intersection sits at the start,
                    // the end probe is skipped by the else branch.
                    if (isStartPoint1 && edge1This.GetPointAtT(0.1, out Point3D pointStart1))
                    {
                        if (faces2.Any(face => pointStart1.IsPointOnFace(face, out onBoundary)))
                            return true;
                        if (onBoundary != null)
                            inconclusive = true;
                    }
                    else if (isEndPoint1 && edge1This.GetPointAtT(0.9, out Point3D pointEnd1))
                    {
                        if (faces2.Any(face => pointEnd1.IsPointOnFace(face, out onBoundary)))
                            return true;
                        if (onBoundary != null)
                            inconclusive = true;
                    }

                    if (isStartPoint2 && edgeOther.GetPointAtT(0.1, out Point3D pointStart2))
                    {
                        if (faces1.Any(face => pointStart2.IsPointOnFace(face, out onBoundary)))
                            return true;
                        if (onBoundary != null)
                            inconclusive = true;
                    }
                    else if (isEndPoint2 && edgeOther.GetPointAtT(0.9, out Point3D pointEnd2))
                    {
                        if (faces1.Any(face => pointEnd2.IsPointOnFace(face, out onBoundary)))
                            return true;
                        if (onBoundary != null)
                            inconclusive = true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Rejects the face when none of this surface's face boxes overlaps its box. Then the
        /// midpoint of every edge of the face must lie either on this surface's boundary wire or on
        /// the surface itself. A face with no edges passes once the box test succeeds.
        /// </summary>
        public bool IsFaceInside(Face otherFace)
        {
            bool atLeastOneFaceCrossesBoundingBox = false;

            foreach (var face in Faces)
            {
                if (face.BoundingBox.IsOverlapping(otherFace.BoundingBox, Tolerance.Snap))
                    atLeastOneFaceCrossesBoundingBox = true;
            }

            if (!atLeastOneFaceCrossesBoundingBox)
                return false;

            foreach (Edge edge in otherFace.Edges)
            {
                Point3D midPoint = edge.GetMidPoint();
                if (!CoversPointWithSurfaceBoundary(midPoint))
                {
                    if (!IsPointOnSurface(midPoint, false))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Same reference gives true. Otherwise the boxes must match and, when checkArea is set,
        /// the areas must agree within Snap. With equal vertex counts, each vertex of surface1
        /// needs a vertex of surface2 at the same position. With different counts, each vertex of
        /// either surface must match a vertex of the other or lie inside a straight run of the
        /// other's boundary. Example: a square and the same square with an extra vertex at the
        /// middle of one side are equal.
        /// </summary>
        public static bool AreSurfacesEqual(Surface surface1, Surface surface2, bool checkArea = true)
        {
            if (surface1 == surface2)
                return true;

            if (!surface1.BoundingBox.IsEqualTo(surface2.BoundingBox))
                return false;

            if (checkArea && Math.Abs(surface1.GetArea() - surface2.GetArea()) > Tolerance.Snap)
                return false;
            
            if (surface1.Vertices.Count == surface2.Vertices.Count)
            {
                foreach (Vertex vertex in surface1.Vertices)
                {
                    if (!surface2.Vertices.Any(v => v.SamePos(vertex.Point)))
                        return false;
                }
            }
            else
            {
                foreach (Vertex vertex in surface1.Vertices)
                {
                    bool coversVertexWithOtherSurfaceBoundary = surface2.Vertices.Any(v => v.SamePos(vertex.Point)) ||
                                                                surface1.CoversVertexWithOtherSurfaceBoundary(vertex,
                                                                    surface2);
                    
                    if (!coversVertexWithOtherSurfaceBoundary)
                        return false;
                }

                foreach (Vertex vertex in surface2.Vertices)
                {
                    bool coversVertexWithOtherSurfaceBoundary = surface1.Vertices.Any(v => v.SamePos(vertex.Point)) ||
                                                                surface2.CoversVertexWithOtherSurfaceBoundary(vertex,
                                                                    surface1);
                    if (!coversVertexWithOtherSurfaceBoundary)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when the vertex lies on one of the other surface's boundary edges within Snap, and
        /// one of the vertex's own edges on this surface's boundary wire runs parallel or
        /// antiparallel to that edge at the vertex. This accepts a vertex that splits a straight
        /// side, but not a corner that merely touches the other boundary.
        /// </summary>
        private bool CoversVertexWithOtherSurfaceBoundary(Vertex vertex, Surface otherSurface)
        {
            List<Edge> wire = GetBoundaryWire();

            bool coversVertexWithOtherSurfaceBoundary = false;
            foreach (Edge edgeOnTargetSurface in otherSurface.GetBoundaryWire())
            {
                if (edgeOnTargetSurface.IsPointOnEdge(vertex.Point.Point3D, Tolerance.Snap))
                {
                    Vector3DS dirComparison = edgeOnTargetSurface.Curve.GetDirectionVector(vertex.Point.Point3D);
                    foreach (Edge checkEdge in vertex.Edges)
                    {
                        if (wire.Contains(checkEdge))
                        {
                            double angle = Vector3D.AngleBetween(checkEdge.Curve.GetDirectionVector(vertex.Point.Point3D), dirComparison);
                            if (angle < Tolerance.AngleInsertVertex || angle > (180 - Tolerance.AngleInsertVertex))
                            {
                                coversVertexWithOtherSurfaceBoundary = true;
                                break;
                            }
                        }
                    }
                }

                if (coversVertexWithOtherSurfaceBoundary)
                    break;
            }

            if (!coversVertexWithOtherSurfaceBoundary)
                return false;

            return true;
        }

        /// <summary>
        /// True when the point lies on any boundary wire edge within Snap; interior edges are not
        /// considered.
        /// </summary>
        private bool CoversPointWithSurfaceBoundary(Point3D point)
        {
            List<Edge> wire = GetBoundaryWire();

            foreach (Edge edge in wire)
            {
                if (edge.IsPointOnEdge(point, Tolerance.Snap))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every face of edge1This that belongs to this surface must be planar and must share its
        /// plane with some planar face of edgeOther that belongs to otherSurface. Faces of other
        /// surfaces are ignored, so an edge with no face on this surface gives true.
        /// </summary>
        private bool EdgesHaveMatchingPlanarFaces(Edge edge1This, Edge edgeOther, Surface otherSurface)
        {
            foreach (Face faceOnThis in edge1This.Faces)
            {
                if (faceOnThis.Surface == this)
                {
                    if (!faceOnThis.IsPlane)
                        return false;

                    bool foundSurfacesOnPlane = false;
                    foreach (Face faceOnOther in edgeOther.Faces)
                    {
                        if (faceOnOther.IsPlane && faceOnOther.Surface == otherSurface)
                        {
                            // Each plane is built from the start point of the face's first edge
                            // and the face normal, so both faces need at least one edge.
                            var plane1 = new PlaneObject(faceOnThis.Edges[0].Start.Point, faceOnThis.GetPlaneNormal());
                            var plane2 = new PlaneObject(faceOnOther.Edges[0].Start.Point, faceOnOther.GetPlaneNormal());
                            foundSurfacesOnPlane = plane1.IsSamePlaneAs(plane2);
                            if (foundSurfacesOnPlane)
                                break;
                        }
                    }

                    if (!foundSurfacesOnPlane)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True when otherFace is planar and some planar face of this surface has an overlapping
        /// box and lies in the same plane.
        /// </summary>
        private bool FaceHasMatchingPlanarFacesOnThis(Face otherFace)
        {
            if (!otherFace.IsPlane)
                return false;

            var plane1 = new PlaneObject(otherFace.Edges[0].Start.Point, otherFace.GetPlaneNormal());
            foreach (Face faceOnThis in Faces)
            {
                if (faceOnThis.IsPlane)
                {
                    if (faceOnThis.BoundingBox.IsOverlapping(otherFace.BoundingBox, Tolerance.Snap) &&
                        new PlaneObject(faceOnThis.Edges[0].Start.Point, faceOnThis.GetPlaneNormal()).IsSamePlaneAs(plane1))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clears edges, faces, vertices and the cached box so that everything is rebuilt from
        /// CreateEdges. Faces stay empty until FindFaces runs, so callers must run FindFaces
        /// afterwards, as PrepareSurfaceMesh does. The boundary steps then run as _prepareOptions
        /// requires.
        /// </summary>
        public void SetBoundaryCreateEdges()
        {
            Edges.Clear();
            Faces.Clear();
            Vertices.Clear();
            _boundingBox = null;
            CreateEdges();

            if (_prepareOptions.SetBoundary)
                SetBoundary();

            if (_prepareOptions.SetAllBoundary)
                SetAllBoundary();
        }

        /// <summary>
        /// Boundary edges are those with exactly one face; ToConnectedLoop puts them in connected
        /// order.
        /// </summary>
        public List<Edge> GetBoundaryWire()
        {
            return Edges.Where(e => e.NumberOfFaces == 1).ToList().ToConnectedLoop();
        }

        /// <summary>
        /// Curve references without edges are skipped. When every edge of a curve is a boundary
        /// edge and together they span the curve from start to end, the whole curve is returned.
        /// Otherwise only that curve's boundary edges are returned.
        /// </summary>
        public void GetBoundary(out List<Curve> curvesOnBoundary, out List<Edge> edgesOnBoundary)
        {
            curvesOnBoundary = new List<Curve>();
            edgesOnBoundary = new List<Edge>();
            foreach (CurveReference curveRef in CurveReferences)
            {
                if (curveRef.Edges.Count > 0)
                {
                    Edge[] edgesComingFromCurve =
                        curveRef.Edges.Where(e => e.NumberOfFaces == 1).ToArray();
                    if (edgesComingFromCurve.Length == curveRef.Edges.Count && IsCurvedCoveredWithEdges(curveRef))
                    {
                        curvesOnBoundary.Add(curveRef.Curve);
                    }
                    else
                    {
                        edgesOnBoundary.AddRange(edgesComingFromCurve);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts each curve reference with edges into one of three cases: whole boundary curves,
        /// curves that are only partly on the boundary (their boundary edges and their shared
        /// interior edges), and curves with no boundary edge at all, which are returned whole as
        /// internal curves.
        /// </summary>
        public void GetBoundary(out List<Curve> curvesOnBoundary, out List<Edge> edgesOnBoundary,
            out List<Curve> internalCurves, out List<Edge> internalEdges)
        {
            curvesOnBoundary = new List<Curve>();
            edgesOnBoundary = new List<Edge>();
            internalCurves = new List<Curve>();
            internalEdges = new List<Edge>();
            foreach (CurveReference curveRef in CurveReferences)
            {
                if (curveRef.Edges.Count > 0)
                {
                    Edge[] edgesOnSurfaceBoundary = curveRef.Edges.Where(e => e.NumberOfFaces == 1).ToArray();
                    Edge[] edgesOnSurfaceInterior =
                        curveRef.Edges.Where(e => e.NumberOfFaces > 1).ToArray();
                    if (edgesOnSurfaceBoundary.Length == curveRef.Edges.Count && IsCurvedCoveredWithEdges(curveRef))
                    {
                        curvesOnBoundary.Add(curveRef.Curve);
                    }
                    else if (edgesOnSurfaceBoundary.Any())
                    {
                        edgesOnBoundary.AddRange(edgesOnSurfaceBoundary);
                        internalEdges.AddRange(edgesOnSurfaceInterior);
                    }
                    else
                    {
                        internalCurves.Add(curveRef.Curve);
                    }
                }
            }
        }

        /// <summary>
        /// Only the two ends are tested: the first edge must start at the curve start and the last
        /// edge must end at the curve end within Snap. Edges must hold at least one entry, which
        /// both GetBoundary callers check first.
        /// </summary>
        public static bool IsCurvedCoveredWithEdges(CurveReference cref)
        {
            return cref.Curve.IsPointOnCurveStart(cref.Edges[0].Start.Point, Tolerance.Snap) &&
                   cref.Curve.IsPointOnCurveEnd(cref.Edges.Last().End.Point, Tolerance.Snap);
        }

        /// <summary>
        /// A vertex is on the boundary when any of its edges has exactly one face.
        /// </summary>
        private List<Vertex> GetVerticesOnBoundary()
        {
            return Vertices.Where(v => v.Edges.Any(e => e.NumberOfFaces == 1)).ToList();
        }

        public void BuilGeometry()
        {
            Prepare();
        }

        /// <summary>
        /// Gathers planar and trimmed patches from the faces, puts trimmed patches ahead of planar
        /// ones, and sends them to the mesh generator in one call. Faces with other geometry are
        /// skipped, and no call is made when there are no patches.
        /// </summary>
        private async void TriangulatePlanarAndNurbsPatches(IGraphicsMeshGenerator meshGenerator)
        {
            var planarPatches = new List<SurfacePatch>();
            var nurbsPatches = new List<SurfacePatch>();
            foreach (Face face in Faces)
            {
                if (face.Geometry is SurfacePlanePatch planePatch)
                {
                    planarPatches.Add(planePatch);
                }
                else if (face.Geometry is SurfaceTrimmedPatch patch )
                {
                    nurbsPatches.Add(patch);
                }
            }

            var patches = nurbsPatches.Concat(planarPatches).ToList();

            if (patches.Count > 0)
            {
                await meshGenerator.CreateGraphicsMeshAsync(patches);
            }
        }

        /// <summary>
        /// Surfaces with parts to combine take the combined path and skip the single-surface mesh
        /// pipeline.
        /// </summary>
        public virtual void Prepare()
        {
            if (SurfacesToCombine.Count > 0)
            {
                PrepareCombined();
                return;
            }

            PrepareSurfaceMesh();
        }

        /// <summary>
        /// The order matters: edges and vertices are rebuilt, faces are found from them, a
        /// redundant boundary face is removed, local outside vectors are set, and only then is the
        /// geometry created. The flags from the earlier steps decide whether face geometry may be
        /// deleted at the end.
        /// </summary>
        public virtual void PrepareSurfaceMesh()
        {
            if (SurfacesToCombine.Count > 0)
            {
                PrepareSurfaceMeshCombined();
                return;
            }

            SetBoundaryCreateEdges();
            FindFaces();
            // keepFace starts true when the vertices do not lie in one plane; the topology step
            // can change it through ref.
            var keepFace = !AreVerticesInPlane(out _);
            RemoveBoundaryFaceUsingTopology(ref keepFace, out bool isFaceRemoved);
            SetLocalOutsideVectors();

            if (_prepareOptions.CleanupEdges)
                EdgeCleanup();

            // Face geometry may only be dropped when the topology step removed no face and the
            // vertices are coplanar.
            bool surfaceFaceCanBeDeleted = !isFaceRemoved && !keepFace;
            _isPlane = IsPlane(out _);
            CreateSurfaceGeometry(_prepareOptions.MeshSizeU, _prepareOptions.MeshSizeV, surfaceFaceCanBeDeleted);
            // The area-based removal is the fallback for when the topology step removed nothing.
            if (!isFaceRemoved)
                RemoveBoundaryFaceUsingArea();

            if (!DoCreateFaceGeometry() && surfaceFaceCanBeDeleted)
                DeleteFaceGeometry();

            if (_prepareOptions.CleanupVertices)
                CleanupVertices();
        }

        /// <summary>
        /// Only the face geometry is cleared; faces, edges and vertices stay in place.
        /// </summary>
        private void DeleteFaceGeometry()
        {
            foreach (Face face in Faces)
            {
                face.Geometry = null;
            }
        }

        /// <summary>
        /// Needs at least two faces. If any area is unusable it falls back to topology removal with
        /// keepFace forced true. Otherwise the largest face that MustKeepFace allows is passed to
        /// CleanupEdgesOnOldFace. Example: areas 4, 4.5 and 20 pick the face with area 20.
        /// </summary>
        private void RemoveBoundaryFaceUsingArea()
        {
            if (Faces.Count <= 1)
                return;

            Dictionary<Face, double> faceAreas = GetFaceAreas(out bool allAreasValid);
            
            if (!allAreasValid)
            {
                bool keepFace = true;
                RemoveBoundaryFaceUsingTopology(ref keepFace, out bool isFaceRemoved, true);
                return;
            }
            
            List<Face> facesToEvaluate = Faces.Where(f => !MustKeepFace(f)).ToList();
            if (facesToEvaluate.Count == 0)
                return;
            
            // A face missing from the dictionary scores -1, so it never beats a real area.
            var faceToCheck = ListExtension.GetObjectWithMaxValue(facesToEvaluate, 
                f => faceAreas.TryGetValue(f, out var area) ? area : -1);
            
            CleanupEdgesOnOldFace(faceToCheck);
        }

        /// <summary>
        /// Hook for derived surfaces to protect faces from area-based removal; by default every
        /// face is a candidate.
        /// </summary>
        protected virtual bool MustKeepFace(Face face)
        {
            return false;
        }

        /// <summary>
        /// Computes the area of every face. The areas count as valid only when every face is
        /// bounded entirely by edges with a face count other than one, and has an area above zero.
        /// The test !(area &gt; 0) also rejects NaN. A single face with a boundary edge marks the
        /// whole set invalid.
        /// </summary>
        private Dictionary<Face, double> GetFaceAreas(out bool allAreasValid)
        {
            allAreasValid = true;
            var faceAreas = new Dictionary<Face, double>();
            foreach (Face face in Faces)
            {
                double area = face.GetArea();
                faceAreas.Add(face, area);
                if (face.Edges.All(e => e.Faces.Count() != 1))
                {
                    if (!(area > 0))
                        allAreasValid = false;
                }
                else
                {
                    allAreasValid = false;
                }
            }

            return faceAreas;
        }
    }
}
