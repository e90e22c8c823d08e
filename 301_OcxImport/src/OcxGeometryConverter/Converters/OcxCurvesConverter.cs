/*
 * Turns exchange-file curves into point lists and curve concepts in global coordinates. Composite
 * curves are flattened into their segments, and each segment is sampled to points by its kind. The
 * points are moved by the item transformation when one is set, and segments left with fewer than
 * two points are dropped. Arcs and circles become nine points, lines and polylines keep their own
 * points, and NURBS give their control points. Curve concepts go into the override model when one
 * is given, otherwise into the converter's model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using OcxImport.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Converts the curves of the exchange file (lines, polylines, arcs, circles, NURBS, composite curves) into
    /// points and curve concepts in global coordinates.
    /// </summary>
    public class OcxCurvesConverter : DexConverterBase
    {
        /// <summary>
        /// Nine points make eight equal steps, 45 degrees each for a full circle, with the last
        /// point back on the first.
        /// </summary>
        private const int ArcPointCount = 9;

        public OcxCurvesConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory)
            : base(model, geometryService, vessel, factory)
        {
        }

        public OcxCurvesConverter(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory factory, GeometryPartConceptModel overrideModel)
            : base(model, geometryService, vessel, factory)
        {
            OverrideModel = overrideModel;
        }

        private GeometryPartConceptModel OverrideModel { get; }

        protected override void Validate()
        {
        }

        /// <summary>
        /// One point list per segment of the curves, in global coordinates.
        /// </summary>
        public IEnumerable<OcxCurvePoints> ConvertToGlobalCoordsContours(IEnumerable<OcxCurve> curves)
        {
            return (curves ?? Enumerable.Empty<OcxCurve>())
                .SelectMany(GetSegments)
                .Select(x => new OcxCurvePoints(GetPoints(x).Select(ToGlobal).ToList()))
                .Where(x => x.Points.Count > 1)
                .ToList();
        }

        /// <summary>
        /// One curve concept per segment of the curves, in global coordinates.
        /// </summary>
        public IEnumerable<CurveConcept> ConvertToGlobalCoords(IEnumerable<OcxCurve> curves)
        {
            var part = OverrideModel ?? Model;
            return ConvertToGlobalCoordsContours(curves).Select(x => CreateCurve(part, x.Points)).ToList();
        }

        public CurveConcept ConvertToGlobalCoords(OcxCurve curve, string name)
        {
            // Joins the points of all segments into one curve, so an end point shared by two
            // segments appears twice. Fewer than two points in total give null.
            var points = ConvertToGlobalCoordsContours(new[] { curve }).SelectMany(x => x.Points).ToList();
            return points.Count > 1 ? CreateCurve(OverrideModel ?? Model, points, name) : null;
        }

        private static CurveConcept CreateCurve(GeometryPartConceptModel part, List<Point3D> points, string name = null)
        {
            var curve = part.CreateCurveConcept(name ?? "OcxCurve");
            // Sorting is switched off so the points keep the order along the curve.
            curve.DoSortCurvePoints.Value = false;
            foreach (var point in points)
            {
                curve.CreateCurvePointConcept(point.X, point.Y, point.Z);
            }

            curve.BuildGeometry();
            return curve;
        }

        private Point3D ToGlobal(Point3D point)
        {
            return ItemTransformation.HasValue ? ItemTransformation.Value.Transform(point) : point;
        }

        private static IEnumerable<object> GetSegments(OcxCurve curve)
        {
            // Recurses into nested composite curves, so a composite inside a composite still
            // yields plain segments in order.
            return curve?.Segments?.Cast<object>().SelectMany(x => x is OcxCurve inner ? GetSegments(inner) : new[] { x }) ?? Enumerable.Empty<object>();
        }

        private static IEnumerable<Point3D> GetPoints(object segment)
        {
            switch (segment)
            {
                case Line3D line:
                    return line.Points3D ?? new List<Point3D>();
                case PolyLine3D polyLine:
                    return polyLine.Points3D ?? new List<Point3D>();
                case CircumArc3D arc:
                    return GetArcPoints(arc.Start, arc.Intermediate, arc.End, false);
                // Three positions define the circle. With fewer, the segment goes on to the later
                // cases.
                case CircumCircle3D circle when circle.Positions?.Count >= 3:
                    return GetArcPoints(circle.Positions[0], circle.Positions[1], circle.Positions[2], true);
                case Circle3D circle:
                    return GetCirclePoints(circle.Center, circle.Normal, circle.Diameter / 2);
                case Nurbs3D nurbs:
                    // Only the control points are used, so the result follows the control polygon,
                    // not the evaluated NURBS curve.
                    return nurbs.ControlPoints3D?.Select(x => x.Point) ?? Enumerable.Empty<Point3D>();
                default:
                    return Enumerable.Empty<Point3D>();
            }
        }

        /// <summary>
        /// Points along the circle through three points, from the first over the second to the third (or all
        /// round for a closed circle).
        /// </summary>
        private static IEnumerable<Point3D> GetArcPoints(Point3D start, Point3D intermediate, Point3D end, bool closed)
        {
            var a = start - intermediate;
            var b = end - intermediate;
            var normal = Vector3D.CrossProduct(a, b);
            // Collinear or coincident points define no circle, so only the start and end are
            // returned, as a straight chord.
            if (normal.Length < 1e-12)
                return new[] { start, end };

            // This is the circumcentre, measured from the intermediate point. For start (1,0,0),
            // intermediate (0,1,0) and end (-1,0,0): a is (1,-1,0), b is (-1,-1,0), the normal is
            // (0,0,-2), and the centre comes out at (0,0,0) with radius 1.
            var center = intermediate + (Vector3D.CrossProduct(normal, a) * b.LengthSquared + Vector3D.CrossProduct(b, normal) * a.LengthSquared) * (1 / (2 * normal.LengthSquared));
            var u = start - center;
            var radius = u.Length;
            u.Normalize();
            normal.Normalize();
            var v = Vector3D.CrossProduct(normal, u);
            double AngleOf(Point3D p)
            {
                var d = p - center;
                var angle = Math.Atan2(Vector3D.DotProduct(d, v), Vector3D.DotProduct(d, u));
                return angle < 0 ? angle + 2 * Math.PI : angle;
            }

            // The normal is taken so that the intermediate point comes between start and end.
            var sweep = closed ? 2 * Math.PI : AngleOf(end);
            // In that example u is (1,0,0) and v starts as (0,-1,0). The end lies at angle π but
            // the intermediate point at 3π/2, beyond it, so v flips to (0,1,0). The points then
            // run through (0,1,0) at the fifth sample.
            if (!closed && AngleOf(intermediate) > sweep)
            {
                normal = -normal;
                v = -v;
                sweep = AngleOf(end);
            }

            return Enumerable.Range(0, ArcPointCount).Select(i => center + (u * Math.Cos(sweep * i / (ArcPointCount - 1)) + v * Math.Sin(sweep * i / (ArcPointCount - 1))) * radius);
        }

        private static IEnumerable<Point3D> GetCirclePoints(Point3D center, Vector3D normal, double radius)
        {
            normal.Normalize();
            // The helper axis is X unless the normal lies close to X, where the cross product
            // would be tiny, so Y is used instead. The circle's first point lies along the
            // resulting u.
            var u = Vector3D.CrossProduct(normal, Math.Abs(normal.X) < 0.9 ? new Vector3D(1, 0, 0) : new Vector3D(0, 1, 0));
            u.Normalize();
            var v = Vector3D.CrossProduct(normal, u);
            return Enumerable.Range(0, ArcPointCount).Select(i => center + (u * Math.Cos(2 * Math.PI * i / (ArcPointCount - 1)) + v * Math.Sin(2 * Math.PI * i / (ArcPointCount - 1))) * radius);
        }
    }

    /// <summary>
    /// The points of one converted curve segment.
    /// </summary>
    public class OcxCurvePoints
    {
        public OcxCurvePoints(List<Point3D> points)
        {
            // The list is kept as given, not copied, and GetPoints hands out that same list.
            Points = points;
        }

        public List<Point3D> Points { get; }

        public IEnumerable<Point3D> GetPoints() => Points;
    }
}
