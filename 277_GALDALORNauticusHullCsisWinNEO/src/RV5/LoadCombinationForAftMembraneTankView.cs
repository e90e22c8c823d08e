/*
 * A modal dialog that wraps its designer text boxes and buttons in decimal, expression, load-case
 * and target-position control objects and exposes them through interfaces, so the presenter can
 * read and fill them. The presenter is created with this view and drives all model work. OK and
 * Save run validation on every child control and only then ask the presenter to update and save
 * the model. Default resets values through the presenter and then revalidates them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public partial class LoadCombinationForAftMembraneTankView : Form, ILoadCombinationTankView, ILoadCombinationForTankViewControls
    {
        /// <summary>
        /// Hands out the private concrete presenter through its interface type.
        /// </summary>
        public ILoadCombinationTankPresenter PresenterInterface => Presenter;

        /// <summary>
        /// buttonOK carries DialogResult.OK, so this returns true only when OK closes the dialog
        /// after validation passed.
        /// </summary>
        public bool DialogIsConfirmed(IWin32Window parentWindow)
        {
            return ShowDialog(parentWindow) == DialogResult.OK;
        }

        private LoadCombinationForAftMembraneTankPresenter Presenter { get; set; }

        public IDecimalControl CargoDensityControl { get; set; }
        public IDecimalControl CargoPressureControl { get; set; }
        public IDecimalControl AlsPoPressureControl { get; set; }
        public IDecimalControl BallastDensityControl { get; set; }

        public List<IDecimalExpressionControl> DraughtControl { get; private set; }
        public List<IDecimalExpressionControl> MetacentricHeightControl { get; private set; }
        public List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; private set; }
        public List<ILoadCaseControl> LoadCaseControl { get; private set; }
        public ITargetPositionsControl TargetPositionsControl { get; private set; }

        public LoadCombinationForAftMembraneTankView()
        {
            // The presenter is built before InitializeComponent, so the control properties below
            // are still null while its constructor runs.
            Presenter = new LoadCombinationForAftMembraneTankPresenter(this);

            InitializeComponent();

            CargoDensityControl = new DecimalControl(textCargoDensity, 3, false);
            BallastDensityControl = new DecimalControl(textBallastDensity, 3, false);
            CargoPressureControl = new DecimalControl(textCargoPressure, 1, false);
            AlsPoPressureControl = new DecimalControl(textAlsPoPressure, 1, false);

            // Index 0 to 6 matches rows L1 to L7; the GM and kr lists hold only L1 to L3, so their
            // indexes line up with the first three draughts.
            DraughtControl = new List<IDecimalExpressionControl>()
            {
                new DecimalExpressionControl(textDraught1, 2, false),
                new DecimalExpressionControl(textDraught2, 2, false),
                new DecimalExpressionControl(textDraught3, 2, false),
                new DecimalExpressionControl(textDraught4, 2, false),
                new DecimalExpressionControl(textDraught5, 2, false),
                new DecimalExpressionControl(textDraught6, 2, false),
                new DecimalExpressionControl(textDraught7, 2, false),
            };

            MetacentricHeightControl = new List<IDecimalExpressionControl>()
            {
                new DecimalExpressionControl(textGM1, 2, false),
                new DecimalExpressionControl(textGM2, 2, false),
                new DecimalExpressionControl(textGM3, 2, false)
            };

            RollRadiusOfGyrationControl = new List<IDecimalExpressionControl>()
            {
                new DecimalExpressionControl(textkr1, 2, false),
                new DecimalExpressionControl(textkr2, 2, false),
                new DecimalExpressionControl(textkr3, 2, false)
            };

            // The flag is false for the seagoing LC1 to LC3 buttons labelled "Load cases" and true
            // for LC4 to LC7 labelled "Conditions"; every button shares one tooltip.
            LoadCaseControl = new List<ILoadCaseControl>()
            {
                new LoadCaseControl("LC1", false, buttonLC1, toolTip),
                new LoadCaseControl("LC2", false, buttonLC2, toolTip),
                new LoadCaseControl("LC3", false, buttonLC3, toolTip),
                new LoadCaseControl("LC4", true, buttonLC4, toolTip),
                new LoadCaseControl("LC5", true, buttonLC5, toolTip),
                new LoadCaseControl("LC6", true, buttonLC6, toolTip),
                new LoadCaseControl("LC7", true, buttonLC7, toolTip),
            };

            TargetPositionsControl = new TargetPositionsControl(buttonBMTargets, toolTip);

            // Lets Cancel and Default be clicked while a field holds invalid input, since leaving
            // that field does not trigger validation.
            buttonCancel.CausesValidation = false;
            buttonDefault.CausesValidation = false;
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if(ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
            else
            {
                // Without this, the button's DialogResult.OK would close the dialog even though
                // validation failed.
                DialogResult = DialogResult.None;
            }
        }

        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            // Unlike OK, Save leaves the dialog open either way; invalid input only skips the
            // save.
            if (ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
        }

        private void buttonDefault_Click(object sender, System.EventArgs e)
        {
            Presenter.ResetToDefault();
            // Runs the reset values through the same validation as typed input.
            ValidateChildren();
        }
    }
}
