// Stand-in for the OBBEBEX.One.Common mesh library: a triangle mesh (vertices and triangle
// corner indices) and the builder that joins meshes into one.
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Common
{
    public class Mesh
    {
        public Mesh(Point3D[] vertices, int[] elements)
        {
            Vertices = vertices;
            Elements = elements;
        }

        public Point3D[] Vertices { get; }

        /// <summary>
        /// Three vertex indices per triangle.
        /// </summary>
        public int[] Elements { get; }

        /// <summary>
        /// The mesh with its triangles turned so that they enclose a positive volume seen from the
        /// given point (all of them turned when the volume is negative).
        /// </summary>
        public Mesh EnsureCounterClockwise(Point3D inside, double tolerance, bool flip)
        {
            var volume = new TriangularMesh3D(Vertices, Elements).GetVolumeResult(inside).Volume;
            if (volume >= -tolerance && !flip)
                return this;
            var elements = new int[Elements.Length];
            for (var i = 0; i + 2 < Elements.Length; i += 3)
            {
                elements[i] = Elements[i];
                elements[i + 1] = Elements[i + 2];
                elements[i + 2] = Elements[i + 1];
            }
            return new Mesh(Vertices, elements);
        }
    }

    public class MeshBuilder
    {
        private readonly List<Point3D> vertices = new List<Point3D>();
        private readonly List<int> elements = new List<int>();

        public void AddItem(TriangularMesh3D mesh)
        {
            if (mesh == null)
                return;
            var offset = vertices.Count;
            vertices.AddRange(mesh.Positions);
            elements.AddRange(mesh.TriangleIndices.Select(i => i + offset));
        }

        public Mesh GetItem() => new Mesh(vertices.ToArray(), elements.ToArray());
    }
}
