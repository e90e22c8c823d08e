/*
 * Gathers outer-shell surfaces from geometry part concept models, intersects them with planes
 * through IntersectHelper, and derives hull coordinates, surface normals, spacings, bounding boxes
 * and section curves from the result. Most queries first select the shell surfaces at an X station
 * through GetOuterShellSurfacesAtX, then cut them with one or two planes, and then pick the curve
 * point or curve closest to a reference point. The class holds no state, so calls need no order.
 * When nothing is found, methods return different things: null, an empty collection, 0.0, -1 or a
 * zero vector, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model
{
    public static class GeometryHelper
    {
        /// <summary>
        /// GlobalGeometryHelper fills the surface concepts through its out parameter for the given
        /// X, and only the Surface of each concept is passed on.
        /// </summary>
        public static List<Surface> GetOuterShellSurfacesAtX(IEnumerable<GeometryPartConceptModel> parts, double xVal)
        {
            List<SurfaceConceptBase> surfaceConcepts;
            GlobalGeometryHelper.GetGlobalGeometryPartWithOuterShell(parts, xVal, out surfaceConcepts);
            return surfaceConcepts.Select(sc => sc.Surface).ToList();
        }

        /// <summary>
        /// Same as GetOuterShellSurfacesAtX, but it passes null instead of an X coordinate.
        /// </summary>
        public static List<Surface> GetOuterShellSurfaces(IEnumerable<GeometryPartConceptModel> parts)
        {
            List<SurfaceConceptBase> surfaceConcepts;
            GlobalGeometryHelper.GetGlobalGeometryPartWithOuterShell(parts, null, out surfaceConcepts);
            return surfaceConcepts.Select(sc => sc.Surface).ToList();
        }

        /// <summary>
        /// GetIntersectionPoint cuts the shell with intersectionPlane and the plane X = x, then
        /// takes the cut point nearest to (x, y, z). It returns that point's averaged normal, or a
        /// zero vector when no point is found.
        /// </summary>
        public static Vector3D GetHullNormalVector(IEnumerable<GeometryPartConceptModel> parts,
            PlaneObject intersectionPlane, double x, double y, double z)
        {
            var nearestPoint = new Point3D(x, y, z);
            CurvePoint sectionPoint = GetIntersectionPoint(parts, intersectionPlane, EnumIntersectPlane.X, nearestPoint);
            return sectionPoint != null ? sectionPoint.GetSurfaceNormalAveraged() : new Vector3D();
        }

        /// <summary>
        /// Variant that returns the separate In and Out normals of the nearest cut point, with both
        /// set to zero vectors when no point is found.
        /// </summary>
        public static void GetHullNormalVector(IEnumerable<GeometryPartConceptModel> parts,
            PlaneObject intersectionPlane, double x, double y, double z, out Vector3D normalIn, out Vector3D normalOut)
        {
            var nearestPoint = new Point3D(x, y, z);
            CurvePoint sectionPoint = GetIntersectionPoint(parts, intersectionPlane, EnumIntersectPlane.X, nearestPoint);
            if (sectionPoint != null)
            {
                normalIn = sectionPoint.SurfaceNormalIn;
                normalOut = sectionPoint.SurfaceNormalOut;
                return;
            }
            normalIn = new Vector3D();
            normalOut = new Vector3D();
        }

        /// <summary>
        /// Returns null when no shell surface lies at xInM, and an empty list when the section
        /// yields no usable points.
        /// </summary>
        public static List<Vector3D> GetHullNormalVectorsAtX_PortSide(IEnumerable<GeometryPartConceptModel> parts, double xInM, double minZInM)
        {
            List<Surface> surfaceList = GetOuterShellSurfacesAtX(parts, xInM);
            if (surfaceList.Count <= 0) return null;
            ListListFaceIntersectEntry outEntry;
            // The cut is sorted by decreasing Z and bounded by the plane Z = minZInM, so
            // crvPoints[0] below is the highest point.
            IntersectHelper.IntersectPlaneSurfaces("", new PlaneObject(EnumCoordinate.X, xInM), surfaceList, EnumSortCriterion.DecreasingZ, null, new PlaneObject(EnumCoordinate.Z, minZInM), 4, out outEntry);
            var normals = new List<Vector3D>();

            List<CurvePoint> crvPoints = outEntry.SelectMany(p => p.Curve.CurvePoints).ToList();
            if (crvPoints.Count <= 0) return normals;
            var highestPoint = crvPoints[0];
            if (highestPoint.Z < minZInM) return normals;
            // If any point has Y below Tolerance.Snap1D, the section is cut again with Y = 0 as
            // the bounding plane instead of the Z plane.
            if (crvPoints.Any(p => p.Y < Tolerance.Snap1D))
            {
                IntersectHelper.IntersectPlaneSurfaces("", new PlaneObject(EnumCoordinate.X, xInM), surfaceList, EnumSortCriterion.DecreasingZ, null, new PlaneObject(EnumCoordinate.Y, 0), 4, out outEntry);
                crvPoints = outEntry.SelectMany(p => p.Curve.CurvePoints).ToList();
                if (crvPoints.Count <= 0) return normals;
            }

            // The In normal of each point is added when it is non-zero. The Out normal is added
            // only when it is non-zero and differs from In, and it is never added for the last
            // point.
            for (int i = 0; i < crvPoints.Count; i++)
            {
                CurvePoint cp = crvPoints[i];
                if (cp.SurfaceNormalIn.LengthSquared > 0) normals.Add(cp.SurfaceNormalIn);
                if (i != crvPoints.Count - 1)
                {
                    if (cp.SurfaceNormalOut.LengthSquared > 0 && cp.SurfaceNormalIn != cp.SurfaceNormalOut) normals.Add(cp.SurfaceNormalOut);
                }
            }
            return normals;
        }

        /// <summary>
        /// Returns (point, normal) pairs along the section between startPoint and endPoint: null
        /// when there are no surfaces, and empty when no curve is found. Unlike the port-side
        /// variant, the last point's Out normal is included.
        /// </summary>
        public static List<Tuple<CurvePoint, Vector3D>> GetHullNormalVectorsAtX(IEnumerable<GeometryPartConceptModel> parts, double xInM, Point3D startPoint, Point3D endPoint)
        {
            List<Surface> surfaceList = GetOuterShellSurfacesAtX(parts, xInM);
            if (surfaceList.Count <= 0) return null;

            Curve intersectionCurve = IntersectPlaneSurfaces_BetweenGivenPoints(xInM, surfaceList, startPoint, endPoint);
            var normals = new List<Tuple<CurvePoint, Vector3D>>();
            if (intersectionCurve == null) return normals;
            foreach (CurvePoint cp in intersectionCurve.CurvePoints)
            {
                if (cp.SurfaceNormalIn.LengthSquared > 0) normals.Add(new Tuple<CurvePoint, Vector3D>(cp, cp.SurfaceNormalIn));
                if (cp.SurfaceNormalOut.LengthSquared > 0 && cp.SurfaceNormalIn != cp.SurfaceNormalOut)
                    normals.Add(new Tuple<CurvePoint, Vector3D>(cp, cp.SurfaceNormalOut));
            }
            return normals;
        }

        /// <summary>
        /// Cuts the plane X = xInM between Z planes at the lower and upper Z of the two points. For
        /// example, start Z = 5 and end Z = 2 give the bounds Z = 2 and Z = 5 whatever the order of
        /// the points.
        /// </summary>
        private static Curve IntersectPlaneSurfaces_BetweenGivenPoints(double xInM, List<Surface> surfaceList, Point3D startPoint, Point3D endPoint)
        {
            var nearestPointsList = new List<Point3D>() { startPoint, endPoint };
            if (nearestPointsList.Count <= 0) return null;

            // create planes to restrict intersection only between the given points
            var curves = new List<Curve>();
            var zMin = Math.Min(startPoint.Z, endPoint.Z);
            var zMax = Math.Max(startPoint.Z, endPoint.Z);
            // The curves are filled through the list argument, and the returned list must have the
            // same count or null is returned.
            var outList = IntersectHelper.IntersectPlaneSurfaces(curves, "", new PlaneObject(EnumCoordinate.X, xInM), surfaceList,
                EnumSortCriterion.IncreasingZ, new PlaneObject(EnumCoordinate.Z, zMin), new PlaneObject(EnumCoordinate.Z, zMax), 4);
            if (curves.Count <= 0) return null;
            if (curves.Count != outList.Count) return null;
            // Segments are built before AverageDistanceFromPoints measures each curve against both
            // points.
            curves.ForEach(c => c.CreateCurveSegments());

            // select the most representative one between curve points
            double distance;
            var intersectionCurve = curves.GetObjectWithMinValue(c => c.AverageDistanceFromPoints(nearestPointsList), out distance);
            return intersectionCurve;
        }

        /// <summary>
        /// Cuts the plane X = x with the plane Y = y and returns the Z of the point nearest
        /// zNearest. It returns 0.0 when nothing is found, which looks the same as a real hull Z of
        /// zero.
        /// </summary>
        public static double GetHullZByXY(IEnumerable<GeometryPartConceptModel> parts, double x, double y, double zNearest)
        {
            var nearestPoint = new Point3D(x, y, zNearest);
            CurvePoint sectionPoint = GetIntersectionPoint(parts,
                new PlaneObject(EnumIntersectPlane.X, x), EnumIntersectPlane.Y, nearestPoint);
            return sectionPoint?.Z ?? 0.0;
        }

        /// <summary>
        /// Mirror of GetHullZByXY: it cuts with the plane Z = z and returns the Y of the point
        /// nearest yNearest, or 0.0.
        /// </summary>
        public static double GetHullYByXZ(IEnumerable<GeometryPartConceptModel> parts, double x, double yNearest, double z)
        {
            var nearestPoint = new Point3D(x, yNearest, z);
            CurvePoint sectionPoint = GetIntersectionPoint(parts,
                new PlaneObject(EnumIntersectPlane.X, x), EnumIntersectPlane.Z, nearestPoint);
            return sectionPoint?.Y ?? 0.0;
        }

        /// <summary>
        /// The second plane is placed at nearestPoint's coordinate on intersectionAxis. For
        /// example, axis Y and nearestPoint (10, 3, 1) give the plane Y = 3. Surfaces are always
        /// chosen at nearestPoint.X, and the point with the smallest squared distance wins.
        /// </summary>
        private static CurvePoint GetIntersectionPoint(IEnumerable<GeometryPartConceptModel> parts,
            PlaneObject intersectionPlane, EnumIntersectPlane intersectionAxis, Point3D nearestPoint)
        {
            double l = nearestPoint.GetCoordinate(intersectionAxis.ToEnumCoordinate());
            List<Surface> surfaceList = GetOuterShellSurfacesAtX(parts, nearestPoint.X);
            if (surfaceList.Count <= 0) return null;
            PlaneObject plane = new PlaneObject(intersectionAxis, l);
            List<CurvePoint> cp = IntersectHelper.IntersectSurfacesWithTwoPlanes(surfaceList, intersectionPlane, plane);
            var sectionPoint = cp.GetObjectWithMinValue(p => p.DistanceToSquared(nearestPoint));
            return sectionPoint;
        }

        /// <summary>
        /// Reads OUTERSHELL surfaces straight from each part's GeometryPart and skips null
        /// surfaces. It then samples the waterline section at each X value and keeps one point per
        /// X.
        /// </summary>
        public static Dictionary<double, CurvePoint> GetCurvePoints(List<GeometryPartConceptModel> parts, PlaneObject waterlinePlane, List<double> xValues,
            Point3D nearestPoint)
        {
            var ooSurfaces = new List<Surface>();
            foreach (GeometryPartConceptModel conceptModel in parts)
            {
                GeometryPart ooPartModel = conceptModel.GetGeometryPart();
                foreach (Surface surface in ooPartModel.Surfaces.Where(s => s != null && s.FunctionType == EnumSurfaceFunctionType.OUTERSHELL))
                {
                    BoundingBox aabb = surface.GetBoundingBox();
                    foreach (double x in xValues)
                    {
                        // The test point uses the box's mid Y and mid Z, so only its X range
                        // decides. For example, a box spanning X 10 to 20 keeps the surface for x
                        // = 15. The break adds each surface at most once.
                        if (aabb.Includes(new Point3D(x, (aabb.MinPoint.Y + aabb.MaxPoint.Y) / 2, (aabb.MinPoint.Z + aabb.MaxPoint.Z) / 2), Tolerance.Snap))
                        {
                            ooSurfaces.Add(surface);
                            break;
                        }
                    }
                }
            }
            var curvePoints = new Dictionary<double, CurvePoint>();
            if (ooSurfaces.Count > 0)
            {
                Dictionary<double, List<CurvePoint>> result = IntersectHelper.GetPointsAlongSurfacePlaneIntersection(ooSurfaces, waterlinePlane, EnumCoordinate.X, xValues);
                foreach (KeyValuePair<double, List<CurvePoint>> pair in result)
                {
                    // When several points share an X, the one closest to nearestPoint is kept.
                    if (pair.Value.Count > 1)
                    {
                        CurvePoint point = pair.Value.GetObjectWithMinValue(p => p.DistanceToSquared(nearestPoint));
                        curvePoints.Add(pair.Key, point);
                    }
                    else
                    {
                        curvePoints.Add(pair.Key, pair.Value[0]);
                    }
                }
            }
            return curvePoints;
        }

        /// <summary>
        /// Returns -1 when no shell surface at p1.X has a bounding box containing both points
        /// within SnapTolerant.
        /// </summary>
        public static double GetSpacingOnOuterShell(List<GeometryPartConceptModel> parts, Point3D p1, Point3D p2)
        {
            List<Surface> surfaces = GetOuterShellSurfacesAtX(parts, p1.X);
            if (surfaces == null || surfaces.Count <= 0) return -1;

            foreach (Surface surface in surfaces)
            {
                if (surface.BoundingBox.Includes(p1, Tolerance.SnapTolerant)
                    && surface.BoundingBox.Includes(p2, Tolerance.SnapTolerant))
                {
                    double distYaxis = -1.0;
                    // The Y-direction measure is used when the Y gap exceeds a tenth of the Z gap.
                    // For example, p1 (0,1,0) and p2 (0,3,0.1) give 2 > 0.01, so Y is measured.
                    // Their Z gap fails 0.1 > 0.2, so distZaxis stays -1.
                    if (Math.Abs(p1.Y - p2.Y) > Math.Abs(p1.Z - p2.Z) / 10)
                    {
                        //Distance of p2 to intersection  with plane through p1 with n=(0,1,0)
                        double dist1 = GetDistanceToIntersectionWithPlane(p2, surface, p1, new Vector3D(0, 1, 0));

                        //Distance of p1 to intersection with plane through p2 with n=(0,1,0)
                        double dist2 = GetDistanceToIntersectionWithPlane(p1, surface, p2, new Vector3D(0, 1, 0));

                        // The two directed distances are averaged: p2 to the section through p1,
                        // and p1 to the section through p2.
                        distYaxis = (dist1 + dist2) / 2;
                    }
                    double distZaxis = -1.0;
                    if (Math.Abs(p1.Z - p2.Z) > Math.Abs(p1.Y - p2.Y) / 10)
                    {
                        //Distance of p2 to intersection  with plane through p1 with n=(0,0,1)
                        double dist1 = GetDistanceToIntersectionWithPlane(p2, surface, p1, new Vector3D(0, 0, 1));

                        //Distance of p1 to intersection with plane through p2 with n=(0,0,1)
                        double dist2 = GetDistanceToIntersectionWithPlane(p1, surface, p2, new Vector3D(0, 0, 1));

                        distZaxis = (dist1 + dist2) / 2;
                    }

                    // The larger measure is used. It is accepted only if it is positive and
                    // shorter than the straight distance between the points; otherwise the next
                    // surface is tried.
                    double maxDist = Math.Max(distYaxis, distZaxis);
                    if (maxDist > 0.0 && maxDist < p1.DistanceTo(p2))
                        return Math.Round(maxDist, 4);
                }
            }

            return -1.0;
        }

        private static double GetDistanceToIntersectionWithPlane(Point3D point, Surface surface, Point3D planePoint,
            Vector3D planeNormal)
        {
            Curve curve = GetIntersectionCurveOfSurfaceWithPlane(surface, planePoint, planeNormal);
            // Returns -1 when the plane does not cut the surface.
            return curve?.GetDistanceToPoint(point) ?? -1;
        }

        /// <summary>
        /// Cuts one surface with the plane through planePoint with normal planeNormal. Only the
        /// first built intersection curve is returned, with its segments created, and null is
        /// returned when there are no entries.
        /// </summary>
        private static Curve GetIntersectionCurveOfSurfaceWithPlane(Surface surface, Point3D planePoint, Vector3D planeNormal)
        {
            var plane = new PlaneObject(new PointObject(planePoint), planeNormal);
            ListListFaceIntersectEntry curveEntries = surface.IntersectPlane("", plane, null, null, EnumSortCriterion.Undefined, true, 6);
            if (curveEntries.Count <= 0) return null;
            curveEntries.BuildIntersectionCurves(EnumSortCriterion.Undefined);
            Curve curve = curveEntries[0].Curve;
            curve.CreateCurveSegments();
            return curve;
        }

        public static BoundingBox GetBoundingBoxOfOuterShell(List<GeometryPartConceptModel> parts)
        {
            var box = new BoundingBox();
            // The box is reset and then grown by each surface's box. With no surfaces, it is
            // returned in its reset state.
            box.Reset();

            List<Surface> surfaces = GetOuterShellSurfaces(parts);
            foreach (Surface surface in surfaces)
            {
                box.Update(surface.GetBoundingBox());
            }
            return box;
        }

        /// <summary>
        /// Returns one section curve per shell surface at X = x from the plane with normal (1,0,0).
        /// Surfaces the plane misses are skipped, and the list is empty when there are no surfaces.
        /// </summary>
        public static List<Curve> GetIntersectionCurvesOfOuterShellAtX(List<GeometryPartConceptModel> parts, double x)
        {
            var curveList = new List<Curve>();
            List<Surface> surfaceList = GetOuterShellSurfacesAtX(parts, x);
            if (surfaceList == null || surfaceList.Count <= 0) return curveList;

            foreach (Surface sur in surfaceList)
            {
                Curve curve = GetIntersectionCurveOfSurfaceWithPlane(sur, new Point3D(x, 0, 0), new Vector3D(1, 0, 0));
                if (curve != null) curveList.Add(curve);
            }
            return curveList;
        }
    }
}
