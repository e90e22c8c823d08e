/*
 * Builds the compartment pattern for a middle hold with no cargo hold or ballast tanks aft of it,
 * only machinery spaces. The constructor fills Compartments and MiddleCargoHold at once, so the
 * inherited checks and getters work on the new object. IsValid runs this layout's position checks
 * before the base prompt.
 */
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
  class OreHoldDataForAft : OreHoldData
  {

    public OreHoldDataForAft(GALRETOFEMCommands_Compartments compartmentsCommands, GALRETOFEMCommands_LoadConditions loadConditionsCommands, ShipData shipData, int midHoldNumber, CargoRegionEnum cargoRegion)
      : base(compartmentsCommands, loadConditionsCommands, shipData, midHoldNumber, cargoRegion)
    {
      InitializeCompartments();
    }

    /// <summary>
    /// False for this layout whatever the ship data says; HasVoidSpace below likewise ignores the
    /// compartments.
    /// </summary>
    public override bool IsMidshipWithinMiddleCargoHold()
    {
      return false;
    }

    public override bool HasVoidSpace()
    {
      return false;
    }

    protected void InitializeCompartments()
    {
      var cargoholdCompartments = CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.CargoHold).ToArray();
      // Port tanks lie wholly at positive Y and starboard tanks wholly at negative Y; a tank whose
      // Y range crosses zero is in neither list.
      var portBallastTankCompartments = CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.BallastWaterTank && compartment.MinY > 0.0).ToArray();
      var stbdBallastTankCompartments = CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.BallastWaterTank && compartment.MaxY < 0.0).ToArray();

      // Depth is scaled by 1000 to match compartment Z, so D 20 gives a limit of 10000. Top-site
      // tanks reaching above it are taken as topside tanks, the rest as hoppers.
      double halfShipsHeight = 1000 * ShipData.Ship.MainDimensions.D / 2;
      var topsideTanks = CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.TopSiteTank 
      && compartment.MaxZ > halfShipsHeight).OrderBy(compartment => compartment.MinX).ToArray();

      // After sorting by MinX, the tanks are split into port and starboard by the Y sign, as for
      // the ballast tanks.
      var topsideTankPortCompartment = topsideTanks.Where(compartment => compartment.MinY > 0.0).ToArray();
      var topsideTankStbdCompartment = topsideTanks.Where(compartment => compartment.MaxY < 0.0).ToArray();

      // Lower top-site tanks are kept only when their HoldNo is one greater than the middle
      // hold's.
      var hoppersAtAft = CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.TopSiteTank
       && compartment.MaxZ <= halfShipsHeight && IsAtAft(compartment)).ToArray();

      var enginerRoomCompartments = CompartmentsCommands.GetCompartmentsWhere(compartment => compartment.Type == Basis.CSRCompartmentTypeEnum.MachinerySpace).ToArray();

      // For cargo holds and ballast tanks the first array is empty, and IsValid checks only Middle
      // and Forward for them, so nothing is expected aft; machinery spaces are added directly at
      // Aft.
      Compartments = new Pattern<DNVRV5CompartmentData[]>()
        .AddPatternFor(Basis.CSRCompartmentTypeEnum.CargoHold,
          Side.Center,
          new DNVRV5CompartmentData[][] { new DNVRV5CompartmentData[] { }, cargoholdCompartments.Where(IsAtMiddle).ToArray(), cargoholdCompartments.Where(IsAtForward).ToArray() })
        .AddPatternFor(Basis.CSRCompartmentTypeEnum.BallastWaterTank,
          Side.Port,
          new DNVRV5CompartmentData[][] { new DNVRV5CompartmentData[] { }, portBallastTankCompartments.Where(IsAtMiddle).ToArray(), portBallastTankCompartments.Where(IsAtForward).ToArray() })
        .AddPatternFor(Basis.CSRCompartmentTypeEnum.BallastWaterTank,
          Side.Starboard,
          new DNVRV5CompartmentData[][] { new DNVRV5CompartmentData[] { }, stbdBallastTankCompartments.Where(IsAtMiddle).ToArray(), stbdBallastTankCompartments.Where(IsAtForward).ToArray() })
        .AddPatternFor(Basis.CSRCompartmentTypeEnum.TopSiteTank,
          Side.Center,
          new DNVRV5CompartmentData[][] { topsideTankPortCompartment, hoppersAtAft, topsideTankStbdCompartment })
        .AddPosition(Basis.CSRCompartmentTypeEnum.MachinerySpace,
          Side.Center,
          LongitudinalPosition.Aft,
          enginerRoomCompartments);

      // First throws when no cargo hold has HoldNo equal to MidHoldNumber, so construction fails
      // before any warning can be collected.
      MiddleCargoHold = Compartments.GetPosition(Side.Center, LongitudinalPosition.Middle, Basis.CSRCompartmentTypeEnum.CargoHold).First();
    }

    public override bool IsValid()
    {
      // Top-site tanks are left out of both longitudinal checks, since the topside arrays are not
      // split by hold number.
      CheckIfCargoHoldAndBallastTankCompartmentsExist(LongitudinalPosition.Middle, LongitudinalPosition.Forward);
      CheckAftCompartmentsLongitudinalPosition(Basis.CSRCompartmentTypeEnum.TopSiteTank);
      CheckForwardCompartmentsLongitudinalPositon(Basis.CSRCompartmentTypeEnum.TopSiteTank);

      return base.IsValid();
    }
  }
}
