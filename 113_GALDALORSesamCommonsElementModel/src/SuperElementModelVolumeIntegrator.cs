/*
 * Integrates volume over a whole super-element model by visiting each super-element instance,
 * calling the integrator registered for it in PartIntegrators, and summing the part results. Each
 * part is evaluated once per entry of Transforms, which holds the identity plus optional
 * mirrorings, so a half or quarter model is counted as the full model. Subclasses fill
 * PartIntegrators in their constructors. The plane and the center of integration are mapped into
 * each part's frame, and centers, inertia and logged triangles are mapped back.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
	public abstract class SuperElementModelVolumeIntegrator : IVolumeIntegrator
	{
		private readonly SuperElementModel model;
		/// <summary>
		/// Filled on the first GetBounds call and returned from then on without recomputing.
		/// </summary>
		private Rect3D? bounds;
		protected readonly Dictionary<SuperElement, IVolumeIntegrator> PartIntegrators = new Dictionary<SuperElement, IVolumeIntegrator>();

		protected SuperElementModelVolumeIntegrator(SuperElementModel model, bool symmetryYz, bool symmetryXz, Vector3D translation, bool parallelize)
		{
			Parallelize = parallelize;
			this.model = model;
			Transforms = new List<Matrix3D>
			                {
			                	Matrix3D.Identity,
			                };
			// With both flags set there are four transforms: identity, mirror in y, mirror in x,
			// and mirror in both, so each part is integrated four times.
			if (symmetryXz)
			{
				Transforms.Add(Matrix3D.Scaling(1d, -1d, 1d));
			}
			if (symmetryYz)
			{
				Transforms.Add(Matrix3D.Scaling(-1d, 1d, 1d));
			}
			if (symmetryXz && symmetryYz)
			{
				Transforms.Add(Matrix3D.Scaling(-1d, -1d, 1d));
			}

			// An undefined translation vector means no shift.
			this.Translation = !Vector3D.IsUndefined(translation) ? Matrix3D.Translation(translation) : Matrix3D.Identity;

		}

		public bool Parallelize { get; private set; }
		public IList<Matrix3D> Transforms { get; private set; }
		public Matrix3D Translation { get; set; }

		public Rect3D GetBounds()
		{
			if (!this.bounds.HasValue)
			{
				this.bounds = this.ComputeBounds();
			}
			return this.bounds.Value;
		}

		public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
		{
			var totalResult = new VolumeIntegrationResult(options.CenterOfIntegration);
			// Translation maps model coordinates to input coordinates, so its inverse takes the
			// plane and center from input space into model space.
			var inputToModelTranslation = this.Translation.Inverse();
			this.model.TraverseSuperElements((shn, s, transform) =>
			{
				IVolumeIntegrator integrator;
				if (!this.PartIntegrators.TryGetValue(s, out integrator))
					return;
				foreach (var superTransform in Transforms)
				{
					var localTransform = superTransform * transform;
					// This maps input coordinates into the part's own frame; its inverse carries
					// the part results back out.
					var transformationToModel = inputToModelTranslation * localTransform;
					var modelToInput = transformationToModel.Inverse();
					var inputPlane = plane != null ? plane.Transform(transformationToModel) : null;
					// Cloning gives each part its own center of integration and leaves the
					// caller's options unchanged.
					var inputModelOptions = options.Clone();
					inputModelOptions.CenterOfIntegration = transformationToModel.Transform(options.CenterOfIntegration);

					VolumeIntegrationResult partResult = integrator.Integrate(inputPlane, inputModelOptions);

					TransformPartResult(options, partResult, localTransform, modelToInput);
					totalResult.Add(partResult);
				}
			});
			return totalResult;
		}


		private static VolumeIntegrationResult.TriangleResult Transform(VolumeIntegrationResult.TriangleResult r, Matrix3D transform)
		{
			return new VolumeIntegrationResult.TriangleResult(
				transform.Transform(r.P1),
				transform.Transform(r.P2),
				transform.Transform(r.P3),
				transform.Transform(r.Center),
				r.Tag,
				r.Volume);
		}

		private Rect3D ComputeBounds()
		{
			var totalBounds = Rect3D.Empty;
			model.TraverseSuperElements((shn, s, transform) =>
				{
					IVolumeIntegrator integrator;
					if (!PartIntegrators.TryGetValue(s, out integrator))
						return;

					var bnds = integrator.GetBounds();
					Rect3D.Transform(ref bnds, transform);
					Rect3D.Union(ref totalBounds, bnds);

				});

			// Instance-placed part bounds are first unioned over all mirror transforms and then
			// shifted by Translation.
			var bnds2 = Rect3D.Empty;
			foreach (var t in Transforms)
			{
				Rect3D.Union(ref bnds2, Rect3D.Transform(totalBounds, t));
			}
			if (!this.Translation.IsIdentity)
				Rect3D.Transform(ref bnds2, this.Translation);
			return bnds2;
		}


		private static void TransformPartResult(VolumeIntegrationOptions options, VolumeIntegrationResult partResult, Matrix3D localTransform, Matrix3D modelToInputTransform)
		{

			partResult.CenterOfArea = modelToInputTransform.Transform(partResult.CenterOfArea);
			partResult.CenterOfVolume = modelToInputTransform.Transform(partResult.CenterOfVolume);
			if (options.CalculateMass)
			{
				// Inertia is rebuilt only when mass is requested and positive. It is built at the
				// already mapped center of volume and then transformed, so the moments follow the
				// rotation and mirroring.
				if (partResult.Mass > 0d)
				{

					var massMatrix = new MassMatrix(partResult.Mass, partResult.CenterOfVolume, 0d, 0d, 0d, 0d, 0d, 0d)
						                 {
						                 	Ix = partResult.MomentOfInertia[0, 0],
						                 	Iy = partResult.MomentOfInertia[1, 1],
						                 	Iz = partResult.MomentOfInertia[2, 2],
						                 	Ixy = partResult.MomentOfInertia[0, 1],
						                 	Ixz = partResult.MomentOfInertia[0, 2],
						                 	Iyz = partResult.MomentOfInertia[1, 2]
						                 };
					massMatrix = massMatrix.Transform(modelToInputTransform);
					partResult.Ix = massMatrix.Ix;
					partResult.Iy = massMatrix.Iy;
					partResult.Iz = massMatrix.Iz;
					partResult.Ixy = massMatrix.Ixy;
					partResult.Ixz = massMatrix.Ixz;
					partResult.Iyz = massMatrix.Iyz;
				}
			}
			if (options.LogTriangleResults)
			{
				// Logged triangles are mapped with localTransform alone.
				var triangleResults = partResult.TriangleResults.Select(tr => Transform(tr, localTransform)).ToArray();
				partResult.TriangleResults.Clear();
				partResult.TriangleResults.AddRange(triangleResults);
			}
		}
	}
}
