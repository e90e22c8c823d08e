using OBBEBEX.One.Geometry;

namespace OBBEBEX.Commons.FEA.Model
{
    /// <summary>
    /// The position of a node.
    /// </summary>
    public class TopNode
    {
        public TopNode(Point3D point3D)
        {
            Point3D = point3D;
        }

        public Point3D Point3D { get; }
    }
}
