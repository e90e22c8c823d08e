/*
 * Holds the compartments around one middle cargo hold and answers position and draught questions
 * about it for building loading conditions. A subclass fills Compartments and MiddleCargoHold, and
 * every method reading MiddleCargoHold relies on that. The protected checks append lines to a
 * shared Warnings buffer, which IsValid then shows in a Yes/No box. Hold numbers rise toward aft,
 * so the neighbours of hold N are N-1 forward and N+1 aft.
 */
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.GALRETO;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
  public abstract class OreHoldData
  {
    public ILoadCombinationForOreHoldView View { get; set; }

    public int MidHoldNumber { get; private set; }

    public Pattern<DNVRV5CompartmentData[]> Compartments { get; protected set; }

    public CsisModel.Enums.CargoRegionEnum CargoRegion { get; private set; }

    protected GALRETOFEMCommands_Compartments CompartmentsCommands { get; set; }

    /// <summary>
    /// The single cargo hold at the middle position; its xCg is the reference that the forward and
    /// aft checks compare against.
    /// </summary>
    protected DNVRV5CompartmentData MiddleCargoHold { get; set; }

    protected ShipData ShipData { get; set; }

    protected StringBuilder Warnings { get; private set; }

    protected OreHoldData()
    {
      Warnings = new StringBuilder();
    }

    protected OreHoldData(GALRETOFEMCommands_Compartments compartmentsCommands, GALRETOFEMCommands_LoadConditions loadConditionsCommands, ShipData shipData, int midHoldNumber, CsisModel.Enums.CargoRegionEnum cargoRegion)
    {
      CompartmentsCommands = compartmentsCommands;
      ShipData = shipData;
      MidHoldNumber = midHoldNumber;
      CargoRegion = cargoRegion;
      Warnings = new StringBuilder();
    }

    /// <summary>
    /// Returns true at once when no check added a warning; otherwise it appends the question and
    /// returns true only if the user answers Yes.
    /// </summary>
    public virtual bool IsValid()
    {
      if (Warnings.Length == 0)
        return true;

      Warnings.AppendLine("");
      Warnings.AppendLine("Create loading conditions?");

      return MessageBox.Show(Warnings.ToString(), "Warning", MessageBoxButtons.YesNo) == DialogResult.Yes;
    }

    public virtual bool IsMidshipWithinMiddleCargoHold()
    {
      // Compartment X limits are divided by 1000 before comparing with the midship position, and
      // the bounds are strict. For MinX 90000 and MaxX 110000 the hold spans 90 to 110, so midship
      // 100 gives true and midship 110 gives false.
      return (MiddleCargoHold.MinX / 1000d < ShipData.MidshipPosition && MiddleCargoHold.MaxX / 1000d > ShipData.MidshipPosition);
    }

    public bool IsMiddleCargoHoldWithinMidshipRegion()
    {
      double shipL = ShipData.GetShipL();
      // The region runs from 0.3 L to 0.7 L past an offset of Lbp minus L. With Lbp 200 and L 196
      // it spans 62.8 to 141.2.
      double startRegion = ShipData.GetShipLbp() - shipL + 0.3 * shipL;
      double endRegion = ShipData.GetShipLbp() - shipL + 0.7 * shipL;
      double compartmentLongitudinalpos = MiddleCargoHold.xCg;
      // An xCg of exactly zero counts as unset and is replaced by the MinX/MaxX midpoint scaled by
      // 1/1000, so 90000 and 110000 give 100.
      if (Math.Abs(compartmentLongitudinalpos) <= 0.0)
        compartmentLongitudinalpos = (MiddleCargoHold.MinX + MiddleCargoHold.MaxX) / 2000;
      return (compartmentLongitudinalpos >= startRegion && compartmentLongitudinalpos <= endRegion);
    }

    public bool IsCargoHoldForwardOfMidship()
    {
      double shipL = ShipData.GetShipL();
      // Uses the same 0.7 L end as the midship region, so a hold past that point counts as
      // forward; the xCg fallback works as above.
      double startRegion = ShipData.GetShipLbp() - shipL + 0.7 * shipL;
      double compartmentLongitudinalpos = MiddleCargoHold.xCg;
      if (Math.Abs(compartmentLongitudinalpos) <= 0.0)
        compartmentLongitudinalpos = (MiddleCargoHold.MinX + MiddleCargoHold.MaxX) / 2000;
      return (compartmentLongitudinalpos >= startRegion);
    }

    public virtual bool HasVoidSpace()
    {
      return CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.VoidSpace && compartment.HoldNo == MidHoldNumber).Any();
    }

    public double MaximumEmptySeaDraught()
    {
      return MiddleCargoHold.TmaxEmptySea;
    }

    public double MaximumEmptyHarbourDraught()
    {
      return MiddleCargoHold.TmaxEmptyHar;
    }

    public double MinimumFullHarbourDraught()
    {
      return MiddleCargoHold.TminFullHar;
    }

    /// <summary>
    /// With MidHoldNumber 3 the aft hold is 4 and, in IsAtForward, the forward hold is 2.
    /// </summary>
    protected bool IsAtAft(CompartmentData compartmentData)
    {
      return compartmentData.HoldNo == MidHoldNumber + 1;
    }

    protected bool IsAtMiddle(CompartmentData compartmentData)
    {
      return compartmentData.HoldNo == MidHoldNumber;
    }

    protected bool IsAtForward(CompartmentData compartmentData)
    {
      return compartmentData.HoldNo == MidHoldNumber - 1;
    }

    protected void CheckIfCargoHoldAndBallastTankCompartmentsExist(params LongitudinalPosition[] longitudinalPositions)
    {
      foreach (LongitudinalPosition longipos in longitudinalPositions)
      {
        // The centre cargo hold must exist exactly once at each given position, while ballast
        // tanks need at least one per side; each missing item adds its own warning line.
        if ((Compartments.GetPosition(Side.Center, longipos, Basis.CSRCompartmentTypeEnum.CargoHold).Count() != 1))
        {
          Warnings.AppendLine(string.Format("Cargo hold not found at {0} position. Please check 'HoldNo' in the Compartment and Loads tool.", longipos));
        }

        if (!Compartments.GetPosition(Side.Port, longipos, Basis.CSRCompartmentTypeEnum.BallastWaterTank).Any())
        {
          Warnings.AppendLine(string.Format("Ballast tank not found at {0} Port position. Please check 'HoldNo' in the Compartment and Loads tool.", longipos));
        }

        if (!Compartments.GetPosition(Side.Starboard, longipos, Basis.CSRCompartmentTypeEnum.BallastWaterTank).Any())
        {
          Warnings.AppendLine(string.Format("Ballast tank not found at {0} Starboard position. Please check 'HoldNo' in the Compartment and Loads tool.", longipos));
        }
      }
    }

    protected void CheckForwardCompartmentsLongitudinalPositon(params Basis.CSRCompartmentTypeEnum[] excludeCompartmentTypes)
    {
      // Takes every compartment filed under Forward, minus the excluded types, and warns for each
      // whose xCg is below the middle hold's, since forward compartments should have the larger
      // xCg.
      foreach (var compartment in Compartments.Positions.Where(position => position.Key.LongitudinalPosition == LongitudinalPosition.Forward && !excludeCompartmentTypes.Contains(position.Key.CompartmentType)).SelectMany(position => position.Value))
      {
        if (compartment.xCg < MiddleCargoHold.xCg)
        {
          Warnings.AppendLine(string.Format("Compartment {0} No. {1} is not forward of given hold No. {2}. Please check 'HoldNo' in the Compartment and Loads tool.", compartment.Name, compartment.HoldNo, MidHoldNumber));
        }
      }
    }

    protected void CheckAftCompartmentsLongitudinalPosition(params Basis.CSRCompartmentTypeEnum[] excludeCompartmentTypes)
    {
      foreach (var compartment in Compartments.Positions.Where(position => position.Key.LongitudinalPosition == LongitudinalPosition.Aft && !excludeCompartmentTypes.Contains(position.Key.CompartmentType)).SelectMany(position => position.Value))
      {
        // Mirror of the forward check: an aft compartment whose xCg exceeds the middle hold's is
        // reported.
        if (compartment.xCg > MiddleCargoHold.xCg)
        {
          Warnings.AppendLine(string.Format("Compartment {0} No. {1} is not aft of given hold No. {2}. Please check 'HoldNo' in the Compartment and Loads tool.", compartment.Name, compartment.HoldNo, MidHoldNumber));
        }
      }
    }
  }
}
