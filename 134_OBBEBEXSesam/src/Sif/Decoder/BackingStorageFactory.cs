/*
 * Builds IBackingStorage instances: a file-based BackingStorage with a buffer limit and a false
 * flag, or a BackingStorageSin wrapping an existing stream.
 */
using OBBEBEX.Sesam.SifApi.Core;
using System.IO;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class BackingStorageFactory
    {
        public static IBackingStorage Create(string fileNameBackingStorage, int maxNumberOfSetsInBuffer)
        {
            return new BackingStorage(fileNameBackingStorage, maxNumberOfSetsInBuffer, false);
        }

        public static IBackingStorage CreateSin(Stream stream)
        {
            return new BackingStorageSin(stream);
        }
 
   }
}
