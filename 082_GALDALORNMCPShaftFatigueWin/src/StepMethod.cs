/*
 * Wizard step where the user picks a shaft fatigue calculation method, gives a description and
 * enters safety factors; the choice is stored in WizardModel and passed to the owning WizardBase.
 * OnLoad fills the method list, adding the ice-class method only for a common ice class, restores
 * the stored values and then calls SetCalculationMethod. That call records the method, notifies
 * the wizard, sets which safety-factor controls are visible, swaps the method tooltip and, through
 * UpdateRuleChapter, fills the rule-chapter list and the three SimplifiedCriteria flags. Later
 * changes to the method combo or the hot-spot check box reach the same method through
 * UpdateCalculation. IsValidated runs CheckInput, which rebuilds the model's error and ice-class
 * warning lists, and refuses to move on while either flag is set.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class StepMethod : WizardStep
    {
        #region Constructors
        /// <summary>
        /// Owning wizard, kept so that SetCalculationMethod can pass each method change on to it.
        /// </summary>
        private WizardBase _wb;
       
        public StepMethod(WizardBase wb)
        {
            InitializeComponent();
            // Must run before OnLoad, because SetCalculationMethod passes these tooltip wrappers
            // to superToolTip1, which InitializeComponent has just created.
            InitialSuperToolTips();
            _wb = wb;
        }

        /// <summary>
        /// Builds four tooltip descriptions that share the same yellow gradient and fonts. Number 0
        /// is an empty, switched-off tooltip that acts as the neutral default. Numbers 1, 2 and 3
        /// hold the limitation text for the ordinary-steel, stainless-steel and last simplified
        /// method, as chosen in SetCalculationMethod.
        /// </summary>
        private void InitialSuperToolTips()
        {
            simplifiedToolTip0 = new SuperToolTipInfoWrapper();
            simplifiedToolTip1 = new SuperToolTipInfoWrapper();
            simplifiedToolTip3 = new SuperToolTipInfoWrapper();
            superToolTipInfo0 = new SuperToolTipInfo();
            superToolTipInfo1 = new SuperToolTipInfo();
            simplifiedToolTip2 = new SuperToolTipInfoWrapper();
            superToolTipInfo2 = new SuperToolTipInfo();
            superToolTipInfo3 = new SuperToolTipInfo();
            //
            // superToolTipInfo0
            //
            superToolTipInfo0.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo0.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo0.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo0.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo0.BodyForeColor = System.Drawing.Color.Navy;
            superToolTipInfo0.BodyText = "";
            superToolTipInfo0.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo0.HeaderText = "";
            superToolTipInfo0.ShowHeader = true;
            superToolTipInfo0.ShowHeaderSeparator = true;
            //
            // simplifiedToolTip0
            //
            simplifiedToolTip0.SuperToolTipInfo = superToolTipInfo0;
            // Turned off so that attaching wrapper 0 to the method combo shows no rich tooltip for
            // the detailed methods.
            simplifiedToolTip0.UseSuperToolTip = false;
            //
            // superToolTipInfo1
            //
            superToolTipInfo1.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo1.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo1.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo1.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo1.BodyForeColor = System.Drawing.Color.Navy;
            superToolTipInfo1.BodyText = "- Yield strength limited to 0.7 σB (for calculation purpose only)" + "\n" + "- Application factors KA and KAP <=1.4, i.e. not valid for ice" +
                                     " classes with application factors KAice above 1.4" + "\n" + "- Vibratory torque Tv <= 0.35 T0 in all driving conditions" +
                                     "\n" + "- Factor, torque range  KA <= 2.7" + "\n" + "- Inner diameters di <= 0.5 d exce" +
                                     "pt for the oil distribution shaft with longitudinal slot" +
                                     " where di <= 0.77 d" + "\n" +
                                     "- Protection against corrosion (through oil, oil based coating, material selection" +
                                     " or dry atmosphere)";
            superToolTipInfo1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo1.HeaderText = "The simplified calculation method is limited to shafts with:";
            superToolTipInfo1.ShowHeader = true;
            superToolTipInfo1.ShowHeaderSeparator = true;
            //
            // simplifiedToolTip1
            //
            simplifiedToolTip1.SuperToolTipInfo = superToolTipInfo1;
            // Wrappers 1 to 3 turn the rich tooltip on, so their header and body appear when
            // SetCalculationMethod attaches them.
            simplifiedToolTip1.UseSuperToolTip = true;
            //
            // superToolTipInfo3
            //
            superToolTipInfo3.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo3.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo3.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo3.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo3.BodyForeColor = System.Drawing.Color.Navy;
            superToolTipInfo3.BodyText = "- Shafts mainly subject to torsion. Shafts subject to considerable bending," +
                                     " such as gearboxes and thrusters as well as shafts in prim" +
                                     "e movers are not included" + "\n" + "- Additional strengthening for ships classed for navigation in ice is not" +
                                     " covered" + "\n" + "- Any barred speed range to be passed quickly (4-5 seconds)";
            superToolTipInfo3.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo3.HeaderText = "This simplified calculation method has the following limitations:";
            superToolTipInfo3.ShowHeader = true;
            superToolTipInfo3.ShowHeaderSeparator = true;
            //
            // simplifiedToolTip3
            //
            simplifiedToolTip3.SuperToolTipInfo = superToolTipInfo3;
            simplifiedToolTip3.UseSuperToolTip = true;
            this.txtDescription.TabIndex = 39;
            //
            // superToolTipInfo2
            //
            superToolTipInfo2.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo2.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo2.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            superToolTipInfo2.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo2.BodyForeColor = System.Drawing.Color.Navy;
            superToolTipInfo2.BodyText = "-This simplified method for direct evaluation of minimum diameters d for" +
                                     " various design features are based on the same conditions as" +
                                     " in 206 except that the protection against corrosion now is pro" +
                                     "tection against crevice corrosion." + "\n" +
                                     "This means that e.g. keyways are to be sealed in both ends and thus" +
                                     " the calculation in 206 applies for such design feature" +
                                     "s." + "\n" +
                                     "However, for craft where the shaft is stationary for some considerable" +
                                     " time, measures should be taken to avoid crevice corrosio" +
                                     "n in way of the bearings e.g. periodically rotation of shaft or fl" +
                                     "ushing." + "\n" + "It is distinguished between 3 material types, see Table B3." +
                                     "\n" +
                                     "This simplified method is only valid for shafts accumulating 10^9 to" +
                                     " 10^10 cycles." + "\n";
            superToolTipInfo2.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            superToolTipInfo2.HeaderForeColor = System.Drawing.Color.Navy;
            superToolTipInfo2.HeaderText = "The simplified calculation method is limited to shafts with:";
            superToolTipInfo2.ShowHeader = true;
            superToolTipInfo2.ShowHeaderSeparator = true;
            //
            // simplifiedToolTip2
            //
            simplifiedToolTip2.SuperToolTipInfo = superToolTipInfo2;
            simplifiedToolTip2.UseSuperToolTip = true;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// The components container also owns superToolTip1, which the designer code created with
        /// it, so disposing it releases the tooltip as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Shared handler for the hot-spot check box's CheckedChanged (wired in the designer) and
        /// the method combo's SelectedIndexChanged (wired in OnLoad). It always passes notifyChange
        /// as true, so a user change is reported to the wizard.
        /// </summary>
        private void UpdateCalculation(object sender, EventArgs e)
        {
            // Both guards make events that fire before a model is attached, or while no method is
            // selected, do nothing.
            if (WizardModel != null)
            {
                if (cmbMethod.SelectedItem != null)
                    SetCalculationMethod(cmbMethod.SelectedItem.ToString(), true, chkShowHoSpot.Checked);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets which controls are visible from WizardModel.CalculationMethod, so it must run after
        /// the model has been updated. Each call first goes back to a base state, with the
        /// rule-chapter row shown and every safety-factor control hidden, so no control from an
        /// earlier method stays visible.
        /// </summary>
        private void AdjustLabels()
        {
            // Reset all labels
            lblCodeCheck.Visible = cmbCodeCheck.Visible = true;
            // One chained assignment hides all fourteen safety-factor labels and boxes, main-class
            // and ice-class alike.
            lblLowSafetyFactor.Visible = txtLowSafetyFactor.Visible =
            lblHighSafetyFactor.Visible = txtHighSafetyFactor.Visible = lblSafetyFactor.Visible = txtLowSafetyFactorIce.Visible =
                txtHighSafetyFactorIce.Visible = lblS_MainClass.Visible = lblS_IceClass.Visible = 
                lblStaticSafetyFactor.Visible= txtStaticSafetyFactorIcePlain.Visible= txtStaticSafetyFactorIceNotched.Visible = txtPlainSection.Visible = txtNotchedSection.Visible = false;


            // The ice-class method shows both factor columns plus the static plain and notched
            // rows. The simplified methods match neither branch, so they keep the rule chapter and
            // show no factor controls.
            if (WizardModel.CalculationMethod == "Detailed with Ice Class")
            {
                lblSafetyFactor.Visible = lblHighSafetyFactor.Visible = txtHighSafetyFactor.Visible =
                    lblLowSafetyFactor.Visible = txtLowSafetyFactor.Visible = txtLowSafetyFactorIce.Visible =
                    txtHighSafetyFactorIce.Visible = lblS_MainClass.Visible = lblS_IceClass.Visible = lblStaticSafetyFactor.Visible= txtStaticSafetyFactorIcePlain.Visible= txtStaticSafetyFactorIceNotched.Visible =
                    txtPlainSection.Visible = txtNotchedSection.Visible = true;

            }
            else if (WizardModel.CalculationMethod == "Detailed")
            {
                // The detailed method has no rule-chapter choice, so that row is hidden and only
                // the main-class low- and high-cycle factors are shown.
                lblCodeCheck.Visible = cmbCodeCheck.Visible = false;
                lblLowSafetyFactor.Visible = txtLowSafetyFactor.Visible = true;
                lblSafetyFactor.Visible = lblHighSafetyFactor.Visible = txtHighSafetyFactor.Visible = true;
                

            }

           
        }

        /// <summary>
        /// Central place where a method choice takes effect. The order is: store the method and
        /// hot-spot flag in the model, notify the wizard, then refresh visibility, which reads the
        /// model value written just before. The tooltip is then reset to the empty wrapper 0 before
        /// the switch, so a method without its own tooltip never keeps the previous method's text.
        /// </summary>
        private void SetCalculationMethod(String calculationMethod, bool notifyChange, bool showHotSpot)
        {
            // set method to the shaft object
            WizardModel.CalculationMethod = calculationMethod;
            WizardModel.ShowHotSpot = showHotSpot;

            // set method to the WizardBase
            _wb.SetCalculationMethod(calculationMethod, notifyChange);
            AdjustLabels();
            superToolTip1.SetSuperStuff(cmbMethod, this.simplifiedToolTip0);

            // Matching is exact and case-sensitive on the same strings OnLoad puts in the combo.
            // The detailed case does not call UpdateRuleChapter, so the rule-chapter items and
            // SimplifiedCriteria flags keep whatever they last held, while AdjustLabels hides that
            // row.
            switch (WizardModel.CalculationMethod)
            {

                case "Detailed":
                    this.descriptionLabel.Text = "According to MELVENIX Class Guideline 0038";

                    break;
                case "Detailed with Ice Class":
                    this.descriptionLabel.Text = "According to MELVENIX Rule Pt.6 Ch.6 + Class Guideline 0041\n\rand MELVENIX Class Guideline 0038";
                    UpdateRuleChapter(calculationMethod);
                    break;
                // The three simplified methods share one description text and differ only in their
                // tooltip and in the rule-chapter entry and criteria flag that UpdateRuleChapter
                // sets.
                case "Simplified, MELVENIX, ordinary steel":
                    superToolTip1.SetSuperStuff(cmbMethod, this.simplifiedToolTip1);
                    this.descriptionLabel.Text = "According to RendaFen Pt.4 Ch.4 Sec.1";
                    UpdateRuleChapter(calculationMethod);
                    break;
                case "Simplified, MELVENIX, stainless steel":
                    superToolTip1.SetSuperStuff(cmbMethod, simplifiedToolTip2);
                    this.descriptionLabel.Text = "According to RendaFen Pt.4 Ch.4 Sec.1";
                    UpdateRuleChapter(calculationMethod);
                    break;
                case "Simplified, MELVENIX/IACS M68":
                    superToolTip1.SetSuperStuff(cmbMethod, simplifiedToolTip3);
                    this.descriptionLabel.Text = "According to RendaFen Pt.4 Ch.4 Sec.1";
                    UpdateRuleChapter(calculationMethod);
                    break;
                // Any other string, including null or empty, leaves the description label and the
                // empty tooltip as they are.
                default:
                    break;
            }
            this.descriptionLabel.Focus();
        }
        #endregion

        #region Wizard overrides

        /// <summary>
        /// Restores the step from the model each time it is shown, then applies the stored method
        /// without notifying the wizard.
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();

            if (WizardModel != null)
            {
                txtDescription.Text = WizardModel.Description;
                // The designer binds only the Tag of these numeric boxes to the model, so the
                // displayed values are copied in here one by one.
                txtHighSafetyFactor.Value = WizardModel.SaftyFactorHCF;
                txtLowSafetyFactor.Value = WizardModel.SaftyFactorLCF;
                txtLowSafetyFactorIce.Value = WizardModel.SafetyFactorIce_LowCycles; 
                txtHighSafetyFactorIce.Value = WizardModel.SafetyFactorIce_HighCycles;
                txtStaticSafetyFactorIcePlain.Value = WizardModel.SafetyFactorIceStaticPlain;
                txtStaticSafetyFactorIceNotched.Value = WizardModel.SafetyFactorIceStaticNotched;
                 
                // The list is rebuilt on every load, so whether the ice-class entry is offered
                // follows the current ice-class data.
                cmbMethod.Items.Clear();
                cmbMethod.Items.Add("Detailed");
                if (WizardModel.CommonData.IceClassDataShaft.IsCommonIceClass)
                {
                    cmbMethod.Items.Add("Detailed with Ice Class");
                }

                cmbMethod.Items.Add("Simplified, MELVENIX, ordinary steel");
                cmbMethod.Items.Add("Simplified, MELVENIX, stainless steel");
                cmbMethod.Items.Add("Simplified, MELVENIX/IACS M68");
                // The selection handler is detached while the stored method is written into the
                // combo, so restoring the selection does not run UpdateCalculation with
                // notifyChange true. Removing it first also stops repeated loads from subscribing
                // it twice.
                cmbMethod.SelectedIndexChanged -= UpdateCalculation;
                this.cmbMethod.Text = WizardModel.CalculationMethod;
                cmbMethod.SelectedItem = WizardModel.CalculationMethod;

                // With no stored method and a notation other than the literal "No ice class", the
                // default is the ice-class method. A null notation also passes this test. The
                // assignment expression stores the string in the model and selects the same string
                // in the combo.
                if (String.IsNullOrEmpty(WizardModel.CalculationMethod) && WizardModel.CommonData.IceClassDataShaft.IceClassNotation != "No ice class")
                   cmbMethod.SelectedItem = (WizardModel.CalculationMethod =  "Detailed with Ice Class");
                // Downgrades a stored ice-class method to "Detailed" once the notation says there
                // is no ice class, again updating the model and the selection together.
                if (WizardModel.CommonData.IceClassDataShaft.IceClassNotation == "No ice class" && WizardModel.CalculationMethod == "Detailed with Ice Class")
                    cmbMethod.SelectedItem = (WizardModel.CalculationMethod = "Detailed"); 

                // The check box's CheckedChanged stays wired to UpdateCalculation from the
                // designer. If the stored flag differs from the current state, this line runs
                // UpdateCalculation, which notifies the wizard when an item is selected.
                chkShowHoSpot.Checked = WizardModel.ShowHotSpot;
                
                cmbMethod.SelectedIndexChanged += UpdateCalculation;
                // Final application of the restored method with notifyChange false; this also sets
                // the visibility, tooltip, description and rule chapter for it.
                SetCalculationMethod(WizardModel.CalculationMethod, false, WizardModel.ShowHotSpot);
            }
        }

        /// <summary>
        /// Show the MELVENIX specific criteria based on the selected method, that has deviations from the international rules
        /// </summary>
        private void UpdateRuleChapter(String calculationMethod)
        {

            // All three criteria flags are cleared first, so at most one is true when this method
            // returns. The ice-class method leaves all three false.
            WizardModel.SimplifiedCriteria1 = this.WizardModel.SimplifiedCriteria2 = this.WizardModel.SimplifiedCriteria3 = false;

            // Each simplified method replaces the rule-chapter list with a single entry and
            // selects it. Because the string comparisons are exact and mutually exclusive, at most
            // one block runs even where there is no early return.
            if (calculationMethod == "Simplified, MELVENIX, ordinary steel")
            {
                cmbCodeCheck.Items.Clear();
                cmbCodeCheck.Items.Add("Pt.4 Ch.4 Sec.1 2.2.4 is MELVENIX specific");
                cmbCodeCheck.SelectedItem = "Pt.4 Ch.4 Sec.1 2.2.4 is MELVENIX specific";
                WizardModel.SimplifiedCriteria1 = true;
                return;
            }

            if (calculationMethod == "Simplified, MELVENIX, stainless steel")
            {
                cmbCodeCheck.Items.Clear();
                cmbCodeCheck.Items.Add("Pt.4 Ch.4 Sec.1 2.2.6 is MELVENIX specific for stainless steel");
                cmbCodeCheck.SelectedItem = "Pt.4 Ch.4 Sec.1 2.2.6 is MELVENIX specific for stainless steel";
                WizardModel.SimplifiedCriteria2 = true;
            }

            if (calculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                cmbCodeCheck.Items.Clear();
                cmbCodeCheck.Items.Add("Pt.4 Ch.4 Sec.1 2.2.7 is 100% equal to IACS M68");
                cmbCodeCheck.SelectedItem = "Pt.4 Ch.4 Sec.1 2.2.7 is 100% equal to IACS M68";
                WizardModel.SimplifiedCriteria3 = true;
            }

            // The ice-class entry depends on IsPolarIceClass; index 0 selects the only item just
            // added.
            if (calculationMethod == "Detailed with Ice Class")
            {
                cmbCodeCheck.Items.Clear();


                cmbCodeCheck.Items.Add(WizardModel.CommonData.IceClassDataShaft.IsPolarIceClass? "Pt.6 Ch.6 Sec.7 is equivalent to IACS URI1 to URI3" : "Pt.6 Ch.6 Sec.3 is equivalent to Finnish-Swedish Ice Class");
                cmbCodeCheck.SelectedIndex = 0;
            }
        }


        public override string GetHead()
        {
            return "Select the calculation method";
        }

        /// <summary>
        /// CheckInput rebuilds all message lists and flags from scratch, so the result reflects the
        /// current model only. Both a hard error and an ice-class warning block the step.
        /// ShowWarningMessage is not part of the test.
        /// </summary>
        public override bool IsValidated()
        {
            CheckInput();

            if (WizardModel.ShowErrorMessage || WizardModel.ShowIceClassWarning)
                return false;
            else
                return true;
        }
        #endregion

        /// <summary>
        /// Each check adds its own message, so several problems are reported together, not just the
        /// first. Every numeric test pairs "&lt;= 0" with IsNaN because any comparison with NaN is
        /// false. For example, Torque = NaN fails "NaN &lt;= 0" but is caught by IsNaN and reports
        /// "Nominal torque is zero".
        /// </summary>
        private void CheckInput()
        {
            // Clearing first keeps messages from earlier validations from piling up. The general
            // warning list is cleared here but not filled by this method.
            WizardModel.ListErrorMessage.Clear();
            WizardModel.ListWarningMessage.Clear();
            WizardModel.ShowErrorMessage = false;
            WizardModel.ShowWarningMessage = false;

            WizardModel.lstIceClassWarning.Clear();
            WizardModel.ShowIceClassWarning = false;

            if (String.IsNullOrEmpty(WizardModel.CalculationMethod))
            {
                WizardModel.ShowErrorMessage = true;
                WizardModel.ListErrorMessage.Add("Calculation method is not specified \n");
            }

            if (WizardModel.CommonData.Torque <= 0 || Double.IsNaN(WizardModel.CommonData.Torque))
            {
                WizardModel.ShowErrorMessage = true;
                WizardModel.ListErrorMessage.Add("Nominal torque is zero \n");
            }

            if (WizardModel.CommonData.SigmaB <= 0 || Double.IsNaN(WizardModel.CommonData.SigmaB))
            {
                WizardModel.ShowErrorMessage = true;
                WizardModel.ListErrorMessage.Add("Ultimate tensile strength is zero \n");
            }

            if (WizardModel.CommonData.SigmaY <= 0 || Double.IsNaN(WizardModel.CommonData.SigmaY))
            {
                WizardModel.ShowErrorMessage = true;
                WizardModel.ListErrorMessage.Add("Yield strength(or 0.2% proof stress) is zero \n");
            }

            // Shaft speed is required only for the last simplified method; no other method checks
            // it here.
            if (WizardModel.CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                if (WizardModel.CommonData.Speed <= 0 || Double.IsNaN(WizardModel.CommonData.Speed))
                {
                    WizardModel.ShowErrorMessage = true;
                    WizardModel.ListErrorMessage.Add("Shaft speed(rpm) at MCR is zero \n");
                }
            }
            // Ice-class problems go to a separate list and flag from the general errors, but
            // IsValidated blocks on them in the same way.
            if (WizardModel.CalculationMethod == "Detailed with Ice Class")
            {
                // Treats both the literal "No ice class" and a null or empty notation as
                // unspecified.
                if (WizardModel.CommonData.IceClassDataShaft.IceClassNotation == "No ice class" || String.IsNullOrEmpty(WizardModel.CommonData.IceClassDataShaft.IceClassNotation) )
                {
                    WizardModel.lstIceClassWarning.Add("The ice class notation is not specified  \n");
                    WizardModel.ShowIceClassWarning = true;
                }

                if (WizardModel.CommonData.IceClassDataShaft.TorqueBollardCondition <= 0 || Double.IsNaN(WizardModel.CommonData.IceClassDataShaft.TorqueBollardCondition))
                {
                    WizardModel.lstIceClassWarning.Add("Nominal torque at bollard condition is zero \n");
                    WizardModel.ShowIceClassWarning = true;
                }

                if (WizardModel.CommonData.IceClassDataShaft.IcePeakTorque <= 0 || Double.IsNaN(WizardModel.CommonData.IceClassDataShaft.IcePeakTorque))
                {
                    WizardModel.lstIceClassWarning.Add("Ice peak torque is not specified \n");
                    WizardModel.ShowIceClassWarning = true;
                }

                if (WizardModel.CommonData.IceClassDataShaft.Nice_LoadCycles <= 0 || Double.IsNaN(WizardModel.CommonData.IceClassDataShaft.Nice_LoadCycles))
                {
                    WizardModel.lstIceClassWarning.Add("Number of load cycles is zero \n");
                    WizardModel.ShowIceClassWarning = true;
                }

           }
        }

        /// <summary>
        /// Leave handler for every safety-factor box. It lifts a value below the box's Minimum up
        /// to that Minimum and leaves the upper bound unchecked. With the designer's Minimum of 1,
        /// a value of 0 or 0.5 becomes 1, while 2.3 stays 2.3. Senders that are not TextBoxNumeric
        /// are ignored.
        /// </summary>
        private void SetDefaultValue(object sender, EventArgs e)
        {
            TextBoxNumeric txtControl = sender as TextBoxNumeric;

            if (txtControl != null)
            {
                txtControl.Value = txtControl.Value < txtControl.Minimum ? txtControl.Minimum : txtControl.Value;
            }
        }

        /// <summary>
        /// Each of the four ice-factor ValueChanged handlers commits all four values, then
        /// refreshes the binding source so controls bound to it re-read the model.
        /// </summary>
        private void txtLowSafetyFactorIce_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            CommitIceValue();
            this.dataModelBindingSource.ResetBindings(metadataChanged: false);
        }

        private void txtHighSafetyFactorIce_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            this.CommitIceValue();
            this.dataModelBindingSource.ResetBindings(metadataChanged: false);
        }

        /// <summary>
        /// Copies all four ice-class boxes into the model at once, whichever one changed. Reading
        /// the other three boxes this way keeps the model in step with every box on each edit.
        /// </summary>
        private void CommitIceValue()
        {
            if (WizardModel != null)
            {
                WizardModel.SafetyFactorIce_LowCycles = this.txtLowSafetyFactorIce.Value;
                WizardModel.SafetyFactorIce_HighCycles = this.txtHighSafetyFactorIce.Value;
                WizardModel.SafetyFactorIceStaticPlain = this.txtStaticSafetyFactorIcePlain.Value;
                WizardModel.SafetyFactorIceStaticNotched = this.txtStaticSafetyFactorIceNotched.Value;

            }
        }

        /// <summary>
        /// Registered in the designer for the static plain-section box; the notched-section box has
        /// its own handler below that does the same work.
        /// </summary>
        private void txtStaticSafetyFactorIce_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            CommitIceValue();
            this.dataModelBindingSource.ResetBindings(metadataChanged: false);
        }

        private void txtStaticSafetyFactorIceNotched_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            CommitIceValue();
            this.dataModelBindingSource.ResetBindings(metadataChanged: false);
        }

     
    }

}
