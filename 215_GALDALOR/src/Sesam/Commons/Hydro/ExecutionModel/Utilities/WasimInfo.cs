using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;

#nullable disable
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Utilities;

/// <summary>This static class contains some general functions on Wasim.</summary>
public static class WasimInfo
{
  /// <summary>Reads the solve progress.</summary>
  /// <param name="workingDirectory">The working directory.</param>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static double ReadSolveProgress(string workingDirectory)
  {
    try
    {
      // Progress comes only from wasim.stat3; a missing file counts as zero.
      string path = Path.Combine(workingDirectory, "wasim.stat3");
      if (!File.Exists(path))
        return 0.0;
      string xml;
      // Opening with ReadWrite sharing lets the file be read while the solver still writes it.
      using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      {
        using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
          xml = streamReader.ReadToEnd();
      }
      double result;
      // The stored fraction is scaled to a percentage. Example: 0.42 gives 42. Unparsable text
      // gives 0, as does invalid or incomplete XML.
      return double.TryParse((string) new XmlSerializer(typeof (string)).Deserialize(new StringReader(xml)), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result * 100.0 : 0.0;
    }
    catch (IOException ex)
    {
      return 0.0;
    }
    catch (InvalidOperationException ex)
    {
      return 0.0;
    }
  }
}
