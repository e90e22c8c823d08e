/*
 * Exposes settable values for the highest valid-data address and MRC.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface INorsamAccess
    {
        long HighestAddressInFileContainingValidData { get; set; }
        long MRC { get; set; }
    }
}
