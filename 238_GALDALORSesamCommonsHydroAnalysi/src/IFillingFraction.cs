/*
 * Holds a single settable filling fraction value.
 */
using JetBrains.Annotations;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    [PublicAPI]
    public interface IFillingFraction
    {
        double Value { get; set; }
    }
}
