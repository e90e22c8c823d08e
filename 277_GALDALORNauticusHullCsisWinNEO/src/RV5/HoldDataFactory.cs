using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// The mid hold's data and its load combination dialog for the RV5 ore hold conditions: a forward region hold gets the
	/// forward ore hold dialog, an aft region hold and a midship hold the midship one (the aft hold data has its own checks).
	/// </summary>
	public static class HoldDataFactory
	{
		public static OreHoldData GetHoldDataForOre(FEMLoadCondAndCompLoadsCtrl owner, bool isStrengthAssessment, CargoRegionEnum cargoRegion, int midHoldNo, bool testMode)
		{
			var ctrl = owner.EditController;
			var shipData = new ShipData(ctrl.ShipHM, ctrl.Ship);
			OreHoldData holdData;
			ILoadCombinationForOreHoldView view;
			if (cargoRegion == CargoRegionEnum.ForwardRegion)
			{
				holdData = new OreHoldDataForForward(owner.MelvenixRv5CommandComp, owner.MelvenixRv5CommandLoad, shipData, midHoldNo, cargoRegion);
				view = new LoadCombinationForForwardOreHoldView();
			}
			else
			{
				holdData = cargoRegion == CargoRegionEnum.AftRegion
					? new OreHoldDataForAft(owner.MelvenixRv5CommandComp, owner.MelvenixRv5CommandLoad, shipData, midHoldNo, cargoRegion)
					: new OreHoldDataForMidship(owner.MelvenixRv5CommandComp, owner.MelvenixRv5CommandLoad, shipData, midHoldNo, cargoRegion);
				view = new LoadCombinationForMidshipOreHoldView();
			}
			holdData.View = view;
			view.Presenter.Initialize(ctrl, ctrl.GetSetupDirectory(), ctrl.GetRootDirectory(), shipData, holdData);
			return holdData;
		}

		public static MpvHoldData GetHoldDataForMpv(FEMLoadCondAndCompLoadsCtrl owner, bool isStrengthAssessment, CargoRegionEnum cargoRegion, int midHoldNo)
		{
			var ctrl = owner.EditController;
			var shipData = new ShipData(ctrl.ShipHM, ctrl.Ship);
			var mainHold = owner.MelvenixRv5CommandComp.GetCompartmentsWhere(c => c.Type == Basis.CSRCompartmentTypeEnum.CargoHold && c.HoldNo == midHoldNo).FirstOrDefault();
			return new MpvHoldData(owner, midHoldNo, mainHold, mainHold == null ? null : new Rv5_Design_MPV(ctrl, shipData, midHoldNo, cargoRegion));
		}
	}

	/// <summary>The MPV mid hold: its main bulk (cargo) hold and the load combination dialog over it.</summary>
	public class MpvHoldData
	{
		private readonly IWin32Window _owner;
		private readonly int _midHoldNo;

		public MpvHoldData(IWin32Window owner, int midHoldNo, DNVRV5CompartmentData mainBulkHold, Rv5_Design_MPV view)
		{
			_owner = owner;
			_midHoldNo = midHoldNo;
			GetMainBulkHoldData = mainBulkHold;
			View = view;
		}

		public DNVRV5CompartmentData GetMainBulkHoldData { get; }
		public Rv5_Design_MPV View { get; }

		/// <summary>A cargo hold numbered as the mid hold must be there; else the user is told and nothing is built.</summary>
		public bool IsValid()
		{
			if (GetMainBulkHoldData != null)
				return true;
			MessageBox.Show(_owner, "Cargo hold not found for hold No. " + _midHoldNo + ". Please check 'HoldNo' in the Compartment and Loads tool.", "Warning");
			return false;
		}
	}
}
