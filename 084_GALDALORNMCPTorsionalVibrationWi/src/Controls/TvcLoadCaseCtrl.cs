/*
 * Hosts the load-case editor for one operating mode: a grid bound to the mode's load-case list,
 * plus a read-only page showing the mode's power description. RefreshLoadCaseCtrl stores the mode,
 * the controller and the maximum speed. It then works out from the engaged engines, propellers and
 * generators which grid columns and type choices to offer, resets each case and rebinds the grid.
 * Rebinding raises DataBindingComplete, which recomputes the firing-status and excitation captions
 * through SetLoadCaseParameters and writes them into the button cells. Cell events open the
 * firing-status, genset, excitation and barred-speed dialogs and copy their results into the
 * selected load case. CellBeginEdit takes a snapshot of the case, and CellEndEdit passes that
 * snapshot and the edited values to the controller's Edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Logger;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.TimeDomain;
using GALDALOR.NMCP.TorsionalVibration.Win.Dialogs;
using Angle = GALDALOR.Brix.Units.Angle;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    public partial class TvcLoadCaseCtrl : UserControl
    {
        #region Member variables

        /// <summary>
        /// Operating mode whose LoadCaseList is shown. When it is null the grid is unbound, Add is
        /// disabled, and among the optional columns only Type and Enable stay visible.
        /// </summary>
        private OperatingMode _om;
        /// <summary>
        /// Controller used to add, delete and edit cases and to report errors. Its Model also
        /// supplies the operating-mode list and the elements that the firing-status lookup reads.
        /// </summary>
        private LoadCaseController _loadCaseController;
        /// <summary>
        /// Copy of the current load case, taken in CellBeginEdit. CellEndEdit matches it by
        /// ScriptableName and hands it to the controller together with the edited values.
        /// </summary>
        private LoadCase _cloneLoadCase;

        /// <summary>
        /// Set during a refresh when a harmonics-excited diesel engine has no misfiring data;
        /// CellBeginEdit then refuses edits in the find-worst-misfiring column. A refresh that
        /// finds no harmonics engine leaves the previous value in place.
        /// </summary>
        private bool misFiringContentNotSet;
        /// <summary>
        /// Caption used both as the generator-set column header and as the text of every button
        /// cell in that column.
        /// </summary>
        const string GeneratorSet = "Generator set...";
        
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a value indicating whether [load cases changed].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [loadcases changed]; otherwise, <c>false</c>.
        /// </value>
        public bool LoadcasesChanged { get; set; }

        ///<summary>
        /// Gets or sets the max diesel engine speed.
        /// </summary>
        public double MaxSpeed {get;set;}

        #endregion

        #region Construct / Initialize / Dispose

        /// <summary>
        /// Initializes a new instance of the <see cref="TvcLoadCaseCtrl"/> class.
        /// </summary>
        public TvcLoadCaseCtrl(OperatingMode om, LoadCaseController loadCaseController, double maxSpeed, string omDescription)
        {
            // The columns and the binding source must exist before the refresh reaches them by
            // column index.
            InitializeComponent();
            
            // Refreshes both pages before a tab is chosen, so the first visible page already shows
            // current data.
            RefreshLoadCaseCtrl(om, loadCaseController, maxSpeed, omDescription);
            // The power page was added to the tab control first and holds index 0. Switching to
            // the load-case tab therefore raises SelectedIndexChanged, which shows the add/delete
            // tool strip.
            tabControlOperatingMode.SelectedTab = tabPageLoadCase;
        }
        
        /// <summary>
        /// Clone a load case. 
        /// By doing this, we will NOT lose the load case information when user clicks the "cancel" button.
        /// Before user click the "cancel" button, we have updated the loadcase having changed in the model.
        /// But we do not want to keep the loadcase changed when user click the "cancel" button, 
        /// so we should clone a load case to replace current load case will be editted.
        /// </summary>
        /// <param name="lc">Load Case instance.</param>
        /// <returns>Loadcase instance.</returns>
        public LoadCase Clone(LoadCase lc)
        {
            // The flag is raised only for the length of the XML round trip and lowered right after
            // it.
            TvcDataModelHelper.IsSerializing = true;
            // The copy comes from ObjectXMLSerializer. CellEndEdit relies on it to keep the values
            // the case had before editing began.
            LoadCase loadCaseClone = ObjectXMLSerializer<LoadCase>.Clone(lc);
            TvcDataModelHelper.IsSerializing = false;

            return loadCaseClone;
        }

        /// <summary>
        /// Refreshs the UI controls for operation mode.
        /// </summary>
        /// <param name="om">The om.</param>
        /// <param name="loadCaseController">The LoadCaseController instance</param>
        /// <param name="maxSpeed">The maximum diesel engine speed in current model</param>
        /// <param name="omDescription">The description of current operation mode power</param>
        public void RefreshLoadCaseCtrl(OperatingMode om, LoadCaseController loadCaseController, double maxSpeed, string omDescription)
        {
            // The load-case page is refreshed first; the description page does not depend on it.
            RefreshLoadCasePage(om, loadCaseController, maxSpeed);
            RefreshPowerInformationPage(omDescription);
        }
        
        /// <summary>
        /// Refreshs the load case page.
        /// </summary>
        /// <param name="om">The om.</param>
        /// <param name="loadCaseController">The LoadCaseController instance</param>
        /// <param name="maxSpeed">The maximum diesel engine speed in current model</param>
        private void RefreshLoadCasePage(OperatingMode om, LoadCaseController loadCaseController, double maxSpeed)
        {
            // The fields are stored before anything else, because ResetLoadCase,
            // UpdateLoadCaseDataGridView and later cell events read them.
            _om = om;
            _loadCaseController = loadCaseController;
            MaxSpeed = maxSpeed;

            #region Update the visible of some columns in the datagridview

            if (_om != null)
            {
                // The element lists come from TvcDataModel.Current, not from the controller's
                // model.
                IList<Element> diesel = TvcDataModel.Current.GetElements<DieselEngine>();
                IList<Element> propellers = TvcDataModel.Current.GetElements<Propeller>();
                IList<Element> generators = TvcDataModel.Current.GetElements<Generator>();
                IList<Element> centrifugalPumps = TvcDataModel.Current.GetElements<CentrifugalPump>();
                bool hasEngagedDiesel = diesel.Any(t => t.Enagaged);  //Have engine set enagaged
                // True when any propeller is controllable pitch; engagement is not checked for
                // this flag.
                bool hasFPPropeller = propellers.Select(t => t as Propeller).Any(propeller => Utility.IsControllablePitch(propeller)); //Have controllable pitch propeller
                bool hasEngagedPropeller = propellers.Any(t => t.Enagaged);  //Have propeller set enagaged
                bool hasEngagedGenerator = generators.Any(t => t.Enagaged); //Have generator set enagaged
                bool hasEngagedCentrifugalPump = centrifugalPumps.Any(t => t.Enagaged); //Have Centrifugal pump set enagaged
                bool isAllEnginesHarmonics = diesel.Cast<DieselEngine>().All(t =>
                    t.ExcitationMethod == ExcitationMethodType.Harmonics); //All engine's ExcitationMethod are Harmonics

                // All returns true on an empty list. So with no propellers the first flag is true,
                // and with no generators the second is true.
                bool isAllPropellerCustomLoad = propellers.Cast<Propeller>().All(t => t.IsCustomLoad);
                bool isAllGeneratorCustomLoad = generators.Cast<Generator>().All(t => t.IsCustomLoad);

                //Disel engine
                foreach (DieselEngine item in diesel)
                {
                    // The first harmonics engine without misfiring data sets the flag and stops
                    // the loop. Each harmonics engine with data before it clears the flag. Engines
                    // using another excitation method leave the flag unchanged.
                    if (item.ExcitationMethod == ExcitationMethodType.Harmonics)
                    {
                        if (item.HarmonicsMethod.MisfiringData == null || item.HarmonicsMethod.MisfiringData.Length == 0)
                        {
                            misFiringContentNotSet = true;
                            break;
                        }
                        misFiringContentNotSet = false;
                    }
                }

                //AddToList all sub items
                Type.Items.Clear();
                // Torque-driven is always added in this branch, so the combo box has at least one
                // entry.
                Type.Items.Add(EnumHelper.Description(LoadCaseSettingsEnum.TorqueDriven));

                // Pitch is offered only when three things hold: a controllable-pitch propeller
                // exists, at least one propeller is not custom load, and pitch ratio is not used
                // as the axis.
                if (hasFPPropeller && !isAllPropellerCustomLoad && !TvcDataModelHelper.IsUsePitchRatioForAxis(null))
                {
                    Type.Items.Add(EnumHelper.Description(LoadCaseSettingsEnum.Pitch));
                }

                // Constant torque needs an engaged diesel, an engaged generator and at least one
                // generator that is not custom load. Genset also needs pitch ratio to be off.
                if (hasEngagedDiesel && hasEngagedGenerator && !isAllGeneratorCustomLoad)
                {
                    Type.Items.Add(EnumHelper.Description(LoadCaseSettingsEnum.ConstantTorque));

                    if (!TvcDataModelHelper.IsUsePitchRatioForAxis(null))
                    {
                        Type.Items.Add(EnumHelper.Description(LoadCaseSettingsEnum.Genset));
                    }
                }

                //Show the transient column if the propeller engaged
                if (hasEngagedPropeller)
                {
                    // Column 9 is the external torque excitation button column, and an engaged
                    // propeller always shows it. Its header depends on two things: whether exactly
                    // one generator simulates short circuit, and whether the first propeller is
                    // ice class.
                    dgvLoadCases.Columns[9].Visible = true;
                    if (hasEngagedGenerator)
                    {
                        // With more than one generator, the plain transient-torque title is used
                        // even when one of them simulates short circuit.
                        if (generators.Count == 1)
                        {
                            Generator generator = generators.FirstOrDefault() as Generator;
                            if (generator.ShortCircuitSimulation)
                            {
                                if (!Utility.IsIceClass(propellers.FirstOrDefault() as Propeller))
                                {
                                    dgvLoadCases.Columns[9].HeaderText = EnumHelper.Description(TransientTorqueTitleEnum.ShortCircuitSimulation);
                                }
                                else    //Ice
                                {
                                    dgvLoadCases.Columns[9].HeaderText = EnumHelper.Description(TransientTorqueTitleEnum.ShortCircuitAndIceSimulation);
                                }
                            }
                            else
                            {
                                dgvLoadCases.Columns[9].HeaderText = EnumHelper.Description(TransientTorqueTitleEnum.SimulationTransientTorque);
                            }
                        }
                        else
                        {
                            dgvLoadCases.Columns[9].HeaderText = EnumHelper.Description(TransientTorqueTitleEnum.SimulationTransientTorque);
                        }
                    }
                    else
                    {
                        //Just have propeller;
                        dgvLoadCases.Columns[9].HeaderText = EnumHelper.Description(TransientTorqueTitleEnum.SimulationTransientTorque);
                    }
                }
                else
                {
                    // Without an engaged propeller, column 9 appears only for a single generator
                    // that simulates short circuit. If a generator is engaged but the generator
                    // count is not one, the column keeps whatever visibility the previous refresh
                    // gave it.
                    if (hasEngagedGenerator)
                    {
                        if (generators.Count == 1)
                        {
                            Generator generator = generators.FirstOrDefault() as Generator;
                            if (generator.ShortCircuitSimulation)
                            {
                                dgvLoadCases.Columns[9].Visible = true;
                                dgvLoadCases.Columns[9].HeaderText = EnumHelper.Description(TransientTorqueTitleEnum.ShortCircuitSimulation);
                            }
                            else
                            {
                                dgvLoadCases.Columns[9].Visible = false;
                            }
                        }
                        
                    }
                    else
                    {
                        //Have no propeller; no engaged genrator
                        dgvLoadCases.Columns[9].Visible = false;
                    }
                }

                //Hide the generator set column if no generator is engaged, all generators are custom load or pitch ratio is used
                if (!hasEngagedGenerator || isAllGeneratorCustomLoad || TvcDataModelHelper.IsUsePitchRatioForAxis(_om))
                {
                    // Column 8 is the generator-set button column. When it is hidden, any case
                    // still typed as genset falls back to torque-driven.
                    dgvLoadCases.Columns[8].Visible = false;

                    foreach (LoadCase loadcase in _om.LoadCaseList)
                    {
                        if (loadcase.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset))
                        {
                            loadcase.Type = EnumHelper.Description(LoadCaseSettingsEnum.TorqueDriven);
                        }
                    }
                }
                else
                {
                    dgvLoadCases.Columns[8].Visible = true;
                }

                //Hide the type column if all propellers and generators are custom load, or pitch ratio is used without engaged generator
                if ((isAllPropellerCustomLoad && isAllGeneratorCustomLoad) || (TvcDataModelHelper.IsUsePitchRatioForAxis(null) && !hasEngagedGenerator))
                {
                    // Column 6 is Type. For example, a model with neither propellers nor
                    // generators makes both custom-load flags true, so the column is hidden and
                    // every case becomes torque-driven.
                    dgvLoadCases.Columns[6].Visible = false;

                    foreach (LoadCase loadcase in _om.LoadCaseList)
                    {
                        loadcase.Type = EnumHelper.Description(LoadCaseSettingsEnum.TorqueDriven);
                    }
                }
                else
                {
                    dgvLoadCases.Columns[6].Visible = true;
                    //only one enum item 
                    if (Type.Items.Count == 1)
                    {
                        foreach (LoadCase loadcase in _om.LoadCaseList)
                        {
                            loadcase.Type = EnumHelper.Description(LoadCaseSettingsEnum.TorqueDriven);
                        }
                    }
                    
                }

                if (hasEngagedDiesel)
                {
                    // Columns 7 and 11 are the firing-status and BSR-setting buttons; both need an
                    // engaged diesel.
                    dgvLoadCases.Columns[7].Visible = true;
                    dgvLoadCases.Columns[11].Visible = true;
                   //Diesel with mixed fuel not support for finding worst misfiring
                    if (Utility.IsMixedFuelForMisfiring(om))
                    {
                        // Column 10 is find worst misfiring. With mixed fuel the column is hidden
                        // and the option is cleared on every case of the mode.
                        dgvLoadCases.Columns[10].Visible = false;
                        // The mode's own list is visited, since the grid may still be bound to
                        // another list or not bound yet.
                        foreach (LoadCase loadcase in _om.LoadCaseList)
                        {
                            loadcase.FindWorstMisfiring = false;
                        }
                    }
                    else
                    {
                        dgvLoadCases.Columns[10].Visible = true;
                    }
                    
                    // Runs against whatever rows the grid shows before the rebinding below.
                    // DataBindingComplete calls it again once the new binding is in place.
                    SetLoadCaseParameters(om, hasEngagedPropeller, propellers, hasEngagedGenerator, generators);
                }
                else
                {
                    // Without an engaged diesel, the engine-related columns 7, 10 and 11 are all
                    // hidden.
                    dgvLoadCases.Columns[7].Visible = false;
                    dgvLoadCases.Columns[10].Visible = false;
                    dgvLoadCases.Columns[11].Visible = false;
                }

                #endregion Update the visible of some columns in the datagridview

            }
            else
            {
                // With no mode, Type (6) and Enable (12) are the only optional columns left
                // visible.
                dgvLoadCases.Columns[6].Visible = true;
                dgvLoadCases.Columns[7].Visible = false;
                dgvLoadCases.Columns[8].Visible = false;
                dgvLoadCases.Columns[9].Visible = false;
                dgvLoadCases.Columns[10].Visible = false;
                dgvLoadCases.Columns[11].Visible = false;

                dgvLoadCases.Columns[12].Visible = true;
            }

            // The shared grid formatting is applied only after column visibility is settled.
            NMCPDataGridView.FormatDataGridView(dgvLoadCases, false, true, true);

            // Cases are reset against MaxSpeed before binding, so the grid shows the reset values.
            ResetLoadCase();
            UpdateLoadCaseDataGridView();
        }

        /// <summary>
        /// Refreshs the power information page.
        /// </summary>
        /// <param name="omDescription">Description for operation mode power.</param>
        internal void RefreshPowerInformationPage(string omDescription)
        {
            // The text box is read-only, and this is where the class sets its text.
            txtBoxOperatingModeDescription.Text = omDescription;
        }

        /// <summary>
        /// Resets the load case.
        /// </summary>
        private void ResetLoadCase()
        {
            // There is nothing to reset without a mode. Each case's Reset receives the current
            // maximum engine speed.
            if (_om != null)
            {
                foreach (LoadCase lc in _om.LoadCaseList)
                {
                    lc.Reset(MaxSpeed);
                }
            }
        }

        /// <summary>
        /// Updates the load case data grid view.
        /// </summary>
        private void UpdateLoadCaseDataGridView()
        {
            // Restores the binding source as the grid's data source if it has been cleared.
            if (dgvLoadCases.DataSource == null)
            {
                dgvLoadCases.DataSource = loadCaseBindingSource;
            }

            if ((_om != null) && (_om.LoadCaseList != null))
            {
                // BindingList wraps the mode's list instead of copying it, so the grid and the
                // model share the same LoadCase objects. Assigning a new wrapper on each call
                // makes the grid rebind and raise DataBindingComplete.
                loadCaseBindingSource.DataSource = new BindingList<LoadCase>(_om.LoadCaseList);
            }
            else
            {
                loadCaseBindingSource.DataSource = null;
            }

            // Delete is enabled only while a row is current, which needs a non-empty list. Add
            // needs a mode to add to.
            btnDeleteLoadCase.Enabled = (loadCaseBindingSource.Current != null);
            btnAddLoadCase.Enabled = (_om != null);

            // A fixed width for now; DataBindingComplete later replaces it with a width measured
            // from the items.
            Type.DropDownWidth = 340;

            DataGridViewCellStyle style = new DataGridViewCellStyle();
            DataGridViewCellStyle style1 = new DataGridViewCellStyle();

            // Pitch-ratio axes show three decimals, so 0.85 appears as 0.850. Speed axes show one
            // decimal, so 750 appears as 750.0.
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(null))
            {
                minSpeedDataGridViewTextBoxColumn.HeaderText = "Min [-]";
                maxSpeedDataGridViewTextBoxColumn.HeaderText = "Max [-]";
                style.Format = "N3";
            }
            else
            {
                minSpeedDataGridViewTextBoxColumn.HeaderText = "Min [rpm]";
                maxSpeedDataGridViewTextBoxColumn.HeaderText = "Max [rpm]";
                style.Format = "N1";
                stepDataGridViewTextBoxColumn.DefaultCellStyle = style1;
            }

            // A null min, max or step shows as 0.00, right-aligned. All three columns share this
            // one style object.
            style.NullValue = "0.00";
            style.Alignment = DataGridViewContentAlignment.MiddleRight;

            stepDataGridViewTextBoxColumn.DefaultCellStyle = style;
            minSpeedDataGridViewTextBoxColumn.DefaultCellStyle = style;
            maxSpeedDataGridViewTextBoxColumn.DefaultCellStyle = style;
        }


        /// <summary>
        /// Sets the load case parameters.
        /// </summary>
        /// <param name="om">The om.</param>
        /// <param name="hasPropeller">if set to <c>true</c> [has propeller].</param>
        /// <param name="listPropeller">List of propeller.</param>
        /// <param name="hasGenerator">if set to <c>true</c> [has genrator].</param>
        /// <param name="listGenerator">List of generator.</param>
        private void SetLoadCaseParameters(OperatingMode om, bool hasPropeller, IList<Element> listPropeller, bool hasGenerator, IList<Element> listGenerator)
        {
            // There is nothing to compute without a mode.
            if (om == null)
            {
                return;
            }

            // Bounded by both counts. For example, a mode with five cases, shown in a grid that
            // still has three rows, visits three rows.
            int nCount = Math.Min(om.LoadCaseList.Count, dgvLoadCases.Rows.Count);

            for (int rowindex = 0; rowindex < nCount; rowindex++)
            {
                // A row without a LoadCase ends the whole pass, not just this row.
                LoadCase lc = dgvLoadCases.Rows[rowindex].DataBoundItem as LoadCase;
                if (lc == null)
                {
                    return;
                }

                // The mode's position in the model and the case's position in the mode are used to
                // index each cylinder's per-mode, per-case firing-status lists.
                int omIndex = _loadCaseController.Model.Data.OperatingModes.IndexOf(om);
                int indexLoadCase = om.LoadCaseList.IndexOf(lc);
                // A row bound to a case that is not in this mode's list ends the pass.
                if (indexLoadCase < 0)
                {
                    return;
                }

                //Firing status;
                bool isMisFire = false;
                bool isNoMisFire = false;
                string lcfiringstatus = EnumHelper.Description(FiringStatusDescriptionEnum.Normal);
                // Find worst misfiring takes priority over any cylinder setting.
                if (lc.FindWorstMisfiring)
                {
                    lcfiringstatus = EnumHelper.Description(FiringStatusDescriptionEnum.Find_Worst_Misfiring);
                }
                else
                {
                    // Each cylinder whose bank-A list reaches this mode and case can change the
                    // label. A later cylinder overwrites an earlier one, and a cylinder with
                    // normal firing leaves the label unchanged.
                    foreach (Element item in _loadCaseController.Model.Data.Elements)
                    {
                        if (item is Cylinder)
                        {
                            Cylinder clinder = (item as Cylinder);

                            if(omIndex < clinder.FiringStatusA.Count && indexLoadCase < clinder.FiringStatusA[omIndex].ListCylinderFiringStatus.Count)
                            {
                                // Any of the three misfiring kinds on bank A or bank B marks the
                                // case as misfiring. Otherwise, not fired on either bank gives the
                                // sterntube-lube label.
                                if (clinder.FiringStatusA[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.MisfiringLookup) 
                                    || clinder.FiringStatusA[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.MisfiringGiven)
                                    || clinder.FiringStatusA[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.MisfiringLookupAndGiven)
                                    || clinder.FiringStatusB[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.MisfiringLookup) 
                                    || clinder.FiringStatusB[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.MisfiringGiven)
                                    || clinder.FiringStatusB[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.MisfiringLookupAndGiven))
                                {
                                    lcfiringstatus = EnumHelper.Description(FiringStatusDescriptionEnum.Misfiring);
                                    isMisFire = true;
                                }
                                else if (clinder.FiringStatusA[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.NotFired) 
                                    || clinder.FiringStatusB[omIndex].ListCylinderFiringStatus[indexLoadCase].FiringStatus == EnumHelper.Description(FiringStatusEnum.NotFired))
                                {
                                    lcfiringstatus = EnumHelper.Description(FiringStatusDescriptionEnum.For_Sterntube_Lube);
                                    isNoMisFire = true;
                                }
                            }
                        }
                    }

                    //both missfiring and not fired
                    if (isMisFire & isNoMisFire)
                    {
                        lcfiringstatus = EnumHelper.Description(FiringStatusDescriptionEnum.Misfiring);
                    }
                }

                lc.FiringStatus = lcfiringstatus;

                // The excitation caption is built only when a propeller or a generator is engaged.
                if ((hasPropeller | hasGenerator))
                {
                    Generator generator = listGenerator.FirstOrDefault() as Generator;
                    // The prefix is "TD: " for the time-domain method and "FD: " for any other
                    // value.
                    string letterD = lc.IceCalculationAnalysisMethod == "Time domain" ? "TD: " : "FD: ";
                    if (hasPropeller)
                    {
                        Propeller propeller = listPropeller[0] as Propeller;
                        // "Short circuit" replaces the whole caption, prefix included. This
                        // happens when the first generator simulates short circuit and this case
                        // has short-circuit simulation enabled.
                        if (hasGenerator && generator != null && generator.ShortCircuitSimulation && lc.TvcTransientDataLc.IsShortCircuitSimulation)
                        {
                            letterD = "Short circuit";
                        }
                        else if (Utility.IsIceClass(propeller) && Utility.IsValidIceClassSetting(propeller))
                        {
                            // Example: time domain with pattern index 2 gives "TD: Case 2". An
                            // index of zero or less gives "TD: No ice", and an index above 4
                            // leaves just "TD: ".
                            if (lc.LoadCaseIce.IceExcitationPatternIndex <= 0)
                            {
                                letterD = letterD + "No ice";
                            }
                            else if (lc.LoadCaseIce.IceExcitationPatternIndex == 1)
                            {
                                letterD = letterD + "Case 1";
                            }
                            else if (lc.LoadCaseIce.IceExcitationPatternIndex == 2)
                            {
                                letterD = letterD + "Case 2";
                            }
                            else if (lc.LoadCaseIce.IceExcitationPatternIndex == 3)
                            {
                                letterD = letterD + "Case 3";
                            }
                            else if (lc.LoadCaseIce.IceExcitationPatternIndex == 4)
                            {
                                letterD = letterD + "Case 4";
                            }
                        }
                        else
                        {
                            // A propeller that is not ice class, or whose ice-class setting is not
                            // valid, gets the prefix plus "No ice".
                            letterD = letterD + "No ice";
                        }
                    }
                    else if (generator != null && generator.ShortCircuitSimulation)
                    {
                        // With only a generator engaged, the caption is "Short circuit" when it
                        // simulates one. Otherwise it is just the bare prefix.
                        letterD = "Short circuit";
                    }
                    lc.IceExcitationCase = letterD;
                }
                else
                {
                    // Used when neither a propeller nor a generator is engaged.
                    lc.IceExcitationCase = "No torque excitation...";
                }
            }
        }

        #endregion Construct / Initialize / Dispose

        #region Event handlers

        /// <summary>
        /// Handles the Click event of the btnAddLoadCase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAddLoadCase_Click(object sender, EventArgs e)
        {
            // Clearing the current cell ends any edit in progress before the list grows and the
            // grid rebinds.
            dgvLoadCases.CurrentCell = null;

            // An empty mode gets a case built from the maximum speed. Otherwise the controller
            // builds the new case from the last one.
            if (_om.LoadCaseList.Count == 0)
            {
                _loadCaseController.Add(_om, MaxSpeed);
            }
            else
            {
                _loadCaseController.Add(_om, _om.LoadCaseList.Last());
            }

            // Flag for the owner to read; nothing in this class clears it.
            LoadcasesChanged = true;
            UpdateLoadCaseDataGridView();
        }

        /// <summary>
        /// Handles the Click event of the btnDeleteLoadCase control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDeleteLoadCase_Click(object sender, EventArgs e)
        {
            // Uses the binding source's current item, which follows the grid's single selection.
            LoadCase lc = loadCaseBindingSource.Current as LoadCase;
            if (lc == null)
            {
                return;
            }

            if (MessageBox.Show("Delete the selected load case?", "Load case"
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.Yes)
            {
                // The controller removes the case from the mode; the flag is set only on a
                // confirmed deletion.
                _loadCaseController.Delete(_om, lc);
                LoadcasesChanged = true;
            }

            // The grid is rebound whether or not the deletion was confirmed.
            UpdateLoadCaseDataGridView();
        }

        /// <summary>
        /// Handles the CommitOrCancelCellEdit event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GALDALOR.NMCP.Common.Win.CommitOrCancelCellEditEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CommitOrCancelCellEdit(object sender, CommitOrCancelCellEditEventArgs e)
        {
            // Takes the value currently shown in the editor as the value to commit.
            if (e != null)
            {
                e.Value = e.EditedFormattedValue;
            }
        }

         /// <summary>
        /// Handles the CurrentCellDirtyStateChanged event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv != null)
            {
                // Combo-box cells are committed as soon as they become dirty, so CellValueChanged
                // runs when an item is picked rather than when the cell is left.
                if ((dgv.CurrentCell is DataGridViewComboBoxCell) && dgv.IsCurrentCellDirty)
                {
                    // This fires the cell value changed handler below
                    dgvLoadCases.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Handles the CellValueChanged event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores header rows, and any moment when the binding source has no current item.
            if ((e == null) || (e.RowIndex < 0) || (loadCaseBindingSource.Position < 0) || (loadCaseBindingSource.Current == null))
            {
                return;
            }

            LoadCase lc = loadCaseBindingSource.Current as LoadCase;
            if (lc == null)
            {
                return;
            }

            DataGridView dgv = sender as DataGridView;
            if (dgv == null)
            {
                return;
            }

            //Type
            if ((dgv.Columns[e.ColumnIndex].Index == 6) && (lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset)) && !TvcDataModelHelper.IsUsePitchRatioForAxis(_om))
            {
                // Column 6 is Type. Picking genset, with pitch ratio off for this mode, opens the
                // genset dialog at once; the grid is then rebound to show what the dialog changed.
                DlgGensetSettings dlg = new DlgGensetSettings(_loadCaseController, _om, lc);
                dlg.ShowDialog();
                UpdateLoadCaseDataGridView();
            }
        }

        /// <summary>
        /// Handles the CellEndEdit event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {

            // Runs after the bound value has been written into lc. So lc holds the edited values,
            // and _cloneLoadCase holds the values from before the edit.
            LoadCase lc = loadCaseBindingSource.Current as LoadCase;
            if (lc == null)
            {
                return;
            }

            // Applies only when the edited case is the one cloned in CellBeginEdit. The controller
            // receives the pre-edit clone plus every current field of the edited case.
            if (lc.ScriptableName == _cloneLoadCase.ScriptableName)
            {
                _loadCaseController.Edit(_om, _cloneLoadCase, lc.Name, lc.MinSpeed, lc.MaxSpeed, lc.StepSpeed, lc.Type
                    , lc.FindWorstMisfiring, lc.Enable,
                    lc.MinPercent, lc.MaxPercent, lc.StepValue, lc.ConstSpeed, lc.ListDieselEngineParameters);
                LoadcasesChanged = true;
            }
        }

        /// <summary>
        /// Handles the CellBeginEdit event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            LoadCase lc = loadCaseBindingSource.Current as LoadCase;
            if (lc == null)
            {
                return;
            }

            // A snapshot is taken at the start of every edit, before any of the cancellations
            // below.
            _cloneLoadCase = Clone(lc);

            //Speed
            if (lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset))
            {
                // For genset cases, the min, max and step columns (3 to 5) cannot be edited, so
                // the edit is cancelled.
                if (e.ColumnIndex == 3 || e.ColumnIndex == 4 || e.ColumnIndex == 5)
                {
                    e.Cancel = true;
                }
            }

            // When misfiring data is missing, editing the find-worst-misfiring column (10) shows a
            // warning and is cancelled. Any exception in this block is swallowed.
            if (misFiringContentNotSet)
            {
                try
                {
                    DataGridView dgv = sender as DataGridView;
                    if (dgv != null)
                    {
                        if (dgv.Columns[e.ColumnIndex].Index == 10)
                        {
                            MessageBox.Show("In oder to perform the 'find worst misfiring cylinder' calculation, both the normal-firing and misfiring harmonic component data should be set for the diesel engine 'ExcitationMethod=Harmonics!",
                                "Find worst misfiring cylinder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.Cancel = true;
                        }
                    }
                }
                catch {}
                
            }

        }

        /// <summary>
        /// Handles the CellContentClick event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            if (dgv == null)
            {
                return;
            }

            //IceIce Excitation Case
            LoadCase selectLoadCase = loadCaseBindingSource.Current as LoadCase;

            if (selectLoadCase == null)
            {
                return;
            }

            // Column 7 opens the firing-status dialog, unless the case is set to find the worst
            // misfiring. If the dialog returns a null FiringStatus, the case is left as it was.
            if (dgv.Columns[e.ColumnIndex].Index == 7 && selectLoadCase.FindWorstMisfiring == false)
            {
                DlgFiringStatus dlg = new DlgFiringStatus(_loadCaseController, _om, selectLoadCase);
                dlg.ShowDialog();
                if (dlg.FiringStatus != null)
                {
                    selectLoadCase.FiringStatus = dlg.FiringStatus;
                    UpdateLoadCaseDataGridView();
                }
            }

            // Column 8 opens the genset dialog, but only for genset cases with pitch ratio off for
            // this mode.
            if (dgv.Columns[e.ColumnIndex].Index == 8 &&
                selectLoadCase.Type == EnumHelper.Description(LoadCaseSettingsEnum.Genset) && !TvcDataModelHelper.IsUsePitchRatioForAxis(_om))
            {
                DlgGensetSettings dlg = new DlgGensetSettings(_loadCaseController, _om, selectLoadCase);
                dlg.ShowDialog();
                UpdateLoadCaseDataGridView();
            }

            // Used as a flag, not as an index. It becomes 1 once the excitation dialog's values
            // start being applied, and later decides whether the dialog's caption is kept.
            int omIndex = 0;

            if (dgv.Columns[e.ColumnIndex].Index == 9)
            {
                bool isIceClassNewSettingProp = false;
                // The pattern index from before the dialog, put back when the dialog's values are
                // not applied.
                int preindexiceexcpattern = selectLoadCase.LoadCaseIce.IceExcitationPatternIndex;
                // Uses the first propeller and the first generator in the model, whether or not
                // they are engaged.
                Propeller propeller = TvcDataModel.Current.Data.Elements.OfType<Propeller>().FirstOrDefault();
                IList<Element> listGenerator = TvcDataModel.Current.GetElements<Generator>();
                Generator generator = listGenerator.FirstOrDefault() as Generator;
                
                // ReSharper disable PossibleNullReferenceException
                if ((propeller != null) || (listGenerator != null && generator != null && generator.ShortCircuitSimulation))
                {
                    // ReSharper restore PossibleNullReferenceException
                    if (propeller != null)
                    {
                        // The icebreaker flag is copied into the case before the case is handed to
                        // the dialog.
                        selectLoadCase.LoadCaseIce.IceCommonDataLC.IsIceBreaker = propeller.IsIcebreaker;
                        isIceClassNewSettingProp = Utility.IsIceClass(propeller) && Utility.IsValidIceClassSetting(propeller);
                    }

                    DlgIceExcitation iceExcitation = new DlgIceExcitation(selectLoadCase,
                                                                          propeller, listGenerator, dgv.Columns[e.ColumnIndex].HeaderText);
                    if (iceExcitation.ShowDialog() == DialogResult.OK)
                    {
                        // Values are copied back only for a valid ice-class propeller or a
                        // short-circuit generator. In any other case omIndex stays 0 and the case
                        // keeps its caption.
                        if (isIceClassNewSettingProp ||
                            listGenerator != null && generator != null && generator.ShortCircuitSimulation)
                        {
                            try
                            {
                                omIndex = 1;
                                ITvcModel model = _loadCaseController.Model;
                                // Each field is written only when TransientUtility.IsDirty, given
                                // the model, reports a change; unchanged settings are left alone.
                                if (TransientUtility.IsDirty(selectLoadCase.IceCalculationAnalysisMethod, iceExcitation.IceCalculationAnalysisMethod, model))
                                {
                                    selectLoadCase.IceCalculationAnalysisMethod = iceExcitation.IceCalculationAnalysisMethod;
                                }

                                // These two dialog flags gate the revolution, rpm-range and
                                // short-circuit fields further down.
                                bool isIceClassTimeDomainCalculation = iceExcitation.IsIceClassTimeDomainCalculation;
                                bool isShortCircuitSimulation = iceExcitation.IsShortCircuitSimulation;

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceExcitationPatternIndex, iceExcitation.IceExcitationPattern, model))
                                {
                                    selectLoadCase.LoadCaseIce.IceExcitationPatternIndex = iceExcitation.IceExcitationPattern;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.Cq, iceExcitation.Cq, model))
                                {
                                    selectLoadCase.LoadCaseIce.Cq = iceExcitation.Cq;
                                }

                                // Alphai is compared by amount but stored as the whole quantity
                                // from the dialog.
                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.Alphai.Amount, iceExcitation.Alphai.Amount, model))
                                {
                                    selectLoadCase.LoadCaseIce.Alphai = iceExcitation.Alphai;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.TmaxMethods, iceExcitation.TmaxMethods, model))
                                {
                                    selectLoadCase.LoadCaseIce.TmaxMethods = iceExcitation.TmaxMethods;
                                }

                                // Runs after the pattern-index update above. It copies the case's
                                // own excitation pattern into the common ice data.
                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.IceExcitationPattern, selectLoadCase.LoadCaseIce.IceExcitationPattern, model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.IceExcitationPattern = selectLoadCase.LoadCaseIce.IceExcitationPattern;
                                }

                                // The common ice data holds its angles in degrees, so each dialog
                                // angle is converted before it is compared and stored.
                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Alphai, iceExcitation.Alphai.ConvertTo(Angle.Degree), model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Alphai = iceExcitation.Alphai.ConvertTo(Angle.Degree);
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq, iceExcitation.Cq, model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq = iceExcitation.Cq;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Alpha2, iceExcitation.Alphai2.ConvertTo(Angle.Degree), model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Alpha2 = iceExcitation.Alphai2.ConvertTo(Angle.Degree);
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Alpha1, iceExcitation.Alphai1.ConvertTo(Angle.Degree), model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Alpha1 = iceExcitation.Alphai1.ConvertTo(Angle.Degree);
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq0, iceExcitation.Cq0, model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq0 = iceExcitation.Cq0;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq1, iceExcitation.Cq1, model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq1 = iceExcitation.Cq1;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq2, iceExcitation.Cq2, model))
                                {
                                    selectLoadCase.LoadCaseIce.IceCommonDataLC.Cq2 = iceExcitation.Cq2;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.DampingMethod, iceExcitation.DampingMethod, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.DampingMethod = iceExcitation.DampingMethod;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.DominatingOrder, iceExcitation.DominatingOrder, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.DominatingOrder = iceExcitation.DominatingOrder;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.CriticalModeNumber, iceExcitation.CriticalModeNumber, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.CriticalModeNumber = iceExcitation.CriticalModeNumber;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.TimeStep, iceExcitation.TimeStep, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.TimeStep = iceExcitation.TimeStep;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IceImpactingPhaseAngle, iceExcitation.IceExcitationPhaseAngle, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IceImpactingPhaseAngle = iceExcitation.IceExcitationPhaseAngle;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.ToFilterSpeed, iceExcitation.IsFilterSpeed, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.ToFilterSpeed = iceExcitation.IsFilterSpeed;
                                }

                                // Total revolutions apply only to time-domain ice runs or
                                // short-circuit runs. When the total changes, the revolutions
                                // before ice impact and before short circuit are rewritten too,
                                // even if those values did not change.
                                bool isTotalPropRpmLcDirty = false;
                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.TotalPropellerRevolutions, iceExcitation.TotalPropellerRev, model)
                                    && (isIceClassTimeDomainCalculation || isShortCircuitSimulation))
                                {
                                    selectLoadCase.TvcTransientDataLc.TotalPropellerRevolutions = iceExcitation.TotalPropellerRev;
                                    isTotalPropRpmLcDirty = true;
                                }

                                if ((TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.RevBeforeIceImpact, iceExcitation.RevBeforeIceImpact, model) || isTotalPropRpmLcDirty) && isIceClassTimeDomainCalculation)
                                {
                                    selectLoadCase.TvcTransientDataLc.RevBeforeIceImpact = iceExcitation.RevBeforeIceImpact;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IsFindWorstExciAngle, iceExcitation.IsFindWorstExciAngle, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IsFindWorstExciAngle = iceExcitation.IsFindWorstExciAngle;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IsRunSimulationForSpeedRange, iceExcitation.IsRunSimulationForSpeedRange, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IsRunSimulationForSpeedRange = iceExcitation.IsRunSimulationForSpeedRange;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IsConsiderBarredSpeedRange, iceExcitation.IsConsiderBarredSpeedRange, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IsConsiderBarredSpeedRange = iceExcitation.IsConsiderBarredSpeedRange;
                                }
                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.PhaseAngleStep, iceExcitation.PhaseAngleStep, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.PhaseAngleStep = iceExcitation.PhaseAngleStep;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.FreeWaterRunningRpm, iceExcitation.PropellerFreeWaterRpm, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.FreeWaterRunningRpm = iceExcitation.PropellerFreeWaterRpm;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.NeglectEngineExcitation, iceExcitation.NeglectEngineExitation, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.NeglectEngineExcitation = iceExcitation.NeglectEngineExitation;
                                }

                                // The rpm step is rewritten when it changed, or when the dialog
                                // gives zero or less. Either way, this applies to time-domain ice
                                // runs only.
                                if ((TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.PropellerRpmStep, iceExcitation.PropellerRpmStep, model) || iceExcitation.PropellerRpmStep <= 0) && isIceClassTimeDomainCalculation)
                                {
                                    selectLoadCase.TvcTransientDataLc.PropellerRpmStep = iceExcitation.PropellerRpmStep;
                                }

                                // Maximum and minimum propeller rpm move together: a changed
                                // maximum forces the minimum to be rewritten. The upper and lower
                                // boundary below are paired the same way.
                                bool isMaxPropLcDirty = false;
                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.MaxPropellerRpm, iceExcitation.MaxPropellerRpm, model) && isIceClassTimeDomainCalculation)
                                {
                                    selectLoadCase.TvcTransientDataLc.MaxPropellerRpm = iceExcitation.MaxPropellerRpm;
                                    isMaxPropLcDirty = true;
                                }

                                if ((TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.MinPropellerRpm, iceExcitation.MinPropellerRpm, model) || isMaxPropLcDirty) && isIceClassTimeDomainCalculation)
                                {
                                    selectLoadCase.TvcTransientDataLc.MinPropellerRpm = iceExcitation.MinPropellerRpm;
                                }

                                bool isUpBoundaryDirty = false;
                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.UpperBoundaryRpm, iceExcitation.UpperBoundaryRpm, model) && isIceClassTimeDomainCalculation)
                                {
                                    selectLoadCase.TvcTransientDataLc.UpperBoundaryRpm = iceExcitation.UpperBoundaryRpm;
                                    isUpBoundaryDirty = true;
                                }

                                if ((TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.LowerBoundaryRpm, iceExcitation.LowerBoundaryRpm, model) || isUpBoundaryDirty) && isIceClassTimeDomainCalculation)
                                {
                                    selectLoadCase.TvcTransientDataLc.LowerBoundaryRpm = iceExcitation.LowerBoundaryRpm;
                                }

                                // The short-circuit fields apply only when the dialog selects
                                // short-circuit simulation.
                                if ((TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.RevBeforeShortCircuit, iceExcitation.RevBeforeShortCircuit, model) || isTotalPropRpmLcDirty) && isShortCircuitSimulation)
                                {
                                    selectLoadCase.TvcTransientDataLc.RevBeforeShortCircuit = iceExcitation.RevBeforeShortCircuit;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.PhaseAngleShortCircuit, iceExcitation.PhaseAngleShortCircuit, model) && isShortCircuitSimulation)
                                {
                                    selectLoadCase.TvcTransientDataLc.PhaseAngleShortCircuit = iceExcitation.PhaseAngleShortCircuit;
                                }

                                // The three mode flags are stored last, after the fields they gate
                                // have been written.
                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IsIceClassCalculation, iceExcitation.IsIceClassCalculation, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IsIceClassCalculation = iceExcitation.IsIceClassCalculation;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IsIceClassTimeDomainCalculation, iceExcitation.IsIceClassTimeDomainCalculation, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IsIceClassTimeDomainCalculation = iceExcitation.IsIceClassTimeDomainCalculation;
                                }

                                if (TransientUtility.IsDirty(selectLoadCase.TvcTransientDataLc.IsShortCircuitSimulation, iceExcitation.IsShortCircuitSimulation, model))
                                {
                                    selectLoadCase.TvcTransientDataLc.IsShortCircuitSimulation = iceExcitation.IsShortCircuitSimulation;
                                }
                            }
                            catch (NmcpException ex)
                            {
                                // An NmcpException from any of these writes skips the remaining
                                // ones. The controller reports it under this title, and omIndex is
                                // already 1 at that point.
                                ex.Title = "Time Domain Setting";
                                _loadCaseController.HandlerException(ex);
                            }
                        }
                    }

                    
		            // Example: a non-ice propeller with no short-circuit generator leaves omIndex
		            // at 0. The dialog's caption is then replaced by the case's caption, and the
		            // pattern index read before the dialog is put back.
		            if (iceExcitation.IceExcitationCase != null)
		            {
                        if (omIndex == 1)
                        {
                            selectLoadCase.IceExcitationCase= iceExcitation.IceExcitationCase;
                        }
		                else
		                {
                            iceExcitation.IceExcitationCase = selectLoadCase.IceExcitationCase;
                            selectLoadCase.LoadCaseIce.IceExcitationPatternIndex = preindexiceexcpattern;
		                }
		            }
                    // Rebinding refreshes every button caption through DataBindingComplete.
                    UpdateLoadCaseDataGridView();
                }
            }

            //Find worst misfiring
            if (dgv.Columns[e.ColumnIndex].Index == 10 && e.RowIndex >= 0)
            {
                // EditingCellFormattedValue gives the checkbox state being clicked to, before it
                // is committed to FindWorstMisfiring.
                DataGridViewCheckBoxCell cell = dgv.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewCheckBoxCell;
                if (cell != null)
                {
                    DataGridViewButtonCell buttoncell = dgvLoadCases.Rows[e.RowIndex].Cells[7] as DataGridViewButtonCell;
                    if (((bool)cell.EditingCellFormattedValue))
                    {
                        // Checking the box resets every cylinder's firing status for this mode and
                        // case to normal. The firing-status button and the case then both show the
                        // find-worst-misfiring label.
                        int indexOM = _loadCaseController.Model.Data.OperatingModes.IndexOf(_om);
                        int indexload = _om.LoadCaseList.IndexOf(selectLoadCase);
                        Utility.ResetCylinderFiringStatusToNormalFiring(indexOM, indexload, _loadCaseController.Model.Data.Elements);

                        // ReSharper disable PossibleNullReferenceException
                        buttoncell.Value = selectLoadCase.FiringStatus
                                = EnumHelper.Description(FiringStatusDescriptionEnum.Find_Worst_Misfiring);
                        // ReSharper restore PossibleNullReferenceException

                    }
                    else if (!((bool)cell.EditingCellFormattedValue))
                    {
                        // ReSharper disable PossibleNullReferenceException
                        buttoncell.Value = selectLoadCase.FiringStatus = EnumHelper.Description(FiringStatusDescriptionEnum.Normal);
                        // ReSharper restore PossibleNullReferenceException
                    }
                }
            }

            if (dgv.Columns[e.ColumnIndex].Index == 11 && e.RowIndex >= 0)
            {
                // Column 11 opens the barred-speed-range dialog. The grid is rebound whether or
                // not the dialog was confirmed.
                ITvcModel model = _loadCaseController.Model;
                DlgBSRSetting dlg = new DlgBSRSetting(model, selectLoadCase);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Engine info is copied unconditionally; every other field is copied only
                        // when IsDirty reports a change.
                        selectLoadCase.BSRSetting.DieselEngineInfo = dlg.DieselEngineInfo;

                        if (TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSRMethod, dlg.BSRMethod, model))
                        {
                            selectLoadCase.BSRSetting.BSRMethod = dlg.BSRMethod;
                        }

                        // The margin is applied only with Recommended. The range count and the
                        // ranges are applied only with Manual.
                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Recommended)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSRMargin, dlg.BSRMargin, model))
                        {
                            selectLoadCase.BSRSetting.BSRMargin = dlg.BSRMargin;
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.NumOfBSR, dlg.NumOfBSR, model))
                        {
                            selectLoadCase.BSRSetting.NumOfBSR = dlg.NumOfBSR;
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR1.MaxBarredSpeed.Amount, dlg.MaxBarredSpeed1, model))
                        {
                            // Speeds are stored as new RotationalSpeed values built from the
                            // dialog's plain numbers, one pair for each of the three ranges.
                            selectLoadCase.BSRSetting.BSR1.MaxBarredSpeed = new RotationalSpeed(dlg.MaxBarredSpeed1);
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR1.MinBarredSpeed.Amount, dlg.MinBarredSpeed1, model))
                        {
                            selectLoadCase.BSRSetting.BSR1.MinBarredSpeed = new RotationalSpeed(dlg.MinBarredSpeed1);
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR1.RpmRatio, dlg.RpmRatio, model))
                        {
                            selectLoadCase.BSRSetting.BSR1.RpmRatio = dlg.RpmRatio;
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR2.MaxBarredSpeed.Amount, dlg.MaxBarredSpeed2, model))
                        {
                            selectLoadCase.BSRSetting.BSR2.MaxBarredSpeed = new RotationalSpeed(dlg.MaxBarredSpeed2);
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR2.MinBarredSpeed.Amount, dlg.MinBarredSpeed2, model))
                        {
                            selectLoadCase.BSRSetting.BSR2.MinBarredSpeed = new RotationalSpeed(dlg.MinBarredSpeed2);
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR2.RpmRatio, dlg.RpmRatio, model))
                        {
                            selectLoadCase.BSRSetting.BSR2.RpmRatio = dlg.RpmRatio;
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR3.MaxBarredSpeed.Amount, dlg.MaxBarredSpeed3, model))
                        {
                            selectLoadCase.BSRSetting.BSR3.MaxBarredSpeed = new RotationalSpeed(dlg.MaxBarredSpeed3);
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR3.MinBarredSpeed.Amount, dlg.MinBarredSpeed3, model))
                        {
                            selectLoadCase.BSRSetting.BSR3.MinBarredSpeed = new RotationalSpeed(dlg.MinBarredSpeed3);
                        }

                        if (dlg.BSRMethod == EnumHelper.Description(BarredSpeedMethodEnum.Manual)
                            && TransientUtility.IsDirty(selectLoadCase.BSRSetting.BSR3.RpmRatio, dlg.RpmRatio, model))
                        {
                            selectLoadCase.BSRSetting.BSR3.RpmRatio = dlg.RpmRatio;
                        }
                    }
                    catch (NmcpException ex)
                    {
                        // A failure skips the later fields, but the description below is still
                        // applied.
                        ex.Title = "BSR Setting";
                        _loadCaseController.HandlerException(ex);
                    }
                    
                    // The description shown in the BSR button cell is taken from the dialog when
                    // the dialog supplies one.
                    if (dlg.BSRSettingDescription != null)
                    {
                        selectLoadCase.BSRDescrpition = dlg.BSRSettingDescription;
                    }
                }

                UpdateLoadCaseDataGridView();
            }

        }

        /// <summary>
        /// Handles the CellClick event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;
            LoadCase lc = loadCaseBindingSource.Current as LoadCase;

            // Clicks on headers (index -1), and clicks while no case is current, are ignored.
            if ((lc == null) || (e.ColumnIndex == -1) || (e.RowIndex == -1))
            {
                return;
            }

            DataGridViewCell cell = dgv[e.ColumnIndex, e.RowIndex];

            //Speed;If Is pitch Ratio or CP
            if (TvcDataModelHelper.IsUsePitchRatioForAxis(null))
            {
                // Tooltips for columns 3 to 5 follow the axis. A pitch-ratio axis gets unitless
                // texts. Otherwise torque-driven, pitch and constant-torque cases get rpm texts,
                // variable-torque cases get percent texts, and any other type gets none from here.
                if (dgv.Columns[e.ColumnIndex].Index == 3)
                {
                    cell.ToolTipText = "Pitch ratio min [-]";
                }

                if (dgv.Columns[e.ColumnIndex].Index == 4)
                {
                    cell.ToolTipText = "Pitch ratio max [-]";
                }

                if (dgv.Columns[e.ColumnIndex].Index == 5)
                {
                    cell.ToolTipText = "Step [-]";
                }
            }
            else
            {
                if (lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.TorqueDriven) || lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.Pitch)
                    || lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.ConstantTorque))
                {
                    if (dgv.Columns[e.ColumnIndex].Index == 3)
                    {
                        cell.ToolTipText = "Speed min [rpm]";
                    }

                    if (dgv.Columns[e.ColumnIndex].Index == 4)
                    {
                        cell.ToolTipText = "Speed max [rpm]";
                    }

                    if (dgv.Columns[e.ColumnIndex].Index == 5)
                    {
                        cell.ToolTipText = "Step [rpm]";
                    }
                }

                if (lc.Type == EnumHelper.Description(LoadCaseSettingsEnum.VariableTorque))
                {
                    if (dgv.Columns[e.ColumnIndex].Index == 3)
                    {
                        cell.ToolTipText = "Torque min [%]";
                    }

                    if (dgv.Columns[e.ColumnIndex].Index == 4)
                    {
                        cell.ToolTipText = "Torque max [%]";
                    }

                    if (dgv.Columns[e.ColumnIndex].Index == 5)
                    {
                        cell.ToolTipText = "Step [%]";
                    }
                }
            }
            
        
        }

        /// <summary>
        /// Handles the DataBindingComplete event of the dgvLoadCases control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewBindingCompleteEventArgs"/> instance containing the event data.</param>
        private void dgvLoadCases_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Nothing is bound without a mode.
            if (_om == null)
            {
                return;
            }

            IList<Element> listPropeller = TvcDataModel.Current.GetElements<Propeller>();
            // Here the propeller flag means any engaged propeller. The refresh instead looks for a
            // controllable-pitch propeller.
            bool hasFPPropeller = listPropeller.Any(t => t.Enagaged);
            
            IList<Element> listGenerator = TvcDataModel.Current.GetElements<Generator>();
            bool hasGenerator = listGenerator.Any(t => t.Enagaged);

            // Writes the firing-status and excitation captions into the cases before they are
            // copied into the cells.
            SetLoadCaseParameters(_om, hasFPPropeller, listPropeller, hasGenerator, listGenerator);

            // Cells 7, 8, 9 and 11 are the firing-status, generator-set, excitation and BSR
            // buttons. Rows are visited up to the mode's case count.
            for (int rowindex = 0; rowindex < _om.LoadCaseList.Count; rowindex++)
            {
                //Firing status
                DataGridViewButtonCell firingstatuscell = dgvLoadCases.Rows[rowindex].Cells[7] as DataGridViewButtonCell;
                //Generator set...
                DataGridViewButtonCell gensetcell = dgvLoadCases.Rows[rowindex].Cells[8] as DataGridViewButtonCell;
                //Torsional...
                DataGridViewButtonCell torsioncell = dgvLoadCases.Rows[rowindex].Cells[9] as DataGridViewButtonCell;
                //BSRCell
                DataGridViewButtonCell bsrcell = dgvLoadCases.Rows[rowindex].Cells[11] as DataGridViewButtonCell;

                bool isHasEngagedDieselEngine = TvcDataModel.Current.GetElements<DieselEngine>().Any(t => t.Enagaged);
                LoadCase lc = dgvLoadCases.Rows[rowindex].DataBoundItem as LoadCase;
                if (lc == null)
                {
                    continue;
                }

                // Set the generator's caption
                if (gensetcell != null)
                {
                    gensetcell.Value = GeneratorSet;
                }

                // Set the diesel engine's caption
                if (firingstatuscell != null)
                {
                    // Without an engaged diesel, the case's firing status is forced back to
                    // normal, both in the model and in the cell.
                    if (isHasEngagedDieselEngine)
                    {
                        firingstatuscell.Value = lc.FiringStatus;
                    }
                    else
                    {
                        lc.FiringStatus = EnumHelper.Description(FiringStatusDescriptionEnum.Normal);
                        firingstatuscell.Value = EnumHelper.Description(FiringStatusDescriptionEnum.Normal);
                    }
                }

                // Set the torsional...
                if (torsioncell != null)
                {
                    torsioncell.Value = lc.IceExcitationCase;
                }

                //Set the BSRCell
                if (bsrcell!=null)
                {
                    bsrcell.Value = lc.BSRDescrpition;
                }

            }

            //Set comob's drop down list width
            Graphics graph = this.CreateGraphics();
            // The drop-down width is the widest item, measured in the control's font, plus 20
            // pixels. A widest item of 300 pixels gives 320.
            Type.DropDownWidth = Convert.ToInt32(Type.Items.Cast<string>().Select(item => graph.MeasureString(item, Font).Width).Max()) + 20;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the tabControlOperatingMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tabControlOperatingMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The add/delete tool strip is shown only while the load-case page is selected.
            if (tabControlOperatingMode.SelectedTab == tabPageLoadCase)
            {
                toolStripLoadCases.Visible = true;
            }
            else if (tabControlOperatingMode.SelectedTab == tabPagePowerInfo)
            {
                toolStripLoadCases.Visible = false;
            }
        }

        /// <summary>
        /// Handles the SizeChanged event of the TvcLoadCaseCtrl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TvcLoadCaseCtrl_SizeChanged(object sender, EventArgs e)
        {
            // Measures both tab captions in their own fonts to find where the tab headers end.
            int lcTextWidth = (int)tabPageLoadCase.CreateGraphics().MeasureString(tabPageLoadCase.Text, tabPageLoadCase.Font).Width;
            int pwTextWidth = (int)tabPagePowerInfo.CreateGraphics().MeasureString(tabPagePowerInfo.Text, tabPagePowerInfo.Font).Width;

            // The tab height follows the Add button's height so the strip lines up with the tab
            // row. The strip then sits 20 pixels to the right of both captions: captions of 70 and
            // 110 pixels put it at x = 200, y = 1.
            tabControlOperatingMode.ItemSize = new Size(tabControlOperatingMode.ItemSize.Width, btnAddLoadCase.Height);
            //the tool bar on continerpane's caption bar;
            toolStripLoadCases.Location = new Point(lcTextWidth + pwTextWidth + 20, 1);
        }

        #endregion Event handlers
    }
}
