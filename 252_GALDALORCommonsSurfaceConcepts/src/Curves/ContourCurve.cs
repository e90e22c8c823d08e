/*
 * Stores a curve as a list of point segments, where consecutive segments share an end point. The
 * curve can be converted to a flat point list or to a Curve. Set must run before the other
 * methods, because Segments is null until then.
 */
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Curves
{
    public class ContourCurve
    {
        public List<ContourCurveSegment> Segments { get; private set; }

        /// <summary>
        /// Each inner list becomes one segment holding its own copy of the points.
        /// </summary>
        public void Set(List<List<Point3D>> points)
        {
            Segments = new List<ContourCurveSegment>();

            foreach (List<Point3D> p in points)
            {
                ContourCurveSegment ccs = new ContourCurveSegment();
                ccs.Set(p);

                Segments.Add(ccs);
            }
        }

        public List<Point3D> GetPoints()
        {
            List<Point3D> points = new List<Point3D>();

            if (Segments.Count == 0)
            {
                return points;
            }

            // The first segment contributes all of its points.
            if (Segments[0].Points.Count > 0)
            {
                points.AddRange(Segments[0].Points);
            }

            // Later segments skip index 0, which repeats the previous segment's last point:
            // segments [A,B] and [B,C] give [A,B,C].
            for (int i = 1; i < Segments.Count; ++i)
            {
                for (int j = 1; j < Segments[i].Points.Count; ++j)
                {
                    points.Add(Segments[i].Points[j]);
                }
            }

            return points;
        }

        public Curve CreateCurveFromContour()
        {
            if (Segments.Count == 0)
            {
                return new Curve();
            }

            // Points keep their given order, because sorting is switched off.
            Curve curve = new Curve() { DoSortCurvePoints = false, ProjectionPlane = EnumProjection.XYZ, CurvePlane = EnumProjection.XYZ};

            for (int i = 0; i < Segments.Count; ++i)
            {
                // Comparing squared distances avoids a square root; a two-point segment shorter
                // than Tolerance.Intersect is dropped.
                if (Segments[i].Points.Count == 2 && Segments[i].Points[0].DistanceToSquared(Segments[i].Points[1]) < Tolerance.Intersect * Tolerance.Intersect)
                {
                    // this is a single point segment, skip it
                    continue;
                }

                // Only segment 0 contributes its start point; every later segment starts at its
                // second point for the same shared-endpoint reason as in GetPoints.
                if (i == 0)
                {
                    curve.AddCurvePoint(new CurvePoint(Segments[i].Points[0]) { AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free });
                }

                for (int j = 1; j < Segments[i].Points.Count; ++j)
                {
                    // Segment end points get Free angle codes and interior points get Slave codes:
                    // for [A,B,C], B is Slave and C is Free.
                    if (j == Segments[i].Points.Count - 1)
                    {
                        curve.AddCurvePoint(new CurvePoint(Segments[i].Points[j]) { AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free });
                    }

                    else
                    {
                        curve.AddCurvePoint(new CurvePoint(Segments[i].Points[j]) { AngleInCode = EnumAngleCode.Slave, AngleOutCode = EnumAngleCode.Slave });
                    }
                }
            }

            curve.CreateCurveSegments();
            
            // An invalid result is replaced by an empty Curve, so callers never receive null from
            // this method.
            if (curve.IsValid())
            {
                return curve;
            }

            return new Curve();
        }
    }
}
