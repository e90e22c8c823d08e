/*
 * Serializes any object to JSON, either into a new file or into an already open StreamWriter, with
 * optional indentation. The exporter uses the file variant for the view case and the writer
 * variant for each zip entry.
 */
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace GALDALOR.Nauticus.Hull.CommonModels.Export;

public class GraphicsJsonSerializer
{
    
    public static  void SaveJson<T>(string fileNamePath, T jobject, bool writeFormatted)
    {
        JsonSerializerOptions options = new JsonSerializerOptions();
        options.WriteIndented = writeFormatted;

        using (FileStream fs = File.Create(fileNamePath))
        {
            var data = JsonSerializer.Serialize(jobject, options);
            byte[] jsonText = Encoding.ASCII.GetBytes(data);
                
            fs.Write(jsonText, 0, jsonText.Length);
            fs.Flush();
        }
    }
    
    /// <summary>
    /// Flushes but does not close the writer; the caller owns it and disposes it.
    /// </summary>
    public static void SaveJsonStream<T>(StreamWriter writer, T jobject, bool writeFormatted)
    {
        JsonSerializerOptions options = new JsonSerializerOptions();
        options.WriteIndented = writeFormatted;

        {
            var data = JsonSerializer.Serialize(jobject, options);
            
            writer.Write(data);
            writer.Flush();
        }
    }
}
