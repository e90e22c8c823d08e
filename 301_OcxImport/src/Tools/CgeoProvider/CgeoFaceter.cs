/*
 * Appends vertices and triangle or line indices straight into the lists of the CgeoPart it wraps,
 * so indices must refer to vertices of that same part. Coordinates are narrowed to float on the
 * way in.
 */
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics.C3;

namespace OcxImport.Tools.CgeoProvider
{
    public class CgeoFaceter
    {
        private CgeoPart part;

        public CgeoFaceter(CgeoPart part)
        {
            this.part = part;
        }

        /// <summary>
        /// Counts three floats per vertex, so 9 stored floats give 3 vertices.
        /// </summary>
        public int VertexCount => part.Vertices.Count / 3;

        public void AddVertex(Point3D point)
        {
            part.Vertices.AddRange(point.ToArray().Select(d => (float)d).ToList());
        }

        public void AddTriangle(int i1, int i2, int i3)
        {
            part.Indices.Add(i1);
            part.Indices.Add(i2);
            part.Indices.Add(i3);
        }

        public void AddQuad(int i1, int i2, int i3, int i4)
        {
            // Splits the quad along the i2–i4 diagonal. Both triangles follow the quad's own
            // cyclic order, so they keep its winding.
            AddTriangle(i1, i2, i4);
            AddTriangle(i4, i2, i3);
        }

        public void AddLine(int i1, int i2)
        {
            part.Indices.Add(i1);
            part.Indices.Add(i2);
        }
    }
}
