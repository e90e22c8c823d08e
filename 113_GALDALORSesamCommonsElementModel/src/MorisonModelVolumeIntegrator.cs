/*
 * Builds one volume integrator per super element of a beam model. Each beam that does not have a
 * pipe section is meshed into a triangle surface and gets its own mesh integrator. All pipe beams
 * of a super element are gathered into a single pipe integrator, which receives segment end points
 * and radii. The base class stores these integrators in its part map and applies instances,
 * mirroring and translation when integrating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
	public class MorisonModelVolumeIntegrator : SuperElementModelVolumeIntegrator
	{
		public MorisonModelVolumeIntegrator(SuperElementModel model, bool symmetryYZ, bool symmetryXZ, Vector3D translation, bool parallelize=true)
			: base(model, symmetryYZ, symmetryXZ, translation, parallelize)
		{
			if (model == null) throw new ArgumentNullException("model");
			var beamMeshOptions = new BeamMeshOptions()
			{
				TriangulatePipes = false,
			};

			foreach (var superElement in model.SuperElements.Values)
			{
				var volumeIntegrators = new List<IVolumeIntegrator>();
				// Pipe beams are left out here because the pipe integrator below covers them;
				// meshes that are null or have no triangles are dropped.
				foreach (var beam in superElement.Beams.Where(beam=>!(beam.Section is PipeSection)).ToList())
				{
					var triangularMesh = beam.GetOuterGeometry(superElement, beamMeshOptions);
					if (triangularMesh != null && triangularMesh.TriangleIndices.Length > 0)
					{
						volumeIntegrators.Add(new VolumeIntegrator(triangularMesh, Parallelize));
					}
				}
				var pipeBeams = superElement.Beams.Where(beam => beam.Section is PipeSection).ToList();
				if (pipeBeams.Count>0)
				{
					var pipeVolumeIntegrator = new PipeVolumeIntegrator();
					foreach (var pipeBeam in pipeBeams)
					{
						var nodes = pipeBeam.GetNodesWithEccentricity(superElement);
						var diameter = ((PipeSection)pipeBeam.Section).OuterDiameter;
						// A beam with n returned nodes adds n-1 consecutive segments, so a beam
						// with fewer than two nodes adds none.
						for (var i = 0; i + 1 < nodes.Length; i++)
						{
							var radius = 0.5 * diameter;
							pipeVolumeIntegrator.AddPipe(nodes[i], nodes[i + 1], radius);
						}
					}
					volumeIntegrators.Add(pipeVolumeIntegrator);
				}

			    // A super element with no integrators gets no map entry, so integration and bounds
			    // skip it.
			    if (volumeIntegrators.Count == 1)
				{
					PartIntegrators.Add(superElement, volumeIntegrators[0]);
				}
				else if (volumeIntegrators.Count > 1)
				{
					PartIntegrators.Add(superElement, new CompositeVolumeIntegrator(volumeIntegrators));
				}
			}
		}
	}
}
