/*
 * Hands out a new HeaderReader as the IHeaderReader on every call.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class HeaderReaderFactory
    {
        public static IHeaderReader Create()
        {
            return new HeaderReader();
        }
    }
}
