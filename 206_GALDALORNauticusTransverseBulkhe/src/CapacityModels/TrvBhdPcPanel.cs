using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.ShipRules.PanelCalcComponent;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels
{
  /// <summary>
  /// The parent class for all panel capacity objects
  /// </summary>
  /// <seealso cref="GALDALOR.Nauticus.TransverseBulkhead.Plugin.CapacityModels.TrvBhdPcObject" />
  /// <seealso cref="OBBEBEX.ShipRules.PanelCalcComponent.IPcPanel" />
  public class TrvBhdPcPanel : TrvBhdPcObject, IPcPanel
  {
    /// <summary>
    /// Gets or sets the name of the panel.
    /// </summary>
    /// <value>
    /// The name of the panel.
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the panel.
    /// </summary>
    /// <value>
    /// The panel.
    /// </value>
    public Panel Panel { get; set; }
    /// <summary>
    /// Gets or sets the structural part the panel belongs to.
    /// </summary>
    /// <value>
    /// The structural part.
    /// </value>
    public IPcStructurePart PcStructurePart { get; set; }

    /// <summary>
    /// The plate list has a setter but the long stiffener list does not, so only the plate and
    /// stiffener lists can be replaced as a whole.
    /// </summary>
    public List<IPcPlate> PcPlates { get; set; } = new List<IPcPlate>();
    public List<IPcLongStiffener> PcLongStiffeners { get; } = new List<IPcLongStiffener>();
    public List<IPcStiffener> PcStiffeners { get; set; } = new List<IPcStiffener>();

    /// <summary>
    /// Adds the plate to the capacity model.
    /// </summary>
    /// <param name="plate">The plate.</param>
    /// <param name="trvBhdEpps">Defines the epps.</param>
    /// <returns>The capacity model plate.</returns>
    public IPcPlate AddPlateToCapacityModels(Plate plate, List<TrvBhdEpp> trvBhdEpps)
    {
      //Add to capacity model
      TrvBhdPcPlate newCapacityModelPlate = new TrvBhdPcPlate { Plate = plate, PcPanel = this };

      // Epps are attached before the script id is made. The plate joins PcPlates only after its id
      // is chosen, so it is never compared with itself.
      foreach (TrvBhdEpp trvBhdEpp in trvBhdEpps)
      {
        newCapacityModelPlate.AddEppToCapacityModels(trvBhdEpp, this);
      }

      //Get unique reference name
      newCapacityModelPlate.ScriptId = CreateScriptId(plate.Name + "_plate_", PcPlates.
        Where((IPcPlate p) => p is TrvBhdPcObject).Select(p => p as TrvBhdPcObject).ToList());

      PcPlates.Add(newCapacityModelPlate);
      return newCapacityModelPlate;
    }

    /// <summary>
    /// Creates the stiffener script id.
    /// </summary>
    /// <param name="stiffener">The stiffener.</param>
    /// <returns>A unique script id for the stiffener.</returns>
    public string CreateStiffenerScriptId(Stiffener stiffener)
    {
      string result = CreateScriptId(stiffener.Name + "_stiffener_",
        PcStiffeners.Where(p => p is TrvBhdPcObject).Select(p => p as TrvBhdPcObject).ToList());
      return result;
    }

    /// <summary>
    /// Finds the segment end node farthest from the centreline with matching level-1 and level-2
    /// function types. Node X is read as y and node Y as z, both in metres and returned in
    /// millimetres.
    /// </summary>
    public bool GetZatMaxY(MEnumLevel1 level1Pos, MEnumLevel2 level2Pos, out double ymm, out double zmm)
    {
      double yM = 0.0;
      double zM = 0.0;
      bool foundSurface = false;

      // The result is null when the structure part is not a TransverseBulkheadPart. Then the
      // method returns false with both outputs at zero.
      var uvSegList = (PcStructurePart as TransverseBulkheadPart)?.AllSegments.Where(
            p => (int) p.FunctionType.Value == (int) level1Pos 
            && (int) p.FunctionTypeLevel2.Value == (int) level2Pos);
      if (uvSegList != null && uvSegList.Any())
      {
        foreach (var seg in uvSegList)
        {
          if (seg.StartNode.HasValue)
          {
            // A strict comparison means that with equal |X| the first node found keeps its z, and
            // a node at X = 0 never replaces the initial z of 0.
            if (Math.Abs(seg.StartNode.Value.X) > yM)
            {
              yM = Math.Abs(seg.StartNode.Value.X);
              zM = seg.StartNode.Value.Y;
            }
          }

          if (seg.EndNode.HasValue)
          {
            if (Math.Abs(seg.EndNode.Value.X) > yM)
            {
              yM = Math.Abs(seg.EndNode.Value.X);
              zM = seg.EndNode.Value.Y;
            }
          }

          // Any matching segment counts as found, even one with neither node set, and then the
          // outputs stay zero.
          foundSurface = true;
        }
      }

      // Conversion here multiplies without rounding, unlike ConvertMToMM.
      ymm = yM * 1000.0;
      zmm = zM * 1000.0;

      return foundSurface;
    }

    /// <summary>
    /// Panels the has superstructure or deckhouse position code.
    /// </summary>
    /// <returns>True if any plate has a superstructure or deckhouse position code.</returns>
    public bool PanelHasSuperstructureOrDeckhousePosCode()
    {
      foreach (var plate in PcPlates)
      {
        if (plate.Level1Position == MEnumLevel1.SUPERSTRUCTURE ||
            plate.Level1Position == MEnumLevel1.SUPERSTRUCTURE_PROT_LIN ||
            plate.Level1Position == MEnumLevel1.SUPER_SIDE ||
            plate.Level1Position == MEnumLevel1.DECKHOUSE ||
            plate.Level1Position == MEnumLevel1.DECKHOUSE_PROT_LIN ||
            plate.Level1Position == MEnumLevel1.HOUSE_SIDE)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Panels the is superstructure part of shell.
    /// </summary>
    /// <exception cref="System.NotSupportedException"></exception>
    public bool PanelIsSuperstructurePartOfShell()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Gets the requirements.
    /// </summary>
    /// <value>
    /// The requirements.
    /// </value>
    public IPcRequirements Requirements
    {
      get
      {
        // Each read returns a new instance, so state set on one result is not seen on the next
        // read.
        var requirements = new TrvBhdPcRequirements();
        return requirements;
      }
    }

    /// <summary>
    /// Gets the results container.
    /// </summary>
    /// <value>
    /// The results container.
    /// </value>
    public IPcResultsContainer ResultsContainer
    {
      get
      {
        var resultsContainer = new TrvBhdPcResultsContainer();
        return resultsContainer;
      }
    }

    public double Bilge_S1
    {
      get { throw new NotSupportedException(); }
    }

    public double Bilge_S2
    {
      get { throw new NotSupportedException(); }
    }
  }
}
