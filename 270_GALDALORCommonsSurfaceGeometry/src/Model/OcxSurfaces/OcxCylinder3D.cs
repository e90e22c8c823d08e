/*
 * Describes a cylinder by base centre, axis, radius, height and a rotation about the axis, and
 * turns it into a rational Rhino NURBS surface. CalculateRotationStartAngle gives, in radians, how
 * far a trim curve origin lies around the axis from the X axis that Rhino picks for a plane with
 * that normal. That is the kind of value RotationFromXAxis holds.
 */
using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model.OcxSurfaces
{
   /// <summary>
    /// source : https://ocx.standard.no/#/documents/EIGqjQZe_USCf8L6v0NSa?version=WIPm7KPbh30jErXqDXyqb1 => Clause 8.6
    /// </summary>
    public class OcxCylinder3D : NurbsConvertible
    {
        public OcxCylinder3D(OBBEBEX.One.Geometry.Point3D origin, OBBEBEX.One.Geometry.Vector3D axis, double radius,
            double height, double rotationFromXAxis)
        {
            Origin = origin;
            Axis = axis;
            Radius = radius;
            Height = height;
            RotationFromXAxis = rotationFromXAxis;
        }

        private OBBEBEX.One.Geometry.Vector3D Axis { get; }

        private OBBEBEX.One.Geometry.Point3D Origin { get; }

        private double Radius { get; }

        private double Height { get; }

        private double RotationFromXAxis { get; }

        public override void TransformToNurbs()
        {
            var centerOfCylinderInRhino = new Rhino.Geometry.Point3d { X = Origin.X, Y = Origin.Y, Z = Origin.Z };
            var normalOfCylinderInRhino = new Rhino.Geometry.Vector3d { X = Axis.X, Y = Axis.Y, Z = Axis.Z };
            Rhino.Geometry.Plane cylinderPlane = new Rhino.Geometry.Plane(centerOfCylinderInRhino, normalOfCylinderInRhino);
            // The base plane is turned about its own normal by RotationFromXAxis radians, which
            // moves the point where the circle, and so the surface, begins. A value of zero skips
            // the turn.
            if (RotationFromXAxis != 0)
            {
                cylinderPlane.Rotate(RotationFromXAxis, normalOfCylinderInRhino);
            }

            var circle = new Rhino.Geometry.Circle(cylinderPlane, Radius);
            var cylinder = new Rhino.Geometry.Cylinder(circle, Height);
            Rhino.Geometry.NurbsSurface nurbsSurface = cylinder.ToNurbsSurface();

            nurbsSurface.MakeRational();
            NurbsSurface = nurbsSurface;

            SetControlPointsAndWeights();
        }

        /// <summary>
        /// Works in the plane Rhino builds from origin and axis, the same plane TransformToNurbs
        /// starts from before it rotates.
        /// </summary>
        public static double CalculateRotationStartAngle(OBBEBEX.One.Geometry.Point3D trimCurveOrigin,
            OBBEBEX.One.Geometry.Point3D origin, OBBEBEX.One.Geometry.Vector3D axis)
        {
            double startAngle = 0d;
            
            var centerOfCylinderInRhino = new Rhino.Geometry.Point3d { X = origin.X, Y = origin.Y, Z = origin.Z };
            var normalOfCylinderInRhino = new Rhino.Geometry.Vector3d { X = axis.X, Y = axis.Y, Z = axis.Z };
            Rhino.Geometry.Plane cylinderPlane = new Rhino.Geometry.Plane(centerOfCylinderInRhino, normalOfCylinderInRhino);
            
            OBBEBEX.One.Geometry.Vector3D normalizedDistanceVector =
                new OBBEBEX.One.Geometry.Vector3D(origin.X - trimCurveOrigin.X, origin.Y - trimCurveOrigin.Y,
                    origin.Z - trimCurveOrigin.Z)
                    .Normalized();
            
            // The cross product is zero when the trim curve origin lies on the axis line through
            // origin, and then the start angle stays 0. Otherwise, crossing the result again with
            // the axis gives a direction perpendicular to the axis, in the plane that holds the
            // axis and the trim point. Its angle to the plane's X axis is converted from degrees
            // to radians.
            OBBEBEX.One.Geometry.Vector3D cp = OBBEBEX.One.Geometry.Vector3D.CrossProduct(normalizedDistanceVector, axis);
            if (cp != OBBEBEX.One.Geometry.Vector3D.Zero)
            {
                startAngle = Vector3D.AngleBetween(Vector3D.CrossProduct(cp.Normalized(), axis),
                    new OBBEBEX.One.Geometry.Vector3D(cylinderPlane.XAxis.X, cylinderPlane.XAxis.Y, cylinderPlane.XAxis.Z))
                    * Math.PI / 180;
            }

            return startAngle;
        }
    }
}
