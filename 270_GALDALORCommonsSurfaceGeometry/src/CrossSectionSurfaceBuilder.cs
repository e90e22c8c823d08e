using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public abstract class CrossSectionSurfaceBuilder
    {
        /// <summary>
        /// Copies the caller's list so the loop indexes a fixed snapshot of references. Each entry
        /// is meshed on a thread-pool worker, and the call returns only when all are done; an
        /// exception in any worker is rethrown wrapped in an AggregateException.
        /// </summary>
        public static void Prepare(List<Surface> surfaces)
        {
            List<Surface> surfList = new List<Surface>();
            surfList.AddRange(surfaces);
            Parallel.For(0, surfList.Count, i =>
            {
                surfList[i].PrepareSurfaceMesh(8, 8, false, false);
            });
        }

        /// <summary>
        /// Assumes the segments are chained end to start: N segments give N+1 vertices, each
        /// segment's Start followed by the last segment's End, so A→B, B→C yields A, B, C. Ends of
        /// intermediate segments are never read. The empty case returns early because
        /// segments[Count - 1] would otherwise index -1.
        /// </summary>
        protected static List<Vertex> GetPointListFromSegments(List<ConnectionNodeSurfaceSegment> segments)
        {
            if (segments.Count == 0)
                return new List<Vertex>();

            List<Vertex> vertexList = new List<Vertex>();

            foreach (var segment in segments)
            {
                Vertex vertex = new Vertex();
                vertex.VertexReferences.Add(new VertexReference()
                {
                    Point = segment.Start
                });
                vertexList.Add(vertex);
            }

            var lastVertex = new Vertex();
            lastVertex.VertexReferences.Add(new VertexReference()
            {
                Point = segments[segments.Count - 1].End
            });
            vertexList.Add(lastVertex);

            return vertexList;
        }

        /// <summary>
        /// With fewer than two curves nothing is added. Otherwise only the first and last curves
        /// become location-plane curves flagged OnBoundary; the rest are added as plain curves.
        /// With four curves, curves[0] and curves[3] bound the surface and curves[1] and curves[2]
        /// lie inside it.
        /// </summary>
        protected static void AddLocationPlaneCurvesToSurface(ConnectionNodeSurface surface, List<Curve> curves)
        {
            if (curves.Count < 2)
                return;

            //Add first LocationPlaneCurve.
            var curveRef = surface.AddCurve(curves[0]);
            surface.LocationPlaneCurves.Add(curveRef);
            curveRef.OnBoundary = true;

            //Add second LocationPlaneCurve.
            curveRef = surface.AddCurve(curves.Last());
            surface.LocationPlaneCurves.Add(curveRef);
            curveRef.OnBoundary = true;

            for (int i = 1; i < curves.Count - 1; i++)
            {
                surface.AddCurve(curves[i]);
            }
        }

        /// <summary>
        /// Returns the reference so the caller can set further flags on the curve it just
        /// registered.
        /// </summary>
        protected static CurveReference AddGeneratedCurveToSurface(ConnectionNodeSurface surface, Curve curve)
        {
            var curveRef = surface.AddCurve(curve);
            surface.GeneratedCurves.Add(curveRef);
            return curveRef;
        }

        /// <summary>
        /// i indexes a cross-section position among n, and each inner list holds the segments
        /// between consecutive positions, so segment i-1 lies before position i and segment i after
        /// it. An interior position is a knuckle if any list is straight on both sides, e.g. n=3,
        /// i=1 checks sList[0] and sList[1]. The two ends have only one neighbouring segment to
        /// check, and any i outside 0..n-1 gives false.
        /// </summary>
        protected static bool IsAtKnuckleLine(int i, int n, List<List<ConnectionNodeSurfaceSegment>> segmentListList)
        {
            if (i > 0 && i < n - 1)
            {
                return segmentListList.Any(sList => sList[i - 1].IsStraight && sList[i].IsStraight);
            }
            else if (i == 0)
            {
                return segmentListList.Any(sList => sList[i].IsStraight);
            }
            else if (i == n - 1)
            {
                return segmentListList.Any(sList => sList[i - 1].IsStraight);
            }
            return false;
        }

        /// <summary>
        /// Produces one curve per vertex list, in input order. Sorting is off, so the points keep
        /// the vertex order. The first vertex's 3D position is also added as a projection point.
        /// </summary>
        protected static void InitializeCrossSectionCurves(List<List<Vertex>> points, EnumProjection locationPlane, out List<Curve> curves)
        {
            curves = new List<Curve>();
            foreach (var vertexList in points)
            {
                Curve curve = new Curve()
                {
                    ProjectionPlane = locationPlane,
                    CurvePlane = locationPlane.GetCurvePlaneFromLocation(),
                    DoSortCurvePoints = false,
                };
                curves.Add(curve);

                if (vertexList.Count > 0)
                {
                    curve.AddProjectionPoint(new CurvePoint(vertexList[0].Point.Point3D));
                }

                foreach (var cp in vertexList.Select(v => v.Point))
                {
                    // The vertices' existing point objects go straight into the new curve, so
                    // their earlier intersection-curve lists are cleared first.
                    cp.IntersectionCurves.Clear();
                    curve.AddCurvePoint(cp);
                }

                // Segment creation runs even for an empty vertex list, which leaves a curve with
                // no points.
                curve.CreateProjectionSegments();
                curve.CreateCurveSegments();
            }
        }

        protected static Curve InitializeCurve(string name)
        {
            return new Curve()
            {
                Name = name,
                IsAutoGenerated = true,
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false,
            };
        }

        /// <summary>
        /// Curved input gives every point Slave angle codes for both in and out; otherwise they are
        /// Free.
        /// </summary>
        protected static void CreateCurve(List<Vertex> vertices, Curve curve, bool isCurved)
        {
            EnumAngleCode angleCode = EnumAngleCode.Free;
            if (isCurved)
                angleCode = EnumAngleCode.Slave;

            foreach (var vertex in vertices)
            {
                curve.AddCurvePoint(new CurvePoint(vertex.Point)
                {
                    AngleInCode = angleCode,
                    AngleOutCode = angleCode
                });
                // Links the vertex both ways: its point records this curve as intersecting, and
                // the vertex gains a reference to the point just appended, which is the curve's
                // last point because sorting is off in curves made by InitializeCurve.
                vertex.Point.AddIntersectionCurve(curve);
                vertex.VertexReferences.Add(new VertexReference()
                {
                    Point = curve.CurvePoints[curve.CurvePoints.Count - 1]
                });
            }
        }

        /// <summary>
        /// Returns null when the cutting axis equals the start/end axis. It also returns null when
        /// the two intersection values differ but there is no start/end axis, or the start and end
        /// values coincide within Snap1D.
        /// </summary>
        protected static PlaneObject BuildIntersectionPlane(EnumSnapPlane intPlane, double intValueStart, double intValueEnd,
            EnumIntersectPlane startEndPlane, double startValue, double endValue)
        {
            if (intPlane.ToEnumIntersectPlane() == startEndPlane)
                return null;

            if (Math.Abs(intValueStart - intValueEnd) > Tolerance.Snap1D)
            {
                if (startEndPlane == EnumIntersectPlane.Undefined)
                    return null;

                if (Math.Abs(startValue - endValue) < Tolerance.Snap1D)
                    return null;
            }

            PlaneObject intersectionPlane = new PlaneObject();
            // Equal intersection values within Snap1D give a plane perpendicular to that axis at
            // intValueStart.
            if (Math.Abs(intValueStart - intValueEnd) < Tolerance.Snap1D)
            {
                intersectionPlane.PlaneType = EnumPlaneType.IntersectAxis;
                intersectionPlane.Axis = intPlane.ToEnumIntersectPlane();
                intersectionPlane.Value = intValueStart;
            }
            else
            {
                // Otherwise the plane passes through the start and end points and through a third
                // point 10 units from P1 along the remaining axis. For X/Y with intersection
                // values 2 and 4 and start/end values 0 and 6, that gives P1 (2,0,0), P2 (4,6,0)
                // and P3 (2,0,10), a plane standing along Z.
                intersectionPlane.PlaneType = EnumPlaneType.ThreePoint;
                switch (intPlane)
                {
                    case EnumSnapPlane.X:
                        if (startEndPlane == EnumIntersectPlane.Y)
                        {
                            intersectionPlane.P1 = new PointObject(intValueStart, startValue, 0.0);
                            intersectionPlane.P2 = new PointObject(intValueEnd, endValue, 0.0);
                            intersectionPlane.P3 = new PointObject(intValueStart, startValue, 10.0);
                        }
                        else if (startEndPlane == EnumIntersectPlane.Z)
                        {
                            intersectionPlane.P1 = new PointObject(intValueStart, 0.0, startValue);
                            intersectionPlane.P2 = new PointObject(intValueEnd, 0.0, endValue);
                            intersectionPlane.P3 = new PointObject(intValueStart, 10.0, startValue);
                        }
                        break;
                    case EnumSnapPlane.Y:
                        if (startEndPlane == EnumIntersectPlane.X)
                        {
                            intersectionPlane.P1 = new PointObject(startValue, intValueStart, 0.0);
                            intersectionPlane.P2 = new PointObject(endValue, intValueEnd, 0.0);
                            intersectionPlane.P3 = new PointObject(startValue, intValueStart, 10.0);
                        }
                        else if (startEndPlane == EnumIntersectPlane.Z)
                        {
                            intersectionPlane.P1 = new PointObject(0.0, intValueStart, startValue);
                            intersectionPlane.P2 = new PointObject(0.0, intValueEnd, endValue);
                            intersectionPlane.P3 = new PointObject(10.0, intValueStart, startValue);
                        }
                        break;
                    case EnumSnapPlane.Z:
                        if (startEndPlane == EnumIntersectPlane.X)
                        {
                            intersectionPlane.P1 = new PointObject(startValue, 0.0, intValueStart);
                            intersectionPlane.P2 = new PointObject(endValue, 0.0, intValueEnd);
                            intersectionPlane.P3 = new PointObject(startValue, 10.0, intValueStart);
                        }
                        else if (startEndPlane == EnumIntersectPlane.Y)
                        {
                            intersectionPlane.P1 = new PointObject(0.0, startValue, intValueStart);
                            intersectionPlane.P2 = new PointObject(0.0, endValue, intValueEnd);
                            intersectionPlane.P3 = new PointObject(10.0, startValue, intValueStart);
                        }
                        break;
                }
            }

            return intersectionPlane;
        }

        /// <summary>
        /// Checks if two curvepoints are shared by the same geometry and should be snapped.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <returns></returns>
        public static bool CanBuildSnapCurve(CurvePoint point1, CurvePoint point2)
        {
            //Checks if at least two curves share the same CurvePoints.
            if (point1.ConnectionNodeSurfaceInfo != null
                && point2.ConnectionNodeSurfaceInfo != null
                && point1.ConnectionNodeSurfaceInfo.IntersectionAxis == point2.ConnectionNodeSurfaceInfo.IntersectionAxis
                && point1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis == point2.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis
                && point1.ConnectionNodeSurfaceInfo.IntersectionAxis != EnumSnapPlane.Undefined
                && point1.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0
                && point2.ConnectionNodeSurfaceInfo.IntersectingSurfaces.Count > 0)
            {
                // Both infos must already share the same axes. A null plane rejects pairs whose
                // geometry cannot define a cutting plane.
                PlaneObject intersectionPlane = BuildIntersectionPlane(
                    point1.ConnectionNodeSurfaceInfo.IntersectionAxis, point1.ConnectionNodeSurfaceInfo.IntersectionValue, point2.ConnectionNodeSurfaceInfo.IntersectionValue,
                    point1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis, point1.ConnectionNodeSurfaceInfo.IntersectionStartEndValue, point2.ConnectionNodeSurfaceInfo.IntersectionStartEndValue);

                if (intersectionPlane == null)
                    return false;

                // Merges both points' surfaces, point1's first, skipping duplicates by reference
                // equality.
                List<Surface> intersectingSurfaces = new List<Surface>();
                intersectingSurfaces.AddRange(point1.ConnectionNodeSurfaceInfo.IntersectingSurfaces);
                foreach (var toAddSurface in point2.ConnectionNodeSurfaceInfo.IntersectingSurfaces)
                {
                    if (!intersectingSurfaces.Contains(toAddSurface))
                        intersectingSurfaces.Add(toAddSurface);
                }

                // Axis-aligned planes at each point's start/end value bound the intersection curve
                // at its two ends.
                var startPlaneObject = new PlaneObject()
                {
                    PlaneType = EnumPlaneType.IntersectAxis,
                    Axis = point1.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                    Value = point1.ConnectionNodeSurfaceInfo.IntersectionStartEndValue,
                };
                var endPlaneObject = new PlaneObject()
                {
                    PlaneType = EnumPlaneType.IntersectAxis,
                    Axis = point2.ConnectionNodeSurfaceInfo.IntersectionStartEndAxis,
                    Value = point2.ConnectionNodeSurfaceInfo.IntersectionStartEndValue,
                };

                //Corresponds to the beginBulkheadPoint.ConnectionNodeSurfaceInfo.NearestValue of the snapcurve.
                double nearestValue = (point1.ConnectionNodeSurfaceInfo.NearestValue + point2.ConnectionNodeSurfaceInfo.NearestValue) / 2.0;
                //Corresponds to the beginBulkheadPoint.ConnectionNodeSurfaceInfo.NearestValue2 of the snapcurve.
                double nearestValue2 = (point1.ConnectionNodeSurfaceInfo.NearestValue2 + point2.ConnectionNodeSurfaceInfo.NearestValue2) / 2.0;

                // The curve is only built to test feasibility. It is discarded, and only the
                // result of the test is returned.
                Curve curve = Curve.CreateIntersectionCurve();
                curve.DefineCurveByIntersection(intersectingSurfaces,
                    intersectionPlane, //IntersectionPlane
                    startPlaneObject, //StartPlane
                    endPlaneObject, //EndPlane
                    point1.ConnectionNodeSurfaceInfo.NearestAxis, nearestValue,
                    point1.ConnectionNodeSurfaceInfo.NearestAxis2, nearestValue2);

                // Fails if the intersection yields fewer than two points, or if either end point
                // lies on neither the start nor the end plane within Snap1D. Which end meets which
                // plane is not checked.
                if (curve.CurvePoints.Count < 2 ||
                    (!startPlaneObject.IsPointInPlane(curve.CurvePoints[0].Point3D, Tolerance.Snap1D) &&
                    !endPlaneObject.IsPointInPlane(curve.CurvePoints[0].Point3D, Tolerance.Snap1D)) ||
                    (!startPlaneObject.IsPointInPlane(curve.CurvePoints[curve.CurvePoints.Count - 1].Point3D, Tolerance.Snap1D) &&
                    !endPlaneObject.IsPointInPlane(curve.CurvePoints[curve.CurvePoints.Count - 1].Point3D, Tolerance.Snap1D)))
                    return false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a CurvePoint that is the MasterNode. Surfaces that snap to this point need to use the CurvePoint of the MasterNode.
        /// </summary>
        /// <returns></returns>
        protected static bool HasMasterNode(List<Vertex> points, out CurvePoint masterPoint, out ConnectionNodeSurface masterSurface)
        {
            // Scans the vertices in order and returns the first one whose info has both a master
            // node and a master surface. When none qualifies, both out values stay null and the
            // result is false.
            masterPoint = null;
            masterSurface = null;

            foreach (var vertex in points)
            {
                if (vertex.Point.ConnectionNodeSurfaceInfo?.MasterNode != null
                    && vertex.Point.ConnectionNodeSurfaceInfo.MasterNodeSurface != null)
                {
                    masterPoint = vertex.Point.ConnectionNodeSurfaceInfo.MasterNode;
                    masterSurface = vertex.Point.ConnectionNodeSurfaceInfo.MasterNodeSurface;
                    return true;
                }
            }
            return false;
        }

        protected static bool AreLocationPlanesEqual(List<Vertex> pointOnSurface1, ConnectionNodeSurface surface2)
        {
            // Null input, fewer than two vertices or fewer than two location-plane curves returns
            // false.
            if (pointOnSurface1 == null || surface2 == null || pointOnSurface1.Count < 2 || surface2.LocationPlaneCurves.Count < 2)
                return false;

            // Compares coordinates along surface2's location-plane axis. The first vertex is
            // matched to the first point of the first location-plane curve, and the last vertex to
            // the first point of the last one. Order matters: vertices at 0 and 10 match curves at
            // 0 and 10, but vertices at 10 and 0 do not.
            double location1 = pointOnSurface1.First().Point.GetCoordinate(surface2.LocationPlane);
            double location2 = pointOnSurface1.Last().Point.GetCoordinate(surface2.LocationPlane);
            double location3 = surface2.LocationPlaneCurves.First().Curve.CurvePoints.First().GetCoordinate(surface2.LocationPlane);
            double location4 = surface2.LocationPlaneCurves.Last().Curve.CurvePoints.First().GetCoordinate(surface2.LocationPlane);

            if (Math.Abs(location1 - location3) < Tolerance.Default
                && Math.Abs(location2 - location4) < Tolerance.Default)
            {
                return true;
            }

            return false;
        }
    }
}
