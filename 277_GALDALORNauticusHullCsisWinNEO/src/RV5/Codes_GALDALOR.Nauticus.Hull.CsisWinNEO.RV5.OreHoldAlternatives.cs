/*
 * Groups the compartments around a middle cargo hold for a forward-region hold model. Cargo holds
 * and port and starboard ballast tanks are sorted into aft and middle slots, with their forward
 * slots left empty. Void spaces lying forward of the middle hold then go into the forward slot.
 * The constructor must call InitializeCompartments before AddForwardmostVoidSpaces, because the
 * latter reads the MiddleCargoHold that the former sets.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.GALRETO;
using System;
using System.Linq;
namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	internal class OreHoldDataForForward : OreHoldData
	{
		public OreHoldDataForForward(GALRETOFEMCommands_Compartments compartmentsCommands, GALRETOFEMCommands_LoadConditions loadConditionsCommands, ShipData shipData, int midHoldNumber, CargoRegionEnum cargoRegion)
			: base(compartmentsCommands, loadConditionsCommands, shipData, midHoldNumber, cargoRegion)
		{
			InitializeCompartments();
			AddForwardmostVoidSpaces();
		}

		private void InitializeCompartments()
		{
			DNVRV5CompartmentData[] array = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold).ToArray();
			// Port tanks lie wholly at positive y and starboard tanks wholly at negative y, so a
			// tank with MinY <= 0 and MaxY >= 0 is in neither set.
			DNVRV5CompartmentData[] array2 = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank && compartment.MinY > 0.0).ToArray();
			DNVRV5CompartmentData[] array3 = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank && compartment.MaxY < 0.0).ToArray();
			base.Compartments = new Pattern<DNVRV5CompartmentData[]>().AddPatternFor(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold, Side.Center, array.Where(IsAtAft).ToArray(), array.Where(IsAtMiddle).ToArray(), Array.Empty<DNVRV5CompartmentData>()).AddPatternFor(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank, Side.Port, array2.Where(IsAtAft).ToArray(), array2.Where(IsAtMiddle).ToArray(), Array.Empty<DNVRV5CompartmentData>()).AddPatternFor(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank, Side.Starboard, array3.Where(IsAtAft).ToArray(), array3.Where(IsAtMiddle).ToArray(), Array.Empty<DNVRV5CompartmentData>());
			// First throws InvalidOperationException when no cargo hold is classed as middle, so
			// construction fails if the middle hold cannot be found; if several match, the first
			// one returned is used.
			base.MiddleCargoHold = base.Compartments.GetPosition(Side.Center, LongitudinalPosition.Middle, GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold).First();
		}

		private void AddForwardmostVoidSpaces()
		{
			double forwardmostBulkheadPositon = base.MiddleCargoHold.MaxX;
			// The 0.001 tolerance admits voids that start just aft of the bulkhead: with MaxX
			// 100.0, a void with MinX 99.9995 passes (100.0005 > 100.0), but one with MinX 99.998
			// does not.
			DNVRV5CompartmentData[] dataSets = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.VoidSpace && compartment.MinX + 0.001 > forwardmostBulkheadPositon).ToArray();
			base.Compartments.AddPosition(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.VoidSpace, Side.Center, LongitudinalPosition.Forward, dataSets);
		}

		public override bool IsValid()
		{
			// Only aft and middle positions are required here, because the forward slot holds void
			// spaces rather than cargo holds or tanks.
			CheckIfCargoHoldAndBallastTankCompartmentsExist(new LongitudinalPosition[2]
			{
				LongitudinalPosition.Aft,
				LongitudinalPosition.Middle
			});
			CheckAftCompartmentsLongitudinalPosition();
			CheckForwardCompartmentsLongitudinalPositon();
			return base.IsValid();
		}
	}
}
