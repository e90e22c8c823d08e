using OBBEBEX.Sesam.SifApi.Core;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Invoke to create an instance.
    /// </summary>
    public static class SifFileWriterAdaptiveFactory
    {
        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifFileWriterAdaptive Create(string sinName, int maxDataBufferSize)
        {
            // FileMode.Create overwrites an existing file; ReadWrite access is opened because the
            // header is written after the data.
            var sinStream = new FileStream(sinName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            return new SifFileWriterAdaptive(sinStream, maxDataBufferSize);
        }

        /// <summary>
        /// Invoke to create an instance.
        /// </summary>
        public static ISifFileWriterAdaptive Create(Stream sinStream, int maxDataBufferSize)
        {
            // The writer closes the stream when disposed.
            return new SifFileWriterAdaptive(sinStream, maxDataBufferSize);
        }
        
    }
}
