/*
 * Turns the cylinder settings into two copies of one base curve, a bottom and a top, placed along
 * the axis, and then hands them to the inherited GenerateCurves. The base is either the given
 * BaseCurve, moved along a fixed X, Y or Z direction to MinValue and MaxValue, or a circle built
 * from Radius on the line from AxisP1 to AxisP2. GenerateCurves has to run again after the
 * settings change. ReGenerateCurves first clears the curve references, faces and edges. CreateCopy
 * transforms every setting and then rebuilds the copy in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// A cylinder: a base curve swept along an axis, from MinValue to MaxValue on that axis
    /// (MinValue null: from the base curve's own place). Without a base curve the base is a
    /// circle of Radius around the axis from AxisP1 to AxisP2, closed or a half circle. The
    /// surface is the ruled surface between the two end curves.
    /// </summary>
    [Serializable]
    public class CylinderSurface : ConnectionSurface
    {
        /// <summary>
        /// The circle gets this many plus one points, so a closed circle has a point every 45
        /// degrees and a half circle one every 22.5 degrees.
        /// </summary>
        private const int CirclePointCount = 8;

        public Curve BaseCurve { get; set; }
        public EnumIntersectPlane Axis { get; set; }
        public double? MinValue { get; set; }
        public double MaxValue { get; set; }
        public bool IsClosed { get; set; } = true;
        public double Radius { get; set; }
        public Point3DS AxisP1 { get; set; }
        public Point3DS AxisP2 { get; set; }

        public void SetBaseCurve(Curve curve)
        {
            BaseCurve = curve;
        }

        /// <summary>Builds the two end curves of the cylinder and the curves between them.</summary>
        public new void GenerateCurves()
        {
            Curve baseCurve;
            Vector3D direction;
            double from;
            double to;
            // A base curve needs at least two points to be used; with fewer, or with none, the
            // circle branch runs instead.
            if (BaseCurve != null && BaseCurve.CurvePoints.Count > 1)
            {
                baseCurve = BaseCurve;
                direction = AxisVector(Axis);
                // This is the axis coordinate of the base curve's first point. MinValue and
                // MaxValue are absolute coordinates on the axis, so both become offsets from here.
                // Example: a first point at z = 2 with MinValue 1 and MaxValue 5 gives from = -1
                // and to = 3, so the bottom lands at z = 1 and the top at z = 5.
                double baseValue = Vector3D.DotProduct((Vector3D)baseCurve.CurvePoints[0].Point3D, direction);
                // A null MinValue gives from = 0, which leaves the bottom at the base curve
                // itself.
                from = (MinValue ?? baseValue) - baseValue;
                to = MaxValue - baseValue;
            }
            else
            {
                // Here to is the axis length, so the top circle lands on AxisP2 while the bottom,
                // with from = 0, stays around AxisP1.
                direction = (Point3D)AxisP2 - (Point3D)AxisP1;
                to = direction.Length;
                // A zero radius or coincident axis points would give a degenerate circle. The
                // method returns before building anything, which leaves BaseCurve1 and BaseCurve2
                // as they were.
                if (Radius <= 0 || to <= 0)
                {
                    return;
                }
                // The vector is normalized after its length is taken, so the circle frame is
                // orthonormal and direction * to spans exactly from AxisP1 to AxisP2.
                direction.Normalize();
                baseCurve = CreateCircle(direction);
                from = 0;
            }
            // Both end curves are translated copies of the same base curve, so they have the same
            // points in the same order.
            BaseCurve1 = baseCurve.CreateCopy(Translation(direction * from), Name + "_Bottom");
            BaseCurve2 = baseCurve.CreateCopy(Translation(direction * to), Name + "_Top");
            // The end curves are hidden from graphics.
            BaseCurve1.IncludeInGraphics = false;
            BaseCurve2.IncludeInGraphics = false;
            // This runs only once both end curves are set, since the surface is built between
            // BaseCurve1 and BaseCurve2.
            base.GenerateCurves();
        }

        public new void ReGenerateCurves()
        {
            // Clearing first means the result holds only what this run of GenerateCurves builds.
            CurveReferences.Clear();
            Faces.Clear();
            Edges.Clear();
            GenerateCurves();
        }

        public override Surface CreateCopy(GeometryPart part, string name, TransformationInfo transInfo)
        {
            // MinValue and MaxValue are single coordinates on Axis, so they are transformed as
            // coordinates along that axis. AxisP1 and AxisP2 are transformed as points.
            var copy = new CylinderSurface
            {
                Name = name,
                DisplayName = DisplayName,
                GeometryPart = part,
                Axis = Axis,
                MinValue = MinValue.HasValue ? transInfo.TransformCoordinate(MinValue.Value, Axis) : null,
                MaxValue = transInfo.TransformCoordinate(MaxValue, Axis),
                IsClosed = IsClosed,
                Radius = Radius,
                AxisP1 = transInfo.TransformPoint(AxisP1),
                AxisP2 = transInfo.TransformPoint(AxisP2),
                BaseCurve = BaseCurve?.CreateCopy(transInfo),
                UseOneGeneratedCurvePerPointOnBaseCurve = UseOneGeneratedCurvePerPointOnBaseCurve,
            };
            // The copy is added to the part before its curves are generated; with a null part the
            // copy belongs to no part.
            part?.Surfaces.Add(copy);
            copy.FunctionType = FunctionType;
            // Outside is a direction, so it is transformed as a relative vector rather than as a
            // point.
            copy.Outside = transInfo.TransformRelativeVector(Outside);
            // The copy's curves are rebuilt from its transformed settings, and only after that is
            // its mesh prepared.
            copy.GenerateCurves();
            copy.PrepareSurfaceMesh();
            return copy;
        }

        private static Vector3D AxisVector(EnumIntersectPlane axis)
        {
            // Any axis value other than X and Y gives the Z direction.
            switch (axis)
            {
                case EnumIntersectPlane.X:
                    return new Vector3D(1, 0, 0);
                case EnumIntersectPlane.Y:
                    return new Vector3D(0, 1, 0);
                default:
                    return new Vector3D(0, 0, 1);
            }
        }

        /// <summary>
        /// This is a pure translation by the given vector; it moves the base curve to the bottom
        /// and to the top.
        /// </summary>
        private static TransformationInfo Translation(Vector3D vector)
        {
            return new TransformationInfo { Modification = EnumTransformationType.Translation, TransformationVector = (Vector3DS)vector };
        }

        /// <summary>A circle (or half circle) of Radius around the axis through AxisP1.</summary>
        private Curve CreateCircle(Vector3D axis)
        {
            // The result u is perpendicular to the axis. When the axis has a Z component of 0.9 or
            // more in size, its cross product with Z would be short and unstable, so X is used as
            // the reference instead.
            Vector3D u = Vector3D.CrossProduct(axis, Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            u.Normalize();
            // With a unit axis and a unit u perpendicular to it, v is also a unit vector, so u and
            // v span the circle's plane at equal scale.
            Vector3D v = Vector3D.CrossProduct(axis, u);
            // Sorting is off so that the points stay in the order of increasing angle in which
            // they are added.
            var circle = new Curve
            {
                Name = Name + "_BaseCurve",
                ProjectionPlane = EnumProjection.XYZ,
                CurvePlane = EnumProjection.XYZ,
                DoSortCurvePoints = false,
                IsAutoGenerated = true,
            };
            // A half circle runs from the u side through v to the -u side.
            double sweep = IsClosed ? 2 * Math.PI : Math.PI;
            for (int i = 0; i <= CirclePointCount; i++)
            {
                // Because i runs up to CirclePointCount inclusive, the last point of a closed
                // circle repeats the first at 2π and closes the loop.
                double angle = sweep * i / CirclePointCount;
                // Each point lies Radius away from AxisP1 in the plane of u and v.
                Point3D p = (Point3D)AxisP1 + (u * Math.Cos(angle) + v * Math.Sin(angle)) * Radius;
                circle.AddCurvePoint(new CurvePoint(p) { AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free });
            }
            // Segments are created only after all points are in place.
            circle.CreateCurveSegments();
            return circle;
        }
    }
}
