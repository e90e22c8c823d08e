/*
 * Exposes the read-only COMPLX value of a load.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Loads;

public interface ILoadWithComplexNumbers
{
    int COMPLX { get; }
}
