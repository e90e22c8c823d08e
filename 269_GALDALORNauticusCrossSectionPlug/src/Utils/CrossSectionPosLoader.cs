/*
 * Copies each row of the data set's CCrossSectPositions table into a CrossSectPositions entry in
 * the given container. A row is skipped when an entry with the same name, start and end is already
 * listed. LoadData only runs this load.
 */
using System;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
  public class CrossSectionPosLoader : ICrossSectionPosLoader
  {
      private const string CrossSectionPosTableName = "CCrossSectPositions";

    /// <summary>
    /// Handle CCrossSectPositions table.
    /// </summary>
    /// <param name="crossSectPositions">Positions to load information into.</param>
    /// <param name="shipDataSet">ShipDataDS which contains original data from .hmx file.</param>
    public void LoadFromCCrossSectPositionsDataTable(CrossPosNTransBulkPos crossSectPositions, ShipDataDS shipDataSet)
    {
      try
      {
        DataRow[] rowsCSPos = shipDataSet.CCrossSectPositions.Select();
        foreach (var row in rowsCSPos)
        {
          var tableRow = ((ShipDataDS.CCrossSectPositionsRow)row);
          var crossSectPos = new CrossSectPositions();
          crossSectPos.SetNewCrossSectionPositions(tableRow);
          crossSectPos.ShipId = tableRow.mShipID;
          crossSectPos.Name = tableRow.mName;
          crossSectPos.PosEnd = tableRow.mPosEnd;
          crossSectPos.PosStart = tableRow.mPosStart;
          crossSectPos.ScriptId = tableRow.mScriptID;
          // Duplicates are judged on Name, PosStart and PosEnd alone, so rows that differ only in
          // ShipId or ScriptId are not added.
          if (!crossSectPositions.CrossSectPosList.Any(x => x.Name == crossSectPos.Name && x.PosEnd == crossSectPos.PosEnd && x.PosStart == crossSectPos.PosStart))
            crossSectPositions.CrossSectPosList.Add(crossSectPos);
        }
      }
      catch (Exception e)
      {
        // Any exception ends the loop and is only written to the console. Entries added before it
        // stay in the list.
        Console.Write(e.Message);
      }
    }
    
    public void LoadData(CrossPosNTransBulkPos crossSectPositions, ShipDataDS shipDataSet)
    {
      //Handle Cross section positions
      LoadFromCCrossSectPositionsDataTable(crossSectPositions, shipDataSet);
    }
  }
}
