/*
 * Describes a sphere by centre and radius in meters, and in TransformToNurbs turns it into a
 * rational Rhino NURBS surface whose data SetControlPointsAndWeights then copies.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model.OcxSurfaces
{
    /// <summary>
    /// source : https://ocx.standard.no/#/documents/EIGqjQZe_USCf8L6v0NSa?version=WIPm7KPbh30jErXqDXyqb1 => Clause 8.6
    /// </summary>
    public class OcxSphere3D : NurbsConvertible
    {
        public OcxSphere3D(OBBEBEX.One.Geometry.Point3D origin, double radiusInMeters)
        {
            Origin = origin;
            RadiusInMeters = radiusInMeters;
        }

        private OBBEBEX.One.Geometry.Point3D Origin { get; }

        private double RadiusInMeters { get; }

        public override void TransformToNurbs()
        {
            var centerOfSphereInRhino = new Rhino.Geometry.Point3d { X = Origin.X, Y = Origin.Y, Z = Origin.Z };
            var sphere = new Rhino.Geometry.Sphere(centerOfSphereInRhino, RadiusInMeters);
            Rhino.Geometry.NurbsSurface nurbsSurface = sphere.ToNurbsSurface();

            // MakeRational makes the weights explicit before they are copied.
            nurbsSurface.MakeRational();
            NurbsSurface = nurbsSurface;

            SetControlPointsAndWeights();
        }
    }
}
