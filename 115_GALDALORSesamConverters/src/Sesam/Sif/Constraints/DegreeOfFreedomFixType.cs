/*
 * Codes 0 to 4 for how a degree of freedom is constrained; each name ends with its own numeric
 * value.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;

public enum DegreeOfFreedomFixType
{
    FreeToStay0 = 0,
    FixedAtZero1 = 1,
    PrescribedDisplacement2 = 2,
    LinearlyDependent3 = 3,
    RetainDegreeOfFreedom4 = 4
}
