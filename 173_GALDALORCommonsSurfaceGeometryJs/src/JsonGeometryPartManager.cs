/*
 * Saves and loads surfaces, panels, file indexes and geometry parts as compressed JSON files. Each
 * Save method serializes the object with System.Text.Json, indented when writeFormatted is true,
 * compresses the text with ZipStr and writes the bytes to a newly created or truncated file. Each
 * Open method reads the whole file, decompresses it with UnZipStr and deserializes it with default
 * options, so a file must come from the matching Save method. The four pairs differ only in the
 * type they handle.
 */
using System.IO;
using System.Text.Json;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public partial class JsonGeometryPartManager
{
  /// <summary>
  /// Default file names; the .jsonz extension marks the deflate-compressed JSON written below.
  /// </summary>
  public const string FilenameSurfaceIndex = "SurfaceIndex.jsonz";
  public const string FilenamePanelIndex = "PanelIndex.jsonz";
  public const string FilenameGeometryPart = "GeometryPart.jsonz";

  public static void SaveJsonSurface(JsonSurface surface, string fileNamePath, bool writeFormatted)
  {
    // WriteIndented only changes whitespace; the output is compressed either way, so formatted
    // files are still not plain text.
    var options = new JsonSerializerOptions();
    options.WriteIndented = writeFormatted;
    // File.Create overwrites any existing file; the using declaration closes it when the method
    // ends, after the flush.
    using var fs = File.Create(fileNamePath);
    var z = ZipStr(JsonSerializer.Serialize(surface, options));
    fs.Write(z, 0, z.Length);
    fs.Flush();
  }

  public static JsonSurface OpenJsonSurface(string fileNamePath)
  {
    JsonSurface p;
    // FileShare.ReadWrite lets the file be opened while another handle has it open for writing.
    using (var fs = File.Open(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    {
      // The whole file goes into one buffer sized to its length, since UnZipStr takes a byte
      // array.
      var buf = new byte[fs.Length];
      fs.Read(buf, 0, (int)fs.Length);
      // Default options match property names case-sensitively, so the JSON must use the C# names
      // exactly.
      p = JsonSerializer.Deserialize<JsonSurface>(UnZipStr(buf),
        default(JsonSerializerOptions));
    }

    return p;
  }

  /// <summary>
  /// Same steps as SaveJsonSurface, for a panel.
  /// </summary>
  public static void SaveJsonPanel(JsonPanel panel, string fileNamePath, bool writeFormatted)
  {
    var options = new JsonSerializerOptions();
    options.WriteIndented = writeFormatted;
    using var fs = File.Create(fileNamePath);
    var z = ZipStr(JsonSerializer.Serialize(panel, options));
    fs.Write(z, 0, z.Length);
    fs.Flush();
  }

  /// <summary>
  /// Same steps as OpenJsonSurface, returning a JsonPanel.
  /// </summary>
  public static JsonPanel OpenJsonPanel(string fileNamePath)
  {
    JsonPanel p;
    using (var fs = File.Open(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    {
      var buf = new byte[fs.Length];
      fs.Read(buf, 0, (int)fs.Length);
      p = JsonSerializer.Deserialize<JsonPanel>(UnZipStr(buf),
        default(JsonSerializerOptions));
    }

    return p;
  }

  /// <summary>
  /// Same compress-and-write steps, for a JsonFileIndex.
  /// </summary>
  public static void SaveJsonFileIndex(JsonFileIndex fileIndex, string fileNamePath, bool writeFormatted)
  {
    var options = new JsonSerializerOptions();
    options.WriteIndented = writeFormatted;
    using var fs = File.Create(fileNamePath);
    var z = ZipStr(JsonSerializer.Serialize(fileIndex, options));
    fs.Write(z, 0, z.Length);
    fs.Flush();
  }

  public static JsonFileIndex OpenJsonFileIndex(string fileNamePath)
  {
    JsonFileIndex p;
    using (var fs = File.Open(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    {
      var buf = new byte[fs.Length];
      fs.Read(buf, 0, (int)fs.Length);
      p = JsonSerializer.Deserialize<JsonFileIndex>(UnZipStr(buf),
        default(JsonSerializerOptions));
    }

    return p;
  }

  /// <summary>
  /// Same compress-and-write steps, for a geometry part.
  /// </summary>
  public static void SaveJsonGeometryPart(JsonGeometryPart part, string fileNamePath, bool writeFormatted)
  {
    var options = new JsonSerializerOptions();
    options.WriteIndented = writeFormatted;
    using var fs = File.Create(fileNamePath);
    var z = ZipStr(JsonSerializer.Serialize(part, options));
    fs.Write(z, 0, z.Length);
    fs.Flush();
  }

  public static JsonGeometryPart OpenJsonGeometryPart(string fileNamePath)
  {
    JsonGeometryPart p;
    using (var fs = File.Open(fileNamePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    {
      var buf = new byte[fs.Length];
      fs.Read(buf, 0, (int)fs.Length);
      p = JsonSerializer.Deserialize<JsonGeometryPart>(UnZipStr(buf),
        default(JsonSerializerOptions));
    }

    return p;
  }
}
