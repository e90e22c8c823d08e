/*
 * Computes a hydrostatic potential for a load case at a given waterline, heel, trim and offset.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface IHydrostaticPotentialCalculator
    {
        double ComputePotential(ILoadCase lc, double zwl, double heel, double trim, double offset = 0d);
    }
}
