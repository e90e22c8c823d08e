/*
 * Commits pending grid edits and adds extra columns to the loading-condition and wheel-load grids,
 * based on the rule category and the condition flags. UpdateShipDsFromGrids ends in-progress cell
 * edits so that values the user has typed reach the bound data before anything reads it. The
 * column builders keep each added column in a field and create it only while that field is null,
 * so calling them again never adds the same column twice. The static setters copy a name, header,
 * tooltip, bound property name and width onto a column; the combo and check-box versions also turn
 * on sorting.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using Microsoft.VisualBasic;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO {
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase {
        /// <summary>
        /// Run this before reading the bound data. Setting CurrentCell to null makes a DataGridView
        /// end the current edit and push the cell value to its data source. Without this, a value
        /// typed into a cell the user has not yet left would be missing. Grids that are not visible
        /// are skipped, so an edit left open in a hidden grid stays uncommitted. If the grid cannot
        /// commit or cancel the change, the CurrentCell setter throws InvalidOperationException,
        /// and that exception reaches the caller.
        /// </summary>
        internal void UpdateShipDsFromGrids() {
            //if value is entered in cell is still on edit mode then save it
            if (dataGridViewLoadingConditions.Visible && dataGridViewLoadingConditions.IsCurrentCellInEditMode) {
                dataGridViewLoadingConditions.CurrentCell = null;
            }
            // The grids are independent, so the order of these checks does not matter; each one
            // only touches its own grid.
            if (dataGridViewCompartmentLoads.Visible && dataGridViewCompartmentLoads.IsCurrentCellInEditMode) {
                dataGridViewCompartmentLoads.CurrentCell = null;
            }
            if (dataGridViewHatchCoverLoads.Visible && dataGridViewHatchCoverLoads.IsCurrentCellInEditMode) {
                dataGridViewHatchCoverLoads.CurrentCell = null;
            }
            if (dataGridViewContOnDeckLoads.Visible && dataGridViewContOnDeckLoads.IsCurrentCellInEditMode) {
                dataGridViewContOnDeckLoads.CurrentCell = null;
            }
            if (dataGridViewDeckLoads.Visible && dataGridViewDeckLoads.IsCurrentCellInEditMode) {
                dataGridViewDeckLoads.CurrentCell = null;
            }
            if (dataGridViewWheelLoads.Visible && dataGridViewWheelLoads.IsCurrentCellInEditMode) {
                dataGridViewWheelLoads.CurrentCell = null;
            }
            if (dataGridViewPointLoads.Visible && dataGridViewPointLoads.IsCurrentCellInEditMode) {
                dataGridViewPointLoads.CurrentCell = null;
            }
            if (dataGridViewCraneLoads.Visible && dataGridViewCraneLoads.IsCurrentCellInEditMode) {
                dataGridViewCraneLoads.CurrentCell = null;
            }
            if (dataGridViewAccelerations.Visible && dataGridViewAccelerations.IsCurrentCellInEditMode) {
                dataGridViewAccelerations.CurrentCell = null;
            }
        }

        #region CreateColumns

        /// <summary>
        /// Appends optional columns to dataGridViewLoadingConditions in two independent blocks. The
        /// first adds curve-button columns when RuleCategory is 4 and IsSpecialOperation is true.
        /// The second adds FSRU-mode and acceleration columns for categories 4 and 5 in intact or
        /// survival conditions. New columns go to the end of the grid, so the order of the code
        /// here is the left-to-right order on screen. A column that already has a field is not
        /// recreated or moved, even if the flags have changed since the last call.
        /// </summary>
        private void CreateLoadingConditionsColumns() {
            // The explicit == true comparison means that, if IsSpecialOperation is a nullable
            // flag, null is treated like false and no curve columns are added.
            if (this._ctrl.RuleCategory == 4 && IsSpecialOperation == true) {
                // All curve-button columns up to the torsion curves use this width; it is lowered
                // to 75 before the bi-moment columns.
                var buttonColumnWidth = 120;
                // These two columns are reconfigured on every call without a null check and are
                // not added to the grid here. If either one is null, the setter returns without
                // doing anything.
                SetDataGridButtonColumnProperties(colStillWaterBendingMomentButton, "colStillWaterBendingMomentButton", "Vertical still water\nBM curve", "Vertical still water bending moment curve", "mStillWaterBMCurve", buttonColumnWidth);
                SetDataGridButtonColumnProperties(colWaveBendingMomentButton, "colWaveBendingMomentButton", "Vertical wave\nBM curve", "Vertical wave bending moment curve", "mWaveBMCurve", buttonColumnWidth);
                if (_colStillWaterVerticalMomentButtonSag == null) {
                    // DataGridViewSWBMColumn is passed to a parameter typed
                    // DataGridViewHGLoadCurveColumn, so it must derive from that type; the same
                    // holds for each curve column class below.
                    _colStillWaterVerticalMomentButtonSag = new DataGridViewSWBMColumn();
                    SetDataGridButtonColumnProperties(_colStillWaterVerticalMomentButtonSag, "colStillWaterVerticalMomentButtonSag", "Vertical still water\nBM curve\nSagging", "Vertical still water bending moment curve, sagging", "mStillWaterBMCurveSag", buttonColumnWidth);
                    // ShowDescriptionOnly is set before the common properties here but after them
                    // for the sagging column; the order has no effect because the setter never
                    // touches this property.
                    _colStillWaterVerticalMomentButtonSag.ShowDescriptionOnly = true;
                    this.dataGridViewLoadingConditions.Columns.Add(this._colStillWaterVerticalMomentButtonSag);
                }
                if (_colStillWaterVerticalMomentButtonHog == null) {
                    _colStillWaterVerticalMomentButtonHog = new DataGridViewSWBMColumn();
                    // Two column objects of the same class are created, one bound to the sagging
                    // curve and one to the hogging curve. They differ only in name, header,
                    // tooltip and data property.
                    _colStillWaterVerticalMomentButtonHog.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colStillWaterVerticalMomentButtonHog, "colStillWaterVerticalMomentButtonHog", "Vertical still water\nBM curve\nHogging", "Vertical still water bending moment curve, hogging", "mStillWaterBMCurveHog", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colStillWaterVerticalMomentButtonHog);
                }
                if (_colWaveVerticalMomentButtonSag == null) {
                    _colWaveVerticalMomentButtonSag = new DataGridViewWaveBMColumn();
                    _colWaveVerticalMomentButtonSag.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colWaveVerticalMomentButtonSag, "colWaveVerticalMomentButtonSag", "Vertical wave\nBM curve\nSagging", "Vertical wave bending moment curve, sagging", "mWaveBMCurveSag", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colWaveVerticalMomentButtonSag);
                }
                if (_colWaveVerticalMomentButtonHog == null) {
                    _colWaveVerticalMomentButtonHog = new DataGridViewWaveBMColumn();
                    _colWaveVerticalMomentButtonHog.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colWaveVerticalMomentButtonHog, "colWaveVerticalMomentButtonHog", "Vertical wave\nBM curve\nHogging", "Vertical wave bending moment curve, hogging", "mWaveBMCurveHog", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colWaveVerticalMomentButtonHog);
                }
                if (_colWaveHorizontalMomentButton == null) {
                    _colWaveHorizontalMomentButton = new DataGridViewWaveHMColumn();
                    _colWaveHorizontalMomentButton.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colWaveHorizontalMomentButton, "colWaveHorizontalMomentButton", "Horizontal wave\nBM curve", "Horizontal wave bending moment curve", "mHorizontalWaveBMCurve", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colWaveHorizontalMomentButton);
                }
                // The shear-force columns come in positive/negative pairs, where the moment
                // columns above come in sagging/hogging pairs. The one horizontal wave moment
                // column has no such pair.
                if (_colStillWaterShearForceButtonPos == null) {
                    _colStillWaterShearForceButtonPos = new DataGridViewSWSFColumn();
                    _colStillWaterShearForceButtonPos.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colStillWaterShearForceButtonPos, "colStillWaterShearForceButtonPos", "Vertical still water\nSF curve\nPositive", "Vertical still water shear force curve, positive", "mVerticalStillwaterSFCurvePos", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colStillWaterShearForceButtonPos);
                }
                if (_colStillWaterShearForceButtonNeg == null) {
                    _colStillWaterShearForceButtonNeg = new DataGridViewSWSFColumn();
                    _colStillWaterShearForceButtonNeg.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colStillWaterShearForceButtonNeg, "colStillWaterShearForceButtonNeg", "Vertical still water\nSF curve\nNegative", "Vertical still water shear force curve, negative", "mVerticalStillwaterSFCurveNeg", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colStillWaterShearForceButtonNeg);
                }
                if (_colWaveShearForceButtonPos == null) {
                    _colWaveShearForceButtonPos = new DataGridViewWaveSFColumn();
                    _colWaveShearForceButtonPos.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colWaveShearForceButtonPos, "colWaveShearForceButtonPos", "Vertical wave\nSF curve\nPositive", "Vertical wave shear force curve, positive", "mVerticalWaveSFCurvePos", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colWaveShearForceButtonPos);
                }
                if (_colWaveShearForceButtonNeg == null) {
                    _colWaveShearForceButtonNeg = new DataGridViewWaveSFColumn();
                    _colWaveShearForceButtonNeg.ShowDescriptionOnly = true;
                    SetDataGridButtonColumnProperties(_colWaveShearForceButtonNeg, "colWaveShearForceButtonNeg", "Vertical wave\nSF curve\nNegative", "Vertical wave shear force curve, negative", "mVerticalWaveSFCurveNeg", buttonColumnWidth);
                    this.dataGridViewLoadingConditions.Columns.Add(this._colWaveShearForceButtonNeg);
                }

                // Torsion and bi-moment columns are added only when the applicable rules report a
                // large deck opening. Like the outer check, == true means that, if this is a
                // nullable flag, null counts as false.
                if (_ctrl.ShipHM.ApplicableRules.HasLargeDeckOpening == true) {
                    if (_colStillWaterTorsionButton == null) {
                        _colStillWaterTorsionButton = new DataGridViewSWTMColumn();
                        _colStillWaterTorsionButton.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colStillWaterTorsionButton, "colStillWaterTorsionButton", "Still water\ntorsion curve", "Still water torsion curve", "mStillwaterTorsionCurve", buttonColumnWidth);
                        this.dataGridViewLoadingConditions.Columns.Add(this._colStillWaterTorsionButton);
                    }
                    if (_colWaveTorsionButton == null) {
                        _colWaveTorsionButton = new DataGridViewWaveTMColumn();
                        _colWaveTorsionButton.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colWaveTorsionButton, "colWaveTorsionButton", "Wave\ntorsion curve", "Wave torsion curve", "mWaveTorsionCurve", buttonColumnWidth);
                        this.dataGridViewLoadingConditions.Columns.Add(this._colWaveTorsionButton);
                    }

                    // The eight bi-moment columns are narrower, 75 instead of 120. The variable is
                    // local, so this reset lasts only for this call.
                    buttonColumnWidth = 75;
                    if (_colBiMomentOst1P == null) {
                        _colBiMomentOst1P = new DataGridViewBiMColumn();
                        _colBiMomentOst1P.ShowDescriptionOnly = true;
                        // The bi-moment headers and names follow one pattern: an OST or OSA group,
                        // index 1 or 2, and P or S.
                        SetDataGridButtonColumnProperties(_colBiMomentOst1P, "colBiMoment_OST_1P", "Bi-moment\nOST-1P", "Bi-moment related to warping stresses, OST-1P", "mBiMoment_OST_1P", buttonColumnWidth);
                        // EDW is set to the CSRCurveHogOrSag member whose name matches the column.
                        // Each of the eight bi-moment columns gets a different member, while the
                        // name, header and data property follow the same suffix.
                        _colBiMomentOst1P.EDW = CSRCurveHogOrSag.BiMoment_OST_1P;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOst1P);
                    }
                    if (_colBiMomentOst2P == null) {
                        _colBiMomentOst2P = new DataGridViewBiMColumn();
                        _colBiMomentOst2P.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOst2P, "colBiMoment_OST_2P", "Bi-moment\nOST-2P", "Bi-moment related to warping stresses, OST-2P", "mBiMoment_OST_2P", buttonColumnWidth);
                        _colBiMomentOst2P.EDW = CSRCurveHogOrSag.BiMoment_OST_2P;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOst2P);
                    }
                    if (_colBiMomentOst1S == null) {
                        _colBiMomentOst1S = new DataGridViewBiMColumn();
                        _colBiMomentOst1S.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOst1S, "colBiMoment_OST_1S", "Bi-moment\nOST-1S", "Bi-moment related to warping stresses, OST-1S", "mBiMoment_OST_1S", buttonColumnWidth);
                        _colBiMomentOst1S.EDW = CSRCurveHogOrSag.BiMoment_OST_1S;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOst1S);
                    }
                    if (_colBiMomentOst2S == null) {
                        _colBiMomentOst2S = new DataGridViewBiMColumn();
                        _colBiMomentOst2S.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOst2S, "colBiMoment_OST_2S", "Bi-moment\nOST-2S", "Bi-moment related to warping stresses, OST-2S", "mBiMoment_OST_2S", buttonColumnWidth);
                        _colBiMomentOst2S.EDW = CSRCurveHogOrSag.BiMoment_OST_2S;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOst2S);
                    }
                    if (_colBiMomentOsa1P == null) {
                        _colBiMomentOsa1P = new DataGridViewBiMColumn();
                        _colBiMomentOsa1P.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOsa1P, "colBiMoment_OSA_1P", "Bi-moment\nOSA-1P", "Bi-moment related to warping stresses, OSA-1P", "mBiMoment_OSA_1P", buttonColumnWidth);
                        _colBiMomentOsa1P.EDW = CSRCurveHogOrSag.BiMoment_OSA_1P;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOsa1P);
                    }
                    if (_colBiMomentOsa2P == null) {
                        _colBiMomentOsa2P = new DataGridViewBiMColumn();
                        _colBiMomentOsa2P.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOsa2P, "colBiMoment_OSA_2P", "Bi-moment\nOSA-2P", "Bi-moment related to warping stresses, OSA-2P", "mBiMoment_OSA_2P", buttonColumnWidth);
                        _colBiMomentOsa2P.EDW = CSRCurveHogOrSag.BiMoment_OSA_2P;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOsa2P);
                    }
                    if (_colBiMomentOsa1S == null) {
                        _colBiMomentOsa1S = new DataGridViewBiMColumn();
                        _colBiMomentOsa1S.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOsa1S, "colBiMoment_OSA_1S", "Bi-moment\nOSA-1S", "Bi-moment related to warping stresses, OSA-1S", "mBiMoment_OSA_1S", buttonColumnWidth);
                        _colBiMomentOsa1S.EDW = CSRCurveHogOrSag.BiMoment_OSA_1S;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOsa1S);
                    }
                    if (_colBiMomentOsa2S == null) {
                        _colBiMomentOsa2S = new DataGridViewBiMColumn();
                        _colBiMomentOsa2S.ShowDescriptionOnly = true;
                        SetDataGridButtonColumnProperties(_colBiMomentOsa2S, "colBiMoment_OSA_2S", "Bi-moment\nOSA-2S", "Bi-moment related to warping stresses, OSA-2S", "mBiMoment_OSA_2S", buttonColumnWidth);
                        _colBiMomentOsa2S.EDW = CSRCurveHogOrSag.BiMoment_OSA_2S;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colBiMomentOsa2S);

                    }
                }
            }

            // This block does not depend on the special-operation block above. For category 4 both
            // blocks can run, and these columns then come after any curve columns.
            if (_ctrl.RuleCategory == 4 || _ctrl.RuleCategory == 5) {
                // Only intact or survival conditions get these columns. For any other condition
                // type in categories 4 or 5, nothing is added here.
                if (this.IsIntact == true || this.IsSurvival == true) {
                    if (this._colFsRuMode == null) {
                        // A check-box column bound to mIsFSRUmode. Its tooltip tells the user that
                        // checking it makes the IGC load calculation use a speed of 0 knots.
                        this._colFsRuMode = new DataGridViewCheckBoxColumn();
                        this._colFsRuMode.DataPropertyName = "mIsFSRUmode";
                        this._colFsRuMode.HeaderText = "FSRU mode";
                        this._colFsRuMode.Name = "colFSRUmode";
                        this._colFsRuMode.ToolTipText = "IGC load calculation will be based on speed 0 knots when this option is checked.";
                        // Width is in pixels, like every width passed to the setters in this file.
                        this._colFsRuMode.Width = 60;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colFsRuMode);

                    }
                    // The three user-defined acceleration columns (longitudinal, transverse,
                    // vertical) are text columns, 85 wide, with two-line headers. Their tooltips
                    // say the values are dimensionless, relative to gravity, and apply to every
                    // cargo tank in the condition.
                    if (this._colAl == null) {
                        this._colAl = new DataGridViewTextBoxColumn();
                        this._colAl.DataPropertyName = "mAcceleration_l";
                        this._colAl.HeaderText = "User defined\na_l";
                        this._colAl.Name = "colal";
                        this._colAl.ToolTipText = "Longitudinal acceleration.\nThe user-specified acceleration will be applied to all cargo tanks covered by this loading condition.\nDimensionless values relative to the acceleration of gravity.";
                        this._colAl.Width = 85;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colAl);
                    }
                    if (this._colAt == null) {
                        this._colAt = new DataGridViewTextBoxColumn();
                        this._colAt.DataPropertyName = "mAcceleration_t";
                        this._colAt.HeaderText = "User defined\na_t";
                        this._colAt.Name = "colat";
                        this._colAt.ToolTipText = "Transverse acceleration.\nThe user-specified acceleration will be applied to all cargo tanks covered by this loading condition.\nDimensionless values relative to the acceleration of gravity.";
                        this._colAt.Width = 85;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colAt);
                    }


                    if (this._colAv == null) {
                        this._colAv = new DataGridViewTextBoxColumn();
                        this._colAv.DataPropertyName = "mAcceleration_v";
                        this._colAv.HeaderText = "User defined\na_v";
                        this._colAv.Name = "colal";
                        this._colAv.ToolTipText = "Vertical acceleration.\nThe user-specified acceleration will be applied to all cargo tanks covered by this loading condition.\nDimensionless values relative to the acceleration of gravity.";
                        this._colAv.Width = 85;
                        this.dataGridViewLoadingConditions.Columns.Add(this._colAv);
                    }
                }
            }
        }

        /// <summary>
        /// Adds up to ten wheel-load columns to dataGridViewWheelLoads, in the order shown, but
        /// only for rule categories 4, 6 and 7. Like the loading-condition builder, each column is
        /// created once and kept in its field, so repeated calls add nothing new.
        /// </summary>
        private void CreateWheelLoadsColumns() {
            // Any category other than 4, 6 or 7 leaves the wheel-load grid exactly as it is,
            // including columns added by an earlier call.
            if (_ctrl.RuleCategory != 4 &&
                _ctrl.RuleCategory != 6 &&
                _ctrl.RuleCategory != 7) {
                return;
            }

            if (_colWlAxleLoad == null) {
                _colWlAxleLoad = new DataGridViewTextBoxColumn();
                // The header has three lines split by \n. The tooltip pairs the rule symbol with
                // its rule reference, and the column is bound to mAxleLoad.
                SetDataGridViewTextBoxColumnProperties(_colWlAxleLoad, "colWLAxleLoad", "Axle\nload\n(t)",
                                                        "Maximum axle load\nQ Pt.3 Ch.10 Sec.5 [Symbols]",
                                                        "mAxleLoad", 55);
                dataGridViewWheelLoads.Columns.Add(_colWlAxleLoad);
            }

            if (_colWlLoadAreasPerAxle == null) {
                _colWlLoadAreasPerAxle = new DataGridViewTextBoxColumn();
                SetDataGridViewTextBoxColumnProperties(_colWlLoadAreasPerAxle, "colWLLoadAreasPerAxle", "Load\nareas\nper axle",
                                                        "Number of load areas per axle\nn0 Pt.3 Ch.10 Sec.5 [2.1.1]",
                                                        "mLoadAreasPerAxle", 70);
                dataGridViewWheelLoads.Columns.Add(_colWlLoadAreasPerAxle);
            }

            if (_colWlWheelsInGroup == null) {
                // A combo-box column, so its setter also makes it sortable and flat-styled; the
                // list of choices is not set in this method.
                _colWlWheelsInGroup = new DataGridViewComboBoxColumn();
                SetDataGridViewComboBoxColumnProperties(_colWlWheelsInGroup, "colWLWheelsInGroup", "Wheels\nin\ngroup",
                                                        "Number of wheels in group\nPt.3 Ch.10 Sec.5 [2.1]",
                                                        "mWheelsInGroup", 80);
                dataGridViewWheelLoads.Columns.Add(_colWlWheelsInGroup);
            }

            if (_colWlLoadAreaAlongVehicle == null) {
                _colWlLoadAreaAlongVehicle = new DataGridViewTextBoxColumn();

                // This array is joined with newlines and passed as the column's tooltip, not its
                // header, so the user sees four lines when hovering.
                var headerText = new[] { "Extent of the design load area along the vehicle.",
                                         "If the load area is unknown, leave this field blank. In such cases",
                                         "the maximum tyre pressure will be used to calculate the load area",
                                         "a1, b1 Pt.3 Ch.10 Sec.5 [2.1.1] Figure 1" };

                // Category 6 labels the extent in metres; categories 4 and 7 label it in
                // millimetres. Only the header text changes: the bound property
                // mLoadAreaAlongVehicle and the width of 100 are the same in both branches.
                if (_ctrl.RuleCategory == 6) {
                    SetDataGridViewTextBoxColumnProperties(_colWlLoadAreaAlongVehicle, "colWLLoadAreaAlongVehicle", "Load area\nalong\nvehicle\n(m)",
                                                           String.Join("\n", headerText), "mLoadAreaAlongVehicle", 100);
                } else {
                    SetDataGridViewTextBoxColumnProperties(_colWlLoadAreaAlongVehicle, "colWLLoadAreaAlongVehicle", "Load area\nalong\nvehicle\n(mm)",
                                               String.Join("\n", headerText), "mLoadAreaAlongVehicle", 100);
                }
                dataGridViewWheelLoads.Columns.Add(_colWlLoadAreaAlongVehicle);
            }

            if (_colWlLoadAreaAcrossVehicle == null) {
                _colWlLoadAreaAcrossVehicle = new DataGridViewTextBoxColumn();
                // The tooltip lines are built again here with the first line changed to "across";
                // the other three lines match the along-vehicle tooltip.
                var headerText = new[] { "Extent of the design load area across the vehicle.",
                                         "If the load area is unknown, leave this field blank. In such cases",
                                         "the maximum tyre pressure will be used to calculate the load area",
                                         "a1, b1 Pt.3 Ch.10 Sec.5 [2.1.1] Figure 1" };

                // Same unit switch as the along-vehicle column: metres for category 6, millimetres
                // otherwise, with an identical binding and width.
                if (_ctrl.RuleCategory == 6) {
                    SetDataGridViewTextBoxColumnProperties(_colWlLoadAreaAcrossVehicle, "colWLLoadAreaAcrossVehicle", "Load area\nacross\nvehicle\n(m)",
                                                          String.Join("\n", headerText), "mLoadAreaAcrossVehicle", 100);
                } else {
                    SetDataGridViewTextBoxColumnProperties(_colWlLoadAreaAcrossVehicle, "colWLLoadAreaAcrossVehicle", "Load area\nacross\nvehicle\n(mm)",
                                                           String.Join("\n", headerText), "mLoadAreaAcrossVehicle", 100);
                }
                dataGridViewWheelLoads.Columns.Add(_colWlLoadAreaAcrossVehicle);
            }

            if (_colWlMaxTyrePressure == null) {
                _colWlMaxTyrePressure = new DataGridViewTextBoxColumn();
                // The header names the unit kN/m2. The tooltip says this value is used only when
                // the load area columns above are left blank.
                SetDataGridViewTextBoxColumnProperties(_colWlMaxTyrePressure, "colWLMaxTyrePressure", "Maximum\ntyre\npressure\n(kN/m2)",
                                                        "Maximum tyre pressure.\nOnly applicable when load area is unknown.\nP0 Pt.3 Ch.10 Sec.5 [2.1.2]",
                                                        "mMaxTyrePressure", 100);
                dataGridViewWheelLoads.Columns.Add(_colWlMaxTyrePressure);
            }

            if (_colWlCargoHandlingVehicle == null) {
                // DataGridViewCheckBoxColumnEx is passed to a parameter typed
                // DataGridViewCheckBoxColumn, so it must derive from it and gets the same sort
                // setting as any check-box column.
                _colWlCargoHandlingVehicle = new DataGridViewCheckBoxColumnEx();
                // Bound to mCargoHandelingVehicle, spelled as it stands; the binding only works if
                // the data object has a property with exactly this name.
                SetDataGridViewCheckBoxColumnProperties(_colWlCargoHandlingVehicle, "colWLCargoHandlingVehicle", "Cargo\nhandling\nvehicle",
                                                        "Cargo handling vehicle. Used to calculate maximum tyre pressure if not specified\nP0 Pt.3 Ch.10 Sec.5 [2.1.2]",
                                                        "mCargoHandelingVehicle", 95);
                dataGridViewWheelLoads.Columns.Add(_colWlCargoHandlingVehicle);
            }

            if (_colWlMovingDirection == null) {
                _colWlMovingDirection = new DataGridViewComboBoxColumn();
                // The second combo column, holding the vehicle's allowed direction of movement.
                // Its choices are also not set in this method.
                SetDataGridViewComboBoxColumnProperties(_colWlMovingDirection, "colWLMovingDirection", "Moving\ndirection",
                                                        "Select whether the vehicle may move freely, or is restricted\nto move either along the ship or athwartships.",
                                                        "mMovingDirection", 90);
                dataGridViewWheelLoads.Columns.Add(_colWlMovingDirection);
            }

            if (_colWlHarbourOnly == null) {
                _colWlHarbourOnly = new DataGridViewCheckBoxColumnEx();
                // Like the cargo-handling column, this uses the extended check-box type, so it
                // gets the same sort setting.
                SetDataGridViewCheckBoxColumnProperties(_colWlHarbourOnly, "colWLHarbourOnly", "Harbour\nonly", "Only applicable for harbour condition",
                                                        "mHarbourOnly", 85);
                dataGridViewWheelLoads.Columns.Add(_colWlHarbourOnly);
            }

            if (_colWlApplicationAreas == null) {
                // A link column showing the text of mApplicationAreasStr as a clickable link. No
                // click handling is wired up in this method.
                _colWlApplicationAreas = new DataGridViewLinkColumn();
                SetDataGridViewLinkColumnProperties(_colWlApplicationAreas, "colWLApplicationAreas", "Application\nareas", "Application areas for wheel load",
                                                    "mApplicationAreasStr", 115);
                dataGridViewWheelLoads.Columns.Add(_colWlApplicationAreas);
            }
        }

        #endregion

        #region PropertySetter

        /// <summary>
        /// Copies the five common properties onto a text column. A null column returns without
        /// doing anything, so a caller that passes an unset field gets no error and no change. Each
        /// call overwrites any earlier values. The method is static and protected, so it depends
        /// only on its arguments and derived controls can use it too.
        /// </summary>
        protected static void SetDataGridViewTextBoxColumnProperties(DataGridViewTextBoxColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
        }

        /// <summary>
        /// Same five properties as the text-column setter, plus sorting and flat style. This is the
        /// only setter that changes how the cell is drawn.
        /// </summary>
        protected static void SetDataGridViewComboBoxColumnProperties(DataGridViewComboBoxColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
            // Combo-box columns are not sortable by default in WinForms, unlike text columns.
            // Automatic lets a header click sort the grid by this column.
            column.SortMode = DataGridViewColumnSortMode.Automatic;
            // Flat style changes only how the combo cells look, not what value they hold.
            column.FlatStyle = FlatStyle.Flat;
        }

        /// <summary>
        /// Adds the Automatic sort mode to the common properties, because check-box columns are
        /// also not sortable by default; no flat style is set here.
        /// </summary>
        protected static void SetDataGridViewCheckBoxColumnProperties(DataGridViewCheckBoxColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
            column.SortMode = DataGridViewColumnSortMode.Automatic;
        }

        /// <summary>
        /// Link columns get only the five common properties, so their sort mode and link behaviour
        /// stay at their defaults.
        /// </summary>
        protected static void SetDataGridViewLinkColumnProperties(DataGridViewLinkColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
        }

        /// <summary>
        /// Same null guard and five properties for the frame-number column type; nothing in this
        /// file calls it.
        /// </summary>
        protected static void SetDataGridViewFrameNoColumnProperties(DataGridViewFrameNoColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
        }

        /// <summary>
        /// Same pattern again for the target column type; nothing in this file calls it either.
        /// </summary>
        protected static void SetDataGridViewTargetColumnProperties(DataGridViewTargetColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
        }

        /// <summary>
        /// Takes the base curve-column type, so it accepts every moment, shear-force, torsion and
        /// bi-moment column built above. It never sets ShowDescriptionOnly or EDW, so callers set
        /// those separately, as the builder does.
        /// </summary>
        protected static void SetDataGridButtonColumnProperties(DataGridViewHGLoadCurveColumn column, string name, string headerText, string toolTipText, string dataPropertyName, int width) {
            if (column == null)
                return;
            column.Name = name;
            column.HeaderText = headerText;
            column.ToolTipText = toolTipText;
            column.DataPropertyName = dataPropertyName;
            column.Width = width;
        }
        #endregion
    }
}
