/*
 * Converts a string to raw deflate bytes of its UTF-8 text and back; every save and load in
 * JsonGeometryPartManager goes through these.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public partial class JsonGeometryPartManager
{
  public static byte[] ZipStr(string str)
  {
    using (var output = new MemoryStream())
    {
      using (var gzip = new DeflateStream(output, CompressionMode.Compress))
      using (var writer = new StreamWriter(gzip, Encoding.UTF8))
      {
        // Both writer and deflate stream are disposed before ToArray, which flushes the last
        // compressed block into output.
        writer.Write(str);
      }

      return output.ToArray();
    }
  }

  /// <summary>
  /// Reverses ZipStr; input must be deflate data of UTF-8 text.
  /// </summary>
  public static string UnZipStr(byte[] input)
  {
    using (var inputStream = new MemoryStream(input))
    using (var gzip = new DeflateStream(inputStream, CompressionMode.Decompress))
    using (var reader = new StreamReader(gzip, Encoding.UTF8))
    {
      return reader.ReadToEnd();
    }
  }
}
