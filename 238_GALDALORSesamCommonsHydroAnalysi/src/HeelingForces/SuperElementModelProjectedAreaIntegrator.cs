/*
 * Projects a whole super-element model. For each super element it builds two triangle meshes, one
 * from its panels and one from the outer geometry of its beams. Each mesh is built once, cached by
 * super element, and passed to the base integrator with the shared Transform. Because Integrate
 * traverses twice per call and may run concurrently, the caches spare repeated mesh building.
 */
namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using OBBEBEX.One.Geometry;
    using GALDALOR.Sesam.Commons.ElementModel;
    using GALDALOR.Sesam.Commons.Geometry.Evaluation;

    public class SuperElementModelProjectedAreaIntegrator : ProjectedAreaIntegratorBase
    {
        private readonly SuperElementModel model;

        /// <summary>
        /// Both caches are guarded by the lock on panelMeshCache, and entries are never rebuilt, so
        /// later changes to a super element's elements are not picked up.
        /// </summary>
        private readonly Dictionary<SuperElement, TriangularMesh3D> panelMeshCache;

        private readonly Dictionary<SuperElement, TriangularMesh3D> beamMeshCache;
        private int pipeDivisions;
        /// <summary>
        /// This starts as identity and is applied to every mesh. Changing it between Integrate
        /// calls moves the whole model without rebuilding the cached meshes.
        /// </summary>
        private Matrix3D transform;

        public SuperElementModelProjectedAreaIntegrator(SuperElementModel model, int resolution) : base(resolution)
        {
            this.model = model;
            panelMeshCache = new Dictionary<SuperElement, TriangularMesh3D>();
            beamMeshCache = new Dictionary<SuperElement, TriangularMesh3D>();
            transform = Matrix3D.Identity;
        }

        public int PipeDivisions
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.pipeDivisions;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            private set => this.pipeDivisions = value;
        }

        public Matrix3D Transform
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => this.transform;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set => this.transform = value;
        }
   

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void TraverseMeshes(Action<TriangularMesh3D, Matrix3D> action)
        {
            foreach (var superElement in model.SuperElements.Values)
            {
                TriangularMesh3D panels, beams;
                // A single lock covers the check and the insert for both caches, so two threads
                // cannot build the same super element twice.
                lock (panelMeshCache)
                {
                    if (!panelMeshCache.TryGetValue(superElement, out panels))
                    {
                        panels = new TriangularMesh3D(superElement.NodeCoordinates, superElement.Elements.OfType<Panel>().SelectMany(p => p.GetTriangles(0)));
                        panelMeshCache.Add(superElement, panels);
                    }

                    if (!beamMeshCache.TryGetValue(superElement, out beams))
                    {
                        var builder = new TriangularMesh3DBuilder();
                        foreach (var beam in superElement.Elements.OfType<Beam>())
                        {
                            // Beams that yield no outer geometry are skipped, so a super element
                            // without beams gets an empty beam mesh.
                            var geometry = beam.GetOuterGeometry(superElement, new BeamMeshOptions());
                            if (geometry != null)
                                builder.Append(geometry);
                        }

                        beams = builder.ToMesh();
                        beamMeshCache.Add(superElement, beams);
                    }
                }

                // The callback runs outside the lock, so several threads may read the same cached
                // mesh at once.
                action(panels, transform);
                action(beams, transform);
            }
        }
    }
}
