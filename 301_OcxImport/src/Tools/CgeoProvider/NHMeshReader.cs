/*
 * Accumulates triangle meshes from several sources into one OcxShell, appending vertices and
 * shifting each incoming triangle's indices by the number of vertices the shell already held. Each
 * Read overload first makes sure the shell's lists exist, then validates its input and returns
 * silently on rejection, so repeated reads build a single combined mesh. Incoming points are
 * stored as newly constructed Point3D values.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace OcxImport.Tools.CgeoProvider;

public class NHMeshReader
{
    public NHMeshReader(OcxShell shellGeometry)
    {
        ShellGeometry = shellGeometry;
    }

    public OcxShell ShellGeometry { get; }

    private static bool ValidateInput(MeshTriangles mesh)
    {
        // Rejects empty inputs and meshes whose highest triangle index is not the last vertex:
        // with 4 vertices some triangle must reference index 3, so a mesh using only 0 to 2 is
        // rejected.
        if (mesh.Triangles?.Count == 0
            || mesh.VertexList?.Count == 0
            || GetLargestVertexIndex(mesh.Triangles) != mesh.VertexList.Count - 1)
        {
            return false;
        }

        return true;
    }

    private static int GetLargestVertexIndex(IEnumerable<SurfaceTriangle> triangles)
    {
        return (from t in triangles select System.Math.Max(System.Math.Max(t.V0, t.V1), t.V2)).ToList().Max();
    }

    public void Read(MeshTriangles geometryMesh)
    {
        InitializeGeometry();

        if (geometryMesh == null || !ValidateInput(geometryMesh))
        {
            return;
        }

        var vertices = geometryMesh.VertexList;
        var triangles = geometryMesh.Triangles;

        // Taken before the new vertices are added: if the shell already has 10 vertices, triangle
        // (0, 1, 2) is stored as (10, 11, 12).
        var indexOffset = ShellGeometry.Vertices.Count;

        SetTriangleVertexes(vertices);
        foreach (var triangle in triangles)
        {
            ShellGeometry.Indices.Add(triangle.V0 + indexOffset);
            ShellGeometry.Indices.Add(triangle.V1 + indexOffset);
            ShellGeometry.Indices.Add(triangle.V2 + indexOffset);
        }
    }

    public void Read(MeshUV geometryMesh)
    {
        InitializeGeometry();
        if (geometryMesh == null)
        {
            return;
        }

        // The UV mesh is triangulated here; its index array is offset as a whole and is not
        // validated.
        TriangularMesh3D mesh = geometryMesh.GetTriangularMesh();
        Point3D[] vertices = mesh.Positions;
        int[] indexes = mesh.TriangleIndices;

        var indexOffset = ShellGeometry.Vertices.Count;

        SetTriangleVertexes(vertices);
        ShellGeometry.Indices.AddRange(indexes.Select(x => x + indexOffset));
    }

    private void InitializeGeometry()
    {
        if (ShellGeometry.Vertices == null)
        {
            ShellGeometry.Vertices = new List<Point3D>();
        }

        if (ShellGeometry.Indices == null)
        {
            ShellGeometry.Indices = new List<int>();
        }
    }

    public void Read(List<Point3D> vertices, List<Vector3D> normals, List<int> indexes)
    {
        // Runs before validation, so even rejected input leaves the shell with empty, non-null
        // lists.
        InitializeGeometry();
        if (!ValidateInput(vertices, normals, indexes))
        {
            return;
        }

        InitializeGeometry();
        // Indices must be set before vertices because SetTriangleIndexes reads the current vertex
        // count as its offset; swapping the calls would point the indices past the new vertices.
        SetTriangleIndexes(indexes);
        SetTriangleVertexes(vertices);
    }

    private void SetTriangleVertexes(IEnumerable<Point3D> vertices)
    {
        ShellGeometry.Vertices.AddRange(vertices.Select(ToPoint3D));
    }

    private void SetTriangleVertexes(IEnumerable<Point3DS> vertices)
    {
        ShellGeometry.Vertices.AddRange(vertices.Select(ToPoint3D));
    }

    private static Point3D ToPoint3D(Point3DS point)
    {
        return new Point3D(point.X, point.Y, point.Z);
    }

    private static Point3D ToPoint3D(Point3D point)
    {
        return new Point3D(point.X, point.Y, point.Z);
    }

    private void SetTriangleIndexes(IReadOnlyList<int> indexes)
    {
        var indexOffset = ShellGeometry.Vertices.Count;
        // Integer division drops a trailing partial triangle, though validation already requires
        // the count to be a multiple of three.
        for (var i = 0; i < indexes.Count / 3; i++)
        {
            var index = i * 3;
            ShellGeometry.Indices.Add(indexes[index] + indexOffset);
            ShellGeometry.Indices.Add(indexes[index + 1] + indexOffset);
            ShellGeometry.Indices.Add(indexes[index + 2] + indexOffset);
        }
    }

    private static bool ValidateInput(List<Point3D> triangles, List<Vector3D> normals, IReadOnlyCollection<int> indexes)
    {
        // Normals are accepted but not checked. Input passes only when both lists are non-empty,
        // indices come in whole triangles and the largest index equals the last vertex, e.g. 6
        // indices over 4 points must include 3.
        if (triangles == null || triangles.Count == 0
                              || indexes == null || indexes.Count == 0
                              || indexes.Count % 3 != 0)
        {
            return false;
        }

        var vertexIndexes = indexes;
        if (vertexIndexes.Max() != triangles.Count - 1)
        {
            return false;
        }

        return true;
    }
}
