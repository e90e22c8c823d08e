/*
 * Moves data between a tank load-combination view and a
 * LoadCombinationForMidshipMembraneTankModel. InitializeView fixes constant reference values on
 * some controls and seeds each loading pattern's load-case manager from the default model.
 * UpdateModel copies view values into the model, and UpdateView copies them back, first swapping
 * in the default loading patterns when the model holds fewer than five. Draught and load-case
 * controls are indexed by loading pattern number minus one, while metacentric height and roll
 * radius of gyration exist only for patterns 1 and 2.
 */
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public class LoadCombinationForMidshipMembraneTankPresenter :
        LoadCombinationForTankPresenter<LoadCombinationForMidshipMembraneTankModel>
    {
        /// <summary>
        /// Gets the model interface.
        /// </summary>
        public override ILoadCombinationTankModel ModelInterface
        {
            get { return this.Model; }
        }

        /// <summary>
        /// Gets the cargo view.
        /// </summary>
        /// <value>The cargo view.</value>
        public ILoadCombinationForTankViewControls View { get; private set; }

        /// <summary>
        /// Initializes a new instance of the LoadCombinationForMidshipMembraneTankPresenter class.
        /// </summary>
        public LoadCombinationForMidshipMembraneTankPresenter(
            ILoadCombinationForTankViewControls view)
        {
            // View is assigned before Initialized is called so that it is already set when that
            // call runs.
            View = view;
            Initialized();
        }

        /// <summary>
        /// Initializes the view.
        /// </summary>
        protected override void InitializeView()
        {
            // Draught controls 0, 3 and 4 belong to loading patterns 1, 4 and 5, which get the
            // scantling draught as their constant; patterns 2 and 3 get none.
            View.DraughtControl[0].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[3].SetConstant(ScantlingDraught, "Tsc");
            View.DraughtControl[4].SetConstant(ScantlingDraught, "Tsc");

            View.MetacentricHeightControl[0].SetConstant(MouldedBreadth, "B");
            View.MetacentricHeightControl[1].SetConstant(MouldedBreadth, "B");

            View.RollRadiusOfGyrationControl[0].SetConstant(MouldedBreadth, "B");
            View.RollRadiusOfGyrationControl[1].SetConstant(MouldedBreadth, "B");

            // Loading patterns are numbered from 1 while LoadCaseControl is zero-based, hence lp -
            // 1.
            for (int lp = 1; lp <= DefaultModel.GetLoadingPatternCount(); lp++)
            {
                View.LoadCaseControl[lp - 1].InitializeLoadCaseManager(
                    DefaultModel.GetLoadingPattern(lp).DesignLoads);
            }

            // RV5 Sec 4.3.1.4
            if (CargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
                // The target positions control is activated only when the cargo region is not the
                // midship cargo area.
                View.TargetPositionsControl.Activate(GetEditCompartmentController);
            }
        }

        /// <summary>
        /// Updates the model.
        /// </summary>
        protected override void UpdateModel()
        {
            Model.Density = View.CargoDensityControl.Value;
            Model.PressureValveSettingCargoTank = View.CargoPressureControl.Value;
            Model.PressurePoNormalOperationTank = View.AlsPoPressureControl.Value;
            Model.BallastDensity = View.BallastDensityControl.Value;

            // Draughts are matched to controls by enumeration order, so DraughtControl must have
            // at least as many entries as LoadingPattern.
            int index = 0;
            foreach (var pattern in Model.LoadingPattern)
            {
                pattern.Draught = View.DraughtControl[index].Value;
                index++;
            }

            // Only patterns 1 and 2 carry metacentric height and roll radius, matching the model's
            // IsDynamicCondition, which returns true only for lp below 3.
            Model.GetLoadingPattern(1).MetacentricHeight =
                    View.MetacentricHeightControl[0].Value;
            Model.GetLoadingPattern(2).MetacentricHeight =
                    View.MetacentricHeightControl[1].Value;

            Model.GetLoadingPattern(1).RollRadiusOfGyration =
                    View.RollRadiusOfGyrationControl[0].Value;
            Model.GetLoadingPattern(2).RollRadiusOfGyration =
                    View.RollRadiusOfGyrationControl[1].Value;

            Model.TargetPositions =
                View.TargetPositionsControl.Value;

            for (int lp = 1; lp <= Model.GetLoadingPatternCount(); lp++)
            {
                // ToList builds a new list from the control's combinations for each pattern.
                Model.GetLoadingPattern(lp).DesignLoads =
                    View.LoadCaseControl[lp - 1].Combinations.ToList();
            }
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        protected override void UpdateView()
        {
            View.CargoDensityControl.Value = Model.Density;
            View.CargoPressureControl.Value = Model.PressureValveSettingCargoTank;
            View.AlsPoPressureControl.Value = Model.PressurePoNormalOperationTank;
            View.BallastDensityControl.Value = Model.BallastDensity;

            // RV5 Sec 4.3.1.2
            // Load Cases Case 6, 7, and 8 should be added when the location of 
            // the tanks to be considered straddles the midship.
            if (Model.LoadingPattern.Count < 5)
            {
                // The default patterns come from the model constructor, which draws on its minimum
                // seagoing draught of 0.35 × depth and its minimum harbour draught, the smaller of
                // that value, 2 + 0.02 × rule length and a positive minimum ballast draught; for
                // depth 20 and length 200 these are 7.0 and min(7.0, 6.0) = 6.0, or 5.5 with a 5.5
                // ballast draught.
                Model.LoadingPattern = DefaultModel.LoadingPattern;
            }

            int index = 0;
            foreach (var pattern in Model.LoadingPattern)
            {
                // This must follow the default swap above so that the draught controls show the
                // patterns actually in use.
                View.DraughtControl[index].Value = pattern.Draught;
                index++;
            }

            View.MetacentricHeightControl[0].Value =
                Model.GetLoadingPattern(1).MetacentricHeight;
            View.MetacentricHeightControl[1].Value =
                Model.GetLoadingPattern(2).MetacentricHeight;

            View.RollRadiusOfGyrationControl[0].Value =
                Model.GetLoadingPattern(1).RollRadiusOfGyration;
            View.RollRadiusOfGyrationControl[1].Value =
                Model.GetLoadingPattern(2).RollRadiusOfGyration;

            View.TargetPositionsControl.Value =
                Model.TargetPositions;

            for (int lp = 1; lp <= Model.GetLoadingPatternCount(); lp++)
            {
                View.LoadCaseControl[lp - 1].Combinations =
                (Model.GetLoadingPattern(lp).DesignLoads);
            }
        }

        /// <summary>
        /// Gets the default model.
        /// </summary>
        /// <returns>Default model.</returns>
        protected override LoadCombinationForMidshipMembraneTankModel GetDefaultModel()
        {
            // default model
            return new LoadCombinationForMidshipMembraneTankModel(
                RuleLength,
                MouldedDepth,
                MouldedBreadth,
                ScantlingDraught,
                MinimumBallastDraught,
                MidshipPosition,
                AftBulkheadPosition,
                ForwardBulkheadPosition)
            {
                PressureValveSettingCargoTank = 25.0,
                PressurePoNormalOperationTank = 10.0
            };
        }
    }
}
