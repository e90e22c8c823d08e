/*
 * Maintains a curve's ordered CurvePoints and uses them, together with its Segments and projection
 * data, to move points and direction vectors between the curve's own plane and its projection
 * plane. Reversal flips the point order and swaps each point's in and out data. The full Reverse
 * clears Segments before reversing and can rebuild them afterwards, so segment indices never refer
 * to the old order. Projection picks the axis missing from CurvePlane or ProjectionPlane, then
 * finds that one coordinate by intersecting Segments or ProjectionSegments, by reading the first
 * projection point, or by evaluating the three-point plane. Static helpers map stored coordinate
 * lists onto X, Y and Z by projection kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometryJson;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Curve : IEditable2D, IIntersection2D, ICurve
    {
        //Just reverse order of curvepoints.
        // Not use the function Region()
        // Reverse the segments after calling this function.
        public void ReverseCurvePoints()
        {
            CurvePoints.Reverse();//Reverse positions in list. Now point with index=2 lies at index=0. Hardcoded in RP_
            // Each point keeps its identity; only its in/out data is rewritten below, so the curve
            // reads the same way when walked from the other end.
            foreach (CurvePoint curvePoint in CurvePoints)
            {
                // if angle code was undefined then update with computed values
                curvePoint.ResetDirectionInOut();

                // switch the in and out values
                var tempAngleIn = curvePoint.AngleIn;
                var tempAngleCodeIn = curvePoint.AngleInCode;
                var tempDirectionIn = curvePoint.DirectionIn;

                var tempNormalIn = curvePoint.SurfaceNormalIn;

                // Walking the curve backwards turns each point's incoming side into its outgoing
                // side. Angles, angle codes and surface normals move across as they are. Direction
                // vectors are negated because they follow the travel direction: an out direction
                // of (1, 0, 0) becomes an in direction of (-1, 0, 0).
                curvePoint.AngleIn = curvePoint.AngleOut;
                curvePoint.AngleInCode = curvePoint.AngleOutCode;
                curvePoint.DirectionIn = curvePoint.DirectionOut * -1.0;
                curvePoint.SurfaceNormalIn = curvePoint.SurfaceNormalOut;

                // The saved in values complete the swap; without the temporaries the out side
                // would receive the in data that was just overwritten.
                curvePoint.AngleOut = tempAngleIn;
                curvePoint.AngleOutCode = tempAngleCodeIn;
                curvePoint.DirectionOut = tempDirectionIn * -1.0;
                curvePoint.SurfaceNormalOut = tempNormalIn;
                
            }
        }

        // Reverse use by double cut in/out
        public void Reverse(bool createSegments = true)
        {
            // remove existing segments
            // when switching double cut in/out index in use fails because
            // a segment with end index 3 overlaps with segment with start index 0 which can cause empty arrays 
            // because obviously there is no third point
            // hence, remove previous and recreate new segments later
            Segments.Clear();
            // Points are reversed only after Segments has been emptied, so nothing built on the
            // old index order sits alongside the new order.
            ReverseCurvePoints();
            //Made initial based on comments in member explanation
            DoSortCurvePoints = false;
            // The null-conditional call skips a curve that has no IntersectionEntries; otherwise
            // the entries are reversed along with the points.
            IntersectionEntries?.Reverse(); //member initialized in ReducedNembranePanel.CutCrossSection()

            // With createSegments false the curve is left with an empty Segments list. The caller
            // must then call CreateCurveSegments before relying on Segments, which the curve-plane
            // projections below intersect.
            if (createSegments) CreateCurveSegments();
        }

        public string NextCurvePointName()
        {
            // The name is one past the current count: a curve holding three points yields "P4",
            // and an empty curve yields "P1".
            return ("P" + (CurvePoints.Count + 1));
        }

        //Return a existing curve point (point) form a spatial curve if it is close to fX, fY or fZ
        public bool FindCurvePoint(double fX, double fY, double fZ, out CurvePoint point)
        {
            // Returns the first point in list order whose squared distance is below
            // Tolerance.SnapSquared, which is not necessarily the nearest one. Comparing squared
            // values avoids a square root. With no match, point stays null and the result is
            // false.
            point = null;
            foreach (CurvePoint p in CurvePoints)
            {
                double xx = fX - p.X;
                double yy = fY - p.Y;
                double zz = fZ - p.Z;
                double xyz = xx * xx + yy * yy + zz * zz;
                // Strict comparison: a point exactly at the snap distance is not a match.
                if (xyz < Tolerance.SnapSquared)
                {
                    point = p;
                    return true;
                }
            }

            return false;
        }
        //Return a existing curve point (point) form a spatial curve if it has the curvePoint-name
        public bool FindCurvePoint(string curvePoint, out CurvePoint point)
        {
            // Lookup by name is an exact, case-sensitive string comparison that stops at the first
            // point whose Name matches. If two points share a name, only the earlier one can be
            // found this way. With no match, point is null and the result is false.
            point = null;
            foreach (CurvePoint p in CurvePoints)
            {
                if (p.Name == curvePoint)
                {
                    point = p;
                    return true;
                }
            }

            return false;
        }
        
        //Return the curve on given index-position/curvepoint in existing list of CurvePoints (CurvePoints)
        //If commandTypeIn is 0 then index is a spatial or a projection-index
        //If commandTypeIn is 1 then index is a round-point index (only for round points)
        public CurvePoint CreateReferencePoint(EnumPointIndexReferenceType commandTypeIn, int index)
        {
            // The counter is 1-based and advances only on points that qualify. With None every
            // point qualifies, so index 1 is the first point; with RoundPoint only points rounded
            // on their in or out side count. Example: points A (not round), B (round in) and C
            // (round out) with RoundPoint and index 2 return a copy of C. Any other reference
            // type, an index of zero or less, or an index past the qualifying count gives null.
            int i = 0;
            foreach (CurvePoint curvePoint in CurvePoints)
            {
                if (commandTypeIn == EnumPointIndexReferenceType.None || (commandTypeIn == EnumPointIndexReferenceType.RoundPoint && (curvePoint.RoundTypeIn == EnumRoundCode.Round || curvePoint.RoundTypeOut == EnumRoundCode.Round)))
                {
                    i = i + 1;
                    if (i == index)
                    {
                        // A new CurvePoint is built from the point's Point3D conversion. The
                        // returned object is therefore a separate instance from the list element,
                        // and changing it does not move the curve.
                        var point = new CurvePoint((Point3D)curvePoint);//gives warning if we not have new but assigned values
                        return point;
                    }
                }
            }
            return null;
        }

        // Append the curve points of another curve, replacing the last point of this curve
        public void AddCurvePointsFromCurve(Curve curveToAdd, bool reverse)
        {
            // The last point of this curve is removed, and the first point of the added curve
            // takes its place. That point inherits the removed point's incoming angle code, angle
            // and direction, so the join keeps the tangent that led into it. When this curve is
            // empty nothing is removed, and the other curve's points are appended as they are.
            CurvePoint lastPoint = null;
            if (CurvePoints.Count > 0)
            {
                lastPoint = CurvePoints[CurvePoints.Count - 1];
                CurvePoints.Remove(lastPoint);
            }
            // Reversal and the join edits act on the object returned by CreateCopy, not on
            // curveToAdd itself.
            Curve curveCopy = curveToAdd.CreateCopy();
            if (reverse)
            {
                curveCopy.ReverseCurvePoints();
            }
            for (int i = 0; i < curveCopy.CurvePoints.Count; i++)
            {
                if (i == 0 && lastPoint != null)
                {
                    // A Slave incoming code is not carried over. The joining point is set to Free
                    // instead and keeps its own incoming angle and direction.
                    if (lastPoint.AngleInCode == EnumAngleCode.Slave)
                    {
                        curveCopy.CurvePoints[0].AngleInCode = EnumAngleCode.Free;
                    }
                    else
                    {
                        curveCopy.CurvePoints[0].AngleInCode = lastPoint.AngleInCode;
                        curveCopy.CurvePoints[0].AngleIn = lastPoint.AngleIn;
                        curveCopy.CurvePoints[0].DirectionIn = lastPoint.DirectionIn;
                    }
                    // The joining point's outgoing side is relaxed to Free in the same way when it
                    // is Slave; other outgoing codes are left as they were.
                    if (curveCopy.CurvePoints[0].AngleOutCode == EnumAngleCode.Slave)
                    {
                        curveCopy.CurvePoints[0].AngleOutCode = EnumAngleCode.Free;
                    }
                }
                // Every copied point, including the adjusted first one, is added in order through
                // AddCurvePoint.
                AddCurvePoint(curveCopy.CurvePoints[i]);
            }
        }


        //////////////////////////////////////////////////////////////////
        // Project point at any plane to the curve plane or projection plane
        public bool ProjectPoint(ref CurvePoint point, bool projectToCurvePlane = false)
        {
            // A null point returns false and nothing changes. Otherwise the point is converted to
            // Point3DS, projected, and written back through its Point3D property. This write-back
            // happens even when projection failed, in which case no coordinate was altered.
            bool ok = false;
            if (point != null)
            {
                Point3DS point3DS = (Point3DS)point.Point3D;
                ok = ProjectPoint(ref point3DS, projectToCurvePlane);
                point.Point3D = (Point3D)point3DS;
            }
            return ok;
        }

        /// <summary>
        /// Exactly one coordinate is replaced: the axis missing from the chosen plane. XY or YX
        /// solves Z, YZ or ZY solves X, and XZ or ZX solves Y. Toward the curve plane the axis is
        /// picked from ProjectionPlane, otherwise from CurvePlane. Because ok starts true, a plane
        /// outside these six pairs returns true with the point untouched.
        /// </summary>
        public bool ProjectPoint(ref Point3DS point, bool projectToCurvePlane = false)
        {
            bool ok = true;
            if (projectToCurvePlane)
            {
                switch (ProjectionPlane)
                {
                    case EnumProjection.XY:
                    case EnumProjection.YX:
                        ok = ProjectZ(ref point, true);
                        break;
                    case EnumProjection.YZ:
                    case EnumProjection.ZY:
                        ok = ProjectX(ref point, true);
                        break;
                    case EnumProjection.XZ:
                    case EnumProjection.ZX:
                        ok = ProjectY(ref point, true);
                        break;
                }
            }
            else
            {
                switch (CurvePlane)
                {
                    case EnumProjection.XY:
                    case EnumProjection.YX:
                        ok = ProjectZ(ref point, false);
                        break;
                    case EnumProjection.YZ:
                    case EnumProjection.ZY:
                        ok = ProjectX(ref point, false);
                        break;
                    case EnumProjection.XZ:
                    case EnumProjection.ZX:
                        ok = ProjectY(ref point, false);
                        break;
                }
            }

            return ok;
        }

        /// <summary>
        /// Project point to curve plane or projection plane
        /// </summary>
        /// <param name="point">point to project</param>
        /// <param name="projectTo">plane to project the point to</param>
        public Point3D ProjectPoint(Point3D point, EnumProjectToPlane projectTo)
        {
            // Uses the same axis choice as the ref overload: CurvePlane as target picks the axis
            // from ProjectionPlane, and ProjectionPlane as target picks it from CurvePlane. Any
            // other target, or a plane outside the six two-axis pairs, returns the input point
            // unchanged.
            if (projectTo == EnumProjectToPlane.CurvePlane)
            {
                switch (ProjectionPlane)
                {
                    case EnumProjection.XY:
                    case EnumProjection.YX:
                        return ProjectZ(point, true);
                    case EnumProjection.YZ:
                    case EnumProjection.ZY:
                        return ProjectX(point, true);
                    case EnumProjection.XZ:
                    case EnumProjection.ZX:
                        return ProjectY(point, true);
                }
            }
            else if (projectTo == EnumProjectToPlane.ProjectionPlane)
            {
                switch (CurvePlane)
                {
                    case EnumProjection.XY:
                    case EnumProjection.YX:
                        return ProjectZ(point, false);
                    case EnumProjection.YZ:
                    case EnumProjection.ZY:
                        return ProjectX(point, false);
                    case EnumProjection.XZ:
                    case EnumProjection.ZX:
                        return ProjectY(point, false);
                }
            }

            return point;
        }

        /// <summary>
        /// Solves only X and keeps Y and Z. Toward the curve plane it intersects the curve's own
        /// Segments at the point's Y when the curve lies in XY, or at its Z when it lies in XZ, and
        /// takes X from the hit. Example: a curve in XY and a point (0, 2, 5) cut the curve at Y =
        /// 2, and a hit at X = 7 gives (7, 2, 5).
        /// </summary>
        private bool ProjectX(ref Point3DS point, bool projectToCurvePlane)
        {
            double y = point.Y;
            double z = point.Z;

            bool res = false;
            if (projectToCurvePlane)
            {
                PointObject pO = new PointObject();
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Y, y);
                }
                else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Z, z);
                }
                if (pO != null)
                {
                    point.X = pO.X;
                    res = true;
                }
            }
            else
            {
                // Toward the projection there are three sources. A single-axis X projection gives
                // a constant X read from the first projection point. A Plane projection evaluates
                // the three-point plane at the point's Y and Z. A two-axis projection intersects
                // ProjectionSegments along the shared axis. A false result means the point was
                // left unchanged.
                if (ProjectionPlane == EnumProjection.X && ProjectionPoints.Count > 0)
                {
                    point.X = ProjectionPoints[0].X;
                    res = true;
                }
                else if (ProjectionPlane == EnumProjection.Plane)
                {
                    point.X = this.ProjectionPlane3Point.Plane.ProjectX(point.Y, point.Z);
                    res = true;
                }
                else
                {
                    PointObject pO = new PointObject();
                    if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y, y);
                    }
                    else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Z, z);
                    }
                    if (pO != null)
                    {
                        point.X = pO.X;
                        res = true;
                    }
                }
            }
            return res;
        }


        /// <summary>
        /// Mirror of ProjectX for the Y axis: curves in XY are cut at the point's X, curves in YZ
        /// at its Z, and only Y is written.
        /// </summary>
        private bool ProjectY(ref Point3DS point, bool projectToCurvePlane)
        {
            double x = point.X;
            double z = point.Z;

            bool res = false;
            if (projectToCurvePlane)
            {
                PointObject pO = new PointObject();
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.X, x);
                }
                else if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Z, z);
                }
                if (pO != null)
                {
                    point.Y = pO.Y;
                    res = true;
                }
            }
            else
            {
                // A constant Y comes from the first projection point; for a plane projection, Y is
                // evaluated from X and Z.
                if (ProjectionPlane == EnumProjection.Y && ProjectionPoints.Count > 0)
                {
                    point.Y = ProjectionPoints[0].Y;
                    res = true;
                }
                else if (ProjectionPlane == EnumProjection.Plane)
                {
                    point.Y = this.ProjectionPlane3Point.Plane.ProjectY(x, z);
                    res = true;
                }
                else
                {
                    PointObject pO = new PointObject();
                    if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.X, x);
                    }
                    else if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Z, z);
                    }
                    if (pO != null)
                    {
                        point.Y = pO.Y;
                        res = true;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Mirror of ProjectX for Z: curves in YZ are cut at the point's Y, curves in XZ at its X,
        /// and only Z is written.
        /// </summary>
        private bool ProjectZ(ref Point3DS point, bool projectToCurvePlane)
        {
            double x = point.X;
            double y = point.Y;

            bool res = false;
            if (projectToCurvePlane)
            {
                PointObject pO = new PointObject();
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Y, y);
                }
                else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.X, x);
                }
                if (pO != null)
                {
                    point.Z = pO.Z;
                    res = true;
                }
            }
            else
            {
                // Unlike the X and Y versions, the count test is nested here. A Z projection with
                // no projection points therefore ends with false instead of reaching the branches
                // below.
                if (ProjectionPlane == EnumProjection.Z)
                {
                    if (ProjectionPoints.Count > 0)
                    {
                        point.Z = ProjectionPoints[0].Z;
                        res = true;
                    }
                }
                else if (ProjectionPlane == EnumProjection.Plane)
                {
                    // A plane projection always reports success, whatever value the three-point
                    // plane returns.
                    point.Z = this.ProjectionPlane3Point.Plane.ProjectZ(x, y);
                    res = true;
                }
                else
                {
                    PointObject pO = new PointObject();
                    if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y, y);
                    }
                    else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.X, x);
                    }
                    if (pO != null)
                    {
                        point.Z = pO.Z;
                        res = true;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Value-returning twin of the ref ProjectX. It builds a new Point3D with the solved X and
        /// the original Y and Z, and returns the input point itself when no rule produced a value.
        /// </summary>
        private Point3D ProjectX(Point3D point, bool projectToCurvePlane)
        {
            double y = point.Y;
            double z = point.Z;

            if (projectToCurvePlane)
            {
                PointObject pO = new PointObject();
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Y, y);
                }
                else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Z, z);
                }
                if (pO != null)
                {
                    return new Point3D(pO.X, y, z);
                }
            }
            else
            {
                if (ProjectionPlane == EnumProjection.X && ProjectionPoints.Count > 0)
                {
                    return new Point3D(ProjectionPoints[0].X, y, z);
                }
                else if (ProjectionPlane == EnumProjection.Plane)
                {
                    // The plane case evaluates X from the point's own Y and Z, which the new point
                    // keeps.
                    return new Point3D(ProjectionPlane3Point.Plane.ProjectX(point.Y, point.Z), y, z);
                }
                else
                {
                    PointObject pO = new PointObject();
                    if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y, y);
                    }
                    else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Z, z);
                    }
                    if (pO != null)
                    {
                        return new Point3D(pO.X, y, z);
                    }
                }
            }

            return point;
        }

        /// <summary>
        /// Same as the ref ProjectY, but returns a new Point3D with only Y replaced, or the input
        /// point when no rule applied.
        /// </summary>
        private Point3D ProjectY(Point3D point, bool projectToCurvePlane)
        {
            double x = point.X;
            double z = point.Z;

            if (projectToCurvePlane)
            {
                PointObject pO = new PointObject();
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.X, x);
                }
                else if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Z, z);
                }
                if (pO != null)
                {
                    return new Point3D(x, pO.Y, z);
                }
            }
            else
            {
                if (ProjectionPlane == EnumProjection.Y && ProjectionPoints.Count > 0)
                {
                    return new Point3D(x, ProjectionPoints[0].Y, z);
                }
                else if (ProjectionPlane == EnumProjection.Plane)
                {
                    double y = ProjectionPlane3Point.Plane.ProjectY(x, z);
                    return new Point3D(x, y, z);
                }
                else
                {
                    PointObject pO = new PointObject();
                    if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.X, x);
                    }
                    else if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Z, z);
                    }
                    if (pO != null)
                    {
                        return new Point3D(x, pO.Y, z);
                    }
                }
            }

            return point;
        }

        /// <summary>
        /// Same as the ref ProjectZ, but returns a new Point3D with only Z replaced, or the input
        /// point when no rule applied.
        /// </summary>
        private Point3D ProjectZ(Point3D point, bool projectToCurvePlane)
        {
            double x = point.X;
            double y = point.Y;

            if (projectToCurvePlane)
            {
                PointObject pO = new PointObject();
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.Y, y);
                }
                else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    pO = this.Intersect(Segments, EnumIntersectPlane.X, x);
                }
                if (pO != null)
                {
                    return new Point3D(x, y, pO.Z);
                }
            }
            else
            {
                if (ProjectionPlane == EnumProjection.Z && ProjectionPoints.Count > 0)
                {
                    return new Point3D(x, y, ProjectionPoints[0].Z);
                }
                else if (ProjectionPlane == EnumProjection.Plane)
                {
                    double z = ProjectionPlane3Point.Plane.ProjectZ(x, y);
                    return new Point3D(x, y, z);
                }
                else
                {
                    PointObject pO = new PointObject();
                    if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y, y);
                    }
                    else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                    {
                        pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.X, x);
                    }
                    if (pO != null)
                    {
                        return new Point3D(x, y, pO.Z);
                    }
                }
            }

            return point;
        }
        
        /// <summary>
        /// Compute the distance from <paramref name="point"/> to projection.
        /// </summary>
        /// <returns>The distance between point and projection.</returns>
        public double PointProjectionDistance(Point3D point)
        {
            // Signed distance along the axis missing from CurvePlane: the point's coordinate minus
            // the projection's coordinate at the same place. Example: ProjectionPlane Z with a
            // first projection point at Z = 3 gives 2 for a point at Z = 5, and -2 for a point at
            // Z = 1. double.MaxValue marks either a curve plane that is not a two-axis pair or a
            // projection value that could not be found.
            switch (CurvePlane)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    return ProjectionDistanceZ(point);
                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    return ProjectionDistanceX(point);
                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    return ProjectionDistanceY(point);
                default:
                    return double.MaxValue;
            }
        }

        /// <summary>
        /// Compute the distance of a point on <paramref name="curve"/> from projection at t.
        /// </summary>
        /// <param name="curve">The curve on which parameter t lives.</param>
        /// <param name="t">Input parameter on curve.</param>
        /// <returns>The distance between projection and point at t.</returns>
        private double PointOnCurveDistanceToOtherCurveProjection(Curve curve, double t)
        {
            // Evaluates this curve at parameter t and measures that point against the other
            // curve's projection. A value of zero means this curve meets the other curve's
            // projection at t, and the sign tells which side of it the point lies on.
            Point3D point = GetPointAtT(t);
            return curve.PointProjectionDistance(point);
        }

        /// <summary>
        /// Uses the same three sources as ProjectX toward the projection: a constant X from the
        /// first projection point, the three-point plane, or an intersection of ProjectionSegments
        /// along the shared axis. Falling past all of them yields double.MaxValue.
        /// </summary>
        private double ProjectionDistanceX(Point3D point)
        {
            if (ProjectionPlane == EnumProjection.X && ProjectionPoints.Count > 0)
            {
                return point.X - ProjectionPoints[0].X;
            }
            else if (ProjectionPlane == EnumProjection.Plane)
            {
                return point.X - ProjectionPlane3Point.Plane.ProjectX(point.Y, point.Z);
            }
            else
            {
                PointObject pO = new PointObject();
                if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                {
                    pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y, point.Y);
                }
                else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                {
                    pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Z, point.Z);
                }
                if (pO != null)
                {
                    return point.X - pO.X;
                }
            }
            return double.MaxValue;
        }

        /// <summary>
        /// Y counterpart. The result is the point's Y minus the projection's Y, so points with a
        /// larger Y than the projection give positive values.
        /// </summary>
        private double ProjectionDistanceY(Point3D point)
        {
            if (ProjectionPlane == EnumProjection.Y && ProjectionPoints.Count > 0)
            {
                return point.Y - ProjectionPoints[0].Y;
            }
            else if (ProjectionPlane == EnumProjection.Plane)
            {
                return point.Y - ProjectionPlane3Point.Plane.ProjectY(point.X, point.Z);
            }
            else
            {
                PointObject pO = new PointObject();
                if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
                {
                    pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.X, point.X);
                }
                else if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                {
                    pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Z, point.Z);
                }
                if (pO != null)
                {
                    return point.Y - pO.Y;
                }
            }
            return double.MaxValue;
        }

        /// <summary>
        /// Z counterpart. A Z projection without projection points takes no other branch and
        /// returns double.MaxValue.
        /// </summary>
        private double ProjectionDistanceZ(Point3D point)
        {
            if (ProjectionPlane == EnumProjection.Z)
            {
                if (ProjectionPoints.Count > 0)
                {
                    return point.Z - ProjectionPoints[0].Z;
                }
            }
            else if (ProjectionPlane == EnumProjection.Plane)
            {
                return point.Z - ProjectionPlane3Point.Plane.ProjectZ(point.X, point.Y);
            }
            else
            {
                PointObject pO = new PointObject();
                if (ProjectionPlane == EnumProjection.YZ || ProjectionPlane == EnumProjection.ZY)
                {
                    pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.Y, point.Y);
                }
                else if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
                {
                    pO = this.Intersect(ProjectionSegments, EnumIntersectPlane.X, point.X);
                }
                if (pO != null)
                {
                    return point.Z - pO.Z;
                }
            }
            return double.MaxValue;
        }

        //Set the coordinate-values only if they are need
        public static double GetX(EnumProjection proj, List<double> doubleList)
        {
            // Reads the X value stored for a point in the given projection. A null list gives 0,
            // as does any projection without an X component, such as YZ, ZY, Y or Z. Every listed
            // case reads element 0 without a count check, so those projections need at least one
            // value.
            if (doubleList == null) return 0;
            switch (proj)
            {
                //3D point
                case EnumProjection.P3D:
                    return (doubleList[0]);

                //2D point
                case EnumProjection.XY:
                case EnumProjection.XZ:
                case EnumProjection.XT:
                case EnumProjection.YT:
                case EnumProjection.ZT:
                    return doubleList[0];
                // YX and ZX read X from element 0 just as XY and XZ do, so the order of letters in
                // the projection does not change which element holds X.
                case EnumProjection.YX:
                case EnumProjection.ZX:
                    return (doubleList[0]);

                //Single point
                case EnumProjection.X:
                    return (doubleList[0]);

                case EnumProjection.XYZ:
                    return (doubleList[0]);

                case EnumProjection.Plane:
                    return (doubleList[0]);
            }
            return 0;
        }

        /// <summary>
        /// Y is element 1 for XY, YX, the T kinds, P3D, XYZ and Plane, falling back to 0 when the
        /// list is too short. For YZ, ZY and the single-axis Y it is element 0. Example: a YZ list
        /// [4, 7] gives Y = 4, and a ZY list [4, 7] also gives Y = 4.
        /// </summary>
        public static double GetY(EnumProjection proj, List<double> doubleList)
        {
            if (doubleList == null) return 0;
            switch (proj)
            {
                case EnumProjection.P3D:
                    // Count <= 1 means there is no second element, and such lists fall back to 0
                    // rather than throwing.
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.XY:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.XT:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.YT:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.ZT:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.YX:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.ZY:
                    return (doubleList[0]);
                case EnumProjection.YZ:
                    return (doubleList[0]);

                case EnumProjection.Y:
                    return (doubleList[0]);

                case EnumProjection.XYZ:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);

                case EnumProjection.Plane:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
            }
            return 0;
        }

        /// <summary>
        /// Z is element 2 for P3D, XYZ and Plane, element 1 for XZ, ZX, YZ and ZY, and element 0
        /// for the single-axis Z. Kinds without a Z case, such as XY, YX, XT, YT and ZT, return 0.
        /// Continuing the example above, the YZ or ZY list [4, 7] gives Z = 7.
        /// </summary>
        public static double GetZ(EnumProjection proj, List<double> doubleList)
        {

            if (doubleList == null) return 0;
            switch (proj)
            {
                case EnumProjection.P3D:
                    return ((doubleList.Count <= 2) ? 0 : doubleList[2]);
                case EnumProjection.XZ:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.ZX:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);
                case EnumProjection.ZY:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);

                case EnumProjection.Z:
                    return (doubleList[0]);
                case EnumProjection.YZ:
                    return ((doubleList.Count <= 1) ? 0 : doubleList[1]);

                case EnumProjection.XYZ:
                    return ((doubleList.Count <= 2) ? 0 : doubleList[2]);

                case EnumProjection.Plane:
                    return ((doubleList.Count <= 2) ? 0 : doubleList[2]);
            }
            return 0;
        }

        /// <summary>
        /// Get normal to curve <paramref name="normal"/> from projection plane
        /// </summary>
        /// <param name="point">Input point on curve</param>
        /// <param name="normal">Output parameter for normal</param>
        /// <returns>Return true if normal has been computed, false otherwise.</returns>
        public bool GetProjectionNormal(Point3D point, out Vector3D normal)
        {
            // Only the single-axis projections X, Y and Z yield a normal, the unit vector along
            // that axis. Every other projection leaves normal as the zero vector and returns
            // false.
            normal = new Vector3D(0, 0, 0);
            switch (ProjectionPlane)
            {

                case EnumProjection.X:
                    normal = new Vector3D(1, 0, 0);
                    break;
                case EnumProjection.Y:
                    normal = new Vector3D(0, 1, 0);
                    break;
                case EnumProjection.Z:
                    normal = new Vector3D(0, 0, 1);
                    break;
                default:
                    return false;
            }
            return true;

        }

        /// <summary>
        /// Projects the direction of motion onto the curve and gets the the third coordinate of
        /// the projected direction of motion
        /// </summary>
        public void ProjectDirectionVector(EnumProjection projectionPlane, Point3D p, ref Vector3DS dirVec)
        {
            // Fills in the component of dirVec that lies out of the curve's plane and keeps the
            // two in-plane components as given: XY curves get Z, XZ curves get Y, and YZ curves
            // get X. Any other CurvePlane leaves dirVec untouched. Example: a curve in XY with an
            // XZ projection, a tangent of (2, 1, 3) and dirVec.X = -1 give 2 * -1 < 0, so Z
            // becomes -3.
            CurvePoint point = new CurvePoint(p);
            double value;
            if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX) // Project z
            {
                value = ProjectDirectionVectorZ(projectionPlane, point, dirVec.X, dirVec.Y);
                dirVec.Z = value;
            }
            else if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX) // Project y
            {
                value = ProjectDirectionVectorY(projectionPlane, point, dirVec.X, dirVec.Z);
                dirVec.Y = value;
            }
            else if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY) // Project x
            {
                value = ProjectDirectionVectorX(projectionPlane, point, dirVec.Y, dirVec.Z);
                dirVec.X = value;
            }
        }

        /// <summary>
        /// A single-axis X projection fixes X, so the out-of-plane motion is 0. For XY or XZ
        /// projections, the tangent of the projection segment at the point is taken at its
        /// parameter t. Its X is returned, signed by the shared axis, Y or Z respectively. The
        /// value is not normalized, so its size follows the spline's derivative at t.
        /// </summary>
        private double ProjectDirectionVectorX(EnumProjection projectionPlane, CurvePoint p, double dY, double dZ)
        {
            double dirX = 0;
            if (projectionPlane == EnumProjection.X)
            {
                return dirX;
            }

            if (projectionPlane == EnumProjection.XY || projectionPlane == EnumProjection.YX)
            {
                double t = 0;
                CurveSegment segment = null;
                segment = GetProjectionSegmentAtPoint(p, out t);
                // The tangent sign is chosen so its shared in-plane component points the same way
                // as the motion. If that product is zero, or no segment is found, the result
                // stays 0.
                if (segment == null)
                {
                    return dirX;
                }
                OBBEBEX.One.Geometry.Vector3D vec = segment.Spline3D.GetDirectionVectorNotNormalized(t);
                if (vec.Y * dY < 0)
                {
                    dirX = -vec.X;
                }
                else if (vec.Y * dY > 0)
                {
                    dirX = vec.X;
                }
            }
            else if (projectionPlane == EnumProjection.XZ || projectionPlane == EnumProjection.ZX)
            {
                // For an XZ projection, the axis shared with a YZ curve is Z, so the Z components
                // decide the sign.
                double t = 0;
                CurveSegment segment = null;
                segment = GetProjectionSegmentAtPoint(p, out t);
                if (segment == null)
                {
                    return dirX;
                }
                OBBEBEX.One.Geometry.Vector3D vec = segment.Spline3D.GetDirectionVectorNotNormalized(t);
                if (vec.Z * dZ < 0)
                {
                    dirX = -vec.X;
                }
                else if (vec.Z * dZ > 0)
                {
                    dirX = vec.X;
                }
            }
            return dirX;
        }

        /// <summary>
        /// Y counterpart, used for curves in XZ. An XY projection shares X with that plane and a YZ
        /// projection shares Z, and those components decide the sign of the returned tangent Y.
        /// </summary>
        private double ProjectDirectionVectorY(EnumProjection projectionPlane, CurvePoint p, double dX, double dZ)
        {
            double dirY = 0;
            if (projectionPlane == EnumProjection.Y)
            {
                return dirY;
            }
            if (projectionPlane == EnumProjection.XY || projectionPlane == EnumProjection.YX)
            {
                double t = 0;
                CurveSegment segment = null;
                segment = GetProjectionSegmentAtPoint(p, out t);
                if (segment == null)
                {
                    return dirY;
                }
                OBBEBEX.One.Geometry.Vector3D vec = segment.Spline3D.GetDirectionVectorNotNormalized(t);
                if (vec.X * dX < 0)
                {
                    dirY = -vec.Y;
                }
                else if (vec.X * dX > 0)
                {
                    dirY = vec.Y;
                }
            }
            else if (projectionPlane == EnumProjection.YZ || projectionPlane == EnumProjection.ZY)
            {
                double t = 0;
                CurveSegment segment = null;
                segment = GetProjectionSegmentAtPoint(p, out t);
                if (segment == null)
                {
                    return dirY;
                }
                OBBEBEX.One.Geometry.Vector3D vec = segment.Spline3D.GetDirectionVectorNotNormalized(t);
                if (vec.Z * dZ < 0)
                {
                    dirY = -vec.Y;
                }
                else if (vec.Z * dZ > 0)
                {
                    dirY = vec.Y;
                }

            }
            return dirY;
        }

        /// <summary>
        /// Z counterpart, used for curves in XY. A YZ projection shares Y and an XZ projection
        /// shares X, and those components decide the sign of the returned tangent Z.
        /// </summary>
        private double ProjectDirectionVectorZ(EnumProjection projectionPlane, CurvePoint p, double dX, double dY)
        {
            double dirZ = 0;
            if (projectionPlane == EnumProjection.Z)
            {
                return dirZ;
            }

            if (projectionPlane == EnumProjection.YZ || projectionPlane == EnumProjection.ZY)
            {
                double t = 0;
                CurveSegment segment = null;
                segment = GetProjectionSegmentAtPoint(p, out t);
                if (segment == null)
                {
                    return dirZ;
                }
                OBBEBEX.One.Geometry.Vector3D vec = segment.Spline3D.GetDirectionVectorNotNormalized(t);
                if (vec.Y * dY < 0)
                {
                    dirZ = -vec.Z;
                }
                else if (vec.Y * dY > 0)
                {
                    dirZ = vec.Z;
                }
            }
            else if (projectionPlane == EnumProjection.XZ || projectionPlane == EnumProjection.ZX)
            {
                double t = 0;
                CurveSegment segment = null;
                segment = GetProjectionSegmentAtPoint(p, out t);
                if (segment == null)
                {
                    return dirZ;
                }
                OBBEBEX.One.Geometry.Vector3D vec = segment.Spline3D.GetDirectionVectorNotNormalized(t);
                if (vec.X * dX < 0)
                {
                    dirZ = -vec.Z;
                }
                else if (vec.X * dX > 0)
                {
                    dirZ = vec.Z;
                }
            }

            return dirZ;
        }

        /// <summary>
        /// Returns the one axis shared by the projection plane and the curve plane. Example:
        /// ProjectionPlane XY with CurvePlane YZ shares Y, and ProjectionPlane XZ with CurvePlane
        /// XY shares X. Identical planes, single-axis settings or 3D settings give Undefined.
        /// </summary>
        public EnumProjection GetCommonCoordinate()
        {
            if (ProjectionPlane == EnumProjection.XY || ProjectionPlane == EnumProjection.YX)
            {
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    return EnumProjection.Y;
                }
                if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    return EnumProjection.X;
                }
            }
            if (ProjectionPlane == EnumProjection.XZ || ProjectionPlane == EnumProjection.ZX)
            {
                if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
                {
                    return EnumProjection.Z;
                }
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    return EnumProjection.X;
                }
            }
            if (ProjectionPlane == EnumProjection.ZY || ProjectionPlane == EnumProjection.YZ)
            {
                if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
                {
                    return EnumProjection.Y;
                }
                if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
                {
                    return EnumProjection.Z;
                }
            }
            return EnumProjection.Undefined;
        }


        /// <summary>
        /// Treats the two letter orders as the same plane, so XY matches YX. A CurvePlane that is
        /// XYZ or a single axis never matches.
        /// </summary>
        public bool CurvePlaneEquals(EnumProjection projPlane)
        {
            if (CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
            {
                if (projPlane == EnumProjection.XY || projPlane == EnumProjection.YX)
                {
                    return true;
                }
            }
            if (CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX)
            {
                if (projPlane == EnumProjection.XZ || projPlane == EnumProjection.ZX)
                {
                    return true;
                }
            }
            if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY)
            {
                if (projPlane == EnumProjection.YZ || projPlane == EnumProjection.ZY)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds this curve from scratch as the intersection of intPlane with the given
        /// surfaces. Existing points are cleared, both planes are set to XYZ so the curve is
        /// handled as fully 3D, and sorting is turned off. The curve is then handed to
        /// IntersectHelper.IntersectPlaneSurfaces together with the start and end planes and the
        /// nearest-axis values.
        /// </summary>
        public void DefineCurveByIntersection(List<Surface> surfaces, PlaneObject intPlane,
            PlaneObject planeStart, PlaneObject planeEnd,
            EnumIntersectPlane nearestAxis, double nearestValue,
            EnumIntersectPlane nearestAxis2, double nearestValue2)
        {
            CurvePoints.Clear();
            this.ProjectionPlane = EnumProjection.XYZ;
            CurvePlane = EnumProjection.XYZ;
            DoSortCurvePoints = false;//Decide sorting

            IntersectHelper.IntersectPlaneSurfaces(this, intPlane, nearestAxis, nearestValue, nearestAxis2, nearestValue2, surfaces,
                planeStart, planeEnd, 16);
        }

        /// <summary>
        /// A CurvePlane that is already a two-axis pair is returned as is. Otherwise the curve is
        /// tested against the constant-coordinate planes through its first point, in the order X,
        /// Y, Z, and the first one IsInPlane accepts decides. The first point is read without a
        /// count check, so this path needs a non-empty curve.
        /// </summary>
        public EnumProjection Get2DCurvePlane()
        {
            if (CurvePlane == EnumProjection.YZ || CurvePlane == EnumProjection.ZY ||
                CurvePlane == EnumProjection.XZ || CurvePlane == EnumProjection.ZX ||
                CurvePlane == EnumProjection.XY || CurvePlane == EnumProjection.YX)
            {
                return CurvePlane;
            }

            // Because X is tested first, a curve whose X and Y are both constant is reported as
            // YZ.
            if (IsInPlane(EnumProjection.X, CurvePoints[0].X))
            {
                return EnumProjection.YZ;
            }
            if (IsInPlane(EnumProjection.Y, CurvePoints[0].Y))
            {
                return EnumProjection.XZ;
            }
            if (IsInPlane(EnumProjection.Z, CurvePoints[0].Z))
            {
                return EnumProjection.XY;
            }
            // If no test succeeds, the original CurvePlane, such as XYZ, is returned.
            return CurvePlane;
        }

        /// <summary>
        /// Maps a constant-coordinate location to the plane that a curve lying there spans:
        /// constant X gives YZ, constant Y gives XZ, and constant Z gives XY. Anything else gives
        /// Undefined.
        /// </summary>
        private static EnumProjection GetSuitableCurvePlaneFromPrincipalLocationPlane(EnumProjection locationPlane)
        {
            switch(locationPlane)
            {
                case EnumProjection.X:
                    return EnumProjection.YZ;
                case EnumProjection.Y:
                    return EnumProjection.XZ;
                case EnumProjection.Z:
                    return EnumProjection.XY;
            }

            return EnumProjection.Undefined;
        }
    }
}
