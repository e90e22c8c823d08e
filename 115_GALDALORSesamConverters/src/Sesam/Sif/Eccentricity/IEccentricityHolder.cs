/*
 * Gives read-write access to a single ECCNO number and an ECCNOS array.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Eccentricity;

public interface IEccentricityHolder
{
    int ECCNO { get; set; }
    int[] ECCNOS { get; set; }
}
