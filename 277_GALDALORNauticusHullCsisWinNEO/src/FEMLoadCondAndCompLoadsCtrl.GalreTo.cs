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
		/// load combination dialog builds them. The RV5 load combination dialogs of ore carriers, MPVs and container ships are not
		/// part of this build, so for those the user is told so.
		/// </summary>
		private void CreateStandardLoadConditionsGalreTo(bool designLoadConditions, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
		{
			if (loadingConditions == null || _ctrl?.Ship?.CompAndLoads.DataSet == null)
			{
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
