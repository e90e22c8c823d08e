/*
 * Sets up an editor for loading conditions and their load tables: it refreshes headers and
 * tooltips on the grids and tool strips, and picks which tool strip buttons and grid columns apply
 * for the current rule category and analysis mode (intact, special operation, survival, flooding
 * or fatigue). It also attaches update managers to three grids through their Tag property.
 * ConfigureControl drives the whole sequence and calls the column-visibility and frame-number
 * column helpers. SetReadOnly switches editing on or off across every grid and tool strip and
 * records the state in _isReadOnly. Shared flags include _controlsSizeInitialized, which keeps
 * sizing to the first configuration, and _processCellValueChanged, which ConfigureControl turns on
 * only as its last step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;


using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        #region Configure Controls
        /// <summary>
        /// Runs the full configuration in a fixed order: headers, tooltips, column visibility,
        /// data-table managers, one-time sizing, tool strip visibility per mode, then column
        /// creation and data sources. It returns at once when there is no load data set, and it
        /// throws for rule category 2 before any grid gets a manager.
        /// </summary>
        protected virtual void ConfigureControl()
        {
            // All three update managers further down read their tables from this data set, so
            // nothing can be configured without it.
            CompAndLoadsDS LoadDS = _ctrl.Ship.CompAndLoads.DataSet;

            // A missing data set leaves every grid, tool strip and flag as it was, including
            // _processCellValueChanged.
            if (LoadDS == null)
                return;
            // Only these six grids get the generic header update. The specific headers are applied
            // right after, so they take precedence over the generic ones on the same columns.
            UpdateColumnHeaders(dataGridViewLoadingConditions);
            UpdateColumnHeaders(dataGridViewCompartmentLoads);
            UpdateColumnHeaders(dataGridViewDeckLoads);
            UpdateColumnHeaders(dataGridViewWheelLoads);
            UpdateColumnHeaders(dataGridViewAccelerations);
            UpdateColumnHeaders(dataGridViewDynamicSeaPressure);
            UpdateSpecificColumnHeaders();

            // The three-line load type tooltip applies when a bulk carrier notation is set under
            // category 3, or when the ship is a dry cargo ship under category 4. Passenger ship
            // conditions are excluded.
            if ((_ctrl.RuleCategory == 3 && _ctrl.ClassNotationBulkCarrier > 0) ||
                (_ctrl.RuleCategory == 4 && _ctrl.IsDryCargoShip))
            {
                if (ConditionType != ConditionTypeEnum.PassengerShip)
                {
                    colLoadType.ToolTipText = "Compartment load type";
                    colLoadType.ToolTipText += "\nBulk cargo: Cargo hold is fully filled";
                    colLoadType.ToolTipText += "\nHeavy bulk: Cargo hold is partially filled";
                }
            }

            // These generic tooltip updates run after the load type text above is built, then the
            // specific ones run last, in the same pattern as the headers.
            UpdateColumnToolTipTexts(dataGridViewLoadingConditions);
            UpdateColumnToolTipTexts(dataGridViewCompartmentLoads);
            UpdateColumnToolTipTexts(dataGridViewDeckLoads);
            UpdateColumnToolTipTexts(dataGridViewWheelLoads);
            UpdateColumnToolTipTexts(dataGridViewAccelerations);
            UpdateColumnToolTipTexts(dataGridViewDynamicSeaPressure);
            UpdateSpecificColumnToolTipTexts();

            UpdateToolStripToolTipTexts(toolStripLC);
            UpdateToolStripToolTipTexts(toolStripCL);
            UpdateToolStripToolTipTexts(toolStripDL);
            UpdateToolStripToolTipTexts(toolStripWL);
            UpdateToolStripToolTipTexts(toolStripAC);
            UpdateToolStripToolTipTexts(toolStripDP);

            // Visibility is decided here, before the update managers and dynamic columns exist.
            // Columns added later by CreateLoadingConditionsColumns are not covered by this call.
            ShowRelevantLoadingConditionColumns();
            ShowRelevantCompLoadColumns();
            ShowRelevantDynamicSeapressureColumns();

            // The name column gets a fixed 120 px width in every mode except fatigue. Fatigue
            // keeps whatever width it already has.
            if (!IsFatigue)
            {
                colName.Width = 120;
            }

            // The recalculate-targets button is hidden unconditionally here.
            toolStripLCRecalcTargets.Visible = false;

            // In fatigue mode, rule categories 0, 1 and 3 hide both the create-new and copy
            // buttons. The two identical conditions are evaluated separately, one for each button.
            if (IsFatigue)
            {
                if (_ctrl.RuleCategory == 0 || _ctrl.RuleCategory == 1 || _ctrl.RuleCategory == 3)
                {
                    toolStripLCCreateNew.Visible = false;
                }
                if (_ctrl.RuleCategory == 0 || _ctrl.RuleCategory == 1 || _ctrl.RuleCategory == 3)
                {
                    toolStripLCCopy.Visible = false;
                }
            }

            // The information texts are updated before the category 2 check, so they are already
            // refreshed when that exception is thrown.
            UpdateTooltipTextsWhenUsedFromDialog();
            UpdateInformationTexts();
            // Category 2 stops configuration here. The grids get no update managers, no sizing
            // happens and _processCellValueChanged is not set.
            if (_ctrl.RuleCategory == 2)
                throw new Exception("Old RendaFen not available.");

            // Each grid's Tag holds the manager that applies edits to the named table.
            // DataTableCollection returns null for an unknown name, so the name must match a table
            // in the data set. Here, and for dynamic sea pressure, the manager also receives this
            // control; the compartment-load manager does not.
            dataGridViewLoadingConditions.Tag = new LoadCondDataTableUpdateManager(LoadDS.Tables["CLoadCondition"],
                                                                                    _ctrl,
                                                                                    this,
                                                                                    ConditionType);
            dataGridViewCompartmentLoads.Tag = new CompLoadDataTableUpdateManager(LoadDS.Tables["CCompLoadAttr"],
                                                                                    _ctrl,
                                                                                    ConditionType);
            dataGridViewDynamicSeaPressure.Tag = new DynamicSeaPressureDataTableUpdateManager(LoadDS.Tables["CDynamicSeaPressure"],
                                                                                    _ctrl,
                                                                                    this,
                                                                                    ConditionType);

            // Row heights, column widths and tool strip widths are set only on the first
            // successful configuration. Later calls keep any sizes the user has changed.
            if (!_controlsSizeInitialized)
            {
                InitializeRowsHeightAndColumnsWidth(dataGridViewLoadingConditions);
                InitializeRowsHeightAndColumnsWidth(dataGridViewCompartmentLoads);
                InitializeRowsHeightAndColumnsWidth(dataGridViewDeckLoads);
                InitializeRowsHeightAndColumnsWidth(dataGridViewWheelLoads);
                InitializeRowsHeightAndColumnsWidth(dataGridViewAccelerations);
                InitializeRowsHeightAndColumnsWidth(dataGridViewDynamicSeaPressure);
                InitializeToolStripWidth(toolStripLC);
                InitializeToolStripWidth(toolStripCL);
                InitializeToolStripWidth(toolStripDL);
                InitializeToolStripWidth(toolStripWL);
                InitializeToolStripWidth(toolStripAC);
                InitializeToolStripWidth(toolStripDP);
                _controlsSizeInitialized = true;
            }

            // These optional buttons may be null, so each one is checked before it is hidden. All
            // four start hidden regardless of mode.
            if (toolStripCLPointLoads != null)
            {
                toolStripCLPointLoads.Visible = false;
            }

            if (toolStripCraneLoads != null)
            {
                toolStripCraneLoads.Visible = false;
            }
            if (toolStripCLHatchCoverLoads != null)
            {
                toolStripCLHatchCoverLoads.Visible = false;
            }

            if (toolStripCLContOnDeckLoads != null)
            {
                toolStripCLContOnDeckLoads.Visible = false;
            }

            // Exactly one mode branch applies. When none matches, for example fatigue with a
            // category other than 5, the buttons below keep their current visibility.
            if (IsIntact)
            {
                toolStripCLHeaderLabel.Visible = false;
                toolStripCLCompartmentLoads.Visible = true;
                // Deck loads show for categories 3 to 7. Wheel loads show only for 4, 6 and 7, and
                // accelerations only for 5.
                toolStripCLDeckLoads.Visible = (_ctrl.RuleCategory == 3) || (_ctrl.RuleCategory == 4) ||
                    (_ctrl.RuleCategory == 5) || (_ctrl.RuleCategory == 6) || (_ctrl.RuleCategory == 7);
                toolStripCLWheelLoads.Visible = (_ctrl.RuleCategory == 4) || (_ctrl.RuleCategory == 6) || (_ctrl.RuleCategory == 7);
                toolStripCLAccelerations.Visible = _ctrl.RuleCategory == 5;
                // Because && binds tighter than ||, this is three alternatives: a drilling unit in
                // worldwide or benign-restricted-transit operation, a production and storage unit
                // in harsh or benign-restricted-transit conditions, or a well intervention unit
                // with the last flag. Any one of them shows the button.
                toolStripCLDynamicSeaPressure.Visible = _ctrl.ShipHM.ApplicableRules.IsDrillingUnit && (_ctrl.ShipHM.ApplicableRules.IsOffshoreWorldwideOperation ||
                                                                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                                        _ctrl.ShipHM.ApplicableRules.IsProductionAndStorageUnit && (_ctrl.ShipHM.ApplicableRules.IsOffshoreHarshEnvironment ||
                                                                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||

                                                        _ctrl.ShipHM.ApplicableRules.IsWellInterventionUnit && 
                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIPandMODU;
            }
            else if (IsSpecialOperation)
            {
                toolStripCLHeaderLabel.Visible = false;
                toolStripCLCompartmentLoads.Visible = true;
                // Special operation shows every section except wheel loads, whatever the rule
                // category.
                toolStripCLDeckLoads.Visible = true;
                toolStripCLWheelLoads.Visible = false;
                toolStripCLAccelerations.Visible = true;
                toolStripCLDynamicSeaPressure.Visible = true;
            }
            else if (IsSurvival)
            {
                toolStripCLHeaderLabel.Visible = false;
                toolStripCLCompartmentLoads.Visible = true;
                toolStripCLDeckLoads.Visible = (_ctrl.RuleCategory == 3) || (_ctrl.RuleCategory == 4) ||
                    (_ctrl.RuleCategory == 5) || (_ctrl.RuleCategory == 6) || (_ctrl.RuleCategory == 7);
                // Unlike intact mode, survival shows wheel loads only for category 4.
                toolStripCLWheelLoads.Visible = (_ctrl.RuleCategory == 4);
                toolStripCLAccelerations.Visible = _ctrl.RuleCategory == 5;
                toolStripCLDynamicSeaPressure.Visible = _ctrl.ShipHM.ApplicableRules.IsDrillingUnit && (_ctrl.ShipHM.ApplicableRules.IsOffshoreWorldwideOperation ||
                                                                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                                        _ctrl.ShipHM.ApplicableRules.IsProductionAndStorageUnit && (_ctrl.ShipHM.ApplicableRules.IsOffshoreHarshEnvironment ||
                                                                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||


                                                        _ctrl.ShipHM.ApplicableRules.IsWellInterventionUnit &&
                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIPandMODU;

            }
            else if (IsFatigue && _ctrl.RuleCategory == 5)
            {
                // Fatigue with category 5 sets only these four buttons. The deck and wheel load
                // buttons keep their earlier visibility.
                toolStripCLHeaderLabel.Visible = false;
                toolStripCLCompartmentLoads.Visible = true;
                toolStripCLAccelerations.Visible = true;
                toolStripCLDynamicSeaPressure.Visible = _ctrl.ShipHM.ApplicableRules.IsDrillingUnit && (_ctrl.ShipHM.ApplicableRules.IsOffshoreWorldwideOperation ||
                                                                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||
                                                        _ctrl.ShipHM.ApplicableRules.IsProductionAndStorageUnit && (_ctrl.ShipHM.ApplicableRules.IsOffshoreHarshEnvironment ||
                                                                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreBenignRestictedTransit) ||


                                                        _ctrl.ShipHM.ApplicableRules.IsWellInterventionUnit &&
                                                        _ctrl.ShipHM.ApplicableRules.IsOffshoreOBBEBEX_RU_SHIPandMODU;
            }

            // The frame-number columns must get the ship's frame table before the grids are bound
            // through SetComboBoxDataSource and the header updates.
            UpdateDeckLoadFrameNoColumns();
            CreateLoadingConditionsColumns();
            CreateWheelLoadsColumns();

            SetComboBoxDataSource();

            UpdateLoadingConditionsHeader();

            UpdateVisiblePanels();

            // Categories 4 and 5 connect each load button column to MelvenixRv5Command. Not every
            // button column exists in every setup, so each field is checked for null, and an
            // absent column is simply skipped.
            if (_ctrl.RuleCategory == 4 || _ctrl.RuleCategory == 5)
            {
                if (colStillWaterBendingMomentButton != null)
                    colStillWaterBendingMomentButton.loadCmd = MelvenixRv5Command;
                if (colWaveBendingMomentButton != null)
                    colWaveBendingMomentButton.loadCmd = MelvenixRv5Command;

                if (_colStillWaterVerticalMomentButtonSag != null)
                    _colStillWaterVerticalMomentButtonSag.loadCmd = MelvenixRv5Command;
                if (_colStillWaterVerticalMomentButtonHog != null)
                    _colStillWaterVerticalMomentButtonHog.loadCmd = MelvenixRv5Command;
                if (_colWaveVerticalMomentButtonSag != null)
                    _colWaveVerticalMomentButtonSag.loadCmd = MelvenixRv5Command;
                if (_colWaveVerticalMomentButtonHog != null)
                    _colWaveVerticalMomentButtonHog.loadCmd = MelvenixRv5Command;
                if (_colWaveHorizontalMomentButton != null)
                    _colWaveHorizontalMomentButton.loadCmd = MelvenixRv5Command;

                if (_colStillWaterShearForceButtonPos != null)
                    _colStillWaterShearForceButtonPos.loadCmd = MelvenixRv5Command;
                if (_colStillWaterShearForceButtonNeg != null)
                    _colStillWaterShearForceButtonNeg.loadCmd = MelvenixRv5Command;
                if (_colWaveShearForceButtonPos != null)
                    _colWaveShearForceButtonPos.loadCmd = MelvenixRv5Command;
                if (_colWaveShearForceButtonNeg != null)
                    _colWaveShearForceButtonNeg.loadCmd = MelvenixRv5Command;

                if (_colStillWaterTorsionButton != null)
                    _colStillWaterTorsionButton.loadCmd = MelvenixRv5Command;
                if (_colWaveTorsionButton != null)
                    _colWaveTorsionButton.loadCmd = MelvenixRv5Command;

                // These eight bi-moment columns cover the OST and OSA variants, sides 1 and 2, P
                // and S.
                if (_colBiMomentOst1P != null)
                    _colBiMomentOst1P.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOst2P != null)
                    _colBiMomentOst2P.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOst1S != null)
                    _colBiMomentOst1S.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOst2S != null)
                    _colBiMomentOst2S.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOsa1P != null)
                    _colBiMomentOsa1P.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOsa2P != null)
                    _colBiMomentOsa2P.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOsa1S != null)
                    _colBiMomentOsa1S.loadCmd = MelvenixRv5Command;
                if (_colBiMomentOsa2S != null)
                    _colBiMomentOsa2S.loadCmd = MelvenixRv5Command;
            }

            // The two recalculate-interpolated buttons are hidden when present, and null checks
            // guard against absent ones.
            if (toolStripACRecalculateInterpolated != null)
            {
                toolStripACRecalculateInterpolated.Visible = false;
            }
            if (toolStripDPRecalculateInterpolated != null)
            {
                toolStripDPRecalculateInterpolated.Visible = false;
            }

            // Cell-change processing is enabled only now, after all columns, managers and data
            // sources are in place. The early return and the category 2 exception both leave it
            // off.
            _processCellValueChanged = true;
        }

        #endregion

        #region Update Lists
        /// <summary>
        /// Gives the deck load aft and forward position columns the ship's frame table and the dsmm
        /// data set format, so both columns use the same frame numbering.
        /// </summary>
        protected void UpdateDeckLoadFrameNoColumns()
        {
            colDLXAft.FrameTable = _ctrl.Ship.FrameTable;
            colDLXFwd.FrameTable = _ctrl.Ship.FrameTable;
            colDLXAft.DSFormat = FrameNoDataSetFormat.dsmm;
            colDLXFwd.DSFormat = FrameNoDataSetFormat.dsmm;
        }

        /// <summary>
        /// Same setup for the point load centre-of-gravity column. ConfigureControl does not call
        /// it.
        /// </summary>
        protected void UpdatePointLoadFrameNoColumns()
        {
            colPLXcog.FrameTable = _ctrl.Ship.FrameTable;
            colPLXcog.DSFormat = FrameNoDataSetFormat.dsmm;
        }

        /// <summary>
        /// Same setup for the crane position column. ConfigureControl does not call it.
        /// </summary>
        protected void UpdateCraneLoadFrameNoColumns()
        {
            colCranePosX.FrameTable = _ctrl.Ship.FrameTable;
            colCranePosX.DSFormat = FrameNoDataSetFormat.dsmm;
        }
        #endregion

        /// <summary>
        /// Covers all ten grids, including hatch cover, container on deck, point and crane loads,
        /// which ConfigureControl does not touch. Tool strips are disabled when val is true.
        /// </summary>
        public void SetReadOnly(bool val)
        {
            dataGridViewLoadingConditions.ReadOnly = val;
            dataGridViewCompartmentLoads.ReadOnly = val;
            dataGridViewHatchCoverLoads.ReadOnly = val;
            dataGridViewContOnDeckLoads.ReadOnly = val;
            dataGridViewDeckLoads.ReadOnly = val;
            dataGridViewWheelLoads.ReadOnly = val;
            dataGridViewPointLoads.ReadOnly = val;
            dataGridViewCraneLoads.ReadOnly = val;
            dataGridViewAccelerations.ReadOnly = val;
            dataGridViewDynamicSeaPressure.ReadOnly = val;

            toolStripDP.Enabled = !val;
            toolStripAC.Enabled = !val;
            toolStripWL.Enabled = !val;
            toolStripDL.Enabled = !val;
            toolStripHL.Enabled = !val;
            toolStripCD.Enabled = !val;
            toolStripPL.Enabled = !val;
            toolStripCL.Enabled = !val;
            toolStripCrane.Enabled = !val;
            toolStripLCHeader.Enabled = !val;
            toolStripLC.Enabled = !val;
            // _isReadOnly is assigned before UpdateLoadingConditionsButtons runs, so any use of
            // the flag there sees the new state.
            _isReadOnly = val;

            UpdateLoadingConditionsButtons();
        }

        /// <summary>
        /// Builds a list of column names for the current mode and rule category, then shows exactly
        /// those columns and hides every other one. The list order only matters for membership, not
        /// for display order. Example: intact with category 6 leaves only name, condition and
        /// draught visible.
        /// </summary>
        private void ShowRelevantLoadingConditionColumns()
        {
            List<string> relevantColumns = new List<string>();

            if (IsFatigue)
            {
                // A category without a case adds nothing, which hides every loading condition
                // column.
                switch (_ctrl.RuleCategory)
                {
                    case 2:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colPastOperation.Name);
                            relevantColumns.Add(colFractionOfOperation.Name);
                            relevantColumns.Add(colYearsAtSea.Name);
                            relevantColumns.Add(colfe.Name);
                            relevantColumns.Add(colDraughtAP.Name);
                            relevantColumns.Add(colDraughtFP.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            relevantColumns.Add(colCb.Name);
                            relevantColumns.Add(colIgnoreMeanStresses.Name);
                            relevantColumns.Add(colStillWaterBendingMomentButton.Name);
                            break;
                        }
                    case 0:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colRrollgyr.Name);
                            relevantColumns.Add(colGM.Name);
                            relevantColumns.Add(colCb.Name);
                            relevantColumns.Add(colStillWaterBendingMoment.Name);
                            break;
                        }
                    case 1:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colDraughtAP.Name);
                            relevantColumns.Add(colDraughtFP.Name);
                            relevantColumns.Add(colTr.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            relevantColumns.Add(colLifeTimeFraction.Name);
                            relevantColumns.Add(colStillWaterBendingMoment.Name);
                            break;
                        }
                    case 3:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            // Displacement and waterplane area appear in category 3 only when the
                            // IsCsr_IACS flag is set. Categories 4 and 5 check IsMelvenix_IACS
                            // instead.
                            if (_ctrl.ShipHM.ApplicableRules.IsCsr_IACS)
                            {
                                relevantColumns.Add(colDisplacement.Name);
                                relevantColumns.Add(colWaterPlaneArea.Name);                        
                            }
                            relevantColumns.Add(colLifeTimeFraction.Name);

                            break;
                        }
                    case 4:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colfe.Name);
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            if (_ctrl.ShipHM.ApplicableRules.IsMelvenix_IACS)
                            {
                                relevantColumns.Add(colDisplacement.Name);
                                relevantColumns.Add(colWaterPlaneArea.Name);
                            }
                            
                            relevantColumns.Add(colLifeTimeFraction.Name);
                            // Categories 4 and 5 in fatigue add the same
                            // permissible-bending-moment fraction and wave bending moment button
                            // columns after the lifetime fraction.
                            relevantColumns.Add(colFractionMaxPermissibleSWBM.Name);
                            relevantColumns.Add(colWaveBendingMomentButton.Name);
                            break;
                        }
                    case 5:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            // The past-operation column is shown only when the prescriptive-loads
                            // conversion check returns true. This requires MelvenixRv5Command to be a
                            // CommonCommand_PrescriptiveLoads, otherwise the cast throws.
                            if (MelvenixRv5Command.GetConversion(false))
                            {
                                relevantColumns.Add(colPastOperation.Name);
                            }
                            
                            relevantColumns.Add(colfe.Name);
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            relevantColumns.Add(colLifeTimeFraction.Name);
                            relevantColumns.Add(colFractionMaxPermissibleSWBM.Name);
                            relevantColumns.Add(colWaveBendingMomentButton.Name);
                            break;
                        }
                    default:
                        break;
                }
            }

            else if (IsIntact)
            {
                switch (_ctrl.RuleCategory)
                {
                    case 1:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colDraughtAP.Name);
                            relevantColumns.Add(colDraughtFP.Name);
                            relevantColumns.Add(colTr.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            relevantColumns.Add(colStillWaterBendingMoment.Name);
                            break;
                        }
                    case 3:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            
                            // The density type column shows only for bulk carrier notation values
                            // 12 and 13. Any other value, including 0, leaves it hidden.
                            if (_ctrl.ClassNotationBulkCarrier == 13 ||
                                _ctrl.ClassNotationBulkCarrier == 12)
                            {
                                relevantColumns.Add(colDensityType.Name);
                            }
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            if (_ctrl.ShipHM.ApplicableRules.IsCsr_IACS)
                            {
                                relevantColumns.Add(colDisplacement.Name);
                                relevantColumns.Add(colWaterPlaneArea.Name);
                            }
                            break;
                        }
                    case 4:
                    case 5:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            // For categories 4 and 5, density type shows when the hold-filling
                            // option applies or IsBCLIQ is true. Either one is enough.
                            if (MelvenixRv5Command.IsHoldFillingOptionApplicable() || IsBCLIQ)
                            {
                                relevantColumns.Add(colDensityType.Name);
                            }
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            if (_ctrl.ShipHM.ApplicableRules.IsMelvenix_IACS)
                            {
                                relevantColumns.Add(colDisplacement.Name);
                                relevantColumns.Add(colWaterPlaneArea.Name);
                            }
                            
                            break;
                        }
                    // Category 7 shows only name and condition, and category 6 adds draught to
                    // those.
                    case 6:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colDraught.Name);
                            break;
                        }
                    case 7:
                        {
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colCondition.Name);
                            break;
                        }
                    default:
                        break;
                }

            }
            

            else if (IsSpecialOperation)
            {
                // Special operation adds columns only for category 4. Any other category leaves
                // the list empty and hides every column.
                if (_ctrl.RuleCategory == 4)
                {
                    relevantColumns.Add(colName.Name);
                    relevantColumns.Add(colCondition.Name);
                    if (MelvenixRv5Command.IsHoldFillingOptionApplicable() || IsBCLIQ)
                    {
                        relevantColumns.Add(colDensityType.Name);
                    }
                    relevantColumns.Add(colDraught.Name);
                    relevantColumns.Add(colKr.Name);
                    relevantColumns.Add(colGM.Name);
                    if (_ctrl.ShipHM.ApplicableRules.IsMelvenix_IACS)
                    {
                        relevantColumns.Add(colDisplacement.Name);
                        relevantColumns.Add(colWaterPlaneArea.Name);
                    }
                    // These names are string literals rather than column fields. They must equal
                    // the Name of the button columns, and a name with no matching column has no
                    // effect.
                    relevantColumns.Add("colStillWaterVerticalMomentButtonSag");
                    relevantColumns.Add("colStillWaterVerticalMomentButtonHog");
                    relevantColumns.Add("colWaveVerticalMomentButtonSag");
                    relevantColumns.Add("colWaveVerticalMomentButtonHog");
                    relevantColumns.Add("colWaveHorizontalMomentButton");
                    relevantColumns.Add("colStillWaterShearForceButtonPos");
                    relevantColumns.Add("colStillWaterShearForceButtonNeg");
                    relevantColumns.Add("colWaveShearForceButtonPos");
                    relevantColumns.Add("colWaveShearForceButtonNeg");
                    // Torsion and bi-moment columns show only when the ship has a large deck
                    // opening.
                    if (_ctrl.ShipHM.ApplicableRules.HasLargeDeckOpening)
                    {
                        relevantColumns.Add("colStillWaterTorsionButton");
                        relevantColumns.Add("colWaveTorsionButton");

                        relevantColumns.Add("colBiMoment_OST_1P");
                        relevantColumns.Add("colBiMoment_OST_2P");
                        relevantColumns.Add("colBiMoment_OST_1S");
                        relevantColumns.Add("colBiMoment_OST_2S");
                        relevantColumns.Add("colBiMoment_OSA_1P");
                        relevantColumns.Add("colBiMoment_OSA_2P");
                        relevantColumns.Add("colBiMoment_OSA_1S");
                        relevantColumns.Add("colBiMoment_OSA_2S");
                    }
                }
            }
            else if (IsFlooding)
            {
                switch (_ctrl.RuleCategory)
                {
                    case 3:
                        {
                            relevantColumns.Add(colName.Name);

                            // Under category 3 flooding, any non-zero bulk carrier notation shows
                            // the application column. Density type still needs 12 or 13.
                            if (_ctrl.ClassNotationBulkCarrier > 0)
                            {
                                relevantColumns.Add(colApplication.Name);
                            }

                            if (_ctrl.ClassNotationBulkCarrier == 13 ||
                                _ctrl.ClassNotationBulkCarrier == 12)
                            {
                                relevantColumns.Add(colDensityType.Name);
                            }

                            relevantColumns.Add(colCondition.Name);
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colKr.Name);
                            relevantColumns.Add(colGM.Name);
                            if (_ctrl.ShipHM.ApplicableRules.IsCsr_IACS)
                            {
                                relevantColumns.Add(colDisplacement.Name);
                                relevantColumns.Add(colWaterPlaneArea.Name);
                            }
                            
                            break;
                        }
                    case 4:
                    case 5:
                        {
                            relevantColumns.Add(colName.Name);

                            // The flooded transverse bulkhead check is evaluated twice, once for
                            // the application column and once for density type. When it is false,
                            // neither column shows.
                            if (MelvenixRv5Command.IsFloodedTransverseBulkheadLoadsApplicable())
                            {
                                relevantColumns.Add(colApplication.Name);
                            }

                            relevantColumns.Add(colCondition.Name);
                            if (MelvenixRv5Command.IsFloodedTransverseBulkheadLoadsApplicable())
                            {
                                relevantColumns.Add(colDensityType.Name);
                            }
                            // Flooding with categories 4 and 5 adds no draught, Kr or GM columns,
                            // unlike category 3.
                            if (_ctrl.ShipHM.ApplicableRules.IsMelvenix_IACS)
                            {
                                relevantColumns.Add(colDisplacement.Name);
                                relevantColumns.Add(colWaterPlaneArea.Name);
                            }

                            break;
                        }
                    case 6:
                    case 7:
                        {
                            // Categories 6 and 7 share one set of name, draught and flooded heel
                            // angle, with no condition column.
                            relevantColumns.Add(colName.Name);
                            relevantColumns.Add(colDraught.Name);
                            relevantColumns.Add(colHeelAngleFlooded.Name);
                                                    break;
                        }
                    default:
                        break;
                }
            }
            else if (IsSurvival)
            {
                // Survival shows columns only for category 5. Unlike intact mode, it does not
                // consult IsBCLIQ for density type.
                if (_ctrl.RuleCategory == 5)
                {
                    relevantColumns.Add(colName.Name);
                    relevantColumns.Add(colCondition.Name);
                    if (MelvenixRv5Command.IsHoldFillingOptionApplicable())
                    {
                        relevantColumns.Add(colDensityType.Name);
                    }
                    relevantColumns.Add(colDraught.Name);
                    relevantColumns.Add(colKr.Name);
                    relevantColumns.Add(colGM.Name);
                }
            }

            // Visibility follows list membership by name for every column in the grid. An empty
            // list hides all columns, and duplicate names in the list have no extra effect.
            foreach (DataGridViewColumn column in dataGridViewLoadingConditions.Columns)
            {
                column.Visible = relevantColumns.Contains(column.Name);
            }
        }
    }
}
