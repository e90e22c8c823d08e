/*
 * Describes a cone or truncated cone by the centres of its two end circles and their radii, and
 * turns it into a rational Rhino NURBS surface. The construction plane sits at the tip centre with
 * its normal pointing toward Origin, so Origin lies at distance height along that normal.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model.OcxSurfaces
{
   /// <summary>
    /// source : https://ocx.standard.no/#/documents/EIGqjQZe_USCf8L6v0NSa?version=WIPm7KPbh30jErXqDXyqb1 => Clause 8.6
    /// </summary>
    public class OcxCone3D : NurbsConvertible
    {
        public OcxCone3D(OBBEBEX.One.Geometry.Point3D origin, OBBEBEX.One.Geometry.Point3D tip, double tipRadiusInMeters, double baseRadiusInMeters)
        {
            Origin = origin;
            Tip = tip;
            TipRadiusInMeters = tipRadiusInMeters;
            BaseRadiusInMeters = baseRadiusInMeters;
        }

        private OBBEBEX.One.Geometry.Point3D Origin { get; }

        private OBBEBEX.One.Geometry.Point3D Tip { get; }

        private double TipRadiusInMeters { get; }

        private double BaseRadiusInMeters { get; }

        public override void TransformToNurbs()
        {
            var centerOfTipInRhino = new Rhino.Geometry.Point3d { X = Tip.X, Y = Tip.Y, Z = Tip.Z };
            // Origin minus Tip, normalized, makes the plane's normal run from the tip circle
            // toward the base circle.
            OBBEBEX.One.Geometry.Vector3D normalizedDirection = (Origin - Tip).Normalized();
            var normalizedDirectionInRhino = new Rhino.Geometry.Vector3d
            {
                X = normalizedDirection.X,
                Y = normalizedDirection.Y,
                Z = normalizedDirection.Z
            };
            Rhino.Geometry.Plane connePlane = new Rhino.Geometry.Plane(centerOfTipInRhino, normalizedDirectionInRhino);

            double height = Origin.DistanceTo(Tip);

            // Rhino's Cone runs from the base radius down to a point apex; when TipRadiusInMeters
            // is not zero, a ruled surface between the tip and base circles is used instead.
            var cone = new Rhino.Geometry.Cone(connePlane, height, BaseRadiusInMeters);
            Rhino.Geometry.NurbsSurface nurbsSurface = cone.ToNurbsSurface();
            // With a non-zero tip radius the cone surface built above is replaced by a ruled
            // surface. Its tip circle lies in the plane at Tip, and its base circle lies in a copy
            // of that plane moved height along the normal, which puts it at Origin.
            if (TipRadiusInMeters != 0)
            {
                // Plane is a value type, so moving basePlane's origin leaves connePlane unchanged.
                Rhino.Geometry.Plane basePlane = connePlane;
                basePlane.Origin = connePlane.PointAt(0, 0, height);
                nurbsSurface = Rhino.Geometry.NurbsSurface.CreateRuledSurface(
                    new Rhino.Geometry.Circle(connePlane, TipRadiusInMeters).ToNurbsCurve(),
                    new Rhino.Geometry.Circle(basePlane, BaseRadiusInMeters).ToNurbsCurve());
            }
            // MakeRational gives every control point an explicit weight, which
            // SetControlPointsAndWeights then reads.
            nurbsSurface.MakeRational();
            NurbsSurface = nurbsSurface;

            SetControlPointsAndWeights();
        }
    }
}
