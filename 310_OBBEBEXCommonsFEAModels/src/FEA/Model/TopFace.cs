using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.Commons.FEA.Model
{
    /// <summary>
    /// The face of an element, and the concept surface it is linked to once a surface is made for it.
    /// </summary>
    public class TopFace
    {
        public TopFace(Element element)
        {
            Element = element;
        }

        public Element Element { get; }

        /// <summary>The surface concept made for this face; null while none is.</summary>
        public object SurfaceConcept { get; set; }

        /// <summary>
        /// The unit normal by the right-hand rule over the node order (Newell's sum, so a warped quad
        /// gives its mean normal).
        /// </summary>
        public Vector3D GetNormal()
        {
            double x = 0, y = 0, z = 0;
            var nodes = Element.Nodes;
            for (int i = 0; i < nodes.Count; i++)
            {
                var a = nodes[i].TopNode.Point3D;
                var b = nodes[(i + 1) % nodes.Count].TopNode.Point3D;
                x += (a.Y - b.Y) * (a.Z + b.Z);
                y += (a.Z - b.Z) * (a.X + b.X);
                z += (a.X - b.X) * (a.Y + b.Y);
            }
            return new Vector3D(x, y, z).Normalized();
        }

        public BoundingBox GetBoundingBox()
        {
            return new BoundingBox(Element.Nodes.Select(n => n.TopNode.Point3D));
        }
    }
}
