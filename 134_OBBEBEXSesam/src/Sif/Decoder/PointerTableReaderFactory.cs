/*
 * Returns a new PointerTableReader whose lists stay null until its Create is called.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// TabularFileFactory.
    /// </summary>
    public static class PointerTableReaderFactory
    {
        /// <summary>
        /// DataGroupTableReader.
        /// </summary>
        /// <returns></returns>
        public static IPointerTableReader Create()
        {
            return new PointerTableReader();
        }
    }
}
