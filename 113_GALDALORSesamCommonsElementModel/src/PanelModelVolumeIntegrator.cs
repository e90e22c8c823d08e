/*
 * Creates one mesh volume integrator per super element from its triangulation for the given load
 * case. Super elements whose mesh is null or has no triangles get no integrator, and the base
 * class then skips them when placing part instances in the model.
 */
using System;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
	public class PanelModelVolumeIntegrator : SuperElementModelVolumeIntegrator
	{
		public PanelModelVolumeIntegrator(SuperElementModel model, int loadCase, bool symmetryYZ = false, bool symmetryXZ = false, Vector3D translation = default(Vector3D), bool parallelize = true)
			: base(model, symmetryYZ, symmetryXZ, translation, parallelize)
		{
			if (model == null) throw new ArgumentNullException("model");
			foreach (var superElement in model.SuperElements.Values)
			{
				var triangularMesh = superElement.Triangulate(loadCase);
				if (triangularMesh != null && triangularMesh.TriangleIndices.Length > 0)
				{
					var integrator = new VolumeIntegrator(triangularMesh, Parallelize);
					this.PartIntegrators.Add(superElement, integrator);
				}
			}
		}
	}
}
