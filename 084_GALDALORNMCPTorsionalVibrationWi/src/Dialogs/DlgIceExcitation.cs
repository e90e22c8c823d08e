/*
 * Edits a load case's transient excitation settings for ice torque, generator short circuit, or
 * both, and shows them on up to three tabs: common data, time domain and frequency domain. The
 * constructor may reset the transient data, then UpdateUi picks one of three layouts from the
 * propeller and the first generator, with several handlers detached until the layout is built.
 * AdjustUiForAnalysisMethod loads each tab's controls from the load case only the first time that
 * tab's branch runs, guarded by two flags, so later switches keep what the user typed. Most
 * results are read back through the public properties, but some steps write straight into the load
 * case, such as the pattern index, blade count and ice class notation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public partial class DlgIceExcitation : Form
    {
        /// <summary>
        /// The load case being edited. Setup writes into it directly: ice class notation, blade
        /// count, pattern index, and possibly a replacement TvcTransientDataLc.
        /// </summary>
        private readonly LoadCase _lc;
        private IList<Element> _listGenerator;
        /// <summary>
        /// Kept so that RefreshComnonDataPanel and rBnIceClassCalculation_CheckedChanged can
        /// re-check the ice class after construction.
        /// </summary>
        private Propeller _propeller;
        /// <summary>
        /// Summary text built by ChangeIceExcitationButtonText: "TD: " or "FD: " followed by the
        /// ice case or "No ice", or just "Short circuit".
        /// </summary>
        public string IceExcitationCase;
        /// <summary>
        /// Stored values whose magnitude is at or below this are treated as unset, so the controls
        /// keep the defaults that ChangeCqAlpha loaded.
        /// </summary>
        private const double Epsilon = 1e-6;
        /// <summary>
        /// Cleared on the first time-domain pass of AdjustUiForAnalysisMethod, so the damping items
        /// and transient values are copied from the load case only once.
        /// </summary>
        private bool _isInitialTimeDomainUi = true;
        /// <summary>
        /// Same one-shot guard for the frequency-domain controls.
        /// </summary>
        private bool _isInitialSteadyStateUi = true;
        /// <summary>
        /// Computed once in the constructor and not refreshed later. ChangeIceExcitationButtonText
        /// uses it to decide between a case label and "No ice".
        /// </summary>
        private bool _isPropellerDataReady = false;
        private readonly bool _hasPropeller;
        private readonly bool _hasGenerator;

        /// <summary>
        /// The caller passes the dialog title, and IsIceClassCalculation and
        /// IsShortCircuitSimulation later compare Text against known titles, so the title decides
        /// which calculations count as active.
        /// </summary>
        public DlgIceExcitation(LoadCase lc, Propeller propeller, IList<Element> listGenerator, string dialogueTitle)
        {
            _lc = lc;
            _propeller = propeller;
            _hasPropeller = propeller != null;
            _listGenerator = listGenerator;
            // True when any element in the list is engaged. Calling Any means listGenerator must
            // not be null here.
            _hasGenerator = listGenerator.Any(t => t.Enagaged);
            _isPropellerDataReady = Utility.IsIceClass(propeller) && Utility.IsValidIceClassSetting(propeller);
            // A time step of practically zero marks transient data that was never set up. Only the
            // two calculation-type flags survive into the fresh object.
            if (Math.Abs(_lc.TvcTransientDataLc.TimeStep) < 1e-12)
            {
                // This replaces the object on lc, which is the same instance as _lc, so every
                // later read through _lc sees the new data.
                lc.TvcTransientDataLc = new TvcTransientData
                {
                    IsShortCircuitSimulation = lc.TvcTransientDataLc.IsShortCircuitSimulation,
                    IsIceClassTimeDomainCalculation = lc.TvcTransientDataLc.IsIceClassTimeDomainCalculation
                };
                // The flag passed is true only when the title is the ice-torque time-domain
                // description.
                lc.TvcTransientDataLc.InitialMatrixAndTimeStep(dialogueTitle == EnumHelper.Description(TransientTorqueTitleEnum.IceTorqueTimeDomain));
            }

            InitializeComponent();
            Text = dialogueTitle;
            // Formatting runs after InitializeComponent, because it needs the designer-created
            // controls to exist.
            CellStyles.FormatDialog(this, true, true);
            //// If we will chenge the event priority
            cmbAnalysisMethod.SelectedIndexChanged -= cmbAnalysisMethod_SelectedIndexChanged;
            // With these handlers off, UpdateUi can set Text and Checked in code without running
            // refresh logic on a half-built layout. They are reattached once the layout is
            // complete.
            rBnShortCircuitSimulation.CheckedChanged -= rBnShortCircuitSimulation_CheckedChanged;
            rBnIceClassCalculation.CheckedChanged -= rBnIceClassCalculation_CheckedChanged;
           
            // Copy the ice class notation to LC
            if (propeller != null)
            {
                // Done before UpdateUi, so the load case already carries the propeller's notation
                // when the ice defaults are read.
                lc.LoadCaseIce.IceCommonDataLC.IceClassNotation = propeller.IceClass;
            }

            UpdateUi(propeller, listGenerator);
            // The two table-method radios get their handlers only now, so setting Checked during
            // the first frequency-domain load does not call EnableDisableUi for each radio.
            rBnIACSmethodChangeSpeed.CheckedChanged += rBnIACSmethodChangeSpeed_CheckedChanged;
            rBnIACSmethod.CheckedChanged += rBnIACSmethod_CheckedChanged;
            cmbAnalysisMethod.SelectedIndexChanged += cmbAnalysisMethod_SelectedIndexChanged;
            rBnShortCircuitSimulation.CheckedChanged += rBnShortCircuitSimulation_CheckedChanged;
            rBnIceClassCalculation.CheckedChanged += rBnIceClassCalculation_CheckedChanged;
            // cmbDampingMethod.Text was loaded earlier by AdjustUiForAnalysisMethod. Under
            // critical-mode damping the matrices are built here so the mode frequency can be shown
            // at once.
            if ((IsIceClassTimeDomainCalculation || IsShortCircuitSimulation) && cmbDampingMethod.Text == @"Critical mode")
            {
                lc.TvcTransientDataLc.GenerateMassAndStiffnessMatrix();
                // The label is only overwritten when the chosen mode number is a key of
                // VibrationModes. Otherwise it keeps the CriticalModeFrequency value loaded from
                // the load case.
                if (lc.TvcTransientDataLc.VibrationModes != null && lc.TvcTransientDataLc.VibrationModes.ContainsKey(CriticalModeNumber))
                {
                    lblCriticalModeFrequency.Text = lc.TvcTransientDataLc.VibrationModes[CriticalModeNumber].ToString("F2");
                }
            }
            // Setting tab index 0 last means the dialog opens on the first page, whatever index
            // earlier layout steps selected.
            tabControl1.SelectedIndex = 0;
        }

        /// <summary>
        /// Puts OK at the panel's right edge, one button height below its bottom, and hides Cancel.
        /// Example: a panel at (15,7) sized 453x39 with a 93x39 OK button gives x = 15+453−93 = 375
        /// and y = 7+39+39 = 85. The height of panel2 is added to y when it is given.
        /// </summary>
        private void AdjustBtnLocation(Panel panel, Panel panel2 = null )
        {
            var locationX = panel.Location.X + panel.Width - btnOK.Width;
            var locationY = panel.Location.Y + panel.Height + btnOK.Height;
            if (panel2 != null) locationY += panel2.Height;
            btnOK.Location = new Point(locationX, locationY);
            btnCancel.Visible = false;
        }
        private void SetCmbAnalysisMethodStatus(Propeller propeller)
        {
            cmbAnalysisMethod.Enabled = true;
            // For a ready icebreaker propeller with a polar ice class, this forces index 0, which
            // InitializeIceExcitationPatternAndAnalysisMethod fills with "Time domain", and locks
            // the choice.
            if (_isPropellerDataReady && propeller.IsIcebreaker && Utility.IsPolarIceClass(propeller))
            {
                cmbAnalysisMethod.SelectedIndex = 0;
                cmbAnalysisMethod.Enabled = false;
                tabControl1.SelectedIndex = 0;
            }
        }

        private void UpdateUi(Propeller propeller, IList<Element> listGenerator)
        {
            if (propeller != null)
            {
                // Copies the blade count into the load case before any layout is built.
                _lc.LoadCaseIce.IceCommonDataLC.NoOfBlades = propeller.BladeNumber;
                // Only the first list element is checked. An empty list, a non-generator first
                // element, or a generator without the short-circuit flag all lead to the
                // ice-class-only layout.
                if (listGenerator == null || !(listGenerator.FirstOrDefault() is Generator generator) || !generator.ShortCircuitSimulation)
                {
                    // The engine load case or engine&generator load case
                    InitializeIceClassExcitationDialogue(propeller);
                }
                else if (Utility.IsIceClass(propeller))
                {
                    // A generator with the ice class torque
                    InitializeExternalTorqueExcitationDialogue(propeller, generator);
                }
                else
                {
                    // A generator only
                    InitializeShortCircuitSimulationDialogue();
                }
            }
            else
            {
                // A generator only
                InitializeShortCircuitSimulationDialogue();
            }
        }
        /// <summary>
        /// The combined layout: a propeller with an ice class plus a short-circuit generator, with
        /// radio buttons choosing between the two calculations.
        /// </summary>
        private void InitializeExternalTorqueExcitationDialogue(Propeller propeller, Generator generator)
        {
            // This repeats the branch condition from UpdateUi, so a direct call with unsuitable
            // inputs leaves the layout untouched.
            if (propeller == null || generator == null || !generator.ShortCircuitSimulation ) return;
            tabControl1.Visible = true;
            panelCommonData.Visible = true;
            // Set the default of Time domain to enable
            tabTimeDomain.Enabled = true;
            // Both radios are shown only in this layout. InitializeIceClassExcitationDialogue
            // hides their group box instead.
            rBnShortCircuitSimulation.Visible = true;
            rBnIceClassCalculation.Visible = true;
            // Update the calculation type with LC values
            UpdateCalculationTypeRadioButton();

            // Must come before RefreshComnonDataPanel and the value updates, because those select
            // items by index or text in these lists.
            InitializeIceExcitationPatternAndAnalysisMethod();
            // Reads the radio states just set from the load case, so it has to follow
            // UpdateCalculationTypeRadioButton.
            RefreshComnonDataPanel();
            // Under the parameters for ice excitation
            UpdateIceClassParametersInCommonData();

            // The short-circuit choice gets only the time-domain tab. The argument passed is false
            // here, so the panel is built with the generator wording and rows.
            if (rBnShortCircuitSimulation.Checked)
            {
                // Time domain
                tabTimeDomain.Enabled = true;
                tabTimeDomain.Controls.Add(PanelTimeDomain);
                RefreshTimeDomainPanel(rBnIceClassCalculation.Checked);

                if (tabControl1.Controls.Contains(tabSteadyState))
                {
                    tabControl1.Controls.Remove(tabSteadyState);
                }
            }
            else 
            {
                // For an ice class, ice excitation
                // Steady and Steady State
                if (rBnIceClassCalculation.Checked)
                {
                    // In ice-class mode both analysis tabs are offered only when the propeller's
                    // ice data is complete. Otherwise both tabs are removed and the common tab
                    // shows a warning.
                    if (Utility.IsIceClass(propeller) && Utility.IsValidIceClassSetting(propeller))
                    {
                        // The panel is refilled only when the time-domain tab is absent from the
                        // tab control.
                        if (!tabControl1.Controls.Contains(tabTimeDomain))
                        {
                            tabTimeDomain.Controls.Add(PanelTimeDomain);
                            RefreshTimeDomainPanel(rBnIceClassCalculation.Checked);
                        }

                        if (!tabControl1.Controls.Contains(tabSteadyState))
                        {
                            tabControl1.Controls.Add(tabSteadyState);
                        }
                    }
                    else
                    {
                        if (tabControl1.Controls.Contains(tabTimeDomain))
                        {
                            tabControl1.Controls.Remove(tabTimeDomain);
                        }

                        if (tabControl1.Controls.Contains(tabSteadyState))
                        {
                            tabControl1.Controls.Remove(tabSteadyState);
                        }
                    }
                }
            }
           
            // Display the current setting
            UpdateIceExcitationPatternValue();
            UpdateAnalysisMethodValue();
            // Runs last, so the tab states and first-time value loads reflect the pattern and
            // analysis method just shown.
            AdjustUiForAnalysisMethod();
        }

        /// <summary>
        /// The layout for an engine case without a short-circuit generator. It has three outcomes:
        /// an ice class warning, a property warning, or the full ice-class form.
        /// </summary>
        private void InitializeIceClassExcitationDialogue(Propeller propeller)
        {
            if (propeller == null)
                return;
            // An engine and there is no generator
            if (!Utility.IsIceClass(propeller))
            {
                // The ice class is not defined
                Height = panelWarningIce.Height + 4 * (btnOK.Height);
                tabControl1.Visible = false;
                panelCommonData.Visible = false;
                panelWarningProperty.Visible = false;
                panel4.Visible = false;
                panelWarningIce.Location = new Point(15, 7);
                AdjustBtnLocation(panelWarningIce);
                return;
            }

            // The ice class setting is not valid
            if (!Utility.IsValidIceClassSetting(propeller))
            {
                // Same shrink-and-warn layout as above, but using the propeller-property warning
                // panel.
                Height = panelWarningProperty.Height + 4 * (btnOK.Height);
                tabControl1.Visible = false;
                panelCommonData.Visible = false;
                panelWarningIce.Visible = false;
                panel4.Visible = false;
                panelWarningProperty.Location = new Point(15, 7);
                AdjustBtnLocation(panelWarningProperty);
                return;
            }

            panelWarningIce.Visible = false;
            panelWarningProperty.Visible = false;
            panel4.Visible = false;
            // With the calculation-type group hidden, the controls below it move up by its height
            // so no empty band is left.
            gBCalculationType.Visible = false;
            lblIceTorque.Visible = true;
            panelIcePattern.Visible = true;

            InitializeIceExcitationPatternAndAnalysisMethod();
            UpdateAnalysisMethodValue();
            // Setting SelectedIndex can raise the pattern combo's SelectedIndexChanged, which
            // stays wired during construction. That handler reloads the defaults through
            // ChangeCqAlpha.
            UpdateIceExcitationPatternValue();
            // With the 79-pixel group box this moves lblIceTorque from y 101 to 22,
            // panelIcePattern from 120 to 41, and the analysis-method row from about 301 to 222.
            lblIceTorque.Location = new Point(lblIceTorque.Location.X, lblIceTorque.Location.Y - gBCalculationType.Height);
            panelIcePattern.Location = new Point(panelIcePattern.Location.X, panelIcePattern.Location.Y - gBCalculationType.Height);
            lblApproachSetting.Location = new Point(lblApproachSetting.Location.X, lblApproachSetting.Location.Y - gBCalculationType.Height);
            lblAnalysisMethod.Location = new Point(lblAnalysisMethod.Location.X, lblAnalysisMethod.Location.Y - gBCalculationType.Height);
            cmbAnalysisMethod.Location = new Point(cmbAnalysisMethod.Location.X, cmbAnalysisMethod.Location.Y - gBCalculationType.Height);
            // Defaults are loaded first, then replaced by the load case's own Cq and alpha only
            // where those are non-zero. Reversing the order would discard the saved values.
            ChangeCqAlpha();
            if (Math.Abs(_lc.LoadCaseIce.Cq) > Epsilon)
            {
                numCq.Value = _lc.LoadCaseIce.Cq;
            }

            if (Math.Abs(_lc.LoadCaseIce.Alphai.Amount) > Epsilon)
            {
                numAlphai.Value = _lc.LoadCaseIce.Alphai.ConvertTo(Angle.Degree);
            }
            AdjustUiForAnalysisMethod();
        }

        /// <summary>
        /// Used when there is no propeller, or the propeller has no ice class but the generator is
        /// set for short circuit. All form controls are dropped and only the time-domain panel and
        /// the buttons stay.
        /// </summary>
        private void InitializeShortCircuitSimulationDialogue()
        {
            // Clear removes the tab control and warning panels from the form. They are not
            // disposed, and later code can still reach them through their fields.
            Controls.Clear();
            Controls.Add(PanelTimeDomain);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // As the default setting, the parameter was set for a short circuit simulation
            RefreshTimeDomainPanel(false);
            // Which branch runs here depends on IsShortCircuitSimulation, and therefore on the
            // dialog title.
            AdjustUiForAnalysisMethod();
        }

        /// <summary>
        /// Item order is a contract. Index 0 of the analysis list is "Time domain", and pattern
        /// index n means "Case n", with 0 meaning no ice. Several methods compare these indexes
        /// directly.
        /// </summary>
        private void InitializeIceExcitationPatternAndAnalysisMethod()
        {
            cmbAnalysisMethod.Items.Clear();
            cmbAnalysisMethod.Items.Add(@"Time domain");
            cmbAnalysisMethod.Items.Add(@"Frequency domain");

            cmbIceExcitationPattern.Items.Clear();
            cmbIceExcitationPattern.Items.Add(@"No Case");
            cmbIceExcitationPattern.Items.Add(@"Case 1");
            cmbIceExcitationPattern.Items.Add(@"Case 2");
            cmbIceExcitationPattern.Items.Add(@"Case 3");
            cmbIceExcitationPattern.Items.Add(@"Case 4");
        }

        /// <summary>
        /// Sets the common-data tab from the radio choice. In ice mode it shows the pattern
        /// controls, or one of the two warnings, based on the propeller. In short-circuit mode it
        /// hides every ice control.
        /// </summary>
        private void RefreshComnonDataPanel()
        {
            if (rBnIceClassCalculation.Checked)
            {
                if (!Utility.IsIceClass(_propeller))
                {
                    lblIceTorque.Visible = true;
                    panelIcePattern.Visible = false;
                    panelWarningIce.Visible = true;
                    panelWarningProperty.Visible = false;
                    panel4.Visible = false;
                    lblApproachSetting.Visible = false;
                    lblAnalysisMethod.Visible = false;
                    cmbAnalysisMethod.Visible = false;
                    tabSteadyState.Enabled = false;
                    // The warning panel moves from the form into the common-data panel, so it
                    // shows inside the tab at a fixed position.
                    panelCommonData.Controls.Add(panelWarningIce);
                    panelWarningIce.Location = new Point(15, 126);
                }
                else if (!Utility.IsValidIceClassSetting(_propeller))
                {
                    lblIceTorque.Visible = true;
                    panelIcePattern.Visible = false;
                    panelWarningIce.Visible = false;
                    panelWarningProperty.Visible = true;
                    panel4.Visible = false;
                    lblApproachSetting.Visible = false;
                    lblAnalysisMethod.Visible = false;
                    cmbAnalysisMethod.Visible = false;
                    // The frequency-domain tab is disabled while the property warning shows, so
                    // tabControl1_Selecting refuses to switch to it.
                    tabSteadyState.Enabled = false;
                    panelCommonData.Controls.Add(panelWarningProperty);
                    panelWarningProperty.Location = new Point(15, 116);
                }
                else
                {
                    tabControl1.Visible = true;
                    lblIceTorque.Visible = true;
                    panelIcePattern.Visible = true;
                    panelWarningIce.Visible = false;
                    panelWarningProperty.Visible = false;
                    panel4.Visible = false;
                    lblApproachSetting.Visible = true;
                    lblAnalysisMethod.Visible = true;
                    cmbAnalysisMethod.Visible = true;
                }
            }
            else
            {
                lblIceTorque.Visible = false;
                panelIcePattern.Visible = false;
                panelWarningIce.Visible = false;
                panelWarningProperty.Visible = false;
                panel4.Visible = false;
                lblApproachSetting.Visible = false;
                lblAnalysisMethod.Visible = false;
                cmbAnalysisMethod.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the time-domain panel for ice or short-circuit mode. Common rows are kept, and
        /// the mode-specific controls are added and repositioned. The lblRevBeforeIceImpact and
        /// lblTotalPropellerRev labels are shared by both modes and only relabelled.
        /// </summary>
        private void RefreshTimeDomainPanel(bool isIceClassCalculation)
        {
            AdjustLabelTextValue(isIceClassCalculation);
            // Row pitch is taken from the designer positions of controls that are never moved:
            // 150−108 = 42 for labels and 145−102 = 43 for input boxes.
            var verticalPadding = lblExcitPhaseAngle.Location.Y - lblTimeStep.Location.Y;
            var controlsVerticalPadding = txtExcitPhaseAngle.Location.Y - txtTimeStep.Location.Y;

            // Clearing detaches every child. Only the controls added back below appear for the
            // current mode.
            PanelTimeDomain.Controls.Clear();
            PanelTimeDomain.Controls.Add(lblDampingMethod);
            PanelTimeDomain.Controls.Add(cmbDampingMethod);
            PanelTimeDomain.Controls.Add(lblUnitOfFrequency);
            PanelTimeDomain.Controls.Add(lblCriticalModeFrequency);
            PanelTimeDomain.Controls.Add(lblOrderOrMode);
            PanelTimeDomain.Controls.Add(txtCriticalModeNumber);
            PanelTimeDomain.Controls.Add(txtDominatingOrder);
            PanelTimeDomain.Controls.Add(lblTimeStep);
            PanelTimeDomain.Controls.Add(txtTimeStep);
            PanelTimeDomain.Controls.Add(lblExcitPhaseAngle);

            if (isIceClassCalculation)
            {
                PanelTimeDomain.Controls.Add(txtExcitPhaseAngle);
                PanelTimeDomain.Controls.Add(lblPropellerFreeWater);
                PanelTimeDomain.Controls.Add(txtFreeWaterRunningRpm);
                PanelTimeDomain.Controls.Add(chkFindWorstExcitationPhaseAngle);
                PanelTimeDomain.Controls.Add(lblPhaseAngleStep);
                PanelTimeDomain.Controls.Add(txtPhaseAngleStep);
                PanelTimeDomain.Controls.Add(chkRunSimulationForSpeedRange);
                PanelTimeDomain.Controls.Add(lblMinPropellerRpm);
                PanelTimeDomain.Controls.Add(txtMinPropellerRpm);
                PanelTimeDomain.Controls.Add(lblMaxPropellerRpm);
                PanelTimeDomain.Controls.Add(txtMaxPropellerRpm);
                PanelTimeDomain.Controls.Add(lblRpm);
                PanelTimeDomain.Controls.Add(lblRpmStep);
                PanelTimeDomain.Controls.Add(txtRpmStep);
                PanelTimeDomain.Controls.Add(lblRpm2);
                PanelTimeDomain.Controls.Add(chkConsiderBarredSpeedRange);
                PanelTimeDomain.Controls.Add(lblLowerBoundary);
                PanelTimeDomain.Controls.Add(txtLowerBoundary);
                PanelTimeDomain.Controls.Add(lblUpperBoundary);
                PanelTimeDomain.Controls.Add(txtUpperBoundary);
                PanelTimeDomain.Controls.Add(lblRpm3);
                // In ice mode the revolution rows go below the barred-speed row. With
                // txtLowerBoundary at y 444 this gives 486 for the label, 487 for the box, 528 for
                // the total row, and 570 for the two check boxes.
                lblRevBeforeIceImpact.Location = new Point(lblRevBeforeIceImpact.Location.X, txtLowerBoundary.Location.Y + verticalPadding);
                txtRevBeforeIceImpact.Location = new Point(txtTimeStep.Location.X, txtLowerBoundary.Location.Y + controlsVerticalPadding);
                lblTotalPropellerRev.Location = new Point(lblRevBeforeIceImpact.Location.X, txtLowerBoundary.Location.Y + verticalPadding * 2);
                txtTotalPropellerRev.Location = new Point(txtTimeStep.Location.X, txtLowerBoundary.Location.Y + verticalPadding * 2);
                chkFilterSpeed.Location = new Point(chkFilterSpeed.Location.X, txtLowerBoundary.Location.Y + verticalPadding * 3);
                chkNeglectEngineExcitation.Location = new Point(chkNeglectEngineExcitation.Location.X, txtLowerBoundary.Location.Y + verticalPadding * 3);
                PanelTimeDomain.Controls.Add(lblRevBeforeIceImpact);
                PanelTimeDomain.Controls.Add(txtRevBeforeIceImpact);
                PanelTimeDomain.Controls.Add(lblTotalPropellerRev);
                PanelTimeDomain.Controls.Add(txtTotalPropellerRev);
                PanelTimeDomain.Controls.Add(chkFilterSpeed);
                PanelTimeDomain.Controls.Add(chkNeglectEngineExcitation);
            }
            else
            {
                // The short-circuit phase angle box takes the ice phase angle box's place (y 145),
                // reusing the shared lblExcitPhaseAngle label.
                txtPhaseAngleShortCircuit.Location = new Point(txtTimeStep.Location.X, txtExcitPhaseAngle.Location.Y);
                // In short-circuit mode the rows follow the initial-speed row at y 191: 233 and
                // 234, then 275 and 277 for the total row, then 320 for the check boxes.
                lblRevBeforeIceImpact.Location = new Point(lblRevBeforeIceImpact.Location.X, txtFreeWaterRunningRpm.Location.Y + verticalPadding);
                txtRevBeforeShortCircuit.Location = new Point(txtTimeStep.Location.X, txtFreeWaterRunningRpm.Location.Y + controlsVerticalPadding);
                lblTotalPropellerRev.Location = new Point(lblTotalPropellerRev.Location.X, txtFreeWaterRunningRpm.Location.Y + verticalPadding * 2);
                txtTotalPropellerRev.Location = new Point(txtTimeStep.Location.X, txtFreeWaterRunningRpm.Location.Y + controlsVerticalPadding * 2);
                chkFilterSpeed.Location = new Point(chkFilterSpeed.Location.X, txtFreeWaterRunningRpm.Location.Y + controlsVerticalPadding * 3);
                chkNeglectEngineExcitation.Location = new Point(chkNeglectEngineExcitation.Location.X, txtFreeWaterRunningRpm.Location.Y + controlsVerticalPadding * 3);
                // The width is copied from the time step box so the short-circuit boxes line up
                // with the others.
                txtPhaseAngleShortCircuit.EditWidth = txtTimeStep.EditWidth;
                txtRevBeforeShortCircuit.EditWidth = txtTimeStep.EditWidth;
                PanelTimeDomain.Controls.Add(txtPhaseAngleShortCircuit);
                PanelTimeDomain.Controls.Add(lblPropellerFreeWater);
                PanelTimeDomain.Controls.Add(txtFreeWaterRunningRpm);
                PanelTimeDomain.Controls.Add(lblRevBeforeIceImpact);
                PanelTimeDomain.Controls.Add(txtRevBeforeShortCircuit);
                PanelTimeDomain.Controls.Add(lblTotalPropellerRev);
                PanelTimeDomain.Controls.Add(txtTotalPropellerRev);
                PanelTimeDomain.Controls.Add(chkFilterSpeed);
                PanelTimeDomain.Controls.Add(chkNeglectEngineExcitation);
            }
            // Enabled states are reapplied after the rebuild, because controls re-added here keep
            // whatever state they had before.
            EnableDisableUi();
        }

        /// <summary>
        /// The same three labels serve both modes, so only their text differs between propeller and
        /// generator wording.
        /// </summary>
        private void AdjustLabelTextValue(bool isIceClassCalculation)
        {
            if (isIceClassCalculation)
            {
                lblPropellerFreeWater.Text = "Propeller RPM \r\nfree water running:";
                lblRevBeforeIceImpact.Text = "Rev. before ice impact:";
                lblTotalPropellerRev.Text = "Total propeller revolutions:";
            }
            else
            {
                lblPropellerFreeWater.Text = "Initial generator speed:";
                lblRevBeforeIceImpact.Text = "Rev. before short circuit:";
                lblTotalPropellerRev.Text = "Total generator revolutions:";
            }
        }

        private void UpdateCalculationTypeRadioButton()
        {
            // The two radios are set as opposites from one stored flag, so exactly one is checked.
            rBnShortCircuitSimulation.Checked = _lc.TvcTransientDataLc.IsShortCircuitSimulation;
            rBnIceClassCalculation.Checked = !_lc.TvcTransientDataLc.IsShortCircuitSimulation;
        }

        private void UpdateAnalysisMethodValue()
        {
            // A null or empty stored method falls back to "Time domain", item 0 of the analysis
            // list.
            cmbAnalysisMethod.Text = string.IsNullOrEmpty(_lc.IceCalculationAnalysisMethod) ? @"Time domain" : _lc.IceCalculationAnalysisMethod;
        }

        private void UpdateIceExcitationPatternValue()
        {
            // Zero or negative stored indexes show "No Case". A stored index above 4 has no
            // matching item in the five-entry list.
            cmbIceExcitationPattern.SelectedIndex = (_lc.LoadCaseIce.IceExcitationPatternIndex <= 0) ? 0 : _lc.LoadCaseIce.IceExcitationPatternIndex;
        }

        /// <summary>
        /// Shows the load case's pattern and method, loads the defaults, then puts back any
        /// non-zero saved Cq and alpha.
        /// </summary>
        private void UpdateIceClassParametersInCommonData()
        {
            UpdateIceExcitationPatternValue();
            UpdateAnalysisMethodValue();
            ChangeCqAlpha();

            if (Math.Abs(_lc.LoadCaseIce.Cq) > Epsilon)
            {
                numCq.Value = _lc.LoadCaseIce.Cq;
            }

            if (Math.Abs(_lc.LoadCaseIce.Alphai.Amount) > Epsilon)
            {
                numAlphai.Value = _lc.LoadCaseIce.Alphai.ConvertTo(Angle.Degree);
            }
        }

        /// <summary>
        /// Configures the tabs for the active analysis. Time domain, or any short-circuit run, uses
        /// the transient panel. Everything else uses the frequency-domain panel. Each branch copies
        /// load-case values into its controls only on its first run.
        /// </summary>
        private void AdjustUiForAnalysisMethod()
        {
            if (IsIceClassTimeDomainCalculation || IsShortCircuitSimulation)
            {
                tabSteadyState.Enabled = false;
                PanelTimeDomain.Visible = true;
                PanelTimeDomain.Enabled = true;
                panel4.Visible = false;
                // Places the panel at the tab control's location. This matters in the
                // short-circuit-only layout, where the panel sits directly on the form.
                PanelTimeDomain.Location = new Point(tabControl1.Location.X, tabControl1.Location.Y);
                if (_isInitialTimeDomainUi)
                {
                    _isInitialTimeDomainUi = false;
                    cmbDampingMethod.Items.Clear();
                    cmbDampingMethod.Items.Add(@"Dominating order");
                    cmbDampingMethod.Items.Add(@"Critical mode");
                    // Setting Text can raise the damping combo's SelectedIndexChanged.
                    // AdjustDampingModeUi is still called below in case the text did not change.
                    cmbDampingMethod.Text = _lc.TvcTransientDataLc.DampingMethod;
                    // Defalt seting is 'Dominating order' and not enabling. If the model is modified to attach PCU, user can RPM-dependent order method 
                    if (TransientUtility.ModelWithProgressiveCoupling())
                    {
                        // Only to change UI.Default setting does not regard to user input 
                        cmbDampingMethod.Text = @"Dominating order";
                        // When the model has progressive coupling, "Dominating order" is shown and
                        // locked. The stored damping method itself is left unchanged.
                        cmbDampingMethod.Enabled = false;
                    }
                    else
                    {
                        cmbDampingMethod.Enabled = true;
                    }
                    // Set the damping mehtod setting 
                    AdjustDampingModeUi();
                    txtCriticalModeNumber.Value = _lc.TvcTransientDataLc.CriticalModeNumber;
                    lblCriticalModeFrequency.Text = _lc.TvcTransientDataLc.CriticalModeFrequency.ToString("F2");
                    txtDominatingOrder.Value = _lc.TvcTransientDataLc.DominatingOrder;
                    txtTimeStep.Value = _lc.TvcTransientDataLc.TimeStep;
                    txtExcitPhaseAngle.Value = _lc.TvcTransientDataLc.IceImpactingPhaseAngle;
                    chkFilterSpeed.Checked = _lc.TvcTransientDataLc.ToFilterSpeed;
                    txtRevBeforeIceImpact.Value = _lc.TvcTransientDataLc.RevBeforeIceImpact;
                    txtTotalPropellerRev.Value = _lc.TvcTransientDataLc.TotalPropellerRevolutions;
                    txtPhaseAngleStep.Value = _lc.TvcTransientDataLc.PhaseAngleStep;
                    txtFreeWaterRunningRpm.Value = _lc.TvcTransientDataLc.FreeWaterRunningRpm;
                    chkFindWorstExcitationPhaseAngle.Checked = _lc.TvcTransientDataLc.IsFindWorstExciAngle;
                    chkRunSimulationForSpeedRange.Checked = _lc.TvcTransientDataLc.IsRunSimulationForSpeedRange;
                    chkConsiderBarredSpeedRange.Checked = _lc.TvcTransientDataLc.IsConsiderBarredSpeedRange;
                    txtMinPropellerRpm.Value = _lc.TvcTransientDataLc.MinPropellerRpm;
                    txtMaxPropellerRpm.Value = _lc.TvcTransientDataLc.MaxPropellerRpm;
                    txtRpmStep.Value = _lc.TvcTransientDataLc.PropellerRpmStep;
                    txtLowerBoundary.Value = _lc.TvcTransientDataLc.LowerBoundaryRpm;
                    txtUpperBoundary.Value = _lc.TvcTransientDataLc.UpperBoundaryRpm;
                    chkNeglectEngineExcitation.Checked = _lc.TvcTransientDataLc.NeglectEngineExcitation;
                    txtRevBeforeShortCircuit.Value = _lc.TvcTransientDataLc.RevBeforeShortCircuit;
                    txtPhaseAngleShortCircuit.Value = _lc.TvcTransientDataLc.PhaseAngleShortCircuit;
                    // The neglect-engine option is enabled only when the current model has at
                    // least one diesel engine.
                    if (TvcDataModel.Current != null)
                    {
                        var dieselEngines = TvcDataModel.Current.Data.Diesels;
                        chkNeglectEngineExcitation.Enabled = dieselEngines.Count > 0;
                    }
                }
            }
            else
            {
                tabTimeDomain.Enabled = false;
                panelSteadyState.Visible = true;
                panelSteadyState.Enabled = true;
                // Both of Time Domain and Frequency Domain are only to set for ice clss model since 12.4 ver. 
                tabSteadyState.Enabled = true;
                panel4.Visible = true;
                if (_isInitialSteadyStateUi)
                {
                    _isInitialSteadyStateUi = false;
                    if (Math.Abs(_lc.LoadCaseIce.IceCommonDataLC.Alpha1) > Epsilon)
                    {
                        numAlpha1.Value = _lc.LoadCaseIce.IceCommonDataLC.Alpha1;
                    }

                    if (Math.Abs(_lc.LoadCaseIce.IceCommonDataLC.Alpha2) > Epsilon)
                    {
                        numAlpha2.Value = _lc.LoadCaseIce.IceCommonDataLC.Alpha2;
                    }

                    if (Math.Abs(_lc.LoadCaseIce.IceCommonDataLC.Cq0) > Epsilon)
                    {
                        numCq0.Value = _lc.LoadCaseIce.IceCommonDataLC.Cq0;
                    }

                    if (Math.Abs(_lc.LoadCaseIce.IceCommonDataLC.Cq1) > Epsilon)
                    {
                        numCq1.Value = _lc.LoadCaseIce.IceCommonDataLC.Cq1;
                    }

                    if (Math.Abs(_lc.LoadCaseIce.IceCommonDataLC.Cq2) > Epsilon)
                    {
                        numCq2.Value = _lc.LoadCaseIce.IceCommonDataLC.Cq2;
                    }

                    // E0 is always shown from its default, unlike the other fields, which keep
                    // their defaults when the stored value is zero.
                    numE0.Value = _lc.LoadCaseIce.IceCommonDataLC.E0Default;
                    // The stored TmaxMethods string is matched exactly against five texts. If
                    // nothing matches, no radio is checked, and the TmaxMethods getter then
                    // returns its default text.
                    rBnGLmethods.Checked = _lc.LoadCaseIce.TmaxMethods == @"Qmax is corrected according to propeller law (n^2)";
                    rBnConstantSpeed.Checked = _lc.LoadCaseIce.TmaxMethods == @"Use DFT directly - Qmax is constant";
                    rBnIsTmaxCorrectedWithActualSpeed.Checked = _lc.LoadCaseIce.TmaxMethods == @"Use DFT directly - Qmax changes";
                    rBnIACSmethod.Checked = _lc.LoadCaseIce.TmaxMethods == @"Use excitation coefficient table - Qmax is constant";
                    rBnIACSmethodChangeSpeed.Checked = _lc.LoadCaseIce.TmaxMethods == @"Use excitation coefficient table - Qmax changes";
                    // The radio texts are set to the same strings the TmaxMethods getter returns,
                    // so the stored value round-trips through the radios.
                    rBnGLmethods.Text = @"Qmax is corrected according to propeller law (n^2)";
                    rBnConstantSpeed.Text = @"Use DFT directly - Qmax is constant";
                    rBnIsTmaxCorrectedWithActualSpeed.Text = @"Use DFT directly - Qmax changes";
                    rBnIACSmethod.Text = @"Use excitation coefficient table - Qmax is constant";
                    rBnIACSmethodChangeSpeed.Text = @"Use excitation coefficient table - Qmax changes";
                }
            }

            // These three calls run on every pass, not only the first, so information text,
            // enabled states and summary track the current choice.
            ShowInformation();
            EnableDisableUi();
            ChangeIceExcitationButtonText();
        }

        /// <summary>
        /// Ice calculation is decided by the title: always true for the ice time-domain title, and
        /// true for the combined title only when the ice radio is checked. Any other title gives
        /// false.
        /// </summary>
        public bool IsIceClassCalculation => (Text.Trim() == EnumHelper.Description(TransientTorqueTitleEnum.IceTorqueTimeDomain)) ||
                                              (Text.Trim() == EnumHelper.Description(TransientTorqueTitleEnum.IceExcitationAndShortCircuitSimulation) && rBnIceClassCalculation.Checked);

        public bool IsIceClassTimeDomainCalculation => IsIceClassCalculation && cmbAnalysisMethod.Text == @"Time domain";

        /// <summary>
        /// Short circuit is always true under the external-torque title and depends on the radio
        /// under the combined title. Other titles give false.
        /// </summary>
        public bool IsShortCircuitSimulation => (Text.Trim() == EnumHelper.Description(TransientTorqueTitleEnum.IceExcitationAndShortCircuitSimulation) && rBnShortCircuitSimulation.Checked) ||
                                                Text.Trim() == EnumHelper.Description(TransientTorqueTitleEnum.ExternalTorqueExcitation);

        /// <summary>
        /// Besides returning the selected index, the getter writes "Case 1" to "Case 4" into the
        /// load case. Index 0 or −1 leaves the previously stored pattern text unchanged.
        /// </summary>
        public int IceExcitationPattern
        {
            get
            {
                if (cmbIceExcitationPattern.SelectedIndex == 1)
                {
                    _lc.LoadCaseIce.IceCommonDataLC.IceExcitationPattern = @"Case 1";
                }
                else if (cmbIceExcitationPattern.SelectedIndex == 2)
                {
                    _lc.LoadCaseIce.IceCommonDataLC.IceExcitationPattern = @"Case 2";
                }
                else if (cmbIceExcitationPattern.SelectedIndex == 3)
                {
                    _lc.LoadCaseIce.IceCommonDataLC.IceExcitationPattern = @"Case 3";
                }
                else if (cmbIceExcitationPattern.SelectedIndex == 4)
                {
                    _lc.LoadCaseIce.IceCommonDataLC.IceExcitationPattern = @"Case 4";
                }
                return cmbIceExcitationPattern.SelectedIndex;
            }
        }

        public double Cq => numCq.Value;

        public Angle Alphai => numAlphai.Value * Angle.Degree;

        /// <summary>
        /// Radios are checked in a fixed order, and the first checked one wins. With none checked,
        /// the result is the excitation-table, constant-Qmax text.
        /// </summary>
        public string TmaxMethods
        {
            get
            {
                string result = "Use excitation coefficient table - Qmax is constant";
                if (rBnGLmethods.Checked)
                {
                    result = "Qmax is corrected according to propeller law (n^2)";
                }
                else if (rBnConstantSpeed.Checked)
                {
                    result = "Use DFT directly - Qmax is constant";
                }
                else if (rBnIsTmaxCorrectedWithActualSpeed.Checked)
                {
                    result = "Use DFT directly - Qmax changes";
                }
                else if (rBnIACSmethod.Checked)
                {
                    result = "Use excitation coefficient table - Qmax is constant";
                }
                else if (rBnIACSmethodChangeSpeed.Checked)
                {
                    result = "Use excitation coefficient table - Qmax changes";
                }
                return result;
            }
        }
       
        public double Cq0 => numCq0.Value;

        public double Cq1 => numCq1.Value;

        public double Cq2 => numCq2.Value;

        public Angle Alphai1 => numAlpha1.Value * Angle.Degree;

        public Angle Alphai2 => numAlpha2.Value * Angle.Degree;

        public string DampingMethod => cmbDampingMethod.Text;

        /// <summary>
        /// Formatting with F0 rounds before converting, so an entered 2.6 becomes mode 3.
        /// </summary>
        public int CriticalModeNumber => Convert.ToInt32(txtCriticalModeNumber.Value.ToString("F0"));

        public double DominatingOrder => txtDominatingOrder.Value;

        public double TimeStep => txtTimeStep.Value;

        public double IceExcitationPhaseAngle => txtExcitPhaseAngle.Value;

        public bool IsFilterSpeed => chkFilterSpeed.Checked;

        public string IceCalculationAnalysisMethod => cmbAnalysisMethod.Text;

        /// <summary>
        /// Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4. These boxes show
        /// zero decimals, so input is usually whole anyway.
        /// </summary>
        public int RevBeforeIceImpact => Convert.ToInt32(txtRevBeforeIceImpact.Value);

        public double PhaseAngleShortCircuit => txtPhaseAngleShortCircuit.Value;

        public int RevBeforeShortCircuit => Convert.ToInt32(txtRevBeforeShortCircuit.Value);

        public int TotalPropellerRev => Convert.ToInt32(txtTotalPropellerRev.Value);

        public bool IsFindWorstExciAngle => chkFindWorstExcitationPhaseAngle.Checked;

        public bool IsRunSimulationForSpeedRange => chkRunSimulationForSpeedRange.Checked;

        public bool IsConsiderBarredSpeedRange => chkConsiderBarredSpeedRange.Checked;

        /// <summary>
        /// The step is rounded to a whole number before being returned as a double. A typed 7.4
        /// becomes 7.0, even though the box accepts two decimals.
        /// </summary>
        public double PhaseAngleStep => Convert.ToInt32(txtPhaseAngleStep.Value);

        public double PropellerFreeWaterRpm => txtFreeWaterRunningRpm.Value;

        public double MinPropellerRpm => txtMinPropellerRpm.Value;

        public double MaxPropellerRpm => txtMaxPropellerRpm.Value;

        public double LowerBoundaryRpm => txtLowerBoundary.Value;

        public double UpperBoundaryRpm => txtUpperBoundary.Value;


        public double PropellerRpmStep => txtRpmStep.Value;

        public bool NeglectEngineExitation => chkNeglectEngineExcitation.Checked;
        
        /// <summary>
        /// EnableDisableUi runs first, then ChangeCqAlpha resets every coefficient to the new
        /// pattern's defaults. ShowInformation follows, so the case 3 text uses the reset alpha.
        /// </summary>
        private void cmbIceExcitationPattern_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableUi();
            ChangeCqAlpha();
            ShowInformation();
            ChangeIceExcitationButtonText();
        }

        /// <summary>
        /// Index 1 is the time-domain tab and index 2 the frequency-domain tab, which assumes all
        /// three tabs are present in designer order. tabControl1_Selecting rejects the switch if
        /// the target page is disabled.
        /// </summary>
        private void SwitchTabPage()
        {
            if (cmbAnalysisMethod.Text == @"Time domain")
            {
                tabControl1.SelectedIndex = 1;
            }
            else
            {
                tabControl1.SelectedIndex = 2;
            }
        }

        /// <summary>
        /// Builds the summary text. Example: frequency domain with pattern 3 and ready propeller
        /// data gives "FD: Case 3". A short-circuit generator with the short-circuit radio checked
        /// gives "Short circuit" instead.
        /// </summary>
        private void ChangeIceExcitationButtonText()
        {
            IceExcitationCase = cmbAnalysisMethod.Text == @"Time domain" ? @"TD: " : @"FD: ";

            if (_hasPropeller)
            {
                var generator = _listGenerator.FirstOrDefault() as Generator;
                // "Engaged" is checked across all elements, but the short-circuit flag only on the
                // first, which must also be a Generator.
                if (_hasGenerator && generator != null && generator.ShortCircuitSimulation && rBnShortCircuitSimulation.Checked)
                {
                    IceExcitationCase = @"Short circuit";
                }
                else if (_isPropellerDataReady)
                {
                    if (cmbIceExcitationPattern.SelectedIndex <= 0)
                    {
                        IceExcitationCase += @"No ice";
                    }
                    else if (cmbIceExcitationPattern.SelectedIndex == 1)
                    {
                        IceExcitationCase += @"Case 1";
                    }
                    else if (cmbIceExcitationPattern.SelectedIndex == 2)
                    {
                        IceExcitationCase += @"Case 2";
                    }
                    else if (cmbIceExcitationPattern.SelectedIndex == 3)
                    {
                        IceExcitationCase += @"Case 3";
                    }
                    else if (cmbIceExcitationPattern.SelectedIndex == 4)
                    {
                        IceExcitationCase += @"Case 4";
                    }
                }
                else
                {
                    // Propeller data that is not ready always gives "No ice", whatever pattern is
                    // selected.
                    IceExcitationCase += @"No ice";
                }
            }
            else
            {
                // With no propeller the prefix alone is kept, unless the first element is a
                // short-circuit generator.
                var generator = _listGenerator.FirstOrDefault() as Generator;

                if (generator != null && generator.ShortCircuitSimulation)
                {
                    IceExcitationCase = @"Short circuit";
                }
            }
        }

        /// <summary>
        /// Applies every enable rule in one place. Pattern "No Case" disables all ice inputs and
        /// returns early. Otherwise the coefficient-table fields and time-domain dependencies
        /// follow the current check boxes and method.
        /// </summary>
        private void EnableDisableUi()
        {
            if (cmbIceExcitationPattern.SelectedIndex == 0) // No ICE
            {
                numAlphai.Enabled = false;
                numCq.Enabled = false;
                rBnIACSmethodChangeSpeed.Enabled = rBnIACSmethod.Enabled = false;
                rBnGLmethods.Enabled = false;
                rBnConstantSpeed.Enabled = false;
                rBnIsTmaxCorrectedWithActualSpeed.Enabled = false;
                bool enable = false;
                numAlpha1.Enabled = numAlpha2.Enabled = enable;
                numCq0.Enabled = numCq1.Enabled = numCq2.Enabled = enable;
                // With no ice case, the time-domain panel stays usable only for a short-circuit
                // run.
                PanelTimeDomain.Enabled = rBnShortCircuitSimulation.Checked;
                return;
            }
            else
            {
                numAlphai.Enabled = true;
                numCq.Enabled = true;
                PanelTimeDomain.Enabled = true;
                panelSteadyState.Enabled = true;
                rBnIACSmethodChangeSpeed.Enabled = rBnIACSmethod.Enabled = true;
                rBnGLmethods.Enabled = true;
                rBnConstantSpeed.Enabled = true;
                rBnIsTmaxCorrectedWithActualSpeed.Enabled = true;
                bool enable = true;
                numAlpha1.Enabled = numAlpha2.Enabled = enable;
                numCq0.Enabled = numCq1.Enabled = numCq2.Enabled = enable;

                // Cq_0 to Cq_2 and the two alphas are used only by the coefficient-table methods
                // in the frequency domain. In every other case they stay disabled.
                if (cmbAnalysisMethod.Text == @"Time domain" ||
                    (!rBnIACSmethod.Checked && !rBnIACSmethodChangeSpeed.Checked))
                {
                    enable = false;
                    numAlpha1.Enabled = numAlpha2.Enabled = enable;
                    numCq0.Enabled = numCq1.Enabled = numCq2.Enabled = enable;
                }

            }

            // This reads TvcDataModel.Current without a null check, so a current model must exist
            // whenever this line is reached.
            chkFindWorstExcitationPhaseAngle.Enabled = TvcDataModel.Current.Data.Diesels.Count != 0;
            txtPhaseAngleStep.Enabled = chkFindWorstExcitationPhaseAngle.Checked;
            // A fixed phase angle is editable only when no search is requested and the model has
            // diesel engines.
            txtExcitPhaseAngle.Enabled = !chkFindWorstExcitationPhaseAngle.Checked && TvcDataModel.Current.Data.Diesels.Count != 0;
            txtMinPropellerRpm.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtMaxPropellerRpm.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtRpmStep.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtUpperBoundary.Enabled = chkConsiderBarredSpeedRange.Checked && chkRunSimulationForSpeedRange.Checked;
            txtLowerBoundary.Enabled = chkConsiderBarredSpeedRange.Checked && chkRunSimulationForSpeedRange.Checked;
            // In ice mode a speed sweep replaces the single free-water speed. In short-circuit
            // mode the initial speed is always editable.
            txtFreeWaterRunningRpm.Enabled = IsIceClassCalculation ? !chkRunSimulationForSpeedRange.Checked : true;
            chkConsiderBarredSpeedRange.Enabled = chkRunSimulationForSpeedRange.Checked;
            // The time-domain tab stays enabled for short circuit even when "Frequency domain" is
            // selected in the combo.
            tabTimeDomain.Enabled = cmbAnalysisMethod.Text != @"Frequency domain" || rBnShortCircuitSimulation.Checked;
            tabSteadyState.Enabled = cmbAnalysisMethod.Text != @"Time domain";
        }

        /// <summary>
        /// Index −1 matches no branch and leaves the previous text.
        /// </summary>
        private void ShowInformation()
        {
            if (cmbIceExcitationPattern.SelectedIndex == 0)
            {
                lblInformationText.Text = @"No Case: No ice block";
            }
            else if (cmbIceExcitationPattern.SelectedIndex == 1)
            {
                lblInformationText.Text = @"Case1: Single ice block";
            }
            else if (cmbIceExcitationPattern.SelectedIndex == 2)
            {
                lblInformationText.Text = @"Case2: Single ice block";
            }
            else if (cmbIceExcitationPattern.SelectedIndex == 3)
            {
                string s1 = numAlphai.Value.ToString("F1");
                // Example: an alpha of 45 shows "Case3: Two ice blocks with 45.0" and "degree
                // phase shift in rotation angle" on the next line.
                lblInformationText.Text = @"Case3: Two ice blocks with " + s1 + "\ndegree phase shift in rotation angle";
            }
            else if (cmbIceExcitationPattern.SelectedIndex == 4)
            {
                lblInformationText.Text = @"Case4: Single ice block";
            }
        }

        /// <summary>
        /// Reading IceExcitationPattern here stores the pattern text before the defaults are read.
        /// Every coefficient box, user-edited or not, is then overwritten with a default.
        /// </summary>
        private void ChangeCqAlpha()
        {
            _lc.LoadCaseIce.IceExcitationPatternIndex = IceExcitationPattern;
            numCq.Value = _lc.LoadCaseIce.IceCommonDataLC.CqDefault;
            numAlphai.Value = _lc.LoadCaseIce.IceCommonDataLC.AlphaiDefault;
            numCq0.Value = _lc.LoadCaseIce.IceCommonDataLC.Cq0Default;
            numCq1.Value = _lc.LoadCaseIce.IceCommonDataLC.Cq1Default;
            numCq2.Value = _lc.LoadCaseIce.IceCommonDataLC.Cq2Default;
            numAlpha1.Value = _lc.LoadCaseIce.IceCommonDataLC.Alpha1Default;
            numAlpha2.Value = _lc.LoadCaseIce.IceCommonDataLC.Alpha2Default;
            numE0.Value = _lc.LoadCaseIce.IceCommonDataLC.E0Default;
        }

        /// <summary>
        /// Keeps the case 3 information text in step with the edited alpha.
        /// </summary>
        private void numAlphai_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
        {
            ShowInformation();
        }

        /// <summary>
        /// Checking or unchecking a table method changes whether the coefficient boxes are enabled.
        /// </summary>
        private void rBnIACSmethod_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableUi();
        }

        private void rBnIACSmethodChangeSpeed_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableUi();
        }

        private void cmbDampingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdjustDampingModeUi();
        }

        /// <summary>
        /// Any text other than "Dominating order", including empty, shows the critical-mode
        /// controls. The mode box and the order box share one position, so exactly one of them is
        /// visible.
        /// </summary>
        private void AdjustDampingModeUi()
        {
            if (cmbDampingMethod.Text == @"Dominating order")
            {
                lblOrderOrMode.Text = @"Dominating order:";
                txtCriticalModeNumber.Visible = false;
                lblCriticalModeFrequency.Visible = false;
                lblUnitOfFrequency.Visible = false;
                txtDominatingOrder.Visible = true;
            }
            else
            {
                lblOrderOrMode.Text = @"Critical mode number:";
                txtCriticalModeNumber.Visible = true;
                lblCriticalModeFrequency.Visible = true;
                lblUnitOfFrequency.Visible = true;
                txtDominatingOrder.Visible = false;
            }
        }

        private void cmbAnalysisMethod_SelectedIndexChanged( object sender, EventArgs eventArgs )
        {
            // The tab states are set first, so SwitchTabPage, which runs last, targets an
            // already-enabled page. AdjustUiForAnalysisMethod in between calls EnableDisableUi,
            // which may refine these states.
            tabTimeDomain.Enabled = cmbAnalysisMethod.Text == @"Time domain";
            tabSteadyState.Enabled = cmbAnalysisMethod.Text != @"Time domain";
            AdjustUiForAnalysisMethod();
            SwitchTabPage();
        }

        /// <summary>
        /// The combo is passed as sender. RedrawTabPages casts it to TabControl, the cast gives
        /// null, and only the transform reset runs.
        /// </summary>
        private void cmbAnalysisMethod_DrawItem(object sender, DrawItemEventArgs e)
        {
            RedrawTabPages(sender, e);
        }

        /// <summary>
        /// The search step and the fixed angle are mutually exclusive. The diesel-count rule from
        /// EnableDisableUi is applied again the next time that method runs.
        /// </summary>
        private void chkFindWorstExcitationPhaseAngle_CheckedChanged(object sender, EventArgs e)
        {
            txtPhaseAngleStep.Enabled = chkFindWorstExcitationPhaseAngle.Checked;
            txtExcitPhaseAngle.Enabled = !chkFindWorstExcitationPhaseAngle.Checked;
        }

        /// <summary>
        /// Turning the sweep on enables the range and step boxes and disables the single free-water
        /// speed. The barred-range boxes require both check boxes to be checked.
        /// </summary>
        private void chkRunSimulationForSpeedRange_CheckedChanged(object sender, EventArgs e)
        {
            txtMinPropellerRpm.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtMaxPropellerRpm.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtRpmStep.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtFreeWaterRunningRpm.Enabled = !chkRunSimulationForSpeedRange.Checked;
            chkConsiderBarredSpeedRange.Enabled = chkRunSimulationForSpeedRange.Checked;
            txtUpperBoundary.Enabled = chkRunSimulationForSpeedRange.Checked && chkConsiderBarredSpeedRange.Checked;
            txtLowerBoundary.Enabled = chkRunSimulationForSpeedRange.Checked && chkConsiderBarredSpeedRange.Checked;
        }

        /// <summary>
        /// Only the two boundary boxes change. The check box itself can only be used while the
        /// sweep is on, because of the rule above.
        /// </summary>
        private void chkConsiderBarredSpeedRange_CheckedChanged(object sender, EventArgs e)
        {
            txtUpperBoundary.Enabled = chkConsiderBarredSpeedRange.Checked;
            txtLowerBoundary.Enabled = chkConsiderBarredSpeedRange.Checked;
        }

        /// <summary>
        /// Any disabled page is refused, so the user cannot open a tab whose analysis is not
        /// active.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage.Enabled)
            {
                return;
            }

            e.Cancel = true;
        }

        /// <summary>
        /// Despite its name, this is wired to SelectedIndexChanged. It invalidates a page-sized
        /// rectangle at the control's origin, which covers the header strip, so the owner-drawn
        /// headers repaint with their current enabled state.
        /// </summary>
        private void tabControl1_EnabledChanged(object sender, EventArgs e)
        {
           tabControl1.Invalidate(tabSteadyState.ClientRectangle);
        }

        private void tabControl1_DrawItem(object sender,DrawItemEventArgs e)
        {
            RedrawTabPages(sender,e);
        }

        /// <summary>
        /// Paints one tab header because the tab control uses owner draw. Disabled pages get the
        /// gray system text colour, and the title is centred in the header rectangle.
        /// </summary>
        private void RedrawTabPages( object sender, DrawItemEventArgs e )
        {
            var tabControl = sender as TabControl;

            if (tabControl != null)
            {
                // e.Index refers to the current TabPages collection, which already reflects any
                // tabs that were added or removed.
                var tabPage = tabControl.TabPages[e.Index];
                var tabBounds = tabControl.GetTabRect(e.Index);
                // Text
                using (var textbrush = new SolidBrush(tabPage.ForeColor))
                {
                    // Background
                    using (var backbrush = new SolidBrush(tabPage.BackColor))
                    {
                        if (( tabPage.Enabled == false ))
                            textbrush.Color = SystemColors.GrayText;

                        e.Graphics.FillRectangle(backbrush, tabBounds);

                        using (var sf = new StringFormat())
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Center;
                            e.Graphics.DrawString(tabPage.Text, e.Font, textbrush, tabBounds, sf);                           
                        }
                    }
                }
            }
            e.Graphics.ResetTransform();
        }

        private void txtCriticalModeNumber_ValueChanged( object sender, TextBoxNumeric.ValueChangedEventArgs e )
        {
            // Clamps the mode number. A negative entry becomes 1, and an entry above the inertia
            // count minus one is cut to that limit. Example: with 5 inertias the maximum is 4, so
            // entering 7 shows 4.
            if( txtCriticalModeNumber.Value < 0.0)
                txtCriticalModeNumber.Value = 1.0;
            else if(txtCriticalModeNumber.Value > TvcDataModel.Current.GetElements<Inertia>().Count - 1)
                txtCriticalModeNumber.Value = TvcDataModel.Current.GetElements<Inertia>().Count - 1;
            // The frequency label updates only when VibrationModes holds more entries than the
            // mode number. Otherwise the old frequency stays shown.
            if (_lc?.TvcTransientDataLc != null && 
                _lc.TvcTransientDataLc.VibrationModes?.Count > CriticalModeNumber)
            {
                lblCriticalModeFrequency.Text = _lc.TvcTransientDataLc.VibrationModes[CriticalModeNumber].ToString("F2");
            }
        }

        /// <summary>
        /// Switching the radios raises this and the ice-class handler, and each rebuilds from the
        /// current states of both radios. The tabs are reshaped afterwards, because the two modes
        /// offer different pages.
        /// </summary>
        private void rBnShortCircuitSimulation_CheckedChanged(object sender, EventArgs e)
        {
            RefreshComnonDataPanel();
            RefreshTimeDomainPanel(rBnIceClassCalculation.Checked);
            AdjustUiForAnalysisMethod();
            if (rBnShortCircuitSimulation.Checked)
            {
                if (!tabControl1.Controls.Contains(tabTimeDomain))
                {
                    tabControl1.Controls.Add(tabTimeDomain);
                }

                if (tabControl1.Controls.Contains(tabSteadyState))
                {
                    tabControl1.Controls.Remove(tabSteadyState);
                }
                tabTimeDomain.Enabled = true;
                // After dropping the frequency tab, index 1 is the time-domain page, which was
                // enabled just above.
                tabControl1.SelectedIndex = 1;
            }

            // Every switch resets the free-water or initial speed to the default for the chosen
            // mode, so any value the user typed there is replaced.
            UpdateDefaultInitialRunningSpeed();
        }

        private void rBnIceClassCalculation_CheckedChanged(object sender, EventArgs e)
        {
            RefreshComnonDataPanel();
            RefreshTimeDomainPanel(rBnIceClassCalculation.Checked);
            AdjustUiForAnalysisMethod();
            // For an ice class, ice excitation
            // Steady and Steady State
            if (rBnIceClassCalculation.Checked)
            {
                // Both analysis tabs come back only for a complete ice class setting. Otherwise
                // both are removed and the common tab shows the warning.
                if (Utility.IsIceClass(_propeller) && Utility.IsValidIceClassSetting(_propeller))
                {
                    if (!tabControl1.Controls.Contains(tabTimeDomain))
                    {
                        tabControl1.Controls.Add(tabTimeDomain);
                    }

                    if (!tabControl1.Controls.Contains(tabSteadyState))
                    {
                        tabControl1.Controls.Add(tabSteadyState);
                    }
                }
                else
                {
                    if (tabControl1.Controls.Contains(tabTimeDomain))
                    {
                        tabControl1.Controls.Remove(tabTimeDomain);
                    }

                    if (tabControl1.Controls.Contains(tabSteadyState))
                    {
                        tabControl1.Controls.Remove(tabSteadyState);
                    }
                }
            }

            UpdateDefaultInitialRunningSpeed();
        }

        /// <summary>
        /// The default speed comes from the current model and depends on whether the ice-class
        /// radio is checked.
        /// </summary>
        private void UpdateDefaultInitialRunningSpeed()
        {
            txtFreeWaterRunningRpm.Value = TransientUtility.GetDefaultInitialRunningSpeed(TvcDataModel.Current, rBnIceClassCalculation.Checked);
        }
    }
}
