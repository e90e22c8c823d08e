/*
 * Contract for a record with settable ECCNO and ECCNOS values.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamModel.Eccentricity
{
    public interface IEccentricityHolder
    {
        int ECCNO { get; set; }
        int[] ECCNOS { get; set; }
    }
}
