/*
 * Exposes the read-only LLC number of a load.
 */
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads;

public interface ILoad
{
    int LLC { get; }
}
