/*
 * Converts byte arrays and streams to gzip data and back by using
 * System.IO.Compression.GZipStream, working through memory or a stream the caller supplies.
 * Compression writes into a GZipStream, either through the private Pump loop or with a single
 * Write. That stream must be disposed before the output is read, because disposal writes the final
 * gzip block and trailer. GZipCompress also reads a whole file and compresses it. It then
 * decompresses the result through ReadAllBytesFromStream and checks it with CompareData, logging
 * sizes and any mismatch to the console.
 */
namespace GALDALOR.Nauticus.Hull.FileHandler
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Runtime.Versioning;
    using System.Security.Cryptography;

    public class GZip
    {
        /// <summary>
        /// Compresses the supplied source data
        /// </summary>
        public static byte[] Compress(Stream source) {
            // The GZipStream owns m and closes it when disposed. ToArray still returns the
            // contents of a closed MemoryStream, so reading m after the using block works, and it
            // has to happen there because the trailer is written only on dispose.
            MemoryStream m = new MemoryStream();
            using (GZipStream zip = new GZipStream(m, CompressionMode.Compress)) {
                GZip.Pump(source, zip);
            }
            return m.ToArray();
        }

        public static byte[] Compress(byte[] uncompressedBytes)
        {
            MemoryStream zippedStream = new MemoryStream();
            // With leaveOpen set to false, disposing zipStream closes zippedStream. ToArray below
            // still works on a closed MemoryStream.
            using (GZipStream zipStream = new GZipStream(zippedStream, CompressionMode.Compress, false))
            {
                zipStream.Write(uncompressedBytes, 0, uncompressedBytes.Length);
            }
            return zippedStream.ToArray();
        }

        public static byte[] Uncompress(byte[] compressedBytes)
        {
            MemoryStream zippedStream = new MemoryStream();
            // Copies the input into a new MemoryStream. Writing leaves the position at the end, so
            // it is reset to 0; otherwise decompression would find nothing to read.
            BinaryWriter writer = new BinaryWriter(zippedStream);
            writer.Write(compressedBytes);
            zippedStream.Position = 0;

            MemoryStream unzippedStream = new MemoryStream();

            // Disposing the GZipStream also closes zippedStream. unzippedStream stays open for
            // ToArray.
            using (GZipStream zipStream = new GZipStream(zippedStream, CompressionMode.Decompress))
            {
                CopyStream(zipStream, unzippedStream);
            }

            return unzippedStream.ToArray();
        }

        private static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[4096];

            int length;

            // Read may return fewer bytes than requested, so only the first length bytes are
            // written. A return of 0 marks the end of the input.
            while ((length = input.Read(buffer, 0, buffer.Length)) != 0)
            {
                output.Write(buffer, 0, length);
            }
        }

        /// <summary>
        /// Compresses the supplied the source
        /// </summary>
        public static void Compress(Stream source, Stream destination) {
            // leaveOpen is not set, so disposing the GZipStream writes the trailer and also closes
            // destination. Callers cannot keep writing to destination afterwards.
            using (GZipStream zip = new GZipStream(destination, CompressionMode.Compress)) {
                GZip.Pump(source, zip);
            }
        }

        public static void Decompress(Stream source, Stream destination) {
            // source is closed when this returns. destination stays open, positioned just after
            // the decompressed data.
            using (GZipStream zip = new GZipStream(source, CompressionMode.Decompress))
            {
                GZip.Pump(zip, destination);
            }
        }

        private static void Pump(Stream input, Stream output) {
            byte[] bytes = new byte[4096];
            int n;
            while ((n = input.Read(bytes, 0, bytes.Length)) != 0) {
                output.Write(bytes, 0, n);
            }
        }
        // since Stream.read won't necessarily read all the data in one call, 
        // this helper function just keeps reading until there is nothing left 
        // to read.
        public static int ReadAllBytesFromStream (Stream stream,byte[] buffer)
        {
            int bytesRead = 0;
            int bytesReadTotal = 0;
            int bytesToRead = 100;
            // Each call reads at most 100 bytes into the next free part of buffer. When buffer is
            // full, the requested count becomes 0, Read returns 0 and the loop ends, so any data
            // beyond buffer.Length stays in the stream. Example: a 250-byte stream read into a
            // 300-byte buffer reads 100, 100, 50 and then 0, returning 250.
            while ((bytesRead = stream.Read (buffer,bytesReadTotal,Math.Min(bytesToRead, buffer.Length - bytesReadTotal))) != 0) {
                bytesReadTotal += bytesRead;
            }

            return bytesReadTotal;
        }
        // compare all contents of two buffers
        public static bool CompareData(byte[] buf1,int len1, byte[] buf2 , int len2)
        {
            // Only the first len1 bytes of each buffer are compared. Anything past the given
            // lengths is ignored.
            if (len1 != len2) {
                Console.WriteLine("Number of bytes in two buffer are different {0}:{1}",len1,len2);
                return false;
            }
            for (int i = 0; i < len1; ++i) {
                if (buf1[i] != buf2[i]) {
                    Console.WriteLine("byte {0} is different {1}|{2}",i,buf1[i],buf2[i]);
                    return false;
                }
            }
            Console.WriteLine("All bytes compare.");
            return true;
        }
        public static byte[] GZipCompress(string filename)
        {

            // this is the origional data we will compress. 
            FileStream fs = new FileStream(filename,FileMode.Open,FileAccess.Read,FileShare.Read);
            byte[] origData = new byte[fs.Length];
            // The whole file is read in one call. A short read throws instead of compressing
            // partial data.
            int bytesRead = fs.Read(origData,0,origData.Length);
            fs.Close();
            if (bytesRead != origData.Length) {
                throw new Exception("GZipCompress Failed: Unable to read data from file '"+filename+"'.");
            }

            MemoryStream ms = new MemoryStream();

            // leaveOpen is true, so ms stays usable after zipOut is closed. Both the check read
            // and ToArray below need it open.
            GZipStream zipOut = new GZipStream(
                ms,
                CompressionMode.Compress,
                true);

            zipOut.Write(origData,0,origData.Length);
            zipOut.Close();

            Console.WriteLine("Original size: {0}, Compressed size: {1}",origData.Length, ms.Length);


            // now, check the resulting buffer after compression
            bool check = true;
            if (check){
                // Rewinds to the start of the compressed data so the check decompresses it from
                // the first byte.
                ms.Position = 0;
                GZipStream zipIn = new GZipStream(
                    ms,
                    CompressionMode.Decompress);

                Console.WriteLine("Decompression");
                // decompress everything
                byte[] decompressedData = new byte[origData.Length+100];
                int totalDecryptedCount = GZip.ReadAllBytesFromStream(zipIn,decompressedData);
                Console.WriteLine("Decompressed {0} bytes",totalDecryptedCount);

                // compare the original data and the decompressed data
                // these should be the same if everything works out
                if (!GZip.CompareData(origData,origData.Length,decompressedData,totalDecryptedCount)){
                    throw new Exception("Error. The two buffers did not compare.");
                }
                zipIn.Close();
            }

            // ToArray returns the whole compressed buffer, whatever position the check read left
            // behind.
            byte[] store = ms.ToArray();
            return store;

        }
        public static byte[] GZipDecompress(Stream source)
        {
            MemoryStream ms = new MemoryStream();

            // source is closed on return. The decompressed bytes are gathered in memory and
            // returned as one array.
            using (GZipStream zip = new GZipStream(source, CompressionMode.Decompress))
            {
                GZip.Pump(zip, ms);
            }
            return ms.ToArray();
        }
    }
}
