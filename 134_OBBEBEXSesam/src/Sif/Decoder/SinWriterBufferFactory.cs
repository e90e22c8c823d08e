/*
 * Creates a SinWriterBuffer behind ISinWriterBuffer, passing the writer and the size in millions
 * of bytes.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class SinWriterBufferFactory
    {
        public static ISinWriterBuffer Create(SifApi.Core.ISinDataTypeWriter sinDataTypeWriter, int maxDataBufferSize)
        {
            return new SinWriterBuffer(sinDataTypeWriter, maxDataBufferSize);
        }
    }
}
