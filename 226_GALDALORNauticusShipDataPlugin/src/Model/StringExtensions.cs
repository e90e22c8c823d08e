/*
 * Converts strings to and from a compact text form. Compress encodes the text as UTF-8, deflates
 * it at the fastest level and returns the bytes as Base64, and Decompress reverses those steps.
 * Decompress expects exactly what Compress produced; text that is not valid Base64 makes
 * Convert.FromBase64String throw a FormatException.
 */
using System;
using System.IO;
using System.Text;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public static class StringExtensions
    {
        public static string Compress(this string uncompressedString)
        {
            byte[] compressedBytes;

            using (var uncompressedStream = new MemoryStream(Encoding.UTF8.GetBytes(uncompressedString)))
            {
                using (var compressedStream = new MemoryStream())
                {
                    // leaveOpen is true, and the compressor's using block closes before ToArray.
                    // Closing the compressor first flushes the final deflate block into
                    // compressedStream, which stays open and readable.
                    using (var compressorStream = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionLevel.Fastest, true))
                        uncompressedStream.CopyTo(compressorStream);

                    compressedBytes = compressedStream.ToArray();
                }
            }

            return Convert.ToBase64String(compressedBytes);
        }

        public static string Decompress(this string compressedString)
        {
            byte[] decompressedBytes;

            var compressedStream = new MemoryStream(Convert.FromBase64String(compressedString));

            using (var decompressorStream = new System.IO.Compression.DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Decompress))
            {
                using (var decompressedStream = new MemoryStream())
                {
                    decompressorStream.CopyTo(decompressedStream);

                    decompressedBytes = decompressedStream.ToArray();
                }
            }

            return Encoding.UTF8.GetString(decompressedBytes);
        }
    }
}
