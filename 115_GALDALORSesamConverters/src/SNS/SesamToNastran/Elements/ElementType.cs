/*
 * Enum of six element type names with explicit values 20, 21 and 30 to 33.
 */
namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements
{
    public enum ElementType
    {
        IHEX = 20,
        LHEX = 21,
        IPRI = 30,
        ITET = 31,
        TPRI = 32,
        TETR = 33,
    }
}
