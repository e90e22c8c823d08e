/*
 * Wraps the form's text boxes, buttons and picture boxes in small control objects, keyed by
 * load-combination name, so that the presenter can read and fill the draught, GM and kr values and
 * load-case choices for each combination. The constructor hands the presenter this view first,
 * then builds the designer controls, then fills the keyed dictionaries. The presenter can later
 * call the Show methods to reveal the optional groups and register their extra keys. OK and Save
 * validate every child control before asking the presenter to update and save the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public partial class LoadCombinationForMidshipOreHoldView : Form, ILoadCombinationForOreHoldView
    {
        /// <summary>
        /// Typed as the base ore-hold presenter but assigned the midship variant in the
        /// constructor; it is never replaced afterwards.
        /// </summary>
        public LoadCombinationForOreHoldPresenter Presenter { get; private set; }

        /// <summary>
        /// Keys LC1 to LC14 from construction, plus LC15E and LC16E or LC15F once the matching Show
        /// method has run.
        /// </summary>
        public Dictionary<string, IDecimalExpressionControl> DraughtControl { get; private set; }

        /// <summary>
        /// Only the seagoing rows LC1 to LC7 have GM boxes, so indexing this dictionary with LC8 to
        /// LC14 throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, IDecimalExpressionControl> MetacentricHeightControl { get; private set; }

        /// <summary>
        /// Same keys as the GM dictionary: harbour and flooded rows have no kr box.
        /// </summary>
        public Dictionary<string, IDecimalExpressionControl> RollRadiusOfGyrationControl { get; private set; }

        /// <summary>
        /// Holds a wrapper for every draught key, so it is the full set of active combinations.
        /// </summary>
        public Dictionary<string, ILoadCaseControl> LoadCaseControl { get; private set; }

        /// <summary>
        /// Positional, not keyed: entries 0 to 13 are pictureBox1 to pictureBox14, then 15E, 16E
        /// and 15F. All 17 exist even while their groups are hidden.
        /// </summary>
        public List<ImageControl> ImageControls { get; private set; }

        /// <summary>
        /// Wraps the BM target positions button, which has no click handler in the designer.
        /// </summary>
        public ITargetPositionsControl TargetPositionsControl { get; private set; }

        public ICheckBoxControl IsWaterBallastAcrossEmptyHoldFullControl { get; private set; }

        /// <summary>
        /// These two wrappers are the only ones built with a third argument, true.
        /// </summary>
        public DecimalExpressionControl BcLiqCat1DensityControl { get; private set; }

        public DecimalExpressionControl BcLiqCat2DensityControl { get; private set; }


        public LoadCombinationForMidshipOreHoldView()
        {
            // Runs before InitializeComponent, so when the presenter receives this view every
            // control field and dictionary is still null.
            Presenter = new LoadCombinationForMidshipOreHoldPresenter(this);

            InitializeComponent();

            // Must follow InitializeComponent, because the text boxes passed in are created there.
            // Every decimal wrapper in this form gets the same second argument, 2.
            DraughtControl = new Dictionary<string, IDecimalExpressionControl>
            {
                {"LC1", new DecimalExpressionControl(textDraught1,2)},
                {"LC2", new DecimalExpressionControl(textDraught2,2)},
                {"LC3", new DecimalExpressionControl(textDraught3,2)},
                {"LC4", new DecimalExpressionControl(textDraught4,2)},
                {"LC5", new DecimalExpressionControl(textDraught5,2)},
                {"LC6", new DecimalExpressionControl(textDraught6,2)},
                {"LC7", new DecimalExpressionControl(textDraught7,2)},
                {"LC8", new DecimalExpressionControl(textDraught8,2)},
                {"LC9", new DecimalExpressionControl(textDraught9,2)},
                {"LC10", new DecimalExpressionControl(textDraught10,2)},
                {"LC11", new DecimalExpressionControl(textDraught11,2)},
                {"LC12", new DecimalExpressionControl(textDraught12,2)},
                {"LC13", new DecimalExpressionControl(textDraught13,2)},
                {"LC14", new DecimalExpressionControl(textDraught14,2)}
            };

            MetacentricHeightControl = new Dictionary<string, IDecimalExpressionControl>
            {
                {"LC1", new DecimalExpressionControl(textGM1,2)},
                {"LC2", new DecimalExpressionControl(textGM2,2)},
                {"LC3", new DecimalExpressionControl(textGM3,2)},
                {"LC4", new DecimalExpressionControl(textGM4,2)},
                {"LC5", new DecimalExpressionControl(textGM5,2)},
                {"LC6", new DecimalExpressionControl(textGM6,2)},
                {"LC7", new DecimalExpressionControl(textGM7,2)}
            };

            RollRadiusOfGyrationControl = new Dictionary<string, IDecimalExpressionControl>
            {
                {"LC1", new DecimalExpressionControl(textkr1,2)},
                {"LC2", new DecimalExpressionControl(textkr2,2)},
                {"LC3", new DecimalExpressionControl(textkr3,2)},
                {"LC4", new DecimalExpressionControl(textkr4,2)},
                {"LC5", new DecimalExpressionControl(textkr5,2)},
                {"LC6", new DecimalExpressionControl(textkr6,2)},
                {"LC7", new DecimalExpressionControl(textkr7,2)}
            };

            // The flag is true only for LC8 to LC14, the harbour and flooded rows whose buttons
            // read Conditions. The seagoing rows read Load cases.
            LoadCaseControl = new Dictionary<string, ILoadCaseControl>
            {
                {"LC1",  new LoadCaseControl("LC1",  false, buttonLC1,  toolTip)},
                {"LC2",  new LoadCaseControl("LC2",  false, buttonLC2,  toolTip)},
                {"LC3",  new LoadCaseControl("LC3",  false, buttonLC3,  toolTip)},
                {"LC4",  new LoadCaseControl("LC4",  false, buttonLC4,  toolTip)},
                {"LC5",  new LoadCaseControl("LC5",  false, buttonLC5,  toolTip)},
                {"LC6",  new LoadCaseControl("LC6",  false, buttonLC6,  toolTip)},
                {"LC7",  new LoadCaseControl("LC7",  false, buttonLC7,  toolTip)},
                {"LC8",  new LoadCaseControl("LC8",  true,  buttonLC8,  toolTip)},
                {"LC9",  new LoadCaseControl("LC9",  true,  buttonLC9,  toolTip)},
                {"LC10", new LoadCaseControl("LC10", true,  buttonLC10, toolTip)},
                {"LC11", new LoadCaseControl("LC11", true,  buttonLC11, toolTip)},
                {"LC12", new LoadCaseControl("LC12", true,  buttonLC12, toolTip)},
                {"LC13", new LoadCaseControl("LC13", true,  buttonLC13, toolTip)},
                {"LC14", new LoadCaseControl("LC14", true,  buttonLC14, toolTip)}
            };

            // Each picture keeps its ballast image, which matches the designer's default, and adds
            // a void variant with a v suffix for the wrapper to switch to.
            ImageControls = new List<ImageControl>
            {
                new ImageControl(pictureBox1).AddImage("ballast", Properties.Resources.Ore701).AddImage("void", Properties.Resources.Ore701v),
                new ImageControl(pictureBox2).AddImage("ballast", Properties.Resources.Ore702).AddImage("void", Properties.Resources.Ore702v),
                new ImageControl(pictureBox3).AddImage("ballast", Properties.Resources.Ore703).AddImage("void", Properties.Resources.Ore703v),
                new ImageControl(pictureBox4).AddImage("ballast", Properties.Resources.Ore704).AddImage("void", Properties.Resources.Ore704v),
                new ImageControl(pictureBox5).AddImage("ballast", Properties.Resources.Ore705).AddImage("void", Properties.Resources.Ore705v),
                new ImageControl(pictureBox6).AddImage("ballast", Properties.Resources.Ore706).AddImage("void", Properties.Resources.Ore706v),
                new ImageControl(pictureBox7).AddImage("ballast", Properties.Resources.Ore707).AddImage("void", Properties.Resources.Ore707v),
                new ImageControl(pictureBox8).AddImage("ballast", Properties.Resources.Ore708).AddImage("void", Properties.Resources.Ore708v),
                new ImageControl(pictureBox9).AddImage("ballast", Properties.Resources.Ore709).AddImage("void", Properties.Resources.Ore709v),
                new ImageControl(pictureBox10).AddImage("ballast", Properties.Resources.Ore710).AddImage("void", Properties.Resources.Ore710v),
                new ImageControl(pictureBox11).AddImage("ballast", Properties.Resources.Ore711).AddImage("void", Properties.Resources.Ore711v),
                new ImageControl(pictureBox12).AddImage("ballast", Properties.Resources.Ore712).AddImage("void", Properties.Resources.Ore712v),
                new ImageControl(pictureBox13).AddImage("ballast", Properties.Resources.Ore713).AddImage("void", Properties.Resources.Ore713v),
                new ImageControl(pictureBox14).AddImage("ballast", Properties.Resources.Ore714).AddImage("void", Properties.Resources.Ore714v),
                new ImageControl(pictureBox15E).AddImage("ballast", Properties.Resources.Ore815).AddImage("void", Properties.Resources.Ore815v),
                new ImageControl(pictureBox16E).AddImage("ballast", Properties.Resources.Ore816).AddImage("void", Properties.Resources.Ore816v),
                new ImageControl(pictureBox15F).AddImage("ballast", Properties.Resources.Ore915).AddImage("void", Properties.Resources.Ore915v)
            };

            TargetPositionsControl = new TargetPositionsControl(buttonBMTargets, toolTip);
            IsWaterBallastAcrossEmptyHoldFullControl = new CheckBoxControl(isWaterBallastAcrossEmptyHoldFullCheckBox);
            BcLiqCat1DensityControl = new DecimalExpressionControl(txtBcLiqDensityCat1, 2, true);
            BcLiqCat2DensityControl = new DecimalExpressionControl(txtBcLiqDensityCat2, 2, true);

            // The form sets AutoValidate to Disable, so validation runs only through explicit
            // ValidateChildren calls. Without this, focus-based validation could still block
            // Cancel and Default while a box holds invalid text.
            buttonCancel.CausesValidation = false;
            buttonDefault.CausesValidation = false;
            // Routed straight to the presenter, unlike OK, Save and Default, which go through
            // handlers in this class.
            buttonHatchCoverReactionForces.Click += Presenter.ShowHatchCoverReactionForcesDialog;
        }

        /// <summary>
        /// Uses indexer assignment rather than Add, so a second call replaces the LC15E and LC16E
        /// wrappers instead of throwing on duplicate keys.
        /// </summary>
        public void ShowAdditionalLoadCombinationsForEmptyHold()
        {
            groupBoxEmpty.Visible = true;
            DraughtControl["LC15E"] = new DecimalExpressionControl(textDraught15E, 2);
            DraughtControl["LC16E"] = new DecimalExpressionControl(textDraught16E, 2);
            MetacentricHeightControl["LC15E"] = new DecimalExpressionControl(textGM15E, 2);
            MetacentricHeightControl["LC16E"] = new DecimalExpressionControl(textGM16E, 2);
            RollRadiusOfGyrationControl["LC15E"] = new DecimalExpressionControl(textkr15E, 2);
            RollRadiusOfGyrationControl["LC16E"] = new DecimalExpressionControl(textkr16E, 2);
            LoadCaseControl["LC15E"] = new LoadCaseControl("LC15E", false, buttonLC15E, toolTip);
            LoadCaseControl["LC16E"] = new LoadCaseControl("LC16E", false, buttonLC16E, toolTip);
        }

        /// <summary>
        /// Registers the single LC15F row in all four dictionaries, the same way the empty-hold
        /// method does for its two rows.
        /// </summary>
        public void ShowAdditionalLoadCombinationsForLoadedHold()
        {
            groupBoxFull.Visible = true;
            DraughtControl["LC15F"] = new DecimalExpressionControl(textDraught15F, 2);
            MetacentricHeightControl["LC15F"] = new DecimalExpressionControl(textGM15F, 2);
            RollRadiusOfGyrationControl["LC15F"] = new DecimalExpressionControl(textkr15F, 2);
            LoadCaseControl["LC15F"] = new LoadCaseControl("LC15F", false, buttonLC15F, toolTip);
        }

        /// <summary>
        /// The Cat1 row is always revealed, and its title is changed from its designer text to the
        /// Cat1 label. The same density fills both boxes. For example, 1.5 gives the text 1.5 in
        /// each, formatted with the current culture by ToString.
        /// </summary>
        public void ShowBcLiqCategoryDensity(bool isCategory2, double density)
        {
            groupBcLiq.Visible = true;
            lblBcLiqDensityTitleCat1.Visible = true;
            txtBcLiqDensityCat1.Visible = true;
            lblBcLiqDensityUnitCat1.Visible = true;
            lblBcLiqDensityTitleCat1.Text = "ρ for Cat1:";
            txtBcLiqDensityCat1.Text = density.ToString();

            if (isCategory2)
            {
                // Grows the group from its designer height of 50 to 80, so the second row at y=44
                // with height 23 fits inside the frame.
                groupBcLiq.Size = new Size(300, 80);
                lblBcLiqDensityTitleCat2.Visible = true;
                txtBcLiqDensityCat2.Visible = true;
                lblBcLiqDensityUnitCat2.Visible = true;
                lblBcLiqDensityTitleCat2.Text = "ρ for Cat2:";
                txtBcLiqDensityCat2.Text = density.ToString();
            }
        }

        /// <summary>
        /// Shows the dialog modally. The result is true only when it closes with OK, which the OK
        /// button's handler can veto.
        /// </summary>
        public bool DialogIsConfirmed(IWin32Window parentWindow) => ShowDialog(parentWindow) == DialogResult.OK;

        /// <summary>
        /// The button's DialogResult of OK would close the form once this handler returns.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
            else
            {
                // Clearing the result keeps the dialog open so the user can correct the invalid
                // boxes.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Saves the same way as OK but leaves the dialog open. If validation fails, nothing is
        /// saved and no message is shown here.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
        }

        private void buttonDefault_Click(object sender, EventArgs e)
        {
            Presenter.ResetToDefault();
            // Re-validates the reset values so that each box's validation state matches the
            // defaults. The boolean result is ignored.
            ValidateChildren();
        }
    }
}
