// Stand-in for the CGEO model and writer of OBBEBEX.One.Graphics.C3 (triangulated parts for a results viewer): the parts'
// vertices, primitives and colours written to a little-endian binary file.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace OBBEBEX.One.Graphics.C3
{
    public class CgeoModel
    {
        public List<CgeoPart> Parts { get; } = new List<CgeoPart>();
    }

    public class CgeoPart
    {
        /// <summary>3 for triangles, 2 for lines.</summary>
        public int VerticesPerPrimitive { get; set; }

        public Color Color { get; set; }

        /// <summary>x, y, z of each vertex in turn.</summary>
        public List<float> Vertices { get; } = new List<float>();

        public List<int> Indices { get; } = new List<int>();
    }

    public class CgeoWriter
    {
        private readonly int _version;

        public CgeoWriter(int version)
        {
            _version = version;
        }

        /// <summary>
        /// "CGEO", the version and the part count, then per part: vertices per primitive, ARGB colour, the vertex
        /// coordinates and the indices, each list led by its count.
        /// </summary>
        public void WriteFile(Stream stream, CgeoModel model)
        {
            using (var writer = new BinaryWriter(stream, Encoding.ASCII, true))
            {
                writer.Write(Encoding.ASCII.GetBytes("CGEO"));
                writer.Write(_version);
                writer.Write(model.Parts.Count);
                foreach (var part in model.Parts)
                {
                    writer.Write(part.VerticesPerPrimitive);
                    writer.Write(part.Color.ToArgb());
                    writer.Write(part.Vertices.Count);
                    part.Vertices.ForEach(writer.Write);
                    writer.Write(part.Indices.Count);
                    part.Indices.ForEach(writer.Write);
                }
            }
        }
    }
}
