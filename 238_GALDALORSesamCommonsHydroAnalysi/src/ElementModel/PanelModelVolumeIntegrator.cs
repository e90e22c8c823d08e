/*
 * Builds one triangle-mesh volume integrator per super element from its triangulation for the
 * given load case. Symmetry flags, translation and parallelism are passed on to the base class.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel
{
    public class PanelModelVolumeIntegrator : SuperElementModelVolumeIntegrator
    {
        public PanelModelVolumeIntegrator(SuperElementModel model, int loadCase, bool symmetryYZ = false, bool symmetryXZ = false, Vector3D translation = new Vector3D(), bool parallelize = true, IReadOnlyCollection<int> dipoleElementNumbers = null) : base(model, symmetryYZ, symmetryXZ, translation, parallelize)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            foreach (var sel in model.SuperElements.Values)
            {
                TriangularMesh3D triangularMesh;
                // A null or empty dipole set uses the plain triangulation; otherwise the element
                // numbers are passed to the triangulation.
                if (dipoleElementNumbers == null || dipoleElementNumbers.Count == 0)
                {
                    triangularMesh = sel.Triangulate(loadCase);
                }
                else
                {
                    triangularMesh = sel.Triangulate(loadCase, dipoleElementNumbers);
                }

                // A super element yielding no triangles gets no integrator entry.
                if (triangularMesh == null || triangularMesh.TriangleIndices.Length == 0)
                {
                    continue;
                }

                var integrator = new VolumeIntegrator(triangularMesh, this.Parallelize);
                this.PartIntegrators.Add(sel, integrator);
            }
        }
    }
}
