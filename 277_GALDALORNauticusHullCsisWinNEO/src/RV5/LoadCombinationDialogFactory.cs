using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// Picks the RV5 load combination dialog of a tanker: independent prismatic (type A/B) and cylindrical (type C) tanks of a
	/// liquefied gas tanker have their own dialogs; other tankers (membrane gas tankers among them) get the membrane tank dialog of
	/// the cargo region (aft, forward, else midship). A liquefied gas tanker of another or no sub notation gets none (null).
	/// </summary>
	public static class LoadCombinationDialogFactory
	{
		public static ILoadCombinationTankView GetDialogForTanker(FEMLoadCondAndCompLoadsCtrl owner, CargoRegionEnum cargoRegion, bool designLoadConditions,
			int ballastTankCount, int midTankNo, RuleFlagEnum ruleFlag)
		{
			var ctrl = owner.EditController;
			var rules = ctrl.ShipHM.ApplicableRules;
			ILoadCombinationTankView view;
			if (rules.IsGasTanker_PrismaticAandB)
				view = new LoadCombinationForMidshipIndependentTankView(cargoRegion);
			else if (rules.IsGasTanker_Cylindrical)
				view = new LoadCombinationForLngIndependentCylindricalTankView(cargoRegion);
			else if (rules.IsTankerForLiquefiedGasSubnotation && !(ctrl.Ship?.ShipData?.IsGasTanker_Membrane ?? false))
				return null;
			else if (cargoRegion == CargoRegionEnum.AftRegion)
				view = new LoadCombinationForAftMembraneTankView();
			else if (cargoRegion == CargoRegionEnum.ForwardRegion)
				view = new LoadCombinationForForwardMembraneTankView();
			else
				view = new LoadCombinationForMidshipMembraneTankView();

			owner.MelvenixRv5CommandLoad.GetTransverseBulkheadPositionsForHoldNo(midTankNo, out var aftBulkhead, out var forwardBulkhead);
			// the damaged draught only feeds the default pattern tables, which stand in no file
			view.PresenterInterface.Initialize(ctrl, new ShipData(ctrl.ShipHM, ctrl.Ship), ctrl.GetSetupDirectory(), midTankNo, cargoRegion,
				0.0, aftBulkhead, forwardBulkhead);
			return view;
		}
	}

	/// <summary>Checks that the mid tank's cargo and ballast tanks are there before the tank load combinations are built; tells the user what is missing.</summary>
	public class CompartmentValidatorForTanker
	{
		private readonly IWin32Window _owner;
		private readonly CargoRegionEnum _cargoRegion;
		private readonly int _midTankNo, _oilCount, _ballastCount, _liquidCargoCount;

		public CompartmentValidatorForTanker(IWin32Window owner, CargoRegionEnum cargoRegion, int midTankNo, int oilCount, int ballastCount, int liquidCargoCount)
		{
			_owner = owner;
			_cargoRegion = cargoRegion;
			_midTankNo = midTankNo;
			_oilCount = oilCount;
			_ballastCount = ballastCount;
			_liquidCargoCount = liquidCargoCount;
		}

		public bool IsValid()
		{
			string missing = null;
			if (_midTankNo <= 0)
				missing = "No mid tank is selected.";
			else if (_liquidCargoCount == 0)
				missing = "No cargo tanks are defined for mid tank " + _midTankNo + ".";
			else if (_ballastCount == 0)
				missing = "No ballast tanks are defined for mid tank " + _midTankNo + ".";
			if (missing == null)
				return true;
			MessageBox.Show(_owner, missing + "\nPlease review the compartments (" + _cargoRegion + ").", "Create loading conditions", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
}
