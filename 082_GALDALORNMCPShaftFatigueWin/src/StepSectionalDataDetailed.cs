/*
 * Wizard step where the user enters shaft section data at a notch and sees the bending stresses
 * and notch factors worked out from it. Every box is bound through dataModelBindingSource to
 * WizardModel. OnLoad fills the notch type list, decides which rows are visible or editable,
 * computes the bending stress and refreshes the bindings. Editing a diameter or the roughness
 * writes the value to the model and then zeroes the stored notch factors through ResetCIP, so
 * stale factors never stay on screen. The "..." button checks the input and then either runs the
 * solver in place (plain shaft) or opens a dialog for the chosen notch type, whose result
 * PassNotchFactor copies back into the model.
 */
namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    using System;
    using System.Windows.Forms;
    using GALDALOR.NMCP.Common.Win;
    using NMCP.ShaftFatigue.Data;
    using NMCP.ShaftFatigue.Solver;

    public partial class StepSectionalDataDetailed : WizardStep
    {
        /// <summary>
        /// InitializeComponent must run first because it creates the labels configured below.
        /// lblSigmaX is not in the tooltip chain, so it keeps the designer's ShowToolTip = false.
        /// </summary>
        public StepSectionalDataDetailed()
        {
            this.InitializeComponent();
            this.lblDo.ShowToolTip = this.lblDi.ShowToolTip = this.lblRy.ShowToolTip = this.lblMt.ShowToolTip = this.lblMb.ShowToolTip = this.lbAlfab.ShowToolTip = this.lbAlfat.ShowToolTip = this.lblKL.ShowToolTip = this.lblKHtau.ShowToolTip = this.lblKHsigma.ShowToolTip = this.lblSigmab.ShowToolTip = this.lblSigmabmax.ShowToolTip = true;
            this.lblDo.Tooltip = "Minimum shaft diameter at notch";
            this.lblDi.Tooltip = "Inner diameter of shaft at notch";
            this.lblRy.Tooltip = "Surface roughness, maximum height of the profile (peak to valley)";
            this.lblMt.Tooltip = "Notch sensitivity coefficient for high cycle fatigue (torsion)";
            this.lblMb.Tooltip = "Notch sensitivity coefficient for high cycle fatigue (bending)";
            this.lbAlfab.Tooltip = "Geometrical stress concentration factor, bending";
            this.lbAlfat.Tooltip = "Geometrical stress concentration factor, torsion";
            this.lblKL.Tooltip = "Component influence factor for low cycle fatigue";
            this.lblKHtau.Tooltip = "Component influence factor for high cycle torsional fatigue";
            this.lblKHsigma.Tooltip = "Component influence factor for high cycle bending fatigue";
            this.lblSigmab.Tooltip = "Nominal reversed bending stress amplitude (rotating bending stress amplitude)";
            this.lblSigmabmax.Tooltip = "Nominal reversed bending stress amplitude due to maximum stochastic bending moments (maximum rotating bending stress amplitude)";
        }

        /// <summary>
        /// CalculateBendingStress
        /// </summary>
        private void CalculateBendingStress()
        {
            // Both diameters are copied from the boxes into the model before BendingStress runs,
            // so the stress is based on the values currently shown.
            WizardModel.Dout = this.txtDout.Value;
            WizardModel.Din = this.txtDin.Value;
            this.BendingStress();
        }

        /// <inheritdoc/>
        public override void OnLoad()
        {
            base.OnLoad();
            if (this.WizardModel != null)
            {
                // The handler is detached while the list is rebuilt and a selection is set.
                // Otherwise Items.Clear and the selection would fire it, and ResetCIP would zero
                // the notch factors the model was loaded with. It is reattached at the end of the
                // block.
                this.cmbNotchType.SelectedIndexChanged -= this.cmbNotchType_SelectedIndexChanged;
                this.cmbNotchType.Items.Clear();
                foreach (var notchType in this.WizardModel.ListNotchType)
                {
                    this.cmbNotchType.Items.Add(notchType);
                }

                // Setting Text on a DropDownList combo selects the item with that text.
                this.cmbNotchType.Text = this.WizardModel.NotchType;
           
                // The ice bending stress row appears only when both strings match exactly: the
                // ice-class method and a propeller shaft.
                this.txtSigmaX.Visible = this.lblSigmaX.Visible = this.WizardModel.CalculationMethod == "Detailed with Ice Class" && this.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft";
                // KL, KHtau, KHsigma and the torsion SCF can be typed only for "User specified".
                // The bending SCF and both notch sensitivities stay read-only as set in the
                // designer.
                this.txtKL.ReadOnly = this.txtKHtau.ReadOnly = this.txtKhsigma.ReadOnly = this.txtAlphaT.ReadOnly = this.WizardModel.NotchType != "User specified";
                // The stress is computed before ResetBindings, so the refreshed boxes show the new
                // values.
                this.CalculateBendingStress();
                this.dataModelBindingSource.ResetBindings(false);
                this.cmbNotchType.SelectedIndexChanged += this.cmbNotchType_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// Shows the collected error messages when the sectional data is not complete.
        /// </summary>
        private void showErrorMessage()
        {
            // Messages are joined with no separator, so any line breaks must come from the entries
            // themselves. An empty result shows no box even when ShowErrorMessage is set.
            if (!this.WizardModel.ShowErrorMessage)
            {
                return;
            }

            if (this.WizardModel.ShowErrorMessage)
            {
                System.Text.StringBuilder strErrorMessages = new System.Text.StringBuilder();
                foreach (string strError in this.WizardModel.ListErrorMessage)
                {
                    strErrorMessages.Append(strError);
                }

                if (strErrorMessages.ToString() != string.Empty)
                {
                    MessageBox.Show("The sectional data is not complete:\n\n" + strErrorMessages.ToString(), "Sectional data", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Copies the geometry and factors that a notch dialog computed on its own LoadCase back
        /// into the wizard model. This includes Dout and Din, so diameters changed in the dialog
        /// replace the ones entered on this step.
        /// </summary>
        private void PassNotchFactor(GALDALOR.NMCP.ShaftFatigue.Data.LoadCase tempDm)
        {
            this.WizardModel.NotchTypeInformation = tempDm.NotchTypeInformation;
            this.WizardModel.Alphat = tempDm.Alphat;
            this.WizardModel.Alphab = tempDm.Alphab;
            this.WizardModel.Mt = tempDm.Mt;
            this.WizardModel.Mb = tempDm.Mb;
            this.WizardModel.KL = tempDm.KL;
            this.WizardModel.KHsigma = tempDm.KHsigma;
            this.WizardModel.KHtau = tempDm.KHtau;
            this.WizardModel.Df = tempDm.Df;
            this.WizardModel.Dout = tempDm.Dout;
            this.WizardModel.D1 = tempDm.D1;
            this.WizardModel.Dh = tempDm.Dh;
            this.WizardModel.Din = tempDm.Din;
            this.WizardModel.T = tempDm.T;
            this.WizardModel.R = tempDm.R;
            this.WizardModel.Rec = tempDm.Rec;
            this.WizardModel.Kec = tempDm.Kec;
            this.WizardModel.E = tempDm.E;
            this.WizardModel.L = tempDm.L;
            this.WizardModel.B = tempDm.B;
            this.WizardModel.ListNotchWarning = tempDm.ListNotchWarning;
        }
        
        /// <summary>
        /// btnShowNotch_Click
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">Event Args</param>
        private void btnShowNotch_Click(object sender, EventArgs e)
        {
            // The detailed input is validated first. If that sets ShowErrorMessage, the messages
            // are shown and no calculation or dialog runs.
            CalculateSolver calc = new CalculateSolver(this.WizardModel);
            calc.CheckDetailedInput();

            this.showErrorMessage();
            if (this.WizardModel.ShowErrorMessage)
            {
                return;
            }
                  
            // "User specified" matches no case below, so nothing is computed for it. This flag
            // also skips the final ResetBindings in that mode.
            bool bUserSpecific = this.cmbNotchType.Text == "User specified";
            switch (this.cmbNotchType.Text)
            {
                // A plain shaft needs no dialog. The solver runs both the direct and geared
                // coupled calculations on the model, and then any errors they collected are shown.
                case "Plain shaft":
                    CalculateSolver Calculator = new CalculateSolver(this.WizardModel);
                    Calculator.CalculateDirectCoupled();
                    Calculator.CalculateGearedCoupled();
                    this.showErrorMessage();
                    break;
                // Each dialog gets the model and exposes its result as _tempDm. The result is
                // copied back only when the dialog returns OK; Cancel skips the copy.
                case "Fillet":
                    DlgFillet fillet = new DlgFillet(this.WizardModel);
                    if (fillet.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(fillet._tempDm);
                    }

                    break;
                case "Longitudinal Slot":
                    DlgLongitudinallots longitudinalSlot = new DlgLongitudinallots(this.WizardModel);
                    if (longitudinalSlot.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(longitudinalSlot._tempDm);
                    }

                    break;
                case "Keyways":
                    DlgKeyways keywayFactor = new DlgKeyways(this.WizardModel);
                    if (keywayFactor.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(keywayFactor._tempDm);
                    }

                    break;
                case "U-Notch":
                    DlgUnotchs unotch = new DlgUnotchs(this.WizardModel);
                    if (unotch.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(unotch._tempDm);
                    }

                    break;
                case "Step With Undercut":
                    DlgStepWithUndercut stepWithUndercut = new DlgStepWithUndercut(this.WizardModel);
                    if (stepWithUndercut.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(stepWithUndercut._tempDm);
                    }

                    break;
                case "Shrink Fits":
                    DlgShrinkfit ShrinkFitFactor = new DlgShrinkfit(this.WizardModel);
                    if (ShrinkFitFactor.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(ShrinkFitFactor._tempDm);
                    }

                    break;
                case "Radial Holes":
                    DlgRadialHoles radialHolesFactor = new DlgRadialHoles(this.WizardModel);
                    if (radialHolesFactor.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(radialHolesFactor._tempDm);
                    }

                    break;
                case "Splines":
                    DlgSplines splinesFactor = new DlgSplines(this.WizardModel);
                    if (splinesFactor.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(splinesFactor._tempDm);
                    }

                    break;

                case "Square Groove (Circlip)":
                    DlgSquaregroove SquaregrooveFactor = new DlgSquaregroove(this.WizardModel);
                    if (SquaregrooveFactor.ShowDialog(this) == DialogResult.OK)
                    {
                        this.PassNotchFactor(SquaregrooveFactor._tempDm);
                    }

                    break;
            }

            // Refreshes the bound boxes so that factors written to the model above appear.
            if (!bUserSpecific)
            {
                this.dataModelBindingSource.ResetBindings(false);
            }
        }

        /// <inheritdoc/>
        public override string GetHead()
        {
            // The header wording depends only on whether CalculationMethod is exactly "Detailed
            // with Ice Class".
            string methodStr = this.WizardModel.CalculationMethod == "Detailed with Ice Class" ? "detailed with ice class method" : "detailed method";
            return string.Concat("Input sectional data for ", methodStr);
        }

        /// <summary>
        /// Fires when the outside diameter changes in the textbox
        /// </summary>
        /// <param name="sender">Sends the textbox numeric</param>
        /// <param name="e">Event arguements</param>
        private void txtDout_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // A new outer diameter recomputes the stresses and then clears the notch factors,
            // since factors found for the old geometry no longer match it.
            this.CalculateBendingStress();
            this.ResetCIP();
        }

        /// <summary>
        /// Fires when the inside diameter changes in the textbox
        /// </summary>
        /// <param name="sender">Sends the textbox numeric</param>
        /// <param name="e">Event arguements</param>
        private void txtDin_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Same sequence as for the outer diameter. The clamp against Dout happens separately
            // in txtDin_Leave.
            this.CalculateBendingStress();
            this.ResetCIP();
        }

        /// <summary>
        /// ValueChanged
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">ValueChangedEventArgs</param>
        private void txtRy_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            // Roughness is stored in the model directly and, like the diameters, invalidates the
            // notch factors.
            this.WizardModel.Ry = this.txtRy.Value;
            this.ResetCIP();
        }

        /// <summary>
        /// ResetCIP
        /// </summary>
        private void ResetCIP()
        {
            // Mt, Mb and the bending SCF are zeroed in every case. KL, KHtau, KHsigma and the
            // torsion SCF are kept for "User specified", where the user types them, and are zeroed
            // for every other notch type.
            this.WizardModel.Mt = 0;
            this.WizardModel.Mb = 0;
            this.WizardModel.Alphab = 0;
            if (this.WizardModel.NotchType != "User specified")
            {
                this.WizardModel.KL = 0;
                this.WizardModel.KHtau = 0;
                this.WizardModel.KHsigma = 0;
                this.WizardModel.Alphat = 0;
            }

            if (this.WizardModel != null)
            {
                // Warnings from the last notch calculation are dropped together with its factors.
                this.WizardModel.ListNotchWarning.Clear();
            }

            // Refreshes the bound boxes so the zeroed factors show.
            this.dataModelBindingSource.ResetBindings(false);
        }

        /// <summary>
        /// cmbNotchType_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">EventArgs</param>
        private void cmbNotchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and that case changes nothing.
            if (this.cmbNotchType.SelectedIndex >= 0)
            {
                string notchtype = this.cmbNotchType.SelectedItem.ToString();
                bool isUserSpecific = notchtype == "User specified";
                // Applies the same editability rule as OnLoad to the newly chosen notch type, and
                // then clears the factors of the previous type.
                this.txtKL.ReadOnly = this.txtKHtau.ReadOnly = this.txtKhsigma.ReadOnly = this.txtAlphaT.ReadOnly = !isUserSpecific;
                this.ResetCIP();
            }
        }

        /// <summary>
        /// Event for leaving the inside diameter of the shaft
        /// </summary>
        /// <param name="sender">txtDin sends this event</param>
        /// <param name="e">Events showing it has left the control</param>
        private void txtDin_Leave(object sender, EventArgs e)
        {
            // When focus leaves the box, ValueCheck is given 0.99 × Dout and 0 together with the
            // typed value, and its result is stored. For example, Dout = 200 mm gives a first
            // argument of 198 mm. The stress is then recomputed from the stored value.
            this.txtDin.Value = this.ValueCheck(0.99 * this.txtDout.Value, 0, this.txtDin.Value);
            this.CalculateBendingStress();
        }

        /// <summary>
        /// Notch factor
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">ValueChangedEventArgs</param>
        private void txtAlphaT_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            if (this.WizardModel != null)
            {
                // Only in "User specified" mode does a typed torsion SCF trigger work. Old
                // warnings are cleared, the value is stored, and CalculateNotchInfluenceFactor
                // runs on the model. The bindings then refresh to show what it wrote.
                if (this.WizardModel.NotchType == "User specified")
                {
                    this.WizardModel.ListNotchWarning.Clear();
                    this.WizardModel.Alphat = this.txtAlphaT.Value;
                    CalculateSolver calc = new CalculateSolver(this.WizardModel);
                    calc.CalculateNotchInfluenceFactor();
                    this.dataModelBindingSource.ResetBindings(false);
                }
            }
        }
    }
}
