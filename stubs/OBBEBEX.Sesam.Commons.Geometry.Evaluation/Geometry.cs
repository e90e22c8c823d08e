// Stand-in for the triangulation library (a Triangle.NET variant) that HydroD's compartment content drawing calls:
// points, contours and polygons, and the triangles of a polygon. Triangulate hands the polygon to the
// TriangleTessellator stand-in (ear clipping, holes bridged to the outline) and gives back triangles of the
// vertices it was given.
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.Sesam.Commons.Geometry.Evaluation.Topology;
using TT = TriangleTessellator;

namespace OBBEBEX.Sesam.Commons.Geometry.Evaluation.Geometry
{
    public class Point
    {
        public double x;

        public double y;

        public Point()
        {
        }

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double X { get { return x; } set { x = value; } }

        public double Y { get { return y; } set { y = value; } }

        public int Label { get; set; }
    }

    public class Vertex : Point
    {
        public Vertex()
        {
        }

        public Vertex(double x, double y)
            : base(x, y)
        {
        }
    }

    public class Contour
    {
        public Contour(IEnumerable<Vertex> points)
        {
            Points = points.ToList();
        }

        public List<Vertex> Points { get; }

        /// <summary>
        /// Whether the point lies inside the closed polygon (crossing count of a ray along +x).
        /// </summary>
        public static bool IsPointInPolygon(Point point, List<Vertex> poly)
        {
            var inside = false;
            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                if ((poly[i].y > point.y) != (poly[j].y > point.y)
                    && point.x < (poly[j].x - poly[i].x) * (point.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }
    }

    public class Polygon
    {
        private readonly List<Contour> outlines = new List<Contour>();
        private readonly List<Contour> holes = new List<Contour>();

        public void Add(Contour contour, bool hole = false)
        {
            (hole ? holes : outlines).Add(contour);
        }

        /// <summary>
        /// The triangles of the polygon (its first outline less its holes), over the vertices of its contours.
        /// </summary>
        public IMesh Triangulate()
        {
            var original = new Dictionary<TT.Geometry.Vertex, Vertex>();
            TT.Geometry.Contour Convert(Contour contour)
            {
                return new TT.Geometry.Contour(contour.Points.Select(v =>
                {
                    var copy = new TT.Geometry.Vertex(v.x, v.y);
                    original[copy] = v;
                    return copy;
                }));
            }

            var polygon = new TT.Geometry.Polygon();
            outlines.ForEach(c => polygon.Add(Convert(c)));
            holes.ForEach(c => polygon.Add(Convert(c), true));
            var mesh = polygon.Triangulate(null);
            var vertices = mesh.Vertices.ToList();
            var result = new Mesh();
            foreach (var triangle in mesh.Triangles)
            {
                result.Triangles.Add(new Triangle(Enumerable.Range(0, 3).Select(i => original[vertices[triangle.GetVertexID(i)]]).ToArray()));
            }

            return result;
        }

        private sealed class Mesh : IMesh
        {
            public ICollection<Triangle> Triangles { get; } = new List<Triangle>();
        }
    }
}

namespace OBBEBEX.Sesam.Commons.Geometry.Evaluation.Topology
{
    using OBBEBEX.Sesam.Commons.Geometry.Evaluation.Geometry;

    public class Triangle
    {
        private readonly Vertex[] vertices;

        internal Triangle(Vertex[] vertices)
        {
            this.vertices = vertices;
        }

        public IEnumerable<Vertex> Vertices => vertices;

        public Vertex GetVertex(int index)
        {
            return vertices[index];
        }
    }
}

namespace OBBEBEX.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.Sesam.Commons.Geometry.Evaluation.Topology;

    public interface IMesh
    {
        ICollection<Triangle> Triangles { get; }
    }
}
