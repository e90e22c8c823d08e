/*
 * Binds the designer's text boxes, buttons and check box to wrapper controls that a presenter
 * reads and writes, mostly grouped in dictionaries keyed by load-combination id ("LC1" to "LC13").
 * Draught wrappers cover all thirteen ids, while GM and kr wrappers cover only LC1 to LC7, the
 * seagoing rows. The empty-hold, loaded-hold and BCLIQ density blocks start hidden. The Show
 * methods reveal them, and the empty-hold and loaded-hold ones also add their extra keys to the
 * dictionaries. The form has automatic validation turned off, so fields are checked only when OK,
 * Save or Default call ValidateChildren.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public partial class LoadCombinationForForwardOreHoldView : Form, ILoadCombinationForOreHoldView
    {
        public bool DialogIsConfirmed(IWin32Window parentWindow)
        {
            // Returns true only when the dialog closes with OK. The OK button carries
            // DialogResult.OK, but buttonOK_Click resets it to None when validation fails, which
            // keeps the dialog open.
            return (this.ShowDialog(parentWindow) == DialogResult.OK);
        }

        /// <summary>
        /// Declared as the base presenter type but always assigned the forward-hold subclass in the
        /// constructor.
        /// </summary>
        public LoadCombinationForOreHoldPresenter Presenter { get; private set; }

        /// <summary>
        /// GM and kr are keyed LC1 to LC7 only, so code that loops over DraughtControl keys cannot
        /// index the other two dictionaries with those same keys.
        /// </summary>
        public Dictionary<string, IDecimalExpressionControl> DraughtControl { get; private set; }
        public Dictionary<string, IDecimalExpressionControl> MetacentricHeightControl { get; private set; }
        public Dictionary<string, IDecimalExpressionControl> RollRadiusOfGyrationControl { get; private set; }
        /// <summary>
        /// The boolean passed to each wrapper is true for LC8 to LC13, the harbour and flooded
        /// rows, and false for all other ids.
        /// </summary>
        public Dictionary<string, ILoadCaseControl> LoadCaseControl { get; private set; }
        public List<ImageControl> ImageControls { get; private set; }
        public ITargetPositionsControl TargetPositionsControl { get; private set; }
        public ICheckBoxControl IsWaterBallastAcrossEmptyHoldFullControl { get; private set; }
        public DecimalExpressionControl BcLiqCat1DensityControl { get; private set; }
        public DecimalExpressionControl BcLiqCat2DensityControl { get; private set; }

        public LoadCombinationForForwardOreHoldView()
        {
            // The presenter is built before InitializeComponent and before any dictionary is
            // assigned. Its constructor therefore sees every control property still null.
            Presenter = new LoadCombinationForForwardOreHoldPresenter(this);
            InitializeComponent();

            DraughtControl = new Dictionary<string, IDecimalExpressionControl>()
            {
                {"LC1", new DecimalExpressionControl(textDraught1,2, false)},
                {"LC2", new DecimalExpressionControl(textDraught2,2, false)},
                {"LC3", new DecimalExpressionControl(textDraught3,2, false)},
                {"LC4", new DecimalExpressionControl(textDraught4,2, false)},
                {"LC5", new DecimalExpressionControl(textDraught5,2, false)},
                {"LC6", new DecimalExpressionControl(textDraught6,2, false)},
                {"LC7", new DecimalExpressionControl(textDraught7,2, false)},
                {"LC8", new DecimalExpressionControl(textDraught8,2, false)},
                {"LC9", new DecimalExpressionControl(textDraught9,2, false)},
                {"LC10", new DecimalExpressionControl(textDraught10,2, false)},
                {"LC11", new DecimalExpressionControl(textDraught11,2, false)},
                {"LC12", new DecimalExpressionControl(textDraught12,2, false)},
                {"LC13", new DecimalExpressionControl(textDraught13,2, false)},
            };

            MetacentricHeightControl = new Dictionary<string, IDecimalExpressionControl>()
            {
                {"LC1", new DecimalExpressionControl(textGM1,2, false)},
                {"LC2", new DecimalExpressionControl(textGM2,2, false)},
                {"LC3", new DecimalExpressionControl(textGM3,2, false)},
                {"LC4", new DecimalExpressionControl(textGM4,2, false)},
                {"LC5", new DecimalExpressionControl(textGM5,2, false)},
                {"LC6", new DecimalExpressionControl(textGM6,2, false)},
                {"LC7", new DecimalExpressionControl(textGM7,2, false)},
            };

            RollRadiusOfGyrationControl = new Dictionary<string, IDecimalExpressionControl>()
            {
                {"LC1", new DecimalExpressionControl(textkr1,2, false)},
                {"LC2", new DecimalExpressionControl(textkr2,2, false)},
                {"LC3", new DecimalExpressionControl(textkr3,2, false)},
                {"LC4", new DecimalExpressionControl(textkr4,2, false)},
                {"LC5", new DecimalExpressionControl(textkr5,2, false)},
                {"LC6", new DecimalExpressionControl(textkr6,2, false)},
                {"LC7", new DecimalExpressionControl(textkr7,2, false)},
            };

            LoadCaseControl = new Dictionary<string, ILoadCaseControl>()
            {
                {"LC1", new LoadCaseControl("LC1", false, buttonLC1, toolTip)},
                {"LC2", new LoadCaseControl("LC2", false, buttonLC2, toolTip)},
                {"LC3", new LoadCaseControl("LC3", false, buttonLC3, toolTip)},
                {"LC4", new LoadCaseControl("LC4", false, buttonLC4, toolTip)},
                {"LC5", new LoadCaseControl("LC5", false, buttonLC5, toolTip)},
                {"LC6", new LoadCaseControl("LC6", false, buttonLC6, toolTip)},
                {"LC7", new LoadCaseControl("LC7", false, buttonLC7, toolTip)},
                {"LC8", new LoadCaseControl("LC8", true, buttonLC8, toolTip)},
                {"LC9", new LoadCaseControl("LC9", true, buttonLC9, toolTip)},
                {"LC10", new LoadCaseControl("LC10", true, buttonLC10, toolTip)},
                {"LC11", new LoadCaseControl("LC11", true, buttonLC11, toolTip)},
                {"LC12", new LoadCaseControl("LC12", true, buttonLC12, toolTip)},
                {"LC13", new LoadCaseControl("LC13", true, buttonLC13, toolTip)},
            };

            ImageControls = new List<ImageControl>();

            // Wraps the BM target positions button, which has no Click handler in the designer.
            TargetPositionsControl = new TargetPositionsControl(buttonBMTargets, toolTip);
            IsWaterBallastAcrossEmptyHoldFullControl = new CheckBoxControl(isWaterBallastAcrossEmptyHoldFullCheckBox);
            // These two wrappers pass true as their last argument, unlike every draught, GM and kr
            // wrapper, which pass false.
            BcLiqCat1DensityControl = new DecimalExpressionControl(txtBcLiqDensityCat1, 2, true);
            BcLiqCat2DensityControl = new DecimalExpressionControl(txtBcLiqDensityCat2, 2, true);

            // Matches the designer setting. Without it, clicking Cancel or Default while a field
            // held invalid text would run that field's validation first.
            buttonCancel.CausesValidation = false;
            buttonDefault.CausesValidation = false;
            // Only the hatch-cover button is wired here to a presenter method, which is why the
            // presenter must already exist at this point.
            buttonHatchCoverReactionForces.Click += Presenter.ShowHatchCoverReactionForcesDialog;
        }

        public void ShowAdditionalLoadCombinationsForEmptyHold()
        {
            // Uses indexer assignment, so a second call replaces the LC14E/LC15E entries with new
            // wrappers over the same text boxes instead of throwing on a duplicate key.
            groupBoxEmpty.Visible = true;

            DraughtControl["LC14E"] = new DecimalExpressionControl(textDraught14E, 2, false);
            DraughtControl["LC15E"] = new DecimalExpressionControl(textDraught15E, 2, false);

            MetacentricHeightControl["LC14E"] = new DecimalExpressionControl(textGM14E, 2, false);
            MetacentricHeightControl["LC15E"] = new DecimalExpressionControl(textGM15E, 2, false);

            RollRadiusOfGyrationControl["LC14E"] = new DecimalExpressionControl(textkr14E, 2, false);
            RollRadiusOfGyrationControl["LC15E"] = new DecimalExpressionControl(textkr15E, 2, false);

            LoadCaseControl["LC14E"] = new LoadCaseControl("LC14E", false, buttonLC14E, toolTip);
            LoadCaseControl["LC15E"] = new LoadCaseControl("LC15E", false, buttonLC15E, toolTip);
        }

        public void ShowAdditionalLoadCombinationsForLoadedHold()
        {
            // Same pattern as the empty-hold method, but adds only LC14F; GM and kr get that key
            // too because the row has all three fields.
            groupBoxFull.Visible = true;

            DraughtControl["LC14F"] = new DecimalExpressionControl(textDraught14F, 2, false);

            MetacentricHeightControl["LC14F"] = new DecimalExpressionControl(textGM14F, 2, false);

            RollRadiusOfGyrationControl["LC14F"] = new DecimalExpressionControl(textkr14F, 2, false);

            LoadCaseControl["LC14F"] = new LoadCaseControl("LC14F", false, buttonLC14F, toolTip);
        }

        public void ShowBcLiqCategoryDensity(bool isCategory2, double density)
        {
            groupBcLiq.Visible = true;
            lblBcLiqDensityTitleCat1.Visible = true;
            txtBcLiqDensityCat1.Visible = true;
            lblBcLiqDensityUnitCat1.Visible = true;
            lblBcLiqDensityTitleCat1.Text = "ρ for Cat1:";
            // Both categories receive the same starting density. double.ToString uses the current
            // culture, so 1.5 may show as "1,5" on some systems.
            txtBcLiqDensityCat1.Text = density.ToString();

            if (isCategory2)
            {
                // The Cat2 row sits at y=44, below the designer's group height of 50, so the group
                // is enlarged to 80 to show it. A later call with false does not hide Cat2 again.
                groupBcLiq.Size = new System.Drawing.Size(300, 80);
                lblBcLiqDensityTitleCat2.Visible = true;
                txtBcLiqDensityCat2.Visible = true;
                lblBcLiqDensityUnitCat2.Visible = true;
                lblBcLiqDensityTitleCat2.Text = "ρ for Cat2:";
                txtBcLiqDensityCat2.Text = density.ToString();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
            else
            {
                // Cancels the close that the button's DialogResult would otherwise cause, so the
                // user can correct the invalid field.
                this.DialogResult = DialogResult.None;
            }
        }
        
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // Same save path as OK, but the Save button has no DialogResult, so the dialog stays
            // open either way.
            if (this.ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
        }
        
        private void buttonDefault_Click(object sender, EventArgs e)
        {
            Presenter.ResetToDefault();
            // Runs validation again after the reset so error marks reflect the default values; the
            // result is ignored because nothing is saved here.
            this.ValidateChildren();
        }

    }
}
