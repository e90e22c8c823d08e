/*
 * Sets up a Windows Forms dialog for sixteen bulk-carrier loading patterns, covering the BC-B and
 * BC-C variants. Each pattern has its own row of draught text box, label, load-case button and
 * four pictures, numbered 01 to 16. The constructor only builds the controls and sets the pattern
 * count; SetUp does the rest. SetUp first writes defaults through DefaultSettings, then loads the
 * parameter data set and reads any saved settings file over those defaults. It then fits the title
 * and visible rows to the class notation and cargo region. The two overrides give the default
 * load-case strings: midship cases are built here, and aft or forward cases go to the base class
 * helpers.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.Basis;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Summary description for HSR_Design_Bulk_BCB_BCC.
    /// </summary>
    public partial class HSR_Design_Bulk_BCB_BCC : HSR_ParentLCDialogBulk
    {
        /// <summary>
        /// Template passed to GetSettingsFileName in SetUp to form the settings file name that is
        /// looked up in the setup directory.
        /// </summary>
        private const string _xmlFileTemplate = "CSRH_Design_Bulk_BCB_BCC";

        /// <summary>
        /// Designer container for components that are not controls; it is filled in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// The numbered controls belong together by their two-digit suffix. For pattern NN there is
        /// textDraughtNN for the draught, labelLCNN for its number, and pictureNN_For, _Mid, _Aft
        /// and _Long for its sketches.
        /// </summary>
        private System.Windows.Forms.TextBox textDraught11;
        private System.Windows.Forms.TextBox textDraught10;
        private System.Windows.Forms.PictureBox picture11_For;
        private System.Windows.Forms.PictureBox picture11_Mid;
        private System.Windows.Forms.PictureBox picture11_Aft;
        private System.Windows.Forms.PictureBox picture11_Long;
        private System.Windows.Forms.PictureBox picture10_For;
        private System.Windows.Forms.PictureBox picture10_Mid;
        private System.Windows.Forms.PictureBox picture10_Aft;
        private System.Windows.Forms.PictureBox picture10_Long;
        private System.Windows.Forms.PictureBox picture09_For;
        private System.Windows.Forms.PictureBox picture09_Mid;
        private System.Windows.Forms.PictureBox picture09_Aft;
        private System.Windows.Forms.PictureBox picture09_Long;
        private System.Windows.Forms.PictureBox picture08_For;
        private System.Windows.Forms.PictureBox picture08_Mid;
        private System.Windows.Forms.PictureBox picture08_Aft;
        private System.Windows.Forms.PictureBox picture08_Long;
        private System.Windows.Forms.PictureBox picture07_For;
        private System.Windows.Forms.PictureBox picture07_Mid;
        private System.Windows.Forms.PictureBox picture07_Aft;
        private System.Windows.Forms.PictureBox picture07_Long;
        private System.Windows.Forms.Label labelLC11;
        private System.Windows.Forms.Label labelLC10;
        private System.Windows.Forms.Label labelLC09;
        private System.Windows.Forms.Label labelLC08;
        private System.Windows.Forms.Label labelLC07;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textDraught04;
        private System.Windows.Forms.PictureBox picture06_For;
        private System.Windows.Forms.PictureBox picture06_Mid;
        private System.Windows.Forms.PictureBox picture06_Aft;
        private System.Windows.Forms.PictureBox picture06_Long;
        private System.Windows.Forms.PictureBox picture05_For;
        private System.Windows.Forms.PictureBox picture05_Mid;
        private System.Windows.Forms.PictureBox picture05_Aft;
        private System.Windows.Forms.PictureBox picture05_Long;
        private System.Windows.Forms.PictureBox picture04_For;
        private System.Windows.Forms.PictureBox picture04_Mid;
        private System.Windows.Forms.PictureBox picture04_Aft;
        private System.Windows.Forms.PictureBox picture04_Long;
        private System.Windows.Forms.PictureBox picture03_For;
        private System.Windows.Forms.PictureBox picture03_Mid;
        private System.Windows.Forms.PictureBox picture03_Aft;
        private System.Windows.Forms.PictureBox picture03_Long;
        private System.Windows.Forms.PictureBox picture02_For;
        private System.Windows.Forms.PictureBox picture02_Mid;
        private System.Windows.Forms.PictureBox picture02_Aft;
        private System.Windows.Forms.PictureBox picture02_Long;
        private System.Windows.Forms.PictureBox picture01_For;
        private System.Windows.Forms.PictureBox picture01_Mid;
        private System.Windows.Forms.PictureBox picture01_Aft;
        private System.Windows.Forms.PictureBox picture01_Long;
        private System.Windows.Forms.Label labelLC06;
        private System.Windows.Forms.Label labelLC05;
        private System.Windows.Forms.Label labelLC04;
        private System.Windows.Forms.Label labelLC03;
        private System.Windows.Forms.Label labelLC02;
        private System.Windows.Forms.Label labelLC01;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label labelLC12;
        private System.Windows.Forms.Label labelLC13;
        private System.Windows.Forms.Label labelLC15;
        private System.Windows.Forms.Label labelLC14;
        private System.Windows.Forms.Button buttonParameters;
        private System.Windows.Forms.Button buttonDefault;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonCancel;

        public HSR_Design_Bulk_BCB_BCC()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            // Matches the sixteen numbered rows of controls, 01 to 16, declared in this class.
            this._LP_COUNT = 16;
        }

        /// <summary>
        /// Hands the designer-created toolTip1 to the base dialog, so shared code such as the load
        /// case manager shows tips on this form's tooltip.
        /// </summary>
        protected override ToolTip ToolTip
        {
            get { return this.toolTip1; }
        }

        #region private variables
        /// <summary>
        /// Controls for patterns 12 to 15, plus the OK button, the draught boxes, the per-pattern
        /// load-case buttons and the bending-moment targets button.
        /// </summary>
        private PictureBox picture15_For;
        private PictureBox picture15_Mid;
        private PictureBox picture15_Aft;
        private PictureBox picture15_Long;
        private PictureBox picture14_For;
        private PictureBox picture14_Mid;
        private PictureBox picture14_Aft;
        private GroupBox groupBox2;
        private PictureBox picture14_Long;
        private PictureBox picture13_For;
        private PictureBox picture13_Mid;
        private PictureBox picture13_Aft;
        private PictureBox picture13_Long;
        private PictureBox picture12_For;
        private PictureBox picture12_Mid;
        private PictureBox picture12_Aft;
        private PictureBox picture12_Long;
        private Button buttonOK;
        private TextBox textDraught01;
        private TextBox textDraught02;
        private TextBox textDraught03;
        private TextBox textDraught06;
        private TextBox textDraught05;
        private TextBox textDraught15;
        private TextBox textDraught14;
        private TextBox textDraught13;
        private TextBox textDraught12;
        private TextBox textDraught07;
        private TextBox textDraught08;
        private TextBox textDraught09;
        private Button buttonLC06;
        private Button buttonLC05;
        private Button buttonLC04;
        private Button buttonLC03;
        private Button buttonLC02;
        private Button buttonLC01;
        private Button buttonLC11;
        private Button buttonLC10;
        private Button buttonLC09;
        private Button buttonLC08;
        private Button buttonLC07;
        private ToolTip toolTip1;
        private Button buttonLC15;
        private Button buttonLC14;
        private Button buttonLC13;
        private Button buttonLC12;
        private Button buttonBMTargets;

        #endregion

        #region private UI controls
        /// <summary>
        /// Controls for the sixteenth pattern row.
        /// </summary>
        private Button buttonLC16;
        private TextBox textDraught16;
        private PictureBox picture16_For;
        private PictureBox picture16_Mid;
        private PictureBox picture16_Aft;
        private PictureBox picture16_Long;
        private Label labelLC16;

        #endregion

        #region Methods

        //Performs setup of the dialog.
        public override void SetUp()
        {
            // The tooltip goes to the load case manager before DefaultSettings, because
            // DefaultSettings sets selected load cases through the base class.
            this._lcManager.ToolTip = ToolTip;
            // Defaults are written first. The saved settings file read further down can then
            // overwrite them, and they stay in place when no such file exists.
            this.DefaultSettings();

            // The parameters come from the XML file in the setup directory if it exists, otherwise
            // from the CSIS ship model. Either way AcceptChanges then marks every loaded row as
            // unchanged, so later edits are the only pending changes.
            _ParametersDataSet = JBP_Parameters.CreateDataSet();

            string xmlParameters = Path.Combine(_setupDirectory, _parametersXML);

            if (File.Exists(xmlParameters))
            {
                // Empties the data set before ReadXml, so the file's rows are not merged with any
                // rows CreateDataSet put in.
                _ParametersDataSet.Clear();

                _ParametersDataSet.ReadXml(xmlParameters);

                _ParametersDataSet.AcceptChanges();
            }
            else
            {
                JBP_Parameters.LoadParametersFromCSIS(_csisShip, _ParametersDataSet);
                _ParametersDataSet.AcceptChanges();
            }

            // Copies the loaded parameter values into _kr and _GM, which are passed by reference
            // and overwritten.
            JBP_Parameters.GetParametersFromDataSet(_ParametersDataSet, ref _kr, ref _GM);

            // Saved user settings are optional. When the file is missing, the values from
            // DefaultSettings remain.
            string fileName = Path.Combine(_setupDirectory, this.GetSettingsFileName(_xmlFileTemplate));
            if (File.Exists(fileName))
            {
                this.ReadXML(fileName);
            }

            // Trims the unused notation from the title. For a title such as "BC-B and BC-C",
            // notation 12 leaves "BC-B" and notation 11 leaves "BC-C". Any other value leaves the
            // title as it is.
            if (_classNotation == 12)
            {
                this.Text = this.Text.Replace(" and ", "");
                this.Text = this.Text.Replace("BC-C", "");
            }
            else if (_classNotation == 11)
            {
                this.Text = this.Text.Replace(" and ", "");
                this.Text = this.Text.Replace("BC-B", "");
            }

            // Replaces the <CargoRegion> placeholder in the title with the short text for the
            // current cargo region.
            this.Text = this.Text.Replace("<CargoRegion>", GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegion.ShortText(_cargoRegion));
            // In the aft and forward regions, rows 10 and 11 are hidden. Rows 12 to 16 are
            // relabelled 10 to 14 so the visible numbering has no gap; for example, labelLC12
            // shows "10".
            if(_cargoRegion == CargoRegionEnum.AftRegion || _cargoRegion == CargoRegionEnum.ForwardRegion )
            {
                ShowLoadingPattern(10, false);
                ShowLoadingPattern(11, false);

                labelLC12.Text = "10";
                labelLC13.Text = "11";
                labelLC14.Text = "12";
                labelLC15.Text = "13";
                labelLC16.Text = "14";
            }

            // The bending-moment targets button, and its tooltip with the current target
            // positions, appear only outside the midship cargo area.
            if(_cargoRegion != CargoRegionEnum.MidshipCargoArea)
            {
                this.buttonBMTargets.Visible = true;
                this.UpdateBMTargetPositionsToolTipText(buttonBMTargets, toolTip1); ;
            }
            else
            {
                this.buttonBMTargets.Visible = false;
            }
        }

        /// <summary>
        /// Set the default settings for Draught texboxes and load case map
        /// </summary>
        private void DefaultSettings()
        {
            // Default draught entries are written as expressions of Tsc, such as "0.83Tsc".
            // Patterns 4, 10, 11, 14, 15 and 16 start blank.
            this.textDraught01.Text = "Tsc";
            this.textDraught02.Text = "Tsc";
            this.textDraught03.Text = "Tsc";
            this.textDraught04.Text = "";
            this.textDraught05.Text = "0.83Tsc";
            this.textDraught06.Text = "0.67Tsc";
            this.textDraught07.Text = "0.67Tsc";
            this.textDraught08.Text = "0.75Tsc";
            this.textDraught09.Text = "0.75Tsc";
            this.textDraught10.Text = "";
            this.textDraught11.Text = "";
            this.textDraught12.Text = "0.67Tsc";
            this.textDraught13.Text = "0.67Tsc";
            this.textDraught14.Text = "";
            this.textDraught15.Text = "";
            this.textDraught16.Text = "";

            // With _noMP set, patterns 5 to 9 are disabled.
            if (_noMP)
            {
                this.EnableLoadingPattern(5, false);
                this.EnableLoadingPattern(6, false);
                this.EnableLoadingPattern(7, false);
                this.EnableLoadingPattern(8, false);
                this.EnableLoadingPattern(9, false);
            }

            // These two tests on the compartment type of hold index 1 are complementary, so
            // exactly one applies. If hold 1 is not a cargo/water-ballast hold, patterns 10 and 11
            // are disabled; if it is, pattern 4 is disabled.
            if (GetCargoHoldType(1) != CompartmentTypeEnum.BulcCargoWBHold)
            {
                this.EnableLoadingPattern(10, false);
                this.EnableLoadingPattern(11, false);
            }
            if (GetCargoHoldType(1) == CompartmentTypeEnum.BulcCargoWBHold)
            {
                this.EnableLoadingPattern(4, false);
            }

            // If hold index 0 is a cargo/water-ballast hold, pattern 4's side view is mirrored
            // horizontally and its aft and forward pictures swap images.
            if (GetCargoHoldType(0) == CompartmentTypeEnum.BulcCargoWBHold)
            {
                // use void hold symbology
                picture04_Long.Image?.RotateFlip(RotateFlipType.RotateNoneFlipX);
                Image imageAft = picture04_Aft.Image;
                Image imageFor = picture04_For.Image;
                picture04_Aft.Image = imageFor;
                picture04_For.Image = imageAft;
            }
            else
            {
                // Runs only when none of holds 0 to 2 is a cargo/water-ballast hold. Pattern 4's
                // mid and forward pictures then take the aft picture's image, and two rectangles
                // are painted onto its side view.
                if (GetCargoHoldType(0) != CompartmentTypeEnum.BulcCargoWBHold &&
                    GetCargoHoldType(1) != CompartmentTypeEnum.BulcCargoWBHold &&
                    GetCargoHoldType(2) != CompartmentTypeEnum.BulcCargoWBHold)
                {
                    picture04_Mid.Image = picture04_Aft.Image;
                    picture04_For.Image = picture04_Aft.Image;


                    // If the side view has no image, width and height fall back to 0 instead of
                    // throwing here.
                    int width = picture04_Long.Image?.Width ?? 0;
                    int height = picture04_Long.Image?.Height ?? 0;

                    // Worked example: for a 120 by 60 image, the first fill lands at x =
                    // 0.8333333333333334 × 120 = 100 and y = 30 in white. The second lands at x =
                    // 60 and y = 58 in colour (200,150,100). Convert.ToInt32 rounds to the nearest
                    // integer, with halves going to the even value.
                    int x = Convert.ToInt32(0.8333333333333334 * width);
                    int y = Convert.ToInt32(height/2.0);
                    FillImageRectangle(picture04_Long.Image,x,y, Color.FromArgb(255, 255, 255));
                    x = Convert.ToInt32(width / 2.0);
                    y = height - 2;
                    FillImageRectangle(picture04_Long.Image, x, y, Color.FromArgb(200, 150, 100));
 
                }
            }
            // Pattern 1 stays enabled only when _classNotation is 12.
            if(_classNotation != 12)
            {
                EnableLoadingPattern(1,false);
            }
            // For each pattern, the base class supplies four default factor strings: bending
            // moment hog and sag, and shear force hog and sag. Each is applied to the matching hog
            // or sag setting.
            for (int loadingPattern = 1; loadingPattern <= this.GetLoadingPatternCount(); loadingPattern++)
            {
                string bendingMomentHogFactor = "";
                string bendingMomentSagFactor = "";
                string shearForceHogFactor = "";
                string shearForceSagFactor = "";
                GetDefaultSWFactors(loadingPattern, out bendingMomentHogFactor, out bendingMomentSagFactor, out shearForceHogFactor, out shearForceSagFactor);
                SetBendingMomentFactors(loadingPattern, bendingMomentHogFactor, HSRHogSagEnum.Hog);
                SetBendingMomentFactors(loadingPattern, bendingMomentSagFactor, HSRHogSagEnum.Sag);
                SetShearForceFactors(loadingPattern, shearForceHogFactor, HSRHogSagEnum.Hog);
                SetShearForceFactors(loadingPattern, shearForceSagFactor, HSRHogSagEnum.Sag);
            }

            // Default load cases are chosen per pattern after the factors are set. This also
            // reaches GetDefaultLoadCasesMidshipCargoRegion or
            // GetDefaultLoadCasesAftAndForwardRegion below through the base class's
            // GetDefaultLoadCases.
            for (int loadingPattern = 1; loadingPattern <= this.GetLoadingPatternCount(); loadingPattern++)
            {
                SetSelectedLoadCases(loadingPattern, GetDefaultLoadCases(loadingPattern));
            }

            // Clears any stored bending-moment target positions, so SetUp's tooltip reflects only
            // what was read from saved settings.
            _targetPositions = "";
        } 

        /// <summary>
        /// Builds the default load-case string for one midship pattern. It fills a hold list and a
        /// ballast-tank list and hands both to LoadCaseManager.CreateLoadCaseString, together with
        /// isHarbourCondition for that pattern. A pattern outside 1 to 16 matches no case, so both
        /// lists stay empty.
        /// </summary>
        protected override string GetDefaultLoadCasesMidshipCargoRegion(int loadingPattern)
        {
            var holdLC = new List<HSRLoadCaseEnum>();
            var bwtLC = new List<HSRLoadCaseEnum>();

            switch (loadingPattern)
            {

                // Patterns 1 and 2 get the same four ballast conditions, A, C, E and G, and no
                // hold cases. Pattern 3 gets only A and C.
                case 1: //, 2, 3, 4 - homogenous loading
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionE);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionG);  
                    break;
                case 2://, 2, 3, 4 - homogenous loading
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionE);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionG);  
                    break;
                case 3://, 2, 3, 4 - homogenous loading
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                    break;
                // The hold cases are always set. The ballast list is filled only when at least one
                // of holds 0 to 2 is a cargo/water-ballast hold; otherwise pattern 4 gets hold
                // cases only.
                case 4:
                    // HOLD conditions
                    holdLC.Add(HSRLoadCaseEnum.Hold6Loaded);
                    holdLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                    holdLC.Add(HSRLoadCaseEnum.Hold9Loaded);
                    holdLC.Add(HSRLoadCaseEnum.Hold16Loaded);
                    holdLC.Add(HSRLoadCaseEnum.Hold18Loaded);                    

                    // BWT conditions
                    if (GetCargoHoldType(0) == CompartmentTypeEnum.BulcCargoWBHold || GetCargoHoldType(1) == CompartmentTypeEnum.BulcCargoWBHold || GetCargoHoldType(2) == CompartmentTypeEnum.BulcCargoWBHold)
                    {
                        // for ships with void hold
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                        bwtLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                        bwtLC.Add(HSRLoadCaseEnum.Hold9Loaded);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionE);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionG);    
                    }
                    break;
                // When Is05LOutsideMidHold is true, ballast condition B is added ahead of A, C, E
                // and G. Pattern 5 then gets five ballast entries instead of four.
                case 5:
                    // HOLD conditions
                    holdLC.Add(HSRLoadCaseEnum.Hold6Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold2Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold16Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold18Loaded);

                        // for ships with hold conditions (5) and (5L):
                        if (Is05LOutsideMidHold)
                        {
                            bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionB);
                        }
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionE);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionG);   
                    break;
                // Patterns 6 and 7 share the same ballast-only set: A, C, E and G.
                case 6:
                case 7:
                    // BWT conditions
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionE);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionG);
                        break;
                // Patterns 8 and 9 share one set: six hold cases, and a ballast list that mixes
                // conditions A, C, E and G with Hold7Loaded and Hold9Loaded.
                case 8:
                case 9:
                    // HOLD conditions
                    holdLC.Add(HSRLoadCaseEnum.Hold6Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold2Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold9Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold16Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold18Loaded);

                        // BWT conditions
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionA);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionC);
                        bwtLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                        bwtLC.Add(HSRLoadCaseEnum.Hold9Loaded);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionE);
                        bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionG);
                        break;
                // Hold6Loaded and Hold2Loaded come before Hold7Loaded and Hold9Loaded only when
                // Is05LOutsideMidHold is true. The ballast list is the same in both cases.
                case 10:
                    // HOLD conditions
                    if (Is05LOutsideMidHold)
                    {
                        holdLC.Add(HSRLoadCaseEnum.Hold6Loaded);
                        holdLC.Add(HSRLoadCaseEnum.Hold2Loaded);
                    }
                    holdLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                    holdLC.Add(HSRLoadCaseEnum.Hold9Loaded);

                    // BWT conditions
                    bwtLC.Add(HSRLoadCaseEnum.WaterBallast_ConditionB);
                    bwtLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                    bwtLC.Add(HSRLoadCaseEnum.Hold9Loaded);
                    break;
                case 11:
                    // Hold conditions
                    holdLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                    holdLC.Add(HSRLoadCaseEnum.Hold9Loaded);

                    // BWT conditions
                    bwtLC.Add(HSRLoadCaseEnum.Hold7Loaded);
                    bwtLC.Add(HSRLoadCaseEnum.Hold9Loaded);
                    break;
                // Patterns 12 to 16 use only the in-port case on both lists.
                case 12:
                case 13:
                case 14:
                case 15:
                case 16:
                    holdLC.Add(HSRLoadCaseEnum.LCInport);
                    bwtLC.Add(HSRLoadCaseEnum.LCInport);
                    break;
            }

            // The harbour flag from isHarbourCondition is passed with the lists, so the string
            // carries whether this pattern is treated as a harbour condition.
            return LoadCaseManager.CreateLoadCaseString(holdLC, bwtLC, isHarbourCondition( loadingPattern));
        }

        /// <summary>
        /// Picks the aft or forward base helper from the current cargo region. Any other region,
        /// including the midship area, returns an empty string.
        /// </summary>
        protected override string GetDefaultLoadCasesAftAndForwardRegion(int loadingPattern)
        {
            string strLoadCases = "";
            switch (GetCargoRegion())
            {
                case CargoRegionEnum.AftRegion:
                    strLoadCases = this.GetDefaultLoadCasesAftRegion(loadingPattern);
                    break;
                case CargoRegionEnum.ForwardRegion:
                    strLoadCases = this.GetDefaultLoadCasesForwardRegion(loadingPattern);
                    break;
            }

            return strLoadCases;
        }
        #endregion
    }
}
