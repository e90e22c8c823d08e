/*
 * A load case that also exposes settable X and Y values.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface IConstrainableLoadCase : ILoadCase
    {
        double X { get; set; }

        double Y { get; set; }
    }
}
