/*
 * Sums a shell element's area and its area-weighted unit normal over a fan of triangles. The
 * triangles are built from the global coordinates of the corner nodes. Both properties rebuild the
 * fan on every read.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.TSCF
{
    /// <summary>
    /// Shell element. Area and normal come from a fan of triangles over the corner nodes; second order
    /// elements (6 or 8 nodes) have their corner nodes at every second position.
    /// </summary>
    public class Shell : Element
    {
        public Shell(int id, List<Node> nodes) : base(id, nodes)
        {
        }

        public double Area
        {
            get
            {
                double area = 0.0;
                foreach (Triangle triangle in Triangles())
                {
                    area += triangle.Area;
                }
                return area;
            }
        }

        public Vector Normal
        {
            get
            {
                Vector normal = new Vector();
                foreach (Triangle triangle in Triangles())
                {
                    Vector n = new Vector(triangle.Normal);
                    n.scale(triangle.Area);
                    normal.add(n);
                }
                normal.unit();
                return normal;
            }
        }

        private List<Triangle> Triangles()
        {
            // With 6 or more nodes, every second node is a corner, so 8 nodes give corners 0, 2, 4
            // and 6. With 3 or 4 nodes, every node is a corner.
            int step = Nodes.Count >= 6 ? 2 : 1;
            List<Vector> corners = new List<Vector>();
            for (int i = 0; i < Nodes.Count; i += step)
            {
                corners.Add(Nodes[i].Gcoord);
            }
            List<Triangle> triangles = new List<Triangle>();
            // Every triangle shares corner 0, so four corners give (0,1,2) and (0,2,3). Fewer than
            // three corners give no triangles, and Area is then 0.
            for (int i = 1; i < corners.Count - 1; i++)
            {
                triangles.Add(new Triangle(corners[0], corners[i], corners[i + 1]));
            }
            return triangles;
        }
    }
}
