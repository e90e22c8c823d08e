/*
 * Describes an unbounded plane by origin and normal, and turns a finite square patch of it into a
 * rational Rhino NURBS surface. MaxBoundingBoxPoint and MinBoundingBoxPoint must be assigned
 * before TransformToNurbs, which sizes the patch from the distance between them.
 */
using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry.Model.OcxSurfaces
{
   /// <summary>
    /// source : https://ocx.standard.no/#/documents/EIGqjQZe_USCf8L6v0NSa?version=WIPm7KPbh30jErXqDXyqb1 => Clause 8.6
    /// </summary>
    public class OcxPlane3D : NurbsConvertible
    {
        public OBBEBEX.One.Geometry.Point3D MaxBoundingBoxPoint { get; set; }

        public OBBEBEX.One.Geometry.Point3D MinBoundingBoxPoint { get; set; }

        public OcxPlane3D(OBBEBEX.One.Geometry.Vector3D normal, OBBEBEX.One.Geometry.Point3D origin)
        {
            Normal = normal;
            Origin = origin;
        }

        private OBBEBEX.One.Geometry.Vector3D Normal { get; }

        private OBBEBEX.One.Geometry.Point3D Origin { get; }

        public override void TransformToNurbs()
        {
            var planeOrigin = new Rhino.Geometry.Point3d { X = Origin.X, Y = Origin.Y, Z = Origin.Z };
            var normalInRhino = new Rhino.Geometry.Vector3d { X = Normal.X, Y = Normal.Y, Z = Normal.Z };
            Rhino.Geometry.Plane plane = new Rhino.Geometry.Plane(planeOrigin, normalInRhino);

            const double maxSize = 200.0;//in meters
            // Half the side length is the bounding box diagonal but at least 200 m, centred on
            // Origin. For example, a 150 m diagonal gives a 400 m square and a 500 m diagonal
            // gives a 1000 m square.
            var planeMaxFractionSize = Math.Max(maxSize, MaxBoundingBoxPoint.DistanceTo(MinBoundingBoxPoint));
            var interval = new Rhino.Geometry.Interval(-planeMaxFractionSize, planeMaxFractionSize);
            var planeSurface = new Rhino.Geometry.PlaneSurface(plane, interval, interval);

            Rhino.Geometry.NurbsSurface nurbsSurface = planeSurface.ToNurbsSurface();

            nurbsSurface.MakeRational();
            NurbsSurface = nurbsSurface;

            SetControlPointsAndWeights();
        }
    }
}
