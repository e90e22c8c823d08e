using System.Collections.Generic;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Collects line segments (two indices each) and hands them to a <see cref="LineGeometry"/>.
    /// </summary>
    public class LineGeometryBuilder
    {
        private readonly List<Point3D> positions = new List<Point3D>();
        private readonly List<int> lineIndices = new List<int>();

        /// <summary>
        /// Adds the segments joining each point to the next.
        /// </summary>
        public void AddPolyline(IList<Point3D> points)
        {
            int first = positions.Count;
            positions.AddRange(points);
            for (int i = 0; i + 1 < points.Count; i++)
            {
                lineIndices.Add(first + i);
                lineIndices.Add(first + i + 1);
            }
        }

        public LineGeometry ToLineGeometry(IGraphicsFactory factory)
        {
            var line = new LineGeometry(factory);
            line.VertexBuffer = new VertexBuffer(factory) { Positions = positions };
            line.LineIndices = new IndexBuffer(factory) { Indices = lineIndices };
            return line;
        }
    }
}
