using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using GALDALOR.Sesam.Commons.RAO.Analysis;

namespace GALDALOR.Sesam.Commons.RAO.IO
{
  /// <summary>
  /// Class for writing Sestra input file. This kind file is written on an FEM "insert parameter request-file"
  /// </summary>
  public class Sesinp : Common
  {
    /// <summary>
    /// Gets or sets the data storage.
    /// </summary>
    /// <value>The data storage.</value>
    public static DataStorage DataStorage { get; set; }

    /// <summary>
    /// Sestras the input.
    /// </summary>
    public static void SestraInput()
    {
      // Assumes RaoValues is grouped by heading. Each run of equal Heading values becomes one
      // load-case group.
      List<RAOValue> raoValues = DataStorage.RaoValues;
      int superElementNo = DataStorage.SuperElementNo;
      // The S file name is built from the same prefix and superelement number as the L file, so
      // the two files pair up.
      String filename = DataStorage.OutputFilePrefix + "\\S" + superElementNo.ToString(CultureInfo.InvariantCulture) + ".FEM";      // "S" for SESTRA, matches the file name in BRIGAC card in L file
      StreamWriter swSSesam = new StreamWriter(filename);

      // Load-case numbers continue from this offset, in the same order as WriteLFEMFile numbers
      // its BRIGAC cards. Both walk RaoValues from the start.
      int loadCaseCount = DataStorage.OffsetInLoadCaseNumber;
      double waterDepth = DataStorage.WaterDepth;
      double gravity = DataStorage.Gravity;

      #region Load cases in SESTRA
      int loadCaseGroup = 0;
      // Starting at -1 makes the first group begin at index 0. After each pass the loop index
      // jumps to the last index of the group just read.
      int localLoadCaseGroup = -1;
      for (int raoValuesIndex = localLoadCaseGroup; raoValuesIndex < raoValues.Count - 1; raoValuesIndex = localLoadCaseGroup)
      {
        loadCaseGroup++;

        int idSeas = loadCaseGroup;

        #region LOHI card
        int maxAcc = 7;
        Lohi lohi = new Lohi(idSeas, 0, maxAcc, loadCaseGroup, loadCaseGroup, loadCaseGroup);
        SestraCard lohiCard = new SestraCard
        {
          Name = lohi.Name,
          Data = lohi.GetDataArray()
        };
        SestraCardsIO.WriteOneSestraInputCardType2(swSSesam, lohiCard);
        #endregion

        #region SEAS card
        // The group's first entry supplies the heading for the whole group.
        double waveDirection = raoValues[raoValuesIndex + 1].Heading;
        // NB: New FEM format means that SEAS will not contain wave period, wave height or mud coordinate
        Seas seas = new Seas(idSeas, 1, waveDirection, 0, 0, waterDepth, 0);
        SestraCard seasCard = new SestraCard
        {
          Name = seas.Name,
          Data = seas.GetDataArray()
        };
        SestraCardsIO.WriteOneSestraInputCardType1(swSSesam, seasCard);
        #endregion

        #region FRLO card
        List<double> frequencies = new List<double>();

        int heading;
        // The inner loop stops at the first heading change. Example: headings 0,0,30,30 give
        // groups with indexes 0-1 and 2-3.
        for (heading = raoValuesIndex + 1; heading < raoValues.Count; heading++)
        {
          if (heading > raoValuesIndex + 1 && raoValues[heading].Heading != raoValues[heading - 1].Heading)
            break;

          localLoadCaseGroup = heading;

          // Dividing by 2π converts angular frequency to Hz, e.g. 0.628 rad/s becomes 0.1 Hz.
          double frequency = raoValues[heading].DopplerShiftedWaveFrequency / (2.0 * Math.PI);        // [Rad/Sec] --> [Hz]
          frequencies.Add(frequency);
        }

        int nParam = 1;
        Frlo frlo = new Frlo(loadCaseGroup, nParam, frequencies.ToArray());

        SestraCard frloCard = new SestraCard
        {
          Name = frlo.Name,
          Data = frlo.GetDataArray()
        };
        SestraCardsIO.WriteOneSestraInputCardType1(swSSesam, frloCard);
        #endregion

      #region LCOM card
      int nPar = 1;
      int[] lcomParmI = new int[frlo.Frequencies.Length];
      for (int i = 0; i < frlo.Frequencies.Length; i++)
      {
        // We expect that RAO period and direction is overview in the reg file.
        // Given this, identical LCASE will be used for each SESTRA loadcase, which
        // also assumes only one wave height.
        lcomParmI[i] = ++loadCaseCount;
      }
      Lcom lcom = new Lcom(loadCaseGroup, 0, nPar, lcomParmI);
      SestraCard lcomCard = new SestraCard
      {
        Name = lcom.Name,
        Data = lcom.GetDataArray()
      };
      SestraCardsIO.WriteOneSestraInputCardType1(swSSesam, lcomCard);
      #endregion
    }
    #endregion

    swSSesam.Flush();
  }
}
}
