/*
 * Presents a curve drawn in a trimmed patch's parameter plane as a 3D curve: each t is evaluated
 * on the UV curve, and its X and Y are passed to the patch as u and v. Create must run first,
 * since it sets the patch, the curve and the t span that the other methods default to. Plane
 * intersections and the bounding box both work by evaluating sampled points.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;



namespace GALDALOR.Commons.SurfaceGeometry
{
    public class NurbsPatchCurve : CurveGeometry
    {
        public SurfaceTrimmedPatch SurfacePatch { get; private set; }

        public CurveUV NurbsCurveUV { get; private set; }

        public void Create(SurfaceTrimmedPatch patch, CurveUV curve)
        {
            SurfacePatch = patch;
            NurbsCurveUV = curve;
            NurbsCurveUV.GetSpanT(out tStart, out tEnd);
            // Length is the parameter span, not the arc length. Example: a span from 0.2 to 1.0
            // gives 0.8.
            Length = tEnd - tStart;
        }

        public override bool IsStraight()
        {
            return false;
        }

        public override Point3D GetPoint3D(double t)
        {
            Point3D point = NurbsCurveUV.PointAt(t);
            return SurfacePatch.GetPoint3D(point.X, point.Y);
        }

        public Vector3D GetSurfaceNormal(double t)
        {
            Point3D point = NurbsCurveUV.PointAt(t);
            return SurfacePatch.GetNormal(point.X, point.Y);
        }

        public override Vector3D GetDirectionVector(double t)
        {
            return new Vector3D();
        }

        public override bool IntersectPlane(EnumIntersectPlane plane, double value, double tLow, double tHigh, out double t)
        {
            // Solves for t where the chosen coordinate of the 3D point minus value is zero, within
            // Tolerance.Intersect.
            return IntersectHelper.FindRoot((t) => { var p = GetPoint3D(t); return p.GetCoordinate(plane.ToEnumCoordinate()) - value; }, tLow, tHigh, Tolerance.Intersect, out t);
        }

        public override bool IntersectPlane(EnumIntersectPlane plane, double value, out double t)
        {
            return IntersectPlane(plane, value, tStart, tEnd, out t);

        }


        public override bool IntersectPlane(EnumIntersectPlane plane, double value, double tLow, double tHigh, out List<double> tValues)
        {
            tValues = [];

            // Splits the range into 20 equal pieces and asks for one root in each, so at most 20
            // values come back and two roots inside one piece yield at most one. Example: tLow 0
            // and tHigh 2 give pieces of 0.1.
            int numberOfSegments = 20;
            double deltaT = (tHigh - tLow) / numberOfSegments;
            for (int i = 0; i < numberOfSegments; i++)
            {
                double tLow1 = tLow + i * deltaT;
                if (IntersectHelper.FindRoot((t) =>
                    {
                        Point3D p = GetPoint3D(t);
                        return p.GetCoordinate(plane.ToEnumCoordinate()) - value;
                    }, tLow1, tLow1 + deltaT, Tolerance.Intersect, out double t))
                {
                    tValues.Add(t);
                }
            }
            return tValues.Count > 0;
        }

        public override bool IntersectPlane(EnumIntersectPlane plane, double value, out List<double> tValues)
        {
            return IntersectPlane(plane, value, tStart, tEnd, out tValues);
        }

        /// <summary>
        /// Box around points sampled at 20 equal steps of t, as IntersectPlane samples the curve.
        /// </summary>
        public override BoundingBox GetBoundingBox()
        {
            int numberOfSegments = 20;
            var points = new List<Point3D>();
            for (int i = 0; i <= numberOfSegments; i++)
            {
                points.Add(GetPoint3D(tStart + i * (tEnd - tStart) / numberOfSegments));
            }
            return new BoundingBox(points);
        }
    }
}
