namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements;

/// <summary>
/// The values are the element type codes used in the file.
/// </summary>
public enum ElementType
{
    IHEX = 20,
    LHEX = 21,
    IPRI = 30,
    ITET = 31,
    TPRI = 32,
    TETR = 33
}
