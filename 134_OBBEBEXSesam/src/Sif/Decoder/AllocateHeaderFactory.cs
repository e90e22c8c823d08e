/*
 * Hands out AllocateHeader instances through their interfaces: an empty one for decoding, or one
 * with 21-field defaults and a start offset for writing.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.Diagnostics.CodeAnalysis;
    using SifApi.Core;

    public static class AllocateHeaderFactory
    {
        /// <summary>Create an IAllocateHeader object.</summary>
        /// <returns>IAllocateHeader</returns>
        [ExcludeFromCodeCoverage]
        public static IAllocateHeader CreateReader()
        {
            return new AllocateHeader();
        }

        /// <summary>Create an allocate header writer object.</summary>
        /// <returns>IHeaderData</returns>
        public static IHeaderData CreateWriter(long nextPositionAtSinFile)
        {
            // GetHeaderData later advances this offset.
            return new AllocateHeader(nextPositionAtSinFile);
        }
    }
}
