/*
 * Pairs a position with a surface normal. AddNormalToStiffener wraps both in a new entry and
 * appends it to the stiffener's SurfaceNormals.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.StructuralModel.Model
{

    public class SurfaceNormalEntry
    {
        public Point3D Position { get; set; }

        public Vector3D Normal { get; set; }

        public static void AddNormalToStiffener(Stiffener stiffener, Point3D position, Vector3D normal)
        {
            stiffener.SurfaceNormals.Add(new SurfaceNormalEntry() { Position = position, Normal = normal });
        }
    }
}
