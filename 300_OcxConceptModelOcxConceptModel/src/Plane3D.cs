using OBBEBEX.One.Geometry;
using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Defines a plane surface.
    /// </summary>
    public class Plane3D : SurfaceBase
    {
        /// <summary>
        /// Defines the plane surface normal vector.
        /// This is defined with positive sense in the direction of the surface normal.
        /// </summary>
        public Vector3D Normal { get; set; }
        /// <summary>
        /// Defines the plane location in 3D-space.
        /// The global U, V and W lengths are the distances to the origin (in these directions).
        /// </summary>
        public Point3D Origin { get; set; }
        /// <summary>
        /// Sets the normal vector for extension of the unbounded plane.
        /// </summary>
        public Vector3D UDirection { get; set; }
        /// <summary>
        /// The related bounding geometry
        /// </summary>
        public LimitedBy LimitedBy { get; set; }
    }
}
