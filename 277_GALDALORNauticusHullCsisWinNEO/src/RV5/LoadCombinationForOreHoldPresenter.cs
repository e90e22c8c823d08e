/*
 * Connects an ore-hold load combination view to its model and fills the screen from ship and hold
 * data. Initialize must run first, because it stores the ship data, hold data, compartment
 * controller and midship flag that the view setup reads. InitializeView prepares the controls from
 * the default model. UpdateModel and UpdateView then copy values each way, one combination at a
 * time, matched by combination name. Hatch cover reaction forces are edited in a separate modal
 * dialog.
 */
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public abstract class LoadCombinationForOreHoldPresenter : LoadCombinationPresenter<LoadCombinationForOreHoldModel>
    {
        private ILoadCombinationForOreHoldView View { get; set; }
        private string DataDirectory { get; set; }
        protected ShipData ShipData { get; set; }
        protected OreHoldData HoldData { get; set; }
        private bool IsMiddleCargoHoldWithinMidshipRegion { get; set; }
        /// <summary>
        /// Used for the target positions control when the middle hold lies outside the midship
        /// region.
        /// </summary>
        private EditCompartmentController _ctrl;

        protected LoadCombinationForOreHoldPresenter(ILoadCombinationForOreHoldView view)
        {
            this.View = view;
        }

        public void SetEditCompartmentController(EditCompartmentController ctrl)
        {
            _ctrl = ctrl;
        }

        public EditCompartmentController GetEditCompartmentController 
        {
            get { return _ctrl; }
        }

        /// <summary>
        /// All fields are assigned before the base Initialize call. Any override reached through
        /// that call, such as InitializeView, therefore finds ShipData, HoldData, _ctrl and the
        /// midship flag already set.
        /// </summary>
        public void Initialize(EditCompartmentController ctrl, string setupDirectory, string dataDirectory, ShipData shipData, OreHoldData holdData)
        {
            DataDirectory = dataDirectory;
            ShipData = shipData;
            HoldData = holdData;
            SetEditCompartmentController(ctrl);
            IsMiddleCargoHoldWithinMidshipRegion = holdData.IsMiddleCargoHoldWithinMidshipRegion();
            Initialize(setupDirectory, holdData.MidHoldNumber, holdData.CargoRegion);
        }

        public virtual void ShowHatchCoverReactionForcesDialog(object sender, EventArgs args)
        {
            // The view is built from the ship's frame table, so positions in the dialog refer to
            // that table.
            var hatchCoverReactionForcesView = new HatchCoverReactionForcesView(this.ShipData.CsisShip.FrameTable);

            hatchCoverReactionForcesView.SetDialogMode();
            // This is a list model, not a presenter, despite the variable name. It starts out
            // holding the model's current reaction force list.
            var presenter = new ListHatchCoverReactionForcesModel
            {
                Reactions = this.Model.HatchCoverReactionForces
            };
            hatchCoverReactionForcesView.Presenter.Model = presenter;
            hatchCoverReactionForcesView.Presenter.UpdateView();
            var dialog = new Form { AutoSize = true };
            dialog.Controls.Add(hatchCoverReactionForcesView);
            hatchCoverReactionForcesView.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            // The model's list is replaced only when the dialog closes with OK. Each returned row
            // becomes a new HatchCoverReactionForce.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Model.HatchCoverReactionForces = presenter.GetReactionForces().Select(row => new HatchCoverReactionForce(row)).ToList();
            }
        }

        /// <summary>
        /// Both rule settings must be true. A hold listed as empty is not treated as such unless
        /// the rules allow empty holds at all.
        /// </summary>
        protected bool HoldMayBeEmpty(int holdNumber)
        {
            return ShipData.Ship.ApplicableRules.HoldsMayBeEmpty && ShipData.Ship.ApplicableRules.IsEmptyHold(holdNumber);
        }

        protected abstract bool IsEmptyHoldInAlternateCondition();

        protected abstract bool IsLoadedHoldInAlternateCondition();

        protected override void InitializeView()
        {
            if (IsEmptyHoldInAlternateCondition())
            {
                View.ShowAdditionalLoadCombinationsForEmptyHold();
            }

            if (IsLoadedHoldInAlternateCondition())
            {
                View.ShowAdditionalLoadCombinationsForLoadedHold();
            }

            // Both the metacentric height and the roll radius of gyration controls get the ship
            // breadth as a named constant "B", so their values can be expressed in terms of it.
            foreach (var metacentricHeightControl in View.MetacentricHeightControl.Values)
            {
                metacentricHeightControl.SetConstant(ShipData.GetShipB(), "B");
            }
            foreach (var rollRadiusOfGyrationControl in View.RollRadiusOfGyrationControl.Values)
            {
                rollRadiusOfGyrationControl.SetConstant(ShipData.GetShipB(), "B");
            }

            // Load case managers are set up from DefaultModel rather than Model. Each default
            // combination name is expected to have a matching load case control.
            foreach (var loadCombinationForOre in DefaultModel.LoadCombinations)
            {
                View.LoadCaseControl[loadCombinationForOre.Name].InitializeLoadCaseManager(loadCombinationForOre.DesignLoads);
            }
            // Target positions are activated only when the middle cargo hold lies outside the
            // midship region.
            if (IsMiddleCargoHoldWithinMidshipRegion == false)
            {
                View.TargetPositionsControl.Activate(_ctrl);
            }

            // When the hold has a void space, every image control switches to its "void" picture.
            if (HoldData.HasVoidSpace())
            {
                foreach (var imageControl in View.ImageControls)
                {
                    imageControl.ChangeTo("void");
                }
            }

            if (ShipData.Ship.ApplicableRules.IsBCLIQ)
            {
                // The category 2 flag and a density of 0.0 are handed to the view, which decides
                // which density fields to show.
                var isBcLicCategory2 = ShipData.Ship.ApplicableRules.IsBCLIQCat2;
                var densityForBcLiqCat2Loads = 0.0;
                View.ShowBcLiqCategoryDensity(isBcLicCategory2, densityForBcLiqCat2Loads);
            }
        }


        /// <summary>
        /// The draught and design loads of a combination are read only when it has a draught
        /// control. ToList takes a fresh list from the load case control. Metacentric height and
        /// roll radius are read only for non-static combinations that have a metacentric height
        /// control, so static ones keep their model values.
        /// </summary>
        protected override void UpdateModel()
        {
            foreach (var loadCombinationForOre in this.Model.LoadCombinations)
            {
                if (View.DraughtControl.ContainsKey(loadCombinationForOre.Name))
                {
                    loadCombinationForOre.Draught = View.DraughtControl[loadCombinationForOre.Name].Value;
                    loadCombinationForOre.DesignLoads = View.LoadCaseControl[loadCombinationForOre.Name].Combinations.ToList();
                }
                if (loadCombinationForOre.IsStatic() == false &&
                    View.MetacentricHeightControl.ContainsKey(loadCombinationForOre.Name))
                {
                    loadCombinationForOre.MetacentricHeight = View.MetacentricHeightControl[loadCombinationForOre.Name].Value;
                    loadCombinationForOre.RollRadiusOfGyration = View.RollRadiusOfGyrationControl[loadCombinationForOre.Name].Value;
                }
            }

            this.Model.TargetPositions = View.TargetPositionsControl.Value;
            Model.IsWaterBallastTankAcrossEmptyHoldFull = View.IsWaterBallastAcrossEmptyHoldFullControl.Checked;
            // Either density control may be null, presumably when the BC liquefaction fields are
            // not shown. The model's density then stays unchanged.
            if (View.BcLiqCat1DensityControl != null)
            {
                Model.DensityForBcLiqCat1Loads = View.BcLiqCat1DensityControl.Value;
            }
            if (View.BcLiqCat2DensityControl != null)
            {
                Model.DensityForBcLiqCat2Loads = View.BcLiqCat2DensityControl.Value;
            }
        }

        /// <summary>
        /// Mirrors UpdateModel step by step with the same key and static checks, writing model
        /// values into the controls instead.
        /// </summary>
        protected override void UpdateView()
        {
            foreach (var loadCombinationForOre in this.Model.LoadCombinations)
            {
                if (View.DraughtControl.ContainsKey(loadCombinationForOre.Name))
                {
                    View.DraughtControl[loadCombinationForOre.Name].Value = loadCombinationForOre.Draught;
                    View.LoadCaseControl[loadCombinationForOre.Name].Combinations = loadCombinationForOre.DesignLoads;
                }
                if (loadCombinationForOre.IsStatic() == false &&
                    View.MetacentricHeightControl.ContainsKey(loadCombinationForOre.Name))
                {
                    View.MetacentricHeightControl[loadCombinationForOre.Name].Value = loadCombinationForOre.MetacentricHeight;
                    View.RollRadiusOfGyrationControl[loadCombinationForOre.Name].Value = loadCombinationForOre.RollRadiusOfGyration;
                }
            }
            View.TargetPositionsControl.Value = this.Model.TargetPositions;
            View.IsWaterBallastAcrossEmptyHoldFullControl.Checked = Model.IsWaterBallastTankAcrossEmptyHoldFull;
            if (View.BcLiqCat1DensityControl != null)
            {
                View.BcLiqCat1DensityControl.Value = Model.DensityForBcLiqCat1Loads;
            }
            if (View.BcLiqCat2DensityControl != null)
            {
                View.BcLiqCat2DensityControl.Value = Model.DensityForBcLiqCat2Loads;
            }
        }
    }
}
