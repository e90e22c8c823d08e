/*
 * Shows the operating mode's load cases in an editable grid and lets the user add, delete and edit
 * them, then accept with OK. The constructor inspects the model's diesel engines, propellers and
 * generators to decide which load case types the Type column offers and which button columns are
 * hidden. UpdateUI rebinds the grid to the mode's own load case list, and each rebind raises
 * DataBindingComplete, which recomputes firing status and ice text for every load case and writes
 * them into the button cells. Cell edits go through a snapshot taken at CellBeginEdit and are
 * committed to the controller at CellEndEdit, while button cells open the firing status, generator
 * set and ice excitation dialogs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using TimeDomain = GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;

#endregion  // Using Directives

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    public partial class LoadCaseResultWindow : Form
    {
        #region Fields

        /// <summary>
        /// Performs adds, deletes and edits and exposes the model that the firing status scan and
        /// the ice time-domain checks read.
        /// </summary>
        private LoadCaseController  _loadCaseController;
        /// <summary>
        /// Snapshot of the current load case taken when a cell edit begins; CellEndEdit hands it to
        /// the controller as the pre-edit state.
        /// </summary>
        private LoadCase            _cloneLoadCase;
        /// <summary>
        /// Ice column text used instead of a pattern description when the first propeller is not
        /// ice class or has zero or near-zero geometry.
        /// </summary>
        private const string        IceExcitation = "No ice excitation...";
        /// <summary>
        /// Fixed caption written into every generator set button cell after binding.
        /// </summary>
        private const string        GeneratorSet = "Generator set...";
        /// <summary>
        /// Operating mode whose LoadCaseList is edited in place; the grid binds straight to that
        /// list.
        /// </summary>
        private readonly OperatingMode _om;

        #endregion  // Fields

        #region Properties

        /// <summary>
        /// Set to true after an add, a confirmed delete or a committed cell edit; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool LoadcasesChanged { get; set; }

        #endregion  // Properties

        #region Constructors

        /// <summary>
        /// The Type combo always gets setting 0. Setting 1 needs a controllable-pitch propeller, at
        /// least one propeller without custom load and no pitch-ratio axis. Setting 3 needs an
        /// engaged diesel engine, an engaged generator and at least one generator without custom
        /// load, and setting 4 also needs no pitch-ratio axis. Since All is true on an empty list,
        /// a model with no propellers and no generators counts both as fully custom, so the Type
        /// column is hidden.
        /// </summary>
        public LoadCaseResultWindow(OperatingMode om, LoadCaseController loadCaseController, double maxSpeed)
        {
            // Builds the controls and columns, so the Type column and the grid exist before they
            // are filled and hidden below.
            InitializeComponent();

            // Drops any designer items so the list holds only the settings allowed for this model.
            Type.Items.Clear();
            Type.Items.Add(Utility.LoadCaseSettings[0]);

            IList<Element> listDieselEngines = TvcDataModel.Current.GetElements<DieselEngine>();
            IList<Element> listPropellers = TvcDataModel.Current.GetElements<Propeller>();
            IList<Element> listGenerator = TvcDataModel.Current.GetElements<Generator>();

            // Only engaged elements count for these flags; the custom-load checks below look at
            // all propellers and generators, engaged or not.
            bool hasDieselEngines = listDieselEngines.Any(t => t.Enagaged);
            bool hasControllablePitch = listPropellers.Select(t => t as Propeller).Any(propeller => Utility.IsControllablePitch(propeller));
            bool hasPropellers = listPropellers.Any(t => t.Enagaged);
            bool hasGenerators = listGenerator.Any(t => t.Enagaged);

            // All returns true for an empty list, so with no propellers this flag is true and
            // setting 1 is never offered.
            bool hasPropellerInOrderExcitation = listPropellers.Cast<Propeller>().All(t => t.IsCustomLoad);
            bool hasGeneratorInOrderExcitation = listGenerator.Cast<Generator>().All(t => t.IsCustomLoad);

            if (hasControllablePitch && !hasPropellerInOrderExcitation && !TvcDataModelHelper.IsUsePitchRatioForAxis(null))
            {
                Type.Items.Add(Utility.LoadCaseSettings[1]);
            }
            if (hasDieselEngines & hasGenerators && !hasGeneratorInOrderExcitation)
            {
                Type.Items.Add(Utility.LoadCaseSettings[3]);

                if (!TvcDataModelHelper.IsUsePitchRatioForAxis())
                {
                    Type.Items.Add(Utility.LoadCaseSettings[4]);
                }
            }

            // Styling is applied before columns are hidden and before any binding happens.
            CellStyles.FormatDialog(this, true, true);
            NMCPDataGridView.FormatDataGridView(dgvLoadCases, false, true, true);

            _om                             = om;
            _loadCaseController             = loadCaseController;
            if (!hasPropellers)
            {
                // Column 9 holds the ice excitation buttons, which only make sense with an engaged
                // propeller.
                dgvLoadCases.Columns[9].Visible = false;
            }

            // When generator set data can't be used, column 8 is hidden and every load case of
            // type setting 4 is changed to setting 0 in the model itself, so the grid never shows
            // a type that is no longer offered.
            if (!hasGenerators || hasGeneratorInOrderExcitation || TvcDataModelHelper.IsUsePitchRatioForAxis(_om))
            {
                dgvLoadCases.Columns[8].Visible = false;

                foreach (var lc in _om.LoadCaseList)
                {
                    if (lc.Type == Utility.LoadCaseSettings[4])
                    {
                        lc.Type = Utility.LoadCaseSettings[0];
                    }
                }
            }

            // Column 6 is the Type combo, hidden when no type choice is meaningful.
            if ((hasPropellerInOrderExcitation && hasGeneratorInOrderExcitation) || (TvcDataModelHelper.IsUsePitchRatioForAxis() && !hasGenerators))
            {
                dgvLoadCases.Columns[6].Visible = false;
            }

            // Fills firing status and ice text only when an engaged diesel engine exists;
            // DataBindingComplete repeats this after each rebind.
            if (hasDieselEngines)
            {
                SetLoadCaseParameters(om, hasPropellers, listPropellers);
            }
            
            // MaxSpeed must be set before ResetLoadCase, which passes it to every load case.
            MaxSpeed = maxSpeed;
            
            // Resets every load case with the speed limit before the first binding, so the grid
            // shows the reset values.
            ResetLoadCase();

            // First binding of the grid; it raises DataBindingComplete, which fills the button
            // cell texts.
            UpdateUI();
        }

        #endregion  //Constructors

        /// <summary>
        /// Passes the current MaxSpeed to Reset on each load case of the mode; an empty list leaves
        /// nothing to do.
        /// </summary>
        void ResetLoadCase()
        {
            foreach (LoadCase loadCase in _om.LoadCaseList)
            {
                loadCase.Reset(MaxSpeed);
            }
        }

        /// <summary>
        /// Upper speed given by the caller; used by ResetLoadCase and as the base for the first new
        /// load case.
        /// </summary>
        public double MaxSpeed { get; set; }

        #region Event handlers

        /// <summary>
        /// With an empty list the new load case is built from MaxSpeed; otherwise the controller
        /// builds it from the last load case in the list. The grid is then rebound so the new row
        /// appears.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // check if loadcase list is empty
            if (_om.LoadCaseList.Count == 0)
            {
                _loadCaseController.Add(_om, MaxSpeed);
            }
            else
            {
                _loadCaseController.Add(_om, _om.LoadCaseList.Last());
            }
            LoadcasesChanged = true;
            UpdateUI();
        }

        /// <summary>
        /// Deletes the load case under the binding source cursor only after the user answers Yes;
        /// with no current item nothing happens.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            LoadCase loadCase = loadCaseBindingSource.Current as LoadCase;

            if (loadCase == null)
            {
                return;
            }

            if (MessageBox.Show("Delete the selected load case?", "Load case", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _loadCaseController.Delete(_om, loadCase);
                LoadcasesChanged = true;
            }

            // Rebinds even after a No answer, which also refreshes the Delete button state.
            UpdateUI();
        }

        /// <summary>
        /// Wraps the mode's own list in a new BindingList, so grid edits change the model list
        /// directly; no copy of the list is bound.
        /// </summary>
        private void UpdateUI()
        {
            loadCaseBindingSource.DataSource = new BindingList<LoadCase>(_om.LoadCaseList);
            // Delete is enabled only while the binding source has a current item, so an empty list
            // disables it.
            btnDelete.Enabled = loadCaseBindingSource.Current != null;

            // Setting DataSource to null and back forces a full rebind, which raises
            // DataBindingComplete and refreshes the button cell texts.
            dgvLoadCases.DataSource = null;
            dgvLoadCases.DataSource = loadCaseBindingSource;

            dgvLoadCases.Refresh();

            Type.DropDownWidth = 240;

            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            
            // In pitch-ratio mode the min and max columns hold ratios shown with three decimals,
            // as in 0.750; otherwise they hold speeds in rpm shown with one decimal, as in 750.0.
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(null))
            {
                minSpeedDataGridViewTextBoxColumn.HeaderText = "Min [-]";
                maxSpeedDataGridViewTextBoxColumn.HeaderText = "Max [-]";
                dataGridViewCellStyle.Format = "N3";
            }
            else
            {
                minSpeedDataGridViewTextBoxColumn.HeaderText = "Min [rpm]";
                maxSpeedDataGridViewTextBoxColumn.HeaderText = "Max [rpm]";
                dataGridViewCellStyle.Format = "N1";

                stepDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            }
            // The null text, right alignment and format are shared by one style object that all
            // three numeric columns get below, replacing the designer formats.
            dataGridViewCellStyle.NullValue = "0.00";
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            stepDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle;
            minSpeedDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle;
            maxSpeedDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle;
        }

        /// <summary>
        /// Keeps the dialog open while any load case of type setting 4 has min and max speeds at
        /// least 1 rpm apart. For example, min 600 and max 750 differ by 150, so a warning appears;
        /// min 750 and max 750.4 pass.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            bool success = true;
            // In pitch-ratio mode the check is skipped and OK always closes the dialog.
            if (!TvcDataModelHelper.IsUsePitchRatioForAxis(_om))
            {
                // The loop does not stop at the first hit, so one warning is shown for each
                // offending load case.
                foreach (var lc in _om.LoadCaseList)
                {
                    if (lc.Type == Utility.LoadCaseSettings[4] && Math.Abs(lc.MinSpeed - lc.MaxSpeed) >= 1.0)
                    {
                        success = false;
                        MessageBox.Show(@"Please define the generator set data for the type of 'Generator set - constant speed and variable MIP'",
                                        @"Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }

            if (success)
            {
                // Setting DialogResult closes the modal form with OK.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Commits an edit by passing the pre-edit snapshot and the edited values to the
        /// controller. It relies on CellBeginEdit having stored the snapshot for the same row.
        /// </summary>
        private void dgvLoadCases_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            LoadCase loadCase = loadCaseBindingSource.Current as LoadCase;

            if (loadCase == null)
            {
                return;
            }

            // The snapshot must belong to the same load case, matched by ScriptableName; if it
            // differs the edit is not sent and LoadcasesChanged stays as it was.
            if (loadCase.ScriptableName == _cloneLoadCase.ScriptableName)
            {
                _loadCaseController.Edit(_om, _cloneLoadCase, loadCase.Name, loadCase.MinSpeed,
                                                                    loadCase.MaxSpeed, loadCase.StepSpeed, loadCase.Type, loadCase.FindWorstMisfiring,
                                                                    loadCase.Enable, loadCase.MinPercent, loadCase.MaxPercent,
                                                                    loadCase.StepValue, loadCase.ConstSpeed,
                                                                    loadCase.ListDieselEngineParameters);
                LoadcasesChanged = true;
            }
        }

        /// <summary>
        /// Takes a deep copy of the current load case before any change, so CellEndEdit can hand
        /// the controller the old state.
        /// </summary>
        private void dgvLoadCases_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            LoadCase loadCase = loadCaseBindingSource.Current as LoadCase;

            if (loadCase == null)
            {
                return;
            }

            _cloneLoadCase = Clone(loadCase);
            // For type setting 4 the min, max and step columns (indexes 3, 4, 5) can't be edited
            // in the grid; the whole edit is cancelled.
            if (loadCase.Type == Utility.LoadCaseSettings[4])
            {
                if (e.ColumnIndex == 3 || e.ColumnIndex == 4 || e.ColumnIndex == 5)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Deep-copies a load case through XML serialization and raises the model's IsSerializing
        /// flag for the duration of the copy.
        /// </summary>
        public LoadCase Clone(LoadCase lc)
        {
            TvcDataModelHelper.IsSerializing = true;
            var cloneLC = ObjectXMLSerializer<LoadCase>.Clone(lc);
            TvcDataModelHelper.IsSerializing = false;
            return cloneLC;
        }

        /// <summary>
        /// Button column clicks on the current load case: column 7 opens firing status, column 8
        /// generator set settings, column 9 the ice excitation dialog.
        /// </summary>
        private void dgvLoadCases_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            var loadCase = loadCaseBindingSource.Current as LoadCase;
            
            if (loadCase == null)
            {
                return;
            }
            
            if (grid.Columns[e.ColumnIndex].Index == 7)
            {
                var frmFiringStatus = new DlgFiringStatus(_loadCaseController, _om, loadCase);
                frmFiringStatus.ShowDialog();
                
                // A null result leaves the firing status unchanged and skips the rebind.
                if(frmFiringStatus.FiringStatus != null)
                {
                    loadCase.FiringStatus = frmFiringStatus.FiringStatus;
                    UpdateUI();
                }
            }

            // The generator set dialog opens only for type setting 4 outside pitch-ratio mode; a
            // click on other rows does nothing.
            if (grid.Columns[e.ColumnIndex].Index == 8 && loadCase.Type == Utility.LoadCaseSettings[4] && !TvcDataModelHelper.IsUsePitchRatioForAxis(_om))
            {
                var frmGensetSettings = new DlgGensetSettings(_loadCaseController, _om, loadCase);
                frmGensetSettings.ShowDialog();
                UpdateUI();
            }
            
            // Ice excitation settings: the dialog gets the current load case and the first
            // propeller. Values are copied back only when the user confirms with OK, the propeller
            // is ice class and its blade count, diameters, pitch ratio and bollard speed are all
            // nonzero or above 1e-10.
            if (grid.Columns[e.ColumnIndex].Index == 9)
            {
                bool isUserChange = false;
                // Saved so the pattern index can be restored when the dialog's values are not
                // taken over.
                int oriIceExcitationPatternIndex = loadCase.LoadCaseIce.IceExcitationPatternIndex;

                var lstPropellers = TvcDataModel.Current.GetElements<Propeller>();
                // Only the first propeller of the model is used, and with no propellers the click
                // does nothing.
                if (lstPropellers.Count > 0)
                {
                    var objPropeller = lstPropellers[0] as Propeller;
                    if (objPropeller != null)
                    {
                        // The icebreaker flag is copied from the propeller before the dialog
                        // opens, whether or not anything is accepted afterwards.
                        loadCase.LoadCaseIce.IceCommonDataLC.IsIceBreaker = objPropeller.IsIcebreaker;

                        var iceExcitationCase = new DlgIceExcitation(loadCase, objPropeller, TvcDataModel.Current.GetElements<Generator>(), EnumHelper.Description(TimeDomain.TransientTorqueTitleEnum.IceTorqueTimeDomain));
                        
                        if (iceExcitationCase.ShowDialog() == DialogResult.OK && Utility.IsIceClass(objPropeller))
                        {
                            if (objPropeller.BladeNumber != 0 && objPropeller.DiameterPropeller.Amount > 1e-10 &&
                                objPropeller.DiameterBoss.Amount > 1e-10 && objPropeller.PitchRatio > 1e-10 && objPropeller.SpeedBollardCondition.Amount > 1e-10)
                            {
                                try
                                {
                                    // Marked before the copy starts, so the dialog's case
                                    // description is taken over even if a later step throws.
                                    isUserChange = true;

                                    var tvcModel = _loadCaseController.Model;

                                    // Each field is written only when IsDirty reports a difference
                                    // between the old and new values for this model.
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.IceCalculationAnalysisMethod, iceExcitationCase.IceCalculationAnalysisMethod, tvcModel))
                                    {
                                        loadCase.IceCalculationAnalysisMethod = iceExcitationCase.IceCalculationAnalysisMethod;
                                    }
                                    // Time-domain-only fields below are written only when the
                                    // chosen method text equals "Time domain".
                                    bool isTimeDomain = iceExcitationCase.IceCalculationAnalysisMethod == "Time domain";

                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceExcitationPatternIndex, iceExcitationCase.IceExcitationPattern, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceExcitationPatternIndex = iceExcitationCase.IceExcitationPattern;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.Cq, iceExcitationCase.Cq, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.Cq = iceExcitationCase.Cq;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.Alphai.Amount, iceExcitationCase.Alphai.Amount, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.Alphai = iceExcitationCase.Alphai;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.TmaxMethods, iceExcitationCase.TmaxMethods, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.TmaxMethods = iceExcitationCase.TmaxMethods;
                                    }

                                    //update data model
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.IceExcitationPattern, loadCase.LoadCaseIce.IceExcitationPattern, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.IceExcitationPattern = loadCase.LoadCaseIce.IceExcitationPattern;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Alphai, iceExcitationCase.Alphai.ConvertTo(Angle.Degree), tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Alphai = iceExcitationCase.Alphai.ConvertTo(Angle.Degree);
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Cq, iceExcitationCase.Cq, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Cq = iceExcitationCase.Cq;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Alpha2, iceExcitationCase.Alphai2.ConvertTo(Angle.Degree), tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Alpha2 = iceExcitationCase.Alphai2.ConvertTo(Angle.Degree);
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Alpha1, iceExcitationCase.Alphai1.ConvertTo(Angle.Degree), tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Alpha1 = iceExcitationCase.Alphai1.ConvertTo(Angle.Degree);
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Cq0, iceExcitationCase.Cq0, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Cq0 = iceExcitationCase.Cq0;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Cq1, iceExcitationCase.Cq1, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Cq1 = iceExcitationCase.Cq1;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.LoadCaseIce.IceCommonDataLC.Cq2, iceExcitationCase.Cq2, tvcModel))
                                    {
                                        loadCase.LoadCaseIce.IceCommonDataLC.Cq2 = iceExcitationCase.Cq2;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.DampingMethod, iceExcitationCase.DampingMethod, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.DampingMethod = iceExcitationCase.DampingMethod;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.DominatingOrder, iceExcitationCase.DominatingOrder, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.DominatingOrder = iceExcitationCase.DominatingOrder;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.CriticalModeNumber, iceExcitationCase.CriticalModeNumber, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.CriticalModeNumber = iceExcitationCase.CriticalModeNumber;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.TimeStep, iceExcitationCase.TimeStep, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.TimeStep = iceExcitationCase.TimeStep;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.IceImpactingPhaseAngle, iceExcitationCase.IceExcitationPhaseAngle, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.IceImpactingPhaseAngle = iceExcitationCase.IceExcitationPhaseAngle;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.ToFilterSpeed, iceExcitationCase.IsFilterSpeed, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.ToFilterSpeed = iceExcitationCase.IsFilterSpeed;
                                    }
                                    // A changed total revolution count also forces
                                    // RevBeforeIceImpact to be written, even if that value is
                                    // unchanged, so the two stay set together.
                                    bool isDirtyNumOfPropRev = false;
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.TotalPropellerRevolutions, iceExcitationCase.TotalPropellerRev, tvcModel) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.TotalPropellerRevolutions = iceExcitationCase.TotalPropellerRev;
                                        isDirtyNumOfPropRev = true;
                                    }
                                    if ((TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.RevBeforeIceImpact, iceExcitationCase.RevBeforeIceImpact, tvcModel) || isDirtyNumOfPropRev) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.RevBeforeIceImpact = iceExcitationCase.RevBeforeIceImpact;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.IsFindWorstExciAngle, iceExcitationCase.IsFindWorstExciAngle, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.IsFindWorstExciAngle = iceExcitationCase.IsFindWorstExciAngle;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.IsRunSimulationForSpeedRange, iceExcitationCase.IsRunSimulationForSpeedRange, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.IsRunSimulationForSpeedRange = iceExcitationCase.IsRunSimulationForSpeedRange;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.IsConsiderBarredSpeedRange, iceExcitationCase.IsConsiderBarredSpeedRange, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.IsConsiderBarredSpeedRange = iceExcitationCase.IsConsiderBarredSpeedRange;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.PhaseAngleStep, iceExcitationCase.PhaseAngleStep, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.PhaseAngleStep = iceExcitationCase.PhaseAngleStep;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.FreeWaterRunningRpm, iceExcitationCase.PropellerFreeWaterRpm, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.FreeWaterRunningRpm = iceExcitationCase.PropellerFreeWaterRpm;
                                    }
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.NeglectEngineExcitation, iceExcitationCase.NeglectEngineExitation, tvcModel))
                                    {
                                        loadCase.TvcTransientDataLc.NeglectEngineExcitation = iceExcitationCase.NeglectEngineExitation;
                                    }
                                    // The rpm step is also written when the new value is zero or
                                    // negative, even if IsDirty reports no change.
                                    if ((TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.PropellerRpmStep, iceExcitationCase.PropellerRpmStep, tvcModel) || iceExcitationCase.PropellerRpmStep <= 0.0) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.PropellerRpmStep = iceExcitationCase.PropellerRpmStep;
                                    }

                                    // A changed max propeller rpm forces the min to be written
                                    // too, so both ends of the range come from the same dialog
                                    // session.
                                    bool isDirtyPropellerRangeMax = false;
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.MaxPropellerRpm, iceExcitationCase.MaxPropellerRpm, tvcModel) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.MaxPropellerRpm = iceExcitationCase.MaxPropellerRpm;
                                        isDirtyPropellerRangeMax = true;
                                    }
                                    if ((TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.MinPropellerRpm, iceExcitationCase.MinPropellerRpm, tvcModel) || isDirtyPropellerRangeMax) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.MinPropellerRpm = iceExcitationCase.MinPropellerRpm;
                                    }

                                    // A changed upper boundary rpm forces the lower boundary to be
                                    // written too.
                                    bool isDirtyUpperBoundaryRpm = false;
                                    if (TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.UpperBoundaryRpm, iceExcitationCase.UpperBoundaryRpm, tvcModel) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.UpperBoundaryRpm = iceExcitationCase.UpperBoundaryRpm;
                                        isDirtyUpperBoundaryRpm = true;
                                    }
                                    if ((TimeDomain.TransientUtility.IsDirty(loadCase.TvcTransientDataLc.LowerBoundaryRpm, iceExcitationCase.LowerBoundaryRpm, tvcModel) || isDirtyUpperBoundaryRpm) && isTimeDomain)
                                    {
                                        loadCase.TvcTransientDataLc.LowerBoundaryRpm = iceExcitationCase.LowerBoundaryRpm;
                                    }
                                }
                                catch (NmcpException exc)
                                {
                                    exc.Title = "Time Domain Setting";
                                    _loadCaseController.HandlerException(exc);
                                }

                            }

                        }

                        // With accepted values the load case takes the dialog's case description;
                        // otherwise the dialog gets the load case's description back and the
                        // pattern index is put back to its value before the dialog opened.
                        if (iceExcitationCase.IceExcitationCase != null)
                        {
                            if (isUserChange)
                            {
                                loadCase.IceExcitationCase = iceExcitationCase.IceExcitationCase;
                            }
                            else
                            {
                                iceExcitationCase.IceExcitationCase = loadCase.IceExcitationCase;
                                loadCase.LoadCaseIce.IceExcitationPatternIndex = oriIceExcitationPatternIndex;
                            }
                        }

                    }
                    
                    // Rebinds whenever a propeller exists, refreshing the ice text in column 9.
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Sets the tooltip of the clicked cell in columns 3 to 5 to say what the value means:
        /// pitch ratio in pitch-ratio mode, else speed in rpm for types 0, 1 and 3, or torque in
        /// percent for type 2. Header clicks have index -1 and are ignored.
        /// </summary>
        private void dgvLoadCases_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = sender as DataGridView;
            var loadCase = loadCaseBindingSource.Current as LoadCase;
            
            if (loadCase == null || e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }

            DataGridViewCell cell = grid[e.ColumnIndex, e.RowIndex];
            if (TvcDataModelHelper.IsUsePitchRatioForAxis())
            {
                if (grid.Columns[e.ColumnIndex].Index == 3)
                {
                    cell.ToolTipText = "Pitch ratio min [-]";
                }
                if (grid.Columns[e.ColumnIndex].Index == 4)
                {
                    cell.ToolTipText = "Pitch ratio max [-]";
                }
                if (grid.Columns[e.ColumnIndex].Index == 5)
                {
                    cell.ToolTipText = "Step [-]";
                }
            }
            else
            {
                if (loadCase.Type == Utility.LoadCaseSettings[0] || loadCase.Type == Utility.LoadCaseSettings[1] || loadCase.Type == Utility.LoadCaseSettings[3])
                {
                    if (grid.Columns[e.ColumnIndex].Index == 3)
                    {
                        cell.ToolTipText = "Speed min [rpm]";
                    }
                    if (grid.Columns[e.ColumnIndex].Index == 4)
                    {
                        cell.ToolTipText = "Speed max [rpm]";
                    }
                    if (grid.Columns[e.ColumnIndex].Index == 5)
                    {
                        cell.ToolTipText = "Step [rpm]";
                    }
                }
                if (loadCase.Type == Utility.LoadCaseSettings[2])
                {
                    if (grid.Columns[e.ColumnIndex].Index == 3)
                    {
                        cell.ToolTipText = "Torque min [%]";
                    }
                    if (grid.Columns[e.ColumnIndex].Index == 4)
                    {
                        cell.ToolTipText = "Torque max [%]";
                    }
                    if (grid.Columns[e.ColumnIndex].Index == 5)
                    {
                        cell.ToolTipText = "Step [%]";
                    }
                }
            }
        }

        /// <summary>
        /// Runs after every rebind: recomputes firing status and ice text for all load cases, then
        /// writes them into the button cells of columns 7 to 9.
        /// </summary>
        private void dgvLoadCases_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            //Firing Status

            IList<Element> listPropellers = TvcDataModel.Current.GetElements<Propeller>();
            bool hasPropellers = listPropellers.Any(t => t.Enagaged);
            
            SetLoadCaseParameters(_om, hasPropellers, listPropellers);
            
            // Rows are reached by the list index, which assumes one grid row per load case in list
            // order.
            for (int i = 0; i < _om.LoadCaseList.Count; i++)
            {
                // The casts give null if a column is not a button column, and that cell is then
                // skipped.
                var cell = dgvLoadCases.Rows[i].Cells[7] as DataGridViewButtonCell;
                var cell2 = dgvLoadCases.Rows[i].Cells[8] as DataGridViewButtonCell;
                var cell3 = dgvLoadCases.Rows[i].Cells[9] as DataGridViewButtonCell;

                bool hasDieselEngines = TvcDataModel.Current.GetElements<DieselEngine>().Any(t => t.Enagaged);

                var loadCase = dgvLoadCases.Rows[i].DataBoundItem as LoadCase;
                
                if (loadCase != null)
                {
                    if (cell2 != null)
                    {
                        cell2.Value = GeneratorSet;
                    }

                    if (cell != null)
                    {
                        // Without an engaged diesel engine the firing status is forced to
                        // description 0 in the model and in the cell.
                        if (hasDieselEngines)
                        {
                            cell.Value = loadCase.FiringStatus;
                        }
                        else
                        {
                            loadCase.FiringStatus = Utility.FiringStatusDescription[0];
                            cell.Value = Utility.FiringStatusDescription[0];
                        }
                        
                    }

                    if (cell3 != null)
                    {
                        cell3.Value = loadCase.IceExcitationCase;
                    }
                }
            }
        }

        /// <summary>
        /// For each bound row, finds the mode's index among the model's operating modes and the
        /// load case's index in the mode, then reads the firing status of each cylinder for that
        /// pair. Processing stops at whichever is shorter, the list or the grid rows, so with no
        /// rows nothing happens.
        /// </summary>
        private void SetLoadCaseParameters(OperatingMode om, bool hasPropeller, IList<Element> listPropeller)
        {
            var rowCount = Math.Min(om.LoadCaseList.Count, dgvLoadCases.Rows.Count);
            for (int i = 0; i < rowCount; i++)
            {
                var loadCase = dgvLoadCases.Rows[i].DataBoundItem as LoadCase;
                int omIdx = _loadCaseController.Model.Data.OperatingModes.IndexOf(om);

                int lcId = om.LoadCaseList.IndexOf(loadCase);
                bool hasMinus = false;
                bool hasPlus = false;
                // Description 0 stays when no cylinder has one of the listed statuses.
                string temp = Utility.FiringStatusDescription[0];
                
                foreach (var element in _loadCaseController.Model.Data.Elements)
                {
                    if (element is Cylinder)
                    {
                        var cylinder = element as Cylinder;
                        
                        // Only the A firing status lists are bounds-checked before both A and B
                        // are read at the same indexes.
                        if (omIdx < cylinder.FiringStatusA.Count && lcId < cylinder.FiringStatusA[omIdx].ListCylinderFiringStatus.Count)
                        {
                            // Statuses 1 to 3 on either bank mark the case with description 1;
                            // otherwise status 4 marks it with description 2. A later cylinder
                            // overwrites the text of an earlier one, which the both-flags check
                            // below settles.
                            if (cylinder.FiringStatusA[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[1]
                                || cylinder.FiringStatusA[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[2]
                                || cylinder.FiringStatusA[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[3]
                                || cylinder.FiringStatusB[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[1]
                                || cylinder.FiringStatusB[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[2]
                                || cylinder.FiringStatusB[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[3])
                            {
                                temp = Utility.FiringStatusDescription[1];
                                hasMinus = true;
                            }
                            else if (cylinder.FiringStatusA[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[4]
                                || cylinder.FiringStatusB[omIdx].ListCylinderFiringStatus[lcId].FiringStatus == Utility.FiringStatus[4])
                            {
                                temp = Utility.FiringStatusDescription[2];
                                hasPlus = true;
                            }
                        }
                    }
                }

                // Description 1 wins whenever both kinds were seen, whatever the cylinder order.
                // For example, cylinder one with status 1 sets description 1, cylinder two with
                // status 4 then sets description 2, and this check sets it back to description 1.
                if (hasMinus && hasPlus)
                {
                    temp = Utility.FiringStatusDescription[1];
                }
                loadCase.FiringStatus = temp;

                if (hasPropeller)
                {
                    // Pattern indexes 0 to 4 map to the description with the same index; any other
                    // index leaves the previous text.
                    if (loadCase.LoadCaseIce.IceExcitationPatternIndex == 0)
                    {
                        loadCase.IceExcitationCase = Utility.IceExcitationCaseDescription[0];
                    }
                    else if (loadCase.LoadCaseIce.IceExcitationPatternIndex == 1)
                    {
                        loadCase.IceExcitationCase = Utility.IceExcitationCaseDescription[1];
                    }
                    else if (loadCase.LoadCaseIce.IceExcitationPatternIndex == 2)
                    {
                        loadCase.IceExcitationCase = Utility.IceExcitationCaseDescription[2];
                    }
                    else if (loadCase.LoadCaseIce.IceExcitationPatternIndex == 3)
                    {
                        loadCase.IceExcitationCase = Utility.IceExcitationCaseDescription[3];
                    }
                    else if (loadCase.LoadCaseIce.IceExcitationPatternIndex == 4)
                    {
                        loadCase.IceExcitationCase = Utility.IceExcitationCaseDescription[4];
                    }

                    // hasPropeller means some propeller is engaged, so the list is not empty here.
                    // The first propeller decides: not ice class, no blades or a diameter, boss
                    // diameter or pitch ratio at or below 1e-10 replaces the pattern text with the
                    // fixed no-ice text.
                    var objPropeller = listPropeller[0] as Propeller;
                    if (objPropeller != null && (!Utility.IsIceClass(objPropeller) || objPropeller.BladeNumber == 0 || objPropeller.DiameterPropeller.Amount <= 1e-10 || objPropeller.DiameterBoss.Amount <= 1e-10 || objPropeller.PitchRatio <= 1e-10))
                    {
                        loadCase.IceExcitationCase = IceExcitation;
                    }
                }
            }
        }

        #endregion //Event handlers
    }
}
