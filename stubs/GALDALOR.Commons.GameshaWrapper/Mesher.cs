// Stand-in for the native surface mesher wrapper (GALDALOR.Commons.GameshaWrapper), which can't be had. Plane patches
// and patches given by their UV outline are triangulated by the TriangleTessellator stand-in (the outline with its
// holes, in the plane of the patch); the NURBS meshers make empty meshes, and the per-thread mesher set-up does nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.RefGeometry;
using OBBEBEX.One.Geometry;
using TriangleTessellator.Geometry;
using TriangleTessellator.Meshing;
using Vertex = TriangleTessellator.Geometry.Vertex;

namespace GALDALOR.Commons.GameshaWrapper
{
    /// <summary>The mesher of one thread; the native one needs set-up on each thread that meshes.</summary>
    public class SurfaceMesher : IDisposable
    {
        public static void InitializeThread()
        {
        }

        public static void TerminateThread()
        {
        }

        public static void CheckAcisThread()
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Meshes a plane patch, or a patch given by its UV outline.</summary>
    public class MeshablePlanePatch : IDisposable
    {
        public MeshTriangles TriangleMesh { get; private set; }

        /// <summary>Fills the patch's mesh (keeping its wireframe) with triangles over the outline and holes, in 3D.</summary>
        public void CreateMesh(SurfacePlanePatch planePatch)
        {
            var mesh = planePatch.Mesh as MeshTriangles ?? new MeshTriangles(planePatch);
            mesh.VertexList.Clear();
            mesh.Normals.Clear();
            mesh.Triangles.Clear();
            planePatch.Mesh = mesh;
            var projection = planePatch.Projection2D;
            if (projection == null)
            {
                return;
            }

            var holes = planePatch.InternalBoundaries.Select(b =>
            {
                var points = new List<Point3DS>();
                SurfacePlanePatch.ExtractPointListFromCurve(b.Curve, points);
                return points;
            });
            Point3D ToLocal(Point3DS p) => projection.WorldToLocal.Transform((Point3D)p);
            var local = Triangulate(planePatch.PointList3D.Select(ToLocal), holes.Select(h => h.Select(ToLocal)), 0);
            foreach (var v in local.Vertices.OrderBy(v => v.ID))
            {
                mesh.VertexList.Add(projection.LocalToWorld.Transform(new Point3D(v.X, v.Y, 0)));
                mesh.Normals.Add(projection.Normal);
            }
            mesh.Triangles.AddRange(local.Triangles.Select(t => new SurfaceTriangle(t.GetVertexID(0), t.GetVertexID(1), t.GetVertexID(2))));
        }

        /// <summary>Triangles over an outline in UV (X = U, Y = V) with the UV holes of the patch; the vertices stay in UV.</summary>
        public void CreateMeshUV(List<Point3DS> points, SurfacePlanePatch internalBoundariesPatch, Vector3D normal, double maxLengthInterior)
        {
            TriangleMesh = new MeshTriangles(internalBoundariesPatch);
            if (points.Count < 3)
            {
                return;
            }

            var holes = internalBoundariesPatch.InternalBoundaries.Select(b =>
                b.Curve.Segments.SelectMany(s => s.SegmentUV.Points).Select(p => new Point3D(p.U, p.V, 0)));
            var uv = Triangulate(points.Select(p => new Point3D(p.X, p.Y, 0)), holes, maxLengthInterior * maxLengthInterior / 2);
            foreach (var v in uv.Vertices.OrderBy(v => v.ID))
            {
                TriangleMesh.VertexList.Add(new Point3D(v.X, v.Y, 0));
                TriangleMesh.Normals.Add((Vector3DS)normal);
            }
            TriangleMesh.Triangles.AddRange(uv.Triangles.Select(t => new SurfaceTriangle(t.GetVertexID(0), t.GetVertexID(1), t.GetVertexID(2))));
        }

        private static TriangleTessellator.Mesh Triangulate(IEnumerable<Point3D> outline, IEnumerable<IEnumerable<Point3D>> holes, double maximumArea)
        {
            var polygon = new Polygon();
            polygon.Add(new Contour(outline.Select(p => new Vertex(p.X, p.Y))));
            foreach (var hole in holes)
            {
                polygon.Add(new Contour(hole.Select(p => new Vertex(p.X, p.Y))), true);
            }
            return polygon.Triangulate(new ConstraintOptions(), new QualityOptions { MaximumArea = maximumArea });
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The mesh of a NURBS patch: points, normals and elements with 1-based node numbers.</summary>
    public class NurbsMesh
    {
        public List<Point3DS> Xyz { get; } = new List<Point3DS>();

        public List<Vector3DS> Normals { get; } = new List<Vector3DS>();

        public List<MeshElement> Elements { get; } = new List<MeshElement>();
    }

    public class MeshElement
    {
        public bool IsTriangle { get; set; }

        public int N0 { get; set; }

        public int N1 { get; set; }

        public int N2 { get; set; }
    }

    /// <summary>Meshes an untrimmed NURBS patch; the stand-in makes an empty mesh.</summary>
    public class MeshableNurbsPatch : IDisposable
    {
        public MeshableNurbsPatch(bool trimmed)
        {
        }

        public NurbsMesh TriangleMesh { get; private set; }

        public void Create(bool rational, int degreeU, int degreeV, double[] knotU, double[] knotV, double[][] weights, Point3DS[][] controlPoints)
        {
        }

        public void CreateMesh()
        {
            TriangleMesh = new NurbsMesh();
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Builds a trimmed NURBS patch from its surface and boundary loops; the stand-in builds none.</summary>
    public class TrimmedNurbsPatch : IDisposable
    {
        public TrimmedNurbsPatch(CreateSurfaceTrimmedPatch createPatch)
        {
        }

        public void Create(bool rational, int degreeU, int degreeV, double[] knotU, double[] knotV, double[][] weights, Point3DS[][] controlPoints)
        {
        }

        public void ProjectEdgeLoop(RefWire wire)
        {
        }

        public void CreateMesh()
        {
        }

        public void Dispose()
        {
        }
    }
}
