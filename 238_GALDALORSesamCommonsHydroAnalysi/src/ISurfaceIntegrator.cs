/*
 * Generic integrator contract whose input type is contravariant and whose output type is
 * covariant.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface ISurfaceIntegrator<in TIn, out TOut>
    {
        TOut Integrate(TIn input);
    }
}
