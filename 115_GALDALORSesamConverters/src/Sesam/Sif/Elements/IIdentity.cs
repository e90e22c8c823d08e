/*
 * Pairs an internal id with an external id, both settable.
 */
using GALDALOR.Sesam.Converters.Sesam.Sif.Model;

namespace GALDALOR.Sesam.Converters.Sesam.Sif.Elements;

public interface IIdentity 
{
    int IdInternal { get; set; }
    int IdExternal { get; set; }
}
