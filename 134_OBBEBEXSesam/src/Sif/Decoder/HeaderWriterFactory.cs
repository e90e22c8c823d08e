/*
 * Returns a fresh HeaderWriter behind IHeaderWriter on each call; none is shared.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class HeaderWriterFactory
    {
        public static IHeaderWriter Create()
        {
            return new HeaderWriter();
        }
    }
}
