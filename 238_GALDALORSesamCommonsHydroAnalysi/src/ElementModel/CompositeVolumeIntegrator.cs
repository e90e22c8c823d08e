/*
 * Presents a list of volume integrators as one. Integrate sums each member's result for the same
 * plane and options. The bounds are the union of the members' bounds, computed on first request
 * and then cached.
 */
using OBBEBEX.One.Geometry;
using System.Collections.Generic;
using System.Linq;
using System;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel
{
  public class CompositeVolumeIntegrator : IVolumeIntegrator
  {
    private readonly IList<IVolumeIntegrator> integrators;
    private Rect3D bounds;

    public CompositeVolumeIntegrator(IEnumerable<IVolumeIntegrator> integrators)
    {
      this.integrators = integrators.ToList();
    }

    public int GetVolumeIntegratorNumber()
    {
      return this.integrators.Count;
    }

    public Rect3D GetBounds()
    {
      // Only the first successful call computes the bounds. An empty composite or a NaN union
      // throws and stores nothing, so a later call tries again.
      this.bounds ??= ComputeBounds();
      return this.bounds;
    }

    public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
    {
      return this.integrators
        .Aggregate(new VolumeIntegrationResult(), (current, next) => current.Add(next.Integrate(plane, options)));
    }

    private Rect3D ComputeBounds()
    {
      if (integrators.IsEmpty())
      {
        throw new InvalidOperationException("Can't compute bounds of an empty composite!");
      }

      var result = integrators.Select(_ => _.GetBounds()).Aggregate(new Rect3D(), Rect3D.Union);

      if (result.IsNaN())
      {
        throw new InvalidOperationException();
      }

      return result;
    }
  }
}
