/*
 * Binds the loading-condition and load grids of this tool to DataViews over the ship's
 * compartment-and-loads dataset, and labels their columns for the active rule set and condition
 * type. EnterTool resets the current load condition and commands, builds one read-only view per
 * load table and binds each grid. It then subscribes to tank-plan selection and fills default
 * values into load rows that lack them. BeforeLeave clears the view sorts and calls
 * UpdateDataTables, and AfterLeave undoes what EnterTool set up, so the two must run as a pair.
 * The _toolEntered flag records whether EnterTool got past its early return.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using Color = System.Drawing.Color;
using Environment = System.Environment;
using Graphics = System.Drawing.Graphics;
using Point = System.Drawing.Point;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    public partial class LoadCondAndCompLoadsCtrl : CtrlToolBase
    {
        #region Protected Instance Property Overrides
        /// <summary>
        /// Builds a new hull-girder-load command for the ship on every read, chosen by the
        /// controller's rule category. HSR gets the HSR chapter 4 command; GALRETO, both DNVOS
        /// categories and non-rules share the GALRETO command. Any other category matches no case,
        /// so the getter returns null.
        /// </summary>
        private CommonCommand_HullGirderLoads CurveCmd
        {
            get
            {
                CommonCommand_HullGirderLoads curveCmd = null;
                switch (_ctrl.RuleCategory)
                {
                    case RuleSelector.RC_HSR:
                        curveCmd = new HSRCommands_Ch4_Sc3_HullGirderLoads(_ctrl.Ship);
                        break;
                    case RuleSelector.RC_GALRETO:
                    case RuleSelector.RC_DNVOS_C121:
                    case RuleSelector.RC_DNVOS_B101:
                    case RuleSelector.RC_NONRULES:
                        curveCmd = new GALRETOCommands_HullGirderLoads(_ctrl.Ship);
                        break;
                }
                return curveCmd;
            }
        }

        /// <summary>
        /// Backing value for the Is* flags below, each of which compares it against one
        /// ConditionTypeEnum member.
        /// </summary>
        public ConditionTypeEnum ConditionType { get { return _conditionType; } set { _conditionType = value; } }
        public bool IsFatigue { get { return ConditionType == ConditionTypeEnum.Fatigue; } }
        public bool IsIntact { get { return ConditionType == ConditionTypeEnum.Intact; } }
        public bool IsSpecialOperation { get { return ConditionType == ConditionTypeEnum.SpecialOperation; } }
        public bool IsFlooding { get { return ConditionType == ConditionTypeEnum.Flooding; } }


        /// <summary>
        /// True only when the ship data exists, reports BCLIQ as valid, and the hull model's
        /// applicable rules also select BCLIQ. Missing ship data gives false rather than an
        /// exception.
        /// </summary>
        public bool IsBCLIQ
        {
            get
            {
                var csisShipData = _ctrl.Ship.ShipData;
                if (csisShipData == null)
                {
                    return false;
                }

                if (csisShipData.IsBCLIQValid && _ctrl.ShipHM.ApplicableRules.IsBCLIQ)
                {
                    return true;
                }

                return false;
            }
        }



        public bool IsSurvival { get { return ConditionType == ConditionTypeEnum.Survival; } }
        #endregion Protected Instance Property Overrides

        #region Private Methods

        /// <summary>
        /// Turns the two-character sequence backslash-n in each designer header into a real line
        /// break. For example, "Filling\\nheight" becomes a two-line header. A null grid is
        /// ignored.
        /// </summary>
        protected static void UpdateColumnHeaders(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }
            for (int col = 0; col < dataGridView.ColumnCount; col++)
            {
                string headerText = dataGridView.Columns[col].HeaderText;
                dataGridView.Columns[col].HeaderText = headerText.Replace("\\n", "\n");
            }
        }

        /// <summary>
        /// Both guards are needed because the method can run before the controller or the designer
        /// columns exist.
        /// </summary>
        protected void UpdateSpecificColumnHeaders()
        {
            if (_ctrl == null|| colPressureValveSetting == null)
            {
                return;
            }
            // Only MELVENIX RV5 and DNVOS C121 get the vapour-pressure wording and the previous-trade
            // column texts. Other rule sets keep the designer texts.
            if (_ctrl.RuleCategory == RuleSelector.RC_GALRETO || _ctrl.RuleCategory == RuleSelector.RC_DNVOS_C121)
            {
                // Widened so the four-line vapour-pressure header below fits without clipping.
                colPressureValveSetting.Width = 90;
                colPressureValveSetting.HeaderText = "Design\nvapour\npressure, Ppv\n(kN/m2)";
                colPastOperation.HeaderText = "Previous\ntrade";
                colPastOperation.ToolTipText = "Flag to specify whether the loading condition\nis for previous or future trade";
            }

            // Applies under every rule set, independent of the GALRETO/DNVOS branch above,
            // whenever the condition type is special operation.
            if (IsSpecialOperation)
            {
                colDPFactor.HeaderText = "Factor\nPw";
                colDPFactor.ToolTipText = "Dynamic sea pressure factor";
            }
        }

        /// <summary>
        /// Same escape handling as UpdateColumnHeaders, but for tooltips, and it also turns
        /// backslash-t into a tab. Each column's tooltip is read, rewritten and stored back.
        /// </summary>
        protected static void UpdateColumnToolTipTexts(DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }
            for (int col = 0; col < dataGridView.ColumnCount; col++)
            {
                string toolTipText = dataGridView.Columns[col].ToolTipText;
                toolTipText = toolTipText.Replace("\\n", "\n"); toolTipText = toolTipText.Replace("\\t", "\t");
                dataGridView.Columns[col].ToolTipText = toolTipText;
            }
        }

        /// <summary>
        /// Replaces the designer tooltips of several columns with rule references for GALRETO and
        /// DNVOS C121. The first assignment to each column overwrites the old text and the += lines
        /// add further lines. Other rule categories keep their tooltips unchanged.
        /// </summary>
        protected void UpdateSpecificColumnToolTipTexts()
        {
            if (_ctrl == null || colHeelAngleFlooded == null)
            {
                return;
            }
            if (_ctrl.RuleCategory == RuleSelector.RC_GALRETO || _ctrl.RuleCategory == RuleSelector.RC_DNVOS_C121)
            {
                colHeelAngleFlooded.ToolTipText = "Angle between the deepest equilibrium water line and the base line.";
                colHeelAngleFlooded.ToolTipText += "\nΘDAM Pt.3, Ch.4, Sec.6 [1.2.7]";
                colDensity.ToolTipText = "Load density.";
                // Flooding conditions cite one density reference; every other condition type cites
                // the separate liquid-load and bulk-load references.
                if (IsFlooding)
                {
                    colDensity.ToolTipText += "\nρ Pt.3, Ch.4, Sec.6 [1.1.2] and [1.4.1]";
                }
                else
                {
                    colDensity.ToolTipText += "\nLiquid loads: ρL Pt.3, Ch.4, Sec.6 [Symbols], [1.2] and [1.3]";
                    colDensity.ToolTipText += "\nBulk loads: ρC Pt.5, Ch.1, Sec.2 [Symbols], [3.3] and [3.4]";
                }
                colFillingHeight.ToolTipText = "Filling height measured from base line.";
                colFillingHeight.ToolTipText += "\nLiquid loads: Ztop Pt.3, Ch.4, Sec.6 [Symbols] and [1.2]";
                colFillingHeight.ToolTipText += "\nBulk loads: hc-CL + hDB Pt.5, Ch.1, Sec.2 [Symbols] and [3.3]";
                colPressureValveSetting.ToolTipText = "Setting of pressure relief valve.";
                colPressureValveSetting.ToolTipText += "\nPpv Pt.3, Ch.4, Sec.6 [Symbols] and [1.2]";
                colBulkCargoMass.ToolTipText = "Bulk cargo mass";
                colBulkCargoMass.ToolTipText += "\nM Pt.5, Ch.1, Sec.2 [Symbols] and [3.3]";
                colAngleOfRepose.ToolTipText = "Angle of repose for bulk loads";
                colAngleOfRepose.ToolTipText += "\nψ Pt.5, Ch.1, Sec.2 [Symbols] and [3.3]";
            }
        }

        /// <summary>
        /// Only backslash-n is converted here, unlike the column tooltips, which also convert
        /// backslash-t.
        /// </summary>
        protected static void UpdateToolStripToolTipTexts(ToolStrip toolStrip)
        {
            if (toolStrip == null)
            {
                return;
            }

            foreach (ToolStripItem toolStripItem in toolStrip.Items)
            {
                string toolTipText = toolStripItem.ToolTipText;
                toolStripItem.ToolTipText = toolTipText.Replace("\\n", "\n");
                
            }
        }
        #endregion Private Methods
        #region Protected Instance Overrides



        /// <summary>
        /// Prepares the tool each time it is entered. When the dataset is missing it returns before
        /// base.EnterTool and before _toolEntered is set, which AfterLeave relies on to skip its
        /// teardown.
        /// </summary>
        public override void EnterTool()
        {
            CompAndLoadsDS csisDsCompAndLoads = _ctrl.Ship.CompAndLoads.DataSet;
            if (csisDsCompAndLoads == null)
            {
                return;
            }
            // Commands and the current load condition are cleared first, on both this control and
            // the controller, so nothing from a previous visit survives into the new views.
            _HSRCommand = null;
            _MelvenixRv5Command = null;
            _currentLoadCondition = null;
            _ctrl.CurrentLoadCondition = null;
            this.SetLoadingConditionType();
            this.ConfigureControl();

            // Every view below turns off AllowNew and AllowDelete, so rows cannot be added or
            // removed through the bound grids.
            _loadCondsDataView = new DataView(csisDsCompAndLoads.Tables["CLoadCondition"]);
            _loadCondsDataView.AllowDelete = false;
            _loadCondsDataView.AllowNew = false;

            _compLoadsDataView = new DataView(csisDsCompAndLoads.Tables["CCompLoadAttr"]);
            _compLoadsDataView.AllowDelete = false;
            _compLoadsDataView.AllowNew = false;

            _hatchCoverLoadsDataView = new DataView(csisDsCompAndLoads.Tables["CHatchCoverLoad"]);
            _hatchCoverLoadsDataView.AllowDelete = false;
            _hatchCoverLoadsDataView.AllowNew = false;

            // This view wraps the same CHatchCoverLoad table as the hatch cover view above, so
            // both grids show and edit the same rows.
            _contOnDeckLoadsDataView = new DataView(csisDsCompAndLoads.Tables["CHatchCoverLoad"]);
            _contOnDeckLoadsDataView.AllowDelete = false;
            _contOnDeckLoadsDataView.AllowNew = false;

            _deckLoadsDataView = new DataView(csisDsCompAndLoads.Tables["CDistributedLoad"]);
            _deckLoadsDataView.AllowDelete = false;
            _deckLoadsDataView.AllowNew = false;
            // This view and those after it start with a row filter on CLoadCondition_Id '-1'
            // instead of no filter. UpdateLoadingConditionFilter runs once all views exist.
            _deckLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";

            _wheelLoadsDataView = new DataView(csisDsCompAndLoads.Tables["CWheelLoad"]);
            _wheelLoadsDataView.AllowDelete = false;
            _wheelLoadsDataView.AllowNew = false;
            _wheelLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";

            // Point loads are read through a PointLoadsProxy built from the load-object table, not
            // from a table looked up by name.
            _pointLoadsDataView = new DataView(new PointLoadsProxy(csisDsCompAndLoads.CLoadObjectTable));
            _pointLoadsDataView.AllowDelete = false;
            _pointLoadsDataView.AllowNew = false;
            _pointLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";

            _craneLoadsDataView = new DataView(csisDsCompAndLoads.Tables["CCraneLoads"]);
            _craneLoadsDataView.AllowDelete = false;
            _craneLoadsDataView.AllowNew = false;
            _craneLoadsDataView.RowFilter = "CLoadCondition_Id = '-1'";

            _accelerationsDataView = new DataView(csisDsCompAndLoads.Tables["CAcceleration"]);
            _accelerationsDataView.AllowDelete = false;
            _accelerationsDataView.AllowNew = false;
            _accelerationsDataView.RowFilter = "CLoadCondition_Id = '-1'";

            _dynamicSeaPressureDataView = new DataView(csisDsCompAndLoads.Tables["CDynamicSeaPressure"]);
            _dynamicSeaPressureDataView.AllowDelete = false;
            _dynamicSeaPressureDataView.AllowNew = false;
            _dynamicSeaPressureDataView.RowFilter = "CLoadCondition_Id = '-1'";

            this.UpdateLoadingConditionFilter();

            // Binding happens between StopUpdate and ContinueUpdate. AutoGenerateColumns is turned
            // off before each DataSource is set, so the grids keep their designer columns and do
            // not add one per data column.
            this.StopUpdate();

            this.dataGridViewLoadingConditions.AutoGenerateColumns = false;
            this.dataGridViewLoadingConditions.DataSource = _loadCondsDataView;
            this.dataGridViewCompartmentLoads.AutoGenerateColumns = false;
            this.dataGridViewCompartmentLoads.DataSource = _compLoadsDataView;
            this.dataGridViewHatchCoverLoads.AutoGenerateColumns = false;
            this.dataGridViewHatchCoverLoads.DataSource = _hatchCoverLoadsDataView;
            this.dataGridViewContOnDeckLoads.AutoGenerateColumns = false;
            this.dataGridViewContOnDeckLoads.DataSource = _contOnDeckLoadsDataView;
            this.dataGridViewDeckLoads.AutoGenerateColumns = false;
            this.dataGridViewDeckLoads.DataSource = _deckLoadsDataView;
            this.dataGridViewWheelLoads.AutoGenerateColumns = false;
            this.dataGridViewWheelLoads.DataSource = _wheelLoadsDataView;
            this.dataGridViewPointLoads.AutoGenerateColumns = false;
            this.dataGridViewPointLoads.DataSource = _pointLoadsDataView;
            this.dataGridViewCraneLoads.AutoGenerateColumns = false;
            this.dataGridViewCraneLoads.DataSource = _craneLoadsDataView;
            this.dataGridViewAccelerations.AutoGenerateColumns = false;
            this.dataGridViewAccelerations.DataSource = _accelerationsDataView;
            this.dataGridViewDynamicSeaPressure.AutoGenerateColumns = false;
            this.dataGridViewDynamicSeaPressure.DataSource = _dynamicSeaPressureDataView;
            this.dataGridViewLoadingConditions.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewLoadingConditions.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewCompartmentLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewCompartmentLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewHatchCoverLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewHatchCoverLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewContOnDeckLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewContOnDeckLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewDeckLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewDeckLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewWheelLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewWheelLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewPointLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewPointLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewCraneLoads.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewCraneLoads.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewAccelerations.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewAccelerations.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewDynamicSeaPressure.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.dataGridViewDynamicSeaPressure.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            // Avoid recreating commands when When the Ctrl/Tab is clicked. This could then override commands in LCd dialog
            if (!UsedFromDialog)
            {
                // AfterLeave removes this handler under the same UsedFromDialog test. Both methods
                // must use the same condition, or the handler would be left attached or removed
                // when it was never added.
                _ctrl.CrossSectionComponent.Commands.ObjectsInTankPlanSelected += new CommandCollectionCS.ObjectsInTankPlanSelectedEventHandler(this.OnCompartmentsInTankPlanSelected);
            }
            _toolEntered = true;

            this.SetDisableRules();

            this.ContinueUpdate();

            // These run after binding and write defaults straight into dataset rows, so the bound
            // grids show the filled-in values. The frame table may be null here and is passed on
            // unchanged.
            UpdateBulkCompartmentLoads(csisDsCompAndLoads);
            UpdateContainerOnDeckLoads(csisDsCompAndLoads);
            UpdateDeckLoads(csisDsCompAndLoads, _ctrl.Ship.FrameTable?.CFrametable, _ctrl.ShipHM);

            base.EnterTool();
        }

        /// <summary>
        /// Fills a default pressure type into compartment load rows that have a load type but no
        /// pressure type. Deleted and detached rows are skipped, because their current values
        /// cannot be read. Free grain, free fluid and pneumatic-with-valve cargo get Static;
        /// pneumatic pressure and overpressure cargo get Dynamic. Rows that already have a pressure
        /// type, and all other load types, are left as they are.
        /// </summary>
        private static void UpdateBulkCompartmentLoads(CompAndLoadsDS csisDsCompAndLoads)
        {
            foreach (var compLoadAttr in csisDsCompAndLoads.CCompLoadAttrTable)
            {
                if (compLoadAttr.RowState != DataRowState.Deleted && compLoadAttr.RowState != DataRowState.Detached
                                                                  && !compLoadAttr.IsmCompLoadTypeNull())
                {
                    if ((compLoadAttr.mCompLoadType == (int)CompartmentLoadTypes.FreeGrainCargo
                         || compLoadAttr.mCompLoadType == (int)CompartmentLoadTypes.FreeFluidCargo
                         || compLoadAttr.mCompLoadType == (int)CompartmentLoadTypes.BulkCargoPneumaticWithValve))

                    {
                        if (compLoadAttr.IsmPressureTypeNull())
                        {
                            compLoadAttr.mPressureType = (int)BulkCargoPressureTypeEnum.Static;
                        }
                    }
                    else if (compLoadAttr.mCompLoadType == (int)CompartmentLoadTypes.BulkCargoPneumaticPressure ||
                             compLoadAttr.mCompLoadType == (int)CompartmentLoadTypes.BulkCargoPneumaticOverpressure)
                    {
                        if (compLoadAttr.IsmPressureTypeNull())
                        {
                            compLoadAttr.mPressureType = (int)BulkCargoPressureTypeEnum.Dynamic;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives a load type only to container rows where it is still null, and leaves rows with a
        /// type untouched. A negative dynamic acceleration selects the Default member of
        /// ContainerDynamicAccEnum as the stored integer. A null or non-negative acceleration
        /// stores Stacked instead.
        /// </summary>
        private static void UpdateContainerOnDeckLoads(CompAndLoadsDS csisDsCompAndLoads)
        {
            foreach (var conLoadAttr in csisDsCompAndLoads.CHatchCoverLoadTable)
            {
                if (conLoadAttr.RowState != DataRowState.Deleted && conLoadAttr.RowState != DataRowState.Detached
                                                                  && conLoadAttr.IsmLoadTypeNull())
                {
                    if (!conLoadAttr.IsmDynamicAccNull() && conLoadAttr.mDynamicAcc < 0)
                    {
                        conLoadAttr.mLoadType = (int)ContainerDynamicAccEnum.Default;
                    }
                    else
                    {
                        conLoadAttr.mLoadType = (int)ContainerLoadTypeEnum.Stacked;;
                    }
                }
            }
        }

        /// <summary>
        /// Normalises distributed deck loads in three steps: a missing load type becomes Internal,
        /// low internal loads become External, and missing or default area descriptions are filled
        /// in. The hull model must be non-null, because its depth is read before the loop.
        /// </summary>
        private static void UpdateDeckLoads(CompAndLoadsDS csisDsCompAndLoads, FrameTableDS.CFrametable frameTable, Model.Ship shipHullModel)
        {
            // Depth D is scaled by 1000 to the units that mZPos is compared in.
            double depth = shipHullModel.MainDimensions.D * 1000;
            foreach (CompAndLoadsDS.CDistributedLoadRow cDistributedLoadRow in csisDsCompAndLoads.CDistributedLoad)
            {
                if (cDistributedLoadRow.RowState != DataRowState.Deleted &&
                    cDistributedLoadRow.RowState != DataRowState.Detached)
                {
                    if (cDistributedLoadRow.IsmLoadTypeNull())
                    {
                        cDistributedLoadRow.mLoadType = (int)DistributedLoadTypeEnum.Internal;
                    }

                    // An Internal load whose Z position lies more than 1500 below the scaled depth
                    // is switched to External. With D = 20, depth is 20000: a load at 18000 is
                    // below 18500 and becomes External, while one at 19000 stays Internal. A null
                    // Z position keeps the type.
                    if (cDistributedLoadRow.mLoadType == (int)DistributedLoadTypeEnum.Internal && 
                        !cDistributedLoadRow.IsmZPosNull() && 
                        cDistributedLoadRow.mZPos < depth - 1500)
                    {
                        cDistributedLoadRow.mLoadType = (int)DistributedLoadTypeEnum.External;
                    }

                    // A missing or default description is derived from the load's bounding box. If
                    // any of the four bounds is null, the description is set to the default text
                    // instead.
                    if (cDistributedLoadRow.IsmLoadAreaDescriptionNull() || cDistributedLoadRow.mLoadAreaDescription == FormatStyle.DefaultText)
                    {
                        if (cDistributedLoadRow.IsmXMinNull() || cDistributedLoadRow.IsmXMaxNull() ||
                            cDistributedLoadRow.IsmYMinNull() || cDistributedLoadRow.IsmYMaxNull())
                        {
                            cDistributedLoadRow.mLoadAreaDescription = FormatStyle.DefaultText;
                        }
                        else
                        {
                            cDistributedLoadRow.mLoadAreaDescription =
                                CargoBlockLoading.GetLoadAreaDescriptionForLoadBoundingBox(cDistributedLoadRow.mXMin, cDistributedLoadRow.mXMax,
                                    cDistributedLoadRow.mYMin, cDistributedLoadRow.mYMax, frameTable);
                        }
                    }
                    else if(!cDistributedLoadRow.IsmUserSpecifiedLoadAreaNull() && cDistributedLoadRow.mUserSpecifiedLoadArea)
                    {
                        // UpdateDeckLoads() is called because new columns on the Deck Loads table are filled in. If this row is already filled in (no need to create a new load area)
                        // and it is a user specified load area, replace the user specified load area in a situation where it is not valid anymore, ie. no frame overlap.
                        // A user specified load may cover the whole bow, but it might not cover any frames on the frame table, so look for a load area that das frame overlap,
                        // centered where the user specified load area is centered.
                        double longStart = 0;
                        // The longitudinal sum reduces to Lbp. Top and bottom are minus and plus
                        // half the breadth, so this box spans the whole ship, all scaled by 1000.
                        double longEnd = (shipHullModel.MainDimensions.L + (shipHullModel.MainDimensions.Lbp - shipHullModel.MainDimensions.L)) * 1000;
                        double top = -shipHullModel.MainDimensions.B / 2.0 * 1000;
                        double bottom = shipHullModel.MainDimensions.B / 2.0 * 1000;

                        // The row is re-described only when its user-specified description equals
                        // the description of the whole-ship box. Its own horizontal application
                        // area then supplies a smaller box centred on the load. If that area
                        // cannot be found, the description stays as it is.
                        if (CargoBlockLoading.GetLoadAreaDescriptionForLoadBoundingBox(longStart, longEnd, top, bottom, frameTable) ==
                            cDistributedLoadRow.mLoadAreaDescription)
                        {
                            if (csisCompAndLoadsDSF.GetDeckLoadHorizontalApplicationArea(cDistributedLoadRow, out longStart, out longEnd,
                                    out top, out bottom))                                
                            {
                                // This new load area will always have a valid frame overlap.
                                cDistributedLoadRow.mLoadAreaDescription =
                                    CargoBlockLoading.GetLoadAreaDescriptionForLoadBoundingBox(longStart, longEnd, top,
                                        bottom, frameTable);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the sort on every view that exists, then lets UpdateDataTables run before the
        /// base class decides whether leaving may go ahead.
        /// </summary>
        public override bool BeforeLeave()
        {
            if (_compLoadsDataView != null)
                _compLoadsDataView.Sort = "";
            if (_loadCondsDataView != null)
                _loadCondsDataView.Sort = "";
            if (_hatchCoverLoadsDataView != null)
                _hatchCoverLoadsDataView.Sort = "";
            if (_contOnDeckLoadsDataView != null)
                _contOnDeckLoadsDataView.Sort = "";
            if (_deckLoadsDataView != null)
                _deckLoadsDataView.Sort = "";
            if (_wheelLoadsDataView != null)
                _wheelLoadsDataView.Sort = "";
            if (_craneLoadsDataView != null)
                _craneLoadsDataView.Sort = "";
            if (_accelerationsDataView != null)
                _accelerationsDataView.Sort = "";
            if (_dynamicSeaPressureDataView != null)
                _dynamicSeaPressureDataView.Sort = "";
            // The point-load view is checked for a table as well as for itself, so its sort is
            // cleared only when it is backed by a table.
            if (_pointLoadsDataView?.Table != null)
                _pointLoadsDataView.Sort = "";
            this.UpdateDataTables();
            return base.BeforeLeave();
        }
              

        /// <summary>
        /// Undoes EnterTool. Commands and the button-update flag are reset on every call, even when
        /// the tool was never fully entered.
        /// </summary>
        public override void AfterLeave()
        {
            _HSRCommand = null;
            _MelvenixRv5Command = null;
            _updateButtons = false;

            // Avoid recreating commands when When the Ctrl/Tab is clicked. This could then override commands in LCd dialog
            if (!UsedFromDialog)
            {
                _ctrl.CrossSectionComponent.Commands.ObjectsInTankPlanSelected -= new CommandCollectionCS.ObjectsInTankPlanSelectedEventHandler(this.OnCompartmentsInTankPlanSelected);
            }

            // This method issues StopUpdate but no matching ContinueUpdate.
            this.StopUpdate();

            // Teardown runs only if EnterTool got past its early return. For each view it clears
            // the row filter, detaches the grid's DataSource and then disposes the view, and it
            // also clears the current load condition on this control and the controller.
            if (_toolEntered && _compLoadsDataView != null)
            {
                this._compLoadsDataView.RowFilter = "";
                this._loadCondsDataView.RowFilter = "";
                this._hatchCoverLoadsDataView.RowFilter = "";
                this._contOnDeckLoadsDataView.RowFilter = "";
                this._deckLoadsDataView.RowFilter = "";
                this._wheelLoadsDataView.RowFilter = "";
                this._pointLoadsDataView.RowFilter = "";
                this._craneLoadsDataView.RowFilter = "";
                this._accelerationsDataView.RowFilter = "";
                this._dynamicSeaPressureDataView.RowFilter = "";
                this.dataGridViewLoadingConditions.DataSource = null;
                this.dataGridViewCompartmentLoads.DataSource = null;
                this.dataGridViewHatchCoverLoads.DataSource = null;
                this.dataGridViewContOnDeckLoads.DataSource = null;
                this.dataGridViewDeckLoads.DataSource = null;
                this.dataGridViewWheelLoads.DataSource = null;
                this.dataGridViewPointLoads.DataSource = null;
                this.dataGridViewCraneLoads.DataSource = null;
                this.dataGridViewAccelerations.DataSource = null;
                this.dataGridViewDynamicSeaPressure.DataSource = null;
                this._compLoadsDataView.Dispose();
                this._loadCondsDataView.Dispose();
                this._hatchCoverLoadsDataView.Dispose();
                this._contOnDeckLoadsDataView.Dispose();
                this._deckLoadsDataView.Dispose();
                this._wheelLoadsDataView.Dispose();
                this._pointLoadsDataView.Dispose();
                this._craneLoadsDataView.Dispose();
                this._accelerationsDataView.Dispose();
                this._dynamicSeaPressureDataView.Dispose();
                _currentLoadCondition = null;
                _ctrl.CurrentLoadCondition = null;

            };
            // Reset unconditionally, so a second AfterLeave without a new EnterTool skips the
            // teardown block.
            _toolEntered = false;
            base.AfterLeave();
        }
        #endregion Protected Instance Overrides

    }

}
