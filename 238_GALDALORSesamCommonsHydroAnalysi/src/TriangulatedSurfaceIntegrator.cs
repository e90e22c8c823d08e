using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis;

/// <summary>
/// Class integrating a field on a triangulated surface.
/// </summary>
/// <typeparam name="TInput">The input to the integration.</typeparam>
/// <typeparam name="TResult">The return value of the integration.</typeparam>
public abstract class TriangulatedSurfaceIntegrator<TInput, TResult> :
    ISurfaceIntegrator<TInput, TResult>
    where TResult : new()
{
    private readonly TriangularMesh3D mesh;

    /// <summary>
    /// Initializes the surface integrator.
    /// </summary>
    /// <param name="input">Current input distribution.</param>
    protected abstract void Initialize(TInput input);

    /// <summary>
    /// Integrates the field over the surface triangle. Each triangle has a local coordinate system defined such that
    /// p0 = (0, 0), p1 = (p1.X-p0.X, 0) and p2 = (p2.X-p0.X, p2.Y-p0.Y). This coordinate system is useful for deriving shape functions
    /// that can be integrated analytically. The point locations are of course available as well by using the mesh.
    /// </summary>
    /// <param name="integral">The integral instance.</param>
    /// <param name="p0">X, Y coordinates of the first vertex of the triangle (i.e. p0.Z is zero).</param>
    /// <param name="p1">X, Y coordinates of the second vertex of the triangle (i.e. p1.Z is zero).</param>
    /// <param name="p2">X, Y coordinates of the third vertex of the triangle (i.e. p2.Z is zero).</param>
    /// <param name="thickness0">The thickness at p0.</param>
    /// <param name="thickness1">The thickness at p1.</param>
    /// <param name="thickness2">The thickness at p2.</param>
    protected abstract void IntegrateTriangle(ref TResult integral,
        Point3D p0, Point3D p1, Point3D p2,
        double thickness0 = 0,
        double thickness1 = 0,
        double thickness2 = 0);

    /// <summary>
    /// Initializes a surface integrator.
    /// </summary>
    /// <param name="mesh">Mesh to integrate.</param>
    protected TriangulatedSurfaceIntegrator(TriangularMesh3D mesh)
    {
        // A mesh is required, because Integrate walks its triangles and points.
        if (mesh == null)
        {
            throw new ArgumentNullException(nameof(mesh));
        }

        this.mesh = mesh;
    }

    /// <summary>
    /// Integrates the surface.
    /// </summary>
    /// <param name="input">Input to integrate.</param>
    /// <returns>The integral.</returns>
    public TResult Integrate(TInput input)
    {
        TResult integral = new TResult();
        Initialize(input);
        // The first pass builds one local frame per triangle. The second pass integrates using
        // these frames.
        Plane2D[] localPlanes = new Plane2D[mesh.Triangles.Count];
        // Create a local coordinate system for each triangle
        for (int i = 0; i < mesh.Triangles.Count; i++)
        {
            Point3D p0 = mesh.Points[mesh.Triangles[i, 0]], p1 = mesh.Points[mesh.Triangles[i, 1]],
                p2 = mesh.Points[mesh.Triangles[i, 2]];
            Vector3D tensorX = p1 - p0;
            Vector3D inPlaneX = p2 - p0;
            // The local X axis runs along p0 to p1, and Y lies in the triangle plane perpendicular
            // to X. A degenerate triangle gives a zero normal.
            Vector3D normal = tensorX.Cross(inPlaneX);
            Vector3D tensorY = normal.Cross(tensorX);
            Point2D origin = new Point2D();
            localPlanes[i] = new Plane2D(origin, tensorX.ToUnitVector2DA(), tensorY.ToUnitVector2DA());
        }

        // Loop triangles and integrate
        for (int i = 0; i < mesh.Triangles.Count; i++)
        {
            // Vertices are mapped into the triangle's local frame. Thickness is looked up by the
            // point index of each vertex.
            IntegrateTriangle(ref integral,
                mesh.Points[mesh.Triangles[i, 0]].Transform(localPlanes[i].Inverse()),
                mesh.Points[mesh.Triangles[i, 1]].Transform(localPlanes[i].Inverse()),
                mesh.Points[mesh.Triangles[i, 2]].Transform(localPlanes[i].Inverse()),
                getThickness(mesh.Triangles[i, 0], mesh.TrianglesThickness),
                getThickness(mesh.Triangles[i, 1], mesh.TrianglesThickness),
                getThickness(mesh.Triangles[i, 2], mesh.TrianglesThickness));
        }

        return integral;
    }

    /// <summary>
    /// Without a thickness array every thickness is 0, the same as the parameter defaults. The
    /// array is indexed by point, not by triangle.
    /// </summary>
    private static double getThickness(int i, double[] thicknessArray)
    {
        if (thicknessArray == null)
            return 0;
        else
            return thicknessArray[i];
    }
}
