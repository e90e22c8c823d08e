using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	public partial class FEMLoadCondAndCompLoadsCtrl
	{
		/// <summary>
		/// The RV5 standard loading conditions, as the HSR ones: for a bulk carrier the mid hold (and whether it is empty) is
		/// asked for, or taken as it stands in test mode (empty if the ship's empty holds hold it), and the bulk conditions are
		/// built for it; for a tanker the mid tank (by default the one at midship) and the cargo region are asked for and the tank
		/// load combination dialog builds them. Ore carriers, general cargo ships/MPVs and container ships are asked for the mid hold
		/// and cargo region and get their load combination dialogs (a container ship's fuel gas or fuel oil tanks between the holds
		/// beside the mid hold choose its page).
		/// </summary>
		private void CreateStandardLoadConditionsGalreTo(bool designLoadConditions, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
		{
			if (loadingConditions == null || _ctrl?.Ship?.CompAndLoads.DataSet == null)
			{
				return;
			}

			var rules = _ctrl.ShipHM.ApplicableRules;
			var dryCargo = rules.IsDryCargo ? rules.DryCargoEnum : GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.none;
			if (rules.IsOreCarrier || dryCargo == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.DC_OreCarrier
				|| dryCargo == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.DC_GeneralCargoShip_MPV || rules.IsContainerCarrier)
			{
				var midHoldNo = CurrentMidHoldNo;
				if (!_testMode && !AskMidHold(ref midHoldNo))
					return;
				if (rules.IsContainerCarrier)
					CreateStandardLoadConditionsGalreToContainer(designLoadConditions, midHoldNo, loadingConditions);
				else if (dryCargo == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoNotationsEnum.DC_GeneralCargoShip_MPV)
					CreateStandardLoadConditionsMelvenixRv5Mpv(designLoadConditions, midHoldNo, _cargoRegion, loadingConditions, true, true, true, true);
				else
					CreateStandardLoadConditionsMelvenixRv5Ore(designLoadConditions, midHoldNo, _cargoRegion, loadingConditions);
				return;
			}

			if (_ctrl.ClassNotationBulkCarrier <= 0 && _ctrl.ShipHM.ApplicableRules.IsTanker)
			{
				CreateStandardLoadConditionsGalreToTank(designLoadConditions, loadingConditions);
				return;
			}

			if (_ctrl.ClassNotationBulkCarrier <= 0)
			{
				if (!_testMode)
					MessageBox.Show(this, "Standard loading conditions of these rules are available for bulk carriers and tankers only.", "Create loading conditions",
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var emptyHolds = new List<int>();
			MelvenixRv5CommandComp.GetEmptyHolds(emptyHolds);

			var holdNo = CurrentMidHoldNo;
			var isEmptyHold = emptyHolds.Contains(holdNo);
			if (!_testMode)
			{
				var dlg = new MidHoldDialog();
				// the mid hold is asked for as empty or loaded only for the notation whose dialogs tell the two apart
				dlg.SetMidHoldIsEmptyHoldVisible(_ctrl.DryCargoStrengthNotation == GALDALOR.Nauticus.Hull.CsisModel.Enums.DryCargoStrengthNotations.Types.ESP);
				dlg.SetCompartmentCommand(MelvenixRv5CommandComp);
				dlg.SetEmptyHolds(emptyHolds);
				if (CurrentMidHoldNo > 0)
				{
					dlg.SetMidHoldNo(CurrentMidHoldNo);
				}
				dlg.SetCargoRegionVisible(true);
				dlg.SetRootDirectory(_ctrl.GetRootDirectory());
				dlg.ReadLastUsedSettings();
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				holdNo = dlg.GetMidHoldNo();
				isEmptyHold = dlg.GetMidHoldIsEmptyHold();
				_cargoRegion = dlg.CargoRegion;
			}

			CreateStandardLoadConditionsMelvenixRv5Bulk(designLoadConditions, holdNo, isEmptyHold, _cargoRegion, loadingConditions);
		}

		/// <summary>The mid hold and cargo region, asked for; false when the user cancels.</summary>
		private bool AskMidHold(ref int holdNo)
		{
			var dlg = new MidHoldDialog();
			dlg.SetCompartmentCommand(MelvenixRv5CommandComp);
			if (holdNo > 0)
			{
				dlg.SetMidHoldNo(holdNo);
			}
			dlg.SetCargoRegionVisible(true);
			dlg.SetRootDirectory(_ctrl.GetRootDirectory());
			dlg.ReadLastUsedSettings();
			if (dlg.ShowDialog(this) != DialogResult.OK)
			{
				return false;
			}
			holdNo = dlg.GetMidHoldNo();
			_cargoRegion = dlg.CargoRegion;
			return true;
		}

		/// <summary>
		/// The container holds beside the mid hold (holds are numbered from forward): fuel gas tanks between them (the ship has a gas
		/// fuel tank type) give the fuel gas pages, other fuel tanks there the fuel oil page, none the plain container page.
		/// </summary>
		private void CreateStandardLoadConditionsGalreToContainer(bool designLoadConditions, int midHoldNo, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
		{
			var holds = new List<CompAndLoadsDS.CCompartment>();
			var fuelTanks = new List<CompAndLoadsDS.CCompartment>();
			var message = "";
			if (MelvenixRv5CommandComp.GetContainerHoldCompartments(midHoldNo + 1, midHoldNo - 1, holds, ref message))
				MelvenixRv5CommandComp.GetCsisFuelOilAndFuelGasCompartmentsBetweenHolds(holds, fuelTanks, out _);
			var notations = _ctrl.Ship.ShipData.CVesselClassNotationsAttr;
			var fuelGas = fuelTanks.Count > 0 && !notations.IsmGasFuelTankTypeNull();
			CreateStandardLoadConditionsRv5RulesContainer(midHoldNo + 1, midHoldNo, midHoldNo - 1, _cargoRegion, fuelTanks.Count > 0 && !fuelGas, fuelGas,
				designLoadConditions, loadingConditions);
		}

		/// <summary>The tanker's mid tank: the preset one, else the one at midship of the rule length; asked for with the cargo region unless in test mode.</summary>
		private void CreateStandardLoadConditionsGalreToTank(bool designLoadConditions, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
		{
			var tankNo = CurrentMidHoldNo > 0 ? CurrentMidHoldNo
				: MelvenixRv5CommandComp.GetCSISTankHoldNoAtX(ShipData.GetShipLbp() - 0.5 * ShipData.GetShipL());
			if (!_testMode)
			{
				var dlg = new MidHoldDialog();
				dlg.SetCompartmentCommand(MelvenixRv5CommandComp);
				dlg.SetTankerConfiguration();
				if (tankNo > 0)
				{
					dlg.SetMidHoldNo(tankNo);
				}
				dlg.SetCargoRegionVisible(true);
				dlg.SetRootDirectory(_ctrl.GetRootDirectory());
				dlg.ReadLastUsedSettings();
				if (dlg.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				tankNo = dlg.GetMidHoldNo();
				_cargoRegion = dlg.CargoRegion;
			}

			CreateStandardLoadConditionsMelvenixRv5Tank(designLoadConditions, tankNo, _cargoRegion, loadingConditions);
		}
	}
}
