/*
 * Connects the tank load-combination view to its model. It fixes draught and stability controls as
 * constants of the ship's dimensions, copies values from the controls into the model and back, and
 * builds a default model from the same geometry. The copy loops run over loading patterns numbered
 * from one. They stop at the smaller of the edited and default models' pattern counts, and null
 * checks skip any control a pattern lacks.
 */
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using Enums = GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// Binds the cylindrical-tank model to view controls indexed by loading pattern number.
	/// </summary>
	internal class LoadCombinationForLngIndependentCylindricalTankPresenter : LoadCombinationForTankPresenter<LoadCombinationForLngIndependentCylindricalTankModel>
	{
		/// <summary>
		/// Exposes the edited Model, not DefaultModel, through the interface.
		/// </summary>
		public override ILoadCombinationTankModel ModelInterface => Model;

		private ILoadCombinationForTankViewControls View { get; set; } 

		/// <summary>
		/// View is stored before Initialized is called, because the overrides below dereference
		/// View.
		/// </summary>
		public LoadCombinationForLngIndependentCylindricalTankPresenter(ILoadCombinationForTankViewControls view)
		{
			View = view;
			Initialized();
		}

		protected override void InitializeView()
		{
			// Patterns 1, 2, 4, 5 and 7 to 12 get their draught fixed as a constant of the
			// scantling draught, labelled Tsc. Patterns 3 and 6 keep whatever their controls hold.
			View.DraughtControl[1].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[2].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[4].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[5].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[7].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[8].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[9].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[10].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[11].SetConstant(ScantlingDraught, "Tsc");
			View.DraughtControl[12].SetConstant(ScantlingDraught, "Tsc");
			// Load case managers are seeded from the default model's design loads. The
			// null-conditional calls skip patterns whose view has no such control.
			for (var lp = 1; lp <= DefaultModel.GetLoadingPatternCount(); lp++)
			{
				var loadCaseControl = View.LoadCaseControl[lp];
				loadCaseControl?.InitializeLoadCaseManager(DefaultModel.GetLoadingPattern(lp).DesignLoads);

				var metacentricHeight = View.MetacentricHeightControl[lp];
				metacentricHeight?.SetConstant(MouldedBreadth, "B");

				var rollRadiusOfGyration = View.RollRadiusOfGyrationControl[lp];
				rollRadiusOfGyration?.SetConstant(MouldedBreadth, "B");

			} // next loading pattern
			// set pressure to 25kPa (g)
			Model.PressurePoNormalOperationTank = 25.0;

			// Target positions become editable only outside the midship cargo area.
			if (CargoRegion != Enums.CargoRegionEnum.MidshipCargoArea)
			{
				View.TargetPositionsControl.Activate(GetEditCompartmentController);
			}
		}

		protected override void UpdateModel()
		{
			Model.Density = View.CargoDensityControl.Value;
			Model.PressureValveSettingCargoTank = View.CargoPressureControl.Value;
			Model.BallastDensity = View.BallastDensityControl.Value;

			// Draught
			var loadingPatternCount = System.Math.Min(Model.GetLoadingPatternCount(), DefaultModel.GetLoadingPatternCount());
			for (var i = 1; i <= loadingPatternCount; i++)
			{
				var loadingPattern = Model.GetLoadingPattern(i);
				loadingPattern.Draught = View.DraughtControl[i].Value;

				var loadCaseControl = View.LoadCaseControl[i];
				if (loadCaseControl != null)
				{
					// ToList stores a new list in the pattern rather than the control's own
					// sequence.
					loadingPattern.DesignLoads = loadCaseControl.Combinations.ToList();
				}

				var metacentricHeight = View.MetacentricHeightControl[i];
				if (metacentricHeight != null)
				{
					loadingPattern.MetacentricHeight = metacentricHeight.Value;
				}

				var rollRadiusOfGyration = View.RollRadiusOfGyrationControl[i];
				if (rollRadiusOfGyration != null)
				{
					loadingPattern.RollRadiusOfGyration = rollRadiusOfGyration.Value;
				}

			} // next i

			// Compartment
			Model.TargetPositions = View.TargetPositionsControl.Value;
		}

		protected override void UpdateView()
		{
			View.CargoDensityControl.Value = Model.Density;
			View.CargoPressureControl.Value = Model.PressureValveSettingCargoTank;
			View.BallastDensityControl.Value = Model.BallastDensity;

			// Draught
			var loadingPatternCount = System.Math.Min(Model.GetLoadingPatternCount(), DefaultModel.GetLoadingPatternCount());
			for (var i = 1; i <= loadingPatternCount; i++)
			{
				var loadingPattern = Model.GetLoadingPattern(i);
				View.DraughtControl[i].Value = loadingPattern.Draught;

				var loadCaseControl = View.LoadCaseControl[i];
				if (loadCaseControl != null)
				{
					loadCaseControl.Combinations = loadingPattern.DesignLoads;
				}

				var metacentricHeight = View.MetacentricHeightControl[i];
				if (metacentricHeight != null)
				{
					metacentricHeight.Value = loadingPattern.MetacentricHeight;
				}

				var rollRadiusOfGyration = View.RollRadiusOfGyrationControl[i];
				if (rollRadiusOfGyration != null)
				{
					rollRadiusOfGyration.Value = loadingPattern.RollRadiusOfGyration;
				}

			} // next i

			// Compartment
			View.TargetPositionsControl.Value = Model.TargetPositions;
		}

		protected override LoadCombinationForLngIndependentCylindricalTankModel GetDefaultModel()
		{
			// Uses the presenter's geometry and cargo region. The initializer then sets both
			// pressures to 25.0 after the constructor has built the loading patterns.
			return new LoadCombinationForLngIndependentCylindricalTankModel(
				RuleLength, MouldedDepth, MouldedBreadth, ScantlingDraught, MinimumBallastDraught, DamagedDraught, MidshipPosition, AftBulkheadPosition, ForwardBulkheadPosition, CargoRegion)
			{
				// Set ops pressure
				PressureValveSettingCargoTank = 25.0,
				PressurePoNormalOperationTank = 25.0
			};
		}
	}
}
