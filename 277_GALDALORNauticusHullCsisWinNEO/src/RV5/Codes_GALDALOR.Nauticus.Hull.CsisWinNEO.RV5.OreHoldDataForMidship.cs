/*
 * Groups the compartments around a middle cargo hold for a midship hold model. Cargo holds, port
 * tanks (wholly at positive y) and starboard tanks (wholly at negative y) are each split into aft,
 * middle and forward slots by IsAtAft, IsAtMiddle and IsAtForward. The middle cargo hold is then
 * taken from the result. IsValid requires all three positions to be filled before it defers to the
 * base checks.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.GALRETO;
using System;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	public class OreHoldDataForMidship : OreHoldData
	{
		public OreHoldDataForMidship(GALRETOFEMCommands_Compartments compartmentsCommands, GALRETOFEMCommands_LoadConditions loadConditionsCommands, ShipData shipData, int midHoldNumber, CargoRegionEnum cargoRegion)
			: base(compartmentsCommands, loadConditionsCommands, shipData, midHoldNumber, cargoRegion)
		{
			InitializeCompartments();
		}

		/// <summary>
		/// Because it is protected, derived types can call it again, and each call replaces both
		/// Compartments and MiddleCargoHold.
		/// </summary>
		protected void InitializeCompartments()
		{
			DNVRV5CompartmentData[] array = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold).ToArray();
			DNVRV5CompartmentData[] array2 = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank && compartment.MinY > 0.0).ToArray();
			DNVRV5CompartmentData[] array3 = CompartmentsCommands.GetCompartmentsWhere((DNVRV5CompartmentData compartment) => compartment.Type == GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank && compartment.MaxY < 0.0).ToArray();
			base.Compartments = new Pattern<DNVRV5CompartmentData[]>().AddPatternFor(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold, Side.Center, array.Where(IsAtAft).ToArray(), array.Where(IsAtMiddle).ToArray(), array.Where(IsAtForward).ToArray()).AddPatternFor(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank, Side.Port, array2.Where(IsAtAft).ToArray(), array2.Where(IsAtMiddle).ToArray(), array2.Where(IsAtForward).ToArray()).AddPatternFor(GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.BallastWaterTank, Side.Starboard, array3.Where(IsAtAft).ToArray(), array3.Where(IsAtMiddle).ToArray(), array3.Where(IsAtForward).ToArray());
			// First throws InvalidOperationException when no cargo hold is classed as middle; if
			// several match, the first one returned is used.
			base.MiddleCargoHold = base.Compartments.GetPosition(Side.Center, LongitudinalPosition.Middle, GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum.CargoHold).First();
		}

		public override bool IsValid()
		{
			// Unlike the forward-region variant, forward holds and tanks are required as well,
			// since this layout fills all three slots.
			CheckIfCargoHoldAndBallastTankCompartmentsExist(new LongitudinalPosition[3]
			{
				LongitudinalPosition.Aft,
				LongitudinalPosition.Middle,
				LongitudinalPosition.Forward
			});
			CheckAftCompartmentsLongitudinalPosition();
			CheckForwardCompartmentsLongitudinalPositon();
			return base.IsValid();
		}
	}
}
