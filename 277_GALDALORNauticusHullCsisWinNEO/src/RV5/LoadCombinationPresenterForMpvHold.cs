using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.GALRETO;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// The MPV hold's load combinations and the loads they put into the main bulk hold of a load condition: cargo or water ballast
	/// filling the hold, the two cranes' safe working loads, and the block loads on inner bottom, tween deck and main deck hatch
	/// covers (the hold's length in thirds: aft and fore thirds and the middle third take the combination's factors).
	/// </summary>
	public class LoadCombinationPresenterForMpvHold : LoadCombinationPresenter<LoadCombinationModelForMpvHold>
	{
		private readonly ILoadCombinationForMpvViewControls _view;
		private ShipData _shipData;
		private EditCompartmentController _ctrl;

		public LoadCombinationPresenterForMpvHold(ILoadCombinationForMpvViewControls view)
		{
			_view = view;
		}

		public DNVRV5CompartmentData MainBulkCompartment { get; set; }

		public void Initialize(EditCompartmentController ctrl, ShipData shipData, int midHoldNo, CargoRegionEnum cargoRegion)
		{
			_ctrl = ctrl;
			_shipData = shipData;
			Initialize(ctrl.GetSetupDirectory(), midHoldNo, cargoRegion);
		}

		protected override LoadCombinationModelForMpvHold GetDefaultModel()
		{
			_shipData.GetShipMinimumBallastDraught(out var aft, out var fwd);
			return new LoadCombinationModelForMpvHold(_shipData.GetShipT(), System.Math.Max(aft, fwd), _shipData.GetShipB());
		}

		protected override void InitializeView()
		{
			foreach (var control in _view.MetacentricHeightControl.Concat(_view.RollRadiusOfGyrationControl))
				control.SetConstant(_shipData.GetShipB(), "B");
			for (int i = 0; i < DefaultModel.LoadCombinations.Count && i < _view.LoadCaseControl.Count; i++)
				_view.LoadCaseControl[i].InitializeLoadCaseManager(DefaultModel.LoadCombinations[i].DesignLoads);
			if (_ctrl != null)
				_view.TargetPositionsControl.Activate(_ctrl);
		}

		protected override void UpdateModel()
		{
			Model.CargoDensity = _view.CargoDensityControl.Value;
			Model.BallastDensity = _view.BallastDensityControl.Value;
			Model.DefaultCraneForce = _view.CraneForceControl.Value;
			Model.DefaultCraneMoment = _view.CraneMomentControl.Value;
			Model.DefaultCrane1X = _view.Crane1XPosControl.Value;
			Model.DefaultCrane1Y = _view.Crane1YPosControl.Value;
			Model.DefaultCrane1Z = _view.Crane1ZPosControl.Value;
			Model.DefaultCrane2X = _view.Crane2XPosControl.Value;
			Model.DefaultCrane2Y = _view.Crane2YPosControl.Value;
			Model.DefaultCrane2Z = _view.Crane2ZPosControl.Value;
			Model.BlockLoadDeckMass = _view.BlockLoadDeckMassControl.Value;
			Model.BlockLoadTweenMass = _view.BlockLoadTweenMassControl.Value;
			Model.BlockLoadInnerMass = _view.BlockLoadInnerMassControl.Value;
			Model.BlockLoadDeckPressure = _view.BlockLoadDeckPressureControl.Value;
			Model.BlockLoadTweenPressure = _view.BlockLoadTweenPressureControl.Value;
			Model.BlockLoadInnerPressure = _view.BlockLoadInnerPressureControl.Value;
			Model.BlockLoadHeightDeck = _view.BlockLoadHeightDeckControl.Value;
			Model.BlockLoadHeightTween = _view.BlockLoadHeightTweenControl.Value;
			Model.BlockLoadingAreaInnerB = _view.BlockLoadAreaInnerBottomText;
			Model.TargetPositions = _view.TargetPositionsControl.Value;
			for (int i = 0; i < Model.LoadCombinations.Count && i < _view.DraughtControl.Count; i++)
			{
				var combination = Model.LoadCombinations[i];
				combination.Draught = _view.DraughtControl[i].Value;
				combination.MetacentricHeight = _view.MetacentricHeightControl[i].Value;
				combination.RollRadiusOfGyration = _view.RollRadiusOfGyrationControl[i].Value;
				combination.DesignLoads = _view.LoadCaseControl[i].Combinations.ToList();
			}
		}

		protected override void UpdateView()
		{
			_view.CargoDensityControl.Value = Model.CargoDensity;
			_view.BallastDensityControl.Value = Model.BallastDensity;
			_view.CraneForceControl.Value = Model.DefaultCraneForce;
			_view.CraneMomentControl.Value = Model.DefaultCraneMoment;
			_view.Crane1XPosControl.Value = Model.DefaultCrane1X;
			_view.Crane1YPosControl.Value = Model.DefaultCrane1Y;
			_view.Crane1ZPosControl.Value = Model.DefaultCrane1Z;
			_view.Crane2XPosControl.Value = Model.DefaultCrane2X;
			_view.Crane2YPosControl.Value = Model.DefaultCrane2Y;
			_view.Crane2ZPosControl.Value = Model.DefaultCrane2Z;
			_view.BlockLoadDeckMassControl.Value = Model.BlockLoadDeckMass;
			_view.BlockLoadTweenMassControl.Value = Model.BlockLoadTweenMass;
			_view.BlockLoadInnerMassControl.Value = Model.BlockLoadInnerMass;
			_view.BlockLoadDeckPressureControl.Value = Model.BlockLoadDeckPressure;
			_view.BlockLoadTweenPressureControl.Value = Model.BlockLoadTweenPressure;
			_view.BlockLoadInnerPressureControl.Value = Model.BlockLoadInnerPressure;
			_view.BlockLoadHeightDeckControl.Value = Model.BlockLoadHeightDeck;
			_view.BlockLoadHeightTweenControl.Value = Model.BlockLoadHeightTween;
			_view.BlockLoadAreaInnerBottomText = Model.BlockLoadingAreaInnerB ?? "";
			_view.TargetPositionsControl.Value = Model.TargetPositions;
			for (int i = 0; i < Model.LoadCombinations.Count && i < _view.DraughtControl.Count; i++)
			{
				var combination = Model.LoadCombinations[i];
				_view.DraughtControl[i].Value = combination.Draught;
				_view.MetacentricHeightControl[i].Value = combination.MetacentricHeight;
				_view.RollRadiusOfGyrationControl[i].Value = combination.RollRadiusOfGyration;
				_view.LoadCaseControl[i].Combinations = combination.DesignLoads;
			}
		}

		/// <summary>The main bulk hold filled to its top with cargo of the model's density.</summary>
		public void CreateCargoLoadInCsis(GALRETOFEMCommands_LoadConditions loadCommand, CLoadCondition loadCondition)
		{
			if (MainBulkCompartment != null)
				loadCommand.CreateCSISLiquidLoad(loadCondition, MainBulkCompartment.CsisComp, CompLoadTypeEnum.FilledBulkHold, Model.CargoDensity, 0.0, MainBulkCompartment.MaxZ / 1000);
		}

		/// <summary>The main bulk hold filled to its top with water ballast of the model's density.</summary>
		public void CreateWaterBallastLoadInCsis(GALRETOFEMCommands_LoadConditions loadCommand, CLoadCondition loadCondition)
		{
			if (MainBulkCompartment != null)
				loadCommand.CreateCSISLiquidLoad(loadCondition, MainBulkCompartment.CsisComp, CompLoadTypeEnum.WB, Model.BallastDensity, 0.0, MainBulkCompartment.MaxZ / 1000);
		}

		/// <summary>
		/// Both cranes at their safe working load (t) with the moment (t m) as the arm, turned outboard (90 deg) or, for the
		/// combinations that swing the load inboard, 270 deg. Positions in m become the crane load's mm.
		/// </summary>
		public void CreateCraneLoadsInCsis(string loadCombinationName, GALRETOFEMCommands_LoadConditions loadCommand, CLoadCondition loadCondition)
		{
			var factor = Model.GetCraneOutboardOrInboardFactor(loadCombinationName);
			AddCraneLoad(loadCondition, Model.DefaultCrane1X, Model.DefaultCrane1Y, Model.DefaultCrane1Z, factor);
			AddCraneLoad(loadCondition, Model.DefaultCrane2X, Model.DefaultCrane2Y, Model.DefaultCrane2Z, factor);
		}

		private void AddCraneLoad(CLoadCondition loadCondition, double x, double y, double z, double factor)
		{
			var ds = (CompAndLoadsDS)loadCondition.Table.DataSet;
			var crane = ds.CCraneLoads.NewCCraneLoadsRow();
			crane.CLoadCondition = loadCondition;
			crane.mSwlForce = Model.DefaultCraneForce;
			crane.mMomentArm = Model.DefaultCraneForce > 0 ? Model.DefaultCraneMoment / Model.DefaultCraneForce * 1000 : 0;
			crane.mDirectionAngle = factor >= 0 ? 90 : 270;
			crane.mXPos = x * 1000;
			crane.mYPos = y * 1000;
			crane.mZPos = z * 1000;
			ds.CCraneLoads.AddCCraneLoadsRow(crane);
		}

		/// <summary>The tween deck block load (at the tween deck height) with the combination's tween deck factors.</summary>
		public void CreateTweenDeckBlockLoadInCsis(string loadCombinationName, CLoadCondition loadCondition)
		{
			Model.GetBlockLoadFactors(loadCombinationName, out _, out _, out var aftFore, out var middle, out _, out _);
			AddBlockLoads(loadCondition, Model.BlockLoadHeightTween * 1000, Intensity(Model.BlockLoadTweenPressure, Model.BlockLoadTweenMass), aftFore, middle, 0);
		}

		/// <summary>The main deck hatch cover block load with the deck factors; out: the hold's ends (mm), the target bulkheads.</summary>
		public void CreateMainDeckHatchCoverBlockLoadInCsis(string loadCombinationName, CLoadCondition loadCondition, out double aftTargetBulkheadPosition,
			out double forwardTargetBulkheadPosition)
		{
			Model.GetBlockLoadFactors(loadCombinationName, out _, out _, out _, out _, out var aftFore, out var middle);
			AddBlockLoads(loadCondition, Model.BlockLoadHeightDeck * 1000, Intensity(Model.BlockLoadDeckPressure, Model.BlockLoadDeckMass), aftFore, middle, 1);
			aftTargetBulkheadPosition = MainBulkCompartment?.MinX ?? 0;
			forwardTargetBulkheadPosition = MainBulkCompartment?.MaxX ?? 0;
		}

		/// <summary>
		/// The inner bottom block load on the hold's floor with the inner bottom factors; the target bulkheads (m) become the hold's
		/// ends where no earlier load set them.
		/// </summary>
		public void CreateInnerBottomBlockLoadInCsis(string loadCombinationName, GALRETOCommand_PrescriptiveLoads command, CLoadCondition loadCondition,
			ref double aftTargetBulkheadPosition, ref double forwardTargetBulkheadPosition)
		{
			if (MainBulkCompartment == null)
				return;
			Model.GetBlockLoadFactors(loadCombinationName, out var aftFore, out var middle, out _, out _, out _, out _);
			AddBlockLoads(loadCondition, MainBulkCompartment.MinZ, Intensity(Model.BlockLoadInnerPressure, Model.BlockLoadInnerMass), aftFore, middle, 0);
			if (aftTargetBulkheadPosition == 0 && forwardTargetBulkheadPosition == 0)
			{
				aftTargetBulkheadPosition = MainBulkCompartment.MinX / 1000;
				forwardTargetBulkheadPosition = MainBulkCompartment.MaxX / 1000;
			}
		}

		/// <summary>The block pressure, else the block mass over the hold's plan area (mm2 to m2).</summary>
		private double Intensity(double pressure, double mass)
		{
			if (pressure > 0 || MainBulkCompartment == null)
				return pressure;
			var area = (MainBulkCompartment.MaxX - MainBulkCompartment.MinX) * (MainBulkCompartment.MaxY - MainBulkCompartment.MinY) / 1e6;
			return area > 0 ? mass / area : 0;
		}

		private void AddBlockLoads(CLoadCondition loadCondition, double z, double intensity, double aftForeFactor, double middleFactor, int loadType)
		{
			if (MainBulkCompartment == null)
				return;
			var third = (MainBulkCompartment.MaxX - MainBulkCompartment.MinX) / 3;
			var minX = MainBulkCompartment.MinX;
			AddBlockLoad(loadCondition, minX, minX + third, z, intensity * aftForeFactor, loadType);
			AddBlockLoad(loadCondition, minX + third, minX + 2 * third, z, intensity * middleFactor, loadType);
			AddBlockLoad(loadCondition, minX + 2 * third, MainBulkCompartment.MaxX, z, intensity * aftForeFactor, loadType);
		}

		private void AddBlockLoad(CLoadCondition loadCondition, double xMin, double xMax, double z, double intensity, int loadType)
		{
			if (intensity <= 0)
				return;
			var ds = (CompAndLoadsDS)loadCondition.Table.DataSet;
			var block = ds.CDistributedLoad.NewCDistributedLoadRow();
			block.CLoadCondition = loadCondition;
			block.mXMin = xMin;
			block.mXMax = xMax;
			block.mYMin = MainBulkCompartment.MinY;
			block.mYMax = MainBulkCompartment.MaxY;
			block.mZPos = z;
			block.mLoadIntensity = intensity;
			block.mUserSpecifiedLoadArea = true;
			block.mLoadType = loadType;
			ds.CDistributedLoad.AddCDistributedLoadRow(block);
		}
	}
}
