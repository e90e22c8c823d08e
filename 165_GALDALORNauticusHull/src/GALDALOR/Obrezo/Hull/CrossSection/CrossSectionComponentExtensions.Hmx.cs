/*
 * Writes a cross-section component to an HMX XML file and reads one back, going through a
 * HullModel object that ConvertHMX builds or consumes and XmlSerializer stores. Reading first
 * deserializes the file into a HullModel, then the component overloads pass it to ConvertHMX with
 * a new vessel id.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ExportImportHMX;

namespace GALDALOR.Obrezo.Hull.CrossSection
{
  public static class CrossSectionComponentExtensions
  {
    public static void SaveHMX(this CrossSectionComponent csc, string fileName)
    {
      HullModel hullModel = ConvertHMX.ConvertToHMXObject(csc);
      XmlSerializer serializer = new XmlSerializer(typeof(HullModel));
      // StreamWriter creates or overwrites the file, and the using block flushes and closes it
      // after serializing.
      using (TextWriter writer = new StreamWriter(fileName))
        serializer.Serialize(writer, hullModel);
    }

    public static string[] ReadHMX(
      this CrossSectionComponent csc,
      string fileName,
      string newVesselId,
      Dictionary<string, string> overridedVariables)
    {
      HullModel hullModel = ReadHMX(fileName, overridedVariables);
      return ConvertHMX.ConvertFromHMXObject(hullModel, csc, newVesselId);
    }

    public static string[] ReadHMX(
      this CrossSectionComponent csc,
      string fileName,
      string newVesselId)
    {
      return ReadHMX(csc, fileName, newVesselId, null);
    }

    public static HullModel ReadHMX(string fileName)
    {
      return ReadHMX(fileName, null);
    }

    public static HullModel ReadHMX(string fileName, Dictionary<string, string> overridedVariables)
    {
      // Checking first makes a missing path throw FileNotFoundException carrying the file name.
      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException("File not found.", fileName);
      }

      HullModel hullModel;
      using (var file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
      {
        XmlSerializer serializer = new XmlSerializer(typeof(HullModel));
        // Malformed XML or a different root element makes Deserialize throw
        // InvalidOperationException.
        hullModel = (HullModel)serializer.Deserialize(file);
      }

      return hullModel;
    }
  }
}
