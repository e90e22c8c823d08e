// Stand-in for the native surface mesher wrapper (GALDALOR.Commons.GameshaWrapper), which can't be had. A plain
// stand-in that lets the geometry service run: the meshers make empty meshes, and the per-thread mesher set-up
// does nothing.
using System;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.RefGeometry;
using OBBEBEX.One.Geometry;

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

    /// <summary>Meshes a plane patch, or a patch given by its UV outline; the stand-in makes no triangles.</summary>
    public class MeshablePlanePatch : IDisposable
    {
        public MeshTriangles TriangleMesh { get; private set; }

        public void CreateMesh(SurfacePlanePatch planePatch)
        {
            planePatch.Mesh = new MeshTriangles(planePatch);
        }

        public void CreateMeshUV(List<Point3DS> points, SurfacePlanePatch internalBoundariesPatch, Vector3D normal, double maxLengthInterior)
        {
            TriangleMesh = new MeshTriangles(internalBoundariesPatch);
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
