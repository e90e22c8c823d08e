/*
 * Integrates the projected area of a single mesh. It hands that mesh to the base class with an
 * identity transform, so the mesh positions are used as given.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using System;

    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;

    public class ProjectedAreaIntegrator : ProjectedAreaIntegratorBase
    {
        private readonly TriangularMesh3D mesh;

        public ProjectedAreaIntegrator(TriangularMesh3D mesh, int resolution) : base(resolution)
        {
            this.mesh = mesh;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void TraverseMeshes(Action<TriangularMesh3D, Matrix3D> action)
        {
            // This is called twice per Integrate, once to find the bounds and once to draw.
            action(mesh, Matrix3D.Identity);
        }
    }
}
