/*
 * Wraps the given SIN stream in a SinDataTypeWriter behind the ISinDataTypeWriter interface.
 */
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class SinDataTypeWriterFactory
    {
        public static ISinDataTypeWriter Create(Stream sinStream)
        {
            return new SinDataTypeWriter(sinStream);
        }
    }
}
