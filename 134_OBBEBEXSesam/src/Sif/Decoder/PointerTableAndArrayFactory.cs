/*
 * Hands out a new, empty PointerTableAndArray whose PointerTable is unset, so it must be assigned
 * before entries are added.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// TabularFileFactory.
    /// </summary>
    public static class PointerTableAndArrayFactory
    {
        /// <summary>
        /// Create.
        /// </summary>
        /// <returns></returns>
        public static IPointerTableAndArray Create()
        {
            return new PointerTableAndArray();
        }
    }
}
