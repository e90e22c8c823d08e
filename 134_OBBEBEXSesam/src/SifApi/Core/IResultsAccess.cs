/*
 * Exposes settable IPFILE and a pointer to this superelement's pointer table.
 */
namespace OBBEBEX.Sesam.SifApi.Core
{
    public interface IResultsAccess
    {
        long IPFILE { get; set; }
        long PointerToPointerTableForThisSuperElement { get; set; }
    }
}
