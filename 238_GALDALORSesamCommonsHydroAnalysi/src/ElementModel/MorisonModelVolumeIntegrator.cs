/*
 * Builds volume integrators for a beam model and sums their results against a cutting plane. The
 * constructor first keeps only the beams that pass a section exclusion list. For each super
 * element, non-pipe beams become triangulated outer meshes, and pipe beams become cylinder
 * segments in a single pipe integrator. Buoyancy spheres are meshed separately, and Integrate adds
 * their results to whatever the base integration returns. Symmetry is always off for this model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel
{
    public class MorisonModelVolumeIntegrator : SuperElementModelVolumeIntegrator
    {
        /// <summary>
        /// Kept apart from PartIntegrators because the spheres are not tied to any super element.
        /// </summary>
        private readonly List<VolumeIntegrator> sphereIntegrators = new List<VolumeIntegrator>();

        public MorisonModelVolumeIntegrator(SuperElementModel model, Vector3D translation, List<MorionsSectionData> nonBuoyancySectionList = null, List<SphereData> buoyancySphereList = null, bool parallelize = true) : base(model, false, false, translation, parallelize)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Decides whether a beam counts toward volume. With no exclusion list every beam
            // counts. Otherwise a beam with no section is dropped, and so is one whose super
            // element type number and section name (stored or generated) match an entry.
            Func<SuperElement, Beam, bool> isBuoyancySectionFn =
                (se, beam) =>
                {
                    if (nonBuoyancySectionList == null)
                        return true;

                    if (beam.Section == null)
                        return false;

                    if (nonBuoyancySectionList.Any(x => x.SuperelementNumber == se.SuperElementTypeNumber && (x.SectionName == beam.Section.Name || x.SectionName == beam.Section.GenerateName())))
                    {
                        return false;
                    }

                    return true;
                };

            var beamMeshOptions = new BeamMeshOptions { TriangulatePipes = false };

            foreach (var sel in model.SuperElements.Values)
            {
                var integrators = new List<IVolumeIntegrator>();

                // These beams go through their outer geometry mesh. A mesh that is null or has no
                // triangles adds no integrator.
                var tubularBeams = sel.Beams.Where(beam => beam.Section is not PipeSection && isBuoyancySectionFn(sel, beam)).ToList();

                foreach (var s in tubularBeams)
                {
                    var mesh = s.GetOuterGeometry(sel, beamMeshOptions);
                    
                    // Only Add if there are any triangles
                    if (mesh != null && mesh.TriangleIndices.Length != 0)
                        integrators.Add(new VolumeIntegrator(mesh, this.Parallelize));
                }

                // Pipe beams are never meshed. Each super element collects all of them into one
                // PipeVolumeIntegrator.
                var pipeBeams = sel.Beams.Where(beam => beam.Section is PipeSection && isBuoyancySectionFn(sel, beam)).ToList();

                if (pipeBeams.Count > 0)
                {
                    var integrator = new PipeVolumeIntegrator();

                    foreach (var beam in pipeBeams)
                    {
                        var nodes = beam.GetNodesWithEccentricity(sel);
                        var diameter = ((PipeSection)beam.Section).OuterDiameter;
                        // A beam with n nodes gives n-1 segments, e.g. 3 nodes give 2 pipes, each
                        // with radius half the outer diameter. Fewer than two nodes adds nothing.
                        for (var i = 0; i + 1 < nodes.Length; i++)
                        {
                            var radius = 0.5 * diameter;
                            integrator.AddPipe(nodes[i], nodes[i + 1], radius);
                        }
                    }

                    integrators.Add(integrator);
                }

                // A super element with no integrators gets no entry. A single integrator is stored
                // as it is, and several are wrapped in a composite.
                if (integrators.Count == 1)
                {
                    this.PartIntegrators.Add(sel, integrators[0]);
                }
                else if (integrators.Count > 1)
                {
                    this.PartIntegrators.Add(sel, new CompositeVolumeIntegrator(integrators));
                }
            }

            // Add buoyancy spheres
            if (buoyancySphereList != null)
            {
                foreach (var sphere in buoyancySphereList)
                {
                    var mesh = SuperElementModelUtilities.CreateSphereMesh(sphere.Center, sphere.Radius);
                    sphereIntegrators.Add(new VolumeIntegrator(mesh, this.Parallelize));
                }
            }
        }

        public override VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            var result = base.Integrate(plane, options);

            // Each sphere result is added into the base result in list order.
            foreach (var integrator in sphereIntegrators)
            {
                var r = integrator.Integrate(plane, options);
                result.Add(r);
            }

            return result;
        }
    }
}
