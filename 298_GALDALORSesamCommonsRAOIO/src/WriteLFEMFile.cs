/*
 * Writes a superelement file named from the output prefix and superelement number: an IDENT card
 * first, then one BRIGAC card per stored RAO value with its real and imaginary acceleration at the
 * superelement origin, and an IEND card last. The static DataStorage must be set before Write is
 * called.
 */
using System;
using System.IO;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.RAO.Analysis;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
  /// <summary>
  /// Generates L*.FEM superelement BRIGAC file.
  /// </summary>
  public class WriteLFEMFile
  {
    /// <summary>
    /// Gets or sets the data storage.
    /// </summary>
    /// <value>The data storage.</value>
    public static DataStorage DataStorage { get; set; }

    /// <summary>
    /// Writes L*.FEM file.
    /// </summary>
    public static void Write()
    {
      String filename = DataStorage.OutputFilePrefix + "\\L" + DataStorage.SuperElementNo + ".FEM";
      FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write);

      SifWriter writer = new SifWriter(stream);

      Ident identCard = new Ident
      {
        SupElLevel = 1,
        SupElType = DataStorage.SuperElementNo,
        SupElMod = 3,
      };

      double[] d = identCard.GetDataArray();
      identCard.Initialize(d);
      SifCard card = new SifCard(identCard.Name, d);
      writer.WriteCard(card);

      Brigac brigacCard = new Brigac();

      // Load case numbers continue above the stored offset in list order; with offset 100 and
      // three RAO values they are 101, 102 and 103, the same numbers Sesinp gives the LCOM
      // entries.
      int count = DataStorage.OffsetInLoadCaseNumber;
      foreach (RAOValue value in DataStorage.RaoValues)
      {
        count++;
        // One Brigac object is reused, so each field must be set again on every pass.
        brigacCard.Llc = count;
        brigacCard.Complex = 1;
        brigacCard.Accxyz = DataStorage.SuperElementOriginInGlobalCoordinates;
        brigacCard.AccReal = value.RealAcceleration;
        brigacCard.AccImag = value.ImaginaryAcceleration;

        double[] data = brigacCard.GetDataArray();
        brigacCard.Initialize(data);
        card = new SifCard(brigacCard.Name, data);
        writer.WriteCard(card);
      }

      {
        double[] data = { 0.0 };
        card = new SifCard("IEND", data);
        writer.WriteCard(card);

        writer.Flush();
      }
    }
  }
}
