/*
 * Stores a camera's position, up and look directions and field of view as plain settable
 * properties, with no checks.
 */
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    public class PerspectiveCamera
    {
        public Point3D Position { get; set; }
        public Vector3D UpDirection { get; set; }
        public Vector3D LookDirection { get; set; }

        public double FieldOfView { get; set; }
    }
}
