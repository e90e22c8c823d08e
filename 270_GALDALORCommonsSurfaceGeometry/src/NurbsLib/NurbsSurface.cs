/*
 * Wraps a RhinoCommon NURBS surface and offers ways to build it, evaluate it, intersect it with a
 * line and inspect it, using the OBBEBEX geometry types. A surface can come from degrees, knots
 * and weighted control points, from NLNurbsSurface interpolation, from a ruled extrusion of a
 * polyline, or from an existing Rhino surface, and every path stores it in _surface. Points and
 * normals are evaluated in the surface's stored coordinates. When CreateCopy has attached a
 * TransformationInfo, those results are mapped through it before they are returned. Line
 * intersection builds a frame perpendicular to the line, which turns the problem into a 2D root
 * search over the surface's (u, v) domain.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using System;
using System.Collections.Generic;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using RhinoCurve = Rhino.Geometry.Curve;
using RhinoNurbsCurve = Rhino.Geometry.NurbsCurve;
using RhinoNurbsSurface = Rhino.Geometry.NurbsSurface;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    /// <summary>
    /// Most members read _surface directly, so a surface must be set by a constructor,
    /// CylinderSurface or GlobalInterpolate before they are called; only some members check for
    /// null first.
    /// </summary>
    [Serializable]
    public class NurbsSurface
    {
        /// <summary>
        /// The Rhino surface that every query evaluates; it stays null after the parameterless
        /// constructor until a builder method assigns it.
        /// </summary>
        private RhinoNurbsSurface _surface;
        /// <summary>
        /// Optional mapping applied to output points and normals; it is null (no mapping) except on
        /// instances produced by CreateCopy.
        /// </summary>
        private TransformationInfo transformationInfo;

        /// <summary>
        /// Leaves _surface null, so IntersectLine returns an empty list and GetNurbsParameters
        /// returns false until a surface is built.
        /// </summary>
        public NurbsSurface()
        {
        }

        /// <summary>
        /// Intersect the surface with a finite line segment, transforming results back to original coordinates.
        /// </summary>
        public List<Point3D> IntersectLine(Point3D lineStart, Point3D lineEnd, double tolerance)
        {
            // The list ends up with zero or one point, because the root search below produces at
            // most one intersection per call.
            var points = new List<Point3D>();
            if (_surface == null)
            {
                return points;
            }

            // Lower bound for the tolerance; a caller passing 0 gets 1e-9, so tolSquared becomes
            // 1e-18 instead of zero.
            const double snapTol = 1e-9;
            // Fails for a zero-length segment, which leaves the result empty; the line is used as
            // given, in the surface's stored coordinates.
            if (!TryBuildLineBasis(lineStart, lineEnd, out Point3D lineOrigin, out Vector3D lineDirection,
                out Vector3D normal1, out Vector3D normal2))
            {
                return points;
            }

            // The search covers the whole parameter domain; Domain(0) is u and Domain(1) is v.
            var intervalU = _surface.Domain(0);
            var intervalV = _surface.Domain(1);

            tolerance = Math.Max(tolerance, snapTol);
            var tolSquared = tolerance * tolerance;

            if (TrySolveLineSurfaceIntersection(lineOrigin, lineDirection, normal1, normal2,
                intervalU.Min, intervalU.Max, intervalV.Min, intervalV.Max, tolSquared, out Point3D intersectionPoint))
            {
                // The solver treats the line as infinite, so a hit outside the segment is rejected
                // here.
                if (IsPointOnLineSegment(lineOrigin, lineDirection, lineStart, lineEnd, intersectionPoint, tolerance))
                {
                    TryAddIntersectionPoint(points, intersectionPoint, tolSquared);
                }
            }

            return points;
        }

        /// <summary>
        /// Transform intersection point to original coordinates and add if unique.
        /// </summary>
        private void TryAddIntersectionPoint(List<Point3D> points, Point3D intersectionPoint, double tolSquared)
        {
            // The transform is applied to a fresh Point3D built from the solver's coordinates.
            var point = new Point3D(intersectionPoint.X, intersectionPoint.Y, intersectionPoint.Z);

            // Transform back to original coordinates
            if (transformationInfo != null)
            {
                // Only the reported point is mapped; the solve itself happened in untransformed
                // surface coordinates.
                point = transformationInfo.TransformPoint(point);
            }

            // Add only unique intersection points
            if (!HasPoint(points, point, tolSquared))
            {
                points.Add(point);
            }
        }

        /// <summary>
        /// Build an orthonormal basis from a line segment.
        /// </summary>
        private static bool TryBuildLineBasis(
            Point3D lineStart,
            Point3D lineEnd,
            out Point3D lineOrigin,
            out Vector3D lineDirection,
            out Vector3D normal1,
            out Vector3D normal2)
        {
            // The origin is the segment start, so later projections measure distance along the
            // line from lineStart.
            lineOrigin = new Point3D(lineStart.X, lineStart.Y, lineStart.Z);
            lineDirection = new Vector3D(
                lineEnd.X - lineStart.X,
                lineEnd.Y - lineStart.Y,
                lineEnd.Z - lineStart.Z);

            normal1 = Vector3D.Zero;
            normal2 = Vector3D.Zero;

            // Coincident endpoints give a zero direction and no basis can be built.
            if (lineDirection.Length <= 0)
            {
                return false;
            }

            lineDirection = lineDirection.Normalized();

            // The reference must not be parallel to the direction, or the cross product vanishes;
            // Z is used unless the line is within about 25 degrees of Z (|dz| ≥ 0.9), in which
            // case Y is used.
            var reference = Math.Abs(lineDirection.Z) < 0.9
                ? new Vector3D(0, 0, 1)
                : new Vector3D(0, 1, 0);

            // normal1 is perpendicular to the line; normal2 = direction × normal1 completes a
            // right-handed orthonormal frame whose two normals span the plane across the line.
            normal1 = Vector3D.CrossProduct(lineDirection, reference);
            if (normal1.LengthSquared < Tolerance.SnapSquared)
            {
                return false;
            }

            normal1 = normal1.Normalized();
            normal2 = Vector3D.CrossProduct(lineDirection, normal1);
            if (normal2.LengthSquared < Tolerance.SnapSquared)
            {
                return false;
            }

            normal2 = normal2.Normalized();
            return true;
        }

        /// <summary>
        /// Solve 2-parameter intersection: line ∩ surface.
        /// </summary>
        private bool TrySolveLineSurfaceIntersection(
            Point3D lineOrigin,
            Vector3D lineDirection,
            Vector3D normal1,
            Vector3D normal2,
            double uMin,
            double uMax,
            double vMin,
            double vMax,
            double tolSquared,
            out Point3D point)
        {
            // The residual function is zero exactly where the surface point lies on the infinite
            // line, so a root in (u, v) is an intersection.
            point = default;
            // The tolerance passed on is the linear tolerance, recovered from the squared value.
            if (!IntersectHelper.FindRoot2D(
                (uParam, vParam) => ComputeLineSurfaceResiduals(uParam, vParam, lineOrigin, normal1, normal2),
                uMin,
                uMax,
                vMin,
                vMax,
                Math.Sqrt(tolSquared),
                out var u,
                out var v))
            {
                return false;
            }

            // The 3D point is re-evaluated at the root parameters rather than taken from the
            // residual computation.
            var rawPoint = _surface.PointAt(u, v);
            point = new Point3D(rawPoint.X, rawPoint.Y, rawPoint.Z);
            return true;
        }

        /// <summary>
        /// Compute residuals: how far surface point is from line (in perpendicular directions).
        /// </summary>
        private Point2D ComputeLineSurfaceResiduals(
            double u,
            double v,
            Point3D lineOrigin,
            Vector3D normal1,
            Vector3D normal2)
        {
            // Offsets of the surface point from the line measured along the two normals; for
            // example, with normals X and Y and a line through the origin along Z, the point (0.2,
            // -0.1, 5) gives residuals (0.2, -0.1).
            var surfacePoint = _surface.PointAt(u, v);
            var diff = new Vector3D(
                surfacePoint.X - lineOrigin.X,
                surfacePoint.Y - lineOrigin.Y,
                surfacePoint.Z - lineOrigin.Z);
            return new Point2D(Vector3D.DotProduct(diff, normal1), Vector3D.DotProduct(diff, normal2));
        }

        /// <summary>
        /// Check if intersection point lies within line segment bounds.
        /// </summary>
        private static bool IsPointOnLineSegment(
            Point3D lineOrigin,
            Vector3D lineDirection,
            Point3D lineStart,
            Point3D lineEnd,
            Point3D point,
            double tolerance)
        {
            // The length comes from the original endpoints because lineDirection is normalized and
            // no longer carries it.
            var lineLengthSquared = (lineEnd.X - lineStart.X) * (lineEnd.X - lineStart.X) +
                                    (lineEnd.Y - lineStart.Y) * (lineEnd.Y - lineStart.Y) +
                                    (lineEnd.Z - lineStart.Z) * (lineEnd.Z - lineStart.Z);

            if (lineLengthSquared <= 0)
            {
                return false;
            }

            var diff = point - lineOrigin;
            // t is the signed distance from lineStart along the unit direction.
            var t = Vector3D.DotProduct(diff, lineDirection);
            var lineLength = Math.Sqrt(lineLengthSquared);

            // Check if point is within segment bounds
            if (t < -tolerance || t > lineLength + tolerance)
            {
                return false;
            }

            // Check if point is close enough to the line
            var projection = lineOrigin + lineDirection * t;
            return projection.DistanceToSquared(point) <= tolerance * tolerance;
        }

        /// <summary>
        /// Returns min when value is below the range and max when it is above it; min is checked
        /// first, so if min &gt; max a value below min still returns min.
        /// </summary>
        private static double Clamp(double value, double min, double max)
        {
            if (value < min)
            {
                return min;
            }
            if (value > max)
            {
                return max;
            }
            return value;
        }

        /// <summary>
        /// Linear interpolation; t = 0 gives min and t = 1 gives max, for example Lerp(2, 6, 0.25)
        /// = 3. Values of t outside [0, 1] extrapolate.
        /// </summary>
        private static double Lerp(double min, double max, double t)
        {
            return min + (max - min) * t;
        }

        /// <summary>
        /// Linear scan comparing squared distances, so a point within the tolerance of any earlier
        /// point counts as a duplicate.
        /// </summary>
        private static bool HasPoint(List<Point3D> points, Point3D candidate, double tolSquared)
        {
            foreach (var point in points)
            {
                if (point.DistanceToSquared(candidate) <= tolSquared)
                {
                    return true;
                }
            }

            return false;
        }

        public bool GetNurbsParameters(out int orderU, out int orderV, out double[] knotsU, out double[] knotsV, out Point3DS[,] ctrlPoints, out double[][] weights, out bool isRational)
        {
            // Sentinel outputs returned when no surface is set.
            orderU = -1;
            orderV = -1;
            knotsU = null;
            knotsV = null;
            ctrlPoints = null;
            weights = null;
            isRational = false;

            if (_surface == null)
            {
                return false;
            }

            orderU = _surface.OrderU;
            orderV = _surface.OrderV;
            isRational = _surface.IsRational;
            // The knot arrays copy Rhino's stored knots as they are; Rhino keeps order + count − 2
            // knots per direction, without the two outer end knots.
            knotsU = new double[_surface.KnotsU.Count];
            for (int i = 0; i < _surface.KnotsU.Count; i++)
            {
                knotsU[i] = _surface.KnotsU[i];
            }

            knotsV = new double[_surface.KnotsV.Count];
            for (int i = 0; i < _surface.KnotsV.Count; i++)
            {
                knotsV[i] = _surface.KnotsV[i];
            }

            var rhPts = _surface.Points;
            // Control points are indexed [u, v], and the weights are a jagged array with the same
            // shape, so weights[i][j] belongs to ctrlPoints[i, j].
            ctrlPoints = new Point3DS[rhPts.CountU, rhPts.CountV];
            weights = new double[rhPts.CountU][];
            for (int i = 0; i < weights.Length; i++)
            {
                weights[i] = new double[rhPts.CountV];
            }

            for (int i = 0; i < rhPts.CountU; i++)
            {
                for (int j = 0; j < rhPts.CountV; j++)
                {
                    ControlPoint rhPt = rhPts.GetControlPoint(i, j);
                    ctrlPoints[i, j] = new Point3DS(rhPt.Location.X, rhPt.Location.Y, rhPt.Location.Z);
                    weights[i][j] = rhPt.Weight;
                }
            }

            return true;
        }

        /// <summary>
        /// The degrees are converted to orders inside Create; the matrix rows run in u and the
        /// columns in v.
        /// </summary>
        public NurbsSurface(int degreeU, int degreeV, double[] knotsUDir, double[] knotsVDir, MatrixPoint4D ctrlPts)
        {
            Create(degreeU, degreeV, knotsUDir, knotsVDir, ctrlPts);
        }

        public NurbsSurface(int degreeU, int degreeV, double[] knotsUDir, double[] knotsVDir, Point3DS[][] ctrlPoint3Ds, double[][] weights)
        {
            // The column count is taken from the first row, so every row is assumed to have that
            // length and the first row must exist.
            var maxI = ctrlPoint3Ds.Length;
            var maxJ = ctrlPoint3Ds[0].Length;
            var controlPts = new MatrixPoint4D(maxI, maxJ);

            for (int i = 0; i < ctrlPoint3Ds.Length; i++)
            {
                var row = ctrlPoint3Ds[i];
                for (int j = 0; j < row.Length; j++)
                {
                    var ctrlPt = row[j];
                    var weight = weights[i][j];
                    // Each 3D point and its weight are combined into one homogeneous Point4D for
                    // Create.
                    controlPts[i, j] = new Point4D(ctrlPt.X, ctrlPt.Y, ctrlPt.Z, weight);
                }
            }
            Create(degreeU, degreeV, knotsUDir, knotsVDir, controlPts);
        }

        public NurbsSurface(RhinoNurbsSurface surface)
        {
            _surface = surface;
        }

        private void Create(int degreeU, int degreeV, double[] knotsU, double[] knotsV, MatrixPoint4D ctrlPts)
        {
            // The surface is always created as rational with dimension 3, so weights are always
            // stored; the order is degree + 1.
            var surface = RhinoNurbsSurface.Create(3, true, degreeU + 1, degreeV + 1, ctrlPts.CountRows, ctrlPts.CountColumns);
            for (int i = 0; i < ctrlPts.CountRows; i++)
            {
                for (int j = 0; j < ctrlPts.CountColumns; j++)
                {
                    var pt = ctrlPts[i, j];
                    surface.Points.SetControlPoint(i, j, new ControlPoint(new Point3d(pt.x, pt.y, pt.z), pt.w));
                }
            }

            // Use only interior knots for Rhino (skip clamped ends)
            if (surface.KnotsU.Count < knotsU.Length)
            {
                for (int i = 1; i < knotsU.Length - 1; i++)
                {
                    surface.KnotsU[i - 1] = knotsU[i];
                }
            }
            else
            {
                for (int i = 0; i < knotsU.Length; i++)
                {
                    surface.KnotsU[i] = knotsU[i];
                }
            }

            // The same trimming rule applied to the v direction.
            if (surface.KnotsV.Count < knotsV.Length)
            {
                for (int i = 1; i < knotsV.Length - 1; i++)
                {
                    surface.KnotsV[i - 1] = knotsV[i];
                }
            }
            else
            {
                for (int i = 0; i < knotsV.Length; i++)
                {
                    surface.KnotsV[i] = knotsV[i];
                }
            }

            _surface = surface;
        }

        /// <summary>
        /// Each base point is paired with a copy shifted by vector, giving two parallel polylines.
        /// </summary>
        public void CylinderSurface(Point3D[] baseLine, Vector3D vector)
        {
            Point3d[] arrPt1 = new Point3d[baseLine.Length];
            Point3d[] arrPt2 = new Point3d[baseLine.Length];

            for (int i = 0; i < baseLine.Length; i++)
            {
                var p = baseLine[i];
                arrPt1[i] = new Point3d(p.X, p.Y, p.Z);
                arrPt2[i] = new Point3d(p.X + vector.X, p.Y + vector.Y, p.Z + vector.Z);
            }

            // Degree 1 makes each curve a polyline through the given points, so the ruled surface
            // between them is a planar-faceted extrusion.
            RhinoCurve line1 = RhinoCurve.CreateControlPointCurve(arrPt1, 1);
            RhinoCurve line2 = RhinoCurve.CreateControlPointCurve(arrPt2, 1);
            var surface = RhinoNurbsSurface.CreateRuledSurface(line1, line2);
            _surface = surface.ToNurbsSurface();
        }

        /// <summary>
        /// The interpolation itself is done by NLNurbsSurface; this method converts its degrees,
        /// knots and control points into a Rhino surface through Create.
        /// </summary>
        public void GlobalInterpolate(MatrixPoint4D pts, int orderU, int orderV)
        {
            NLNurbsSurface surface = new();

            surface.GlobalInterpolate(pts, orderU, orderV);

            // Transfer knots back to Rhino surface for getting parameter range
            // Must exclude the first and last knot, because surface constructors will append these element again.
            var knotUCount = surface.KnotU.Vector.Length;
            // When the knot vector holds order + count entries, the trimmed array matches Rhino's
            // knot count, so Create copies it unchanged.
            double[] arrKnotU = new double[knotUCount - 2];
            var knotUVector = surface.KnotU.Vector;
            for (int i = 1; i < knotUCount - 1; i++)
            {
                arrKnotU[i - 1] = knotUVector[i];
            }
            var knotVCount = surface.KnotV.Vector.Length;
            double[] arrKnotV = new double[knotVCount - 2];
            var knotVVector = surface.KnotV.Vector;
            for (int i = 1; i < knotVCount - 1; i++)
            {
                arrKnotV[i - 1] = knotVVector[i];
            }

            Create(surface.DegU, surface.DegV, arrKnotU, arrKnotV, surface.ControlPoints);
        }

        /// <summary>
        /// Reads the u domain directly from the surface, which must already be set.
        /// </summary>
        public void GetParameterRangeU(out double min, out double max)
        {
            var domain = _surface.Domain(0);
            min = domain.Min;
            max = domain.Max;
        }

        public void GetParameterRangeV(out double min, out double max)
        {
            var domain = _surface.Domain(1);
            min = domain.Min;
            max = domain.Max;
        }

        /// <summary>
        /// Evaluates in stored coordinates and then applies the attached transformation, if there
        /// is one.
        /// </summary>
        public Point3D GetPoint(double u, double v)
        {
            Point3d pt = _surface.PointAt(u, v);
            if (transformationInfo != null)
            {
                return transformationInfo.TransformPoint(new Point3D(pt.X, pt.Y, pt.Z));
            }

            return new Point3D(pt.X, pt.Y, pt.Z);
        }

        /// <summary>
        /// Returns a default Point3D when the parameters cannot be mapped because no surface is
        /// set.
        /// </summary>
        public Point3D GetPointAtUVGivenOnTheUnitSquare(double u, double v)
        {
            if (!TransformUVFromUnitSquareToThisDomain(ref u, ref v))
            {
                return new Point3D();
            }
            return GetPoint(u, v);
        }

        public bool TransformUVFromUnitSquareToThisDomain(ref double u, ref double v)
        {
            // Get transformation to unit square
            if (_surface == null)
            {
                return false;
            }

            // The first and last span parameters are the ends of the domain.
            var spanU = _surface.GetSpanVector(0);
            var spanV = _surface.GetSpanVector(1);
            if (spanU == null || spanV == null)
            {
                return false;
            }

            // Linear map from [0, 1]; for a u domain of [2, 5], u = 0.5 becomes 0.5 × 3 + 2 = 3.5.
            // Inputs outside [0, 1] map outside the domain.
            var umax = spanU[spanU.Length - 1] - spanU[0];
            var vmax = spanV[spanV.Length - 1] - spanV[0];
            u = u * umax + spanU[0];
            v = v * vmax + spanV[0];
            return true;
        }

        /// <summary>
        /// Mirrors GetPointAtUVGivenOnTheUnitSquare and returns a default vector on failure.
        /// </summary>
        public Vector3D GetNormalAtUVGivenOnTheUnitSquare(double u, double v)
        {
            if (!TransformUVFromUnitSquareToThisDomain(ref u, ref v))
            {
                return new Vector3D();
            }
            return GetNormal(u, v);
        }

        public Vector3D GetNormal(double u, double v)
        {
            Vector3d normalVec = _surface.NormalAt(u, v);
            if (transformationInfo != null)
            {
                // Normals are mapped with TransformRelativeVector rather than TransformPoint.
                return transformationInfo.TransformRelativeVector(new Vector3D(normalVec.X, normalVec.Y, normalVec.Z));
            }
            return new Vector3D(normalVec.X, normalVec.Y, normalVec.Z);
        }

        public double GetCurvature(double u, double v)
        {
            // A null curvature result is reported as 0.
            SurfaceCurvature curvature = _surface.CurvatureAt(u, v);
            if (curvature == null)
            {
                return 0;
            }

            // Returns the larger absolute principal curvature, so saddle and dome points with the
            // same magnitude give the same value.
            return Math.Max(Math.Abs(curvature.Kappa(0)), Math.Abs(curvature.Kappa(1)));
        }

        public RhinoNurbsCurve GetCurveAt(EnumUVCoordinate constantCoordinate, double constantValue)
        {
            // Rhino's IsoCurve takes the direction that varies, so holding U constant needs
            // direction 1 (a curve along v), and holding V constant needs direction 0. A null
            // surface yields null.
            if (constantCoordinate == EnumUVCoordinate.U)
            {
                return _surface?.IsoCurve(1, constantValue).ToNurbsCurve();
            }
            else
            {
                return _surface?.IsoCurve(0, constantValue).ToNurbsCurve();
            }
        }

        public NurbsSurface CreateCopy(TransformationInfo transInfo)
        {
            try
            {
                // The copy owns a new Rhino surface built from this one and carries the given
                // transformation; its coordinates are not changed.
                var surfaceCopy = new NurbsSurface { _surface = new RhinoNurbsSurface(_surface), transformationInfo = transInfo };
                return surfaceCopy;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as a null copy instead of being thrown.
                Plugin.Service.LogService.Error(ex, false, false);
                return null;
            }
        }

        /// <summary>
        /// True when any of the four boundary rows or columns of control points collapses to a
        /// single point.
        /// </summary>
        public bool IsDegenerated => IsDegeneratedUStart || IsDegeneratedUEnd || IsDegeneratedVStart || IsDegeneratedVEnd;

        public bool IsDegeneratedUStart
        {
            get
            {
                // Checks the u = 0 row across every v index against its first point, within
                // Tolerance.SnapSquared; with only one v column the loop is skipped and the result
                // is true.
                var pt = _surface.Points.GetControlPoint(0, 0);
                for (int i = 1; i < _surface.Points.CountV; i++)
                {
                    if (_surface.Points.GetControlPoint(0, i).Location.DistanceToSquared(pt.Location) > Tolerance.SnapSquared)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsDegeneratedUEnd
        {
            get
            {
                // The same check applied to the last u row.
                var pt = _surface.Points.GetControlPoint(_surface.Points.CountU - 1, 0);
                for (int i = 1; i < _surface.Points.CountV; i++)
                {
                    if (_surface.Points.GetControlPoint(_surface.Points.CountU - 1, i).Location.DistanceToSquared(pt.Location) > Tolerance.SnapSquared)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsDegeneratedVStart
        {
            get
            {
                // Checks the v = 0 column across every u index.
                var pt = _surface.Points.GetControlPoint(0, 0);
                for (int i = 1; i < _surface.Points.CountU; i++)
                {
                    if (_surface.Points.GetControlPoint(i, 0).Location.DistanceToSquared(pt.Location) > Tolerance.SnapSquared)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsDegeneratedVEnd
        {
            get
            {
                // Checks the last v column across every u index.
                var pt = _surface.Points.GetControlPoint(0, _surface.Points.CountV - 1);
                for (int i = 1; i < _surface.Points.CountU; i++)
                {
                    if (_surface.Points.GetControlPoint(i, _surface.Points.CountV - 1).Location.DistanceToSquared(pt.Location) > Tolerance.SnapSquared)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsClosed(EnumUVCoordinate direction)
        {
            // The enum value is cast straight to Rhino's direction index; a null surface reports
            // not closed.
            return _surface?.IsClosed((int)direction) ?? false;
        }

        public NurbsSurface[] Split(EnumUVCoordinate direction, double uValue)
        {
            // Each piece is wrapped in a new instance without the transformation, and a piece that
            // is not a Rhino NurbsSurface becomes an instance with a null surface.
            var arrSurface = _surface.Split((int)direction, uValue);
            var arrResultingSurface = new NurbsSurface[arrSurface.Length];
            for (int i = 0; i < arrSurface.Length; i++)
            {
                arrResultingSurface[i] = new NurbsSurface(arrSurface[i] as RhinoNurbsSurface);
            }
            return arrResultingSurface;
        }

        public double[] GetDiscontinuousValues(EnumUVCoordinate direction)
        {
            // Unlike IsClosed and Split, the direction index is mapped explicitly here: U gives 0
            // and any other value gives 1.
            int nDir = direction == EnumUVCoordinate.U ? 0 : 1;
            GetParameterRangeU(out double uMin, out double uMax);
            GetParameterRangeV(out double vMin, out double vMax);
            double dMin = direction == EnumUVCoordinate.U ? uMin : vMin;
            double dMax = direction == EnumUVCoordinate.U ? uMax : vMax;
            // The control point count in that direction limits how many C1 discontinuities are
            // collected.
            int nMax = direction == EnumUVCoordinate.U ? _surface.Points.CountU : _surface.Points.CountV;
            // The first search starts at the domain minimum, and each later search starts at the
            // previous discontinuity, so the values come out in increasing order.
            bool bExist = _surface.GetNextDiscontinuity(nDir, Continuity.C1_continuous, dMin, dMax, out double parameterG2);

            var arrResult = new double[nMax];
            int nCount = 0;
            if (bExist)
            {
                arrResult[nCount] = parameterG2;
                nCount++;
            }
            while (bExist && nCount < arrResult.Length)
            {
                bExist = _surface.GetNextDiscontinuity(nDir, Continuity.C1_continuous, arrResult[nCount - 1], dMax, out parameterG2);
                if (bExist)
                {
                    arrResult[nCount] = parameterG2;
                    nCount++;
                }
            }

            // The result is trimmed to the values found; a smooth surface gives an empty array.
            var arrTemp = new double[nCount];
            for (int i = 0; i < nCount; i++)
            {
                arrTemp[i] = arrResult[i];
            }
            return arrTemp;
        }
    }
}
