/*
 * A Windows Forms dialog that collects tank loading-condition input: draught, GM and
 * metacentre-height expressions for sea-going patterns A1 to A7b, static harbour draughts A1 to
 * A8b, cargo and ballast densities, a cargo setting pressure and, outside the midship region,
 * bending-moment target positions. SetUp gives the shared tooltip to the load-case manager and
 * calls ReadSettings, falling back to DefaultSettings when it returns false. It then labels the
 * title with the cargo region and shows the targets button only away from midship. DefaultSettings
 * fills the boxes with expressions scaled by Tsc or B. For each loading pattern it applies
 * still-water bending and shear factors and default load-case strings, which the two overrides
 * build per region.
 */
namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using GALDALOR.Nauticus.Hull.CsisModel.Enums;
    using System.Collections.Generic;

    public partial class FPSO_Design_2Bhd : HSR_ParentLCDialogTank
    {

        private const string _xmlFileTemplate = "FPSO_Design_2Bhd";


        /// <summary>
        /// Designer container for the components; the constructor's InitializeComponent call
        /// creates every control field below.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Section-view images for the sea-going patterns A1 to A7b; the _static set that follows
        /// adds A8a and A8b, which exist only for the harbour group.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxA1Sec;
        private System.Windows.Forms.PictureBox pictureBoxA2Sec;
        private System.Windows.Forms.PictureBox pictureBoxA3Sec;
        private System.Windows.Forms.PictureBox pictureBoxA4Sec;
        private System.Windows.Forms.PictureBox pictureBoxA5Sec;
        private System.Windows.Forms.PictureBox pictureBoxA6Sec;
        private System.Windows.Forms.PictureBox pictureBoxA7aSec;
        private System.Windows.Forms.PictureBox pictureBoxA7bSec;
        private System.Windows.Forms.PictureBox pictureBoxA1Sec_static;
        private System.Windows.Forms.PictureBox pictureBoxA2Sec_static;
        private System.Windows.Forms.PictureBox pictureBoxA3Sec_static;
        private System.Windows.Forms.PictureBox pictureBoxA4Sec_static;
        private System.Windows.Forms.PictureBox pictureBoxA5Sec_static;
        private System.Windows.Forms.PictureBox pictureBoxA6Sec_static;
        private System.Windows.Forms.PictureBox pictureBoxA7aSec_static;
        private System.Windows.Forms.PictureBox pictureBoxA7bSec_static;
        private System.Windows.Forms.PictureBox pictureBoxA8aSec_static;
        private System.Windows.Forms.PictureBox pictureBoxA8bSec_static;
        /// <summary>
        /// Plan-view images, laid out with the same A1 to A7b sea-going and A1 to A8b static split
        /// as the section images.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBoxA1Plan;
        private System.Windows.Forms.PictureBox pictureBoxA2Plan;
        private System.Windows.Forms.PictureBox pictureBoxA3Plan;
        private System.Windows.Forms.PictureBox pictureBoxA4Plan;
        private System.Windows.Forms.PictureBox pictureBoxA5Plan;
        private System.Windows.Forms.PictureBox pictureBoxA6Plan;
        private System.Windows.Forms.PictureBox pictureBoxA7aPlan;
        private System.Windows.Forms.PictureBox pictureBoxA7bPlan;
        private System.Windows.Forms.PictureBox pictureBoxA1Plan_static;
        private System.Windows.Forms.PictureBox pictureBoxA2Plan_static;
        private System.Windows.Forms.PictureBox pictureBoxA3Plan_static;
        private System.Windows.Forms.PictureBox pictureBoxA4Plan_static;
        private System.Windows.Forms.PictureBox pictureBoxA5Plan_static;
        private System.Windows.Forms.PictureBox pictureBoxA6Plan_static;
        private System.Windows.Forms.PictureBox pictureBoxA7aPlan_static;
        private System.Windows.Forms.PictureBox pictureBoxA7bPlan_static;
        private System.Windows.Forms.PictureBox pictureBoxA8aPlan_static;
        private System.Windows.Forms.PictureBox pictureBoxA8bPlan_static;
        private System.Windows.Forms.GroupBox groupBoxSeaGoing;
        /// <summary>
        /// Row labels for the sea-going group; the label and button names use A3b and A5a, while
        /// the matching text boxes are named A3 and A5.
        /// </summary>
        private System.Windows.Forms.Label labelA1;
        private System.Windows.Forms.Label labelA2;
        private System.Windows.Forms.Label labelA3b;
        private System.Windows.Forms.Label labelA4;
        private System.Windows.Forms.Label labelA5a;
        private System.Windows.Forms.Label labelA6;
        private System.Windows.Forms.Label labelA7a;
        private System.Windows.Forms.Label labelA7b;
        private System.Windows.Forms.Label labelDraughtHeading;
        /// <summary>
        /// Sea-going draught inputs hold expressions such as "0.65Tsc" rather than plain numbers,
        /// and A7a/A7b default to empty.
        /// </summary>
        private System.Windows.Forms.TextBox textDraughtA1;
        private System.Windows.Forms.TextBox textDraughtA2;
        private System.Windows.Forms.TextBox textDraughtA3;
        private System.Windows.Forms.TextBox textDraughtA4;
        private System.Windows.Forms.TextBox textDraughtA5;
        private System.Windows.Forms.TextBox textDraughtA6;
        private System.Windows.Forms.TextBox textDraughtA7a;
        private System.Windows.Forms.TextBox textDraughtA7b;
        private System.Windows.Forms.Label labelGmHeading;
        /// <summary>
        /// GM inputs are fractions of B; DefaultSettings leaves A3, A5, A7a and A7b empty.
        /// </summary>
        private System.Windows.Forms.TextBox textGMA1;
        private System.Windows.Forms.TextBox textGMA2;
        private System.Windows.Forms.TextBox textGMA3;
        private System.Windows.Forms.TextBox textGMA4;
        private System.Windows.Forms.TextBox textGMA5;
        private System.Windows.Forms.TextBox textGMA6;
        private System.Windows.Forms.TextBox textGMA7a;
        private System.Windows.Forms.TextBox textGMA7b;
        private System.Windows.Forms.Label labelKrHeading;
        /// <summary>
        /// Metacentre height (GM+KG) inputs, also written as fractions of B and blank for the same
        /// four rows as GM.
        /// </summary>
        private System.Windows.Forms.TextBox textkrA1;
        private System.Windows.Forms.TextBox textkrA2;
        private System.Windows.Forms.TextBox textkrA3;
        private System.Windows.Forms.TextBox textkrA4;
        private System.Windows.Forms.TextBox textkrA5;
        private System.Windows.Forms.TextBox textkrA6;
        private System.Windows.Forms.TextBox textkrA7a;
        private System.Windows.Forms.TextBox textkrA7b;
        /// <summary>
        /// One load-case button per sea-going row, named after the row labels.
        /// </summary>
        private System.Windows.Forms.Button buttonLCA1;
        private System.Windows.Forms.Button buttonLCA2;
        private System.Windows.Forms.Button buttonLCA3b;
        private System.Windows.Forms.Button buttonLCA4;
        private System.Windows.Forms.Button buttonLCA5a;
        private System.Windows.Forms.Button buttonLCA6;
        private System.Windows.Forms.Button buttonLCA7a;
        private System.Windows.Forms.Button buttonLCA7b;
        private System.Windows.Forms.GroupBox groupBoxHarbour;
        private System.Windows.Forms.Label labelStaticDraughtHeading;
        private System.Windows.Forms.Label labelA1_static;
        private System.Windows.Forms.Label labelA2_static;
        private System.Windows.Forms.Label labelA3b_static;
        private System.Windows.Forms.Label labelA4_static;
        private System.Windows.Forms.Label labelA5a_static;
        private System.Windows.Forms.Label labelA6_static;
        private System.Windows.Forms.Label labelA7a_static;
        private System.Windows.Forms.Label labelA7b_static;
        private System.Windows.Forms.Label labelA8a_static;
        private System.Windows.Forms.Label labelA8b_static;
        /// <summary>
        /// Harbour (static) draught inputs; unlike the sea-going group these have no GM or
        /// metacentre boxes and run on to A8a and A8b.
        /// </summary>
        private System.Windows.Forms.TextBox textDraughtA1_static;
        private System.Windows.Forms.TextBox textDraughtA2_static;
        private System.Windows.Forms.TextBox textDraughtA3_static;
        private System.Windows.Forms.TextBox textDraughtA4_static;
        private System.Windows.Forms.TextBox textDraughtA5_static;
        private System.Windows.Forms.TextBox textDraughtA6_static;
        private System.Windows.Forms.TextBox textDraughtA7a_static;
        private System.Windows.Forms.TextBox textDraughtA7b_static;
        private System.Windows.Forms.TextBox textDraughtA8a_static;
        private System.Windows.Forms.TextBox textDraughtA8b_static;
        private System.Windows.Forms.Button buttonLCA1_static;
        private System.Windows.Forms.Button buttonLCA2_static;
        private System.Windows.Forms.Button buttonLCA3b_static;
        private System.Windows.Forms.Button buttonLCA4_static;
        private System.Windows.Forms.Button buttonLCA5a_static;
        private System.Windows.Forms.Button buttonLCA6_static;
        private System.Windows.Forms.Button buttonLCA7a_static;
        private System.Windows.Forms.Button buttonLCA7b_static;
        private System.Windows.Forms.Button buttonLCA8a_static;
        private System.Windows.Forms.Button buttonLCA8b_static;
        /// <summary>
        /// Density inputs whose defaults of 1.025 match the minimum stated in the help tooltip
        /// built in SetUp.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxDensity;
        private System.Windows.Forms.Label labelBallastDensity;
        private System.Windows.Forms.Label labelCargoDensity;
        /// <summary>
        /// The form's single tooltip component, returned by the ToolTip override so the load-case
        /// manager and this form attach tips through the same instance.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox textBallastDensity;
        private System.Windows.Forms.TextBox textCargoDensity;
        private System.Windows.Forms.PictureBox pictureBoxHelpDensity;
        private System.Windows.Forms.GroupBox groupBoxSettingPressure;
        private System.Windows.Forms.Label labelCargoPressure;
        /// <summary>
        /// Cargo setting pressure, defaulted to "25" by DefaultSettings.
        /// </summary>
        private System.Windows.Forms.TextBox textSettingPressureCargo;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Button for bending-moment target positions; SetUp makes it visible only when the cargo
        /// region is not the midship cargo area.
        /// </summary>
        private System.Windows.Forms.Button buttonBMTargets;
        /// <summary>
        /// InitializeComponent must run first so the control fields exist; _lpCount is then set to
        /// 18, matching the eighteen patterns handled by the midship load-case switch.
        /// </summary>
        public FPSO_Design_2Bhd()
        {
            // Required for Win Form Designer support
            InitializeComponent();

            // Loading pattern count
            _lpCount = 18;
        }

        /// <summary>
        /// Exposes the designer-created toolTip1 as the form's tooltip, which SetUp hands to
        /// _lcManager and uses for the density help icon.
        /// </summary>
        protected override System.Windows.Forms.ToolTip ToolTip
        {
            get
            {
                return this.toolTip1;
            }
        }

        /// <summary>
        /// Prepares the dialog after construction. The tooltip is assigned to _lcManager before
        /// settings are read, and DefaultSettings runs only when ReadSettings reports failure, so
        /// stored values are never overwritten by defaults.
        /// </summary>
        public override void SetUp()
        {
            // Set the tooltips for the action items
            _lcManager.ToolTip = ToolTip;

            // Get the new default mapping this is a non fatal error
            if (!ReadSettings())
            {
                // Will look up default mapping
                DefaultSettings();
            }

            // The help text is assembled from three lines joined by newlines, so the tooltip shows
            // as three rows on the density help image.
            string toolTipText = @"Density of liquid in tanks, but not less than 1.025 t/m^3 for all liquids including oil cargoes." + "\n";
            toolTipText = toolTipText + "If the tanks are intended to carry heavier liquid cargoes than 1.025 t/m^3 on a regular basis" + "\n";
            toolTipText = toolTipText + "(i.e. rho max-LM > 1.025), then density = rho max-LM.";

            toolTip1.SetToolTip(pictureBoxHelpDensity, toolTipText);

            // Appends the region's short text in parentheses to the existing caption.
            Text += " (" + GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegion.ShortText(_cargoRegion) + ")";

            // Any region other than MidshipCargoArea, such as aft or forward, shows the targets
            // button and refreshes its tooltip from the current target positions.
            if (_cargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
                this.buttonBMTargets.Visible = true;
                UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
            }
            else
            {
                this.buttonBMTargets.Visible = false;
            }

            GetCargoRegion();
        }


        /// <summary>
        /// Default settings (mapping/setting pressures, sw factors, densities, bm targets)
        /// </summary>
        private void DefaultSettings()
        {
            // Draught carried at survey
            if (CargoTankLengthOnRuleLengthFactor >= 0.15)
            {
                // A1 and A2 sea-going draughts depend on CargoTankLengthOnRuleLengthFactor: for
                // example 0.2 gives "0.9Tsc" and 0.1 gives "1.0Tsc", and exactly 0.15 takes the
                // 0.9Tsc branch.
                textDraughtA1.Text = "0.9Tsc";
                textDraughtA2.Text = "0.9Tsc";
            }
            else
            {
                textDraughtA1.Text = "1.0Tsc";
                textDraughtA2.Text = "1.0Tsc";
            }

            // The remaining sea-going draughts are fixed, with A3/A5 at 0.65Tsc and A4/A6 at
            // 0.6Tsc; A7a and A7b are left blank.
            textDraughtA3.Text = "0.65Tsc";
            textDraughtA4.Text = "0.6Tsc";
            textDraughtA5.Text = "0.65Tsc";
            textDraughtA6.Text = "0.6Tsc";
            textDraughtA7a.Text = "";
            textDraughtA7b.Text = "";

            // Harbour draughts for A1 and A2 stay at 0.9Tsc whatever the length factor, so only
            // the sea-going A1/A2 values vary.
            textDraughtA1_static.Text = "0.9Tsc";
            textDraughtA2_static.Text = "0.9Tsc";
            textDraughtA3_static.Text = "0.65Tsc";
            textDraughtA4_static.Text = "0.6Tsc";
            textDraughtA5_static.Text = "0.65Tsc";
            textDraughtA6_static.Text = "0.6Tsc";
            textDraughtA7a_static.Text = "";
            textDraughtA7b_static.Text = "";
            // A8a and A8b occur only in the harbour group and default to a third of Tsc.
            textDraughtA8a_static.Text = "0.33Tsc";
            textDraughtA8b_static.Text = "0.33Tsc";



            // GM Carried 
            textGMA1.Text = "0.12B";
            // GM defaults pair A1/A2 at 0.12B and A4/A6 at 0.24B; blank rows carry no default
            // value.
            textGMA2.Text = "0.12B";
            textGMA3.Text = "";
            textGMA4.Text = "0.24B";
            textGMA5.Text = "";
            textGMA6.Text = "0.24B";
            textGMA7a.Text = "";
            textGMA7b.Text = "";

            // Height of Metacenter (GM+KG)
            textkrA1.Text = "0.35B";
            // Metacentre heights follow the same row pattern as GM, 0.35B for A1/A2 and 0.4B for
            // A4/A6.
            textkrA2.Text = "0.35B";
            textkrA3.Text = "";
            textkrA4.Text = "0.4B";
            textkrA5.Text = "";
            textkrA6.Text = "0.4B";
            textkrA7a.Text = "";
            textkrA7b.Text = "";

            // Set up the default SW/BMF -- Default
            #region Load Pattern Mapping

            string sagDefaultSWF;
            // Out targets reused on every loop pass; GetDefaultSWFactors fills all four before
            // they are read.
            string hogDefaultSWF;
            string sagDefaultShearF;
            string hogDefaultShearF;

            // Loading patterns are numbered from 1 up to and including GetLoadingPatternCount(),
            // so with 18 patterns the body runs for 1 through 18.
            for (int lp = 1; lp <= GetLoadingPatternCount(); lp++)
            {
                // Fetches the pattern's sag and hog bending factors plus its sag and hog shear
                // factors in one call.
                GetDefaultSWFactors(lp, out sagDefaultSWF, out hogDefaultSWF, out sagDefaultShearF, out hogDefaultShearF);

                // Each pattern gets four settings: bending moment for sag and hog, then shear
                // force for sag and hog, each tagged with HSRHogSagEnum.
                SetBendingMomentFactors(lp, sagDefaultSWF, HSRHogSagEnum.Sag);
                SetBendingMomentFactors(lp, hogDefaultSWF, HSRHogSagEnum.Hog);
                SetShearForceFactors(lp, sagDefaultShearF, HSRHogSagEnum.Sag);
                SetShearForceFactors(lp, hogDefaultShearF, HSRHogSagEnum.Hog);
            }

            // A second pass over the same 1-based pattern range stores each pattern's default
            // load-case string.
            for (int i = 1; i <= GetLoadingPatternCount(); i++)
            {
                string defLC = GetDefaultLoadCases(i);
                // The string from GetDefaultLoadCases for pattern i is stored as the selected load
                // cases for that same pattern.
                SetSelectedLoadCases(i, defLC);
            }
            #endregion

            // Default densities 
            textCargoDensity.Text = "1.025";
            // Cargo and ballast both default to 1.025, the lower bound given in the density help
            // text.
            textBallastDensity.Text = "1.025";

            // Default settingpressures
            textSettingPressureCargo.Text = "25";

            // Default target positions
            _targetPositions = "";
        }
        /// <summary>
        /// Builds the default load-case string for one pattern in the midship region by collecting
        /// hog and sag case lists and passing them to LoadCaseManager.CreateLoadCaseString.
        /// Patterns 1 to 8 mix the SaggingBM, HoggingBM and SWBMHog cases with BMLP entries, and
        /// patterns 9 to 18 use only BMLP23Sag.
        /// </summary>
        protected override string GetDefaultLoadCasesMidshipCargoRegion(int loadingPattern)
        {
            // Both lists start empty; a pattern outside 1 to 18 matches no case, so both stay
            // empty before the string is built.
            List<HSRLoadCaseEnum> HogCase = new List<HSRLoadCaseEnum>();
            List<HSRLoadCaseEnum> SagCase = new List<HSRLoadCaseEnum>();
            switch (loadingPattern)
            {
                // Pattern 1 fills both lists, and its hog list also holds several BMLP...Sag
                // entries, named as they stand.
                case 1:    // Full Cargo, harbour

                    SagCase.Add(HSRLoadCaseEnum.SaggingBM);// Sagging BM
                    SagCase.Add(HSRLoadCaseEnum.BMLP11Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Still water

                    HogCase.Add(HSRLoadCaseEnum.HoggingBM);// Hogging BM
                    HogCase.Add(HSRLoadCaseEnum.SWBMHog);// Still water loaded cond.
                    // The hog list reuses Sag-named BMLP entries; the list they are added to, not
                    // the enum name, decides the side they go to.
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag);// Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag);// Still Water
                    HogCase.Add(HSRLoadCaseEnum.BMLP16Sag); // Still water ballast
                    HogCase.Add(HSRLoadCaseEnum.BMLP18Sag);// Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP19Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP21Sag);// Still water
                    break;

                case 2:
                    SagCase.Add(HSRLoadCaseEnum.SaggingBM);// Sagging BM
                    SagCase.Add(HSRLoadCaseEnum.BMLP7Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP11Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP9Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Still water

                    HogCase.Add(HSRLoadCaseEnum.HoggingBM);// Hogging BM
                    HogCase.Add(HSRLoadCaseEnum.SWBMHog);// Still water loaded cond.
                    HogCase.Add(HSRLoadCaseEnum.BMLP7Sag);// Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag);// Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP9Sag);// Still Water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Still water ballast
                    break;
                // SaggingBM is added to pattern 3's sag list only when IsMidHoldOutsideMidship is
                // true, while HoggingBM is always added to the hog list.
                case 3:    // Full Cargo, Seago, upper deck
                           // Add the still water case

                    if (IsMidHoldOutsideMidship)
                    {
                        SagCase.Add(HSRLoadCaseEnum.SaggingBM);
                    }
                    SagCase.Add(HSRLoadCaseEnum.BMLP11Sag);// Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP13Sag);// Still water

                    HogCase.Add(HSRLoadCaseEnum.HoggingBM);
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag);// Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag); //Still water
                    break;
                // Pattern 4 fills only the sag list, so its hog list stays empty.
                case 4:    // Full cargo, Seago, Lower deck
                           // Need both for max user check.

                    SagCase.Add(HSRLoadCaseEnum.SaggingBM);
                    SagCase.Add(HSRLoadCaseEnum.BMLP7Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP11Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP9Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP20Sag); // Still water
                    SagCase.Add(HSRLoadCaseEnum.BMLP22Sag); // Still water

                    break;
                case 5:
                    SagCase.Add(HSRLoadCaseEnum.SaggingBM);
                    SagCase.Add(HSRLoadCaseEnum.BMLP11Sag);
                    SagCase.Add(HSRLoadCaseEnum.BMLP13Sag);


                    // Pattern 5 mirrors pattern 3: here HoggingBM is the conditional one,
                    // depending on IsMidHoldOutsideMidship, and SaggingBM is always added.
                    if (IsMidHoldOutsideMidship)
                    {
                        HogCase.Add(HSRLoadCaseEnum.HoggingBM);
                    }
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag);// Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Sill water
                    break;
                // Pattern 6 fills only the hog list, starting with HoggingBM.
                case 6:
                    // MidHoldLoaded Full cargo in the and lower in the fwd. on seago
                    HogCase.Add(HSRLoadCaseEnum.HoggingBM);
                    HogCase.Add(HSRLoadCaseEnum.BMLP7Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP9Sag); //Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Sill water
                    HogCase.Add(HSRLoadCaseEnum.BMLP19Sag); // Sill water
                    HogCase.Add(HSRLoadCaseEnum.BMLP21Sag); // Still water
                    break;
                // Pattern 7 adds only BMLP still-water entries to the hog list, with no HoggingBM
                // or SWBMHog.
                case 7:
                    // User LP7

                    HogCase.Add(HSRLoadCaseEnum.BMLP7Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP9Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP16Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP18Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP19Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP21Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP20Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP22Sag); // Still water

                    break;
                // Pattern 8 adds the same BMLP entries as pattern 7, plus HoggingBM and SWBMHog at
                // the front.
                case 8:
                    // User LP 8
                    HogCase.Add(HSRLoadCaseEnum.HoggingBM);
                    HogCase.Add(HSRLoadCaseEnum.SWBMHog);
                    HogCase.Add(HSRLoadCaseEnum.BMLP7Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP9Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP11Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP13Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP16Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP18Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP19Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP21Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP20Sag); // Still water
                    HogCase.Add(HSRLoadCaseEnum.BMLP22Sag); // Still water

                    break;
                // Ballast tanks
                case 9:
                    // Ballast LP 1
                    SagCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                // Patterns 9 to 14 each put the single BMLP23Sag case in the sag list.
                case 10:
                    // Ballast LP 2
                    SagCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 11:
                    // Ballast LP 3
                    SagCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 12:
                    // Ballast LP 4
                    SagCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 13:
                    // Ballast LP 5
                    SagCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 14:
                    // Ballast LP 6
                    SagCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                // Patterns 15 to 18 put the same BMLP23Sag case in the hog list instead.
                case 15:
                    // Ballast LP 7
                    HogCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 16:
                    // Ballast LP 8
                    HogCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 17:
                    // Ballast LP 9
                    HogCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
                case 18:
                    // Ballast LP 10
                    HogCase.Add(HSRLoadCaseEnum.BMLP23Sag);
                    break;
            }

            // The harbour flag for this pattern is passed with both lists; for example, pattern 3
            // with IsMidHoldOutsideMidship false passes sag [BMLP11Sag, BMLP13Sag] and hog
            // [HoggingBM, BMLP11Sag, BMLP13Sag].
            return LoadCaseManager.CreateLoadCaseString(HogCase, SagCase, isHarbourCondition(loadingPattern));
        }

        /// <summary>
        /// The default load case for combinations not included
        /// </summary>
        /// <param name="loadingPattern"></param>
        /// <returns></returns>
        protected override string GetDefaultLoadCasesAftAndForwardRegion(int loadingPattern)
        {
            // Starts empty so that any region other than aft or forward returns an empty load-case
            // string.
            string loadCaseList = "";
            // The region is read again on each call, and the choice between the aft and forward
            // default builders goes by that result.
            switch (GetCargoRegion())
            {
                // Aft and forward defaults come from GetDefaultLoadCasesAftRegion and
                // GetDefaultLoadCasesForwardRegion, given the same loading-pattern number.
                case CargoRegionEnum.AftRegion:
                    loadCaseList = this.GetDefaultLoadCasesAftRegion(loadingPattern);
                    break;
                case CargoRegionEnum.ForwardRegion:
                    loadCaseList = this.GetDefaultLoadCasesForwardRegion(loadingPattern);
                    break;
            }
            return loadCaseList;

        }


    }
}
