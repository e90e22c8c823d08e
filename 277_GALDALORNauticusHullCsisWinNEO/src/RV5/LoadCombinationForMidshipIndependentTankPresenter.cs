/*
 * Presents the load-combination inputs of an independent tank and keeps them in step with a
 * LoadCombinationForMidshipIndependentTankModel. InitializeView prepares the controls: it fixes
 * draught and stability controls to named constants, seeds each pattern's load-case control from
 * the default model, and enables target positions outside the midship cargo area. UpdateModel
 * copies density, pressure, per-pattern and target-position values from the view into Model, and
 * UpdateView writes the same fields back. Both walk loading patterns from 1 up to the smaller of
 * the two models' pattern counts and skip null controls.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    internal class LoadCombinationForMidshipIndependentTankPresenter : LoadCombinationForTankPresenter<LoadCombinationForMidshipIndependentTankModel>
    {
        /// <summary>
        /// Exposes the typed model through the interface the base presenter works with.
        /// </summary>
        public override ILoadCombinationTankModel ModelInterface => Model;
        private ILoadCombinationForTankViewControls View { get; set; }

        public LoadCombinationForMidshipIndependentTankPresenter(ILoadCombinationForTankViewControls view)
        {
            // View is assigned before Initialized() because every override below reads View.
            View = view;
            Initialized();
        }

        protected override void InitializeView()
        {
            // Only the draught indices set in this block get the scantling draught as the constant
            // named Tsc; the other indices are left untouched.
            View.DraughtControl[1].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[2].SetConstant(ScantlingDraught, "Tsc");

            View.DraughtControl[4].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[5].SetConstant(ScantlingDraught, "Tsc");

            View.DraughtControl[7].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[8].SetConstant(ScantlingDraught, "Tsc");

            View.DraughtControl[10].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[11].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[12].SetConstant(ScantlingDraught, "Tsc");

            // The count comes from the default model, so controls are seeded for the default
            // pattern layout even if Model holds a different number of patterns.
            for (int i = 1; i <= DefaultModel.GetLoadingPatternCount(); i++)
            {
                ILoadCaseControl lccontrol = View.LoadCaseControl[i];
                // A pattern without a load-case control is skipped rather than failing.
                if (lccontrol != null)
                    lccontrol.InitializeLoadCaseManager(DefaultModel.GetLoadingPattern(i).DesignLoads);

                IDecimalExpressionControl metacentricHeightControl = View.MetacentricHeightControl[i];
                if (metacentricHeightControl != null)
                    metacentricHeightControl.SetConstant(MouldedBreadth, "B");

                IDecimalExpressionControl rollRadiusOfGyrationControl = View.RollRadiusOfGyrationControl[i];
                if (rollRadiusOfGyrationControl != null)
                    rollRadiusOfGyrationControl.SetConstant(MouldedBreadth, "B");
            }

            // Matches the normal-operation pressure that GetDefaultModel presets.
            Model.PressurePoNormalOperationTank = 25;

            // Target positions are made editable only when the tank is outside the midship cargo
            // area.
            if (CargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
                View.TargetPositionsControl.Activate(GetEditCompartmentController);
            }
        }

        protected override void UpdateModel()
        {
            Model.Density = View.CargoDensityControl.Value;
            Model.PressureValveSettingCargoTank = View.CargoPressureControl.Value;
            Model.BallastDensity = View.BallastDensityControl.Value;

            // The bound is computed once as the smaller count. For example, with 5 patterns in
            // Model and 4 in the default, j runs 1 to 4 and pattern 5 keeps its values.
            for (int i = Math.Min(Model.GetLoadingPatternCount(), DefaultModel.GetLoadingPatternCount()), j = 1; j <= i; j++)
            {
                LoadCombinationForTank lp = Model.GetLoadingPattern(j);
                // The draught control is read without a null check, so one must exist for every
                // pattern in range.
                lp.Draught = View.DraughtControl[j].Value;

                ILoadCaseControl lccontrol = View.LoadCaseControl[j];
                // ToList copies the combinations, so the pattern holds its own list rather than
                // the control's sequence.
                if (lccontrol != null)
                    lp.DesignLoads = lccontrol.Combinations.ToList();

                IDecimalExpressionControl metacentricHeightControl = View.MetacentricHeightControl[j];
                if (metacentricHeightControl != null)
                    lp.MetacentricHeight = metacentricHeightControl.Value;

                IDecimalExpressionControl rollRadiusOfGyrationControl = View.RollRadiusOfGyrationControl[j];
                if (rollRadiusOfGyrationControl != null)
                    lp.RollRadiusOfGyration = rollRadiusOfGyrationControl.Value;
            }

            Model.TargetPositions = View.TargetPositionsControl.Value;
        }

        protected override void UpdateView()
        {
            View.CargoDensityControl.Value = Model.Density;
            View.CargoPressureControl.Value = Model.PressureValveSettingCargoTank;
            View.BallastDensityControl.Value = Model.BallastDensity;

            // Uses the same bound as UpdateModel, so both directions cover the same patterns.
            for (int i = Math.Min(Model.GetLoadingPatternCount(), DefaultModel.GetLoadingPatternCount()), j = 1; j <= i; j++)
            {
                LoadCombinationForTank lp = Model.GetLoadingPattern(j);
                View.DraughtControl[j].Value = lp.Draught;

                ILoadCaseControl lccontrol = View.LoadCaseControl[j];
                if (lccontrol != null)
                    lccontrol.Combinations = lp.DesignLoads;

                IDecimalExpressionControl metacentricHeightControl = View.MetacentricHeightControl[j];
                if (metacentricHeightControl != null)
                    metacentricHeightControl.Value = lp.MetacentricHeight;

                IDecimalExpressionControl rollRadiusOfGyrationControl = View.RollRadiusOfGyrationControl[j];
                if (rollRadiusOfGyrationControl != null)
                    rollRadiusOfGyrationControl.Value = lp.RollRadiusOfGyration;
            }

            View.TargetPositionsControl.Value = Model.TargetPositions;
        }

        /// <summary>
        /// Builds the reference model from the ship's dimensions, draughts, bulkhead positions and
        /// cargo region, with both pressures preset to 25.
        /// </summary>
        protected override LoadCombinationForMidshipIndependentTankModel GetDefaultModel() => new LoadCombinationForMidshipIndependentTankModel(RuleLength, MouldedDepth, MouldedBreadth, ScantlingDraught, MinimumBallastDraught, DamagedDraught, MidshipPosition, AftBulkheadPosition, ForwardBulkheadPosition, CargoRegion) { PressureValveSettingCargoTank = 25, PressurePoNormalOperationTank = 25 };
    }
}
