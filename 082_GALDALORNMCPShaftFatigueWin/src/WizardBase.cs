/*
 * Drives a multi-step input wizard for a shaft fatigue load case, keeping an ordered list of
 * WizardStep pages and a current index for each family of calculation methods. The method string
 * set by SetCalculationMethod selects which list and index GetWizardSteps, GetIndex and SetIndex
 * use, so every navigation path reads it first. GoToStep puts a page into panelStep, which fires
 * panelStep_ControlAdded to call the step's OnLoad, and UpdateUI then refreshes the header,
 * buttons and field visibility. Next validates the current step before moving. Calculate runs the
 * solver on the bound LoadCase, reports errors and warnings, then raises UpdateChart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using GALDALOR.NMCP.WorkflowManager.BL;



namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class WizardBase : UserControl

    {
        #region private members


        /// <summary>
        /// There is one step list per method family, and the wizard walks each list in the order
        /// its steps were added.
        /// </summary>
        private readonly List<WizardStep> _listStepSimple = new List<WizardStep>();
        private readonly List<WizardStep> _listStepDetailed = new List<WizardStep>();
        private readonly List<WizardStep> _listStep__IACS_UR_M33 = new List<WizardStep>();
        /// <summary>
        /// Each family keeps its own index, so switching the calculation method and back returns to
        /// the page last shown for that family; GotoFirstStep resets all three to 0.
        /// </summary>
        private int _currentIndexSimple;
        private int _currentIndexDetailed;
        private int _currentIndex_IACS_UR_M33;
        /// <summary>
        /// Callers can read this through CalculationMethod, and only SetCalculationMethod writes
        /// it.
        /// </summary>
        private string _calculationMethod;
        #endregion

        #region constructor and destructor
        public WizardBase()
        {
            InitializeComponent();
            // Header colours come from GlobalStyles after InitializeComponent, overriding the
            // designer's ActiveCaptionText back colour.
            headerLabel.BackColor = GlobalStyles.HeaderBackColor;
            headerLabel.ForeColor = GlobalStyles.HeaderForeColor;
        }
        #endregion



        #region public members

        /// <summary>
        /// These tab controls belong to the surrounding window; ShowErrorDialogue changes their
        /// selected pages to send the user to the tab that holds the missing common input, so they
        /// must be set before such a dialogue is shown.
        /// </summary>
        public TabControl TopMainUI { get; set; }
        public TabControl TabCtrlIcedata { get; set; }
        public TabControl TabCtrlCommonData { get; set; }

        public event EventHandler UpdateChart;
        public event EventHandler CalculationMethodChanged;

        /// <summary>
        /// When false, Calculate skips the ice-class extension and shows a licence notice instead.
        /// </summary>
        public bool HasShaftFatigueIceLicence { get; set; }

        /// <summary>
        /// Its Current item is cast to LoadCase by UpdateUI and btnCalculate_Click, so it must be
        /// bound to LoadCase objects before those run.
        /// </summary>
        public BindingSource DataModelBindingSource { get; set; }
        #endregion

        #region properties

        public string ShaftType { get; set; }

        public string CalculationMethod
        {
            get
            {
                return _calculationMethod;
            }


        }



        /// <summary>
        /// Stores the method string; with notifyChange true it also raises
        /// CalculationMethodChanged, while false sets the value without any event.
        /// </summary>
        public void SetCalculationMethod(string calculationMethod, bool notifyChange)
        {
            _calculationMethod = calculationMethod;
            if (notifyChange)
            {
                this.OnCalculationMethodChanged();
            }
        }
        #endregion



        #region Methods

        /// <summary>
        /// Adds a step to the simplified list; a step already present is ignored, so repeated calls
        /// keep one entry in its first position.
        /// </summary>
        public void AddStepSimple(WizardStep step)
        {
            if (!_listStepSimple.Contains(step))
            {
                _listStepSimple.Add(step);
            }
        }


        /// <summary>
        /// The same duplicate rule applies to the detailed list.
        /// </summary>
        public void AddStepDetailed(WizardStep step)
        {
            if (!_listStepDetailed.Contains(step))
            {
                _listStepDetailed.Add(step);
            }
        }


        /// <summary>
        /// Hands the load case to every step in the detailed and simplified lists, then shows the
        /// control; the WizardModel setter rebinds a step only when the case differs from the one
        /// it holds.
        /// </summary>
        public void ShowLoadCase(LoadCase currentCase)
        {
            foreach (var step in _listStepDetailed)
            {
                step.WizardModel = currentCase;
            }
            foreach (var step in _listStepSimple)
            {
                step.WizardModel = currentCase;
            }


            this.Visible = true;
        }

        /// <summary>
        /// Shows first step for current calculation case.
        /// </summary>
        public void GotoFirstStep()
        {
            // When the method string is null or matches no known family, this falls back to the
            // detailed list, so the first detailed page is shown in that case.
            var steps = this.GetWizardSteps() ?? _listStepDetailed;
            if (steps != null)
            {
                if (steps.Count > 0)
                {
                    // All three indices are reset here, not just the one for the active family.
                    _currentIndexDetailed = 0;
                    _currentIndexSimple = 0;
                    _currentIndex_IACS_UR_M33 = 0;

                    GoToStep(steps[0]);

                }
            }
        }


        /// <summary>
        /// SetCalculationMethod raises this when notification is requested.
        /// </summary>
        protected virtual void OnCalculationMethodChanged()
        {
            if (CalculationMethodChanged != null)
            {
                CalculationMethodChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Index and current step member and properties


        /// <summary>
        /// Maps the method string to its step list, and a null or unrecognised string returns null,
        /// which callers check. Both "Detailed" variants share one list, and the three simplified
        /// variants share another.
        /// </summary>
        private List<WizardStep> GetWizardSteps()
        {
            List<WizardStep> steps = null;
            if (this.CalculationMethod != null)
            {
                switch (this.CalculationMethod)
                {
                    case "Detailed with Ice Class":
                    case "Detailed":
                        steps = _listStepDetailed;
                        break;
                    case "Simplified, MELVENIX, ordinary steel":
                    case "Simplified, MELVENIX, stainless steel":
                    case "Simplified, MELVENIX/IACS M68":
                        steps = _listStepSimple;
                        break;
                    case "IACS UR M33":
                        steps = _listStep__IACS_UR_M33;
                        break;
                }
            }

            return steps;
        }

        /// <summary>
        /// Returns the index for the active family, or 0 when the method is null or unrecognised,
        /// because a switch on a null string matches no case.
        /// </summary>
        private int GetIndex()
        {
            int index = 0;

            switch (this.CalculationMethod)
            {
                case "Detailed with Ice Class":
                case "Detailed":
                    index = _currentIndexDetailed;
                    break;
                case "Simplified, MELVENIX, ordinary steel":
                case "Simplified, MELVENIX, stainless steel":
                case "Simplified, MELVENIX/IACS M68":
                    index = _currentIndexSimple;
                    break;

                case "IACS UR M33":
                    index = _currentIndex_IACS_UR_M33;
                    break;
            }

            return index;
        }

        /// <summary>
        /// Stores the index for the active family; for an unrecognised method the value is dropped.
        /// </summary>
        private void SetIndex(int index)
        {
            switch (this.CalculationMethod)
            {
                case "Detailed with Ice Class":
                case "Detailed":
                    _currentIndexDetailed = index;
                    break;
                case "Simplified, MELVENIX, ordinary steel":
                case "Simplified, MELVENIX, stainless steel":
                case "Simplified, MELVENIX/IACS M68":
                    _currentIndexSimple = index;
                    break;

                case "IACS UR M33":
                    _currentIndex_IACS_UR_M33 = index;
                    break;
            }
        }

        /// <summary>
        /// Gets current step object.
        /// </summary>
        /// <returns></returns>
        public WizardStep GetCurrentStep()
        {
            // Returns null when there are no steps or the stored index is outside 0..Count-1, e.g.
            // index 3 with a list of 3 steps.
            WizardStep step = null;
            var index = this.GetIndex();
            var steps = this.GetWizardSteps();
            if (steps != null &&
            index >= 0 &&
            index <= steps.Count - 1)
            {
                step = steps[index];
            }
            return step;
        }


        /// <summary>
        /// GoToStep calls this after the step has been added to panelStep, so the step's OnLoad has
        /// already run.
        /// </summary>
        public void UpdateUI(WizardStep step)
        {
            if (step == null)
            {
                return;
            }

            var index = this.GetIndex();
            var steps = this.GetWizardSteps();
            // Previous is disabled only on the first page and Next only on the last; if no list
            // matches the method, Next keeps its previous enabled state.
            btnPrevious.Enabled = index != 0;
            headerLabel.Text = step.GetHead();

            if (steps != null)
            {
                btnNext.Enabled = index != steps.Count - 1;
            }

            // hide Kaice input   
            var stepDetialed = step as StepLoadDataDetialed;

            if (stepDetialed != null)
            {
                // The Kaice fields are hidden for the ice-class method. For plain "Detailed" they
                // are shown only when the current load case is not direct coupled, and otherwise
                // their visibility is left as it was.
                switch (this.CalculationMethod)
                {
                    case "Detailed with Ice Class":

                        stepDetialed.txtKaice.Visible = stepDetialed.lblKaice.Visible = false;
                        break;

                    case "Detailed":

                        if (!((LoadCase)this.DataModelBindingSource.Current).IsDirectCoupled)
                        {

                            stepDetialed.txtKaice.Visible = stepDetialed.lblKaice.Visible = true;
                        }

                        break;
                    default:
                        break;
                }

            }

            // hide Mex/ Lx input   
            var stepGeneral = step as StepGeneralDataDetailed;

            if (stepGeneral != null)
            {
                // Each time the page is shown, Mex is copied from the common ice-class data and Mx
                // is recalculated, before the Mx inputs are hidden by default.
                stepGeneral.txtMex.Value = stepGeneral.WizardModel.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft;
                stepGeneral.CalculateMx();
                stepGeneral.txtMx.Value = stepGeneral.WizardModel.IceBendingMomentOnNotch;
                stepGeneral.grbMx.Visible = stepGeneral.txtMex.Visible = stepGeneral.txtMx.Visible = stepGeneral.txtLx.Visible = stepGeneral.chkManualInputMx.Visible = stepGeneral.picIceBending.Visible = false;
                // The stern-tube checkbox appears only for a propeller shaft.
                stepGeneral.chkPropellerShaftInWaySternTubeBearing.Visible = stepGeneral.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft";

                // The Mx inputs reappear only for "Detailed with Ice Class" with a common ice
                // class and a propeller shaft, and in that case the stern-tube checkbox is hidden
                // instead.
                if (this.CalculationMethod == "Detailed with Ice Class")
                {

                    var iceClassDataShaft = stepGeneral.WizardModel.CommonData.IceClassDataShaft;
                    var shaftTypeDetailed = stepGeneral.WizardModel.CommonData.ShaftTypeDetailed;

                    if (iceClassDataShaft.IsCommonIceClass)
                    {
                       

                        if (shaftTypeDetailed == "Propeller shaft")
                        {
                            stepGeneral.chkPropellerShaftInWaySternTubeBearing.Visible = false;

                            stepGeneral.grbMx.Visible = stepGeneral.txtMex.Visible = stepGeneral.txtMx.Visible = stepGeneral.txtLx.Visible = stepGeneral.chkManualInputMx.Visible = stepGeneral.picIceBending.Visible = true;
                        }

                    }
                }
            }

        }


        #endregion


        #region Event handling

        /// <summary>
        /// Picks a dialogue prefix and title from the first known message found in the error text.
        /// The checks run in order and return on the first match, and when nothing matches the
        /// generic "Input is not completed" pair stays.
        /// </summary>
        private void GetWarningInformation(string errorMessage, out string errorPrefix, out string errorTitle)
        {
            errorPrefix = "Input is not completed:\n\n";
            errorTitle = "Information of Loss Input";
            // Missing main-data values point the user to the Main data page, and ShowErrorDialogue
            // compares this prefix text exactly to decide which tab to switch to.
            if (errorMessage.Contains("Nominal torque is zero \n") ||
                errorMessage.Contains("Ultimate tensile strength is zero \n") ||
                errorMessage.Contains("Yield strength(or 0.2% proof stress) is zero \n") ||
                errorMessage.Contains("Rated shaft power is zero \n") ||
                errorMessage.Contains("Shaft speed(rpm) at MCR is zero \n") ||
                errorMessage.Contains("Speed ratio is not set \n") ||
                errorMessage.Contains("The ice class notation is not specified  \n"))
            {
                errorPrefix = "Please provide input in the \'Main data\' page of \'Common input data\' tab before the sectional input is specified \n\n";
                errorTitle = "Common input data";
                return;
            }
            else if (errorMessage.Contains("Accumulated number of load cycles has not been set \n") ||
                     errorMessage.Contains("Application factor Ka is below 1.10, which may be not in compliance with RendaFen. Please check input value! \nHowever, it is still possible to perform the calculation with Ka < 1.10."))
            {
                errorPrefix = "The load data is not complete:\n\n";
                errorTitle = "Load data";
                return;
            }
            else if (errorMessage.Contains("Material type is not selected \n"))
            {
                errorPrefix = "The general data is not complete:\n\n";
                errorTitle = "General data";
                return;
            }
            else if (CalculationMethod == "Simplified, MELVENIX, ordinary steel" || CalculationMethod == "Simplified, MELVENIX, stainless steel" || CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                if (errorMessage.Contains("Shaft diameter is zero \n") || errorMessage.Contains("Stainless steel type is not selected \n"))
                {
                    errorPrefix = "The general data is not complete:\n\n";
                    errorTitle = "General data";
                    return;
                }
            }

            if (errorMessage.Contains("Shaft inner diameter is larger than out diameter \n"))
            {
                errorPrefix = "The shaft diameter is not correct:\n\n";
                errorTitle = "General data";
                return;
            }
            else if (CalculationMethod == "Detailed with Ice Class")
            {
                // Because this branch is tested first, a message containing "Number of load cycles
                // is zero" always gets the Design torque prefix, never the Blade failure load one.
                if (errorMessage.Contains("Nominal torque at bollard condition is zero \n") ||
                    errorMessage.Contains("Ice peak torque is not specified \n") ||
                    errorMessage.Contains("Number of load cycles is zero \n"))
                {
                    errorPrefix = "Please provide input in the \'Design torque\' page of \'Ice class data\' tab before the sectional input is spec ified \n\n";
                    errorTitle = "Common input data";
                    return;
                }
                else if (errorMessage.Contains("Ice bending moment on the propeller shaft Mex is not specified \n") ||
                        errorMessage.Contains("Length between the 2 aftmost bearings L1 is zero \n") ||
                        errorMessage.Contains("Length between the 2nd and 3rd bearings L2 is zero \n") ||
                        errorMessage.Contains("Number of load cycles is zero \n"))
                {
                    errorPrefix = "Please provide input in the \'Blade failure load\' page of \'Ice class data\' tab before the sectional input is spec ified \n\n";
                    errorTitle = "Common input data";
                    return;
                }
                else if (errorMessage.Contains("Ice bending moment Mx is not specified \n"))
                {
                    errorPrefix = "The general data is not complete:\n\n";
                    errorTitle = "General data";
                    return;

                }
            }
        }
        /// <summary>
        /// Does nothing when there are no steps or the last page is shown. A failing IsValidated
        /// blocks the move and shows the errors, while warnings are shown but do not block.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            int index = this.GetIndex();
            var steps = this.GetWizardSteps();

            if (steps == null || steps.Count == 0 || index == (steps.Count - 1))
            {
                return;
            }

            var currentStep = steps[index];
            if (!currentStep.IsValidated())
            {
                var errorSb = new StringBuilder();
                foreach (var eMg in currentStep.WizardModel.ListErrorMessage)
                {
                    errorSb.Append(eMg);
                }
                // Ice-class warnings are appended only when there are no errors, so errors take
                // precedence in the dialogue.
                if (currentStep.WizardModel.ListErrorMessage.Count <= 0)
                {
                    foreach (var icWarnMessage in currentStep.WizardModel.lstIceClassWarning)
                    {
                        errorSb.Append(icWarnMessage);
                    }
                }

                var error = errorSb.ToString();
                this.ShowErrorDialogue(error);
                return;
            }

            // Warnings appear only when the model's ShowWarningMessage flag is set.
            if (currentStep.WizardModel.ListWarningMessage.Count > 0 && currentStep.WizardModel.ShowWarningMessage)
            {
                var warningSb = new StringBuilder();
                foreach (var eMg in currentStep.WizardModel.ListWarningMessage)
                {
                    warningSb.Append(eMg);
                }
                this.ShowErrorDialogue(warningSb.ToString());
            }

            WizardStep nextStep = null;
            // Moves forward past skipped steps: from index 1, with step 2 skipped and step 3 not,
            // the index becomes 3 and step 3 is shown.
            while (index >= 0)
            {
                index++;
                nextStep = steps[index];

                if (!nextStep.IsSkipped())
                {
                    break;
                }
            }

            if (nextStep != null)
            {
                this.SetIndex(index);
                GoToStep(nextStep);
            }


        }


        /// <summary>
        /// Empty text shows nothing. After the dialogue, the prefix chosen by GetWarningInformation
        /// decides which pages of TopMainUI, TabCtrlCommonData and TabCtrlIcedata are selected, so
        /// these prefixes must stay identical to the strings set there.
        /// </summary>
        private void ShowErrorDialogue(string error)
        {
            if (error != string.Empty)
            {
                string errorPrefix;
                string errorTitle;
                this.GetWarningInformation(error, out errorPrefix, out errorTitle);
                MessageBox.Show(errorPrefix + error,
                    errorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                if (errorPrefix == "Please provide input in the \'Main data\' page of \'Common input data\' tab before the sectional input is specified \n\n")
                {
                    TopMainUI.SelectedIndex = 0;
                    TopMainUI.TabPages[0].TabIndex = 0;
                    TopMainUI.Focus();
                }
                else if (errorPrefix == "Please provide input in the \'Design torque\' page of \'Ice class data\' tab before the sectional input is spec ified \n\n")
                {
                    // Design torque and Blade failure load both open the second common-data page;
                    // they differ only in the ice-data page they select, 0 or 1.
                    TopMainUI.SelectedIndex = 0;
                    TopMainUI.TabPages[0].TabIndex = 1;
                    TabCtrlCommonData.SelectedIndex = 1;
                    TabCtrlIcedata.SelectedIndex = 0;
                    TabCtrlIcedata.Focus();
                }
                else if (errorPrefix == "Please provide input in the \'Blade failure load\' page of \'Ice class data\' tab before the sectional input is spec ified \n\n")
                {
                    TopMainUI.SelectedIndex = 0;
                    TopMainUI.TabPages[0].TabIndex = 1;
                    TabCtrlCommonData.SelectedIndex = 1;
                    TabCtrlIcedata.SelectedIndex = 1;
                    TabCtrlIcedata.Focus();
                }

            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            int index = this.GetIndex();
            var steps = this.GetWizardSteps();

            // Nothing happens on the first page; otherwise this walks backward past skipped steps,
            // mirroring btnNext_Click, and stores the new index.
            if (index == 0)
            {
                return;
            }

            WizardStep prevStep = null;
            while (index >= 0)
            {
                index--;
                prevStep = steps[index];

                if (!prevStep.IsSkipped())
                {
                    break;
                }
            }

            if (prevStep != null)
            {
                this.SetIndex(index);
                this.GoToStep(prevStep);
            }

        }

        /// <summary>
        /// When the control loads, this shows the first step of the current method's list without
        /// resetting the stored indices.
        /// </summary>
        private void WizardBase_Load(object sender, EventArgs e)
        {
            var steps = this.GetWizardSteps();

            if (steps != null && steps.Count > 0)
            {
                var firstStep = steps[0];
                GoToStep(firstStep);
            }
        }

        /// <summary>
        /// This fires when GoToStep adds a page to panelStep, so each step's OnLoad runs every time
        /// the step is shown, before UpdateUI.
        /// </summary>
        private void panelStep_ControlAdded(object sender, ControlEventArgs e)
        {

            var newStep = e.Control as WizardStep;

            if (newStep != null)
            {
                newStep.OnLoad();
            }
        }

        private void btnCalculate_Click(object sender, EventArgs e)
        {
            // The load case calculated here is the binding source's current item, not a step's own
            // model.
            var loadCase = (LoadCase)this.DataModelBindingSource.Current;
            if (loadCase.CalculationMethod == "Simplified, MELVENIX, ordinary steel" || loadCase.CalculationMethod == "Simplified, MELVENIX, stainless steel" || loadCase.CalculationMethod == "Simplified, MELVENIX/IACS M68")
            {
                // Only the simplified methods validate a step first, the general-data page; the
                // other methods go straight to the solver.
                var generalDataSimplifiedStep =
                    this.GetWizardSteps().FirstOrDefault(s => s is StepGeneralDataSimplified);
                if (generalDataSimplifiedStep != null &&
                    !generalDataSimplifiedStep.IsValidated())
                {
                    var errorSb = new StringBuilder();
                    foreach (var eMg in generalDataSimplifiedStep.WizardModel.ListErrorMessage)
                    {
                        errorSb.Append(eMg);
                    }

                    var error = errorSb.ToString();
                    this.ShowErrorDialogue(error);
                    return;
                }
            }

            // All three main solver routines run on every Calculate, whichever method is chosen.
            var calculateSolver = new CalculateSolver(loadCase);
            calculateSolver.CalculateDirectCoupled();
            calculateSolver.CalculateGearedCoupled();
            calculateSolver.CalculateSimplifiedMethod(true);

            // Ice class method requires the ice licence
            if (loadCase.CalculationMethod == "Detailed with Ice Class")
            {

                // Without the ice licence only main-class results are computed; the ice extension
                // runs only when the licence is present.
                if (!HasShaftFatigueIceLicence)
                {
                    MessageBox.Show("The current licence-level is not valid for ice-class calculations. Only main class results will be shown.",
                                    "Nauticus Machinery Licence Check",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);

                }
                else
                {
                    calculateSolver.CalculateIceExtension();
                }

            }

            // Errors and then warnings each get their own dialogue when their model flag is set,
            // and neither stops the chart update.
            if (loadCase.ShowErrorMessage)
            {
                var errorSb = new StringBuilder();
                foreach (var eMg in loadCase.ListErrorMessage)
                {
                    errorSb.Append(eMg);
                }

                var error = errorSb.ToString();
                this.ShowErrorDialogue(error);
            }

            if (loadCase.ShowWarningMessage)
            {
                var warningSb = new StringBuilder();
                foreach (var eMg in loadCase.ListWarningMessage)
                {
                    warningSb.Append(eMg);
                }

                var warning = warningSb.ToString();
                this.ShowErrorDialogue(warning);
            }


            UpdateChart(this, EventArgs.Empty);

            // When the detailed list holds exactly four steps, the fourth step's bindings are
            // reset so its bound controls reread the load case after calculation.
            if (this._listStepDetailed.Count == 4)
            {
                this._listStepDetailed[3].dataModelBindingSource.ResetBindings(false);
            }
        }

        #endregion

        /// <summary>
        /// Replaces whatever page panelStep holds with the given step, filling the panel. Adding
        /// the step triggers OnLoad through panelStep_ControlAdded, and UpdateUI then sets the
        /// header and buttons.
        /// </summary>
        private void GoToStep(WizardStep step)
        {
            step.Dock = DockStyle.Fill;
            panelStep.Controls.Clear();
            panelStep.Controls.Add(step);
            UpdateUI(step);
        }
    }
}
