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
    TETR = 33,

    // Codes the element converter switches on; the numbers are those of the SNS conversion.
    TRUSS = 10,
    MASS = 11,
    BEAM = 15,
    MGSPRNG = 18,
    TNBEAM = 22,
    TNTUBE = 23,
    MGLSPRNG = 40,
    QUAD4X = 9,
    QUADCP = 42,
    QUADP = 24,
    TRIA3X = 3,
    TRIAPLX = 41,
    TRIANP = 25,
    TRIA6X = 6,
    TRIA6CP = 43,
    TR6PL = 26,
    TR6CSV = 34,
    TRI6V = 67,
    QUD8X = 8,
    QUAD8C = 44,
    QULPL = 28,
    QUD8CS = 29,
    Q8FQ = 66,
    TETRA = 33,
    TETRAQ = 31,
    PRISM = 30,
    PRISML = 32,
    HEX8 = 21,
    HEX20 = 20
}
