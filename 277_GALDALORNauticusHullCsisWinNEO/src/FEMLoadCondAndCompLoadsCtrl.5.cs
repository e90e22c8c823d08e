/*
 * Configures the FEM version of the load condition and compartment load grids, as one part of a
 * partial class built on LoadCondAndCompLoadsCtrl. SetDisableRulesGalreTo gives many controlling
 * grid columns a DataGridColumnDisableManager in their Tag. Each manager holds pairs of trigger
 * values and dependent column names, and may also hold a link dialog. UpdateLoadingConditionFilter
 * builds a DataView row filter from the FE analysis id, the BDF flag, the rule category, the
 * mid-hold number and the fatigue flag, then refreshes every dependent load grid filter. Changing
 * the selected load condition refreshes temporary columns, cell enabling and buttons, but only for
 * four rule categories.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class FEMLoadCondAndCompLoadsCtrl : LoadCondAndCompLoadsCtrl
    {
        /// <summary>
        /// Every block follows one pattern: if the controlling column field exists, build a new
        /// manager, add rules of the form "these values make these named columns disabled (or
        /// read-only)", and store the manager in the column's Tag. A missing column is skipped
        /// silently, so the method works on grids that lack some of these columns.
        /// </summary>
        private void SetDisableRulesGalreTo()
        {
            // One variable is reused by every block, but each block assigns a fresh instance
            // before adding rules. Rules from one column therefore never land on another column's
            // manager.
            DataGridColumnDisableManager columnTag;

            if (colLoadCase != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (int)HSRLoadCaseEnum.Undefined }, new string[] { "colKrFEA", "colGMFEA" }); colLoadCase.Tag = columnTag;
            }
            if (colLoadScenario != null)
            {
                // Here the trigger is a string: "!" followed by the integer value of Flooding_S.
                // Other blocks pass the enum or int value directly. The manager alone decides how
                // the "!" prefix is read.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { "!" + ((int)HSRLoadScenarioEnum.Flooding_S).ToString() }, new string[] { "colHeelAngle", "colAdditionalLoadType" }); colLoadScenario.Tag = columnTag;
            }
            if (colBMCorrection != null)
            {
                // Casting 0 to HSRShearForceCorrectionEnum produces the zero member of that enum.
                // Selecting it disables all five VBM target and factor columns listed. The SF, HBM
                // and TM correction blocks below use the same zero trigger.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (HSRShearForceCorrectionEnum)0 }, new string[] { "colTargetCalcPosVBM", "colHogSag", "colFactorSwvBm", "colFactorWvBm", "colTargetVbmStr" }); colBMCorrection.Tag = columnTag;
            }
            if (colSFCorrection != null)
            {
                // A second rule is added to this same manager after the Tag is set. Its "!" string
                // built from OnlyIfTargetExceeded controls colTargetSFBulkhead on its own,
                // separately from the seven columns in the first rule.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (HSRShearForceCorrectionEnum)0 }, new string[] { "colFactorSwvSf", "colSFCorrectionAft", "colSFCorrectionFwd", "colTargetVSFAftPos", "colTargetVSFAftNeg", "colTargetVSFFwdPos", "colTargetVSFFwdNeg" }); colSFCorrection.Tag = columnTag; columnTag.AddDisableColumns(new[] { "!" + ((int)HSRShearForceCorrectionEnum.OnlyIfTargetExceeded).ToString() }, new string[] { "colTargetSFBulkhead" });
            }
            if (colHBMCorrection != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (HSRShearForceCorrectionEnum)0 }, new string[] { "colTargetCalcPosHBM", "colTargetHbmStr" }); colHBMCorrection.Tag = columnTag;
            }
            if (colTMCorrection != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (HSRShearForceCorrectionEnum)0 }, new string[] { "colTargetCalcPosTM", "colTargetTmStr", "colTargetAppPosTM" }); colTMCorrection.Tag = columnTag;
            }
            if (colTargetCalcPosTM != null)
            {
                // This is a chained rule. colTMCorrection can disable colTargetAppPosTM, and
                // colTargetCalcPosTM can also disable it when its value is AftBhd.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { TargetTMPositionEnum.AftBhd }, new string[] { "colTargetAppPosTM" }); colTargetCalcPosTM.Tag = columnTag;
            }
            if (colAdditionalLoadType != null)
            {
                // This manager holds two "!" rules. One uses Collision and controls the
                // longitudinal acceleration column. The other uses HeeledDamage and controls
                // colHeelAngle, which the load scenario rule above also names.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new[] { "!" + ((int)AdditionalDesignLoadTypeEnum.Collision).ToString() }, new string[] { "colCollisionLongitudinalAcceleration" }); colAdditionalLoadType.Tag = columnTag; columnTag.AddDisableColumns(new[] { "!" + ((int)AdditionalDesignLoadTypeEnum.HeeledDamage).ToString() }, new string[] { "colHeelAngle" });
            }

            if (colTargetVbmStr != null)
            {
                // The three target-string columns carry no disable rules, only a MomentTargetsDlg
                // built with a title and a column header. IsMultiEditable is set to false for
                // each. The final constructor argument is true for VBM and HBM but false for TM.
                columnTag = new DataGridColumnDisableManager(); columnTag.LinkDialog = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.PosAndTargets, "Target vertical bending moments", "Target VBM\n(kNm)", true); colTargetVbmStr.Tag = columnTag; columnTag.IsMultiEditable = false;
            }
            if (colTargetHbmStr != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.LinkDialog = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.PosAndTargets, "Target horizontal bending moments", "Target HBM\n(kNm)", true); colTargetHbmStr.Tag = columnTag; columnTag.IsMultiEditable = false;
            }
            if (colTargetTmStr != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.LinkDialog = new MomentTargetsDlg(_ctrl, TargetConfigurationEnum.PosAndTargets, "Target torsional moments", "Target TM\n(kNm)", false); colTargetTmStr.Tag = columnTag; columnTag.IsMultiEditable = false;
            }

            if (colLoadingConditionLC != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (int)HSRLoadCaseEnum.Undefined }, new string[] { "colDensityFactor" }); colLoadingConditionLC.Tag = columnTag;
            }

            if (colPressureValveEnabled != null)
            {
                // The manager is attached even when no rule is added. The column therefore always
                // carries a Tag object.
                columnTag = new DataGridColumnDisableManager(); colPressureValveEnabled.Tag = columnTag;
                // The null-conditional chain yields null if _ctrl, ShipHM or ApplicableRules is
                // null, and null == false is false. The pressure valve rule is added only when all
                // three exist and IsLFL is actually false. If IsLFL is true or anything in the
                // chain is missing, the column gets an empty manager.
                if (_ctrl?.ShipHM?.ApplicableRules?.IsLFL == false)
                {
                    columnTag.AddDisableColumns(new object[] { false }, new string[] { "colPressureValveSettingFEA" });
                }
            }
            if (colCompartmentType != null)
            {
                // A long list of compartment types shares one rule that disables filling height,
                // pressure valve setting and temperature link. BulkGrain gets a separate, smaller
                // rule that leaves the pressure valve column available.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { (int)CompLoadTypeEnum.EmptyHold, (int)CompLoadTypeEnum.WB, (int)CompLoadTypeEnum.DIESEL_OIL, (int)CompLoadTypeEnum.FreshWater, (int)CompLoadTypeEnum.FuelOil, (int)CompLoadTypeEnum.LiquidMud, (int)CompLoadTypeEnum.LubeOil, (int)CompLoadTypeEnum.Molasses, (int)CompLoadTypeEnum.Sludge, (int)CompLoadTypeEnum.GasCargo, (int)CompLoadTypeEnum.GasCargo, (int)CompLoadTypeEnum.Cargo }, new string[] { "colFillingHeight", "colPressureValveSettingFEA", "colCLTemperatureLink" }); colCompartmentType.Tag = columnTag; columnTag.AddDisableColumns(new object[] { (int)CompLoadTypeEnum.BulkGrain }, new string[] { "colFillingHeight", "colCLTemperatureLink" });
            }


            // The column is found by name in dataGridViewCompartmentLoads and cast with "as". If
            // it is missing or is not a combo box column, the result is null and the whole load
            // type block is skipped.
            DataGridViewComboBoxColumn colLoadType = GetDataGridViewColumn(dataGridViewCompartmentLoads, "colLoadType") as System.Windows.Forms.DataGridViewComboBoxColumn;
            if (colLoadType != null)
            {
                columnTag = new DataGridColumnDisableManager(); colLoadType.Tag = columnTag;
                // Each AddDisableColumns call below maps one group of CompLoadTypeEnum values to
                // the columns that do not apply to that load kind. For example, Liquid disables
                // the bulk cargo, container and density columns but keeps the reference point
                // columns. ContainerLoad disables the reference point columns but keeps the
                // container bay columns.
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.Liquid }
                , new string[] { "colDensity", "colBulkCargoMass", "colAngleOfRepose", "colFillCalculationUsed", "colFillingHeight", "colPressureValveSettingFEA", "colCLTemperatureLink", "colDensityFactor", "colContainerBay", "colContainersInBay" });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.DryUniformLoad, CompLoadTypeEnum.pressure }
                , new string[] { "colPressureValveSettingFEA", "colCLTemperatureLink", "colDensityFactor", "colContainerBay", "colContainersInBay", "colRefPointCalculationUsed", "colReferencePointX", "colReferencePointY", "colReferencePointZ" });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.MinGrooveWithContainer, CompLoadTypeEnum.FullWithContainer, CompLoadTypeEnum.MinGroove }
                , new string[] { "colPressureValveSettingFEA", "colCLTemperatureLink", "colDensityFactor", "colContainerBay", "colContainersInBay", "colRefPointCalculationUsed", "colReferencePointX", "colReferencePointY", "colReferencePointZ", "colAngleOfRepose" });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.ElevatedBulkCargo, CompLoadTypeEnum.HalfFullBulkCargo, CompLoadTypeEnum.FilledBulkHold, CompLoadTypeEnum.HeavyBulk, CompLoadTypeEnum.Bulk }
                , new string[] { "colBulkCargoMass", "colAngleOfRepose", "colFillCalculationUsed", "colFillingHeight", "colCLTemperatureLink",  "colContainerBay", "colContainersInBay" });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.Default }
                , new string[] { "colFillCalculationUsed", "colFillingHeight", "colPressureValveSettingFEA", "colCLTemperatureLink", "colBulkCargoMass", "colAngleOfRepose", "colContainerBay", "colContainersInBay" });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.ctNoLoad, CompLoadTypeEnum.EmptyHold }
                , new string[] { "colFillCalculationUsed", "colFillingHeight", "colBulkCargoMass", "colAngleOfRepose", "colContainerBay", "colContainersInBay" });
                // Some entries take their names from column fields' Name properties instead of
                // string literals. They must still match the column names held by the grid.
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.SpaceNotFavorable }
                , new string[] { "colDensity", "colFillCalculationUsed", "colFillingHeight", "colBulkCargoMass", "colAngleOfRepose", "colContainerBay", "colContainersInBay", "colCLTemperatureLink", colRefPointCalculationUsed.Name });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.VoidSpace }
                , new string[] { "colFillCalculationUsed", "colBulkCargoMass", "colAngleOfRepose", "colContainerBay", "colContainersInBay", colRefPointCalculationUsed.Name, colReferencePointX.Name, colReferencePointY.Name, colReferencePointZ.Name });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.GasCargo }
                , new string[] { "colFillCalculationUsed", "colFillingHeight", "colCLTemperatureLink", "colBulkCargoMass", "colAngleOfRepose", "colContainerBay", "colContainersInBay" });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.FduContainer }
                , new string[] { "colFillCalculationUsed", "colFillingHeight", "colPressureValveSettingFEA", "colCLTemperatureLink", "colBulkCargoMass", "colAngleOfRepose", "colContainerBay", "colContainersInBay", colRefPointCalculationUsed.Name });
                columnTag.AddDisableColumns(new object[] { CompLoadTypeEnum.ContainerLoad }
                , new string[] { "colDensity", "colBulkCargoMass", "colAngleOfRepose", "colFillCalculationUsed", "colFillingHeight", "colPressureValveSettingFEA", "colCLTemperatureLink", "colDensityFactor", "colRefPointCalculationUsed", "colReferencePointX", "colReferencePointY", "colReferencePointZ" });

                // This extra "!" rule, built from the Bulk value, is added only for ore carriers
                // that are not BCLIQ. It affects colFillingHeight on top of the per-type rules
                // above. Unlike the pressure valve check, this chain is read without null checks.
                if (this.ShipData.Ship.ApplicableRules.IsOreCarrier && !this.ShipData.Ship.ApplicableRules.IsBCLIQ)
                {
                    columnTag.AddDisableColumns(new[] { "!" + ((int)CompLoadTypeEnum.Bulk).ToString() }, new string[] { "colFillingHeight" });
                }
            }


            System.Windows.Forms.DataGridViewComboBoxColumn colFillCalculationUsed = GetDataGridViewColumn(dataGridViewCompartmentLoads, "colFillCalculationUsed") as System.Windows.Forms.DataGridViewComboBoxColumn;
            if (colFillCalculationUsed != null)
            {
                columnTag = new DataGridColumnDisableManager(); colFillCalculationUsed.Tag = columnTag;
                // The three calculation modes treat filling height differently. NhDefault leaves
                // it visible but read-only, GenieCalc disables it, and Specified leaves it
                // editable but disables bulk cargo mass, the quantity that filling height stands
                // in for.
                columnTag.AddReadOnlyColumns(new object[] { HsrFillingHeightCalcEnum.NhDefault }, new string[] { "colFillingHeight" });
                columnTag.AddDisableColumns(new object[] { HsrFillingHeightCalcEnum.GenieCalc }, new string[] { "colFillingHeight" });
                columnTag.AddDisableColumns(new object[] { HsrFillingHeightCalcEnum.Specified }, new string[] { "colBulkCargoMass" });
            }

            if (colContainersInBay != null)
            {
                // No disable rules apply here. The manager only marks the column as not editable
                // across several selected rows.
                columnTag = new DataGridColumnDisableManager(); colContainersInBay.Tag = columnTag; columnTag.IsMultiEditable = false;
            }
            System.Windows.Forms.DataGridViewComboBoxColumn colRefPointCalcUsed = GetDataGridViewColumn(dataGridViewCompartmentLoads, "colRefPointCalculationUsed") as System.Windows.Forms.DataGridViewComboBoxColumn;

            if (colRefPointCalcUsed != null)
            {
                columnTag = new DataGridColumnDisableManager(); colRefPointCalcUsed.Tag = columnTag;
                // Both NhDefault and GenieCalc disable the X, Y and Z reference point columns. Any
                // other mode leaves them editable.
                columnTag.AddDisableColumns(new object[] { HsrReferencePointCalcEnum.NhDefault, HsrReferencePointCalcEnum.GenieCalc }, new string[] { "colReferencePointX", "colReferencePointY", "colReferencePointZ" });
            }


            if (colContainersOnHatchCovers != null)
            {
                // The hatch cover and deck columns carry link dialogs with IsMultiEditable set to
                // true. ContainersLinkDlg receives false here and true for deck containers below.
                // Both block load columns use HatchCoverLoadAreaLinkDlg.
                columnTag = new DataGridColumnDisableManager(); columnTag.IsMultiEditable = true; columnTag.LinkDialog = new ContainersLinkDlg(_ctrl, this, false); colContainersOnHatchCovers.Tag = columnTag;
            }
            if (colBlockLoadsOnHatchCovers != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.IsMultiEditable = true; columnTag.LinkDialog = new HatchCoverLoadAreaLinkDlg(_ctrl, this); colBlockLoadsOnHatchCovers.Tag = columnTag;
            }

            if (colLoadTypeOnHatchCovers != null)
            {
                // UDL disables the four block load related columns, and ContainerLoad disables the
                // containers column. Each hatch cover load type therefore leaves only its own
                // input columns active.
                columnTag = new DataGridColumnDisableManager(); columnTag.AddDisableColumns(new object[] { LoadTypeOnHatchCoversEnum.UDL }, new string[] { "colBlockLoadsOnHatchCovers", "colUdlForBlockLoadOnHatchCovers", "colCogForBlockLoadOnHatchCovers", "colUseEnvelopeAccelerationOnHatchCovers" }); columnTag.AddDisableColumns(new object[] { LoadTypeOnHatchCoversEnum.ContainerLoad }, new string[] { "colContainersOnHatchCovers" }); colLoadTypeOnHatchCovers.Tag = columnTag;
            }
            if (colContainersOnDeck != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.IsMultiEditable = true; columnTag.LinkDialog = new ContainersLinkDlg(_ctrl, this, true); colContainersOnDeck.Tag = columnTag;
            }
            if (colBlockLoadAreaForDeckLoad != null)
            {
                columnTag = new DataGridColumnDisableManager(); columnTag.IsMultiEditable = true; columnTag.LinkDialog = new HatchCoverLoadAreaLinkDlg(_ctrl, this); colBlockLoadAreaForDeckLoad.Tag = columnTag;
            }
            // The deck load, dynamic sea pressure and point load rules are set up last, by the
            // methods named here. SetDisableRulesDeckLoads receives true.
            SetDisableRulesDeckLoads(true);
            SetDisableRulesDynamicSeaPressure();
            SetDisableRulesPointLoads();
        }

        protected override void UpdateLoadingConditionFilter()
        {
            // There is nothing to filter without the load condition view, and the filter text
            // needs _ctrl for the BDF flag and the rule category. Either one being null ends the
            // call before any filter, including the dependent grid filters, is touched.
            if (_loadCondsDataView == null)
            {
                return;
            }
            if (_ctrl == null)
            {
                return;
            }
            // The result is a DataView RowFilter expression. Values are written as quoted
            // literals, and the clauses are joined with AND.
            string str = "mType = '" + _loadConditionType.ToString() + "'";
            // In BDF mode only rows of the current FE analysis are shown. Otherwise rows with no
            // analysis id are shown as well. For example, with FeAnalysisId 3 the non-BDF clause
            // reads "AND (mFeAnalysisLoadId IS NULL OR mFeAnalysisLoadId = '3')".
            if (_ctrl.IsBdf)
            {
                str = str + " AND mFeAnalysisLoadId = '" + FeAnalysisId.ToString() + "'";
            }
            else
            {
                str = string.Concat(str, " AND (mFeAnalysisLoadId IS NULL", " OR mFeAnalysisLoadId = '" + FeAnalysisId.ToString() + "')");
            }
            switch (_ctrl.RuleCategory)
            {
                case CategoryEnum.GALRETO_1996:
                    {
                        // A negative CurrentMidHoldNo adds no hold clause, so rows of every hold
                        // pass. Each category branch below makes the same check.
                        if (CurrentMidHoldNo >= 0)
                        {
                            str = str + " AND mMidHoldNo = '" + CurrentMidHoldNo.ToString() + "'";
                        }
                        // In the fatigue case the break inside the if ends the switch case. The
                        // non-fatigue path has its own break.
                        if (IsFatigue)
                        {
                            str = str + " AND mAssessmenProc = '" + Convert.ToString((int)HSRLoadScenarioEnum.Fatigue) + "'";
                            break;
                        }
                        else
                        {
                            // The parenthesised OR group keeps the four scenario tests from mixing
                            // with the earlier AND clauses. For example, with hold 2 outside
                            // fatigue, the rows must match the type, the analysis id and hold '2',
                            // and also one of Harbour_S, Seagoing_Ex, Seagoing_Wb or
                            // SpecialOperation_S.
                            str += " AND (";
                            str = str + "mAssessmenProc = '" + Convert.ToString((int)HSRLoadScenarioEnum.Harbour_S) + "' OR ";
                            str = str + "mAssessmenProc = '" + Convert.ToString((int)HSRLoadScenarioEnum.Seagoing_Ex) + "' OR ";
                            str = str + "mAssessmenProc = '" + Convert.ToString((int)HSRLoadScenarioEnum.Seagoing_Wb) + "' OR ";
                            str = str + "mAssessmenProc = '" + Convert.ToString((int)HSRLoadScenarioEnum.SpecialOperation_S) + "')";
                            break;
                        }
                    }
                case CategoryEnum.HSR:
                    {
                        if (CurrentMidHoldNo >= 0)
                        {
                            str = str + " AND mMidHoldNo = '" + CurrentMidHoldNo.ToString() + "'";
                        }
                        if (IsFatigue)
                        {
                            // HSR filters on the analysis type column, while GALRETO filters on the
                            // assessment procedure.
                            str = str + " AND mAnalysisType = '" + Convert.ToString((int)HSRLoadScenarioEnum.Fatigue) + "'";
                            break;
                        }
                        else
                        {
                            // HSR admits only the two seagoing scenarios outside fatigue, against
                            // four for GALRETO_1996.
                            str += " AND (";
                            str = str + "mAnalysisType = '" + Convert.ToString((int)HSRLoadScenarioEnum.Seagoing_Ex) + "' OR ";
                            str = str + "mAnalysisType = '" + Convert.ToString((int)HSRLoadScenarioEnum.Seagoing_Wb) + "')";
                            break;
                        }
                    }
                // The CSR cases add only the mid-hold clause. Their rows are not narrowed by
                // scenario or fatigue.
                case (int)RuleCategories.CSR:
                    if (CurrentMidHoldNo >= 0)
                    {
                        str = str + " AND mMidHoldNo = '" + CurrentMidHoldNo.ToString() + "'";
                    }
                    break;
                case CategoryEnum.CsrBulkCarrier:
                    if (CurrentMidHoldNo >= 0)
                    {
                        str = str + " AND mMidHoldNo = '" + CurrentMidHoldNo.ToString() + "'";
                    }
                    break;
                case CategoryEnum.CsrTanker:
                case CategoryEnum.CsrSideShell:
                    if (CurrentMidHoldNo >= 0)
                    {
                        str = str + " AND mMidHoldNo = '" + CurrentMidHoldNo.ToString() + "'";
                    }
                    break;
            }
            // Setting RowFilter refreshes the load condition view at once. Each dependent grid
            // filter is then re-applied in turn, so the compartment, deck, hatch cover,
            // container-on-deck, point and crane load grids are refreshed every time this filter
            // is.
            _loadCondsDataView.RowFilter = str;
            UpdateCompLoadsFilter();
            UpdateDeckLoadsFilter();
            UpdateHatchCoverLoadsFilter();
            UpdateContOnDeckLoadsFilter();
            UpdatePointLoadsFilter();
            UpdateCraneLoadsFilter();
        }

        /// <summary>
        /// The empty override means the base class's handling of visibility changes does not run
        /// for this control.
        /// </summary>
        protected override void OnVisibleChanged()
        {
        }

        /// <summary>
        /// Only GALRETO_1996 and the three CSR bulk carrier, tanker and side shell categories react
        /// to a new selection; all other categories do nothing here. For them, the temporary
        /// compartment load attribute columns are updated first, then cell enabling is recomputed,
        /// then the loading condition buttons are refreshed.
        /// </summary>
        protected override void ComboBoxSelectedIndexChangedLoadCond()
        {
            if (_ctrl.RuleCategory == CategoryEnum.GALRETO_1996 || _ctrl.RuleCategory == CategoryEnum.CsrBulkCarrier ||
                _ctrl.RuleCategory == CategoryEnum.CsrTanker || _ctrl.RuleCategory == CategoryEnum.CsrSideShell)
            {
                _ctrl.UpdateTemporaryCompLoadAttrColumns();
                UpdateCompLoadGridCellsEnablingDisabling();
                UpdateLoadingConditionsButtons();
            }
        }
    }
}
