/*
 * Gives a material its settable number Matno.
 */
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Materials;

public interface IMaterial
{
    int Matno { get; set; }
}
