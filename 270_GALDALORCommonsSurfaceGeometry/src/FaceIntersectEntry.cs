/*
 * Records how an intersection plane cuts a face: the edge points where the cut meets the face
 * boundary, interior curve points, and edges lying along the cut. EdgeCurvePointEntry wraps a
 * CurvePoint and, when built, copies seam or limit names from the crossed edges' curves onto that
 * point and registers those curves as its intersection curves. FaceIntersectEntry gathers these
 * entries and compares entries by snap-tolerance distance, using a looser closest-point match when
 * either face carries SurfaceTrimmedPatch geometry. CurvePointInsertionInfo pairs an entry with a
 * Curve and maps the entry's start and end onto indices in that curve's point list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class CurvePointInsertionInfo
    {
        private readonly FaceIntersectEntry _entry;
        public FaceIntersectEntry Entry => _entry;
        public PlaneObject Plane { get; private set; }
        public Curve Curve { get; private set; }

        public CurvePointInsertionInfo(PlaneObject plane, FaceIntersectEntry entries, Curve curve)
        {
            Plane = plane;
            _entry = entries;
            Curve = curve;
        }

        /// <summary>
        /// Returns false with index -1 when there is no entry or it has no edge points. An explicit
        /// StartPoint always yields true, falling back to index 0 if it is not found among the
        /// curve points; otherwise the first edge point is looked up and that lookup's result is
        /// returned.
        /// </summary>
        public bool GetStartPoint(out int startPointIndex)
        {
            startPointIndex = -1;
            if (_entry == null || _entry.EdgePoints.Count == 0)
                return false;
            if (_entry.StartPoint != null)
            {
                if (!Curve.IsPointInCurvePoints(_entry.StartPoint.Point3D, out startPointIndex))
                {
                    startPointIndex = 0;
                }
                return true;
            }
            var success = Curve.IsPointInCurvePoints(_entry.EdgePoints[0].Point.Point3D, out startPointIndex);
            return success;
        }

        /// <summary>
        /// Mirrors GetStartPoint, but the fallback for an explicit EndPoint not found on the curve
        /// is the last index, so a curve with 5 points gives 4, and without EndPoint the last edge
        /// point is looked up.
        /// </summary>
        public bool GetEndPoint(out int endPointIndex)
        {
            endPointIndex = -1;
            if (_entry == null || _entry.EdgePoints.Count == 0)
                return false;
            if (_entry.EndPoint != null)
            {
                if (!Curve.IsPointInCurvePoints(_entry.EndPoint.Point3D, out endPointIndex))
                {
                    endPointIndex = Curve.CurvePoints.Count - 1;
                }
                return true;
            }
            var success = Curve.IsPointInCurvePoints(_entry.EdgePoints[_entry.EdgePoints.Count - 1].Point.Point3D, out endPointIndex);
            return success;
        }
    }

    [Serializable]
    public class EdgeCurvePointEntry
    {
        /// <summary>
        /// Stays null until the constructor receives a list or AddIntersectingEdge creates one;
        /// HasIntersectingEdges checks for both null and empty.
        /// </summary>
        private List<Edge> edges;
        /// <summary>
        /// Each tuple pairs an in-plane edge with the partiallyEqual flag passed to
        /// AddInPlaneEdgeInfo; the list is created on first add.
        /// </summary>
        private List<Tuple<Edge, bool>> inPlaneEdgesInfo = null;
        public CurvePoint Point { get; }
        /// <summary>
        /// Yields a default Point3D when Point is null, so ToString and distance helpers read
        /// coordinates instead of dereferencing null.
        /// </summary>
        public OBBEBEX.One.Geometry.Point3D Point3D => Point?.Point3D ?? new Point3D();

        public EdgeCurvePointEntry(CurvePoint cp, List<Edge> edges)
        {
            Point = cp;
            this.edges = edges;
            // With a null edge list or null point, the point is left unchanged.
            if (edges != null && cp != null)
            {
                // Seam names take priority; limit names are used only when no edge curve has a
                // non-null seam name, and if neither exists IntersectSeamNames keeps its previous
                // value.
                var seamNames = edges.SelectMany(edge => edge.CurveReference.Curve.SeamNames).Where(x => x != null).ToList();
                if (seamNames.Any())
                {
                    cp.IntersectSeamNames = seamNames;
                }
                else
                {
                    var limitNames = edges.SelectMany(edge => edge.CurveReference.Curve.LimitNames).Where(x => x != null).ToList();
                    if (limitNames.Any())
                    {
                        cp.IntersectSeamNames = limitNames;
                    }
                }
                // Every edge's curve is registered as an intersection curve, whether or not any
                // names were found.
                cp.AddRangeIntersectionCurves(edges.Select(e => e.CurveReference.Curve));
            }
        }

        public bool HasIntersectingEdges => edges != null && edges.Count > 0;
        public List<Edge> GetIntersectingEdges => edges;

        public bool HasInPlaneEdgesInfo => inPlaneEdgesInfo != null && inPlaneEdgesInfo.Count > 0;

        public List<Tuple<Edge, bool>> GetInPlaneEdgesInfo => inPlaneEdgesInfo;

        /// <summary>
        /// Appends without a duplicate check, so adding the same edge twice stores it twice.
        /// </summary>
        public void AddIntersectingEdge(Edge edge)
        {
            if (edges == null)
            {
                edges = new List<Edge>();
            }
            edges.Add(edge);
        }

        public void AddInPlaneEdgeInfo(Edge edge, bool partiallyEqual = false)
        {
            if (inPlaneEdgesInfo == null)
            {
                inPlaneEdgesInfo = new List<Tuple<Edge, bool>>();
            }
            inPlaneEdgesInfo.Add(new Tuple<Edge, bool>(edge, partiallyEqual));
        }

        public override string ToString()
        {
            return $"EdgeCurvePointEntry. ({Point3D.X:0.####}, {Point3D.Y:0.####}, {Point3D.Z:0.####})";
        }
    }

    [Serializable]
    public class FaceIntersectBoundaryEntry
    {
        public FaceIntersectEntry Entry { get; set; }
        public PlaneObject IntersectPlane { get; set; }
    }

    [Serializable]
    public class FaceIntersectEntry
    {
        public bool IsOnStartOrEnd = false;
        public bool IsIncludedInCurve = false;
        public Face Face { get; set; }
        /// <summary>
        /// Set once in the constructor and never null; the first and last items are treated as the
        /// ends of the cut by LengthSquared and CurvePointInsertionInfo.
        /// </summary>
        public List<EdgeCurvePointEntry> EdgePoints { get; }
        public List<CurvePoint> InternalPoints { get; }
        public List<Edge> EdgesOnIntersection { get; set; }
        public bool HasEdgesOnIntersection => EdgesOnIntersection != null && EdgesOnIntersection.Count > 0;
        public PlaneObject IntersectionPlane { get; set; }
        public string Name { get; set; }
        public EdgeCurvePointEntry StartPoint { get; set; }
        public EdgeCurvePointEntry EndPoint { get; set; }

        public FaceIntersectEntry()
        {
            EdgePoints = new List<EdgeCurvePointEntry>();
            InternalPoints = new List<CurvePoint>();
        }

        /// <summary>
        /// Equal when both are the same object, or share the same Face reference and pass
        /// EdgePointsEqual.
        /// </summary>
        public bool Equals(FaceIntersectEntry otherEntry)
        {
            if (this == otherEntry)
                return true;
            if (Face != otherEntry.Face)
                return false;
            return EdgePointsEqual(otherEntry);
        }
        /// <summary>
        /// Requires both entries to have exactly two edge points and accepts either orientation:
        /// A-B matches A-B or B-A within the squared snap tolerance.
        /// </summary>
        private bool EqualsIfOnlyTwoEdgePoints(FaceIntersectEntry otherEntry)
        {
            if (EdgePoints[0].Point.DistanceToSquared(otherEntry.EdgePoints[0].Point) < Tolerance.SnapSquared)
                return EdgePoints[1].Point.DistanceToSquared(otherEntry.EdgePoints[1].Point) < Tolerance.SnapSquared;
            else
                return EdgePoints[0].Point.DistanceToSquared(otherEntry.EdgePoints[1].Point) < Tolerance.SnapSquared && EdgePoints[1].Point.DistanceToSquared(otherEntry.EdgePoints[0].Point) < Tolerance.SnapSquared;
        }

        /// <summary>
        /// Beyond the two-point case, this checks only that every point here has a snap-distance
        /// match in the other entry, so it is not symmetric: {A,B,C} against {A,B,C,D} is true, the
        /// reverse is false.
        /// </summary>
        public bool EdgePointsEqual(FaceIntersectEntry otherEntry)
        {
            if (EdgePoints.Count == 2 && otherEntry.EdgePoints.Count == 2)
                return EqualsIfOnlyTwoEdgePoints(otherEntry);
            foreach (var cp in EdgePoints)
            {
                bool found = false;
                foreach (var otherCp in otherEntry.EdgePoints)
                {
                    if (cp.Point.DistanceToSquared(otherCp.Point) < Tolerance.SnapSquared)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    return false;
            }
            return true;
        }

        public bool IsAlongEdge(Edge edge)
        {
            return EdgesOnIntersection != null && EdgesOnIntersection.Contains(edge);
        }

        /// <summary>
        /// Gaps are tolerated when either face's geometry is a SurfaceTrimmedPatch.
        /// </summary>
        internal bool AllowGapsBetween(FaceIntersectEntry otherEntry)
        {
            return HasNurbsGeometry() || otherEntry.HasNurbsGeometry();
        }

        internal bool HasNurbsGeometry()
        {
            return this.Face.Geometry is SurfaceTrimmedPatch;
        }

        /// <summary>
        /// Returns the first point of the other entry within snap distance; failing that, the
        /// nearest point is returned only when gaps are allowed, otherwise null. An other entry
        /// with no edge points gives null.
        /// </summary>
        public EdgeCurvePointEntry GetOverlappingPoint(EdgeCurvePointEntry pointOnThis, FaceIntersectEntry otherEntry)
        {
            if (pointOnThis == null || otherEntry == null)
                return null;
            Tuple<EdgeCurvePointEntry, double> pointClosest = null;
            foreach(var pointToTest in otherEntry.EdgePoints)
            {
                var distSquared = pointToTest.Point.DistanceToSquared(pointOnThis.Point);
                if (distSquared < Tolerance.SnapSquared)
                    return pointToTest;
                if (pointClosest == null || distSquared < pointClosest.Item2)
                {
                    pointClosest = new Tuple<EdgeCurvePointEntry, double>(pointToTest, distSquared);
                }
            }
            if (AllowGapsBetween(otherEntry))
                return pointClosest?.Item1;
            return null;
        }

        /// <summary>
        /// Applies only when the other entry is a plain two-point segment with no edges along it,
        /// and needs at least two points here. A point P lies on segment AB when |PA|+|PB| equals
        /// |AB| within Snap: A=(0,0,0), B=(10,0,0), P=(4,0,0) gives 4+6-10=0, so true; either of
        /// this entry's first two points suffices.
        /// </summary>
        public bool IsInsideOtherEntry(FaceIntersectEntry otherEntry)
        {
            if (otherEntry.EdgePoints.Count == 2 && otherEntry.EdgesOnIntersection == null)
            {
                var lenOther = otherEntry.EdgePoints[0].Point3D.DistanceTo(otherEntry.EdgePoints[1].Point3D);
                if (Math.Abs(EdgePoints[0].Point3D.DistanceTo(otherEntry.EdgePoints[0].Point3D) + EdgePoints[0].Point3D.DistanceTo(otherEntry.EdgePoints[1].Point3D) - lenOther) < Tolerance.Snap)
                    return true;
                if (Math.Abs(EdgePoints[1].Point3D.DistanceTo(otherEntry.EdgePoints[0].Point3D) + EdgePoints[1].Point3D.DistanceTo(otherEntry.EdgePoints[1].Point3D) - lenOther) < Tolerance.Snap)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Squared chord between the first and last edge points, not the polyline length: (0,0,0)
        /// to (3,4,0) gives 25; no points gives 0.
        /// </summary>
        public double LengthSquared()
        {
            if (EdgePoints.Count <= 0)
                return 0;
            return EdgePoints[0].Point.DistanceToSquared(EdgePoints[EdgePoints.Count - 1].Point);
        }

        public BoundingBox GetBoundingBox()
        {
            var boundingBox = new BoundingBox();
            boundingBox.Reset();
            // Each edge point is passed as both minimum and maximum corner; InternalPoints do not
            // contribute to the box.
            foreach (var cp in EdgePoints)
            {
                boundingBox.Update(cp.Point3D.X, cp.Point3D.Y, cp.Point3D.Z, cp.Point3D.X, cp.Point3D.Y, cp.Point3D.Z);
            }
            return boundingBox;
        }

        /// <summary>
        /// Tries a snap match against each edge point first; a planar face then tests the segment
        /// between the first two edge points, while other faces defer to FaceIntersectHelper using
        /// IntersectionPlane.
        /// </summary>
        public bool IsCurvePointOnEntry(CurvePoint p)
        {
            if (p == null)
                return false;

            foreach (var edgeCurvePoint in EdgePoints)
            {
                if (edgeCurvePoint.Point.DistanceToSquared(p) < Tolerance.SnapSquared)
                    return true;
            }
            if (Face.IsPlane)
                return Poly3D.IsPointOnLineSegment(p.Point3D, EdgePoints[0].Point.Point3D, EdgePoints[1].Point.Point3D, Tolerance.Snap);

            var helper = new FaceIntersectHelper(Face, null);
            return helper.IsPointOnIntersection(IntersectionPlane, p, null);
        }

        /// <summary>
        /// Tests consecutive pairs within EdgePoints and within InternalPoints separately, so no
        /// segment joins an edge point to an internal point; a list with fewer than two points
        /// contributes no test.
        /// </summary>
        internal bool IsCrossingPlane(PlaneObject plane, double tolerance)
        {
            for (int i = 0; i < EdgePoints.Count - 1; i++)
            {
                if (plane.IsCrossingPlane(EdgePoints[i].Point3D, EdgePoints[i + 1].Point3D, tolerance))
                    return true;
            }
            for (int i = 0; i < InternalPoints.Count - 1; i++)
            {
                if (plane.IsCrossingPlane(InternalPoints[i].Point3D, InternalPoints[i + 1].Point3D, tolerance))
                    return true;
            }
            return false;
        }

        public override string ToString()
        {
            string surfaceName = Face?.Surface != null ? Face.Surface.Name : "";
            string faceName = Face != null ? Face.Name : "";
            // Entries with fewer than two edge points print only surface and face names; otherwise
            // the first two edge points are shown, not the last.
            if (EdgePoints == null || EdgePoints.Count < 2)
            {
                return $"FaceIntersectEntry. " + surfaceName + "." + faceName;
            }

            return string.Format("FaceIntersectEntry. {0}.{1}, ({2:0.0000}, {3:0.0000}, {4:0.0000}) -> ({5:0.0000}, {6:0.0000}, {7:0.0000})", surfaceName, faceName, EdgePoints[0].Point3D.X, EdgePoints[0].Point3D.Y, EdgePoints[0].Point3D.Z, EdgePoints[1].Point3D.X, EdgePoints[1].Point3D.Y, EdgePoints[1].Point3D.Z);
        }
    }
}
