/*
 * Creates a SinWriter over the given stream with the given buffer size and a fixed third argument
 * of 1.
 */
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class SinWriterFactory
    {
        public static SifApi.Core.ISinWriter Create(Stream sinStream, int maxDataBufferSize)
        {
            return new SinWriter(sinStream, maxDataBufferSize, 1);
        }
    }
}
