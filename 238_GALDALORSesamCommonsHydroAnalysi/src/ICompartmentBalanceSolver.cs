/*
 * Adjusts the compartments given by index within a load case to balance it, and reports success.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface ICompartmentBalanceSolver
    {
        bool Balance(ICompartmentLoadCase loadCase, int [] adjustableCompartments);
    }
}
