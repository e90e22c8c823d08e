/*
 * Configures the default loading patterns of a bulk carrier for a cargo region. The form holds up
 * to 22 patterns, and each pattern has a draught text box, a load-case button, a number label and
 * four pictures. SetUp first writes defaults through DefaultSettings, then loads the shared
 * parameters and any saved settings file over them, and then adapts the layout to the cargo
 * region. DefaultSettings fills draught expressions, enables or disables patterns by hold type,
 * adjusts the images of pattern 4 and assigns still-water factors and load cases to each pattern.
 * The two overrides at the end build the default load-case strings for the midship region and for
 * the aft and forward regions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class HSR_Design_Bulk_BCA_MidHoldLoaded : HSR_ParentLCDialogBulk
    {
        /// <summary>
        /// Template name passed to GetSettingsFileName in SetUp, which builds the name of the saved
        /// settings file for this dialog inside _setupDirectory.
        /// </summary>
        private const string _xmlFileTemplate = "CSRH_Design_Bulk_BCA_Loaded";

        private IContainer components;
        /// <summary>
        /// Controls whose names carry a two-digit number belong to the loading pattern with that
        /// number, from 01 to 22. Each pattern has a draught box, a button, a label and pictures
        /// for the long, aft, mid and forward views.
        /// </summary>
        private Panel panel1;
        private Label label25;
        private Label label24;
        private Label label26;
        private Label label18;
        private Label label23;
        private Label label22;
        private Label labelLC16;
        private PictureBox picture17_Long;
        private PictureBox picture17_Aft;
        private PictureBox picture17_Mid;
        private TextBox textDraught15;
        private TextBox textDraught14;
        private PictureBox picture17_For;
        private TextBox textDraught04;
        private Label labelLC18;
        private Label labelLC17;
        private Label labelLC19;
        private PictureBox picture18_Long;
        private PictureBox picture18_Aft;
        private PictureBox picture15_For;
        private PictureBox picture15_Mid;
        private PictureBox picture15_Aft;
        private PictureBox picture15_Long;
        private PictureBox picture14_For;
        private PictureBox picture14_Mid;
        private PictureBox picture13_Long;
        private PictureBox picture19_For;
        private PictureBox picture13_Aft;
        private PictureBox picture19_Mid;
        private PictureBox picture13_Mid;
        private PictureBox picture19_Aft;
        private PictureBox picture19_Long;
        private PictureBox picture14_Aft;
        private PictureBox picture14_Long;
        private PictureBox picture13_For;
        private PictureBox picture18_For;
        private PictureBox picture18_Mid;
        private PictureBox picture12_For;
        private PictureBox picture12_Mid;
        private PictureBox picture12_Aft;
        private PictureBox picture12_Long;
        private PictureBox picture10_For;
        private PictureBox picture10_Aft;
        private PictureBox picture10_Long;
        private PictureBox picture10_Mid;
        private PictureBox picture09_For;
        private PictureBox picture09_Mid;
        private PictureBox picture09_Aft;
        private PictureBox picture09_Long;
        private PictureBox picture08_For;
        private PictureBox picture08_Mid;
        private PictureBox picture08_Aft;
        private PictureBox picture08_Long;
        private Label labelLC15;
        private Label labelLC14;
        private Label labelLC13;
        private Label labelLC12;
        private Label labelLC10;
        private Label labelLC09;
        private Label labelLC08;
        private Button buttonDefault;
        private Button buttonParameters;
        private Button buttonSave;
        private Button buttonCancel;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Button buttonOK;
        private Label label9;
        private Label label16;
        private PictureBox picture07_For;
        private PictureBox picture07_Mid;
        private PictureBox picture07_Aft;
        private PictureBox picture07_Long;
        private PictureBox picture06_For;
        private PictureBox picture06_Mid;
        private PictureBox picture06_Aft;
        private PictureBox picture06_Long;
        private PictureBox picture05_For;
        private PictureBox picture05_Mid;
        private PictureBox picture05_Aft;
        private PictureBox picture05_Long;
        private PictureBox picture04_For;
        private PictureBox picture04_Mid;
        private PictureBox picture04_Aft;
        private PictureBox picture04_Long;
        private PictureBox picture03_For;
        private PictureBox picture03_Mid;
        private PictureBox picture03_Aft;
        private PictureBox picture03_Long;
        private PictureBox picture02_For;
        private PictureBox picture02_Mid;
        private PictureBox picture02_Aft;
        private PictureBox picture02_Long;
        private PictureBox picture01_For;
        private PictureBox picture01_Mid;
        private PictureBox picture01_Aft;
        private PictureBox picture01_Long;
        private Label labelLC07;
        private Label labelLC06;
        private Button buttonMaxCargoMass;
        private Label labelLC05;
        private Label labelLC04;
        private Label labelLC03;
        private Label labelLC02;
        private Label labelLC01;
        private PictureBox picture16_For;
        private PictureBox picture16_Mid;
        private PictureBox picture16_Aft;
        private PictureBox picture16_Long;
        private Label labelLC20;
        private PictureBox picture20_For;
        private PictureBox picture20_Mid;
        private PictureBox picture20_Aft;
        private Label label13;
        private PictureBox picture20_Long;
        private Label label12;
        private Label label11;
        private Label label10;
        private GroupBox groupBox2;
        private Label label2;
        private Label label1;
        private GroupBox groupBox1;
        private TextBox textDraught07;
        private TextBox textDraught06;
        private TextBox textDraught05;
        private TextBox textDraught01;
        private TextBox textDraught02;
        private TextBox textDraught03;
        private TextBox textDraught20;
        private TextBox textDraught19;
        private TextBox textDraught18;
        private TextBox textDraught17;
        private TextBox textDraught16;
        private TextBox textDraught08;
        private TextBox textDraught09;
        private TextBox textDraught10;
        private TextBox textDraught12;
        private TextBox textDraught13;
        private Button buttonLC04;
        private Button buttonLC03;
        private Button buttonLC02;
        private Button buttonLC01;
        private Button buttonLC07;
        private Button buttonLC06;
        private Button buttonLC05;
        private Button buttonLC15;
        private Button buttonLC14;
        private Button buttonLC13;
        private Button buttonLC12;
        private Button buttonLC10;
        private Button buttonLC09;
        private Button buttonLC08;
        private ToolTip toolTip1;
        private Button buttonLC20;
        private Button buttonLC19;
        private Button buttonLC18;
        private Button buttonLC17;
        private Button buttonLC16;
        private PictureBox picture11_Mid;
        private Button buttonLC11;
        private TextBox textDraught11;
        private PictureBox picture11_For;
        private PictureBox picture11_Aft;
        private PictureBox picture11_Long;
        private Label labelLC11;
        private Button buttonBMTargets;
        private Label label14;
        private Label label15;
        private Label label17;
        private Label label19;
        private Label label20;
        private Label label21;
        private Button buttonLC22;
        private Button buttonLC21;
        private TextBox textDraught21;
        private TextBox textDraught22;
        private PictureBox picture22_For;
        private PictureBox picture22_Mid;
        private PictureBox picture22_Aft;
        private PictureBox picture22_Long;
        private PictureBox picture21_For;
        private PictureBox picture21_Mid;
        private PictureBox picture21_Aft;
        private PictureBox picture21_Long;
        private Label labelLC22;
        private Label labelLC21;

        private double[] _MBLK = new double[6];

        #region Constructors

        /// <summary>
        /// Builds the designer controls first so that every per-pattern control exists before the
        /// base class is told how many patterns this dialog has.
        /// </summary>
        public HSR_Design_Bulk_BCA_MidHoldLoaded()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Twenty-two patterns, matching the 01..22 control sets declared above; the loops in
            // DefaultSettings run up to GetLoadingPatternCount().
            _LP_COUNT = 22;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Exposes the form's own toolTip1, so the load case manager (set in SetUp) and the BM
        /// target button use the same ToolTip component.
        /// </summary>
        protected override ToolTip ToolTip
        {
            get
            {
                return toolTip1;
            }
        }

        #endregion Properties

        #region Public

        /// <summary>
        /// The order of steps matters: defaults first, then parameters, then saved settings, then
        /// region-specific layout. A saved file can therefore override any default, and the region
        /// step always runs last and is never overwritten by a saved file.
        /// </summary>
        public override void SetUp()
        {
            _lcManager.ToolTip = ToolTip;   // set tool tip for this dialog to the one on this dialog.

            // Defaults are written before the saved settings are read, so a pattern or field
            // missing from the settings file keeps its default value.
            DefaultSettings();

            // Starts from a fresh parameters dataset; it is filled either from the setup XML or
            // from the ship model below.
            _ParametersDataSet = JBP_Parameters.CreateDataSet();

            string strFile = Path.Combine(_setupDirectory, _parametersXML);

            if (File.Exists(strFile))
            {
                // Clear runs before ReadXml so that rows already in the dataset are not merged
                // with the rows read from the file. AcceptChanges then marks the loaded rows as
                // unchanged, so later edits can be told apart from the loaded state.
                _ParametersDataSet.Clear();
                _ParametersDataSet.ReadXml(strFile);
                _ParametersDataSet.AcceptChanges();
            }
            else
            {
                // When no parameters file exists in the setup directory, the parameters come from
                // the CSIS ship model instead, and they are likewise accepted as the unchanged
                // baseline.
                JBP_Parameters.LoadParametersFromCSIS(_csisShip, _ParametersDataSet);

                _ParametersDataSet.AcceptChanges();
            }

            // Reads _kr and _GM from whichever source filled the dataset; both are passed by ref
            // and overwritten.
            JBP_Parameters.GetParametersFromDataSet(_ParametersDataSet, ref _kr, ref _GM);

            // The same directory now holds the per-dialog settings file; when it is absent, only
            // the defaults from DefaultSettings apply.
            strFile = Path.Combine(_setupDirectory, GetSettingsFileName(_xmlFileTemplate));

            if (File.Exists(strFile))
            {
                ReadXML(strFile);
            }

            // Puts the short text of the current cargo region in place of the "<CargoRegion>"
            // placeholder in the window title.
            this.Text = this.Text.Replace("<CargoRegion>", GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegion.ShortText(_cargoRegion));

            // In the aft and forward regions, patterns 14 and 15 are hidden, and the labels of
            // patterns 16 to 22 show 14 to 20, so the visible numbering has no gap. The controls
            // and pattern indexes keep their original numbers; only the label text changes.
            if ((_cargoRegion == CargoRegionEnum.AftRegion || _cargoRegion == CargoRegionEnum.ForwardRegion))
            {
                // remove LPs 14,15
                ShowLoadingPattern(14, false);
                ShowLoadingPattern(15, false);

                // Change labelLC16..22 to 14..20
                this.labelLC16.Text = "14";
                this.labelLC17.Text = "15";
                this.labelLC18.Text = "16";
                this.labelLC19.Text = "17";
                this.labelLC20.Text = "18";
                this.labelLC21.Text = "19";
                this.labelLC22.Text = "20";
            }

            // The BM target button appears only outside the midship cargo area, and its tooltip is
            // refreshed there to show the target positions.
            if (_cargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
                buttonBMTargets.Visible = true;
                UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1);
            }
            else
            {
                buttonBMTargets.Visible = false;
            }
        }

        #endregion Public

        /// <summary>
        /// Resets every pattern to its default draught, enabled state, images, still-water factors
        /// and load cases, and clears the target positions. It reads hold types through
        /// GetCargoHoldType for indexes 0, 1 and 2.
        /// </summary>
        private void DefaultSettings()
        {
            // Default draught values
            textDraught01.Text = "Tsc";
            textDraught02.Text = "Tsc";
            textDraught03.Text = "Tsc";
            textDraught04.Text = "";
            textDraught05.Text = "0.83Tsc";
            textDraught06.Text = "0.67Tsc";
            textDraught07.Text = "0.67Tsc";
            textDraught08.Text = "0.75Tsc";
            textDraught09.Text = "0.75Tsc";
            textDraught10.Text = "Tsc";
            textDraught11.Text = "Tsc";
            textDraught12.Text = "Tsc";
            textDraught13.Text = "Tsc";
            textDraught14.Text = "";
            textDraught15.Text = "";
            textDraught16.Text = "";
            textDraught17.Text = "0.67Tsc";
            textDraught18.Text = "0.67Tsc";
            textDraught19.Text = "";
            textDraught20.Text = "";
            textDraught21.Text = "";
            textDraught22.Text = "";

            // When _noMP is set, patterns 5 to 9 are disabled.
            if (_noMP)
            {
                EnableLoadingPattern(05, false);
                EnableLoadingPattern(06, false);
                EnableLoadingPattern(07, false);
                EnableLoadingPattern(08, false);
                EnableLoadingPattern(09, false);
            }

            // Disable LC14 & LC15 if CH and FPT for empty hold
            if (GetCargoHoldType(1) != CompartmentTypeEnum.BulcCargoWBHold)
            {
                EnableLoadingPattern(14, false);
                EnableLoadingPattern(15, false);
            }

            // Disable LC04 if FPT for cargo hold
            if (GetCargoHoldType(1) == CompartmentTypeEnum.BulcCargoWBHold)
            {
                EnableLoadingPattern(04, false);
            }

            // Adjusts only the pictures of pattern 4, and depends on which of holds 0 to 2 is a
            // BulcCargoWBHold. If hold 1 or 2 is one while hold 0 is not, neither branch runs and
            // the images stay as designed.
            if (GetCargoHoldType(0) == CompartmentTypeEnum.BulcCargoWBHold)
            {
                // Rotate180FlipY gives the same result as a horizontal mirror. RotateFlip changes
                // the image in place, and swapping the aft and forward images exchanges
                // references, so running this branch twice restores the original pictures.
                picture04_Long.Image?.RotateFlip(RotateFlipType.Rotate180FlipY);

                Image myImageAft = picture04_Aft.Image;
                Image myImageFore = picture04_For.Image;
                picture04_Aft.Image = myImageFore;
                picture04_For.Image = myImageAft;
            }
            else if (GetCargoHoldType(0) != CompartmentTypeEnum.BulcCargoWBHold && GetCargoHoldType(1) != CompartmentTypeEnum.BulcCargoWBHold && GetCargoHoldType(2) != CompartmentTypeEnum.BulcCargoWBHold)
            {
                // When none of the first three holds is a ballast hold, the mid and forward
                // pictures point to the same Image object as the aft picture; they are not copies.
                picture04_Mid.Image = picture04_Aft.Image;
                picture04_For.Image = picture04_Aft.Image;

                int picHigh;
                int picWide;
                // A missing long image gives a width and height of 0, so both points computed
                // below fall back to x = 0 and y = 0 or y = -2.
                picWide = picture04_Long.Image?.Width ?? 0;
                picHigh = picture04_Long.Image?.Height ?? 0;

                int x;
                int y;
                // Convert.ToInt32 rounds to the nearest integer rather than truncating. For
                // example, a 100 x 50 image gives x = 83 (from 83.33) and y = 25 for the white
                // fill.
                x = Convert.ToInt32(picWide / 1.2d);
                y = Convert.ToInt32(((double)picHigh) / 2);
                FillImageRectangle(picture04_Long.Image, x, y, Color.FromArgb(255, 255, 255));

                // The second fill point lies at mid-width, two pixels above the bottom edge. For a
                // 100 x 50 image this is x = 50, y = 48, filled with the colour (200,150,100).
                x = Convert.ToInt32(((double)picWide) / 2);
                y = picHigh - 2;
                FillImageRectangle(picture04_Long.Image, x, y, Color.FromArgb(200, 150, 100));
            }

            // For each pattern, the forward default factors are stored as the Hog values and the
            // mid default factors as the Sag values, for both bending moment and shear force.
            for (int i = 1; i <= GetLoadingPatternCount(); i++)
            {
                string b_factor_For, b_factor_Mid, f_factor_For, f_factor_Mid;
                GetDefaultSWFactors(i, out b_factor_For, out b_factor_Mid, out f_factor_For, out f_factor_Mid);

                SetBendingMomentFactors(i, b_factor_For, HSRHogSagEnum.Hog);
                SetBendingMomentFactors(i, b_factor_Mid, HSRHogSagEnum.Sag);
                SetShearForceFactors(i, f_factor_For, HSRHogSagEnum.Hog);
                SetShearForceFactors(i, f_factor_Mid, HSRHogSagEnum.Sag);
            }

            // Default load cases are assigned in a separate pass, after all the still-water
            // factors have been set.
            for (int i = 1; i <= GetLoadingPatternCount(); i++)
            {
                SetSelectedLoadCases(i, GetDefaultLoadCases(i));
            }

            // Clears any BM target positions, so a reset does not keep targets from an earlier
            // setup.
            _targetPositions = "";
        }

        #region GetDefaultLoadCases

        /// <summary>
        /// Builds two lists of load cases for one pattern and combines them through
        /// LoadCaseManager.CreateLoadCaseString: an independent list, and a list for the harbour
        /// condition. A pattern number outside 1 to 22 matches no case and yields two empty lists.
        /// </summary>
        protected override string GetDefaultLoadCasesMidshipCargoRegion(int loadingPattern)
        {
            List<HSRLoadCaseEnum> loadCaseIndependentList = new List<HSRLoadCaseEnum>();
            List<HSRLoadCaseEnum> loadCaseIndependentHarbourCondition = new List<HSRLoadCaseEnum>();

            // Cases that are stacked without a body share one set of lists: 6 with 7, 8 with 9, 12
            // with 13, and 16 to 22.
            switch (loadingPattern)
            {
                // Set LC "as Load" based on item or loading pattern. 
                case 1: // LP = 1 = BCAM_Full_Cargo_Hold_Ballasted_FPT_in_ER_in_aft_CH 
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    break;
                case 2: // LP = 2 = BCAM_Full_Cargo_Hold_in_aft_CH_Extremely_heavy_cargo
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    break;
                case 3: // LP = 3 = BCAM_Full_Cargo_Hold_in_aft_CH
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    break;
                case 4: // LP = 4 = BCAM_Ballast_Tank_Cap_Draft_HC_empty_FPT_in_aft_CH
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSD_3_MODERATE);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSH_3_MODERATE);
                    // The harbour cases for pattern 4 are added only if at least one of holds 0 to
                    // 2 is a BulcCargoWBHold. Otherwise pattern 4 gets only the five independent
                    // cases and an empty harbour list.
                    if (GetCargoHoldType(0) == CompartmentTypeEnum.BulcCargoWBHold || GetCargoHoldType(1) == CompartmentTypeEnum.BulcCargoWBHold || GetCargoHoldType(2) == CompartmentTypeEnum.BulcCargoWBHold)
                    {
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    }
                    break;
                case 5: // LP = 5 = BCAM_Ballast_Tank_Cap_Draft_All_HC_empty_Outside_Mid_Hold
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSD_3_MODERATE);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSH_3_MODERATE);
                    // MPS is added to the harbour list only when Is05LOutsideMidHold is true. The
                    // FL2 and RL3 entries below are added in either case.
                    if (Is05LOutsideMidHold)
                    {
                        loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPS);
                    }
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    break;
                case 6: // LP = 6 = BCAM_Ballast_Tank_Cap_Draft_All_HC_empty
                case 7: // LP = 7 = BCAM_Ballast_Tank_Cap_Draft_Aft_H/C_filled
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    break;
                case 8: // LP = 8 = BCAM_Ballast_Tank_Cap_Draft_Aft_H/C_empty
                case 9: // LP = 9 = BCAM_Ballast_Tank_Cap_Draft_Fwd_H/C_empty
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSD_3_MODERATE);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSH_3_MODERATE);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    break;
                case 10: // LP = 10 = BCAM_Ballast_Tank_Cap_Draft_All_HC_empty_in_Mid
                    // For patterns 10, 11 and 14, the 0.5L entries of the independent list depend
                    // on Is05LOutsideMidHold. For example, pattern 14 with the flag false gives
                    // independent [MPD_Mid_0_25L, MPB_Mid_0_25L] and harbour [MPS, MPD_Mid_0_25L,
                    // MPB_Mid_0_25L].
                    if (Is05LOutsideMidHold)
                    {
                        loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_5L);
                        loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                    }
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSD_3_MODERATE);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSH_3_MODERATE);
                    // LOADCASE_5 appears only in pattern 10 among the shown cases.
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.LOADCASE_5);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPS);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    break;
                case 11: // LP = 11 = BCAM_Ballast_Tank_Cap_Draft_in_Mid
                    if (Is05LOutsideMidHold)
                    {
                        loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_5L);
                        loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                    }
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSD_3_MODERATE);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSH_3_MODERATE);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPS);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    break;
                case 12: // LP = 12 = BCAM_Ballast_Tank_Cap_Draft_Aft_Empty_in_Mid
                case 13: // LP = 13 = BCAM_Ballast_Tank_Cap_Draft_Aft_Empty_Fwd_Empty
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_5L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSD_3_MODERATE);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.FSH_3_MODERATE);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPS);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Mid);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_Aft);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.FL2_For);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.RL3);
                    break;
                case 14:// LP = 14 = BCAM_All_Hold_Ballasted
                    if (Is05LOutsideMidHold)
                    {
                        loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_5L);
                        loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_5L);
                    }
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPS);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    break;
                case 15:// LP = 15 = BCAM_OneBallastTank_Empty_Fwd_HC
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPD_Mid_0_25L);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.MPB_Mid_0_25L);
                    break;
                case 16:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                    // Patterns 16 to 22 each get only LCInport, in both lists.
                    loadCaseIndependentList.Add(HSRLoadCaseEnum.LCInport);
                    loadCaseIndependentHarbourCondition.Add(HSRLoadCaseEnum.LCInport);
                    break;
            }

            // Both lists go to CreateLoadCaseString together with the isHarbourCondition flag for
            // this pattern. The string it returns is the default for the pattern.
            return LoadCaseManager.CreateLoadCaseString(loadCaseIndependentList, loadCaseIndependentHarbourCondition,
                                        isHarbourCondition(loadingPattern));
        }

        /// <summary>
        /// Hands off to the aft or forward builder according to GetCargoRegion(). Any other region,
        /// including the midship cargo area, matches no case and returns an empty string.
        /// </summary>
        protected override string GetDefaultLoadCasesAftAndForwardRegion(int loadingPattern)
        {
            string loadCases = "";
            switch (GetCargoRegion())
            {
                case (CargoRegionEnum.AftRegion):
                    loadCases = GetDefaultLoadCasesAftRegion(loadingPattern);
                    break;

                case (CargoRegionEnum.ForwardRegion):
                    loadCases = GetDefaultLoadCasesForwardRegion(loadingPattern);
                    break;
            }

            return loadCases;
        }
        #endregion GetDefaultLoadCases
    }
}
