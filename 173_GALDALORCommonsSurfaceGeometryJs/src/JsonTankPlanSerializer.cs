/*
 * Writes a tank plan to a file: indented JSON as ASCII bytes when formatted, otherwise compact
 * JSON compressed with ZipStr.
 */
using System.IO;
using System.Text;
using System.Text.Json;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonTankPlanSerializer
{
  public static void SaveJson(string fileNamePath, JsonTankPlan tankPlan, bool writeFormatted)
  {
    var options = new JsonSerializerOptions();
    options.WriteIndented = writeFormatted;
    using var fs = File.Create(fileNamePath);
    var json = JsonSerializer.Serialize(tankPlan, options);
    byte[] z;
    // The flag picks both layout and compression, so a reader must know which form was written.
    if (writeFormatted)
      z = Encoding.ASCII.GetBytes(json);
    else
      z = JsonGeometryPartManager.ZipStr(json);
    fs.Write(z, 0, z.Length);
    fs.Flush();
  }
}
