/*
 * Builds and fills the extra compartment-load grid columns that this finite element control needs.
 * CreateNewCompartmentLoadColumnsGalreTo appends text, combo and link columns to
 * dataGridViewCompartmentLoads and skips any column already created; in fatigue mode it leaves out
 * three of them. SetComboBoxColumnsDataSource then picks a rule branch from the control's rule
 * category. It fills the pick list of each combo column that exists, giving it a data source plus
 * ValueMember and DisplayMember names. Which list is chosen depends on flags of _ctrl and its ship
 * rules, such as fatigue mode, bulk, dry cargo, container, gas and LFL. Every fill is guarded by a
 * null check, so a column created after a fill call has no list until the fill runs again.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using static GALDALOR.Nauticus.Hull.Model.Loads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    #region FEMLoadCondAndCompLoadsCtrl
    // Used when WinCSIS is used in FEA context.
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        #region CreateNewCompartmentLoadColumnsGalreTo

        /// <summary>
        /// Adds the compartment-load columns used for MELVENIX RV5 rules. Each column is created only
        /// while its field is still null, so calling this again never adds a duplicate column to
        /// the grid.
        /// </summary>
        private void CreateNewCompartmentLoadColumnsGalreTo()
        {
            // colPressureValveSettingFEA
            if (colPressureValveSettingFEA == null)
            {
                // The field is assigned before the column is added, so the null check above treats
                // the column as created on every later call.
                colPressureValveSettingFEA = new DataGridViewTextBoxColumn();
                string tooltip = "Setting pressure of safety valves, Ppv.\n" +
                    "Only applicable for tanks arranged with pressure relief valves\n" +
                    "(specified in compartment data)";
                SetDataGridViewTextBoxColumnProperties(colPressureValveSettingFEA, "colPressureValveSettingFEA",
                        "Design\nvapour\npressure\\n(kN/m2)", tooltip, "mPressureValveSettingS", 62);
                // Columns.Add appends at the end, so the order of these blocks sets the
                // left-to-right order of the new columns after those already in the grid.
                dataGridViewCompartmentLoads.Columns.Add(colPressureValveSettingFEA);
            }

            // In fatigue mode the density factor, valve flag and temperature load columns are not
            // created. The valve setting column above and the container and type columns below are
            // created in both modes.
            if (!IsFatigue)
            {
                // colDensityFactor
                if (colDensityFactor == null)
                {
                    colDensityFactor = new DataGridViewTextBoxColumn();
                    // The tooltip is built line by line: each \n starts a new line, and \t indents
                    // the factor values under their case heading.
                    string tooltip = "Factor for joint probability of occurrence of cargo density and maximum\nsea state in 25 years design life";
                    tooltip = tooltip + "\n";
                    tooltip = tooltip + "\nFor cargo tanks filled with oil or oil products cargo:";
                    tooltip = tooltip + "\n\tfcd = 0.88";
                    tooltip = tooltip + "\nFor other cases:";
                    tooltip = tooltip + "\n\tfcd = 1.0";
                    SetDataGridViewTextBoxColumnProperties(colDensityFactor, "colDensityFactor",
                        "Density\nfactor,\nfcd", tooltip, "mDensityFactor", 60);
                    dataGridViewCompartmentLoads.Columns.Add(colDensityFactor);
                }

                // colPressureValveEnabled
                if (colPressureValveEnabled == null)
                {
                    // This is a text column, not a check box column, so the bound
                    // PressureValveEnabled value is shown as text.
                    colPressureValveEnabled = new DataGridViewTextBoxColumn();
                    SetDataGridViewTextBoxColumnProperties(colPressureValveEnabled, "colPressureValveEnabled",
                        "Pressure valve fitted", "", "PressureValveEnabled", 50);
                    dataGridViewCompartmentLoads.Columns.Add(colPressureValveEnabled);
                }

                // colCLTemperatureLink
                if (colCLTemperatureLink == null)
                {
                    // Details

                    colCLTemperatureLink = new DataGridViewLinkColumn();
                    // Unlike the other columns, this link column is set up property by property
                    // instead of through a helper, and its cell text is bound to
                    // mTemperatureLoadDescription.
                    colCLTemperatureLink.DataPropertyName = "mTemperatureLoadDescription";
                    colCLTemperatureLink.HeaderText = "Temperature\\nload\\n(deg Celsius)";
                    colCLTemperatureLink.Name = "colCLTemperatureLink";
                    colCLTemperatureLink.ToolTipText = "Definition of temperature loads in gas tank\\nClick the link label in the cell to edit the temperature load";
                    colCLTemperatureLink.Width = 90;

                    dataGridViewCompartmentLoads.Columns.Add(colCLTemperatureLink);

                    ////////////////////////////////////////////////
                    // Change properties

                    DataGridColumnDisableManager colDisableManager = new DataGridColumnDisableManager();

                    // The disable manager is reached only through the column's Tag. Any code that
                    // reads the Tag gets this same object, so the dialog assigned on the next line
                    // is reachable through it too.
                    colCLTemperatureLink.Tag = colDisableManager;

                    // The dialog is created once, with the argument "none", when the column is
                    // made, and it is kept on the manager.
                    colDisableManager.LinkDialog = new GALDALOR.Nauticus.Hull.CsisWinNEO.Dialogs.TemperatureLoadDlg("none");
                }
            }

            // colContainerBay
            if (colContainerBay == null)
            {
                // This combo column gets no items here. Its list of bays comes from
                // CreateContainerBaysDataSource in the MELVENIX fill branch, and neither the CSR-H
                // branch nor the shared steps in this file fill it.
                colContainerBay = new DataGridViewComboBoxColumn();
                string tooltip = "Container bay\nPlease note that existing containers in bay will be deleted if container bay is changed";
                SetDataGridViewComboBoxColumnProperties(colContainerBay, "colContainerBay",
                    "Container\nbay", tooltip, "rContainerBay", 80);
                dataGridViewCompartmentLoads.Columns.Add(colContainerBay);
            }

            // colContainersInBay
            if (colContainersInBay == null)
            {
                // Bound to mContainersDescription, so each cell shows that text as a link label.
                colContainersInBay = new DataGridViewLinkColumn();
                string tooltip = "Containers in bay\nClick the link label in the cell to edit containers";
                SetDataGridViewLinkColumnProperties(colContainersInBay, "colContainersInBay",
                    "Containers\nin bay", tooltip, "mContainersDescription", 80);
                dataGridViewCompartmentLoads.Columns.Add(colContainersInBay);
            }

            // colCompartmentType 
            if (colCompartmentType == null)
            {
                // This column and the LC column below have empty tooltips and are created in both
                // fatigue and non-fatigue modes.
                colCompartmentType = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colCompartmentType, "colCompartmentType",
                    "Compartment\ntype", "", "CompartmentType", 50);
                dataGridViewCompartmentLoads.Columns.Add(colCompartmentType);
            }

            // colLoadingConditionLC
            if (colLoadingConditionLC == null)
            {
                colLoadingConditionLC = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(colLoadingConditionLC, "colLoadingConditionLC",
                    "LC", "", "LoadConditionLC", 50);
                dataGridViewCompartmentLoads.Columns.Add(colLoadingConditionLC);
            }
        }
        #endregion

        #region SetComboBoxColumnsDataSource

        /// <summary>
        /// Fills the pick lists of the combo box columns. It chooses between the MELVENIX (RV5 and RU)
        /// branch and the CSR-H branch by rule category; for any other category those lists are
        /// left unchanged. The bulk-liquid and filling-height steps below run for every rule
        /// category.
        /// </summary>
        private void SetComboBoxColumnsDataSource()
        {
            // There is no default case, so an unlisted category goes straight on to the bulk
            // liquid step without changing any list.
            switch (_ctrl.RuleCategory)
            {
                case CategoryEnum.GALRETO_1996:
                case CategoryEnum.MELVENIX_RV_2004_July:
                    SetComboBoxColumnsDataSourceGalreTo();
                    break;
                case CategoryEnum.CsrSideShell:
                    SetComboBoxColumnsDataSourceCsrH();
                    break;
            }

            // Comparing with true treats a null ShipHM, a null ApplicableRules and a null flag
            // alike as off, so nothing is added in those cases.
            if (_ctrl.ShipHM?.ApplicableRules?.IsBCLIQ == true)
            {
                // The load type column is found by its name in the grid, not through a field. The
                // as cast gives null if the column is missing or is not a combo column, and then
                // this step is skipped.
                DataGridViewComboBoxColumn column = GetDataGridViewColumn(
                    dataGridViewCompartmentLoads, "colLoadType") as DataGridViewComboBoxColumn;
                if (column != null)
                {
                    // Entries are added only when the column's source is an ArrayList; a source of
                    // any other type is left as it is. The list is changed in place, so the object
                    // the column already points at gains the entries.
                    ArrayList list = column.DataSource as ArrayList;
                    if (list != null)
                    {
                        // Insert new items before the last one (None)
                        list.Insert(list.Count - 1, new CompLoadTypeEntry((int)CompLoadTypeEnum.BCLiquidAny,
                            CompLoadType.ShortText(CompLoadTypeEnum.BCLiquidAny)));
                        // Each insert goes at Count - 1, which keeps the final item last. Example:
                        // [A, None] becomes [A, Any, None], then [A, Any, Low, None], then [A,
                        // Any, Low, High, None]. An empty list would give index -1, which
                        // ArrayList.Insert rejects with an ArgumentOutOfRangeException.
                        if (_ctrl.ShipHM?.ApplicableRules?.IsBCLIQCat2 == true)
                        {
                            list.Insert(list.Count - 1, new CompLoadTypeEntry((int)CompLoadTypeEnum.BCLiquidCatIILow,
                                CompLoadType.ShortText(CompLoadTypeEnum.BCLiquidCatIILow)));
                            list.Insert(list.Count - 1, new CompLoadTypeEntry((int)CompLoadTypeEnum.BCLiquidCatIIHigh,
                                CompLoadType.ShortText(CompLoadTypeEnum.BCLiquidCatIIHigh)));
                        }

                        // The list is assigned back only after all inserts, so the column is given
                        // the list in its final order.
                        column.DataSource = list;
                    }
                }
            }

            // This is skipped when the column was never created or is hidden, so a hidden column
            // keeps whatever list it had before.
            if (colRefPointCalculationUsed != null && colRefPointCalculationUsed.Visible)
            {
                // BDF requires some extra calculation options.
                colRefPointCalculationUsed.DataSource = _ctrl?.IsBdf == true
                    ? HsrFillingHeightCalculation.DataSourceHeavyBulkForBDF 
                    : HsrFillingHeightCalculation.DataSourceHeavyBulk;
                // The cell value is read from each item's Calculation property, and the shown text
                // comes from DisplayString.
                colRefPointCalculationUsed.ValueMember = "Calculation";
                colRefPointCalculationUsed.DisplayMember = "DisplayString";
            }
        }

        #region SetComboBoxColumnsDataSourceCsrH

        /// <summary>
        /// Fills the combo columns for the CSR-H rule branch. Fatigue mode sets the fatigue
        /// condition list and the fatigue load cases; otherwise only the ordinary load case list is
        /// set. The bulk carrier notation and the combination carrier flag then choose the load
        /// type list.
        /// </summary>
        private void SetComboBoxColumnsDataSourceCsrH()
        {
            if (IsFatigue)
            {
                if (colConditionFatigue != null)
                {
                    bool? isCsrCombinationCarrier = _ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier;

                    // A bulk carrier notation above zero counts as bulk. When the combination flag
                    // is null, !null is null and null == true is false, so both bulk tests fail
                    // and the tank fatigue list is chosen. Example: notation 1 with flag false
                    // gives the bulk list, notation 1 with flag true gives the combination list,
                    // and notation 0 gives the tank list.
                    if ((_ctrl.ClassNotationBulkCarrier > 0) && !isCsrCombinationCarrier == true)
                    {
                        colConditionFatigue.DataSource = LoadingType.DataSourceCSRHBulkFatigue;
                    }
                    else if ((_ctrl.ClassNotationBulkCarrier > 0) && (isCsrCombinationCarrier == true))
                    {
                        colConditionFatigue.DataSource = LoadingType.DataSourceCSRHBulkCombinationCarrierFatigue;
                    }
                    else
                    {
                        colConditionFatigue.DataSource = LoadingType.DataSourceCSRHTankFatigue;
                    }
                
                    // ValueMember names the item property stored in the cell, and DisplayMember
                    // names the one shown in the drop-down. Both must be property names of the
                    // items in the chosen list.
                    colConditionFatigue.ValueMember = "Condition";
                    colConditionFatigue.DisplayMember = "DisplayString";
                }

                if (colLoadCase != null)
                {
                    colLoadCase.DataSource = HSRLoadCase.DataSourceFatigue;
                    colLoadCase.ValueMember = "LoadCase";
                    colLoadCase.DisplayMember = "DisplayString";
                }
            }
            else
            {
                if (colLoadCase != null)
                {
                    // Outside fatigue mode, only the load case list is set in this branch, and
                    // colConditionFatigue is left as it was.
                    colLoadCase.DataSource = HSRLoadCase.DataSource;
                    colLoadCase.ValueMember = "LoadCase";
                    colLoadCase.DisplayMember = "DisplayString";
                }
            }

            if (colHogSag != null)
            {
                colHogSag.DataSource = HSRHogSag.DataSource;
                colHogSag.ValueMember = "Sagging";
                colHogSag.DisplayMember = "DisplayString";
            }

            if (colBMCorrection != null)
            {
                colBMCorrection.DataSource = HSRMomentCorrection.DataSource;
                colBMCorrection.ValueMember = "BMCorrection";
                colBMCorrection.DisplayMember = "DisplayString";
            }

            if (colSFCorrection != null)
            {
                colSFCorrection.DataSource = HSRShearForceCorrection.DataSource;
                colSFCorrection.ValueMember = "SFCorrection";
                colSFCorrection.DisplayMember = "DisplayString";
            }

            if (colTargetSFBulkhead != null)
            {
                colTargetSFBulkhead.DataSource = TargetSFBulkhead.DataSource;
                colTargetSFBulkhead.ValueMember = "Position";
                colTargetSFBulkhead.DisplayMember = "DisplayString";
            }

            // The horizontal and torsional correction columns reuse the vertical moment correction
            // list and its BMCorrection value member, so all three columns offer the same choices.
            if (colHBMCorrection != null)
            {
                colHBMCorrection.DataSource = HSRMomentCorrection.DataSource;
                colHBMCorrection.ValueMember = "BMCorrection";
                colHBMCorrection.DisplayMember = "DisplayString";
            }

            if (colTMCorrection != null)
            {
                colTMCorrection.DataSource = HSRMomentCorrection.DataSource;
                colTMCorrection.ValueMember = "BMCorrection";
                colTMCorrection.DisplayMember = "DisplayString";
            }

            // The vertical and horizontal target positions use two lists from
            // TargetCalculationPosition, while the torsional one uses TargetTMPosition.
            if (colTargetCalcPosVBM != null)
            {
                colTargetCalcPosVBM.DataSource = TargetCalculationPosition.DataSourceVBM;
                colTargetCalcPosVBM.ValueMember = "Position";
                colTargetCalcPosVBM.DisplayMember = "DisplayString";
            }

            if (colTargetCalcPosHBM != null)
            {
                colTargetCalcPosHBM.DataSource = TargetCalculationPosition.DataSourceHBM;
                colTargetCalcPosHBM.ValueMember = "Position";
                colTargetCalcPosHBM.DisplayMember = "DisplayString";
            }

            if (colTargetCalcPosTM != null)
            {
                colTargetCalcPosTM.DataSource = TargetTMPosition.DataSourceCalculation;
                colTargetCalcPosTM.ValueMember = "Position";
                colTargetCalcPosTM.DisplayMember = "DisplayString";
            }

            DataGridViewComboBoxColumn column = GetDataGridViewColumn(
                dataGridViewCompartmentLoads, "colLoadType") as DataGridViewComboBoxColumn;
            if (column != null)
            {
                if (_ctrl.ClassNotationBulkCarrier > 0)
                {
                    // Here the combination test uses != true, so a null flag counts as not a
                    // combination carrier. A bulk notation above zero then gets the plain bulk FEA
                    // list.
                    if (_ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier != true)
                    {
                        column.DataSource = CompLoadType.DataSourceCSRHBulkFEA;
                    }
                    else
                    {
                        column.DataSource = CompLoadType.DataSourceCSRHBulkCombinationCarrierFEA;
                    }
                }
                else
                {
                    column.DataSource = CompLoadType.DataSourceCSRHTankFEA;
                }

                column.ValueMember = "RuleCode";
                column.DisplayMember = "DisplayString";
            }

            if (colLoadTypeForLoadArea != null)
            {
                colLoadTypeForLoadArea.DataSource = LoadTypeForLoadArea.DataSource;
                colLoadTypeForLoadArea.ValueMember = "LoadType";
                colLoadTypeForLoadArea.DisplayMember = "DisplayString";
            }

            // Uses the same filling height choice as the reference point column in the caller: a
            // BDF control gets the heavy bulk list for BDF, but only when the column exists and is
            // visible.
            if (colFillCalculationUsed != null && colFillCalculationUsed.Visible)
            {
                colFillCalculationUsed.DataSource = _ctrl?.IsBdf == true
                    ? HsrFillingHeightCalculation.DataSourceHeavyBulkForBDF
                    : HsrFillingHeightCalculation.DataSourceHeavyBulk;
                colFillCalculationUsed.ValueMember = "Calculation";
                colFillCalculationUsed.DisplayMember = "DisplayString";
            }
        }

        #endregion

        #region SetComboBoxColumnsDataSourceGalreTo

        /// <summary>
        /// Fills the combo box columns for MELVENIX RV5 and MELVENIX RU rules. The gas (IGC) and LFL flags
        /// can be null, and only a value of true counts as on.
        /// </summary>
        private void SetComboBoxColumnsDataSourceGalreTo()
        {
            // Both flags are read once and kept nullable. They steer the gas carrier and RV5
            // scenario lists and every load type choice below.
            bool? isIgcLoadsToBeIncluded = _ctrl.ShipHM?.ApplicableRules?.IsIgcLoadsToBeIncluded;
            bool? isLfl = _ctrl.ShipHM?.ApplicableRules?.IsLFL;

            // Fatigue mode fills the fatigue condition and fatigue load case columns; otherwise
            // the load scenario and ordinary load case columns are filled.
            if (IsFatigue)
            {
                if (colConditionFatigue != null)
                {
                    bool? isCsrCombinationCarrier = _ctrl.ShipHM?.ApplicableRules?.IsCSRCombinationCarrier;

                    // The Rv5 fatigue condition is taken from the  csr conditions
                    if ((_ctrl.IsDryCargoShip) && (!isCsrCombinationCarrier == true))
                    {
                        colConditionFatigue.DataSource = LoadingType.DataSourceCSRHBulkFatigue;
                    }
                    else if ((_ctrl.IsDryCargoShip) && (isCsrCombinationCarrier == true))
                    {
                        colConditionFatigue.DataSource = LoadingType.DataSourceCSRHBulkCombinationCarrierFatigue;
                    }
                    else
                    {
                        colConditionFatigue.DataSource = LoadingType.DataSourceCSRHTankFatigue;
                    }

                    colConditionFatigue.ValueMember = "Condition";
                    colConditionFatigue.DisplayMember = "DisplayString";
                }

                if (colLoadCase != null)
                {
                    colLoadCase.DataSource = HSRLoadCase.DataSourceFatigue;
                    colLoadCase.ValueMember = "LoadCase";
                    colLoadCase.DisplayMember = "DisplayString";
                }
            }
            else
            {
                if (colLoadScenario != null)
                {
                    // The tests run in order and the first matching ship type wins, so an offshore
                    // unit gets an offshore list even if it is also flagged as a container
                    // carrier. Drilling and well intervention units get the IncOperating list, and
                    // other offshore units get the general one.
                    if (_ctrl.ShipHM.ApplicableRules.IsOBBEBEX_Offshore)
                    {
                        if (_ctrl.ShipHM.ApplicableRules.IsDrillingUnit || _ctrl.ShipHM.ApplicableRules.IsWellInterventionUnit)
                        {
                            colLoadScenario.DataSource = HSRLoadScenario.DataSourceOBBEBEXOffshoreIncOperating;
                        }
                        else
                        {
                            colLoadScenario.DataSource = HSRLoadScenario.DataSourceOBBEBEXOffshoreGeneral;
                        }
                    }
                    else if (_ctrl.ShipHM.ApplicableRules.IsTankerForLiquefiedGasSubnotation)
                    {
                        // This list, like the RV5 default below, receives the nullable gas loads
                        // flag itself rather than a plain boolean.
                        colLoadScenario.DataSource = HSRLoadScenario.DataSourceOBBEBEXGasCarrierIndependentTanks(isIgcLoadsToBeIncluded);
                    }
                    else if (_ctrl.ShipHM.ApplicableRules.IsContainerCarrier)
                    {
                        colLoadScenario.DataSource = HSRLoadScenario.DataSourceOBBEBEXContainerCarrier;
                    }
                    else
                    {
                        // Ships that match none of the earlier types get the RV5 scenario list.
                        colLoadScenario.DataSource = HSRLoadScenario.DataSourceRV5(isIgcLoadsToBeIncluded);
                    }
                    colLoadScenario.ValueMember = "LoadScenario";
                    colLoadScenario.DisplayMember = "DisplayString";
                }

                if (colLoadCase != null)
                {
                    colLoadCase.DataSource = HSRLoadCase.DataSource;
                    colLoadCase.ValueMember = "LoadCase";
                    colLoadCase.DisplayMember = "DisplayString";
                }
            }

            if (colHogSag != null)
            {
                colHogSag.DataSource = HSRHogSag.DataSource;
                colHogSag.ValueMember = "Sagging";
                colHogSag.DisplayMember = "DisplayString";
            }

            if (colBMCorrection != null)
            {
                colBMCorrection.DataSource = HSRMomentCorrection.DataSource;
                colBMCorrection.ValueMember = "BMCorrection";
                colBMCorrection.DisplayMember = "DisplayString";
            }

            if (colSFCorrection != null)
            {
                colSFCorrection.DataSource = HSRShearForceCorrection.DataSource;
                colSFCorrection.ValueMember = "SFCorrection";
                colSFCorrection.DisplayMember = "DisplayString";
            }

            if (colTargetSFBulkhead != null)
            {
                colTargetSFBulkhead.DataSource = TargetSFBulkhead.DataSource;
                colTargetSFBulkhead.ValueMember = "Position";
                colTargetSFBulkhead.DisplayMember = "DisplayString";
            }

            if (colHBMCorrection != null)
            {
                colHBMCorrection.DataSource = HSRMomentCorrection.DataSource;
                colHBMCorrection.ValueMember = "BMCorrection";
                colHBMCorrection.DisplayMember = "DisplayString";
            }

            if (colTMCorrection != null)
            {
                colTMCorrection.DataSource = HSRMomentCorrection.DataSource;
                colTMCorrection.ValueMember = "BMCorrection";
                colTMCorrection.DisplayMember = "DisplayString";
            }

            if (colTargetCalcPosVBM != null)
            {
                colTargetCalcPosVBM.DataSource = TargetCalculationPosition.DataSourceVBM;
                colTargetCalcPosVBM.ValueMember = "Position";
                colTargetCalcPosVBM.DisplayMember = "DisplayString";
            }

            if (colTargetCalcPosHBM != null)
            {
                colTargetCalcPosHBM.DataSource = TargetCalculationPosition.DataSourceHBM;
                colTargetCalcPosHBM.ValueMember = "Position";
                colTargetCalcPosHBM.DisplayMember = "DisplayString";
            }

            if (colTargetCalcPosTM != null)
            {
                colTargetCalcPosTM.DataSource = TargetTMPosition.DataSourceCalculation;
                colTargetCalcPosTM.ValueMember = "Position";
                colTargetCalcPosTM.DisplayMember = "DisplayString";
            }

            DataGridViewComboBoxColumn loadTypeCombo = GetDataGridViewColumn(
                dataGridViewCompartmentLoads, "colLoadType") as DataGridViewComboBoxColumn;

            if (loadTypeCombo != null)
            {
                // The load type lists form a grid of ship kind by fuel flags. The kinds are tank,
                // container, and dry cargo, which splits into ore and bulk. Each kind has four
                // variants: gas and LFL, gas only, LFL only, or neither.
                if (_ctrl.IsDryCargoShip == false)
                {
                    // Container/ Tank
                    if (_ctrl.ClassNotationContainerCarrier == false)
                    {
                        // Tank
                        if (isIgcLoadsToBeIncluded == true && isLfl == true)
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexTankGasAndLflFueled;
                        }
                        else if (isIgcLoadsToBeIncluded == true)
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexTankGasFueled;
                        }
                        else if (isLfl == true)
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexTankLflFueled;
                        }
                        else
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexTankFEA;
                        }
                    }
                    else
                    {
                        // Container
                        if (isIgcLoadsToBeIncluded == true && isLfl == true)
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexContainerGasAndLflFueled;
                        }
                        else if (isIgcLoadsToBeIncluded == true)
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexContainerGasFueled;
                        }
                        else if (isLfl == true)
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexContainerLflFueled;
                        }
                        else
                        {
                            loadTypeCombo.DataSource = CompLoadType.DataSourceObbeBexContainerFEA;
                        }
                    }
                }
                else
                {
                    // Dry Cargo
                    if (isIgcLoadsToBeIncluded == true && isLfl == true)
                    {
                        // Ore carriers get the ore cargo variant of the same fuel case. The ore
                        // flag is read from ShipData.Ship, not from _ctrl.
                        loadTypeCombo.DataSource = (ShipData.Ship.ApplicableRules.IsOreCarrier) 
                            ? CompLoadType.DataSourceObbeBexOreCargoGasAndLflFueled
                            : CompLoadType.DataSourceObbeBexBulkGasAndLflFueled;
                    }
                    else if (isIgcLoadsToBeIncluded == true)
                    {
                        loadTypeCombo.DataSource = (ShipData.Ship.ApplicableRules.IsOreCarrier)
                            ? CompLoadType.DataSourceObbeBexOreCargoGasFueled
                            : CompLoadType.DataSourceObbeBexBulkGasFueled;
                    }
                    else if (isLfl == true)
                    {
                        loadTypeCombo.DataSource = (ShipData.Ship.ApplicableRules.IsOreCarrier)
                            ? CompLoadType.DataSourceObbeBexOreCargoLflFueled
                            : CompLoadType.DataSourceObbeBexBulkLflFueled;
                    }
                    else
                    {
                        loadTypeCombo.DataSource = (ShipData.Ship.ApplicableRules.IsOreCarrier)
                            ? CompLoadType.DataSourceObbeBexOreCargoFEA
                            : CompLoadType.DataSourceObbeBexBulkFEA;
                    }
                }

                // Whichever list was picked, the cell stores each entry's RuleCode and shows its
                // DisplayString.
                loadTypeCombo.ValueMember = "RuleCode";
                loadTypeCombo.DisplayMember = "DisplayString";
            }
            if (colContainerBay != null)
            {
                // The bay list is built anew from the current bay rows on each call, so bays added
                // or removed since the last fill appear only after this runs again. Without a data
                // set, the source is set to null.
                colContainerBay.DataSource = CreateContainerBaysDataSource();
                colContainerBay.ValueMember = "ContainerBay";
                colContainerBay.DisplayMember = "DisplayString";
            }

            // In this file, only this branch fills the additional load, deck load and hatch cover
            // load type columns; the CSR-H branch sets just the load area column.
            if (colAdditionalLoadType != null)
            {
                colAdditionalLoadType.DataSource = AdditionalDesignLoadType.DataSource;
                colAdditionalLoadType.ValueMember = "LoadType";
                colAdditionalLoadType.DisplayMember = "DisplayString";
            }

            if (colLoadTypeForLoadArea != null)
            {
                colLoadTypeForLoadArea.DataSource = LoadTypeForLoadArea.DataSource;
                colLoadTypeForLoadArea.ValueMember = "LoadType";
                colLoadTypeForLoadArea.DisplayMember = "DisplayString";
            }

            if (colLoadTypeForDeckLoad != null)
            {
                colLoadTypeForDeckLoad.DataSource = LoadTypeForDeckLoads.DataSource;
                colLoadTypeForDeckLoad.ValueMember = "LoadType";
                colLoadTypeForDeckLoad.DisplayMember = "DisplayString";
            }

            if (colLoadTypeOnHatchCovers != null)
            {
                colLoadTypeOnHatchCovers.DataSource = LoadTypeOnHatchCovers.DataSource;
                colLoadTypeOnHatchCovers.ValueMember = "LoadType";
                colLoadTypeOnHatchCovers.DisplayMember = "DisplayString";
            }

            if (colFillCalculationUsed != null && colFillCalculationUsed.Visible)
            {
                colFillCalculationUsed.DataSource = _ctrl?.IsBdf == true
                    ? HsrFillingHeightCalculation.DataSourceHeavyBulkForBDF
                    : HsrFillingHeightCalculation.DataSourceHeavyBulk;
                colFillCalculationUsed.ValueMember = "Calculation";
                colFillCalculationUsed.DisplayMember = "DisplayString";
            }
        }

        /// <summary>
        /// Builds the pick list for the container bay column from the bay table of the ship's
        /// compartment data set. Returns null when _ctrl, its Ship or the data set is null, because
        /// the null-conditional chain stops at the first null.
        /// </summary>
        private List<MELVENIXContainerBayEntry> CreateContainerBaysDataSource()
        {
            if (_ctrl?.Ship?.CompAndLoads.DataSet == null) return null;

            List<MELVENIXContainerBayEntry> entries = new List<MELVENIXContainerBayEntry>();

            // A blank entry always comes first, so the list has at least one item even when no bay
            // rows qualify.
            entries.Add(new MELVENIXContainerBayEntry("", ""));

            foreach (CContainerBay bay in _ctrl.Ship.CompAndLoads.DataSet.CContainerBayTable)
            {
                // Deleted rows are skipped because reading the current values of a deleted DataRow
                // throws, and detached rows are also skipped. Rows that lack an id or a name are
                // left out as well.
                if (bay != null && bay.RowState != DataRowState.Deleted && bay.RowState != DataRowState.Detached && 
                    !bay.IsC_OIDNull() && !bay.IsmNameNull())
                {
                    // Each entry carries the row's C_OID and mName, and the entries keep the
                    // table's row order after the blank one.
                    entries.Add(new MELVENIXContainerBayEntry(bay.C_OID, bay.mName));
                }
            }

            return entries;
        }

        #endregion
        #endregion SetComboBoxColumnsDataSource
    }
    #endregion FEMLoadCondAndCompLoadsCtrl
}
